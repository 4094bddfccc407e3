namespace VideoOS.EventServer.Communication.Status.Client {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TargetServerType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [System.Flags()]
    public enum TargetServerType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPE = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPCO = 2,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public enum FaultType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidToken = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReferenceExists = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timestamp = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidID = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidBounds = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MarkedForDeletion = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeout = 8,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidVisualizationState = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReloadRequired = 10,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        InsufficientRights = 11,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidServerID = 12,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 13,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="VideoOS.EventServer.Communication.Status.Client.IStatusCommandCredentials", Namespace="http://videoos.net/2/CentralServerStatusCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IStatusCommandCredentials {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatus", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapObjectState[] GetStatus(string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusTransl" +
            "ated", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusTranslatedRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusTransl" +
            "atedMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapObjectState[] GetStatusTranslated(string ID, string language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusForAll" +
            "ObjectsOfType", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusForAllObjectsOfT" +
            "ypeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusForA" +
            "llObjectsOfTypeMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string ID, System.Guid type, System.Guid relationType, int maxLevels);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusDeta" +
            "ils", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusDetailsResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusDeta" +
            "ilsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        string GetStatusDetails(string ID, System.Guid type, string language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/SetVisualiz" +
            "ation", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/SetVisualizationRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/SetVisualiz" +
            "ationMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime SetVisualization(VisualizationState visualizationState);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisuali" +
            "zation", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisualizationRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisuali" +
            "zationMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualizationState GetVisualization();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisuali" +
            "zationChanges", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisualizationChang" +
            "esResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisuali" +
            "zationChangesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualizationState GetVisualizationChanges(System.DateTime timestamp, int timeout);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StatusFaultType", Namespace="http://videoos.net/2/MapServerStatusCommand")]
    public enum StatusFaultType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidToken = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeout = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidVisualizationState = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidID = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MarkedForDeletion = 7,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="VideoOS.EventServer.Communication.Status.Client.IStatusCommandToken2", Namespace="http://videoos.net/2/MapServerStatusCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IStatusCommandToken2 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatus", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusStatusSer" +
            "viceFaultFault", Name="StatusServiceFault")]
        MapObjectState[] GetStatus(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusTrans" +
            "lated", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusTranslatedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusTransl" +
            "atedStatusServiceFaultFault", Name="StatusServiceFault")]
        MapObjectState[] GetStatusTranslated(string token, string ID, string language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusFor" +
            "AllObjectsOfType", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusForAllObjectsOfTypeRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusFor" +
            "AllObjectsOfTypeStatusServiceFaultFault", Name="StatusServiceFault")]
        MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string token, string ID, System.Guid type, System.Guid relationType, int maxLevels);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusDet" +
            "ails", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusDetailsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusDet" +
            "ailsStatusServiceFaultFault", Name="StatusServiceFault")]
        string GetStatusDetails(string token, string ID, System.Guid type, string language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/SetVisualizat" +
            "ion", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/SetVisualizationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/SetVisualizat" +
            "ionStatusServiceFaultFault", Name="StatusServiceFault")]
        System.DateTime SetVisualization(string token, VisualizationState visualizationState);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualiz" +
            "ation", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualizationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualiz" +
            "ationStatusServiceFaultFault", Name="StatusServiceFault")]
        VisualizationState GetVisualization(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualiz" +
            "ationChanges", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualizationChangesR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualiz" +
            "ationChangesStatusServiceFaultFault", Name="StatusServiceFault")]
        VisualizationState GetVisualizationChanges(string token, System.DateTime timestamp, int timeout);
    }

    /// <summary>
    /// The channel of the token-based status service, which a ChannelFactory creates (the desktop client's map plug-in).
    /// </summary>
    public interface IStatusCommandToken2Channel : IStatusCommandToken2, System.ServiceModel.IClientChannel {
    }
}
