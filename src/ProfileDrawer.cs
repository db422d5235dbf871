/*
 * Fills a profile stats panel either from an opponent's data or from the local player's stored
 * parameters, then plays the panel's tween. The win percentage uses integer division: 7 wins in 9
 * matches gives 700 / 9 = 77, shown as "77%". Zero matches shows "0%" instead of dividing by zero.
 * For a TorvevanMarket the avatar is a 2D sprite loaded from Resources "Flags/" plus the avatar
 * name; otherwise it is an atlas sprite name. The friend request button is shown only for an
 * opponent.
 */
using UnityEngine;

public class ProfileDrawer : MonoBehaviour
{
    public UIPlayTween PanelTweener;
    public UILabel Name, winstareak, WinPercentage, TotalWinig, TournamentWons, TotalMAtches, TotalSkills;
    public UIButton FriendReqBtn;
    public UISprite Avatar;
    public UI2DSprite TorvevanAvatar;

    public void Show(OpponentDataClass opponentData)
    {
        Name.text = opponentData.NickName;
        winstareak.text = opponentData.WinStreak.ToString();
        if (opponentData.TotalMatches != 0)
            WinPercentage.text = ((opponentData.TotalWining * 100) / opponentData.TotalMatches).ToString() + "%";
        else
            WinPercentage.text = "0%";
        // The TotalWinig label receives the coin total.
        TotalWinig.text =opponentData.TotalCoin.ToString();
        TournamentWons.text = opponentData.TournamentWons.ToString();
        TotalMAtches.text = opponentData.TotalMatches.ToString();
        TotalSkills.text = opponentData.TotalSkillsWon.ToString();
      
        if (Market.mymarket is TorvevanMarket)
        {
            Avatar.gameObject.SetActive(false);
            TorvevanAvatar.gameObject.SetActive(true);
            // AvatarId indexes AvatarList.AvatarName, so it must be a valid index into that list.
            TorvevanAvatar.sprite2D = Resources.Load<Sprite>("Flags/" + AvatarList.AvatarName[opponentData.AvatarId]);
        }
        else
        {
            TorvevanAvatar.gameObject.SetActive(false);
            Avatar.gameObject.SetActive(true);
            Avatar.spriteName = AvatarList.AvatarName[opponentData.AvatarId];
        }

        FriendReqBtn.gameObject.SetActive(true);

        PanelTweener.Play(true);
    }

    /// <summary>
    /// Same layout as the opponent overload, but it reads the local player's values from
    /// PublicManager and hides the friend request button.
    /// </summary>
    public void Show()
    {
        Name.text = PublicManager.Instance.ProfileData.Nickname;
        winstareak.text = PublicManager.Instance.Parameters2.WinCycle.LocalValue.ToString();
        if (PublicManager.Instance.Parameters2.TotalMatch.LocalValue != 0)
            WinPercentage.text =
                ((PublicManager.Instance.Parameters2.TotalWin.LocalValue * 100) /
                 PublicManager.Instance.Parameters2.TotalMatch.LocalValue).ToString() + "%";
        else
            WinPercentage.text = "0%";
        TotalWinig.text =PublicManager.Instance.Parameters2.TotalCoin.LocalValue.ToString();
        TournamentWons.text = PublicManager.Instance.Parameters2.TorWin.LocalValue.ToString();
        TotalMAtches.text = PublicManager.Instance.Parameters2.TotalMatch.LocalValue.ToString();
        TotalSkills.text = PublicManager.Instance.Parameters2.TotalSkillsWon.LocalValue.ToString();
        FriendReqBtn.gameObject.SetActive(false);
        if (Market.mymarket is TorvevanMarket)
        {
            Avatar.gameObject.SetActive(false);
            TorvevanAvatar.gameObject.SetActive(true);
            TorvevanAvatar.sprite2D = Resources.Load<Sprite>("Flags/" + AvatarList.AvatarName[PublicManager.Instance.Parameters2.AvatarId.LocalValue]);
        }
        else
        {
            TorvevanAvatar.gameObject.SetActive(false);
            Avatar.gameObject.SetActive(true);
            Avatar.spriteName = AvatarList.AvatarName[PublicManager.Instance.Parameters2.AvatarId.LocalValue];
        }
        PanelTweener.Play(true);
    }
}
