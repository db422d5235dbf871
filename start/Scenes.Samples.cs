// The Appmediation SDK's sample scenes: a canvas carrying the sample script (its buttons are the script's methods) and the status label the script writes.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void BuildSDKSetupSample()
    {
        Node("Canvas").AddComponent<SDKSetupSampleScript>();
    }

    /// <summary>The banner sample's position toggles, the bottom one on.</summary>
    public static void BuildBannerSample()
    {
        var canvas = SampleCanvas<BannerSampleScript>();
        Node("TOP", canvas).AddComponent<Toggle>();
        Node("BOTTOM", canvas).AddComponent<Toggle>().isOn = true;
    }

    public static void BuildInterstitialSample()
    {
        SampleCanvas<InterstitialSampleScript>();
    }

    public static void BuildRewardedVideoSample()
    {
        SampleCanvas<RewardedVideoSampleScript>();
    }

    static GameObject SampleCanvas<T>() where T : MonoBehaviour
    {
        var canvas = Node("Canvas");
        canvas.AddComponent<T>();
        Node("Status Label", canvas).AddComponent<Text>();
        return canvas;
    }
}
