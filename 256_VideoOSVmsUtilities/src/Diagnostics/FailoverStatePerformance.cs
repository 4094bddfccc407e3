/*
 * Registers a multi-instance Windows performance counter category with two 64-bit item counters,
 * "Started" and "Error State". It hands out writable instances of them through
 * PerformanceCounterHelper, each tagged with a failover Guid. CreateCategory has to succeed before
 * the factories yield live counters. If the category is missing, the helper is still returned but
 * holds no counter, so its reads give 0 and its writes do nothing.
 */
using System;
using System.Diagnostics;

namespace VideoOS.Vms.Utilities.Diagnostics
{
    /// <summary>
    /// Failover state performance
    /// </summary>
    public sealed class FailoverStatePerformance : PerformanceCounterCategoryBase
    {
        /// <summary>
        /// CategoryName and the static factories both use this constant, so the category that is
        /// created and the counters opened later always agree.
        /// </summary>
        private const string Category = "VideoOS Failover State";
        private const string CategoryHelp = "Category help";
        private const string FailoverStarted = "Started";
        private const string FailoverErrorState = "Error State";

        public override string CategoryName
        {
            get { return Category; }
        }

        public override void CreateCategory()
        {
            var data = new CounterCreationDataCollection(new[]
                                                             {
                                                                 new CounterCreationData(
                                                                     FailoverStarted, 
                                                                     "Determines if failover started",
                                                                     PerformanceCounterType.NumberOfItems64),
                                                                 new CounterCreationData(
                                                                     FailoverErrorState, 
                                                                     "Shows error state of the failover server",
                                                                     PerformanceCounterType.NumberOfItems64)
                                                             });


            // Create throws InvalidOperationException when the category already exists, so an
            // existing one must be removed with DeleteCategory first.
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, data);
            // Writes FileMappingSize 0x100000 (1 MB) under HKLM
            // Services\<CategoryName>\Performance, which needs write access to that registry hive.
            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Create new instance of failover started counter
        /// </summary>
        /// <param name="instanceName">Instance name of failover started counter</param>
        /// <param name="failoverId">Failover Guid</param>
        /// <returns>Instance of failover started counter</returns>
        public static PerformanceCounterHelper CreateFailoverStartedCounter(string instanceName, Guid failoverId)
        {
            // The Guid becomes a "[guid]" suffix of 38 characters. If "name [guid]" would exceed
            // 127 characters, the name is cut to 85 characters plus "...", giving 85 + 3 + 1 + 38
            // = 127.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, FailoverStarted, instanceName, failoverId);
        }

        /// <summary>
        /// Create new instance of failover error counter
        /// </summary>
        /// <param name="instanceName">Instance name of failover error counter</param>
        /// <param name="failoverId">Failover Guid</param>
        /// <returns>Instance of failover error counter</returns>
        public static PerformanceCounterHelper CreateFailoverErrorStateCounter(string instanceName, Guid failoverId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, FailoverErrorState, instanceName, failoverId);
        }
    }
}
