/*
 * Stores the game is published to; AdsSettingsV2.market picks the links and ad ids of one.
 */
namespace RALNEDEX
{
    public enum Market
    {
        GooglePlay,
        Amazon,
        AppStore
    }
}
