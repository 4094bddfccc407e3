using System;
using System.Timers;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// System.Timers.Timer work with Elapsed multithreading !!!!
    /// In case of long period in  Elapsed, timer  starts exectuon Elapsed in another thread and this can to throw exception in the case 
    /// when or object is not initialized yet  (timer is left from previous configuration),  and for NetworkChange it throws the exception
    /// </summary>
    public class TimerWrapper : ITimer, IDisposable
    {
        private System.Timers.Timer _timer;
        private bool _isLive;

        /// <summary>
        /// Ctr_
        /// </summary>
        /// <param name="interval">time in milliseconds (for System.Timers.Timer) </param>
        public TimerWrapper(double interval)
        {
            // The interval is in milliseconds and must be greater than zero. The timer
            // auto-resets, so Elapsed repeats every interval until stopped.
            _timer = new System.Timers.Timer(interval);
            _timer.Elapsed += TimerOnElapsed;
            _isLive = true;
        }

        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // elapsed event may occur in another thread. Even after Stopping Timer it can call the event.
            if (_isLive && Elapsed != null)
            {
                Elapsed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Start Timer
        /// </summary>
        public void StartTimer()
        {
            _timer.Start();
            _isLive = true;
        }

        /// <summary>
        /// Start Timer
        /// </summary>
        public void StartTimer(TimeSpan delay, TimeSpan period)
        {
            // Only the fixed interval from the constructor is supported. Use StartTimer() instead.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Stops the Timer
        /// </summary>
        public void StopTimer()
        {
            _timer.Stop();
            // Stop does not cancel ticks already queued on other threads. With the flag false,
            // TimerOnElapsed ignores them.
            _isLive = false;
        }

        /// <summary>
        /// Raised on every timer tick while the timer is live
        /// </summary>
        public event EventHandler Elapsed;

        /// <summary>
        /// Dispose that information
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected class dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _timer != null)
            {
                // Clear the flag before detaching, so a tick already running on a pool thread
                // finds it false and is dropped.
                _isLive = false;
                _timer.Elapsed -= TimerOnElapsed;
                _timer.Dispose();
                // A null timer makes a second Dispose a no-op through the null check. StartTimer
                // or StopTimer after this would throw NullReferenceException.
                _timer = null;
            }
        }

    }
}
