// Stand-in for C5: the sorted array, a set kept in sorted order, with the members that its callers use.
using System.Collections;
using System.Collections.Generic;

namespace C5
{
    /// <summary>
    /// How a collection guards its enumerators; the stand-in keeps none.
    /// </summary>
    public enum MemoryType
    {
        Normal,
        Safe,
        Strict
    }

    /// <summary>
    /// A range of a sorted collection, in its order.
    /// </summary>
    public interface IDirectedCollectionValue<T> : IEnumerable<T>
    {
    }

    /// <summary>
    /// A set kept in sorted order by the items' default comparer: an item equal to one already there is not added.
    /// </summary>
    public class SortedArray<T> : ISorted<T>
    {
        private readonly List<T> _items;

        public SortedArray()
            : this(8)
        {
        }

        public SortedArray(int capacity)
        {
            _items = new List<T>(capacity);
        }

        public SortedArray(MemoryType memoryType)
            : this()
        {
        }

        public int Count => _items.Count;

        public bool Add(T item)
        {
            var index = _items.BinarySearch(item);
            if (index >= 0)
            {
                return false;
            }
            _items.Insert(~index, item);
            return true;
        }

        public void AddSorted(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        public void Clear()
        {
            _items.Clear();
        }

        public bool Contains(T item)
        {
            return _items.BinarySearch(item) >= 0;
        }

        /// <summary>
        /// The item's index; when it is not there, the complement of the index it would take.
        /// </summary>
        public int IndexOf(T item)
        {
            return _items.BinarySearch(item);
        }

        public T this[int index] => _items[index];

        public bool Remove(T item)
        {
            var index = _items.BinarySearch(item);
            if (index < 0)
            {
                return false;
            }
            _items.RemoveAt(index);
            return true;
        }

        public void RemoveAllCopies(T item)
        {
            var index = _items.BinarySearch(item);
            if (index >= 0)
            {
                _items.RemoveAt(index);
            }
        }

        public bool TryWeakPredecessor(T item, out T res)
        {
            var index = _items.BinarySearch(item);
            return TryGet(index >= 0 ? index : ~index - 1, out res);
        }

        public bool TrySuccessor(T item, out T res)
        {
            var index = _items.BinarySearch(item);
            return TryGet(index >= 0 ? index + 1 : ~index, out res);
        }

        /// <summary>
        /// Finds the least item greater than or equal to item; false when there is none.
        /// </summary>
        public bool TryWeakSuccessor(T item, out T res)
        {
            return TryGet(FirstIndexNotBelow(item), out res);
        }

        /// <summary>
        /// The items from bot on.
        /// </summary>
        public IDirectedCollectionValue<T> RangeFrom(T bot)
        {
            var from = FirstIndexNotBelow(bot);
            return new Range(_items.GetRange(from, _items.Count - from));
        }

        /// <summary>
        /// The items from bot on and below top.
        /// </summary>
        public IDirectedCollectionValue<T> RangeFromTo(T bot, T top)
        {
            var from = FirstIndexNotBelow(bot);
            return new Range(_items.GetRange(from, System.Math.Max(0, FirstIndexNotBelow(top) - from)));
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private int FirstIndexNotBelow(T item)
        {
            var index = _items.BinarySearch(item);
            return index >= 0 ? index : ~index;
        }

        private bool TryGet(int index, out T res)
        {
            var found = index >= 0 && index < _items.Count;
            res = found ? _items[index] : default(T);
            return found;
        }

        private class Range : IDirectedCollectionValue<T>
        {
            private readonly List<T> _items;

            public Range(List<T> items)
            {
                _items = items;
            }

            public IEnumerator<T> GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
