namespace PredictionSystem
{
    using System;

    /// <summary>
    /// The score a player predicts for one side of a match.
    /// </summary>
    [Serializable]
    public class PredictionData
    {
        public int predictNumber;
    }
}
