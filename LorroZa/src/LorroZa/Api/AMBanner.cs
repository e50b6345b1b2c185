/*
 * Gives game code a banner ad that doesn't depend on the platform. The constructor builds a
 * platform client through ClientFactory and relays each of its four events to the public event of
 * the same name; Load, Show and Hide go straight to the client. The relays pass the client's
 * sender through, so handlers receive the IBannerClient and not this AMBanner.
 */
using System;
using LorroZa.Common;
using LorroZa.Platforms;

namespace LorroZa.Api
{

    public class AMBanner
    {
        public enum Position { TOP, BOTTOM };

        private IBannerClient client;

        // on ad load
        public event EventHandler<EventArgs> OnAdDidLoad;

        // on ad failed
        public event EventHandler<AMFailedEventArgs> OnAdDidFailToLoad;

        // on ad show
        public event EventHandler<EventArgs> OnAdDidShow;

        // on ad click
        public event EventHandler<EventArgs> OnAdDidClick;

        public AMBanner(Position position)
        {
            // The position is fixed at construction; nothing here can move an existing banner.
            client = ClientFactory.buildBanner(position);

            // Each relay checks for subscribers when the client raises, not when the relay is
            // attached, so handlers added after construction still receive events.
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
            // On Android this raises OnAdDidLoad synchronously instead of loading through Java.
            client.Load();
        }

        public void Show()
        {
            client.Show();
        }

        public void Hide()
        {
            client.Hide();
        }
    }
}
