/*
 * Adapts an IReadOnlyDictionary to IDictTryGetValue so it can serve as a proxy target or a chain
 * provider. Lookups go straight to the held reference, and a null dictionary fails only at lookup.
 */
using System.Collections.Generic;

namespace VideoOS.Central.Util
{
    public class ReadOnlyDictToIDictTryGetValueProxy<TKey, TValue> : IDictTryGetValue<TKey, TValue>
    {
        readonly IReadOnlyDictionary<TKey , TValue> _obj;

        public ReadOnlyDictToIDictTryGetValueProxy(IReadOnlyDictionary<TKey, TValue> obj)
        {
            _obj = obj;
        }

        #region Implementation of IDictTryGetValue<TKey, TValue>

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _obj.TryGetValue(key, out value);
        }

        #endregion
    }
}
