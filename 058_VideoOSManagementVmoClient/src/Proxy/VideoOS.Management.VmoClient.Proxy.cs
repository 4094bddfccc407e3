namespace VideoOS.Management.VmoClient.Proxy {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ElementInsertionMethodInfo", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    public enum ElementInsertionMethodInfo : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Linked = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Independent = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AspectRatioInfo", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    public enum AspectRatioInfo : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Aspect16x9 = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Aspect4x3 = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ExceptionStatusInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public enum ExceptionStatusInfo : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Inactive = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InProgress = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Succeeded = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Failed = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Stopping = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Stopped = 5,
    }
    
    /// <summary>
    /// Service for performing various operations related to the hardware and devices configured in the system.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/DeviceService/2008/05/Vmo/01", ConfigurationName="VideoOS.Management.VmoClient.Proxy.IDeviceService")]
    public interface IDeviceService {
        
        /// <summary>
        /// Query for a hardware attached the recording server that the call is directed to.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHardware", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHardwareResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHardwareVMOEx" +
            "ceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.HardwareInfo[] QueryHardware(string recordingServerId);
        
        /// <summary>
        /// Query for a hardware attached the recording server that the call is directed to.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHardwareById" +
            "", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHardwareByIdRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryHardwareById" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.HardwareInfo QueryHardwareById(string recordingServerId, string hardwareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDevices", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDevicesRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDevicesVMO" +
            "ExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.DeviceInfo[] QueryDevices(string hardwareId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDevicesByTy" +
            "pe", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDevicesByTyp" +
            "eResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDevicesByTy" +
            "peVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.DeviceInfo[] QueryDevicesByType(string hardwareId, VideoOS.Management.Common.DeviceTypesOld deviceTypes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDeviceById" +
            "", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDeviceByIdResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDeviceById" +
            "VMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.DeviceInfo QueryDeviceById(string hardwareId, string deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDevicesByGr" +
            "oup", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDevicesByGro" +
            "upResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDevicesByGr" +
            "oupVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.DeviceInfo[] QueryDevicesByGroup(string deviceGroupId, VideoOS.Management.Common.DeviceTypesOld deviceTypes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/UpdateDevice", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/UpdateDeviceRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/UpdateDeviceVMO" +
            "ExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.DeviceInfo UpdateDevice(string deviceId, string name, string description, VideoOS.Management.Client.Proxy.DeviceOptions deviceOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDeviceGroup" +
            "s", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDeviceGroupsRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/QueryDeviceGroup" +
            "sVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.DeviceGroupInfo[] QueryDeviceGroups(string parentGroupId, VideoOS.Management.Common.DeviceTypesOld deviceTypes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableRecordin" +
            "g", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableRecordingRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableRecordin" +
            "gVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnableRecording(string deviceId, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnablePrebuffe" +
            "r", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnablePrebufferRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnablePrebufferVM" +
            "OExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnablePrebuffer(string deviceId, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableEdgeStora" +
            "ge", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableEdgeStorage" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EnableEdgeStora" +
            "geVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnableEdgeStorage(string deviceId, bool enable);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EdgeStoragePl" +
            "ayback", ReplyAction="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EdgeStoragePla" +
            "ybackResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/DeviceService/2008/05/Vmo/01/IDeviceService/EdgeStoragePl" +
            "aybackVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EdgeStoragePlayback(string deviceId, bool playback);
    }
    
    /// <summary>
    /// Service class which provides operations for querying and maintaining FailoverServer configurations.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01", ConfigurationName="VideoOS.Management.VmoClient.Proxy.IFailoverServerService")]
    public interface IFailoverServerService {
        
        /// <summary>
        /// Operation to query for all FailoverServers.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/QueryFailoverServers", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/QueryFailoverServersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/QueryFailoverServersVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.FailoverServerInfo[] QueryFailoverServers(string serverGroupId);
        
        /// <summary>
        /// Operation to query for a FailoverServer.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/QueryFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/QueryFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/QueryFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.FailoverServerInfo QueryFailoverServer(string failoverId);
        
        /// <summary>
        /// Operation to create a FailoverServer.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/CreateFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/CreateFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/CreateFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.FailoverServerInfo CreateFailoverServer(string parentId, string name, string description, int position, VideoOS.Management.Client.Proxy.FailoverServerOptions failoverServerOptions);
        
        /// <summary>
        /// Operation to modify a FailoverServer.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/UpdateFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/UpdateFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/UpdateFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        VideoOS.Management.Client.Proxy.FailoverServerInfo UpdateFailoverServer(string failoverServerId, string name, string description, string hotStandbyRecorderId, VideoOS.Management.Client.Proxy.FailoverServerOptions failoverServerOptions);
        
        /// <summary>
        /// Operation to delete a FailoverServer.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/DeleteFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/DeleteFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/DeleteFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteFailoverServer(string failoverServerId);
        
        /// <summary>
        /// Operation to enable a FailoverServer.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/EnableFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/EnableFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/EnableFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnableFailoverServer(string failoverServerId);
        
        /// <summary>
        /// Operation to disable a FailoverServer.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/DisableFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/DisableFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/DisableFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DisableFailoverServer(string failoverServerId);
        
        /// <summary>
        /// Operation to stop the FailoverService.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/StopFailoverService", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/StopFailoverServiceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/StopFailoverServiceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void StopFailoverService(string failoverServerId);
        
        /// <summary>
        /// Operation to move a FailoverServer.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/MoveFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/MoveFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerServic" +
            "e/MoveFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MoveFailoverServer(string failoverServerId, string newParentId, int insertAtPosition);
    }
}
