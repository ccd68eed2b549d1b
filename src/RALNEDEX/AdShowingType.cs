/*
 * Ad networks AdsManagerV2 can show, plus USE_ORDER for the rotation set in AdsSettingsV2.
 */
namespace RALNEDEX
{
    public enum AdShowingType
    {
        UnityAds,
        AdColony,
        Chartboost,
        USE_ORDER
    }
}
