/*
 * WCF contracts for reading object status and for setting and polling a visualization state, plus
 * the status fault codes. IStatusCommandCredentials takes no token and uses
 * VideoOS.EventServer.Maps.Domain.Dto types. IStatusCommandToken and IStatusCommandToken2 put a
 * token first and use this namespace's status types. The first two contracts declare
 * MapServiceFault, while IStatusCommandToken2 declares StatusServiceFault. IStatusCommandToken has
 * no GetStatusTranslated.
 */
namespace VideoOS.Event.Server.WebService.Status {
    /// <summary>
    /// Sessions are not allowed, so each call stands alone. The wire name and namespace fix the
    /// default action URIs.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Name="IStatusCommandCredentials", Namespace="http://videoos.net/2/CentralServerStatusCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IStatusCommandCredentials {
        
        /// <summary>
        /// Faults from these operations use the map contract's MapServiceFault, not a
        /// status-specific type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapObjectState[] GetStatus(string ID);
        
        /// <summary>
        /// Same as GetStatus with an added language string; the older token contract has no such
        /// operation.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapObjectState[] GetStatusTranslated(string ID, string language);
        
        /// <summary>
        /// Returns tree nodes rather than flat states, driven by a type, a relationType Guid and a
        /// maxLevels depth.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string ID, System.Guid type, System.Guid relationType, int maxLevels);
        
        /// <summary>
        /// Details come back as one string for an ID, type and language.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        string GetStatusDetails(string ID, System.Guid type, string language);
        
        /// <summary>
        /// SetVisualization returns a DateTime. GetVisualizationChanges takes a timestamp and a
        /// timeout, and StatusFaultType has an InvalidTimeout code.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        System.DateTime SetVisualization(VideoOS.EventServer.Maps.Domain.Dto.VisualizationState visualizationState);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.VisualizationState GetVisualization();
        
        /// <summary>
        /// Returns a single VisualizationState, not a list of changes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.VisualizationState GetVisualizationChanges(System.DateTime timestamp, int timeout);
    }
    
    /// <summary>
    /// The wire name is IStatusCommand, so default actions use that name under the
    /// MapServerStatusCommand namespace.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Name="IStatusCommand", Namespace="http://videoos.net/2/MapServerStatusCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IStatusCommandToken {
        
        /// <summary>
        /// Token first, then the ID; results use this namespace's MapObjectState.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        VideoOS.Event.Server.WebService.Status.MapObjectState[] GetStatus(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        VideoOS.Event.Server.WebService.Status.MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string token, string ID, System.Guid type, System.Guid relationType, int maxLevels);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        string GetStatusDetails(string token, string ID, System.Guid type, string language);
        
        /// <summary>
        /// Sends this namespace's VisualizationState, not the Dto type used by the credentials
        /// contract.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        System.DateTime SetVisualization(string token, VideoOS.Event.Server.WebService.Status.VisualizationState visualizationState);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        VideoOS.Event.Server.WebService.Status.VisualizationState GetVisualization(string token);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.Event.Server.WebService.Map.MapServiceFault))]
        VideoOS.Event.Server.WebService.Status.VisualizationState GetVisualizationChanges(string token, System.DateTime timestamp, int timeout);
    }
    
    /// <summary>
    /// Same namespace as IStatusCommandToken but a different Name, so its actions are distinct.
    /// Every operation here declares StatusServiceFault instead of MapServiceFault.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Name="IStatusCommandToken2", Namespace="http://videoos.net/2/MapServerStatusCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IStatusCommandToken2 {
        
        /// <summary>
        /// A client catching FaultException&lt;MapServiceFault&gt; will not get this contract's
        /// faults as typed exceptions.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault))]
        VideoOS.Event.Server.WebService.Status.MapObjectState[] GetStatus(string token, string ID);
        
        /// <summary>
        /// GetStatusTranslated exists here and in the credentials contract, but not in
        /// IStatusCommandToken.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault))]
        VideoOS.Event.Server.WebService.Status.MapObjectState[] GetStatusTranslated(string token, string ID, string language);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault))]
        VideoOS.Event.Server.WebService.Status.MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string token, string ID, System.Guid type, System.Guid relationType, int maxLevels);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault))]
        string GetStatusDetails(string token, string ID, System.Guid type, string language);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault))]
        System.DateTime SetVisualization(string token, VideoOS.Event.Server.WebService.Status.VisualizationState visualizationState);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault))]
        VideoOS.Event.Server.WebService.Status.VisualizationState GetVisualization(string token);
        
        /// <summary>
        /// Same timestamp and timeout pair as the older contract, with only the declared fault type
        /// changed.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(StatusServiceFault))]
        VideoOS.Event.Server.WebService.Status.VisualizationState GetVisualizationChanges(string token, System.DateTime timestamp, int timeout);
    }
    
    /// <summary>
    /// StatusFaultType travels by member name in the MapServerStatusCommand namespace.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="StatusFaultType", Namespace="http://videoos.net/2/MapServerStatusCommand")]
    public enum StatusFaultType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidToken = 2,
        
        /// <summary>
        /// InvalidAuthentication is 3 here but 13 in MapFaultType, so the integer values are not
        /// interchangeable.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidTimeout = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidVisualizationState = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidID = 6,
        
        /// <summary>
        /// MarkedForDeletion happens to be 7 in both enums.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MarkedForDeletion = 7,
    }
}
