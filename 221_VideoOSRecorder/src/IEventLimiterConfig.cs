using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The configuration used by the event limiter
    /// </summary>
    public interface IEventLimiterConfig
    {
        /// <summary>
        /// Gets the minimun time span between diskfull events
        /// </summary>
        TimeSpan DiskFullEventSpan { get; }
    }
}
