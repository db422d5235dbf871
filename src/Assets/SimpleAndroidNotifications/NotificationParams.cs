/*
 * Holds the settings for one Android notification. Callers fill in the fields before scheduling
 * it.
 */
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public class NotificationParams
    {
        public int Id;
        public System.TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        /// <summary>
        /// Sound, vibration and light are on unless the caller turns them off.
        /// </summary>
        public bool Sound = true;
        public bool Vibrate = true;
        public bool Light = true;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }
}
