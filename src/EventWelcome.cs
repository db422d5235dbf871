/*
 * Drives the welcome screen for the event chosen by EventRow.OpenEvent through
 * VersionDataEventIndex. ShowEventWelcome fills the texts, shows either Next or Register, and
 * plays the screen when the user has no club in the event. RegisterInEvent buys entry into
 * Clubs[0] of an event without clubs. OnItemBuyed records the club, caches the event, closes the
 * screen and refreshes an open leaderboard.
 */
using UnityEngine;

public class EventWelcome : MonoBehaviour
{

    public UIPlayTween WelcomeScreenActivator;
    public UICenterOnChild welcomeCenterOnChild;
    public FanSeletionController fanSeletionController;
    public UILabel Title, Description;
    public GameObject NextButton, RegisterButton;

    public void ShowEventWelcome()
    {
        // An index of -1 means no event is selected, so nothing happens.
        if (PublicManager.Instance.VersionDataEventIndex != -1)
        {
            EventResponseBase ev = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];

            Title.text = Localization.Get(ev.Title + "_Welcome_Title");
            Description.text = Localization.Get(ev.Title + "_Welcome_Description");

            // Events with clubs page forward with Next; events without clubs register directly.
            if (ev.extra.haveClub)
            {
                NextButton.SetActive(true);
                RegisterButton.SetActive(false);
            }
            else
            {
                NextButton.SetActive(false);
                RegisterButton.SetActive(true);
            }

            // A MyClubId of 0 counts as not joined. For a joined user, the market welcome runs
            // only for a guest without a package while no prompt is showing.
            if (ev.MyClubId == 0)
            {
                WelcomeScreenActivator.Play(true);
            }
            else if (!PublicManager.Instance.HavePackage && LoginAgentController.Instance.IsGuest && !PromptContorller.Instance.gameObject.activeSelf)
            {
                Market.mymarket.LoginAgentController_ShowEventWelcome();
            }

        }
    }
    public void NextPage()
    {
        // This moves the welcome pager to its second page, index 1.
        welcomeCenterOnChild.defaultPageIndex = 1;
        StartCoroutine(welcomeCenterOnChild.SetDefaultPage(false));
    }

    public void RegisterInEvent()
    {
        if (PublicManager.Instance.VersionDataEventIndex != -1)
        {
            EventResponseBase ev = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];

            // Registration goes ahead only for an event without clubs that has not ended and that
            // the user has not joined. An ended event shows the closed dialog instead.
            if (!ev.extra.haveClub)
            {
                if (ev.EndedAt > PublicManager.Instance.NowTime)
                {
                    if (ev.MyClubId == 0)
                    {
                        // This reads fullInfo, so the event's full info must already be loaded.
                        PurchaseController.Instance.BuyItem(ev.economy, ev.fullInfo.Clubs[0].Id, null, null, EconomyMessageBoxType.Silence, OnItemBuyed);
                    }
                }
                else
                {
                    DialogBoxUI.Show(Localization.Get("EventClosed"), DialogBoxButton.Ok, null);
                }
            }
        }
    }

    public void OnItemBuyed(bool status)
    {
        if (status)
        {
            // The event is looked up again by index, which assumes VersionDataEventIndex has not
            // changed since the purchase began.
            EventResponseBase ev = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];

            ev.MyClubId = ev.fullInfo.Clubs[0].Id;

            ev.SaveIntoCache();

            // The screen is closed through SimpleContorller's event controller, not through this
            // component's own activator field.
            SimpleContorller.Instance.eventController.eventWelcomePrompt.WelcomeScreenActivator.Play(false);


            // OnEnable is called directly so that an already visible leaderboard reloads with the
            // new club.
            if (fanSeletionController.leaderBoardController.gameObject.activeSelf)
            {
                fanSeletionController.leaderBoardController.OnEnable();
            }

            DialogBoxUI.Show(Localization.Get("RegisterOnEvent"), DialogBoxButton.Ok, null);
        }
        else
        {
            DialogBoxUI.Show("FanSelectFailed", DialogBoxButton.Ok, null);
        }
    }
}
