#pragma warning disable 1591
namespace VideoOS.Management.Client.Proxy {
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01", ConfigurationName="VideoOS.Management.Client.Proxy.IMediaStorageService")]
    public interface IMediaStorageService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryRecordingStorages", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryRecordingStoragesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryRecordingStoragesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RecordingStorageInfo[] QueryRecordingStorages(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryRecordingStorageById", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryRecordingStorageByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryRecordingStorageByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RecordingStorageInfo QueryRecordingStorageById(string recordingServer, string recordingStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryRecordingStorageByName", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryRecordingStorageByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryRecordingStorageByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RecordingStorageInfo QueryRecordingStorageByName(string recordingServerId, string recordingStorageName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/CreateRecordingStorage", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/CreateRecordingStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/CreateRecordingStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RecordingStorageInfo CreateRecordingStorage(string recordingServerId, string name, string description, string path, RecordingStorageOptions recordingStorageOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/UpdateRecordingStorage", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/UpdateRecordingStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/UpdateRecordingStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RecordingStorageInfo UpdateRecordingStorage(string recordingStorageId, string name, string description, RecordingStorageOptions recordingStorageOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/SetRecordingStorageAsDefault", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/SetRecordingStorageAsDefaultResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/SetRecordingStorageAsDefaultVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void SetRecordingStorageAsDefault(string recordingStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryArchiveStorages", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryArchiveStoragesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryArchiveStoragesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageInfo[] QueryArchiveStorages(string recordingStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryArchiveStorageById", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryArchiveStorageByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryArchiveStorageByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageInfo QueryArchiveStorageById(string recordingStorageId, string archiveStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryArchiveStorageByName", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryArchiveStorageByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/QueryArchiveStorageByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageInfo QueryArchiveStorageByName(string recordingStorageId, string archiveStorageName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/CreateArchiveStorage", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/CreateArchiveStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/CreateArchiveStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageInfo CreateArchiveStorage(string recordingStorageId, string name, string description, string path, ArchiveStorageOptions archiveStorageOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/UpdateArchiveStorage", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/UpdateArchiveStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/UpdateArchiveStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageInfo UpdateArchiveStorage(string archiveStorageId, string name, string description, ArchiveStorageOptions archiveStorageOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/GetArchiveStorageStatus", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/GetArchiveStorageStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/GetArchiveStorageStatusVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageStatusInfo GetArchiveStorageStatus(string archiveStorageId, string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/GetRecordingStorageInformation", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/GetRecordingStorageInformationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/GetRecordingStorageInformationVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Server.StorageInformationInfo GetRecordingStorageInformation(string recordingStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/GetArchiveStorageInformation", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/GetArchiveStorageInformationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/GetArchiveStorageInformationVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Server.StorageInformationInfo GetArchiveStorageInformation(string archiveStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/ValidateEncryptionPassword", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/ValidateEncryptionPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/ValidateEncryptionPasswordVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool ValidateEncryptionPassword(string recordingStorageId, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/EnableFramerateReduction", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/EnableFramerateReductionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/EnableFramerateReductionVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnableFramerateReduction(string archiveStorageId, bool enable);
    }
}
