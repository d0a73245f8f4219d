/*
 * Declares a stats call that takes a client and a bool flag and returns a pending result. It also
 * declares a result type that exposes PlayerStats on top of its Status.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }

	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        PlayerStats getPlayerStats();
    }
}
