using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Provider for web server performance counters.
    /// </summary>
    public sealed class WebServerPerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// This category alone does not call SetLargeFileMappingSize after Create.
        /// </summary>
        private const string Category = @"VideoOS Recording Server WebServer";
        private const string CategoryHelp = "Category help";
        private const string CounterConnections = @"Connections";
        private const string CounterRequests = @"Requests";
        private const string CounterConnectsOk = @"Connects OK";
        private const string CounterConnectsRejected = @"Connects rejected";

        /// <inheritdoc />
        public override string CategoryName
        {
            get { return WebServerPerformance.Category; }
        }

        /// <inheritdoc />
        public override void CreateCategory()
        {
            // Create the collection of counters
            CounterCreationDataCollection perfAll = new CounterCreationDataCollection();

            // Connections is a current count that callers raise and lower. The other three are
            // rates that are only ever incremented.
            perfAll.Add(new CounterCreationData(WebServerPerformance.CounterConnections, string.Empty, PerformanceCounterType.NumberOfItems32));
            perfAll.Add(new CounterCreationData(WebServerPerformance.CounterRequests, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));
            perfAll.Add(new CounterCreationData(WebServerPerformance.CounterConnectsOk, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));
            perfAll.Add(new CounterCreationData(WebServerPerformance.CounterConnectsRejected, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));

            // Create the category.
            PerformanceCounterCategory.Create(
                                              WebServerPerformance.Category,
                                              WebServerPerformance.CategoryHelp,
                                              PerformanceCounterCategoryType.MultiInstance,
                                              perfAll);
        }

        /// <summary>
        /// Creates a counter that tracks open https connections
        /// </summary>
        public static PerformanceCounterHelper CreateConnectionsCounter(string instanceName)
        {
            // Every web server counter uses the instance name exactly as passed. The same name
            // must be reused for all four counters of one server.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(WebServerPerformance.Category, WebServerPerformance.CounterConnections, instanceName);
        }

        /// <summary>
        /// Creates a counter that increments when processing an incoming request
        /// </summary>
        public static PerformanceCounterHelper CreateRequestsCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(WebServerPerformance.Category, WebServerPerformance.CounterRequests, instanceName);
        }

        /// <summary>
        /// Creates a counter that increments when a connection made successfully through the secure socket interface
        /// </summary>
        public static PerformanceCounterHelper CreateConnectsOkCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(WebServerPerformance.Category, WebServerPerformance.CounterConnectsOk, instanceName);
        }

        /// <summary>
        /// Creates a counter that increments when an attempt to make a connection to with the secure socket interface fails
        /// </summary>
        public static PerformanceCounterHelper CreateConnectsRejectedCounter(string instanceName)
        {
            // Rejected and OK connects are separate rate counters. The two together give all
            // connection attempts per second.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(WebServerPerformance.Category, WebServerPerformance.CounterConnectsRejected, instanceName);
        }
    }
}
