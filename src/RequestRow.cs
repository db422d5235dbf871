/*
 * Handles a single friend request row with accept, deny and block actions. Each action stores its
 * kind in CashReq and makes the matching call. On success the row is removed through its panel; on
 * failure a retry dialog repeats the stored action.
 */
using UnityEngine;
using TordeLix;

public class RequestRow : BaseFriendRow
{
    BaseFriendPanel Panel;
    int FriendUserId;
    bool Accept;
    bool IsPoUp;

    public void Fill(string userName, string avatarId, int userId, BaseFriendPanel panel, bool isPopUp)
    {
        IsPoUp = isPopUp;
        FillAvatar(avatarId);
        BaseRowItems.NickName.text = userName;
        FriendUserId = userId;
        Panel = panel;
    }
    public void OnAcceptClick()
    {
        // Accepting goes through AnswerFriendRequest with Accept true. Denying does not answer the
        // request and calls Unfriend instead.
        Accept = true;
        Answer(FriendReqEnum.FriendReq);

    }
    public void OnDenyClick()
    {
        Accept = false;
        Answer(FriendReqEnum.Unfriend);
    }

    public void OnBlockClick()
    {
        Answer(FriendReqEnum.Block);
    }

    void Answer(FriendReqEnum req)
    {
        LoaingPanel.Instance.ShowLoading();
        // Stored so the retry dialog in FriendReqCallback can repeat the same action. Accept keeps
        // its last value for the retry as well.
        CashReq = req;
        switch (req)
        {
            case FriendReqEnum.Unfriend:
                VelroraKit.Instance.Unfriend(FriendUserId, FriendReqCallback);
                break;
            case FriendReqEnum.FriendReq:
                VelroraKit.Instance.AnswerFriendRequest(FriendUserId, Accept, FriendReqCallback);
                break;
            case FriendReqEnum.Block:
                VelroraKit.Instance.BlockUser(FriendUserId, FriendReqCallback);
                break;
        }
    }
    FriendReqEnum CashReq;
    void FriendReqCallback(bool status, string response, string error_message, int code)
    {
        if (status)
        {
            // In popup mode, if this row is the last child left in the table, the prompt is hidden
            // before the row is deleted.
            if (IsPoUp && Panel.Table.transform.childCount == 1)
            {
                PromptContorller.Instance.Hide();
            }
            Panel.DeleteRow(gameObject);
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (state) =>
            {
                if(state)
                {
                    Answer(CashReq);
                }
            }, false);
            Debug.Log(error_message);
            Debug.Log(response);
        }
        // Runs on both paths, so the loading panel is hidden even while the retry dialog is open.
        LoaingPanel.Instance.HideLoading();
    }
    public enum FriendReqEnum
    {
        Unfriend,
        FriendReq,
        Block
    }
}
