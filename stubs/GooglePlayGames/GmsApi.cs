// Stand-in for the Google Play services Java-binding types that src's Stats interfaces name (types only).
namespace Com.Google.Android.Gms.Common.Api
{
    public class PendingResult<R> where R : Result
    {
    }

    public class GoogleApiClient
    {
    }

    public class Status
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject : Com.Google.Android.Gms.Common.Api.Result
    {
        public Com.Google.Android.Gms.Common.Api.Status getStatus()
        {
            return new Com.Google.Android.Gms.Common.Api.Status();
        }
    }
}
