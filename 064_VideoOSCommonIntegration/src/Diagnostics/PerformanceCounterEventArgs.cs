using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// EventArgs that may be passed for when auto update the performance counter information.
    /// It is a way to create an even so the counters, the category and instance names does not 
    /// need to be hard coded in several places in the source code.
    /// </summary>
    public class PerformanceCounterEventArgs : EventArgs
    {
        /// <summary>
        /// The name of the PerformanceCategory
        /// </summary>
        public string PerformanceCategoryName { get; }

        /// <summary>
        /// The name of the PerformanceCounter
        /// </summary>
        public string PerformanceCounterName { get; }

        /// <summary>
        /// The name of the instance this PerformanceCounter belongs to
        /// </summary>
        public string PerformanceCounterInstanceName { get; }

        /// <summary>
        /// The guid id(s) stored in it, used when the counter should be updated.
        /// </summary>
        public IEnumerable<string> PerformanceCounterInstanceIds { get; }

        /// <summary>
        /// Constructor of the event data.
        /// </summary>
        /// <param name="categoryName">Performance Category name.</param>
        /// <param name="counterName">Performance counter name, should belong to a category</param>
        /// <param name="instanceName">The instance belonging to the counter.</param>
        /// <param name="instanceIds">The id of the instances, used by the update and will most likely this is the device.</param>
        public PerformanceCounterEventArgs(string categoryName, string counterName, string instanceName, IEnumerable<string> instanceIds)
        {
            // Values are stored as passed, with no null checks. instanceIds is kept by reference,
            // not copied, so a lazy sequence is evaluated again on each enumeration and later
            // changes to a passed list show through.
            PerformanceCategoryName = categoryName;
            PerformanceCounterName = counterName;
            PerformanceCounterInstanceName = instanceName;
            PerformanceCounterInstanceIds = instanceIds;
        }
    }
}
