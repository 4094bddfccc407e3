/*
 * Declares the named states a licence can be in.
 */
namespace UFilter
{
    public enum LicenceStatus
    {
        Ok,
        Expired,
        Overuse,
        Pending,
    }
}
