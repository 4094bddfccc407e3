#pragma warning disable 1591

using VideoOS.Management.Client.Proxy;
namespace VideoOS.Management.VmoClient.Proxy {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01", ConfigurationName="VideoOS.Management.VmoClient.Proxy.IMediaStorageService")]
    public interface IMediaStorageService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryRecordingStorages", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryRecordingStoragesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryRecordingStoragesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RecordingStorageInfo[] QueryRecordingStorages(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryRecordingStorageById", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryRecordingStorageByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryRecordingStorageByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RecordingStorageInfo QueryRecordingStorageById(string recordingServer, string recordingStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryRecordingStorageByName", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryRecordingStorageByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryRecordingStorageByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RecordingStorageInfo QueryRecordingStorageByName(string recordingServerId, string recordingStorageName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Cr" +
            "eateRecordingStorage", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Cr" +
            "eateRecordingStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Cr" +
            "eateRecordingStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RecordingStorageInfo CreateRecordingStorage(string recordingServerId, string name, string description, string path, RecordingStorageOptions recordingStorageOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Up" +
            "dateRecordingStorage", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Up" +
            "dateRecordingStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Up" +
            "dateRecordingStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        RecordingStorageInfo UpdateRecordingStorage(string recordingStorageId, string name, string description, RecordingStorageOptions recordingStorageOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Se" +
            "tRecordingStorageAsDefault", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Se" +
            "tRecordingStorageAsDefaultResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Se" +
            "tRecordingStorageAsDefaultVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void SetRecordingStorageAsDefault(string recordingStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryArchiveStorages", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryArchiveStoragesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryArchiveStoragesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageInfo[] QueryArchiveStorages(string recordingStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryArchiveStorageById", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryArchiveStorageByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryArchiveStorageByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageInfo QueryArchiveStorageById(string recordingStorageId, string archiveStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryArchiveStorageByName", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryArchiveStorageByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Qu" +
            "eryArchiveStorageByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageInfo QueryArchiveStorageByName(string recordingStorageId, string archiveStorageName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Cr" +
            "eateArchiveStorage", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Cr" +
            "eateArchiveStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Cr" +
            "eateArchiveStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageInfo CreateArchiveStorage(string recordingStorageId, string name, string description, string path, ArchiveStorageOptions archiveStorageOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Up" +
            "dateArchiveStorage", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Up" +
            "dateArchiveStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Up" +
            "dateArchiveStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        ArchiveStorageInfo UpdateArchiveStorage(string archiveStorageId, string name, string description, ArchiveStorageOptions archiveStorageOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Ge" +
            "tRecordingStorageInformation", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Ge" +
            "tRecordingStorageInformationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Ge" +
            "tRecordingStorageInformationVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Server.StorageInformationInfo GetRecordingStorageInformation(string recordingStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Ge" +
            "tArchiveStorageInformation", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Ge" +
            "tArchiveStorageInformationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Ge" +
            "tArchiveStorageInformationVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Server.StorageInformationInfo GetArchiveStorageInformation(string archiveStorageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Va" +
            "lidateEncryptionPassword", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Va" +
            "lidateEncryptionPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/Va" +
            "lidateEncryptionPasswordVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        bool ValidateEncryptionPassword(string recordingStorageId, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/En" +
            "ableFramerateReduction", ReplyAction="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/En" +
            "ableFramerateReductionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/MediaStorageService/2008/05/Vmo/01/IMediaStorageService/En" +
            "ableFramerateReductionVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnableFramerateReduction(string archiveStorageId, bool enable);
    }
}


#pragma warning restore 1591
