/*
 * Three stop scopes: First, Remaining or All, with First as zero.
 */
namespace VideoOS.SoftwareManager.Core.Manager
{
    public enum StopLevels
    {
        First,
        Remaining,
        All
    }
}
