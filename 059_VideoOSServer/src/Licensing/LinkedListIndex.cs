/*
 * Keeps a lookup from a key to the linked list nodes whose values produce that key, so those nodes
 * can be found without walking the list. The key function runs on a node's value both when the
 * node is added and when it is removed. A value's key therefore must not change while its node is
 * indexed, or RemoveItem looks in the wrong bucket. The index only tracks nodes; it never links
 * them into or unlinks them from a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Index a linked list based on a generic key.
    /// </summary>
    /// <typeparam name="TKey">The key type.</typeparam>
    /// <typeparam name="TValue">The value type of the linked list nodes.</typeparam>
    internal class LinkedListIndex<TKey, TValue>
    {
        /// <summary>
        /// Each key maps to a non-empty list, because RemoveItem drops a key once its last node is
        /// gone; a node added twice is listed twice.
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

            // The comparer decides key equality, for example a case-insensitive comparer for
            // string keys.
            _items = new Dictionary<TKey, List<LinkedListNode<TValue>>>(comparer);
            _keyProvider = keyProvider;
        }

        public void AddItem(LinkedListNode<TValue> item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // A null key from the provider makes the dictionary throw ArgumentNullException.
            TKey key = _keyProvider(item.Value);
            List<LinkedListNode<TValue>> value;
            if (_items.TryGetValue(key, out value) == false)
            {
                value = new List<LinkedListNode<TValue>>();
                _items.Add(key, value);
            }

            value.Add(item);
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
                // Returns a copy, so callers can add or remove nodes while they iterate over the
                // result.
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

            TKey key = _keyProvider(item.Value);
            List<LinkedListNode<TValue>> value;
            if (_items.TryGetValue(key, out value))
            {
                // List.Remove drops only the first occurrence of a node that was added more than
                // once.
                value.Remove(item);
                if (value.Count == 0)
                {
                    _items.Remove(key);
                }
            }
        }
        public bool RemoveKey(TKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            // Drops every node under the key at once; returns false when the key was absent.
            return _items.Remove(key);
        }
    }
}
