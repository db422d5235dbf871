/*
 * Receiving side of friendly matches and friend-request pushes. Start subscribes OnMessageReceived
 * to Firebase messaging, and a match invitation is stored in FriendlyMatchData and shown as a
 * Yes/No dialog. Yes runs CheckUserPrepare, which joins the host's room using the same name
 * FriendMatchHandler created, while No pushes a rejection back to the host. JoiningFriendMatch
 * marks a join started here, so only such joins hide the loading overlay or show a failure.
 * OnFriendlyMatchCancel is the shared exit used by a received rejection and by FriendMatchTimer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Messaging;
using TordeLix;
using Newtonsoft.Json;

public class FriendMatchListener : Photon.PunBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; FriendMatchTimer calls OnFriendlyMatchCancel through
    /// it.
    /// </summary>
    public static FriendMatchListener Instance;

    private bool JoiningFriendMatch = false;

    /// <summary>
    /// True while the player is in a Photon room, on the matchmaking screen, on the game-over panel
    /// or with the soccer field active; invitations that arrive then are dropped without any reply.
    /// </summary>
    private bool BanMatchRequest { get { return PhotonNetwork.inRoom
                                    || SimpleContorller.Instance.MatchMaking.gameObject.activeSelf
                                    || (PlayersController.Instance != null && PlayersController.Instance.gameHUD.GameOverPanel.gameObject.activeSelf)
                                    || SceneActivator.instance.SoccerField.GetActive();
                         } }

    public bool SendTestPush;

    private FrindlyMatchMessage FriendlyMatchData;

    #region Init

    private void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        Instance = null;
    }

    void Start()
    {
        Debug.logger.Log("STARTttttttttttttt FriendMatchListener");
        Debug.logger.Log(SystemInfo.deviceUniqueIdentifier);
        // Removing first leaves a single subscription for this handler even if it was already
        // added.
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
    }

    #endregion

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.logger.Log("<color=#529b49>OnMessageReceived</color>");
        
        foreach (var item in e.Message.Data.Keys.ToArray())
        {
            Debug.logger.Log("OnMessageReceived: " + item);
            Debug.logger.Log(e.Message.Data[item]);
        }

        // Content "1" is read as the friend's rejection; the reject push built below carries data
        // 1.
        if (e.Message.Data["content"] == "1")
        {
            Debug.logger.Log("OnRejectPushed");
            OnFriendlyMatchCancel(true);
        }
        else if (e.Message.Data["content"] != string.Empty)
        {
            Debug.logger.Log("content : " + e.Message.Data["content"]);
            // Any type other than 0 or 1 is ignored.
            Int16 notifType = Convert.ToInt16(e.Message.Data["notificationTypeId"]);

            if (notifType == 0)//Friend matchMakning Request
            {
                //if player in game or matchMaking ban any match request
                if (BanMatchRequest)
                {
                    Debug.logger.Log("<color=#529b49>Request canceled</color>");
                    return;
                }

                // The parsed host id and match id are used later by the dialog and by
                // CheckUserPrepare.
                FriendlyMatchData = JsonConvert.DeserializeObject<FrindlyMatchMessage>(e.Message.Data["content"]);
                ShowMessage();

                if (e.Message.Data.ContainsKey("Id"))
                {
                    // A delivery report is sent only when the message carries an Id key.
                    VelroraKit.Instance.SendDeliverReport(int.Parse(e.Message.Data["Id"]), true, true);
                }
               
            }
            else if (notifType == 1)//Friend Request
            {
                // Replaces the whole friend-request list with the pushed one.
                PublicManager.Instance.FriendRequests=JsonConvert.DeserializeObject<List<FriendModel>>(e.Message.Data["content"]);
            }
        }else
        {
            Debug.logger.Log("Friend push recived");
        }
    }


    private void ShowMessage()
    {
        // The match is looked up by id in OneMatcheData to show its localized name.
        string matchName=  PublicManager.Instance.OneMatcheData.Find(x => x.id == FriendlyMatchData.matchId).Name;
        string message = Localization.Get("FriNotTitle") + "\n بازی " + (Localization.Get(matchName));
        DialogBoxUI.Show(message, DialogBoxButton.YesNo, (bool state) =>
        {
            if (state)
            {
                CheckUserPrepare();
            }
            else
            {
                // Declining sends the rejection push to the host who sent the invitation.
                VelroraKit.Instance.SendNotification<int>(FriendlyMatchData.UserId, BuildMatchRejectNotificationModel(), SendRejectNotificationCallback, true, true);
            }
        });
    }

    #region checkPrepare
    private void CheckUserPrepare()
    {
        MatchData matchData=PublicManager.Instance.OneMatcheData.Find(x => x.id == FriendlyMatchData.matchId);
        // Requires a ready Photon connection; otherwise Yes in the retry dialog reruns the whole
        // check.
        if (PhotonNetwork.connectedAndReady)
        {
            // The coin balance must cover the match price; an equal balance is enough.
            if (matchData.economy.price <= PublicManager.Instance.Sources.Coin)
            {
                PublicManager.Instance.matchType= MatchType.FriendlyMatch;
                PublicManager.Instance.matchData=matchData;
                PublicManager.Instance.LastMatchType = PublicManager.Instance.matchType;
                LoaingPanel.Instance.ShowLoading();
                // Set before JoinRoom so this class's join callbacks know the join is theirs.
                JoiningFriendMatch = true;
                Debug.logger.Log("<color=#529b49>Start friendly match</color>" + JoiningFriendMatch);
                NetworkManager.Instance.CreatePlayerPeroperties(-1, matchData);
                // Example: an invitation from user 12, read by user 34, joins "friendly_12_34",
                // the room the host created.
                PhotonNetwork.JoinRoom(FriendMatchHandler.RoomName(FriendlyMatchData.UserId, PublicManager.Instance.ProfileData.Id));
                
            }
            else
            {
                // Invoke finds the method by its name string, so renaming ShowNotEnoughFund breaks
                // this; the store dialog opens half a second later.
                Invoke("ShowNotEnoughFund", 0.5f);
            }

                
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (bool state) =>
            {
                if (state)
                {
                    CheckUserPrepare();
                }
            });
        }
    }
    void ShowNotEnoughFund()
    {
        Market.mymarket.StoreEventHandler_checkPaidTemp("NotEnoughFund", "NotEnoughFundWithoutBank", DialogBoxButton.OkCancel, EconomyType.Coin);
    }

    #endregion
    #region PhotonJoinFail
    public void OnJoinMatchFail()
    {
        // Joins not started here are left alone.
        if (JoiningFriendMatch)
        {
            JoiningFriendMatch = false;
            Debug.logger.Log("<color=#529b49>Cancel fri match</color>");

            LoaingPanel.Instance.HideLoading();

            // A failed join shows the same message as a rejection.
            DialogBoxUI.Show(Localization.Get("FriRejMsg"), DialogBoxButton.Ok);
        }
    }

    public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        Debug.logger.Log("<color=#529b49>OnPhotonJoinRoomFailed </color>");
        OnJoinMatchFail();
	}

    public override void OnJoinedRoom()
    {
        Debug.logger.Log("<color=#529b49>OnJoinedRoom 1: </color>" + JoiningFriendMatch);
        // FriendMatchHandler also receives this callback; the flag limits this reaction to joins
        // started by CheckUserPrepare.
        if (JoiningFriendMatch)
        {
            Debug.logger.Log("<color=#529b49>OnJoinedRoom 2</color>");
            LoaingPanel.Instance.HideLoading();
            JoiningFriendMatch = false;
        }
    }

    #endregion


    #region Reject Match Request
    FCMModel<int> BuildMatchRejectNotificationModel()
    {
        UserModel userModel = PublicManager.Instance.ProfileData;
        NotificationModel notification =new NotificationModel();
        notification.Title = Localization.Get("FriNotTitle");
        notification.Body = Localization.Get("FriNotBody") + userModel.Username;
        // Uses the same title and body as the invitation, with data 1 as the payload.
        return new FCMModel<int>() { data = 1, notification = notification };

    }

    /// <summary>
    /// Callback for the reject match notification
    /// </summary>
    void SendRejectNotificationCallback(bool status, NotificationModel response, string error_message, int code)
    {
        if (status)
        {
            Debug.logger.Log(status);
            Debug.logger.Log(response.Title);
        }
        else
        {
            // A 403 is only logged; other failures offer to resend the same rejection.
            if (code != 403)
            {
                DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (bool state) =>
                {
                    if (state)
                    {
                        VelroraKit.Instance.SendNotification<int>(FriendlyMatchData.UserId, BuildMatchRejectNotificationModel(), SendRejectNotificationCallback, true, true);
                    }
                });
            }
            Debug.logger.Log(error_message);
        }
    }
    
    #endregion

    public void OnFriendlyMatchCancel(bool rejectByFriend)
    {
        // The countdown is stopped before matchmaking is hidden, so the timer cannot fire a second
        // cancel.
        SimpleContorller.Instance.MatchMakingActivator.GetComponent<FriendMatchTimer>().Disable();
        SimpleContorller.Instance.HideMatchMaking();
        NetworkManager.Instance.ResetCallBacks(true);

        // True for a received rejection and for a timer expiry, which also shows the rejection
        // message; false for the cancel button.
        if (rejectByFriend)
        {
            DialogBoxUI.Show(Localization.Get("FriRejMsg"), DialogBoxButton.Ok);
        }
    }

}
