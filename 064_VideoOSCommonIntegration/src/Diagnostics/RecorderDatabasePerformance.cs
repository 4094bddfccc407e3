using System;
using System.Diagnostics;
using System.Globalization;
using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Database write counters for the Recording Server, with one "_Total" instance per recorder
    /// plus one instance per device.
    /// </summary>
    public sealed class RecorderDatabasePerformance: PerformanceCounterCategoryBase
    {
        private const string Category = "VideoOS Recording Server Database";
        private const string CategoryHelp = "Category help";
        private const string CounterFPS = "Media/sec";
        private const string CounterBps = "Bytes/sec";
        private const string CounterAvgGopWriteTime = "Average Gop Write Time (ms)";
        private const string CounterAvgGopWriteTimeBase = "Average Gop Write Time Base (ms)";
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
        /// Creates a category containing all the database performance counters
        /// </summary>
        public override void CreateCategory()
        {
            // The Gop write time timer must stay directly before its AverageBase counter.
            var counters = new CounterCreationDataCollection();
            counters.Add(new CounterCreationData(CounterFPS, "", PerformanceCounterType.RateOfCountsPerSecond32));
            // Bytes per second uses the 64-bit rate type, since byte counts can exceed the 32-bit
            // range that frame counts fit in.
            counters.Add(new CounterCreationData(CounterBps, "", PerformanceCounterType.RateOfCountsPerSecond64));
            counters.Add(new CounterCreationData(CounterAvgGopWriteTime, "", PerformanceCounterType.AverageTimer32));
            counters.Add(new CounterCreationData(CounterAvgGopWriteTimeBase, "",PerformanceCounterType.AverageBase));
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, counters);
            SetLargeFileMappingSize();
        }

        #region Create FPS counters

        /// <summary>
        /// Create Frame per second counter - total
        /// </summary>
        public static PerformanceCounterHelper CreateFpsCounterTotal()
        {
            // RecorderInstance 0 gives "_Total"; a value of 3 gives "_Total (3)". It must be set
            // before any total is created.
            var instance = TotalInstanceName;
            if (RecorderInstance != 0)
            {
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", TotalInstanceName, RecorderInstance);
            }

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPS, instance);
        }

        /// <summary>
        /// Create Frame per second counter
        /// </summary>
        public static PerformanceCounterHelper CreateFpsCounter(string instanceName, Guid deviceId)
        {
            // The caller supplies the whole instance name; deviceId goes to the helper as a
            // separate argument.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPS, instanceName, deviceId);
        }

        #endregion Create FPS counters

        #region Create BPS counters

        /// <summary>
        /// Create Bytes per second counter - total
        /// </summary>
        public static PerformanceCounterHelper CreateBytesPerSecondCounterTotal()
        {
            var instance = TotalInstanceName;
            if (RecorderInstance != 0)
            {
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", TotalInstanceName, RecorderInstance);
            }

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterBps, instance);
        }

        /// <summary>
        /// Create Bytes per second counter
        /// </summary>
        public static PerformanceCounterHelper CreateBytesPerSecondCounter(string instanceName, Guid deviceId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterBps, instanceName, deviceId);
        }
        #endregion Create BPS counters

        #region Create Average Gop Write Time counters

        /// <summary>
        /// Create Average Gop Write Time counter - total
        /// </summary>
        public static PerformanceCounterHelper CreateAverageGopWriteTimeCounterTotal()
        {
            var instance = TotalInstanceName;
            if (RecorderInstance != 0)
            {
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", TotalInstanceName, RecorderInstance);
            }

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgGopWriteTime, instance);
        }

        /// <summary>
        /// Create Average Gop Write Time counter
        /// </summary>
        public static PerformanceCounterHelper CreateAverageGopWriteTimeCounter(string instanceName, Guid deviceId)
        {
            // Here a 0 is passed before deviceId, unlike the FPS and BPS per-device creators; the
            // base creator below uses the same argument list.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgGopWriteTime, instanceName, 0, deviceId);
        }

        /// <summary>
        /// Create Average Gop Write Time Base counter - total
        /// </summary>
        public static PerformanceCounterHelper CreateAverageGopWriteTimeBaseTotal()
        {
            // Uses the same total instance name as CreateAverageGopWriteTimeCounterTotal so the
            // timer and base pair up.
            var instance = TotalInstanceName;
            if (RecorderInstance != 0)
            {
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", TotalInstanceName, RecorderInstance);
            }

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgGopWriteTimeBase, instance);
        }

        /// <summary>
        /// Create Average Gop Write Time Base counter
        /// </summary>
        public static PerformanceCounterHelper CreateAverageGopWriteTimeBase(string instanceName, Guid deviceId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgGopWriteTimeBase, instanceName, 0, deviceId);
        }
        #endregion Create Average Gop Write Time counters
    }
}
