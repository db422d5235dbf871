/*
 * Handles the UI side of a rewarded video button: loading and blocker panels, an error dialog, and
 * granting a reward that alternates between two economy entries. A successful grant plays the coin
 * or medal animation and switches the next reward type. The video button's animation can be
 * switched between medal and money frames; when it finishes it stops both reward animations and
 * makes the button clickable again.
 */
using DialogBoxSystem;
using UnityEngine;

public class NetworkAdsAction : MonoBehaviour
{
    /// <summary>
    /// True grants SubscriptionData entry 2 and false entry 3; the flag flips after each successful
    /// grant.
    /// </summary>
    private bool isCoin;
    public UISpriteAnimation btnVideo;
    public UISpriteAnimation btnCoin;
    public UISpriteAnimation btnMedal;
    // Start is called before the first frame update
    public void Start()
    {
        isCoin = true;
    }

    /// <summary>
    /// Rewinds and stops both reward animations, drops the video animation's finish handlers and
    /// makes the video button clickable again.
    /// </summary>
    public void DisableUISpriteAnimation()
    {
        
        btnCoin.ResetToBeginning();
        btnMedal.ResetToBeginning();
        
        btnCoin.enabled = false;
       
        btnMedal.enabled = false;
        btnVideo.onFinished.Clear();
        
        btnVideo.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Disabling, changing the frame prefix and re-enabling restarts the animation with the new
    /// frames; Set replaces any previous finish handler.
    /// </summary>
    public void SetVideoIntoMedalAnimation()
    {
        btnVideo.ResetToBeginning();
        btnVideo.enabled = false;
        btnVideo.namePrefix = "videoMedal_";
        EventDelegate.Set(btnVideo.onFinished, () => { 
            DisableUISpriteAnimation();
        });
        btnVideo.enabled = true;
    }
    public void SetVideoIntoCoinAnimation()
    {
        btnVideo.ResetToBeginning();
        btnVideo.enabled = false;
        btnVideo.namePrefix = "videoMoney_";
        EventDelegate.Set(btnVideo.onFinished, () => { 
            DisableUISpriteAnimation();
        });
        btnVideo.enabled = true;
    }
    
    public void OnLoad()
    {
        LoaingPanel.Instance.ShowLoading();
        SimpleContorller.Instance.EnableBlocker();
    }
    public void OnClose()
    {
        SimpleContorller.Instance.DisableBlocker2();
        LoaingPanel.Instance.HideLoading();
    }
    
    /// <summary>
    /// The dialog's OK runs OnClose, which removes the blocker and loading panel that OnLoad
    /// showed.
    /// </summary>
    public void OnError()
    {
        DialogBoxUI.Show(Localization.Get("NoViedoAds"), DialogBoxButton.Ok, (stat) => { OnClose(); },
            false);
    }
    
    /// <summary>
    /// Blocks input and shows loading while the purchase runs.
    /// </summary>
    public void Reward()
    {
        LoaingPanel.Instance.ShowLoading();
        SimpleContorller.Instance.EnableBlocker();
        Economy economy = isCoin ? PublicManager.Instance.SubscriptionData[2].economy : PublicManager.Instance.SubscriptionData[3].economy;
        PurchaseController.Instance.BuyItem(economy, -1, null, null, EconomyMessageBoxType.Silence,
            (getStatus) =>
            {
                
                if (getStatus)
                {
                    SimpleContorller.Instance.DisableBlocker2();
                    LoaingPanel.Instance.HideLoading();
                    // The video button stays unclickable until DisableUISpriteAnimation runs.
                    btnVideo.GetComponent<BoxCollider>().enabled = false;
                    if (isCoin)
                    {
                        btnCoin.enabled = true;
                        Debug.Log("Reward 300 Coin !!");
                    }
                    else
                    {
                        btnMedal.enabled = true;
                        Debug.Log("Reward 2 Medal !!");
                    }

                    isCoin = !isCoin;
                }
                else
                {
                    // On failure the dialog's OK button removes the blocker and the loading panel.
                    DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok, (stat) => { OnClose(); },
                        false);
                }
                
            });
    }
}
