/*
 * Does the same job as the interstitial client, for rewarded video. Static calls go to the Java
 * rewarded video class, and this object, passed as that class's listener, receives the Java
 * callbacks and turns them into C# events. CreateRewarded must run before LoadRewarded, IsLoaded
 * or ShowRewarded, because it sets the class handle those calls use; until then they reach a null
 * field. AMRewarded makes that call in its constructor.
 */
using UnityEngine;
using Appmediation.Common;
using System;
using Appmediation.Api;

namespace Appmediation.Android
{
    public class AMRewardedClient : AndroidJavaProxy, IAMRewardedClient
    {
        // EVENTS
        public event EventHandler<EventArgs> OnAdDidLoad;
        public event EventHandler<AMFailedToLoadEventArgs> OnAdDidFailToLoad;
        public event EventHandler<EventArgs> OnAdDidShow;
        public event EventHandler<EventArgs> OnAdDidClick;
        public event EventHandler<EventArgs> OnAdDidClose;
        public event EventHandler<AMRewardEventArgs> OnAdDidCompleteWithReward;
        private AndroidJavaClass rViedoJavaClass;

        public AMRewardedClient():base ("com.appmediation.sdk.listeners.AMRewardedListener")
        {
        }

        public void CreateRewarded()
        {
            rViedoJavaClass = new AndroidJavaClass(Consts.RVideoClassName);
            rViedoJavaClass.CallStatic("setListener", this);
        }

        public void LoadRewarded()
        {
            rViedoJavaClass.CallStatic("load", Util.getCurrentActivity());
        }

        public bool IsLoaded()
        {
            return rViedoJavaClass.CallStatic<bool>("isReady");
        }

        public void ShowRewarded()
        {
            rViedoJavaClass.CallStatic("show", Util.getCurrentActivity());
        }

        public void DestroyRewarded()
        {
        }

        /// <summary>
        /// The Java load callback also passes a currency and an amount, but only the completion
        /// callback copies them into event data.
        /// </summary>
        public void onLoaded(string currency, string amount)
        {
            if (OnAdDidLoad != null)
                OnAdDidLoad.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Both values arrive as strings and are passed on unparsed, so subscribers must convert
        /// the amount themselves. The args object is built only when someone is subscribed.
        /// </summary>
        public void onCompleted(string currency, string amount)
        {
            if (OnAdDidCompleteWithReward != null) {
                AMRewardEventArgs rewardEventArgs = new AMRewardEventArgs();
                rewardEventArgs.Currency = currency;
                rewardEventArgs.Amount = amount;
                OnAdDidCompleteWithReward.Invoke(this, rewardEventArgs);
            }
        }

        public void onFailed(AndroidJavaObject error)
        {
            if (OnAdDidFailToLoad != null) {
                AMFailedToLoadEventArgs args = new AMFailedToLoadEventArgs();
                // The failure text is whatever the Java error object's name() returns.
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
