/*
 * Shows one event as a menu row. SetData fills the title, cost, logos and the two puck sprites
 * from the event, and points the row's tweens at its MatchController and EventController. While
 * the row is enabled, a coroutine keeps the timer label up to date; BeautifulDiff chooses each
 * wait length by writing it into eventStartCounterRefreshRate. ShowEventMatchs loads the event's
 * full info from the server if it is missing, then calls OpenEvent, which records the event index
 * and plays the tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRow : MonoBehaviour
{
    public EventController controller;

    public MatchController matchController;
    public UIPlayTween eventTweenInActivator;
    public UIPlayTween eventTweenOutActivator;

    public UI2DSprite logo;
    public UI2DSprite titleLogo;
    public UILabel title;
    public CostRow Cost;
    public UILabel info;

    #region [DateTime]
    public UILabel eventTimer;
    public EventResponseBase soccerEvent;
    public int eventStartCounterRefreshRate;
    /// <summary>
    /// This holds the handle of the running timer coroutine. OnEnable starts it, OnDisable stops
    /// it, and the coroutine may also stop it itself.
    /// </summary>
    private Coroutine eventStartCounter;
    #endregion

    public UI2DSprite puckOnCardHome;
    public UI2DSprite puckOnCardAway;

    private void OnEnable()
    {
        // The coroutine can start before SetData has assigned soccerEvent; while soccerEvent is
        // null it just waits one second per loop.
        eventStartCounter = StartCoroutine(ChangeEventStartTimer());
    }
    private void OnDisable()
    {
        StopCoroutine(eventStartCounter);
    }

    internal void SetData(EventResponseBase soccerEvent)
    {
        this.soccerEvent = soccerEvent;


        if (!string.IsNullOrEmpty(soccerEvent.Title))
        {
            // The localization key is the event Title with "_Title" appended; the label is hidden
            // when Title is null or empty.
            title.text= Localization.Get(soccerEvent.Title + "_Title");
            title.gameObject.SetActive(true);
        }
        else title.gameObject.SetActive(false);

        // A free event gets a new Economy with an empty source and an amount of 0, in place of the
        // event's own economy.
        if (soccerEvent.economy.sourceType != EconomyType.Free)
        {
            Cost.SetData(soccerEvent.economy, CostRowType.EVENT);
        }
        else Cost.SetData(new Economy(string.Empty, EconomyType.Free, 0), CostRowType.EVENT);

        // The title logo is shown only when the event has a banner of type EventLogoTitle.
        if (soccerEvent.banners.Find(x => x.type == EventImageType.EventLogoTitle) != null)
        {
            titleLogo.sprite2D = soccerEvent.banners.Find(x => x.type == EventImageType.EventLogoTitle).sprite;
            titleLogo.gameObject.SetActive(true);
        }
        else titleLogo.gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(soccerEvent.Title + "_Info"))
        {
            info.text = Localization.Get(soccerEvent.Title + "_Info");
            info.gameObject.SetActive(true);
        }
        else info.gameObject.SetActive(false);

        #region [logooooo]
        EncodedBanner banner = null;
        // Which banner is used depends on time: the EventActive banner once StartedAt has passed,
        // and the EventDeActive banner before that.
        if (soccerEvent.StartedAt <= PublicManager.Instance.NowTime)
        {
            banner = soccerEvent.banners.Find(x => x.type == EventImageType.EventActive);
        }
        else
        {
            banner = soccerEvent.banners.Find(x => x.type == EventImageType.EventDeActive);
        }
        if (banner != null)
        {
            logo.sprite2D = banner.sprite;

            // Only the WorldCup and ChampionCup default images move, rotate and resize the two
            // puck sprites; any other value leaves their layout unchanged.
            if (banner.defaultImage == BannerDefaultImage.EventWorldCup)
            {
                puckOnCardHome.transform.localPosition = new Vector3(-75.0f, -36.0f, 0);
                puckOnCardHome.transform.localEulerAngles = new Vector3(66, 0, 30.0f);
                puckOnCardHome.width = 115;
                puckOnCardHome.height = 103;

                puckOnCardAway.transform.localPosition = new Vector3(34.0f, -81.0f, 0);
                puckOnCardAway.transform.localEulerAngles = new Vector3(66, 0, 30.0f);
                puckOnCardAway.width = 130;
                puckOnCardAway.height = 116;
            }
            else if (banner.defaultImage == BannerDefaultImage.EventChampionCup)
            {
                puckOnCardHome.transform.localPosition = new Vector3(-93.0f, -9.0f, 0);
                puckOnCardHome.transform.localEulerAngles = new Vector3(0, 28, 00);
                puckOnCardHome.width = 132;
                puckOnCardHome.height = 118;

                puckOnCardAway.transform.localPosition = new Vector3(93.0f, -9.0f, 0);
                puckOnCardAway.transform.localEulerAngles = new Vector3(0, -28, 00);
                puckOnCardAway.width = 132;
                puckOnCardAway.height = 138;
            }
        }
        #endregion logooooo

        // With full info and clubs, the home and away puck sprites come from the ClubHomeLogo
        // banners of Clubs[1] and Clubs[2], with a flag resource used when a club has no such
        // banner. Without clubs, or without full info, fixed resources are used.
        if (soccerEvent.fullInfo != null)
        {
            if (soccerEvent.extra.haveClub)
            {
                if (soccerEvent.fullInfo.Clubs[1].banners.Find(x => x.type == EventImageType.ClubHomeLogo) != null)
                {
                    puckOnCardHome.sprite2D = soccerEvent.fullInfo.Clubs[1].banners.Find(x => x.type == EventImageType.ClubHomeLogo).sprite;
                }
                else puckOnCardHome.sprite2D = Resources.Load<Sprite>("Flags/Italy");

                if (soccerEvent.fullInfo.Clubs[2].banners.Find(x => x.type == EventImageType.ClubHomeLogo) != null)
                {

                    puckOnCardAway.sprite2D = soccerEvent.fullInfo.Clubs[2].banners.Find(x => x.type == EventImageType.ClubHomeLogo).sprite;
                }
                else puckOnCardAway.sprite2D = Resources.Load<Sprite>("Flags/France");
            }
            else
            {
                puckOnCardHome.sprite2D = Resources.Load<Sprite>("Flags/Blue_Home");
                puckOnCardAway.sprite2D = Resources.Load<Sprite>("Flags/Red_Home");
            }
        }
        else
        {
            puckOnCardHome.sprite2D = Resources.Load<Sprite>("Flags/Italy");
            puckOnCardAway.sprite2D = Resources.Load<Sprite>("Flags/France");
        }

        // The in-tween plays on the match controller and the out-tween plays on the event
        // controller, so both references must already be set.
        eventTweenInActivator.tweenTarget = matchController.gameObject;
        eventTweenOutActivator.tweenTarget = controller.gameObject;

        // This expects the match controller to carry a SetThisLastPanel component.
        matchController.GetComponent<SetThisLastPanel>().activator = eventTweenInActivator;

        // Each call adds the activator again, so calling SetData twice puts it in the list twice.
        SimpleContorller.Instance.SpecialEventActivators.Add(eventTweenInActivator);
    }

    public void ShowEventMatchs()
    {
        // The event is read again from the manager's list by matchController.eventId, so the row
        // uses the current instance. If the id is not found, FindIndex gives -1 and the indexer
        // throws.
        soccerEvent = PublicManager.Instance.eventManager.events[PublicManager.Instance.eventManager.events.FindIndex(x => x.Id == matchController.eventId)];

        if (soccerEvent.StartedAt <= PublicManager.Instance.NowTime)
        {
            // When full info is missing, a bundled request is sent behind the loading panel. On
            // success the panel is hidden and the event opens. On failure the user can choose Ok
            // to resend the same bundle, whose callback is still attached; the panel is hidden
            // before that resend, so the retry runs without it.
            if (soccerEvent.fullInfo == null)
            {
                var rbc = new RequestBundleClass();
                LoaingPanel.Instance.ShowLoading();
                rbc.Put(soccerEvent.GetFullInfo(rbc, true));

                rbc.Callback = (status, requestBundleClass) =>
                {
                    if (status)
                    {
                        LoaingPanel.Instance.HideLoading();
                        OpenEvent();
                    }
                    else
                    {
                        DialogBoxUI.Show(Localization.Get("SyncFail"), DialogBoxButton.OkCancel, (statButton) =>
                        {
                            LoaingPanel.Instance.HideLoading();
                            if (statButton)
                            {
                                ServerAccess.Instance.SendBatchRequest(rbc);
                            }
                        });
                    }
                };

                // The callback is assigned before the bundle is sent, so a quick reply still
                // reaches it.
                ServerAccess.Instance.SendBatchRequest(rbc);
            }
            else
            {
                OpenEvent();
            }
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("EventNotStart"), DialogBoxButton.Ok, null);
        }
    }

    private void OpenEvent()
    {
        // The stored index is what EventWelcome later reads as the current event.
        PublicManager.Instance.VersionDataEventIndex = PublicManager.Instance.eventManager.events.FindIndex(x => x.Id == matchController.eventId);

        // The in-tween plays forward to show the match controller, and the out-tween plays in
        // reverse on the event controller.
        eventTweenInActivator.Play(true);
        eventTweenOutActivator.Play(false);
    }

    public IEnumerator ChangeEventStartTimer()
    {
        // The changed flag limits the logo swap to once per coroutine run; a new run starts on
        // every OnEnable.
        bool changed = false;

        while (true)
        {
            if (soccerEvent == null)
            {
                yield return new WaitForSeconds(1);
            }
            else if (soccerEvent.StartedAt > PublicManager.Instance.NowTime)
            {
                // The countdown shows StartedAt minus NowTime, and BeautifulDiff also sets how
                // many seconds to wait before the next update.
                eventTimer.text = string.Format(Localization.Get("EventStart"), DateTimeUtility.BeautifulDiff(soccerEvent.StartedAt - PublicManager.Instance.NowTime, ref eventStartCounterRefreshRate));
                yield return new WaitForSeconds(eventStartCounterRefreshRate);

            }
            else if (soccerEvent.StartedAt <= PublicManager.Instance.NowTime && PublicManager.Instance.NowTime <= soccerEvent.EndedAt && PublicManager.Instance.Parameters2.isTutorialDone.LocalValue && PublicManager.Instance.IsOnlineUser)
            {
                if (!changed)
                {
                    if (LoginAgentController.Instance.IsGuest == false)
                    {
                        // Find returns null when there is no active banner; the logo is then left
                        // as it is.
                        EncodedBanner activeBanner = soccerEvent.banners.Find(x => x.type == EventImageType.EventActive);
                        if (activeBanner != null)
                        {
                            logo.sprite2D = activeBanner.sprite;
                            logo.GetComponent<UIButton>().normalSprite2D = logo.sprite2D;
                        }
                    }

                    changed = true;
                }
                // "EvnetEnd" is the localization key this label uses for the countdown to EndedAt.
                eventTimer.text = string.Format(Localization.Get("EvnetEnd"), DateTimeUtility.BeautifulDiff(soccerEvent.EndedAt - PublicManager.Instance.NowTime, ref eventStartCounterRefreshRate)); yield return new WaitForSeconds(eventStartCounterRefreshRate);
            }
            else
            {
                // This branch is reached after the event has ended, or while it is running but the
                // tutorial is not finished or the user is offline.
                if (PublicManager.Instance.NowTime > soccerEvent.EndedAt)
                {
                    eventTimer.text = Localization.Get("EventClosed");
                    yield return null;
                    break;
                }
                else
                {
                    // In the running-but-blocked case the label is cleared and the loop ends, so
                    // the timer does not resume until the next OnEnable.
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
    }
}
