/*
 * The contract for interstitial clients: five events plus IsLoaded, Load and Show. The example
 * uses it to recognize an event's sender.
 */
using System;
using LorroZa.Api;

namespace LorroZa.Common
{

    public interface IInterstitialClient
    {
        event EventHandler<EventArgs> OnAdDidLoad;

        event EventHandler<AMFailedEventArgs> OnAdDidFailToLoad;

        event EventHandler<EventArgs> OnAdDidShow;

        event EventHandler<EventArgs> OnAdDidClose;

        event EventHandler<EventArgs> OnAdDidClick;


        bool IsLoaded();

        void Load();

        void Show();


    }
}
