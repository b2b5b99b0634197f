// Stand-in for the Unity engine: logging, attributes, application paths, WWW, JsonUtility and a
// leaderboard in place of Social's platform service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public static class Application
    {
        /// <summary>Settable here: the host points it at its save folder.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "save");

        /// <summary>The program's folder, which holds assets/ as an Android package does.</summary>
        public static string dataPath { get; } = AppContext.BaseDirectory.TrimEnd('/', '\\');
    }

    /// <summary>Reads a packaged file: jar:file://A!/B is the file A/B.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            var path = url.Replace("jar:file://", "").Replace("!/", "/");
            bytes = File.ReadAllBytes(path);
        }

        public bool isDone => true;
        public byte[] bytes { get; }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, _options);
    }

    /// <summary>A leaderboard in memory: the best score per board is kept.</summary>
    public static class Social
    {
        private static readonly Dictionary<string, long> _best = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!_best.TryGetValue(board, out var best) || score > best) _best[board] = score;
            Debug.Log("Leaderboard " + board + " best: " + _best[board]);
            callback(true);
        }
    }
}
