using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

/// <summary>
/// The online one-by-one match as a guest, through the room plugin: matchmaking against its bot or
/// another player's phone, the turns over Photon, the result and its coins, rematch, a lost connection.
/// </summary>
public class OnlineMatchTests : GameTest
{
    /// <summary>
    /// All four GameHUD lookups go through Hud, and GameOver is also built from it.
    /// </summary>
    const string List = "SoccerMenu/One By One Panel/scroll/grid/", Versus = "SoccerMenu/MatchMaking/", Hud = "SoccerField/GameHUD/";
    const string Dialog = "dont destroy/UI Root (2)/dialog box/panel/", GameOver = Hud + "GameOver", Coins = "SoccerMenu/MainMenuHUD/MoneyPanelLabel";

    [Fact]
    public void MatchmakingFindsTheBotAndTheFieldWakesOnThePlayersTurn()
    {
        PlayAsGuest();
        Play(0);
        Assert.NotNull(GameObject.Find(Versus + "Searching"));
        Assert.Equal("Guest", Label(Versus + "Home/name"));
        WaitFor(() => Label(Versus + "Away/name") == "Bot", 10);
        Assert.Null(GameObject.Find(Versus + "Searching"));
        WaitFor(() => GameObject.Find("SoccerField") != null, 10);
        Assert.Null(GameObject.Find("SoccerMenu"));
        Assert.Equal("Bot", Label(Hud + "player2NameText"));
        // Bar returns -1 when a timer is missing, so this waits for both timers to exist and for
        // only the player's timer to be running.
        WaitFor(() => Bar("Team1Timer") > 0 && Bar("Team2Timer") == 0, 2);
    }

    [Fact]
    public void TooFewCoinsOfferTheBankInsteadOfAMatch()
    {
        PlayAsGuest();
        Play(1);
        Assert.Equal("NotEnoughFund", Label(Dialog + "message"));
        Type(Dialog + "positive button OnClick");
        Type("wait 1");
        Assert.NotNull(GameObject.Find("SoccerMenu/Bank Panel"));
        Assert.Null(GameObject.Find(Versus));
        // Refusing the match must also leave no room behind in the cloud.
        Assert.Empty(PhotonCloud.Rooms);
    }

    [Fact]
    public void TheShotGoesToTheOpponentWhoseShotComesBackAndTheTurnReturns()
    {
        PlayAsGuest();
        // On its turn the rival shoots its puck6 along Vector3.back and then reports a result with
        // no goal. The test checks that shot by watching that puck's z fall.
        var rival = new Rival(() => new[] { Rival.Shot(6, Vector3.back), Rival.Result(false, false) });
        Play(0);
        rival.Join(0);
        WaitFor(() => Bar("Team1Timer") > 0, 15);
        // The pull is split into two steps half a second apart, and the rival must receive it as
        // event 1 with aid 3, the number of the flicked puck.
        Flick("Home/puck3", Vector3.forward, 60, 0.5f);
        WaitFor(() => rival.Got(1), 2);
        var shot = (Hashtable)rival.Received.First(e => e.Key == 1).Value;
        Assert.Equal(3, shot["aid"]);
        Assert.Equal(true, shot["cfs"]);
        Assert.Contains(rival.Received, e => e.Key == 3 && (int)((Hashtable)e.Value)["aid"] == 2 && (bool)((Hashtable)e.Value)["ss"]);
        var puck = Piece("Away/puck6").position;
        WaitFor(() => Piece("Away/puck6").position.z < puck.z - 0.1f, 20);
        WaitFor(() => Bar("Team1Timer") > 0 && Bar("Team2Timer") == 0, 20);
    }

    [Fact]
    public void TheWinnerGetsTheStakeAndALevelWhichTheMenuAndTheServerShow()
    {
        // The row 1 match costs 100 coins: 500 minus the 100-coin entry plus the 200 won gives the
        // 600 checked on the HUD and on the server.
        int id = RichGuest(500);
        // The rival's only answer on each turn is a bare event 31, and the match ends in the
        // player's favour.
        var rival = new Rival(() => new[] { Rival.Event(31) });
        Play(1);
        rival.Join(1);
        WaitFor(() => GameObject.Find(GameOver) != null, 40);
        Assert.Equal("1", Label(GameOver + "/ExtraRow/Amount"));
        WaitFor(() => Label(GameOver + "/HomeEntery") == "200", 10);
        Type(GameOver + " ExitToMainMenu");
        Type("wait 1");
        Assert.Equal("600", Label(Coins));
        Assert.Equal(600, Server.User(id).Balances["coin"]);
        Assert.Equal("1", Server.User(id).Parameters["LVL"]);
    }

    [Fact]
    public void AnUnansweredRematchTimesOutAndTheExitReturnsToTheMatches()
    {
        PlayAsGuest();
        var rival = new Rival(() => new[] { Rival.Shot(6, Vector3.zero), Rival.Result(true, true) });
        Play(0);
        rival.Join(0);
        WaitFor(() => GameObject.Find(GameOver) != null, 60);
        Assert.Equal("Request", Label(GameOver + "/RematchLable"));
        Type(GameOver + " RematchButtonClick");
        Assert.Equal("Waiting", Label(GameOver + "/RematchLable"));
        // The rematch request must reach the rival as event 19, which it does not answer.
        WaitFor(() => rival.Got(19), 1);
        Type("wait 9");
        Assert.Equal("Waiting", Label(GameOver + "/RematchLable"));
        Type("wait 1.5");
        // The label still reads Waiting about 9 seconds after the request and reads Unavailable by
        // about 10.5 seconds.
        Assert.Equal("Unavailable", Label(GameOver + "/RematchLable"));
        Type(GameOver + " ExitToMainMenu");
        Type("wait 1");
        Assert.NotNull(GameObject.Find("SoccerMenu/One By One Panel"));
    }

    [Fact]
    public void ALostConnectionRejoinsTheRoomAndTheMatchGoesOn()
    {
        PlayAsGuest();
        Play(0);
        WaitFor(() => Bar("Team1Timer") > 0, 15);
        string room = PhotonNetwork.room.Name;
        // The connection is dropped during the player's turn. The client must leave the room
        // within a second and be back in the same room within five.
        PhotonCloud.Local.DropConnection(DisconnectCause.DisconnectByServerTimeout);
        WaitFor(() => !PhotonNetwork.inRoom, 1);
        WaitFor(() => PhotonNetwork.inRoom, 5);
        Assert.Equal(room, PhotonNetwork.room.Name);
        // After the rejoin the turn passes to the other side's timer, which shows that the match
        // kept running.
        WaitFor(() => Bar("Team2Timer") > 0 && Bar("Team1Timer") == 0, 25);
    }

    [Fact]
    public void AfterThreeFailedReconnectsThePlayerIsToldThereIsNoInternet()
    {
        PlayAsGuest();
        Play(0);
        WaitFor(() => Bar("Team1Timer") > 0, 15);
        int lost = 0;
        // Each disconnect is counted, so the loop waits for every single drop before making the
        // next one.
        PhotonCloud.Local.Callback += (name, argument) => { if (name == "OnDisconnectedFromPhoton") lost++; };
        for (int drop = 1; drop <= 4; drop++)
        {
            // The panel is still absent before the fourth drop, so it appears only after the
            // reconnects that followed the first three drops.
            Assert.Null(GameObject.Find("dont destroy/UI Root (2)/prompts panel/NoInternetPanel"));
            PhotonCloud.Local.DropConnection(DisconnectCause.DisconnectByServerTimeout);
            WaitFor(() => lost == drop, 1);
        }
        Assert.Equal("NoInternet", Label("dont destroy/UI Root (2)/prompts panel/NoInternetPanel/message"));
    }

    [Fact]
    public void LeavingTheMatchLosesTheStake()
    {
        int id = RichGuest(500);
        Play(1);
        WaitFor(() => Bar("Team1Timer") > 0, 15);
        Type(Hud + "Exit button OnClick");
        Type(Dialog + "positive button OnClick");
        Type("wait 1");
        Assert.Equal("400", Label(Coins));
        Assert.Equal(400, Server.User(id).Balances["coin"]);
        // Leaving costs the 100-coin entry: 500 becomes 400 on both the HUD and the server.
        Assert.Equal("2", Server.User(id).Parameters["LMS"]);
    }

    [Fact]
    public void TheFirstMatchsHintsGoOnInTheNextMatchWhereTheLastOneLeftOff()
    {
        const string Hints = "SoccerField/TextOnlyTutorial/MatchSceneTextTutorial";
        PlayAsGuest();
        Play(0);
        // The first hint is saved as completed in PlayerPrefs, and the second is not shown during
        // this match.
        WaitFor(() => PlayerPrefs.GetString("TextTutorialMatch").Contains("\"MatchSceneTextTutorial1\",\"index\":0,\"isCompleted\":true"), 40);
        Assert.Null(GameObject.Find(Hints + "2"));
        Type(Hud + "Exit button OnClick");
        Type(Dialog + "positive button OnClick");
        Type("wait 1");
        Play(0);
        // The second match continues with hint 2, read from the saved progress.
        WaitFor(() => GameObject.Find(Hints + "2") != null, 40);
    }

    [Fact]
    public void TheClockRunsDownAndATieAtTheEndPlaysOnToAGoldenGoal()
    {
        RichGuest(300);
        // The rival answers every turn with a result that scores no goal, so the score stays level
        // until the clock runs out.
        var rival = new Rival(() => new[] { Rival.Event(6, new Hashtable { { "goal", false }, { "iog", false }, { "ito", 1 } }) });
        Play(3);
        rival.Join(3);
        WaitFor(() => Bar("Team1Timer") > 0, 15);
        Type("wait 60");
        // After 60 seconds the label reads 01:5x, so the clock counts down in minutes and seconds.
        Assert.StartsWith("01:5", Label(Hud + "GameData"));
        // The game sends event 25 when the time runs out with the score level. The label then
        // switches to GoldenGoal instead of opening the game-over panel.
        WaitFor(() => rival.Got(25), 150);
        Type("wait 1");
        Assert.Equal("GoldenGoal", Label(Hud + "GameData"));
        Assert.Null(GameObject.Find(GameOver));
    }

    [Fact]
    public void ABuildOlderThanTheServersMinimumIsSentToTheMarketsUpdatePage()
    {
        // The server's minimum build is set before login, and the check is run when Play is
        // pressed.
        Server.MinimumBuild = "1.1";
        PlayAsGuest();
        var opened = new List<string>();
        LogCallback record = (message, stack, type) => { if (message.StartsWith("Application.OpenURL: ")) opened.Add(message); };
        Application.logMessageReceived += record;
        try
        {
            Play(0);
            WaitFor(() => Label(Dialog + "message") == "NewVersionisAviable", 5);
            Type(Dialog + "positive button OnClick");
        }
        finally { Application.logMessageReceived -= record; }
        // Declining nothing, the positive button opens exactly one link, the market's update page,
        // and the client is not in a room.
        Assert.Equal(new[] { "Application.OpenURL: bazaar://details?id=com.fenvevan.soccerchampion" }, opened);
        Assert.False(PhotonNetwork.inRoom);
    }

    /// <summary>Opens the one-by-one matches from the menu and presses a row's Play button.</summary>
    static void Play(int row)
    {
        // The wait lets the panel build its rows. The clones are numbered from 1, so row 0 is
        // "#1".
        Type("SoccerMenu/SimpleContorller OnByOneAction");
        Type("wait 1");
        Type(List + "Match row(Clone)#" + (row + 1) + "/Play button OnClick");
        Type("wait 0.1");
    }

    /// <summary>A guest whom the server gave coins, back in the game (the menu fetches them).</summary>
    int RichGuest(long coins)
    {
        // The coins are given after the first login, which has created the user. The reboot and
        // GoOnline make the menu fetch the new balance.
        PlayAsGuest();
        int id = PublicManager.Instance.ProfileData.Id;
        Server.SetBalance(id, "coin", coins);
        Boot.Start();
        Type("SoccerMenu/SimpleContorller GoOnline");
        WaitForMenu();
        return id;
    }

    static Transform Piece(string name)
    {
        return GameObject.Find("SoccerField/Teams/" + name).transform;
    }

    static float Bar(string name)
    {
        var bar = GameObject.Find(Hud + name);
        return bar == null ? -1 : bar.GetComponent<UIProgressBar>().value;
    }

    /// <summary>
    /// Another player's phone on Photon: it joins the player's room, loads its field, confirms the
    /// kick-off and the reforms, watches the player's shots, and on its turn sends what `turn` gives.
    /// </summary>
    sealed class Rival
    {
        /// <summary>
        /// A second client in the same cloud as the game, created with its own id.
        /// </summary>
        readonly CloudClient phone = PhotonCloud.CreateClient("99");
        public readonly List<KeyValuePair<byte, object>> Received = new List<KeyValuePair<byte, object>>();

        public Rival(System.Func<KeyValuePair<byte, object>[]> turn)
        {
            phone.LocalPlayer.SetCustomProperties(new Hashtable { { "nn", "Rival" }, { "un", "u99" }, { "ai", 0 }, { "sti", 0 }, { "fid", 0 } });
            // Every event is recorded before any answer is sent, so Got and Received also see
            // events that get no reply. Code 21 is answered with 10, codes 28 and 36 are echoed
            // back, code 1 is answered with 8, and code 7 is answered with turn() only when it
            // carries "imt".
            phone.EventReceived += (code, content, sender) =>
            {
                Received.Add(new KeyValuePair<byte, object>(code, content));
                var answers = code == 21 ? new[] { Event(10) } : code == 28 || code == 36 ? new[] { Event(code) } : code == 1 ? new[] { Event(8) }
                    : code == 7 && ((Hashtable)content).ContainsKey("imt") ? turn() : new KeyValuePair<byte, object>[0];
                foreach (var answer in answers) phone.RaiseEvent(answer.Key, answer.Value, EventCaching.DoNotCache, 0, null);
            };
            // The handler is attached before connecting, so no event arrives unhandled.
            phone.Connect("v4.0");
        }

        public bool Got(byte code) { return Received.Any(e => e.Key == code); }

        /// <summary>Joins a waiting room of the match, as NetworkManager.StartMatchMaking does.</summary>
        public void Join(int match)
        {
            WaitFor(() => phone.InLobby, 2);
            // At most two players. The SQL filter matches the room's C0 property against the row
            // index, so the rival joins a room opened for the same match row as Play.
            phone.JoinRandomRoom(null, 2, 0, "gameLobby", (byte)LobbyType.SqlLobby, "C0 = " + match);
        }

        public static KeyValuePair<byte, object> Event(byte code, object content = null) { return new KeyValuePair<byte, object>(code, content); }

        public static KeyValuePair<byte, object> Shot(int disc, Vector3 speed)
        {
            // The speed is packed with the game's own ConvertObjToByte so the game can read it
            // back. This needs NetworkManager.Instance, so it only works inside turn() while the
            // game runs.
            return Event(1, new Hashtable { { "aid", disc }, { "shs", NetworkManager.Instance.MyTurnManager.ConvertObjToByte(new SerializableVector3(speed.x, speed.y, speed.z)) } });
        }

        public static KeyValuePair<byte, object> Result(bool goal, bool own) { return Event(6, new Hashtable { { "goal", goal }, { "iog", own } }); }
    }
}
