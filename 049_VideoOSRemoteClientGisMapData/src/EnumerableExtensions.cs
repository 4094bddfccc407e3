using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.GisMapData
{
    /// <summary>
    /// Sequence helpers of the map data (found from every namespace below this one).
    /// </summary>
    internal static class EnumerableExtensions
    {
        /// <summary>
        /// The elements of the sequence, in order, without those whose key an earlier element had.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var keys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                if (keys.Add(keySelector(element)))
                    yield return element;
            }
        }

        /// <summary>
        /// Runs the action on each element of the sequence, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T element in source)
            {
                action(element);
            }
        }

        /// <summary>
        /// The value of the key, or <paramref name="defaultValue"/> when the dictionary has no such key.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            return dictionary.TryGetValue(key, out TValue value) ? value : defaultValue;
        }
    }
}
