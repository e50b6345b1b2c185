/*
 * Is the only place where the API layer chooses a platform implementation. Every build method
 * returns an Android client and every setter forwards to Android.AMSDK, with no platform check.
 */
using LorroZa.Common;
using LorroZa.Api;

namespace LorroZa.Platforms
{
    public class ClientFactory
    {
        public static void InitSDK(string appKey)
        {
            // Qualified with Android because the imported LorroZa.Api namespace also has an AMSDK
            // class, which an unqualified name would resolve to.
            Android.AMSDK.Init(appKey);
        }

        public static void SetTestMode(bool testMode)
        {
            Android.AMSDK.SetTestMode(testMode);
        }

        public static void SetGender(int gender)
        {
            // The gender arrives as the integer that Api.AMSDK.SetGender produced: 2, 1 or 0.
            Android.AMSDK.SetGender(gender);

        }

        public static void SetAge(string age) 
        {
            Android.AMSDK.SetAge(age);
        }

        public static void SetLanguage(string language)
        {
            Android.AMSDK.SetLanguage(language);
        }

        public static void SetKeywords(string keywords)
        {
            Android.AMSDK.SetKeywords(keywords);
        }

        public static IInterstitialClient buildInterstitial()
        {
            return new Android.InterstitialClient();
        }

        public static IRewardedVideoClient buildRewardedVideo()
        {
            return new Android.RewardedVideoClient();
        }

        public static IBannerClient buildBanner(AMBanner.Position position)
        {
            // The position goes into the client constructor, which turns it into the integer used
            // by its Java show calls.
            return new Android.BannerClient(position);
        }
    }
}
