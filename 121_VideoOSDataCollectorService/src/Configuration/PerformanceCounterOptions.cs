using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.DataCollector.Service.Configuration
{
    /// <summary>
    /// Every setting must be at least 1 if the Range attributes are validated, so a zero timeout,
    /// queue size or interval is rejected.
    /// </summary>
    public class PerformanceCounterOptions
    {
        /// <summary>
        /// Configuration section name these options are bound from.
        /// </summary>
        public const string PerformanceCounter = "PerformanceCounterSettings";

        /// <summary>
        /// Seconds of inactivity before dropping a live counter
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "The value should be greater than 1")]
        public int LiveCounterInactivityTimeoutInSeconds { get; set; }

        /// <summary>
        /// Maximum number of performance counters data objects in the queue batch before we stop adding to it...
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "The value should be greater than 1")]
        public int MaxQueueSize { get; set; }

        /// <summary>
        /// Maximum size of a batch for counters to be sent. this will split up counters if they are too large
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "The value should be greater than 1")]
        public int BatchSize { get; set; }

        /// <summary>
        /// Seconds between configuration refreshes; at least 1.
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "The value should be greater than 1")]
        public int ConfigurationRefreshIntervalInSec { get; set; }

        /// <summary>
        /// Send batch to management server is delayed by this amount. This cannot be 0 but is a nice feature to have if using SendImmediate
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "The value should be greater than 1")]
        public int BatchSenderTimeInSeconds { get; set; }
    }
}
