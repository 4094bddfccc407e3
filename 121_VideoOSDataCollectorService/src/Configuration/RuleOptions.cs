/*
 * Holds tuning numbers for state rules; each is range-checked to at least 1, so a zero left by an
 * unset int fails validation instead of passing silently.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.DataCollector.Service.Configuration
{
    public class RuleOptions
    {
        public const string Rule = "RuleSettings";

        /// <summary>
        /// Number of labeled samples needed to derive a state
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "The value should be greater than 1")]
        public int CounterStateSampleCount { get; set; }
        
        [Range(1, int.MaxValue, ErrorMessage = "The value should be greater than 1")]
        public int StateChangeLatency { get; set; }

        /// <summary>
        /// The range allows 1 as its smallest value, so one millisecond is the shortest accepted
        /// sample interval.
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "The value should be greater than 1")]
        public int CounterStateMinSampleIntervalMS { get; set; }

        [Range(1, int.MaxValue, ErrorMessage = "The value should be greater than 1")]
        public int ConfigurationRefreshIntervalInSec { get; set; }
    }
}
