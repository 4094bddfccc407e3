using System.Diagnostics;
using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Live stream performance counters.
    /// </summary>
    public sealed class LiveStreamPerformance : PerformanceCounterCategoryBase
    {
        #region private category and counter constants
        /// <summary>
        /// Must match the category used by both factory methods below.
        /// </summary>
        private const string Category = "VideoOS Admin LiveStream";
        private const string CategoryHelp = "Category help";
        private const string CounterEventsReceived = "Items/sec received";
        private const string CounterEventsProcessed = "Items/sec processed";
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LiveStreamPerformance"/> class.
        /// </summary>
        public LiveStreamPerformance()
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
            // Both counters report increments per second and need no base counter, so their order
            // does not matter.
            var counterCreationData = new CounterCreationDataCollection();
            counterCreationData.Add(new CounterCreationData(CounterEventsReceived, "",
                PerformanceCounterType.RateOfCountsPerSecond32));
            counterCreationData.Add(new CounterCreationData(CounterEventsProcessed, "",
                PerformanceCounterType.RateOfCountsPerSecond32));

            // Throws InvalidOperationException if the category already exists. No file mapping
            // size is set for this category.
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, 
                PerformanceCounterCategoryType.MultiInstance, counterCreationData);
        }

        /// <summary>
        /// Creates the events received counter.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        /// <returns></returns>
        public static PerformanceCounter CreateEventsReceivedCounter(string instanceName)
        {
            // The name is cut to 127 characters and cleaned, with no id suffix; a null or empty
            // name throws from the validation step.
            var instanceNameFinal = PerformanceCounterHelper.CreateInstanceName(instanceName);
            // The caller owns the returned counter and must dispose it, and constructor failures
            // reach the caller.
            return new PerformanceCounter(Category, CounterEventsReceived, instanceNameFinal, false);
        }

        /// <summary>
        /// Creates the events processed counter.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        /// <returns></returns>
        public static PerformanceCounter CreateEventsProcessedCounter(string instanceName)
        {
            var instanceNameFinal = PerformanceCounterHelper.CreateInstanceName(instanceName);
            // Uses the same instance name as the received counter, so both counters for one stream
            // line up.
            return new PerformanceCounter(Category, CounterEventsProcessed, instanceNameFinal, false);
        }
        #endregion
    }
}
