using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The main menu as SimpleContorller runs it: going online, its pages and the back key, the avatar, the profile, the social links.</summary>
public class MainMenuTests : GameTest
{
    /// <summary>
    /// Menu is the root of every path that Shown and Clickable take, so those helpers get paths
    /// relative to it.
    /// </summary>
    const string Menu = "SoccerMenu/", Dialog = "dont destroy/UI Root (2)/dialog box/panel/", Prompts = "dont destroy/UI Root (2)/prompts panel";

    static bool Shown(string path) { return GameObject.Find(Menu + path) != null; }

    /// <summary>
    /// Use only on objects that exist: GameObject.Find returns null for a missing one, and the test
    /// then fails with an exception instead of returning false.
    /// </summary>
    static bool Clickable(string path) { return GameObject.Find(Menu + path).GetComponent<UIButton>().isEnabled; }

    [Fact]
    public void OfflinePlayerGetsTheConnectPanelAndGoingOnlineOpensTheMenuWithTheHud()
    {
        // The coins, skill points and level are set before Boot.Start, so the first profile fetch
        // after connecting returns them and the HUD labels can be compared with these exact
        // numbers.
        int id = Server.AddUser("Sara", "09121234567", out string token);
        Server.SetBalance(id, "coin", 750);
        Server.SetBalance(id, "skillpoint", 4);
        Server.SetParameter(id, "LVL", "3");
        PlayerPrefs.SetString(TordeLix.VelroraKit.PREFS_SECRET_KEY, TordeLix.AES.Encrypt(token));
        PlayerPrefs.SetInt("isguest", 1);
        Boot.Start();
        // Booting with a stored token does not go online by itself: the connect panel shows, and
        // the home button stays disabled until the connection is made.
        Assert.True(Shown("Connect panel"));
        Assert.False(Clickable("Home panel/One button"));

        Type(Menu + "Connect panel/Connect button OnClick");
        WaitForMenu();
        Assert.False(Shown("Connect panel"));
        Assert.True(Clickable("Home panel/One button"));
        Assert.True(Clickable("Friend button"));
        Assert.Equal("Sara", Label(Menu + "MainMenuHUD/UserNameLable"));
        Assert.Equal("750", Label(Menu + "MainMenuHUD/MoneyPanelLabel"));
        Assert.Equal("4", Label(Menu + "MainMenuHUD/MedalPanelLabel"));
        Assert.Equal("3", Label(Menu + "MainMenuHUD/level"));
    }

    [Fact]
    public void PagesHideTheSideButtonsAndTheBackKeyClosesThePromptThenEachPanelThenAsksToQuit()
    {
        PlayAsGuest();
        Assert.NotNull(GameObject.Find(Prompts));
        // After PlayAsGuest the prompts panel is still open, so the first Escape closes it rather
        // than a menu panel.
        Type("key Escape");
        Assert.Null(GameObject.Find(Prompts));
        Type(Menu + "Setting button OnClick");
        Assert.True(Shown("Setting panel"));
        Assert.False(Shown("Profile button") || Shown("Club button") || Shown("Bank money button"));
        Type("key Escape");
        // Half a second of game time passes before the checks, because the panel is checked as
        // gone only after this wait.
        Type("wait 0.5");
        Assert.False(Shown("Setting panel"));
        Assert.True(Shown("Profile button") && Shown("Club button") && Shown("Setting button"));

        Type(Menu + "Club button OnClick");
        Assert.True(Shown("Club panel"));
        Assert.False(Shown("Home panel") || Shown("Club button"));
        Assert.True(Shown("Profile button"));
        Type("key Escape");
        Type("wait 0.5");
        Assert.False(Shown("Club panel"));
        Assert.True(Shown("Home panel") && Shown("Club button"));

        // With no panel left open, Escape opens the quit dialog, and a second Escape closes it
        // without quitting.
        Type("key Escape");
        Assert.Equal("ExitGame", Label(Dialog + "message"));
        Type("key Escape");
        Assert.Null(GameObject.Find(Dialog + "message"));
    }

    [Fact]
    public void OfflineTheGreyedProfileButtonLeavesTheProfileClosed()
    {
        // Offline, the profile button's collider is off, so the click is refused and the command
        // output says so.
        Assert.Contains("collider is off", Type(Menu + "Profile button OnClick"));
        Type("wait 1");
        Assert.False(Shown("Profile panel"));
    }

    [Fact]
    public void PickedAvatarIsStoredOnTheServerAndShownInTheProfileAndTheMenu()
    {
        PlayAsGuest();
        int id = PublicManager.Instance.ProfileData.Id;
        Type(Menu + "Profile button OnClick");
        Type(Menu + "Profile panel/Avatar button OnClick");
        // The fourth clone row, counted from 1, is index 3, which gives both the sprite
        // Avatar_Player_3 and the value "3" stored under AI.
        Type(Menu + "Profile panel/Avatar panel/grid/avatar row(Clone)#4 OnClick");
        WaitFor(() => GameObject.Find(Menu + "Profile panel/avatar").GetComponent<UISprite>().spriteName == "Avatar_Player_3", 5);
        Assert.Equal("3", Server.User(id).Parameters["AI"].ToString());

        // The restart reloads the profile from the server, so the menu's avatar can only come from
        // the value stored there.
        Boot.Start();
        Type(Menu + "SimpleContorller GoOnline");
        WaitForMenu();
        Assert.Equal("Avatar_Player_3", GameObject.Find(Menu + "Profile button/avatar").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void ProfileShowsThePlayersRecordAndItsAchievementRows()
    {
        int id = SignIn("Reza");
        // The stats are written after SignIn, so a reboot and GoOnline are needed before the
        // profile shows them.
        foreach (var stat in new Dictionary<string, string> { { "TW", "7" }, { "TM", "9" }, { "WC", "2" }, { "TC", "1500" }, { "LVL", "4" } })
            Server.SetParameter(id, stat.Key, stat.Value);
        Boot.Start();
        Type(Menu + "SimpleContorller GoOnline");
        WaitForMenu();
        Type(Menu + "Profile button OnClick");
        // 7 wins out of 9 matches is 77.8%, and the label is expected to show 77%, so the fraction
        // is cut off rather than rounded.
        Assert.Equal("77%", Label(Menu + "Profile panel/win percent"));
        Assert.Equal("2", Label(Menu + "Profile panel/win streak"));
        Assert.Equal("9", Label(Menu + "Profile panel/matches"));
        Assert.Equal("1500", Label(Menu + "Profile panel/coins won"));
        Assert.Equal("4", Label(Menu + "Profile panel/level"));
        Assert.Equal("Reza", Label(Menu + "Profile panel/name"));

        // SetData is called on the drawer directly, and the first child of its grid must then be
        // the row built from that one entry.
        GameObject.Find(Menu + "Profile panel/Achievements").GetComponent<AchievmentsDrawer>().SetData(new[] { new AchievmentData("FirstWin", "Won a match", true) });
        var row = GameObject.Find(Menu + "Profile panel/Achievements/grid").transform.GetChild(0).GetComponent<AchievmetnRow>();
        Assert.Equal("FirstWin", row.achivement.spriteName);
        Assert.Equal("Won a match", row.info.text);
    }

    [Fact]
    public void SocialLinksOpenTheChannelAndThePage()
    {
        var opened = new List<string>();
        LogCallback record = (message, stack, type) => { if (message.StartsWith("Application.OpenURL: ")) opened.Add(message); };
        // Opened links are caught through the log messages Application.OpenURL writes. The handler
        // is removed in finally so it cannot collect messages from later tests, which do not run
        // in parallel.
        Application.logMessageReceived += record;
        try
        {
            PlayAsGuest();
            Type(Menu + "Social button OnClick");
            Type(Menu + "Social panel/Telegram button OnClick");
            Type(Menu + "Social panel/Instagram button OnClick");
        }
        finally { Application.logMessageReceived -= record; }
        // Both links must open in the order the buttons were clicked.
        Assert.Equal(new[] { "Application.OpenURL: https://t.me/EXAMPLE_CHANNEL_ID", "Application.OpenURL: https://www.instagram.com/example_page/" }, opened);
    }
}
