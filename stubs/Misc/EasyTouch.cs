// Stands in for EasyTouch (HedgehogTeam.EasyTouch): the swipe event and the touch count that src reads; the user's fingers are the device's part, given through RaiseSwipe and SetTouchCount.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 startPosition;
        public Vector2 position;
        public Vector2 deltaPosition;
        public EasyTouch.SwipeDirection swipe;
    }

    public class EasyTouch
    {
        public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other, All }

        public delegate void SwipeHandler(Gesture gesture);

        public static event SwipeHandler On_Swipe;

        static int touchCount;

        public static int GetTouchCount() { return touchCount; }

        /// <summary>Not EasyTouch's: the user swipes (main thread).</summary>
        public static void RaiseSwipe(Gesture gesture) { if (On_Swipe != null) On_Swipe(gesture); }

        /// <summary>Not EasyTouch's: the number of fingers now on the screen.</summary>
        public static void SetTouchCount(int count) { touchCount = count; }
    }
}
