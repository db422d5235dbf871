/*
 * Lists friend requests in rows, using the paged loading from BaseFriendPanel. Awake subscribes
 * one loader to Request, either received requests, sent (pending) requests or the popup list kept
 * in PublicManager. OnEnable then clears the rows and calls Request. Online users are the only
 * ones who load anything.
 */
using UnityEngine;
using System.Collections;
using TordeLix;
using System.Collections.Generic;

public class RequestPanel : BaseFriendPanel
{
    public bool PopUp, IsPendingRequest;
    public UISprite Background;
    void Awake()
    {
        if (PublicManager.Instance.IsOnlineUser)
        {
            // In popup mode the rows go into the table inside the prompt's friend request panel
            // instead of the assigned one. This has to happen before any row is added.
            if (PopUp)
            {
                FillPopUp();
            }
            // Only one loader is subscribed. Pending takes priority over popup, and popup over
            // received, so a panel flagged both pending and popup loads sent requests into the
            // popup table.
            if (IsPendingRequest)
            {
                Request += GetPendingRequests;
            }
            else if (PopUp)
            {
                Request += PopUpFriendRequest;
            }
            else
            {
                Request += GetFriendRequests;
            }
        }
    }

    void PopUpFriendRequest()
    {
        PublicManager.Instance.FriendRequests.ForEach(x =>
        {
            AddRow<RequestRow>().Fill(x.Username, x.Avatar, x.Id, this, PopUp);
        });
        Table.Reposition();
        // The prompt is shown only when there is at least one request. The flag is cleared in
        // either case.
        if (PublicManager.Instance.FriendRequests.Count != 0)
        {
            PromptContorller.Instance.ShowFriendRequests();
            StartCoroutine(ReCalcPopUpTable());
        }
        PublicManager.Instance.showFriendRequest = false;
    }

    void OnEnable()
    {
        if (PublicManager.Instance.IsOnlineUser)
        {
            // Skipped while a load is running, and for guests when the panel is a popup.
            if (Requesting || PopUp && LoginAgentController.Instance.IsGuest)
                return;

            OnStartMenu();
            ClearGrid(Table.GetChildList(), () => Request());
        }
    }

    void GetFriendRequests()
    {

        OnRequestStart();
        VelroraKit.Instance.GetRecievedRequest(CurPage, GetListCallback);
    }
    void GetPendingRequests()
    {
        OnRequestStart();
        VelroraKit.Instance.GetSentRequest(CurPage, GetListCallback);
    }


    void GetListCallback(bool status, List<FriendModel> response, string error_message, int code)
    {
        OnResponse();
        if (status)
        {
            // An empty page after the first sets StopRequest. An empty first page only leaves the
            // list empty.
            if (CurPage != 0)
            {
                if (response.Count == 0)
                {
                    StopRequest = true;
                }
            }
            foreach (var item in response)
            {
                AddRow<RequestRow>().Fill(item.Username, item.Avatar, item.Id, this, PopUp);

            }
            Table.Reposition();
            if (PopUp && response.Count != 0)
            {
                PromptContorller.Instance.ShowFriendRequests();
                StartCoroutine(ReCalcPopUpTable());
            }
        }
        else
        {
            ShowError(error_message);
        }
    }
    // set size
    public void OnChangeTab(bool active)
    {
        if (active)
            Background.width = 1772;
        else
            Background.width = 1566;
    }
    void FillPopUp()
    {
        Table = PromptContorller.Instance.FriendRequestPanel.transform.GetChild(0).GetChild(0).GetComponent<UITable>();
    }
    IEnumerator ReCalcPopUpTable()
    {
        // The table is repositioned a second time at the end of the frame, after the prompt has
        // been shown.
        yield return new WaitForEndOfFrame();
        Table.Reposition();
    }
}
