/*
 * Keeps one persistent object that calls AnalyticController's play-time tracker every frame and
 * flushes the accumulated time to PlayerPrefs periodically and whenever the app quits, pauses or
 * loses focus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnalyticControllerMono
  : MonoBehaviour
{
    readonly float timeOfAutoFlush = 10;
    void Awake()
    {
        // Surviving scene loads lets play time keep accumulating across scenes.
        DontDestroyOnLoad(this);
    }
    void Start()
    {
        StartCoroutine(FlushToPlayerPrefsIE());
    }
    public void OnApplicationQuit()
    {
        AnalyticController.forceFlushToPlayerPrefs();

    }
    public void OnApplicationPause(bool state)
    {
        if (state)
        {
            AnalyticController.forceFlushToPlayerPrefs();
        }
    }
    public void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            AnalyticController.forceFlushToPlayerPrefs();
        }
    }
    void Update()
    {
        AnalyticController.TiemUpdate();
    }
    IEnumerator FlushToPlayerPrefsIE()
    {
        // The first flush comes after 40 seconds; later ones come every timeOfAutoFlush seconds.
        yield return new WaitForSeconds(40);
		AnalyticController.forceFlushToPlayerPrefs();
        while (true)
        {
            yield return new WaitForSeconds(timeOfAutoFlush);
            AnalyticController.forceFlushToPlayerPrefs();
        }
    }
}
