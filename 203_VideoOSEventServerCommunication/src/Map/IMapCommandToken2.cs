namespace VideoOS.EventServer.Communication.Map {
    using System.Xml.Serialization;
    using System.ServiceModel;
    using System.CodeDom.Compiler;
    using System;

    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MapServerMapCommand", ConfigurationName="VideoOS.EventServer.Communication.Map.IMapCommandToken2", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IMapCommandToken2 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement CreateObject(string token, VisualElement visualElement);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] CreateObjects(string token, VisualElement[] visualElements);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateObject(string token, VisualElement visualElement, bool force);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime[] UpdateObjects(string token, VisualElement[] visualElements, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateName", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateNameMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBounds", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBoundsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBoundsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, Bounds bounds, System.DateTime timestamp, bool force);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXML", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXMLResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXMLMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement GetObject(string token, string ID, string visualOwnerID);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfType", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfTypeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfTypeMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualElement", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualElementResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] GetAllObjectsOnVisualElement(string token, string ID);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsContaining", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsContainingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsContainingMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        SimpleVisualElement[] GetAllObjectsContaining(string token, System.Guid type, string[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSArea", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSAreaResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSAreaMapServiceFaul" +
            "tFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] GetObjectsWithinGPSArea(string token, Bounds area);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisualElement", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisualElementResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisualElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] DeleteObject(string token, VisualElement visualElement);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] DeleteObjects(string token, VisualElement[] elementsToDelete);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObjectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugIns", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugIn[] GetPlugIns(string token);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItems", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugInItems GetPlugInItems(string token);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesMapServiceFault" +
            "Fault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInAction", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInActionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInActionMapServiceFaultFa" +
            "ult", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconData", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconDataResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconDataMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        byte[] GetIconData(string token, System.Guid type, System.Guid iconID);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChanged", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChangedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChangedMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChangesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.EventServer.Communication.Map.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChangesMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }
}
