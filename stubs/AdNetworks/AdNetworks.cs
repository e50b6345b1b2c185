// Stand-ins for the AdMob and Audience Network SDKs: a banner that shows and hides, and an
// interstitial that loads after 1 s (or fails for an id not in the network's form), opens, and
// closes 2 s later. They serve no real ads.
using System;
using UnityEngine;

namespace AdNetworks
{
    public abstract class StandInInterstitial
    {
        private readonly string network;
        protected readonly string id;
        private bool loaded;

        protected StandInInterstitial(string network, string id)
        {
            this.network = network;
            this.id = id;
        }

        protected abstract bool ValidId();
        protected abstract void Loaded();
        protected abstract void Failed(string error);
        protected abstract void Opened();
        protected abstract void Closed();

        public void LoadAd()
        {
            Console.WriteLine("[" + network + "] interstitial request " + id);
            // Unlike the real SDKs, which fetch an ad over the network, this stub settles the
            // outcome locally after a fixed 1 s, judging by the id's format alone.
            Engine.After(1f, () =>
            {
                loaded = ValidId();
                if (loaded)
                {
                    Loaded();
                }
                else
                {
                    Failed("invalid id " + id);
                }
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Console.WriteLine("[" + network + "] interstitial shown " + id);
            Opened();
            // Here the ad closes by itself 2 s after showing; a real interstitial stays open until
            // the user dismisses it.
            Engine.After(2f, () =>
            {
                Console.WriteLine("[" + network + "] interstitial closed " + id);
                Closed();
            });
        }
    }

    public class StandInBanner
    {
        private readonly string network, id;

        public StandInBanner(string network, string id)
        {
            this.network = network;
            this.id = id;
        }

        public void Show()
        {
            Console.WriteLine("[" + network + "] banner shown " + id);
        }

        public void Hide()
        {
            Console.WriteLine("[" + network + "] banner hidden " + id);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class BannerView : AdNetworks.StandInBanner
    {
        public BannerView(string adUnitId) : base("AdMob", adUnitId)
        {
        }
    }

    public class InterstitialAd : AdNetworks.StandInInterstitial
    {
        public event EventHandler<EventArgs> OnAdLoaded, OnAdFailedToLoad, OnAdOpening, OnAdClosed;

        public InterstitialAd(string adUnitId) : base("AdMob", adUnitId)
        {
        }

        protected override bool ValidId() { return id != null && id.StartsWith("ca-app-pub-") && id.Contains("/"); }
        protected override void Loaded() { OnAdLoaded?.Invoke(this, EventArgs.Empty); }
        protected override void Failed(string error) { OnAdFailedToLoad?.Invoke(this, EventArgs.Empty); }
        protected override void Opened() { OnAdOpening?.Invoke(this, EventArgs.Empty); }
        protected override void Closed() { OnAdClosed?.Invoke(this, EventArgs.Empty); }
    }
}

namespace AudienceNetwork
{
    public class AdView : AdNetworks.StandInBanner
    {
        public AdView(string placementId) : base("Audience Network", placementId)
        {
        }
    }

    public class InterstitialAd : AdNetworks.StandInInterstitial
    {
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClose;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) : base("Audience Network", placementId)
        {
        }

        protected override bool ValidId() { return id != null && id.Contains("_") && !id.StartsWith("YOUR_"); }
        protected override void Loaded() { InterstitialAdDidLoad?.Invoke(); }
        protected override void Failed(string error) { InterstitialAdDidFailWithError?.Invoke(error); }
        protected override void Opened() { InterstitialAdWillLogImpression?.Invoke(); }
        protected override void Closed() { InterstitialAdDidClose?.Invoke(); }
    }
}
