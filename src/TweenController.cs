/*
 * Loops a tween with a pause: each call to OnTweenFinish waits LoopDelay seconds, then rewinds
 * Tween and plays it forward again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TweenController : MonoBehaviour
{
    public float LoopDelay;
    public UITweener Tween;
    public void OnTweenFinish()
    {
        StartCoroutine(StartTween());
    }

    IEnumerator StartTween()
    {
        yield return new WaitForSeconds(LoopDelay);
        Tween.ResetToBeginning();
        Tween.PlayForward();
    }
}
