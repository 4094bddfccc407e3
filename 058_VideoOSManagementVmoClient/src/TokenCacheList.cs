using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Factory class for creating instances of VMO client objects.
    /// </summary>
    public sealed class ClientFactoryVmo : IVmoClientFactory
    {
        /// <inheritdoc/>
        public IVmoClient Create(IServerConnection serverConnection)
        {
            return new VmoClient(serverConnection);
        }
    }

    /// <summary>
    /// A cache of token caches. The token caches in the cache can be addressed using the address of the Management server
    /// that is the source for the tokens.
    /// We can only have 100 token caches in the cache at any time. If more caches are added, just throw away
    /// the oldest removable ones.
    /// </summary>
    public sealed class TokenCacheList : ITokenCacheList, IDisposable
    {
        /// <summary>
        /// The maximum number of token caches allowed in the cache at any time.
        /// </summary>
        private const int MaximumNumberOfCachedTokenCaches = 100;

        /// <summary>
        /// Flag indicating if the Dispose() method has been called.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The stored token caches.
        /// </summary>
        private readonly List<CacheListItem> _tokenCaches;

        /// <summary>
        /// An object used for locking thread critical sections.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Constructor.
        /// </summary>
        public TokenCacheList()
        {
            _tokenCaches = new List<CacheListItem>();
        }

        /// <inheritdoc />
        public bool AddHomeSite(Uri serverAddress, ITokenCache tokenCache)
        {
            lock (_lockObject)
            {
                // If the home site is added two or more times, the previously added one is replaced.
                var existingItem = _tokenCaches.Where(tc => tc.AllowRemove == false).FirstOrDefault();
                if (existingItem != null)
                {
                    _tokenCaches.Remove(existingItem);
                }
            }
            // The home site is stored with allowRemove false, so neither Remove nor eviction will
            // take it out.
            return InternalAdd(serverAddress, tokenCache, false);
        }

        /// <inheritdoc />
        public bool Add(Uri serverAddress, ITokenCache tokenCache)
        {
            return InternalAdd(serverAddress, tokenCache, true);
        }

        /// <inheritdoc />
        public bool Remove(Uri serverAddress)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(TokenCacheList));
            }

            if (serverAddress == null)
            {
                throw new ArgumentNullException(nameof(serverAddress));
            }

            lock (_lockObject)
            {
                // The home site is skipped, so removing its address returns false and leaves it in
                // place.
                var existingItem = _tokenCaches.Where(tc => tc.ServerAddress.Equals(serverAddress) && tc.AllowRemove == true).FirstOrDefault();
                if (existingItem != null)
                {
                    _tokenCaches.Remove(existingItem);
                    // The list owns its stored caches, so a removed cache is disposed once it is
                    // out of the list.
                    existingItem.TokenCache.Dispose();
                    return true;
                }
            }
            return false;
        }

        /// <inheritdoc />
        public bool TryGetValue(Uri serverAddress, out ITokenCache tokenCache)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(TokenCacheList));
            }

            if (serverAddress == null)
            {
                throw new ArgumentNullException(nameof(serverAddress));
            }

            lock (_lockObject)
            {
                foreach (var tc in _tokenCaches)
                {
                    // Addresses are compared with Uri.Equals, and the first match is returned,
                    // whether or not it is removable.
                    if (tc.ServerAddress.Equals(serverAddress))
                    {
                        tokenCache = tc.TokenCache;
                        return true;
                    }
                }
                tokenCache = null;
                return false;
            }
        }

        /// <inheritdoc />
        public int Count
        {
            get
            {
                lock (_lockObject)
                {
                    return _tokenCaches.Count;
                }
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // A second call does nothing.
            if (_disposed)
            {
                return;
            }
            lock (_lockObject)
            {
                if (_tokenCaches.Count > 0)
                {
                    // Every stored cache is disposed, including the home site.
                    _tokenCaches.ForEach(tc => tc.TokenCache.Dispose());
                    _tokenCaches.Clear();
                }
            }
            _disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Adds a token cache for the given server address, unless one is already stored for it.
        /// </summary>
        private bool InternalAdd(Uri serverAddress, ITokenCache tokenCache, bool allowRemove)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(nameof(TokenCacheList));
            }
            if (serverAddress == null)
            {
                throw new ArgumentNullException(nameof(serverAddress));
            }
            if (tokenCache == null)
            {
                throw new ArgumentNullException(nameof(tokenCache));
            }

            lock (_lockObject)
            {
                // A duplicate address keeps the existing entry and returns false. The passed token
                // cache is not stored in that case.
                if (_tokenCaches.Where(tc => tc.ServerAddress.Equals(serverAddress)).Any())
                {
                    return false;
                }
                // When the list is full, one entry is evicted before the new one is added, so the
                // count stays at the maximum. For example, adding to a full list of 100 evicts the
                // oldest removable entry and then adds, leaving 100 entries.
                if (_tokenCaches.Count >= MaximumNumberOfCachedTokenCaches)
                {
                    RemoveOldestConnection();
                }
                _tokenCaches.Add(new CacheListItem(serverAddress, tokenCache, allowRemove));
                return true;
            }
        }

        /// <summary>
        /// Removes the removable token cache with the oldest timestamp.
        /// </summary>
        private void RemoveOldestConnection()
        {
            // Only removable entries are candidates, so the home site is never evicted. Entries
            // are ordered by the time they were added, not by last use.
            var oldestItem = _tokenCaches.Where(tc => tc.AllowRemove == true).OrderBy(o => o.DateAdded).FirstOrDefault();
            if (oldestItem != null)
            {
                _tokenCaches.Remove(oldestItem);
                oldestItem.TokenCache.Dispose();
            }
        }

        /// <summary>
        /// Internal class representing a cached token cache.
        /// </summary>
        private class CacheListItem
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public CacheListItem(Uri serverAddress, ITokenCache tokenCache, bool allowRemove = true)
            {
                ServerAddress = serverAddress;
                TokenCache = tokenCache;
                AllowRemove = allowRemove;
                // This timestamp decides the eviction order in RemoveOldestConnection.
                DateAdded = DateTime.Now;
            }

            /// <summary>
            /// If the item is allowed to be removed if the list is full.
            /// </summary>
            public bool AllowRemove { get; }

            public Uri ServerAddress { get; }
            public ITokenCache TokenCache { get; }
            public DateTime DateAdded { get; }
        }
    }

    /// <summary>
    /// Factory class for creating instances of VMO token caches.
    /// </summary>
    public class VmoTokenCacheFactory : IVmoTokenCacheFactory
    {
        /// <inheritdoc />
        public ITokenCache Create(IIdentityServerTokenHandler identityServerTokenHandler)
        {
            if (identityServerTokenHandler == null)
            {
                throw new ArgumentNullException(nameof(identityServerTokenHandler));
            }
            return new TokenCache(identityServerTokenHandler);
        }
    }
}
