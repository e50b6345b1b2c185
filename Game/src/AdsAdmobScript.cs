/*
 * Wraps Google Mobile Ads for the ids SetId stores. RequestInterstitial builds a fresh
 * interstitial, forwards its loaded, failed, opening and closed events to AdsController (which
 * keeps the state) and loads it. ShowInterstitial shows the last one built, so a request must come
 * first. ShowBanner creates the banner view on first use and then shows or hides it.
 */
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// AdMob's banner and interstitial for the ids the ads config gives.
/// </summary>
public class AdsAdmobScript : MonoBehaviour
{
    public static AdsAdmobScript instance;

    private string _bannerId, _interId;
    private BannerView _banner;
    private InterstitialAd _interstitial;

    private void Awake()
    {
        instance = this;
    }

    public void SetId(string bannerId, string interId)
    {
        _bannerId = bannerId;
        _interId = interId;
        // Dropping the view makes the next ShowBanner build one for the new id.
        _banner = null;
    }

    public void RequestInterstitial()
    {
        _interstitial = new InterstitialAd(_interId);
        _interstitial.OnAdLoaded += (sender, args) => AdsController.instance.InterstitialLoaded();
        _interstitial.OnAdFailedToLoad += (sender, args) => AdsController.instance.InterstitialFailed();
        _interstitial.OnAdOpening += (sender, args) => AdsController.instance.InterstitialOpening();
        _interstitial.OnAdClosed += (sender, args) => AdsController.instance.InterstitialClosed();
        _interstitial.LoadAd();
    }

    public void ShowInterstitial()
    {
        _interstitial.Show();
    }

    public void ShowBanner(bool isShow)
    {
        if (_banner == null)
        {
            _banner = new BannerView(_bannerId);
        }
        if (isShow)
        {
            _banner.Show();
        }
        else
        {
            _banner.Hide();
        }
    }
}
