/*
 * Public banner object. Each instance gets its own platform client by looking up the client
 * factory through reflection, creates the banner at the given position, and raises the client's
 * events again with itself as sender. Its load, show, hide and destroy calls pass straight to that
 * client and do nothing when the client is null.
 */
using System;
using System.Reflection;
using Appmediation.Common;

namespace Appmediation.Api {
    public class AMBanner {
        public enum Position { BOTTOM, TOP }

        public event EventHandler<EventArgs> OnAdDidLoad;
        public event EventHandler<AMFailedToLoadEventArgs> OnAdDidFailToLoad;
        public event EventHandler<EventArgs> OnAdDidShow;
        public event EventHandler<EventArgs> OnAdDidClick;

        private IAMBannerClient client;

        public AMBanner (Position position) {
            // The factory is found by name in the Assembly-CSharp assembly at run time. If the
            // type is missing, GetType returns null and the next line throws. Renaming the factory
            // or its methods breaks this lookup without any compile error.
            Type androidFactory = Type.GetType("Appmediation.AppmediationClientFactory,Assembly-CSharp");
            MethodInfo androidFactoryMethod = androidFactory.GetMethod("BuildBannerClient", BindingFlags.Static | BindingFlags.Public);
            client = (IAMBannerClient)androidFactoryMethod.Invoke(null, null);

            // Without a client the banner stays inert: nothing is created or wired, and the later
            // calls return quietly.
            if (client == null) return;
            client.CreateBanner (position);

            // These handlers put this banner in place of the client as sender, so subscribers see
            // the public object.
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
        }

        public void LoadAd () {
            if (client == null) return;
            client.LoadBanner ();
        }

        public void Show () {
            if (client == null) return;
            client.ShowBanner ();
        }

        public void Destroy () {
            if (client == null) return;
            client.DestroyBanner ();
        }

        public void Hide () {
            if (client == null) return;
            client.HideBanner ();
        }
    }
}
