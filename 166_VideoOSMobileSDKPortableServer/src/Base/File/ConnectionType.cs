/*
 * Enumerates network link kinds, from wireless and cellular generations to Unknown.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.File
{
    public enum ConnectionType
    {
        Wireless,
        GPRS,
        EDGE,
        ThreeG,
        HSDPA,
        HSPAPlus,
        LTE,
        Unknown
    }
}
