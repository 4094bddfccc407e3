/*
 * List helpers used by EventCache: trimming a leading run, concatenating batches and testing for
 * null or empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public static class ListExtensions
    {
        /// <summary>
        /// Removes only the leading elements that match and stops at the first that does not: [1,
        /// 2, 5, 1] with x &lt; 3 becomes [5, 1], and if all elements match the list is emptied.
        /// </summary>
        public static void RemoveWhile<TSource>(this List<TSource> source, Predicate<TSource> predicate)
        {
            var match = source.FindIndex((x) => !predicate(x));

            if (match >= 0)
            {
                source.RemoveRange(0, match);
            }
            else
            {
                source.Clear();
            }
        }

        public static List<TValue> Flatten<TKey, TValue>(
            this IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> collectionOfCollections)
        {
            // Copies into a new list, so callers may change the result without touching the source
            // batches.
            return collectionOfCollections.SelectMany((x) => x.Value).ToList();
        }

        public static bool None<TSource>(this List<TSource> source)
        {
            return source == null || source.Count == 0;
        }
    }
}
