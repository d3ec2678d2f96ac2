/*
 * Parses one text command per call and drives the engine with it: wait advances time, click, gui
 * and key inject input and then step frames, stick sets the virtual joystick, and show, objects
 * and inspect print the visible state through Engine.Print. Lookups walk the scene in order and
 * skip inactive subtrees, so hidden objects are neither found nor printed. An exception thrown
 * while running a command is caught and printed as one error line instead of reaching the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The console that plays the part of the player's window: each command runs the frames it needs
/// and prints what the screen shows.
/// </summary>
public static class GameConsole
{
    /// <summary>
    /// Invariant culture, so numbers parse and print with a dot, such as "0.5", whatever the
    /// machine's locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Run(string line)
    {
        // Blank lines and lines starting with # do nothing; the rest splits at the first space, so
        // "wait 1.5" gives cmd "wait" and arg "1.5", and a line with no space gets an empty arg.
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        int space = line.IndexOf(' ');
        string cmd = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        try
        {
            switch (cmd)
            {
                case "wait":
                    // A missing or malformed number throws FormatException, which the catch below
                    // prints.
                    Engine.RunSeconds(float.Parse(arg, Inv));
                    break;
                case "click":
                    Button button = FindButton(arg);
                    // Only an active, enabled, interactable button is found; otherwise an error
                    // prints and no frame runs.
                    if (button == null)
                    {
                        Engine.Print("error: no active button " + arg);
                        return;
                    }
                    // The click is raised by invoking onClick directly, not through pointer input,
                    // and one frame follows it.
                    button.onClick.Invoke();
                    Engine.Frame();
                    break;
                case "gui":
                    Engine.PressGui(arg);
                    Engine.Frame();
                    break;
                case "key":
                    // Key names parse case-insensitively, so "escape" gives KeyCode.Escape; an
                    // unknown name throws ArgumentException, printed by the catch.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    Engine.Frame();
                    Engine.Frame();
                    break;
                case "stick":
                    // Needs two numbers: "stick 0.5 -3" sets moveX 0.5 and, after clamping, moveY
                    // -1; a single number throws IndexOutOfRangeException. No frame runs here.
                    string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Joystick.moveX = Mathf.Clamp(float.Parse(xy[0], Inv), -1f, 1f);
                    Joystick.moveY = Mathf.Clamp(float.Parse(xy[1], Inv), -1f, 1f);
                    break;
                case "show":
                    Show();
                    break;
                case "objects":
                    // Lists only active root objects, not their children.
                    foreach (GameObject root in Engine.Roots)
                    {
                        if (root.activeSelf)
                            Engine.Print(root.name + " at " + Vec(root.transform.position));
                    }
                    break;
                case "inspect":
                    Inspect(arg);
                    break;
                default:
                    Engine.Print("error: unknown command " + cmd);
                    break;
            }
        }
        catch (Exception e)
        {
            // Printed as "error: " followed by the exception's type name and message.
            Engine.Print("error: " + e.GetType().Name + ": " + e.Message);
        }
    }

    static string Num(float f)
    {
        // At most two decimals, trailing zeros dropped: 4f prints "4", 1.5f "1.5", 0.333f "0.33".
        return f.ToString("0.##", Inv);
    }

    static string Vec(Vector3 v)
    {
        return Num(v.x) + " " + Num(v.y) + " " + Num(v.z);
    }

    /// <summary>
    /// Active objects in scene order: each root, then its children depth-first.
    /// </summary>
    static IEnumerable<GameObject> ActiveObjects()
    {
        foreach (GameObject root in Engine.Roots)
        {
            foreach (GameObject go in Walk(root.transform))
                yield return go;
        }
    }

    static IEnumerable<GameObject> Walk(Transform t)
    {
        // An inactive object ends its branch: its children are skipped even when they are active
        // themselves. Order is parent first, then children by index.
        if (!t.gameObject.activeSelf)
            yield break;
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            foreach (GameObject go in Walk(t.GetChild(i)))
                yield return go;
        }
    }

    static Button FindButton(string name)
    {
        // Names repeat across panels, such as btn_back, so the first match in scene order wins;
        // hidden panels drop out in the walk.
        foreach (GameObject go in ActiveObjects())
        {
            Button b = go.GetComponent<Button>();
            if (go.name == name && b != null && b.isActiveAndEnabled && b.interactable)
                return b;
        }
        return null;
    }

    static void Show()
    {
        Engine.Print("scene " + Engine.SceneName);
        foreach (GameObject go in ActiveObjects())
        {
            Text text = go.GetComponent<Text>();
            // Newlines are written as a backslash and n so each text stays on one output line; a
            // null text prints as empty.
            if (text != null && text.enabled)
                Engine.Print("text " + go.name + ": " + (text.text ?? string.Empty).Replace("\n", "\\n"));
            Button button = go.GetComponent<Button>();
            // A button that is not interactable is marked " off".
            if (button != null && button.enabled)
                Engine.Print("button " + go.name + (button.interactable ? string.Empty : " off"));
            Image image = go.GetComponent<Image>();
            // Only partly filled images print, so an image at fillAmount 0.25 prints as "fill
            // <name> 0.25" and full ones are left out.
            if (image != null && image.enabled && image.fillAmount < 1f)
                Engine.Print("fill " + go.name + " " + Num(image.fillAmount));
        }
        foreach (GuiItem item in Engine.GuiItems)
        {
            // Engine.GuiItems entries follow the scene objects; an empty box prints its width
            // instead of text.
            if (item.Kind == "box" && string.IsNullOrEmpty(item.Text))
                Engine.Print("gui box " + Num(item.Rect.width));
            else
                Engine.Print("gui " + item.Text);
        }
    }

    static void Inspect(string name)
    {
        GameObject target = null;
        // The first active object with the name is used, in the same walk order as FindButton.
        foreach (GameObject go in ActiveObjects())
        {
            if (go.name == name)
            {
                target = go;
                break;
            }
        }
        if (target == null)
        {
            Engine.Print("error: no active object " + name);
            return;
        }
        foreach (Component c in target.GetComponents<Component>())
        {
            Engine.Print(c.GetType().Name);
            // Climbs from the component's own type through its base types, stopping at
            // MonoBehaviour, Behaviour or Component, so their members are left out; DeclaredOnly
            // prints each member once, under the class that declares it.
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                foreach (FieldInfo f in t.GetFields(flags))
                    Member(f.Name, f.FieldType, () => f.GetValue(c));
                foreach (PropertyInfo p in t.GetProperties(flags))
                {
                    // Indexers and properties without a public getter are skipped.
                    if (p.GetIndexParameters().Length == 0 && p.GetGetMethod() != null)
                        Member(p.Name, p.PropertyType, () => p.GetValue(c));
                }
            }
        }
    }

    static void Member(string name, Type type, Func<object> read)
    {
        // Only primitives, enums, strings, Vector3 and engine objects print; other structs, lists
        // and classes are skipped without output.
        bool simple = type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Vector3)
            || typeof(UnityEngine.Object).IsAssignableFrom(type);
        if (!simple)
            return;
        object value;
        try
        {
            // A getter that throws leaves that member out instead of stopping the listing.
            value = read();
        }
        catch (Exception)
        {
            return;
        }
        // Floats and Vector3 reuse Num and Vec; other values use invariant formatting, so true
        // prints as "True" and an enum as its name.
        string shown;
        // An engine object prints its name, or "none" when its own == comparison with null is
        // true.
        if (value is UnityEngine.Object)
            shown = ((UnityEngine.Object)value) == null ? "none" : ((UnityEngine.Object)value).name;
        else if (value == null)
            shown = "none";
        else if (value is float)
            shown = Num((float)value);
        else if (value is Vector3)
            shown = Vec((Vector3)value);
        else
            shown = Convert.ToString(value, Inv);
        Engine.Print("  " + name + ": " + shown);
    }
}
