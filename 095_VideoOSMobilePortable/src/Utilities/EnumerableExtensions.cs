/*
 * LINQ-style extensions: array chunking, a foreach that reports progress, per-item exception
 * logging, MinBy/MaxBy, and read-only or defaulting dictionary access. MinBy and MaxBy both funnel
 * into one private scan that differs only in the sign of the comparison.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.Utilities
{
    public static class EnumerableExtensions
    {
        private enum MinMaxByOperation { Min, Max, };

        public static IEnumerable<T[]> Partition<T>(this T[] arr, int partSize)
        {
            // An array shorter than partSize comes back as the same array instance, uncopied, in a
            // one-element list.
            if (arr.Length < partSize)
            {
                return new List<T[]> {arr};
            }

            var retArr = new List<T[]>();
            // Whole chunks come first, then a shorter tail: 10 items with partSize 4 give chunks
            // of 4, 4 and 2.
            var wholeArrNum = arr.Length/partSize;
            for (var i = 0; i < wholeArrNum; i++)
            {
                var subArr = new T[partSize];
                Array.Copy(arr, i*partSize, subArr, 0, partSize);
                retArr.Add(subArr);
            }

            var remainNum = arr.Length - wholeArrNum*partSize;
            if (remainNum > 0)
            {
                var subArr = new T[remainNum];
                Array.Copy(arr, wholeArrNum*partSize, subArr, 0, remainNum);
                retArr.Add(subArr);
            }

            return retArr;
        }

        public static IEnumerable<T> Foreach<T>(this IEnumerable<T> items, Action<T> action,
            IProgressSet progressSet = null)
        {
            // Count() makes a full pass over items before the loop makes a second one, so the
            // total matches the loop only if both passes see the same items.
            var totalCount = (uint) items.Count();
            progressSet?.SetProgressCurrentTotal(0, totalCount);
            foreach (var item in items)
            {
                action(item);
                // After each item, the progress index is reported as its current value plus one
                // against the fixed total.
                progressSet?.SetProgressCurrentTotal(progressSet.CurrentIndex + 1, totalCount);
            }
            return items;
        }

        public static bool Contains<T>(this IEnumerable<T> items, Func<T, bool> comparer)
        {
            return items.Any(comparer);
        }

        public static void ForEachCatched<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var item in enumerable)
            {
                try
                {
                    action(item);
                }
                catch (Exception ex)
                {
                    // A throwing item is logged with its exception type, message and stack trace,
                    // and the loop goes on to the next item.
                    Logger.Instance.Log(LogContent.Error, ex.GetType() + ": " + ex.Message, ex.StackTrace);
                }
            }
        }

        public static TSource MinBy<TSource, TKey>
            (this IEnumerable<TSource> source, Func<TSource, TKey> selector)
        {
            return MinBy(source, selector, null);
        }

        public static TSource MinBy<TSource, TKey>
            (this IEnumerable<TSource> source, Func<TSource, TKey> selector,
                IComparer<TKey> comparer)
        {
            return source.MinMaxBy(selector, comparer, MinMaxByOperation.Min);
        }

        public static TSource MaxBy<TSource, TKey>
            (this IEnumerable<TSource> source, Func<TSource, TKey> selector)
        {
            return MaxBy(source, selector, null);
        }

        public static TSource MaxBy<TSource, TKey>
            (this IEnumerable<TSource> source, Func<TSource, TKey> selector,
                IComparer<TKey> comparer)
        {
            return source.MinMaxBy(selector, comparer, MinMaxByOperation.Max);
        }

        static TSource MinMaxBy<TSource, TKey>
            (this IEnumerable<TSource> source, Func<TSource, TKey> selector,
                IComparer<TKey> comparer, MinMaxByOperation operation)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (selector == null)
            {
                throw new ArgumentNullException("selector");
            }

            // A null comparer falls back to Comparer<TKey>.Default, which the two-argument
            // overloads rely on by passing null.
            comparer = comparer ?? Comparer<TKey>.Default;

            using (var sourceIterator = source.GetEnumerator())
            {
                if (!sourceIterator.MoveNext())
                {
                    // An empty sequence throws instead of returning a default.
                    throw new InvalidOperationException("Sequence contains no elements");
                }

                var min = sourceIterator.Current;
                var minKey = selector(min);

                while (sourceIterator.MoveNext())
                {
                    var candidate = sourceIterator.Current;
                    var candidateProjected = selector(candidate);
                    var comparison = comparer.Compare(candidateProjected, minKey);

                    // Only a strictly smaller key (Min) or larger key (Max) replaces the current
                    // pick, so ties keep the earliest element; for keys 3, 1, 1, MinBy returns the
                    // first element with key 1. When operation is Max, min and minKey hold the
                    // maximum.
                    if ((operation == MinMaxByOperation.Min && comparison < 0) ||
                        (operation == MinMaxByOperation.Max && comparison > 0))
                    {
                        min = candidate;
                        minKey = candidateProjected;
                    }
                }

                return min;
            }
        }
        public static IReadOnlyDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue> dict)
        {
            // ReadOnlyDictionary wraps dict rather than copying it, so later changes to dict show
            // through.
            return new ReadOnlyDictionary<TKey, TValue>(dict);
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary,
            TKey key, TValue defaultValue = default(TValue))
        {
            TValue result;
            // Uses a single TryGetValue lookup; a missing key gives defaultValue, which itself
            // defaults to default(TValue).
            return dictionary.TryGetValue(key, out result) ? result : defaultValue;
        }
    }
}
