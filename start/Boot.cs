// The start's boot: starts the backend stand-in unless GAME_SERVER names a server (and gives it the game's goods catalogue), registers the scenes Unity would read from its asset files, then loads "Merged".
using System;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>What the program does when it starts; the tests boot through it too.</summary>
public static class Boot
{
    /// <summary>The backend stand-in this process started, if GAME_SERVER did not name one.</summary>
    public static GameServer Server { get; private set; }

    /// <summary>
    /// Clears the engine and the chosen market (a fresh process picks it again from PlayerPrefs),
    /// registers the scenes and loads "Merged", running its first frame.
    /// </summary>
    public static void Start()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
        {
            Server = new GameServer().Start();
            Environment.SetEnvironmentVariable("GAME_SERVER", Server.Url);
        }
        PlayerLoop.Reset();
        Market.mymarket = null;
        SceneManager.Register("Merged", Scenes.BuildMerged);
        PlayerLoop.LoadSceneNow("Merged");
        if (Server != null) Server.AddGood(Scenes.Goods());
        PlayerLoop.RunFrames(1);
    }
}
