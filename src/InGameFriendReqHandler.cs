/*
 * Drives the in-match friend request button on the profile and finish panels. A click either sends
 * a request to the opponent or, once the opponent has sent one, accepts it. A successful send
 * writes the local player's ID into a room custom property under FriendKey. On the opponent's
 * client, the property change switches the buttons into accept state. Both buttons and their
 * labels are always updated together, and Sending keeps a second click from starting another call
 * while one is pending.
 */
using UnityEngine;
using System.Collections;
using TordeLix;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class InGameFriendReqHandler : Photon.PunBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so callers must wait until this object has started.
    /// </summary>
    public static InGameFriendReqHandler Instance;
    public UIButton Profile_FriendReqBtn, FinishPanel_FriendReqBtn;
    public UILocalize Profile_FriendBtnLabel, FinishPanel_FriendBtnLabel;
    public UILabel FriendPanel_Message;
    /// <summary>
    /// Becomes true only when the opponent's request arrives through the room property. It decides
    /// whether a click sends a request or answers one.
    /// </summary>
    bool IsAcceptState;
    bool Sending;

    void Start()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void Prepare(bool isActive)
    {
        // Passing true leaves the buttons as they are; only false disables them with the in-game
        // request label.
        if (!isActive)
        {
            DisableBtns("FriReqInGameBtn");
        }
    }

    public void OnFriendRequestClick()
    {
        if (Sending)
            return;

        Sending = true;
        // Buttons are disabled before the call so the labels show a checking state while waiting
        // for the reply.
        DisableBtns("FriCheck");
        if (!IsAcceptState)
        {
            Debug.Log("send friend request");
            VelroraKit.Instance.SendFriendRequest(NetworkManager.Instance.OpponentInfo.UserName, ReqCallback);
        }
        else
        {
            Debug.Log("Answer to friend request");
            VelroraKit.Instance.AnswerFriendRequest(int.Parse(PublicManager.Instance.AwayData.UserId), true, ReqCallback);
        }
    }

    void OnFriendRequestSend(bool repeatReq)
    {
        // The room property is written only on a real success. A repeat (code 500) still disables
        // the buttons but does not notify the opponent again.
        if (PhotonNetwork.inRoom && !repeatReq)
        {
            Hashtable customProperties = new Hashtable();
            customProperties.Add(NetworkTurnManager.FriendKey, PhotonNetwork.player.ID);
            PhotonNetwork.room.SetCustomProperties(customProperties);
        }

        DisableBtns("FriReqSent");
    }

    void OnFriendRequestAccept()
    {
        DisableBtns("FriReqSent");
    }
    void OnFriendRequestRecive()
    {
        Debug.Log("OnFriendRequestRecive");
        IsAcceptState = true;
        ActiveAcceptStateBtns();
    }

    void ReqCallback(bool status, string response, string error_message, int code)
    {
        // Because && binds tighter than ||, this reads status || (code == 500 && !IsAcceptState).
        // A 500 counts as success only while sending a request, never while answering one.
        if (status || code == 500 && !IsAcceptState)
        {
            if (!IsAcceptState)
            {
                OnFriendRequestSend(code == 500);
            }
            else
            {
                OnFriendRequestAccept();
            }
        }
        else
        {
            // On failure the buttons are re-enabled with the send-request label, then the retry
            // dialog is shown.
            ActiveSendReqBtns();
            DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (state) =>
            {
                if (state)
                {
                    // The retry repeats the failed call: an answer in accept state, otherwise a request.
                    if (IsAcceptState)
                        VelroraKit.Instance.AnswerFriendRequest(int.Parse(PublicManager.Instance.AwayData.UserId), true, ReqCallback);
                    else
                        VelroraKit.Instance.SendFriendRequest(NetworkManager.Instance.OpponentInfo.UserName, ReqCallback);
                }
                else
                {
                    Debug.Log(error_message);
                }
            }, false);
        }
        // Cleared whatever the outcome, after any dialog has been shown.
        Sending = false;
    }

    void DisableBtns(string key)
    {
        SetActiveFriendButton(Profile_FriendReqBtn, Profile_FriendBtnLabel, key, false);
        SetActiveFriendButton(FinishPanel_FriendReqBtn, FinishPanel_FriendBtnLabel, key, false);
        FriendPanel_Message.gameObject.SetActive(false);
    }

    void ActiveAcceptStateBtns()
    {
        SetActiveFriendButton(Profile_FriendReqBtn, Profile_FriendBtnLabel, "FriAccept", true);
        SetActiveFriendButton(FinishPanel_FriendReqBtn, FinishPanel_FriendBtnLabel, "FriAccept", true);
        FriendPanel_Message.gameObject.SetActive(true);
        FriendPanel_Message.text = string.Format(Localization.Get("FriPanelReqMsg"), NetworkManager.Instance.OpponentInfo.UserName);
    }

    void ActiveSendReqBtns()
    {
        SetActiveFriendButton(Profile_FriendReqBtn, Profile_FriendBtnLabel, "FriReqInGameBtn", true);
        SetActiveFriendButton(FinishPanel_FriendReqBtn, FinishPanel_FriendBtnLabel, "FriReqInGameBtn", true);
        FriendPanel_Message.gameObject.SetActive(false);
    }
    
    public void SetActiveFriendButton(UIButton btn, UILocalize btnLabel, string key, bool active)
    {
        btnLabel.key = key;
        // Turning the UILocalize off and on again makes it localize the new key in its OnEnable,
        // so the label text updates right away.
        btnLabel.enabled = false;
        btnLabel.enabled = true;
        btn.isEnabled = active;
    }

    
    public override void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
    {
        // The property change reaches every client in the room, including the one that wrote it.
        // Comparing the stored ID with the local player's ID keeps the sender from switching
        // itself into accept state.
        if (propertiesThatChanged.ContainsKey(NetworkTurnManager.FriendKey) && (int)propertiesThatChanged[NetworkTurnManager.FriendKey] != PhotonNetwork.player.ID)
        {
            OnFriendRequestRecive();
        }
    }
}
