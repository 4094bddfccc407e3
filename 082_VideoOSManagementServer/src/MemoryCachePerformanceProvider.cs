using System;

using VideoOS.Common.Integration;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Notify the Memory Cache changes from the server
    /// </summary>
	public class MemoryCachePerformanceProvider : IMemoryCachePerformanceProvider
    {
        /// <summary>
        /// The cache name is passed as the counter instance, so each cache reports separately.
        /// Providers created with the same name add to the same counters.
        /// </summary>
        private string _cacheName;

        /// <summary>
        /// Init the MemoryCachePerformanceProvider with a CacheName
        /// The CacheName is important to distingush the different caches
        /// </summary>
        /// <param name="cacheName">Name of the cache.</param>
        public MemoryCachePerformanceProvider(string cacheName)
        {
            _cacheName = cacheName;
        }

        /// <summary>
        /// Notifies the cache invalidated.
        /// </summary>
        public void NotifyCacheInvalidated()
        {
            // Each event increments both a per-second rate counter and a running total. The two
            // must stay paired, or the rate and the total stop agreeing.
            GeminiPerformanceCounterManager.GetPerformanceCounter(PerformanceCounterHelper.MemoryCacheInvalidationsSec, _cacheName).Increment();
            GeminiPerformanceCounterManager.GetPerformanceCounter(PerformanceCounterHelper.MemoryCacheTotalInvalidations, _cacheName).Increment();
        }

        /// <summary>
        /// Notifies the cache lookup failed.
        /// </summary>
        public void NotifyCacheLookupFailed()
        {
            // A failed lookup counts as a miss.
            GeminiPerformanceCounterManager.GetPerformanceCounter(PerformanceCounterHelper.MemoryCacheMissesSec, _cacheName).Increment();
            GeminiPerformanceCounterManager.GetPerformanceCounter(PerformanceCounterHelper.MemoryCacheTotalMisses, _cacheName).Increment();
        }

        /// <summary>
        /// Notifies the cache lookup succeeded.
        /// </summary>
        public void NotifyCacheLookupSucceeded()
        {
              // A successful lookup counts as a hit.
              GeminiPerformanceCounterManager.GetPerformanceCounter(PerformanceCounterHelper.MemoryCacheHitsSec, _cacheName).Increment();
              GeminiPerformanceCounterManager.GetPerformanceCounter(PerformanceCounterHelper.MemoryCacheTotalHits, _cacheName).Increment();
        }
    }
}
