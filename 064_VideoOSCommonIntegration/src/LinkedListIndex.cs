/*
 * Maps keys to the linked-list nodes whose values produce them, so nodes of an external LinkedList
 * can be found by key and unlinked without a search. Callers add and remove nodes themselves. The
 * key function is applied to the node's value each time, and every dictionary access is done under
 * one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Common.Integration
{
    public class LinkedListIndex<TKey, TValue>
    {
        /// <summary>
        /// Each key holds its nodes in the order they were added; a key is removed once its list
        /// empties.
        /// </summary>
        private readonly Dictionary<TKey, List<LinkedListNode<TValue>>> _items;

        private Func<TValue, TKey> _keyProvider;
        private readonly object _lockObject = new object();

        public LinkedListIndex(Func<TValue, TKey> keyProvider)
        {
            if (keyProvider == null)
            {
                throw new ArgumentNullException(nameof(keyProvider));
            }

            this._items = new Dictionary<TKey, List<LinkedListNode<TValue>>>();
            this._keyProvider = keyProvider;
        }

        public LinkedListIndex(Func<TValue, TKey> keyProvider, IEqualityComparer<TKey> comparer)
        {
            if (keyProvider == null)
            {
                throw new ArgumentNullException(nameof(keyProvider));
            }
            if (comparer == null)
            {
                throw new ArgumentNullException(nameof(comparer));
            }

            this._items = new Dictionary<TKey, List<LinkedListNode<TValue>>>(comparer);
            this._keyProvider = keyProvider;
        }

        public void AddItem(LinkedListNode<TValue> item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // The key is computed outside the lock. It must stay the same for the node until
            // RemoveItem, since removal recomputes it to find the list.
            TKey key = this._keyProvider.Invoke(item.Value);

            lock (_lockObject)
            {
                if (!this._items.TryGetValue(key, out List<LinkedListNode<TValue>> list))
                {
                    list = new List<LinkedListNode<TValue>>();
                    this._items.Add(key, list);
                }
                list.Add(item);
            }
        }

        public IEnumerable<LinkedListNode<TValue>> GetItemsByKey(TKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            lock (_lockObject)
            {
                if (this._items.TryGetValue(key, out List<LinkedListNode<TValue>> list))
                {
                    // Returns the stored list itself, not a copy, so later adds and removes for
                    // this key are visible through it.
                    return list;
                }
                else
                {
                    return Enumerable.Empty<LinkedListNode<TValue>>();
                }
            }
        }

        public void RemoveItem(LinkedListNode<TValue> item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            TKey key = this._keyProvider.Invoke(item.Value);

            lock (_lockObject)
            {
                if (this._items.TryGetValue(key, out List<LinkedListNode<TValue>> list))
                {
                    // Nodes are matched by reference; a node or key that is not present is ignored
                    // without error.
                    list.Remove(item);
                    if (list.Count == 0)
                    {
                        this._items.Remove(key);
                    }
                }
            }
        }

        public bool RemoveKey(TKey key)
        {
            lock (_lockObject)
            {
                // Drops every node under the key from this index only; nothing is unlinked from
                // the LinkedList.
                if (key == null)
                {
                    throw new ArgumentNullException(nameof(key));
                }

                return this._items.Remove(key);
            }
        }
    }
}
