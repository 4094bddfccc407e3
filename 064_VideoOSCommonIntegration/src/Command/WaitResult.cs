/*
 * Outcome of a wait: shutdown, timeout, or success; Shutdown is 0, the default.
 */
namespace VideoOS.Common.Integration.Command
{
    public enum WaitResult
    {
        Shutdown,
        WaitTimeout,
        WaitOk
    }
}
