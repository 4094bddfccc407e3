/*
 * Adapts System.Threading.Timer to ITimer. The timer is created disarmed; arming it with
 * StartTimer(delay, period) or Change schedules callbacks, and each callback raises Elapsed on a
 * thread-pool thread. StopTimer disarms without disposing, so the timer can be started again.
 */
using System;
using System.Threading;

namespace VideoOS.Common.EnvironmentServices
{
    public class ThreadingTimerService : ITimer
    {
        private Timer _timer;

        public ThreadingTimerService()
        {
            // This Timer constructor sets infinite due time and period, so nothing fires until
            // Change is called.
            _timer = new Timer(new TimerCallback(TimerCallback));
        }

        /// <summary>
        /// Not supported: the timer keeps no delay or period of its own to start with. Call
        /// StartTimer(delay, period) instead.
        /// </summary>
        public void StartTimer()
        {
            throw new NotSupportedException();
        }

        public void StartTimer(TimeSpan delay, TimeSpan period)
        {
            _timer.Change(delay, period);
        }

        public void Change(TimeSpan delay, TimeSpan period)
        {
            _timer.Change(delay, period);
        }

        public void StopTimer()
        {
            // Infinite delay and period disarm the timer but keep it usable for a later
            // StartTimer.
            _timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        public event EventHandler Elapsed;

        public void TimerCallback(object state)
        {
            // Without subscribers the tick is dropped; the check avoids invoking a null delegate.
            if (Elapsed != null)
            {
                Elapsed(this, new EventArgs());
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
        }
        /// <summary>
        /// Lets callers wait until callbacks in flight have finished;
        /// TimerExtensions.StopAndDispose relies on this.
        /// </summary>
        public bool Dispose(WaitHandle notifyObject)
        {
            return _timer.Dispose(notifyObject);
        }
    }
}
