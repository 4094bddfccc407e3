/*
 * Defines a two-counter category for rates of items received and processed, and returns bare
 * PerformanceCounter objects rather than helpers. These factories catch no failures, and the
 * caller owns each returned counter and must dispose it.
 */
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// LiveStream performance
    /// </summary>
    public sealed class LiveStreamPerformance : PerformanceCounterCategoryBase
    {
        private const string Category = "VideoOS Admin LiveStream";
        private const string CategoryHelp = "Category help";
        private const string CounterEventsReceived = "Items/sec received";
        private const string CounterEventsProcessed = "Items/sec processed";

        public override string CategoryName
        {
            get { return Category; }
        }

        /// <summary>
        /// Create LiveStream category
        /// </summary>
        public override void CreateCategory()
        {
            var data = new CounterCreationDataCollection();
            // Both counters are 32-bit per-second rates, shown as the raw-value change divided by
            // elapsed seconds. For example, 500 increments over 2 seconds shows 250.
            data.Add(new CounterCreationData(CounterEventsReceived,
                                             "",
                                             PerformanceCounterType.RateOfCountsPerSecond32));
            data.Add(new CounterCreationData(CounterEventsProcessed,
                                             "",
                                             PerformanceCounterType.RateOfCountsPerSecond32));
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp,
                                              PerformanceCounterCategoryType.MultiInstance, data);
        }

        /// <summary>
        /// Creates new instance of events received counter
        /// </summary>
        /// <param name="instanceName">Instance name of counter</param>
        /// <returns>LiveStream MessageReceived counter</returns>
        public static PerformanceCounter CreateEventsReceivedCounter(string instanceName)
        {
            // Trimming, the length cut and character replacement all apply here, so "Cam (1) #2"
            // becomes "Cam {1} -2". An empty or whitespace-only name throws ArgumentException.
            string instance = PerformanceCounterHelper.CreateInstanceName(instanceName);
            // The false argument opens the counter writable, which Increment and RawValue
            // assignment need.
            return new PerformanceCounter(Category, CounterEventsReceived, instance, false);
        }

        /// <summary>
        /// Creates new instance of events processed counter
        /// </summary>
        /// <param name="instanceName">Instance name of counter</param>
        /// <returns>LiveStream MessageProcessed counter</returns>
        public static PerformanceCounter CreateEventsProcessedCounter(string instanceName)
        {
            string instance = PerformanceCounterHelper.CreateInstanceName(instanceName);
            return new PerformanceCounter(Category, CounterEventsProcessed, instance, false);
        }
    }
}
