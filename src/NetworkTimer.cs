/*
 * Runs a single countdown that other code starts, pauses or stops, and raises callbacks as it
 * nears its end and when it runs out. Each frame that the timer is not paused, Update subtracts
 * the frame time from Timer. It fires OnTimeNearEnd at most once per StartTimer call, and fires
 * OnTimeOver once, then clears it.
 */
using UnityEngine;
using System;

public class NetworkTimer : MonoBehaviour
{
    public static NetworkTimer Instance;
    /// <summary>
    /// Threshold in seconds for OnTimeNearEnd. With NearTime 5 and StartTimer(10), the callback
    /// fires on the first frame with under 5 seconds left.
    /// </summary>
    public float NearTime;

    [HideInInspector]
    public float CashRemainigSeconds;
    [HideInInspector]
    public float Timer;
    [HideInInspector]
    public bool Pause;
    [HideInInspector]
    public bool IgnoreNearTime = false;
    public Action OnTimeOver ;
    public Action OnTimerPaused;
    public Action OnTimeNearEnd;

    /// <summary>
    /// Frame time, so the countdown runs on scaled game time and stops when Time.timeScale is 0.
    /// </summary>
    public float ElapsedTimeInTurn{get{return Time.deltaTime;}}
    public float RemainingSeconds{get{ return Timer;}}
    public bool IsOver{get{ return RemainingSeconds <= 0;}}

    void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // Keeps a freshly enabled timer from counting down its leftover or default value until
        // StartTimer runs.
        Pause = true;
    }

    void Update ()
    {
        if (!Pause)
        {
            Timer -= ElapsedTimeInTurn;

            if (IsOver)
            {
                Pause = true;
                if(OnTimeOver != null)
                {
                    OnTimeOver();
                    // Cleared after one call, so later frames at or below zero cannot fire it
                    // again.
                    OnTimeOver = null;
                }
            }
            else if (!IgnoreNearTime && RemainingSeconds < NearTime)
            {
                // Set before the callback so the near-end notice fires once per countdown;
                // StartTimer resets it.
                IgnoreNearTime = true;
                if (OnTimeNearEnd != null)                
                    OnTimeNearEnd();                                
            }
        }
    }

    public void StartTimer(float time , Action onTimeOver)
    {
        OnTimeOver = onTimeOver;
        IgnoreNearTime = false;
        Timer = time;
        Pause = false;
    }

    public void PauseTimer()
    {
        // StopTimer also drops OnTimeOver, so resuming requires a new StartTimer with a callback.
        StopTimer();
        Debug.Log("remaining cash: " + RemainingSeconds);
        CashRemainigSeconds = RemainingSeconds;
        if(OnTimerPaused != null)
            OnTimerPaused();
    }

    public void StopTimer()
    {
        Pause = true;
        OnTimeOver = null;
    }

    
}
