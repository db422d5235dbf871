/*
 * Shows a friend's detailed stats in a collapsible menu. The first click fetches the friend's data
 * by UserId while a loading panel is shown. On success the labels are filled and the menu opens;
 * later clicks only toggle the menu without fetching again.
 */
using UnityEngine;
using TordeLix;

public class FriendMoreDetailRow : MonoBehaviour
{

    public UILabel Level, MatchCount, WinCycle, WinPercent, TotalFund, TotalMedal;
    public UIPlayTween Menu;
    [HideInInspector]
    public int UserId;
    /// <summary>
    /// Requesting blocks overlapping fetches; Filled is set only after a successful response, so a
    /// failed fetch is retried on the next click.
    /// </summary>
    bool Requesting, Filled;
    /// <summary>
    /// Starts true so the first Show plays the menu tween forward, and each call after that
    /// alternates direction.
    /// </summary>
    bool IsClose = true;

    void OnClick()
    {
        if (Filled)
        {
            Show();
        }
        else
        {
            Request();
        }
    }

    public void Show()
    {
        Menu.Play(IsClose);
        IsClose = !IsClose;
    }

    void Request()
    {
        // A click while a fetch is still in flight is ignored, so only one callback fills the
        // labels.
        if (Requesting)
            return;

        Requesting = true;
        LoaingPanel.Instance.ShowLoading();
        VelroraKit.Instance.GetUserDataById(UserId, GetDataCallback);
    }

    void GetDataCallback(bool status, PlayerData response, string error_message, int code)
    {
        // Cleared before the status check so a failed fetch can be requested again, from the retry
        // dialog or a later click.
        Requesting = false;
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            var playerData = response;
            Debug.Log(playerData.Level);
            Filled = true;
            Level.text = playerData.Level.ToString();
            MatchCount.text = playerData.TotalMatch.ToString();
            WinCycle.text = playerData.WinCycle.ToString();
            // Integer percentage, truncated: 7 wins of 9 matches gives 700 / 9 = 77, shown as
            // "77%". With zero matches the division is skipped and "0%" is shown.
            int winPercent = 0;
            if (playerData.TotalMatch != 0)
            {
                winPercent = playerData.TotalWin * 100 / playerData.TotalMatch;
            }
            WinPercent.text = winPercent + "%";
            TotalFund.text = playerData.TotalCoin.ToString();
            TotalMedal.text = playerData.TotalSkillsWon.ToString();
            Show();
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("ConnectionLost"), DialogBoxButton.YesNo, (state) =>
            {
                if (state)
                {
                    // Choosing yes re-runs the whole fetch, including the loading panel and the
                    // in-flight guard.
                    Request();
                }
                else
                {
                    Debug.Log(error_message);
                }
            }, false);
        }
    }
}
