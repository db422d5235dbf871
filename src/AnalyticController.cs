using Firebase.Analytics;
using Firebase.Messaging;
using UnityEngine;
using System;
using GameAnalyticsSDK;
using Newtonsoft.Json;

public class AnalyticController
{

    private static string Category1 = "HttpReqFailed";
    private static string Category2 = "HttpReqDelay";

    private class LogClass
    {

        public string DeviceId = SystemInfo.deviceUniqueIdentifier;
        public string OS = SystemInfo.operatingSystem;
        public string DeviceName = SystemInfo.deviceName;
        public string SecretKey;
        public string Version = "sdk_1.0";
        public string Type;
        public string Body;
        public long ResponseTime;
        public string UniqueIdentify;

        public LogClass(string body, string reqType, string secretKey, long responseTime, string uniqueIdentify)
        {
            Type = reqType;
            Body = body;
            SecretKey = secretKey;
            ResponseTime = responseTime;
            UniqueIdentify = uniqueIdentify;
        }
    }

    public static bool ShowLog = false;
    static bool Sendtoserver = false;
    static float TimePassedOnGame = 0f;
    public static void init()
    {
        Debug.Log("change firebase subscribtion to " + Market.mymarket.FCMTopic);
        FirebaseMessaging.SubscribeAsync(Market.mymarket.FCMTopic);
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            var dependencyStatus = task.Result;
            if (dependencyStatus != Firebase.DependencyStatus.Available)
            {
                Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
#if UNITY_ANDROID
        var go = GameObject.Find("AnalyticController");
        if (go == null)
        {
            go = new GameObject("AnalyticController");
            go.AddComponent<AnalyticControllerMono>();
        }
#endif
    }
    public static void SendHttpRequestFailed(string url, string body, string method, string secretKey, long delayTime, string uniqueIdentify)
    {
        Debug.logger.Log("<color=#FF5733>Http Request Failed: " + url + $" | Delay:{delayTime}| method:{method}| body{body}| uniqueIdentify{uniqueIdentify}</color>");
        SendHttpLog(Category1, url, body, method, secretKey, uniqueIdentify, delayTime);
    }

    public static void SendHttpRequestDelay(string url, string body, string method, string secretKey, long delayTime, string uniqueIdentify)
    {
        Debug.logger.Log("<color=#FF5733>HTTP Delay: " + url + $" | Delay:{delayTime}| method:{method}| body{body}| uniqueIdentify{uniqueIdentify}</color>");
        SendHttpLog(Category2, url, body, method, secretKey, uniqueIdentify, delayTime);
    }

    public static void SendHttpLog(string cat, string url, string body, string method, string secretKey, string uniqueIdentify, long value = 0)
    {
        FirebaseAnalytics.LogEvent(cat, CleanGetReq(url, method), LogInfo(new LogClass(body, method, secretKey, value, uniqueIdentify)));
        Debug.logger.Log($"GA log = EvCat:{cat} | EvAction:{CleanGetReq(url, method)} | EvLable:{LogInfo(new LogClass(body, method, "***", value, uniqueIdentify))} | Value:{value}");


    }

    private static string CleanGetReq(string getUrl, string reqType)
    {
        return reqType + "|" + getUrl.Split('?')[0];
    }

    private static string LogInfo(LogClass log)
    {
        return "ResponseTime|" + log.ResponseTime +
            "ms<$>DeviceId|" + log.DeviceId +
            "<$>DeviceName|" + log.DeviceName +
            "<$>OS|" + log.OS +
            "<$>SecretKey|" + log.SecretKey +
            "<$>Type|" + log.Type +
            "<$>Version|" + log.Version +
            "<$>UniqueIdentify|" + log.UniqueIdentify +
            "<$>" + log.Body;
    }






    //gameanalytics
    public static void BuyGoodReport(Economy purchasedPack)  // analytics sent here 
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, purchasedPack.sourceType.ToString(), purchasedPack.sourceType == EconomyType.Store ? purchasedPack.currency : purchasedPack.price, purchasedPack.goodKey, purchasedPack.goodKey);
        if (purchasedPack.sourceType == EconomyType.Store)
            GameAnalytics.NewBusinessEvent("IRR", purchasedPack.currency, purchasedPack.goodKey, purchasedPack.goodKey, "SHOP");
        
        FirebaseAnalytics.LogEvent("good", purchasedPack.goodKey, purchasedPack.price);
        if (ShowLog)
            Debug.LogFormat("AnalyticController>good  {0}   {1}", purchasedPack.goodKey, purchasedPack.price);
    }
    //firebase and analytics
    public static void playAsGuestReport()
    {
        FirebaseAnalytics.LogEvent("PlayAsGuest");
        if (ShowLog)
            Debug.LogFormat("AnalyticController>playAsGuest");
    }
    public static void RegisterSuccesssReport()
    {
        FirebaseAnalytics.LogEvent("RegisterSuccessfullUser");
        if (ShowLog)
            Debug.LogFormat("AnalyticController>RegisterSuccessfullUser");
    }
    public static void OperatorReport(string op)
    {
        FirebaseAnalytics.LogEvent("OperatorReport" + op);
        if (ShowLog)
            Debug.LogFormat("AnalyticController>OperatorReport" + op);
    }
    public static void RequestForAdReport(string adsnetworkName, string advertisingUnitName)
    {
        GameAnalytics.NewBusinessEvent("IRR", 1, "Video ADS", adsnetworkName, advertisingUnitName);
        FirebaseAnalytics.LogEvent("RequestForAd");
        if (ShowLog)
            Debug.LogFormat("RequestForAd>RequestForAd");
    }
    //play time
    public static void TiemUpdate()
    {
        if (!Sendtoserver)
        {
            if (PlayerPrefs.HasKey("TimePassedOnGame"))
            {
                float LastTime = PlayerPrefs.GetFloat("TimePassedOnGame");
                FirebaseAnalytics.LogEvent("TimeOfPlay", "TimeOfPlay", (int)LastTime);
                Debug.Log("------Firebase->TimePassedOnGame=" + LastTime);
            }
            PlayerPrefs.SetFloat("TimePassedOnGame", 0f);
            Sendtoserver = true;
        }
        TimePassedOnGame += Time.deltaTime;
    }
    public static void forceFlushToPlayerPrefs()
    {
        if (!Sendtoserver)
            return;
        float PlayerPrefLastTime = PlayerPrefs.GetFloat("TimePassedOnGame");
        PlayerPrefs.SetFloat("TimePassedOnGame", PlayerPrefLastTime + TimePassedOnGame);
        if(ShowLog)
            Debug.LogFormat("------  playerprefs={0} +{1}" ,PlayerPrefLastTime, TimePassedOnGame);
        TimePassedOnGame = 0;
    }
    // start match and statistical
    public static void StartMatchSuccessFull(string matchtype, string matchid)
    {
        FirebaseAnalytics.LogEvent("StartMatchSuccess", matchtype, matchid);
    }
}
