using System;
using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Multicast performance counters for the recording server.
    /// </summary>
    public sealed class MulticastPerformance : PerformanceCounterCategoryBase
    {
        #region private category and counter constants
        /// <summary>
        /// Must match the category used by all the factory methods below.
        /// </summary>
        private const string Category = "VideoOS Recording Server Live Multicast";
        private const string CategoryHelp = "Category help";
        /// <summary>
        /// Both per-second counters report increments per second, so they are incremented rather
        /// than set.
        /// </summary>
        private const string CounterFPS = "Frames Sent/sec";
        private const string CounterPPS = "Packets Sent/sec";
        private const string CounterAvgSendFrame = "Average Send Frame Processing Time (ms)";
        private const string CounterAvgSendFrameBase = "Average Send Frame Processing Time Base (ms)";
        #endregion private category and counter constants

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MulticastPerformance"/> class.
        /// </summary>
        public MulticastPerformance()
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
            var counterCreationData = new System.Diagnostics.CounterCreationDataCollection();
            counterCreationData.Add(new System.Diagnostics.CounterCreationData(CounterFPS, "", System.Diagnostics.PerformanceCounterType.RateOfCountsPerSecond32));
            counterCreationData.Add(new System.Diagnostics.CounterCreationData(CounterPPS, "", System.Diagnostics.PerformanceCounterType.RateOfCountsPerSecond32));
            // An AverageTimer32 counter reads its base from the counter added directly after it,
            // so the AverageBase entry must stay immediately next in this collection.
            counterCreationData.Add(new System.Diagnostics.CounterCreationData(CounterAvgSendFrame, "", System.Diagnostics.PerformanceCounterType.AverageTimer32));
            counterCreationData.Add(new System.Diagnostics.CounterCreationData(CounterAvgSendFrameBase, "", System.Diagnostics.PerformanceCounterType.AverageBase));

            // Throws InvalidOperationException if the category already exists. MultiInstance is
            // needed because each device is a separate instance.
            System.Diagnostics.PerformanceCounterCategory.Create(CategoryName, CategoryHelp, System.Diagnostics.PerformanceCounterCategoryType.MultiInstance, counterCreationData);

            SetLargeFileMappingSize();       
        }

        /// <summary>
        /// Creates the FPS counter.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateFpsCounter(string deviceName, Guid deviceId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPS, deviceName, deviceId);
        }

        /// <summary>
        /// Creates the package per second counter.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreatePackagePerSecondCounter(string deviceName, Guid deviceId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterPPS, deviceName, deviceId);
        }

        /// <summary>
        /// Creates the average send frame.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateAverageSendFrame(string deviceName, Guid deviceId)
		{
			// The initial value of 0 starts the timer sum at zero, matching the base counter
			// below.
			return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgSendFrame, deviceName, 0, deviceId);
		}

        /// <summary>
        /// Creates the average send frame base.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateAverageSendFrameBase(string deviceName, Guid deviceId)
		{
			// Also starts at 0, so the average begins from an empty sum and an empty count.
			return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterAvgSendFrameBase, deviceName, 0, deviceId);
		}
        #endregion
    }
}
