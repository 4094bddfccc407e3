using System;
using System.Diagnostics;
using System.Globalization;
using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Recording Server performance counters.  
    /// These counters are typically used by Media drivers to pass captured frames (and audio and other media data) into VMS.
    /// </summary>
    /// <remarks>Used by RecordingServer.exe and MeltaLio Mobile server when feeding cameras from non-VMS driver framework.
    /// Only needed if your non-VMS drivers will connect to external RecordingServer (for example on Mobile server). From Recording server always connect to your RecordingServer.exe.
    /// Recorders feed their devices within the same Recording Server process space, so this would never be used in that case.  All of these are mapped to the same shared memory, differentiated by instance names</remarks>
    public sealed class PipelinePerformance: PerformanceCounterCategoryBase
    {
        private const string Category = "VideoOS Recording Server Pipeline";
        private const string CategoryHelp = "Category help";
        private const string CounterFPSPart1 = "Media/sec before queue";
        private const string CounterKeyFPSPart1 = "KeyFrames/sec before queue";
        private const string CounterFPSPart2 = "Media/sec after queue";
        private const string CounterAvgLiveFeedConsumer = "Average Live Feed Processing Time (ms)";
        private const string CounterAvgLiveFeedConsumerBase = "Average Live Feed Processing Time Base (ms)";
        private const string CounterAvgPlugins = "Average Plugins Processing Time (ms)";
        private const string CounterAvgPluginsBase = "Average Plugins Processing Time Base (ms)";
        private const string CounterAvgGOPConsumer = "Average GOP Consumer Processing Time (ms)";
        private const string CounterAvgGOPConsumerBase = "Average GOP Consumer Processing Time Base (ms)";
        private const string CounterAvgFrameSize = "Average Frame Size (bytes)";
        private const string CounterAvgFrameSizeBase = "Average Frame Size Base (bytes)";
        private const string CounterLostFPS = "Medias lost/sec";
        private const string CounterQueueSize = "Medias in queue";
        private const string TotalInstanceName = "_Total";

        /// <summary>
        /// Set recorder instance in order to support multiple recorders on a single machine
        /// </summary>
        /// <remarks>Must be set before the performance counters creation.
        /// Use 0 if there is only one recorder on the machine
        /// Use unique value greater than 0 in case if there are more than one recorder on the machine</remarks>
        public static int RecorderInstance { get; set; }

        /// <summary>
        /// Category name
        /// </summary>
        public override string CategoryName => Category;

        /// <summary>
        /// Creates a category containing all the pipeline performance counters
        /// </summary>
        public override void CreateCategory()
        {
            // Counter order matters to Windows: each AverageTimer32 or AverageCount64 counter must
            // be followed directly by its AverageBase counter, or category creation fails or the
            // average reads wrong.
            var counters = new CounterCreationDataCollection();
            counters.Add(new CounterCreationData(CounterFPSPart1, "", PerformanceCounterType.RateOfCountsPerSecond32));
            counters.Add(new CounterCreationData(CounterKeyFPSPart1, "", PerformanceCounterType.RateOfCountsPerSecond32));
            counters.Add(new CounterCreationData(CounterFPSPart2, "", PerformanceCounterType.RateOfCountsPerSecond32));
            // The plugin average is added before the live feed average, unlike the constant order,
            // but each pair still keeps its base right after its timer.
            counters.Add(new CounterCreationData(CounterAvgPlugins, "", PerformanceCounterType.AverageTimer32));
            counters.Add(new CounterCreationData(CounterAvgPluginsBase, "", PerformanceCounterType.AverageBase));
            counters.Add(new CounterCreationData(CounterAvgLiveFeedConsumer, "", PerformanceCounterType.AverageTimer32));
            counters.Add(new CounterCreationData(CounterAvgLiveFeedConsumerBase, "", PerformanceCounterType.AverageBase));
            counters.Add(new CounterCreationData(CounterAvgGOPConsumer, "", PerformanceCounterType.AverageTimer32));
            counters.Add(new CounterCreationData(CounterAvgGOPConsumerBase, "", PerformanceCounterType.AverageBase));
            // AverageCount64 divides the summed bytes by the base count; for example 3 frames of
            // 1000, 2000 and 3000 bytes read as 2000.
            counters.Add(new CounterCreationData(CounterAvgFrameSize, "", PerformanceCounterType.AverageCount64));
            counters.Add(new CounterCreationData(CounterAvgFrameSizeBase, "", PerformanceCounterType.AverageBase));
            counters.Add(new CounterCreationData(CounterLostFPS, "", PerformanceCounterType.RateOfCountsPerSecond32));
            counters.Add(new CounterCreationData(CounterQueueSize, "", PerformanceCounterType.NumberOfItems32));
            // MultiInstance lets each device stream and each recorder total publish its own
            // instance under one category name.
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, counters);
            // Called only after the category exists, since it applies to the mapping of the
            // category just created.
            SetLargeFileMappingSize();
        }

        #region Create FPS counters

        /// <summary>
        /// Creates metrics for Frame per second counter - part 1
        /// </summary>
        /// <remarks>Used by MeltaLio Go plug-in to increment the number of frames consuming</remarks>
        public static PerformanceCounterHelper CreateFpsCounterPart1(string deviceName, string streamName,
            Guid deviceId)
        {
            // Instance names take the form "Name [Stream - guid]"; the device GUID keeps two
            // devices with the same display name and stream apart. InvariantCulture keeps the name
            // identical on every machine locale.
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPSPart1, instance);
        }

        /// <summary>
        /// Creates metrics for Key Frame per second counter - part 1
        /// </summary>
        /// <remarks>Used by MeltaLio Go plug-in to increment the number of frames consuming</remarks>
        public static PerformanceCounterHelper CreateKeyFpsCounterPart1(string deviceName, string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterKeyFPSPart1, instance);
        }

        /// <summary>
        /// Creates metrics for Frame per second counter - part 2
        /// </summary>
        /// <remarks>Only used for internal VMS processing - after frame is added into queue</remarks>
        public static PerformanceCounterHelper CreateFpsCounterPart2(string deviceName, string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            // The extra 0 argument is passed to the helper here and in the other per-device
            // creators, but the lost-frame creator and the part 1 creators omit it; keep each
            // call's argument list as it is when editing.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPSPart2, instance, 0);
        }

        /// <summary>
        /// Creates metrics for Average Plugins Process Time counter
        /// </summary>
        /// <remarks>Internal usage by VMS</remarks>
        public static PerformanceCounterHelper CreateAveragePlugins(string deviceName, string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgPlugins, instance, 0);
        }

        /// <summary>
        /// Creates metrics for Average Live Feed Consumer Process Time counter
        /// </summary>
        /// <remarks>Internal usage by VMS</remarks>
        public static PerformanceCounterHelper CreateAverageLiveFeedConsumer(string deviceName, string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            // Must use the same instance string as CreateAverageLiveFeedConsumerBase, because a
            // timer and its base are matched by instance name.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgLiveFeedConsumer,
                instance, 0);
        }

        /// <summary>
        /// Creates metrics for Average GOP Consumer Process Time counter
        /// </summary>
        /// <remarks>Internal usage by VMS</remarks>
        public static PerformanceCounterHelper CreateAverageGobConsumer(string deviceName, string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            // Pairs with CreateAverageGobConsumerBase; both must receive the same deviceName,
            // streamName and deviceId.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgGOPConsumer, instance, 0);
        }

        /// <summary>
        /// Creates metrics for Average Frames Size counter
        /// </summary>
        /// <remarks>Internal usage by VMS</remarks>
        public static PerformanceCounterHelper CreateAverageFrameSize(string deviceName, string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            // Pairs with CreateAverageFrameSizeBase, which must be incremented once per sample for
            // the average to mean bytes per frame.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgFrameSize, instance, 0);
        }

        /// <summary>
        /// Creates metrics for Average Plugins Process Base counter
        /// </summary>
        /// <remarks>Internal usage by VMS</remarks>
        public static PerformanceCounterHelper CreateAveragePluginsBase(string deviceName,
            string streamName, Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgPluginsBase, instance, 0);
        }

        /// <summary>
        /// Creates metrics for Average Live Feed Consumer Process Base counter
        /// </summary>
        /// <remarks>Internal usage by VMS</remarks>
        public static PerformanceCounterHelper CreateAverageLiveFeedConsumerBase(string deviceName,
            string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgLiveFeedConsumerBase,
                instance, 0);
        }

        /// <summary>
        /// Creates metrics for Average GOP Consumer Process Base counter
        /// </summary>
        /// <remarks>Internal usage by VMS</remarks>
        public static PerformanceCounterHelper CreateAverageGobConsumerBase(string deviceName,
            string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgGOPConsumerBase,
                instance, 0);
        }

        /// <summary>
        /// Creates metrics for Average Frames Size Base counter
        /// </summary>
        /// <remarks>Internal usage by VMS</remarks>
        public static PerformanceCounterHelper CreateAverageFrameSizeBase(string deviceName,
            string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgFrameSizeBase,
                instance, 0);
        }

        /// <summary>
        /// Creates metrics for Lost frames counter - total
        /// </summary>
        /// <remarks>Used by media drivers that don't have a single camera and source</remarks>
        public static PerformanceCounterHelper CreateLostFpsCounterTotal()
        {
            // With RecorderInstance 0 the name is plain "_Total"; with 2 it becomes "_Total (2)",
            // so recorders on one machine do not share a total. RecorderInstance is read here, so
            // it must be set before this is called.
            var instance = TotalInstanceName;
            if (RecorderInstance != 0)
            {
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", TotalInstanceName, RecorderInstance);
            }

            // Unlike the per-device creators in this class, the totals pass no extra argument to
            // the helper.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterLostFPS, instance);
        }

        /// <summary>
        /// Creates metrics for Lost frames counter
        /// </summary>
        /// <remarks>Used by VMS for information about frames won't be recorded into the DB</remarks>
        public static PerformanceCounterHelper CreateLostFpsCounter(string deviceName, string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterLostFPS, instance);
        }

        /// <summary>
        /// Creates metrics for queue size counter - total
        /// </summary>
        /// <remarks>Used by media drivers that don't have a single camera and source</remarks>
        public static PerformanceCounterHelper CreateQueueSizeCounterTotal()
        {
            // Same naming rule as the lost-frame total: "_Total" for instance 0, "_Total (n)"
            // otherwise.
            var instance = TotalInstanceName;
            if (RecorderInstance != 0)
            {
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", TotalInstanceName, RecorderInstance);
            }

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterQueueSize, instance);
        }

        /// <summary>
        /// Creates metrics for queue size counter
        /// </summary>
        /// <remarks>Used by VMS for queue size information</remarks>
        public static PerformanceCounterHelper CreateQueueSizeCounter(string deviceName, string streamName,
            Guid deviceId)
        {
            var instance = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName,
                streamName,
                deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterQueueSize, instance, 0);
        }

        #endregion Create FPS counters
    }
}
