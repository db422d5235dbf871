/*
 * Fills the profile screen from PublicManager.Instance: each time it is enabled it sets which
 * account buttons are visible, takes the current ProfileData, and redraws avatar, stats, team flag
 * and level. Account actions go through a confirmation dialog or Market.mymarket, and their
 * callbacks either refresh the screen by running OnEnable again or log the user out and open a
 * sign-in flow chosen by the current market type. GetPackageListCallBack keeps the first package
 * from the list and requests its cancellation, which reports back through
 * CancelSubsctibleCallback.
 */
using System.Collections.Generic;
using TordeLix;
using UnityEngine;

public class ProfileController : MonoBehaviour
{
    // Fields
    public AchievmentsDrawer Achievment;

    public UISprite ProfileImage;

    public UI2DSprite TorvevanProfileImage;

    public UILabel ProfileNameLable;

    public UILabel IdLable;

    public UILabel WinStreak;

    public UILabel TotalCoinWinsLable;

    public UILabel WinPercentLable;

    public UILabel TournamentWonLable;

    public UILabel TotalMatches;

    public UILabel TotalSkillWon;

    public UILabel LevelLable;

    public UISprite LevelSprite;

    public Transform LevelLight;

    public UI2DSprite SelectedTeam;

    public UITweener avatrActivator;

    public GameObject ChangePassButton;

    public UIPlayTween InputBoxActivator;

    /// <summary>
    /// Captured in OnEnable before SetData runs, because SetData reads the nickname and username
    /// from it before refreshing it on its last line.
    /// </summary>
    private UserModel profileData;

    public GameObject ChangePassLable;

    public GameObject ChangePassObj;

    public GameObject logoutButton;

    public GameObject UnsubscribeButton;

    public UIPlayTween ChangePassActivator;

    public UILabel[] PassLables;

    private Package Pkg;

    // Methods
    private void OnEnable()
    {
        ChangePassButton.SetActive(false);
        // Logout is offered only to non-guests, and unsubscribe only to non-guests who also have a
        // package.
        logoutButton.SetActive(!LoginAgentController.Instance.IsGuest);
        UnsubscribeButton.SetActive(PublicManager.Instance.HavePackage && !LoginAgentController.Instance.IsGuest);
        profileData = PublicManager.Instance.ProfileData;
        // The avatar tween is rewound and its object hidden so the picker starts closed each time
        // the screen opens.
        avatrActivator.ResetToBeginning();
        avatrActivator.gameObject.SetActive(false);
        SetData();
        if (Market.mymarket is HamrahAvalMarket)
        {
            ChangePassLable.SetActive(false);
            ChangePassObj.SetActive(false);
        }
    }

    /// <summary>
    /// TorvevanMarket loads the avatar as a 2D sprite from Resources under "Flags/", while other
    /// markets set the atlas sprite by the same name; only one of the two images is left active.
    /// </summary>
    public void SetAvatar(int avatarId)
    {
        if (Market.mymarket is TorvevanMarket)
        {
            ProfileImage.gameObject.SetActive(false);
            TorvevanProfileImage.gameObject.SetActive(true);
            TorvevanProfileImage.sprite2D = Resources.Load<Sprite>("Flags/" + AvatarList.AvatarName[avatarId]);
        }
        else
        {
            TorvevanProfileImage.gameObject.SetActive(false);
            ProfileImage.gameObject.SetActive(true);
            ProfileImage.spriteName = AvatarList.AvatarName[avatarId];
        }
    }

    public void SetData()
    {
        SetAvatar(PublicManager.Instance.Parameters2.AvatarId.LocalValue);
        WinStreak.text = PublicManager.Instance.Parameters2.WinCycle.LocalValue.ToString();
        if (PublicManager.Instance.Parameters2.TotalMatch.LocalValue != 0)
        {
            // Integer division rounds the percentage down. For example, 7 wins in 9 matches gives
            // 700 / 9 = 77, shown as "77%". The zero check avoids dividing by zero before any
            // match is played.
            WinPercentLable.text = (PublicManager.Instance.Parameters2.TotalWin.LocalValue * 100 / PublicManager.Instance.Parameters2.TotalMatch.LocalValue) + "%";
        }
        else
        {
            WinPercentLable.text = "0%";
        }
        // National-league teams use the plain flag name; any other team loads the "_Home" variant
        // of its name.
        if (TeamsList.IsInLeague(LeagueType.National, PublicManager.Instance.Parameters2.SelectedTeam.LocalValue))
        {
            SelectedTeam.sprite2D = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(PublicManager.Instance.Parameters2.SelectedTeam.LocalValue).TeamName);
        }
        else
        {
            SelectedTeam.sprite2D = Resources.Load<Sprite>("Flags/" + TeamsList.GetTeamData(PublicManager.Instance.Parameters2.SelectedTeam.LocalValue).TeamName + "_Home");
        }
        TotalCoinWinsLable.text = PublicManager.Instance.Parameters2.TotalCoin.LocalValue.ToString();
        TournamentWonLable.text = PublicManager.Instance.Parameters2.TorWin.LocalValue.ToString();
        TotalMatches.text = PublicManager.Instance.Parameters2.TotalMatch.LocalValue.ToString();
        TotalSkillWon.text = PublicManager.Instance.Parameters2.TotalSkillsWon.LocalValue.ToString();
        LevelSprite.fillAmount = PublicManager.Instance.GetLevelCounter();
        // When SetData is called without OnEnable, the names shown come from the ProfileData
        // captured earlier, and the refresh below only affects the next call.
        ProfileNameLable.text = profileData.Nickname;
        IdLable.text = "ID: " + profileData.Username;
        LevelLable.text = PublicManager.Instance.Parameters2.Level.LocalValue.ToString();
        profileData = PublicManager.Instance.ProfileData;
    }

    public void ShowInput()
    {
        InputBoxActivator.Play(true);
    }

    public void HideInput()
    {
        InputBoxActivator.Play(false);
    }

    public void Logout()
    {
        DialogBoxUI.Show(Localization.Get("LogoutQuestion"), DialogBoxButton.YesNo, delegate (bool stat)
        {
            if (stat)
            {
                // The login screen is requested before the connection is dropped and the session
                // logged out; the follow-up screen then depends on the market type, and any other
                // type gets no extra step.
                Market.mymarket.showLoginRegester();
                PublicManager.Instance.PhotonConnectionController.Disconnect();
                VelroraKit.Instance.LogOut();
                if (Market.mymarket is TorvevanMarket)
                {
                    PublicManager.Instance.ShowSubscriptionTutorial(Market.mymarket.showLoginRegester);
                }
                else if (Market.mymarket is HamrahAvalMarket || Market.mymarket is HAMRAHJAAMMarket)
                {
                    PublicManager.Instance.ShowSubscriptionTutorial(LoginAgentController.Instance.ShowRegisterInStart);
                }
                else if (Market.mymarket is cafeBazaarMarket)
                {
                    LoginAgentController.Instance.ShowRegisterInStart();
                }
                // The login button is refreshed for every market type once the user confirms.
                SimpleContorller.Instance.SetLoginButton();
            }
        }, false);
    }

    public void UnSubscribe()
    {
        Market.mymarket.UnSubscribe();
    }

    private void cancelPackage()
    {
        Market.mymarket.cancelPackage();
    }

    public void CancelSubsctibleCallback(bool status, string response, string error_message, int code)
    {
        if (status)
        {
            // The follow-up runs only after the user dismisses the success dialog. Two market
            // types log out and open a sign-in flow, and all others run OnEnable again so the
            // buttons reflect the new package state.
            DialogBoxUI.Show(Localization.Get("UnSubscriptionSuccesfulPrompt"), DialogBoxButton.Ok, delegate (bool stat)
            {
                if (Market.mymarket is TorvevanMarket)
                {
                    PublicManager.Instance.PhotonConnectionController.Disconnect();
                    VelroraKit.Instance.LogOut();
                    PromptContorller.Instance.Hide();
                    PublicManager.Instance.ShowSubscriptionTutorial(Market.mymarket.showLoginRegester);
                }
                else if (Market.mymarket is HAMRAHJAAMMarket)
                {
                    PublicManager.Instance.PhotonConnectionController.Disconnect();
                    VelroraKit.Instance.LogOut();
                    PromptContorller.Instance.Hide();
                    PublicManager.Instance.ShowSubscriptionTutorial(LoginAgentController.Instance.ShowRegisterInStart);
                }
                else
                {
                    OnEnable();
                }
                SimpleContorller.Instance.SetLoginButton();
            }, false);
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("UnSubscriptionNotSuccesfulPrompt"), DialogBoxButton.Ok, null, false);
        }
    }

    public void GetPackageListCallBack(bool status, List<Package> response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);
        if (status)
        {
            // Only the first package is used: its CanBuy value is stored as HavePackage, and that
            // same package is sent for cancellation.
            Debug.logger.Log("CanBuy: " + response[0].CanBuy);
            PublicManager.Instance.HavePackage = response[0].CanBuy;
            Pkg = response[0];
            VelroraKit.Instance.CancelPackage(Pkg, CancelSubsctibleCallback, true, true);
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("UnSubscriptionNotSuccesfulPrompt"), DialogBoxButton.Ok, null, false);
        }
    }

    public void ChangeNickName()
    {
        // A rename is allowed only while the nickname, ignoring case, is "guest"; any other
        // nickname gets a message that it can be changed only once.
        if (PublicManager.Instance.ProfileData.Nickname.ToLower() == "guest")
        {
            Market.mymarket.ChangeNickName();
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("OnceChangeNickName"), DialogBoxButton.Ok, null, false);
        }
    }

    public void ResetFields()
    {
        for (int i = 0; i < PassLables.Length; i++)
        {
            PassLables[i].text = string.Empty;
            // Both the shown label and the value of the UIInput above it are cleared, so the text
            // does not come back from the input.
            PassLables[i].GetComponentInParent<UIInput>().value = string.Empty;
        }
    }

    public void ChangeNickNameCallback(bool status, UserModel response, string error_message, int code)
    {
        // The profile is reloaded from local data and the screen and HUD name refreshed whether or
        // not the change succeeded; the result is shown only after that.
        PublicManager.Instance.ProfileData = VelroraKit.Instance.getLocalProfileData();
        OnEnable();
        MainMenuHUDContoroller.instance.UserNameLable.text = PublicManager.Instance.ProfileData.Nickname;
        LoaingPanel.Instance.HideLoading();
        if (status)
        {
            DialogBoxUI.Show(Localization.Get("ChangeNickNmaeSuccesfull"), DialogBoxButton.Ok, null, false);
        }
        else
        {
            DialogBoxUI.Show(error_message, DialogBoxButton.Ok, null, false);
        }
    }
}
