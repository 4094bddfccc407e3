using System;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
#pragma warning disable 1591

    namespace MapCommandServices {
        using System.Runtime.Serialization;
        using System;
        using System.ServiceModel;
        // The map plug-in lists are 203's data contracts (the same ones for every version of the service).
        using MapPlugIn = VideoOS.EventServer.Communication.Map.Client.MapPlugIn;
        using MapPlugInItems = VideoOS.EventServer.Communication.Map.Client.MapPlugInItems;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
        [System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MapServerMapCommand", ConfigurationName="MapCommandServices.IMapCommand", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
        internal interface IMapCommand {
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/CreateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/CreateObjectResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/CreateObjectMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		VisualElement CreateObject(string token, VisualElement visualElement);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/CreateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/CreateObjectsResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/CreateObjectsMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		VisualElement[] CreateObjects(string token, VisualElement[] visualElements);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateObjectResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateObjectMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		System.DateTime UpdateObject(string token, VisualElement visualElement, bool force);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateObjectsResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateObjectsMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		System.DateTime[] UpdateObjects(string token, VisualElement[] visualElements, bool force);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateName", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateNameResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateNameMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		System.DateTime UpdateName(string token, string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateBounds", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateBoundsResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateBoundsMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		System.DateTime UpdateBounds(string token, string ID, string visualOwnerID, Bounds bounds, System.DateTime timestamp, bool force);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateDisplayXML", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateDisplayXMLResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateDisplayXMLMapServiceFaultFa" +
    			"ult", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		System.DateTime UpdateDisplayXML(string token, string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetObjectResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetObjectMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		VisualElement GetObject(string token, string ID, string visualOwnerID);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetAllObjectsOfType", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetAllObjectsOfTypeResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetAllObjectsOfTypeMapServiceFaul" +
    			"tFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		TypeForTree[] GetAllObjectsOfType(string token, System.Guid type, System.Guid relationType, string ID, int maxLevels);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetAllObjectsOnVisualElement", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetAllObjectsOnVisualElementRes" +
    			"ponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetAllObjectsOnVisualElementMapSe" +
    			"rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		VisualElement[] GetAllObjectsOnVisualElement(string token, string ID);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetObjectsWithinGPSArea", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetObjectsWithinGPSAreaResponse" +
    			"")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetObjectsWithinGPSAreaMapServic" +
    			"eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		VisualElement[] GetObjectsWithinGPSArea(string token, Bounds area);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetAllObjectIDsOnVisualElement", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetAllObjectIDsOnVisualElementRe" +
    			"sponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetAllObjectIDsOnVisualElementMapSe" +
    			"rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		TypeID[] GetAllObjectIDsOnVisualElement(string token, string ID);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/DeleteObject", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/DeleteObjectResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/DeleteObjectMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		VisualElement[] DeleteObject(string token, VisualElement visualElement);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/DeleteObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/DeleteObjectsResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/DeleteObjectsMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		VisualElement[] DeleteObjects(string token, VisualElement[] elementsToDelete);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/DeleteObjectAndChildObjects", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/DeleteObjectAndChildObjectsResp" +
    			"onse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/DeleteObjectAndChildObjectsMapSe" +
    			"rviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		void DeleteObjectAndChildObjects(string token, string ID, string visualOwnerID, bool recursive);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetPlugIns", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetPlugInsResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetPlugInsMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		MapPlugIn[] GetPlugIns(string token);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetPlugInItems", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetPlugInItemsResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetPlugInItemsMapServiceFaultFau" +
    			"lt", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		MapPlugInItems GetPlugInItems(string token);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetPlugInItemChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetPlugInItemChangesResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetPlugInItemChangesMapServiceFau" +
    			"ltFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		MapPlugInItems GetPlugInItemChanges(string token, System.DateTime timestamp, int timeout);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/ActivatePlugInAction", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/ActivatePlugInActionResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/ActivatePlugInActionMapServiceFaul" +
    			"tFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		void ActivatePlugInAction(string token, System.Guid typeID, string itemID, string actionID);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateToken", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateTokenResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/UpdateTokenMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		void UpdateToken(string oldToken, string newToken);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/Logout", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/LogoutResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/LogoutMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		void Logout(string token);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetIconData", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetIconDataResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetIconDataMapServiceFaultFaul" +
    			"t", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		byte[] GetIconData(string token, System.Guid type, System.Guid iconID);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetTypeChanged", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetTypeChangedResponse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetTypeChangedMapServiceFaultFault" +
    			"", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		TypeChanged GetTypeChanged(string token, System.Guid[] types, System.DateTime timestamp, int timeout);
    		
    		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetVisualElementChanges", ReplyAction="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetVisualElementChangesResp" +
    			"onse")]
    		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.MapServiceFault), Action="http://videoos.net/2/MapServerMapCommand/IMapCommand/GetVisualElementChangesMapServ" +
    			"iceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    		VisualElementChange[] GetVisualElementChanges(string token, bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
    	}
    }

    namespace MapCommandToken {
        using System.Runtime.Serialization;
        using System;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Runtime.Serialization.DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
        public enum FaultType : int {
            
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
#pragma warning restore 1591
}
