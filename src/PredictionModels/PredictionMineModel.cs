/*
 * Defines the empty base type shared by the prediction models, and the user's own prediction for a
 * match with predicted and result scores per club.
 */
namespace PredictionModels
{
    using Newtonsoft.Json;

    /// <summary>
    /// Has no members; it only gives the models one common type.
    /// </summary>
    public class PredictionBaseModel
    {
    }

    public class PredictionMineModel : PredictionBaseModel
    {
        [JsonProperty("title")]
        public string Title;

        /// <summary>
        /// Stays -1 when the response has no "point" key, so a missing point can be told apart from
        /// 0.
        /// </summary>
        [JsonProperty("point")]
        public int Point = -1;

        [JsonProperty("occurrenceDate")]
        public int OccurrenceDate;
        
        [JsonProperty("homeClubId")]
        public int HomeClubId;
        
        [JsonProperty("homeClubName")]
        public string HomeClubName;
        
        [JsonProperty("homeClubPredictedScore")]
        public int HomeClubPredictedScore;
        
        [JsonProperty("homeClubResultScore")]
        public int HomeClubResultScore;
        
        [JsonProperty("awayClubId")]
        public int AwayClubId;
        
        [JsonProperty("awayClubName")]
        public string AwayClubName;
        
        [JsonProperty("awayClubPredictedScore")]
        public int AwayClubPredictedScore;
        
        [JsonProperty("awayClubResultScore")]
        public int AwayClubResultScore;
        
        [JsonProperty("series")]
        public int Series;
    }
}
