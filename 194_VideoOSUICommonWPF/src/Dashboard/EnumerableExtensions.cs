using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    /// <summary>
    /// Runs an action on each item of a sequence, in order; reads a dictionary with a default.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// The value under the key; when the key is absent, the default value, which is also stored under the key when
        /// <paramref name="addIfMissing"/> is set (so that a caller can fill it).
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue, bool addIfMissing)
        {
            if (dictionary.TryGetValue(key, out TValue value))
            {
                return value;
            }
            if (addIfMissing)
            {
                dictionary.Add(key, defaultValue);
            }
            return defaultValue;
        }
    }
}
