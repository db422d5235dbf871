/*
 * Runs a two-finger tutorial with DOTween in two phases. The first moves finger 0 to an end point
 * while TutorialController.scale rises. The second, tagged "p2", fades in a second sprite and
 * moves finger 1 through fixed points while MoveAngle and scale are tweened to animate the
 * player's arrow. The static fadeAnimationStatus flags change the cycle: with the first set, phase
 * one is skipped and phase two only moves finger 1 out and back; Update sets the second when two
 * touches are seen and, once the current action is completed, kills "p2" and disables the
 * component.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// this handler will be used when user want to do action with a just 2 finger
/// </summary>
public class TwoFingerAnimationHandler : AnimationHandler
{
    public static TwoFingerAnimationHandler instance;
    public List<Transform> fingersGameObject;
    /// <summary>
    /// Filled in Start from finger 1's local position, and used as the point finger 1 returns to.
    /// </summary>
    public Vector3 startOfSecondPart;
    public Transform endOfSecondPart;
    public List<Tween> part2TweensList;

    /// <summary>
    /// status of the fade animations
    /// </summary>
    [HideInInspector]
    public static bool[] fadeAnimationStatus = new bool[2];

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        tweenList = new List<Tween>();
        part2TweensList = new List<Tween>();
        startOfSecondPart = fingersGameObject[1].localPosition;
        TutorialController.instance.playerController.selectedPuck.RotationIsSet = false;
        TutorialController.instance.playerController.ArrowController.OnDraged(0, 1);
    }

    /// <summary>
    /// Handle how we need to do animation
    /// </summary>
    protected override void Animation()
    {
        // Phase one needs no running tween targeted with name or "p2", so it waits for the whole
        // previous cycle to finish.
        if (!DOTween.IsTweening(name) && !DOTween.IsTweening("p2") && playAnimation && !returnToStartPosition && !fadeAnimationStatus[0])
        {
            //give control of arrow to animation
            float finalNum = 0;
            TutorialController.MoveAngle = 0;
            TutorialController.scale = 1;
            TutorialController.instance.playerController.ArrowController.OnDraged(0, 1);
            //set current player position forward axis to default
            TutorialController.instance.playerController.ArrowController.Arrow.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            //do fade animation only on first time
            if (spriteRenderer[0].color.a < 1 && !DOTween.IsTweening(name) && !fadeAnimationStatus[0])
                tweenList.Add(spriteRenderer[0].DOFade(1, 0.5f).SetTarget(name));
            //start player animation
            tweenList.Add(DOTween.To(() => finalNum, x => finalNum = x, 150, base.animationDuration).SetTarget(name).OnUpdate(() => { TutorialController.scale = finalNum; }));
            // Runs 0.2 s longer than the 0→150 scale tween that shares finalNum.
            tweenList.Add(fingersGameObject[0].DOLocalMove(currentInfo.endPosition, base.animationDuration + .2f).SetTarget(name));


        }
        // p2 is second phase
        if (!DOTween.IsTweening("p2") && playAnimation && !returnToStartPosition)
        {
            // Once both flags are set, the second phase no longer starts; Update also stops
            // calling Animation while two touches are held with the first flag set.
            if (!fadeAnimationStatus[0] || !fadeAnimationStatus[1])
            {
                //player rotation angle 
                TutorialController.MoveAngle = 0;
                // Sets the arrow angle to −20 when the fade-in begins, matching the start value of
                // the −20→−45 tween that follows.
                DOVirtual.DelayedCall(animationDuration, () => TutorialController.MoveAngle = 0 - 20);

                // Without the first flag, the fade waits animationDuration and lasts
                // animationDuration, so finger 1 starts moving after 2 × animationDuration, e.g. 2
                // s for a 1 s duration; with the flag, the sprite appears at once after 0.2 s.
                part2TweensList.Add(spriteRenderer[1].DOFade(1, fadeAnimationStatus[0] ? 0 : animationDuration)
                    .SetTarget("p2").SetDelay(fadeAnimationStatus[0] ? .2f : animationDuration).OnComplete(() =>
                {
                    float finalNum = -20;
                    if (!fadeAnimationStatus[0])
                        part2TweensList.Add(DOTween.To(() => finalNum, x => finalNum = x, -45, base.animationDuration)
                        .SetTarget("p2").OnUpdate(() => TutorialController.MoveAngle = finalNum));
                    part2TweensList.Add(fingersGameObject[1].DOLocalMove(new Vector3(0.227f, 0.005f, 0.821f), base.animationDuration).SetTarget("p2").OnComplete(() =>
                    {
                        finalNum = -45;

                        if (!fadeAnimationStatus[0])
                            part2TweensList.Add(DOTween.To(() => finalNum, x => finalNum = x, -20, base.animationDuration).SetTarget("p2").OnUpdate(() => TutorialController.MoveAngle = finalNum));
                        part2TweensList.Add(fingersGameObject[1].DOLocalMove(startOfSecondPart, base.animationDuration).SetTarget("p2").OnComplete(() =>
                        {
                            // With the first flag set, finger 1 stops after one out-and-back, and
                            // the else clears returnToStartPosition so the loop can repeat.
                            if (!fadeAnimationStatus[0])
                            {
                                finalNum = -20;
                                part2TweensList.Add(DOTween.To(() => finalNum, x => finalNum = x, -30, base.animationDuration).SetTarget("p2").OnUpdate(() => TutorialController.MoveAngle = finalNum));
                                part2TweensList.Add(fingersGameObject[1].DOLocalMove(new Vector3(0.346f, 0f, 0.917f), base.animationDuration).SetTarget("p2").OnComplete(() =>
                                {
                                    finalNum = 150;
                                    part2TweensList.Add(DOTween.To(() => finalNum, x => finalNum = x, 50, base.animationDuration).SetTarget("p2").OnUpdate(() => TutorialController.scale = finalNum));
                                    part2TweensList.Add(fingersGameObject[1].DOLocalMove(new Vector3(0.436f, -0.08598591f, 0.735f), base.animationDuration).SetTarget("p2").OnComplete(() =>
                                    {
                                        if (!fadeAnimationStatus[0])
                                        {
                                            finalNum = 50;
                                            // Added to tweenList without the "p2" target, so this
                                            // rise back to 150 runs alongside the next move and is
                                            // not killed by DOTween.Kill("p2").
                                            tweenList.Add(DOTween.To(() => finalNum, x => finalNum = x, 150, base.animationDuration).OnUpdate(() => TutorialController.scale = finalNum));
                                        }
                                        part2TweensList.Add(fingersGameObject[1].DOLocalMove(new Vector3(0.346f, 0f, 0.917f), base.animationDuration).SetTarget("p2").OnComplete(() =>
                                        {
                                            part2TweensList = new List<Tween>();
                                            // Untargeted, so this move does not count as "p2";
                                            // when the first flag is clear, returnToStartPosition,
                                            // set just below, holds off the next cycle until the
                                            // scale tween completes.
                                            fingersGameObject[1].DOLocalMove(startOfSecondPart, base.animationDuration / 2);
                                            if (!fadeAnimationStatus[0])
                                            {
                                                returnToStartPosition = true;
                                                fingersGameObject[0].DOLocalMove(currentInfo.startPosition, base.animationDuration / 2);
                                                // Starts from finalNum's current value, 150 once the
                                                // preceding 50→150 rise has finished, and falls to 0
                                                // over half a duration.
                                                tweenList.Add(DOTween.To(() => finalNum, x => finalNum = x, 0, base.animationDuration / 2).OnUpdate(() => TutorialController.scale = finalNum).OnComplete(() =>
                                                {
                                                    if (finalNum < 1)
                                                    {
                                                        // The argument is always true here, so the arrow
                                                        // object is activated when the scale ends below 1.
                                                        TutorialController.instance.playerController.ArrowController.gameObject.SetActive(finalNum < 1);
                                                        TutorialController.instance.playerController.ArrowController.Arrow.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                                                    }
                                                    returnToStartPosition = false;
                                                }));
                                                //fade all object
                                                tweenList.Add(spriteRenderer[1].DOFade(0, animationDuration / 2));

                                            }
                                        }));
                                    }));
                                }));
                            }
                            else
                                returnToStartPosition = false;
                        }));
                    }));
                }));
            }
        }
    }

    /// <summary>
    /// fade all object
    /// </summary>
    public void fadeAllObject()
    {
        spriteRenderer.ForEach(x => x.DOFade(0, 0.5f));
        // Waits for the 0.5 s fade, so finger 1 jumps back to its recorded start only after it has
        // faded out.
        DOVirtual.DelayedCall(0.5f, () => fingersGameObject[1].localPosition = startOfSecondPart);
        fadeAnimationStatus[0] = false;
        fadeAnimationStatus[1] = false;
        playAnimation = false;
        part2TweensList.ForEach(x => x.Kill());
    }

    protected override void Update()
    {
        // While the first flag is set and two touches are down, Animation is not called, so no new
        // phase starts.
        if (fadeAnimationStatus[0] && EasyTouch.GetTouchCount() == 2)
        {
            fadeAnimationStatus[1] = true;

            if (ActionManager.currentActionState.isCompleted)
            {
                DOTween.Kill("p2");
                enabled = false;
            }
        }
        else
        {
            Animation();
        }
    }

}
