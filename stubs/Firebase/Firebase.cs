// Stands in for the Firebase Unity SDK's app and Analytics parts: the dependency check answers Available, and an event is written to the engine log.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        FirebaseApp() { }
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { Debug.Log("Firebase Analytics event: " + name); }
        public static void LogEvent(string name, string parameterName, string parameterValue) { Debug.Log("Firebase Analytics event: " + name + " (" + parameterName + " = " + parameterValue + ")"); }
        public static void LogEvent(string name, string parameterName, int parameterValue) { Debug.Log("Firebase Analytics event: " + name + " (" + parameterName + " = " + parameterValue + ")"); }
    }
}
