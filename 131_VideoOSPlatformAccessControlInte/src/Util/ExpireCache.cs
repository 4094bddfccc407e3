using System;
using System.Collections.Generic;

namespace VideoOS.Platform.AccessControl.Internal.Util
{
    /// <summary>
    /// The class provides expire cache.
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TItem"></typeparam>
    public class ExpireCache<TKey, TItem>
    {
        private readonly TimeSpan _expireTimeSpan;
        private readonly TimeSpan _expireNullTimeSpan;
        private readonly int _cacheSize;

        /// <summary>
        /// Expire cache constructor
        /// </summary>
        /// <param name="expireTimeSpan"></param>
        /// <param name="cacheSize"></param>
        public ExpireCache(TimeSpan expireTimeSpan, int cacheSize) : this(expireTimeSpan, expireTimeSpan, cacheSize)
        {
        }

        /// <summary>
        /// Expire cache constructor
        /// </summary>
        /// <param name="expireTimeSpan"></param>
        /// <param name="expireNullTimeSpan"></param>
        /// <param name="cacheSize"></param>
        public ExpireCache(TimeSpan expireTimeSpan, TimeSpan expireNullTimeSpan, int cacheSize)
        {
            // A zero or negative lifetime means items never expire.
            _expireTimeSpan = expireTimeSpan > TimeSpan.Zero ? expireTimeSpan : TimeSpan.MaxValue;
            _expireNullTimeSpan = expireNullTimeSpan > TimeSpan.Zero ? expireNullTimeSpan : TimeSpan.MaxValue;
            // A zero or negative size means no size limit.
            _cacheSize = cacheSize > 0 ? cacheSize : int.MaxValue;
        }

        /// <summary>
        /// Cache item that holds the item and the timestamp when cached.
        /// </summary>
        /// <typeparam name="TCachedItem"></typeparam>
        private sealed class CacheItem<TCachedItem>
        {
            public TCachedItem Item { get; set; }
            public DateTime CachedTimeStamp { get; set; }
        }

        /// <summary>
        /// Class used to hold key and item.
        /// </summary>
        public class ItemInfo
        {
            /// <summary>
            /// Item key
            /// </summary>
            public TKey Key { get; set; }
            /// <summary>
            /// The cached item
            /// </summary>
            public TItem Item { get; set; }
        }

        /// <summary>
        /// _cache and _keyList always hold the same keys; _keyList keeps them in insertion order,
        /// oldest first, so eviction takes index 0. Every member locks _cache.
        /// </summary>
        private readonly Dictionary<TKey, CacheItem<TItem>> _cache = new Dictionary<TKey, CacheItem<TItem>>();
        private readonly List<TKey> _keyList = new List<TKey>();

        /// <summary>
        /// Check if cache contains item by key
        /// </summary>
        /// <param name="key"></param>
        /// <returns>bool</returns>
        public bool HasItem(TKey key)
        {
            lock (_cache)
            {
                return _cache.ContainsKey(key);
            }
        }

        /// <summary>
        /// Cache an item by key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        public void SetItem(TKey key, TItem item)
        {
            SetItem(key, item, out var _, out var _);
        }

        /// <summary>
        /// Cache an item by key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        /// <param name="oldItem"></param>
        public void SetItem(TKey key, TItem item, out TItem oldItem)
        {
            SetItem(key, item, out oldItem, out _);
        }

        /// <summary>
        /// Cache an item by key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        /// <param name="itemInCacheUpdated"></param>
        public void SetItem(TKey key, TItem item, out bool itemInCacheUpdated)
        {
            SetItem(key, item, out _, out itemInCacheUpdated);
        }

        /// <summary>
        /// Cache an item by key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        /// <param name="oldItem"></param>
        /// <param name="itemInCacheUpdated"></param>
        public void SetItem(TKey key, TItem item, out TItem oldItem, out bool itemInCacheUpdated)
        {
            lock (_cache)
            {
                oldItem = default(TItem);
                itemInCacheUpdated = false;

                // If the key exists already the item will be overwritten
                if (_cache.ContainsKey(key))
                {
                    // Re-setting a key moves it to the end of _keyList and gives it a new
                    // timestamp, so an update counts as a fresh insert for both eviction and
                    // expiry.
                    _keyList.Remove(key);
                    oldItem = _cache[key].Item;
                    itemInCacheUpdated = true;
                }

                _cache[key] = new CacheItem<TItem>()
                {
                    Item = item,
                    CachedTimeStamp = DateTime.UtcNow
                };

                _keyList.Add(key);

                // Runs under the same lock as the insert, so the cache never appears over size to
                // other threads.
                EnsureCacheSize();
            }
        }

        /// <summary>
        /// Gets the cached item by key
        /// </summary>
        /// <param name="key"></param>
        /// <returns>TItem</returns>
        public TItem GetItem(TKey key)
        {
            return GetItem(key, out _);
        }

        /// <summary>
        /// Gets the cached item by key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="itemExistsInCache"></param>
        /// <returns>TItem</returns>
        public TItem GetItem(TKey key, out bool itemExistsInCache)
        {
            lock (_cache)
            {
                itemExistsInCache = false;

                if (_cache.TryGetValue(key, out CacheItem<TItem> wrappedValue))
                {
                    // Non-null and null items have separate lifetimes, which lets a cached "not
                    // found" result expire sooner or later than a real value.
                    if (wrappedValue.Item != null)
                    {
                        // The MaxValue check comes first because adding MaxValue to the timestamp
                        // would overflow and throw.
                        if(_expireTimeSpan == TimeSpan.MaxValue || wrappedValue.CachedTimeStamp + _expireTimeSpan > DateTime.UtcNow)
                        {
                            itemExistsInCache = true;
                            return wrappedValue.Item;
                        }
                    }

                    if (wrappedValue.Item == null)
                    {
                        if (_expireNullTimeSpan == TimeSpan.MaxValue || wrappedValue.CachedTimeStamp + _expireNullTimeSpan > DateTime.UtcNow)
                        {
                            itemExistsInCache = true;
                            return wrappedValue.Item;
                        }
                    }

                    // The item has expired, remove it from cache
                    RemoveItem(key);
                }

                // A missing or expired entry returns default, which cannot be told apart from a
                // cached default value without the out flag.
                return default(TItem);
            }
        }

        /// <summary>
        /// Gets all cached items
        /// </summary>
        /// <returns>List<ItemInfo></returns>
        public List<ItemInfo> GetAllItems()
        {
            lock (_cache)
            {
                List<ItemInfo> items = new List<ItemInfo>();

                // Items are listed oldest first. The list is a snapshot taken under the lock, and
                // the items themselves are not copied.
                foreach (TKey key in _keyList)
                {
                    ItemInfo item = new ItemInfo()
                    {
                        Key = key,
                        Item = _cache[key].Item
                    };

                    items.Add(item);
                }

                return items;
            }
        }

        /// <summary>
        /// Clear the cache.
        /// </summary>
        public void RemoveAllItems()
        {
            lock (_cache)
            {
                _cache.Clear();
                _keyList.Clear();
            }
        }

        /// <summary>
        /// Remove item by key
        /// </summary>
        /// <param name="key"></param>
        public void RemoveItem(TKey key)
        {
            // Re-entering the lock from GetItem and EnsureCacheSize is allowed because Monitor
            // locks are reentrant. Removing a key that is absent does nothing.
            lock (_cache)
            {
                _keyList.Remove(key);
                _cache.Remove(key);
            }
        }

        private void EnsureCacheSize()
        {
            // Removes the oldest inserted entries until the count fits the limit, whether or not
            // they have expired.
            while (_cache.Count > _cacheSize)
            {
                RemoveItem(_keyList[0]);
            }
        }
    }
}
