// Plays the part of the engine's player executable: registers the scenes and prefabs, loads the main menu and runs an input script.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Usage: [--seed N] &lt;input script&gt;; the seed goes to Random.InitState (default 1).
    /// </summary>
    public static int Main(string[] args)
    {
        var seed = 1;
        string script = null;
        for (var i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed" && i + 1 < args.Length)
            {
                seed = int.Parse(args[++i]);
            }
            else
            {
                script = args[i];
            }
        }
        if (script == null)
        {
            Console.Error.WriteLine("usage: dotnet run --project host -- [--seed N] <input script>");
            return 2;
        }
        var lines = File.ReadAllLines(script);
        UnityEngine.Random.InitState(seed);
        GameSetup.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Run(lines);
        return 0;
    }
}
