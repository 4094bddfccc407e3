/*
 * Registers a multi-instance counter category with one 64-bit counter for database availability,
 * and opens that counter for a named instance tied to a device id. The counter can only be opened
 * once CreateCategory has registered the category on the machine. Registration and the factory
 * share the same constants, which keeps the names they use identical.
 */
using System;
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Provider for database storage performance counters.
    /// </summary>
    public sealed class DatabaseStoragePerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// This single name is used for the category's registration, for the CategoryName override
        /// and for every counter the factory opens. Create fails if a category with this name is
        /// already present.
        /// </summary>
        private const string Category = @"VideoOS Recording Server Storage Database";
        /// <summary>
        /// Supplied as the category's help text to PerformanceCounterCategory.Create.
        /// </summary>
        private const string CategoryHelp = "Category help";
        /// <summary>
        /// The counter name is looked up within this category only. Counters added to a category in
        /// one Create call cannot be extended later, so any new counter means recreating the whole
        /// category.
        /// </summary>
        private const string DatabaseAvailable = @"DatabaseAvailable";

        /// <inheritdoc />
        public override string CategoryName
        {
            get { return DatabaseStoragePerformance.Category; }
        }

        /// <inheritdoc />
        public override void CreateCategory()
        {
            // Create the collection of counters
            CounterCreationDataCollection perfAll = new CounterCreationDataCollection(
                                                                                      new CounterCreationData[]
                                                                                      {
                                                                                          new CounterCreationData(DatabaseStoragePerformance.DatabaseAvailable, "Determines if database is available", PerformanceCounterType.NumberOfItems64)
                                                                                      });

            // Create the category.
            PerformanceCounterCategory.Create(
                                              DatabaseStoragePerformance.Category,
                                              DatabaseStoragePerformance.CategoryHelp,
                                              PerformanceCounterCategoryType.MultiInstance,
                                              perfAll);

            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates a counter used for tracking if a database within a storage archive is available
        /// </summary>
        public static PerformanceCounterHelper CreateDatabaseAvailableCounter(string instanceName, Guid deviceId)
        {
            // Each call opens the counter for one instance. Two storages reported under the same
            // instance name would write to the same value.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(DatabaseStoragePerformance.Category, DatabaseStoragePerformance.DatabaseAvailable, instanceName, new[] { deviceId });
        }
    }
}
