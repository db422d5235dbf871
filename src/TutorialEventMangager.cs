/*
 * Static swipe helpers for tutorial steps. EasyTouch_On_Swipe completes the current step when a
 * swipe matches the stored direction sd, then unsubscribes itself from EasyTouch's swipe event.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;

public static class TutorialEventMangager
{
    public static bool init = false;
    public static HedgehogTeam.EasyTouch.EasyTouch.SwipeDirection sd;

    public static void swipeEvent(ActionManager.Action unityAction)
    {
        ClearAllListener();
    }

    public static void EasyTouch_On_Swipe(Gesture gesture)
    {
        if (gesture.swipe == sd)
        {
            ActionManager.currentActionState.isCompleted = true;
            EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
        }
    }

    public static void ClearAllListener()
    {
    }
}
