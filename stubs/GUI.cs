// Stand-in for Unity's IMGUI (UnityEngine.GUI, GUIStyle): a plain implementation so the game runs without the engine.
using System;

namespace UnityEngine
{
    [Serializable]
    public class GUIStyle { }

    // Each call records an item in Engine.GuiItems; a button returns true once, in the frame after Engine.PressGui(its text).
    public static class GUI
    {
        public static bool Button(Rect position, string text, GUIStyle style = null)
        {
            Engine.AddGui("button", text, position);
            return Engine.TakeGuiPress(text);
        }

        public static void Label(Rect position, string text, GUIStyle style = null) => Engine.AddGui("label", text, position);
        public static void Box(Rect position, string text, GUIStyle style = null) => Engine.AddGui("box", text, position);
    }
}
