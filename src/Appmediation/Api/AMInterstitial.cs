/*
 * Single, process-wide front end for interstitials. Its one instance is built when the type is
 * initialized: it gets its client from the factory through reflection, creates the interstitial,
 * and forwards the client's events as its own with itself as sender. Load, readiness, show and
 * destroy calls pass straight to the client, with no null check.
 */
using System;
using System.Reflection;
using Appmediation.Common;

namespace Appmediation.Api {
    public class AMInterstitial {
        /// <summary>
        /// The constructor runs inside this static initializer, so an exception there, such as a
        /// failed factory lookup, surfaces as a TypeInitializationException whenever the class is
        /// used later.
        /// </summary>
        private static readonly AMInterstitial instance = new AMInterstitial ();

        public event EventHandler<EventArgs> OnAdDidLoad;
        public event EventHandler<AMFailedToLoadEventArgs> OnAdDidFailToLoad;
        public event EventHandler<EventArgs> OnAdDidShow;
        public event EventHandler<EventArgs> OnAdDidClick;
        public event EventHandler<EventArgs> OnAdDidClose;

        private IAMInterstitialClient client;

        AMInterstitial () {
            Type androidFactory = Type.GetType("Appmediation.AppmediationClientFactory,Assembly-CSharp");
            MethodInfo androidFactoryMethod = androidFactory.GetMethod("BuildInterstitialClient", BindingFlags.Static | BindingFlags.Public);
            client = (IAMInterstitialClient)androidFactoryMethod.Invoke(null, null);

            // This call must come before any load or show, because the Android client uses it to
            // set its Java class handle and its listener.
            client.CreateInterstitial ();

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
        }

        public static AMInterstitial Instance {
            get {
                return instance;
            }
        }

        public void LoadAd () {
            client.LoadInterstitial ();
        }

        public bool IsLoaded () {
            return client.IsLoaded ();
        }

        public void Show () {
            client.ShowInterstitial ();
        }

        public void Destroy () {
            client.DestroyInterstitial ();
        }
    }
}
