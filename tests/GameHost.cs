// Test helper: starts the game as the example host does, on a prefs file of the test's own, and gives a new start of
// the program (fresh engine, singletons and plug-in state) without leaving the test process.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class GameHost
{
    /// <summary>A new prefs file path in the temp folder, optionally holding the given keys.</summary>
    public static string Prefs(string json = "{}")
    {
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, json);
        return path;
    }

    /// <summary>Starts the game on the prefs file and runs it to its main panel.</summary>
    public static void Start(string prefs, int seed = 0)
    {
        PlayerPrefs.Save();
        Engine.Reset();
        foreach (var t in typeof(GameManager).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>)))
            t.BaseType.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        var tweens = typeof(DG.Tweening.DOTween).GetField("s_Tweens", BindingFlags.Static | BindingFlags.NonPublic);
        ((IList)tweens.GetValue(null)).Clear();
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        PlayerPrefs.Reload();
        UnityEngine.Random.InitState(seed);
        Program.Boot();
        Host.Wait(0.5f);
    }

    public static string Screen() => Host.Screen();

    /// <summary>The line of the screen for a path ("path: what it shows"), or null when it shows nothing.</summary>
    public static string Line(string path) => Screen().Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));

    public static void Run(params string[] commands)
    {
        foreach (var c in commands) Host.Execute(c, TextWriter.Null);
    }

    /// <summary>Master mode (no tutorial), Start, and the hero's entrance.</summary>
    public static void StartRound()
    {
        if (GameManager.Instance.GetPlayerType()) Run("tap Canvas/MainPanel/LeftBtn/PlayerType");
        Run("tap Canvas/MainPanel/StartBtn", "wait 3");
    }
}
