using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Management;

namespace VideoOS.Common.Integration
{
    ///<summary>
    ///Used in MemoryCache - the entries store information about storage size etc.
    /// MemoryCache uses linked list.
    ///</summary>
    ///<remarks>
    ///Entries are stored in a dictionary with a key as returned from GetKey.
    ///Entries are linked together to form a linked list within the dictonary.
    ///<example>
    ///Entry1 -> Entry2 -> Entry3<br/>
    ///Dictonary["Key3"] points to Entry3
    ///</example>
    ///This will enable insert and lookup to Dictonary in O(1) and still have an ordered
    ///list of entries that can be removed with O(1).<br/>
    ///MaxEntries could be set to a high number to avoid memory resizes.
    ///</remarks>
    ///<example>
    ///  <code lang="C#">
    ///  // Assuming key is calculated from something
    ///  byte[] viewLayout = (byte[])_layouts.Find(key);
    ///  if(viewLayout == null)
    ///  {
    ///     viewLayout = GetViewLayout(key);
    ///     _layouts.Add(key, viewLayout);
    ///   }
    ///  </code>
    ///</example>
    public class GenericMemoryCacheEntry<TKey, TValue>
    {
        /// <summary>
        /// The key is stored with the entry so eviction can remove the head's dictionary slot.
        /// </summary>
        private TKey _key;
        private TValue _value;
        private GenericMemoryCacheEntry<TKey, TValue> _next;
        private DateTime _timestamp;
        internal TKey Key => _key;
        internal TValue Value => _value;
        internal GenericMemoryCacheEntry<TKey, TValue> Next
        {
            get => _next;
            set => _next = value;
        }
        internal DateTime Timestamp => _timestamp;

        ///<summary>
        ///Used by MemoryCache to store an entry with a current timestamp.
        ///</summary>
        ///<param name="key">Key got from GetKey for this status.</param>
        ///<param name="value">What should be stored - not interesting for MemoryCache, can be anything.</param>
        internal GenericMemoryCacheEntry(TKey key, TValue value)
        {
            _key = key;
            _value = value;
            // Age is measured from when the entry was added. Lookups do not renew it.
            _timestamp = DateTime.Now;
        }
    }

    /// <summary>
    /// Generic expiring lookup dictionary
    /// </summary>
    /// <typeparam name="TKey">Lookup key type, must implement a proper .GetHashCode() extension.</typeparam>
    /// <typeparam name="TValue">Lookup value type</typeparam>
    public sealed class GenericMemoryCache<TKey, TValue>
    {
        /// <summary>
        /// Each key maps to the entry before its own in the list, or to null for the head. The
        /// entry itself is reached as that entry's Next.
        /// </summary>
        private Dictionary<TKey, GenericMemoryCacheEntry<TKey, TValue>> _items;
        private ReaderWriterLock _readerWriterLock;

        private int _maxEntries;
        private int _timeoutSeconds;
        private GenericMemoryCacheEntry<TKey, TValue> _listHead;
        private GenericMemoryCacheEntry<TKey, TValue> _listTail;
        private IMemoryCachePerformanceProvider _performanceProvider;

        /// <summary>
        /// Number of entries in the cache
        /// </summary>
        public int Count
        {
            get
            {
                try
                {
                    _readerWriterLock.AcquireReaderLock(-1);
                    return _items.Count;
                }
                finally
                {
                    // The check avoids a second exception if the lock was never taken.
                    if (_readerWriterLock.IsReaderLockHeld)
                        _readerWriterLock.ReleaseReaderLock();
                }
            }
        }

        // The MemoryCache limits the cache in two ways 
        // 1) items are always removed if item count is about to exeed MaxEntries
        // 2) items older than TimeoutSeconds count as missing when calling Find
        //
        ///<summary>
        ///Constructs an empty memory cache instance.
        ///</summary>
        ///<param name="maxEntries">When a new entry is added any entries older than this limit will be removed. 
        ///Setting a high number will ensure the internal arrays is big enough for all entries.
        ///</param>
        ///<param name="timeoutSeconds">When a key is found the Timestamp is compared to TimeoutSeconds
        ///and any entries older than this count as an cache miss. This ensure that we don't
        ///miss status information to the filter forever if a filter has insufficient memory or bad performance.
        ///</param>
        public GenericMemoryCache(int maxEntries, int timeoutSeconds)
            : this(new DefaultMemoryCachePerformanceProvider(), maxEntries, timeoutSeconds)
        { }

        /// <summary>
        /// Constructs an empty memory cache instance.
        /// </summary>
        /// <param name="performanceProvider">Provides performance information to the memory cache for analysis.</param>
        /// <param name="maxEntries">When a new entry is added any entries older than this limit will be removed. 
        ///  Setting a high number will ensure the internal arrays is big enough for all entries.
        /// </param>
        /// <param name="timeoutSeconds">When a key is found the Timestamp is compared to TimeoutSeconds
        /// and any entries older than this count as an cache miss. This ensure that we don't
        /// miss status information to the filter forever if a filter has insufficient memory or bad performance.
        ///  </param>
        public GenericMemoryCache(IMemoryCachePerformanceProvider performanceProvider, int maxEntries, int timeoutSeconds)
        {
            _performanceProvider = performanceProvider;
            _maxEntries = maxEntries;
            _timeoutSeconds = timeoutSeconds;
            _items = new Dictionary<TKey, GenericMemoryCacheEntry<TKey, TValue>>(maxEntries);
            _readerWriterLock = new ReaderWriterLock();
        }

        ///<summary>
        ///Finds and entry by key or returns null.
        ///</summary>
        public object Find(TKey key)
        {
            _readerWriterLock.AcquireReaderLock(-1);
            try
            {
                // Expired entries are not removed here. They stay until they are evicted or
                // replaced.
                if (_items.ContainsKey(key))
                {
                    GenericMemoryCacheEntry<TKey, TValue> previousItem = GetPrevCacheEntry(key);
                    // A null previous entry means the key's entry is the list head.
                    GenericMemoryCacheEntry<TKey, TValue> result = previousItem == null ? _listHead : previousItem.Next;
                    // With a timeout of 30, an entry added 31 seconds ago counts as a miss.
                    if ((DateTime.Now - result.Timestamp).TotalSeconds < _timeoutSeconds)
                    {
                        _performanceProvider.NotifyCacheLookupSucceeded();
                        return result.Value;
                    }
                }
            }
            finally
            {
                _readerWriterLock.ReleaseLock();
            }
            // Reached both for absent keys and for expired ones, so both count as failed lookups.
            _performanceProvider.NotifyCacheLookupFailed();
            return null;
        }

        ///<summary>
        ///Finds and entry by key or returns null.
        ///</summary>
        public bool TryGet(TKey key, out TValue value)
        {
            // Unlike Find, this tells a stored null or default value apart from a miss.
            value = default(TValue);
            _readerWriterLock.AcquireReaderLock(-1);
            try
            {
                if (_items.ContainsKey(key))
                {
                    GenericMemoryCacheEntry<TKey, TValue> previousItem = GetPrevCacheEntry(key);
                    GenericMemoryCacheEntry<TKey, TValue> result = previousItem == null ? _listHead : previousItem.Next;
                    if ((DateTime.Now - result.Timestamp).TotalSeconds < _timeoutSeconds)
                    {
                        value = result.Value;
                        _performanceProvider.NotifyCacheLookupSucceeded();
                        return true;
                    }
                }
            }
            finally
            {
                _readerWriterLock.ReleaseLock();
            }
            _performanceProvider.NotifyCacheLookupFailed();
            return false;
        }

        ///<summary>
        ///Add or update entry to storage. This method also checks that the storage don't contain too many entries.
        ///</summary>
        ///<param name="key">Key as returned from GetKey</param>
        ///<param name="value">Any object - updated status information</param>
        public void Add(TKey key, TValue value)
        {
            _readerWriterLock.AcquireWriterLock(-1);
            try
            {
                //Remove existing item - will also adjust the pointer to the embedding linked list
                if (_items.ContainsKey(key))
                {
                    // The existing entry is unlinked first, so an update moves the key to the tail
                    // with a fresh timestamp.
                    GenericMemoryCacheEntry<TKey, TValue> previousCacheEntry = GetPrevCacheEntry(key);
                    // get the item that need updating
                    GenericMemoryCacheEntry<TKey, TValue> nextEntry = (previousCacheEntry == null ? _listHead : previousCacheEntry.Next).Next;
                    if (previousCacheEntry != null)
                        previousCacheEntry.Next = nextEntry;
                    else
                        _listHead = nextEntry;
                    if (nextEntry != null)
                        SetPrevCacheEntry(nextEntry.Key, previousCacheEntry);
                    else
                        _listTail = previousCacheEntry;
                }

                GenericMemoryCacheEntry<TKey, TValue> results = new GenericMemoryCacheEntry<TKey, TValue>(key, value);

                //Check if the linked list already exists
                if (_listTail != null)
                {
                    //Add new item at the end
                    SetPrevCacheEntry(key, _listTail);
                    _listTail.Next = results;
                    _listTail = results;
                }
                else
                {
                    //First time create the linked list
                    SetPrevCacheEntry(key, null);
                    _listHead = results;
                    _listTail = results;
                }

                // Now since are all values and entries updated, check if the cache is to big.
                if (_items.Count > _maxEntries && _listHead != null && _listTail != null)
                {
                    _items.Remove(_listHead.Key);
                    _listHead = _listHead.Next;
                    // The new head has no predecessor, so its slot is set to null.
                    SetPrevCacheEntry(_listHead.Key, null);
                }
            }
            finally
            {
                _readerWriterLock.ReleaseLock();
            }
        }


        /// <summary>
        /// Clears the whole cache
        /// </summary>
        public void Clear()
        {
            _readerWriterLock.AcquireWriterLock(-1);
            try
            {
                _listHead = null;
                _listTail = null;
                _items.Clear();
                _performanceProvider.NotifyCacheInvalidated();
            }
            finally
            {
                _readerWriterLock.ReleaseLock();
            }
        }

        /// <summary>
        /// Returns the predecessor entry, not the entry for the key. It throws for an unknown key,
        /// so callers check ContainsKey first.
        /// </summary>
        private GenericMemoryCacheEntry<TKey, TValue> GetPrevCacheEntry(TKey key)
        {
            return _items[key];
        }

        private void SetPrevCacheEntry(TKey key, GenericMemoryCacheEntry<TKey, TValue> entry)
        {
            _items[key] = entry;
        }
    }
}
