using System;
using System.Diagnostics;

namespace VideoOS.LogServer.PerformanceCounters
{
    /// <summary>
    /// Implementation of wrapper around performance counters.
    /// </summary>
    internal class PerformanceCounterWrapper : IPerformanceCounterWrapper, IDisposable
    {
        private readonly PerformanceCounter _performanceCounter;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="PerformanceCounterWrapper"/> class.
        /// </summary>
        /// <param name="performanceCounter">Performance counter to wrap.</param>
        public PerformanceCounterWrapper(PerformanceCounter performanceCounter)
        {   
            // A null counter is rejected here so Increment and IncrementBy never have to check for
            // it.
            _performanceCounter = performanceCounter ?? throw new ArgumentNullException(nameof(performanceCounter));
        }

        /// <inheritdoc/>
        public long Increment()
        {
            // Returns the counter value after the change, as PerformanceCounter.Increment does.
            return _performanceCounter.Increment();
        }

        /// <inheritdoc/>
        public long IncrementBy(long value)
        {
            return _performanceCounter.IncrementBy(value);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes Dispose idempotent; the wrapped counter is disposed only on the
            // first call.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _performanceCounter.Dispose();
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
