// Stand-in for the Google Play Games Android bindings (Com.Google.Android.Gms): the types that
// src/Com names, declared only; nothing calls them and there is no device. Not the real plugin.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
