using System.Collections.Generic;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Performance Counter Event Args
    /// </summary>
    public class PerformanceCounterEventArgs : System.EventArgs
    {
        /// <summary>
        /// Performance counter category
        /// </summary>
        public string PerformanceCategoryName { get; }

        /// <summary>
        /// Performance counter name
        /// </summary>
        public string PerformanceCounterName { get; }

        /// <summary>
        /// Performance counter instance name
        /// </summary>
        public string PerformanceCounterInstanceName { get; }
        
        /// <summary>
        /// Instance id's linked to performance counter instance
        /// </summary>
        public IEnumerable<string> PerformanceCounterInstanceIds { get; }
        
        /// <summary>
        /// Create a new <see cref="PerformanceCounterEventArgs"/> instance.
        /// </summary>
        /// <param name="categoryName">Performance counter category name.</param>
        /// <param name="counterName">Performance counter name.</param>
        /// <param name="instanceName">Performance counter instance name.</param>
        /// <param name="instanceIds">Instance id's linked to performance counter instance</param>
        public PerformanceCounterEventArgs(string categoryName, string counterName, string instanceName, IEnumerable<string> instanceIds)
        {
            // The values are stored as given, with no null checks. When raised from
            // CreateInstance, the instance name is the final processed name, and the ids are Guid
            // strings.
            PerformanceCategoryName = categoryName;
            PerformanceCounterName = counterName;
            PerformanceCounterInstanceName = instanceName;
            // The sequence is kept by reference and is not copied.
            PerformanceCounterInstanceIds = instanceIds;
        }
    }
}
