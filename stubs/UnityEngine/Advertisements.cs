// Stand-in of the Unity Ads service: always ready, shows nothing and reports the ad as skipped.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement stand-in: no ad shown for " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Skipped);
        }
    }
}
