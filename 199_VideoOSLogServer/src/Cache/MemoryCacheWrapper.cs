using System;
using System.Configuration;
using System.Runtime.Caching;

namespace VideoOS.LogServer.Cache
{
    /// <summary>
    /// A wrapper implementation of <see cref="ICache{T}"/> using a MemoryCache as underlying implementation.
    /// </summary>
    internal class MemoryCacheWrapper<T> : ICache<T>, IDisposable
    {
        private readonly MemoryCache _memoryCache;
        private readonly CacheItemPolicy _cacheItemPolicy;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryCacheWrapper{T}"/> class.
        /// </summary>
        public MemoryCacheWrapper()
        {
            // Each instance creates its own named MemoryCache, so entries are not shared between
            // instances.
            _memoryCache = new MemoryCache(@"LogServerSessionCache");

            // TimeSpan for the sliding expiration of cached items.
            if (!TimeSpan.TryParse(ConfigurationManager.AppSettings[@"LogServerSessionCache_SlidingExpiration"], out TimeSpan slidingExpirationTimespan))
            {
                // The setting is read with TimeSpan.TryParse. For example "02:30:00" gives two and
                // a half hours, and a missing or unparsable value gives five hours.
                slidingExpirationTimespan = TimeSpan.FromHours(5);  // Magic number. Default to five hours.
            }

            // With sliding expiration, every read or write of an item restarts its timer, so only
            // sessions idle for the whole span are evicted.
            _cacheItemPolicy = new CacheItemPolicy
                {
                    SlidingExpiration = slidingExpirationTimespan
                };
        }

        #region Implementation of ICache<T>

        /// <summary>
        /// Set the provided value to the cache and associate it to the <paramref name="id"/> provided.
        /// </summary>
        /// <param name="id">Id of the value to set.</param>
        /// <param name="value">Value to be cached with the associated <paramref name="id"/>.</param>
        /// <exception cref="ArgumentException"> If the <paramref name="id"/> value is <see cref="Guid.Empty"/>.</exception>
        public void Set(Guid id, T value)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException(@"Guid.Empty is not a valid id.", nameof(id));
            }

            // MemoryCache cannot store null, so setting null is treated as removal.
            if (value == null)
            {
                Remove(id);
                return;
            }

            // Set overwrites any existing entry for the same id.
            _memoryCache.Set(new CacheItem(id.ToString(), value), _cacheItemPolicy);
        }

        /// <summary>
        /// Gets the cached value using the associated <paramref name="id"/>.
        /// </summary>
        /// <param name="id">Id associated with the required value.</param>
        /// <returns>The cached value.</returns>
        public T Get(Guid id)
        {
            // A missing or expired entry comes back as null.
            return (T)_memoryCache.Get(id.ToString());
        }

        /// <summary>
        /// Removes the cached value using the associated <paramref name="id"/>.
        /// </summary>
        /// <param name="id">Id associated with the value.</param>
        public void Remove(Guid id)
        {
            _memoryCache.Remove(id.ToString());
        }

        #endregion

        /// <summary>
        /// Disposes the cache.
        /// </summary>
        /// <param name="disposing">True if should dispose the internal <see cref="_memoryCache"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _memoryCache.Dispose();
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Disposes the cache.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
