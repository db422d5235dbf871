using System;
using System.IO;
using Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game through the start with its own data folder and its own backend
/// stand-in, as a new install against a fresh server would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly GameServer Server = new GameServer().Start();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_LOG", "0");
        Environment.SetEnvironmentVariable("GAME_SERVER", Server.Url);
        Boot.Start();
    }

    /// <summary>Types a line as the user would and returns what the program printed.</summary>
    protected static string Type(string line)
    {
        var output = new StringWriter();
        Commands.Execute(line, output);
        return output.ToString();
    }

    /// <summary>Runs game time until the condition holds, failing after the limit.</summary>
    protected static void WaitFor(Func<bool> condition, float seconds = 30)
    {
        Assert.True(PlayerLoop.RunUntil(condition, seconds), "timed out");
    }

    protected static string Label(string path)
    {
        var found = GameObject.Find(path);
        return found == null ? null : found.GetComponent<UILabel>().text;
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        Server.Stop();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
