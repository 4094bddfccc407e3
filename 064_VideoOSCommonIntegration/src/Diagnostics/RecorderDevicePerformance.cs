using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// The performance counter that is created and updated in the
    /// VideoOS.Recorder.Service process since this process has all or
    /// most of the information needed to update status of device in hardwards.
    /// </summary>
    public sealed class RecorderDevicePerformance : VideoOS.Utilities.Diagnostics.PerformanceCounterCategoryBase
    {
        /// <summary>
        /// Windows identifies the category by this name. Renaming it creates a separate category,
        /// and existing readers lose track of the counters.
        /// </summary>
        private const string Category = @"VideoOS Recording Server Device";
        private const string CategoryHelp = @"Category help";

        private const string CounterRecordingFpsPercentage = @"Media/sec perc";
        private const string CounterDeviceState = @"State";

        /// <summary>
        /// Initializes the performance counters object
        /// </summary>
        public RecorderDevicePerformance()
        {
        }

        /// <summary>
        /// OVERRIDE
        /// </summary>
        public override string CategoryName
        {
            get { return Category; }
        }

        /// <summary>
        /// OVERRIDE Creates all the counters for the category.
        /// </summary>
        public override void CreateCategory()
        {
            CounterCreationDataCollection ccdc = new CounterCreationDataCollection();

            // RateOfCountsPerSecond32 shows the change between two samples divided by the seconds
            // between them, not the raw value. For example, a raw count going from 100 to 350 over
            // 10 seconds reads as 25.
            ccdc.Add(new CounterCreationData(CounterRecordingFpsPercentage, @"", PerformanceCounterType.RateOfCountsPerSecond32));
            // NumberOfItems64 shows the raw value as last set.
            ccdc.Add(new CounterCreationData(CounterDeviceState, @"", PerformanceCounterType.NumberOfItems64));

            // Throws InvalidOperationException if the category already exists. MultiInstance
            // allows one instance per device or channel.
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, ccdc);

            // Runs only after Create has succeeded.
            SetLargeFileMappingSize();
        }

        /// <summary>
        /// CreateRecordingFpsPercentageCounter becomes first invoked in the Vide.Recorder.Service process.
        /// The method is created so the implementation still is secret in the Device Driver.
        /// </summary>
        /// <param name="instanceName">Instance name maybe composed as: 
        /// hardwareName + @"-" + deviceId.
        /// If more than one channel is used then one PerformanceCounterHelper should be supplied
        /// for each used channel.
        /// </param>
        /// <param name="deviceId">id of the device, Id is used to get the cwid when calling RefreshLoophole.
        /// Make sure to use a real Id, if the Id is an artificial id then the results are undefined</param>
        /// <returns>PerformanceCounterHelper</returns>
        /// <exception cref="InvalidOperationException">instanceName or deviceId are null.</exception>
        public static PerformanceCounterHelper CreateRecordingFpsPercentageCounter(string instanceName, Guid deviceId)
        {
            // Each channel needs its own instance name, because two helpers with the same name
            // write the same instance.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(
                Category,
                CounterRecordingFpsPercentage,
                instanceName,
                deviceId);
        }

        /// <summary>
        /// CounterDeviceState becomes first invoked in the Vide.Recorder.Service process.
        /// If more than one channel is used, then the Device Driver implmenentation must
        /// ensure that a single channel will represent the status for the entire hardware,
        /// since only one Counter Instance should be created for each hardware.
        /// </summary>
        /// <param name="instanceName">Instance name maybe composed as: 
        /// hardwareName + @"-" + deviceId.
        /// The deviceId is only used to ensure the counter is tracking and updating the correct counter.
        /// </param>
        /// <param name="deviceId">id of the device, Id is used to get the cwid when calling RefreshLoophole.
        /// Make sure to use a real Id, if the Id is an artificial id then the results are undefined</param>
        /// <returns>PerformanceCounterHelper</returns>
        /// <exception cref="InvalidOperationException">instanceName or deviceId are null.</exception>
        public static PerformanceCounterHelper CreateDeviceStatusCounter(string instanceName, Guid deviceId)
        {
            // Only one instance per hardware should exist for this counter, so the name must not
            // vary by channel.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(
                Category,
                CounterDeviceState,
                instanceName,
                deviceId);
        }
    }
}
