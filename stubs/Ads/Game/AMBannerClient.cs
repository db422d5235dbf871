// Stand-in for the Appmediation SDK's Android banner client, which src's copy of the SDK lacks; it drives com.appmediation.sdk.AMBanner through the Java bridge as the other clients do. Built into the game because it implements src's IAMBannerClient.
using System;
using Appmediation.Api;
using Appmediation.Common;
using UnityEngine;

namespace Appmediation.Android
{
    public class AMBannerClient : AndroidJavaProxy, IAMBannerClient
    {
        public event EventHandler<AMFailedToLoadEventArgs> OnAdDidFailToLoad;
        public event EventHandler<EventArgs> OnAdDidLoad;
        public event EventHandler<EventArgs> OnAdDidClick;
        public event EventHandler<EventArgs> OnAdDidShow;
        AndroidJavaClass bannerJavaClass;

        public AMBannerClient() : base(Consts.BannerListenerClassName) { }

        public void CreateBanner(AMBanner.Position position)
        {
            bannerJavaClass = new AndroidJavaClass(Consts.BannerClassName);
            bannerJavaClass.CallStatic("setListener", this);
            bannerJavaClass.CallStatic("setPosition", position.ToString());
        }
        public void DestroyBanner() { bannerJavaClass.CallStatic("destroy", Util.getCurrentActivity()); }
        public void HideBanner() { bannerJavaClass.CallStatic("hide", Util.getCurrentActivity()); }
        public void LoadBanner() { bannerJavaClass.CallStatic("load", Util.getCurrentActivity()); }
        public void ShowBanner() { bannerJavaClass.CallStatic("show", Util.getCurrentActivity()); }

        public void onLoaded() { OnAdDidLoad?.Invoke(this, EventArgs.Empty); }
        public void onFailed(AndroidJavaObject error) { OnAdDidFailToLoad?.Invoke(this, new AMFailedToLoadEventArgs { Message = error.Call<string>("name") }); }
        public void onClicked() { OnAdDidClick?.Invoke(this, EventArgs.Empty); }
        public void onShowed() { OnAdDidShow?.Invoke(this, EventArgs.Empty); }
    }
}
