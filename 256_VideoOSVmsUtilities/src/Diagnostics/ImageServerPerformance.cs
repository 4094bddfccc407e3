/*
 * Defines the ImageServer counter category: per-second rates of frames and bytes for the live
 * feed, per-second rates of frames, GOPs and bytes for goto requests, and an average goto
 * processing time backed by its base counter. Each static factory opens one writable counter
 * instance through PerformanceCounterHelper, using a plain instance name with no Guid suffix. The
 * helper returns null only when creating the instance throws one of the exceptions it catches.
 */
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// ImageServer module performance.
    /// </summary>
    public sealed class ImageServerPerformance : PerformanceCounterCategoryBase
    {
        private const string Category = "VideoOS Recording Server ImageServer";
        private const string CategoryHelp = "Category help";

        /// <summary>
        /// CreateCategory and the factories both use these names. Renaming one changes the counter
        /// that monitoring tools see, and the category has to be recreated.
        /// </summary>
        private const string CounterFramesPerSecondLiveFeed = "Frame/sec live feed";
        private const string CounteBytesPerSecondLiveFeed = "Bytes/sec live feed";

        private const string CounterFPSHandleGoto = "Frame/sec goto";
        private const string CounterGOPHandleGoto = "GOP/sec goto";
        private const string CounterBytesPerSecondHandleGoto = "Bytes/sec goto";
        private const string CounterAverageHandleGotoFeed = "Average Goto Feed Processing Time (ms)";
        private const string CounterAverageHandleGotoFeedBase = "Average Goto Feed Processing Time (ms) Base";

        public override string CategoryName
        {
            get { return Category; }
        }

        /// <inheritdoc />
        public override void CreateCategory()
        {
            var counterDataCollection = new CounterCreationDataCollection();

            // Add the counter definition to the below collection.
            counterDataCollection.Add(new CounterCreationData(CounterFramesPerSecondLiveFeed, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));
            // Byte rates use 64-bit raw values, which hold totals far past the 2,147,483,647 limit
            // of the 32-bit frame counters.
            counterDataCollection.Add(new CounterCreationData(CounteBytesPerSecondLiveFeed, string.Empty, PerformanceCounterType.RateOfCountsPerSecond64));
            
            counterDataCollection.Add(new CounterCreationData(CounterFPSHandleGoto, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));
            counterDataCollection.Add(new CounterCreationData(CounterGOPHandleGoto, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));
            counterDataCollection.Add(new CounterCreationData(CounterBytesPerSecondHandleGoto, string.Empty, PerformanceCounterType.RateOfCountsPerSecond64));
            // The AverageTimer32 counter must be added directly before its AverageBase counter,
            // because Windows pairs them by that position. The shown value is (timer delta / tick
            // frequency) / base delta. For example, 20 000 ticks at 10 000 000 ticks per second
            // over 4 base increments gives 0.0005 seconds.
            counterDataCollection.Add(new CounterCreationData(CounterAverageHandleGotoFeed, string.Empty, PerformanceCounterType.AverageTimer32));
            counterDataCollection.Add(new CounterCreationData(CounterAverageHandleGotoFeedBase, string.Empty, PerformanceCounterType.AverageBase));

            // Create the category.
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp,
                PerformanceCounterCategoryType.MultiInstance, counterDataCollection );
        }

        /// <summary>
        /// Create new instance of fps-counter (frames)
        /// </summary>
        /// <param name="instanceName">Full instancename of fps-counter</param>
        /// <returns>Instance of fps-counter</returns>
        public static PerformanceCounterHelper CreateFPSLiveFeedCounter(string instanceName)
        {
            // The name is trimmed and cut to 127 characters with a "..." ending, keeping a
            // trailing bracketed id if one is present. Then '(', ')' and '#' become '{', '}' and
            // '-'. An empty or whitespace-only name throws ArgumentException, which the helper
            // catches, so null is returned.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFramesPerSecondLiveFeed, instanceName);
        }

        /// <summary>
        /// Create new instance of bps-counter (bytes)
        /// </summary>
        /// <param name="instanceName">Full instancename of bps-counter</param>
        /// <returns>Instance of bps-counter</returns>
        public static PerformanceCounterHelper CreateBPSLiveFeedCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounteBytesPerSecondLiveFeed, instanceName);
        }

        /// <summary>
        /// Create new instance of fps-counter (frames)
        /// </summary>
        /// <param name="instanceName">Full instancename of fps-counter</param>
        /// <returns>Instance of fps-counter</returns>
        public static PerformanceCounterHelper CreateFPSHandleGotoCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPSHandleGoto, instanceName);
        }

        /// <summary>
        /// Create new instance of fps-counter (frames)
        /// </summary>
        /// <param name="instanceName">Full instancename of fps-counter</param>
        /// <returns>Instance of fps-counter</returns>
        public static PerformanceCounterHelper CreateGOPHandleGotoCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterGOPHandleGoto, instanceName);
        }

        /// <summary>
        /// Create new instance of bps-counter (bytes)
        /// </summary>
        /// <param name="instanceName">Full instancename of bps-counter</param>
        /// <returns>Instance of bps-counter</returns>
        public static PerformanceCounterHelper CreateBPSHandleGotoCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterBytesPerSecondHandleGoto, instanceName);
        }

        public static PerformanceCounterHelper CreateAverageHandleGotoFeed(string instanceName)
        {
            // Sets the raw value to 0 right after the instance is created, so the timer starts
            // from zero.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAverageHandleGotoFeed, instanceName, 0);
        }

        public static PerformanceCounterHelper CreateAverageHandleGotoFeedBase(string instanceName)
        {
            // The base counter gets the same instance name and is also reset to 0, so timer and
            // base start together. For the average to hold, the timer must rise by elapsed ticks
            // and the base by one per operation.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAverageHandleGotoFeedBase, instanceName, 0);
        }
    }
}
