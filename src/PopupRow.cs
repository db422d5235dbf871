/*
 * One popup slot that shows a message with a play tween and queues later messages while it is
 * visible. Show either displays the message now and schedules Hide after autoHide seconds, or adds
 * a deferred Show call to cbList. Hide plays the tween backwards, and when it finishes it clears
 * the visible flag and runs the oldest queued Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupRow : MonoBehaviour
{
    List<Action> cbList = new List<Action>();

    bool isVisible = false;


    public UITweener target;
    public UIPlayTween Activator;
    public UILabel Message;

    public void Show(string message, int autoHide)
    {
        if (isVisible)
        {
            // The lambda captures message and autoHide, so the queued call replays them unchanged.
            cbList.Add(() => { Show(message,autoHide); });
            return;
        }

        Message.text = message;
        Activator.Play(true);
        isVisible = true;
        // An autoHide of zero or less leaves the popup up until Hide is called.
        if (autoHide > 0)
            Invoke("Hide", autoHide);
    }

    public void Hide()
    {
        // Cancels the pending timed Hide so it does not fire again after a manual call.
        CancelInvoke();
        if (isVisible)
        {

            Activator.Play(false);
            target.onFinished = new List<EventDelegate>() { new EventDelegate(() =>
            {
                try{
                    // isVisible is cleared first so the queued Show displays its message instead
                    // of queueing itself again; an empty queue throws here and the catch absorbs
                    // it.
                    isVisible=false;
                    target.onFinished=null;
                    List<EventDelegate> a=new List<EventDelegate>();
                    Action temp=cbList[0];
                    temp();
                    cbList.RemoveAt(0);
                }catch(Exception ex){
                    Debug.logger.Log("empty list");
                }
            })};
        }
    }
}
