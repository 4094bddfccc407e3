/*
 * Stores values of one type in a System.Runtime.Caching MemoryCache created under the given name.
 * Get and Set reject a null or empty id before touching the cache. Set builds a new policy on
 * every call, so the expiry and removal callback in force at that moment apply to that entry only.
 * Dispose releases the MemoryCache once.
 */
using System;
using System.Runtime.Caching;

namespace VideoOS.Common.UserAuthenticationCache.Cache
{
    /// <summary>
    /// Typed wrapper over a named MemoryCache; each Set gives the entry an absolute expiry of
    /// ExpirationTime from the time of that call.
    /// </summary>
    internal class MemoryCacheWrapper<T> : IMemoryCacheWrapper<T>
    {
        private readonly MemoryCache _memoryCache;
        /// <summary>
        /// Used until a positive value is assigned.
        /// </summary>
        private TimeSpan _expirationTime = TimeSpan.FromMinutes(5);
        private bool _disposed;

        public MemoryCacheWrapper(string name)
        {
            _memoryCache = new MemoryCache(name);
        }

        public TimeSpan ExpirationTime
        {
            get { return _expirationTime; }
            set
            {
                if (value <= TimeSpan.Zero)
                {
                    // Zero and negative spans are rejected, so every entry gets an expiry in the
                    // future.
                    throw new ArgumentOutOfRangeException(nameof(value), "ExpirationTime has to be positive.");
                }
                _expirationTime = value;
            }
        }

        /// <summary>
        /// Read at each Set, so a change affects only entries stored afterwards.
        /// </summary>
        public CacheEntryRemovedCallback RemovedCallback { get; set; }

        public T Get(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Id cannot be null or empty.", nameof(id));
            }
            // An id that is absent or already expired gives null from MemoryCache.Get.
            return (T)_memoryCache.Get(id);
        }

        public void Set(string id, T value)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Id cannot be null or empty.", nameof(id));
            }
            var policy = new CacheItemPolicy
            {
                AbsoluteExpiration = DateTimeOffset.UtcNow.Add(_expirationTime),
                RemovedCallback = RemovedCallback
            };
            // Set replaces any existing entry for the id together with its expiry.
            _memoryCache.Set(new CacheItem(id, value), policy);
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _memoryCache.Dispose();
                _disposed = true;
            }
        }
    }
}
