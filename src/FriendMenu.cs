/*
 * Friend list with online status. Each loaded page appends FriendRow entries to Rows and their
 * ids, as strings, to FriendsIds in the same order, then asks Photon for the status of every id
 * loaded so far. OnUpdatedPhotonFriendList, raised through NetworkManager, walks the returned list
 * by index and updates the row at that index, so both lists must stay in step. Each enable clears
 * the rows, ids and grid before reloading page 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TordeLix;
using UnityEngine.SocialPlatforms;

public class FriendMenu : BaseFriendPanel
{
    List<string> FriendsIds = new List<string>();
    List<FriendRow> Rows = new List<FriendRow>();

    void Awake()
    {
        Request += GetFriendList;
        // Subscribed in Awake and removed in OnDestroy, so the handler lasts as long as the panel
        // object, not just while it is enabled.
        NetworkManager.Instance.OnUpdatedPhotonFriendList += OnUpdatedPhotonFriendList;
    }

    public void OnEnable()
    {
        if (Requesting) return;

        OnStartMenu();
        ResetMenu(() =>
        {
            Request();
        });
    }

    void OnDestroy()
    {
        NetworkManager.Instance.OnUpdatedPhotonFriendList -= OnUpdatedPhotonFriendList;
    }

    void GetFriendList()
    {
        OnRequestStart();
        VelroraKit.Instance.GetFriendList(CurPage, GetFriendListCallback);
    }

    void GetFriendListCallback(bool status, List<FriendModel> response , string error_message, int code)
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
                Rows.Add(AddRow<FriendRow>());
                // Appended together with the id below, so Rows[i] and FriendsIds[i] refer to the
                // same friend.
                Rows[Rows.Count - 1].Fill(row.Username, row.Avatar, row.Id, this);
                FriendsIds.Add(row.Id.ToString());
            }

            Table.Reposition();

            CheckOnlineStatus();
        }
        else
        {
            ShowError(error_message);
        }
    }

    public void CheckOnlineStatus()
    {
        // The full id list is sent each time, so after page 2 loads, page 1's friends are queried
        // again; nothing is sent when there are no friends.
        if (FriendsIds.Count != 0)
            PhotonNetwork.FindFriends(FriendsIds.ToArray());
    }

    void OnUpdatedPhotonFriendList()
    {
        Debug.logger.Log("Online friends:");
        if (PhotonNetwork.Friends != null)
        {
            for (int i = 0; i < PhotonNetwork.Friends.Count; i++)
            {
                Debug.logger.Log(PhotonNetwork.Friends[i].Name + " | " + PhotonNetwork.Friends[i].IsOnline);
                // A destroyed row keeps its index but is not updated.
                if (Rows[i] == null) continue;
                // A friend counts as available only when online and not in a room; one already in
                // a room gets the offline state.
                if (PhotonNetwork.Friends[i].IsOnline && !PhotonNetwork.Friends[i].IsInRoom)
                {
                    Rows[i].OnUserOnline();
                }
                else
                {
                    Rows[i].OnUserOffline();
                }
            }
        }
    }

    void ResetMenu(System.Action callback)
    {
        Rows.Clear();
        ClearGrid(Table.GetChildList(), callback);
        // FriendsIds is cleared after ClearGrid returns but before the callback runs, since
        // ClearGrid delays the callback to the end of the frame.
        FriendsIds.Clear();
    }


}
