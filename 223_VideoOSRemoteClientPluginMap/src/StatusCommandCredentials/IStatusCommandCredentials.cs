namespace VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerStatusCommand", ConfigurationName="StatusCommandCredentials.IStatusCommandCredentials", SessionMode=SessionMode.NotAllowed)]
    public interface IStatusCommandCredentials {
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatus", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetSt" +
            "atusResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/Ge" +
            "tStatusMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.MapObjectState[] GetStatus(string ID);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusT" +
            "ranslated", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusT" +
            "ranslatedResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/Ge" +
            "tStatusTranslatedMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.MapObjectState[] GetStatusTranslated(string ID, string language);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusFo" +
            "rAllObjectsOfType", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusFo" +
            "rAllObjectsOfTypeResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/Ge" +
            "tStatusForAllObjectsOfTypeMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string ID, System.Guid type, System.Guid relationType, int maxLevels);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusDe" +
            "tails", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetStatusDe" +
            "tailsResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/Ge" +
            "tStatusDetailsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        string GetStatusDetails(string ID, System.Guid type, string language);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/SetVisuali" +
            "zation", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/SetVisuali" +
            "zationResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/Se" +
            "tVisualizationMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime SetVisualization(VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.VisualizationState visualizationState);
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisuali" +
            "zation", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisuali" +
            "zationResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/Ge" +
            "tVisualizationMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.VisualizationState GetVisualization();
        
        [OperationContractAttribute(Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisuali" +
            "zationChanges", ReplyAction="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/GetVisuali" +
            "zationChangesResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerStatusCommand/IStatusCommandCredentials/Ge" +
            "tVisualizationChangesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.VisualizationState GetVisualizationChanges(System.DateTime timestamp, int timeout);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="TargetServerType", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [FlagsAttribute()]
    public enum TargetServerType : int {
        
        [EnumMemberAttribute()]
        XPE = 1,
        
        [EnumMemberAttribute()]
        XPCO = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map" +
        "")]
    public enum FaultType : int {
        
        [EnumMemberAttribute()]
        Unknown = 0,
        
        [EnumMemberAttribute()]
        EndpointNotFound = 1,
        
        [EnumMemberAttribute()]
        InvalidToken = 2,
        
        [EnumMemberAttribute()]
        ReferenceExists = 3,
        
        [EnumMemberAttribute()]
        Timestamp = 4,
        
        [EnumMemberAttribute()]
        InvalidID = 5,
        
        [EnumMemberAttribute()]
        InvalidBounds = 6,
        
        [EnumMemberAttribute()]
        MarkedForDeletion = 7,
        
        [EnumMemberAttribute()]
        InvalidTimeout = 8,
        
        [EnumMemberAttribute()]
        InvalidVisualizationState = 9,
        
        [EnumMemberAttribute()]
        ReloadRequired = 10,
        
        [EnumMemberAttribute()]
        InsufficientRights = 11,
        
        [EnumMemberAttribute()]
        InvalidServerID = 12,
        
        [EnumMemberAttribute()]
        InvalidAuthentication = 13,
    }
}
