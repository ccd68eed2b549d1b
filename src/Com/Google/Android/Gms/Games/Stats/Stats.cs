/*
 * Declares how player stats are requested. loadPlayerStats returns a pending result of a load
 * result object, and a load result gives the player's stats through getPlayerStats.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>
	/// This class provides access to requesting and retrieving stats for a player.
	/// </summary>
	public interface Stats
    {
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats (Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}

	/// <summary>
	/// The result returned by a load request.
	/// </summary>
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
        PlayerStats getPlayerStats ();
	}
}
