using System.Collections;
using System.Collections.Generic;
using C5;

namespace VideoOS.UI.Common.WPF.Timeline.InterfaceData
{
    /// <summary>
    /// Class for combining the usability of an IEnumerable with the functionality 
    /// of the sorted array from C5, which is huge when searching back in time.
    /// </summary>
    class SortedEnumerable<T> : ISortedEnumerable<T>
    {
        /// <summary>
        /// NOTICE: In order for this to be effecient, it's important that wrappedEnumerable is an implementation of C5.
        /// </summary>
        public IEnumerable<T> WrappedEnumerable { get; private set; }

        /// <summary>
        /// The wrapper takes no copy and does not sort; the caller must hand in items already in
        /// order.
        /// </summary>
        public SortedEnumerable(IEnumerable<T> wrappedEnumerable)
        {
            WrappedEnumerable = wrappedEnumerable;
        }

        #region Implementation of IEnumerable

        public IEnumerator<T> GetEnumerator()
        {
            return WrappedEnumerable.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)WrappedEnumerable).GetEnumerator();
        }

        #endregion
    }

    public static class SortedEnumerableExtensions
    {
        public static ISortedEnumerable<T> ToSortedEnumerable<T>(this IEnumerable<T> enumerable)
        {
            return new SortedEnumerable<T>(enumerable);
        }

        public static ISortedEnumerable<T> ToSortedEnumerable<T>(this C5.ISorted<T> array)
        {
            return new SortedEnumerable<T>(array);
        }

        /// <summary>
        /// Only the values are wrapped, in key order; the keys are dropped.
        /// </summary>
        public static ISortedEnumerable<T> ToSortedEnumerable<TKey, T>(this SortedList<TKey, T> list)
        {
            return new SortedEnumerable<T>(list.Values);
        }
    }
}
