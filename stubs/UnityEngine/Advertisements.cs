// Stand-in for the Unity Ads package: always ready, and a shown video reports Finished to its
// result callback. It serves no real ads.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady()
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[Unity Ads] showing " + placementId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
