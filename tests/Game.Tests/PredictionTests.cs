/*
 * Drives the prediction panel through simulated UI events against a scripted prediction server and
 * checks both the labels shown and the requests the server recorded. Each test seeds one event
 * through AddEvent and its matches through AddMatch, signs a player in, and then walks the panel
 * with OpenEvent and Predict. Turn sets a score by simulated drags on a number disk, and Children
 * and Text read rows back from the scene. Server.Received keeps every request, which the tests
 * filter by endpoint, user and status. Results are set only after the predictions are sent, and
 * the tests then open a tab and wait for its labels.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Match predictions against the prediction server's stand-in: events, matches, predicting, my predictions, ranks.</summary>
public class PredictionTests : GameTest
{
    /// <summary>
    /// The scene paths nest under Panel and Page, so renaming an object in the hierarchy means
    /// changing the matching prefix here.
    /// </summary>
    const string Panel = "SoccerMenu/Prediction panel";
    const string EventRow = Panel + "/Events/MainMenuGrid/Event row(Clone)";
    const string Page = Panel + "/Event page";
    const string Matches = Page + "/Matches";
    const string Entry = Matches + "/MainView/Entry";
    const string Mine = Page + "/My predictions";
    const string Ranks = Page + "/Ranks";
    /// <summary>
    /// The dialog lives under the persistent root, outside the panel, so it does not build on
    /// Panel.
    /// </summary>
    const string Dialog = "dont destroy/UI Root (2)/dialog box/panel";

    /// <summary>
    /// xUnit builds a new instance for each test, so every deadline is relative to the moment that
    /// test's class was constructed.
    /// </summary>
    readonly long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    [Fact]
    public void OpeningPredictionsSyncsTheFirstTimeAndListsTheOpenMatchesOfAnEvent()
    {
        AddEvent();
        // The deadline is 3 h 15 min (11700 s) ahead, and a few seconds pass before the label is
        // read, so it shows 03:14 or 03:15.
        AddMatch(1, "Iran", "Spain", now + 3 * 3600 + 900);
        // This deadline passed a minute ago, so the match is left out and the table holds one row.
        AddMatch(2, "Brazil", "Japan", now - 60);
        SignIn();
        OpenEvent();
        Assert.True(PublicManager.Instance.Parameters2.isPredictionAuthenticate.LocalValue);
        Assert.Equal("PredEvent00001_Title", Label(EventRow + "/title"));
        Assert.Single(Children(Matches + "/Table"));
        Assert.Equal("Iran", Label(Entry + "/Home/teamName"));
        Assert.Equal("Spain", Label(Entry + "/Away/teamName"));
        Assert.StartsWith("03:1", Label(Matches + "/MainView/Remaining time/ReamainingTimeFloat"));

        // A second press of the prediction button must not sync again, so exactly one user/sync
        // request carrying Provider is expected.
        Type("SoccerMenu/Prediction button OnClick");
        Assert.Single(Server.Received, r => r.Endpoint == "user/sync" && r.Body.Contains("Provider"));
    }

    [Fact]
    public void PredictionIsKeptAndListedAsThePlayersBeforeTheResult()
    {
        AddEvent();
        AddMatch(1, "Iran", "Spain", now + 3600);
        int id = SignIn();
        OpenEvent();
        Predict(2, 1);
        // The request must have succeeded, and its JSON body must carry both scores.
        Assert.Contains(Server.Received, r => r.Endpoint == "match/predict" && r.UserId == id && r.Status == 200
            && r.Body.Contains("\"HomeClubScore\":2") && r.Body.Contains("\"AwayClubScore\":1"));
        // Once a match is predicted it leaves the list of open matches.
        Assert.Empty(Children(Matches + "/Table"));

        Type(Page + "/My predictions tab OnClick");
        // My predictions loads from the server, so the test waits for the label rather than
        // reading it straight away.
        WaitFor(() => Label(Mine + "/MainView/Before match/HomeScoreFloat") == "2");
        Assert.Equal("1", Label(Mine + "/MainView/Before match/AwayScoreFloat"));
        Assert.Equal("Iran", Label(Mine + "/MainView/Match/Home/teamName"));
    }

    [Fact]
    public void MyPredictionsCountEachTierOfPointsOnceTheResultsAreSet()
    {
        AddEvent();
        // Deadlines fall one hour apart, so all five matches are open and listed in order.
        for (int match = 1; match <= 5; match++) AddMatch(match, "Home" + match, "Away" + match, now + 3600 * match);
        SignIn();
        OpenEvent();
        // Five 1-0 predictions, one for each listed match.
        for (int match = 1; match <= 5; match++) Predict(1, 0);
        // Against 1-0, the five results are picked so that each tier label counts exactly one
        // match, as the tier check below asserts.
        Server.SetMatchResult(1, 1, 0);
        Server.SetMatchResult(2, 2, 1);
        Server.SetMatchResult(3, 3, 0);
        Server.SetMatchResult(4, 1, 2);
        Server.SetMatchResult(5, 0, 1);

        Type(Page + "/My predictions tab OnClick");
        // Waiting on the total, 27 points over the five matches, ensures that every result has
        // loaded.
        WaitFor(() => Label(Mine + "/Title/floatTotalScore") == "27");
        var tiers = new[] { "floatCorrect", "floatDeffrentGoal", "floatWinAndLoose", "onSideCorrectFloat", "floatWrong" };
        Assert.All(tiers, tier => Assert.Equal("1", Label(Mine + "/Title/" + tier)));
        // The first after-match row is the exact 1-0 result, which earns 10 points.
        Assert.Equal("10", Label(Mine + "/MainView/After match/ScoreFloat"));
        Assert.Equal("1", Label(Mine + "/MainView/After match/FinalHomeScoreFloat"));
    }

    [Fact]
    public void OthersSeeTheMostPredictedScoreAndRanksFollowThePoints()
    {
        AddEvent();
        AddMatch(1, "Iran", "Spain", now + 3600);
        // The second sign-in on the same game replaces the first player, so later views belong to
        // the second player.
        SignIn("ali", "09121234567");
        OpenEvent();
        Predict(1, 0);
        SignIn("sara", "09127654321");
        OpenEvent();
        // Only the first player's 1-0 exists so far, so it is the most predicted score.
        Assert.Equal("1 - 0", Label(Matches + "/MainView/Most predicted/MostPredictionFloat"));
        Predict(0, 0);
        // With a 1-0 result, the first player's exact score earns 10 and the second player's 0-0
        // earns 3.
        Server.SetMatchResult(1, 1, 0);

        Type(Page + "/Ranks tab OnClick");
        // My rank shows the signed-in second player's points.
        WaitFor(() => Label(Ranks + "/My rank/scoreLable") == "3");
        // The rows are ordered by points, highest first.
        Assert.Equal(new[] { "ali", "sara" }, Children(Ranks + "/Table").Select(row => Text(row, "NickNameLable")));
        Assert.Equal(new[] { "10", "3" }, Children(Ranks + "/Table").Select(row => Text(row, "scoreLable")));
        Assert.Equal("LeaderBoard_avatar_2", GameObject.Find(Ranks + "/My rank/AvatarSprite").GetComponent<UISprite>().spriteName);

        Type(Page + "/Awards tab OnClick");
        var rows = Children(Page + "/Awards/Tables/Award table(Clone)/table");
        // These rows come from the award table in the event description: the single place 1
        // becomes the first title, and places 2 to 10 become the range title.
        Assert.Equal(new[] { "Person1 Person", "Persons 2 - 10" }, rows.Select(row => Text(row, "title")));
        // Each value is a leading space, then the price, then the name of the PriceType.
        Assert.Equal(new[] { " 500COIN", " 100MEDAL" }, rows.Select(row => Text(row, "value")));
    }

    [Fact]
    public void PredictionThatReachesTheServerAfterTheDeadlineIsRefused()
    {
        AddEvent();
        AddMatch(1, "Iran", "Spain", now + 3600);
        SignIn();
        OpenEvent();
        // Only the server's clock moves two hours ahead, past the one-hour deadline, while the
        // client still shows the match as open; the disks are submitted untouched.
        Server.Now = () => DateTimeOffset.UtcNow.AddHours(2);
        Type(Entry + "/Submit button OnClick");
        // The 400 answer reaches the player as the HaveProblem dialog.
        WaitFor(() => Label(Dialog + "/message") == "HaveProblem");
        Assert.Contains(Server.Received, r => r.Endpoint == "match/predict" && r.Status == 400);
    }

    [Fact]
    public void GuestOpeningPredictionsIsAskedToRegister()
    {
        PlayAsGuest();
        Type("SoccerMenu/Prediction button OnClick");
        Assert.Equal("FriNoSignUp", Label(Dialog + "/message"));
        // The guest is stopped before the panel is ever created.
        Assert.Null(GameObject.Find(Panel));
        Assert.DoesNotContain(Server.Received, r => r.Endpoint == "user/sync");
    }

    /// <summary>Event 1, running for a day, whose description holds its award table.</summary>
    void AddEvent()
    {
        // The award table is serialized into the description as a JSON string; start is a number
        // while end and price are strings.
        var awards = new JArray(new JObject
        {
            ["Id"] = 1,
            ["AwardsRows"] = new JArray(
                new JObject { ["start"] = 1, ["end"] = "1", ["price"] = "500", ["type"] = (int)PriceType.COIN },
                new JObject { ["start"] = 2, ["end"] = "10", ["price"] = "100", ["type"] = (int)PriceType.MEDAL })
        });
        // The event started an hour ago and ends a day from now, so it is listed as running.
        Server.AddPredictionEvent(new JObject { ["id"] = 1, ["title"] = "World cup", ["description"] = awards.ToString(), ["startedAt"] = now - 3600, ["endedAt"] = now + 86400 }.ToString());
    }

    void AddMatch(int id, string home, string away, long deadline)
    {
        // Club ids 2*id-1 and 2*id keep every club distinct (match 3 gets clubs 5 and 6), and
        // kickoff is ten minutes after the deadline.
        Server.AddPredictionMatch(new JObject
        {
            ["id"] = id, ["eventId"] = 1, ["title"] = home + " Vs " + away, ["homeClubId"] = 2 * id - 1, ["homeClubName"] = home,
            ["awayClubId"] = 2 * id, ["awayClubName"] = away, ["occurrenceDate"] = deadline + 600, ["predictionDeadline"] = deadline
        }.ToString());
    }

    /// <summary>Opens predictions and the event: its matches are listed and the first one chosen.</summary>
    static void OpenEvent()
    {
        Type("SoccerMenu/Prediction button OnClick");
        // The event row appears only after the events load.
        WaitFor(() => GameObject.Find(EventRow) != null);
        Type(EventRow + " OnClick");
        // A filled most-predicted label signals that the event's matches have loaded.
        WaitFor(() => !string.IsNullOrEmpty(Label(Matches + "/MainView/Most predicted/MostPredictionFloat")));
    }

    /// <summary>Turns the chosen match's number disks to the score, submits it and closes the "PredictionSubmit" message.</summary>
    static void Predict(int home, int away)
    {
        Turn("Home", home);
        Turn("Away", away);
        Type(Entry + "/Submit button OnClick");
        WaitFor(() => Label(Dialog + "/message") == "PredictionSubmit");
        Type(Dialog + "/positive button OnClick");
        // The pause lets the dialog close before the next call starts.
        Type("wait 1");
    }

    /// <summary>Drags a number disk one digit up at a time, letting each turn end.</summary>
    static void Turn(string side, int steps)
    {
        // When steps is 0 the disk is left at zero, as with the away side of a 1-0 prediction.
        for (int i = 0; i < steps; i++)
        {
            foreach (var drag in new[] { "OnDragStart", "OnDrag", "OnDragEnd" }) Type(Entry + "/" + side + "/" + side + " disk " + drag);
            // The pause lets one turn finish before the next drag begins.
            Type("wait 1");
        }
    }

    static Transform[] Children(string path)
    {
        // Only active children count, so inactive rows in the table are skipped; a missing path
        // throws.
        return GameObject.Find(path).transform.Cast<Transform>().Where(child => child.gameObject.activeInHierarchy).ToArray();
    }

    static string Text(Transform row, string label)
    {
        // The label is looked up relative to the row, so every row is read by the same name.
        return row.Find(label).GetComponent<UILabel>().text;
    }
}
