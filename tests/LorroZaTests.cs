/*
 * Drives the ad plugin's wrapper types through load, show, hide and close, checking both the
 * events they raise and the lines they write to the captured console. The constructor runs before
 * every test: it swaps in a new capture writer and then calls Init with the same key, so each
 * test's log assertions see only its own output. Tests set targeting, create banner, interstitial
 * or rewarded-video wrappers, subscribe to their events and call their methods. The last test
 * builds the sample scene and taps its buttons by label.
 */
using System;
using LorroZa.Api;
using LorroZa.Common;
using UnityEngine;
using Xunit;

public class LorroZaTests
{
    public LorroZaTests()
    {
        // Capture must come before Init, or the init line asserted in the first test would be
        // written to the previous test's writer.
        Support.Capture();
        LorroZa.Api.AMSDK.Init("KEY");
    }

    [Fact]
    public void SdkSetupSendsTheTargetingWithEachRequest()
    {
        // All four targeting values must be set before the load, because the assertion expects
        // every one of them in the interstitial's load line; age is passed as a string.
        LorroZa.Api.AMSDK.SetGender(LorroZa.Api.AMSDK.Gender.FEMALE);
        LorroZa.Api.AMSDK.SetAge("31");
        LorroZa.Api.AMSDK.SetLanguage("vi");
        LorroZa.Api.AMSDK.SetKeywords("puzzle");
        new AMInterstitial().Load();
        Assert.Contains("init KEY autoLoad=False", Support.log.ToString());
        Assert.Contains("interstitial load gender=FEMALE age=31 language=vi keywords=puzzle", Support.log.ToString());
        // Restores the gender so later tests in the run do not load with FEMALE targeting.
        LorroZa.Api.AMSDK.SetGender(LorroZa.Api.AMSDK.Gender.UNDEFINED);
    }

    [Fact]
    public void BannerLoadsShowsAtItsPositionAndHides()
    {
        AMBanner banner = new AMBanner(AMBanner.Position.TOP);
        object loaded = null, shown = null;
        banner.OnAdDidLoad += (sender, args) => loaded = sender;
        banner.OnAdDidShow += (sender, args) => shown = sender;
        banner.Load();
        banner.Show();
        banner.Hide();
        // Each handler stores the event's sender, and the check requires that sender to implement
        // IBannerClient.
        Assert.IsAssignableFrom<IBannerClient>(loaded);
        Assert.IsAssignableFrom<IBannerClient>(shown);
        // The TOP position appears as gravity=48 in the show line; the sample scene's banner logs
        // 80.
        Assert.Contains("banner show gravity=48", Support.log.ToString());
        Assert.Contains("banner hide", Support.log.ToString());
    }

    [Fact]
    public void InterstitialLoadsShowsAndCloses()
    {
        AMInterstitial ad = new AMInterstitial();
        string events = "";
        ad.OnAdDidLoad += (s, a) => events += "load ";
        ad.OnAdDidShow += (s, a) => events += "show ";
        ad.OnAdDidClose += (s, a) => events += "close";
        // IsLoaded is false before Load, true after it, and false again once the ad has closed, so
        // each show needs a new Load.
        Assert.False(ad.IsLoaded());
        ad.Load();
        Assert.True(ad.IsLoaded());
        ad.Show();
        // Show finishes synchronously here: load, show and close have all fired, in that order, by
        // the time it returns.
        Assert.Equal("load show close", events);
        Assert.False(ad.IsLoaded());
    }

    [Fact]
    public void LoadBeforeInitFailsWithTheErrorsName()
    {
        // Reflection clears the private static initialized flag on com.lorroza.sdk.AMSDK, so the
        // load below runs as though Init had never been called.
        typeof(com.lorroza.sdk.AMSDK).GetField("initialized", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
        AMRewardedVideo video = new AMRewardedVideo();
        string message = null;
        video.OnAdDidFailToLoad += (s, a) => message = a.Message;
        video.Load();
        Assert.Equal("NOT_INITIALIZED", message);
        Assert.False(video.IsLoaded());
    }

    [Fact]
    public void RewardedVideoPaysItsReward()
    {
        AMRewardedVideo video = new AMRewardedVideo();
        AMRewardEventArgs reward = null;
        bool closed = false;
        // Because Show is called from inside the load handler, the reward and close events both
        // fire before Load returns.
        video.OnAdDidLoad += (s, a) => video.Show();
        video.OnAdDidCompleteWithReward += (s, a) => reward = a;
        video.OnAdDidClose += (s, a) => closed = true;
        video.Load();
        // The reward arrives as strings: currency coins and amount 10.
        Assert.Equal("coins", reward.Currency);
        Assert.Equal("10", reward.Amount);
        Assert.True(closed);
    }

    [Fact]
    public void SampleScreensFourButtonsWork()
    {
        Scenes.LorroZa();
        Engine.Frame();
        Assert.Equal(new[] { "Show Banner", "Hide Banner", "Show Interstitial", "Show Rewarded Video" }, GUI.buttons);
        // The loop runs over a snapshot of the labels, so any change to GUI.buttons during a tap
        // does not affect it.
        foreach (string label in GUI.buttons.ToArray())
        {
            Support.Tap(label);
        }
        string log = Support.log.ToString();
        // Tapping all four buttons shows the banner at gravity 80, logs the hide, runs an
        // interstitial to its close, and pays the rewarded video's 10 coins.
        Assert.Contains("banner show gravity=80", log);
        Assert.Contains("<AM>: banner OnAdDidShow event received", log);
        Assert.Contains("'Hide Banner' button clicked", log);
        Assert.Contains("<AM>: interstitial OnAdDidClose event received", log);
        Assert.Contains("OnAdDidCompleteWithReward event received: 10 coins", log);
    }
}
