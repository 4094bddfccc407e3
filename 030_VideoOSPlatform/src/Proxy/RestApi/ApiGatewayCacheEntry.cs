/*
 * Pairs a gateway Uri with the UTC time when its cache entry expires, fixed once at construction.
 */
using System;

namespace VideoOS.Platform.Proxy.RestApi
{
    /// <summary>
    /// An entry in the process cache.
    /// </summary>
    class ApiGatewayCacheEntry
    {
        public Uri GatewayUri { get; }
        public DateTime ValidUntilDateTime { get; }

        public ApiGatewayCacheEntry(Uri gatewayUri, int cacheDurationSeconds)
        {
            GatewayUri = gatewayUri;
            // Counted from construction time, so 300 gives five minutes from now; zero or a
            // negative value gives a time at or before now.
            ValidUntilDateTime = DateTime.UtcNow + TimeSpan.FromSeconds(cacheDurationSeconds);
        }
    }
}
