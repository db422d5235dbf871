/*
 * Drives the event leaderboard screen for the event at
 * PublicManager.Instance.VersionDataEventIndex. OnEnable resets the labels and requests the top 50
 * merged user points. Its callback fills the user grid and the player's own rank, then, for events
 * with clubs, chains a club leaderboard request. That callback draws team rows scaled against the
 * top score. The loading panel is shown at the start and hidden at the end of the chain or on
 * failure; failures offer a retry dialog. Award pages are built separately, and the paging buttons
 * move a scrollbar one page fraction at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TordeLix;
using SimpleJSON;
using UIExtensions;

public class LeaderBoardController : MonoBehaviour
{
    /// <summary>
    /// Row prefab used for each user entry in grid.
    /// </summary>
    public GameObject LeaderBoadrRowItem;
    public Grid grid;
    public GameObject HorizontalLeaderBoadrTeamItem;
    public GameObject VerticalLeaderBoadrTeamItem;

    public Grid leagerBoardGrid;
    public LeaderBoardRow myRank;
    public Grid AwardsGrid;
    public Grid LastWeekAwardsGrid;
    public GameObject AwardRow;
    public GameObject AwardRowLastWeekLtr;
    public GameObject AwardRowLastWeekRtl;
    /// <summary>
    /// Index 0 is the gradient top and index 1 the gradient bottom for the first-place award label.
    /// secondColor and thirdColor follow the same layout.
    /// </summary>
    public Color[] firstColor;
    public Color[] secondColor;
    public Color[] thirdColor;
    public Color othersColor;
    public UIToggle userRankingTab, teamRankingTab, awardTab, rulsTab;
    /// <summary>
    /// Club rows from the latest club leaderboard. They are rebuilt by the club callback and reset
    /// by OnDisable.
    /// </summary>
    public List<LeagueItemRow> leagueItems;

    public GameObject TablePrefab;

    /// <summary>
    /// Left and right paging arrows. The award paging methods show or hide them from the scrollbar
    /// value.
    /// </summary>
    public GameObject awardLeftTable;
    public GameObject awardRightTable;

    public GameObject LastWeekButton;
    public UICenterOnChild awardTable;
    public UILabel rules;
    public UILabel title;
    public UI2DSprite fanBadge;
    public UILabel RemaingTimer;
    public UILabel WinStreakCombo;
    public UILabel MatchQuota;
    public GameObject LeagueRanking;
    public GameObject Award;
    public GameObject Rules;
    /// <summary>
    /// Computes the cumulative match allowance and stores it in the event. The allowance is
    /// MaximumDailyMatch × (whole days since StartDate + 1), and the day span stops growing once
    /// now passes EndDate. Example: a limit of 5, with now 2 days 10 h after the start, gives Days
    /// 2, so 5 × 3 = 15.
    /// </summary>
    private int GetTodayMatchQuota()
    {
        var _event = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
        var now = DateTimeUtility.UnixTimeStampToDateTime(PublicManager.Instance.NowTime);
        TimeSpan span = new TimeSpan();
        if (now > _event.extra.EndDate)
        {
            span = _event.extra.EndDate - _event.extra.StartDate;
        }
        else
        {
            span = now - _event.extra.StartDate;
        }
        // A daily limit of 0 means no limit, which is reported as Int32.MaxValue.
        if (_event.extra.MaximumDailyMatch != 0)
        {
            _event.extra.TodayMatchQuota =
                _event.extra.MaximumDailyMatch * (span.Days + 1);
        }
        else
        {
            _event.extra.TodayMatchQuota = Int32.MaxValue;
        }
        return _event.extra.TodayMatchQuota;
    }
    /// <summary>
    /// WinCycle indexes the combo list, and values past its end use the last entry. Example: combos
    /// [1, 1.5, 2] with WinCycle 5 gives 2. A null or empty list gives 0.
    /// </summary>
    private float GetEventWinStreakCombo()
    {
        var WinCycle = PublicManager.Instance.eventManager.
                    events[PublicManager.Instance.VersionDataEventIndex].
                    playerData.WinCycle.LocalValue;
        List<float> combos =
            PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].
            extra.WinStreakCombo;
        if (combos != null && combos.Count != 0)
        {
            if (combos.Count > WinCycle) return combos[WinCycle];
            return combos[combos.Count - 1];
        }
        return 0;

    }
    public void OnEnable()
    {
        // Loading is shown before anything else. An index of -1 hides it again and leaves the
        // previous screen content in place.
        LoaingPanel.Instance.ShowLoading();
        // The award grid stays disabled until DrawAward rebuilds and re-enables it.
        AwardsGrid.enabled = false;
        if (PublicManager.Instance.VersionDataEventIndex == -1)
        {
            LoaingPanel.Instance.HideLoading();
            return;
        }
        else
        {
            EventResponseBase soccerEvent =
                 PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
            // GetLeaderboardPointsCallback only appends rows, so the old user rows are cleared
            // here.
            NGUITools.DestroyChildren(grid.transform);
            LeagueRanking.SetActive(true);
            Award.SetActive(true);
            Rules.SetActive(true);
            WinStreakCombo.gameObject.SetActive(false);
            // Title and rules are looked up by the event title plus a fixed suffix.
            title.text = Localization.Get(soccerEvent.Title + "_LeaderBoardStatic");
            rules.text = Localization.Get(soccerEvent.Title + "_Description");
            // The quota label is shown only for a positive daily limit. It shows matches played
            // against the cumulative quota.
            if (soccerEvent.extra.MaximumDailyMatch > 0)
            {
                MatchQuota.gameObject.SetActive(true);
                MatchQuota.text = string.Format(Localization.Get("EventMatchQuota"),
                    soccerEvent.playerData.MatchCount.LocalValue, GetTodayMatchQuota());
            }
            else
            {
                MatchQuota.gameObject.SetActive(false);
            }
            // The badge is hidden when no club is chosen (MyClubId 0) or the event has no clubs.
            // Otherwise the club is found by id, and the sprite comes from its ClubHomeLogo
            // banner.
            if (soccerEvent.MyClubId == 0 || soccerEvent.extra.haveClub == false)
            {
                fanBadge.gameObject.SetActive(false);
            }
            else
            {
                fanBadge.gameObject.SetActive(true);
                fanBadge.sprite2D = soccerEvent.fullInfo.Clubs.Find(x => x.Id == soccerEvent.MyClubId).
                    banners.Find(x => x.type == EventImageType.ClubHomeLogo).sprite;
            }
            // The market sets the merged user leaderboard id for this event before the points
            // request is sent. The request passes four market user ids, offset 0 and count 50.
            SetMergedUserLeaderBoardId();
            VelroraKit.Instance.GetAllPointsOnMultipleDatabase(Market.mymarket.jaamBartarUserId,
                Market.mymarket.leagueBartarUserId, Market.mymarket.soccerChampionUserId,
                Market.mymarket.leageBartarMTNUserId, GetLeaderboardPointsCallback, 0, 50, true);
        }
    }

    /// <summary>
    /// Builds the award rows only once. It returns while AwardsGrid still has children, so the
    /// destroy call below only runs on an empty grid. There is one row per awardsTable page.
    /// </summary>
    public void DrawAward()
    {
        if (AwardsGrid.transform.childCount != 0) return;
        NGUITools.DestroyChildren(AwardsGrid.transform);
        for (int i = 0; i < PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count; i++)
        {
            var go = NGUITools.AddChild(AwardsGrid.gameObject, AwardRow);
            // The first three rows get two-colour gradients from firstColor, secondColor and
            // thirdColor. Later rows get the flat othersColor.
            switch (i)
            {
                case 0:
                    go.GetComponent<AwardRow>().AwardLable.gradientTop = firstColor[0];
                    go.GetComponent<AwardRow>().AwardLable.gradientBottom = firstColor[1];
                    break;
                case 1:
                    go.GetComponent<AwardRow>().AwardLable.gradientTop = secondColor[0];
                    go.GetComponent<AwardRow>().AwardLable.gradientBottom = secondColor[1];
                    break;
                case 2:
                    go.GetComponent<AwardRow>().AwardLable.gradientTop = thirdColor[0];
                    go.GetComponent<AwardRow>().AwardLable.gradientBottom = thirdColor[1];
                    break;
                default:
                    go.GetComponent<AwardRow>().AwardLable.color = othersColor;
                    break;

            }
            go.SetActive(true);
        }
        StartCoroutine(grid.repoWithDelay());
        // Undoes the disable done in OnEnable once the rows exist.
        AwardsGrid.enabled = true;
    }


    /// <summary>
    /// Rebuilds every award page on each call. Each awardsTable page becomes one DynamicTable,
    /// titled with the key Title + "_Award" + page.Id + "_Title". Rows use the LTR prefab for
    /// English and Russian and the RTL prefab for every other language.
    /// </summary>
    public void DrawDynamicTables()
    {

        NGUITools.DestroyChildren(awardTable.transform);
        for (int i = 0; i < PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count; i++)
        {
            var page = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable[i];
            var ta = NGUITools.AddChild(awardTable.gameObject, TablePrefab);
            ta.SetActive(true);
            ta.GetComponent<DynamicTable>().SetTable(
                Localization.Get(PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].Title + "_Award" + page.Id + "_Title"));
            for (int j = 0; j < page.AwardsRows.Count; j++)
            {
                var row = page.AwardsRows[j];
                GameObject awardRow;
                if (Localization.language == "English" || Localization.language == "Russian")
                {
                    awardRow = NGUITools.AddChild(ta.GetComponent<DynamicTable>().table.gameObject,
                        Resources.Load<GameObject>("Prefabs/Table/Award/LTRRow"));

                    string label = String.Empty;
                    // A start of -1 means end is a localization key for the whole label. Otherwise
                    // end is parsed as an int. Start 1 and end "1" gives Get("Person1") + " " +
                    // Get("Person"). Start 4 and end "10" gives Get("Persons") + " 4 - 10".
                    if (row.start == -1)
                    {
                        label = Localization.Get(row.end);
                    }
                    else
                    {
                        int temp = int.Parse(row.end);
                        if (row.start == temp)
                        {
                            label = Localization.Get("Person" + row.start) + " " + Localization.Get("Person");
                        }
                        else
                        {
                            label = Localization.Get("Persons") + " " + row.start.ToString() + " - " + row.end;
                        }
                    }

                    int res = -1; string price = string.Empty;

                    // A numeric CHARGE price is formatted into the "Charge" template. Other
                    // numeric prices get the localized type name appended, so "500" becomes " 500"
                    // + Get(type name). A non-numeric price is used as a localization key.
                    if (int.TryParse(row.price, out res))
                    {
                        if (row.type == PriceType.CHARGE)
                        {
                            price = string.Format(Localization.Get("Charge"), res);
                        }
                        else
                        {
                            price = " " + row.price + Localization.Get(row.type.ToString());
                        }

                    }
                    else
                    {
                        price = Localization.Get(row.price);
                    }

                    awardRow.GetComponent<DynamicTableRow>().SetRow(label, price);

                }
                else
                {
                    awardRow = NGUITools.AddChild(ta.GetComponent<DynamicTable>().table.gameObject,
                        Resources.Load<GameObject>("Prefabs/Table/Award/RTLRow"));


                    // Same rules as the LTR branch, but a single rank puts "Person" before the
                    // ordinal. A range has no space after "Persons" and adds a trailing space.
                    string label = String.Empty;
                    if (row.start == -1)
                    {
                        label = Localization.Get(row.end);
                    }
                    else
                    {
                        int temp = int.Parse(row.end);
                        if (row.start == temp)
                        {
                            label = " " + Localization.Get("Person") + " " + Localization.Get("Person" + row.start);
                        }
                        else
                        {
                            label = " " + Localization.Get("Persons") + row.start.ToString() + " - " + row.end + " ";
                        }
                    }

                    int res = -1; string price = string.Empty;

                    if (int.TryParse(row.price, out res))
                    {
                        if (row.type == PriceType.CHARGE)
                        {
                            price = string.Format(Localization.Get("Charge"), res);
                        }
                        else
                        {
                            price = " " + row.price + Localization.Get(row.type.ToString());
                        }

                    }
                    else
                    {
                        price = Localization.Get(row.price);
                    }

                    awardRow.GetComponent<DynamicTableRow>().SetRow(label, price);
                }
            }
        }
        // The page grid is laid out once, after all pages have been added.
        awardTable.GetComponent<UIGrid>().Reposition();


    }


    /// <summary>
    /// Hands the current event to the market, which sets the merged user leaderboard id.
    /// </summary>
    public void SetMergedUserLeaderBoardId()
    {
        var _event = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
        Market.mymarket.SetMergedUserLeaderBoardId(_event);
    }
    /// <summary>
    /// Same as above, for the club leaderboard id.
    /// </summary>
    public void SetMergedClubLeaderBoardId()
    {
        var _event = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
        Market.mymarket.SetMergedClubLeaderBoardId(_event);
    }

    /// <summary>
    /// Requests the first leaderboard of the event's first parameter. Asking for as many entries as
    /// the event has clubs lets every club fit in one response.
    /// </summary>
    public void GetClubsLeaderBoard()
    {
        var _event = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
        VelroraKit.Instance.GetLeaderBoardClubPoints(
            _event.fullInfo.Parameters[0].LeaderBoards[0].Id,
            GGetClubsLeaderBoardCallback, 0, _event.fullInfo.Clubs.Count, true);

    }

    /// <summary>
    /// The bar scale starts at 100, so boards whose top score is below 100 are measured against
    /// 100. A top of 80 gives each row a maximum of 120, and a top of 250 gives 300.
    /// </summary>
    void GGetClubsLeaderBoardCallback(bool status, LeaderBoardItemClubModel response, string error_message, int code)
    {
        LoaingPanel.Instance.HideLoading();
        float maxTeamScore = 100f;
        // The retry dialog also appears when the request succeeded but no event is selected (index
        // -1).
        if (status && PublicManager.Instance.VersionDataEventIndex != -1)
        {
            var _event =
                 PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
            if (_event.extra.haveClub)
            {

                NGUITools.DestroyChildren(leagerBoardGrid.transform);
                // HOR lays the teams out horizontally and centred. Any other value stacks them
                // vertically, anchored at Max.
                if (_event.extra.teamLeaderboardsTpe == TeamLeaderboardPage.HOR)
                {
                    leagerBoardGrid.type = Grid.Type.Horizontal;
                    leagerBoardGrid.anchor = Grid.Anchor.Center;

                }
                else
                {
                    leagerBoardGrid.type = Grid.Type.Vertical;
                    leagerBoardGrid.anchor = Grid.Anchor.Max;
                }
                leagueItems.Clear();
                foreach (var item in response.LeaderBoard)
                {
                    // Entries whose ClubId is not among the event clubs get no row and do not
                    // affect the maximum.
                    var club = _event.fullInfo.Clubs.Find(x => x.Id == item.ClubId);
                    if (club != null)
                    {
                        if (item.Point > maxTeamScore)
                            maxTeamScore = item.Point;
                        GameObject go;
                        if (_event.extra.teamLeaderboardsTpe == TeamLeaderboardPage.HOR)
                        {
                            go = NGUITools.AddChild(leagerBoardGrid.gameObject, HorizontalLeaderBoadrTeamItem);
                        }
                        else
                        {
                            go = NGUITools.AddChild(leagerBoardGrid.gameObject, VerticalLeaderBoadrTeamItem);
                        }
                        go.GetComponent<LeagueItemRow>().SetData(item, club);
                        leagueItems.Add(go.GetComponent<LeagueItemRow>());
                        go.SetActive(true);
                    }
                }
               
                StartCoroutine(leagerBoardGrid.repoWithDelay());
                LastWeekAwardsGrid.enabled = true;

                // The maximum is only known after every row exists. This second pass sets the
                // scaled maximum, enables drawing and calls OnEnable directly so each bar starts
                // with final values.
                foreach (var item in leagueItems)
                {
                    item.maxTeamScore = maxTeamScore * 1.2f;
                    item.canDraw = true;
                    item.OnEnable();
                }
                // Lets the market react to the finished club board for this event.
                Market.mymarket.LeaderBoardController_GGetClubsLeaderBoardCallback(_event);
            }
        }
        else
        {
            // OK repeats the club request and shows loading again. Cancel leaves the loading panel
            // hidden.
            DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.OkCancel, (result) => {

                if (result)
                {
                    GetClubsLeaderBoard();
                    LoaingPanel.Instance.ShowLoading();
                }
            }, false);
        }
    }


    /// <summary>
    /// Empties every bar (height 0, score 0, max 1) so it starts fresh next time. Drawing stays off
    /// until the club callback sets canDraw again.
    /// </summary>
    private void OnDisable()
    {

        foreach (var item in leagueItems)
        {
            item.pipe.height = 0;
            item.teamScore = 0;
            item.maxTeamScore = 1;
            item.canDraw = false;
        }

    }


    /// <summary>
    /// Returns the multiplier of the first combo whose inclusive range contains the player's rank.
    /// With {1–3: 2} and {4–10: 1.5}, rank 5 gives 1.5. No match, or a null or empty list, gives 0.
    /// </summary>
    private float GetEventRankCombo()
    {
        int rank =
            PublicManager.Instance.eventManager.events[
                PublicManager.Instance.VersionDataEventIndex].
                playerData.Rank.LocalValue;

        List<UserRankCombo> combos = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.UserRankCombo;

        if (combos != null && combos.Count != 0)
        {
            foreach (UserRankCombo combo in
                PublicManager.Instance.eventManager.
                events[PublicManager.Instance.VersionDataEventIndex].extra.UserRankCombo)
            {
                if (combo.start <= rank &&
                   rank <= combo.end)
                {
                    return combo.combo;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// The product is 0 when either part is 0. A win factor of 1.5 and a rank factor of 2 are shown
    /// as "+3".
    /// </summary>
    private float GetEventCombo()
    {
        return GetEventWinStreakCombo() * GetEventRankCombo();
    }
    void GetLeaderboardPointsCallback(bool status, MergedLeaderBoardItemModel response, string error_message, int code)
    {
        if (status)
        {

            // Rows are appended because OnEnable already cleared the grid.
            foreach (var result in response.LeaderBoardPoints)
            {
                var go = NGUITools.AddChild(grid.gameObject, LeaderBoadrRowItem);
                go.GetComponent<LeaderBoardRow>().SetData(result);
                go.GetComponent<LeaderBoardRow>().controller = this;
                go.SetActive(true);
            }
            grid.Reposition();
            // The player's own entry combines the local profile nickname with the rank and points
            // from the response.
            MergedLeaderBoardRank myrank = new MergedLeaderBoardRank();
            myrank.Nickname = VelroraKit.Instance.getLocalProfileData().Nickname;
            myrank.Rank = response.MyRank;
            // The rank must be stored before GetEventCombo runs below, because GetEventRankCombo
            // reads this value.
            PublicManager.Instance.eventManager.events[
                PublicManager.Instance.VersionDataEventIndex].
                       playerData.Rank.LocalValue = response.MyRank;
            myrank.Point = response.MyPoint;
            myRank.SetData(myrank);
            myRank.gameObject.SetActive(true);
            if (PublicManager.Instance.VersionDataEventIndex != -1)
            {
                // For club events, loading is shown again and stays up until the club callback
                // hides it.
                if (PublicManager.Instance.eventManager.events[
        PublicManager.Instance.VersionDataEventIndex].extra.haveClub)
                {
                    GetClubsLeaderBoard();
                    LoaingPanel.Instance.ShowLoading();
                }
                else
                {
                    LoaingPanel.Instance.HideLoading();
                }

            }
            else
            {
                LoaingPanel.Instance.HideLoading();
            }
            // A non-null combo list shows the combo label. Without one, the label is hidden and
            // the timer is moved to y = 300.
            if (PublicManager.Instance.eventManager.events[
        PublicManager.Instance.VersionDataEventIndex].extra.WinStreakCombo != null)
            {
                WinStreakCombo.gameObject.SetActive(true);
                WinStreakCombo.text = String.Format(Localization.Get("WinStreakCombo"), "+" + GetEventCombo());
                Debug.Log(Localization.Get("WinStreakCombo"));
            }
            else
            {
                WinStreakCombo.gameObject.SetActive(false);
                RemaingTimer.transform.localPosition = new Vector3(RemaingTimer.transform.localPosition.x, 300, RemaingTimer.transform.localPosition.z);
            }
        }
        else
        {

            LoaingPanel.Instance.HideLoading();
            // OK repeats the same points request with the same arguments and callback.
            DialogBoxUI.Show(Localization.Get("ConnectionError"), DialogBoxButton.OkCancel, (result) => {

                if (result)
                {
                    VelroraKit.Instance.GetAllPointsOnMultipleDatabase(Market.mymarket.jaamBartarUserId,
          Market.mymarket.leagueBartarUserId, Market.mymarket.soccerChampionUserId,
          Market.mymarket.leageBartarMTNUserId, GetLeaderboardPointsCallback, 0, 50, true);
                }
            }, false);

        }
    }

    /// <summary>
    /// Makes the award pager start on page 0.
    /// </summary>
    public void StartPage()
    {
        awardTable.defaultPageIndex = 0;
    }
    /// <summary>
    /// Moves forward one page, which is 1/N of the scrollbar plus 0.01. With four pages that is
    /// 0.26, and Recenter snaps to the nearest page. The right arrow hides once the value passes
    /// 1/N − 0.01 (0.24 for four pages). The left arrow is always shown.
    /// </summary>
    public void AwardNextPage()
    {
        SimpleContorller.Instance.EnableBlocker();
        awardTable.GetComponent<UIScrollBar>().value +=
            1 / (float)PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count +
            0.01f;
        awardTable.GetComponent<UICenterOnChildBase>().Recenter();
        if (awardTable.GetComponent<UIScrollBar>().value >
            1 / (float)PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count -
            0.01f)
        {
            awardRightTable.SetActive(false);
        }
        awardLeftTable.SetActive(true);
        SimpleContorller.Instance.DisableBlocker2();

    }
    /// <summary>
    /// Hides both arrows, then re-shows each one from the value. The right arrow shows while the
    /// value is at most 1 − 1/N + 0.01 (0.76 for four pages). The left arrow shows while it is at
    /// least 1/N − 0.01 (0.24). A value of 0.5 shows both.
    /// </summary>
    public void OnScrollViewValueChanged()
    {
        awardLeftTable.SetActive(false);
        awardRightTable.SetActive(false);
        if (awardTable.GetComponent<UIScrollBar>().value <=
            1 - 1 / (float)PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count +
            0.01f)
        {
            awardRightTable.SetActive(true);
        }

        if (awardTable.GetComponent<UIScrollBar>().value >=
            1 / (float)PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count -
            0.01f)
        {
            awardLeftTable.SetActive(true);
        }
    }
    /// <summary>
    /// Steps back exactly 1/N, with no 0.01 margin. The left arrow hides below 1 − 1/N + 0.01, and
    /// the right arrow is always shown.
    /// </summary>
    public void AwardPrevPage()
    {
        SimpleContorller.Instance.EnableBlocker();
        awardTable.GetComponent<UIScrollBar>().value -=
            1 / (float)PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count;
        awardTable.GetComponent<UICenterOnChildBase>().Recenter();
        if (awardTable.GetComponent<UIScrollBar>().value <
            1 - 1 / (float)PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count +
            0.01f)
        {
            awardLeftTable.SetActive(false);
        }
        awardRightTable.SetActive(true);
        SimpleContorller.Instance.DisableBlocker2();
    }

    /// <summary>
    /// Requests the first 10 leaderboards. The callback only logs them.
    /// </summary>
    public void Sub_GetLeaderboard()
    {
        VelroraKit.Instance.GetLeaderBoards(GetLeaderboardCallback, 0, 10, true);
    }

    void GetLeaderboardCallback(bool status, List<LeaderBoardModel> response, string error_message, int code)
    {
        // The status and error are logged first. Each entry is then logged as id, title and
        // description.
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);
        foreach (var result in response)
        {
            Debug.logger.Log(result.Id + " | " + result.Title + " | " + result.Description);
        }
    }
}
