using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Provides the information about a periodic timer event.
    /// </summary>
    internal class PeriodicTimerEventArgs: EventArgs
    {
        private DateTime eventTime;
        private TimerReason timerReason;

        /// <summary>
        /// The time of which the timer event occurs.
        /// </summary>
        public DateTime EventTime
        {
            get { return eventTime; }
        }

        /// <summary>
        /// The reason to why the timer event occurs.
        /// </summary>
        public TimerReason TimerReason
        {
            get { return timerReason; }
        }

        /// <summary>
        /// Create new instance of the PeriodicTimerEventArgs class.
        /// </summary>
        /// <param name="eventTime">The time of which the timer event occurs.</param>
        /// <param name="timerReason">The reason to why the timer event occurs.</param>
        public PeriodicTimerEventArgs(DateTime eventTime, TimerReason timerReason)
        {
            this.eventTime = eventTime;
            this.timerReason = timerReason;
        }
    }
}
