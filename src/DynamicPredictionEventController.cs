/*
 * Builds the menu of prediction events that are running right now. Start shows the loading panel,
 * clears the grid and requests the events; the callback adds one row per active event, wires its
 * button to PredictionManager.setEventID with that event's localization keys, lays out the grid,
 * and hides the loading panel on success or failure.
 */
using System.Collections.Generic;
using TordeLix;
using PredictionModels;
using UI;
using UnityEngine;

public class DynamicPredictionEventController : MonoBehaviour
{
    public PredictionManager predictionManager;
    public PredictionEventRow EventRowPrefab;
    public UIGrid MainMenuGrid;
    public UILabel fullBarTitle;

    public EventWelcome eventWelcomePrompt;
    public LeaderBoardPromptController eventPromptController;
    public LeaderBoardController leaderBoardController;


    public List<PredictionEventRow> eventRows;
    /// <summary>
    /// Static, so once any event list loads successfully it stays true for every later instance.
    /// </summary>
    public static bool afterFirstTime;
    public bool isDrawed;

    void Start()
    {
        LoaingPanel.Instance.ShowLoading();

        NGUITools.DestroyChildren(MainMenuGrid.transform);
        VelroraKit.Instance.GetAllEventPrediction(1, GetPredictionEventCallback, true, true);
    }

    void GetPredictionEventCallback(bool status, List<PredictionEventModel> response, string message, int code)
    {
        if (status)
        {
            if (response.Count == 0)
            {
            }

            if (afterFirstTime == false)
            {
                afterFirstTime = true;
            }

            eventRows = new List<PredictionEventRow>();
            foreach (var item in response)
            {
                // Only events whose StartedAt is strictly before and whose EndedAt is strictly
                // after the current time get a row.
                if (item.StartedAt < PublicManager.Instance.NowTime &&
                    item.EndedAt > PublicManager.Instance.NowTime)
                {
                    // Ids are zero-padded to five digits, so id 42 gives PredEvent00042,
                    // PredEvent00042_Rules and PredEvent00042_Awards.
                    string baseOfLocalizationKey = "PredEvent" + item.Id.ToString("00000");
                    PredictionEventRow per = NGUITools.AddChild(MainMenuGrid.gameObject, EventRowPrefab.gameObject)
                        .GetComponent<PredictionEventRow>();

                    // The lambda captures this iteration's item and row, so each button passes its
                    // own event id.
                    EventDelegate.Set(per.button.onClick,
                        () =>
                        {
                            predictionManager.setEventID(item.Id, per, baseOfLocalizationKey + "_Rules",
                                baseOfLocalizationKey + "_Awards");
                        });

                    per.SetData(item);
                    per.SetLocalizeKeys("PredEvent" + item.Id.ToString("00000"));

                    eventRows.Add(per);
                    MainMenuGrid.AddChild(eventRows[eventRows.Count - 1].transform);
                    per.gameObject.SetActive(true);
                }
            }

            if (eventRows.Count > 0)
            {
                MainMenuGrid.Reposition();
            }

            // The loading panel is hidden once the rows are built, or when the request fails.
            LoaingPanel.Instance.HideLoading();
        }
        else
        {
            LoaingPanel.Instance.HideLoading();
        }
    }
}
