// Stand-in for the Chartboost SDK's Chartboost component: ads are ready unless the host says not; callbacks come at once.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class Chartboost : MonoBehaviour
    {
        public static bool ready = true;
        public static bool completes = true;
        public static int shown;

        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        /// <summary>
        /// Both cache calls do nothing here, while the SDK starts fetching ads for the location.
        /// Readiness comes from the static flag instead.
        /// </summary>
        public static void cacheMoreApps(CBLocation location)
        {
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return ready;
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!ready)
            {
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            shown++;
            didDisplayInterstitial?.Invoke(location);
            didCloseInterstitial?.Invoke(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            shown++;
            if (completes)
            {
                didCompleteRewardedVideo?.Invoke(location, 1);
            }
        }
    }

    public sealed class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
        public static readonly CBLocation MainMenu = new CBLocation();

        CBLocation()
        {
        }
    }

    public enum CBImpressionError
    {
        NoAdFound
    }
}
