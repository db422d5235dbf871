/*
 * Builds a grid of match rows for one match type when the object is enabled. For event matches it
 * also runs a countdown and draws stacked club points bars. OnEnable turns eventId into
 * PublicManager.Instance.VersionDataEventIndex, and every other method reads that shared index to
 * find the event; OnBackClicked sets it back to -1. Rows are built only on the first enable, and
 * alarm icons are registered with the MatchRequestListener on the same GameObject.
 * Sub_GetLeagueLeaderBoardPoints requests club points, and its callback rebuilds the mini and full
 * bars from the cumulative points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TordeLix;
using UnityEngine.UI;
using System;

public class MatchController : MonoBehaviour
{
    /// <summary>
    /// Fetched from the same GameObject on the first enable. OneByOne, FriendlyMatch and Event rows
    /// add their alarm entries to its OneByOne list.
    /// </summary>
    MatchRequestListener MatchReqListener;
    public EventRow eventRow;
    public UIGrid StadiumsGrid;
    public MatchRow SpriteMatchPrefab;
    public MatchRow TextureMatchPrefab;
    public MatchRow FullBannerMatchPrefab;
    public MatchType type;
    public int eventId;

    /// <summary>
    /// Set on the first OnEnable and never cleared here, so rows are created once however often the
    /// object is re-enabled.
    /// </summary>
    public bool isDrawed = false;

    /// <summary>
    /// Passed by ref to DateTimeUtility.BeautifulDiff, which can change it. The timer coroutine
    /// then waits that many seconds before the next label update.
    /// </summary>
    public int EventRefreshSecound = 1;

    /// <summary>
    /// Selected event's EndedAt minus PublicManager's NowTime, or 0 while no event is selected
    /// (index below 0). With 0, isEventEnable is false.
    /// </summary>
    public long LeaderBoardRemainTime
    {
        get
        {
            if (PublicManager.Instance.VersionDataEventIndex >= 0)
            {
                return PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].EndedAt - PublicManager.Instance.NowTime;
            }
            else return 0;
        }
    }
    public bool isEventEnable
    {
        get { return LeaderBoardRemainTime > 0; }
    }
    /// <summary>
    /// Raised by GetLeagueLeaderBoardWithLoading so that the next successful points callback opens
    /// the full bar once, then cleared there.
    /// </summary>
    private bool showFullBar = false;
    private Coroutine LeaderBoardTimer;

    void OnEnable()
    {
        // FindIndex yields -1 when no loaded event has this eventId. This runs on every enable, so
        // the shared index follows the controller enabled most recently.
        PublicManager.Instance.VersionDataEventIndex = PublicManager.Instance.eventManager.events.FindIndex(x => x.Id == eventId);
        if (!isDrawed)
        {
            isDrawed = true;
            MatchReqListener = GetComponent<MatchRequestListener>();

            if (PublicManager.Instance.VersionDataEventIndex >= 0)
            {
                // EventDelegate.Set replaces the mini bar's click handlers, so clicking it
                // refetches points with the loading panel and then opens the full bar.
                EventDelegate.Set(eventRow.controller.eventMiniBar.GetComponent<UIButton>().onClick, delegate
                {
                    GetLeagueLeaderBoardWithLoading();
                });
            }

            switch (type)
            {
                case MatchType.OneByOne:
                case MatchType.FriendlyMatch:
                    // OneByOne and FriendlyMatch rows are built only once the tutorial is done. If
                    // it is not done, isDrawed is still set, so later enables of this object add
                    // no rows.
                    if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue)
                        for (int i = 0; i < PublicManager.Instance.OneMatcheData.Count; i++)
                        {
                            MatchRow pf = NGUITools.AddChild(StadiumsGrid.gameObject, SpriteMatchPrefab.gameObject).GetComponent<MatchRow>();
                            pf.Controller = this;
                            pf.MatchType = type;
                            pf.SetData(PublicManager.Instance.OneMatcheData[i]);

                            if (MatchReqListener != null)
                            {
                                // The alarm is keyed by the row's match id as a string.
                                // MatchRequestListener compares it with each room's "C0" property.
                                MatchReqListener.OneByOne.Add(new AlarmItemClass(pf.Alarm, new List<string> { pf.Data.id.ToString() }));
                            }
                        }
                    break;
                // Tournament rows get no alarm entry, so their icons are never driven by the
                // listener.
                case MatchType.Tournament:
                    for (int i = 0; i < PublicManager.Instance.TorMatcheData.Length; i++)
                    {
                        MatchRow pf = NGUITools.AddChild(StadiumsGrid.gameObject, SpriteMatchPrefab.gameObject).GetComponent<MatchRow>();
                        pf.Controller = this;
                        pf.MatchType = type;
                        pf.SetData(PublicManager.Instance.TorMatcheData[i]);
                    }
                    break;
                case MatchType.Event:
                    // Event type expects eventId to match a loaded event, since it indexes the
                    // events list directly.
                    EventResponseBase eventRes = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
                    foreach (EventMatchClass match in eventRes.fullInfo.Matchs)
                    {
                        MatchRow pf = null;
                        // Each event match picks its prefab from its own extra data: full banner
                        // or texture row.
                        if (match.extra.isFullBannner)
                        {
                            pf = NGUITools.AddChild(StadiumsGrid.gameObject, FullBannerMatchPrefab.gameObject).GetComponent<MatchRow>();
                        }
                        else
                        {
                            pf = NGUITools.AddChild(StadiumsGrid.gameObject, TextureMatchPrefab.gameObject).GetComponent<MatchRow>();
                        }
                        
                        pf.Controller = this;
                        pf.MatchType = type;
                        pf.SetData(match);
                        // Registers the match's whole C0Ids list, so a room tagged with any of
                        // those ids lights this row's icon.
                        MatchReqListener.OneByOne.Add(new AlarmItemClass(pf.Alarm, match.extra.C0Ids));
                    }
                    break;
            }
        }
        // Runs on every enable, not only the first, so the grid lays out its rows each time it is
        // shown.
        StadiumsGrid.GetComponent<UIGrid>().Reposition();
        if (type == MatchType.Event)
        {
            // The countdown starts on every enable, since disabling the object ends it, and
            // OnBackClicked stops it through this handle.
            LeaderBoardTimer = StartCoroutine(ChangeLeaderBoardTimer());
            SimpleContorller.Instance.ShowLeaderboard();
        }
        // Event pages are drawn on every enable while an event is selected. Club points are
        // requested only when the event has clubs.
        if (PublicManager.Instance.VersionDataEventIndex != -1)
        {
            eventRow.controller.eventPromptController.DrawAwardPage();
            eventRow.controller.eventWelcomePrompt.fanSeletionController.DrawFanSelectTable();
            eventRow.controller.leaderBoardController.DrawDynamicTables();
            if (PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.haveClub)
            {
                Sub_GetLeagueLeaderBoardPoints();
            }
        }
    }

    /// <summary>
    /// The loading panel shown here is hidden in GetLeagueLeaderboardPointsCallback, whether the
    /// request succeeds or fails.
    /// </summary>
    public void GetLeagueLeaderBoardWithLoading()
    {
        showFullBar = true;
        LoaingPanel.Instance.ShowLoading();
        Sub_GetLeagueLeaderBoardPoints();
    }

    /// <summary>
    /// Asks for the points of the first leaderboard of the event's first parameter, passing 0 and
    /// the event's club count. The result comes to GetLeagueLeaderboardPointsCallback.
    /// </summary>
    public void Sub_GetLeagueLeaderBoardPoints()
    {
        AudioManager.instance.onPopUpSournd();
        VelroraKit.Instance.GetLeaderBoardClubPoints(
            PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].fullInfo.Parameters[0].LeaderBoards[0].Id, 
            GetLeagueLeaderboardPointsCallback, 0, 
            PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].fullInfo.Clubs.Count, true, true);
    }

    /// <summary>
    /// On success, each bar is rebuilt in turn. Old items are destroyed, one segment is made per
    /// known club plus an optional "Others" segment, and then the cumulative points are mapped to
    /// fill amounts and label positions. The loading panel is hidden in every case.
    /// </summary>
    private void GetLeagueLeaderboardPointsCallback(bool status, LeaderBoardItemClubModel response, string error_message, int code)
    {
        // Both bars are built from the same response in one loop. Settings read from the event are
        // written onto each bar before its items are made.
        List<LeagueBartar> leagueBarList = new List<LeagueBartar>() { eventRow.controller.eventMiniBar, eventRow.controller.eventFullBar };
        if (status && PublicManager.Instance.VersionDataEventIndex != -1)
        {
            foreach (var lBartar in leagueBarList)
            {
                float teamsTotalPoint = 0;
                float accumulatePoint = 0;
                lBartar.teamCount = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].fullInfo.Clubs.Count;
                // Only the bar whose GameObject is named "Full-Bar" takes its arrangement and
                // showOther from the event data. The mini bar keeps the values it already has.
                if (lBartar.name == "Full-Bar")
                {
                    lBartar.arrangementType = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.BarData.arrangementType;
                    lBartar.showOther = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.BarData.showOther;
                }
                lBartar.teamIndoicatorSpace = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.BarData.teamIndoicatorSpace;

                // Clamped so teamCount never exceeds the number of leaderboard entries. The
                // "Others" branch uses it as the index where that segment starts.
                if (lBartar.teamCount > response.LeaderBoard.Count)
                    lBartar.teamCount = response.LeaderBoard.Count;


                // Destory old objects
                NGUITools.DestroyChildren(lBartar.parent.transform);
                // determine ArrangementTYpe
                switch (lBartar.arrangementType)
                {
                    // Down and Down_Up put the first label below the bar (flip -1); Up and UP_Down
                    // put it above (flip 1). Any other value keeps the bar's previous flip.
                    case ArrangementType.Down:
                        lBartar.flip = -1;
                        break;
                    case ArrangementType.Up:
                        lBartar.flip = 1;
                        break;
                    case ArrangementType.Down_Up:
                        lBartar.flip = -1;
                        break;
                    case ArrangementType.UP_Down:
                        lBartar.flip = 1;
                        break;
                    default:
                        break;
                }
                lBartar.rotateAround = lBartar.flip == 1 ? 0 : 180;
                lBartar.leagueBartarItems = new List<LeagueBartarItem>();
                LeagueBartarItem tmp;
                int index = 0;
                // Each entry whose ClubId matches an event club gets its own segment, from the
                // running total to the running total plus its points. Unmatched entries, when
                // showOther is set and the leaderboard is longer than teamCount, add their points
                // to the last item, which is "Others" when first created at index teamCount.
                // Example: clubs scoring 30 and 20, then an unmatched 10, give segments 0–30,
                // 30–50 and Others 50–60.
                foreach (var item in response.LeaderBoard)
                {
                    EventClubClass team = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].fullInfo.Clubs.Find(x => x.Id == item.ClubId);

                    if (team != null)
                    {
                        tmp = NGUITools.AddChild(lBartar.parent.gameObject, lBartar.prefab).GetComponent<LeagueBartarItem>();
                        tmp.GetComponent<UISprite>().width = lBartar.parent.width;
                        tmp.gameObject.SetActive(true);
                        lBartar.leagueBartarItems.Add(tmp);
                        tmp.frame.gameObject.SetActive(lBartar.hasIndicator);
                        tmp.fillAmountStart = accumulatePoint;
                        accumulatePoint += item.Point;
                        tmp.fillAmountEnd = accumulatePoint;
                        ColorUtility.TryParseHtmlString(team.extra.lColor, out tmp.teamColor);
                        tmp.name = team.Title;
                        // The flag sprite path is "Flags/" plus the club title, with "_Home"
                        // appended unless the club's puckId is in the National league.
                        tmp.badge.sprite2D = Resources.Load<Sprite>("Flags/" + team.Title + (TeamsList.IsInLeague(LeagueType.National, team.extra.puckId) ? string.Empty : "_Home"));
                        tmp.frame.color = tmp.teamColor;
                        // Depth falls as index rises, so earlier segments draw above later, longer
                        // fills and only each segment's own band shows.
                        tmp.progressBar.depth = lBartar.depthStart - index;
                        tmp.progressBar.color = tmp.teamColor;
                        tmp.scoreLable.text = item.Point.ToString();
                        tmp.teamId = item.ClubId;
                    }
                    else if (lBartar.showOther && lBartar.teamCount < response.LeaderBoard.Count)
                    {
                        if (index == lBartar.teamCount)
                        {
                            tmp = NGUITools.AddChild(lBartar.parent.gameObject, lBartar.prefab).GetComponent<LeagueBartarItem>();
                            tmp.GetComponent<UISprite>().width = lBartar.parent.width;
                            tmp.gameObject.SetActive(true);
                            lBartar.leagueBartarItems.Add(tmp);
                            tmp.name = "Others";
                            tmp.frame.gameObject.SetActive(lBartar.hasIndicator);
                            tmp.fillAmountStart = accumulatePoint;
                            tmp.teamColor = new Color(0.5f, 0.5f, 0.5f);
                            tmp.frame.color = tmp.teamColor;
                            tmp.progressBar.depth = lBartar.depthStart - index;
                            tmp.progressBar.color = tmp.teamColor;
                            tmp.teamId = -1;
                            tmp.badge.sprite2D = Resources.Load<Sprite>("Flags/" + Localization.Get("OthersTeam"));
                        }
                        accumulatePoint += item.Point;
                        teamsTotalPoint += item.Point;
                        lBartar.leagueBartarItems[lBartar.leagueBartarItems.Count - 1].fillAmountEnd = accumulatePoint;
                        lBartar.leagueBartarItems[lBartar.leagueBartarItems.Count - 1].scoreLable.text = teamsTotalPoint.ToString();
                    }
                    index++;
                }
                // Avoids dividing by zero when every club has 0 points. All fills then come from a
                // total of 1.
                if (accumulatePoint == 0)
                    accumulatePoint = 1;
                index = 0;


                foreach (var item in lBartar.leagueBartarItems)
                {
                    // fill amount
                    item.progressBar.fillAmount = item.fillAmountEnd / accumulatePoint * (1 - lBartar.teamIndoicatorSpace * lBartar.leagueBartarItems.Count) + (index + 1) * lBartar.teamIndoicatorSpace;
                    item.fillAmountStart = item.fillAmountStart / accumulatePoint * (1 - lBartar.teamIndoicatorSpace * lBartar.leagueBartarItems.Count) + index * lBartar.teamIndoicatorSpace;
                    item.fillAmountEnd = item.fillAmountEnd / accumulatePoint * (1 - lBartar.teamIndoicatorSpace * lBartar.leagueBartarItems.Count) + (index + 1) * lBartar.teamIndoicatorSpace;

                    //Box possition
                    item.frame.transform.localPosition = new Vector3(lBartar.parent.localSize.x * (item.fillAmountStart + (item.fillAmountEnd - item.fillAmountStart) / 2 - 0.5f), lBartar.flip * (item.progressBar.localSize.y / 2 - 15), 0);
                    item.frame.transform.Rotate(Vector3.forward, lBartar.rotateAround);
                    item.scoreLable.transform.Rotate(Vector3.forward, lBartar.rotateAround);
                    item.badge.transform.Rotate(Vector3.forward, lBartar.rotateAround);
                    // After each item, flip is set for the next one: Down and Up keep one side,
                    // while Down_Up and UP_Down alternate sides item by item.
                    switch (lBartar.arrangementType)
                    {
                        case ArrangementType.Down:
                            lBartar.flip = -1;
                            break;
                        case ArrangementType.Up:
                            lBartar.flip = 1;
                            break;
                        case ArrangementType.Down_Up:
                            lBartar.flip *= -1;
                            break;
                        case ArrangementType.UP_Down:
                            lBartar.flip *= -1;
                            break;
                        default:
                            break;
                    }
                    lBartar.rotateAround = lBartar.flip == 1 ? 0 : 180;
                    index++;
                }
            }
            // The mini bar and timer appear only after a successful callback while an event is
            // selected.
            eventRow.controller.eventMiniBar.gameObject.SetActive(true);
            eventRow.controller.leaderboardTimer.gameObject.SetActive(true);
            if (showFullBar)
            {
                showFullBar = false;
                // Plays the tween on the full bar's parent forward, only when this fetch came from
                // the mini bar click.
                eventRow.controller.eventFullBar.transform.parent.gameObject.GetComponent<UIPlayTween>().Play(true);
            }
        }
        LoaingPanel.Instance.HideLoading();
        
        
    }

    /// <summary>
    /// While time remains, it writes the formatted remaining time to both timer labels and waits
    /// EventRefreshSecound seconds. Once it runs out, it writes the localized finished text and
    /// ends.
    /// </summary>
    IEnumerator ChangeLeaderBoardTimer()
    {
        while (true)
        {
            if (isEventEnable)
            {
                eventRow.controller.leaderboardTimer.text = DateTimeUtility.BeautifulDiff(LeaderBoardRemainTime, ref EventRefreshSecound, true);
                eventRow.controller.leaderBoardController.RemaingTimer.text = eventRow.controller.leaderboardTimer.text;
                yield return new WaitForSeconds(EventRefreshSecound);
            }
            else
            {
                eventRow.controller.leaderboardTimer.text = Localization.Get("EventFinishedKick");
                eventRow.controller.leaderBoardController.RemaingTimer.text = eventRow.controller.leaderboardTimer.text;
                yield return null;
                break;
            }
        }
    }

    /// <summary>
    /// Setting the index to -1 makes LeaderBoardRemainTime return 0 and makes later points
    /// callbacks skip drawing. Resetting the fan selection's isDrawed makes that table redraw on
    /// the next visit. The countdown is stopped through the handle kept in OnEnable.
    /// </summary>
    public void OnBackClicked()
    {
        PublicManager.Instance.VersionDataEventIndex = -1;
        eventRow.controller.eventMiniBar.gameObject.SetActive(false);
        eventRow.controller.leaderboardTimer.gameObject.SetActive(false);
        eventRow.controller.eventWelcomePrompt.fanSeletionController.isDrawed = false;
        SimpleContorller.Instance.HideLeaderboard();
        StopCoroutine(LeaderBoardTimer);
    }
}
