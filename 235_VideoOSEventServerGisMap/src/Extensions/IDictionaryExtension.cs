/*
 * Adds lookup helpers to IDictionary. Get returns a fallback instead of throwing on a missing key,
 * and GetOrCreate fills a missing key once from a factory. Both reject a null dictionary through
 * ValidateNotNull.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.Extensions
{
    /// <summary>
    /// Defines extension methods for <see cref="IDictionary{TKey, TValue}"/>.
    /// </summary>
    public static class IDictionaryExtension
    {
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            // Falls back to default(TValue), so a missing key looks the same as a stored null or
            // zero.
            return Get(dictionary, key, default(TValue));
        }

        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            dictionary.ValidateNotNull("dictionary");
            if (!dictionary.TryGetValue(key, out TValue value))
            {
                return defaultValue;
            }
            return value;
        }

        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create)
        {
            dictionary.ValidateNotNull("dictionary");
            create.ValidateNotNull("create");
            if (!dictionary.TryGetValue(key, out TValue value))
            {
                // create runs only on a miss and its result is stored, so later calls with that
                // key return the same value.
                value = create();
                dictionary[key] = value;
            }
            return value;
        }
    }
}
