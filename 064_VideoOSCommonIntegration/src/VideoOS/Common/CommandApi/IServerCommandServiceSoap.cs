#pragma warning disable 1591

namespace VideoOS.Common.CommandApi {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(VideoOS.Common.Proxy.Server.DeviceInfo))]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServerCommandServiceSoap", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public partial interface IServerCommandServiceSoap {
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetVersion", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Version")]
		int GetVersion();

		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetSmartClientVersion", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("SmartClientVersion")]
		VideoOS.Common.Proxy.Server.SmartClientVersion GetSmartClientVersion();

		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/CheckSmartClientVersion", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("SmartClientVersion")]
		VideoOS.Common.Proxy.Server.SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision);

        [System.Web.Services.WebMethodAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetServerVersion", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("Version")]
        string GetServerVersion();

        [System.Web.Services.WebMethodAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetProductInfo", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("ProductInfo")]
        VideoOS.Common.Proxy.Server.ProductInfo GetProductInfo();

        [System.Web.Services.WebMethodAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetSystemLicenseInfo", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("SystemLicenseInfo")]
        VideoOS.Common.Proxy.Server.SystemLicenseInfo GetSystemLicenseInfo();
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/IsOnline", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Online")]
		bool IsOnline();
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/Login", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Login")]
		VideoOS.Common.Proxy.Server.LoginInfo Login(System.Guid instanceId, string currentToken);

		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/Logout", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		void Logout(System.Guid instanceId, string currentToken);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetConfiguration", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Configuration")]
		VideoOS.Common.Proxy.Server.ConfigurationInfo GetConfiguration(string token);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetConfigurationRecorders", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("Recorder", IsNullable=false)]
		VideoOS.Common.Proxy.Server.RecorderInfo[] GetConfigurationRecorders(string token, System.Guid[] recorderIds);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetConfigurationHardware", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("Hardware", IsNullable=false)]
		VideoOS.Common.Proxy.Server.HardwareInfo[] GetConfigurationHardware(string token, System.Guid[] hardwareIds);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetDevicesDisabled", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("DeviceDisabled", IsNullable=false)]
		VideoOS.Common.Proxy.Server.DeviceDisabledInfo[] GetDevicesDisabled(string token);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetViewGroups", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("ViewGroup", IsNullable=false)]
		VideoOS.Common.Proxy.Server.ViewGroupInfo[] GetViewGroups(string token);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetViewGroupData", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("ViewGroup")]
		VideoOS.Common.Proxy.Server.ViewGroup GetViewGroupData(string token, System.Guid viewGroupId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/SetViewGroupData", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("SetViewGroupDataResult")]
		VideoOS.Common.Proxy.Server.SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, VideoOS.Common.Proxy.Server.ViewGroupData viewGroupdata);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetCustomSettingDataGlobal", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("CustomSetting")]
		VideoOS.Common.Proxy.Server.CustomSetting GetCustomSettingDataGlobal(string token, System.Guid customSettingId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetCustomSettingDataUser", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("CustomSetting")]
		VideoOS.Common.Proxy.Server.CustomSetting GetCustomSettingDataUser(string token, System.Guid customSettingId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/SetCustomSettingDataGlobal", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("SetCustomSettingDataResult")]
		VideoOS.Common.Proxy.Server.SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingData customSettingData, bool forceOverride);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/SetCustomSettingDataUser", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("SetCustomSettingDataResult")]
		VideoOS.Common.Proxy.Server.SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, VideoOS.Common.Proxy.Server.CustomSettingData customSettingData, bool forceOverride);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/EventTrigger", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		void EventTrigger(string token, System.Guid eventId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/EventTriggerWithMetadata", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		void EventTriggerWithMetadata(string token, System.Guid eventId, VideoOS.Common.Proxy.Server.KeyValue[] metadata);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/AlertsGetAroundWithSpan", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("AlertOccurrence", IsNullable=false)]
		VideoOS.Common.Proxy.Server.AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, VideoOS.Common.Proxy.Server.TimeDuration maxTimeBefore, int maxCountBefore, VideoOS.Common.Proxy.Server.TimeDuration maxTimeAfter, int maxCountAfter);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/MatrixMonitorActivateCamera", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		void MatrixMonitorActivateCamera(string token, System.Guid matrixMonitorId, System.Guid deviceId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/QueryChanges", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("Change", IsNullable=false)]
		VideoOS.Common.Proxy.Server.Change[] QueryChanges(string token, System.DateTime changesFrom);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/QueryRecorderInfo", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Recorder")]
		VideoOS.Common.Proxy.Server.RecorderInfo QueryRecorderInfo(string token, System.Guid recorderId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/BookmarkGetNewReference", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("BookmarkReference")]
		VideoOS.Common.Proxy.Server.BookmarkReference BookmarkGetNewReference(string token, System.Guid deviceId, bool live);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/BookmarkCreate", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Bookmark")]
		VideoOS.Common.Proxy.Server.Bookmark BookmarkCreate(string token, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/BookmarkUpdate", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Bookmark")]
		VideoOS.Common.Proxy.Server.Bookmark BookmarkUpdate(string token, System.Guid bookmarkId, System.Guid deviceId, System.DateTime timeBegin, System.DateTime timeTrigged, System.DateTime timeEnd, string reference, string header, string description);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/BookmarkDelete", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		void BookmarkDelete(string token, System.Guid bookmarkId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/BookmarkGet", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Bookmark")]
		VideoOS.Common.Proxy.Server.Bookmark BookmarkGet(string token, System.Guid bookmarkId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/RegisterIntegration", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		void RegisterIntegration(string token, string instanceId, System.Guid integrationId, string integrationVersion, string integrationName, string manufacturerName);

        [System.Web.Services.WebMethodAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/RegisterPluginIntegrations", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        void RegisterPluginIntegrations(string token, string instanceId, VideoOS.Common.Proxy.Server.IntegrationType integrationType, [System.Xml.Serialization.XmlArrayItemAttribute("PluginIntegration", IsNullable=false)] VideoOS.Common.Proxy.Server.PluginIntegration[] pluginIntegrations);
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/MarkedDataSearch", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("MarkedData", IsNullable=false)]
		VideoOS.Common.Proxy.Server.MarkedData[] MarkedDataSearch(string token, System.Guid[] deviceIds, string searchText, string[] users, System.DateTime createdFromTime, System.DateTime createdToTime, System.DateTime markedDataFromTime, System.DateTime markedDataToTime, System.DateTime tagTimeFromTime, System.DateTime tagTimeToTime, System.DateTime retentionExpireFrom, System.DateTime retentionExpireTo, int pageIndex, int pageSize, VideoOS.Common.Proxy.Server.SortOrderOption sortOrder, bool sortAscending);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/MarkedDataGetNewReference", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("MarkedDataReferences")]
		VideoOS.Common.Proxy.Server.MarkedDataReference MarkedDataGetNewReference(string token, System.Guid[] deviceIds, bool live);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/MarkedDataCreate", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("MarkedDataResult")]
		VideoOS.Common.Proxy.Server.MarkedDataResult MarkedDataCreate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Common.Proxy.Server.RetentionOption retentionOption);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/MarkedDataUpdate", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("MarkedDataResult")]
		VideoOS.Common.Proxy.Server.MarkedDataResult MarkedDataUpdate(string token, System.Guid markedDataId, System.Guid[] deviceIds, System.DateTime timeStart, System.DateTime timeTag, System.DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, System.DateTime retentionExpire, VideoOS.Common.Proxy.Server.RetentionOption retentionOption);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/MarkedDataDelete", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("MarkedDataResult", IsNullable=false)]
		VideoOS.Common.Proxy.Server.MarkedDataResult[] MarkedDataDelete(string token, System.Guid[] markedDataIds);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/MarkedDataGet", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("MarkedData")]
		VideoOS.Common.Proxy.Server.MarkedData MarkedDataGet(string token, System.Guid markedDataId);
        [System.Web.Services.WebMethodAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/QuerySystemMonitorStateSourcesByTypes", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        VideoOS.Common.Proxy.Server.SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByTypes(string[] types);
        
        [System.Web.Services.WebMethodAttribute()]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/QuerySystemMonitorStateSourcesByIds", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        VideoOS.Common.Proxy.Server.SystemMonitorStateSource[] QuerySystemMonitorStateSourcesByIds(string[] ids);
        
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/BookmarkSearchTime", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("Bookmark", IsNullable=false)]
		VideoOS.Common.Proxy.Server.Bookmark[] BookmarkSearchTime(string token, System.DateTime time, VideoOS.Common.Proxy.Server.TimeDuration timeLimit, int countLimit, VideoOS.Common.Proxy.Server.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/BookmarkSearchFromBookmark", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("Bookmark", IsNullable=false)]
		VideoOS.Common.Proxy.Server.Bookmark[] BookmarkSearchFromBookmark(string token, System.Guid fromBookmarkId, VideoOS.Common.Proxy.Server.TimeDuration timeLimit, int countLimit, VideoOS.Common.Proxy.Server.MediaDeviceType[] deviceTypes, System.Guid[] optDeviceIds, string[] optUsers, string optSearchStr);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetClientProfile", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("ClientProfile")]
		VideoOS.Common.Proxy.Server.ClientProfile GetClientProfile(string token, bool withSetting);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetVmoServicesList", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("DictionaryEntry")]
		System.Collections.DictionaryEntry[] GetVmoServicesList();
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetUserInfo", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("UserInfo")]
		VideoOS.Common.Proxy.Server.UserInfo GetUserInfo(string token);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/GetPresets", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute("Preset", IsNullable=false)]
		VideoOS.Common.Proxy.Server.PresetInfo[] GetPresets(string token, System.Guid deviceId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/DeletePreset", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		void DeletePreset(string token, System.Guid id, System.Guid deviceId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/UpdatePresetName", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		void UpdatePresetName(string token, System.Guid id, System.Guid deviceId, string newName);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/UpdatePresetPosition", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		void UpdatePresetPosition(string token, System.Guid id, System.Guid deviceId);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/CreatePreset", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlElementAttribute("Id")]
		System.Guid CreatePreset(string token, System.Guid deviceId, string name);
		
		[System.Web.Services.WebMethodAttribute()]
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/OrderPreset", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		void OrderPresets(string token, System.Guid deviceId, System.Guid[] ids);
	}
}

#pragma warning restore 1591
