/*
 * Exposes a proxy of type TI; TI is covariant, so it only appears as output.
 */
namespace VideoOS.Mobile.Portable.Utilities.ProxyPattern
{
    public interface IProxyItem<out TI>
    {
        TI GetProxy { get; }
    }
}
