using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the program as host/ starts it, on its own PlayerPrefs file, driven through the
/// console; Restart starts the program again on the same file.
/// </summary>
public sealed class Play
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "bombrobots-" + Guid.NewGuid() + ".txt");
    public readonly List<string> Lines = new List<string>();

    public Play()
    {
        Restart();
    }

    public void Restart()
    {
        if (Engine.SceneName != "")
            Application.Quit();
        // A new process starts with the game's statics as declared.
        Menu.StartPanel = Panels.Menu;
        GameController.round = 0;
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
        Engine.Print = Lines.Add;
        Scenes.Start();
    }

    /// <summary>
    /// Runs the commands and returns the lines they printed.
    /// </summary>
    public List<string> Do(params string[] commands)
    {
        int from = Lines.Count;
        foreach (string c in commands)
            GameConsole.Run(c);
        return Lines.GetRange(from, Lines.Count - from);
    }

    public List<string> ToMenu()
    {
        return Do("gui LOAD GAME", "key Space", "wait 0.5");
    }

    /// <summary>
    /// From the menu into a round, answering no to the tutorial question, at time scale 1.
    /// </summary>
    public List<string> ToRound()
    {
        return Do("click btn_play", "click btn_no", "key N");
    }

    public string Show(string prefix)
    {
        return Do("show").FirstOrDefault(l => l.StartsWith(prefix));
    }
}
