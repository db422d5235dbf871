/*
 * Loads the tool scenes of the start and drives them through typed commands, checking what they
 * log, show or write to disk. The console test subscribes Collect to the log so that Press can
 * fire a button by name and wait for the exact line its callback writes. Each console step builds
 * on the accounts and data made by the steps before it. The room monitor test first creates rooms
 * through separate Photon clients, then connects the reporter and checks its list. The exporter
 * test points HOME at the test's data folder so the files land there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The tools that ship in src: the backend console, the room monitor, the exporters, the demo scripts; each in its scene of the start.</summary>
public class ToolTests : GameTest
{
    /// <summary>
    /// Holds every log message received while Collect is subscribed, in arrival order. Press and
    /// the final exception check read it.
    /// </summary>
    readonly List<string> log = new List<string>();

    void Collect(string message, string stackTrace, LogType type) { log.Add(message); }

    static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        // One frame lets the newly loaded scene's objects come up before they are found or typed
        // at.
        PlayerLoop.RunFrames(1);
    }

    static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

    /// <summary>Presses a button of the console and waits for the line its callback logs.</summary>
    void Press(string button, string line)
    {
        // The command "TestSdk name" calls the method of that name on the TestSdk object.
        Type("TestSdk " + button);
        // Waits for a line equal to the given text, not one that merely contains it.
        WaitFor(() => log.Contains(line));
    }

    [Fact]
    public void BackendConsoleButtonsReachTheServerAndLogItsAnswers()
    {
        // Seeds the server data the console's read buttons report: the leaderboard with id 5, the
        // goods list, and an event whose CreatedAt is logged back.
        Server.AddLeaderBoard("{\"Id\":5,\"Title\":\"Weekly\",\"Description\":\"Goals\",\"ParameterKey\":\"goals\",\"GameKey\":1}");
        Server.AddGood(Scenes.Goods());
        Server.AddEvent("{\"Id\":3,\"Title\":\"Cup\",\"CreatedAt\":1500000000}");
        Application.logMessageReceived += Collect;
        Open("TestSdk");
        Type("type TestSdk/GuestNickName Ali");
        Press("Sub_GuestLogin", "Ali");
        Type("type TestSdk/EmailOrPhone 09121234567");
        Type("type TestSdk/Pass secret");
        Type("type TestSdk/UserName Sara");
        Press("Sub_Register", "Sara");
        Type("type TestSdk/VerifyCode " + Server.LastCodeFor("09121234567"));
        // The guest made first is user 1, so the registered account is user 2, and its user name
        // is expected as u2. Server.User(2) below reads the same account.
        Press("Sub_Verify", "u2");
        Type("type TestSdk/NewData {\"Lvl\":7}");
        Press("Sub_UpdateOnlineCloudData", "Saved");
        Assert.Contains("\"Lvl\":7", Server.User(2).CloudSave);
        // The read-back must log the saved data exactly as the server stores it.
        Press("Sub_GetOnlineCloudData", Server.User(2).CloudSave);
        Press("Sub_GetLeaderboard", "5 | Weekly | Goals");
        Type("type TestSdk/ParamKey goals");
        Type("type TestSdk/Value 42");
        Press("Sub_PostScore", "42");
        Type("type TestSdk/LeaderboardId 5");
        Press("Sub_GetLeaderboardPoints", "42 | 2 | Sara | 1 | ");
        Type("type TestSdk/FindFriendQuery Ali");
        // The search finds the guest account from the first step, id 1.
        Press("Sub_FindFriend", "Id:1 - UserName:u1 - NickName:Ali - FriendState:4 - YouReqed:False");
        Press("Sub_SendFriendRequest", "Friend request sent");
        Press("Sub_GetAllGood", "Key:coinpack0000v00 | Title:coinpack0000v00 | ThumbImage: | Cash:0 | Discount:0 |  FinalCash:0 |  CashUnit:store");
        Press("Sub_GetAllEvents", "1500000000");
        Press("Sub_GetFriendList", "{\"status\":200,\"data\":[],\"message\":\"\",\"totalpage\":1}");
        Type("TestSdk Side_Photon");
        Type("TestSdk/PhotonPanel Chat");
        Type("wait 0.5");
        // No logged line may mention an exception, including lines from the Photon side opened
        // just before.
        Assert.DoesNotContain(log, line => line.Contains("Exception"));
        Application.logMessageReceived -= Collect;
    }

    [Fact]
    public void RoomMonitorListsTheWaitingRoomsPerLeagueAndKeepsItsReport()
    {
        Open("TestSdk");
        Type("TestSdk Sub_GuestLogin");
        // Waits until the guest login has produced a local profile.
        WaitFor(() => TordeLix.VelroraKit.Instance.getLocalProfileData() != null);
        foreach (int league in new[] { 3, 5 })
        {
            var player = PhotonCloud.CreateClient("player" + league);
            player.Connect("v4.0");
            WaitFor(() => player.IsConnectedAndReady);
            // Each client creates a two-player room in gameLobby, an SQL lobby. The league is
            // stored in property C0, which is listed for the lobby so the reporter can see it
            // there.
            player.CreateRoom(null, new RoomOptions { MaxPlayers = 2, CustomRoomProperties = new Hashtable { { "C0", league } }, CustomRoomPropertiesForLobby = new[] { "C0" } }, "gameLobby", (byte)LobbyType.SqlLobby);
        }
        Open("PhotonReporter");
        Type("PhotonReporter Sub_ConnectToPhoton");
        // One row per room: two rooms give two rows.
        WaitFor(() => GameObject.Find("PhotonReporter/ListParent").transform.childCount == 2);
        var rows = GameObject.Find("PhotonReporter/ListParent").transform.Cast<Transform>().Select(row => row.Find("MatchType").GetComponent<Text>().text);
        // The rows are sorted before comparing, so their order on screen does not matter.
        Assert.Equal(new[] { "Iran - 1000", "Italy - 15000" }, rows.OrderBy(name => name));
        Assert.Equal("Status: True", Text("PhotonReporter/ConnectionStatus"));
        Assert.Equal("Max CCU: 2", Text("PhotonReporter/ConCurrentUser"));
        // After a fresh start the CCU figure is still 2 and report.gd exists in the data folder,
        // so the report outlives the restart.
        Boot.Start();
        Open("PhotonReporter");
        Assert.Equal("Max CCU: 2", Text("PhotonReporter/ConCurrentUser"));
        Assert.True(File.Exists(Path.Combine(DataDir, "report.gd")));
    }

    /// <summary>
    /// The exporters write the game's goods catalogue and its team upgrades. SaveInDesktop joins
    /// the desktop path and the name with a backslash, which on Linux is part of the file name:
    /// "Desktop\goods.json" lands beside the Desktop folder; Run writes under "Desktop/Teams Update".
    /// </summary>
    [Fact]
    public void ExportersWriteTheCatalogueAndTheTeamUpgradesAtTheDesktopPathsTheCodeBuilds()
    {
        string home = Environment.GetEnvironmentVariable("HOME");
        // HOME is pointed at the data folder so the exporters' desktop paths resolve inside it. It
        // is restored in finally even if an export throws.
        Environment.SetEnvironmentVariable("HOME", DataDir);
        // Created up front because both exporters' paths are built on a Desktop folder under HOME.
        Directory.CreateDirectory(Path.Combine(DataDir, "Desktop"));
        try
        {
            Open("Exporters");
            Type("Exporters/SqlDataCreator ExportAll");
            Type("Exporters/CreateJsonFromItems Run");
        }
        finally
        {
            Environment.SetEnvironmentVariable("HOME", home);
        }
        var rows = JArray.Parse(File.ReadAllText(Path.Combine(DataDir, "Desktop\\goods.json")));
        // The coin pack row must carry the same value as key and SKU product id, and TypeId 8.
        Assert.Contains(rows, row => (string)row["Key"] == "coinpack0000v00" && (string)row["SKUProductId"] == "coinpack0000v00" && (int)row["TypeId"] == 8);
        Assert.Contains(rows, row => (string)row["Key"] == "puck0000Aim01v00");
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(DataDir, "Desktop", "Teams Update")));
        var teams = JArray.Parse(File.ReadAllText(Path.Combine(DataDir, "Desktop", "Teams Update", "teams.json")));
        // No two exported teams share a title.
        Assert.Equal(teams.Count, teams.Select(row => (string)row["Title"]).Distinct().Count());
    }

    /// <summary>Fill builds the two-tier dominance tree, so the bar climbs to its second tier and stops there.</summary>
    [Fact]
    public void UpgradeTestFillBuildsTheTreeThatTheBarClimbs()
    {
        Open("Demos");
        Type("Demos/UpgradeItemsTestClass Fill");
        // Three level-ups. Image clamps fillAmount to 0..1, and the bar is expected at 0.2 after
        // them.
        for (int i = 0; i < 3; i++) Type("Demos/UpgradeItemsTestClass gotonextlevel");
        Assert.Equal(0.2f, GameObject.Find("Demos/UpgradeItemsTestClass/dominanceUpdatesBar").GetComponent<Image>().fillAmount);
    }
}
