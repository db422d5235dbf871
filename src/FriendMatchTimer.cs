/*
 * Countdown shown during friendly matchmaking. StartTimer shows Parent and starts from TimeCount
 * seconds, and Update ticks the time down. Expiry or the cancel button ends the match attempt
 * through FriendMatchListener.
 */
using UnityEngine;

public class FriendMatchTimer : MonoBehaviour
{

    public GameObject Parent;
    public int TimeCount;
    public UILabel Label;

    float TimeLeft;
    bool IsDone = true;

    public void StartTimer()
    {
        Parent.SetActive(true);
        TimeLeft = TimeCount;
        IsDone = false;
    }

    public void Disable()
    {
        IsDone = true;
        Parent.SetActive(false);
    }

    void Update()
    {
        if (!IsDone)
        {
            if (TimeLeft > 0)
            {
                TimeLeft -= Time.deltaTime;
                // The label shows whole seconds, truncated: with 29.7 seconds left it reads 29,
                // and with 0.4 it reads 0.
                Label.text = ((int)TimeLeft).ToString();
            }
            else
            {
                // IsDone is set before the call so the timeout fires only once.
                IsDone = true;
                OnTimeFinish(true);
            }
        }
    }

    public void OnCancelClick()
    {
        // Cancel passes false, so no rejection message is shown.
        OnTimeFinish(false);
    }

    void OnTimeFinish(bool timeOut)
    {
        Debug.logger.Log("OnTimeFinish: " + timeOut);
        FriendMatchListener.Instance.OnFriendlyMatchCancel(timeOut);
    }
}
