/*
 * A Unity MonoBehaviour that demonstrates the SDK. Start initializes the SDK, builds one ad of
 * each kind and attaches the same set of handlers to all three. OnGUI draws four buttons, and the
 * three "Show" buttons only call Load. Showing happens in HandleOnAdDidLoad, which picks the ad
 * from the sender's client interface. For the banner, load and show both happen during the button
 * press, because its Load raises the loaded event synchronously.
 */
using System;
using LorroZa.Common;
using LorroZa.Api;
using UnityEngine;

public class LorroZaExample: MonoBehaviour {
	private const string APP_KEY = "YOUR_APP_KEY";
	private AMBanner bannerAd;
	private AMInterstitial interstitialAd;
	private AMRewardedVideo rewardedVideoAd;
	private static float buttonHeight;
	private static float buttonWidth;
	private static float buttonPaddingVertical;
	private static float buttonPaddingHorizontal;
	private static float buttonsCount;

	private void Start()
	{
		Debug.Log("<AM>: on 'Start'");

		// Init runs before any ad object is built, so the SDK already has the key and
		// setAutoLoad(false) when the clients register their Java listeners.
		LorroZa.Api.AMSDK.Init(APP_KEY);

		interstitialAd = new AMInterstitial();
		rewardedVideoAd = new AMRewardedVideo();

		// Set the position to the AMBanner ad
		bannerAd = new AMBanner (AMBanner.Position.BOTTOM);

		// All three ads share these handlers, which tell the formats apart only by the sender.
		bannerAd.OnAdDidLoad += HandleOnAdDidLoad;
		bannerAd.OnAdDidFailToLoad += HandleOnAdDidFailToLoad;
		bannerAd.OnAdDidShow += HandleOnAdDidShow;
		bannerAd.OnAdDidClick += HandleOnAdDidClick;

		interstitialAd.OnAdDidLoad += HandleOnAdDidLoad;
		interstitialAd.OnAdDidFailToLoad += HandleOnAdDidFailToLoad;
		interstitialAd.OnAdDidShow += HandleOnAdDidShow;
		interstitialAd.OnAdDidClick += HandleOnAdDidClick;
		interstitialAd.OnAdDidClose += HandleOnAdDidClose;

		rewardedVideoAd.OnAdDidLoad += HandleOnAdDidLoad;
		rewardedVideoAd.OnAdDidFailToLoad += HandleOnAdDidFailToLoad;
		rewardedVideoAd.OnAdDidShow += HandleOnAdDidShow;
		rewardedVideoAd.OnAdDidCompleteWithReward += HandleOnAdDidCompleteWithReward;
		rewardedVideoAd.OnAdDidClick += HandleOnAdDidClick;
		rewardedVideoAd.OnAdDidClose += HandleOnAdDidClose;

	}

	/// <summary>
	/// Unity may call OnGUI several times per frame. Sizes are recomputed from Screen each time,
	/// and buttonsCount is reset to 0 so that every pass lays out the buttons from the top again.
	/// </summary>
	private void OnGUI()
	{
		// setup style
		GUI.skin.button.fontSize = (int)(0.04f * Screen.height);
		GUI.skin.label.fontSize = (int)(0.03f * Screen.height);

		// setup size
		buttonHeight = 0.08f * Screen.height;
		buttonWidth = 0.8f * Screen.width;
		buttonPaddingVertical = 0.02f * Screen.height;
		buttonPaddingHorizontal = (Screen.width - buttonWidth) / 2;
		buttonsCount = 0;

		// Show AMBanner ad button
		Rect showBannerButtonPlaceHolder = CreateNewButtonPlaceHolder();
		if (GUI.Button(showBannerButtonPlaceHolder, "Show Banner"))
		{
			Debug.Log("<AM>: 'Show Banner' button clicked");
			// load an AMBanner ad
			bannerAd.Load();
		}
			
		// Hide AMBanner ad button
		Rect hideBannerButtonPlaceHolder = CreateNewButtonPlaceHolder();
		if (GUI.Button(hideBannerButtonPlaceHolder, "Hide Banner"))
		{
			Debug.Log("<AM>: 'Hide Banner' button clicked");
			// hide the AMBanner ad
			bannerAd.Hide();
		}

		// Show AMInterstitial ad button
		Rect showInterstitialButtonPlaceHolder = CreateNewButtonPlaceHolder();
		if (GUI.Button(showInterstitialButtonPlaceHolder, "Show Interstitial"))
		{   
			Debug.Log("<AM>: 'Show Interstitial' button clicked");
			// load an AMInterstitial ad
			interstitialAd.Load();
		}

		// Show AMRewardedVideo ad button
		Rect showRewardedVideoButtonPlaceHolder = CreateNewButtonPlaceHolder();
		if (GUI.Button(showRewardedVideoButtonPlaceHolder, "Show Rewarded Video"))
		{
			Debug.Log("<AM>: 'Show Rewarded Video' button clicked");
			// loader an AMRewardedVideo ad
			rewardedVideoAd.Load();
		}
	
	}


	/// <summary>
	/// Computes y as buttonsCount × (height + padding) + 2.5 × padding, then advances the count. On
	/// a 600×1000 screen the height is 80, the padding 20, the width 480 and x is 60, so the
	/// buttons sit at y = 50, 150, 250 and 350.
	/// </summary>
	private Rect CreateNewButtonPlaceHolder()
	{
		float placeHolderHeight = buttonHeight + buttonPaddingVertical;
		placeHolderHeight *= buttonsCount;
		placeHolderHeight += buttonPaddingVertical * 2.5f;
		buttonsCount += 1;

		return new Rect(buttonPaddingHorizontal, placeHolderHeight, buttonWidth, buttonHeight);	
	}
		
	private void HandleOnAdDidFailToLoad (object sender, AMFailedEventArgs args)
	{
		Debug.Log("<AM>:" + getAdFormatName(sender) + " OnAdDidFailToLoad event received: " + args.Message);
	}

	private void HandleOnAdDidLoad (object sender, EventArgs args)
	{
		Debug.Log("<AM>:" + getAdFormatName(sender) + " OnAdDidLoad event received");

		// The wrappers forward the platform client as sender, so these interface tests succeed;
		// testing the wrapper types would never match.
		if (sender is IBannerClient) {
			bannerAd.Show();
		}else if (sender is IInterstitialClient) {
			interstitialAd.Show();
		}else if (sender is IRewardedVideoClient) {
			rewardedVideoAd.Show();
		}

	}

	private void HandleOnAdDidShow (object sender, EventArgs args)
	{
		Debug.Log("<AM>: " + getAdFormatName(sender) + " OnAdDidShow event received");
	}

	private void HandleOnAdDidClick (object sender, EventArgs args)
	{
		Debug.Log("<AM>: " + getAdFormatName(sender) + " OnAdDidClick event received");
	}

	private void HandleOnAdDidCompleteWithReward (object sender, AMRewardEventArgs args)
	{
		// Amount and Currency are logged as the raw strings from Java.
		Debug.Log("<AM>: " + getAdFormatName(sender) + " OnAdDidCompleteWithReward event received: " + args.Amount + " " + args.Currency);
	}

	private void HandleOnAdDidClose (object sender, EventArgs args)
	{
		Debug.Log("<AM>: " + getAdFormatName(sender) + " OnAdDidClose event received");
	}

	/// <summary>
	/// Returns "unknown" for any sender that implements none of the three client interfaces.
	/// </summary>
	private string getAdFormatName(object sender)
	{
		if (sender is IBannerClient)
		{
			return "banner";
		}
		else if (sender is IInterstitialClient)
		{
			return "interstitial";
		}
		else if (sender is IRewardedVideoClient)
		{
            return "rewarded video";
		}
		else 
		{
            return "unknown";
		}
	}
}
