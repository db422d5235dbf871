/*
 * Prediction model for one match score and its occurrence count; club ids, names and scores are
 * read from camelCase JSON keys and held as long.
 */
namespace PredictionModels
{
    using Newtonsoft.Json;

    public class MostPredictionModel : PredictionBaseModel
    {
        [JsonProperty("homeClubId")]
        public long HomeClubId;

        [JsonProperty("homeClubName")]
        public string HomeClubName;

        [JsonProperty("homeClubScore")]
        public long HomeClubScore;

        [JsonProperty("awayClubId")]
        public long AwayClubId;

        [JsonProperty("awayClubName")]
        public string AwayClubName;

        [JsonProperty("awayClubScore")]
        public long AwayClubScore;

        [JsonProperty("occurrence")]
        public long Occurrence;

    }
}
