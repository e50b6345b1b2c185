/*
 * Wraps an interstitial client built by ClientFactory. The constructor relays the client's five
 * events to the public events of the same names, and Load, Show and IsLoaded are forwarded
 * unchanged. Handlers see the platform client as sender, because the relays pass it through.
 */
using System;
using LorroZa.Common;
using LorroZa.Platforms;

namespace LorroZa.Api
{

    public class AMInterstitial
    {

        private IInterstitialClient client;

        public event EventHandler<EventArgs> OnAdDidLoad;

        public event EventHandler<AMFailedEventArgs> OnAdDidFailToLoad;

        public event EventHandler<EventArgs> OnAdDidShow;

        public event EventHandler<EventArgs> OnAdDidClose;

        public event EventHandler<EventArgs> OnAdDidClick;

        public AMInterstitial()
        {
            // Building the client registers it with the Java interstitial class as that class's
            // listener.
            client = ClientFactory.buildInterstitial();

            // The null check runs each time the client raises, so subscribing to this wrapper at
            // any time works.
            client.OnAdDidLoad += (sender, args) =>
            {
                if (OnAdDidLoad != null)
                {
                    OnAdDidLoad(sender, args);
                }
            };

            client.OnAdDidFailToLoad += (sender, args) =>
            {
                if (OnAdDidFailToLoad != null)
                {
                    OnAdDidFailToLoad(sender, args);
                }
            };

            client.OnAdDidShow += (sender, args) =>
            {
                if (OnAdDidShow != null)
                {
                    OnAdDidShow(sender, args);
                }
            };

            client.OnAdDidClose += (sender, args) =>
            {
                if (OnAdDidClose != null)
                {
                    OnAdDidClose(sender, args);
                }
            };

            client.OnAdDidClick += (sender, args) =>
            {
                if (OnAdDidClick != null)
                {
                    OnAdDidClick(sender, args);
                }
            };
        }

        public void Load()
        {
            client.Load();
        }

        public void Show()
        {
            client.Show();
        }

        public bool IsLoaded()
        {
            // Reflects the Java readiness at call time; Show does not check it first.
            return client.IsLoaded();
        }
    }
}
