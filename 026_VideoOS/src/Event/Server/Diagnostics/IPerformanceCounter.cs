using System;

namespace VideoOS.Event.Server.Diagnostics
{
    /// <summary>
    /// Performance counter used to measure the event server.
    /// </summary>
    public interface IPerformanceCounter : IDisposable
    {
        /// <summary>
        /// Increment the counter by one.
        /// </summary>
        void Increment();
        /// <summary>
        /// Increment the counter by a value.
        /// </summary>
        /// <param name="value">The value to add</param>
        void IncrementBy(long value);
        /// <summary>
        /// Decrement the counter by one.
        /// </summary>
        void Decrement();
        /// <summary>
        /// Set the counter value.
        /// </summary>
        /// <param name="value">The new value</param>
        void SetValue(long value);
        /// <summary>
        /// Start timing.
        /// </summary>
        void StartStopwatch();
        /// <summary>
        /// Stop timing and increment the counter.
        /// </summary>
        void StopAndIncrement();
    }
}
