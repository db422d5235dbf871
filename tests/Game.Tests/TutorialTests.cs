using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The playable tutorial a new player's first match opens, and the menu's hint bubbles; the server
/// stand-in holds the tutorial flags' defaults as the backend does (Scenes.TutorialFlags).
/// </summary>
public class TutorialTests : GameTest, IDisposable
{
    const string Dialog = "dont destroy/UI Root (2)/dialog box/panel/", Hints = "SoccerMenu/TextOnlyTutorial/", Nut = "SoccerField/Teams/Home/puck5";
    static readonly Vector3 NutStart = new Vector3(-0.22f, 0, 1.2f), BallStart = new Vector3(-0.22f, 0, 1.5f);
    static readonly Vector3 NutAside = new Vector3(0.15f, 0, 1.1f), BallAside = new Vector3(-0.05f, 0, 1.4f);

    public TutorialTests()
    {
        foreach (var flag in Scenes.TutorialFlags()) Server.SetParameterDefault(flag.Key, flag.Value);
    }

    [Fact]
    public void FirstMatchOpensTheTutorialWhoseOneAndTwoFingerGoalsEndItOnTheServerAndBackInTheMenu()
    {
        StartTutorial();
        Assert.Equal("Shoot", Label("TutorialManager/Shoot text/label"));
        Flick("Home/puck5", Vector3.forward);
        WaitFor(() => InPlace(NutAside, BallAside), 10);
        Assert.Equal("Touch", Label("TutorialManager/Touch text/label"));
        // One finger in the two-finger step: the shot is put back with the miss text.
        Flick("Home/puck5", BallAside - NutAside);
        WaitFor(() => Piece(Nut) != NutAside, 1);
        WaitFor(() => Alpha("Missed text") == 1, 10);
        WaitFor(() => InPlace(NutAside, BallAside), 10);
        // The touch that takes over from the hint, a second finger on the screen, the shot.
        Type("TutorialManager UserGetControlInTutorial");
        EasyTouch.SetTouchCount(2);
        Type("wait 0.1");
        Flick("Home/puck5", BallAside - NutAside);
        WaitFor(() => Label(Dialog + "message") == "TutorialEnd", 10);
        Type(Dialog + "positive button OnClick");
        WaitFor(() => GameObject.Find("SoccerMenu") != null, 10);
        Assert.Equal("true", Server.User(PublicManager.Instance.ProfileData.Id).Parameters["ITD"]);
    }

    [Fact]
    public void MissedShotPutsThePiecesBackAndRepeatsTheStep()
    {
        StartTutorial();
        Flick("Home/puck5", Vector3.right, 40);
        WaitFor(() => Piece(Nut) != NutStart, 1);
        WaitFor(() => InPlace(NutStart, BallStart), 20);
        Assert.Null(GameObject.Find(Dialog + "message"));
        Assert.Equal(1, Alpha("Shoot text"));
        Assert.Contains("[{\"isCompleted\":true,\"repeatCount\":0},{\"isCompleted\":false", PlayerPrefs.GetString("TutorialData"));
    }

    [Fact]
    public void PlayerWhoFinishedTheTutorialIsNotSentToItAgain()
    {
        PlayAsGuest();
        PublicManager.Instance.UpdateParameter(PublicManager.Instance.Parameters2.isTutorialDone.SetUpdateValue(true));
        WaitFor(() => Server.User(PublicManager.Instance.ProfileData.Id).Parameters.ContainsKey("ITD"));
        Restart();
        Type("SoccerMenu/SimpleContorller OnByOneAction");
        Type("wait 1");
        Assert.NotNull(GameObject.Find("SoccerMenu/One By One Panel"));
        Assert.Equal("Merged", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuHintsShowOneAfterAnotherEachClosingOnTapAndTheLastIsStored()
    {
        Server.SetParameterDefault("ITD", "true");
        PlayAsGuest();
        TapHints("FundTutorialText", "MedalTutorialText", "HourlyGiftTextTutorial");
        WaitFor(() => Server.User(PublicManager.Instance.ProfileData.Id).Parameters.ContainsKey("ITTD"));
        Assert.Equal("true", Server.User(PublicManager.Instance.ProfileData.Id).Parameters["ITTD"]);
        Assert.Contains("\"HourlyGiftTextTutorial\",\"index\":2,\"isCompleted\":true", PlayerPrefs.GetString("TextTutorialMenu"));
    }

    [Fact]
    public void ClosedHintsDoNotShowAgainAfterARestart()
    {
        Server.SetParameterDefault("ITD", "true");
        PlayAsGuest();
        TapHints("FundTutorialText", "MedalTutorialText");
        Restart();
        Type("wait 3");
        Assert.Null(GameObject.Find(Hints + "FundTutorialText"));
        Assert.Null(GameObject.Find(Hints + "MedalTutorialText"));
    }

    /// <summary>Each hint in turn: it shows, the user taps it, it closes.</summary>
    static void TapHints(params string[] hints)
    {
        foreach (var hint in hints)
        {
            WaitFor(() => GameObject.Find(Hints + hint) != null, 5);
            Type(Hints + hint + " OnClick");
            WaitFor(() => GameObject.Find(Hints + hint) == null, 1);
        }
    }

    /// <summary>The game starts again, as a new process with the tutorials' statics unset, and the player goes online.</summary>
    static void Restart()
    {
        ClearStatics();
        Boot.Start();
        Type("SoccerMenu/SimpleContorller GoOnline");
        WaitForMenu();
    }

    /// <summary>The statics a boot in this process keeps; the next test starts as a new process does.</summary>
    static void ClearStatics()
    {
        SimpleContorller.afterTutorialDone = false;
        TextOnlyTutorial.CurrenTextesTutorial = default;
    }

    void IDisposable.Dispose()
    {
        ClearStatics();
        Dispose();
    }

    /// <summary>A new player's first match: the welcome dialog answered, the shot step set up and waiting for the touch.</summary>
    void StartTutorial()
    {
        PlayAsGuest();
        Type("SoccerMenu/SimpleContorller OnByOneAction");
        WaitFor(() => Label(Dialog + "message") == "TutorialWelcome", 5);
        Type(Dialog + "positive button OnClick");
        WaitFor(() => InPlace(NutStart, BallStart), 10);
    }

    /// <summary>The step's disc and ball are in place and the disc free for the user's touch.</summary>
    static bool InPlace(Vector3 nut, Vector3 ball)
    {
        return Piece(Nut) == nut && Piece("SoccerField/Teams/ball") == ball && !PlayersController.Instance.playerSelected;
    }

    static Vector3 Piece(string path)
    {
        return GameObject.Find(path).transform.position;
    }

    /// <summary>How much of a tutorial text shows.</summary>
    static float Alpha(string text)
    {
        return GameObject.Find("TutorialManager/" + text + "/label").GetComponent<UILabel>().alpha;
    }

}
