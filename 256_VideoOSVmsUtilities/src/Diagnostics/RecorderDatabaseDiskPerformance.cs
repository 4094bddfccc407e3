/*
 * Registers a multi-instance counter category with three 64-bit byte counts per disk (media data,
 * other data and free space) and opens each of them by instance name. The three factory methods
 * differ only in the counter name they pass. Unlike the device-based providers, they pass no
 * device id, just the caller's instance name. Readers can line the three values up for one disk
 * only when all three are opened with the same instance name string. For example, 40 GB of media,
 * 5 GB of other data and 55 GB free would then show as one instance's full picture.
 */
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Provider for recorder database disk performance counters.
    /// </summary>
    public sealed class RecorderDatabaseDiskPerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// The category is registered and opened under this one name. Create throws if a category
        /// with this name is already present, so registration has to run once per machine, or after
        /// the old category has been deleted.
        /// </summary>
        private const string Category = "VideoOS Recording Server Database Disk";
        /// <summary>
        /// Passed as the category's help text when it is created.
        /// </summary>
        private const string CategoryHelp = "Category help";
        /// <summary>
        /// The three counter names here are registered together in a single Create call. A counter
        /// cannot be added to an existing category, so adding one later means deleting and
        /// recreating the whole category.
        /// </summary>
        private const string CounterMediaDataBytes = "Media Data Bytes";
        private const string CounterOtherDataBytes = "Other Data Bytes";
        private const string CounterFreeBytes = "Free Bytes";

        /// <inheritdoc />
        public override string CategoryName
        {
            get { return RecorderDatabaseDiskPerformance.Category; }
        }

        /// <inheritdoc />
        public override void CreateCategory()
        {
            // Create the collection of counters
            CounterCreationDataCollection perfAll = new CounterCreationDataCollection(
                                                                                      new CounterCreationData[]
                                                                                      {
                                                                                          new CounterCreationData(RecorderDatabaseDiskPerformance.CounterMediaDataBytes, "Media data usage per disk in bytes", PerformanceCounterType.NumberOfItems64),
                                                                                          new CounterCreationData(RecorderDatabaseDiskPerformance.CounterOtherDataBytes, "Other data usage per disk in bytes", PerformanceCounterType.NumberOfItems64),
                                                                                          new CounterCreationData(RecorderDatabaseDiskPerformance.CounterFreeBytes, "Free space in bytes", PerformanceCounterType.NumberOfItems64)
                                                                                      });

            // Create the category.
            PerformanceCounterCategory.Create(
                                              RecorderDatabaseDiskPerformance.Category,
                                              RecorderDatabaseDiskPerformance.CategoryHelp,
                                              PerformanceCounterCategoryType.MultiInstance,
                                              perfAll);
        }

        /// <summary>
        /// Creates a counter used for tracking the number of bytes allocate to media data.
        /// </summary>
        public static PerformanceCounterHelper CreateMediaDataBytesCounter(string instanceName)
        {
            // The instance name is passed through unchanged. Values exist per instance, so each
            // disk needs its own name, or two disks would overwrite one value.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabaseDiskPerformance.Category, RecorderDatabaseDiskPerformance.CounterMediaDataBytes, instanceName);
        }

        /// <summary>
        /// Creates a counter used for tracking the number of bytes allocate to non-media data.
        /// </summary>
        public static PerformanceCounterHelper CreateOtherDataBytesCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabaseDiskPerformance.Category, RecorderDatabaseDiskPerformance.CounterOtherDataBytes, instanceName);
        }

        /// <summary>
        /// Creates a counter used for tracking the amount of free (unallocated) space.
        /// </summary>
        public static PerformanceCounterHelper CreateFreeBytesCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(RecorderDatabaseDiskPerformance.Category, RecorderDatabaseDiskPerformance.CounterFreeBytes, instanceName);
        }
    }
}
