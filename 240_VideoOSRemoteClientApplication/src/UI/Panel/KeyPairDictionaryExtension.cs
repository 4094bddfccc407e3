/*
 * Lets Tuple-keyed dictionaries be used with the two key parts passed separately; each call wraps
 * them in a new Tuple, which matches stored keys by item equality.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.UI.Panel
{
    internal static class KeyPairDictionaryExtension
    {
        public static bool TryGetValue<T1, T2, T3>(this IDictionary<System.Tuple<T1, T2>, T3>
            dictionary, T1 key1, T2 key2, out T3 value)
        {
            return dictionary.TryGetValue(new System.Tuple<T1, T2>(key1, key2),
            out value);
        }

        public static void Add<T1, T2, T3>(this IDictionary<System.Tuple<T1, T2>, T3>
            dictionary, T1 key1, T2 key2, T3 value)
        {
            // A key pair that is already stored makes Add throw, as the dictionary's own Add does.
            dictionary.Add(new System.Tuple<T1, T2>(key1, key2), value);
        }
    }
}
