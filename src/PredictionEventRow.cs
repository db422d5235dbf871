/*
 * Drives one prediction event card. SetData stores the event and parses its description as JSON
 * into an awards table, and SetLocalizeKeys points the title and info labels at keys built from an
 * event name. A coroutine started on enable keeps the timer label current: it waits while no event
 * is set, counts down to the start, counts down to the end while the event runs, and finally shows
 * a closed message and exits. Disabling stops the coroutine, and the next enable starts a fresh
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UIController;
using UnityEngine;
using Localization = NGUI.Localization;
using PredictionModels;
using SoccerLeagueModels;

public class PredictionEventRow : MonoBehaviour
{
    public UIPlayTween eventTweenInActivator;
    public UIPlayTween eventTweenOutActivator;
    public UI2DSprite logo;
    public UILabel title;
    public CostRow Cost;
    public UILabel info;
    public UILabel eventTimer;

    public PredictionEventModel soccerEvent;

    public int eventStartCounterRefreshRate;

    public UI2DSprite puckOnCardHome;
    public UI2DSprite puckOnCardAway;
    public UIButton button;

    private UILocalize titleLocalize;
    private UILocalize infoLocalize;
    private UILocalize costLocalize;

    public List<LeaderBoardTable> awardsTable;

    private Coroutine eventStartCounter;

    void Start()
    {

    }

    void OnEnable()
    {

        // The handle is kept so that OnDisable, and the coroutine itself, can stop it.
        eventStartCounter = StartCoroutine(ChangeEventStartTimer());
    }

    void OnDisable()
    {
        StopCoroutine(eventStartCounter);
    }

    internal void SetData(PredictionEventModel predictionEvent)
    {
        soccerEvent = predictionEvent;
        // The description must hold a JSON array of leaderboard entries, and malformed JSON makes
        // the deserializer throw here.
        awardsTable = Newtonsoft.Json.JsonConvert.DeserializeObject<List<LeaderBoardTable>>(predictionEvent.description);
    }

    public void SetLocalizeKeys(string _predictionEventName)
    {
        fillLocalizeKey();
        // For example, a name of Cup gives the keys Cup_Title and Cup_Info.
        titleLocalize.key = _predictionEventName + "_Title";
        infoLocalize.key = _predictionEventName + "_Info";
    }

    void fillLocalizeKey()
    {
        // Unity's bool check also treats a destroyed component as missing, so the lookup runs
        // again in that case.
        if (!titleLocalize)
        {
            titleLocalize = title.GetComponent<UILocalize>();
        }

        if (!infoLocalize)
        {
            infoLocalize = info.GetComponent<UILocalize>();
        }
    }

    public void ShowEventMatchs()
    {
        if (LoginAgentController.Instance.IsGuest)
        {
            DialogBoxUI.Show(Localization.Get("FriNoSignUp"), DialogBoxButton.Ok);
            return;
        }
    }

    public void OpenEvent()
    {
        eventTweenInActivator.Play(true);
        eventTweenOutActivator.Play(false);
    }

    public IEnumerator ChangeEventStartTimer()
    {
        bool changed = false;
        while (true)
        {
            
            if (soccerEvent==null)
            {
                yield return new WaitForSeconds(1f);
                continue;
            }
            if (soccerEvent.StartedAt > PublicManager.Instance.NowTime)
            {

                eventTimer.text = string.Format(Localization.Get("EventStart"),
                    DateTimeUtility.BeautifulDiff(soccerEvent.StartedAt - PublicManager.Instance.NowTime, ref eventStartCounterRefreshRate, true));
                yield return new WaitForSeconds(eventStartCounterRefreshRate);
                continue;
            }
            // The end countdown appears only when the tutorial is done and the user is online.
            // Otherwise a running event falls through to the bottom of the loop.
            if (soccerEvent.StartedAt <= PublicManager.Instance.NowTime && PublicManager.Instance.NowTime <= soccerEvent.EndedAt && PublicManager.Instance.Parameters2.isTutorialDone.LocalValue && PublicManager.Instance.IsOnlineUser)
            {
                if (!changed)
                {
                    changed = true;
                }

                eventTimer.text = string.Format(Localization.Get("EvnetEnd"), DateTimeUtility.BeautifulDiff(soccerEvent.EndedAt - PublicManager.Instance.NowTime, ref eventStartCounterRefreshRate, true));
                yield return new WaitForSeconds(eventStartCounterRefreshRate);
                continue;
            }

            if (PublicManager.Instance.NowTime > soccerEvent.EndedAt)
            {
                // After the end, the label keeps the closed text and the coroutine exits until the
                // next enable.
                eventTimer.text = Localization.Get("EventClosed");
                yield return null;
                break;
            }

            // Reached only when the event is running but the tutorial or online condition fails,
            // so the label is cleared and the loop stops.
            eventTimer.text = string.Empty;
            if (eventStartCounter != null)
            {
                StopCoroutine(eventStartCounter);
            }

            yield return null;
            break;
        }
    }
}
