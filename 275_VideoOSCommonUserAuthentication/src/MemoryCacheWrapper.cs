/*
 * Typed wrapper over a named System.Runtime.Caching MemoryCache. Every Set stores the item with an
 * absolute expiration of now plus ExpirationTime and the current RemovedCallback, so changing
 * either of these affects only items set afterwards.
 */
using System;
using System.Runtime.Caching;

namespace VideoOS.Common.UserAuthentication
{
    internal class MemoryCacheWrapper<T> : IMemoryCacheWrapper<T>, IDisposable
    {
        private readonly MemoryCache _memoryCache;

        private bool _disposed;

        private TimeSpan _expirationTime = TimeSpan.FromMinutes(5);

        public TimeSpan ExpirationTime
        {
            get => _expirationTime;
            set
            {
                // Zero and negative spans are rejected, so an item never expires at or before the
                // moment it is stored.
                if (value <= TimeSpan.Zero)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), "ExpirationTime has to be positive.");
                }
                _expirationTime = value;
            }
        }

        public CacheEntryRemovedCallback RemovedCallback { get; set; }

        public MemoryCacheWrapper(string name)
        {
            _memoryCache = new MemoryCache(name);
        }

        public T Get(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("Id cannot be null or empty.", nameof(id));
            }
            // A missing or expired key yields null from MemoryCache. The cast turns that into null
            // for a reference or nullable T, but throws for a non-nullable value type.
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
            var item = new CacheItem(id, value);
            // Set replaces any existing item under the same id, which restarts its expiry.
            _memoryCache.Set(item, policy);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                _memoryCache.Dispose();
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
