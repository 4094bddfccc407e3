using System;
using System.Collections.Generic;

namespace VideoOS.Installer.Common.Utilities
{
    /// <summary>Provides a method to add a range of elements to the ICollection.</summary>
    public static class ICollectionExtensions
    {
        /// <summary>Adds the range of elements to target collection.</summary>
        /// <param name="target">The ICollection object to which new elements should be added.</param>
        /// <param name="source">The IEnumerable object containing the elements to add.</param>
        /// <typeparam name="T"></typeparam>
        /// <remarks>If source is null nothing will be added.</remarks>
        public static void AddRange<T>(this ICollection<T> target, IEnumerable<T> source)
        {
            // A null target throws, while a null source is treated as nothing to add.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            if (source == null)
                return;

            // Elements are added one at a time, so a collection that throws on duplicates stops
            // partway and keeps the elements added before the failure.
            foreach (T elem in source)
            {
                target.Add(elem);
            }
        }
    }
}
