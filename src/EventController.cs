/*
 * Builds the main-menu list of events. For each event whose status is true, DrawEvents adds an
 * EventRow under MainMenuGrid and creates a MatchController under the HUD, and the two reference
 * each other. It adds the row's collider to the tutorial buttons and then fills the row with the
 * event's data.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
public class EventController : MonoBehaviour
{
    public EventRow EventRowPrefab;
    public MatchController MatchControllerPrefab;
    public UIGrid MainMenuGrid;
    public MainMenuHUDContoroller MainMenuHUD;
    public UILabel fullBarTitle;
    public EventWelcome eventWelcomePrompt;
    public LeaderBoardPromptController eventPromptController;
    public LeaderBoardController leaderBoardController;
    public UILabel leaderboardTimer;
    public List<EventRow> eventRows;
    public LeagueBartar eventMiniBar;
    public LeagueBartar eventFullBar;

    public bool isDrawed;

    void Start()
    {
    }

    public void DrawEvents()
    {
        // Because of isDrawed, rows are built only on the first call, and later calls only
        // reposition the grid.
        if (!isDrawed)
        {
            isDrawed = true;
            foreach (var item in PublicManager.Instance.eventManager.events)
            {
                if (item.status)
                {
                    var row = NGUITools.AddChild(MainMenuGrid.gameObject, EventRowPrefab.gameObject).GetComponent<EventRow>();
                    // The name uses the id padded to two digits, so Id 7 gives "3-07-Event".
                    row.name = "3-" + item.Id.ToString("00") + "-Event";
                    eventRows.Add(row);
                    row.controller = this;

                    var rowMatch = Instantiate(MatchControllerPrefab, MainMenuHUD.transform);

                    rowMatch.eventRow = row;
                    rowMatch.eventId = item.Id;
                    rowMatch.type = MatchType.Event;
                    // Both controller and matchController must be set before SetData runs, because
                    // SetData reads both of them to pick its tween targets.
                    row.matchController = rowMatch;

                    var rowCollider = row.GetComponent<BoxCollider>();
                    SimpleContorller.Instance.TutorialButtons.Add(rowCollider);

                    row.SetData(item);
                    row.gameObject.SetActive(true);
                }
            }
        }
        // This runs on every call, even when the rows already exist.
        MainMenuGrid.Reposition();
    }
}
