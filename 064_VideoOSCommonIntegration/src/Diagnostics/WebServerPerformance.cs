using System.Diagnostics;
using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics {
    /// <summary>
    /// Depending on the actions transmitted via SOAP, the respective performance counters will be affected. Each counter is visible in the Windows Performance Monitor for diagnostics process.
    /// </summary>
    /// <remarks>Only used by external Recording Server (not in standard configuration).</remarks>
    public sealed class WebServerPerformance : PerformanceCounterCategoryBase {
        private const string Category = "VideoOS Recording Server WebServer";
        private const string CategoryHelp = "Category help";
        private const string CounterConnections = "Connections";
        private const string CounterRequests = "Requests";
        private const string CounterConnectsOk = "Connects OK";
        private const string CounterConnectsRejected = "Connects rejected";

        /// <summary>
        /// Category name
        /// </summary>
        public override string CategoryName => Category;

        /// <summary>
        /// Creates a category containing all the web server performance counters
        /// </summary>
        public override void CreateCategory()
        {
            // Connections is a current count (NumberOfItems32) that goes up and down; the other
            // three are per-second rates of events.
            CounterCreationDataCollection counters = new CounterCreationDataCollection();
            counters.Add(new CounterCreationData(CounterConnections, "", PerformanceCounterType.NumberOfItems32));
            counters.Add(new CounterCreationData(CounterRequests, "", PerformanceCounterType.RateOfCountsPerSecond32));
            counters.Add(new CounterCreationData(CounterConnectsOk, "", PerformanceCounterType.RateOfCountsPerSecond32));
            counters.Add(new CounterCreationData(CounterConnectsRejected, "", PerformanceCounterType.RateOfCountsPerSecond32));
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, counters);
        }

        #region Create Counters
        /// <summary>
        /// Create counter Connections
        /// </summary>
        public static PerformanceCounterHelper CreateConnectionsCounter(string instanceName) {
            // Instance names come whole from the caller; this class adds no total or recorder
            // suffix.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterConnections, instanceName);
        }

        /// <summary>
        /// Create counter Requests
        /// </summary>
        public static PerformanceCounterHelper CreateRequestsCounter(string instanceName) {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterRequests, instanceName);
        }

        /// <summary>
        /// Create counter Connects Ok
        /// </summary>
        public static PerformanceCounterHelper CreateConnectsOkCounter(string instanceName) {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterConnectsOk, instanceName);
        }

        /// <summary>
        /// Create counter Connects Rejected
        /// </summary>
        public static PerformanceCounterHelper CreateConnectsRejectedCounter(string instanceName) {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterConnectsRejected, instanceName);
        }
        #endregion
    }
}
