/*
 * Leaderboard payload that pairs the caller's own position with the rows read from the JSON key
 * "leaderboard".
 */
using System.Collections.Generic;

namespace PredictionModels
{
    public class MergedPredictionLeaderBoardItemModel
    {
        public MyPosition myPosition;

        [Newtonsoft.Json.JsonProperty("leaderboard")]
        public List<PredictionLeaderboardModel> LeaderBoardPoints;
    }
}
