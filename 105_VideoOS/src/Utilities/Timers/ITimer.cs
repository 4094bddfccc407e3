using System;

namespace VideoOS.Utilities.Timers
{
    /// <summary>
    /// Abstraction for a system timer.
    /// </summary>
    public interface ITimer : IDisposable
    {
        /// <summary>
        /// Starts the timer after creation
        /// </summary>
        void StartTimer();

        /// <summary>
        /// Starts the timer after a specified time period and a recurring time period between events
        /// </summary>
        /// <param name="delay">The delay to the first event</param>
        /// <param name="period">The time period between events</param>
        void StartTimer(TimeSpan delay, TimeSpan period);

        /// <summary>
        /// Stops the timer
        /// </summary>
        void StopTimer();

        /// <summary>
        /// Event that is triggered when a timer elapses
        /// </summary>
        event EventHandler Elapsed;
    }
}
