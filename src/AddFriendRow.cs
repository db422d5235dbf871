/*
 * Fills one search-result row and sends a friend request by user name, switching the button to a
 * disabled sent state once the request goes through.
 */
using UnityEngine;
using TordeLix;

public class AddFriendRow : BaseFriendRow
{
    public string UserName;

    public void Fill(string userName, string avatarId, int userId)
    {
        FillAvatar(avatarId);
        BaseRowItems.NickName.text = userName;
        UserName = userName;
        UserId = userId;
        // The row object must also carry a FriendMoreDetailRow, which receives the same id.
        GetComponent<FriendMoreDetailRow>().UserId = UserId;
    }

    public void AddFriendClick()
    {
        LoaingPanel.Instance.ShowLoading();
        VelroraKit.Instance.SendFriendRequest(UserName, FriendReqCallback);
    }

    void FriendReqCallback(bool status, string response, string error_message, int code)
    {
        // Code 500 is handled like success, so the button switches to the sent state without a
        // retry prompt.
        if (status || code == 500)
        {
            Debug.logger.Log(response);
            OnRequest();
        }
        else
        {
            // Yes resends the same request with this method as its callback again, so retries can
            // repeat until one succeeds or No is chosen.
            DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (bool state) =>
            {
                if (state)
                {
                    VelroraKit.Instance.SendFriendRequest(UserName, FriendReqCallback);
                }
                else
                {
                    Debug.logger.Log(error_message);
                }
            });
        }

        LoaingPanel.Instance.HideLoading();
    }

    void OnRequest()
    {
        SetActiveButton("FriReqSent", false);
    }
}
