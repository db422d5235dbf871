/*
 * Two counters with no JSON names set, so Newtonsoft maps them to keys of the same names, matched
 * case-insensitively.
 */
using System;
using UnityEngine;

namespace PredictionModels
{
    [Serializable]
    public class PredictionCountModel : PredictionBaseModel
    {
        [SerializeField]
        public long TotalPredicted;
        
        [SerializeField]
        public long MatchCount;
    }
}
