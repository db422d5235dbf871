using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test boots the game through the start with its own data folder, as a new install would.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_LOG", "0");
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
        Boot.Start();
    }

    /// <summary>Types a line as the user would and returns what the program printed.</summary>
    protected static string Type(string line)
    {
        var output = new StringWriter();
        Commands.Execute(line, output);
        return output.ToString();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
