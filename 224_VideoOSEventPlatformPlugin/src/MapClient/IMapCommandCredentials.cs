namespace VideoOS.Event.PlatformPlugin.MapClient {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerMapCommand", ConfigurationName="VideoOS.Event.PlatformPlugin.MapClient.IMapCommandCredentials", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IMapCommandCredentials {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement CreateObject(VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectsResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectsMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] CreateObjects(VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] visualElements);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectMapService" +
            "FaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectResp" +
            "onse")]
        System.DateTime UpdateObject(VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectsRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectsMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime[] UpdateObjects(VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] visualElements, bool force);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateNameMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateName", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateNameResponse")]
        System.DateTime UpdateName(string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBounds", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBoundsRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBoundsMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateBounds(string ID, string visualOwnerID, VideoOS.Event.PlatformPlugin.MapClient.Bounds bounds, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayXMLMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayXML", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayXMLR" +
            "esponse")]
        System.DateTime UpdateDisplayXML(string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectMapServic" +
            "eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectRespon" +
            "se")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement GetObject(string ID, string visualOwnerID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOfType", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOfT" +
            "ypeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOfT" +
            "ypeMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.TypeForTree[] GetAllObjectsOfType(System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOnVisualEleme" +
            "nt", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOnVisua" +
            "lElementResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOnVisua" +
            "lElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] GetAllObjectsOnVisualElement(string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWithinGPSArea", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWit" +
            "hinGPSAreaResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWit" +
            "hinGPSAreaMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] GetObjectsWithinGPSArea(VideoOS.Event.PlatformPlugin.MapClient.Bounds area);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectIDsOnVi" +
            "sualElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectIDsOnVisualEleme" +
            "nt", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectIDsOnV" +
            "isualElementResponse")]
        VideoOS.Event.PlatformPlugin.MapClient.TypeID[] GetAllObjectIDsOnVisualElement(string ID);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectResp" +
            "onse")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] DeleteObject(VideoOS.Event.PlatformPlugin.MapClient.VisualElement visualElement);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectsMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectsRe" +
            "sponse")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] DeleteObjects(VideoOS.Event.PlatformPlugin.MapClient.VisualElement[] elementsToDelete);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectAndC" +
            "hildObjectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectAndChildObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjec" +
            "tAndChildObjectsResponse")]
        void DeleteObjectAndChildObjects(string ID, string visualOwnerID, bool recursive);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsMapSe" +
            "rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIns", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsRespons" +
            "e")]
        VideoOS.Event.PlatformPlugin.MapClient.MapPlugIn[] GetPlugIns();
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemsM" +
            "apServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItems", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemsRes" +
            "ponse")]
        VideoOS.Event.PlatformPlugin.MapClient.MapPlugInItems GetPlugInItems();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemChanges", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemC" +
            "hangesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemC" +
            "hangesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.Event.PlatformPlugin.MapClient.MapPlugInItems GetPlugInItemChanges(System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugInAction", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugInA" +
            "ctionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugInA" +
            "ctionMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void ActivatePlugInAction(System.Guid typeID, string itemID, string actionID);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconDataMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconData", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconDataRespo" +
            "nse")]
        byte[] GetIconData(System.Guid type, System.Guid iconID);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChanged" +
            "MapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChanged", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChanged" +
            "Response")]
        VideoOS.Event.PlatformPlugin.MapClient.TypeChanged GetTypeChanged(System.Guid[] types, System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.FaultContractAttribute(typeof(MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualEleme" +
            "ntChangesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualElementChanges", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualEleme" +
            "ntChangesResponse")]
        VideoOS.Event.PlatformPlugin.MapClient.VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }
}
