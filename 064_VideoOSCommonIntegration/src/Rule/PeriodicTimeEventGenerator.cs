using System;
using System.Threading;
using Microsoft.Win32;
using VideoOS.Common.Integration.Exceptions;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// A timer that raises periodic timer events at predefined intervals.
    /// 
    /// Events are raised within a fixed deviation from the exact predefined intervals (clock
    /// time) if not interfered by system changes.
    /// So the number timer intervals between generation of two tick events may vary by itself,
    /// depending on system load and the accuracy of the underlying system timer.  
    /// </summary>
    internal class PeriodicTimeEventGenerator
    {
        /// <summary>
        /// Handles a periodic timer event.
        /// </summary>
        /// <param name="sender">The sender object that raised the timer event.</param>
        /// <param name="e">Information about the timer event.</param>
        public delegate void PeriodicTimerEventHandler(object sender, PeriodicTimerEventArgs e);

        /// <summary>
        /// waitHandle is non-null only while a wait is registered, and it is read and written only
        /// under waitHandleSync.
        /// </summary>
        private RegisteredWaitHandle waitHandle;
        private AutoResetEvent waitObject = new AutoResetEvent(false);
        private PeriodicTimeGranularity granularity;
        private int interval;
        private object waitHandleSync = new object();
        private DateTime nextEventTime;

        internal PeriodicTimeEventGenerator(int interval, PeriodicTimeGranularity granularity)
        {
            // Only divisors of 60 are accepted, so ticks line up with the same positions in every
            // minute or hour.
            if (interval != 1 && interval != 2 && interval != 3 && interval != 4 && interval != 5 && interval != 6 &&
               interval != 10 && interval != 12 && interval != 15 && interval != 20 && interval != 30 && interval != 60) {
                throw new ArgumentException("The interval passed to the PeriodicTimeEventGenerator constructor must be a number by which 60 is divisible");
            }

            this.granularity = granularity;
            this.interval = interval;
            // The constructor subscribes here, and Start removes that handler and adds it again,
            // so at most one subscription of this handler stays active.
            SystemEvents.TimeChanged += new EventHandler(SystemEvents_TimeChanged);
        }

        /// <summary>
        /// A periodic timer event is ready.
        /// </summary>
        public event PeriodicTimerEventHandler Timer;

        /// <summary>
        /// Raises the Timer event with the specified time stamp.
        /// </summary>
        /// <param name="e">Information about the timer event.</param>
        protected virtual void OnTimer(PeriodicTimerEventArgs e)
        {
            if (Timer != null)
                Timer(this, e);
        }

        /// <summary>
        /// Start the timer.
        /// It is permissible to restart the timer while running, possibly changing interval.
        /// </summary>
        public void Start()
        {
            Stop();
            SystemEvents.TimeChanged -= new EventHandler(SystemEvents_TimeChanged);
            SystemEvents.TimeChanged += new EventHandler(SystemEvents_TimeChanged);
            StartTimer(true);
        }

        /// <summary>
        /// Stop the timer.
        /// </summary>
        public void Stop()
        {
            lock (waitHandleSync)
            {
                if (waitHandle != null)
                {
                    // Unregister(null) does not wait for a callback that is already running, so
                    // one more Timer event can still arrive after Stop.
                    waitHandle.Unregister(null);
                    waitHandle = null;
                    SystemEvents.TimeChanged -= new EventHandler(SystemEvents_TimeChanged);
                }
            }
        }

        private void StartTimer(bool first)
        {
            int waitValue = CalculateNextWaitIntervalValues();

            lock (waitHandleSync)
            {
                if (!first && waitHandle == null)
                    return;
                waitHandle = ThreadPool.RegisterWaitForSingleObject(
                    waitObject,                                     // Wait-object
                    new WaitOrTimerCallback(WaitCallBack),          // Callback
                    null,                                           // Passed to callback
                    waitValue,                                      // Timeout in milliseconds
                    true);                                          // Execute only once (false = repeating)
            }
        }

        /// <summary>
        /// Calculate the wait time until the next allowed "tick".
        ///
        /// NOTE: We add 200 ms to the wait time since the RegisterWaitForSingleObject has a tendency
        /// to time out a bit too early.  Adding the 200 ms means that we would rather have events
        /// which are up to 200 ms late rather than some that come marginally early and others that
        /// that come marginally late (and just after the time we expected).
        /// </summary>
        /// <returns>the number of milliseconds to the next allowed event</returns>
        private int CalculateNextWaitIntervalValues()
        {
            int waitMillis;

            // Calculate waitValue based on calculated intervalSeconds. Must always be a value between intervalSeconds and 0
            int waitSeconds, currentSeconds, intervalSeconds;
            DateTime currentTime;
            switch (granularity)
            {
                case PeriodicTimeGranularity.Seconds:
                    intervalSeconds = interval;
                    currentTime = DateTime.UtcNow;
                    currentSeconds = currentTime.Second;
                    break;
                case PeriodicTimeGranularity.Minutes:
                    intervalSeconds = interval * 60;
                    currentTime = DateTime.UtcNow;
                    currentSeconds = currentTime.Minute * 60 + currentTime.Second;
                    break;
                default:
                    throw new TimeProfileApplicationException("Unexpected granularity specifier for PeriodicTimeEventGenerator");
            }
            // This rounds up to the next multiple of the interval. Example: interval 15 s at
            // second 37 gives 15*2+15-37 = 8 s. On an exact boundary it waits a full interval.
            waitSeconds = (((currentSeconds / intervalSeconds) * intervalSeconds) + intervalSeconds) - currentSeconds;
            waitMillis = waitSeconds * 1000;
            // nextEventTime is the aligned boundary with milliseconds removed, and is the time
            // reported to handlers.
            nextEventTime = currentTime.AddMilliseconds(waitMillis - currentTime.Millisecond);
            
            // UtcNow is read again, so the millisecond part can differ slightly from currentTime.
            return waitMillis - DateTime.UtcNow.Millisecond + 200; // +200ms (see above)
        }

        /// <summary>
        /// Generate a timer event at once, on the caller's thread.
        /// </summary>
        public void GenerateEventNow()
        {
            OnTimer(new PeriodicTimerEventArgs(DateTime.UtcNow, TimerReason.ManualRequest));
        }

        /// <summary>
        /// Called by thread pool after timeout on waitObject. Now it is time to signal that a timer event should occur.
        /// </summary>
        private void WaitCallBack(object state, bool timedout)
        {
            try
            {
                DateTime eventTime = nextEventTime;
                // The next wait is registered before handlers run, so a slow handler does not
                // delay or skip the next tick.
                StartTimer(false);
                OnTimer(new PeriodicTimerEventArgs(eventTime, TimerReason.TimerElapsed));
            }
            catch (OutOfMemoryException) {
                // Every other exception from handlers is swallowed so the thread-pool callback
                // does not bring down the process.
                throw;
            }
            catch
            {}
        }

        /// <summary>
        /// Called when the system time is changed. If it occurs while the timer is running, then
        /// a timer event is generated now and the timer is restarted.
        /// </summary>
        private void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            lock (waitHandleSync)
            {
                if (waitHandle != null)
                {
                    // The handler runs under waitHandleSync. Start takes that same lock again,
                    // which works because Monitor locks are re-entrant.
                    OnTimer(new PeriodicTimerEventArgs(DateTime.UtcNow, TimerReason.SystemTimeChanged));
                    Start();
                }
            }
        }
    }
}
