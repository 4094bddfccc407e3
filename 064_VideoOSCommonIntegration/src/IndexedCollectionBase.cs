/*
 * Keeps items in insertion order in a linked list, while subclasses keep any number of keyed
 * lookups over the same items. Add appends the item, wraps it in an IndexEntry that remembers its
 * list node, and passes that entry to AddEntryToIndexes. Remove asks FindEntry for the entry,
 * unlinks its node in constant time and then calls RemoveEntryFromIndexes. Index groups entries
 * under a shared key, UniqueIndex allows one entry per key, and both derive the key from the entry
 * through a supplied function. No locking is done here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Common.Integration
{
    public abstract class IndexedCollectionBase<TValue> : IEnumerable<TValue>
    {
        /// <summary>
        /// Private, so only this base class can read or set an entry's node; subclasses and their
        /// indexes see just Value, through IndexEntry.
        /// </summary>
        private interface IIndexEntry
        {
            LinkedListNode<TValue> Node { get; set; }
        }

        /// <summary>
        /// Handle shared by the linked list and every index. Indexes compare entries by reference,
        /// so the instance built in Add is the one that must be found and removed.
        /// </summary>
        protected sealed class IndexEntry : IIndexEntry
        {
            private LinkedListNode<TValue> node;

            LinkedListNode<TValue> IIndexEntry.Node { get => node; set => node = value; }

            public TValue Value { get; private set; }

            public IndexEntry(TValue value)
            {
                this.Value = value;
            }
        }

        /// <summary>
        /// Non-unique index: each key maps to the list of entries that produced it, in the order
        /// they were added.
        /// </summary>
        protected sealed class Index<TKey>
        {
            private readonly Dictionary<TKey, List<IndexEntry>> _entries;

            private Func<IndexEntry, TKey> _keyProvider;

            public Index(Func<IndexEntry, TKey> keyProvider)
            {
                if (keyProvider == null)
                {
                    throw new ArgumentNullException(nameof(keyProvider));
                }

                this._entries = new Dictionary<TKey, List<IndexEntry>>();
                this._keyProvider = keyProvider;
            }

            public Index(Func<IndexEntry, TKey> keyProvider, IEqualityComparer<TKey> comparer)
            {
                if (keyProvider == null)
                {
                    throw new ArgumentNullException(nameof(keyProvider));
                }
                if (comparer == null)
                {
                    throw new ArgumentNullException(nameof(comparer));
                }

                this._entries = new Dictionary<TKey, List<IndexEntry>>(comparer);
                this._keyProvider = keyProvider;
            }

            public void AddEntry(IndexEntry entry)
            {
                if (entry == null)
                {
                    throw new ArgumentNullException(nameof(entry));
                }

                // The key is computed again on removal, so the key function must return the same
                // key for an entry for as long as it is indexed, or RemoveEntry will look in the
                // wrong list.
                TKey key = this._keyProvider.Invoke(entry);
                if (!this._entries.TryGetValue(key, out List<IndexEntry> list))
                {
                    list = new List<IndexEntry>();
                    this._entries.Add(key, list);
                }
                list.Add(entry);
            }

            public IEnumerable<IndexEntry> GetEntriesByKey(TKey key)
            {
                if (key == null)
                {
                    throw new ArgumentNullException(nameof(key));
                }

                if (this._entries.TryGetValue(key, out List<IndexEntry> list))
                {
                    // Returns a copy, so the index can change while the caller iterates the
                    // result.
                    return list.ToList();
                } else
                {
                    return Enumerable.Empty<IndexEntry>();
                }
            }

            public bool RemoveEntry(IndexEntry entry)
            {
                if (entry == null)
                {
                    throw new ArgumentNullException(nameof(entry));
                }

                TKey key = this._keyProvider.Invoke(entry);
                if (this._entries.TryGetValue(key, out List<IndexEntry> list))
                {
                    var found = list.Remove(entry);
                    // Empty lists are dropped. With entries A and B under key k, removing A leaves
                    // [B], and removing B then deletes k, so no key maps to an empty list.
                    if (list.Count == 0)
                    {
                        this._entries.Remove(key);
                    }
                    return found;
                }

                return false;
            }

            /// <summary>
            /// Drops every entry under the key from this index only; the linked list and other
            /// indexes are untouched.
            /// </summary>
            public bool RemoveKey(TKey key)
            {
                if (key == null)
                {
                    throw new ArgumentNullException(nameof(key));
                }

                return this._entries.Remove(key);
            }
        }

        /// <summary>
        /// Unique index: one entry per key.
        /// </summary>
        protected sealed class UniqueIndex<TKey>
        {
            private readonly Dictionary<TKey, IndexEntry> _entries;

            private Func<IndexEntry, TKey> _keyProvider;

            public UniqueIndex(Func<IndexEntry, TKey> keyProvider)
            {
                if (keyProvider == null)
                {
                    throw new ArgumentNullException(nameof(keyProvider));
                }

                this._entries = new Dictionary<TKey, IndexEntry>();
                this._keyProvider = keyProvider;
            }

            public UniqueIndex(Func<IndexEntry, TKey> keyProvider, IEqualityComparer<TKey> comparer)
            {
                if (keyProvider == null)
                {
                    throw new ArgumentNullException(nameof(keyProvider));
                }
                if (comparer == null)
                {
                    throw new ArgumentNullException(nameof(comparer));
                }

                this._entries = new Dictionary<TKey, IndexEntry>(comparer);
                this._keyProvider = keyProvider;
            }

            public void AddEntry(IndexEntry entry)
            {
                if (entry == null)
                {
                    throw new ArgumentNullException(nameof(entry));
                }

                TKey key = this._keyProvider.Invoke(entry);
                // Dictionary.Add throws ArgumentException on a duplicate key; when that happens
                // inside Add on the collection, Add unlinks the new node and rethrows.
                this._entries.Add(key, entry);
            }

            public IndexEntry GetEntryByKey(TKey key)
            {
                if (key == null)
                {
                    throw new ArgumentNullException(nameof(key));
                }

                if (this._entries.TryGetValue(key, out IndexEntry entry))
                {
                    return entry;
                }

                return null;
            }

            public bool RemoveEntry(IndexEntry entry)
            {
                if (entry == null)
                {
                    throw new ArgumentNullException(nameof(entry));
                }

                TKey key = this._keyProvider.Invoke(entry);
                return this._entries.Remove(key);
            }
        }

        /// <summary>
        /// Holds the items in insertion order; enumeration walks this list.
        /// </summary>
        LinkedList<TValue> items;

        /// <summary>
        /// Must return null when the item is not in the collection; Remove treats null as not
        /// found.
        /// </summary>
        protected abstract IndexEntry FindEntry(TValue item);
        protected abstract void AddEntryToIndexes(IndexEntry entry);
        protected abstract void RemoveEntryFromIndexes(IndexEntry entry);

        protected IndexedCollectionBase()
        {
            this.items = new LinkedList<TValue>();
        }

        public void Add(TValue item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // The node is appended before indexing so that the entry can carry it. If any index
            // rejects the entry, the node is removed again and the exception passes on.
            var node = this.items.AddLast(item);
            var entry = new IndexEntry(item);
            ((IIndexEntry)entry).Node = node;
            try
            {
                this.AddEntryToIndexes(entry);
            }
            catch
            {
                this.items.Remove(node);
                throw;
            }
        }

        public bool Remove(TValue item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            var entry = this.FindEntry(item);
            if (entry != null)
            {
                // The stored node lets Remove unlink in constant time instead of searching the
                // list.
                this.items.Remove(((IIndexEntry)entry).Node);
                this.RemoveEntryFromIndexes(entry);
                return true;
            }
            return false;
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
