namespace VideoOS.Management.Client.Proxy {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01", ConfigurationName="VideoOS.Management.Client.Proxy.IFailoverServerService")]
    public interface IFailoverServerService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Que" +
            "ryFailoverServers", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Que" +
            "ryFailoverServersResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Que" +
            "ryFailoverServersVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        FailoverServerInfo[] QueryFailoverServers(string serverGroupId);

        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Que" +
            "ryFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Que" +
            "ryFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Que" +
            "ryFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        FailoverServerInfo QueryFailoverServer(string failoverId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Que" +
            "ryFailoverServerByName", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Que" +
            "ryFailoverServerByNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Que" +
            "ryFailoverServerByNameVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        FailoverServerInfo QueryFailoverServerByName(string parentGroupId, string failoverId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Cre" +
            "ateFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Cre" +
            "ateFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Cre" +
            "ateFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        FailoverServerInfo CreateFailoverServer(string parentId, string name, string description, int position, FailoverServerOptions failoverServerOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Upd" +
            "ateFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Upd" +
            "ateFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Upd" +
            "ateFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        FailoverServerInfo UpdateFailoverServer(string failoverServerId, string name, string description, string hotStandbyRecorderId, FailoverServerOptions failoverServerOptions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Del" +
            "eteFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Del" +
            "eteFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Del" +
            "eteFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DeleteFailoverServer(string failoverServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Ena" +
            "bleFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Ena" +
            "bleFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Ena" +
            "bleFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void EnableFailoverServer(string failoverServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Dis" +
            "ableFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Dis" +
            "ableFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Dis" +
            "ableFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void DisableFailoverServer(string failoverServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Sto" +
            "pFailoverService", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Sto" +
            "pFailoverServiceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Sto" +
            "pFailoverServiceVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void StopFailoverService(string failoverServerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Mov" +
            "eFailoverServer", ReplyAction="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Mov" +
            "eFailoverServerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Management.Common.VMOExceptionDetail), Action="http://schemas.videoos/FailoverServerService/2008/06/Vmo/01/IFailoverServerService/Mov" +
            "eFailoverServerVMOExceptionDetailFault", Name="VMOExceptionDetail", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
        void MoveFailoverServer(string failoverServerId, string newParentId, int insertAtPosition);
    }
}
