/*
 * Shows the interstitial ad through the shared AMInterstitial.Instance, with Load and Show buttons
 * and a status label that echoes SDK events. Both Awake and Start call InitializeInterstitial,
 * whose null check makes sure the handlers are subscribed only once. OnDestroy removes the same
 * five handlers so the shared instance stops calling into this destroyed component. Show is
 * refused until the SDK reports that an ad is loaded. Status text is marshalled to the main thread
 * only on Android and written directly on other platforms.
 */
using System;
using Appmediation.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InterstitialSampleScript : MonoBehaviour {

    private AMInterstitial interstitial;
    public Text statusLabel;
    private bool isLoaded;
    public Dropdown dropDown;


    private void Awake() {
        UnityThread.initUnityThread();
        // Called here as well as in Start so the events are wired as early as possible; the null
        // check turns the second call into a no-op.
        InitializeInterstitial();
    }

    private void OnDestroy() {
        // Relies on Awake having set interstitial, and mirrors SubscribeToEvents handler for
        // handler.
        UnsubscribeFromEvents();
    }

    // Use this for initialization
    void Start () {
        statusLabel = GameObject.Find("Status Label").GetComponent<Text>();
        InitializeInterstitial();
    }

    public void InitializeInterstitial() {
        if (interstitial == null) {
            interstitial = AMInterstitial.Instance;
            SubscribeToEvents();
        }
    }
    
    /// <summary>
    /// Calling this twice would attach each handler twice and double every status update, so it is
    /// only reached through InitializeInterstitial's null check.
    /// </summary>
    public void SubscribeToEvents() {
        interstitial.OnAdDidLoad += HandleOnAdDidLoad;
        interstitial.OnAdDidFailToLoad += HandleOnAdDidFailToLoad;
        interstitial.OnAdDidShow += HandleOnAdDidShow;
        interstitial.OnAdDidClick += HandleOnAdDidClick;
        interstitial.OnAdDidClose += HandleOnAdDidClose;
    }

    public void UnsubscribeFromEvents() {
        interstitial.OnAdDidLoad -= HandleOnAdDidLoad;
        interstitial.OnAdDidFailToLoad -= HandleOnAdDidFailToLoad;
        interstitial.OnAdDidShow -= HandleOnAdDidShow;
        interstitial.OnAdDidClick -= HandleOnAdDidClick;
        interstitial.OnAdDidClose -= HandleOnAdDidClose;
    }
    
	public void LoadInterstitial() {
        interstitial.LoadAd();
        UpdateStatusLabelText("Loading interstitial..");
    }
	
    public void ShowInterstitial() {
        // Asks the SDK rather than tracking load state locally; without a loaded ad, only the
        // label changes.
        if (interstitial.IsLoaded()) {
            interstitial.Show();
            UpdateStatusLabelText("Showing interstitial.");
        } else {
            UpdateStatusLabelText("Interstitial is not loaded.");
        }
    }

    void HandleOnAdDidLoad(object sender, EventArgs args) {
        UpdateStatusLabelText("Interstitial loaded.");
    }

    void HandleOnAdDidFailToLoad(object sender, AMFailedToLoadEventArgs args) {
        UpdateStatusLabelText("Interstitial failed to load.");
    }
    void HandleOnAdDidClick(object sender, EventArgs args) {
        UpdateStatusLabelText("Interstitial clicked.");
    }

    void HandleOnAdDidShow(object sender, EventArgs args) {
        UpdateStatusLabelText("Interstitial shown.");
    }

    void HandleOnAdDidClose(object sender, EventArgs args) {
        UpdateStatusLabelText("Interstitial closed.");
    }
    
    void UpdateStatusLabelText(string newText) {

        Debug.Log("<AM> Status update: '" + newText + "'");

        // On Android, events may be raised off the main thread, so the label write is deferred
        // with UnityThread when needed; elsewhere the label is set immediately.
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
            // Value 0 does nothing, 1 to 4 load the sample scenes, and anything else only logs.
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
