/*
 * Like the interstitial contract, plus OnAdDidCompleteWithReward, the only event carrying
 * AMRewardEventArgs. The example also tests event senders against this interface.
 */
using System;
using LorroZa.Api;

namespace LorroZa.Common
{

    public interface IRewardedVideoClient
    {
        event EventHandler<EventArgs> OnAdDidLoad;


        event EventHandler<AMFailedEventArgs> OnAdDidFailToLoad;


        event EventHandler<EventArgs> OnAdDidShow;


        event EventHandler<AMRewardEventArgs> OnAdDidCompleteWithReward;


        event EventHandler<EventArgs> OnAdDidClose;


        event EventHandler<EventArgs> OnAdDidClick;

        bool IsLoaded();

        void Load();

        void Show();
    }
}
