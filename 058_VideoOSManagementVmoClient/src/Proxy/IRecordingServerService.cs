#pragma warning disable 1591

using VideoOS.Management.Client.Proxy;
namespace VideoOS.Management.VmoClient.Proxy {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01", ConfigurationName="VideoOS.Management.VmoClient.Proxy.IRecordingServerService")]
    public interface IRecordingServerService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryRecordingServers", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryRecordingServersResponse")]
        RecordingServerInfo[] QueryRecordingServers(string serverGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryRecordingServerById", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryRecordingServerByIdResponse")]
        RecordingServerInfo QueryRecordingServerById(string serverGroupId, string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryRecordingServerByName", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryRecordingServerByNameResponse")]
        RecordingServerInfo QueryRecordingServerByName(string serverGroupId, string recordingServerName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/UpdateRecordingServer", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/UpdateRecordingServerResponse")]
        RecordingServerInfo UpdateRecordingServer(string recordingServerId, string recordingServerName, string description);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/MoveRecordingServer", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/MoveRecordingServerResponse")]
        void MoveRecordingServer(string recordingServerId, string serverGroupId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/GetRecordingServerInformation", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/GetRecordingServerInformationResponse")]
        RecordingServerInformationInfo GetRecordingServerInformation(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryRecordingServerHardwareDrivers", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryRecordingServerHardwareDriversResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryRecordingServerHardwareDriversVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        HardwareDriverInfo[] QueryRecordingServerHardwareDrivers(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryHardwareDriver", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryHardwareDriverResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/QueryHardwareDriverVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        HardwareDriverInfo QueryHardwareDriver(string recordingServerId, string driverId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/GetRecordingServerServiceStatus", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/GetRecordingServerServiceStatusResponse")]
        ServiceControllerStatus GetRecordingServerServiceStatus(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/StartRecordingServerService", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/StartRecordingServerServiceResponse")]
        void StartRecordingServerService(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/StopRecordingServerService", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/StopRecordingServerServiceResponse")]
        void StopRecordingServerService(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/PauseRecordingServerService", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/PauseRecordingServerServiceResponse")]
        void PauseRecordingServerService(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/ResumeRecordingServerService", ReplyAction="http://schemas.videoos/RecordingServerService/2008/06/Vmo/01/IRecordingServerSer" +
            "vice/ResumeRecordingServerServiceResponse")]
        void ResumeRecordingServerService(string recordingServerId);
    }
}


#pragma warning restore 1591
