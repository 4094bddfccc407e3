namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provides performance notifications for a memory cache instance.
    /// </summary>
    public interface IMemoryCachePerformanceProvider
    {
        /// <summary>
        /// Notifies the provider that the cache has been invalidated.
        /// </summary>
        void NotifyCacheInvalidated();

        /// <summary>
        /// Notifies the provider that the cache has failed at providing the right data.
        /// </summary>
        void NotifyCacheLookupFailed();

        /// <summary>
        /// Notifies the provider that the cache has succeeded at providing the right data.
        /// </summary>
        void NotifyCacheLookupSucceeded();
    }
}
