/*
 * Registers a multi-instance category with one 64-bit "Used Bytes" counter per archive storage,
 * and opens it for a given instance name and device id. The category must be registered on the
 * machine before the factory can open the counter. Both paths read the same private constants,
 * which keeps the names identical.
 */
using System;
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Provider for storage performance counters.
    /// </summary>
    public sealed class StoragePerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// Shared by CategoryName, CreateCategory and the factory. Create throws if a category by
        /// this name already exists.
        /// </summary>
        private const string Category = @"VideoOS Recording Server Storage";
        private const string CategoryHelp = "Category help";
        /// <summary>
        /// DeviceStoragePerformance uses the same counter name in a different category, so the two
        /// values never collide.
        /// </summary>
        private const string CounterUsedBytes = @"Used Bytes";

        /// <inheritdoc />
        public override string CategoryName
        {
            get { return StoragePerformance.Category; }
        }

        /// <inheritdoc />
        public override void CreateCategory()
        {
            // Create the collection of counters
            CounterCreationDataCollection perfAll = new CounterCreationDataCollection(
                                                                                      new CounterCreationData[]
                                                                                      {
                                                                                          new CounterCreationData(StoragePerformance.CounterUsedBytes, "Bytes used per archive storage", PerformanceCounterType.NumberOfItems64)
                                                                                      });

            // Create the category.
            PerformanceCounterCategory.Create(
                                              StoragePerformance.Category,
                                              StoragePerformance.CategoryHelp,
                                              PerformanceCounterCategoryType.MultiInstance,
                                              perfAll);

            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates a counter used for tracking the used bytes in a storage area
        /// </summary>
        public static PerformanceCounterHelper CreateUsedBytesCounter(string instanceName, Guid deviceId)
        {
            // Each instance name gets its own 64-bit value, large enough for byte counts past four
            // gigabytes.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(StoragePerformance.Category, StoragePerformance.CounterUsedBytes, instanceName, new[] { deviceId});
        }
    }
}
