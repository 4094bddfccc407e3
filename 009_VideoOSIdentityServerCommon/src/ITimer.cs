/*
 * Disposable timer: StartTimer takes an initial delay and a repeat period, and StopTimer halts the
 * Elapsed event.
 */
using System;

namespace VideoOS.IdentityServer.Common
{
    public interface ITimer : IDisposable
    {
        void StartTimer(TimeSpan delay, TimeSpan period);
        void StopTimer();
        event EventHandler Elapsed;
    }
}
