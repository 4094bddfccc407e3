using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.Utilities
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The items in their order, without the later ones whose key an earlier one has.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in source)
            {
                if (seen.Add(keySelector(item)))
                    yield return item;
            }
        }
    }
}
