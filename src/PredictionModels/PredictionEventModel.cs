/*
 * Prediction event read from JSON: id, title and description, images, priority, and start and end
 * values held as long.
 */
namespace PredictionModels
{
    public class PredictionEventModel : PredictionBaseModel
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public int Id { get; set; }
        
        [Newtonsoft.Json.JsonProperty("title")]
        public string Title { get; set; }
        
        /// <summary>
        /// The lowercase property name does not affect its JSON key, which the attribute fixes as
        /// "description".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("description")]
        public string description { get; set; }
        
        [Newtonsoft.Json.JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }
        
        [Newtonsoft.Json.JsonProperty("image")]
        public string Image { get; set; }
        
        [Newtonsoft.Json.JsonProperty("priority")]
        public int Priority { get; set; }
        
        [Newtonsoft.Json.JsonProperty("startedAt")]
        public long StartedAt { get; set; }
        
        [Newtonsoft.Json.JsonProperty("endedAt")]
        public long EndedAt { get; set; }
    }
}
