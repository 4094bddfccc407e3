namespace VideoOS.EventServer.Communication.Status {
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    using System;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StatusFaultType", Namespace="http://videoos.net/2/MapServerStatusCommand")]
    public enum StatusFaultType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidToken,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeout,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidVisualizationState,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidID,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MarkedForDeletion,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map" +
        "")]
    public enum FaultType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidToken,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReferenceExists,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Timestamp,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidID,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidBounds,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MarkedForDeletion,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeout,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidVisualizationState,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReloadRequired,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InsufficientRights,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidServerID,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.FlagsAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TargetServerType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    public enum TargetServerType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPE = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        XPCO = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerStatusCommand", ConfigurationName="VideoOS.EventServer.Communication.Status.IStatusCommandCredentials", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IStatusCommandCredentials {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatus", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusMapServiceFaultFau" +
            "lt", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapObjectState[] GetStatus(string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusTranslated", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusTranslatedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusTranslatedMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapObjectState[] GetStatusTranslated(string ID, string language);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusForAllObjec" +
            "tsOfType", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusForAllObjectsOfT" +
            "ypeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusForAllObjec" +
            "tsOfTypeMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string ID, System.Guid type, System.Guid relationType, int maxLevels);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusDetails", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusDetailsRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusDetailsMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        string GetStatusDetails(string ID, System.Guid type, string language);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/SetVisualization", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/SetVisualizationResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/SetVisualizationMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime SetVisualization(VisualizationState visualizationState);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisualization", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisualizationRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisualizationMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualizationState GetVisualization();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisualizationChange" +
            "s", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisualizationChangesRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisualizationChang" +
            "esMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualizationState GetVisualizationChanges(System.DateTime timestamp, int timeout);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MapServerStatusCommand", ConfigurationName="VideoOS.EventServer.Communication.Status.IStatusCommandToken2", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IStatusCommandToken2 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatus", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Status.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusStatusService" +
            "FaultFault", Name="StatusServiceFault")]
        MapObjectState[] GetStatus(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusTranslated", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusTranslatedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Status.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusTranslatedS" +
            "tatusServiceFaultFault", Name="StatusServiceFault")]
        MapObjectState[] GetStatusTranslated(string token, string ID, string language);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusForAllObjectsOfType", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusForAllObjectsOfTy" +
            "peResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Status.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusForAllObjectsOfTy" +
            "peStatusServiceFaultFault", Name="StatusServiceFault")]
        MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string token, string ID, System.Guid type, System.Guid relationType, int maxLevels);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusDetails", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusDetailsRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Status.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusDetailsStatus" +
            "ServiceFaultFault", Name="StatusServiceFault")]
        string GetStatusDetails(string token, string ID, System.Guid type, string language);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/SetVisualization", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/SetVisualizationRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Status.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/SetVisualizationStatu" +
            "sServiceFaultFault", Name="StatusServiceFault")]
        System.DateTime SetVisualization(string token, VisualizationState visualizationState);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualization", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualizationRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Status.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualizationStatus" +
            "ServiceFaultFault", Name="StatusServiceFault")]
        VisualizationState GetVisualization(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualizationChanges", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualizationChang" +
            "esResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Status.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualizationChang" +
            "esStatusServiceFaultFault", Name="StatusServiceFault")]
        VisualizationState GetVisualizationChanges(string token, System.DateTime timestamp, int timeout);
    }
}
