/*
 * Two-state user status enum, with Enabled as 0 and LockedOut as 1.
 */
namespace VideoOS.Administration.AddIn
{
    public enum UIBasicUserStatus
    {
        Enabled = 0,
        LockedOut = 1
    }
}
