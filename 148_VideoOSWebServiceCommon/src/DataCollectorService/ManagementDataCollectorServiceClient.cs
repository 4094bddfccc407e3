/*
 * WCF client proxy for the data collector contract. It keeps no state of its own. Each method
 * forwards its arguments unchanged to ClientBase's channel and returns the reply as received. Void
 * methods return once the service call has finished. Because the class implements the contract
 * itself, a manager that holds it as its communication object calls it directly instead of a
 * separate channel.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.WebService.Common.DataCollectorService;

public class ManagementDataCollectorServiceClient : ClientBase<IDataCollection>, IDataCollection
{
    /// <summary>
    /// The binding and address are fixed for the lifetime of this client. ClientBase builds its
    /// channel from them.
    /// </summary>
    public ManagementDataCollectorServiceClient(Binding binding, EndpointAddress remoteAddress)
        : base(binding, remoteAddress)
    {
    }

    public int RegisterDataCollector(string applicationId, string hostName)
    {
        // If the client has not been opened explicitly, the first call through Channel opens it.
        // Once the client is faulted, every call throws until a new client is made.
        return Channel.RegisterDataCollector(applicationId, hostName);
    }

    public int RegisterDataCollectorWithVersion(string applicationId, string hostName, int version)
    {
        return Channel.RegisterDataCollectorWithVersion(applicationId, hostName, version);
    }

    public int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version)
    {
        return Channel.RegisterDataCollectorNewApplicationId(applicationId, oldApplicationId, hostName, version);
    }

    public DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId)
    {
        return Channel.GetDataCollectorConfiguration(dataCollectorId);
    }

    public CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId)
    {
        return Channel.GetCounterStateRulesConfiguration(dataCollectorId);
    }

    public void AddPerformanceCounterData(PerformanceCounterData counterData)
    {
        Channel.AddPerformanceCounterData(counterData);
    }

    public void AddPerformanceCounterDataWithConfigRefresh(PerformanceCounterData counterData)
    {
        Channel.AddPerformanceCounterDataWithConfigRefresh(counterData);
    }

    /// <summary>
    /// The array is sent as given. An empty array is still sent as a call.
    /// </summary>
    public void MarkPerformanceCounterDataAsObsolete(string[] instances)
    {
        Channel.MarkPerformanceCounterDataAsObsolete(instances);
    }

    public ServiceApplication[] GetServiceApplicationList(int dataCollectorId)
    {
        return Channel.GetServiceApplicationList(dataCollectorId);
    }

    public void RegisterServiceApplication(int dataCollectorId, ServiceApplication[] serviceApplications)
    {
        Channel.RegisterServiceApplication(dataCollectorId, serviceApplications);
    }

    public void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties)
    {
        Channel.UpdateMachineProperties(dataCollectorId, machineProperties);
    }

    public void RegisterStateChangeData(CounterStateChangeData data)
    {
        Channel.RegisterStateChangeData(data);
    }

    public void DeleteStateData(CounterStateChangeData data)
    {
        Channel.DeleteStateData(data);
    }

    public void DeleteStateDataFromDataCollector(int dataCollectorId, string[] activePaths)
    {
        Channel.DeleteStateDataFromDataCollector(dataCollectorId, activePaths);
    }

    /// <summary>
    /// The samples come back in whatever order the service returns them.
    /// </summary>
    public HistoricSample[] GetHistoricSamples(HistoricSampleRequestData data)
    {
        return Channel.GetHistoricSamples(data);
    }
}
