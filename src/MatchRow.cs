/*
 * Fills one match card in a list and starts that match when the player picks it. One SetData
 * overload builds a MatchData from event data, places the two puck images for the banner layout
 * and picks their sprites from the currently selected event. The other overload takes a ready
 * MatchData and shows it either as a texture or as an atlas sprite. Both overloads store the
 * result in Data and activate the card. Play applies event rules to event matches and then calls
 * PlayMatch, which needs a ready network connection and either hands Data and MatchType to
 * PublicManager or opens the market when the player has too few coins.
 */
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UIController.Controller;
using System;

public class MatchRow : MonoBehaviour
{

    /// <summary>
    /// Set by both SetData overloads and read by PlayMatch, which publishes it to PublicManager, so
    /// a SetData call must come before Play.
    /// </summary>
    public MatchData Data;
    public MatchController Controller;

    public UISpriteAnimation Alarm;

    public UILabel MatchName;
    public UISprite MatchImage;
    public UI2DSprite TextureMatchImage;
    public CostRow Cost;
    public UILabel MatchDataLable;
    public UILabel PrizeleftData;
    public UILabel PrizeRightData;
    public UILabel WeatherData;
    public UILabel StadiumData;

    /// <summary>
    /// Neither SetData overload sets this. Play uses it to decide whether the event checks apply,
    /// and PlayMatch copies it to PublicManager.
    /// </summary>
    public MatchType MatchType;
    public UI2DSprite puckOnCardHome;
    public UI2DSprite puckOnCardAway;

    /// <summary>
    /// Builds Data from an event match and configures the card. extra and banners are read without
    /// null checks, so both must be present.
    /// </summary>
    public void SetData(EventMatchClass eventMatchData)
    {
        Data = new MatchData();
        Data.prize = eventMatchData.Price;
        Data.IsTimeBase = eventMatchData.IsTimeBase;
        // MatchTime and GoalsToWin both receive the same source value; IsTimeBase decides which
        // meaning applies.
        Data.MatchTime = eventMatchData.MatchTypeValue;
        Data.GoalsToWin = eventMatchData.MatchTypeValue;
        if (eventMatchData.economy != null)
        {
            Data.economy = eventMatchData.economy;
        }
        else
        {
            // An event without an economy is treated as free at price 0. The prize labels then
            // show 0, and PlayMatch's coin check passes for any non-negative coin balance.
            Data.economy = new Economy("", EconomyType.Free, 0);
        }

        Data.StadiumLand = eventMatchData.extra.stadiumLand;
        Data.StadiumName = eventMatchData.extra.stadiumNameLocalizationKey;
        Data.Weather = eventMatchData.extra.weather;
        Data.isTextureBase = false;
        Data.id = eventMatchData.Id;
        // The stadium name doubles as Name. The other overload uses Name for texture and sprite
        // lookups and as a localization key.
        Data.Name = Data.StadiumName;
        Data.isBotActive = eventMatchData.extra.isBotActive;
        Data.isCoachActive = eventMatchData.extra.isCoachActive;
        // Only the first banner of type MatchActive is used. If there is none, the image and the
        // puck layout keep their current values.
        var eventMatchMessage = eventMatchData.banners.Find(x => x.type == EventImageType.MatchActive);
        Cost.SetData(Data.economy, CostRowType.MATCH);

        if (eventMatchMessage != null)
        {
            TextureMatchImage.sprite2D = eventMatchMessage.sprite;
            // Each known banner layout gives the home and away pucks fixed local offsets, tilts
            // and sizes. An unknown layout leaves the pucks as they are.
            switch (eventMatchMessage.defaultImage)
            {
                case BannerDefaultImage.MatchWorldCupSingle:

                    puckOnCardHome.transform.localPosition = new Vector3(-308f, -84f, 0f);
                    puckOnCardHome.transform.localEulerAngles = new Vector3(68f, 0f, 30f);
                    puckOnCardHome.width = 122;
                    puckOnCardHome.height = 109;


                    puckOnCardAway.transform.localPosition = new Vector3(-196f, -156f, 0f);
                    puckOnCardAway.transform.localEulerAngles = new Vector3(66f, 0f, 30f);
                    puckOnCardAway.width = 147;
                    puckOnCardAway.height = 131;
                    break;
                case BannerDefaultImage.MatchWorldCupMulti:

                    puckOnCardHome.transform.localPosition = new Vector3(-64f, 232f, 0f);
                    puckOnCardHome.transform.localEulerAngles = new Vector3(68f, 0f, 30f);
                    puckOnCardHome.width = 92;
                    puckOnCardHome.height = 88;


                    puckOnCardAway.transform.localPosition = new Vector3(30f, 195f, 0f);
                    puckOnCardAway.transform.localEulerAngles = new Vector3(66f, 0f, 30f);
                    puckOnCardAway.width = 116;
                    puckOnCardAway.height = 104;
                    break;
                case BannerDefaultImage.MatchFirstClass:
                case BannerDefaultImage.MatchSecondClass:
                case BannerDefaultImage.MatchThirdClass:

                    puckOnCardHome.transform.localPosition = new Vector3(-84f, 215.5f, 0f);
                    puckOnCardHome.transform.localEulerAngles = new Vector3(0f, 28f, 0f);
                    puckOnCardHome.width = 123;
                    puckOnCardHome.height = 110;


                    puckOnCardAway.transform.localPosition = new Vector3(84f, 215.5f, 0f);
                    puckOnCardAway.transform.localEulerAngles = new Vector3(0f, -28f, 0f);
                    puckOnCardAway.width = 123;
                    puckOnCardAway.height = 110;
                    break;
                default:
                    break;
            }
        }
        // The puck sprites follow the selected event. They use club logos when the event has
        // clubs, blue and red flags when it has full info but no clubs, and fixed country flags
        // when full info is missing.
        EventResponseBase eventData = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
        if (eventData.fullInfo != null)
        {
            if (eventData.extra.haveClub)
            {
                // Reads the clubs at indexes 1 and 2. Each of them needs a ClubHomeLogo banner,
                // because the result of Find is dereferenced directly.
                puckOnCardHome.sprite2D = eventData.fullInfo.Clubs[1].banners.Find(x => x.type == EventImageType.ClubHomeLogo).sprite;
                puckOnCardAway.sprite2D = eventData.fullInfo.Clubs[2].banners.Find(x => x.type == EventImageType.ClubHomeLogo).sprite;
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

        // Full-banner matches leave the labels and the drag scrolling untouched.
        if (!eventMatchData.extra.isFullBannner)
        {
            // Linking the drag handler to the stadium grid's scroll view lets a drag that starts
            // on the image scroll the list.
            TextureMatchImage.GetComponent<UIDragScrollView>().scrollView = Controller.StadiumsGrid.GetComponentInParent<UIScrollView>();
            MatchName.text = Localization.Get(eventMatchData.Title);
            // For time matches the value is divided by 60 before formatting, so 180 gives 3. For
            // goal matches the raw value, such as 5, goes into the GoalsToWin text.
            MatchDataLable.text = eventMatchData.IsTimeBase ? string.Format(Localization.Get("TimeboxMatch"), eventMatchData.MatchTypeValue / 60) : string.Format(Localization.Get("GoalsToWin"), eventMatchData.MatchTypeValue);
            // Both prize labels show twice the entry price, so a price of 50 shows as 100.
            PrizeleftData.text = (Data.economy.price * 2).ToString();
            PrizeRightData.text = (Data.economy.price * 2).ToString();
            // The weather text key is built from the enum's integer value, so each weather value
            // needs a matching "weather" plus number entry.
            WeatherData.text = Localization.Get("weather" + ((int)eventMatchData.extra.weather).ToString());
            StadiumData.text = string.Format(Localization.Get("Stadium"), Localization.Get(eventMatchData.extra.stadiumNameLocalizationKey));
        }
        gameObject.SetActive(true);

    }
    /// <summary>
    /// Shows a prepared MatchData. Texture-based data loads Events/ plus Name from Resources and
    /// sets only the cost, leaving the labels as they are.
    /// </summary>
    public void SetData(MatchData data)
    {
        Data = data;



        if (data.isTextureBase)
        {
            TextureMatchImage.mainTexture = Resources.Load<Texture2D>("Events/" + data.Name);
            Cost.SetData(data.economy, CostRowType.MATCH);
        }
        else
        {
            MatchImage.GetComponent<UIDragScrollView>().scrollView = Controller.StadiumsGrid.GetComponentInParent<UIScrollView>();
            // Only one-by-one and friendly matches switch the image to the One_Banner_ plus Name
            // sprite from this object's own atlas. Other types keep the current sprite.
            if (Controller.type == MatchType.OneByOne || Controller.type == MatchType.FriendlyMatch)
            {
                MatchImage.atlas = gameObject.GetComponent<UISprite>().atlas;
                MatchImage.spriteName = "One_Banner_" + data.Name;
            }
            Cost.SetData(data.economy, CostRowType.MATCH);
            MatchName.text = Localization.Get(data.Name);
            // Dividing by 60f keeps the fraction, so a MatchTime of 150 shows as 2.5.
            MatchDataLable.text = Data.IsTimeBase ? string.Format(Localization.Get("TimeboxMatch"), Data.MatchTime / 60f) : string.Format(Localization.Get("GoalsToWin"), Data.GoalsToWin);
            PrizeleftData.text = (data.economy.price * 2).ToString();
            PrizeRightData.text = (data.economy.price * 2).ToString();
            WeatherData.text = Localization.Get("weather" + ((int)data.Weather).ToString());
            StadiumData.text = string.Format(Localization.Get("Stadium"), Localization.Get(data.StadiumName));
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// For event matches the checks run in this order: an event is selected (its index is not -1),
    /// the event has not ended, and the player has a club, otherwise the welcome screen opens. The
    /// last check is that today's quota exceeds the local match count; a quota of 3 with 3 matches
    /// played shows the daily-limit dialog. Any failed check shows a message instead of starting
    /// the match.
    /// </summary>
    public void Play()
    {
        if (this.MatchType == MatchType.Event)
        {
            if (PublicManager.Instance.VersionDataEventIndex != -1)
            {
                EventResponseBase eventData = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
                if (eventData.EndedAt > PublicManager.Instance.NowTime)
                {
                    if (PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].MyClubId == 0)
                    {
                        SimpleContorller.Instance.eventController.eventWelcomePrompt.WelcomeScreenActivator.Play(true);
                    }
                    else
                    {
                        if (eventData.extra.TodayMatchQuota > PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].playerData.MatchCount.LocalValue)
                        {
                            PlayMatch();
                        }
                        else
                        {
                            DialogBoxUI.Show(Localization.Get("EventMaximumDailyKick"), DialogBoxButton.Ok, null);
                        }
                    }

                }
                else
                {
                    DialogBoxUI.Show(Localization.Get("EventClosed"), DialogBoxButton.Ok, null);
                }
            }
            else
            {
                DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok, null);

            }
        }
        else
        {
            PlayMatch();
        }
    }

    /// <summary>
    /// Starts only when Photon is connected and ready. Data and MatchType are written to
    /// PublicManager before the coin check, so they are set even when the market opens instead.
    /// </summary>
    public void PlayMatch()
    {
        if (PhotonNetwork.connectedAndReady)
        {
            Debug.logger.Log(PhotonNetwork.connectionState);
            AudioManager.instance.onTouchSound();
            PublicManager.Instance.matchData = Data;
            PublicManager.Instance.matchType = this.MatchType;
            // A balance equal to the price is enough, so 100 coins pays for a match priced 100.
            if (Data.economy.price <= PublicManager.Instance.Sources.Coin)
            {

                PublicManager.Instance.LastMatchType = PublicManager.Instance.matchType;
                PublicManager.Instance.enterToMatch();
            }
            else
            {
                Market.mymarket.MatchRow_PlayMatch(Data);
            }
        }
        else
        {
            // Choosing OK in the error dialog runs Play again, which repeats the event checks and
            // the connection test.
            DialogBoxUI.Show(Localization.Get("ConnectionError"), DialogBoxButton.Ok, (bool state) => { if (state) Play(); });
        }

    }
}
