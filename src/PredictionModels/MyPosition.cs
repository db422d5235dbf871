namespace PredictionModels
{
    /// <summary>
    /// The player's own place on the prediction leaderboard; the fields bind by their own names.
    /// </summary>
    public class MyPosition
    {
        public int myRank;
        public int myPoint;
    }
}
