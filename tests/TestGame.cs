using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DemoObserver;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A scene of the example started on a fresh save, driven through the console's commands.
/// </summary>
public sealed class TestGame
{
    private static readonly StringWriter _log = new StringWriter();
    private readonly int _logStart;

    static TestGame()
    {
        Console.SetOut(_log);
    }

    /// <param name="scene">the scene to load, or null for a fresh save alone</param>
    /// <param name="prepare">changes the fresh save before the scene loads</param>
    public TestGame(string scene, Action<DataService> prepare = null)
    {
        EngineLoop.Reset();
        typeof(GameController).GetField("_score", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        Data = new DataService("existing.db");
        prepare?.Invoke(Data);
        _logStart = _log.GetStringBuilder().Length;
        if (scene != null)
        {
            Scenes.Register();
            SceneManager.LoadScene(scene);
            EngineLoop.Run(1);
        }
    }

    /// <summary>The level was played before, so no daily check-in opens.</summary>
    public static void Seen(DataService data) => SetPlayer(data, p => p.CurrentLevel = "Level1");

    public const string KillEnermy = "post InstanceBulletNumber 3\nfire\nwait 0.5\nhit Bullet(Clone) EnermyBody\nwait 0.3";

    /// <summary>Each line of the commands, run in turn.</summary>

    public DataService Data { get; }

    /// <summary>What was printed since the scene was asked for.</summary>
    public string Log => _log.ToString().Substring(_logStart);

    public string Run(params string[] commands) =>
        string.Join("\n", commands.SelectMany(c => c.Split('\n')).Select(Commands.Run));

    /// <summary>Starts the game and kills the three enemies; the boss is then in place.</summary>
    public void PlayToBoss() => Run("post StartGame", KillEnermy, KillEnermy, KillEnermy, "wait 2.5");

    public static List<GameObject> All(string name) =>
        EngineLoop.Objects().Where(go => go.name == name && go.activeInHierarchy).ToList();

    public static GameObject Find(string name) => EngineLoop.Objects().First(go => go.name == name);

    public static bool Active(string name) => All(name).Count > 0;

    public static string Text(string name) => All(name).First().GetComponent<Text>().text;

    public static string Text(GameObject parent, string child) => parent.transform.Find(child).GetComponent<Text>().text;

    public static List<string> Listen(EventID id)
    {
        var posted = new List<string>();
        EventDispatcher.Instance.RegisterListener(id, param => posted.Add(id + " " + param));
        return posted;
    }

    public static void SetPlayer(DataService data, Action<Player> change)
    {
        var player = data.PlayerInfo();
        change(player);
        data.UpdatePlayer(player);
    }
}
