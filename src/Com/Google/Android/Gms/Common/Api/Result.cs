/*
 * Common contract for API results: each result exposes the Status of its call.
 */
#pragma warning disable 1591

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }
}
