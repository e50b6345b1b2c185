/*
 * A short loading overlay shown before an interstitial: it spins an indicator, asks AdsController
 * to show the ad after half a second, and hides itself after 1.5 seconds or as soon as the ad
 * opens or closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
	public static LoadingPanel instance;

    [SerializeField]
    private Image _myBG;

    [SerializeField]
    private Image _imgCircle;

    private float _countTime;
    private bool isCalledShowAds;

    private void Awake()
    {
        instance = this;

        // Deactivating in Awake makes the panel start hidden.
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        _countTime = 0f;
        isCalledShowAds = false;

        // Subscribing before the early hide below matters: SetActive(false) runs OnDisable, which
        // unsubscribes, so handlers stay paired with each showing.
        AdsController.OnInterstitialOpening += AdsController_OnInterstitialOpening;
        AdsController.OnInterstitialClosed += AdsController_OnInterstitialClosed;

        if (!AdsController.instance.isLoadedInterstitial)
        {
            AdsController.instance.LoadInterstitial(false);
            this.gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        AdsController.OnInterstitialOpening -= AdsController_OnInterstitialOpening;
        AdsController.OnInterstitialClosed -= AdsController_OnInterstitialClosed;
    }

    private void AdsController_OnInterstitialOpening()
    {
        this.gameObject.SetActive(false);
    }

    private void AdsController_OnInterstitialClosed()
    {
        this.gameObject.SetActive(false);
    }

    private void LateUpdate()
    {
        _imgCircle.transform.Rotate(0f, 0f, 5f);
        _countTime += Time.deltaTime;
        // isCalledShowAds limits the show request to once per activation.
        if (!isCalledShowAds && _countTime >= 0.5f)
        {
            AdsController.instance.ShowInterstitial();
            isCalledShowAds = true;
        }
        if (_countTime >= 1.5f)
        {
            AdsController.instance.isShowInterstitial = false;
            gameObject.SetActive(false);
        }
    }
}
