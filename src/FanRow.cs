using UnityEngine;

/// <summary>
/// One club in the event's fan selection table. Clicking it joins the current event with this
/// club.
/// </summary>
public class FanRow : MonoBehaviour
{
    public FanSeletionController controller;
    public UI2DSprite logo;
    public UILabel title;
    private EventClubClass club;

    public void SetData(EventClubClass club)
    {
        this.club = club;
        name = club.Title;
        title.text = Localization.Get(club.Title);

        var banner = club.banners.Find(x => x.type == EventImageType.ClubHomeLogo);
        if (banner != null)
        {
            logo.sprite2D = banner.sprite;
        }
    }

    /// <summary>
    /// Buys the event's entry for this club; only before the event ends and only once.
    /// </summary>
    public void OnClick()
    {
        if (PublicManager.Instance.VersionDataEventIndex == -1)
        {
            return;
        }

        EventResponseBase ev = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
        if (ev.EndedAt <= PublicManager.Instance.NowTime)
        {
            DialogBoxUI.Show(Localization.Get("EventClosed"), DialogBoxButton.Ok, null);
        }
        else if (ev.MyClubId == 0)
        {
            PurchaseController.Instance.BuyItem(ev.economy, club.Id, null, null, EconomyMessageBoxType.Purchase, OnItemBuyed);
        }
    }

    /// <summary>
    /// The club is recorded and cached only after the purchase succeeds; an open leaderboard is
    /// redrawn with the new membership.
    /// </summary>
    public void OnItemBuyed(bool status)
    {
        if (status)
        {
            EventResponseBase ev = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
            ev.MyClubId = club.Id;
            ev.SaveIntoCache();

            SimpleContorller.Instance.eventController.eventWelcomePrompt.WelcomeScreenActivator.Play(false);

            if (controller.leaderBoardController.gameObject.activeSelf)
            {
                controller.leaderBoardController.OnEnable();
            }

            DialogBoxUI.Show(Localization.Get("RegisterOnEvent"), DialogBoxButton.Ok, null);
        }
        else
        {
            DialogBoxUI.Show("FanSelectFailed", DialogBoxButton.Ok, null);
        }
    }
}
