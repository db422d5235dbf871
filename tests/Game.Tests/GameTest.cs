using System;
using System.IO;
using HedgehogTeam.EasyTouch;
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
        Environment.SetEnvironmentVariable("GAME_MARKET", null);
        Environment.SetEnvironmentVariable("GAME_ADS_NO_FILL", null);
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

    /// <summary>Connects and plays as a guest through the login panel, as a new player does.</summary>
    protected static void PlayAsGuest()
    {
        Type("SoccerMenu/SimpleContorller GoOnline");
        WaitFor(() => GameObject.Find("SoccerMenu/login register panel/LoginRegisterUI/Guest button") != null);
        Type("SoccerMenu/login register panel/LoginRegisterUI/Guest button OnClick");
        WaitForMenu();
    }

    /// <summary>A registered player the server already knows, signed in on this device and online.</summary>
    protected int SignIn(string nickname = "player", string phone = "09121234567")
    {
        int id = Server.AddUser(nickname, phone, out string token);
        PlayerPrefs.SetString(TordeLix.VelroraKit.PREFS_SECRET_KEY, TordeLix.AES.Encrypt(token));
        PlayerPrefs.SetInt("isguest", 1);
        Boot.Start();
        Type("SoccerMenu/SimpleContorller GoOnline");
        WaitForMenu();
        return id;
    }

    /// <summary>The menu is back after a login: the profile is loaded and the overlay gone.</summary>
    protected static void WaitForMenu()
    {
        WaitFor(() => PublicManager.Instance.ProfileData.Id > 0 && GameObject.Find("dont destroy/UI Root (2)/loading") == null && Time.timeSinceLevelLoad > 0.5f);
    }

    /// <summary>
    /// The user's flick of a disc under SoccerField/Teams: a touch, a pull of `pull` pixels against
    /// the aim in two steps (`pause` seconds apart), a release.
    /// </summary>
    protected static void Flick(string disc, Vector3 aim, float pull = 60, float pause = 0)
    {
        var touch = GameObject.Find("SoccerField/Teams/" + disc).GetComponent<ForceTest>();
        Vector2 at = Camera.main.WorldToScreenPoint(touch.transform.position);
        float angle = Mathf.Atan2(-aim.x, aim.z);
        var step = -new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * pull / 2;
        EasyTouch.SetTouchCount(1);
        touch.TouchStart(new Gesture { startPosition = at, position = at });
        touch.touchDown(new Gesture { startPosition = at, position = at + step, deltaPosition = step });
        if (pause > 0) PlayerLoop.RunSeconds(pause);
        touch.touchDown(new Gesture { startPosition = at, position = at + 2 * step, deltaPosition = step });
        touch.TouchUp(new Gesture { startPosition = at, position = at + 2 * step });
        EasyTouch.SetTouchCount(0);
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
