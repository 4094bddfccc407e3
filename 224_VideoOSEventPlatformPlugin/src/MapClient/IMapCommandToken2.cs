namespace VideoOS.Event.PlatformPlugin.MapClient {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MapServerMapCommand", ConfigurationName="VideoOS.Event.PlatformPlugin.MapClient.IMapCommandToken2", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IMapCommandToken2 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectMapServi" +
            "ceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement CreateObject(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectsMapServi" +
            "ceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectsRespo" +
            "nse")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] CreateObjects(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] visualElements);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectMapServic" +
            "eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateObject(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectsResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectsMapServi" +
            "ceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime[] UpdateObjects(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] visualElements, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateName", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateNameResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateNameMapServiceFa" +
            "ultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBoundsMapServic" +
            "eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBounds", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBoundsRespo" +
            "nse")]
        System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, VideoOS.Event.PlatformPlugin.MapClient.Bounds bounds, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXML", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXMLRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXMLMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectMapService" +
            "FaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement GetObject(string token, string ID, string visualOwnerID);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfTypeM" +
            "apServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfType", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfType" +
            "Response")]
        VideoOS.Event.PlatformPlugin.MapClient.TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisual" +
            "ElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualElement", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualEle" +
            "mentResponse")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] GetAllObjectsOnVisualElement(string token, string ID);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSAreaM" +
            "apServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSArea", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSA" +
            "reaResponse")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] GetObjectsWithinGPSArea(string token, VideoOS.Event.PlatformPlugin.MapClient.Bounds area);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnV" +
            "isualElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisualElement", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsO" +
            "nVisualElementResponse")]
        VideoOS.Event.PlatformPlugin.MapClient.TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectRespon" +
            "se")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] DeleteObject(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectsResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectsMapServi" +
            "ceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] DeleteObjects(string token, VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] elementsToDelete);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChild" +
            "ObjectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndC" +
            "hildObjectsResponse")]
        void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugIns", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsMapServic" +
            "eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.MapPlugIn[] GetPlugIns(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItems", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.MapPlugInItems GetPlugInItems(string token);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChang" +
            "esMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesR" +
            "esponse")]
        VideoOS.Event.PlatformPlugin.MapClient.MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInAction", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInActionR" +
            "esponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInActionM" +
            "apServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconDataMapServ" +
            "iceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconData", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconDataResp" +
            "onse")]
        byte[] GetIconData(string token, System.Guid type, System.Guid iconID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChanged", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChangedRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChangedMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChange" +
            "sMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementCh" +
            "angesResponse")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }
}
