using System;
using VideoOS.WebService.Common.DataCollectorService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for data collection component.
    /// </summary>
    public interface IDataCollectionComponent : IDisposable
    {
        /// <summary>
        /// Add performance counter value from data collector service.
        /// </summary>
        /// <param name="counterData">The performance counter item.</param>
        void AddPerformanceCounterData(PerformanceCounterData counterData);

        /// <summary>
        /// Get data collector configuration settings.
        /// </summary>
        /// <param name="dataCollectorId">The data collector id for which to get configuration settings.</param>
        /// <returns>The filtered configuration settings.</returns>
        DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId);

        /// <summary>
        /// Mark performance counters as obsolete.
        /// </summary>
        /// <param name="instances">The performance counter instance names to mark as obsolete.</param>
        void MarkPerformanceCounterDataAsObsolete(string[] instances);

        /// <summary>
        /// Get list of service applications to monitor.
        /// </summary>
        /// <param name="dataCollectorId">Id of the data collector to get data for.</param>
        /// <returns>List of service applications that should be monitored.</returns>
        ServiceApplication[] GetServiceApplicationList(int dataCollectorId);

        /// <summary>
        /// Register data collector.
        /// </summary>
        /// <param name="applicationId">The application id belonging to the server the data collector is running on.</param>
        /// <param name="hostName">The host name of the server the data collector is running on.</param>
        /// <param name="version">The data collector version.</param>
        /// <returns>The data collector id.</returns>
        int RegisterDataCollector(string applicationId, string hostName, int version);

        /// <summary>
        /// Register data collector with applicationId if not taken or oldApplicationId.
        /// </summary>
        /// <param name="applicationId">The new application applicationId for the server.</param>
        /// <param name="oldApplicationId">The previous applicationId which should be reused by the server if not taken. Can be empty.</param>
        /// <param name="hostName">The host name of the server the data collector is running on.</param>
        /// <param name="version">The data collector version.</param>
        /// <returns>The data collector id.</returns>
        int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version);

        /// <summary>
        /// Register service application(s).
        /// </summary>
        /// <param name="dataCollectorId">Data collector instance to use.</param>
        /// <param name="serviceApplications">The service applications to register.</param>
        void RegisterServiceApplications(int dataCollectorId, ServiceApplication[] serviceApplications);

        /// <summary>
        /// Update machine properties.
        /// </summary>
        /// <param name="dataCollectorId">The data collector instance to use.</param>
        /// <param name="machineProperties">The machine properties.</param>
        void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties);

        /// <summary>
        /// Cleans up obsolete data collector servers registered in ServerManager.
        /// </summary>
        void CleanupObsoleteDataCollectorServers();
    }
}
