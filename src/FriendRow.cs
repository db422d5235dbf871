/*
 * Row for one friend. It starts in a disabled "FriCheck" state until FriendMenu reports online
 * status, which then switches the button to a challenge button or an offline label. Challenging
 * stores the friend's id on SimpleContorller's FriendTab and opens the friend-match panel.
 * Deleting asks for confirmation, then unfriends and removes the row through the owning
 * FriendMenu.
 */
using UnityEngine;
using TordeLix;

public class FriendRow : BaseFriendRow
{
    FriendMenu Panel;

    FCMModel<FrindlyMatchMessage> Model;

    public void Fill(string userName, string avatarId, int userId, FriendMenu panel)
    {
        Panel = panel;
        FillAvatar(avatarId);
        BaseRowItems.NickName.text = userName;
        UserId = userId;
        // The button stays disabled until OnUserOnline runs.
        SetActiveButton("FriCheck", false);
        GetComponent<FriendMoreDetailRow>().UserId = UserId;
    }

    public void OnChallangeClick()
    {
        // The id is stored before the panel opens, so the match started there has its target.
        SimpleContorller.Instance.FriendTab.CurFriendUserId = UserId;
        SimpleContorller.Instance.FriendMatchPanel.Play(true);

        Debug.logger.Log("Sent to " + UserId);
    }

    public void OnDeleteClick()
    {
        DialogBoxUI.Show(Localization.Get("DelFriendQuestion"), DialogBoxButton.YesNo, (bool state) =>
        {
            if (state)
            {
                // The loading overlay only appears after Yes; No sends nothing.
                LoaingPanel.Instance.ShowLoading();
                VelroraKit.Instance.Unfriend(UserId, DeleteFriendReqCallback);
            }
        });
    }

    void DeleteFriendReqCallback(bool status, string response, string error_message, int code)
    {
        if (status)
        {
            Panel.DeleteRow(gameObject);
            Debug.logger.Log(response);
        }
        else
        {
            Debug.logger.Log(error_message);
            // Yes resends the same Unfriend call with this callback.
            DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (bool state) =>
            {
                if (state)
                {
                    VelroraKit.Instance.Unfriend(UserId, DeleteFriendReqCallback);
                }
            });
        }

        LoaingPanel.Instance.HideLoading();
    }

    public void OnUserOnline()
    {
        SetActiveButton("FriMatch", true);
    }

    public void OnUserOffline()
    {
        SetActiveButton("FriOffline", false);
    }

}
