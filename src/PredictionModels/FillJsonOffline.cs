/*
 * Builds fixed sample prediction models locally from inline JSON, chosen by the
 * PredictionModelType value. fillJson returns a single model and fillListJson a list, and each
 * picks its result with an if-else chain over the same enum. Both rely on Json.NET accepting the
 * single-quoted JSON literals. No state is shared between calls, so every call builds fresh
 * objects.
 */
using Newtonsoft.Json;

namespace PredictionModels
{
    public static class FillJsonOffline
    {
        /// <summary>
        /// Event has no branch in either method, so it yields a bare PredictionBaseModel from
        /// fillJson and an empty list from fillListJson.
        /// </summary>
        public enum PredictionModelType
        {
            Mine, Math, Leaderboard,Count,Most,Event
        }

        public static PredictionBaseModel fillJson(PredictionModelType predictionModelType)
        {
            // This base instance is what gets returned for any type without a branch below, such
            // as Event.
            var tmp = new PredictionBaseModel();
            // Mine, Math and Leaderboard get default-constructed models with no fields filled.
            // Count and Most are both filled from the same literal, with matchCount 5 and
            // totalPredicted 64.
            if (predictionModelType == PredictionModelType.Mine)
            {
                tmp = new PredictionMineModel();
            }else if (predictionModelType == PredictionModelType.Math)
                tmp = new PredictionMatchModel();
            else if (predictionModelType == PredictionModelType.Leaderboard)
                tmp = new PredictionLeaderboardModel();
            else if (predictionModelType == PredictionModelType.Count)
                tmp = JsonConvert.DeserializeObject<PredictionCountModel>("{'matchCount':5,'totalPredicted':64}");
            else if (predictionModelType == PredictionModelType.Most)
                tmp = JsonConvert.DeserializeObject<MostPredictionModel>("{'matchCount':5,'totalPredicted':64}");
            return tmp;
            
        }
        /// <summary>
        /// Returns a new, non-null list on every call. Leaderboard and Event leave it empty, Mine
        /// and Count add one record, Math adds ten and Most adds three.
        /// </summary>
        public static System.Collections.Generic.List<PredictionBaseModel> fillListJson(PredictionModelType predictionModelType)
        {
            var returns = new System.Collections.Generic.List<PredictionBaseModel>();

            if (predictionModelType == PredictionModelType.Mine)
            {
                returns.Add(JsonConvert.DeserializeObject<PredictionMineModel>("{'title':'Iran Vs Spain','occurrenceDate':1529152745,'homeClubId':1,'homeClubName':'Iran','homeClubPredictedScore':0,'homeClubResultScore':null,'awayClubId':3,'awayClubName':'brazil','awayClubPredictedScore':2,'awayClubResultScore':null,'series':1,'point':null}"));
            }
            else if (predictionModelType == PredictionModelType.Math)
            {
                // Ten passes, with i from 0 to 9, each add one match. Passes 0, 1 and 3 swap in
                // records with Id 1, 2 and 3. Pass 2 and passes 4 through 9 keep the default Id 0
                // record, so the list ends up holding seven identical Id 0 entries.
                var i = 0;
                while (i < 10)
                {
                    var deserializer = "{'Id':0,'IsPredicted':false,'EventId':1,'EventTitle':'جام جهانی','Title':'Iran Vs Spain','HomeClubId':1,'HomeClubName':'Iran','AwayClubId':3,'AwayClubName':'brazil','Description':null,'Thumbnail':null,'Image':null,'Prioriry':null,'OccurrenceDate':1527206400}";

                    if (i == 0)
                    {
                        deserializer = "{'Id':1,'IsPredicted':false,'EventId':1,'EventTitle':'جام جهانی','Title':'argentina Vs japan','HomeClubId':0,'HomeClubName':'argentina','AwayClubId':3,'AwayClubName':'japan','Description':null,'Thumbnail':null,'Image':null,'Prioriry':null,'OccurrenceDate':1527472800}";
                    }
                    else if (i == 1)
                    {
                        deserializer = "{'Id':2,'IsPredicted':false,'EventId':1,'EventTitle':'جام جهانی','Title':'england Vs germany','HomeClubId':1,'HomeClubName':'england','AwayClubId':4,'AwayClubName':'germany','Description':null,'Thumbnail':null,'Image':null,'Prioriry':null,'OccurrenceDate':1527984000}";
                    }
                    else if (i == 3)
                    {
                        deserializer = "{'Id':3,'IsPredicted':false,'EventId':1,'EventTitle':'جام جهانی','Title':'england Vs germany','HomeClubId':2,'HomeClubName':'england','AwayClubId':5,'AwayClubName':'germany','Description':null,'Thumbnail':null,'Image':null,'Prioriry':null,'OccurrenceDate':1526917371}";
                    }

                    // Deserializing inside the loop makes each entry a separate object, even when
                    // the JSON text is identical.
                    var tes = JsonConvert.DeserializeObject<PredictionMatchModel>(deserializer);

                    returns.Add(tes);
                    i++;
                }
            }
            else if (predictionModelType == PredictionModelType.Leaderboard)
            {
            }
            else if (predictionModelType == PredictionModelType.Count)
            {
                returns.Add(JsonConvert.DeserializeObject<PredictionCountModel>("{'matchCount':2,'totalPredicted':64}"));
            }
            else if (predictionModelType == PredictionModelType.Most)
            {
                // Three passes build the same club pairing with different scores: pass 0 gives 1
                // to 1, pass 1 gives 2 to 1 and pass 2 gives 3 to 4, all with occurrence 3.
                var i = 0;
                while (i < 3)
                {
                    var deserializer = "{'homeClubId':1,'homeClubName':'Iran','homeClubScore':1,'awayClubId':2,'awayClubName':'Morocco','awayClubScore':1,'occurrence':3}";

                    if (i == 1)
                    {
                        deserializer = "{'homeClubId':1,'homeClubName':'Iran','homeClubScore':2,'awayClubId':2,'awayClubName':'Morocco','awayClubScore':1,'occurrence':3}";
                    }
                    else if (i == 2)
                    {
                        deserializer = "{'homeClubId':1,'homeClubName':'Iran','homeClubScore':3,'awayClubId':2,'awayClubName':'Morocco','awayClubScore':4,'occurrence':3}";
                    }
                    
                    var tes = JsonConvert.DeserializeObject<MostPredictionModel>(deserializer);

                    returns.Add(tes);
                    i++;
                }
            }
            
            return returns;
        }
    }
}
