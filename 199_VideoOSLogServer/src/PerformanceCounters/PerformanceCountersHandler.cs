/*
 * Owns the log server's three writable performance counters, which track uptime log count and
 * reading and writing frequency, each in a PerformanceCounterWrapper. Property initializers create
 * them as soon as the handler is constructed. Only the uptime count is reset to zero at that
 * point. All three are released together on dispose.
 */
using System;
using System.Diagnostics;

namespace VideoOS.LogServer.PerformanceCounters
{
    /// <summary>
    /// Wrapping logic for log server application performance counters.
    /// </summary>
    internal class PerformanceCountersHandler: IPerformanceCountersHandler, IDisposable
    {
        /// <summary>
        /// The counters open the category and counter names given here, so these names must match
        /// ones installed on the machine.
        /// </summary>
        private const string Category = "VideoOS Log Server";
        private const string UptimeLogCountCounterName = "Uptime log count";
        private const string ReadingFrequencyCounterName = "Reading frequency (logs/sec)";
        private const string WritingFrequencyCounterName = "Writing frequency (logs/sec)";
        /// <summary>
        /// Prevents the wrapped counters from being disposed twice when Dispose is called
        /// repeatedly.
        /// </summary>
        private bool _disposed;

        /// <inheritdoc/>
        public IPerformanceCounterWrapper UptimeLogCountCounter { get; } = new PerformanceCounterWrapper(
            new PerformanceCounter(Category, UptimeLogCountCounterName, readOnly: false){RawValue = 0}
            );

        /// <inheritdoc/>
        public IPerformanceCounterWrapper ReadingFrequencyCounter { get; } = new PerformanceCounterWrapper(
            new PerformanceCounter(Category, ReadingFrequencyCounterName, readOnly: false)
            );

        /// <inheritdoc/>
        public IPerformanceCounterWrapper WritingFrequencyCounter { get; } = new PerformanceCounterWrapper(
            new PerformanceCounter(Category, WritingFrequencyCounterName, readOnly: false)
            );

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Each wrapper disposes its own underlying PerformanceCounter.
                UptimeLogCountCounter.Dispose();
                ReadingFrequencyCounter.Dispose();
                WritingFrequencyCounter.Dispose();
            }

            _disposed = true;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
