using System;

using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Storage archive performance counters for the recording server.
    /// </summary>
    public sealed class ArchiveStoragePerformance : PerformanceCounterCategoryBase
    {
        #region private category and counter constants
        /// <summary>
        /// Must match the category passed to CreatePerformanceCounterHelper below, and the category
        /// must be created before any counter is opened.
        /// </summary>
        private const string Category = "VideoOS Recording Server Storage Archive";
        private const string CategoryHelp = "Category help";
        private const string ArchiveAvailable = "ArchiveAvailable";
        #endregion private category and counter constants

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStoragePerformance"/> class.
        /// </summary>
        public ArchiveStoragePerformance()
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
            // NumberOfItems64 holds the value exactly as written, so a flag such as 0 or 1 can be
            // stored through RawValue.
            var counterCreationData = new System.Diagnostics.CounterCreationDataCollection(new System.Diagnostics.CounterCreationData[]
                {
                new System.Diagnostics.CounterCreationData(ArchiveAvailable, "Determines if archive is available", System.Diagnostics.PerformanceCounterType.NumberOfItems64)
            });

            // Throws InvalidOperationException if the category already exists. MultiInstance is
            // needed because each archive is a named instance.
            System.Diagnostics.PerformanceCounterCategory.Create(CategoryName, CategoryHelp, System.Diagnostics.PerformanceCounterCategoryType.MultiInstance, counterCreationData);
            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates the archive available counter.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateArchiveAvailableCounter(string instanceName, Guid deviceId)
        {
            // The instance name becomes the name, a space and "[deviceId]", so names longer than
            // 85 characters are cut with "...".
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, ArchiveAvailable, instanceName, deviceId);
        }
        #endregion
    }
}
