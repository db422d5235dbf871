/*
 * Searches users by the search bar text and lists the results page by page as AddFriendRow
 * entries, keeping only those whose State is 4. FindClick starts a fresh search: it resets paging,
 * clears the grid and then fires Request, which Start wires to Find. Further pages come from the
 * base panel's scroll check, and ResCount totals the added rows across pages so that paging ends
 * once it reaches SearchLimit.
 */
using UnityEngine;
using System.Collections.Generic;
using TordeLix;

public class AddFriendMenu : BaseFriendPanel
{
    public UIInput SearchBar;
    public int SearchLimit = 100;

    int ResCount = 0;

    [HideInInspector]
    public bool Reset = false;

    void Start()
    {
        Request += Find;
    }

    void OnEnable()
    {
        // Reset is set from outside this class; the next enable empties the list and search text
        // once, then the flag is cleared.
        if (Reset)
        {
            Reset = false;
            ResetMenu();
        }
    }

    public void FindClick()
    {
        if (Requesting) return;

        OnStartMenu();
        ResCount = 0;

        // The search is sent from ClearGrid's callback, which runs at frame end, after the old
        // rows have been destroyed.
        ClearGrid(Table.GetChildList(), () =>
        {
            Request();
        });
    }

    void ResetMenu()
    {
        ClearGrid(Table.GetChildList(), null);
        SearchBar.value = string.Empty;
    }


    public void Find()
    {
        OnRequestStart();
        VelroraKit.Instance.SearchUser(SearchBar.value, CurPage, GetFindListCallback);
    }

    void GetFindListCallback(bool status, List<FriendModel> response, string error_message, int code)
    {
        OnResponse();

        if (status)
        {
            // An empty page after the first ends paging; an empty first page does not set
            // StopRequest.
            if (CurPage != 0)
            {
                if (response.Count == 0)
                {
                    StopRequest = true;
                }
            }


            foreach (var row in response)
            {
                Debug.logger.Log(string.Format("UserName:{3} - NickName:{0} - FriendState:{1} - YouReqed:{2}", row.Nickname, row.State, row.YouRequested, row.Username));
                if (row.State == 4)
                {
                    AddRow<AddFriendRow>().Fill(row.Username, row.Avatar, row.Id);
                    ResCount++;
                }
            }

            Table.Reposition();

            // Rows are not trimmed to the limit: with SearchLimit 100 and 40 matches per page, the
            // third page brings ResCount to 120, all are shown, and only then does paging stop.
            if (ResCount >= SearchLimit)
            {
                StopRequest = true;
            }

            Table.Reposition();
        }
        else
        {
            ShowError(error_message);
        }
    }

}
