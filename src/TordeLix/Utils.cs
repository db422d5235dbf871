/*
 * Static helpers that return the current Unix time in seconds and a random six-digit number.
 */
using System;
using UnityEngine;

namespace TordeLix
{
    public class Utils
    {
        public static int GetTimeStamp()
        {
            DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            // The cast to int drops any fractional seconds.
            int timestamp = (int)(DateTime.UtcNow - epochStart).TotalSeconds;
            return timestamp;
        }

        public static int RandomNumber()
        {
          // Unity's integer Range excludes its maximum, so results run from 100000 to 999998.
          return UnityEngine.Random.Range(100000, 999999);          
        }
    }
}
