using System.Diagnostics;
using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Depending on the actions transmitted via SOAP, the respection performance counters will be affected.
    /// Each counter is visible in the Windows Performance Monitor for diagnostics process.
    /// </summary>
    /// <remarks>Only used by external Recording Server on Mobile Server (not in standard configuration).</remarks>
    public sealed class ImageServerPerformance: PerformanceCounterCategoryBase
    {
        private const string Category = "VideoOS Recording Server ImageServer";
        private const string CategoryHelp = "Category help";
        private const string CounterFramesPerSecondLiveFeed = "Frame/sec live feed";
        private const string CounteBytesPerSecondLiveFeed = "Bytes/sec live feed";
        private const string CounterFPSHandleGoto = "Frame/sec goto";
        private const string CounterGOPHandleGoto = "GOP/sec goto";
        private const string CounterBytesPerSecondHandleGoto = "Bytes/sec goto";
        private const string CounterAverageHandleGotoFeed = "Average Goto Feed Processing Time (ms)";
        private const string CounterAverageHandleGotoFeedBase = "Average Goto Feed Processing Time (ms) Base";

        /// <summary>
        /// Category name
        /// </summary>
        public override string CategoryName => Category;

        /// <summary>
        /// Creates a category containing all the Image server performance counters
        /// </summary>
        public override void CreateCategory()
        {
            // The goto average timer must stay directly before its base counter. This category
            // does not call SetLargeFileMappingSize, unlike the pipeline and database categories.
            var counters = new CounterCreationDataCollection();
            counters.Add(new CounterCreationData(CounterFramesPerSecondLiveFeed, "", PerformanceCounterType.RateOfCountsPerSecond32));
            // Byte rates use the 64-bit type; frame and GOP rates use the 32-bit type.
            counters.Add(new CounterCreationData(CounteBytesPerSecondLiveFeed, "", PerformanceCounterType.RateOfCountsPerSecond64));
            counters.Add(new CounterCreationData(CounterFPSHandleGoto, "", PerformanceCounterType.RateOfCountsPerSecond32));
            counters.Add(new CounterCreationData(CounterGOPHandleGoto, "", PerformanceCounterType.RateOfCountsPerSecond32));
            counters.Add(new CounterCreationData(CounterBytesPerSecondHandleGoto, "", PerformanceCounterType.RateOfCountsPerSecond64));
            counters.Add(new CounterCreationData(CounterAverageHandleGotoFeed, "", PerformanceCounterType.AverageTimer32));
            counters.Add(new CounterCreationData(CounterAverageHandleGotoFeedBase, "", PerformanceCounterType.AverageBase));
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, counters);
        }

        #region Help methods to create the necessary metrics
        /// <summary>
        /// Create FPS-counter for live feed
        /// </summary>
        /// <returns>New performance counter</returns>
        public static PerformanceCounterHelper CreateFPSLiveFeedCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFramesPerSecondLiveFeed, instanceName);
        }
        /// <summary>
        /// Create BPS-counter for live feed
        /// </summary>
        /// <returns>New performance counter</returns>
        public static PerformanceCounterHelper CreateBPSLiveFeedCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounteBytesPerSecondLiveFeed, instanceName);
        }
        /// <summary>
        /// Create FPS-counter for playback
        /// </summary>
        /// <returns> New performance counter</returns>
        public static PerformanceCounterHelper CreateFPSHandleGotoCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPSHandleGoto, instanceName);
        }
        /// <summary>
        /// Create GOP-counter for playback
        /// </summary>
        /// <returns> New performance counter</returns>
        public static PerformanceCounterHelper CreateGOPHandleGotoCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterGOPHandleGoto, instanceName);
        }
        /// <summary>
        /// Create BPS-counter for playback
        /// </summary>
        /// <returns> New performance counter</returns>
        public static PerformanceCounterHelper CreateBPSHandleGotoCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterBytesPerSecondHandleGoto, instanceName);
        }
        /// <summary>
        /// Create Average Handle Goto Feed
        /// </summary>
        /// <returns> New performance counter</returns>
        public static PerformanceCounterHelper CreateAverageHandleGotoFeed(string instanceName)
        {
            // Use the same instanceName as CreateAverageHandleGotoFeedBase, since the timer and
            // base pair up by instance.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAverageHandleGotoFeed,
                instanceName, 0);
        }
        /// <summary>
        /// Create Average Handle Goto Feed Base
        /// </summary>
        /// <returns> New performance counter</returns>
        public static PerformanceCounterHelper CreateAverageHandleGotoFeedBase(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAverageHandleGotoFeedBase,
                instanceName, 0);
        }
        #endregion
    }
}
