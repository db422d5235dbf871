// Stands in for Monolytics, the Hamrah-e Aval (MCI) analytics SDK: its settings, Init (logged) and the MonolyticsInitializer component that a scene carries.
using UnityEngine;

namespace Monolytics
{
    public static class Monolytics
    {
        public static string SID;
        public static string AnalyticsID;

        public static void Init() { Debug.Log("Monolytics: initialized (SID " + SID + ", analytics id " + AnalyticsID + ")"); }
    }

    public class MonolyticsInitializer : MonoBehaviour { }
}
