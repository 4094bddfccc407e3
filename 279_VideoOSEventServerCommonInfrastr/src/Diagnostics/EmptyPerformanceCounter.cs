using VideoOS.EventServer.Common.Domain.Diagnostics;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Infrastructure.Diagnostics
{
    /// <summary>
    /// Counter class used when real perf counters should not be used.
    /// Aims at matching standard counter but does effectively nothing.
    /// </summary>
    public class EmptyPerformanceCounter : IPerformanceCounter
    {
        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void Increment() { }

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        /// <param name="value"></param>
        public virtual void IncrementBy(long value) { }

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void Decrement() { }

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        /// <param name="value"></param>
        public virtual void SetValue(long value) { }

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void StartStopwatch() { }

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void StopAndIncrement() { }

        /// <summary>
        /// Methods in this class should be virtual unless the class is sealed.
        /// This since we might want to override them in child classes.
        /// </summary>
        public virtual void Dispose() { }
    }
}
