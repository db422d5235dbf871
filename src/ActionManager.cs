/*
 * Runs a step-by-step tutorial. actionStates holds groups of steps set in the Inspector, and the
 * startTutorial coroutine walks them in order: for each step it shows dialogs, hint labels, panels
 * and animations, then polls every frame until the shared currentActionState reports completion.
 * Awake loads the per-step isCompleted and repeatCount into actionStates, and after each completed
 * step fillJsonText and TutorialController.writeJson save them again. Start launches the coroutine
 * only while the stored isTutorialDone flag is false. gotoOnlineMatch ends the tutorial by marking
 * the current step done, saving that flag and loading the Merged scene.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ActionManager : MonoBehaviour
{
    /// <summary>
    /// Inspector settings for one tutorial step. Because this is a struct, the code always edits
    /// steps through actionStates[i].value[j]; copying a step into a local variable and changing it
    /// would leave the array untouched.
    /// </summary>
    [Serializable]
    public struct Actions
    {
        [SerializeField]
        public bool isCompleted;

        [SerializeField]
        public bool hasPanel;
        public GameObject panelGameObject;

        [SerializeField]
        public bool hasTutorialShowPanel;
        /// <summary>
        /// Only used with hasTutorialShowPanel: true shows the welcome dialog and waits for its Ok,
        /// while false schedules the tutorial-end dialog instead.
        /// </summary>
        [SerializeField]
        public bool isWellcomeShowPanel;
        [SerializeField]
        public GameObject tutorialShowPanel;

        [SerializeField]
        public bool hasText;
        [SerializeField]
        public TextDialog[] textDialog;

        [SerializeField]
        public int repeatCount;

        [SerializeField]
        public bool hasAnimationHandlerScript;
        [SerializeField]
        public AnimationHandler animationHandlerScript;
        [SerializeField]
        public Transform ballTransform;

        [SerializeField]
        public bool hasAnimatedGameObjects;
        [SerializeField]
        public GameObject[] animatedGameObject;
        /// <summary>
        /// Filled by editorExecute with the Animator of each animatedGameObject entry, index for
        /// index; startTutorial sets and clears their StartAnimation bool.
        /// </summary>
        [SerializeField]
        public Animator[] animatorOfGameObject;

        [SerializeField]
        public List<GameObject> enabledObjects;
        [SerializeField]
        public List<GameObject> disabledObjects;

        /// <summary>
        /// Passed to ActionSelectionByActionType when the step starts.
        /// </summary>
        [SerializeField]
        public ActionStruct actionType;        
        [SerializeField]
        public MethodInfo methodInfo;

    }

    /// <summary>
    /// Saved subset of a step: only completion and repeat count are stored.
    /// </summary>
    [Serializable]
    public struct ActionsForJson
    {
        public bool isCompleted;
        public int repeatCount;
    }

    /// <summary>
    /// Saved form of one group; fillDataFromJson matches it to actionStates by position, not by
    /// name.
    /// </summary>
    [Serializable]
    public struct ActionsDictionaryForJson
    {
        public string name;
        public bool isCompleted;
        public ActionsForJson[] value;
    }

    /// <summary>
    /// One tutorial group with its ordered steps; groups in TutorialScene mode only run when the
    /// active scene is named Tutorial.
    /// </summary>
    [Serializable]
    public struct ActionsDictionary
    {
        [SerializeField]
        public string name;
        [SerializeField]
        public bool isCompleted;
        [SerializeField]
        public TutorialMode tutorialMode;
        [SerializeField]
        public GameObject prefabOfGroupGameObject;

        [SerializeField]
        public Actions[] value;
    }

    public interface ActionsModifier
    {
        Animator setAnimatorOfGameObject { set; }
    }

    /// <summary>
    /// One hint label. editorExecute fills dialog and label from dialogParent's children, and
    /// startTutorial picks textEn or textFa by language and drives the label alpha to show or hide
    /// it.
    /// </summary>
    [Serializable]
    public struct TextDialog
    {
        [SerializeField]
        public GameObject dialogParent;
        [SerializeField]
        public UISprite dialog;
        [SerializeField]
        public UILabel label;
        [SerializeField]
        public string textFa;
        [SerializeField]
        public string textAr;
        [SerializeField]
        public string textEn;
    }

    public enum TutorialMode
    {
        TutorialScene = 0,
        InGame = 1
    }

    public enum ActionTypeEnum
    {
        EnterTriger
    }

    [Serializable]
    public struct ActionStruct
    {
        [SerializeField]
        public ActionTypeEnum actionType;
        [SerializeField]
        public Action action;
        [SerializeField]
        public UEGameObject uaGameObject;
    }

    [Serializable]
    public class Action : UnityEvent<Gesture> { }
    public class UEGameObject : UnityEvent { }

    /// <summary>
    /// Set in Awake, so it refers to the last ActionManager that woke.
    /// </summary>
    public static ActionManager instance;

    public Font arialFont;

    /// <summary>
    /// Snapshot of saved progress, replaced by both fillJsonText and fillDataFromJson.
    /// </summary>
    public ActionsDictionaryForJson[] tutorialFromJsonData;

    /// <summary>
    /// Copy of the step being played, assigned just before startTutorial waits on it; the wait ends
    /// when its isCompleted turns true, which gotoOnlineMatch, for one, sets.
    /// </summary>
    [SerializeField]
    public static Actions currentActionState;

    [SerializeField]
    public ActionsDictionary[] actionStates;

    /// <summary>
    /// Built by fillJsonText as each group's JSON followed by a comma, e.g. two groups give
    /// "{...},{...},".
    /// </summary>
    public string dataToJsonTxt;
    /// <summary>
    /// Set by startTutorial from the active scene; ActionSelectionByActionType branches on it.
    /// </summary>
    public string sceneName;
    public bool runSolveTut;


    /// <summary>
    /// For every step, empties disabledObjects and rebuilds references: animatorOfGameObject gets
    /// one Animator per animatedGameObject entry, and each dialog gets its UISprite and UILabel
    /// from dialogParent's children. Fa.faConvert is applied to textFa and textAr in place, so the
    /// stored strings hold the converted form afterwards.
    /// </summary>
    [ExecuteInEditMode]
    public void editorExecute()
    {

        for (int index1 = 0; index1 < actionStates.Length; index1++)
        {
            for (int index2 = 0; index2 < actionStates[index1].value.Length; index2++)
            {
                actionStates[index1].value[index2].disabledObjects.Clear();
                if (actionStates[index1].value[index2].hasAnimatedGameObjects)
                {
                    actionStates[index1].value[index2].animatorOfGameObject = new Animator[actionStates[index1].value[index2].animatedGameObject.Length];
                    for (int j = 0; j < actionStates[index1].value[index2].animatedGameObject.Length; j++)
                    {
                        actionStates[index1].value[index2].animatorOfGameObject[j] = actionStates[index1].value[index2].animatedGameObject[j].GetComponent<Animator>();
                    }
                }

                if (actionStates[index1].value[index2].hasText)
                {
                    for (int j = 0; j < actionStates[index1].value[index2].textDialog.Length; j++)
                    {
                        actionStates[index1].value[index2].textDialog[j].dialog = actionStates[index1].value[index2].textDialog[j].dialogParent.GetComponentInChildren<UISprite>();
                        actionStates[index1].value[index2].textDialog[j].label = actionStates[index1].value[index2].textDialog[j].dialogParent.GetComponentInChildren<UILabel>();

                        actionStates[index1].value[index2].textDialog[j].textFa = System.Collections.Fa.faConvert(actionStates[index1].value[index2].textDialog[j].textFa);
                        actionStates[index1].value[index2].textDialog[j].textAr = System.Collections.Fa.faConvert(actionStates[index1].value[index2].textDialog[j].textAr);

                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets instance first, then overwrites each step's isCompleted and repeatCount with saved
    /// progress, so the Inspector values of those fields are replaced before Start runs.
    /// </summary>
    public void Awake()
    {
        instance = this;
        fillDataFromJson(TutorialController.readJson());
    }

    /// <summary>
    /// Hides the loading panel, then, if the stored isTutorialDone flag is false, starts the
    /// tutorial coroutine half a second later through a DOTween delayed call.
    /// </summary>
    void Start()
    {
        LoaingPanel.Instance.HideLoading();
        if (!PublicManager.Instance.Parameters2.isTutorialDone.LocalValue)
            DOVirtual.DelayedCall(.5f, () => StartCoroutine(startTutorial()));
    }

    /// <summary>
    /// Reduces actionStates to names, completion flags and repeat counts; e.g. a group with three
    /// steps becomes one ActionsDictionaryForJson holding three ActionsForJson. The array is
    /// serialized with JsonHelper.ToJson, parsed back into tutorialFromJsonData, and the JSON text
    /// is returned for saving.
    /// </summary>
    public string fillJsonText()
    {
        string jsonTxt = string.Empty;
        tutorialFromJsonData = actionStates
            .Select(x => new ActionsDictionaryForJson()
            {
                name = x.name,
                isCompleted = x.isCompleted,
                value = x.value.Select(y => new ActionsForJson()
                {
                    isCompleted = y.isCompleted,
                    repeatCount = y.repeatCount,
                }).ToArray()
            }).ToArray();
        dataToJsonTxt = string.Empty;
        for (int i = 0; i < tutorialFromJsonData.Length; i++)
        {
            dataToJsonTxt += JsonConvert.SerializeObject(tutorialFromJsonData[i]) + ",";
        }
        jsonTxt = JsonHelper.ToJson(tutorialFromJsonData);
        tutorialFromJsonData = JsonHelper.getJsonArray<ActionsDictionaryForJson>(jsonTxt);
        return jsonTxt;
    }

    /// <summary>
    /// Reads the saved array from the PlayerPrefs key TutorialData and copies it into actionStates
    /// position by position. The saved data must have at least as many groups as actionStates and,
    /// in each group, at least as many steps, or the indexing fails.
    /// </summary>
    public void fillDataFromJson(string jsonText)
    {
        tutorialFromJsonData = JsonHelper.getJsonArray<ActionsDictionaryForJson>(PlayerPrefs.GetString("TutorialData"));
        for (int i = 0; i < actionStates.Length; i++)
        {
            actionStates[i].isCompleted = tutorialFromJsonData[i].isCompleted;
            for (int j = 0; j < actionStates[i].value.Length; j++)
            {
                actionStates[i].value[j].isCompleted = tutorialFromJsonData[i].value[j].isCompleted;
                actionStates[i].value[j].repeatCount = tutorialFromJsonData[i].value[j].repeatCount;
            }
        }
    }

    /// <summary>
    /// Applies the step's action type. In the MainMenu scene a null action returns at once, and
    /// EnterTriger sets TutorialEventMangager.sd to an upward swipe; in other scenes EnterTriger
    /// does nothing.
    /// </summary>
    public void ActionSelectionByActionType(ActionStruct? action, bool start = false)
    {
        if (sceneName == "MainMenu")
        {
            if (action == null)
            {
                return;
            }

            switch (((ActionManager.ActionStruct)action).actionType)
            {
                case ActionTypeEnum.EnterTriger:
                    TutorialEventMangager.sd = EasyTouch.SwipeDirection.Up;
                    break;
            }
        }
        else
        {
            switch (((ActionManager.ActionStruct)action).actionType)
            {
                case ActionTypeEnum.EnterTriger:
                    break;

            }
        }
    }


    /// <summary>
    /// Walks every group and step in array order. Completed groups, and TutorialScene groups
    /// outside the Tutorial scene, are skipped whole, and completed steps are skipped too. Each
    /// remaining step is set up (dialog, hint text, panel, animations), then the coroutine waits
    /// for the step to complete, saves progress, and fades the step out before moving on. After the
    /// last group it disables the TutorialController components.
    /// </summary>
    public IEnumerator startTutorial()
    {
        sceneName = SceneManager.GetActiveScene().name;
        if (sceneName ==  "MainMenu")
        {
            EasyTouch.On_Swipe += delegate (Gesture gesture) {
                TutorialEventMangager.EasyTouch_On_Swipe(gesture);
            };
        }
        for (int index1 = 0; index1 < actionStates.Length; index1++)
        {
            if (actionStates[index1].isCompleted || (actionStates[index1].tutorialMode == TutorialMode.TutorialScene
                                                     && SceneManager.GetActiveScene().name != "Tutorial"))
                continue;

            // Cached per group: the first step with a panel finds the UISprite, and later steps of
            // the same group reuse it.
            UISprite panelImage = null;

            for (int index2 = 0; index2 < actionStates[index1].value.Length; index2++)
            {
                if (actionStates[index1].value[index2].isCompleted)
                {
                    // When the last step of a group is already done, the end dialog is scheduled
                    // after one second; its Ok calls gotoOnlineMatch.
                    if (index2 == (actionStates[index1].value.Length - 1))
                    {
                        DOVirtual.DelayedCall(1f, () =>
                        {
                            DialogBoxUI.Show(Localization.Get("TutorialEnd"), DialogBoxButton.Ok, (bool s) => gotoOnlineMatch(), false);
                        });
                    }
                    continue;
                }

                if (actionStates[index1].value[index2].hasTutorialShowPanel)
                {
                    if (!actionStates[index1].value[index2].isWellcomeShowPanel)
                    {
                        DOVirtual.DelayedCall(1f, () =>
                        {
                            DialogBoxUI.Show(Localization.Get("TutorialEnd"), DialogBoxButton.Ok, (bool s) => gotoOnlineMatch(), false);
                        });
                    }
                    else
                    {
                        // The WaitUntil predicate runs every frame; dialogShown makes it open the
                        // welcome dialog only on the first call, and the wait ends when the
                        // dialog's Ok marks this step completed.
                        bool dialogShown = false;
                        yield return new WaitUntil(() =>
                        {
                            if (!dialogShown)
                            {
                                dialogShown = true;

                                DialogBoxUI.Show(Localization.Get("TutorialWelcome"), DialogBoxButton.Ok, (bool s) =>
                                {
                                    actionStates[index1].value[index2].isCompleted = true;
                                }, false);
                            }

                            return actionStates[index1].value[index2].isCompleted;
                        });
                    }
                }

                if (actionStates[index1].value[index2].hasText)
                {
                    for (int textIndex = 0; textIndex < actionStates[index1].value[index2].textDialog.Length; textIndex++)
                    {
                        // Copy of the loop index for the tween's getter and setter, which run on
                        // later frames after the loop has moved on; capturing textIndex itself
                        // would read its final value, one past the last dialog.
                        int dialogIndex = textIndex;
                        // English and Farsi set the label text; any other language leaves the text
                        // as it was. Farsi also overrides font size, width and line spacing.
                        if (Localization.language == "English")
                        {
                            actionStates[index1].value[index2].textDialog[textIndex].label.text = actionStates[index1].value[index2].textDialog[textIndex].textEn;
                        }
                        else if (Localization.language == "Farsi")
                        {
                            actionStates[index1].value[index2].textDialog[textIndex].label.fontSize = 35;
                            actionStates[index1].value[index2].textDialog[textIndex].label.width = 690;
                            actionStates[index1].value[index2].textDialog[textIndex].label.spacingY = 16;

                            actionStates[index1].value[index2].textDialog[textIndex].label.text = actionStates[index1].value[index2].textDialog[textIndex].textFa;
                        }

                        // Fades the label in to full alpha over one second, logging the alpha on
                        // each tween update.
                        DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[dialogIndex].label.color, (x) => actionStates[index1].value[index2].textDialog[dialogIndex].label.color = x, 1f, 1f).OnUpdate(() =>
                        {
                            Debug.logger.Log(actionStates[index1].value[index2].textDialog[dialogIndex].label.color.a);
                        });
                    }

                    if (TwoFingerAnimationHandler.instance.playAnimation)
                    {
                        DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[0].label.color,
                            (x) => actionStates[index1].value[index2].textDialog[0].label.color = x,
                            1f,
                            1
                        );
                    }
                    // Kill with complete set to true jumps any running TutorialText tweens to
                    // their end values before removing them.
                    if (DOTween.IsTweening("TutorialText"))
                        DOTween.Kill("TutorialText", true);
                }

                if (actionStates[index1].value[index2].hasPanel)
                {
                    if (panelImage == null)
                        panelImage = actionStates[index1].value[index2].panelGameObject.GetComponentInChildren<UISprite>();

                    // The panel sprite fades to half opacity over one second, and the coroutine
                    // waits that second before continuing.
                    panelImage.gameObject.SetActive(true);
                    panelImage.material.DOFade(0.5f, 1f);
                    yield return new WaitForSeconds(1f);
                }

                if (actionStates[index1].value[index2].hasAnimationHandlerScript)
                {
                    actionStates[index1].value[index2].animationHandlerScript.enabled = true;
                    // Handlers with exactly two sprite renderers do not get playAnimation here;
                    // when the step has no show panel they go through the delayed
                    // ReArrangePosition branch below.
                    if (actionStates[index1].value[index2].animationHandlerScript.spriteRenderer.Count != 2)
                    {
                        actionStates[index1].value[index2].animationHandlerScript.playAnimation = true;
                    }
                }

                // Parents of animated objects are activated even when hasAnimatedGameObjects is
                // false.
                for (int i = 0; i < actionStates[index1].value[index2].animatedGameObject.Length; i++)
                {
                    actionStates[index1].value[index2].animatedGameObject[i].transform.parent.gameObject.SetActive(true);
                }

                if (actionStates[index1].value[index2].hasAnimatedGameObjects)
                {
                    for (int i = 0; i < actionStates[index1].value[index2].animatedGameObject.Length; i++)
                    {
                        // Relies on editorExecute having filled animatorOfGameObject with the same
                        // length as animatedGameObject.
                        actionStates[index1].value[index2].animatorOfGameObject[i].SetBool("StartAnimation", true);
                    }
                }

                // Latch so the completion work inside the wait predicate runs once.
                bool isCompleted = false;

                ActionSelectionByActionType(actionStates[index1].value[index2].actionType);

                // Assigns a copy of the step; reference members such as animationHandlerScript
                // still point at the same objects, so the next line reaches the step's real
                // handler.
                currentActionState = actionStates[index1].value[index2];

                currentActionState.animationHandlerScript.userGetControl = true;
                // With two sprite renderers and no show panel, TutorialController's scale and
                // MoveAngle are reset and positions are rearranged two seconds later, only if the
                // step is still incomplete. Otherwise, steps without a show panel rearrange at
                // once, passing true only for step 0 of group 0.
                if (actionStates[index1].value[index2].animationHandlerScript.spriteRenderer.Count == 2 && !actionStates[index1].value[index2].hasTutorialShowPanel)
                {
                    TutorialController.scale = 0;
                    TutorialController.MoveAngle = 0;
                    DOVirtual.DelayedCall(2, () =>
                    {
                        if (!actionStates[index1].value[index2].isCompleted)
                        {
                            TutorialController.instance.ReArrangePosition(false, true);
                        }
                    });
                }
                else if (!actionStates[index1].value[index2].hasTutorialShowPanel)
                    TutorialController.instance.ReArrangePosition(index1 == 0 && index2 == 0 ? true : false);

                // Polled once per frame until the step completes. For text steps it first
                // completes all TextChangingAlpha tweens, then fades hints by input: while the
                // user has control, shown hints fade out (two touches hide the second hint, one
                // touch with players stopped swaps the first hint for the second); without
                // control, the first hint is brought back.
                yield return new WaitUntil(() =>
                {
                    if (actionStates[index1].value[index2].hasText)
                    {
                        DOTween.Kill("TextChangingAlpha", true);
                        if (TutorialController.userGetControl && !actionStates[index1].value[index2].isCompleted)
                        {


                            if (actionStates[index1].value[index2].textDialog.Length == 1)
                            {
                                if (actionStates[index1].value[index2].textDialog[0].label.color.a > 0)
                                    DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[0].label.color, (x) => actionStates[index1].value[index2].textDialog[0].label.color = x, 0f, 1).SetTarget("TextChangingAlpha");
                            }
                            else
                            {
                                if (EasyTouch.GetTouchCount() == 2)
                                {
                                    DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[1].label.color, (x) => actionStates[index1].value[index2].textDialog[1].label.color = x, 0f, 1).SetTarget("TextChangingAlpha");
                                }
                                else if (EasyTouch.GetTouchCount() == 1 && PlayersController.Instance.PlayersStopped)
                                {
                                    if (actionStates[index1].value[index2].textDialog[0].label.color.a > 0)
                                    {
                                        DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[0].label.color, (x) => actionStates[index1].value[index2].textDialog[0].label.color = x, 0f, 1).SetTarget("TextChangingAlpha");
                                        DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[1].label.color, (x) => actionStates[index1].value[index2].textDialog[1].label.color = x, 1f, 1).SetTarget("TextChangingAlpha");

                                    }
                                }

                                else if (actionStates[index1].value[index2].textDialog.Length == 2 && PlayersController.Instance.PlayersStopped)
                                {
                                    DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[1].label.color, (x) => actionStates[index1].value[index2].textDialog[1].label.color = x, 0f, 1).SetTarget("TextChangingAlpha");
                                }
                            }
                        }
                        else
                        {
                            if (actionStates[index1].value[index2].textDialog.Length == 1)
                            {
                                if (!DOTween.IsTweening("TextChangingAlpha"))
                                    if (actionStates[index1].value[index2].textDialog[0].label.color.a < 1)
                                        DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[0].label.color, (x) => actionStates[index1].value[index2].textDialog[0].label.color = x, 1f, 1).SetTarget("TextChangingAlpha");

                            }
                            else
                            {
                                if ((actionStates[index1].value[index2].textDialog[1].label.color.a > 0 && !DOTween.IsTweening("TextChangingAlpha")) || !TwoFingerAnimationHandler.fadeAnimationStatus[0])
                                {
                                    // This branch reads textDialog[2] only when the step has a third
                                    // dialog. With two dialogs the first hint is shown again.
                                    if (actionStates[index1].value[index2].textDialog.Length < 3 || currentActionState.textDialog[2].label.color.a == 0)
                                    {
                                        DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[0].label.color, (x) => actionStates[index1].value[index2].textDialog[0].label.color = x, 1f, 1).SetTarget("TextChangingAlpha");
                                        DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[1].label.color, (x) => actionStates[index1].value[index2].textDialog[1].label.color = x, 0f, 1).SetTarget("TextChangingAlpha");
                                    }
                                    else
                                    {
                                        DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[2].label.color, (x) => actionStates[index1].value[index2].textDialog[2].label.color = x, 0f, 0.5f).SetTarget("TextChangingAlpha");
                                    }
                                }
                                // With three dialogs, the second hint is also hidden whenever
                                // players are stopped.
                                if (actionStates[index1].value[index2].textDialog.Length == 3 && PlayersController.Instance.PlayersStopped)
                                {
                                    DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[1].label.color, (x) => actionStates[index1].value[index2].textDialog[1].label.color = x, 0f, 1).SetTarget("TextChangingAlpha");
                                }
                            }
                        }
                    }
                    // Completion is detected on the shared copy, so the flag is written back into
                    // actionStates here. The handler is stopped, every running DOTween tween is
                    // killed, including ones this class did not start, and progress is saved
                    // through fillJsonText and TutorialController.writeJson.
                    if (!isCompleted && currentActionState.isCompleted)
                    {
                        actionStates[index1].value[index2].animationHandlerScript.playAnimation = false;
                        actionStates[index1].value[index2].animationHandlerScript.enabled = false;

                        isCompleted = true;
                        actionStates[index1].value[index2].isCompleted = true;

                        DOTween.KillAll();

                        TutorialController.writeJson(fillJsonText());
                    }

                    return isCompleted;
                });

                // Show-panel steps get an extra 0.75 seconds before teardown.
                if (actionStates[index1].value[index2].hasTutorialShowPanel)
                {
                    yield return new WaitForSeconds(0.75f);
                }
                if (actionStates[index1].value[index2].hasAnimatedGameObjects)
                {
                    for (int i = 0; i < actionStates[index1].value[index2].animatorOfGameObject.Length; i++)
                    {
                        actionStates[index1].value[index2].animatorOfGameObject[i].SetBool("StartAnimation", false);
                    }
                }

                // Keeps the enabled objects that carry a UI Image; the lambda returns a component,
                // which Unity's implicit bool conversion treats as false when it is missing.
                GameObject[] imageGameObjects = actionStates[index1].value[index2].enabledObjects.FindAll(x => x.GetComponent<UnityEngine.UI.Image>()).ToArray();
                if (actionStates[index1].value[index2].hasPanel)
                {
                    panelImage.material.DOFade(0, 1f).WaitForCompletion();
                    panelImage.gameObject.SetActive(false);
                }
                // Images fade out over half a second and are deactivated as each fade completes;
                // idx pins the index for the OnComplete callback.
                if (!actionStates[index1].value[index2].hasTutorialShowPanel)
                {
                    for (int i = 0; i < imageGameObjects.Length; i++)
                    {
                        int idx = i;
                        imageGameObjects[i].GetComponent<UnityEngine.UI.Image>().DOFade(0, 0.5f).OnComplete(() =>
                        {
                            imageGameObjects[idx].SetActive(false);
                        });
                    }
                }
                // Each visible label fades out in turn; yielding WaitForCompletion holds the loop
                // until that fade ends, so the textIndex captured by the tween still names the
                // right dialog. A one-second pause follows.
                if (actionStates[index1].value[index2].hasText)
                {
                    if (actionStates[index1].value[index2].textDialog.Length == 1)
                    {
                        if (actionStates[index1].value[index2].textDialog[0].label.color.a > 0)
                        {
                            yield return DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[0].label.color, (x) => actionStates[index1].value[index2].textDialog[0].label.color = x, 0f, 1).SetTarget("TutorialText").WaitForCompletion();
                        }
                    }
                    else
                    {
                        for (int textIndex = 0; textIndex < actionStates[index1].value[index2].textDialog.Length; textIndex++)
                        {
                            if (actionStates[index1].value[index2].textDialog[textIndex].label.color.a > 0)
                            {
                                yield return DOTween.ToAlpha(() => actionStates[index1].value[index2].textDialog[textIndex].label.color, (x) => actionStates[index1].value[index2].textDialog[textIndex].label.color = x, 0f, 1).SetTarget("TutorialText").WaitForCompletion();
                            }
                        }
                    }

                    yield return new WaitForSeconds(1f);
                }
            }
        }

        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            EasyTouch.On_Swipe -= delegate (Gesture gesture) {
                TutorialEventMangager.EasyTouch_On_Swipe(gesture);
            };
        }


        // Disables both the TutorialController instance and the one on the object tagged
        // TutorialManager.
        TutorialController.instance.enabled = false;
        GameObject.FindGameObjectWithTag("TutorialManager").GetComponent<TutorialController>().enabled = false;

        yield return null;
    }

    /// <summary>
    /// Ends the tutorial. Marking currentActionState complete lets a pending step wait finish.
    /// afterTutorialDone is set, IsTutorial is cleared and isTutorialDone is replaced with true,
    /// and the callback given to UpdateParameter stops AudioManager's coroutines and loads the
    /// Merged scene.
    /// </summary>
    public void gotoOnlineMatch()
    {
        currentActionState.isCompleted = true;
        SimpleContorller.afterTutorialDone = true;
        PublicManager.Instance.IsTutorial = false;
        PublicManager.Instance.UpdateParameter(PublicManager.Instance.Parameters2.isTutorialDone.SetUpdateValue(true, ParameterOperationEnum.Replace, -1), () =>
         {
             AudioManager.instance.StopAllCoroutines();
             SceneManager.LoadScene("Merged");
         }, null, true);

    }

}
