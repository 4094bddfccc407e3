/*
 * Comparison modes for matching a registry DWORD value, with Equals as zero.
 */
namespace VideoOS.SoftwareManager.Core.Utils
{
    public enum RegistryDWORDMatchCondition
    {
        Equals,
        GreaterThen,
        GreaterThenOrEquals,
        LesserThen,
        LesserThenOrEquals
    }
}
