/*
 * Keyed storage for VmoObjects behind one abstract contract, with two implementations: a list that
 * keeps insertion order and finds keys by a linear scan, and a sorted list that orders entries by
 * key. The comparer given to the constructor decides key equality in both, through LookUp in the
 * list and inside SortedList in the sorted variant. Enumerating either one yields only the
 * VmoObject values, so callers see the same kind of sequence from both.
 */
using System.Collections;
using System.Collections.Generic;

namespace VideoOS.Management.Client
{
    internal abstract class VmoInternalStorageBase<K, V> : IEnumerable
        where K : ObjectKeyBase
        where V : VmoObject
    {
        /// <summary>
        /// A Compare result of 0 is what counts as the same key.
        /// </summary>
        protected IComparer<K> keyComparer;

        public abstract int Count { get; }

        internal VmoInternalStorageBase(IComparer<K> comparer)
        {
            keyComparer = comparer;
        }

        internal abstract bool IsSynchronized { get; }

        internal abstract object SyncRoot { get; }

        internal abstract VmoObject this[K key]
        {
            get;
            set;
        }

        internal abstract VmoObject GetByIndex(int index);

        internal abstract void Add(K key, V obj);

        internal abstract void Remove(K key);

        internal abstract void RemoveAt(int position);

        internal abstract bool Contains(K key);

        internal abstract void Clear();

        /// <summary>
        /// The meaning of the result depends on the implementation: VmoArrayList returns the
        /// element's index or -1, while VmoSortedList returns 1 when the key is present and 0 when
        /// it is not.
        /// </summary>
        internal abstract int LookUp(K key);

        public abstract IEnumerator GetEnumerator();
    }

    internal class VmoArrayList<K, V> : VmoInternalStorageBase<K, V>
        where K : ObjectKeyBase
        where V : VmoObject
    {
        private List<V> _innerCollection;

        public override int Count
        {
            get { return _innerCollection.Count; }
        }

        internal override VmoObject this[K key]
        {
            get
            {
                int position = LookUp(key);
                if (position != -1)
                {
                    return _innerCollection[position];
                }
                return null;
            }
            // A found key replaces the element at its index, and an unknown key is appended at the
            // end. Because of the as V cast, a value that is not a V is stored as null.
            set
            {
                int position = LookUp(key);
                if (position != -1)
                {
                    _innerCollection[position] = value as V;
                }
                else
                {
                    _innerCollection.Add(value as V);
                }
            }
        }

        internal VmoArrayList(IComparer<K> comparer)
            : base(comparer)
        {
            _innerCollection = new List<V>();
        }

        /// <summary>
        /// The key is ignored and nothing checks for duplicates, so adding an object whose key is
        /// already present leaves two entries, and LookUp then finds the first one.
        /// </summary>
        internal override void Add(K key, V vmoObject)
        {
            _innerCollection.Add(vmoObject);
        }

        internal override void Remove(K key)
        {
            int position = LookUp(key);
            // A missing key throws here, unlike VmoSortedList.Remove, which does nothing for a key
            // it does not hold.
            if (position == -1)
                throw new InternalVmoException(string.Format(VideoOS.Management.Client.Properties.Resources.CouldNotFindKey, key.ToString()));
            _innerCollection.RemoveAt(position);
        }

        internal override void RemoveAt(int position)
        {
            _innerCollection.RemoveAt(position);
        }

        internal override bool Contains(K key)
        {
            return LookUp(key) != -1;
        }

        internal override void Clear()
        {
            _innerCollection.Clear();
        }

        /// <summary>
        /// The scan stops at the first match and casts each element's Key to K. For example, with
        /// stored keys A, B and C, looking up B returns 1 and looking up D returns -1.
        /// </summary>
        internal override int LookUp(K key)
        {
            for (int i = 0; i < _innerCollection.Count; i++)
            {
                if (keyComparer.Compare(_innerCollection[i].Key as K, key) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        internal override VmoObject GetByIndex(int index)
        {
            return _innerCollection[index];
        }

        internal override bool IsSynchronized
        {
            get
            {
                return ((ICollection)_innerCollection).IsSynchronized;
            }
        }

        internal override object SyncRoot
        {
            get
            {
                return ((ICollection)_innerCollection).SyncRoot;
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return _innerCollection.GetEnumerator();
        }
    }

    internal class VmoSortedList<K, V> : VmoInternalStorageBase<K, V>
        where K : ObjectKeyBase
        where V : VmoObject
    {
        private SortedList<K, V> _innerCollection;

        public override int Count
        {
            get { return _innerCollection.Count; }
        }

        internal override VmoObject this[K key]
        {
            get
            {
                if (_innerCollection.ContainsKey(key))
                {
                    return _innerCollection[key];
                }
                return null;
            }
            set
            {
                _innerCollection[key] = value as V;
            }
        }

        internal VmoSortedList(IComparer<K> comparer) : base(comparer)
        {
            // The comparer orders the keys, and a comparison of 0 makes two keys the same entry.
            _innerCollection = new SortedList<K, V>(comparer);
        }

        internal override void Add(K key, V vmoObject)
        {
            // Assigning through the indexer overwrites an existing key, where SortedList.Add would
            // throw.
            _innerCollection[key] = vmoObject;
        }

        internal override void Remove(K key)
        {
            _innerCollection.Remove(key);
        }

        internal override void RemoveAt(int position)
        {
            _innerCollection.RemoveAt(position);
        }

        internal override bool Contains(K key)
        {
            return _innerCollection.ContainsKey(key);
        }

        internal override void Clear()
        {
            _innerCollection.Clear();
        }

        internal override int LookUp(K key)
        {
            // This returns a presence flag, not a position, so the result cannot be passed to
            // RemoveAt or GetByIndex.
            if (!Contains(key))
            {
                return 0;
            }
            return 1;
        }

        internal override VmoObject GetByIndex(int index)
        {
            // Index positions follow key order, not insertion order.
            return _innerCollection.Values[index];
        }

        internal override bool IsSynchronized
        {
            get
            {
                return ((ICollection)_innerCollection).IsSynchronized;
            }
        }

        internal override object SyncRoot
        {
            get
            {
                return ((ICollection)_innerCollection).SyncRoot;
            }
        }

        public override IEnumerator GetEnumerator()
        {
            return new VmoSortedListEnumerator<K, V>(_innerCollection.GetEnumerator());
        }

        /// <summary>
        /// The wrapped SortedList enumerator yields KeyValuePair items, so Current unboxes each
        /// pair and returns only its Value. The type arguments must match the list's K and V for
        /// that cast to succeed, which GetEnumerator does by passing K and V.
        /// </summary>
        internal sealed class VmoSortedListEnumerator<TKey, TValue> : IEnumerator
        {
            private IEnumerator _enumerator;

            internal VmoSortedListEnumerator(IEnumerator enumerator)
            {
                _enumerator = enumerator;
            }

            #region IEnumerator Members

            public object Current
            {
                get
                {
                    KeyValuePair<TKey, TValue> pair = (KeyValuePair<TKey, TValue>)_enumerator.Current;
                    return pair.Value;
                }
            }

            public bool MoveNext()
            {
                return _enumerator.MoveNext();
            }

            public void Reset()
            {
                _enumerator.Reset();
            }

            #endregion
        }
    }
}
