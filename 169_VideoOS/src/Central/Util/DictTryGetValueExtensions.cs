/*
 * Looks a key up across a sequence of providers in order and stops at the first hit.
 */
using System.Collections.Generic;

namespace VideoOS.Central.Util
{
    public static class DictTryGetValueExtensions
    {
        public static bool TryGetValue<TKey, TValue>(this IEnumerable<IDictTryGetValue<TKey, TValue>> providers, TKey key, out TValue value)
        {
            var res = false;
            value = default;

            foreach(var provider in providers)
            {
                // After a full miss, value is whatever the last provider set, or default when the
                // sequence is empty.
                res = provider.TryGetValue(key, out value);

                if (res)
                    break;
            }

            return res;
        }
    }
}
