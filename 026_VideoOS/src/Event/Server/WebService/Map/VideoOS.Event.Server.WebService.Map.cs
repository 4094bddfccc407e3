/*
 * WCF service contracts for reading and editing map visual elements and plugin data, plus the
 * fault codes their typed faults carry. IMapCommandCredentials takes no token argument and works
 * on VideoOS.EventServer.Maps.Domain types. IMapCommandToken and IMapCommandToken2 take a string
 * token as the first argument of nearly every operation and use the
 * VideoOS.Event.Server.WebService.Map types. IMapCommandToken2 and the credentials contract offer
 * the same operations apart from the token, including the includeRoot flag,
 * GetAllObjectsContaining and the Extended plugin calls. IMapCommandToken lacks those but alone
 * has UpdateToken and Logout. All three forbid sessions, so no per-session state carries over
 * between calls.
 */
namespace VideoOS.Event.Server.WebService.Map {
    [System.ServiceModel.ServiceContractAttribute(Name="IMapCommandCredentials", Namespace="http://videoos.net/2/CentralServerMapCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IMapCommandCredentials {
        
        /// <summary>
        /// Each FaultContract here lets a FaultException&lt;MapServiceFault&gt; thrown by the
        /// service reach the client as a typed fault; other exceptions arrive as untyped faults.
        /// The call returns a VisualElement of the same entity type it receives, not void.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.VisualElement CreateObject(VideoOS.EventServer.Maps.Domain.Entities.VisualElement visualElement);
        
        /// <summary>
        /// Batch form of CreateObject, taking and returning arrays of the same entity type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.VisualElement[] CreateObjects(VideoOS.EventServer.Maps.Domain.Entities.VisualElement[] visualElements);
        
        /// <summary>
        /// Returns a DateTime rather than the updated element; the force flag also appears on every
        /// other single-field update and on UpdateObjects.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateObject(VideoOS.EventServer.Maps.Domain.Entities.VisualElement visualElement, bool force);
        
        /// <summary>
        /// Batch update; the result is an array of DateTime, not a single value.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime[] UpdateObjects(VideoOS.EventServer.Maps.Domain.Entities.VisualElement[] visualElements, bool force);
        
        /// <summary>
        /// The ID and visualOwnerID pair that names the element here is the same pair used by
        /// UpdateBounds, UpdateDisplayXML, GetObject and DeleteObjectAndChildObjects. The caller
        /// also passes a timestamp, and MapFaultType includes a Timestamp code.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateName(string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
        
        /// <summary>
        /// Bounds is the same entity type that GetObjectsWithinGPSArea takes as its search area.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateBounds(string ID, string visualOwnerID, VideoOS.EventServer.Maps.Domain.Entities.Bounds bounds, System.DateTime timestamp, bool force);
        
        /// <summary>
        /// displayXML travels as a plain string, so the contract does not check its XML shape.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateDisplayXML(string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
        
        /// <summary>
        /// Looks up by the ID and visualOwnerID pair instead of taking an element, unlike
        /// UpdateObject and DeleteObject.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.VisualElement GetObject(string ID, string visualOwnerID);
        
        /// <summary>
        /// Takes both a type and a relationType Guid, a starting ID, a maxLevels depth and
        /// includeRoot. IMapCommandToken's version has no includeRoot, so the two contracts expect
        /// different message shapes for this operation.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.TypeForTree[] GetAllObjectsOfType(System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
        
        /// <summary>
        /// Takes only an ID, with no visualOwnerID, unlike GetObject.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.VisualElement[] GetAllObjectsOnVisualElement(string ID);
        
        /// <summary>
        /// Present here and in IMapCommandToken2 but absent from IMapCommandToken. It returns the
        /// lighter SimpleVisualElement type instead of full VisualElement objects.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.SimpleVisualElement[] GetAllObjectsContaining(System.Guid type, string[] ids);
        
        /// <summary>
        /// The area is a Bounds value, not a point and radius.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.VisualElement[] GetObjectsWithinGPSArea(VideoOS.EventServer.Maps.Domain.Entities.Bounds area);
        
        /// <summary>
        /// Returns TypeID entries instead of full elements for the same ID argument that
        /// GetAllObjectsOnVisualElement takes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.TypeID[] GetAllObjectIDsOnVisualElement(string ID);
        
        /// <summary>
        /// A single-element delete still returns an array of VisualElement, so callers should
        /// expect more than one entry back.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.VisualElement[] DeleteObject(VideoOS.EventServer.Maps.Domain.Entities.VisualElement visualElement);
        
        /// <summary>
        /// Batch delete, also returning an array of VisualElement.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.VisualElement[] DeleteObjects(VideoOS.EventServer.Maps.Domain.Entities.VisualElement[] elementsToDelete);
        
        /// <summary>
        /// Unlike DeleteObject, this takes the ID pair, returns nothing and has a recursive flag.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        void DeleteObjectAndChildObjects(string ID, string visualOwnerID, bool recursive);
        
        /// <summary>
        /// Takes no arguments, so the credentials contract offers no language or kind filter here;
        /// GetPlugInsExtended adds both.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugIn[] GetPlugIns();
        
        /// <summary>
        /// The Extended operations declare MapServiceFault2 instead of MapServiceFault, so a client
        /// catching only FaultException&lt;MapServiceFault&gt; will not get these faults as typed
        /// exceptions.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault2))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugIn[] GetPlugInsExtended(System.Guid[] kinds, string language);
        
        /// <summary>
        /// Plugin items are returned as one MapPlugInItems DTO, not an array.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems GetPlugInItems();
        
        /// <summary>
        /// Extended variant filtered by kind Guids and a language string; it declares
        /// MapServiceFault2.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault2))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems GetPlugInItemsExtended(System.Guid[] kinds, string language);
        
        /// <summary>
        /// Takes a timestamp and an int timeout, the same pair used by GetTypeChanged and
        /// GetVisualElementChanges; MapFaultType has an InvalidTimeout code.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems GetPlugInItemChanges(System.DateTime timestamp, int timeout);
        
        /// <summary>
        /// Combines the change query's timestamp and timeout with the Extended kind and language
        /// filters, and declares MapServiceFault2.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault2))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems GetPlugInItemChangesExtended(System.DateTime timestamp, int timeout, System.Guid[] kinds, string language);
        
        /// <summary>
        /// One-way in effect: it returns void and reports problems only through a MapServiceFault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        void ActivatePlugInAction(System.Guid typeID, string itemID, string actionID);
        
        /// <summary>
        /// Icons come back as raw bytes, looked up by a type Guid and an icon Guid.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        byte[] GetIconData(System.Guid type, System.Guid iconID);
        
        /// <summary>
        /// Takes an array of type Guids, and returns one TypeChanged result rather than one per
        /// type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.TypeChanged GetTypeChanged(System.Guid[] types, System.DateTime timestamp, int timeout);
        
        /// <summary>
        /// The two flags come before the ID, timestamp and timeout. Argument order matters only to
        /// C# callers, since WCF matches message parts by name.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Entities.VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }
    
    [System.ServiceModel.ServiceContractAttribute(Name="IMapCommand", Namespace="http://videoos.net/2/MapServerMapCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IMapCommandToken {
        
        /// <summary>
        /// The token is always the first argument, ahead of the same arguments the credentials
        /// contract takes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement CreateObject(string token, VideoOS.Event.Server.WebService.Map.VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement[] CreateObjects(string token, VideoOS.Event.Server.WebService.Map.VisualElement[] visualElements);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateObject(string token, VideoOS.Event.Server.WebService.Map.VisualElement visualElement, bool force);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime[] UpdateObjects(string token, VideoOS.Event.Server.WebService.Map.VisualElement[] visualElements, bool force);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, VideoOS.Event.Server.WebService.Map.Bounds bounds, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement GetObject(string token, string ID, string visualOwnerID);
        
        /// <summary>
        /// This older form has no includeRoot argument, so a client built from it sends a different
        /// message shape than IMapCommandToken2's.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement[] GetAllObjectsOnVisualElement(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement[] GetObjectsWithinGPSArea(string token, VideoOS.Event.Server.WebService.Map.Bounds area);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement[] DeleteObject(string token, VideoOS.Event.Server.WebService.Map.VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement[] DeleteObjects(string token, VideoOS.Event.Server.WebService.Map.VisualElement[] elementsToDelete);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive);
        
        /// <summary>
        /// Plugin DTOs are shared with the credentials contract, while element types are not.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugIn[] GetPlugIns(string token);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems GetPlugInItems(string token);
        
        /// <summary>
        /// No Extended variant of this or the other plugin queries exists in this contract.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID);
        
        /// <summary>
        /// UpdateToken and Logout appear only in this contract; neither IMapCommandToken2 nor the
        /// credentials contract declares them.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        void UpdateToken(string oldToken, string newToken);
        
        /// <summary>
        /// Takes only the token and returns nothing; failures surface as MapServiceFault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        void Logout(string token);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        byte[] GetIconData(string token, System.Guid type, System.Guid iconID);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout);
        
        /// <summary>
        /// Same arguments as the credentials version, with the token in front.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }
    
    /// <summary>
    /// It shares IMapCommandToken's namespace but has a different Name, so its action URIs differ
    /// from that contract's. It drops UpdateToken and Logout and adds includeRoot,
    /// GetAllObjectsContaining and the Extended plugin calls.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Name="IMapCommandToken2", Namespace="http://videoos.net/2/MapServerMapCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IMapCommandToken2 {
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement CreateObject(string token, VideoOS.Event.Server.WebService.Map.VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement[] CreateObjects(string token, VideoOS.Event.Server.WebService.Map.VisualElement[] visualElements);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateObject(string token, VideoOS.Event.Server.WebService.Map.VisualElement visualElement, bool force);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime[] UpdateObjects(string token, VideoOS.Event.Server.WebService.Map.VisualElement[] visualElements, bool force);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, VideoOS.Event.Server.WebService.Map.Bounds bounds, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement GetObject(string token, string ID, string visualOwnerID);
        
        /// <summary>
        /// Adds the includeRoot argument that IMapCommandToken's GetAllObjectsOfType lacks.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement[] GetAllObjectsOnVisualElement(string token, string ID);
        
        /// <summary>
        /// Token form of GetAllObjectsContaining; it returns this namespace's SimpleVisualElement
        /// type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.SimpleVisualElement[] GetAllObjectsContaining(string token, System.Guid type, string[] ids);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement[] GetObjectsWithinGPSArea(string token, VideoOS.Event.Server.WebService.Map.Bounds area);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement[] DeleteObject(string token, VideoOS.Event.Server.WebService.Map.VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElement[] DeleteObjects(string token, VideoOS.Event.Server.WebService.Map.VisualElement[] elementsToDelete);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugIn[] GetPlugIns(string token);
        
        /// <summary>
        /// Like every Extended operation, this declares MapServiceFault2.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault2))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugIn[] GetPlugInsExtended(string token, System.Guid[] kinds, string language);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems GetPlugInItems(string token);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault2))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems GetPlugInItemsExtended(string token, System.Guid[] kinds, string language);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout);
        
        /// <summary>
        /// Token version of the combined change query with kind and language filters.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault2))]
        VideoOS.EventServer.Maps.Domain.Dto.MapPlugInItems GetPlugInItemChangesExtended(string token, System.DateTime timestamp, int timeout, System.Guid[] kinds, string language);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        byte[] GetIconData(string token, System.Guid type, System.Guid iconID);
        
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout);
        
        /// <summary>
        /// Last operation of the contract, mirroring the credentials version after the token
        /// argument.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault))]
        VideoOS.Event.Server.WebService.Map.VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }
    
    /// <summary>
    /// Serialized as FaultType in the Central.Server.WebService.Map data contract namespace. Each
    /// EnumMember has no Value, so members travel by their names, and renaming a member breaks
    /// existing peers.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public enum MapFaultType {
        
        /// <summary>
        /// Zero is also the default value of an unset MapFaultType field.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EndpointNotFound = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidToken = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReferenceExists = 3,
        
        /// <summary>
        /// Timestamp is a separate code from InvalidTimeout, which is 8.
        /// </summary>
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
        
        /// <summary>
        /// ReloadRequired is 10 here and has no counterpart in StatusFaultType.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReloadRequired = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InsufficientRights = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidServerID = 12,
        
        /// <summary>
        /// The same name has a different number in StatusFaultType, where InvalidAuthentication is
        /// 3, and InvalidTimeout is 8 here but 4 there. Convert between the two enums by name,
        /// never by casting the integer.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAuthentication = 13,
    }
}
