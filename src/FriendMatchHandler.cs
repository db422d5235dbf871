/*
 * Host side of a friendly match. CreateFriendlyMatch opens a hidden Photon room whose name is
 * built from the host's and the friend's ids. Once the room is joined, OnJoinedRoom pushes a match
 * invitation to the friend, and SendNotificationCallback then either moves the host into
 * matchmaking or leaves the room. CreatingFriendlyRoom limits the OnJoinedRoom reaction to a room
 * this class created, since any room join reaches that callback. FriendMatchListener joins the
 * same room by rebuilding its name with RoomName.
 */
using System;
using UnityEngine;
using TordeLix;
using Newtonsoft.Json;

/// <summary>
/// Invitation payload carried in the push; FriendMatchListener deserializes a message's content
/// into this type with Json.NET, so the field names must match on both ends.
/// </summary>
[Serializable]
public class FrindlyMatchMessage
{
    public int UserId;
    public string UserName;
    public int matchId;

    public FrindlyMatchMessage(int userId, string userName, int matchId)
    {
        UserId = userId;
        UserName = userName;
        this.matchId = matchId;
    }
}

public class FriendMatchHandler : Photon.PunBehaviour
{
    /// <summary>
    /// Friend's user id, set before CreateFriendlyMatch; it is both part of the room name and the
    /// recipient of the push.
    /// </summary>
    [HideInInspector]
    public int CurFriendUserId;

    bool CreatingFriendlyRoom;

    public void CreateFriendlyMatch(MatchData match)
    {
        CreatingFriendlyRoom = true;
        LoaingPanel.Instance.ShowLoading();
        NetworkManager.Instance.CreatePlayerPeroperties(-1, match);

        RoomOptions options = NetworkManager.Instance.CreatePvpRoomOption(-1, match);
        // An invisible room is not listed for random matchmaking, so the friend joins it by its
        // exact name.
        options.IsVisible = false;
        options.CustomRoomProperties.Add("friend", 1);

        PhotonNetwork.CreateRoom(RoomName(PublicManager.Instance.ProfileData.Id, CurFriendUserId), options, new TypedLobby(NetworkManager.Instance.GameLobbyName, LobbyType.SqlLobby));
    }

    void OnFriendMatchCancel()
    {
        PhotonNetwork.LeaveRoom();
    }

    public static string RoomName(int hostUserId, int friendUserId)
    {
        // Example: host 12 and friend 34 give "friendly_12_34"; the friend calls this with the ids
        // in the same order, so both sides build the same name.
        return "friendly_" + hostUserId + "_" + friendUserId;
    }

    #region FriendRequest

    FCMModel<FrindlyMatchMessage> BuildMatchReqNotificationModel()
    {
        UserModel userModel = PublicManager.Instance.ProfileData;
        NotificationModel notification = new NotificationModel();
        notification.Title = Localization.Get("FriNotTitle");
        notification.Body = Localization.Get("FriNotBody") + userModel.Username;

        // The match id comes from PublicManager.Instance.matchData, not from the match passed to
        // CreateFriendlyMatch.
        FrindlyMatchMessage message = new FrindlyMatchMessage(userModel.Id, userModel.Username, PublicManager.Instance.matchData.id);
        FCMModel<FrindlyMatchMessage> push = new FCMModel<FrindlyMatchMessage>();
        push.notification = notification;
        push.data = message;
        return push;
    }

    public override void OnJoinedRoom()
    {
        if (CreatingFriendlyRoom)
        {
            // The flag is cleared first so that a later join into another room sends no
            // invitation.
            CreatingFriendlyRoom = false;

            Debug.Log("-------   OnJoinedRoom SendNotification");
            Debug.Log("-------   CurFriendUserId=" + CurFriendUserId);
            FCMModel<FrindlyMatchMessage> push = BuildMatchReqNotificationModel();
            Debug.Log("-------   BuildMatchReqNotificationModel   UserId=" + push.data.UserId + "   MatchType="+ push.data.matchId +"      UserName=" + push.data.UserName);
            VelroraKit.Instance.SendNotification<FrindlyMatchMessage>(CurFriendUserId, BuildMatchReqNotificationModel(), SendNotificationCallback, true, true);
        }

        
    }

    public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        LoaingPanel.Instance.HideLoading();
        // Clearing the flag keeps a later join from being taken for this room.
        CreatingFriendlyRoom = false;
    }

    void SendNotificationCallback(bool status, NotificationModel response, string error_message, int code)
    {
        Debug.LogFormat("------SendNotificationCallback  status={0}  response.NotificationId={1}   response.title{2}   response.body={3}  error_message={4}   code={5}", status.ToString(), response != null ? response.NotificationId.ToString() : "NULL", response != null ? response.Title.ToString() : "NULL", response != null ? response.Body.ToString() : "NULL", error_message, code);
        if (status)
        {
            Debug.logger.Log(status);
            Debug.logger.Log(response.Title);
            // Once the invitation is delivered, the host waits in matchmaking, and the friends
            // panel is closed.
            SimpleContorller.Instance.ShowMatchMaking(true);
            SimpleContorller.Instance.FriendMatchPanel.Play(false);
            SimpleContorller.Instance.HideFriendsPanel();
        }
        else
        {
            // A 403 is not retried: the host sees a message that the friend can't get the push,
            // and the room is left.
            if (code == 403)
            {
                Debug.logger.Log("403 on SendNotificationCallback ignored");
                DialogBoxUI.Show(Localization.Get("FriNoPushMsg"), DialogBoxButton.Ok);
                OnFriendMatchCancel();
            }
            else
            {
                // Other failures offer a retry that rebuilds and resends the invitation; No leaves
                // the room.
                DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (bool state) =>
                {
                    if (state)
                    {
                        VelroraKit.Instance.SendNotification<FrindlyMatchMessage>(CurFriendUserId, BuildMatchReqNotificationModel(), SendNotificationCallback, true, true);
                    }
                    else
                    {
                        OnFriendMatchCancel();
                    }
                });
            }
            Debug.logger.Log(error_message);
        }

        LoaingPanel.Instance.HideLoading();
    }




    #endregion

}
