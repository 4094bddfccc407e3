using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Common.Domain.Diagnostics;

namespace VideoOS.Event.Server.Diagnostics
{
    /// <summary>
    /// Standard implementation of a performance counter, using the .NET performance counter system.
    /// </summary>
    internal class StandardPerformanceCounter : IPerformanceCounter
    {
        /// <summary>
        /// The underlying performance counter instance.
        /// </summary>
        protected PerformanceCounter _counter;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardPerformanceCounter"/> class.
        /// </summary>
        /// <param name="category">The category the performance counter belongs to.</param>
        /// <param name="counterName">The name of the performance counter.</param>
        public StandardPerformanceCounter(string category, string counterName)
        {
            // The counter is opened writable, because the third argument is readOnly false, and
            // starts at 0 so that no value carries over from an earlier run.
            _counter = new PerformanceCounter(category, counterName, false);
            _counter.RawValue = 0;
        }

        /// <inheritdoc/>
        public virtual void Increment() {
            _counter.Increment();
        }
        
        /// <inheritdoc/>
        public virtual void IncrementBy(long value) {
            _counter.IncrementBy(value);
        }

        /// <inheritdoc/>
        public virtual void Decrement() {
            _counter.Decrement();
        }
        
        /// <inheritdoc/>
        public virtual void SetValue(long value) {
            _counter.RawValue = value;
        }
        
        /// <inheritdoc/>
        public virtual void StartStopwatch()
        {
            throw new InvalidOperationException("StartStopwatch() not supported by StandardPerformanceCounter");
        }
        
        /// <inheritdoc/>
        public virtual void StopAndIncrement()
        {
            throw new InvalidOperationException("StopAndIncrement() not supported by StandardPerformanceCounter");
        }

        /// <inheritdoc/>
        public virtual void Dispose()
        {
            _counter.Dispose();
        }
    }
}
