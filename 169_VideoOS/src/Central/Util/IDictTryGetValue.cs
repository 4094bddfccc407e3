/*
 * Minimal try-lookup contract shared by the proxies and the provider-chain extension.
 */
namespace VideoOS.Central.Util
{
    public interface IDictTryGetValue<TKey, TValue>
    {
        bool TryGetValue(TKey key, out TValue value);
    }
}
