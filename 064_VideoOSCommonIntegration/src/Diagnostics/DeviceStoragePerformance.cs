using System;
using VideoOS.Utilities.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// Device storage performance counter set.
    /// </summary>
    public sealed class DeviceStoragePerformance : PerformanceCounterCategoryBase
    {
        #region private category and counter constants
        /// <summary>
        /// A separate category from "VideoOS Recording Server Storage", although both use the
        /// counter name "Used Bytes".
        /// </summary>
        private const string Category = "VideoOS Recording Server Device Storage";
        private const string CategoryHelp = "Category help";
        private const string CounterUsedBytes = "Used Bytes";
        #endregion private category and counter constants


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceStoragePerformance"/> class.
        /// </summary>
        public DeviceStoragePerformance()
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
            // NumberOfItems64 shows the raw byte count as set, per device instance.
            var counterCreationData = new System.Diagnostics.CounterCreationDataCollection(new System.Diagnostics.CounterCreationData[]
                {
                    new System.Diagnostics.CounterCreationData(
                        CounterUsedBytes,
                        "Bytes used per device",
                        System.Diagnostics.PerformanceCounterType.NumberOfItems64)
                });

            // Throws InvalidOperationException if the category already exists. MultiInstance is
            // needed because each device is a separate instance.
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
            // Returns null if the counter cannot be opened, for example when the category has not
            // been created.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, CounterUsedBytes, instanceName, deviceId);
        }
        #endregion
    }
}
