using VideoOS.DataCollector.Service.Rule.Entities.State;

namespace VideoOS.DataCollector.Service.Entities.DataCollection;

/// <summary>
/// Undefined is 0, so an unset value reads as Undefined rather than Normal.
/// </summary>
public enum CounterState
{
    Undefined = 0,
    Normal,
    Warning,
    Critical
}

/// <summary>
/// Contract of the central management server; the data collector id it returns must be passed to
/// the later calls.
/// </summary>
public interface IDataCollection
{
    /// <summary>
    /// Register the DataCollector for monitoring.
    /// This call needs to happen with regular intervals in order not to be timed out as an inactive DataCollector.
    /// </summary>
    /// <param name="applicationId">A unique id for this DataCollector</param>
    /// <param name="hostName">The name of the server that is running on the DataCollector</param>
    /// <returns>
    /// Returns the DataCollectorId (1 or greater) if the DataCollector was registered or
    /// 0 if the DataCollector was not accepted for registration (probably already 100 registered DataCollectors).
    /// </returns>
    int RegisterDataCollector(string applicationId, string hostName);

    /// <summary>
    /// A returned id of 0 means registration was refused and 1 or greater means success, as for
    /// RegisterDataCollector.
    /// </summary>
    int RegisterDataCollectorWithVersion(string applicationId, string hostName, int version);

    /// <summary>
    /// Used when the application id has changed, so the server can link the new id to the old
    /// registration.
    /// </summary>
    int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version);

    /// <summary>
    /// Gets the configuration state of this DataCollector.
    /// </summary>
    /// <param name="dataCollectorId">An id of a registered DataCollector</param>
    /// <returns>Returns a DataCollectorConfiguration object</returns>
    DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId);

    /// <summary>
    /// Returns the rule thresholds the data collector checks its counters against.
    /// </summary>
    CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId);

    /// <summary>
    /// Uploads performance counter data from a DataCollector that has registered itself as a node.
    /// </summary>
    /// <param name="counterData">Performance counter data</param>
    void AddPerformanceCounterData(PerformanceCounterData counterData);

    /// <summary>
    /// Refresh the configuration, and then upload performance counter data from a DataCollector that has registered itself as a node.
    /// </summary>
    /// <param name="counterData">Performance counter data</param>
    void AddPerformanceCounterDataWithConfigRefresh(PerformanceCounterData counterData);

    /// <summary>
    /// Mark these performance counters as obsolete.
    /// </summary>
    /// <param name="instances">An array of instances as strings created with PerformanceCounter.ToInstanceName().</param>
    void MarkPerformanceCounterDataAsObsolete(string[] instances);

    /// <summary>
    /// Returns the service applications the server knows for this collector.
    /// </summary>
    ServiceApplication[] GetServiceApplicationList(int dataCollectorId);

    /// <summary>
    /// Register all services with non-obsolete performance counters
    /// </summary>
    void RegisterServiceApplication(int dataCollectorId, ServiceApplication[] serviceApplications);

    /// <summary>
    /// Update server specific properties like IntelGPU driver, CPU Name, OS Version etc.
    /// </summary>
    void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties);

    /// <summary>
    /// Register transitions to Warning, Critical OR Normal from Critical/Warning (since Normal is default)
    /// </summary>
    void RegisterStateChangeData(CounterStateChangeData data);
    /// <summary>
    /// Clears state data for the given change data.
    /// </summary>
    void DeleteStateData(CounterStateChangeData data);
    /// <summary>
    /// Deletes the collector's state data; activePaths lists the counter paths to keep.
    /// </summary>
    void DeleteStateDataFromDataCollector(int dataCollectorId, string[] activePaths);

    /// <summary>
    /// Gets samples for path in relative times.
    ///  Only one of the arrays in request data should be populated.
    /// </summary>
    HistoricSample[] GetHistoricSamples(HistoricSampleRequestData data);
}
