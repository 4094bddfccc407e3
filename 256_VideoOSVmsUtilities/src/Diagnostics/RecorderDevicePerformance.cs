/*
 * Registers a category holding two 64-bit counters per device, a recording frame-rate percentage
 * and a numeric device state, and opens either one for a named instance tagged with the device id.
 * Both counters are NumberOfItems64, so readers see the raw integer written to them rather than a
 * computed rate. The percentage factory passes an extra 100 to the helper, which the state factory
 * does not.
 */
using System;
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Provider for device performance counters.
    /// </summary>
    public sealed class RecorderDevicePerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// The category name is shared by CategoryName, registration and both factories. Create
        /// throws if a category with this name already exists.
        /// </summary>
        private const string Category = @"VideoOS Recording Server Device";
        private const string CategoryHelp = "Category help";
        private const string CounterRecordingFpsPercentage = @"Media/sec perc";
        /// <summary>
        /// Shown with the counter in monitoring tools. Because the counter is a plain integer
        /// count, a stream recording 12 of an expected 15 frames per second would appear as 80.
        /// </summary>
        private const string CounterRecordingFpsPercentageHelp = @"Shows the percentage of recorded frames based on the expected framerate from the camera and the potential sub-sampling. If more than one stream is recording for a device, the value will be the lowest of the values of all the recording streams. ";
        private const string CounterDeviceState = @"State";
        /// <summary>
        /// This numbering is the only description of the state values in this code. Whatever writes
        /// the State counter has to use the same numbers for readers to decode them.
        /// </summary>
        private const string CounterDeviceStateHelp = @"Performance counter reflecting the device state. Possible values are: 0 (Unknown); 1 (Started); 2 (Stopped); 3 (DbRepair); 4 (Overflow); 5 (WriteDbError); 6 (LicenseError); 7 (ConnectionError)";

        /// <inheritdoc />
        public override string CategoryName
        {
            get { return RecorderDevicePerformance.Category; }
        }

        /// <inheritdoc />
        public override void CreateCategory()
        {
            // Create the collection of counters
            CounterCreationDataCollection perfAll = new CounterCreationDataCollection();

            // Unlike the other counters in this code, each counter here is registered with its own
            // help constant instead of a shared placeholder.
            perfAll.Add(new CounterCreationData(RecorderDevicePerformance.CounterRecordingFpsPercentage, CounterRecordingFpsPercentageHelp, PerformanceCounterType.NumberOfItems64));
            perfAll.Add(new CounterCreationData(RecorderDevicePerformance.CounterDeviceState, CounterDeviceStateHelp, PerformanceCounterType.NumberOfItems64));

            // Create the category.
            PerformanceCounterCategory.Create(
                                              RecorderDevicePerformance.Category,
                                              RecorderDevicePerformance.CategoryHelp,
                                              PerformanceCounterCategoryType.MultiInstance,
                                              perfAll);

            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates a counter that reports the percentage of recorded frames for a device.
        /// </summary>
        public static PerformanceCounterHelper CreateRecordingFpsPercentageCounter(string instanceName, Guid deviceId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDevicePerformance.Category, RecorderDevicePerformance.CounterRecordingFpsPercentage, instanceName, 100, new[] { deviceId });
        }

        /// <summary>
        /// Creates a counter that reports the state of a device.
        /// </summary>
        public static PerformanceCounterHelper CreateDeviceStatusCounter(string instanceName, Guid deviceId)
        {
            // The instance name and device id go to the helper, which opens the State counter for
            // that one device.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDevicePerformance.Category, RecorderDevicePerformance.CounterDeviceState, instanceName, new[] { deviceId });
        }
    }
}
