using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// Sequence helpers of the client (found from every namespace below this one).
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
        /// Runs the action on each element of the sequence with its position, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T, int> action)
        {
            int index = 0;
            foreach (T element in source)
            {
                action(element, index++);
            }
        }
    }
}
