/*
 * Shows tutorial hints one at a time and remembers which ones were finished. In the "Menu" scene
 * the hints form the flat textes array; in "Match" they live in sequenceTextes, where each entry
 * is a series of hints shown in turn. A hint is shown by activating its panel and fading in the
 * NGUI labels under its first child. Completion flags are saved as JSON in PlayerPrefs under
 * "TextTutorial" plus sceneName, and Start loads them over the inspector arrays. The static
 * CurrenTextesTutorial is the cursor that the coroutines share and poll to decide when to move on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class TextOnlyTutorial : MonoBehaviour
{
    public string sceneName;
    public static TextOnlyTutorial instance;
    public TextesTutorial[] textes;
    public SequenceTextesTutorial[] sequenceTextes;
    /// <summary>
    /// The arrays hold the authoritative state. These lists are ToList copies rebuilt after each
    /// change, and because the elements are structs, editing a list entry does not reach the array.
    /// </summary>
    public List<TextesTutorial> textesList;
    public List<SequenceTextesTutorial> textesSequeceList;
    public UISprite backgroundPanel;
    /// <summary>
    /// A struct, so this holds a copy: setting showed or isCompleted on it does not change the
    /// entry in textes or in a sequence array.
    /// </summary>
    public static TextesTutorial CurrenTextesTutorial;
    public static SequenceTextesTutorial CurrentSequenceTextesTutorial;
    /// <summary>
    /// Enumerators recorded by startTextesTutorial; Contains compares them by reference. Because
    /// the field is static, every Start resets it.
    /// </summary>
    public static List<IEnumerator> startedCoroutine;
    public TextTutorialFromJsonData[] textTutorialFromJsonData;
    public SequenceTextTutorialFromJsonData[] sequenceTextTutorialFromJsonData;

    /// <summary>
    /// index must equal the entry's position in its array, because the coroutines use it to index
    /// textes and the sequence arrays.
    /// </summary>
    [Serializable]
    public struct TextesTutorial
    {
        [SerializeField]
        public string name;
        [SerializeField]
        public int index;
        [SerializeField]
        public bool isCompleted;
        [SerializeField]
        public bool showed;
        [SerializeField]
        public GameObject textTutorialGameObject;
    }

    /// <summary>
    /// The saved part of a hint. showed and the GameObject are left out, so those values come only
    /// from the inspector.
    /// </summary>
    [Serializable]
    public struct TextTutorialFromJsonData
    {
        [SerializeField]
        public string name;
        [SerializeField]
        public int index;
        [SerializeField]
        public bool isCompleted;
    }

    [Serializable]
    public struct SequenceTextesTutorial
    {
        [SerializeField]
        public string name;
        [SerializeField]
        public int index;
        [SerializeField]
        public bool isCompleted;
        [SerializeField]
        public TextesTutorial[] textTutorialGameObject;
    }

    [Serializable]
    public struct SequenceTextTutorialFromJsonData
    {
        [SerializeField]
        public string name;
        [SerializeField]
        public int index;
        [SerializeField]
        public bool isCompleted;
        [SerializeField]
        public TextTutorialFromJsonData[] textTutorialGameObject;
    }

    void Awake()
    {
        instance = this;
    }

    public void fillTexesList()
    {
        // Inspector order comes first, then the saved flags are copied over it. In the Menu scene,
        // fillDataFromJson rebuilds textesList again.
        textesList = textes.ToList();
        fillDataFromJson(readTextTutorial());
    }

    // Use this for initialization
    void Start()
    {
        startedCoroutine = new List<IEnumerator>();
        // Awake has already set instance, so this is the component itself when only one exists.
        instance.fillTexesList();
        if (sceneName == "Match" && PublicManager.Instance.matchType != MatchType.AI)
        {
            textesSequeceList = sequenceTextes.ToList();
            // The tutorial counts as finished when every hint of the first sequence is completed;
            // an empty sequence also counts as finished.
            bool isCompleted = textesSequeceList[0].textTutorialGameObject.ToList().TrueForAll(x => x.isCompleted == true);
            if (!isCompleted)
            {
                // This must be set before the coroutine starts, because its first step indexes the
                // sequence array with CurrenTextesTutorial.index.
                CurrenTextesTutorial = sequenceTextes[0].textTutorialGameObject[0];
                StartCoroutine(startSquenceTextesTutorial("MatchSceneTextTutorial"));
            }
        }
        else if (PublicManager.Instance.Parameters2.TotalMatch.LocalValue >= 5 &&
                PublicManager.Instance.Parameters2.isTutorialDone.LocalValue &&
                !SimpleContorller.afterTutorialDone &&
                ((CurrenTextesTutorial.name != "HourlyGiftTextTutorial" &&
                CurrenTextesTutorial.name != "FundTutorialText" &&
                CurrenTextesTutorial.name != "MedalTutorialText" &&
                !textesList.Find(x => x.name == "UpgradeTeamButtonTextTutorial").isCompleted) ||
                CurrenTextesTutorial.isCompleted) &&
                !PublicManager.Instance.Parameters2.isUpdateTutorialDone.LocalValue)
        {
            if (!textesList.Find(x => x.name == "UpgradeTeamButtonTextTutorial").isCompleted)
            {
                // Runs 0.4 s later, ignoring time scale. It switches the menu panels and raises
                // the background's parent panel depth to 500 so the hint draws above other NGUI
                // panels.
                DOVirtual.DelayedCall(0.4f, () =>
                {
                    if (!startedCoroutine.Contains(instance.startTextesTutorial("UpgradeTeamButtonTextTutorial")))
                    {
                        SimpleContorller.Instance.onebyonePlaytween[0].Play(false);
                        SimpleContorller.Instance.onebyonePlaytween[1].Play(false);
                        SimpleContorller.Instance.onebyonePlaytween[0].tweenTarget.gameObject.SetActive(false);
                        SimpleContorller.Instance.SpecialEventActivators.ForEach(x => x.tweenTarget.gameObject.SetActive(false));
                        SimpleContorller.Instance.HomePanelActivator.Play(false);
                        SimpleContorller.Instance.TeamUITwennForTutorial.Play(true);
                        SimpleContorller.Instance.SetLastPanel(SimpleContorller.Instance.HomePanelActivator);
                        backgroundPanel.parent.GetComponent<UIPanel>().depth = 500;
                        StartCoroutine(instance.startTextesTutorial("UpgradeTeamButtonTextTutorial"));
                    }
                }, true);
            }
        }
        else if (sceneName == "Menu" && textesList.TrueForAll(x => x.isCompleted == true))
        {
            // In the menu with every hint done, the object is switched off; an empty list also
            // counts as all done.
            gameObject.SetActive(false);
        }
    }

    public void ShowTextes(GameObject tutorialShowPanel, float beforeStartDelay)
    {
        UILabel[] allTextComponentInTutorialShowPanel = null;
        tutorialShowPanel.SetActive(true);
        // GetChild(0) needs the panel to have a child. GetComponentsInChildren also includes a
        // UILabel on that child itself, but only active labels.
        allTextComponentInTutorialShowPanel = tutorialShowPanel.transform.GetChild(0).GetComponentsInChildren<UILabel>();
        for (int i = 0; i < allTextComponentInTutorialShowPanel.Length; i++)
        {
            UILabel label = allTextComponentInTutorialShowPanel[i];
            // Each label's finalAlpha goes to 1 over 0.75 s after beforeStartDelay; the loop-local
            // label gives each closure its own label.
            DOTween.To(() => label.finalAlpha,
                x => label.finalAlpha = x, 1, 0.75f).SetDelay(beforeStartDelay);
        }
    }

    public void ShowSequenceTextes(GameObject tutorialShowPanel, float beforeStartDelay)
    {
        UILabel[] allTextComponentInTutorialShowPanel = null;
        tutorialShowPanel.SetActive(true);
        allTextComponentInTutorialShowPanel = tutorialShowPanel.transform.GetChild(0).GetComponentsInChildren<UILabel>();
        for (int i = 0; i < allTextComponentInTutorialShowPanel.Length; i++)
        {
            UILabel label = allTextComponentInTutorialShowPanel[i];
            DOTween.To(() => label.finalAlpha,
                x => label.finalAlpha = x, 1, 0.75f).SetDelay(beforeStartDelay);
        }
    }

    public void HideTextes(GameObject tutorialShowPanel)
    {
        UILabel allTextComponentInTutorialShowPanel = null;

        // GetComponent reads only the label on the first child itself, not deeper labels, and
        // fades its alpha to 0 over 0.5 s.
        allTextComponentInTutorialShowPanel = tutorialShowPanel.transform.GetChild(0).GetComponent<UILabel>();
        DOTween.To(() => allTextComponentInTutorialShowPanel.alpha,
                x => allTextComponentInTutorialShowPanel.alpha = x, 0, 0.5f);
        // Deactivates the panel once the 0.5 s fade has run, ignoring time scale.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            tutorialShowPanel.SetActive(false);
        }, true);
    }

    public void HideSequenceTextes(GameObject tutorialShowPanel)
    {
        UILabel allTextComponentInTutorialShowPanel = null;

        allTextComponentInTutorialShowPanel = tutorialShowPanel.transform.GetChild(0).GetComponent<UILabel>();
        // Unlike HideTextes, this leaves the panel active after the fade.
        DOTween.To(() => allTextComponentInTutorialShowPanel.alpha,
                x => allTextComponentInTutorialShowPanel.alpha = x, 0, 0.5f);
    }

    /// <summary>
    /// Odin shows this as an inspector button, so the current inspector flags can be saved without
    /// playing.
    /// </summary>
    [Sirenix.OdinInspector.Button, ExecuteInEditMode]
    public void writeTextTutorial()
    {
        PlayerPrefs.SetString(string.Format("TextTutorial{0}", sceneName), fillJsonText());
    }

    public string readTextTutorial()
    {
        string returnString = string.Empty;
        // The default is JSON built from the current arrays, so with nothing saved the inspector
        // flags are used as they are.
        returnString = PlayerPrefs.GetString(string.Format("TextTutorial{0}", sceneName), fillJsonText());
        return returnString;
    }

    public string fillJsonText()
    {
        string returnString = string.Empty;

        if (sceneName == "Menu")
        {
            // Serialises the name, index and isCompleted of each hint, then parses the string back
            // into the field. For a scene name other than Menu or Match, the result is an empty
            // string.
            textTutorialFromJsonData = textes.Select(x => new TextTutorialFromJsonData()
            {
                name = x.name,
                index = x.index,
                isCompleted = x.isCompleted,
            }).ToArray();

            returnString = JsonHelper.ToJson(textTutorialFromJsonData);
            textTutorialFromJsonData = JsonHelper.getJsonArray<TextTutorialFromJsonData>(returnString);
        }
        else if (sceneName == "Match")
        {
            sequenceTextTutorialFromJsonData = sequenceTextes.Select(x => new SequenceTextTutorialFromJsonData()
            {
                name = x.name,
                index = x.index,
                isCompleted = x.isCompleted,
                textTutorialGameObject = x.textTutorialGameObject.ToList().Select(y => new TextTutorialFromJsonData()
                {
                    name = y.name,
                    isCompleted = y.isCompleted,
                    index = y.index
                }).ToArray()
            }).ToArray();
            returnString = JsonHelper.ToJson(sequenceTextTutorialFromJsonData);
            sequenceTextTutorialFromJsonData = JsonHelper.getJsonArray<SequenceTextTutorialFromJsonData>(returnString);
        }

        return returnString;
    }

    public void fillDataFromJson(string jsonText)
    {
        if (sceneName == "Menu")
        {
            // Entries are copied by position, so the saved array must not be longer than textes.
            // GameObject references and showed keep their inspector values.
            TextTutorialFromJsonData[] tempTextTutorialFromJsonDataArray = JsonHelper.getJsonArray<TextTutorialFromJsonData>(jsonText);

            for (int i = 0; i < tempTextTutorialFromJsonDataArray.Length; i++)
            {
                textes[i].name = tempTextTutorialFromJsonDataArray[i].name;
                textes[i].index = tempTextTutorialFromJsonDataArray[i].index;
                textes[i].isCompleted = tempTextTutorialFromJsonDataArray[i].isCompleted;
            }
            textesList = textes.ToList();
        }
        else if (sceneName == "Match")
        {
            SequenceTextTutorialFromJsonData[] tempSequenceTextTutorialFromJsonDataArray = JsonHelper.getJsonArray<SequenceTextTutorialFromJsonData>(jsonText);
            // A null parse result leaves the sequences as configured.
            if (tempSequenceTextTutorialFromJsonDataArray != null)
            {
                for (int i = 0; i < tempSequenceTextTutorialFromJsonDataArray.Length; i++)
                {
                    sequenceTextes[i].name = tempSequenceTextTutorialFromJsonDataArray[i].name;
                    sequenceTextes[i].index = tempSequenceTextTutorialFromJsonDataArray[i].index;
                    sequenceTextes[i].isCompleted = tempSequenceTextTutorialFromJsonDataArray[i].isCompleted;
                    for (int j = 0; j < tempSequenceTextTutorialFromJsonDataArray[i].textTutorialGameObject.Length; j++)
                    {
                        sequenceTextes[i].textTutorialGameObject[j].name = tempSequenceTextTutorialFromJsonDataArray[i].textTutorialGameObject[j].name;
                        sequenceTextes[i].textTutorialGameObject[j].index = tempSequenceTextTutorialFromJsonDataArray[i].textTutorialGameObject[j].index;
                        sequenceTextes[i].textTutorialGameObject[j].isCompleted = tempSequenceTextTutorialFromJsonDataArray[i].textTutorialGameObject[j].isCompleted;
                    }
                }
                textesSequeceList = sequenceTextes.ToList();
            }
        }
    }

    public static void stopAllCoroutine()
    {
    }

    public IEnumerator startTextesTutorial(string textTutorialName, float startDelay = 0, IEnumerator currentIEnumerator = null)
    {
        bool isCompleted = false;
        // Builds another enumerator for the same name with no delay and records it unless that
        // same instance is already listed; it is not run here.
        var ie = startTextesTutorial(textTutorialName, 0f);
        if (!startedCoroutine.Contains(ie))
        {
            startedCoroutine.Add(ie);
        }

        // A Unity object converts to false when unassigned or destroyed, so a default cursor goes
        // straight to the lookup below.
        if (CurrenTextesTutorial.textTutorialGameObject)
        {
            if (!CurrenTextesTutorial.isCompleted)
            {
                CurrenTextesTutorial = textesList.Find(x => x.name == textTutorialName);
            }
            else
            {
                // If the cursor is completed and differs from the request, its textes entry is
                // marked, its text hidden and the flags saved before the cursor moves. A completed
                // cursor with the same name stays, and the show step skips it.
                if (CurrenTextesTutorial.name != textTutorialName)
                {
                    textes[CurrenTextesTutorial.index].isCompleted = true;
                    textesList = textes.ToList();
                    HideTextes(textes[CurrenTextesTutorial.index].textTutorialGameObject);
                    writeTextTutorial();
                    CurrenTextesTutorial = textesList.Find(x => x.name == textTutorialName);
                }
            }
        }
        else
        {
            // Find returns a default struct when no name matches, and its null GameObject skips
            // the show step.
            CurrenTextesTutorial = textesList.Find(x => x.name == textTutorialName);
        }

        if (!CurrenTextesTutorial.isCompleted && CurrenTextesTutorial.textTutorialGameObject != null)
        {
            ShowTextes(CurrenTextesTutorial.textTutorialGameObject, startDelay);
            ShowPanel();
            CurrenTextesTutorial.showed = true;
            // Polls each frame until the static cursor holds a completed hint, then copies that
            // flag into textes at the cursor's index.
            yield return new WaitUntil(() =>
            {
                if (!isCompleted && CurrenTextesTutorial.isCompleted)
                {
                    isCompleted = true;
                    textes[CurrenTextesTutorial.index].isCompleted = true;
                    textesList = textes.ToList();
                }
                return isCompleted;
            });
            HideTextes(CurrenTextesTutorial.textTutorialGameObject);
            writeTextTutorial();
        }
        yield return null;
    }

    public IEnumerator startSquenceTextesTutorial(string textTutorialName, float startDelay = 0)
    {
        // A copy of the sequence, but its hint array is the same reference held in sequenceTextes,
        // so writes through either reach the saved data.
        CurrentSequenceTextesTutorial = textesSequeceList.Find(x => x.name == textTutorialName);
        int indexCounter = 0;
        if (!CurrentSequenceTextesTutorial.isCompleted)
        {
            // Example with two open hints and the cursor at hint 0: pass one sets the cursor to
            // hint 0, shows it for 5 s, marks it and sets the counter to 1. Pass two finds the
            // cursor copy still incomplete, moves to hint 1 and does the same. The counter ends at
            // 2 and the loop exits.
            while (indexCounter <= CurrentSequenceTextesTutorial.textTutorialGameObject.Length - 1)
            {
                // Each pass first waits until PlayersController reports that it is not the
                // player's turn.
                yield return new WaitUntil(() =>
                {
                    if (!PlayersController.Instance.PlayerTurn)
                    {
                        return true;
                    }
                    return false;
                });

                // Uses the cursor's index, not indexCounter, to pick the element that is checked
                // for a GameObject.
                if (CurrentSequenceTextesTutorial.textTutorialGameObject[CurrenTextesTutorial.index].textTutorialGameObject)
                {
                    if (!CurrenTextesTutorial.isCompleted)
                    {
                        CurrenTextesTutorial = CurrentSequenceTextesTutorial.textTutorialGameObject[indexCounter];
                    }
                    else
                    {
                        sequenceTextes[CurrentSequenceTextesTutorial.index].textTutorialGameObject[CurrenTextesTutorial.index].isCompleted = true;
                        textesList = textes.ToList();
                        textesSequeceList = sequenceTextes.ToList();
                        HideSequenceTextes(sequenceTextes[CurrentSequenceTextesTutorial.index].textTutorialGameObject[CurrenTextesTutorial.index].textTutorialGameObject);
                        writeTextTutorial();
                        indexCounter++;
                        if (indexCounter < CurrentSequenceTextesTutorial.textTutorialGameObject.Length)
                        {
                            CurrenTextesTutorial = CurrentSequenceTextesTutorial.textTutorialGameObject[indexCounter];
                        }
                    }
                }

                // indexCounter advances here while the current hint is incomplete. A completed
                // hint is skipped in the branch above.
                if (!CurrenTextesTutorial.isCompleted)
                {
                    if (!CurrenTextesTutorial.showed)
                    {
                        ShowSequenceTextes(CurrentSequenceTextesTutorial.textTutorialGameObject[CurrenTextesTutorial.index].textTutorialGameObject, startDelay);
                        CurrenTextesTutorial.showed = true;
                    }
                    // WaitForSeconds uses scaled time; after it, the hint is hidden and marked
                    // completed in the shared array.
                    yield return new WaitForSeconds(5);
                    HideSequenceTextes(CurrentSequenceTextesTutorial.textTutorialGameObject[CurrenTextesTutorial.index].textTutorialGameObject);
                    CurrentSequenceTextesTutorial.textTutorialGameObject[CurrenTextesTutorial.index].isCompleted = true;
                    writeTextTutorial();
                    indexCounter++;
                }
            }
            // Sets the flag on the static copy only; the entry in sequenceTextes keeps its own
            // value.
            CurrentSequenceTextesTutorial.isCompleted = true;
        }
        yield return null;
    }

    public void ShowPanel()
    {
        backgroundPanel.gameObject.SetActive(true);
        // Fades the background's alpha to 0.45 over 0.75 s.
        DOTween.ToAlpha(() => backgroundPanel.color,
            x => backgroundPanel.color = x, 0.45f, 0.75f);
    }

    public void HidePanel()
    {
        // Fades the background to zero but leaves it active.
        DOTween.ToAlpha(() => backgroundPanel.color,
            x => backgroundPanel.color = x, 0, 0.75f);
    }
}
