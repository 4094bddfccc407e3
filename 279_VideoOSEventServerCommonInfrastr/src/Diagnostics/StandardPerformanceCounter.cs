using System;
using System.Diagnostics;
using VideoOS.EventServer.Common.Domain.Diagnostics;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Infrastructure.Diagnostics
{
    /// <summary>
    /// Simple wrapper on the standard perf counters.
    /// </summary>
    public class StandardPerformanceCounter : IPerformanceCounter
    {
        /// <summary>
        /// Can be used by child classes, this is the place to store the reference to the standard perf counter.
        /// </summary>
        protected PerformanceCounter _counter;

        /// <summary>
        /// Opens the counter writable (readOnly false). The category and counter must already
        /// exist, or the PerformanceCounter constructor throws.
        /// </summary>
        public StandardPerformanceCounter(string category, string counterName)
        {
            // The value is reset to zero on creation, which overwrites any value the shared
            // counter already had.
            _counter = new PerformanceCounter(category, counterName, false)
            {
                RawValue = 0
            };    // Start at zero
        }

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void Increment() => _counter.Increment();

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void IncrementBy(long value) => _counter.IncrementBy(value);

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void Decrement() => _counter.Decrement();

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void SetValue(long value) => _counter.RawValue = value;

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void StartStopwatch() => throw new InvalidOperationException("StartStopwatch() not supported by StandardPerformanceCounter");

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void StopAndIncrement() => throw new InvalidOperationException("StopAndIncrement() not supported by StandardPerformanceCounter");

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void Dispose() => _counter.Dispose();
    }
}
