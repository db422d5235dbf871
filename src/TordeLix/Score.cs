/*
 * Stored score record holding a key, a string point value, a creation time in epoch seconds and a
 * send status.
 */
using System;
using UnityEngine;


namespace TordeLix
{
    [Serializable]
    public class Score : DbRecord<Score>
    {
        public int TraceId { get; set; }
        public String Point { get; set; }
        public string ParameterKey { get; set; }
        public long Timestamp { get; set; }
        public int SendStatus { get; set; }


        public enum Status
        {

            SENT = 1,
            PEND = 0,
            FAILED = -1
        }

        public Score()
        {
        }

        public Score(string paramKey, string value)
        {
            TraceId = 100;
            ParameterKey = paramKey;
            Point = value;
            Timestamp = Utils.GetTimeStamp();
            // The value 0 matches Status.PEND, so new records start out pending.
            SendStatus = 0;
        }
    }
}
