namespace VideoOS.Common.UserAuthentication
{
    using System;
    using System.Runtime.Caching;

    /// <summary>
    /// Thin typed wrapper over System.Runtime.Caching; Get returns the default of T when the key is
    /// missing.
    /// </summary>
    internal interface IMemoryCacheWrapper<T> : IDisposable
    {
        /// <summary>
        /// Gets or sets expiration time of a cache item. Only values in seconds.
        /// </summary>
        TimeSpan ExpirationTime { get; set; }

        /// <summary>
        /// Set a cache item
        /// </summary>
        /// <param name="id">Item key.</param>
        /// <param name="value">Item value.</param>
        void Set(string id, T value);

        /// <summary>
        /// Get a cache item.
        /// </summary>
        /// <param name="id">Item key.</param>
        T Get(string id);

        /// <summary>
        /// Set RemovedCallback to get notified about cache items that have expired and will be removed.
        /// </summary>
        CacheEntryRemovedCallback RemovedCallback { set; }
    }
}
