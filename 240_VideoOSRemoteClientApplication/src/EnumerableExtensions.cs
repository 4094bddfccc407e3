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
