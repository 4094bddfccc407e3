/*
 * Groups the nodes of a linked list by a key computed from each node's value, so a caller can find
 * nodes without walking the list. The index never touches the list itself. The caller adds and
 * removes nodes here alongside the list. While a node is indexed, the key of its value must not
 * change, because removal recomputes the key to find the node's bucket.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Recorder
{
    internal class LinkedListIndex<TKey, TValue>
    {
        /// <summary>
        /// Each key maps to a list holding at least one node, because RemoveItem drops a key once
        /// its list becomes empty.
        /// </summary>
        private readonly Dictionary<TKey, List<LinkedListNode<TValue>>> _items;
        private Func<TValue, TKey> _keyProvider;

        public LinkedListIndex(Func<TValue, TKey> keyProvider)
        {
            if (keyProvider == null)
            {
                throw new ArgumentNullException("keyProvider");
            }
            _items = new Dictionary<TKey, List<LinkedListNode<TValue>>>();
            _keyProvider = keyProvider;
        }

        public LinkedListIndex(Func<TValue, TKey> keyProvider, IEqualityComparer<TKey> comparer)
        {
            if (keyProvider == null)
            {
                throw new ArgumentNullException("keyProvider");
            }
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            _items = new Dictionary<TKey, List<LinkedListNode<TValue>>>(comparer);
            _keyProvider = keyProvider;
        }

        public void AddItem(LinkedListNode<TValue> item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // There is no duplicate check. A node added twice is stored twice, and each RemoveItem
            // call removes only one of those copies.
            TKey itemKey = _keyProvider(item.Value);
            List<LinkedListNode<TValue>> itemList;
            if (!_items.TryGetValue(itemKey, out itemList))
            {
                itemList = new List<LinkedListNode<TValue>>();
                _items.Add(itemKey, itemList);
            }
            itemList.Add(item);
        }

        public IEnumerable<LinkedListNode<TValue>> GetItemsByKey(TKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            List<LinkedListNode<TValue>> items;

            if (_items.TryGetValue(key, out items))
            {
                // Returns a copy of the list, so the caller can remove these nodes from the index
                // while it iterates over the result.
                return items.ToList();
            }
            else
            {
                return Enumerable.Empty<LinkedListNode<TValue>>();
            }
        }

        public void RemoveItem(LinkedListNode<TValue> item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            TKey itemKey = _keyProvider(item.Value);
            List<LinkedListNode<TValue>> itemList;
            if (_items.TryGetValue(itemKey, out itemList))
            {
                itemList.Remove(item);
                if (itemList.Count == 0)
                {
                    // Removing the empty bucket keeps the dictionary from keeping keys that no
                    // longer have nodes.
                    _items.Remove(itemKey);
                }
            }
        }

        public bool RemoveKey(TKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            // Drops every node stored under the key at once, and returns false if the key had no
            // entry.
            return _items.Remove(key);
        }
    }
}
