using System;
using System.Diagnostics;
using System.Globalization;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Driver Performance Counter Category
    /// </summary>
    public sealed class DriverPerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// Windows performance category name; changing it orphans counters already created under
        /// the old name.
        /// </summary>
        private const string Category = "VideoOS Recording Server Drivers";
        private const string CategoryHelp = "Category help";
        private const string CounterFPS = "Media/sec";
        private const string CounterFPSPercent = "Media/sec perc";
        private const string CounterBps = "Bytes/sec";
        private const string TotalInstanceName = "_Total";

        /// <summary>
        /// Ensures the creation of separate set of counters for every instance of the Recorder Service/Failover service process.
        /// </summary>
        public static int RecorderInstance { get; set; }

        /// <summary>Constructor.</summary>
        public DriverPerformance()
        {
        }

        ///<summary>Name of the recording server driver performance counter category.</summary>
        public override string CategoryName
        {
            get
            {
                return Category;
            }
        }

        /// <summary>
        /// Create
        /// </summary>
        public override void CreateCategory()
        {
            CounterCreationDataCollection ccdc = new CounterCreationDataCollection();
            // Help text is empty; per-device counter names have the form "name [stream - guid]".
            ccdc.Add(new CounterCreationData(CounterFPS, "", PerformanceCounterType.RateOfCountsPerSecond32));
            ccdc.Add(new CounterCreationData(CounterBps, "", PerformanceCounterType.RateOfCountsPerSecond64));
            ccdc.Add(new CounterCreationData(CounterFPSPercent, "", PerformanceCounterType.RateOfCountsPerSecond32));

            // the performance category
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, ccdc);
            // Runs only after the category exists; Create throws if the category is already
            // registered.
            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Create and get counter for FPS TOTAL
        /// </summary>
        public static PerformanceCounterHelper CreateFpsCounterTotal()
        {
            string counterInstanceName = TotalInstanceName;
            // Instance 0 uses plain "_Total"; others are suffixed. Example: instance 2 gives
            // "_Total (2)", keeping separate processes apart.
            if(RecorderInstance != 0)
            {
                counterInstanceName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", TotalInstanceName, RecorderInstance);
            }
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPS, counterInstanceName);
        }

        /// <summary>
        /// Create and get counter for FPS
        /// </summary>
        public static PerformanceCounterHelper CreateFpsCounter(string deviceName, string streamName, Guid deviceId)
        {
            // Example: "Cam1 [Video - 3f2a...]". The device id keeps the name unique among devices
            // that share a display name.
            string counterInstanceName = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPS, counterInstanceName);
        }

        /// <summary>
        /// Create and get counter for FPS percentage
        /// </summary>
        public static PerformanceCounterHelper CreateFpsPercentCounter(string deviceName, Guid deviceId)
        {
            // An overload taking the name plus a guid array; how the final name is built is left
            // to the helper.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPSPercent, deviceName, new Guid[] { deviceId });
        }

        /// <summary>
        /// Create and get counter for FPS
        /// </summary>
        public static PerformanceCounterHelper CreateFpsCounter(string deviceName, Guid deviceId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPS, deviceName, new Guid[] { deviceId });
        }

        /// <summary>
        /// Create and get counter for BPS
        /// </summary>
        public static PerformanceCounterHelper CreateBpsCounter(string deviceName, string streamName, Guid deviceId)
        {
            string counterInstanceName = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterBps, counterInstanceName);
        }

        /// <summary>
        /// Create and get counter for BPS TOTAL
        /// </summary>
        public static PerformanceCounterHelper CreateBpsCounterTotal()
        {
            string counterInstanceName = TotalInstanceName;
            if (RecorderInstance != 0)
            {
                counterInstanceName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", TotalInstanceName, RecorderInstance);
            }
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterBps, counterInstanceName);
        }

        /// <summary>
        /// Create and get counter for BPS
        /// </summary>
        public static PerformanceCounterHelper CreateBpsCounter(string deviceName, Guid deviceId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterBps, deviceName, new Guid[] { deviceId });
        }
    }
}
