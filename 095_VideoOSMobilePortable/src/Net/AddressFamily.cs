/*
 * Two address families: IPv4 as InterNetwork and IPv6 as InterNetworkV6.
 */
namespace VideoOS.Mobile.Portable.Net
{
    public enum AddressFamily
    {
        InterNetwork,
        InterNetworkV6
    }
}
