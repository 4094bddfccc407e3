using System;

namespace VideoOS.EventServer.Common.Domain.Diagnostics
{
    /// <summary>
    /// Interface definition for basic performance counter handling.
    /// </summary>
    public interface IPerformanceCounter : IDisposable
    {
        /// <summary>
        /// Method to increment performance counter value.
        /// </summary>
        void Increment();

        /// <summary>
        /// Method to increment performance counter value by a long one.
        /// </summary>
        void IncrementBy(long value);

        /// <summary>
        /// Method to decrement performance counter value.
        /// </summary>
        void Decrement();

        /// <summary>
        /// Method to set performance counter value.
        /// </summary>
        void SetValue(long value);

        /// <summary>
        /// Method to start stopwatch.
        /// </summary>
        void StartStopwatch();

        /// <summary>
        /// Method to stop stopwatch and store stopwatch's elapsed time in milliseconds to the performance counter.
        /// </summary>
        void StopAndIncrement();

    }
}
