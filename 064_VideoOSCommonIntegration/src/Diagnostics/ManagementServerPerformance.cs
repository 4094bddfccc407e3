using System.Diagnostics;

using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Management server performance counters.
    /// </summary>
    public sealed class ManagementServerPerformance : PerformanceCounterCategoryBase
    {
        #region private category and counter constants
        /// <summary>
        /// Must match the category used by CreateRequestsCounter below, and must exist before a
        /// counter is opened.
        /// </summary>
        private const string Category = "VideoOS Management Server";
        private const string CategoryHelp = "Category help";
        private const string CounterRequests = "Requests";
        #endregion


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementServerPerformance"/> class.
        /// </summary>
        public ManagementServerPerformance()
        {
        }
        #endregion Constructors


        #region Public properties
        /// <summary>
        /// See: <see cref="PerformanceCounterCategoryBase.CategoryName"/>.
        /// </summary>
        public override string CategoryName
        {
            get
            {
                return Category;
            }
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Creates the category and required counters (if they don't already already exist).
        /// </summary>
        public override void CreateCategory()
        {
            // RateOfCountsPerSecond32 reports how many increments occur per second, so the counter
            // is meant to be incremented rather than set.
            CounterCreationDataCollection counterCreationData = new CounterCreationDataCollection
            {
                new CounterCreationData(CounterRequests, "", PerformanceCounterType.RateOfCountsPerSecond32)
            };

            // Throws InvalidOperationException if the category already exists. Unlike the storage
            // categories, no file mapping size is set here.
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, counterCreationData);
        }

        /// <summary>
        /// Creates the requests counter.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        /// <returns></returns>
        public static PerformanceCounter CreateRequestsCounter(string instanceName)
        {
            // The name is cut to 127 characters and cleaned, but no id is added.
            var instanceNameFinal = PerformanceCounterHelper.CreateInstanceName(instanceName);
            // Returns a plain PerformanceCounter: the caller owns its disposal, and constructor
            // failures are not caught here.
            return new PerformanceCounter(Category, CounterRequests, instanceNameFinal, false);
        }
        #endregion
    }
}
