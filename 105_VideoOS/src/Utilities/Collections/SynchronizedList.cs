using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Utilities.Collections
{
    /// <summary>
    /// Synchronized list which will allow a collection of items to be initialized or refreshed from an external source. Keeps items sorted by the specified key.
    /// </summary>
    /// <typeparam name="TSource">Type of the items from the external source ("state") used to initialize or refresh content of this object (i.e. "state" of DRARIVEL Items in Management Server).</typeparam>
    /// <typeparam name="T">Type of the items stored in then list.</typeparam>
    /// <typeparam name="TKey">Type of the key used to compare items in list with external source and for sorting.</typeparam>
    public class SynchronizedList<TSource, T, TKey> : IEnumerable<T> where TKey : IComparable
    {
        /// <summary>
        /// Always sorted by target key in the same order as the ordered source; Update depends on
        /// this to merge in one pass.
        /// </summary>
        private List<T> _data = new List<T>();
        
        // Func<T, TKey>: Function controling key from the target
        // Func<TSource, TKey>: Function controling key from the source
        private Func<T, TKey> _targetKeySelector;
        private Func<TSource, TKey> _sourceKeySelector;
        private Func<TSource, T> _convertFunction;
        private Action<T> _disposeAction;

        /// <summary>
        /// Guards Update, Clear and enumeration against each other; conversion and dispose
        /// callbacks run while it is held.
        /// </summary>
        private object _syncRoot = new object();

        /// <summary>
        /// Create new <see cref="SynchronizedList{TSource, T, TKey}"/> instance.
        /// </summary>
        /// <param name="targetKeySelector">Delegate returning the key for items of type T. (i.e. index column in Configuration API as item is defined locally).</param>
        /// <param name="sourceKeySelector">Delegate returning the key for items of type TSource. (i.e. index column in Configuration API as items are defined in the server).</param>
        /// <param name="convertFunction">Function to convert source item of type TSource into the target item of type T.</param>
        /// <param name="disposeAction">Action on how to dispose items because they are no longer in collection. If no action is specified nothing will happen.</param>
        public SynchronizedList(Func<T, TKey> targetKeySelector, Func<TSource, TKey> sourceKeySelector, Func<TSource, T> convertFunction, Action<T> disposeAction)
        {
            _targetKeySelector = targetKeySelector;
            _sourceKeySelector = sourceKeySelector;
            _convertFunction = convertFunction;
            _disposeAction = disposeAction;
        }

        /// <summary>
        /// Create new <see cref="SynchronizedList{TSource, T, TKey}"/> instance.
        /// </summary>
        /// <param name="targetKeySelector">Delegate returning the key for items of type T. (i.e. index column in Configuration API as item is defined locally).</param>
        /// <param name="sourceKeySelector">Delegate returning the key for items of type TSource. (i.e. index column in Configuration API as items are defined in the server).</param>
        /// <param name="convertFunction">Function to convert source item of type TSource into the target item of type T.</param>
        public SynchronizedList(Func<T, TKey> targetKeySelector, Func<TSource, TKey> sourceKeySelector, Func<TSource, T> convertFunction)
            : this(targetKeySelector, sourceKeySelector, convertFunction, null)
        {
        }

        // NOTE: This code is alligator-steppy, but ensures O(n) complexity.
        /// <summary>
        /// Update list (this) based on changes in source.
        /// </summary>
        /// <param name="source">Enumarable collection with source items. Items are ordered by key before comparison.</param>
        public void Update(IEnumerable<TSource> source)
        {
            lock (_syncRoot)
            {
                int currentIndex = 0;
                // Source is sorted here, so callers may pass it in any order. Keys are compared as
                // equal only when both selectors agree through CompareTo.
                IEnumerator<TSource> newValues = source.OrderBy(_sourceKeySelector).GetEnumerator();
                bool hasValue = newValues.MoveNext();

                // Merge of two sorted sequences: each step either advances the index, advances the
                // source, or removes an item, so the loop always ends.
                while(hasValue || currentIndex < _data.Count)
                {
                    // List exhausted: every remaining source item is appended in order.
                    if (currentIndex == _data.Count) // No more existing elements - add the current value, move to next source element
                    {
                        _data.Add(_convertFunction(newValues.Current));
                        currentIndex++;
                        hasValue = newValues.MoveNext();
                    }
                    else if (hasValue) // Existing list has more items, still more source items
                    {
                        int diff = _targetKeySelector(_data[currentIndex]).CompareTo(_sourceKeySelector(newValues.Current));
                        // The list key is smaller than every remaining source key, so that item is
                        // gone from the source.
                        if (diff < 0) // Current element does not exist anymore, remove
                        {
                            DisposeItem(currentIndex);
                            _data.RemoveAt(currentIndex);
                        }
                        else if (diff > 0) // Current value is missing in the list, add
                        {
                            // Index stays put so the next pass matches the inserted item against
                            // the same source element and then advances both.
                            _data.Insert(currentIndex, _convertFunction(newValues.Current));
                        }
                        else // Found current item, just move on
                        {
                            currentIndex++;
                            hasValue = newValues.MoveNext();
                        }
                    }
                    else // No more new values but still existing items, remove
                    {
                        // Source exhausted: everything from here on is disposed and removed; the
                        // index is not moved because RemoveAt shifts items down.
                        DisposeItem(currentIndex);
                        _data.RemoveAt(currentIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Clear all elements from the list.
        /// </summary>
        /// <param name="disposeAction">Action to dispose elements (i.e. disconnect network connection) as they are being removed. Can be null.</param>
        public void Clear(Action<T> disposeAction)
        {
            lock (_syncRoot)
            {
                // Uses only the delegate passed in; the one given to the constructor is not called
                // here.
                foreach (T a in _data)
                {
                    disposeAction?.Invoke(a);
                }
                _data.Clear();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (_syncRoot)
            {
                // Returns an enumerator over a snapshot, so callers can iterate without holding
                // the lock while Update runs.
                T[] results = new T[_data.Count];
                _data.CopyTo(results, 0);
                return results.AsEnumerable().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        
        private void DisposeItem(int index)
        {
            if (_disposeAction != null)
            {
                _disposeAction(_data[index]);
            }
        }
    }
}
