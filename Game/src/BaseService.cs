using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's services: ads through AdsController, the rate popup's schedule, the store page,
/// events, and the more-games list fetched from the server at start.
/// </summary>
public class BaseService : MonoBehaviour
{
    public static BaseService _instance;

    public string _dataMoreGame = string.Empty;
    public Dictionary<string, Texture2D> _listTexture2D = new Dictionary<string, Texture2D>();

    /// <summary>The rate popup is due every this many game overs.</summary>
    private const int RATE_POPUP_EVERY = 3;

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        StartCoroutine(HTTPControllerScript.GetMoreGame((result) =>
        {
            _dataMoreGame = result;
        }));
    }

    public static void LogEvent(string eventName)
    {
        Debug.Log("[event] " + eventName);
    }

    public static void RateMe()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    /// <summary>
    /// With isBanner the banner is shown or hidden. Otherwise the interstitial is asked for,
    /// through the loading spinner, or cancelled when isInterstitial is false.
    /// </summary>
    public void ShowAds(bool isBanner, bool isShow, bool isInterstitial = false)
    {
        if (isBanner)
        {
            AdsController.instance.ShowBanner(isShow);
            return;
        }
        AdsController.instance.isShowInterstitial = isInterstitial;
        if (isInterstitial)
        {
            LoadingPanel.instance.gameObject.SetActive(true);
        }
    }

    public void ShowRewardVideo()
    {
        AdsController.instance.ShowRewardedVideo();
    }

    public bool isShowRatePopup()
    {
        if (PlayerPrefs.GetInt(RegisterKey.IS_SHOW_RATE_POPUP, 1) == 0)
        {
            return false;
        }
        int count = PlayerPrefs.GetInt(RegisterKey.COUNT_TIME_SHOW_RATE_POPUP, 0) + 1;
        PlayerPrefs.SetInt(RegisterKey.COUNT_TIME_SHOW_RATE_POPUP, count);
        return count % RATE_POPUP_EVERY == 0;
    }

    /// <summary>Later starts the count again; yes or no stops the popup for good.</summary>
    public void PopupRateOptions(bool isLater)
    {
        if (isLater)
        {
            PlayerPrefs.SetInt(RegisterKey.COUNT_TIME_SHOW_RATE_POPUP, 0);
        }
        else
        {
            PlayerPrefs.SetInt(RegisterKey.IS_SHOW_RATE_POPUP, 0);
        }
    }
}
