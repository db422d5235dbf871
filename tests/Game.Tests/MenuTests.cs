/*
 * Tests the menu's self-contained parts on a fresh boot: sound settings saved to PlayerPrefs and
 * reapplied after a restart, the HUD counting toward a new balance, the dialog's two answers,
 * popups queued one after another, and the loading overlay during GoOnline. Most checks use game
 * time advanced by "wait" commands, so each expected label is tied to a given number of seconds.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The menu's own parts: sound settings, the HUD counters, dialogs, popups and the loading overlay.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Music counts as playing only while a BackgroundMusic object exists.
    /// </summary>
    static bool MusicPlays { get { return GameObject.Find("BackgroundMusic") != null; } }

    [Fact]
    public void SoundSettingsAreKeptAndAppliedAfterARestart()
    {
        Assert.True(MusicPlays);
        Type("SoccerMenu/Setting button OnClick");
        Type("SoccerMenu/Setting panel/Music OnClick");
        Type("SoccerMenu/Setting panel/Announcer OnClick");
        Assert.False(MusicPlays);
        // The settings are stored as JSON under the "Setting" key, and that stored string is what
        // the restart reads back.
        Assert.Contains("\"MusicMute\":true", PlayerPrefs.GetString("Setting"));

        Boot.Start();
        Type("wait 1");
        // Sound effects were never toggled, so only music and the announcer come back muted.
        Assert.False(MusicPlays);
        Assert.True(PublicManager.Instance.setting.AnnouncerMute);
        Assert.False(PublicManager.Instance.setting.SFXMute);
        Type("SoccerMenu/Setting button OnClick");
        // The screen dump shows the Music toggle's value as False, so the restored setting also
        // reaches the panel's control.
        Assert.Contains("Music  [value=False]", Type("screen SoccerMenu/Setting panel"));
        Type("SoccerMenu/Setting panel/Music OnClick");
        Assert.True(MusicPlays);
    }

    [Fact]
    public void HudCountsCoinsUpToTheNewBalanceInShortForm()
    {
        // The balance is set directly on the client, with no server call. The HUD counts up to it
        // over time: the label has not reached 12500 after 0.5 seconds but has after 1.5.
        PublicManager.Instance.Sources.Coin = 12500;
        Type("wait 0.5");
        Assert.NotEqual("12500", Label("SoccerMenu/MainMenuHUD/MoneyPanelLabel"));
        Type("wait 1");
        Assert.Equal("12500", Label("SoccerMenu/MainMenuHUD/MoneyPanelLabel"));
        // The short form divides by a thousand: 12500 is shown as 12.5.
        Assert.Equal("12.5", Label("SoccerMenu/MainMenuHUD/Money"));
        PublicManager.Instance.Sources.SkillPoint = 40;
        Type("wait 1");
        Assert.Equal("40", Label("SoccerMenu/MainMenuHUD/Medal"));
    }

    [Fact]
    public void DialogShowsTheTextAndItsButtonsAnswerTheCallback()
    {
        Type("SoccerMenu/SimpleContorller Quit");
        Assert.Equal("ExitGame", Label("dont destroy/UI Root (2)/dialog box/panel/message"));
        Type("dont destroy/UI Root (2)/dialog box/panel/negative button OnClick");
        Assert.Null(GameObject.Find("dont destroy/UI Root (2)/dialog box/panel"));
        Assert.False(PlayerLoop.QuitRequested);
        Type("SoccerMenu/SimpleContorller Quit");
        // The positive answer sets PlayerLoop.QuitRequested, while the negative answer only closes
        // the dialog.
        Assert.False(Commands.Execute("dont destroy/UI Root (2)/dialog box/panel/positive button OnClick", TextWriter.Null));
        Assert.True(PlayerLoop.QuitRequested);
    }

    [Fact]
    public void QueuedPopupsShowOneAfterAnother()
    {
        // Both prompts have a duration of 1. The first is still shown at 1.1 seconds, the second
        // has replaced it by 1.6, and the bar is gone by 3.1.
        PopupController.Instance.ShowGamePrompt("first", 1);
        PopupController.Instance.ShowGamePrompt("second", 1);
        Assert.Equal("first", Label("dont destroy/UI Root (2)/popups/game prompts/bar/message"));
        Type("wait 1.1");
        Assert.Equal("first", Label("dont destroy/UI Root (2)/popups/game prompts/bar/message"));
        Type("wait 0.5");
        Assert.Equal("second", Label("dont destroy/UI Root (2)/popups/game prompts/bar/message"));
        Type("wait 1.5");
        Assert.Null(GameObject.Find("dont destroy/UI Root (2)/popups/game prompts/bar"));
    }

    [Fact]
    public void LoadingOverlayShowsWhileTheVersionCheckRunsAndHidesForTheLogin()
    {
        Assert.Null(GameObject.Find("dont destroy/UI Root (2)/loading"));
        // The overlay appears as soon as GoOnline is called and disappears before the login
        // panel's guest button is checked.
        SimpleContorller.Instance.GoOnline();
        Assert.NotNull(GameObject.Find("dont destroy/UI Root (2)/loading"));
        Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("dont destroy/UI Root (2)/loading") == null, 30));
        Assert.NotNull(GameObject.Find("SoccerMenu/login register panel/LoginRegisterUI/Guest button"));
    }
}
