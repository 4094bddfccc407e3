/*
 * Names the two base systems that AutoDetectSystemAction can return.
 */
namespace EventServerDbUpdate.UpdateActions
{
    public enum SKU
    {
        XPCO,
        XPE,
    }
}
