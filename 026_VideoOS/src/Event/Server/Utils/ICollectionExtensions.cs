/*
 * Tests whether two collections hold the same elements as sets: Except must be empty in both
 * directions, so order and repeats are ignored. For example, {1, 1, 2} equals {2, 1}.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Event.Server.Utils
{
    public static class ICollectionExtensions
    {
        public static bool SetCompare<TResult>(this ICollection<TResult> collection, ICollection<TResult> toCompare)
        {
            if (toCompare == null)
                throw new ArgumentNullException("toCompare");

            // A null toCompare throws explicitly, and a null receiver makes Except throw
            // ArgumentNullException.
            return !collection.Except(toCompare).Any() && !toCompare.Except(collection).Any();
        }

        public static bool SetCompare<TResult>(this ICollection<TResult> collection, ICollection<TResult> toCompare, IEqualityComparer<TResult> comparer)
        {
            if (toCompare == null)
                throw new ArgumentNullException("toCompare");

            // The comparer decides element equality; for example, StringComparer.OrdinalIgnoreCase
            // makes {"a"} equal {"A"}.
            return !collection.Except(toCompare, comparer).Any()
                &&
                !toCompare.Except(collection, comparer).Any();
        }
    }
}
