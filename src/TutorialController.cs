/*
 * Runs the tutorial scene around the animation handler of ActionManager's current step. While the
 * player has no control, Update aims the arrow from the static MoveAngle and scale.
 * UserGetControlInTutorial hands control over, after which Update resets the arrow once and fades
 * out the two-finger hint parts. ReArrangePosition returns the ball and nut, fades the dialog
 * text, and when the nut's tween ends it restores the hint and takes control back. Tutorial JSON
 * is stored in PlayerPrefs under one key and is built by ActionManager when it is missing.
 */
using System.Linq;
using PersianRenderer;
using Newtonsoft.Json;
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;

public class TutorialController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. ReArrangePosition reaches the player controller through it.
    /// </summary>
    public static TutorialController instance;
    public PlayersController playerController;
    /// <summary>
    /// Static aim angle, read by Update while the player has no control. Together with scale, it is
    /// zeroed by GoalFaildTutorial and ReArrangePosition, and the angle is also zeroed when control
    /// is taken.
    /// </summary>
    public static float MoveAngle;
    public float forceScale = 2f;
    public static float scale;
    public bool touchStarted;
    /// <summary>
    /// True from UserGetControlInTutorial until ReArrangePosition's nut tween completes. It decides
    /// whether Update drives the arrow or fades the hint.
    /// </summary>
    public static bool userGetControl;
    public System.Collections.Generic.List<AnimationHandler> animationHandlersList;
    public TwoFingerAnimationHandler twofingerAnimationHandler;
    public static bool goalFaild;
    /// <summary>
    /// Makes the arrow reset after control passes happen only once. UserGetControlInTutorial clears
    /// it again.
    /// </summary>
    public bool angleToZero;
    public Vector3 Rotate_Dest;

    [Button]
    public void ClearPlayerPrefbs()
    {
        // Deleting the key makes the next readJson rebuild and store the tutorial data.
        PlayerPrefs.DeleteKey("TutorialData");
    }

    void Awake()
    {
        instance = this;
        PublicManager.Instance.IsTutorial = true;
        AudioManager.instance.stopAudience();
    }

    void Start()
    {
        this.animationHandlersList = FindObjectsOfType<AnimationHandler>().ToList<AnimationHandler>();
        PublicManager.Instance.matchType = MatchType.Offline;
        PublicManager.Instance.IsTutorial = true;
        PlayersController.Instance.playerSelected = true;
        PlayersController.Instance.isMyTurn = false;
        playerController.ArrowController.OnDraged(0, 1);
    }

    void Update()
    {
        // Nothing happens unless the current step has an animation handler.
        if (ActionManager.currentActionState.animationHandlerScript)
        {
            // Two sprite renderers mean a two-finger hint. The handler is then cast to
            // TwoFingerAnimationHandler and cached on first use.
            if (ActionManager.currentActionState.animationHandlerScript.spriteRenderer.Count == 2)
            {
                if (!twofingerAnimationHandler)
                {
                    twofingerAnimationHandler =
                        (TwoFingerAnimationHandler) ActionManager.currentActionState.animationHandlerScript;
                }

                // Part 1 fades only while the player has control and its flag is set. The string
                // target lets IsTweening see a fade already running, so the fade is not restarted
                // every frame.
                if (userGetControl && DOTween.IsTweening("FadeOutPart1") == false &&
                    TwoFingerAnimationHandler.fadeAnimationStatus[0])
                {
                    twofingerAnimationHandler.tweenList.ForEach(x => { x.Kill(); });
                    twofingerAnimationHandler.spriteRenderer[0].DOFade(0, 0.5f).SetTarget("FadeOutPart1");
                }


                if (userGetControl && DOTween.IsTweening("FadeOutPart2") == false &&
                    TwoFingerAnimationHandler.fadeAnimationStatus[1])
                {
                    twofingerAnimationHandler.part2TweensList.ForEach(x => { x.Kill(); });
                    twofingerAnimationHandler.spriteRenderer[1].DOFade(0, 0.5f).SetTarget("FadeOutPart2");
                }


                // Without control, a set part-1 flag is used up here: it is cleared, and part 2's
                // tweens are killed and faded out.
                if (!userGetControl && TwoFingerAnimationHandler.fadeAnimationStatus[0])
                {
                    TwoFingerAnimationHandler.fadeAnimationStatus[0] = false;
                    ((TwoFingerAnimationHandler) ActionManager.currentActionState.animationHandlerScript)
                        .part2TweensList.ForEach(x => { x.Kill(); });
                    ((TwoFingerAnimationHandler) ActionManager.currentActionState.animationHandlerScript)
                        .spriteRenderer[1].DOFade(0, 0.5f).SetTarget("FadeOutPart2");
                }
            }

            // Keeps the turn away from the player on every frame of the tutorial.
            PlayersController.Instance.isMyTurn = false;
            if (PublicManager.Instance.IsTutorial && !userGetControl)
            {
                // The arrow follows the hint: its angle is -MoveAngle + 180, so MoveAngle 30 gives
                // 150, at the shared scale.
                Rotate_Dest = new Vector3(90, MoveAngle, 0);
                playerController.ArrowController.OnDraged(-MoveAngle + 180, scale);
            }
            else if (PublicManager.Instance.IsTutorial && userGetControl && !angleToZero)
            {
                // Runs once after control passes: the angle goes to 0 and the arrow to angle 0,
                // scale 1.
                angleToZero = true;
                MoveAngle = 0;
                playerController.ArrowController.OnDraged(0, 1);
            }
        }
    }

    /// <summary>
    /// Hands control to the player. A two-finger hint stops playing only if both fade flags are
    /// already set; any other hint stops at once. Setting flag 0 last lets Update begin fading part
    /// 1 on the next frame.
    /// </summary>
    public void UserGetControlInTutorial()
    {
        if (ActionManager.currentActionState.animationHandlerScript)
        {
            MoveAngle = 0;
            angleToZero = false;
            playerController.selectedPuck.RotationIsSet = false;
            if (ActionManager.currentActionState.animationHandlerScript.spriteRenderer.Count == 2)
            {
                if (TwoFingerAnimationHandler.fadeAnimationStatus[0] &&
                    TwoFingerAnimationHandler.fadeAnimationStatus[1])

                {
                    ActionManager.currentActionState.animationHandlerScript.playAnimation = false;
                }
            }
            else
                ActionManager.currentActionState.animationHandlerScript.playAnimation = false;


            userGetControl = true;

            ActionManager.currentActionState.animationHandlerScript.userGetControl = true;


            TwoFingerAnimationHandler.fadeAnimationStatus[0] = true;
        }
    }

    /// <summary>
    /// Resets the hint after a failed try: zeroes the aim, clears the handler's own control flag,
    /// moves it back to its start position and plays it again. The static userGetControl is not
    /// changed here.
    /// </summary>
    public void GoalFaildTutorial()
    {
        MoveAngle = 0;
        scale = 0;
        ActionManager.currentActionState.animationHandlerScript.userGetControl = false;
        ActionManager.currentActionState.animationHandlerScript.transform.localPosition =
            ActionManager.currentActionState.animationHandlerScript.currentInfo.startPosition;
        ActionManager.currentActionState.animationHandlerScript.playAnimation = true;
    }

    /// <summary>
    /// nutNotMoved makes the ball and nut tweens instant, 0 s instead of 1 s. goalNotFaild skips
    /// the text fades and the GoalFaildTutorial call.
    /// </summary>
    public void ReArrangePosition(bool nutNotMoved = false, bool goalNotFaild = false)
    {
        MoveAngle = 0;
        scale = 0;
        instance.playerController.ArrowController.OnDraged(0, 1);
        PlayersController.Instance.playerSelected = true;

        PlayersController.Instance.isMyTurn = false;


        ActionManager.currentActionState.animationHandlerScript.playAnimation = false;

        instance.playerController.ArrowController.OnDragStart(new Vector3(
            ActionManager.currentActionState.animationHandlerScript.currentInfo.startPositionOfNutGameObject.x, -0.98f,
            ActionManager.currentActionState.animationHandlerScript.currentInfo.startPositionOfNutGameObject.z), 0);


        // KillAll(true) completes every running tween before killing it, so fades in progress snap
        // to their end values before the new tweens start.
        DOTween.KillAll(true);
        if (ActionManager.currentActionState.animationHandlerScript.spriteRenderer.Count == 2)
        {
            // The two-finger hint is hidden and its handler disabled until the nut tween
            // completes.
            TwoFingerAnimationHandler.instance.fadeAllObject();
            ((TwoFingerAnimationHandler) ActionManager.currentActionState.animationHandlerScript).enabled = false;
            if (!goalNotFaild)
            {
                // Dialogs 0 and 1 fade out and dialog 2 fades in over 0.5 s, then fades out after
                // a 1 s delay. This needs at least three dialog entries.
                DOTween.ToAlpha(() => ActionManager.currentActionState.textDialog[0].label.color,
                        x => ActionManager.currentActionState.textDialog[0].label.color = x, 0, 0.5f)
                    .SetTarget("TextChangingAlpha");
                DOTween.ToAlpha(() => ActionManager.currentActionState.textDialog[1].label.color,
                        x => ActionManager.currentActionState.textDialog[1].label.color = x, 0, 0.5f)
                    .SetTarget("TextChangingAlpha");
                DOTween.ToAlpha(() => ActionManager.currentActionState.textDialog[2].label.color,
                        x => ActionManager.currentActionState.textDialog[2].label.color = x, 1, 0.5f)
                    .SetTarget("TextChangingAlpha")
                    .OnComplete(() =>
                    {
                        DOTween
                            .ToAlpha(() => ActionManager.currentActionState.textDialog[2].label.color,
                                x => ActionManager.currentActionState.textDialog[2].label.color = x, 0, 0.5f)
                            .SetTarget("TextChangingAlpha")
                            .SetDelay(1);
                    });
            }
        }

        // The ball shadow is updated on every tween step so it follows the ball back.
        ActionManager.currentActionState.ballTransform.gameObject.transform
            .DOMove(ActionManager.currentActionState.animationHandlerScript.ballStartPosition.position, nutNotMoved ? 0f : 1f)
            .OnUpdate(() => { playerController.SetBallShadow(); });

        // Everything that returns control to the hint waits for this tween to finish.
        ActionManager.currentActionState.animationHandlerScript.nutGameObject.transform
            .DOLocalMove(ActionManager.currentActionState.animationHandlerScript.currentInfo.startPositionOfNutGameObject, nutNotMoved ? 0f : 1f)
            .OnComplete(() =>
            {
                if (!goalNotFaild)
                {
                    instance.GoalFaildTutorial();
                }

                playerController.disablePhysic = false;

                userGetControl = false;

                if (ActionManager.currentActionState.animationHandlerScript.spriteRenderer.Count == 2)

                {
                    ((TwoFingerAnimationHandler) ActionManager.currentActionState.animationHandlerScript).enabled =
                        true;
                }


                // Both fade flags are cleared so Update leaves the restored hint visible.
                TwoFingerAnimationHandler.fadeAnimationStatus[0] = false;
                TwoFingerAnimationHandler.fadeAnimationStatus[1] = false;
                ActionManager.currentActionState.animationHandlerScript.playAnimation = true;
                PlayersController.Instance.playerSelected = false;
                playerController.ArrowController.gameObject.SetActive(true);
            });
    }

    /// <summary>
    /// Completes the current step: physics is disabled, the step is marked done, its handler is
    /// disabled, and then InPos is set.
    /// </summary>
    public void DoneRightAction()
    {
        playerController.disablePhysic = true;
        ActionManager.currentActionState.isCompleted = true;
        ActionManager.currentActionState.animationHandlerScript.enabled = false;
        shoot();
    }

    public void shoot()
    {
        // InPos is set to true now and again one second later.
        DOVirtual.DelayedCall(1, () => { PlayersController.Instance.InPos = true; });
        PlayersController.Instance.InPos = true;
    }


    public static void writeJson(string jsonText)
    {
        PlayerPrefs.SetString("TutorialData", jsonText);
    }

    /// <summary>
    /// PlayerPrefs.GetString returns an empty string for a missing key. In that case the JSON is
    /// built by ActionManager and saved before it is returned.
    /// </summary>
    public static string readJson()
    {
        string jsonText = PlayerPrefs.GetString("TutorialData");

        if (jsonText == string.Empty)
        {
            jsonText = ActionManager.instance.fillJsonText();
            writeJson(jsonText);
        }


        return jsonText;
    }
}
