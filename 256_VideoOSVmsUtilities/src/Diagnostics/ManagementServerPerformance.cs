/*
 * Defines a single-counter category that tracks requests per second. Its factory returns a
 * writable, caller-owned PerformanceCounter for a given instance name.
 */
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// ManagementServer performance
    /// </summary>
    public sealed class ManagementServerPerformance : PerformanceCounterCategoryBase
    {
        private const string Category = "VideoOS Management Server";
        private const string CategoryHelp = "Category help";
        private const string CounterRequests = "Requests";

        public override string CategoryName
        {
            get { return Category; }
        }
        
        /// <summary>
        /// Create ManagementServer category
        /// </summary>
        public override void CreateCategory()
        {
            // The collection initializer amounts to one Add call. Because the category is
            // multi-instance, each instance name gets its own rate.
            var data = new CounterCreationDataCollection { new CounterCreationData(CounterRequests,
                                                                    "",
                                                                    PerformanceCounterType.RateOfCountsPerSecond32) };
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, data);
        }

        /// <summary>
        /// Creates new instance of requests counter
        /// </summary>
        /// <param name="instanceName">Instance name of counter</param>
        /// <returns>ManagementServer requests counter</returns>
        public static PerformanceCounter CreateRequestsCounter(string instanceName)
        {
            // Names over 127 characters are cut to 124 plus "...". If a name ends in a bracketed
            // id, the id is kept and the text before it is shortened instead.
            string instance = PerformanceCounterHelper.CreateInstanceName(instanceName);
            return new PerformanceCounter(Category, CounterRequests, instance, false);
        }
    }
}
