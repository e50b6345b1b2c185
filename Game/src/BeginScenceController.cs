/*
 * Drives the startup loading screen: it fetches ad settings from the server, checks and saves
 * them, passes the resulting IDs, mode and rate to the ad and UI singletons, and hides itself once
 * an ad has been viewed or a time-out passes. Start launches LoadAdsConfig, whose callback chooses
 * LoadOldConfig (saved PlayerPrefs values) or ApplyNewConfig (server values checked against saved
 * ones). LateUpdate runs alongside the request, filling the progress bar and calling NextPage,
 * which guards LoadScene so the object is deactivated only once.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class BeginScenceController : MonoBehaviour
{

    /// <summary>
    /// Static so it can be set outside this instance; Start resets it to false, and LateUpdate
    /// moves to the next page as soon as it turns true.
    /// </summary>
    public static bool isViewedAds = false;

    private bool isConfiguredAds, isNextPage;

    [SerializeField]
    private Image _imgBg;

    [SerializeField]
    private GameObject _titleObject;

    [SerializeField]
    private Image _imgBar;

    private string _admobBanner, _admobInter, _fbBanner, _fbInter;
    private int _modeActive;
    private float _loadingTime;

    [SerializeField]
    private GameObject _gamePlay;

    private int adsRate, score;

    /// <summary>
    /// Exact lengths an ID must have for ApplyNewConfig to accept it; any other length counts as
    /// invalid.
    /// </summary>
    private int _lengthAdmob = 38, _lengthFacebook = 33;
    /// <summary>
    /// Seconds LateUpdate waits before moving on regardless of ads.
    /// </summary>
    private float _maxTimeWait = 6f;

    private void Awake()
    {
        isConfiguredAds = false;
        isNextPage = false;
        _loadingTime = 0f;
    }

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(LoadAdsConfig());

        isViewedAds = false;
        BaseService._instance.ShowAds(false, false,true);
    }

    private void LoadOldConfig()
    {
        _admobBanner = PlayerPrefs.GetString("CONFIG_ADMOB_BANNER", "YOUR_ADMOB_BANNER_ID");
        _admobInter = PlayerPrefs.GetString("CONFIG_ADMOB_INTER", "YOUR_ADMOB_INTERSTITIAL_ID");
        _fbBanner = PlayerPrefs.GetString("CONFIG_fb_BANNER", "YOUR_FB_BANNER_PLACEMENT_ID");
        _fbInter = PlayerPrefs.GetString("CONFIG_fb_INTER", "YOUR_FB_INTERSTITIAL_PLACEMENT_ID");
        _modeActive = PlayerPrefs.GetInt("CONFIG_MODE_ACTIVE", 0);
        adsRate = PlayerPrefs.GetInt("ADS_RATE", 0);

        AdsAdmobScript.instance.SetId(_admobBanner, _admobInter);
        AdsFANScript.instance.SetId(_fbBanner, _fbInter);
        AdsController.instance.SetModeActive(_modeActive);
        UImanager.instance.SetAdsRate(adsRate);
    }

    private IEnumerator LoadAdsConfig()
    {
        yield return StartCoroutine(HTTPControllerScript.GetAdsConfig((result) =>
        {
            // A null or empty reply, or any reply containing the text false anywhere, counts as a
            // failed fetch, and the last saved settings are used instead.
            if (string.IsNullOrEmpty(result) || result.Contains("false"))
            {
                LoadOldConfig();
            }
            else
            {
                JSONNode _json = JSON.Parse(result);

                _admobBanner = _json["banner"].Value;
                _admobInter = _json["int"].Value;
                _fbBanner = _json["fb_banner"].Value;
                _fbInter = _json["fb_int"].Value;
                _modeActive = _json["active"].AsInt;
                adsRate = _json["ads_rate"].AsInt;

                ApplyNewConfig();
            }
        }));
    }

    /// <summary>
    /// Each ID is checked on its own: a value of the expected length is saved; otherwise the saved
    /// value is tried, and if that also has the wrong length the built-in default string is used.
    /// Example: a 38-character banner is written to PlayerPrefs, while a 10-character one is
    /// replaced by the saved banner, or by the default if nothing valid was saved. Mode and rate
    /// are saved without checks.
    /// </summary>
    private void ApplyNewConfig()
    {
        if (_admobBanner.Length.Equals(_lengthAdmob))
        {
            PlayerPrefs.SetString("CONFIG_ADMOB_BANNER", _admobBanner);
        }
        else
        {
            // GetString without a default returns an empty string for a missing key, which fails
            // the length check and falls through to the default.
            _admobBanner = PlayerPrefs.GetString("CONFIG_ADMOB_BANNER");
            if (!_admobBanner.Length.Equals(_lengthAdmob))
            {
                _admobBanner = "YOUR_ADMOB_BANNER_ID";
            }
        }
        if (_admobInter.Length.Equals(_lengthAdmob))
        {
            PlayerPrefs.SetString("CONFIG_ADMOB_INTER", _admobInter);
        }
        else
        {
            _admobInter = PlayerPrefs.GetString("CONFIG_ADMOB_INTER");
            if (!_admobInter.Length.Equals(_lengthAdmob))
            {
                _admobInter = "YOUR_ADMOB_INTERSTITIAL_ID";
            }
        }
        AdsAdmobScript.instance.SetId(_admobBanner, _admobInter);

        if (_fbBanner.Length.Equals(_lengthFacebook))
        {
            PlayerPrefs.SetString("CONFIG_fb_BANNER", _fbBanner);
        }
        else
        {
            _fbBanner = PlayerPrefs.GetString("CONFIG_fb_BANNER");
            if (!_fbBanner.Length.Equals(_lengthFacebook))
            {
                _fbBanner = "YOUR_FB_BANNER_PLACEMENT_ID";
            }
        }
        if (_fbInter.Length.Equals(_lengthFacebook))
        {
            PlayerPrefs.SetString("CONFIG_fb_INTER", _fbInter);
        }
        else
        {
            _fbInter = PlayerPrefs.GetString("CONFIG_fb_INTER");
            if (!_fbInter.Length.Equals(_lengthFacebook))
            {
                _fbInter = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";
            }
        }
        AdsFANScript.instance.SetId(_fbBanner, _fbInter);

        PlayerPrefs.SetInt("CONFIG_MODE_ACTIVE", _modeActive);
        PlayerPrefs.SetInt("ADS_RATE", adsRate);

        AdsController.instance.SetModeActive(_modeActive);
        UImanager.instance.SetAdsRate(adsRate);

        isConfiguredAds = true;
    }

    private void LateUpdate()
    {
        _loadingTime += Time.deltaTime;
        // The divisor is one more than _maxTimeWait, so the bar never fills: it is 0.5 at 3.5 s
        // and about 0.86 at the 6 s time-out.
        _imgBar.fillAmount = _loadingTime / (_maxTimeWait+1f);
        if (isViewedAds && !isNextPage)
        {
            NextPage();
        }
        if (_loadingTime > _maxTimeWait && !isNextPage)
        {
            // The interstitial flag is reset only on the time-out path; the null check lets the
            // screen move on even when no AdsController instance exists.
            if (AdsController.instance != null)
                AdsController.instance.isShowInterstitial = false;
            NextPage();
        }
    }

    /// <summary>
    /// The isNextPage guard makes LoadScene run once, even when the ad-viewed and time-out
    /// conditions are both true in the same frame.
    /// </summary>
    private void NextPage()
    {
        if (!isNextPage)
        {
            isNextPage = true;
            LoadScene();
        }
    }

    /// <summary>
    /// Deactivating the object also stops LateUpdate, which ends the timer and the progress bar.
    /// </summary>
    private void LoadScene()
    {
        this.gameObject.SetActive(false);
    }
}
