namespace VideoOS.RemoteClient.Plugin.Map.StatusCommandToken {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;
    using System.Runtime.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://videoos.net/2/MapServerStatusCommand", ConfigurationName="StatusCommandToken.IStatusCommandToken2", SessionMode=SessionMode.NotAllowed)]
    public interface IStatusCommandToken2 {
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatus", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusResp" +
            "onse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusStatu" +
            "sServiceFaultFault", Name="StatusServiceFault")]
        VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.MapObjectState[] GetStatus(string token, string ID);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusTranslated", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStat" +
            "usTranslatedResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusTransl" +
            "atedStatusServiceFaultFault", Name="StatusServiceFault")]
        VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.MapObjectState[] GetStatusTranslated(string token, string ID, string language);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusForAllObjectsOfType", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/Ge" +
            "tStatusForAllObjectsOfTypeResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusForAllO" +
            "bjectsOfTypeStatusServiceFaultFault", Name="StatusServiceFault")]
        VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string token, string ID, System.Guid type, System.Guid relationType, int maxLevels);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusDetails", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusD" +
            "etailsResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetStatusDetail" +
            "sStatusServiceFaultFault", Name="StatusServiceFault")]
        string GetStatusDetails(string token, string ID, System.Guid type, string language);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/SetVisualization", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/SetVisua" +
            "lizationResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/SetVisualizati" +
            "onStatusServiceFaultFault", Name="StatusServiceFault")]
        System.DateTime SetVisualization(string token, VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.VisualizationState visualizationState);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualization", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisu" +
            "alizationResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualizatio" +
            "nStatusServiceFaultFault", Name="StatusServiceFault")]
        VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.VisualizationState GetVisualization(string token);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualizationC" +
            "hanges", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualizationC" +
            "hangesResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.StatusServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommandToken2/GetVisualiza" +
            "tionChangesStatusServiceFaultFault", Name="StatusServiceFault")]
        VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.VisualizationState GetVisualizationChanges(string token, System.DateTime timestamp, int timeout);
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
    [DataContractAttribute(Name="StatusFaultType", Namespace="http://videoos.net/2/MapServerStatusCommand")]
    public enum StatusFaultType : int {
        
        [EnumMemberAttribute()]
        Unknown = 0,
        
        [EnumMemberAttribute()]
        EndpointNotFound = 1,
        
        [EnumMemberAttribute()]
        InvalidToken = 2,
        
        [EnumMemberAttribute()]
        InvalidAuthentication = 3,
        
        [EnumMemberAttribute()]
        InvalidTimeout = 4,
        
        [EnumMemberAttribute()]
        InvalidVisualizationState = 5,
        
        [EnumMemberAttribute()]
        InvalidID = 6,
        
        [EnumMemberAttribute()]
        MarkedForDeletion = 7,
    }
}
