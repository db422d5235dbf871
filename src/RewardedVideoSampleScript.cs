/*
 * Runs the rewarded video ad through the shared AMRewarded.Instance, with Load and Show buttons
 * and a status label that reports SDK events, including the reward granted. InitializeRewarded is
 * called from both Awake and Start, and its null check keeps the six handlers from being
 * subscribed twice. OnDestroy removes those handlers so the shared instance stops calling into the
 * destroyed component. Show is allowed only once the SDK says an ad is loaded. On Android, status
 * writes made off the main thread are deferred to it through UnityThread.
 */
using System;
using Appmediation.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RewardedVideoSampleScript : MonoBehaviour {

    private AMRewarded rewarded;
    public Text statusLabel;
    private bool isLoaded;
    public Dropdown dropDown;

    void Awake() {
        UnityThread.initUnityThread();
        // The earliest point at which events get wired; the repeat call in Start finds rewarded
        // already set and does nothing.
        InitializeRewarded();
    }

    void OnDestroy() {
        // Relies on Awake having assigned rewarded, and removes exactly the six handlers that were
        // added.
        UnsubscribeFromEvents();
    }

    // Use this for initialization
    void Start() {
        statusLabel = GameObject.Find("Status Label").GetComponent<Text>();
        InitializeRewarded();
    }

    public void InitializeRewarded() {
        if (rewarded == null) {
            rewarded = AMRewarded.Instance;
            SubscribeToEvents();
        }
    }

    /// <summary>
    /// Not guarded itself, so a direct second call would attach every handler twice;
    /// InitializeRewarded's null check is what prevents that.
    /// </summary>
    public void SubscribeToEvents() {
        rewarded.OnAdDidLoad += HandleOnAdDidLoad;
        rewarded.OnAdDidFailToLoad += HandleOnAdDidFailToLoad;
        rewarded.OnAdDidShow += HandleOnAdDidShow;
        rewarded.OnAdDidClick += HandleOnAdDidClick;
        rewarded.OnAdDidClose += HandleOnAdDidClose;
        rewarded.OnAdDidCompleteWithReward += HandleOnAdDidCompleteWithReward;
    }


    public void UnsubscribeFromEvents() {
        rewarded.OnAdDidLoad -= HandleOnAdDidLoad;
        rewarded.OnAdDidFailToLoad -= HandleOnAdDidFailToLoad;
        rewarded.OnAdDidShow -= HandleOnAdDidShow;
        rewarded.OnAdDidClick -= HandleOnAdDidClick;
        rewarded.OnAdDidClose -= HandleOnAdDidClose;
        rewarded.OnAdDidCompleteWithReward -= HandleOnAdDidCompleteWithReward;
    }

    public void LoadRewarded() {
        rewarded.LoadAd();
        UpdateStatusLabelText("Loading rewarded.");
    }

    public void ShowRewarded() {
        // Relies on the SDK's loaded state rather than on any local flag; when nothing is loaded,
        // only the label is updated.
        if (rewarded.IsLoaded()) {
            rewarded.Show();
            UpdateStatusLabelText("Showing rewarded.");
        } else {
            UpdateStatusLabelText("Rewarded is not loaded.");
        }
    }

    void HandleOnAdDidLoad(object sender, EventArgs args) {
        UpdateStatusLabelText("Rewarded loaded.");
    }

    void HandleOnAdDidFailToLoad(object sender, AMFailedToLoadEventArgs args) {
        UpdateStatusLabelText("Rewarded failed to load.");
    }

    void HandleOnAdDidClick(object sender, EventArgs args) {
        UpdateStatusLabelText("Rewarded clicked.");
    }

    void HandleOnAdDidShow(object sender, EventArgs args) {
        UpdateStatusLabelText("Rewarded shown.");
    }

    void HandleOnAdDidClose(object sender, EventArgs args) {
        UpdateStatusLabelText("Rewarded closed.");
    }

    void HandleOnAdDidCompleteWithReward(object sender, AMRewardEventArgs args) {
        // The reward amount and currency come from the event arguments, so the message shows
        // whatever the SDK reports for that completion.
        UpdateStatusLabelText("Rewarded completed. " + args.Amount + " " + args.Currency + " received.");
    }

    void UpdateStatusLabelText(string newText) {

        Debug.Log("<AM> Status update: '" + newText + "'");

        // Only on Android is the label write checked for the main thread and queued for Update
        // when needed; other platforms assign the text directly.
        if (Application.platform == RuntimePlatform.Android) {
            Action setText = () => statusLabel.text = newText;
            if (UnityThread.isMainThread()) {
                setText();
            } else {
                UnityThread.executeInUpdate(setText);
            }
        } else {
            statusLabel.text = newText;
        }
    }

    // scene change
    public void SceneChange(int scene) {
        switch (scene) {
            // Value 0 is ignored, 1 to 4 each load one sample scene by name, and any other value
            // only logs.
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
}
