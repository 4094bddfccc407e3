using System;

using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Database storage performance counters.
    /// </summary>
    public sealed class DatabaseStoragePerformance : PerformanceCounterCategoryBase
    {
        #region private category and counter constants
        /// <summary>
        /// Must match the category passed to CreatePerformanceCounterHelper below, and the category
        /// must exist before any counter is opened.
        /// </summary>
        private const string Category = "VideoOS Recording Server Storage Database";
        private const string CategoryHelp = "Category help";
        private const string DatabaseAvailable = "DatabaseAvailable";
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseStoragePerformance"/> class.
        /// </summary>
        public DatabaseStoragePerformance()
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
            // NumberOfItems64 holds the value exactly as written, so an availability value set
            // through RawValue is shown unchanged.
            var counterCreationData = new System.Diagnostics.CounterCreationDataCollection(new System.Diagnostics.CounterCreationData[]
                {
                new System.Diagnostics.CounterCreationData(DatabaseAvailable, "Determines if database is available", System.Diagnostics.PerformanceCounterType.NumberOfItems64)
            });

            // Throws InvalidOperationException if the category already exists. MultiInstance is
            // needed because each database is a named instance.
            System.Diagnostics.PerformanceCounterCategory.Create(CategoryName, CategoryHelp, System.Diagnostics.PerformanceCounterCategoryType.MultiInstance, counterCreationData);
            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates the database available counter.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateDatabaseAvailableCounter(string instanceName, Guid deviceId)
        {
            // The device id is appended as "[id]", which limits the name part to 85 characters
            // before it is cut with "...".
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, DatabaseAvailable, instanceName, deviceId);
        }
        #endregion
    }
}
