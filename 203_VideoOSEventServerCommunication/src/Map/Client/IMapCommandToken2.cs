namespace VideoOS.EventServer.Communication.Map.Client {
   
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="VideoOS.EventServer.Communication.Map.Client.IMapCommandToken2", Namespace="http://videoos.net/2/MapServerMapCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IMapCommandToken2 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectMapServi" +
            "ceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement CreateObject(string token, VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectsRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectsMapServ" +
            "iceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] CreateObjects(string token, VisualElement[] visualElements);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectMapServi" +
            "ceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateObject(string token, VisualElement visualElement, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectsRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectsMapServ" +
            "iceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime[] UpdateObjects(string token, VisualElement[] visualElements, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateName", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateNameMapServi" +
            "ceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBounds", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBoundsResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBoundsMapServ" +
            "iceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, Bounds bounds, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXML", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXMLRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXMLMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectMapService" +
            "FaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement GetObject(string token, string ID, string visualOwnerID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfType", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfTypeResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfType" +
            "MapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualElemen" +
            "t", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualElementResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisua" +
            "lElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] GetAllObjectsOnVisualElement(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsContaining", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsContainingR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsConta" +
            "iningMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        SimpleVisualElement[] GetAllObjectsContaining(string token, System.Guid type, string[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSArea", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSAreaRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSA" +
            "reaMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] GetObjectsWithinGPSArea(string token, Bounds area);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisualE" +
            "lement", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisualElementResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnV" +
            "isualElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] DeleteObject(string token, VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectsResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectsMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElement[] DeleteObjects(string token, VisualElement[] elementsToDelete);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObjectsResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChil" +
            "dObjectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugIns", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsMapServic" +
            "eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugIn[] GetPlugIns(string token);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsExtended", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsExtendedResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault2), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsExtende" +
            "dMapServiceFault2Fault", Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
        MapPlugIn[] GetPlugInsExtended(string token, System.Guid[] kinds, string language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItems", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugInItems GetPlugInItems(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsExtended", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsExtendedRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault2), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsExten" +
            "dedMapServiceFault2Fault", Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
        MapPlugInItems GetPlugInItemsExtended(string token, System.Guid[] kinds, string language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesExte" +
            "nded", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesExtendedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault2), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesExte" +
            "ndedMapServiceFault2Fault", Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
        MapPlugInItems GetPlugInItemChangesExtended(string token, System.DateTime timestamp, int timeout, System.Guid[] kinds, string language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInAction", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInActionRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInActio" +
            "nMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconData", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconDataResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconDataMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        byte[] GetIconData(string token, System.Guid type, System.Guid iconID);

        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChanged", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChangedRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChangedMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChangesResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChan" +
            "gesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }

    /// <summary>
    /// The channel of the token-based map service, which a ChannelFactory creates (the desktop client's map plug-in).
    /// </summary>
    public interface IMapCommandToken2Channel : IMapCommandToken2, System.ServiceModel.IClientChannel {
    }
}
