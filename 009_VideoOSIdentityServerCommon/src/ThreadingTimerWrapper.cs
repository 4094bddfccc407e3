using System;
using System.Threading;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// Concrete implementation of ITimer interface - utilizing System.Threading.Timer as its base.
    /// </summary>
    public class ThreadingTimerWrapper : ITimer, IDisposable
    {
        private Timer _timer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadingTimerWrapper"/> class.
        /// </summary>
        public ThreadingTimerWrapper()
        {
            _timer = new Timer(TimerCallback);
        }

        /// <summary>
        /// Starts the timer to perform a task.
        /// </summary>
        /// <param name="delay">Delay before first invocation.</param>
        /// <param name="period">Period (invocation after delay).</param>
        public void StartTimer(TimeSpan delay, TimeSpan period)
        {
            // The timer is null only after disposal, so start and stop become no-ops then rather
            // than throwing.
            _timer?.Change(delay, period);
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        public void StopTimer()
        {
            // Infinite due time and period stop the timer without disposing it, so StartTimer can
            // restart it.
            _timer?.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }

        public event EventHandler Elapsed;

        /// <summary>
        /// Timer Callback to raise the event.
        /// </summary>
        /// <param name="state">The state.</param>
        public void TimerCallback(object state)
        {
            // Runs on a thread-pool thread, and after a period change callbacks can overlap, so
            // handlers must be thread-safe.
            Elapsed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        ///     Stops and disposes internal timer.
        /// </summary>
        private void StopAndDisposeTimer()
        {
            // If the timer is disposed, and .Stop() is attempted, the app might crash (at least when running as service),
            // so the exception is ignored.
            try
            {
                // -1 is Timeout.Infinite, so this stops both the due time and the period.
                _timer?.Change(-1, -1); // Stop timer
            }
            catch (ObjectDisposedException)
            {
                // The timer was already disposed.
            }

            WaitHandle disposal = null;
            try
            {
                if (_timer != null)
                {
                    // Wait until all queued callbacks have completed, see the documentation for timer.Dispose(WaitHandle).
                    disposal = new AutoResetEvent(false);
                    _timer?.Dispose(disposal);
                    // Blocks until running callbacks finish, so no Elapsed can fire after Dispose
                    // returns. A handler that itself calls Dispose would wait here forever.
                    disposal.WaitOne();
                }

                // Setting null makes a second Dispose and any later Start or Stop calls do
                // nothing.
                _timer = null;
            }
            finally
            {
                disposal?.Dispose();
            }
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopAndDisposeTimer();
            }
        }
    }
}
