/*
 * A disposable timer that raises Elapsed. It starts with default or given delay and period, and it
 * can be stopped or rescheduled.
 */
using System;
using System.Threading;

namespace VideoOS.Common.EnvironmentServices
{
    public interface ITimer : IDisposable
    {
        void StartTimer();
        void StartTimer(TimeSpan delay, TimeSpan period);
        void StopTimer();
        void Change(TimeSpan delay, TimeSpan period);

        event EventHandler Elapsed;

        bool Dispose(WaitHandle notifyObject);
    }
}
