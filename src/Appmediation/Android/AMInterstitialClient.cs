/*
 * Connects C# to the Java interstitial class in two directions. It calls static methods on that
 * class, and it also acts as the Java listener, so the Java SDK's callbacks land in the on...
 * methods here and are raised again as C# events. CreateInterstitial must run first, because it
 * fills the Java class handle that every load, readiness check and show uses, and it registers
 * this object as the listener. AMInterstitial makes that call in its constructor.
 */
using System;
using UnityEngine;
using Appmediation.Common;
using Appmediation.Api;

namespace Appmediation.Android
{
    public class AMInterstitialClient : AndroidJavaProxy, IAMInterstitialClient
    {
        // EVENTS
        public event EventHandler<EventArgs> OnAdDidLoad;
        public event EventHandler<AMFailedToLoadEventArgs> OnAdDidFailToLoad;
        public event EventHandler<EventArgs> OnAdDidShow;
        public event EventHandler<EventArgs> OnAdDidClick;
        public event EventHandler<EventArgs> OnAdDidClose;
        private AndroidJavaClass interstitialJavaClass;

        /// <summary>
        /// The string must name the Java listener interface. Unity forwards each call on that
        /// interface to the C# method with the same name, so onLoaded, onFailed and the rest must
        /// keep their exact spelling and parameters.
        /// </summary>
        public AMInterstitialClient():base ("com.appmediation.sdk.listeners.AMInterstitialListener")
        {       
        }

        public void CreateInterstitial()
        {
            interstitialJavaClass = new AndroidJavaClass(Consts.InterstitialClassName);
            interstitialJavaClass.CallStatic("setListener", this);
        }

        public void LoadInterstitial()
        {
            interstitialJavaClass.CallStatic("load", Util.getCurrentActivity());
        }

        public bool IsLoaded()
        {
            return interstitialJavaClass.CallStatic<bool>("isReady");
        }

        public void ShowInterstitial()
        {
            interstitialJavaClass.CallStatic("show", Util.getCurrentActivity());
        }

        public void DestroyInterstitial()
        {
        }

		public void onLoaded()
        {
            if (OnAdDidLoad != null)
                OnAdDidLoad.Invoke(this, System.EventArgs.Empty);
        }

        public void onFailed(AndroidJavaObject error)
        {
            if (OnAdDidFailToLoad != null) {
                AMFailedToLoadEventArgs args = new AMFailedToLoadEventArgs();
                args.Message = error.Call<string>("name");
                OnAdDidFailToLoad.Invoke(this, args);
            }
        }

        public void onShowed()
        {
            if (OnAdDidShow != null)
                OnAdDidShow.Invoke(this, System.EventArgs.Empty);
        }

        public void onClosed()
        {
            if (OnAdDidClose != null)
                OnAdDidClose.Invoke(this, System.EventArgs.Empty);
        }

        public void onClicked()
        {
            if (OnAdDidClick != null)
                OnAdDidClick.Invoke(this, System.EventArgs.Empty);
        }
    }
}
