/*
 * Adapts the service's own data collection entities to a remote client interface of the same
 * shape. Each call that takes or returns entities converts them with AutoMapper between the local
 * types and the same-named types in the mapped namespace, then forwards the call to the injected
 * client. Calls that take only ids, strings or string arrays pass their arguments straight
 * through. The class keeps no state besides its two dependencies and catches no exceptions, so
 * failures from the mapper or the remote client reach the caller.
 */
using AutoMapper;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using MappedDataCollection = VideoOS.WebService.Common.DataCollectorService;

namespace VideoOS.DataCollector.Service.Services;

public class DataCollectionProxy : IDataCollection
{
    /// <summary>
    /// Remote client whose methods mirror this class one to one; every type in its signatures comes
    /// from the mapped namespace.
    /// </summary>
    private readonly MappedDataCollection.IDataCollection _proxy;
    private readonly IMapper _mapper;

    public DataCollectionProxy(MappedDataCollection.IDataCollection proxy, IMapper mapper)
    {
        _proxy = proxy;
        _mapper = mapper;
    }

    public void AddPerformanceCounterData(PerformanceCounterData counterData)
    {
        // The entity is converted before the call because the client accepts only its own contract
        // type. This needs a map from the local type to the contract type in the mapper
        // configuration.
        var mappedPerfData = _mapper.Map<MappedDataCollection.PerformanceCounterData>(counterData);
        _proxy.AddPerformanceCounterData(mappedPerfData);
        return;
    }

    /// <summary>
    /// Same conversion as AddPerformanceCounterData, but forwarded to the client's method of the
    /// same name.
    /// </summary>
    public void AddPerformanceCounterDataWithConfigRefresh(PerformanceCounterData counterData)
    {
        var mappedPerfData = _mapper.Map<MappedDataCollection.PerformanceCounterData>(counterData);
        _proxy.AddPerformanceCounterDataWithConfigRefresh(mappedPerfData);
        return;
    }

    public void DeleteStateData(CounterStateChangeData data)
    {
        var mappedData = _mapper.Map<MappedDataCollection.CounterStateChangeData>(data);
        _proxy.DeleteStateData(mappedData);
        return;
    }

    public void DeleteStateDataFromDataCollector(int dataCollectorId, string[] activePaths)
    {
        // The active paths array is passed on as given, with no conversion or copying.
        _proxy.DeleteStateDataFromDataCollector(dataCollectorId, activePaths);
        return;
    }

    public CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId)
    {
        var counterStateRulesConfig = _proxy.GetCounterStateRulesConfiguration(dataCollectorId);
        // The result is mapped the other way, from contract to local type, so maps in both
        // directions must be configured.
        return _mapper.Map<CounterStateRulesConfiguration>(counterStateRulesConfig);
    }

    public DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId)
    {
        var dataCollectionConfiguration = _proxy.GetDataCollectorConfiguration(dataCollectorId);
        return _mapper.Map<DataCollectorConfiguration>(dataCollectionConfiguration);
    }

    public HistoricSample[] GetHistoricSamples(HistoricSampleRequestData data)
    {
        var mappedData = _mapper.Map<MappedDataCollection.HistoricSampleRequestData>(data);
        var historicSamples = _proxy.GetHistoricSamples(mappedData);
        // AutoMapper maps arrays element by element once the element map exists, so one map per
        // element type is enough.
        return _mapper.Map<HistoricSample[]>(historicSamples);
    }

    public ServiceApplication[] GetServiceApplicationList(int dataCollectorId)
    {
        var serviceApp = _proxy.GetServiceApplicationList(dataCollectorId);
        return _mapper.Map<ServiceApplication[]>(serviceApp);
    }

    public void MarkPerformanceCounterDataAsObsolete(string[] instances)
    {
        _proxy.MarkPerformanceCounterDataAsObsolete(instances);
        return;
    }

    public int RegisterDataCollector(string applicationId, string hostName)
    {
        // The integer returned by the server is handed back unchanged; the other methods take a
        // dataCollectorId integer.
        return _proxy.RegisterDataCollector(applicationId, hostName);
    }

    public int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version)
    {
        return _proxy.RegisterDataCollectorNewApplicationId(applicationId, oldApplicationId, hostName, version);
    }

    public int RegisterDataCollectorWithVersion(string applicationId, string hostName, int version)
    {
        return _proxy.RegisterDataCollectorWithVersion(applicationId, hostName, version);
    }

    public void RegisterServiceApplication(int dataCollectorId, ServiceApplication[] serviceApplications)
    {
        // Both the array and its elements are converted before registration, so a missing element
        // map fails here before any remote call.
        var mappedList = _mapper.Map<MappedDataCollection.ServiceApplication[]>(serviceApplications);
        _proxy.RegisterServiceApplication(dataCollectorId, mappedList);
        return;
    }

    public void RegisterStateChangeData(CounterStateChangeData data)
    {
        var mappedData = _mapper.Map<MappedDataCollection.CounterStateChangeData>(data);
        _proxy.RegisterStateChangeData(mappedData);
        return;
    }

    public void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties)
    {
        var mappedProperties = _mapper.Map<MappedDataCollection.MachineProperty[]>(machineProperties);
        _proxy.UpdateMachineProperties(dataCollectorId, mappedProperties);
        return;
    }
}
