/*
 * Plays offline matches against the bot by pressing the menu's AI button, then drives the field
 * with simulated flicks and game time. It checks piece positions, HUD bars and labels. StartMatch
 * seeds the engine's random draw so each test knows who kicks off; HomeKicksOff and BotKicksOff
 * are those seeds. ScoreFromCloseRange repeats ShootFromCloseRange, which waits through
 * WaitForHomeTurn and places two pieces by hand before flicking. Whose turn it is comes from the
 * two timer bars, read through Bar and BotsTurn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The offline match against the AI, from the menu to its end, through the field's own code.</summary>
public class MatchTests : GameTest
{
    const string Hud = "SoccerField/GameHUD/", Dialog = "dont destroy/UI Root (2)/dialog box/panel/";
    /// <summary>
    /// These are seeds for Random.InitState, not team indexes. StartMatch asserts that seed 0
    /// starts the home timer and seed 1 does not.
    /// </summary>
    const int HomeKicksOff = 0, BotKicksOff = 1;

    [Fact]
    public void OfflineMatchFromTheMenuLinesUpBothTeamsAndDrawsTheFirstTurn()
    {
        // The home side gets formation 3; the away side is checked against formation 0 below.
        PublicManager.Instance.Parameters2.SelectedFormation.LocalValue = 3;
        Type("SoccerMenu/Home panel/AI button OnClick");
        Type("wait 0.1");
        Assert.Null(GameObject.Find("SoccerMenu"));
        var away = FormationsList.GetFormation(0).position[4].GetPosition();
        // The away side uses formation 0 mirrored in z. Away puck10 sits at position 4 of it, just
        // as home puck1 sits at position 0 of the home formation.
        away.z *= -1;
        Assert.Equal(FormationsList.GetFormation(3).position[0].GetPosition(), Piece("Home/puck1").position);
        Assert.Equal(away, Piece("Away/puck10").position);
        Assert.Equal(Vector3.zero, Piece("ball").position);
        Assert.Equal("Player 2", Label(Hud + "player2NameText"));
        // Exclusive or: exactly one side's timer runs once the first turn is drawn.
        Assert.True(Bar("Team1Timer") > 0 ^ Bar("Team2Timer") > 0);
    }

    [Fact]
    public void FlickedDiscBouncesOffTheWallStopsAndTheBotAnswers()
    {
        StartMatch(HomeKicksOff);
        var disc = Piece("Home/puck3");
        float start = disc.position.x, reach = start;
        Flick("Home/puck3", Vector3.right, 40);
        // The lambda stores the largest x seen on every check, so the peak is caught even though
        // the disc moves back later. The wait ends once that peak is right of 0 and the bot's turn
        // has begun.
        WaitFor(() => (reach = Mathf.Max(reach, disc.position.x)) > 0 && BotsTurn(), 20);
        // A peak between 0.8 and 0.85 is where the disc reaches the wall. Ending below reach minus
        // 0.01 but not behind start shows it came back and stopped.
        Assert.InRange(reach, 0.8f, 0.85f);
        Assert.InRange(disc.position.x, start, reach - 0.01f);
        var before = BotPieces();
        // The bot has answered once any of its discs or the ball moves, within ten seconds.
        WaitFor(() => !BotPieces().SequenceEqual(before), 10);
    }

    [Fact]
    public void BallOverTheGoalLineRaisesTheScoreAndRestartsFromKickOff()
    {
        // The bot kicks off and the home side uses formation 3, which the restart check below
        // compares against.
        StartMatch(BotKicksOff, 3);
        ScoreFromCloseRange();
        Assert.NotNull(GameObject.Find(Hud + "goal"));
        // The bot's count stays at 0, so the goal counted for the home side only.
        Assert.Equal("0", Label(Hud + "Team2Goals"));
        // After the home goal the ball is back at the origin and the bot kicks off.
        WaitFor(() => Piece("ball").position == Vector3.zero && BotsTurn(), 20);
        // Home puck5 is back at position 4 of formation 3.
        Assert.Equal(FormationsList.GetFormation(3).position[4].GetPosition(), Piece("Home/puck5").position);
    }

    [Fact]
    public void SecondGoalWinsTheMatchAndNoRematchReturnsToTheMenu()
    {
        StartMatch(BotKicksOff);
        ScoreFromCloseRange();
        ScoreFromCloseRange();
        Assert.Equal("2", Label(Hud + "Team1Goals"));
        WaitFor(() => GameObject.Find(Hud + "Winner") != null, 20);
        WaitFor(() => GameObject.Find(Dialog + "message") != null, 10);
        // A rematch is offered; the negative button declines it.
        Assert.Equal("Rematch", Label(Dialog + "message"));
        Type(Dialog + "negative button OnClick");
        Type("wait 0.1");
        Assert.NotNull(GameObject.Find("SoccerMenu"));
        Assert.Null(GameObject.Find("SoccerField"));
    }

    [Fact]
    public void LeavingMidMatchAsksAndReturnsToTheMenuWithNothingCounted()
    {
        StartMatch(HomeKicksOff);
        Type(Hud + "Exit button OnClick");
        Assert.Equal("ExitMatch", Label(Dialog + "message"));
        Type(Dialog + "positive button OnClick");
        Type("wait 0.1");
        Assert.NotNull(GameObject.Find("SoccerMenu"));
        Assert.Null(GameObject.Find("SoccerField"));
        // Leaving must start the menu's background music again and leave TotalMatch at 0.
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), music => music.name == "BackgroundMusic" && music.isPlaying);
        Assert.Equal(0, PublicManager.Instance.Parameters2.TotalMatch.LocalValue);
    }

    [Fact]
    public void KickOffShotStraightIntoTheGoalIsAFoul()
    {
        StartMatch(HomeKicksOff);
        // The home side kicks off, so this close-range shot is the kick-off shot the field treats
        // as a foul. The foulGoal mark must show within two seconds.
        ShootFromCloseRange();
        WaitFor(() => GameObject.Find(Hud + "foulGoal") != null, 2);
        Assert.Equal("0", Label(Hud + "Team1Goals"));
        WaitFor(() => Piece("ball").position == Vector3.zero && BotsTurn(), 20);
    }

    [Fact]
    public void TouchesOutOfTurnOrOnTheBotsDiscsDoNotShoot()
    {
        StartMatch(BotKicksOff);
        var home = Piece("Home/puck5").position;
        // The bot kicks off, so this first home flick comes out of turn and the disc must not
        // move.
        Flick("Home/puck5", Vector3.forward);
        Type("wait 0.1");
        Assert.Equal(home, Piece("Home/puck5").position);
        WaitForHomeTurn();
        var bot = BotPieces();
        // On the home turn, a flick on one of the bot's discs must leave all its pieces and the
        // ball where they were.
        Flick("Away/puck9", Vector3.back);
        Type("wait 0.1");
        Assert.Equal(bot, BotPieces());
    }

    [Fact]
    public void TurnPassesToTheBotWhenTheHomeSideLetsItsTimeRunOut()
    {
        StartMatch(HomeKicksOff);
        // At 16.5 seconds (plus StartMatch's 0.1) it is still the home turn, and one second later
        // it is the bot's. So the home turn runs out between about 16.6 and 17.6 seconds of game
        // time.
        Type("wait 16.5");
        Assert.False(BotsTurn());
        Type("wait 1");
        Assert.True(BotsTurn());
    }

    [Fact]
    public void OpeningWhistleAndAnnouncerLinePlayOneAfterTheOther()
    {
        // Clip lengths are set to one second so the sequence fits short waits. Once StartGame1
        // appears, both objects must still exist 1.5 seconds later, and StartGame1 must be gone 2
        // seconds after that.
        AudioResourcesManger.instance.InGameSoundList.Find(s => s.name == "StartWhistling").inputClip.length = 1;
        AudioResourcesManger.instance.InGameAnnouncerSoundList.ForEach(s => s.inputClip.length = 1);
        StartMatch(HomeKicksOff);
        WaitFor(() => GameObject.Find("StartGame1") != null, 2);
        Type("wait 1.5");
        Assert.NotNull(GameObject.Find("StartWhistling"));
        Assert.NotNull(GameObject.Find("StartGame1"));
        Type("wait 2");
        Assert.Null(GameObject.Find("StartGame1"));
    }

    [Fact]
    public void AnnouncerLineEndsAndIsClearedWhileEffectsAreMuted()
    {
        AudioResourcesManger.instance.InGameAnnouncerSoundList.ForEach(s => s.inputClip.length = 1);
        Type("SoccerMenu/Setting button OnClick");
        // Turns sound effects off in the settings panel before the match starts.
        Type("SoccerMenu/Setting panel/Sfx OnClick");
        StartMatch(HomeKicksOff);
        WaitFor(() => GameObject.Find("StartGame1") != null, 2);
        Type("wait 2.5");
        // Even with effects muted, the one-second announcer line must end and its object be
        // removed within 2.5 seconds.
        Assert.Null(GameObject.Find("StartGame1"));
    }

    /// <summary>Starts the offline match from the menu in the player's formation; the seed of the engine's random draw decides who kicks off.</summary>
    static void StartMatch(int seed, int formation = 0)
    {
        PublicManager.Instance.Parameters2.SelectedFormation.LocalValue = formation;
        // Seeded right before the AI button so the kick-off draw comes from a known state.
        Random.InitState(seed);
        Type("SoccerMenu/Home panel/AI button OnClick");
        Type("wait 0.1");
        // Seed 0 must start the home timer above zero, and seed 1 must not.
        Assert.Equal(seed == HomeKicksOff, Bar("Team1Timer") > 0);
    }

    /// <summary>On the home side's turn: disc 5 behind the ball in front of the bot's goal, beside its keeper, flicked at it.</summary>
    static void ShootFromCloseRange()
    {
        WaitForHomeTurn();
        // Puts the teams back in position before two of the pieces are moved by hand.
        FormationManager.Instance.GoInPosTeams();
        Piece("Home/puck5").position = new Vector3(-0.22f, 0, 1.2f);
        // The ball is 0.3 ahead of the disc on the same x, so a flick along +z drives the disc
        // straight into it.
        Piece("ball").position = new Vector3(-0.22f, 0, 1.5f);
        Flick("Home/puck5", Vector3.forward);
    }

    /// <summary>
    /// Shoots from close range until the home score rises: a shot straight in from a kick-off is a
    /// foul, and the bot's kick-off can end in one too, which gives the home side the next kick-off.
    /// </summary>
    static void ScoreFromCloseRange()
    {
        string before = Label(Hud + "Team1Goals");
        // At most three shots, stopping as soon as the label differs from its earlier value. Each
        // shot gets up to two seconds to score. RunUntil's result is ignored, so a miss only leads
        // to the next try.
        for (int turn = 0; turn < 3 && Label(Hud + "Team1Goals") == before; turn++)
        {
            ShootFromCloseRange();
            PlayerLoop.RunUntil(() => Label(Hud + "Team1Goals") != before, 2);
        }
        Assert.NotEqual(before, Label(Hud + "Team1Goals"));
    }

    /// <summary>Runs until the home side may shoot and has looked at the pitch a moment (the kick-off state settles a step after the stop).</summary>
    static void WaitForHomeTurn()
    {
        var match = PlayersController.Instance;
        int still = 0;
        // still counts consecutive checks on which all four flags hold and falls back to 0 on any
        // miss. The wait needs more than five in a row, within 60 seconds.
        WaitFor(() => (still = !match.isMyTurn && match.PlayersStopped && match.InPos && !match.playerSelected ? still + 1 : 0) > 5, 60);
    }

    /// <summary>The bot's turn as the HUD shows it: its bar runs, the home bar is empty.</summary>
    static bool BotsTurn()
    {
        return Bar("Team2Timer") > 0 && Bar("Team1Timer") == 0;
    }

    static Vector3[] BotPieces()
    {
        // Positions of the bot's five discs and the ball, in a fixed order so SequenceEqual can
        // tell whether any of them moved.
        return new[] { "Away/puck6", "Away/puck7", "Away/puck8", "Away/puck9", "Away/puck10", "ball" }.Select(p => Piece(p).position).ToArray();
    }

    static Transform Piece(string name)
    {
        // Throws if the piece is not in the scene, since Find then returns null.
        return GameObject.Find("SoccerField/Teams/" + name).transform;
    }

    static float Bar(string name)
    {
        // Reads the value of the HUD's UIProgressBar; above 0 means that side's timer is running.
        return GameObject.Find(Hud + name).GetComponent<UIProgressBar>().value;
    }
}
