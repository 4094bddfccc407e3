using System.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Each Recording Server will have information about each database stored on pc.
    /// Since a Recorder may have many databases it will be tracking statitics about database usage.
    /// Only local databases are tracked, so any mounted (or other configured databases with remote values)
    /// network database are not tracked here.
    /// </summary>
    public sealed class RecorderDatabaseDiskPerformance : VideoOS.Utilities.Diagnostics.PerformanceCounterCategoryBase
    {
        /// <summary>
        /// Windows identifies the category by this name. Renaming it creates a separate category.
        /// </summary>
        private const string Category = @"VideoOS Recording Server Database Disk";
        private const string CategoryHelp = @"Category help";

        private const string CounterMediaDataBytes = @"Media Data Bytes";
        private const string CounterOtherDataBytes = @"Other Data Bytes";
        private const string CounterFreeBytes = @"Free Bytes";

        /// <summary>
        /// Initializes the performance counters objects.
        /// </summary>
        public RecorderDatabaseDiskPerformance()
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
            // Byte counts use 64-bit counters because disk sizes exceed the 32-bit range. For
            // example, 2 TB is 2,199,023,255,552 bytes, far above 4,294,967,295.
            CounterCreationDataCollection ccdc = new CounterCreationDataCollection(
                        new[]
                    {
                        new CounterCreationData(CounterMediaDataBytes, @"Media data usage per disk in bytes", PerformanceCounterType.NumberOfItems64),
                        new CounterCreationData(CounterOtherDataBytes, @"Other data usage per disk in bytes", PerformanceCounterType.NumberOfItems64),
                        new CounterCreationData(CounterFreeBytes, @"Free space in bytes", PerformanceCounterType.NumberOfItems64)
                    });

            // Throws InvalidOperationException if the category already exists. MultiInstance gives
            // one instance per local drive.
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, ccdc);
        }

        /// <summary>
        /// Create a counter for occupied disk space
        /// </summary>
        /// <param name="instanceName">instance is the device a storage of owfs is located on i.e. "c:\"</param>
        /// <returns>PerformanceCounterHelper</returns>
        public static PerformanceCounterHelper CreateMediaDataBytesCounter(string instanceName)
        {
            // No id is passed, unlike the device and failover counters. The drive name alone, such
            // as "c:\", identifies the instance.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterMediaDataBytes, instanceName);
        }

        /// <summary>
        /// Create a counter for occupied disk space
        /// </summary>
        /// <param name="instanceName">instance is the device a storage of owfs is located on i.e. "c:\"</param>
        /// <returns>PerformanceCounterHelper</returns>
        public static PerformanceCounterHelper CreateOtherDataBytesCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterOtherDataBytes, instanceName);
        }

        /// <summary>
        /// Create a counter for free disk space
        /// </summary>
        /// <param name="instanceName">instance is the device a storage of owfs is located on i.e. "c:\"</param>
        /// <returns>PerformanceCounterHelper</returns>
        public static PerformanceCounterHelper CreateFreeBytesCounter(string instanceName)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterFreeBytes, instanceName);
        }
    }
}
