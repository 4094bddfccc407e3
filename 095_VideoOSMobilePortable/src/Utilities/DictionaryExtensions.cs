/*
 * Extension helpers for Dictionary: lookup with a default, merging several dictionaries, key
 * differences and intersections that accept null, and adding pairs in bulk.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Portable.Utilities
{
    public static class DictionaryExtensions
    {
        public static TValue GetValueByKey<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            // A missing key yields default(TValue), so a stored default value and an absent key
            // look alike to the caller.
            return dictionary.ContainsKey(key) ? dictionary[key] : default(TValue);
        }

        public static Dictionary<TKey, TValue> Combine<TKey, TValue>(this IEnumerable<Dictionary<TKey, TValue>> dictionaries)
        {
            // Flattens all pairs, groups them by key and keeps the first value met, so earlier
            // dictionaries win: {a:1} then {a:2,b:3} gives {a:1,b:3}.
            return dictionaries.SelectMany(dict => dict)
                .ToLookup(pair => pair.Key, pair => pair.Value)
                .ToDictionary(group => group.Key, group => group.First());
        }

        public static IEnumerable<TKey> SafeExcept<TKey, TValue>(this Dictionary< TKey, TValue> source1,
            Dictionary< TKey, TValue> source2)
        {
            // A null first source gives no keys; a null second source excludes nothing, so all of
            // source1's keys come back.
            if (source1 == null)
                return Enumerable.Empty<TKey>();
            if (source2 == null)
                return source1.Keys;
            return source1.Keys.Except(source2.Keys);
        }

        public static IEnumerable<TKey> SafeIntersect<TKey, TValue>(this Dictionary< TKey, TValue> source1,
            Dictionary< TKey, TValue> source2, System.Func<TValue, TValue, bool> intersectFunc)
        {
            if (source1 == null || source2 == null)
                return Enumerable.Empty<TKey>();
            // Keeps the keys present in both whose two values pass intersectFunc; with an equality
            // test, {a:1,b:2} and {a:1,b:5} yield only a.
            return source1.Keys.Intersect(source2.Keys).Where(key => intersectFunc(source1[key], source2[key]));
        }

        /// <summary>
        /// Adds the pairs to the dictionary and returns it; with overwrite a key already there takes
        /// the new value, otherwise it keeps its own.
        /// </summary>
        public static Dictionary<TKey, TValue> AddRange<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> pairs, bool overwrite)
        {
            foreach (var pair in pairs)
            {
                if (overwrite || !dictionary.ContainsKey(pair.Key))
                {
                    dictionary[pair.Key] = pair.Value;
                }
            }
            return dictionary;
        }
    }
}
