/*
 * Forwarding modes, stored by UFilterConfig as their integer values 0 and 1.
 */
namespace UFilterCommon
{
    public enum ForwardType
    {
        ONCE, UNTIL_STOPPED
    }
}
