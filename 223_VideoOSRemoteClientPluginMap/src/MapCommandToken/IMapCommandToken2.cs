namespace VideoOS.RemoteClient.Plugin.Map.MapCommandToken {
    using System.Xml.Serialization;
    using System;
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://videoos.net/2/MapServerMapCommand", ConfigurationName="MapCommandToken.IMapCommandToken2", SessionMode=SessionMode.NotAllowed)]
    public interface IMapCommandToken2 {
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectMapServiceFaultFault" +
            "", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement CreateObject(string token, VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement visualElement);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectsResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/CreateObjectsMapServiceF" +
            "aultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] CreateObjects(string token, VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] visualElements);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectMapServiceFau" +
            "ltFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateObject(string token, VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement visualElement, bool force);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectsResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateObjectsMapServiceFa" +
            "ultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime[] UpdateObjects(string token, VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] visualElements, bool force);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateName", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateNameResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateNameMapServiceFaul" +
            "tFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBounds", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBoundsResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateBoundsMapServiceFaultF" +
            "ault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, VideoOS.RemoteClient.Plugin.Map.MapCommandToken.Bounds bounds, System.DateTime timestamp, bool force);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXML", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXMLRe" +
            "sponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/UpdateDisplayXMLMapServic" +
            "eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectMapServiceFaultFa" +
            "ult", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement GetObject(string token, string ID, string visualOwnerID);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfType", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfTyp" +
            "eResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOfTypeMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualElement", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisua" +
            "lElementResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsOnVisualElem" +
            "entMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] GetAllObjectsOnVisualElement(string token, string ID);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsContaining", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsCont" +
            "ainingResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectsContainingMap" +
            "ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.SimpleVisualElement[] GetAllObjectsContaining(string token, System.Guid type, string[] ids);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSArea", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGP" +
            "SAreaResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetObjectsWithinGPSAreaMa" +
            "pServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] GetObjectsWithinGPSArea(string token, VideoOS.RemoteClient.Plugin.Map.MapCommandToken.Bounds area);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisualElement", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDs" +
            "OnVisualElementResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetAllObjectIDsOnVisua" +
            "lElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectMapServiceFau" +
            "ltFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] DeleteObject(string token, VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement visualElement);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectsRe" +
            "sponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectsMapServic" +
            "eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] DeleteObjects(string token, VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement[] elementsToDelete);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndC" +
            "hildObjectsResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/DeleteObjectAndChildObj" +
            "ectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugIns", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsMapServiceFaultFaul" +
            "t", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugIn[] GetPlugIns(string token);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsExtended", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsExtendedRespo" +
            "nse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault2), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInsExtendedMapService" +
            "Fault2Fault", Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugIn[] GetPlugInsExtended(string token, System.Guid[] kinds, string language);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItems", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsRespons" +
            "e")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsMapServiceFault" +
            "Fault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugInItems GetPlugInItems(string token);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsExtended", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsExtende" +
            "dResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault2), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemsExtendedMapSe" +
            "rviceFault2Fault", Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugInItems GetPlugInItemsExtended(string token, System.Guid[] kinds, string language);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChanges" +
            "Response")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesExtended", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChanges" +
            "ExtendedResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault2), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetPlugInItemChangesExtend" +
            "edMapServiceFault2Fault", Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapPlugInItems GetPlugInItemChangesExtended(string token, System.DateTime timestamp, int timeout, System.Guid[] kinds, string language);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInAction", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInAc" +
            "tionResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/ActivatePlugInActionMapSer" +
            "viceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconData", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconDataResponse" +
            "")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetIconDataMapServiceFaultF" +
            "ault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        byte[] GetIconData(string token, System.Guid type, System.Guid iconID);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChanged", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChangedResp" +
            "onse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetTypeChangedMapServiceF" +
            "aultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementC" +
            "hangesResponse")]
        [FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandToken.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommandToken2/GetVisualElementChangesMa" +
            "pServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    }
}
