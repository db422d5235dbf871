/*
 * One leaderboard row with nickname, phone, rank, points and two counts, read from camelCase keys.
 */
namespace PredictionModels
{
    public class PredictionLeaderboardModel : PredictionBaseModel
    {
        [Newtonsoft.Json.JsonProperty("nickName")]
        public string NickName;

        [Newtonsoft.Json.JsonProperty("phone")]
        public string Phone;

        /// <summary>
        /// Typed as object, so any JSON shape for provider is accepted as-is.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("provider")]
        public object Provider;

        [Newtonsoft.Json.JsonProperty("rank")]
        public int Rank;

        [Newtonsoft.Json.JsonProperty("point")]
        public int Point;

        [Newtonsoft.Json.JsonProperty("predictionCount")]
        public int PredictionCount;

        [Newtonsoft.Json.JsonProperty("fullPointCount")]
        public int FullPointCount;

    }
    
}
