/*
 * Match model for predictions. Unity's serializer can read it through its public fields, and
 * Newtonsoft reads it through the explicit camelCase keys.
 */
using System;

namespace PredictionModels
{
    [Serializable]
    public class PredictionMatchModel : PredictionBaseModel
    {
        /// <summary>
        /// Field casing varies here; only the attribute decides each JSON key.
        /// </summary>
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("id")]
        public int id;
        
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("eventId")]
        public int EventId;
        
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("title")]
        public string Title;
        
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("eventTitle")]
        public string EventTitle;
        
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("homeClubId")]
        public int HomeClubId;
        
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("homeClubName")]
        public string HomeClubName;
        
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("awayClubId")]
        public int AwayClubId;
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("awayClubName")]
        public string AwayClubName;
        
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("description")]
        public string Description;
        
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("thumbnail")]
        public string Thumbnail;
        
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("image")]
        public string Image;
        
        /// <summary>
        /// The key is "prioriry" exactly as written, and the value is read as a string, not a
        /// number.
        /// </summary>
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("prioriry")]
        public string Prioriry;
        
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("occurrenceDate")]
        public int OccurrenceDate;

        /// <summary>
        /// This is the only field without [SerializeField]; as a public field, Unity still
        /// serializes it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("predictionDeadline")]
        public int PredictionDeadline;
        
        /// <summary>
        /// Stays false when the key is absent, since a missing member keeps its default.
        /// </summary>
        [UnityEngine.SerializeField]
        [Newtonsoft.Json.JsonProperty("isPredicted")]
        public bool isPredicted;
    }
}
