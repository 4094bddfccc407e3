using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// Sequence helpers of the part (found from every namespace below this one).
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
    }
}
