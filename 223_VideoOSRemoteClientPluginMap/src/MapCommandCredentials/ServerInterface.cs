using System.Runtime.Serialization;
using System.ServiceModel;

#pragma warning disable 1591

namespace VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="FaultType", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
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

namespace VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials
{
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/CentralServerMapCommand", ConfigurationName="MapCommandCredentials.IMapCommandCredentials", SessionMode=System.ServiceModel.SessionMode.NotAllowed)]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	public interface IMapCommandCredentials
	{
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObject", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectResponse" +
			"")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectMapServi" +
			"ceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement CreateObject(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement visualElement);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjects"+
			"", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectsResponse"+
			"")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/CreateObjectsMapService" +
			"FaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement[] CreateObjects(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement[] visualElements);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObject" +
			"", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectResponse" +
			"")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectMapServic" +
			"eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		System.DateTime UpdateObject(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement visualElement, bool force);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObject" +
			"s", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectsResponse" +
			"")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateObjectsMapServic" +
			"eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		System.DateTime[] UpdateObjects(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement[] visualElements, bool force);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateName" +
			"", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateNameResponse" +
			"")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateNameMapService" +
			"FaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		System.DateTime UpdateName(string ID, string visualOwnerID, string name, System.DateTime timestamp, bool force);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBounds" +
			"", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBoundsResponse" +
			"")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateBoundsMapServic" +
			"eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		System.DateTime UpdateBounds(string ID, string visualOwnerID, VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Bounds bounds, System.DateTime timestamp, bool force);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDispl" +
			"ayXML", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayXMLRe" +
			"sponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/UpdateDisplayXML" +
			"MapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		System.DateTime UpdateDisplayXML(string ID, string visualOwnerID, string displayXML, System.DateTime timestamp, bool force);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObject"+
			"", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectResponse"+
			"")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectMapServic" +
			"eFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement GetObject(string ID, string visualOwnerID);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllOb" +
			"jectsOfType", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOfTy" +
			"peResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOfType" +
			"MapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeForTree[] GetAllObjectsOfType(System.Guid type, System.Guid relationType, string ID, int maxLevels, bool includeRoot);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllOb" +
			"jectsOnVisualElement", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOnVis" +
			"ualElementResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsOnVis" +
			"ualElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement[] GetAllObjectsOnVisualElement(string ID);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllOb" +
			"jectsContaining", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsCon" +
			"tainingResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectsCon" +
			"tainingMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.SimpleVisualElement[] GetAllObjectsContaining(System.Guid type, string[] ids);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObject" +
			"sWithinGPSArea", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWithinGPSAr" +
			"eaResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetObjectsWithinGPSAr" +
			"eaMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement[] GetObjectsWithinGPSArea(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Bounds area);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllOb" +
			"jectIDsOnVisualElement", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectIDsO" +
			"nVisualElementResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetAllObjectIDsO" +
			"nVisualElementMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeID[] GetAllObjectIDsOnVisualElement(string ID);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObj" +
			"ect", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectRespon" +
			"se")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectM" +
			"apServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement[] DeleteObject(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement visualElement);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObje" +
			"cts", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectsRe" +
			"sponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectsMapS" +
			"erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement[] DeleteObjects(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement[] elementsToDelete);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObje" +
			"ctAndChildObjects", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectAndCh" +
			"ildObjectsResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/DeleteObjectAndCh" +
			"ildObjectsMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		void DeleteObjectAndChildObjects(string ID, string visualOwnerID, bool recursive);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIns" +
			"", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsRespon" +
			"se")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsMapS" +
			"erviceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapPlugIn[] GetPlugIns();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIns" +
			"Extended", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsEx" +
			"tendedResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault2), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInsEx" +
			"tendedMapServiceFault2Fault", Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapPlugIn[] GetPlugInsExtended(System.Guid[] kinds, string language);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIn" +
			"Items", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemsRe" +
			"sponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInItemsMa" +
			"pServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapPlugInItems GetPlugInItems();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIn" +
			"ItemsExtended", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInI" +
			"temsExtendedResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault2), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInI" +
			"temsExtendedMapServiceFault2Fault", Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapPlugInItems GetPlugInItemsExtended(System.Guid[] kinds, string language);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIn" +
			"ItemChanges", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInI" +
			"temChangesResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugInI" +
			"temChangesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapPlugInItems GetPlugInItemChanges(System.DateTime timestamp, int timeout);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIn" +
			"ItemChangesExtended", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIn" +
			"ItemChangesExtendedResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault2), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetPlugIn" +
			"ItemChangesExtendedMapServiceFault2Fault", Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapPlugInItems GetPlugInItemChangesExtended(System.DateTime timestamp, int timeout, System.Guid[] kinds, string language);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePl" +
			"ugInAction", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugIn" +
			"ActionResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/ActivatePlugIn" +
			"ActionMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		void ActivatePlugInAction(System.Guid typeID, string itemID, string actionID);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconD" +
			"ata", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconDataRes" +
			"ponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetIconDataMap" +
			"ServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		byte[] GetIconData(System.Guid type, System.Guid iconID);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeC" +
			"hanged", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChange" +
			"dResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetTypeChangedMa" +
			"pServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeChanged GetTypeChanged(System.Guid[] types, System.DateTime timestamp, int timeout);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisual" +
			"ElementChanges", ReplyAction="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualElementCha" +
			"ngesResponse")]
		[System.ServiceModel.FaultContractAttribute(typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.MapServiceFault), Action="http://videoos.net/2/CentralServerMapCommand/IMapCommandCredentials/GetVisualElementCha" +
			"ngesMapServiceFaultFault", Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
		VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElementChange[] GetVisualElementChanges(bool includeSubElementChanges, bool ignoreCleanup, string ID, System.DateTime timestamp, int timeout);
	}
}
#pragma warning restore 1591
