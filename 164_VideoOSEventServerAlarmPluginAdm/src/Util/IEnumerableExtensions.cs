/*
 * Joins a sequence's items into one string, sorted by their text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Util
{
    internal static class IEnumerableExtensions
    {
        public static string ToStringList<T>(this IEnumerable<T> items, Func<T, string> toString, string separator)
        {
            // Sorting by the projected strings puts the joined text in their order; e.g. items
            // giving "b","a" with separator ", " yield "a, b".
            List<T> list = items.OrderBy(toString).ToList();
            return string.Join(separator, list.Select(toString));
        }
    }
}
