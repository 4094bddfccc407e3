using System;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Provider for pipeline performance counters.
    /// </summary>
    public sealed class PipelinePerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// Category and counter names are the keys that Windows registers, and the factory methods
        /// below must use the same names. Renaming one without recreating the category will leave
        /// existing counters unreachable.
        /// </summary>
        private const string Category = @"VideoOS Recording Server Pipeline";
        private const string CategoryHelp = "Category help";
        private const string CounterFPSPart1 = @"Media/sec before queue";
        private const string CounterKeyFPSPart1 = @"KeyFrames/sec before queue";
        private const string CounterFPSPart2 = @"Media/sec after queue";
        private const string CounterAvgLiveFeedConsumer = @"Average Live Feed Processing Time (ms)";
        /// <summary>
        /// Each average counter needs a base counter that is added to the collection right after
        /// it. Windows divides the average by the base, so the two must stay paired.
        /// </summary>
        private const string CounterAvgLiveFeedConsumerBase = @"Average Live Feed Processing Time Base (ms)";
        private const string CounterAvgPlugins = @"Average Plugins Processing Time (ms)";
        private const string CounterAvgPluginsBase = @"Average Plugins Processing Time Base (ms)";
        private const string CounterAvgGOPConsumer = @"Average GOP Consumer Processing Time (ms)";
        private const string CounterAvgGOPConsumerBase = @"Average GOP Consumer Processing Time Base (ms)";
        private const string CounterAvgFrameSize = @"Average Frame Size (bytes)";
        private const string CounterAvgFrameSizeBase = @"Average Frame Size Base (bytes)";
        private const string CounterLostFPS = @"Medias lost/sec";
        private const string CounterQueueSize = @"Medias in queue";
        /// <summary>
        /// This is the shared instance name for per-recorder totals. A second recorder process adds
        /// its number in parentheses so the two totals do not collide.
        /// </summary>
        private const string TotalInstanceName = @"_Total";

        /// <summary>
        /// This is used to differentiate between instances of the Recording Server when running multiple instances.
        /// </summary>
        public static int RecorderInstance { get; set; }

        /// <inheritdoc />
        public override string CategoryName
        {
            get { return PipelinePerformance.Category; }
        }

        /// <inheritdoc />
        public override void CreateCategory()
        {
            // Create the collection of counters
            CounterCreationDataCollection perfAll = new CounterCreationDataCollection();

            // Order matters here. Every AverageTimer32 or AverageCount64 entry must be followed
            // immediately by its AverageBase entry, or Create rejects the collection.
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterFPSPart1, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterKeyFPSPart1, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterFPSPart2, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterAvgPlugins, string.Empty, PerformanceCounterType.AverageTimer32));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterAvgPluginsBase, string.Empty, PerformanceCounterType.AverageBase));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterAvgLiveFeedConsumer, string.Empty, PerformanceCounterType.AverageTimer32));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterAvgLiveFeedConsumerBase, string.Empty, PerformanceCounterType.AverageBase));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterAvgGOPConsumer, string.Empty, PerformanceCounterType.AverageTimer32));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterAvgGOPConsumerBase, string.Empty, PerformanceCounterType.AverageBase));
            // AverageCount64 divides the accumulated byte total by the base count. For example, 3
            // frames of 1000, 2000 and 3000 bytes add up to 6000, and with a base of 3 the counter
            // reads 2000.
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterAvgFrameSize, string.Empty, PerformanceCounterType.AverageCount64));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterAvgFrameSizeBase, string.Empty, PerformanceCounterType.AverageBase));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterLostFPS, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));
            perfAll.Add(new CounterCreationData(PipelinePerformance.CounterQueueSize, string.Empty, PerformanceCounterType.NumberOfItems32));

            // Create the category.
            PerformanceCounterCategory.Create(
                                              PipelinePerformance.Category,
                                              PipelinePerformance.CategoryHelp,
                                              PerformanceCounterCategoryType.MultiInstance,
                                              perfAll);

            // This runs only after Create, because the category has to exist before its shared
            // memory settings can be applied.
            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates a counter that is incremented with the number of received media items (recorded + prebuffer) before any items are thrown away by the queue.
        /// </summary>
        public static PerformanceCounterHelper CreateFpsCounterPart1(string deviceName, string streamName, Guid deviceId)
        {
            // The instance name is built with the invariant culture, so the same stream always
            // maps to the same instance. For example, "Cam1 [Video stream 1 - <guid>]". This
            // format has to match across every per-stream factory in this class.
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterFPSPart1, instance);
        }

        /// <summary>
        /// Creates a counter that is incremented with the number of received key frames before any items are thrown away by the queue.
        /// </summary>
        public static PerformanceCounterHelper CreateKeyFpsCounterPart1(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterKeyFPSPart1, instance);
        }

        /// <summary>
        /// Creates a counter that is incremented with the number of media items (recorded + prebuffer) that has been accepted into the queue and thus to be passed to the recorder for storing.
        /// </summary>
        public static PerformanceCounterHelper CreateFpsCounterPart2(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);

            // Unlike part 1, this passes 0 and an empty Guid array. That selects the helper
            // overload that takes an initial value and related device ids.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterFPSPart2, instance, 0, new Guid[0]);
        }

        /// <summary>
        /// Creates a counter that measure the time spent by all input preprocessing plugins for a given stream.
        /// </summary>
        public static PerformanceCounterHelper CreateAveragePlugins(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            // The timer counter and its base counter are created as separate helpers. Callers must
            // add elapsed ticks to this one and add 1 to the base for each sample, or the average
            // will drift.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterAvgPlugins, instance, 0, new Guid[0]);
        }

        /// <summary>
        /// Creates a counter that measures the time the pipeline spent on consuming each live media package.
        /// </summary>
        public static PerformanceCounterHelper CreateAverageLiveFeedConsumer(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterAvgLiveFeedConsumer, instance, 0, new Guid[0]);
        }

        /// <summary>
        /// Creates a counter that measure the time the Gop consumer spent on consuming each media package.
        /// </summary>
        public static PerformanceCounterHelper CreateAverageGobConsumer(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterAvgGOPConsumer, instance, 0, new Guid[0]);
        }

        /// <summary>
        /// Creates a counter that measures the average frame size.
        /// </summary>
        public static PerformanceCounterHelper CreateAverageFrameSize(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterAvgFrameSize, instance, 0, new Guid[0]);
        }

        /// <summary>
        /// Creates the base counter for the average plugins processing time.
        /// </summary>
        public static PerformanceCounterHelper CreateAveragePluginsBase(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterAvgPluginsBase, instance, 0, new Guid[0]);
        }

        /// <summary>
        /// Creates the base counter for the average live feed processing time.
        /// </summary>
        public static PerformanceCounterHelper CreateAverageLiveFeedConsumerBase(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterAvgLiveFeedConsumerBase, instance, 0, new Guid[0]);
        }

        /// <summary>
        /// Creates the base counter for the average GOP consumer processing time.
        /// </summary>
        public static PerformanceCounterHelper CreateAverageGobConsumerBase(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterAvgGOPConsumerBase, instance, 0, new Guid[0]);
        }

        /// <summary>
        /// Creates the base counter for the average frame size.
        /// </summary>
        public static PerformanceCounterHelper CreateAverageFrameSizeBase(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterAvgFrameSizeBase, instance, 0, new Guid[0]);
        }

        /// <summary>
        ///  Creates a counter that is incremented with media items thrown away by the queue due to overflow. This counts the totals for all streams.
        /// </summary>
        public static PerformanceCounterHelper CreateLostFpsCounterTotal()
        {
            string instance = PipelinePerformance.TotalInstanceName;

            // RecorderInstance 0 keeps the plain "_Total" name. Any other value, such as 2, gives
            // "_Total (2)".
            if (PipelinePerformance.RecorderInstance != 0)
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", PipelinePerformance.TotalInstanceName, PipelinePerformance.RecorderInstance);

            // The total shares the counter name with the per-stream lost counters and differs only
            // by instance name.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterLostFPS, instance);
        }

        /// <summary>
        ///  Creates a counter that is incremented with media items thrown away by the queue due to overflow.
        /// </summary>
        public static PerformanceCounterHelper CreateLostFpsCounter(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterLostFPS, instance);
        }

        /// <summary>
        /// Creates a counter that counts the number of media items in the queue. This counts the totals for all streams.
        /// </summary>
        public static PerformanceCounterHelper CreateQueueSizeCounterTotal()
        {
            string instance = PipelinePerformance.TotalInstanceName;

            // This uses the same "_Total" / "_Total (n)" rule as the lost-media total, so both
            // totals line up for each recorder process.
            if (PipelinePerformance.RecorderInstance != 0)
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", PipelinePerformance.TotalInstanceName, PipelinePerformance.RecorderInstance);

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterQueueSize, instance);
        }

        /// <summary>
        ///  Creates a counter that counts the number of media items in the queue.
        /// </summary>
        public static PerformanceCounterHelper CreateQueueSizeCounter(string deviceName, string streamName, Guid deviceId)
        {
            string instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(PipelinePerformance.Category, PipelinePerformance.CounterQueueSize, instance, 0, new Guid[0]);
        }
    }
}
