/*
 * Fetches the current Unity Android activity, looking up the UnityPlayer class again on every
 * call.
 */
using UnityEngine;

namespace Appmediation.Android {
    public class Util {
        public static AndroidJavaObject getCurrentActivity () {
            AndroidJavaClass unityPlayer = new AndroidJavaClass (Consts.UnityActivityClassName);
            return unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
        }
    }
}
