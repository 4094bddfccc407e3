/*
 * Keeps up to a fixed number of key/value pairs in memory, each valid for a fixed number of
 * seconds after it was last added, and drops the oldest-added pair when the limit is exceeded.
 * Entries form a singly linked list in insertion order from _listHead to _listTail. The dictionary
 * maps each key not to its own entry but to the entry before it, or to null for the head, so an
 * entry can be unlinked without walking the list. Lookups take a shared reader lock and only read,
 * while Add and Clear take the writer lock and are the only methods that change the list or the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Management.Server
{
    internal sealed class GenericMemoryCache<K,V>
    {
        /// <summary>
        /// Maps each key to the entry before it in the list, or to null when the key's entry is the
        /// head; the key's own entry is previous.Next. For example, after adding A and then B, A
        /// maps to null and B maps to A's entry.
        /// </summary>
        private Dictionary<K, GenericMemoryCacheEntry<K,V>> _items;

        private ReaderWriterLock _readerWriterLock;

        private int _maxEntries;
        private int _timeoutSeconds;

        /// <summary>
        /// Oldest entry, which is the next to be evicted; _listTail is the newest entry, where Add
        /// appends.
        /// </summary>
        private GenericMemoryCacheEntry<K,V> _listHead;
        private GenericMemoryCacheEntry<K, V> _listTail;

        internal int Count
        {
            get
            {
                try
                {
                    // The lock is taken inside the try, so the finally block checks
                    // IsReaderLockHeld before releasing it; -1 waits without a timeout.
                    _readerWriterLock.AcquireReaderLock(-1);
                    return _items.Count;
                }
                finally
                {
                    if (_readerWriterLock.IsReaderLockHeld)
                    {
                        _readerWriterLock.ReleaseReaderLock();
                    }
                }
            }
        }

        internal GenericMemoryCache(int maxEntries, int timeoutSeconds)
        {
            //Initialize  parameters
            _maxEntries = maxEntries;
            _timeoutSeconds = timeoutSeconds;
            _items = new Dictionary<K, GenericMemoryCacheEntry<K,V>>(maxEntries);
            _readerWriterLock = new ReaderWriterLock();
        }

        /// <summary>
        /// Returns the value boxed as object, or null when the key is absent or its entry is too
        /// old. A cached null and a miss therefore look the same, which TryGet avoids. Expired
        /// entries stay in the cache until they are evicted, replaced or cleared, and a lookup does
        /// not move an entry in the list.
        /// </summary>
        internal object Find(K key)
        {
            _readerWriterLock.AcquireReaderLock(-1);
            try
            {
                if (_items.ContainsKey(key))
                {
                    GenericMemoryCacheEntry<K, V> previous = GetCacheEntry(key);
                    GenericMemoryCacheEntry<K, V> current = previous == null ? _listHead : previous.Next;
                    // A lookup hits only while the age is under the timeout. With 30 seconds, an
                    // entry added 29.5 s ago is returned, and one added 30 s ago is not.
                    if ((DateTime.Now - current.Timestamp).TotalSeconds < _timeoutSeconds)
                    {
                        return current.Value;
                    }
                }
            }
            finally
            {
                // ReleaseLock drops every lock this thread holds on the lock object, which here is
                // the one reader lock.
                _readerWriterLock.ReleaseLock();
            }
            return null;
        }
        internal bool TryGet(K key, out V value)
        {
            value = default(V);
            _readerWriterLock.AcquireReaderLock(-1);
            try
            {
                if (_items.ContainsKey(key))
                {
                    GenericMemoryCacheEntry<K, V> previous = GetCacheEntry(key);
                    GenericMemoryCacheEntry<K, V> current = previous == null ? _listHead : previous.Next;
                    if ((DateTime.Now - current.Timestamp).TotalSeconds < _timeoutSeconds)
                    {
                        value = current.Value;
                        return true;
                    }
                }
            }
            finally
            {
                _readerWriterLock.ReleaseLock();
            }
            return false;
        }

        /// <summary>
        /// Appends the pair as the newest entry with a fresh timestamp. An existing key is first
        /// unlinked, so it moves to the tail instead of appearing twice. Then, if the count exceeds
        /// the limit, the head is evicted.
        /// </summary>
        internal void Add(K key, V value)
        {
            //lock writing
            _readerWriterLock.AcquireWriterLock(-1);
            try
            {
                if (_items.ContainsKey(key))
                {
                    // Apparently, attempting to cache the same key twice causes problem.
                    // So just update and bring to top.
                    GenericMemoryCacheEntry<K, V> previous = GetCacheEntry(key);
                    GenericMemoryCacheEntry<K, V> current = (previous == null ? _listHead : previous.Next);
                    GenericMemoryCacheEntry<K, V> next = current.Next;
                    // The predecessor, or the head pointer, now skips the old entry, and the
                    // following entry's dictionary slot is repointed at that predecessor. If the
                    // old entry was the tail, the tail falls back to the predecessor. Example: in
                    // list A,B,C, re-adding B links A to C and sets C's slot to A.
                    if (previous != null)
                    {
                        previous.Next = next;
                    }
                    else
                    {
                        _listHead = next;
                    }
                    if (next != null)
                    {
                        SetCacheEntry(next.Key, previous);
                    }
                    else
                    {
                        _listTail = previous;
                    }
                    // Don't remove from dictionary, it's going to be readded.
                }

                GenericMemoryCacheEntry<K, V> entry = new GenericMemoryCacheEntry<K, V>(key, value);
                if (_listTail != null)
                {
                    // The new entry's predecessor is the current tail, so it is recorded before
                    // the tail moves to the new entry.
                    SetCacheEntry(key, _listTail);
                    _listTail.Next = entry;
                    _listTail = entry;
                }
                else
                {
                    SetCacheEntry(key, null);
                    _listHead = entry;
                    _listTail = entry;
                }
                // A re-added key leaves the count unchanged, so only a new key can trigger
                // eviction, and one removal per call keeps the count at the limit. Example: with a
                // limit of 2 holding A,B, adding C makes 3 entries; A is dropped, B becomes the
                // head and its slot is set to null.
                if (_items.Count > _maxEntries)
                {
                    if (_listHead != null && _listTail != null)
                    {
                        _items.Remove(_listHead.Key);
                        _listHead = _listHead.Next;
                        SetCacheEntry(_listHead.Key, null);
                    }
                }
            }
            finally
            {
                _readerWriterLock.ReleaseLock();
            }
        }

        /// <summary>
        /// Resets both list ends and the dictionary together under the writer lock, so no reader
        /// sees a half-cleared list.
        /// </summary>
        internal void Clear()
        {
            //lock writing
            _readerWriterLock.AcquireWriterLock(-1);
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
        /// <summary>
        /// Returns the predecessor of the key's entry, not the entry itself. The dictionary indexer
        /// throws KeyNotFoundException for an absent key, so callers check ContainsKey first.
        /// </summary>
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
    /// List node. The key and value are fixed, the cache rewires Next, and Timestamp is the local
    /// time of construction, which the cache compares against its timeout.
    /// </summary>
    internal class GenericMemoryCacheEntry<K,V>
    {
        private K _key;
        private V _value;
        private GenericMemoryCacheEntry<K,V> _next;
        private DateTime _timestamp;
        
        internal K Key { get { return _key; } }
        internal V Value { get { return _value; } }
        internal GenericMemoryCacheEntry<K,V> Next { get { return _next; } set { _next = value; } }
        internal DateTime Timestamp { get { return _timestamp; } }

        internal GenericMemoryCacheEntry(K key, V value) { _key = key; _value = value; _timestamp = DateTime.Now; }
    }
}
