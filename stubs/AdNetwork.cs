// Stand-in for the ad-network SDK: records ad requests but never has an ad to show.
using UnityEngine;

namespace Services
{
    public static class AdNetwork
    {
        private static int requestCount;

        /// <summary>
        /// How many ads were requested.
        /// </summary>
        public static int RequestCount
        {
            get { return requestCount; }
        }

        /// <summary>
        /// No ad ever arrives.
        /// </summary>
        public static bool IsReady
        {
            get { return false; }
        }

        public static void RequestAd()
        {
            requestCount++;
            Debug.Log("AdNetwork: ad requested (" + requestCount + ")");
        }

        /// <summary>
        /// Returns whether an ad was shown: never, since none is ready.
        /// </summary>
        public static bool Show()
        {
            return IsReady;
        }
    }
}
