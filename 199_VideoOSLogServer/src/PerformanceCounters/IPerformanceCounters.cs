using System;

namespace VideoOS.LogServer.PerformanceCounters
{
    /// <summary>
    /// Interface for one performance counter
    /// </summary>
    internal interface IPerformanceCounterWrapper : IDisposable
    {
        /// <summary>
        /// Increases the performance counter.
        /// </summary>
        /// <returns>Value of the performance counter after increasing it.</returns>
        long Increment();

        /// <summary>
        /// Increases the performance counter.
        /// </summary>
        /// <param name="value">Value to increase performance counter with.</param>
        /// <returns>Value of the performance counter after increasing it.</returns>
        long IncrementBy(long value);
    }

    /// <summary>
    /// Performance counter handling.
    /// Demands an elevated process for interactions. Interactions are safe to perform, however - if they are initiated, the counter is there, no errors will born.
    /// </summary>
    internal interface IPerformanceCountersHandler
    {
        /// <summary>
        /// Performance counter for uptime log.
        /// </summary>
        IPerformanceCounterWrapper UptimeLogCountCounter { get; }

        /// <summary>
        /// Performance counter for reading frequency.
        /// </summary>
        IPerformanceCounterWrapper ReadingFrequencyCounter { get; }

        /// <summary>
        /// Performance counter for writing frequency.
        /// </summary>
        IPerformanceCounterWrapper WritingFrequencyCounter { get; }
    }
}
