// Stands in for the prediction server (PredictionBaseUrl, header Token): its events and matches (put in by a test or admin), the predictions players make, their points and leaderboard.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public sealed partial class GameServer
    {
        readonly List<JObject> predictionEvents = new List<JObject>();
        readonly List<JObject> predictionMatches = new List<JObject>();
        readonly List<Guess> guesses = new List<Guess>();

        /// <summary>One player's prediction of a match; Point stays null until the match's result is set.</summary>
        sealed class Guess
        {
            public int Id, UserId, MatchId, HomeClubId, AwayClubId, HomeScore, AwayScore;
            public int? Point;
        }

        #region Public API
        /// <summary>Adds prediction events (PredictionEventModel: id, title, description, thumbnail, image, priority, startedAt, endedAt).</summary>
        public void AddPredictionEvent(string json) { lock (gate) predictionEvents.AddRange(Objects(json)); }

        /// <summary>
        /// Adds prediction matches (PredictionMatchModel: id, eventId, title, eventTitle, homeClubId, homeClubName,
        /// awayClubId, awayClubName, occurrenceDate, predictionDeadline in Unix seconds, 0 for none...).
        /// </summary>
        public void AddPredictionMatch(string json) { lock (gate) predictionMatches.AddRange(Objects(json)); }

        /// <summary>Sets a match's final score and gives each prediction of it its points (see PointsFor).</summary>
        public void SetMatchResult(int matchId, int homeScore, int awayScore)
        {
            lock (gate)
            {
                JObject match = predictionMatches.Find(m => FieldLong(m, "id") == matchId);
                if (match == null) throw new ArgumentException("No prediction match " + matchId);
                match["homeClubResultScore"] = homeScore;
                match["awayClubResultScore"] = awayScore;
                foreach (Guess guess in guesses.Where(g => g.MatchId == matchId)) guess.Point = PointsFor(guess.HomeScore, guess.AwayScore, homeScore, awayScore);
            }
        }
        #endregion

        void PredictionRoutes()
        {
            prediction["user/sync"] = c =>
            {
                if (c.User == null) return Unauthorized();
                c.User.Provider = c.Text("Provider");
                return Ok(null, "Synced");
            };
            prediction["event/get"] = c => Ok(new JArray(predictionEvents.Select(e => e.DeepClone())));
            prediction["match/get"] = MatchList;
            prediction["match/predict"] = Predict;
            prediction["prediction/get"] = MyGuesses;
            prediction["prediction/mostpredicted"] = MostPredicted;
            prediction["prediction/predictedcount"] = c =>
            {
                if (c.User == null) return Unauthorized();
                var matches = MatchesOf(c.Int("eventid"));
                return Ok(new JObject { ["TotalPredicted"] = guesses.Count(g => g.UserId == c.User.Id && matches.Any(m => FieldLong(m, "id") == g.MatchId)), ["MatchCount"] = matches.Count });
            };
            prediction["prediction/getleaderboard"] = GuessBoard;
        }

        /// <summary>
        /// The points of a prediction by the tiers the client shows (MyPredictionLeaderboardManager
        /// into MyPredictionTittleRow): the exact score 10, the goal difference 7, the winner (or a
        /// draw) 5, one side's goals 3, a wrong prediction 2; the best tier that holds counts.
        /// </summary>
        static int PointsFor(int home, int away, int finalHome, int finalAway)
        {
            if (home == finalHome && away == finalAway) return 10;
            if (home - away == finalHome - finalAway) return 7;
            if (Math.Sign(home - away) == Math.Sign(finalHome - finalAway)) return 5;
            if (home == finalHome || away == finalAway) return 3;
            return 2;
        }

        List<JObject> MatchesOf(int? eventId) { return predictionMatches.Where(m => FieldLong(m, "eventId") == eventId).ToList(); }

        static bool Descending(Call c) { string order = c.Text("order"); return order != null && order.StartsWith("d", StringComparison.OrdinalIgnoreCase); }

        /// <summary>The event's matches ordered by the orderby field, each with isPredicted for the caller.</summary>
        Reply MatchList(Call c)
        {
            string by = c.Text("orderby") ?? "id";
            var matches = MatchesOf(c.Int("eventid")).OrderBy(m => FieldLong(m, by)).ThenBy(m => FieldLong(m, "id")).ToList();
            if (Descending(c)) matches.Reverse();
            return Paged(c, matches.Select(m =>
            {
                var model = (JObject)m.DeepClone();
                model["isPredicted"] = c.User != null && guesses.Any(g => g.UserId == c.User.Id && g.MatchId == FieldLong(m, "id"));
                return (JToken)model;
            }), int.MaxValue);
        }

        /// <summary>Keeps (or replaces) the caller's prediction until the match's deadline or result.</summary>
        Reply Predict(Call c)
        {
            if (c.User == null) return Unauthorized();
            JObject match = predictionMatches.Find(m => FieldLong(m, "id") == c.Int("MatchId"));
            if (match == null) return Fail(404, "No such match");
            long deadline = FieldLong(match, "predictionDeadline");
            if (Field(match, "homeClubResultScore") != null || (deadline > 0 && Now().ToUnixTimeSeconds() > deadline)) return Fail(400, "Predictions for this match are closed");
            int? home = c.Int("HomeClubScore"), away = c.Int("AwayClubScore");
            if (home == null || away == null || home < 0 || away < 0) return Fail(400, "Both scores are required");
            Guess guess = guesses.Find(g => g.UserId == c.User.Id && g.MatchId == c.Int("MatchId"));
            if (guess == null) guesses.Add(guess = new Guess { Id = guesses.Count + 1, UserId = c.User.Id, MatchId = c.Int("MatchId").Value });
            guess.HomeClubId = c.Int("HomeClubId") ?? (int)FieldLong(match, "homeClubId");
            guess.AwayClubId = c.Int("AwayClubId") ?? (int)FieldLong(match, "awayClubId");
            guess.HomeScore = home.Value;
            guess.AwayScore = away.Value;
            return Ok(null, "Prediction saved");
        }

        /// <summary>The caller's predictions in the event, as PredictionMineModel.</summary>
        Reply MyGuesses(Call c)
        {
            if (c.User == null) return Unauthorized();
            var matches = MatchesOf(c.Int("eventid"));
            var mine = guesses.Where(g => g.UserId == c.User.Id && matches.Any(m => FieldLong(m, "id") == g.MatchId)).OrderBy(g => g.Id).ToList();
            if (Descending(c)) mine.Reverse();
            return Paged(c, mine.Select(g =>
            {
                JObject m = matches.Find(x => FieldLong(x, "id") == g.MatchId);
                return (JToken)new JObject
                {
                    ["title"] = Field(m, "title"), ["point"] = g.Point, ["occurrenceDate"] = FieldLong(m, "occurrenceDate"),
                    ["homeClubId"] = g.HomeClubId, ["homeClubName"] = Field(m, "homeClubName"), ["homeClubPredictedScore"] = g.HomeScore, ["homeClubResultScore"] = Field(m, "homeClubResultScore"),
                    ["awayClubId"] = g.AwayClubId, ["awayClubName"] = Field(m, "awayClubName"), ["awayClubPredictedScore"] = g.AwayScore, ["awayClubResultScore"] = Field(m, "awayClubResultScore")
                };
            }), int.MaxValue);
        }

        /// <summary>The scores predicted for a match, the most predicted first.</summary>
        Reply MostPredicted(Call c)
        {
            JObject match = predictionMatches.Find(m => FieldLong(m, "id") == c.Int("matchid"));
            if (match == null) return Fail(404, "No such match");
            var groups = guesses.Where(g => g.MatchId == c.Int("matchid")).GroupBy(g => new { g.HomeScore, g.AwayScore }).OrderByDescending(g => g.Count()).ThenBy(g => g.Min(x => x.Id));
            return Ok(new JArray(groups.Select(g => new JObject
            {
                ["homeClubId"] = FieldLong(match, "homeClubId"), ["homeClubName"] = Field(match, "homeClubName"), ["homeClubScore"] = g.Key.HomeScore,
                ["awayClubId"] = FieldLong(match, "awayClubId"), ["awayClubName"] = Field(match, "awayClubName"), ["awayClubScore"] = g.Key.AwayScore, ["occurrence"] = g.Count()
            })));
        }

        /// <summary>Players with predictions in the event by their points; fullPointCount counts exact scores.</summary>
        Reply GuessBoard(Call c)
        {
            var matches = MatchesOf(c.Int("eventid"));
            var rows = guesses.Where(g => matches.Any(m => FieldLong(m, "id") == g.MatchId)).GroupBy(g => g.UserId).Select(g =>
            {
                int exact = g.Count(x =>
                {
                    JObject m = matches.Find(y => FieldLong(y, "id") == x.MatchId);
                    return Field(m, "homeClubResultScore") != null && FieldLong(m, "homeClubResultScore") == x.HomeScore && FieldLong(m, "awayClubResultScore") == x.AwayScore;
                });
                return new { User = accounts.Find(u => u.Id == g.Key), Point = g.Sum(x => x.Point ?? 0), Count = g.Count(), Exact = exact };
            }).OrderByDescending(r => r.Point).ThenBy(r => r.User.Id).ToList();
            int me = c.User == null ? -1 : rows.FindIndex(r => r.User == c.User);
            Reply page = Paged(c, rows.Select((r, i) => (JToken)new JObject
            {
                ["nickName"] = r.User.Nickname, ["phone"] = r.User.Phone, ["provider"] = r.User.Provider, ["rank"] = i + 1, ["point"] = r.Point,
                ["predictionCount"] = r.Count, ["fullPointCount"] = r.Exact
            }));
            page.Data = new JObject { ["myPosition"] = new JObject { ["myRank"] = me + 1, ["myPoint"] = me < 0 ? 0 : rows[me].Point }, ["leaderboard"] = page.Data };
            return page;
        }
    }
}
