/*
 * Provides key-based set operations on sequences. DistinctBy keeps the first element per key, and
 * ExceptBy keeps elements of one sequence whose keys do not occur in another. Both are iterator
 * methods, so nothing runs until the result is enumerated, not even ExceptBy's argument checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.EventServer.GisMap.Extensions
{
    public static class IEnumerableExtension
    {
        /// <summary>
        /// Returns distinct elements from a sequence by comparing the keys returned by <paramref name="keySelector"/>.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var knownKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                // HashSet.Add returns false for a key already seen, so for keys a, b, a only the
                // first two elements are yielded.
                if (knownKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }

        public static IEnumerable<TSource> ExceptBy<TSource, TKey>(this IEnumerable<TSource> first, IEnumerable<TSource> second, Func<TSource, TKey> keySelector)
        {
            return ExceptBy(first, second, keySelector, null);
        }

        public static IEnumerable<TSource> ExceptBy<TSource, TKey>(this IEnumerable<TSource> first, IEnumerable<TSource> second, Func<TSource, TKey> keySelector, IEqualityComparer<TKey> keyComparer)
        {
            if (first == null)
            {
                throw new ArgumentNullException("first");
            }

            if (second == null)
            {
                throw new ArgumentNullException("second");
            }

            if (keySelector == null)
            {
                throw new ArgumentNullException("keySelector");
            }

            // A null keyComparer makes the set use the default equality comparer for TKey.
            var keys = new HashSet<TKey>(second.Select(keySelector), keyComparer);
            foreach (TSource element in first)
            {
                TKey key = keySelector(element);
                if (!keys.Contains(key))
                {
                    yield return element;
                    // Adding the yielded key also drops later duplicates from first. For example,
                    // keys 1, 1, 2 against second's key 2 yield a single element, the first 1.
                    _ = keys.Add(key);
                }
            }
        }
    }
}
