using System.ServiceModel;
using System.ServiceProcess;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// WCF contract for recording servers. Unlike the other contracts, most operations here declare
    /// no VMOExceptionDetail fault, so clients see errors on those calls only as generic faults.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.videoos/RecordingServerService/2008/06/Vmo/01")]
    internal interface IRecordingServerService
    {
        /// <summary>
        /// Queries recordingserver instances by serverGroupId
        /// </summary>
        /// <param name="serverGroupId">server group id</param>
        /// <returns>collection of RecordingServerOld with properties</returns>
        [OperationContract]
        RecordingServerOld[] QueryRecordingServers(string serverGroupId);

        /// <summary>
        /// Queries recordingserver instance by serverGroupId and recordingserverId
        /// </summary>
        /// <param name="serverGroupId">server group id</param>
        /// <param name="recordingServerId">recording server id</param>
        /// <returns>instance of RecordingServerOld with properties</returns>
        [OperationContract]
        RecordingServerOld QueryRecordingServerById(string serverGroupId, string recordingServerId);

        /// <summary>
        /// Queries recordingserver instance by serverGroupId and recordingserver name
        /// </summary>
        /// <param name="serverGroupId">server group id</param>
        /// <param name="recordingServerName">recording server configured name</param>
        /// <returns>instance of RecordingServerOld with properties</returns>
        [OperationContract]
        RecordingServerOld QueryRecordingServerByName(string serverGroupId, string recordingServerName);

        /// <summary>
        /// Update RecordingServer configuration
        /// </summary>
        /// <param name="recordingServerId">recording server Id</param>
        /// <param name="recordingServerName">name</param>
        /// <param name="description">description</param>
        /// <returns>updated server with all properties</returns>
        [OperationContract]
        RecordingServerOld UpdateRecordingServer(string recordingServerId, string recordingServerName,
                                              string description);

        /// <summary>
        /// Move recording server to new parent server group
        /// </summary>
        /// <param name="recordingServerId">recording server Id</param>
        /// <param name="serverGroupId">server group id</param>
        [OperationContract]
        void MoveRecordingServer(string recordingServerId, string serverGroupId);

        /// <summary>
        /// Queries recordingserver instance information
        /// </summary>
        /// <param name="recordingServerId">recording server id</param>
        /// <returns>instance of RecordingServerInformationOld with properties</returns>
        [OperationContract]
        RecordingServerInformationOld GetRecordingServerInformation(string recordingServerId);

        /// <summary>
        /// Queries hardware drivers associated with the specified recording server
        /// </summary>
        /// <param name="recordingServerId">recording server id </param>
        /// <returns>collection of HardwareDriverOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        HardwareDriverOld[] QueryRecordingServerHardwareDrivers(string recordingServerId);

        /// <summary>
        /// Query a HardwareDriver by id.
        /// </summary>
        /// <param name="recordingServerId">recording server id </param>
        /// <param name="driverId">driver id</param>
        /// <returns>instance of HardwareDriverOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        HardwareDriverOld QueryHardwareDriver(string recordingServerId, string driverId);

        /// <summary>
        /// Queries the recording server service status
        /// </summary>
        /// <param name="recordingServerId">recording server id</param>
        /// <returns>recording server service status</returns>
        [OperationContract]
        ServiceControllerStatus GetRecordingServerServiceStatus(string recordingServerId);

        /// <summary>
        /// Starts the recording server service
        /// </summary>
        /// <param name="recordingServerId">recording server id</param>
        [OperationContract]
        void StartRecordingServerService(string recordingServerId);

        /// <summary>
        /// Stops the recording server service
        /// </summary>
        /// <param name="recordingServerId">recording server id</param>
        [OperationContract]
        void StopRecordingServerService(string recordingServerId);

        /// <summary>
        /// Pauses the recording server service
        /// </summary>
        /// <param name="recordingServerId">recording server id</param>
        [OperationContract]
        void PauseRecordingServerService(string recordingServerId);

        /// <summary>
        /// Resumes the recording server service
        /// </summary>
        /// <param name="recordingServerId">recording server id</param>
        [OperationContract]
        void ResumeRecordingServerService(string recordingServerId);     
    }
}
