using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Appmediation.Api;

/// <summary>
/// Setup screen: toggle callbacks store the toggles in static fields, and their isOn values are
/// read only when StartInitializing runs.
/// </summary>
public class SDKSetupSampleScript : MonoBehaviour {

    /// <summary>
    /// These stay null until the toggle's change callback fires, and a null toggle counts as off.
    /// </summary>
    public static Toggle testMode;
    public static Toggle loggingMode;

    const string APP_KEY = "YOUR_APP_KEY";

    public static Toggle bannerAutoLoad;
    public static Toggle interstitialAutoLoad;
    public static Toggle rewardedAutoLoad;

    // Use this for initialization
    void Start() {

    }

    public void StartInitializing() {
        // Test mode, logging and auto-load are applied before InitializeSDK, so they are already
        // set when it is called.
        EnableTestMode();
        EnableLogging();
        AutoLoadAdTypes();
        InitializeAppmediationSDK();
    }
    
    public  void InitializeAppmediationSDK() {
        // initialize appmediation sdk
        Debug.Log("init called");
        AMSDK.InitializeSDK(APP_KEY);
    }

    public static string GetAppmediationSDKVersion() {
        // get appmediation sdk version
        
        return AMSDK.GetSDKVersion();

    }

    public static void AutoLoadAdTypes() {
        // define adtype for auto load
        if (bannerAutoLoad != null) {
            if (bannerAutoLoad.isOn) {
                AMSDK.AutoLoad(AMSDK.AdType.Banner); 

            }
        }

        if (interstitialAutoLoad != null) {
            if (interstitialAutoLoad.isOn) {
                AMSDK.AutoLoad(AMSDK.AdType.Interstitial);
               
            }
        }

        if (rewardedAutoLoad != null) {
            if (rewardedAutoLoad.isOn) {
                AMSDK.AutoLoad(AMSDK.AdType.Rewarded);

            }
        }
    }

    public static void EnableLogging() {
        // logging mode
        // when enabled logging mode, appmediation sdk will print a debug log at unity console
        AMSDK.SetLoggingMode(loggingMode != null && loggingMode.isOn);

    }

    public static void EnableTestMode() {
        // test mode
        // when enabled test mode, appmediation sdk will show the ads as test and cannot charge for that passed.
        AMSDK.SetTestMode(testMode != null && testMode.isOn);
        
    }

    /// <summary>
    /// Only the reference is stored; its state is read later, when initialising.
    /// </summary>
    public void TestModeValueChaged(Toggle toggle) {
        testMode = toggle;
    }

    public void LoggingModeValueChaged(Toggle toggle) {
        loggingMode = toggle;
    }

    public void BannerAutoLoadValueChanged(Toggle toggle) {
        bannerAutoLoad = toggle;
    }

    public void InterstitialAutoLoadValueChanged(Toggle toggle) {
        interstitialAutoLoad = toggle;
    }

    public void RewardedAutoLoadValueChanged(Toggle toggle) {
        rewardedAutoLoad = toggle;
    }



    // Update is called once per frame
    void Update() {

    }

    // scene change
    public void SceneChange(int scene)
    {
        switch (scene)
        {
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

    void OnDestroy() {

    }
}
