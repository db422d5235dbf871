using UnityEngine;

namespace TordeLix
{
    /// <summary>
    /// Gives T a static Instance: the one already set, else the scene's (FindObjectOfType), else a
    /// new object kept across scene loads with T added. Derived classes destroy duplicates in their
    /// own Awake and call base.OnDestroy from theirs. After OnApplicationQuit no new object is made
    /// (Instance is then null unless a live one is found), so teardown code cannot leave one behind.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;
        private static readonly object _lock = new object();
        private static bool applicationIsQuitting = false;

        public static T Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = (T)FindObjectOfType(typeof(T));
                        if (_instance != null)
                        {
                            // A live instance means the game is running again.
                            applicationIsQuitting = false;
                        }
                        else if (applicationIsQuitting)
                        {
                            Debug.LogWarning("[Singleton] Instance of " + typeof(T) + " is not created again while the application quits.");
                            return null;
                        }
                        else
                        {
                            GameObject singleton = new GameObject("(singleton) " + typeof(T));
                            DontDestroyOnLoad(singleton);
                            _instance = singleton.AddComponent<T>();
                        }
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Forgets the instance when it is the one destroyed, so the next access finds or makes a new
        /// one; a destroyed duplicate changes nothing.
        /// </summary>
        public void OnDestroy()
        {
            if (ReferenceEquals(_instance, this))
            {
                _instance = null;
            }
        }

        private void OnApplicationQuit()
        {
            applicationIsQuitting = true;
        }
    }
}
