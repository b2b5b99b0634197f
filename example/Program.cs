using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts a scene as the engine would and reads the console's commands, one a line.
/// Usage: SCENE [SETTINGS_URL], with SCENE Menu or Level1.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: SCENE [SETTINGS_URL] (Menu or Level1)");
            return;
        }
        Application.persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
        Directory.CreateDirectory(Application.persistentDataPath);
        Scenes.SettingsUrl = args.Length > 1 ? args[1] : "";
        Scenes.Register();
        SceneManager.LoadScene(args[0]);
        EngineLoop.Run(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Commands.Run(line));
        }
    }
}
