using System;
using UnityEngine;

/// <summary>
/// The start: loads scene 0 and runs the player loop, one console command a line, until the input
/// ends (the window closes) or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            GameConsole.Run(line);
        }
        if (!Engine.QuitRequested)
        {
            Application.Quit();
        }
    }
}
