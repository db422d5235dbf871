// Stands in for the ad SDKs' own threads: a hidden driver that runs their answers on the main thread in the next frame's Update; and for the ad services' stock of ads (GAME_ADS_NO_FILL).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An answer queued in frame N runs in frame N+1, so an answer that leads to another request
    /// (load, show, load again) waits a frame each time. A PlayerLoop.Reset drops the queue with
    /// the driver.
    /// </summary>
    internal sealed class AdsDriver : MonoBehaviour
    {
        static AdsDriver instance;
        static readonly List<KeyValuePair<int, Action>> queued = new List<KeyValuePair<int, Action>>();

        /// <summary>Main thread only.</summary>
        internal static void NextFrame(Action action)
        {
            if (instance == null)
            {
                queued.Clear();
                var go = new GameObject("[Ads]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AdsDriver>();
            }
            queued.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        void Update()
        {
            var due = queued.FindAll(q => q.Key < Time.frameCount);
            queued.RemoveAll(q => q.Key < Time.frameCount);
            foreach (var entry in due)
            {
                try { entry.Value(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    /// <summary>GAME_ADS_NO_FILL: the ad networks (AdsNetworkType names, comma-separated) that have no ad to show.</summary>
    public static class AdsStock
    {
        public static bool Empty(string network)
        {
            return (Environment.GetEnvironmentVariable("GAME_ADS_NO_FILL") ?? "").Split(',').Any(name => name.Trim().Equals(network, StringComparison.OrdinalIgnoreCase));
        }
    }
}
