/*
 * Returns an item of type TI for a key; TI is covariant and TKey contravariant.
 */
namespace VideoOS.Mobile.Portable.Utilities.ProxyPattern
{
    public interface IRefCountProxyItemManager<out TI,in TKey>
    {
        TI GetItem(TKey key);
    }
}
