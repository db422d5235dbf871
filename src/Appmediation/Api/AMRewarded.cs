/*
 * Single, process-wide front end for rewarded video, built like the interstitial one. A single
 * static instance gets its client from the factory through reflection, calls CreateRewarded, and
 * then relays every client event, including reward completion, with itself as sender. LoadAd,
 * IsLoaded, Show and Destroy pass straight through to the client, with no null check.
 */
using System;
using System.Reflection;
using Appmediation.Common;

namespace Appmediation.Api {
    public class AMRewarded {
        /// <summary>
        /// The static initializer creates this instance, so a failure in the constructor's factory
        /// lookup or client setup surfaces as a TypeInitializationException when the class is used.
        /// </summary>
        private static readonly AMRewarded instance = new AMRewarded ();

        public event EventHandler<EventArgs> OnAdDidLoad;
        public event EventHandler<AMFailedToLoadEventArgs> OnAdDidFailToLoad;
        public event EventHandler<EventArgs> OnAdDidShow;
        public event EventHandler<EventArgs> OnAdDidClick;
        public event EventHandler<EventArgs> OnAdDidClose;
        public event EventHandler<AMRewardEventArgs> OnAdDidCompleteWithReward;

        private IAMRewardedClient client;

        AMRewarded () {
            Type androidFactory = Type.GetType("Appmediation.AppmediationClientFactory,Assembly-CSharp");
            MethodInfo androidFactoryMethod = androidFactory.GetMethod("BuildRewardedClient", BindingFlags.Static | BindingFlags.Public);
            client = (IAMRewardedClient)androidFactoryMethod.Invoke(null, null);

            // This must run before the events are wired and before any load, so the Android client
            // has its Java class handle and has registered itself as listener.
            client.CreateRewarded ();

            client.OnAdDidLoad += (object sender, EventArgs args) => {
                if (OnAdDidLoad != null) OnAdDidLoad.Invoke(this, args);
            };

            client.OnAdDidFailToLoad += (object sender, AMFailedToLoadEventArgs args) => {
                if (OnAdDidFailToLoad != null) OnAdDidFailToLoad.Invoke(this, args);
            };

            client.OnAdDidShow += (object sender, EventArgs args) => {
                if (OnAdDidShow != null) OnAdDidShow.Invoke(this, args);
            };

            client.OnAdDidClick += (object sender, EventArgs args) => {
                if (OnAdDidClick != null) OnAdDidClick.Invoke(this, args);
            };

            client.OnAdDidClose += (object sender, EventArgs args) => {
                if (OnAdDidClose != null) OnAdDidClose.Invoke(this, args);
            };

            // The reward args object is passed on unchanged, so currency and amount reach
            // subscribers as the strings sent from Java.
            client.OnAdDidCompleteWithReward += (object sender, AMRewardEventArgs args) => {
                if (OnAdDidCompleteWithReward != null) OnAdDidCompleteWithReward.Invoke(this, args);
            };
        }

        public static AMRewarded Instance {
            get {
                return instance;
            }
        }

        public void LoadAd () {
            client.LoadRewarded ();
        }

        public bool IsLoaded () {
            return client.IsLoaded ();
        }

        public void Show () {
            client.ShowRewarded ();
        }

        public void Destroy () {
            client.DestroyRewarded ();
        }
    }
}
