using VideoOS.WebService.Common.ServerCommandService;
namespace VideoOS.Mobile.CorporateBasicLogin
{
	using System.Runtime.Serialization;
	using System;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="EventSource", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public enum EventSource : int {
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Undefined = 0,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Device = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		External = 2,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Hardware = 3,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Recorder = 4,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Server = 5,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		System = 6,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Timer = 7,
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="MediaDeviceType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public enum MediaDeviceType : int {
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Camera = 0,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Microphone = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Speaker = 2,
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="SetCustomSettingResultType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public enum SetCustomSettingResultType : int {
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		UnspecifiedError = 0,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Success = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ModifiedError = 2,
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="SetViewGroupDataResultType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public enum SetViewGroupDataResultType : int {
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		UnspecifiedError = 0,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Success = 1,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ReadOnlyError = 2,
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		ModifiedError = 3,
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="ViewGroupType", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public enum ViewGroupType : int {
		
		[System.Runtime.Serialization.EnumMemberAttribute()]
		Normal = 0,
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", ConfigurationName="CorporateBasicLogin.IServerCommandService")]
	public interface IServerCommandService
	{
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVersionRespon" +
			"se")]
		int GetVersion();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetServerVersionRe" +
			"sponse")]
		string GetServerVersion();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetProductInfoResp" +
			"onse")]
		ProductInfo GetProductInfo();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetSmartClientVer" +
			"sionResponse")]
		SmartClientVersion GetSmartClientVersion();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientVersion", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/CheckSmartClientV" +
			"ersionResponse")]
		SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Login", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LoginResponse")]
		LoginInfo Login(System.Guid instanceId, string currentToken);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/Logout", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/LogoutResponse" +
			"")]
		void Logout(System.Guid instanceId, string currentToken);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetUserInfoResp" +
			"onse")]
		UserInfo GetUserInfo(string token);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfiguration", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetConfigurat" +
			"ionResponse")]
		ConfigurationInfo GetConfiguration(string token);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServicesList", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetVmoServi" +
			"cesListResponse")]
		System.Collections.DictionaryEntry[] GetVmoServicesList();
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroups", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupsResponse" +
			"")]
		ViewGroupInfo[] GetViewGroups(string token);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetViewGroupDataR" +
			"esponse")]
		ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupData", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetViewGroupData" +
			"Response")]
		SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataGlo" +
			"bal", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingData" +
			"GlobalResponse")]
		CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUse" +
			"r", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetCustomSettingDataUse" +
			"rResponse")]
		CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGlob" +
			"al", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataGl" +
			"obalResponse")]
		SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUser" +
			"", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/SetCustomSettingDataUs" +
			"erResponse")]
		SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTrigger", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerRe" +
			"sponse")]
		void EventTrigger(string token, System.Guid eventId);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMetadata" +
			"", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/EventTriggerWithMetada" +
			"taResponse")]
		void EventTriggerWithMetadata(string token, System.Guid eventId, KeyValue[] metadata);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAroundWithSpan", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/AlertsGetAr" +
			"oundWithSpanResponse")]
		AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActivateCa" +
			"mera", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/MatrixMonitorActiv" +
			"ateCameraResponse")]
		void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChanges", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryChangesRes" +
			"ponse")]
		Change[] QueryChanges(string token, System.DateTime changesFrom);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderInfo", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/QueryRecorderI" +
			"nfoResponse")]
		RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewReferenc" +
			"e", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetNewRefer" +
			"enceResponse")]
		BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkCreateResp" +
			"onse")]
		Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdate", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkUpdateResp" +
			"onse")]
		Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDelete", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkDeleteRes" +
			"ponse")]
		void BookmarkDelete(string token, System.Guid bookmarkId);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGet", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkGetRespo" +
			"nse")]
		Bookmark BookmarkGet(string token, System.Guid bookmarkId);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchTime", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearch" +
			"TimeResponse")]
		Bookmark[] BookmarkSearchTime(string token, System.DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBookma" +
			"rk", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/BookmarkSearchFromBo" +
			"okmarkResponse")]
		Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
		
		[System.ServiceModel.OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientProfile", ReplyAction="http://videoos.net/2/MeltaLioCSServerCommand/IServerCommandService/GetClientPro" +
			"fileResponse")]
		ClientProfile GetClientProfile(string token, bool withSetting);
	}
}
