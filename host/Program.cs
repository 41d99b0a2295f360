// Starts the game at its first scene, then reads the player's commands, one a line, until the
// input ends, `quit` is typed or the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene("SplashScreen");
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Commands.Run(line);
    }
}
