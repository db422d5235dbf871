/*
 * Builds the club selection table for the current event once. Only clubs with ClubTypeId 1 are
 * included. Each FanRow gets the club data and a reference back to this controller, and the table
 * is laid out again on every enable and every draw call.
 */
using UnityEngine;
using System.Collections.Generic;
using UIExtensions;

public class FanSeletionController : MonoBehaviour
{
    public UITable FansTable;
    public FanRow FanRowPrefab;
    public List<FanRow> FanItems;
    public LeaderBoardController leaderBoardController;
    public bool isDrawed = false;

    public void OnEnable()
    {
        FansTable.Reposition();
    }

    public void DrawFanSelectTable()
    {
        if(!isDrawed)
        {
            var _event = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex];
            // The flag is set before the haveClub check. Later calls therefore skip the build and
            // only reposition, even when the first call returned early.
            isDrawed = true;
            if (!_event.extra.haveClub) return;

            FansTable.columns = _event.extra.FanData.numColumn;
            FansTable.padding.x = _event.extra.FanData.xPadding;
            FansTable.padding.y = _event.extra.FanData.yPadding;

            // Clears any children left in the table before adding rows.
            NGUITools.DestroyChildren(FansTable.transform);

            foreach (var club in _event.fullInfo.Clubs)
            {
                if (club.ClubTypeId != 1) continue;

                var clubObject = NGUITools.AddChild(FansTable.gameObject, FanRowPrefab.gameObject).GetComponent<FanRow>();
                clubObject.SetData(club);
                clubObject.controller = this;
                FanItems.Add(clubObject);
                clubObject.gameObject.SetActive(true);
            }
        }
        FansTable.Reposition();
    }
}
