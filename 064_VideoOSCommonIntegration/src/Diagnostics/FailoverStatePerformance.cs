using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Diagnostics
{
    /// <summary>
    /// The performance counter that may show some state of the Failover server
    /// </summary>
    public sealed class FailoverStatePerformance : VideoOS.Utilities.Diagnostics.PerformanceCounterCategoryBase
    {
        /// <summary>
        /// Windows identifies the category by this name. Changing it creates a separate category,
        /// and readers looking for the old one find nothing.
        /// </summary>
        private const string Category = @"VideoOS Failover State";
        private const string CategoryHelp = @"Category help";

        /// <summary>
        /// These names are used both when creating the category and when creating counter helpers,
        /// which keeps both sides in step.
        /// </summary>
        private const string FailoverStarted = @"Started";
        private const string FailoverErrorState = @"Error State";

        /// <summary>
        /// Initializes the performance counters object
        /// </summary>
        public FailoverStatePerformance()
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
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        /// <exception cref="NotImplementedException"></exception>
        /// <exception cref="NotSupportedException"></exception>
        /// <exception cref="System.ComponentModel.Win32Exception"></exception>
        public override void CreateCategory()
        {
            // NumberOfItems64 shows the raw 64-bit value as last set, not a rate.
            CounterCreationDataCollection ccdc = new CounterCreationDataCollection(
                    new[]
                    {
                        new CounterCreationData(FailoverStarted, @"Determines if failover started", PerformanceCounterType.NumberOfItems64),
                        new CounterCreationData(FailoverErrorState, @"Shows error state of the failover server", PerformanceCounterType.NumberOfItems64)
                    });
            // Throws InvalidOperationException if the category already exists, and needs rights to
            // write the performance counter registry. MultiInstance lets each failover server keep
            // its own instance.
            PerformanceCounterCategory.Create(CategoryName, CategoryHelp, PerformanceCounterCategoryType.MultiInstance, ccdc);

            // Runs only after Create has succeeded.
            SetLargeFileMappingSize();
        }

        /// <summary>
        /// Created an instance of a counter that may determine if the failover started.
        /// </summary>
        /// <param name="instanceName">Name of the Failover server,  use the following to get it:
        /// string instance =
        /// PerformanceCounterHelper.GetBaseApplicationName() + @"-" +
        /// Failover.Id.ToString();
        /// </param>
        /// <param name="failoverId">id of the The Failover server, Id is used to get the cwid when calling RefreshLoophole.
        /// If Mirror or Central is provided then the results are undefined</param>
        /// <returns>PerformanceCounterHelper</returns>
        /// <exception cref="InvalidOperationException">instanceName or failoverId are null.</exception>
        public static PerformanceCounterHelper CreateFailoverStartedCounter(string instanceName, Guid failoverId)
        {
            // Each failover server needs its own instance name, because two servers using the same
            // name write the same instance.
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, FailoverStarted, instanceName, failoverId);
        }

        /// <summary>
        /// Created an instance of a counter that monitors state of the failover server.
        /// </summary>
        /// <param name="instanceName">Name of the Failover server,  use the following to get it:
        /// string instance =
        /// PerformanceCounterHelper.GetBaseApplicationName() + @"-" +
        /// Failover.Id.ToString();
        /// </param>
        /// <param name="failoverId">id of the The Failover server, Id is used to get the cwid when calling RefreshLoophole.
        /// If Mirror or Central is provided then the results are undefined</param>
        /// <returns>PerformanceCounterHelper</returns>
        /// <exception cref="InvalidOperationException">instanceName or failoverId are null.</exception>
        public static PerformanceCounterHelper CreateFailoverErrorStateCounter(string instanceName, Guid failoverId)
        {
            return PerformanceCounterHelper.CreatePerformanceCounterHelper(Category, FailoverErrorState, instanceName, failoverId);
        }

    }
}
