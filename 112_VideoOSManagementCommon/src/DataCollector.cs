/*
 * Two WCF service contracts for performance data. IDataCollection lets a collector register, read
 * its configuration and state rules, push counter samples and state changes, and query historic
 * samples. ILiveDataCollection exposes live counter reads and takes pushed rule updates. The
 * register methods return an int, and the configuration, application and machine calls take an int
 * dataCollectorId.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// The Namespace sets the XML namespace of this contract's messages, so client and service must
    /// declare the same value for calls to match.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.vendor.example/DataCollectorServerService/2020/03/Vmo/01")]
    public interface IDataCollection
    {
        [OperationContract]
        int RegisterDataCollector(string applicationId, string hostName);

        [OperationContract]
        int RegisterDataCollectorWithVersion(string applicationId, string hostName, int version);

        [OperationContract]
        int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version);

        [OperationContract]
        DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId);

        [OperationContract]
        CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId);

        [OperationContract]
        void AddPerformanceCounterData(PerformanceCounterData counterData);

        [OperationContract]
        void AddPerformanceCounterDataWithConfigRefresh(PerformanceCounterData counterData);

        [OperationContract]
        void MarkPerformanceCounterDataAsObsolete(string[] instances);

        [OperationContract]
        ServiceApplication[] GetServiceApplicationList(int dataCollectorId);

        [OperationContract]
        void RegisterServiceApplication(int dataCollectorId, ServiceApplication[] serviceApplications);

        [OperationContract]
        void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties);

        [OperationContract]
        void RegisterStateChangeData(CounterStateChangeData data);

        [OperationContract]
        void DeleteStateData(CounterStateChangeData data);

        /// <summary>
        /// Deletes the collector's states on every path but the active ones.
        /// </summary>
        [OperationContract]
        void DeleteStateDataFromDataCollector(int dataCollectorId, string[] activePaths);

        [OperationContract]
        HistoricSample[] GetHistoricSamples(HistoricSampleRequestData data);
    }

    /// <summary>
    /// With no Namespace given, WCF uses its default contract namespace, so this contract's
    /// messages differ in namespace from IDataCollection's.
    /// </summary>
    [ServiceContract]
    public interface ILiveDataCollection
    {
        [OperationContract]
        string[] GetPerformanceCategories();

        [OperationContract]
        PerformanceCounterInstance[] GetPerformanceCounterInstances(string categoryName);

        [OperationContract]
        PerformanceCounterValue[] GetPerformanceCounterValues(string categoryName, string counterName, string instanceName, int sampleFrequency);

        [OperationContract]
        void PostUpdatedCounterStateRuleConfigurations(CounterStateRulesConfigurationUpdate[] ruleConfigUpdates);

        /// <summary>
        /// WCF maps Task-returning operations to a single request and reply, so the contract name
        /// stays GetDataCollectorId.
        /// </summary>
        [OperationContract]
        Task<int> GetDataCollectorId();

        [OperationContract]
        Task<bool> IsAlive();
    }
}
