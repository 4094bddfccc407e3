using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Log manager configuration
    /// </summary>
    public interface ILogManagerConfig
    {
        /// <summary>
        /// Gets the time recurrence span
        /// </summary>
        TimeSpan TimeRecurrenceSpan { get; }
    }
}
