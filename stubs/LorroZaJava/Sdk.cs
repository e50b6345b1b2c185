// Stand-in for the LorroZa ad SDK's Java side: a plain ad service that prints each request with
// the targeting set, and calls the listener back (onLoaded, onShowed, onCompleted, onClosed, or
// onFailed with an error whose name() is its name). It serves no real ads.
using System;
using UnityEngine;
using com.lorroza.sdk.models;
using com.unity3d.player;

namespace com.lorroza.sdk
{
    public class AMSDK
    {
        internal static bool initialized;
        internal static bool autoLoad = true;
        internal static bool testMode;
        internal static Gender gender = Gender.UNDEFINED;
        internal static string age, language, keywords;

        public static void setAutoLoad(bool value)
        {
            autoLoad = value;
        }

        public static void init(Activity activity, string appKey)
        {
            initialized = true;
            Console.WriteLine("[LorroZa SDK] init " + appKey + " autoLoad=" + autoLoad);
        }

        public static void setTestMode(bool value)
        {
            testMode = value;
        }

        public static void setGender(Gender value)
        {
            gender = value;
        }

        public static void setUserAge(string value)
        {
            age = value;
        }

        public static void setLanguage(string value)
        {
            language = value;
        }

        public static void setKeyWord(string value)
        {
            keywords = value;
        }

        internal static string Targeting()
        {
            return "gender=" + gender + " age=" + age + " language=" + language + " keywords=" + keywords + " test=" + testMode;
        }

        /// <summary>Prints the request, or fails it through the listener when init has not been called.</summary>
        internal static bool Request(AndroidJavaProxy listener, string what)
        {
            if (!initialized)
            {
                Console.WriteLine("[LorroZa SDK] " + what + " refused: not initialized");
                listener?.Invoke("onFailed", new object[] { new AMError("NOT_INITIALIZED") });
                return false;
            }
            Console.WriteLine("[LorroZa SDK] " + what + " " + Targeting());
            return true;
        }
    }

    public class AMBanner
    {
        private static AndroidJavaProxy listener;

        public static void setListener(AndroidJavaProxy value)
        {
            listener = value;
        }

        public static void show(Activity activity, int gravity)
        {
            if (AMSDK.Request(listener, "banner show gravity=" + gravity))
            {
                listener?.Invoke("onShowed", new object[0]);
            }
        }

        public static void hide(Activity activity)
        {
            Console.WriteLine("[LorroZa SDK] banner hide");
        }
    }

    // One full-screen format's listener and ready state: a load makes it ready, a show uses it up.
    internal class AdSlot
    {
        public AndroidJavaProxy listener;
        private bool ready;

        public void Load(string what, params object[] loadedArgs)
        {
            if (AMSDK.Request(listener, what))
            {
                ready = true;
                listener?.Invoke("onLoaded", loadedArgs);
            }
        }

        public bool IsReady()
        {
            return ready;
        }

        public void Show(params (string method, object[] args)[] callbacks)
        {
            if (ready)
            {
                ready = false;
                foreach ((string method, object[] args) in callbacks)
                {
                    listener?.Invoke(method, args);
                }
            }
        }
    }

    public class AMInterstitial
    {
        private static readonly AdSlot slot = new AdSlot();

        public static void setListener(AndroidJavaProxy value)
        {
            slot.listener = value;
        }

        public static void load(Activity activity)
        {
            slot.Load("interstitial load");
        }

        public static bool isReady()
        {
            return slot.IsReady();
        }

        public static void show(Activity activity)
        {
            slot.Show(("onShowed", new object[0]), ("onClosed", new object[0]));
        }
    }

    public class AMRewardedVideo
    {
        /// <summary>The reward this app's placement grants, as the SDK's dashboard would set it.</summary>
        public static string currency = "coins", amount = "10";
        private static readonly AdSlot slot = new AdSlot();

        public static void setListener(AndroidJavaProxy value)
        {
            slot.listener = value;
        }

        public static void load(Activity activity)
        {
            slot.Load("rewarded video load", currency, amount);
        }

        public static bool isReady()
        {
            return slot.IsReady();
        }

        public static void show(Activity activity)
        {
            slot.Show(("onShowed", new object[0]), ("onCompleted", new object[] { currency, amount }), ("onClosed", new object[0]));
        }
    }
}

namespace com.lorroza.sdk.models
{
    public enum Gender
    {
        MALE,
        FEMALE,
        UNDEFINED
    }

    public class AMError
    {
        private readonly string errorName;

        public AMError(string errorName)
        {
            this.errorName = errorName;
        }

        public string name()
        {
            return errorName;
        }
    }
}

namespace com.unity3d.player
{
    // Stand-in for Unity's Android activity holder.
    public class Activity
    {
    }

    public class UnityPlayer
    {
        /// <summary>
        /// Here currentActivity is an empty object with no Android behind it, whereas in a Unity
        /// Android build it is the running Java activity.
        /// </summary>
        public static Activity currentActivity = new Activity();
    }
}
