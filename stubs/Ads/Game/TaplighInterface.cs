// Stand-in for the Tapligh ad SDK's TaplighInterface: loads and shows at once (no ad while GAME_ADS_NO_FILL names Tapligh) and reports a video as watched. Built into the game because it uses src's AdResult and LoadErrorStatus.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaplighInterface
{
    public static readonly TaplighInterface Instance = new TaplighInterface();
    public Action<string, string> OnLoadReadyListener;
    public Action<string, LoadErrorStatus> OnLoadErrorListener;
    public Action<AdResult, string> OnAdListener;
    readonly Dictionary<string, string> loaded = new Dictionary<string, string>();
    bool initialized;

    public void InitializeTapligh(string key) { UnityThread.executeInUpdate(() => initialized = true); }
    public bool IsInitializeDone() { return initialized; }
    public string GetTaplighVersion() { return "stand-in"; }
    public void SetTestEnable(bool enable) { Debug.Log("Tapligh: test mode " + enable); }

    public void LoadAd(string unit)
    {
        UnityThread.executeInUpdate(() =>
        {
            if (!initialized) { OnLoadErrorListener?.Invoke(unit, LoadErrorStatus.AD_UNIT_NOT_READY); return; }
            if (AdsStock.Empty("Tapligh")) { OnLoadErrorListener?.Invoke(unit, LoadErrorStatus.NO_AD_READY); return; }
            var token = Guid.NewGuid().ToString("N");
            loaded[unit] = token;
            OnLoadReadyListener?.Invoke(unit, token);
        });
    }

    /// <summary>A shown video is watched to its end and closed.</summary>
    public void ShowAd(string unit)
    {
        UnityThread.executeInUpdate(() =>
        {
            if (!loaded.TryGetValue(unit, out var token)) { OnAdListener?.Invoke(AdResult.NO_AD_READY, null); return; }
            loaded.Remove(unit);
            OnAdListener?.Invoke(AdResult.AD_VIDEO_CLOSED_AFTER_FULL_VIEW, token);
        });
    }
}
