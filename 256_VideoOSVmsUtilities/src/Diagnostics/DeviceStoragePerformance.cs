/*
 * Registers a multi-instance category holding one 64-bit "Used Bytes" counter per device, and
 * opens it for a given instance name and device id. CreateCategory has to succeed on the machine
 * first, since the counter only exists once its category is registered. Registration and the
 * factory read the same constants, so the names they use always match.
 */
using System;
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Provider for storage performance counters related to devices.
    /// </summary>
    public sealed class DeviceStoragePerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// Shared by registration, CategoryName and the factory call. Create throws if a category
        /// already carries this name.
        /// </summary>
        private const string Category = @"VideoOS Recording Server Device Storage";
        /// <summary>
        /// Handed to Create as the category's help text.
        /// </summary>
        private const string CategoryHelp = "Category help";
        /// <summary>
        /// StoragePerformance registers a counter with this same name, which is allowed because
        /// counter names only have to be unique within their own category.
        /// </summary>
        private const string CounterUsedBytes = @"Used Bytes";

        /// <inheritdoc />
        public override string CategoryName
        {
            get { return DeviceStoragePerformance.Category; }
        }

        /// <inheritdoc />
        public override void CreateCategory()
        {
            // Create the collection of counters
            CounterCreationDataCollection perfAll = new CounterCreationDataCollection(
                                                                                      new CounterCreationData[]
                                                                                      {
                                                                                          new CounterCreationData(DeviceStoragePerformance.CounterUsedBytes, "Bytes used per device", PerformanceCounterType.NumberOfItems64)
                                                                                      });

            // Create the category.
            PerformanceCounterCategory.Create(
                                              DeviceStoragePerformance.Category,
                                              DeviceStoragePerformance.CategoryHelp,
                                              PerformanceCounterCategoryType.MultiInstance,
                                              perfAll);

            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates a counter used for tracking the used bytes for a particular device within a storage are
        /// </summary>
        public static PerformanceCounterHelper CreateUsedBytesCounter(string instanceName, Guid deviceId)
        {
            // NumberOfItems64 shows the raw value as written. A device holding 3,000,000,000 bytes
            // therefore reads back as that exact number, beyond what a 32-bit counter could hold.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(DeviceStoragePerformance.Category, DeviceStoragePerformance.CounterUsedBytes, instanceName, new[] { deviceId });
        }
    }
}
