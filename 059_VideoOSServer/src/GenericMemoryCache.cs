/*
 * Keeps up to a fixed number of key/value pairs in insertion order and answers lookups only while
 * an entry is younger than a timeout. Entries form a singly linked list from oldest (head) to
 * newest (tail). The dictionary maps each key not to its own entry but to the entry before it,
 * with null for the head, so Add can unlink any entry without walking the list. Find runs under
 * the shared reader lock of one ReaderWriterLock, and Add and Clear run under its exclusive writer
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Server
{
    /// <summary>
    /// This cache keeps a given number of items for a given amount of time.
    /// Items are thrown out first by date then by amount.
    /// </summary>
    internal class GenericMemoryCache<K, V>
    {
        /// <summary>
        /// Each value is the predecessor entry: for list A→B→C the map holds A→null, B→A, C→B, and
        /// every relink in Add must keep this in step.
        /// </summary>
        private Dictionary<K, GenericMemoryCacheEntry<K, V>> _items;
        private ReaderWriterLock _readerWriterLock;
        private int _maxEntries;
        private int _timeoutSeconds;
        private GenericMemoryCacheEntry<K, V> _listHead;
        private GenericMemoryCacheEntry<K, V> _listTail;

        internal int Count
        {
            // Read without taking the lock.
            get { return _items.Count; }
        }

        internal GenericMemoryCache(int maxEntries, int timeoutSeconds)
        {
            _maxEntries = maxEntries;
            _timeoutSeconds = timeoutSeconds;
            // maxEntries only sizes the dictionary up front; inside Add it briefly holds
            // maxEntries + 1 keys before the head is evicted.
            _items = new Dictionary<K, GenericMemoryCacheEntry<K, V>>(maxEntries);
            _readerWriterLock = new ReaderWriterLock();
        }

        internal object Find(K key)
        {
            _readerWriterLock.AcquireReaderLock(Timeout.Infinite);
            try
            {
                if (_items.ContainsKey(key))
                {
                    GenericMemoryCacheEntry<K, V> prevCacheEntry = GetCacheEntry(key);
                    // The predecessor's Next is the entry itself; a null predecessor means the key
                    // is at the head.
                    GenericMemoryCacheEntry<K, V> entry = (prevCacheEntry == null ? _listHead : prevCacheEntry.Next);
                    // An expired entry yields null but stays in place; entries leave only through
                    // eviction in Add, re-adding the key, or Clear. Lookups never move an entry,
                    // so eviction follows insertion order, not use.
                    if ((DateTime.Now - entry.Timestamp).TotalSeconds < _timeoutSeconds)
                    {
                        return entry.Value;
                    }
                }
            }
            finally
            {
                _readerWriterLock.ReleaseLock();
            }
            // Null both for a missing key and for an expired one; values come back typed as
            // object.
            return null;
        }

        internal void Add(K key, V value)
        {
            _readerWriterLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                // First check if item exists in cache, if it does, remove it, as the add will cause its
                // position to change in the list (in effect throw it away).
                if (_items.ContainsKey(key))
                {
                    // Unlinks the existing entry by splicing its predecessor to its successor.
                    GenericMemoryCacheEntry<K, V> prevCacheEntry = GetCacheEntry(key);
                    GenericMemoryCacheEntry<K, V> entry = (prevCacheEntry == null ? _listHead : prevCacheEntry.Next);
                    GenericMemoryCacheEntry<K, V> nextCacheEntry = entry.Next;
                    if (prevCacheEntry != null)
                    {
                        prevCacheEntry.Next = nextCacheEntry;
                    }
                    else
                    {
                        _listHead = nextCacheEntry;
                    }
                    if (nextCacheEntry != null)
                    {
                        // The successor's new predecessor is the removed entry's predecessor:
                        // removing B from A→B→C maps C to A.
                        SetCacheEntry(nextCacheEntry.Key, prevCacheEntry);
                    }
                    else
                    {
                        // Removing the tail makes its predecessor the new tail, or null if the
                        // list is now empty.
                        _listTail = prevCacheEntry;
                    }
                }

                // Now add the item to the end of the list, and the dictionary
                GenericMemoryCacheEntry<K, V> cacheEntry = new GenericMemoryCacheEntry<K, V>(key, value);
                // The new key maps to the old tail as its predecessor; re-adding a key this way
                // also gives it a fresh timestamp.
                if (_listTail != null)
                {
                    SetCacheEntry(key, _listTail);
                    _listTail.Next = cacheEntry;
                    _listTail = cacheEntry;
                }
                else
                {
                    SetCacheEntry(key, null);
                    _listHead = cacheEntry;
                    _listTail = cacheEntry;
                }

                // Finally, if cache is exceeded, remove the head entry
                if (_items.Count > _maxEntries
                    && _listHead != null
                    && _listTail != null)
                {
                    // Evicts the oldest entry: with maxEntries 2, adding A, B, C drops A, makes B
                    // the head and maps B to null.
                    _items.Remove(_listHead.Key);
                    _listHead = _listHead.Next;
                    SetCacheEntry(_listHead.Key, null);
                }
            }
            finally
            {
                _readerWriterLock.ReleaseLock();
            }
        }

        internal void Clear()
        {
            _readerWriterLock.AcquireWriterLock(Timeout.Infinite);
            try
            {
                _listHead = null;
                _listTail = null;
                _items.Clear();
            }
            finally
            {
                _readerWriterLock.ReleaseLock();
            }
        }

        private GenericMemoryCacheEntry<K, V> GetCacheEntry(K key)
        {
            return _items[key];
        }

        private void SetCacheEntry(K key, GenericMemoryCacheEntry<K, V> entry)
        {
            _items[key] = entry;
        }

    }

    /// <summary>
    /// Linked list entry belonging to GenericMemoryCache
    /// </summary>
    internal class GenericMemoryCacheEntry<K, V>
    {
        private K _key;
        private V _value;
        private GenericMemoryCacheEntry<K, V> _next;
        private DateTime _timestamp;

        internal K Key
        {
            get { return _key; }
        }

        internal V Value
        {
            get { return _value; }
        }

        internal GenericMemoryCacheEntry<K, V> Next
        {
            get { return _next; }
            set { _next = value; }
        }

        internal DateTime Timestamp
        {
            get { return _timestamp; }
        }

        /// <summary>
        /// The timestamp is local time at construction and is never updated; Find measures age
        /// against DateTime.Now.
        /// </summary>
        internal GenericMemoryCacheEntry(K key, V value)
        {
            _key = key;
            _value = value;
            _timestamp = DateTime.Now;
        }
    }
}
