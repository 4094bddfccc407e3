using System;
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Multicast module performance
    /// </summary>
    public sealed class MulticastPerformance : PerformanceCounterCategoryBase
    {
        private const string Category = "VideoOS Recording Server Live Multicast";
        private const string CategoryHelp = "Category help";
        private const string CounterFPS = "Frames Sent/sec";
        private const string CounterPPS = "Packets Sent/sec";
        private const string CounterAvgSendFrame = "Average Send Frame Processing Time (ms)";
        private const string CounterAvgSendFrameBase = "Average Send Frame Processing Time Base (ms)";

        public override string CategoryName
        {
            get { return Category; }
        }

        /// <summary>
        /// Create Multicast category
        /// </summary>
        public override void CreateCategory()
        {
            var data = new CounterCreationDataCollection();
            data.Add(new CounterCreationData(CounterFPS, "",
                                             PerformanceCounterType.RateOfCountsPerSecond32));
            data.Add(new CounterCreationData(CounterPPS, "",
                                             PerformanceCounterType.RateOfCountsPerSecond32));
            // AverageTimer32 must be directly followed by its AverageBase counter. Keep these two
            // adjacent and in this order.
            data.Add(new CounterCreationData(CounterAvgSendFrame, "",
                                             PerformanceCounterType.AverageTimer32));
            data.Add(new CounterCreationData(CounterAvgSendFrameBase, "",
                                             PerformanceCounterType.AverageBase));

            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, data);
            // Each device Guid gets its own instance of all four counters. The registry value
            // raises the shared memory size available for those instances.
            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Create new instance of fps-counter (frames)
        /// </summary>
        /// <param name="deviceName">devicename of counter</param>
        /// <param name="deviceId">deviceguid of counter</param>
        /// <returns>Instance of fps-counter</returns>
        public static PerformanceCounterHelper CreateFpsCounter(string deviceName, Guid deviceId)
        {
            // The device Guid is appended as "[guid]", so two devices with the same name still get
            // separate instances.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPS, deviceName, deviceId);
        }

        /// <summary>
        /// Create new instance of pps-counter (packages)
        /// </summary>
        /// <param name="deviceName">devicename of counter</param>
        /// <param name="deviceId">deviceguid of counter</param>
        /// <returns>Instance of pps-counter</returns>
        public static PerformanceCounterHelper CreatePackagePerSecondCounter(string deviceName, Guid deviceId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterPPS, deviceName, deviceId);
        }

        /// <summary>
        /// Create new instance of average-counter
        /// </summary>
        /// <param name="deviceName">devicename of counter</param>
        /// <param name="deviceId">deviceguid of counter</param>
        /// <returns>Instance of average-counter</returns>
        public static PerformanceCounterHelper CreateAverageSendFrame(string deviceName, Guid deviceId)
        {
            // The 0 binds to the initial raw value parameter, and deviceId to the ids. The timer
            // and its base both start at zero.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgSendFrame, deviceName, 0, deviceId);
        }

        /// <summary>
        /// Create new instance of average base-counter
        /// </summary>
        /// <param name="deviceName">devicename of counter</param>
        /// <param name="deviceId">deviceguid of counter</param>
        /// <returns>Instance of average base-counter</returns>
        public static PerformanceCounterHelper CreateAverageSendFrameBase(string deviceName, Guid deviceId)
        {
            // This base starts at 0 together with the timer above, so the average begins from an
            // empty pair.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgSendFrameBase, deviceName, 0, deviceId);
        }
    }
}
