#pragma warning disable 1591

namespace VideoOS.Management.Client.Proxy {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01", ConfigurationName="VideoOS.Management.Client.Proxy.IRecordingServerService")]
    public interface IRecordingServerService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryRecordingServers", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryRecordingServersResponse")]
        RecordingServerInfo[] QueryRecordingServers(string serverGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryRecordingServerById", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryRecordingServerByIdResponse")]
        RecordingServerInfo QueryRecordingServerById(string serverGroupId, string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryRecordingServerByName", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryRecordingServerByNameResponse")]
        RecordingServerInfo QueryRecordingServerByName(string serverGroupId, string recordingServerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/UpdateRecordingServer", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/UpdateRecordingServerResponse")]
        RecordingServerInfo UpdateRecordingServer(string recordingServerId, string recordingServerName, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/MoveRecordingServer", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/MoveRecordingServerResponse")]
        void MoveRecordingServer(string recordingServerId, string serverGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/GetRecordingServerInformation", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/GetRecordingServerInformationResponse")]
        RecordingServerInformationInfo GetRecordingServerInformation(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryRecordingServerHardwareDrivers", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryRecordingServerHardwareDriversResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryRecordingServerHardwareDriversVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        HardwareDriverInfo[] QueryRecordingServerHardwareDrivers(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryHardwareDriver", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryHardwareDriverResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/QueryHardwareDriverVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        HardwareDriverInfo QueryHardwareDriver(string recordingServerId, string driverId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/GetRecordingServerServiceStatus", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/GetRecordingServerServiceStatusResponse")]
        ServiceControllerStatus GetRecordingServerServiceStatus(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/StartRecordingServerService", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/StartRecordingServerServiceResponse")]
        void StartRecordingServerService(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/StopRecordingServerService", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/StopRecordingServerServiceResponse")]
        void StopRecordingServerService(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/PauseRecordingServerService", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/PauseRecordingServerServiceResponse")]
        void PauseRecordingServerService(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/ResumeRecordingServerService", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerService/ResumeRecordingServerServiceResponse")]
        void ResumeRecordingServerService(string recordingServerId);
    }
}
