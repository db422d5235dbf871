/*
 * Row for one blocked user; its unblock button calls Unfriend with the user id and, on success,
 * asks the owning panel to remove the row.
 */
using UnityEngine;
using TordeLix;

public class BlackListRow : BaseFriendRow
{
    BlackListPanel Panel;
    public void Fill(string userName, string avatarId, int userId, BlackListPanel panel)
    {
        // Panel must be set here before OnUnBlockClick, since the callback uses it to delete the
        // row.
        Panel = panel;
        FillAvatar(avatarId);
        BaseRowItems.NickName.text = userName;
        UserId = userId;
        GetComponent<FriendMoreDetailRow>().UserId = UserId;
    }

    public void OnUnBlockClick()
    {
        LoaingPanel.Instance.ShowLoading();
        VelroraKit.Instance.Unfriend(UserId, UnBlockCallback);
    }

    void UnBlockCallback(bool status, string response, string error_message, int code)
    {
        if (status)
        {
            Panel.DeleteRow(gameObject);
        }
        else
        {
            // Yes retries with this same callback; the error is logged whichever answer is chosen.
            DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (bool state) =>
            {
                if (state)
                {
                    VelroraKit.Instance.Unfriend(UserId, UnBlockCallback);
                }
            });
            Debug.logger.Log(error_message);
        }

        // The loading overlay is hidden after both outcomes, even while the retry dialog is still
        // open.
        LoaingPanel.Instance.HideLoading();
    }
}
