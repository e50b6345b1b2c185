using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Routes ads to the network the config's mode names (1: Audience Network, else AdMob), keeps the
/// interstitial's state, and tells the game when one opens or closes and when a rewarded video is
/// watched to the end.
/// </summary>
public class AdsController : MonoBehaviour
{
    public static AdsController instance;

    public static event Action OnInterstitialOpening;
    public static event Action OnInterstitialClosed;
    public static event Action OnRewardedVideoComplete;

    public bool isLoadedInterstitial;

    /// <summary>Set while the game wants an interstitial; one that loads meanwhile is shown.</summary>
    public bool isShowInterstitial;

    private int _modeActive;
    private bool isLoading;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        // The listeners belong to this scene's objects.
        OnInterstitialOpening = null;
        OnInterstitialClosed = null;
        OnRewardedVideoComplete = null;
    }

    public void SetModeActive(int mode)
    {
        _modeActive = mode;
        isLoadedInterstitial = false;
        LoadInterstitial(true);
    }

    /// <summary>A load already running is kept unless forced.</summary>
    public void LoadInterstitial(bool isForce)
    {
        if (isLoading && !isForce)
        {
            return;
        }
        isLoading = true;
        if (_modeActive == 1)
        {
            AdsFANScript.instance.RequestInterstitial();
        }
        else
        {
            AdsAdmobScript.instance.RequestInterstitial();
        }
    }

    public void ShowInterstitial()
    {
        if (!isShowInterstitial || !isLoadedInterstitial)
        {
            return;
        }
        if (_modeActive == 1)
        {
            AdsFANScript.instance.ShowInterstitial();
        }
        else
        {
            AdsAdmobScript.instance.ShowInterstitial();
        }
    }

    public void ShowBanner(bool isShow)
    {
        if (_modeActive == 1)
        {
            AdsFANScript.instance.ShowBanner(isShow);
        }
        else
        {
            AdsAdmobScript.instance.ShowBanner(isShow);
        }
    }

    public void ShowRewardedVideo()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions
        {
            resultCallback = (result) =>
            {
                if (result == ShowResult.Finished && OnRewardedVideoComplete != null)
                {
                    OnRewardedVideoComplete();
                }
            }
        });
    }

    public void InterstitialLoaded()
    {
        isLoading = false;
        isLoadedInterstitial = true;
        ShowInterstitial();
    }

    public void InterstitialFailed()
    {
        isLoading = false;
        isLoadedInterstitial = false;
    }

    public void InterstitialOpening()
    {
        isShowInterstitial = false;
        if (OnInterstitialOpening != null)
        {
            OnInterstitialOpening();
        }
    }

    public void InterstitialClosed()
    {
        isLoadedInterstitial = false;
        BeginScenceController.isViewedAds = true;
        if (OnInterstitialClosed != null)
        {
            OnInterstitialClosed();
        }
        LoadInterstitial(false);
    }
}
