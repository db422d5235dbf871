/*
 * Drives a single AMBanner from UI buttons and two position toggles, and reports each step and SDK
 * event in a status label. Start looks up the label and toggles by object name. The toggle
 * callbacks set settingsChanged, and LoadBanner reads it to decide whether to rebuild the banner
 * at the new position. The banner field is shared by every button handler: LoadBanner creates it,
 * and DestroyBanner and SceneChange clear it. UpdateStatusLabelText writes the label directly on
 * the main thread and otherwise queues the write through UnityThread.
 */
using System;
using Appmediation.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BannerSampleScript : MonoBehaviour {

    private AMBanner banner;

    public Text     statusLabel;
    public Dropdown dropDown;

    bool settingsChanged;
    public Toggle bannerTop, bannerBottom;

    
    private void Awake() {
        // Called in Awake so UnityThread is set up before Start and before any status update can
        // need to defer to it.
        UnityThread.initUnityThread();
    }

    void Start() {
        statusLabel = GameObject.Find("Status Label").GetComponent<Text>();
        bannerTop = GameObject.Find("TOP").GetComponent<Toggle>();
        bannerBottom = GameObject.Find("BOTTOM").GetComponent<Toggle>();

    }

    public void LoadBanner() {

        // Loading needs at least one position selected; with both toggles off the method stops
        // here and creates nothing.
        if (bannerTop.isOn == false && bannerBottom.isOn == false)
        {
            UpdateStatusLabelText("Please select banner position.");
            return;
        }

        // A position change cannot be applied to an existing banner, so the old one is hidden,
        // destroyed and dropped, and a new one is built below.
        if (settingsChanged && banner != null) {
            banner.Hide();
            banner.Destroy();
            banner = null;
        }

        if (banner == null) {
            // Bottom takes precedence: with BOTTOM on the banner goes to the bottom whatever TOP
            // says, and with only TOP on it goes to the top.
            banner = new AMBanner(bannerBottom.isOn == true ? AMBanner.Position.BOTTOM : AMBanner.Position.TOP);
            // Handlers are attached only when a banner is created, so repeated loads of the same
            // banner do not stack duplicate subscriptions.
            banner.OnAdDidLoad       += HandleOnAdDidLoad;
            banner.OnAdDidFailToLoad += HandleOnAdDidFailToLoad;
            banner.OnAdDidShow       += HandleOnAdDidShow;
            banner.OnAdDidClick      += HandleOnAdDidClick;
        }
        
        banner.LoadAd();
        UpdateStatusLabelText("Loading banner.");
        // Cleared so the next load reuses this banner unless a toggle changes again.
        settingsChanged = false;
    }

    public void ShowBanner() {
        if (banner != null) {
            banner.Show();
            UpdateStatusLabelText("Showing banner.");
        } else {
            UpdateStatusLabelText("Please load first.");
        }
    }

    public void HideBanner() {
        if (banner != null) {
            banner.Hide();
            UpdateStatusLabelText("Banner is hidden.");
        } else {
            UpdateStatusLabelText("No banners to hide.");
        }
    }

    public void DestroyBanner() {
        if (banner != null) {
            banner.Destroy();
            // Nulling the field makes the next LoadBanner build a fresh banner, and makes Show and
            // Hide report that nothing is loaded.
            banner = null;
            UpdateStatusLabelText("Banner is destroyed.");
        } else {
            UpdateStatusLabelText("No banners to destroy.");
        }
    }

    void HandleOnAdDidLoad(object sender, EventArgs args) {
        UpdateStatusLabelText("Banner loaded.");
    }

    void HandleOnAdDidFailToLoad(object sender, AMFailedToLoadEventArgs args) {
        UpdateStatusLabelText("Banner failed to load.");
    }

    void HandleOnAdDidClick(object sender, EventArgs args) {
        UpdateStatusLabelText("Banner clicked.");
    }

    void HandleOnAdDidShow(object sender, EventArgs args) {
        UpdateStatusLabelText("Banner shown.");
    }
    
    // banner position toggles
    public void BannerTopValueChanged(Toggle toggle) {
        settingsChanged = true;
        bannerTop = toggle;
        // Keeps the toggles opposite: turning TOP on forces BOTTOM off, and turning TOP off forces
        // BOTTOM on.
        if (bannerBottom != null) {
            if (bannerTop.isOn) {
                bannerBottom.isOn = false;
            } else {
                bannerBottom.isOn = true;
            }
        }
    }
    public void BannerBottomValueChanged(Toggle toggle) {
        settingsChanged = true;
        bannerBottom = toggle;
        if (bannerTop != null) {

            if (bannerBottom.isOn) {
                bannerTop.isOn = false;
            } else {
                bannerTop.isOn = true;
            }
        }
    }

    void UpdateStatusLabelText(string newText) {

        Debug.Log("<AM> Status update: '" + newText + "'");
        Action setText = () => statusLabel.text = newText;
        // SDK callbacks may arrive off the main thread, and the label can only be written on it;
        // off-thread calls queue the captured write for the next Update.
        if (UnityThread.isMainThread()) {
            setText();
        } else {
            UnityThread.executeInUpdate(setText);
        }
    }

    // scene change
    public void SceneChange(int scene)
    {
        // The banner is destroyed before any scene load so it does not stay on screen in the next
        // scene.
        DestroyBanner();
        switch (scene)
        {
            // Value 0 deliberately does nothing, and values outside 0 to 4 only log.
            case 0:
                // loading
                break;
            case 1:
                SceneManager.LoadScene("SDKSetupSampleScene");
                break;
            case 2:
                SceneManager.LoadScene("BannerSampleScene");
                break;
            case 3:
                SceneManager.LoadScene("InterstitialSampleScene");
                break;
            case 4:
                SceneManager.LoadScene("RewardedVideoSampleScene");
                break;
            default:
                Debug.Log("No scene");
                break;
        }
    }

    private void OnDestroy()
    {
    }
}
