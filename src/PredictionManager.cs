/*
 * Drives the prediction screen's tabs by choosing a current page manager (ahead matches, my
 * predictions or rank) from whichever UIToggle is on, then starting that tab's data load.
 * setEventID pushes one event ID into all three page managers, sets the rules and awards
 * localization keys, draws the award tables and then activates the GameObject, so the load started
 * from OnEnable already has the ID. The ahead tab asks VelroraKit for a prediction count and a
 * match list and builds PredictionRow entries from the list; the other two tabs load through their
 * own GetPredictionList. The page managers call back into OnEnablePage through onEnableEvent, and
 * PredictionNewMatch and PredictionRow read currentPageManager and offlineModeTest through
 * Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TordeLix;
using PredictionSystem;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class PredictionManager : MonoBehaviour
{
    /// <summary>
    /// When true, the request callbacks here and in the related prediction classes go ahead as if
    /// the request succeeded, and several of them replace the response with canned data from
    /// FillJsonOffline.
    /// </summary>
    public bool offlineModeTest;
    /// <summary>
    /// Set to the number of matches returned by the list callback, counted before matches are
    /// filtered out by deadline or by isPredicted.
    /// </summary>
    int totalMatch;
    
    /// <summary>
    /// Page whose table OnEnablePage clears and GetPredictionLeaderboardCallback fills;
    /// PredictionNewMatch reads its rows, selectedRow, Table and ScrollView.
    /// </summary>
    public BaseLeaderboardPrediction currentPageManager;
    
    public GameObject PredictionLeaderBoadrRowItem;
    public UITable table;
    public PredictionSystem.LeaderboardPredictionRow myRank;
    public Color[] firstColor;
    public Color[] secondColor;
    public Color[] thirdColor;
    public Color othersColor;
    
    public UIToggle aheadMatchTab;
    public UIToggle myPredictionTab;
    public UIToggle predictionRankTab;
    public UIToggle rulsTab;
    public UIToggle awardTab;
    
    public UILabel titleRankLable;
    public UILabel titlePredictionCount;
    public UILabel titleUsernameLable;
    public UILabel titleScoreLable;
    public UILabel titleRulesLabel;
    public UILabel MatchQuota;
    public UI2DSprite fanBadge;
    
    public AheadMatchPredictionManager aheadMatchPredictionManager;
    
    public AheadPredictionTittleRow aheadMatchTabTitle;
    
    public PredictionSystem.MyPredictionLeaderboardManager myPredictionLeaderboardManager;
    
    public PredictionRankManager predictionRankManager;
    
    public PredictionLeaderboardTittleRow predictionRankTabTitle;
    
    public GameObject Rules;
    public GameObject Awards;
    
    public PredictionAwardLeaderboardController predictionAwardLeaderboardController;
    
    private static PredictionManager instance;
    
    /// <summary>
    /// Static, so once OnEnable sets it with the ahead tab on, every later OnEnable reloads
    /// whatever tab is open; nothing here resets it to false.
    /// </summary>
    public static bool showPredictionForFirstTime;
    
    public UILocalize rulesLocalization;
    public UILocalize awardsLocalization;

    /// <summary>
    /// Lazily finds the scene's PredictionManager on first access and caches it; FindObjectOfType
    /// gives null when none exists, so Instance can be null.
    /// </summary>
    public static PredictionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PredictionManager>();
            }
                
            return instance;
        }
        set { instance = value; }
    }

    /// <summary>
    /// Only builds a PredictionEventModel; the Odin Button attribute lets it be run from the
    /// inspector.
    /// </summary>
    [Button]
    public void ResrourceLoadTest()
    {
        PredictionModels.PredictionEventModel test = new PredictionModels.PredictionEventModel();
    }

    /// <summary>
    /// Turning off Unity's default logger mutes both the Debug.logger.Log and Debug.Log calls in
    /// these classes. Subscribing to all three managers makes enabling any of those pages rerun
    /// OnEnablePage.
    /// </summary>
    private void Awake()
    {
        Debug.logger.logEnabled = false;
        aheadMatchPredictionManager.onEnableEvent += OnEnablePage;
        myPredictionLeaderboardManager.onEnableEvent += OnEnablePage;
        predictionRankManager.onEnableEvent += OnEnablePage;
    }

    /// <summary>
    /// Picks the current page in the order ahead, my predictions, rank. If only the rules or award
    /// tab is on, currentPageManager keeps its previous value. The eventID is written to all three
    /// managers, so whichever tab the user switches to requests the same event.
    /// </summary>
    public void setEventID(int eventID, PredictionEventRow eventRow, string rulesLocalizeKey, string awardsLocalizeKey)
    {
        if (aheadMatchTab.value) currentPageManager = aheadMatchPredictionManager;
        else
        {
            if (myPredictionTab.value) currentPageManager = myPredictionLeaderboardManager;
            else
            {
                if (predictionRankTab.value) currentPageManager = predictionRankManager;
                else
                {
                    if (rulsTab.value) Debug.logger.Log("rulsTab");
                }
            }
        }

        aheadMatchPredictionManager.eventID = eventID;
        myPredictionLeaderboardManager.eventID = eventID;
        predictionRankManager.eventID = eventID;

        // Falls back to the first UILocalize under Rules or Awards when none is assigned in the
        // inspector.
        if (!rulesLocalization) rulesLocalization = Rules.GetComponentInChildren<UILocalize>();
        if (!awardsLocalization) awardsLocalization = Awards.GetComponentInChildren<UILocalize>();
        
        rulesLocalization.key = rulesLocalizeKey;
        awardsLocalization.key = awardsLocalizeKey;
        
        predictionAwardLeaderboardController.DrawDynamicTables(eventRow.title.text,  eventRow.awardsTable);
        eventRow.OpenEvent();
        // Activating the object runs OnEnable, which may start the first load; the event IDs are
        // already set at that point.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// With the ahead tab on, this sets the static flag and loads. With another tab on, it loads
    /// only if the flag was set by an earlier enable.
    /// </summary>
    private void OnEnable()
    {
        Debug.Log(string.Empty);
        
        if (aheadMatchTab.value)
        {
            showPredictionForFirstTime = true;
        }

        if (showPredictionForFirstTime)
        {
            OnEnablePage();
        }
    }

    /// <summary>
    /// Shows the loading panel and then starts the load for the first toggle that is on. For the
    /// ahead tab the count and list requests both go out here, and the list callback hides the
    /// loading panel. The award and rules tabs hide it right away. If no toggle is on, the panel
    /// stays shown.
    /// </summary>
    public void OnEnablePage()
    {
        LoaingPanel.Instance.ShowLoading();
        if (aheadMatchTab.value)
        {
            Debug.logger.Log("aheadMatchTab");
            VelroraKit.Instance.PredictedCount(1, aheadMatchPredictionManager.eventID,
                GetPredictionCountCallback, true, true);
            VelroraKit.Instance.GetAllMatchPrediction(100, aheadMatchPredictionManager.eventID,
                GetPredictionLeaderboardCallback, true, true);
            currentPageManager = aheadMatchPredictionManager;
        }
        else if (myPredictionTab.value)
        {
            Debug.logger.Log("myPredictionTab");
            currentPageManager = myPredictionLeaderboardManager;
            myPredictionLeaderboardManager.GetPredictionList();
        }
        else if (predictionRankTab.value)
        {
            Debug.logger.Log("predictionRankTab");
            currentPageManager = predictionRankManager;
            predictionRankManager.GetPredictionList();
        }
        else if (awardTab.value)
        {
            LoaingPanel.Instance.HideLoading();
        }
        else if (rulsTab.value)
        {
            Debug.logger.Log("rulsTab");
            LoaingPanel.Instance.HideLoading();
        }

        // Clears the children of the current page's table. For the rules or award tab this is the
        // page that was last current.
        NGUITools.DestroyChildren(currentPageManager.Table.transform);
    }

    /// <summary>
    /// On success, or in offline mode with a canned count, writes TotalPredicted to the ahead-tab
    /// title. On failure it hides loading and shows a ConnectionError dialog whose handler does
    /// nothing.
    /// </summary>
    private void GetPredictionCountCallback(bool status, PredictionModels.PredictionCountModel response,
        string error_message, int code)
    {
        if (status || Instance.offlineModeTest)
        {
            if (Instance.offlineModeTest)
            {
                response = (PredictionModels.PredictionCountModel) PredictionModels.FillJsonOffline.fillJson((PredictionModels.FillJsonOffline.PredictionModelType.Count));
                aheadMatchTabTitle.SetFloatTittles(response.TotalPredicted.ToString());
            }
            else
                aheadMatchTabTitle.SetFloatTittles(response.TotalPredicted.ToString());
        }
        else
        {
            LoaingPanel.Instance.HideLoading();
            DialogBoxUI.Show(
                Localization.Get("ConnectionError"),
                DialogBoxButton.OkCancel,
                stat =>
                {
                });
        }
    }

    /// <summary>
    /// Rebuilds the ahead-match list from the response. Any exception thrown in the body is caught
    /// and shown as a ConnectionLost dialog, and loading is hidden only when that dialog is
    /// answered.
    /// </summary>
    private void GetPredictionLeaderboardCallback(bool status,
        List<PredictionModels.PredictionMatchModel> response, string error_message, int code)
    {
        try
        {
            if (status || Instance.offlineModeTest)
            {
                if (Instance.offlineModeTest) response = PredictionModels.FillJsonOffline.fillListJson(PredictionModels.FillJsonOffline.PredictionModelType.Math).Cast<PredictionModels.PredictionMatchModel>().ToList();

                // On page 0 an empty response changes nothing. On a later page an empty response
                // sets StopRequest, which marks the end of paging.
                if (currentPageManager.CurPage == 0)
                {
                    if (response.Count == 0)
                    {
                    }
                }
                else
                {
                    if (response.Count == 0)
                    {
                        currentPageManager.StopRequest = true;
                    }
                }

                // A fresh list is made for each response, so rows only holds rows built from this
                // response.
                currentPageManager.rows = new List<PredictionRow>();

                totalMatch = response.Count;

                foreach (var id in response)
                {
                    // Only matches whose deadline is strictly after NowTime and that are not yet
                    // predicted get a row. For example, with a deadline of 1000 the match is
                    // listed at NowTime 999 and skipped at NowTime 1000.
                    if (id.PredictionDeadline > PublicManager.Instance.NowTime && !id.isPredicted)
                    {
                        Debug.logger.Log(string.Format("HomeClubId:{5} - AwayClubId:{4} - Title:{3} - OccurrenceDate:{0} - Series:{1} - Point:{2}",id.id,id.EventId,id.Title,id.OccurrenceDate,id.Description, id.Title));
                        
                        var temp =
                            currentPageManager.AddRow<PredictionRow>();
                        currentPageManager.rows.Add(temp);
                        // The index passed is the new row's position in rows (0 for the first kept
                        // match), and currentPageManager is passed as both the panel and the row
                        // manager.
                        currentPageManager.rows[currentPageManager.rows.Count-1].Fill(
                            id, 
                            id.HomeClubId, 
                            id.AwayClubId, 
                            currentPageManager, 
                            currentPageManager,
                            currentPageManager.rows.Count-1);

                        currentPageManager.predictionsIds.Add(id.HomeClubId);
                    }
                }
                
                // The casts below require currentPageManager to be the AheadMatchPredictionManager
                // that the ahead-tab branch of OnEnablePage sets.
                if (currentPageManager.rows.Count > 0)
                {
                    ((AheadMatchPredictionManager) currentPageManager).noAheadPredicion.gameObject.SetActive(false);
                    ((AheadMatchPredictionManager) currentPageManager).MainView.SetActive(true);
                    // Lays out the new rows, then selects the default row so the match detail area
                    // is filled.
                    currentPageManager.Table.Reposition();
                    ((AheadMatchPredictionManager) currentPageManager).SelectDefaultRow();
                }
                else
                {
                    ((AheadMatchPredictionManager) currentPageManager).MainView.SetActive(false);
                    var noAhead = ((AheadMatchPredictionManager) currentPageManager).noAheadPredicion;
                    noAhead.gameObject.SetActive(true);
                    // Fades the "no ahead prediction" widget's alpha to 1 over 0.75 seconds with
                    // DOTween.
                    DOTween.ToAlpha(() => noAhead.color, x => noAhead.color = x, 1, 0.75f);
                }
                LoaingPanel.Instance.HideLoading();
            }
            else
            {
                // On failure the page shows error_message; the loading panel is not hidden here.
                currentPageManager.ShowError(error_message);
            }
        }
        catch
        {
            DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.Yes, delegate(bool state)
            {
                LoaingPanel.Instance.HideLoading();
            }, false);
        }
    }
}
