namespace VideoOS.Management.Client.Proxy {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/DeviceService/2008/05/Vmo/01", ConfigurationName="VideoOS.Management.Client.Proxy.IDeviceService")]
    public interface IDeviceService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHa" +
            "rdware", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHa" +
            "rdwareResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHa" +
            "rdwareVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        HardwareInfo[] QueryHardware(string recordingServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHa" +
            "rdwareById", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHa" +
            "rdwareByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHa" +
            "rdwareByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        HardwareInfo QueryHardwareById(string recordingServerId, string hardwareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHa" +
            "rdwareByName", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHa" +
            "rdwareByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHa" +
            "rdwareByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        HardwareInfo QueryHardwareByName(string recordingServerId, string hardwareName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "vices", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "vicesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "vicesVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        DeviceInfo[] QueryDevices(string hardwareId);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "vicesByType", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "vicesByTypeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "vicesByTypeVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        DeviceInfo[] QueryDevicesByType(string hardwareId, VideoOS.Management.Common.DeviceTypes deviceTypes);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "vicesByGroup", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "vicesByGroupResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "vicesByGroupVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        DeviceInfo[] QueryDevicesByGroup(string deviceGroupId, VideoOS.Management.Common.DeviceTypes deviceTypes);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "viceGroups", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "viceGroupsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "viceGroupsVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        DeviceGroupInfo[] QueryDeviceGroups(string parentGroupId, VideoOS.Management.Common.DeviceTypes deviceTypes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "viceById", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "viceByIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDe" +
            "viceByIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        DeviceInfo QueryDeviceById(string hardwareId, string deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/UpdateD" +
            "evice", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/UpdateD" +
            "eviceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/UpdateD" +
            "eviceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        DeviceInfo UpdateDevice(string deviceId, string name, string description, DeviceOptions deviceOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/MoveDevi" +
            "ce", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/MoveDevi" +
            "ceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/MoveDevi" +
            "ceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MoveDevice(string deviceId, string targetRecordingStorage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableRec" +
            "ording", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableRec" +
            "ordingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableRec" +
            "ordingVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnableRecording(string deviceId, bool enable);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnablePreb" +
            "uffer", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnablePreb" +
            "ufferResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnablePreb" +
            "ufferVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnablePrebuffer(string deviceId, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableEdg" +
            "eStorage", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableEdg" +
            "eStorageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableEdg" +
            "eStorageVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnableEdgeStorage(string deviceId, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EdgeStora" +
            "gePlayback", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EdgeStora" +
            "gePlaybackResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EdgeStora" +
            "gePlaybackVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EdgeStoragePlayback(string deviceId, bool playback);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/GetReco" +
            "rdingStorageInformation", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/GetReco" +
            "rdingStorageInformationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/GetReco" +
            "rdingStorageInformationVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Server.StorageInformationInfo GetRecordingStorageInformation(string deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/GetArch" +
            "iveStorageInformation", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/GetArch" +
            "iveStorageInformationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/GetArch" +
            "iveStorageInformationVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Server.StorageInformationInfo GetArchiveStorageInformation(string deviceId);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarkReference", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarkReferenceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarkReferenceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BookmarkReferenceInfo QueryBookmarkReference(string deviceId, bool realTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmark", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarkResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarkVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BookmarkInfo QueryBookmark(string bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarks", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarksResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarksVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BookmarkInfo[] QueryBookmarks();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarksSearch", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarksSearchResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryBoo" +
            "kmarksSearchVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BookmarkInfo[] QueryBookmarksSearch(System.DateTime centerTime, System.DateTime timeLimit, int countLimit, string[] deviceTypes, string[] optDeviceIds, string[] optUsers, string optSearchStr, string optFromBookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/CreateB" +
            "ookmark", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/CreateB" +
            "ookmarkResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/CreateB" +
            "ookmarkVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BookmarkInfo CreateBookmark(string deviceId, string reference, string header, string description, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/UpdateB" +
            "ookmark", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/UpdateB" +
            "ookmarkResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/UpdateB" +
            "ookmarkVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        BookmarkInfo UpdateBookmark(string bookmarkId, string reference, string header, string description, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteB" +
            "ookmark", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteB" +
            "ookmarkResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteB" +
            "ookmarkVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteBookmark(string bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteB" +
            "ookmarksByDeviceId", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteB" +
            "ookmarksByDeviceIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteB" +
            "ookmarksByDeviceIdVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteBookmarksByDeviceId(string deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteB" +
            "ookmarksByDeviceIdBeforeTime", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteB" +
            "ookmarksByDeviceIdBeforeTimeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteB" +
            "ookmarksByDeviceIdBeforeTimeVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteBookmarksByDeviceIdBeforeTime(string deviceId, System.DateTime time);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteS" +
            "erverTasksByDeviceIdBeforeTime", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteS" +
            "erverTasksByDeviceIdBeforeTimeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/DeleteS" +
            "erverTasksByDeviceIdBeforeTimeVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteServerTasksByDeviceIdBeforeTime(string deviceId, System.DateTime time);
    }
}
