/*
 * Internal enum of timer reasons: manual request, elapsed timer, changed system time.
 */
namespace VideoOS.Common.Integration.Rule
{
    internal enum TimerReason
    {
        ManualRequest,
        TimerElapsed,
        SystemTimeChanged
    }
}
