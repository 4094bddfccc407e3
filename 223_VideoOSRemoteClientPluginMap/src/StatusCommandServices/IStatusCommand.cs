using VideoOS.EventServer.Communication.Status.Client;
namespace VideoOS.RemoteClient.Plugin.Map.StatusCommandServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public enum FaultType {
        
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
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MapServerStatusCommand", ConfigurationName="StatusCommandServices.IStatusCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IStatusCommand {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetStatus", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetStatusResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetStatusMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapObjectState[] GetStatus(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetStatusForAllObjectsOfType", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetStatusForAllObjec" +
            "tsOfTypeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetStatusForAllObjectsOfTypeMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string token, string ID, System.Guid type, System.Guid relationType, int maxLevels);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetStatusDetails", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetStatusDetailsRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetStatusDetailsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        string GetStatusDetails(string token, string ID, System.Guid type, string language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/SetVisualization", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/SetVisualizationRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/SetVisualizationMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime SetVisualization(string token, VisualizationState visualizationState);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetVisualization", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetVisualizationRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetVisualizationMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualizationState GetVisualization(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetVisualizationChanges", ReplyAction="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetVisualization" +
            "ChangesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerStatusCommand/IStatusCommand/GetVisualizationChangesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualizationState GetVisualizationChanges(string token, System.DateTime timestamp, int timeout);
    }

    /// <summary>
    /// The channel of the status service, which a ChannelFactory creates.
    /// </summary>
    public interface IStatusCommandChannel : IStatusCommand, System.ServiceModel.IClientChannel {
    }
}
