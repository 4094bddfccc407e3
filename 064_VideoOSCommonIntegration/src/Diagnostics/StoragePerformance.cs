using System;

using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{

    /// <summary>
    /// Storage performance counters for the recording server.
    /// </summary>
    public sealed class StoragePerformance : PerformanceCounterCategoryBase
    {
        #region private category and counter constants
        /// <summary>
        /// Must match the category passed to CreatePerformanceCounterHelper below; counters cannot
        /// be opened in a category that has not been created.
        /// </summary>
        private const string Category = "VideoOS Recording Server Storage";
        private const string CategoryHelp = "Category help";
        private const string CounterUsedBytes = "Used Bytes";
        #endregion


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="StoragePerformance"/> class.
        /// </summary>
        public StoragePerformance()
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
            // NumberOfItems64 shows the raw value as set, which suits a byte total written through
            // RawValue.
            var counterCreationData = new System.Diagnostics.CounterCreationDataCollection(new System.Diagnostics.CounterCreationData[]
                {
                    new System.Diagnostics.CounterCreationData(
                        CounterUsedBytes,
                        "Bytes used per archive storage",
                        System.Diagnostics.PerformanceCounterType.NumberOfItems64)
                });

            // PerformanceCounterCategory.Create throws InvalidOperationException if the category
            // already exists. MultiInstance is required because every counter is opened with an
            // instance name.
            System.Diagnostics.PerformanceCounterCategory.Create(CategoryName, CategoryHelp, System.Diagnostics.PerformanceCounterCategoryType.MultiInstance, counterCreationData);
            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Creates the used bytes counter.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public static PerformanceCounterHelper CreateUsedBytesCounter(string instanceName, Guid deviceId)
        {
            // The device id is added as a 38-character suffix, which leaves 85 characters for the
            // name before it is cut.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterUsedBytes, instanceName, deviceId);
        }
        #endregion
    }
}
