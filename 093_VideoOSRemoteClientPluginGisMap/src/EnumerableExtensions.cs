using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.RemoteClient.Plugin.GisMap
{
    /// <summary>
    /// Sequence and id helpers of the Smart Map plug-in (found from every namespace below this one).
    /// </summary>
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Whether the sequence holds exactly one item.
        /// </summary>
        public static bool IsSingleItem<T>(this IEnumerable<T> source)
        {
            using (var enumerator = source.GetEnumerator())
            {
                return enumerator.MoveNext() && !enumerator.MoveNext();
            }
        }

        /// <summary>
        /// The index of the first item that matches, or -1.
        /// </summary>
        public static int FindIndex(this IEnumerable source, Func<object, bool> predicate)
        {
            var index = 0;
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        /// <summary>
        /// Hyphenated lowercase form without braces, e.g. d9b92f60-4662-4429-b933-acc72216f9f0 (as map data names its
        /// folders and keys).
        /// </summary>
        public static string IdString(this Guid id)
        {
            return id.ToString("D", CultureInfo.InvariantCulture);
        }
    }
}
