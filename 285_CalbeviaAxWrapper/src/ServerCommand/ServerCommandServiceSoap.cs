namespace Calbevia.AxWrapper.ServerCommand {
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;
    using VideoOS.Platform;
    using System.ServiceModel.Channels;
    using System.ServiceModel;
    using VideoOS.Platform.SDK.Proxy.Server;

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [Serializable()]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    public enum ViewGroupType {

        Normal,
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [Serializable()]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    public enum SetViewGroupDataResultType {

        UnspecifiedError,

        Success,

        ReadOnlyError,

        ModifiedError,
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    [Serializable()]
    [GeneratedCode("System.Xml", "4.0.30319.34234")]
    public enum SetCustomSettingResultType {

        UnspecifiedError,

        Success,

        ModifiedError,
    }

    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand", ConfigurationName="ServerCommand.ServerCommandServiceSoap")]
    internal interface ServerCommandServiceSoap {
        #pragma warning disable 1591
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetVersion", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVersionResponse GetVersion(GetVersionRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetVersion", ReplyAction="*")]
        System.IAsyncResult BeginGetVersion(GetVersionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVersionResponse EndGetVersion(System.IAsyncResult result);

        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetServerVersion", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        GetServerVersionResponse GetServerVersion(GetServerVersionRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetServerVersion", ReplyAction="*")]
        System.IAsyncResult BeginGetServerVersion(GetServerVersionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetServerVersionResponse EndGetServerVersion(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetProductInfo", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        GetProductInfoResponse GetProductInfo(GetProductInfoRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetProductInfo", ReplyAction="*")]
        System.IAsyncResult BeginGetProductInfo(GetProductInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        GetProductInfoResponse EndGetProductInfo(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetSmartClientVersion", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        GetSmartClientVersionResponse GetSmartClientVersion(GetSmartClientVersionRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetSmartClientVersion", ReplyAction="*")]
        System.IAsyncResult BeginGetSmartClientVersion(GetSmartClientVersionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetSmartClientVersionResponse EndGetSmartClientVersion(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/CheckSmartClientVersion", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        CheckSmartClientVersionResponse CheckSmartClientVersion(CheckSmartClientVersionRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/CheckSmartClientVersion", ReplyAction="*")]
        System.IAsyncResult BeginCheckSmartClientVersion(CheckSmartClientVersionRequest request, System.AsyncCallback callback, object asyncState);
        
        CheckSmartClientVersionResponse EndCheckSmartClientVersion(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/Login", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        LoginResponse Login(LoginRequest request);

        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/Login", ReplyAction="*")]
        System.IAsyncResult BeginLogin(LoginRequest request, System.AsyncCallback callback, object asyncState);
        
        LoginResponse EndLogin(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/Logout", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        LogoutResponse Logout(LogoutRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/Logout", ReplyAction="*")]
        System.IAsyncResult BeginLogout(LogoutRequest request, System.AsyncCallback callback, object asyncState);
        
        LogoutResponse EndLogout(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetUserInfo", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        GetUserInfoResponse GetUserInfo(GetUserInfoRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetUserInfo", ReplyAction="*")]
        System.IAsyncResult BeginGetUserInfo(GetUserInfoRequest request, System.AsyncCallback callback, object asyncState);
        
        GetUserInfoResponse EndGetUserInfo(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetConfiguration", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        GetConfigurationResponse GetConfiguration(GetConfigurationRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetConfiguration(GetConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetConfigurationResponse EndGetConfiguration(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetVmoServicesList", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        GetVmoServicesListResponse GetVmoServicesList(GetVmoServicesListRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetVmoServicesList", ReplyAction="*")]
        System.IAsyncResult BeginGetVmoServicesList(GetVmoServicesListRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVmoServicesListResponse EndGetVmoServicesList(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetViewGroups", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        GetViewGroupsResponse GetViewGroups(GetViewGroupsRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetViewGroups", ReplyAction="*")]
        System.IAsyncResult BeginGetViewGroups(GetViewGroupsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetViewGroupsResponse EndGetViewGroups(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetViewGroupData", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        GetViewGroupDataResponse GetViewGroupData(GetViewGroupDataRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetViewGroupData", ReplyAction="*")]
        System.IAsyncResult BeginGetViewGroupData(GetViewGroupDataRequest request, System.AsyncCallback callback, object asyncState);
        
        GetViewGroupDataResponse EndGetViewGroupData(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/SetViewGroupData", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        SetViewGroupDataResponse SetViewGroupData(SetViewGroupDataRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/SetViewGroupData", ReplyAction="*")]
        System.IAsyncResult BeginSetViewGroupData(SetViewGroupDataRequest request, System.AsyncCallback callback, object asyncState);
        
        SetViewGroupDataResponse EndSetViewGroupData(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetCustomSettingDataGlobal", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        GetCustomSettingDataGlobalResponse GetCustomSettingDataGlobal(GetCustomSettingDataGlobalRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetCustomSettingDataGlobal", ReplyAction="*")]
        System.IAsyncResult BeginGetCustomSettingDataGlobal(GetCustomSettingDataGlobalRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCustomSettingDataGlobalResponse EndGetCustomSettingDataGlobal(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetCustomSettingDataUser", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        GetCustomSettingDataUserResponse GetCustomSettingDataUser(GetCustomSettingDataUserRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetCustomSettingDataUser", ReplyAction="*")]
        System.IAsyncResult BeginGetCustomSettingDataUser(GetCustomSettingDataUserRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCustomSettingDataUserResponse EndGetCustomSettingDataUser(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/SetCustomSettingDataGlobal", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        SetCustomSettingDataGlobalResponse SetCustomSettingDataGlobal(SetCustomSettingDataGlobalRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/SetCustomSettingDataGlobal", ReplyAction="*")]
        System.IAsyncResult BeginSetCustomSettingDataGlobal(SetCustomSettingDataGlobalRequest request, System.AsyncCallback callback, object asyncState);
        
        SetCustomSettingDataGlobalResponse EndSetCustomSettingDataGlobal(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/SetCustomSettingDataUser", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        SetCustomSettingDataUserResponse SetCustomSettingDataUser(SetCustomSettingDataUserRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/SetCustomSettingDataUser", ReplyAction="*")]
        System.IAsyncResult BeginSetCustomSettingDataUser(SetCustomSettingDataUserRequest request, System.AsyncCallback callback, object asyncState);
        
        SetCustomSettingDataUserResponse EndSetCustomSettingDataUser(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/EventTrigger", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        EventTriggerResponse EventTrigger(EventTriggerRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/EventTrigger", ReplyAction="*")]
        System.IAsyncResult BeginEventTrigger(EventTriggerRequest request, System.AsyncCallback callback, object asyncState);
        
        EventTriggerResponse EndEventTrigger(System.IAsyncResult result);

        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/EventTriggerWithMetadata", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        EventTriggerWithMetadataResponse EventTriggerWithMetadata(EventTriggerWithMetadataRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/EventTriggerWithMetadata", ReplyAction="*")]
        System.IAsyncResult BeginEventTriggerWithMetadata(EventTriggerWithMetadataRequest request, System.AsyncCallback callback, object asyncState);
        
        EventTriggerWithMetadataResponse EndEventTriggerWithMetadata(System.IAsyncResult result);

        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/AlertsGetAroundWithSpan", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        AlertsGetAroundWithSpanResponse AlertsGetAroundWithSpan(AlertsGetAroundWithSpanRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/AlertsGetAroundWithSpan", ReplyAction="*")]
        System.IAsyncResult BeginAlertsGetAroundWithSpan(AlertsGetAroundWithSpanRequest request, System.AsyncCallback callback, object asyncState);
        
        AlertsGetAroundWithSpanResponse EndAlertsGetAroundWithSpan(System.IAsyncResult result);

        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/MatrixMonitorActivateCamera", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        MatrixMonitorActivateCameraResponse MatrixMonitorActivateCamera(MatrixMonitorActivateCameraRequest request);
        
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/MatrixMonitorActivateCamera", ReplyAction="*")]
        System.IAsyncResult BeginMatrixMonitorActivateCamera(MatrixMonitorActivateCameraRequest request, System.AsyncCallback callback, object asyncState);
        
        MatrixMonitorActivateCameraResponse EndMatrixMonitorActivateCamera(System.IAsyncResult result);

        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/QueryChanges", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        QueryChangesResponse QueryChanges(QueryChangesRequest request);
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/QueryChanges", ReplyAction="*")]
        System.IAsyncResult BeginQueryChanges(QueryChangesRequest request, System.AsyncCallback callback, object asyncState);
        QueryChangesResponse EndQueryChanges(System.IAsyncResult result);
        
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/QueryRecorderInfo", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        QueryRecorderInfoResponse QueryRecorderInfo(QueryRecorderInfoRequest request);
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/QueryRecorderInfo", ReplyAction="*")]
        System.IAsyncResult BeginQueryRecorderInfo(QueryRecorderInfoRequest request, System.AsyncCallback callback, object asyncState);
        QueryRecorderInfoResponse EndQueryRecorderInfo(System.IAsyncResult result);

        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkGetNewReference", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        BookmarkGetNewReferenceResponse BookmarkGetNewReference(BookmarkGetNewReferenceRequest request);
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkGetNewReference", ReplyAction="*")]
        System.IAsyncResult BeginBookmarkGetNewReference(BookmarkGetNewReferenceRequest request, System.AsyncCallback callback, object asyncState);
        BookmarkGetNewReferenceResponse EndBookmarkGetNewReference(System.IAsyncResult result);

        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkCreate", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        BookmarkCreateResponse BookmarkCreate(BookmarkCreateRequest request);
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkCreate", ReplyAction="*")]
        System.IAsyncResult BeginBookmarkCreate(BookmarkCreateRequest request, System.AsyncCallback callback, object asyncState);
        BookmarkCreateResponse EndBookmarkCreate(System.IAsyncResult result);
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkUpdate", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        BookmarkUpdateResponse BookmarkUpdate(BookmarkUpdateRequest request);
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkUpdate", ReplyAction="*")]
        System.IAsyncResult BeginBookmarkUpdate(BookmarkUpdateRequest request, System.AsyncCallback callback, object asyncState);
        BookmarkUpdateResponse EndBookmarkUpdate(System.IAsyncResult result);
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkDelete", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        BookmarkDeleteResponse BookmarkDelete(BookmarkDeleteRequest request);
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkDelete", ReplyAction="*")]
        System.IAsyncResult BeginBookmarkDelete(BookmarkDeleteRequest request, System.AsyncCallback callback, object asyncState);
        BookmarkDeleteResponse EndBookmarkDelete(System.IAsyncResult result);

        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkGet", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        BookmarkGetResponse BookmarkGet(BookmarkGetRequest request);
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkGet", ReplyAction="*")]
        System.IAsyncResult BeginBookmarkGet(BookmarkGetRequest request, System.AsyncCallback callback, object asyncState);
        BookmarkGetResponse EndBookmarkGet(System.IAsyncResult result);
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkSearchTime", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        BookmarkSearchTimeResponse BookmarkSearchTime(BookmarkSearchTimeRequest request);
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkSearchTime", ReplyAction="*")]
        System.IAsyncResult BeginBookmarkSearchTime(BookmarkSearchTimeRequest request, System.AsyncCallback callback, object asyncState);
        BookmarkSearchTimeResponse EndBookmarkSearchTime(System.IAsyncResult result);
        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkSearchFromBookmark", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        BookmarkSearchFromBookmarkResponse BookmarkSearchFromBookmark(BookmarkSearchFromBookmarkRequest request);
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/BookmarkSearchFromBookmark", ReplyAction="*")]
        System.IAsyncResult BeginBookmarkSearchFromBookmark(BookmarkSearchFromBookmarkRequest request, System.AsyncCallback callback, object asyncState);
        BookmarkSearchFromBookmarkResponse EndBookmarkSearchFromBookmark(System.IAsyncResult result);

        [OperationContractAttribute(Action="http://videoos.net/2/MeltaLioCSServerCommand/GetClientProfile", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownType(typeof(GroupInfo))]
        [ServiceKnownType(typeof(DeviceInfo))]
        [ServiceKnownType(typeof(DictionaryEntry[]))]
        GetClientProfileResponse GetClientProfile(GetClientProfileRequest request);
        [OperationContractAttribute(AsyncPattern=true, Action="http://videoos.net/2/MeltaLioCSServerCommand/GetClientProfile", ReplyAction="*")]
        System.IAsyncResult BeginGetClientProfile(GetClientProfileRequest request, System.AsyncCallback callback, object asyncState);
        GetClientProfileResponse EndGetClientProfile(System.IAsyncResult result);
        #pragma warning restore 1591
    }
}
