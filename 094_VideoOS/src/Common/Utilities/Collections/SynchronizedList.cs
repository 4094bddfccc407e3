/*
 * Keeps a lock-guarded list of converted items in step with a source collection. Update sorts the
 * source by key and merges it against the stored list, converting only new keys, keeping matching
 * items and disposing removed ones. Enumeration reads a snapshot copy, and Clear empties the list
 * through a caller-supplied action.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Common.Utilities.Collections
{
    public class SynchronizedList<TSource, T, TKey> : IEnumerable<T> where TKey : IComparable
    {
        /// <summary>
        /// Kept in ascending key order, which lets Update merge in a single pass.
        /// </summary>
        private List<T> _data = new List<T>();
        private object _syncRoot = new object();
        private Func<T, TKey> _targetKeySelector;
        private Func<TSource, TKey> _sourceKeySelector;
        private Func<TSource, T> _convertFunction;
        private Action<T> _disposeAction;

        public SynchronizedList(Func<T, TKey> targetKeySelector, Func<TSource, TKey> sourceKeySelector, Func<TSource, T> convertFunction, Action<T> disposeAction)
        {
            _targetKeySelector = targetKeySelector;
            _sourceKeySelector = sourceKeySelector;
            _convertFunction = convertFunction;
            _disposeAction = disposeAction;
        }

        public SynchronizedList(Func<T, TKey> targetKeySelector, Func<TSource, TKey> sourceKeySelector, Func<TSource, T> convertFunction)
            : this(targetKeySelector, sourceKeySelector, convertFunction, null)
        { }

        public void Update(IEnumerable<TSource> source)
        {
            lock (_syncRoot)
            {
                int position = 0;
                // Example: stored keys [1,3,5] and source keys [5,2,3], sorted to [2,3,5]. 1 is
                // removed, 2 is inserted, and 3 and 5 are kept, so only 2 is converted.
                var enumerator = source.OrderBy(_sourceKeySelector).GetEnumerator();
                bool moreSource = enumerator.MoveNext();
                while (moreSource || position < _data.Count)
                {
                    if (position == _data.Count)
                    {
                        _data.Add(_convertFunction(enumerator.Current));
                        position++;
                        moreSource = enumerator.MoveNext();
                    }
                    else
                    {
                        if (moreSource)
                        {
                            int comparison = _targetKeySelector(_data[position]).CompareTo(_sourceKeySelector(enumerator.Current));
                            // The stored key is smaller, so it has no match in the rest of the
                            // sorted source.
                            if (comparison < 0)
                            {
                                DisposeItem(position);
                                _data.RemoveAt(position);
                            }
                            else if (comparison > 0)
                            {
                                // Position is not advanced; the next pass finds the inserted item
                                // equal and moves on.
                                _data.Insert(position, _convertFunction(enumerator.Current));
                            }
                            else
                            {
                                // Matching keys keep the existing item unconverted; duplicate
                                // source keys each become a separate item.
                                position++;
                                moreSource = enumerator.MoveNext();
                            }
                        }
                        else
                        {
                            // The source is exhausted, so every remaining stored item is removed.
                            DisposeItem(position);
                            _data.RemoveAt(position);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each item is passed to the action given here, not the one given to the constructor.
        /// </summary>
        public void Clear(Action<T> disposeAction)
        {
            lock (_syncRoot)
            {
                foreach (var item in _data)
                {
                    disposeAction(item);
                }
                _data.Clear();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The copy is made under the lock so callers can enumerate while Update runs.
            T[] copy;
            lock (_syncRoot)
            {
                copy = new T[_data.Count];
                _data.CopyTo(copy, 0);
            }
            return copy.AsEnumerable().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// With no dispose action, removed items are simply dropped.
        /// </summary>
        private void DisposeItem(int index)
        {
            if (_disposeAction != null)
            {
                _disposeAction(_data[index]);
            }
        }
    }
}
