using System;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Provider for recorder database performance counters.
    /// </summary>
    public sealed class RecorderDatabasePerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// Per-stream and total counters share this category and are told apart only by instance
        /// name.
        /// </summary>
        private const string Category = "VideoOS Recording Server Database";
        private const string CategoryHelp = "Category help";
        private const string CounterFPS = @"Media/sec";
        private const string CounterBps = @"Bytes/sec";
        private const string CounterAvgGopWriteTime = @"Average Gop Write Time (ms)";
        private const string CounterAvgGopWriteTimeBase = @"Average Gop Write Time Base (ms)";
        private const string TotalInstanceName = @"_Total";

        /// <summary>
        /// This is used to differentiate between instances of the Recording Server when running multiple instances.
        /// </summary>
        public static int RecorderInstance { get; set; }

        /// <inheritdoc />
        public override string CategoryName
        {
            get { return RecorderDatabasePerformance.Category; }
        }

        /// <inheritdoc />
        public override void CreateCategory()
        {
            // Create the collection of counters
            CounterCreationDataCollection perfAll = new CounterCreationDataCollection();

            perfAll.Add(new CounterCreationData(RecorderDatabasePerformance.CounterFPS, string.Empty, PerformanceCounterType.RateOfCountsPerSecond32));
            // Bytes/sec uses the 64-bit rate type, because high-bitrate totals can exceed the
            // 32-bit range.
            perfAll.Add(new CounterCreationData(RecorderDatabasePerformance.CounterBps, string.Empty, PerformanceCounterType.RateOfCountsPerSecond64));
            perfAll.Add(new CounterCreationData(RecorderDatabasePerformance.CounterAvgGopWriteTime, string.Empty, PerformanceCounterType.AverageTimer32));
            // This base must immediately follow its AverageTimer32 entry, because Windows computes
            // the average as timer delta divided by base delta.
            perfAll.Add(new CounterCreationData(RecorderDatabasePerformance.CounterAvgGopWriteTimeBase, string.Empty, PerformanceCounterType.AverageBase));

            // Create the category.
            PerformanceCounterCategory.Create(
                                              RecorderDatabasePerformance.Category,
                                              RecorderDatabasePerformance.CategoryHelp,
                                              PerformanceCounterCategoryType.MultiInstance,
                                              perfAll);

            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates a counter used for tracking media items stored in the database (recorded as well as prebuffer). This counts the totals for all streams.
        /// </summary>
        public static PerformanceCounterHelper CreateFpsCounterTotal()
        {
            string instance = RecorderDatabasePerformance.TotalInstanceName;

            // If more than one recorder runs, each non-zero instance number gets its own total,
            // for example "_Total (1)". Instance 0 keeps plain "_Total".
            if (RecorderDatabasePerformance.RecorderInstance != 0)
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", RecorderDatabasePerformance.TotalInstanceName, RecorderDatabasePerformance.RecorderInstance);

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabasePerformance.Category, RecorderDatabasePerformance.CounterFPS, instance);
        }

        /// <summary>
        /// Creates a counter used for tracking media items stored in the database (recorded as well as prebuffer).
        /// </summary>
        public static PerformanceCounterHelper CreateFpsCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabasePerformance.Category, RecorderDatabasePerformance.CounterFPS, instanceName);
        }

        /// <summary>
        /// Creates a counter used for tracking the amount of media data stored in the database, in bytes. This counts the totals for all streams.
        /// </summary>
        public static PerformanceCounterHelper CreateBytesPerSecondCounterTotal()
        {
            string instance = RecorderDatabasePerformance.TotalInstanceName;

            if (RecorderDatabasePerformance.RecorderInstance != 0)
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", RecorderDatabasePerformance.TotalInstanceName, RecorderDatabasePerformance.RecorderInstance);

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabasePerformance.Category, RecorderDatabasePerformance.CounterBps, instance);
        }

        /// <summary>
        /// Creates a counter used for tracking the amount of media data stored in the database, in bytes.
        /// </summary>
        public static PerformanceCounterHelper CreateBytesPerSecondCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabasePerformance.Category, RecorderDatabasePerformance.CounterBps, instanceName);
        }

        /// <summary>
        /// Creates a counter used for tracking the amount of time used to write media items to the database, in ms. This counts the totals for all streams.
        /// </summary>
        public static PerformanceCounterHelper CreateAverageGopWriteTimeCounterTotal()
        {
            string instance = RecorderDatabasePerformance.TotalInstanceName;

            if (RecorderDatabasePerformance.RecorderInstance != 0)
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", RecorderDatabasePerformance.TotalInstanceName, RecorderDatabasePerformance.RecorderInstance);

            // The total timer and the total base below must use the same instance name, or the
            // average has no matching divisor.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabasePerformance.Category, RecorderDatabasePerformance.CounterAvgGopWriteTime, instance);
        }

        /// <summary>
        /// Creates a counter used for tracking the amount of time used to write media items to the database, in ms.
        /// </summary>
        public static PerformanceCounterHelper CreateAverageGopWriteTimeCounter(string instanceName)
        {
            // The per-stream average and its base both use the initial-value overload. The totals
            // do not.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabasePerformance.Category, RecorderDatabasePerformance.CounterAvgGopWriteTime, instanceName, 0, new Guid[0]);
        }


        /// <summary>
        /// Creates the base counter for the average GOP write time. This counts the totals for all streams.
        /// </summary>
        public static PerformanceCounterHelper CreateAverageGopWriteTimeBaseTotal()
        {
            string instance = RecorderDatabasePerformance.TotalInstanceName;

            if (RecorderDatabasePerformance.RecorderInstance != 0)
                instance = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", RecorderDatabasePerformance.TotalInstanceName, RecorderDatabasePerformance.RecorderInstance);

            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabasePerformance.Category, RecorderDatabasePerformance.CounterAvgGopWriteTimeBase, instance);
        }

        /// <summary>
        /// Creates the base counter for the average GOP write time.
        /// </summary>
        public static PerformanceCounterHelper CreateAverageGopWriteTimeBase(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabasePerformance.Category, RecorderDatabasePerformance.CounterAvgGopWriteTimeBase, instanceName, 0, new Guid[0]);
        }
    }
}
