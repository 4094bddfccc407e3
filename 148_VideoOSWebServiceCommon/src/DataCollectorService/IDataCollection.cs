/*
 * Declares the WCF service contract a data collector client calls. Three registration operations
 * return an int, and several later operations take an int dataCollectorId. Those later operations
 * fetch configuration, counter state rules and service applications, or push machine properties.
 * Performance counter samples, counter state changes and historic sample requests travel as
 * contract data types rather than plain parameters. Every method carries OperationContract, so
 * each is exposed as a service operation named after the method.
 */
using System.ServiceModel;

namespace VideoOS.WebService.Common.DataCollectorService
{
    [ServiceContract(Namespace = "http://schemas.videoos/DataCollectorServerService/2020/03/Vmo/01")]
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

        /// <summary>
        /// OperationContract leaves IsOneWay false here, so even this void operation is
        /// request-reply and the caller waits for completion or a fault.
        /// </summary>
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

        [OperationContract]
        void DeleteStateDataFromDataCollector(int dataCollectorId, string[] activePaths);

        [OperationContract]
        HistoricSample[] GetHistoricSamples(HistoricSampleRequestData data);
    }
}
