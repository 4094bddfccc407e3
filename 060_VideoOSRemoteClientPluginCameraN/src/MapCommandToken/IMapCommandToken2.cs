namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MapServerMapCommand", ConfigurationName="MapCommandToken.IMapCommandToken2", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
    public interface IMapCommandToken2 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectMapServiceFaultF" +
            "ault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement CreateObject(string token, VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectsMapServiceFa" +
            "ultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement[] CreateObjects(string token, VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement[] visualElements);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectMapServiceFault" +
            "Fault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateObject(string token, VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement visualElement, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectsMapServiceF" +
            "aultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime[] UpdateObjects(string token, VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement[] visualElements, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateName", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateNameMapServiceFault" +
            "Fault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBounds", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBoundsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBoundsMapServiceF" +
            "aultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.Bounds bounds, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXML", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXMLResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXMLMapServi" +
            "ceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectMapServiceFau" +
            "ltFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement GetObject(string token, string ID, string visualOwnerID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfType", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfTypeRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfTypeMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualElemen" +
            "t", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualElementRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualEl" +
            "ementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement[] GetAllObjectsOnVisualElement(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSArea", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSAreaRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSAreaMa" +
            "pServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement[] GetObjectsWithinGPSArea(string token, VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.Bounds area);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisualEle" +
            "ment", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisualElement" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisual" +
            "ElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectMapServiceFaul" +
            "tFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement[] DeleteObject(string token, VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement visualElement);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectsMapServiceF" +
            "aultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement[] DeleteObjects(string token, VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElement[] elementsToDelete);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObjectsRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObjec" +
            "tsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugIns", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsMapServiceFaultF" +
            "ault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapPlugIn[] GetPlugIns(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItems", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsMapServiceF" +
            "aultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapPlugInItems GetPlugInItems(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesMa" +
            "pServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInAction", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInActionRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInActionMapS" +
            "erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconData", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconDataResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconDataMapServiceFau" +
            "ltFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        byte[] GetIconData(string token, System.Guid type, System.Guid iconID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChanged", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChangedResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChangedMapService" +
            "FaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementCh" +
            "angesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChanges" +
            "MapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandToken.VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }
}
