using System;
using System.Globalization;
using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Driver performance counters for the recording server.
    /// </summary>
	public sealed class DriverPerformance : PerformanceCounterCategoryBase
	{
        /// <summary>
        /// Gets or sets the recorder instance.
        /// </summary>
        /// <value>
        /// The recorder instance.
        /// </value>
        public static int RecorderInstance { get; set; }

        #region private category and counter constants
        /// <summary>
        /// Must match the category used by all the factory methods below.
        /// </summary>
        private const string Category = "VideoOS Recording Server Drivers";
        private const string CategoryHelp = "Category help";
        private const string CounterFPS = "Media/sec";
        private const string CounterFPSPercent = "Media/sec perc";
        private const string CounterBps = "Bytes/sec";
        /// <summary>
        /// A single shared total instance per recorder, with no id suffix.
        /// </summary>
        private const string TotalInstanceName = "_Total";
        #endregion


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DriverPerformance"/> class.
        /// </summary>
        public DriverPerformance()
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
            // Added in the same category as CounterBps and CounterFPSPercent; none of them has a
            // base counter, so the order is free.
            counterCreationData.Add(new System.Diagnostics.CounterCreationData(CounterFPS, "", System.Diagnostics.PerformanceCounterType.RateOfCountsPerSecond32));
            counterCreationData.Add(new System.Diagnostics.CounterCreationData(CounterBps, "", System.Diagnostics.PerformanceCounterType.RateOfCountsPerSecond64));
            counterCreationData.Add(new System.Diagnostics.CounterCreationData(CounterFPSPercent, "", System.Diagnostics.PerformanceCounterType.RateOfCountsPerSecond32));

            System.Diagnostics.PerformanceCounterCategory.Create(CategoryName, CategoryHelp, System.Diagnostics.PerformanceCounterCategoryType.MultiInstance, counterCreationData);
            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates the FPS counter total.
        /// </summary>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateFpsCounterTotal()
        {
            var instanceName = TotalInstanceName;
            // Zero keeps the plain "_Total"; any other value is appended in parentheses.
            if (RecorderInstance != 0)
            {
                // CreateInstanceName turns the parentheses into braces, so recorder instance 2
                // ends up as "_Total {2}".
                instanceName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})",
                    TotalInstanceName, RecorderInstance);
            }
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPS, instanceName);
        }

        /// <summary>
        /// Creates the FPS counter.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="streamName">Name of the stream.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateFpsCounter(string deviceName, string streamName, Guid deviceId)
		{
            // The id is part of the name text and not an id suffix, so a name over 127 characters
            // is cut with "..." and can lose part of the id.
            var instanceName = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPS, instanceName);
		}

        /// <summary>
        /// Creates the FPS percentage counter.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateFpsPercentCounter(string deviceName, Guid deviceId)
		{
			// Here the id goes through the id path and always survives in full, while the device
			// name is cut to 85 characters.
			return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFPSPercent, deviceName, deviceId);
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
        /// Creates the BPS counter.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="streamName">Name of the stream.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateBpsCounter(string deviceName, string streamName, Guid deviceId)
		{
            // Same layout as the stream-specific FPS counter, so the FPS and byte counters for one
            // stream share an instance name.
            var instanceName = string.Format(CultureInfo.InvariantCulture, "{0} [{1} - {2}]", deviceName, streamName, deviceId);
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterBps, instanceName);
		}

        /// <summary>
        /// Creates the bps counter total.
        /// </summary>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateBpsCounterTotal()
        {
            // Uses the same total naming as CreateFpsCounterTotal.
            var instanceName = TotalInstanceName;
            if (RecorderInstance != 0)
            {
                instanceName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})",
                    TotalInstanceName, RecorderInstance);
            }
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterBps, instanceName);
        }

        /// <summary>
        /// Creates the BPS counter.
        /// </summary>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateBpsCounter(string deviceName, Guid deviceId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterBps, deviceName, deviceId);
        }
        #endregion
    }
}
