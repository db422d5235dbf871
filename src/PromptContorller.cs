/*
 * Drives one prompt window that holds several alternative panels: subscription, register, news,
 * friend requests, invite rows, rules, no-internet and special offer. Each Show method calls
 * PreparePanel so that only the chosen panel is active, then opens the window through the current
 * market object if it is not already active. Hide closes the window by playing the Activator tween
 * with false. The subscription flow runs through callbacks: the package-list result stores the
 * first package in Pkg, the subscribe callback hands that Pkg to the market, and the verify
 * callback grants the subscription item.
 */
using TordeLix;

using System;
using Random = System.Random;
using UnityEngine;
using Sirenix.OdinInspector;
using Modules.L10n;
using TordeLix.MessageBox;
public class PromptContorller : MonoBehaviour
{
	private static PromptContorller instance;
	public static PromptContorller Instance
    {
		get
        {
			// Unity's overloaded null check also treats a destroyed component as null, so the
			// instance is looked up again by its scene path. If no object exists at that path,
			// Find returns null and the GetComponent call throws.
			if (instance == null)
				instance = GameObject.Find("dont destroy/UI Root (2)/prompts panel").GetComponent<PromptContorller>();
			return instance;
		}
		set
        {
			instance = value;
		}
	}
	public GameObject SubscriptionPanel;
    public UISprite SubscriptionPanelLogo;

    public GameObject NewsPanel;
    public GameObject RegisterPanel;
    public GameObject FriendRequestPanel;
    public GameObject InviteRowsPanel;
    public GameObject VasRulesPanel;
    public GameObject NoInternetPanel;
    public GameObject SpecialOfferPanel;
    public UIPlayTween Activator;

    /// <summary>
    /// Set by GetPackageListCallBack and read by SubsctibePackageCallback, so the package list must
    /// arrive before a subscribe callback or the market receives null.
    /// </summary>
    private Package Pkg;

    public GameObject SubscribeButton;

    public UILabel SubcribeDescription;
    public UILabel RegisterDescription;
    public UILabel SpecialOfferDescription;
    public UILabel SpecialOfferCountDown;

    /// <summary>
    /// Set by ShowNoInternet and invoked by Retry and DontTry, so those two need ShowNoInternet to
    /// have run first.
    /// </summary>
    private Action<bool> NoInternetcallback;

    /// <summary>
    /// Each value selects exactly one panel field in PreparePanel.
    /// </summary>
    public enum PanelNamesEnum
    {
        Subscribe,
        News,
        Register,
        FriendRequest,
        InviteRow,
        VasRules,
        NoInternet,
        SpecialOffer
    }

    void Start()
	{
		// The window starts hidden, and the Show methods test activeSelf to decide whether the
		// opening call is still needed.
		this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Show prompt panel
    /// </summary>
    [Button]
    public void Show()
    {
        Market.mymarket.PromptContorller_Show();
    }
    /// <summary>
    /// Hide prompt panel
    /// </summary>
    [Button]
    public void Hide()
    {
        if (NewsPanel.activeSelf)
        {
            // Closing while news is showing puts the news button back through SimpleContorller
            // before the tween runs.
            SimpleContorller.Instance.ShowNewsButton();
        }
        Activator.Play(false);
    }

	/// <summary>
    /// Show Subscription panel
    /// </summary>
	public void ShowSubscription()
    {
            PreparePanel(PanelNamesEnum.Subscribe);
            PublicManager.Instance.SetNextTimePrompSubsribe();
            // Switching panels while the window is already open only swaps its content, without
            // calling Show again.
            if (!this.gameObject.activeSelf)
            {
                Show();
            }

	}
	/// <summary>
	/// Show vas rules panel
	/// </summary>
	public void ShowVasRules()
	{
		PreparePanel(PanelNamesEnum.VasRules);
		if( !this.gameObject.activeSelf ) {
			Show();
		}
	}

    /// <summary>
    /// Exactly one panel stays active.
    /// </summary>
    private void PreparePanel(PanelNamesEnum panel)
    {
        // A new PanelNamesEnum value needs a matching panel and SetActive line here, or showing it
        // leaves every panel hidden.
        SubscriptionPanel.SetActive(panel == PanelNamesEnum.Subscribe);
        NewsPanel.SetActive(panel == PanelNamesEnum.News);
        RegisterPanel.SetActive(panel == PanelNamesEnum.Register);
        FriendRequestPanel.SetActive(panel == PanelNamesEnum.FriendRequest);
        InviteRowsPanel.SetActive(panel == PanelNamesEnum.InviteRow);
        VasRulesPanel.SetActive(panel == PanelNamesEnum.VasRules);
        NoInternetPanel.SetActive(panel == PanelNamesEnum.NoInternet);
        SpecialOfferPanel.SetActive(panel == PanelNamesEnum.SpecialOffer);
    }

    /// <summary>
    /// Show register panel
    /// </summary>
	public void ShowRegister()
    {
        PreparePanel(PanelNamesEnum.Register);
        PublicManager.Instance.SetNextTimePrompRegister();
        if (!this.gameObject.activeSelf)
        {
            Show();
        }
    }
    /// <summary>
    /// Show news
    /// </summary>
    public void ShowNews()
    {
        PreparePanel(PanelNamesEnum.News);
        if (!this.gameObject.activeSelf)
        {
            Show();
        }
    }

	/// <summary>
    /// Show friend requests
    /// </summary>
	public void ShowFriendRequests() {
		PreparePanel(PanelNamesEnum.FriendRequest);
		if( !this.gameObject.activeSelf ) {
			Show();
		}
	}

    public void ShowNoInternet(Action<bool> callback)
    {
        NoInternetcallback = callback;
        PreparePanel(PanelNamesEnum.NoInternet);
        // Unlike the other Show methods, this calls Show even when the window is already active.
        Show();
    }
    public void Retry()
    {
        // Passes true so the caller can try again, while DontTry passes false; both then close the
        // window.
        NoInternetcallback(true);
        Hide();
    }
    public void DontTry()
    {
        NoInternetcallback(false);
        Hide();
    }

    public void ShowInviteRows()
    {
        PreparePanel(PanelNamesEnum.InviteRow);
        if (!this.gameObject.activeSelf)
        {
            Show();
        }
    }


    /// <summary>
    /// Perform package subscribe and buy process
    /// </summary>
    public void SubscriptionOk()
    {
        // Runs before the guest check, so guests and logged-in users both reschedule the
        // subscription prompt.
        PublicManager.Instance.SetNextTimePrompSubsribe();

        if (!LoginAgentController.Instance.IsGuest)
        {
            Market.mymarket.PromptContorller_SubscriptionOk();
            // The loading indicator is hidden later by the subscribe or verify callbacks.
            LoaingPanel.Instance.ShowLoading();
        }
        else
        {
            Hide();
            // Guests get a not-logged-in dialog whose callback does nothing with the answer.
            DialogBoxUI.Show(Localization.Get("NotLogin"), DialogBoxButton.YesNo,
                (bool stat) =>{ if (stat){}}, false);
        }

    }

    #region subscribe package Process
    /// <summary>
    /// Get Package from TordeLix
    /// </summary>
    public void Sub_GetPackageList()
    {
        Singleton<VelroraKit>.Instance.GetPackageList(GetPackageListCallBack, true, true);
    }
	/// <summary>
    /// Callback after GetPackageList
    /// </summary>
    /// <param name="status"></param>
    /// <param name="response"></param>
    /// <param name="error_message"></param>
    /// <param name="code"></param>
    private void GetPackageListCallBack(bool status, System.Collections.Generic.List<Package> response, string error_message, int code)
    {
        Debug.logger.Log(status);
        Debug.logger.Log(error_message);

        if (status)
        {
            // On success only the first package is used, so the list must hold at least one entry.
            Debug.logger.Log("CanBuy: " + response[0].CanBuy);
            // A package that can no longer be bought counts as owned; for example, CanBuy false
            // sets HavePackage true.
            PublicManager.Instance.HavePackage = !response[0].CanBuy;
            Pkg =  response[0];
            Market.mymarket.GetPackageListCallBack(Pkg);
        }
        else
        {
            // On failure the game switches to offline mode once the dialog is dismissed.
            DialogBoxUI.Show(Localization.Get("SubscriptionNotSuccesfulPrompt"), DialogBoxButton.Ok, (bool stat)=>
            {
                PublicManager.Instance.InitOfflineMode();
            }, false);
        }
    }
	/// <summary>
    /// Callback after SubsctibePackage 
    /// </summary>
    /// <param name="status"></param>
    /// <param name="response"></param>
    /// <param name="error_message"></param>
    /// <param name="code"></param>
    public void SubsctibePackageCallback(bool status, string response, string error_message, int code)
    {
        // The login button is refreshed whatever the outcome.
        SimpleContorller.Instance.SetLoginButton();
        if (status)
        {
            Debug.logger.Log(status);
            Debug.logger.Log(error_message);
            Debug.logger.Log(response);
            LoaingPanel.Instance.HideLoading();

            Market.mymarket.SubsctibePackageCallback(Pkg);
        }
        else
        {
            // On failure, loading stays visible until the user dismisses the dialog.
            DialogBoxUI.Show(Localization.Get("SubscriptionNotSuccesfulPrompt"), DialogBoxButton.Ok, (bool stat) =>
            {
                LoaingPanel.Instance.HideLoading();
            }, false);
        }
    }

    public void VerifySubsctibeCallback(bool status, UserModel response, string error_message, int code)
    {
        // Only these two market types act on verification; for any other market this callback does
        // nothing.
        if (Market.mymarket is TorvevanMarket || Market.mymarket is HamrahAvalMarket)
        {
            Debug.logger.Log(response);
            Debug.logger.Log(error_message);

            if (status)
            {
                // Grants the subscription by buying the economy item of the first SubscriptionData
                // entry, with a silent message box.
                PurchaseController.Instance.BuyItem(PublicManager.Instance.SubscriptionData[0].economy,
                    -1, null, null,
                    EconomyMessageBoxType.Silence,
                                        (bool perchStatus) =>
                                        {
                                            // Only a successful purchase marks the package as
                                            // owned, closes this window and the input box, and
                                            // shows the success dialog.
                                            if (perchStatus)
                                            {
                                                PublicManager.Instance.HavePackage = true;
                                                Hide();
                                                InputBoxUI.Instance.Hide();
                                                SimpleContorller.Instance.SetLoginButton();
                                                LoaingPanel.Instance.HideLoading();

                                                DialogBoxUI.Show(Localization.Get("SubscriptionSuccesfulPrompt"), DialogBoxButton.Ok, null, false);
                                            }
                                        });
            }
            else
            {
                // Here loading is hidden before the failure dialog appears, and the dialog's
                // callback is empty.
                LoaingPanel.Instance.HideLoading();
                DialogBoxUI.Show(Localization.Get("SubscriptionNotSuccesfulPrompt"), DialogBoxButton.Ok, (bool stat) =>
                {
                }, false);
            }
        }
    }


    #endregion
    /// <summary>
    /// reset the time of shown and hide panel 
    /// </summary>
    public void SubscriptionCancel()
    {
        // Declining reschedules the subscription prompt before the window closes.
        PublicManager.Instance.SetNextTimePrompSubsribe();
        Hide();
    }
    /// <summary>
    /// Reset time of show and show register panel after click on OK
    /// </summary>
    public void RegisterOk()
    {
        PublicManager.Instance.SetNextTimePrompRegister();

        // Accepting opens the register screen in the menu, then closes this window.
        LoginAgentController.Instance.ShowRegisterInMenu(true);
        Hide();
    }
    /// <summary>
    /// Reset time of show after click to cancel 
    /// </summary>
    public void RegisterCancel()
    {
        // Cancelling reschedules the register prompt in the same way accepting does.
        PublicManager.Instance.SetNextTimePrompRegister();
        Hide();
    }

    /// <summary>
    /// Shows the special offer panel; PreparePanel switches it on and hides every other panel.
    /// </summary>
    public void ShowSpecialOffer()
    {

        PreparePanel(PanelNamesEnum.SpecialOffer);
        if (!this.gameObject.activeSelf)
        {
            Show();
        }
    }

    public void BuySpecialOffer()
    {
        Debug.logger.Log("connect to market and buy package");
    }
}
