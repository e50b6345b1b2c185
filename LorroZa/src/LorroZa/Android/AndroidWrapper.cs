/*
 * Bridges the ad API to Java SDK classes through Unity's Android interop. AMSDK forwards SDK-wide
 * settings as static Java calls. Each of the three clients is an AndroidJavaProxy that registers
 * itself as the Java listener in its constructor, so Java calls its lowercase callback methods by
 * name and those raise the C# events. Every Java call that needs a context passes the activity
 * that Util.getCurrentActivity reads fresh, and Consts supplies the Java class names the other
 * types resolve. The banner client works differently from the other two: its Load makes no Java
 * call, and its Java onLoaded callback raises nothing.
 */
using System;
using LorroZa.Common;
using LorroZa.Api;
using UnityEngine;

namespace LorroZa.Android
{
    public class AMSDK
    {
        /// <summary>
        /// Both Java classes are looked up once, during type initialization, and every static
        /// method below shares them.
        /// </summary>
        private static AndroidJavaClass lorrozaSdkClass = new AndroidJavaClass (Consts.AMSDKClassName);

        private static AndroidJavaClass genderEnumClass = new AndroidJavaClass (Consts.GenderClassName);

        public static void Init(String appKey)
        {
            // setAutoLoad(false) is sent before init, so the setting is already in place when the
            // SDK starts with the activity and key.
            lorrozaSdkClass.CallStatic("setAutoLoad", false);
            lorrozaSdkClass.CallStatic("init", Util.getCurrentActivity(), appKey);
        }

        public static void SetTestMode(bool testMode)
        {
            lorrozaSdkClass.CallStatic("setTestMode", testMode);
        }

        /// <summary>
        /// Maps the integer sent by ClientFactory to a constant of the Java Gender enum: 2 gives
        /// MALE, 1 gives FEMALE and 0 gives UNDEFINED. Any other value matches no case, so no Java
        /// call is made.
        /// </summary>
        public static void SetGender(int gender)
        {
            switch (gender)
            {
                case 2:
                    lorrozaSdkClass.CallStatic ("setGender", genderEnumClass.GetStatic<AndroidJavaObject>("MALE"));
                    break;
                case 1:
                    lorrozaSdkClass.CallStatic ("setGender", genderEnumClass.GetStatic<AndroidJavaObject>("FEMALE"));
                    break;
                case 0:
                    lorrozaSdkClass.CallStatic ("setGender", genderEnumClass.GetStatic<AndroidJavaObject>("UNDEFINED"));
                    break;
            }
        }

        public static void SetAge(String age)
        {
            // The age goes to setUserAge as the same string, with no parsing or range check on
            // this side.
            lorrozaSdkClass.CallStatic("setUserAge", age);
        }

        public static void SetLanguage(String language)
        {
            lorrozaSdkClass.CallStatic("setLanguage", language);
        }

        public static void SetKeywords(String keywords)
        {
            // The Java method name is setKeyWord, cased differently from this method; the string
            // passes through unchanged.
            lorrozaSdkClass.CallStatic("setKeyWord", keywords);
        }
    }


    /// <summary>
    /// The lowercase callback methods must keep the Java listener's method names, because
    /// AndroidJavaProxy dispatches incoming calls by name.
    /// </summary>
    public class BannerClient: AndroidJavaProxy, IBannerClient
    {
        public event EventHandler<EventArgs> OnAdDidLoad;
        public event EventHandler<AMFailedEventArgs> OnAdDidFailToLoad;
        public event EventHandler<EventArgs> OnAdDidShow;
        public event EventHandler<EventArgs> OnAdDidClick;


        private AndroidJavaClass bannerJavaClass;
        /// <summary>
        /// The integer sent to the Java show call; it is fixed in the constructor and never changes
        /// afterwards.
        /// </summary>
        private int positionInt;

        public BannerClient (AMBanner.Position position) : base (Consts.BannerListenerClassName)
        {
            this.bannerJavaClass = new AndroidJavaClass (Consts.BannerClassName);
            // The base call names the Java interface this proxy implements, and setListener hands
            // this proxy to the static Java banner class so that its callbacks reach this
            // instance.
            this.bannerJavaClass.CallStatic ("setListener", this);

            // TOP becomes 48 and BOTTOM becomes 80; the starting 0 remains only for a value that
            // is neither.
            positionInt = 0;
            if (position == AMBanner.Position.TOP) {
                positionInt = 48;
            } else if (position == AMBanner.Position.BOTTOM) {
                positionInt = 80;
            }
        }


        /// <summary>
        /// Makes no Java call: it raises OnAdDidLoad at once, on the caller's thread and before
        /// returning, with this client as sender. A handler that calls Show therefore shows the
        /// banner inside this Load call.
        /// </summary>
        public void Load()
        {
            if (OnAdDidLoad != null)
            {
                OnAdDidLoad (this, EventArgs.Empty);
            }
        }

        public void Show()
        {
            // Sends the activity current at this moment together with the position integer stored
            // by the constructor.
            bannerJavaClass.CallStatic ("show", Util.getCurrentActivity (), positionInt);
           
        }

        public void Hide()
        {
            bannerJavaClass.CallStatic ("hide", Util.getCurrentActivity ());
        }


        /// <summary>
        /// LorroZa callback methods
        /// </summary>

        // Called when ad is loaded and we have an ad to show
        public void onLoaded()
        {

        }

        // Called when an ad attempt is failed
        public void onFailed(AndroidJavaObject error)
        {
            // The failure text is the string returned by calling name() on the Java error object.
            // It is read only when a handler is subscribed, so an unobserved failure makes no
            // extra Java call.
            if (OnAdDidFailToLoad != null)
            {
                AMFailedEventArgs args = new AMFailedEventArgs{ Message = error.Call<string>("name") };
                OnAdDidFailToLoad (this, args);
            }
        }

        // Called when ad is presented in the app successfully
        public void onShowed()
        {
            // The null check lets callbacks arrive while nothing is subscribed without throwing;
            // the other callbacks guard their events the same way.
            if (OnAdDidShow != null)
            {
                OnAdDidShow (this, EventArgs.Empty);
            }
        }

        // Called when user clicks on the ad. be default, this means ad will open a new browser
        public void onClicked()
        {
            if (OnAdDidClick != null)
            {
                OnAdDidClick (this, EventArgs.Empty);
            }
        }
    }


    /// <summary>
    /// Class names are resolved by string at run time, so a renamed Java class fails only when
    /// AndroidJavaClass looks it up.
    /// </summary>
    public class Consts
    {
        /// <summary>
        /// Util reads the static currentActivity field of this class.
        /// </summary>
        public const string UnityActivityClassName  = "com.unity3d.player.UnityPlayer";

        public const string AMSDKClassName = "com.lorroza.sdk.AMSDK";

        public const string BannerClassName = "com.lorroza.sdk.AMBanner";
        public const string InterstitialClassName = "com.lorroza.sdk.AMInterstitial";
        public const string RVideoClassName = "com.lorroza.sdk.AMRewardedVideo";

        public const string BannerListenerClassName = "com.lorroza.sdk.listeners.AMBannerListener";
        public const string InterstitialListenerClassName = "com.lorroza.sdk.listeners.AMListener";
        public const string RWListenerClassName = "com.lorroza.sdk.listeners.AMRewardedListener";


        public const string GenderClassName = "com.lorroza.sdk.models.Gender";

    }


    /// <summary>
    /// Follows the banner client's listener pattern, but here Load and IsLoaded really go to Java.
    /// </summary>
    public class InterstitialClient: AndroidJavaProxy, IInterstitialClient
    {
        public event EventHandler<EventArgs> OnAdDidLoad;
        public event EventHandler<AMFailedEventArgs> OnAdDidFailToLoad;
        public event EventHandler<EventArgs> OnAdDidShow;
        public event EventHandler<EventArgs> OnAdDidClose;
        public event EventHandler<EventArgs> OnAdDidClick;

        private AndroidJavaClass interstitialJavaClass;

        public InterstitialClient () : base (Consts.InterstitialListenerClassName)
        {
            this.interstitialJavaClass = new AndroidJavaClass (Consts.InterstitialClassName);

            this.interstitialJavaClass.CallStatic ("setListener", this);
        }


        public bool IsLoaded()
        {
            // Asks the static Java isReady method on every call; no state is cached on the C#
            // side.
            return interstitialJavaClass.CallStatic<bool> ("isReady");
        }

        public void Load()
        {
            // Returns nothing; the outcome arrives through onLoaded or onFailed.
            interstitialJavaClass.CallStatic ("load", Util.getCurrentActivity ());
        }

        public void Show()
        {
            interstitialJavaClass.CallStatic ("show", Util.getCurrentActivity ());
        }

        /// <summary>
        /// LorroZa callback methods
        /// </summary>

        // Called when ad is loaded (and a ad to show is available)
        public void onLoaded()
        {
            if (OnAdDidLoad != null)
            {
                OnAdDidLoad(this, EventArgs.Empty);
            }
        }

        // Called when an ad attempt fails 
        public void onFailed(AndroidJavaObject error)
        {
            if (OnAdDidFailToLoad != null)
            {
                // Builds the failure message the same way as the banner client, from the Java
                // error's name().
                AMFailedEventArgs args = new AMFailedEventArgs{ Message = error.Call<string>("name") };
                OnAdDidFailToLoad(this, args);
            }
        }
        // Called when interstitial has been presented in the app
        public void onShowed()
        {
            if (OnAdDidShow != null)
            {
                OnAdDidShow(this, EventArgs.Empty);
            }
        }

        //Called when the interstitial has been dismissed
        public void onClosed()
        {
            if (OnAdDidClose != null)
            {
                OnAdDidClose(this, EventArgs.Empty);
            }
        }

        // Called when the interstitial has been clicked on
        public void onClicked()
        {
            if (OnAdDidClick != null)
            {
                OnAdDidClick(this, EventArgs.Empty);
            }
        }

    }


    /// <summary>
    /// Adds OnAdDidCompleteWithReward, the only event that carries reward data, to the interstitial
    /// pattern.
    /// </summary>
    public class RewardedVideoClient : AndroidJavaProxy, IRewardedVideoClient
    {
        public event EventHandler<EventArgs> OnAdDidLoad;
        public event EventHandler<AMFailedEventArgs> OnAdDidFailToLoad;
        public event EventHandler<EventArgs> OnAdDidShow;
        public event EventHandler<AMRewardEventArgs> OnAdDidCompleteWithReward;
        public event EventHandler<EventArgs> OnAdDidClose;
        public event EventHandler<EventArgs> OnAdDidClick;

        private AndroidJavaClass rVideoJavaClass;

        public RewardedVideoClient () : base (Consts.RWListenerClassName)
        {
            this.rVideoJavaClass = new AndroidJavaClass (Consts.RVideoClassName);

            this.rVideoJavaClass.CallStatic ("setListener", this);
        }
        public bool IsLoaded()
        {
           // Reflects the Java isReady result at the moment of the call.
           return rVideoJavaClass.CallStatic<bool> ("isReady");
        }

        public void Load()
        {
            rVideoJavaClass.CallStatic ("load", Util.getCurrentActivity ());
        }

        public void Show()
        {
            rVideoJavaClass.CallStatic ("show", Util.getCurrentActivity ());
        }

        /// <summary>
        /// LorroZa callback methods
        /// </summary>

        // Called when a new ad is successfully loaded (and an ad to show is available
        public void onLoaded(string currency, string amount)
        {
                // The currency and amount received here are dropped. OnAdDidLoad carries empty
                // args, so reward details reach subscribers only through onCompleted.
                if (OnAdDidLoad != null)
                {
                    OnAdDidLoad(this, EventArgs.Empty);
                }
        }

        // Called when the user finishes an ad view and is awarded coins/currency
        public void onCompleted(string currency, string amount)
        {
            if (OnAdDidCompleteWithReward != null) {
                // Currency and amount stay the exact strings Java sent; nothing is parsed, so a
                // non-numeric amount passes straight through.
                AMRewardEventArgs args = new AMRewardEventArgs { Currency = currency, Amount = amount };
                OnAdDidCompleteWithReward (this, args);
            }
        }

        // Called when an ad attempt is failed
        public void onFailed(AndroidJavaObject error)
        {
            if (OnAdDidFailToLoad != null)
            {
                AMFailedEventArgs args = new AMFailedEventArgs{ Message = error.Call<string>("name") };
                OnAdDidFailToLoad(this, args);
            }
        }

        // Called when a rewarded video has been presented in the app
        public void onShowed()
        {
            if (OnAdDidShow != null)
            {
                OnAdDidShow(this, EventArgs.Empty);
            }
        }

        // Called when the user has finished rewarded video and returned to game
        public void onClosed()
        {
                if (OnAdDidClose != null)
                {
                    OnAdDidClose(this, EventArgs.Empty);
                }
        }

        // Called when the rewarded has been clicked on.(will open new browser on touch)
        public void onClicked()
        {
            if (OnAdDidClick != null)
            {
                OnAdDidClick(this, EventArgs.Empty);
            }
        }

    }

    public class Util
    {
        public static AndroidJavaObject getCurrentActivity()
        {
            // Builds a new AndroidJavaClass on every call and reads currentActivity, so each Java
            // call gets the activity current at that moment, not a cached one.
            AndroidJavaClass unityActivityClass = new AndroidJavaClass (Consts.UnityActivityClassName);

            return unityActivityClass.GetStatic<AndroidJavaObject> ("currentActivity");
        }
    }
}
