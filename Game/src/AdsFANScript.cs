/*
 * Wraps Audience Network for the placement ids SetId stores. RequestInterstitial builds a fresh
 * interstitial, points its callbacks at AdsController and loads it. ShowInterstitial shows the
 * last one built. ShowBanner creates the ad view on first use and then shows or hides it.
 */
using AudienceNetwork;
using UnityEngine;

/// <summary>
/// Audience Network's banner and interstitial for the placement ids the ads config gives.
/// </summary>
public class AdsFANScript : MonoBehaviour
{
    public static AdsFANScript instance;

    private string _bannerId, _interId;
    private AdView _banner;
    private InterstitialAd _interstitial;

    private void Awake()
    {
        instance = this;
    }

    public void SetId(string bannerId, string interId)
    {
        _bannerId = bannerId;
        _interId = interId;
        _banner = null;
    }

    public void RequestInterstitial()
    {
        _interstitial = new InterstitialAd(_interId);
        _interstitial.InterstitialAdDidLoad = AdsController.instance.InterstitialLoaded;
        _interstitial.InterstitialAdDidFailWithError = (error) => AdsController.instance.InterstitialFailed();
        // The impression callback stands in for opening, so AdsController clears its show request
        // and tells listeners when the ad logs an impression.
        _interstitial.InterstitialAdWillLogImpression = AdsController.instance.InterstitialOpening;
        _interstitial.InterstitialAdDidClose = AdsController.instance.InterstitialClosed;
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
            _banner = new AdView(_bannerId);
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
