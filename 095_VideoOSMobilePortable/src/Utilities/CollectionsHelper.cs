using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Portable.Utilities
{
    public static class CollectionsHelper
    {
        /// <summary>
        /// The sequence itself, or an empty one for null.
        /// </summary>
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Copies every entry of source into target, replacing entries with the same key.
        /// </summary>
        public static void DeepCopy<TKey, TValue>(this Dictionary<TKey, TValue> source, Dictionary<TKey, TValue> target)
        {
            foreach (var pair in source)
            {
                target[pair.Key] = pair.Value;
            }
        }
    }
}
