/*
 * Loads a paged list of upcoming-match predictions for the current eventID into the inherited
 * table and drives a countdown label for one match. GetPredictionList marks a request as in
 * flight, and its callback clears that state, adds one row and one id per returned item, then
 * repositions the table; an empty page after the first sets StopRequest. A coroutine refreshes the
 * countdown until the match time passes, then re-raises the inherited enable event and stops every
 * coroutine on this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeLix;
using ModestTree;
using Networking;
using PredictionModels;
using PredictionSystem;
using Social.DetailPlayer;
using UnityEngine;

public class AheadMatchPredictionManager : BaseLeaderboardPrediction
{
    private static AheadMatchPredictionManager instance;
    public GameObject PredictionItemRowPrefab;
    public GameObject predictionRowPrefab;
    public int EventRefreshSecound = 1;
    public Material homeMaterial, awayMaterial;
    public ReamainingTimeTextRow reamainingTimeTextRow;
    public MostPredictionTextRow mostPredictionTextRow;
    public PredictionSystem.PredictionNewMatch predictionNewMatch;
    public Coroutine PredictionTimer;
    public UILabel noAheadPredicion;

    /// <summary>
    /// Finds the scene instance on first access when none is cached; the setter lets another object
    /// replace it, and assigning null makes the next get search again.
    /// </summary>
    public static AheadMatchPredictionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<AheadMatchPredictionManager>();
            }

            return instance;
        }
        set => instance = value;
    }


    void Awake()
    {
    }

    /// <summary>
    /// OnRequestStart runs first so the loading row shows and Requesting stays set until
    /// GetAllMatchPredictionsCallback calls OnResponse.
    /// </summary>
    private void GetPredictionList()
    {
        OnRequestStart();
        VelroraKit.Instance.GetAllMatchPrediction(CurPage, eventID, GetAllMatchPredictionsCallback, true, true);
    }


    /// <summary>
    /// Empties only the row list; predictionsIds and the row objects under the table are left as
    /// they are.
    /// </summary>
    private void OnDisable()
    {
        rows.Clear();
    }

    public void StopCorutineCounter()
    {
        StopAllCoroutines();
    }


    /// <summary>
    /// This callback calls OnResponse, so the loading row and Requesting flag are cleared when
    /// it runs.
    /// </summary>
    private void GetAllMatchPredictionsCallback(bool status, List<PredictionMatchModel> response, string error_message,
        int code)
    {
        OnResponse();
        if (status)
        {
            // An empty page 0 does not stop paging; only an empty later page sets StopRequest.
            if (CurPage == 0)
            {
                if (response.Count == 0)
                {
                }
            }
            else
            {
                if (response.Count == 0)
                {
                    StopRequest = true;
                }
            }

            foreach (var item in response)
            {
                Debug.logger.Log(string.Format("HomeClubId:{5} - AwayClubId:{4} - Title:{3} - OccurrenceDate:{0} - Series:{1} - Point:{2}",
                                     item.id,
                                     item.EventId,
                                     item.EventTitle,
                                     item.OccurrenceDate,
                                     item.Description,
                                     item.Title));

                // Each item appends a new row spawned from RowObj and its id at the same index, so
                // rows and predictionsIds stay parallel; the row is not filled with the item's
                // data here.
                rows.Add(AddRow<AheadPredictionRow>());
                predictionsIds.Add(item.id);
            }

            if (response.Count == 0)
            {
            }

            Table.Reposition();
        }
        else
        {
            // On failure the retry dialog opens, and answering yes calls the inherited Request
            // delegate.
            ShowError(error_message);
        }
    }

    /// <summary>
    /// Opens the main view and simulates a click on the first row, or hides the view when there are
    /// no rows.
    /// </summary>
    public void SelectDefaultRow()
    {
        if (rows.Count > 0)
        {
            MainView.SetActive(true);
            rows[0].OnClick();
        }
        else
        {
            MainView.SetActive(false);
        }
    }


    void GetFriendListCallback(bool status, List<PredictionMatchModel> response, string error_message, int code)
    {
        OnResponse();
        if (status)
        {
            if (CurPage == 0)
            {
                if (response.Count == 0)
                {
                }
            }
            else
            {
                if (response.Count == 0)
                {
                    StopRequest = true;
                }
            }

            foreach (var item in response)
            {
                Debug.logger.Log(string.Format("HomeClubId:{5} - AwayClubId:{4} - Title:{3} - OccurrenceDate:{0} - Series:{1} - Point:{2}",
                                     item.id,
                                     item.EventId,
                                     item.EventTitle,
                                     item.OccurrenceDate,
                                     item.Description,
                                     item.Title));

                rows.Add(AddRow<AheadPredictionRow>());
                predictionsIds.Add(item.id);
            }


            Table.Reposition();
            // Unlike the match list callback, this one also selects the first row once the layout
            // is done.
            Instance.SelectDefaultRow();
        }
        else
        {
            ShowError(error_message);
        }
    }

    void ResetMenu(Action callback)
    {
        rows.Clear();
        predictionsIds.Clear();
    }

    /// <summary>
    /// Returns how far the target time lies ahead of PublicManager's current time, in the same
    /// units, clamped at zero: a target of 1000 with now at 940 gives 60, and now at 1000 or later
    /// gives 0.
    /// </summary>
    public long PredictionRemainTime(long predictionReamainingTime)
    {
        if (predictionReamainingTime > PublicManager.Instance.NowTime)
        {
            return predictionReamainingTime - PublicManager.Instance.NowTime;
        }

        return 0;
    }

    /// <summary>
    /// Every EventRefreshSecound seconds, writes the formatted remaining time to the countdown row;
    /// BeautifulDiff receives EventRefreshSecound by ref, so it can change the wait between ticks.
    /// </summary>
    public IEnumerator ChangeLeaderBoardTimer(long _OccurrenceDate)
    {
        while (true)
        {
            Debug.Log("<color=#FF0000>_OccurrenceDate " + _OccurrenceDate + "</color>");
            Debug.Log("<color=#FFFF00>PublicManager.Instance.NowTime " + PublicManager.Instance.NowTime + "</color>");
            Debug.Log("<color=#FF00FF>EventRefreshSecound " + EventRefreshSecound + "</color>");
            Debug.Log("<color=#F0FF0F>DateTimeUtility.BeautifulDiff(PredictionRemainTime(_OccurrenceDate) " + DateTimeUtility
                          .BeautifulDiff(PredictionRemainTime(_OccurrenceDate), ref EventRefreshSecound) + "</color>");

            if (_OccurrenceDate > PublicManager.Instance.NowTime)
            {
                reamainingTimeTextRow.SetFloatTittles(DateTimeUtility.BeautifulDiff(
                    PredictionRemainTime(_OccurrenceDate),
                    ref EventRefreshSecound));
            }
            else
            {
                // Once the match time is reached, re-runs the inherited OnEnable, which raises
                // onEnableEvent, then stops all coroutines on this component, this loop included.
                OnEnable();
                StopAllCoroutines();
            }

            Debug.Log("<color=#000000>EventRefreshSecound " + EventRefreshSecound + "</color>");
            yield return new WaitForSeconds(EventRefreshSecound);
        }
    }
}
