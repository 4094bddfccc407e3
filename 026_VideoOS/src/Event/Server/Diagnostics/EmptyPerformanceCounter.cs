using System.Diagnostics.CodeAnalysis;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Common.Domain.Diagnostics;

namespace VideoOS.Event.Server.Diagnostics
{
    /// <summary>
    /// Dummy implementation of a performance counter, that does nothing.
    /// </summary>
    internal class EmptyPerformanceCounter : IPerformanceCounter
    {
        /// <inheritdoc/>
        public virtual void Increment()
        {
        }

        /// <inheritdoc/>
        public virtual void IncrementBy(long value)
        {
        }

        /// <inheritdoc/>
        public virtual void Decrement()
        {
        }

        /// <inheritdoc/>
        public virtual void SetValue(long value)
        {
        }

        /// <inheritdoc/>
        public virtual void StartStopwatch()
        {
        }

        /// <inheritdoc/>
        public virtual void StopAndIncrement()
        {
        }

        /// <inheritdoc/>
        public virtual void Dispose()
        {
        }
    }
}
