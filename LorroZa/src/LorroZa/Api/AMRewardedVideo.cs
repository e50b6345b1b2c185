/*
 * Wraps a rewarded-video client built by ClientFactory. The constructor relays six client events
 * to the public events of the same names, and Load, Show and IsLoaded are forwarded unchanged.
 * Reward data arrives only through OnAdDidCompleteWithReward as AMRewardEventArgs; OnAdDidLoad
 * carries empty args even though the Java load callback receives currency and amount. The relays
 * keep the client as sender.
 */
using System;
using LorroZa.Common;
using LorroZa.Platforms;

namespace LorroZa.Api
{

    public class AMRewardedVideo
    {

        private IRewardedVideoClient client;

        public event EventHandler<EventArgs> OnAdDidLoad;

        public event EventHandler<AMFailedEventArgs> OnAdDidFailToLoad;

        public event EventHandler<EventArgs> OnAdDidShow;

        public event EventHandler<AMRewardEventArgs> OnAdDidCompleteWithReward;

        public event EventHandler<EventArgs> OnAdDidClose;

        public event EventHandler<EventArgs> OnAdDidClick;

        public AMRewardedVideo()
        {
            // Building the client registers it as the listener of the Java rewarded-video class.
            client = ClientFactory.buildRewardedVideo();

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

            // Passes the same AMRewardEventArgs object on, so subscribers read the currency and
            // amount strings set by the client.
            client.OnAdDidCompleteWithReward += (sender, args) =>
            {
                if (OnAdDidCompleteWithReward != null)
                {
                    OnAdDidCompleteWithReward(sender, args);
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
            // Asks Java on every call, so the result can change between IsLoaded and Show.
            return client.IsLoaded();
        }
    }
}
