namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials
{
    using System.Runtime.Serialization;
    using System;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    // The map plug-in lists are 203's data contracts (the same ones for every version of the service).
    using MapPlugIn = VideoOS.EventServer.Communication.Map.Client.MapPlugIn;
    using MapPlugInItems = VideoOS.EventServer.Communication.Map.Client.MapPlugInItems;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerMapCommand", ConfigurationName="MapCommandCredentials.IMapCommandCredentials", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    internal interface IMapCommandCredentials
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement CreateObject(VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectsRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectsMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] CreateObjects(VisualElement[] visualElements);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateObject(VisualElement visualElement, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectsResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectsMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime[] UpdateObjects(VisualElement[] visualElements, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateName", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateNameRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateNameMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateName(string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBounds", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBoundsResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBoundsMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateBounds(string ID, string visualOwnerID, Bounds bounds, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayXML", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayX" +
            "MLResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayXML" +
            "MapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateDisplayXML(string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement GetObject(string ID, string visualOwnerID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOfType", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObject" +
            "sOfTypeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObject" +
            "sOfTypeMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeForTree[] GetAllObjectsOfType(System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObject" +
            "sOnVisualElement", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjects" +
            "OnVisualElementResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObject" +
            "sOnVisualElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] GetAllObjectsOnVisualElement(string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWith" +
            "inGPSArea", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWithinGPSArea" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWith" +
            "inGPSAreaMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] GetObjectsWithinGPSArea(Bounds area);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObject" +
            "IDsOnVisualElement", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectIDs" +
            "OnVisualElementResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObject" +
            "IDsOnVisualElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeID[] GetAllObjectIDsOnVisualElement(string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] DeleteObject(VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectsRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectsMa" +
            "pServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] DeleteObjects(VisualElement[] elementsToDelete);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectAndChildObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectAndCh" +
            "ildObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectAndC" +
            "hildObjectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void DeleteObjectAndChildObjects(string ID, string visualOwnerID, bool recursive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIns", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugIn[] GetPlugIns();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItems", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemsRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItems" +
            "MapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugInItems GetPlugInItems();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItem" +
            "Changes", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemChangesRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItem" +
            "ChangesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugInItems GetPlugInItemChanges(System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugInAction", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugInA" +
            "ctionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugInAc" +
            "tionMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void ActivatePlugInAction(System.Guid typeID, string itemID, string actionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconData", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconDataRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconDataMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        byte[] GetIconData(System.Guid type, System.Guid iconID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChanged", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChangedR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChanged" +
            "MapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeChanged GetTypeChanged(System.Guid[] types, System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualElementChanges", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualElement" +
            "ChangesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualEleme" +
            "ntChangesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }
}

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebSe" +
        "rvice.Map")]
    internal enum FaultType : int
    {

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
}
