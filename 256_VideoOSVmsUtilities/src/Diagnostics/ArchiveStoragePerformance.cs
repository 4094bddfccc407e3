/*
 * Registers a Windows performance counter category that holds a single 64-bit availability
 * counter, and hands out per-instance handles to that counter. CreateCategory must have run on the
 * machine before CreateArchiveAvailableCounter can open anything, because the counter only exists
 * once its category is registered. Both methods read the same private constants, so the registered
 * names and the opened names stay in step.
 */
using System;
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Provider for archive storage performance counters.
    /// </summary>
    public sealed class ArchiveStoragePerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// CategoryName, CreateCategory and the factory all use this name.
        /// PerformanceCounterCategory.Create throws if a category with this name already exists, so
        /// registration runs only when the category is absent.
        /// </summary>
        private const string Category = @"VideoOS Recording Server Storage Archive";
        /// <summary>
        /// Passed as the category's help text when the category is registered.
        /// </summary>
        private const string CategoryHelp = "Category help";
        /// <summary>
        /// The same name is used when the counter is registered and when it is opened. Renaming it
        /// means deleting and recreating the category that is already registered.
        /// </summary>
        private const string ArchiveAvailable = @"ArchiveAvailable";

        /// <inheritdoc />
        public override string CategoryName
        {
            get { return ArchiveStoragePerformance.Category; }
        }

        /// <inheritdoc />
        public override void CreateCategory()
        {
            // Create the collection of counters
            CounterCreationDataCollection perfAll = new CounterCreationDataCollection(
                                                                                      new CounterCreationData[]
                                                                                      {
                                                                                          new CounterCreationData(ArchiveStoragePerformance.ArchiveAvailable, "Determines if archive is available", PerformanceCounterType.NumberOfItems64)
                                                                                      });

            // Create the category.
            PerformanceCounterCategory.Create(
                                              ArchiveStoragePerformance.Category,
                                              ArchiveStoragePerformance.CategoryHelp,
                                              PerformanceCounterCategoryType.MultiInstance,
                                              perfAll);

            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates a counter used for tracking if a storage archive is available
        /// </summary>
        public static PerformanceCounterHelper CreateArchiveAvailableCounter(string instanceName, Guid deviceId)
        {
            // The instance name is passed on unchanged, and the device id goes in a one-element
            // array. Because the category is multi-instance, each distinct instance name gets its
            // own value.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(ArchiveStoragePerformance.Category, ArchiveStoragePerformance.ArchiveAvailable, instanceName, new[] { deviceId });
        }
    }
}
