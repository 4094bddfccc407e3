/*
 * Database product types with explicit numbers; Unknown is zero, the enum default.
 */
namespace VideoOS.SqlUpdate.Core.Common
{
    public enum VmsDbType
    {
        XPCO = 100,
        XPET = 50,
        XPPPlus = 45,
        XPLA = 40,
        XPLL = 30,
        XPEXPlus = 10,
        XPESPlus = 5,
        Unknown = 0
    }
}
