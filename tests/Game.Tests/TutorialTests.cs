using System;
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

    public TutorialTests()
    {
        foreach (var flag in Scenes.TutorialFlags()) Server.SetParameterDefault(flag.Key, flag.Value);
    }

    [Fact]
    public void FirstMatchOpensTheTutorialWhoseGoalEndsItOnTheServerAndBackInTheMenu()
    {
        StartTutorial();
        Assert.Equal("Shoot", Label("TutorialManager/Shoot text/label"));
        Flick("Home/puck5", Vector3.forward);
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
        WaitFor(() => Piece(Nut) == NutStart && Piece("SoccerField/Teams/ball") == BallStart && !PlayersController.Instance.playerSelected, 20);
        Assert.Null(GameObject.Find(Dialog + "message"));
        Assert.Equal(1, GameObject.Find("TutorialManager/Shoot text/label").GetComponent<UILabel>().alpha);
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
        WaitFor(() => Piece(Nut) == NutStart && Piece("SoccerField/Teams/ball") == BallStart && !PlayersController.Instance.playerSelected, 10);
    }

    static Vector3 Piece(string path)
    {
        return GameObject.Find(path).transform.position;
    }

}
