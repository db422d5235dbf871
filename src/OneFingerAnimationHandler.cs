/*
 * Runs a one-finger tutorial loop with DOTween: the object's sprite fades in, the object slides to
 * an end point, sweeps along a circular arc and back, then returns to its start. Parallel tweens
 * feed TutorialController.scale and TutorialController.MoveAngle to animate the player's arrow.
 * Each stage starts from the previous stage's OnComplete, and one local finalNum is reused across
 * stages, so each tween begins from the value the prior one left. When userGetControl is set,
 * tracked tweens are killed and the sprite fades out.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// this handler will be used when user want to do action with a just 1 finger
/// </summary>
public class OneFingerAnimationHandler : AnimationHandler
{
    /// <summary>
    /// Handle how we need to do animation
    /// </summary>
    protected override void Animation()
    {
        // The FadeOut target check makes the kill-and-fade happen once, rather than restarting the
        // fade every frame while the user keeps control.
        if (userGetControl && !DOTween.IsTweening("FadeOut"))
        {
            //kill all tweein animations
            tweenList.ForEach(x => x.Kill());
            //fade all object
            spriteRenderer[0].DOFade(0, 0.5f).SetTarget("FadeOut");
        }
        // Only tweens targeted with name gate a restart; the scale and angle tweens are
        // untargeted, and during the untargeted return move returnToStartPosition blocks a new
        // cycle.
        if (!DOTween.IsTweening(name) && playAnimation && !returnToStartPosition && !userGetControl)
        {
            TutorialController.instance.playerController.ArrowController.OnDraged(0, 1);
            //do fade animation only on first time
            if (spriteRenderer[0].color.a < 1 && !DOTween.IsTweening("FadeIn"))
                tweenList.Add(spriteRenderer[0].DOFade(1, 0.5f).SetTarget("FadeIn"));
            //define 2 variables need to update
            float finalNum = 1;
            TutorialController.MoveAngle = 0;
            //set current player position forward axis to default
            TutorialController.instance.playerController.ArrowController.Arrow.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            //start player animation
            tweenList.Add(DOTween.To(() => finalNum, x => finalNum = x, 150, base.animationDuration).OnUpdate(() => { TutorialController.scale = finalNum; }));
            // Runs 0.25 s longer than the 1→150 scale tween, so that tween has finished before
            // OnComplete resets the shared finalNum to 0.
            tweenList.Add(transform.DOLocalMove(currentInfo.endPosition, base.animationDuration + 0.25f).SetTarget(name).OnComplete(() =>
            {
                finalNum = 0;
                tweenList.Add(DOTween.To(() => finalNum, x => finalNum = x, -45, base.animationDuration).OnUpdate(() => TutorialController.MoveAngle = finalNum));

                float angle = Mathf.PI + Mathf.PI / 2;
                tweenList.Add(DOTween.To(() => angle, x => angle = x, 2 * Mathf.PI - Mathf.PI / 4, base.animationDuration).SetTarget(name).OnUpdate(() =>
                {
                    // Places the object on a circle around offset with radius |end.z − start.z|;
                    // with radius 1 at angle 3π/2 (270°) the position is offset + (0, 0, −1), and
                    // at 7π/4 it is offset + (0.707, 0, −0.707).
                    transform.position = currentInfo.offset + Mathf.Abs(currentInfo.endPosition.z - currentInfo.startPosition.z) * new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
                }).OnComplete(() =>
                {
                    finalNum = -50;
                    tweenList.Add(DOTween.To(() => finalNum, x => finalNum = x, 45, base.animationDuration).OnUpdate(() => TutorialController.MoveAngle = finalNum));

                    angle = 2 * Mathf.PI - Mathf.PI / 4;
                    tweenList.Add(DOTween.To(() => angle, x => angle = x, Mathf.PI + Mathf.PI / 4, base.animationDuration).SetTarget(name).OnUpdate(() => {
                        transform.position = currentInfo.offset + Mathf.Abs(currentInfo.endPosition.z - currentInfo.startPosition.z) * new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
                    }).OnComplete(() => {
                        // finalNum is not reset here, so this tween starts from the value the
                        // previous −50→45 tween left, 45 once it has finished.
                        tweenList.Add(DOTween.To(() => finalNum, x => finalNum = x, 0, base.animationDuration).OnUpdate(() => TutorialController.MoveAngle = finalNum));

                        angle = Mathf.PI + Mathf.PI / 4;
                        tweenList.Add(DOTween.To(() => angle, x => angle = x, Mathf.PI + Mathf.PI / 2, base.animationDuration).SetTarget(name).OnUpdate(() => {
                            transform.position = currentInfo.offset + Mathf.Abs(currentInfo.endPosition.z - currentInfo.startPosition.z) * new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
                        }).OnComplete(() =>
                        {
                            // A new list drops references to this cycle's finished tweens, so a
                            // later kill for user control reaches only the return scale tween
                            // added below.
                            tweenList = new List<Tween>();
                            returnToStartPosition = true;
                            finalNum = 150;

                            tweenList.Add(DOTween.To(() => finalNum, x => finalNum = x, 0, base.animationDuration / 2).OnUpdate(() => 
                            {
                                TutorialController.scale = finalNum;
                                if (finalNum < 1)
                                {
                                    // Inside this branch the argument is always true, so the arrow
                                    // object is activated once the scale falls under 1, near the
                                    // end of the 150→0 tween.
                                    TutorialController.instance.playerController.ArrowController.gameObject.SetActive(finalNum < 1);
                                    TutorialController.instance.playerController.ArrowController.Arrow.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                                }
                            }));
                            transform.DOLocalMove(currentInfo.startPosition, base.animationDuration / 2).OnComplete(() =>
                            {
                                returnToStartPosition = false;
                            });
                        }));
                    }));
                }));
            }));
        }
    }
}
