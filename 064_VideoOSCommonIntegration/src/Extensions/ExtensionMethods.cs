using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Extensions
{
    /// <summary>
    /// Collection of extension methods
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Add a range to a IList
        /// </summary>
        public static void AddRange<T>(this IList<T> list, IEnumerable<T> range)
        {
            // Both arguments are checked before any item is added, so a null range leaves the list
            // untouched.
            if (list == null)
                throw new ArgumentNullException(nameof(list));

            if (range == null)
                throw new ArgumentNullException(nameof(range));

            // Items are added one by one in enumeration order. If the enumeration throws, the list
            // keeps the items added so far.
            foreach (var item in range)
                list.Add(item);
        }
    }
}
