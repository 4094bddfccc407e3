/*
 * The part of System.Timers.Timer that callers use. Interval is in milliseconds, as on that timer.
 */
using System.Timers;

namespace VideoOS.GatewayService.Utilities
{
    public interface ITimerWrapper
    {
        event ElapsedEventHandler Elapsed;
        double Interval { get; set; }
        void Start();
        void Stop();
    }
}
