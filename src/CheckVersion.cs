using System.Collections.Generic;
using TordeLix;
using UnityEngine;

/// <summary>
/// Reads the version and ads settings from the server (settings/get), then hands over to
/// PublicManager.AfterUpdateCheck; also opens the market's pages for an update or a rating.
/// </summary>
public class CheckVersion : MonoBehaviour
{
    public static CheckVersion Instance;

    void Awake()
    {
        Instance = this;
    }

    public void StartCheckVersion()
    {
        LoaingPanel.Instance.ShowLoading();
        VelroraKit.Instance.GetSettings<VersionData>(Setting("VersionData"), (status, response, message, code) =>
        {
            if (status && response != null)
                PublicManager.Instance.versionData = response;
            PublicManager.Instance.AfterUpdateCheck(GetEventType.Normal);
        });
    }

    public void CheckAdsData()
    {
        VelroraKit.Instance.GetSettings<ADSData>(Setting("ADSData"), (status, response, message, code) =>
        {
            if (status && response != null)
                PublicManager.Instance.AdsData = response;
        });
    }

    static List<Dictionary<string, object>> Setting(string key)
    {
        return new List<Dictionary<string, object>> { new Dictionary<string, object> { { "Key", key }, { "Version", Application.version } } };
    }

    public void GoForUpdate()
    {
        Market.mymarket.GoForUpdate();
    }

    public void BazarGamepageIntent()
    {
        Application.OpenURL("bazaar://details?id=" + Market.mymarket.PackageName);
    }

    /// <summary>
    /// Cafe Bazaar rates an app through an edit intent on its details page.
    /// </summary>
    public void BazarRateIntent()
    {
        var intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.EDIT");
        var uri = new AndroidJavaClass("android.net.Uri").CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=" + Market.mymarket.PackageName);
        intent.Call<AndroidJavaObject>("setData", uri);
        intent.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("startActivity", intent);
    }
}
