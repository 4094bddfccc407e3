using VideoOS.Utilities.Timers;

namespace VideoOS.Server
{
    /// <summary>
    /// The identity server library's interval timer (started with StartTimer(), raising Elapsed
    /// every interval) as the utilities' ITimer, which the licence manager takes.
    /// </summary>
    internal sealed class TimerWrapper : VideoOS.IdentityServer.Common.TimerWrapper, ITimer
    {
        public TimerWrapper(double interval)
            : base(interval)
        {
        }
    }
}
