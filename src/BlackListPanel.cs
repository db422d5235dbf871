/*
 * Lists blocked users page by page as BlackListRow entries. Every enable restarts from page 0 with
 * an empty grid, unless a request is still in flight. Later pages come from the base panel's
 * scroll check through Request, which Awake wires to GetBlackList.
 */
using UnityEngine;
using System.Collections.Generic;
using TordeLix;

public class BlackListPanel : BaseFriendPanel
{
    void Awake()
    {
        Request += GetBlackList;
    }

    public void OnEnable()
    {
        if (Requesting) return;

        OnStartMenu();
        ClearGrid(Table.GetChildList(), () =>
        {
            Request();
        });
    }

    void GetBlackList()
    {
        // Returns early while a page is loading, whichever path called Request.
        if (Requesting) return;
        OnRequestStart();
        VelroraKit.Instance.GetBlockUsers(CurPage, GetFriendListCallback);
    }

    void GetFriendListCallback(bool status, List<FriendModel> response, string error_message, int code)
    {
        OnResponse();

        if (status)
        {
            if (CurPage != 0)
            {
                if (response.Count == 0)
                {
                    StopRequest = true;
                }
            }
            foreach (var row in response)
            {
                Debug.logger.Log(string.Format("Id:{4} - UserName:{3} - NickName:{0} - FriendState:{1} - YouReqed:{2}", row.Nickname, row.State, row.YouRequested, row.Username, row.Id));
                // Each row gets this panel so it can remove itself after an unblock.
                AddRow<BlackListRow>().Fill(row.Username, row.Avatar, row.Id, this);
            }

            Table.Reposition();
        }
        else
        {
            ShowError(error_message);
        }
    }

}
