using System;

namespace VideoOS.Central.Util
{
    /// <summary>
    /// Contains settings used by delayed executors.
    /// </summary>
    public class DelayedExecutorSettings : IDelayedExecutorSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DelayedExecutorSettings"/> class.
        /// </summary>
        /// <param name="delay">Sets the delay the delayed executor should wait before executing a work item.</param>
        /// <param name="maxDuration">Sets the max amount of time the delayed executor should keep the work item that is still changing.</param>
        public DelayedExecutorSettings(TimeSpan delay, TimeSpan maxDuration)
        {
            // Start time is taken at construction, so the max duration counts from when the
            // settings object is created.
            StartTimeUtc = DateTime.UtcNow;
            MaxDuration = maxDuration;
            Delay = delay;
        }

        /// <summary>
        /// Gets the start time in utc format.
        /// </summary>
        public DateTime StartTimeUtc { get; }

        /// <summary>
        /// Gets the max duration of a single update.
        /// </summary>
        public TimeSpan MaxDuration { get; }

        /// <summary>
        /// Gets the delay before performing an state change.
        /// </summary>
        public TimeSpan Delay { get; }
    }
}
