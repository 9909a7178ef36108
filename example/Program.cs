// The host's part and no more, as the Unity player would do it: loads the Logo scene, whose clip event
// (LogoCanvas.ChangScene) loads Main; when Main is loaded the game's start class is added to a new object.
// Then it runs frames and passes the player's commands from standard input to the engine stand-in.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Boot();
        Host.Run(Console.In, Console.Out);
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>Loads the Logo scene and hands over to Main, as the splash clip's event would.</summary>
    public static void Boot()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Main")
                new GameObject("GameManager").AddComponent<GameManager>();
        };
        new GameObject("LogoCanvas").AddComponent<LogoCanvas>().ChangScene();
        // the first frame loads Main, the second runs GameManager.Start, which shows the main panel
        Engine.Step();
        Engine.Step();
    }
}
