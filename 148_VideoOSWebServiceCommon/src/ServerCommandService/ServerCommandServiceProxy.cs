using System;
using System.Collections;
using System.ServiceModel;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.WebService.Common.Framework;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Provides an interface for calling the Management Server from a web service.
    /// </summary>
    /// <remarks>
    /// <para>This class gives you access to a fairly generic interface for calling the Management Server from a .NET based client.</para>
    /// <para>Then use the <see cref="Instance"/> method to get a reference to the actual WCF proxy object for calling the service and setting detailed parameters.</para>
    /// <para>You can also use it to set custom headers to the message requests and to set custom timeout values.</para>
    /// <para>The methods of the <see cref="ServerCommandServiceClient"/> in the Instance can be called directly.</para>
    /// </remarks>
    public class ServerCommandServiceProxy : WebServiceManagerBase<ServerCommandServiceClient, IServerCommandService>, IServerCommandServiceProxy, ITimeoutSettings, IAdditionalMessageHeaders
    {

        // Static create method to force usage of WebServiceManagerBase(Uri, BaseUri, ITokenCache and IWebServiceManagerExceptionHandler)
        /// <summary>
        /// Creates a new instance of the <see cref="ServerCommandServiceProxy"/> class.
        /// </summary>
        /// <param name="hostName">The name of the server hosting the remote web service.</param>
        /// <param name="port">The port number to use on the server.</param>
        /// <param name="runSecure">If set to <see langword="true"/>, <c>HTTPS</c> will be used for the connection, else <c>HTTP</c> will be used.</param>
        /// <param name="tokenCache">The token cache to use for authentication. It must be of Shared type as it could be used by other services in the same process.</param>
        /// <param name="exceptionHandler">The optional exception handler to use.</param>
        /// <returns>A new instance of the <see cref="ServerCommandServiceProxy"/> class.</returns>
        public static IServerCommandServiceProxy CreateNew(string hostName, int port, bool runSecure, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            // The factory hides the private constructor, so callers that want a token cache can
            // only obtain the proxy through IServerCommandServiceProxy.
            return new ServerCommandServiceProxy(hostName, port, runSecure, tokenCache, exceptionHandler);
        }

        /// <summary>
        /// Every call whose service operation takes a token parameter passes this field. The field
        /// is never assigned after initialisation, so all such calls send the same value whatever
        /// the caller's login state. Only the parameter slot of the service signature is filled
        /// from here.
        /// </summary>
        private string dummyToken = string.Empty; // Reserved for future use, do not set or use
        private const string AuthorizationIdHeaderName = "AuthorizationId";

        private ServerCommandServiceProxy(string hostName, int port, bool runSecure, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler) :
        base(new UriBuilder(runSecure ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, hostName, port, "ManagementServer/ServerCommandServiceOAuth.svc").Uri, "http://videoos.net/2/MeltaLioCSServerCommand", tokenCache, exceptionHandler)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="ServerCommandServiceProxy"/> class.
        /// </summary>
        /// <param name="hostName">The name of the server hosting the remote web service.</param>
        /// <param name="port">The port number to use on the server.</param>
        /// <param name="exceptionHandler">The exception handler to use.</param>
        /// <returns>A new instance of the <see cref="ServerCommandServiceProxy"/> class.</returns>
        public static IServerCommandServiceProxy CreateNew(string hostName, int port, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            // Wraps the public HTTP constructor and returns it as the interface type.
            return new ServerCommandServiceProxy(hostName, port, exceptionHandler);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ServerCommandServiceProxy"/> class using Basic Authentication (user name and password).
        /// </summary>
        /// <param name="hostName">The name of the server hosting the remote web service.</param>
        /// <param name="port">The port number to use on the server.</param>
        /// <param name="userName">The user name to use.</param>
        /// <param name="password">The password to use.</param>
        /// <param name="domain">The domain for the user.</param>
        /// <param name="exceptionHandler">The optional exception handler to use.</param>
        /// <returns>A new instance of the <see cref="ServerCommandServiceProxy"/> class.</returns>
        /// <remarks>If <paramref name="password"/> is <see langword="null"/> or empty, then Windows Transport Security will be used for the connection, based on the current log on.
        /// Then <paramref name="userName"/>, <paramref name="domain"/> and the current logged on identity will all be used for authentication.</remarks>
        public static IServerCommandServiceProxy CreateNew(string hostName, int port, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            // Selects the private plain-HTTP constructor that carries a domain.
            return new ServerCommandServiceProxy(hostName, port, userName, password, domain, exceptionHandler);

        }

        /// <summary>
        /// Creates a new instance of the <see cref="ServerCommandServiceProxy"/> class using Basic Authentication (user name and password).
        /// </summary>
        /// <param name="hostName">The name of the server hosting the remote web service.</param>
        /// <param name="securePort">The secure port number to use on the server.</param>
        /// <param name="userName">The user name to use.</param>
        /// <param name="password">The password to use.</param>
        /// <param name="exceptionHandler">The optional exception handler to use.</param>
        /// <returns>A new instance of the <see cref="ServerCommandServiceProxy"/> class.</returns>
        /// <remarks>If <paramref name="password"/> is <see langword="null"/> or empty, then Windows Transport Security will be used for the connection, based on the current log on.
        /// Then <paramref name="userName"/> and the current logged on identity will all be used for authentication.</remarks>
        public static IServerCommandServiceProxy CreateNew(string hostName, int securePort, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            // Selects the private HTTPS constructor that has no domain. The only difference from
            // the overload with a domain is the missing domain argument.
            return new ServerCommandServiceProxy(hostName, securePort, userName, password, exceptionHandler);
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ServerCommandServiceProxy"/> class.
        /// </summary>
        /// <param name="hostName">The name of the server hosting the remote web service.</param>
        /// <param name="port">The port number to use on the server.</param>
        /// <param name="exceptionHandler">The exception handler to use.</param>
        public ServerCommandServiceProxy(string hostName, int port, IWebServiceManagerExceptionHandler exceptionHandler) :
            base(new UriBuilder(Uri.UriSchemeHttp, hostName, port, "ManagementServer/ServerCommandService.svc").Uri, "http://videoos.net/2/MeltaLioCSServerCommand", exceptionHandler)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="ServerCommandServiceProxy"/> class.
        /// </summary>
        /// <param name="hostName">The name of the server hosting the remote web service.</param>
        /// <param name="port">The port number to use on the server.</param>
        /// <param name="userName">The user name to use.</param>
        /// <param name="password">The password to use.</param>
        /// <param name="domain">The domain for the user.</param>
        /// <param name="exceptionHandler">The optional exception handler to use.</param>
        private ServerCommandServiceProxy(string hostName, int port, string userName, string password, string domain, IWebServiceManagerExceptionHandler exceptionHandler) :
            base(new UriBuilder(Uri.UriSchemeHttp, hostName, port, "ManagementServer/ServerCommandService.svc").Uri, "http://videoos.net/2/MeltaLioCSServerCommand", userName, password, domain, exceptionHandler)
        { }

        /// <summary>
        /// Creates a new instance of the <see cref="ServerCommandServiceProxy"/> class.
        /// </summary>
        /// <param name="hostName">The name of the server hosting the remote web service.</param>
        /// <param name="securePort">The secure port number to use on the server.</param>
        /// <param name="userName">The user name to use.</param>
        /// <param name="password">The password to use.</param>
        /// <param name="exceptionHandler">The optional exception handler to use.</param>
        private ServerCommandServiceProxy(string hostName, int securePort, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler) :
            base(new UriBuilder(Uri.UriSchemeHttps, hostName, securePort, "ManagementServer/ServerCommandService.svc").Uri, "http://videoos.net/2/MeltaLioCSServerCommand", userName, password, exceptionHandler)
        { }


        /// <summary>
        /// When overridden in a derived class, creates a client object of the correct class.
        /// </summary>
        /// <param name="binding">The <see cref="System.ServiceModel.Channels.Binding"/> object to use when creating the client object.</param>
        /// <param name="remoteAddress">The <see cref="System.ServiceModel.EndpointAddress"/> object to use when creating the client object.</param>
        /// <returns>A valid client object to use when communicating with the <see cref="System.ServiceModel.ICommunicationObject"/> based object.</returns>
        protected override ServerCommandServiceClient CreateClientObject(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress)
        {
            // The base class calls this to build the WCF client whenever it needs one. The binding
            // and address come from the base class, so only the concrete client type is chosen
            // here.
            return new ServerCommandServiceClient(binding, remoteAddress);
        }

        #region IAdditionalMessageHeaders interface

        /// <summary>
        /// The explicit implementation only forwards to the inherited AddMessageHeader, so header
        /// handling stays in one place for both the interface and the class.
        /// </summary>
        void IAdditionalMessageHeaders.AddMessageHeader(string ns, string name, string content)
        {
             AddMessageHeader(ns, name, content);
        }
        #endregion IAdditionalMessageHeaders interface

        #region IServerCommandService Interface

        /// <summary>
        /// This goes straight to Instance rather than through CallWithRetry, so an abort is not
        /// retried and acts on the current client object only.
        /// </summary>
        void IServerCommandServiceProxy.Abort()
        {
            Instance.Abort();
        }

        void IServerCommandServiceProxy.SetDualAutorizationId(string authorizationId)
        {
            // The header is placed in the same namespace the base class is given as the service
            // namespace, and it is named by AuthorizationIdHeaderName. It goes through the shared
            // AddMessageHeader, so it joins the headers this proxy already keeps rather than being
            // a per-call argument.
            AddMessageHeader("http://videoos.net/2/MeltaLioCSServerCommand", AuthorizationIdHeaderName, authorizationId);
        }

        int IServerCommandServiceProxy.GetVersion()
        {
            // Every service operation below goes through CallWithRetry from the base class, so
            // failures are handled by the base retry and exception-handler logic instead of
            // surfacing from the raw WCF client.
            return CallWithRetry(c => c.GetVersion());
        }

        string IServerCommandServiceProxy.GetServerVersion()
        {
            return CallWithRetry(c => c.GetServerVersion());
        }

        ProductInfo IServerCommandServiceProxy.GetProductInfo()
        {
            return CallWithRetry(c => c.GetProductInfo());
        }

        SystemLicenseInfo IServerCommandServiceProxy.GetSystemLicenseInfo()
        {
            return CallWithRetry(c => c.GetSystemLicenseInfo());
        }

        SmartClientVersion IServerCommandServiceProxy.GetSmartClientVersion()
        {
            return CallWithRetry(c => c.GetSmartClientVersion());
        }

        SmartClientVersion IServerCommandServiceProxy.CheckSmartClientVersion(int major, int minor, string revision)
        {
            return CallWithRetry(c => c.CheckSmartClientVersion(major, minor, revision));
        }

        bool IServerCommandServiceProxy.IsOnline()
        {
            return CallWithRetry(c => c.IsOnline());
        }

        LoginInfo IServerCommandServiceProxy.Login(Guid instanceId, string currentToken)
        {
            // Login and Logout pass the caller's currentToken instead of dummyToken, so the caller
            // controls which token the server sees.
            return CallWithRetry(c => c.Login(instanceId, currentToken));
        }

        void IServerCommandServiceProxy.Logout(Guid instanceId, string currentToken)
        {
            // The void form of CallWithRetry is used, so the result of the service call, if any,
            // is not returned to the caller.
            CallWithRetry(c => c.Logout(instanceId, currentToken));
        }

        string IServerCommandServiceProxy.Authorize(string userDomainName, AuthorizationActionType type)
        {
            return CallWithRetry(c => c.Authorize(userDomainName, type));
        }

        UserInfo IServerCommandServiceProxy.GetUserInfo(string token)
        {
            // The caller supplies the token here; dummyToken is not used.
            return CallWithRetry(c => c.GetUserInfo(token));
        }

        ConfigurationInfo IServerCommandServiceProxy.GetConfiguration()
        {
            // The configuration read operations from here on take a token slot, which is filled
            // with dummyToken.
            return CallWithRetry(c => c.GetConfiguration(dummyToken));
        }

        RecorderInfo[] IServerCommandServiceProxy.GetConfigurationRecorders(Guid[] recorderIds)
        {
            return CallWithRetry(c => c.GetConfigurationRecorders(dummyToken, recorderIds));
        }

        HardwareInfo[] IServerCommandServiceProxy.GetConfigurationHardware(Guid[] hardwareIds)
        {
            return CallWithRetry(c => c.GetConfigurationHardware(dummyToken, hardwareIds));
        }

        DeviceDisabledInfo[] IServerCommandServiceProxy.GetDevicesDisabled()
        {
            return CallWithRetry(c => c.GetDevicesDisabled(dummyToken));
        }

        /// <summary>
        /// This operation takes no token parameter.
        /// </summary>
        DictionaryEntry[] IServerCommandServiceProxy.GetVmoServicesList()
        {
            return CallWithRetry(c => c.GetVmoServicesList());
        }

        ViewGroupInfo[] IServerCommandServiceProxy.GetViewGroups()
        {
            return CallWithRetry(c => c.GetViewGroups(dummyToken));
        }

        ViewGroupInternal IServerCommandServiceProxy.GetViewGroupData(Guid viewGroupId)
        {
            return CallWithRetry(c => c.GetViewGroupData(dummyToken, viewGroupId));
        }

        /// <summary>
        /// viewGroupdata is forwarded as given, and the outcome is reported only through the
        /// returned SetViewGroupDataResultType.
        /// </summary>
        SetViewGroupDataResultType IServerCommandServiceProxy.SetViewGroupData(Guid viewGroupId, ViewGroupInternalData viewGroupdata)
        {
            return CallWithRetry(c => c.SetViewGroupData(dummyToken, viewGroupId, viewGroupdata));
        }

        CustomSettingInternal IServerCommandServiceProxy.GetCustomSettingDataGlobal(Guid customSettingId)
        {
            return CallWithRetry(c => c.GetCustomSettingDataGlobal(dummyToken, customSettingId));
        }

        /// <summary>
        /// The numbered variants call separate service operations; they are not aliases of the
        /// unnumbered ones. Keep each method mapped to its own operation.
        /// </summary>
        CustomSettingInternal IServerCommandServiceProxy.GetCustomSettingDataGlobal2(Guid customSettingId)
        {
            return CallWithRetry(c => c.GetCustomSettingDataGlobal2(dummyToken, customSettingId));
        }

        CustomSettingInternal IServerCommandServiceProxy.GetCustomSettingDataUser(Guid customSettingId)
        {
            return CallWithRetry(c => c.GetCustomSettingDataUser(dummyToken, customSettingId));
        }

        CustomSettingInternal IServerCommandServiceProxy.GetCustomSettingDataUser2(Guid customSettingId)
        {
            return CallWithRetry(c => c.GetCustomSettingDataUser2(dummyToken, customSettingId));
        }

        /// <summary>
        /// forceOverride is passed through to the server unchanged, and the outcome comes back in
        /// SetCustomSettingResultType.
        /// </summary>
        SetCustomSettingResultType IServerCommandServiceProxy.SetCustomSettingDataGlobal(Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride)
        {
            return CallWithRetry(c => c.SetCustomSettingDataGlobal(dummyToken, customSettingId, customSettingData, forceOverride));
        }

        SetCustomSettingResultType IServerCommandServiceProxy.SetCustomSettingDataGlobal2(Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride)
        {
            return CallWithRetry(c => c.SetCustomSettingDataGlobal2(dummyToken, customSettingId, customSettingData, forceOverride));
        }

        SetCustomSettingResultType IServerCommandServiceProxy.SetCustomSettingDataUser(Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride)
        {
            return CallWithRetry(c => c.SetCustomSettingDataUser(dummyToken, customSettingId, customSettingData, forceOverride));
        }

        SetCustomSettingResultType IServerCommandServiceProxy.SetCustomSettingDataUser2(Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride)
        {
            return CallWithRetry(c => c.SetCustomSettingDataUser2(dummyToken, customSettingId, customSettingData, forceOverride));
        }

        void IServerCommandServiceProxy.EventTrigger(Guid eventId)
        {
            CallWithRetry(c => c.EventTrigger(dummyToken, eventId));
        }

        /// <summary>
        /// metadata is forwarded unchanged alongside eventId.
        /// </summary>
        void IServerCommandServiceProxy.EventTriggerWithMetadata(Guid eventId, KeyValue[] metadata)
        {
            CallWithRetry(c => c.EventTriggerWithMetadata(dummyToken, eventId, metadata));
        }

        AlertOccurrence[] IServerCommandServiceProxy.AlertsGetAroundWithSpan(Guid[] alertIds, DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter)
        {
            // The before and after limits are passed through as given, so any limit rules are left
            // to the service.
            return CallWithRetry(c => c.AlertsGetAroundWithSpan(dummyToken, alertIds, centerTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter));
        }

        void IServerCommandServiceProxy.MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId)
        {
            CallWithRetry(c => c.MatrixMonitorActivateCamera(dummyToken, matrixMonitorId, deviceId));
        }


        Change[] IServerCommandServiceProxy.QueryChanges(DateTime changesFrom)
        {
            // Returns the changes since changesFrom, as reported by the server.
            return CallWithRetry(c => c.QueryChanges(dummyToken, changesFrom));
        }

        RecorderInfo IServerCommandServiceProxy.QueryRecorderInfo(Guid recorderId)
        {
            return CallWithRetry(c => c.QueryRecorderInfo(dummyToken, recorderId));
        }

        BookmarkReference IServerCommandServiceProxy.BookmarkGetNewReference(Guid deviceId, bool live)
        {
            return CallWithRetry(c => c.BookmarkGetNewReference(dummyToken, deviceId, live));
        }

        Bookmark IServerCommandServiceProxy.BookmarkCreate(Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            // timeBegin, timeTrigged and timeEnd are forwarded in this order. Keep the same order
            // if the signature changes, because all three are DateTime values and a swap would
            // still compile.
            return CallWithRetry(c => c.BookmarkCreate(dummyToken, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        Bookmark IServerCommandServiceProxy.BookmarkUpdate(Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            // Same ordering rule as BookmarkCreate, with bookmarkId first.
            return CallWithRetry(c => c.BookmarkUpdate(dummyToken, bookmarkId, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description));
        }

        void IServerCommandServiceProxy.BookmarkDelete(Guid bookmarkId)
        {
            CallWithRetry(c => c.BookmarkDelete(dummyToken, bookmarkId));
        }

        Bookmark IServerCommandServiceProxy.BookmarkGet(Guid bookmarkId)
        {
            return CallWithRetry(c => c.BookmarkGet(dummyToken, bookmarkId));
        }

        Bookmark[] IServerCommandServiceProxy.BookmarkSearchTime(DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            return CallWithRetry(c => c.BookmarkSearchTime(dummyToken, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr));
        }

        Bookmark[] IServerCommandServiceProxy.BookmarkSearchTime2(DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            // The trailing flags and filters are forwarded in the interface order. Several of them
            // are bool or string values, so a swap would still compile.
            return CallWithRetry(c => c.BookmarkSearchTime2(dummyToken, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter));
        }

        Bookmark[] IServerCommandServiceProxy.BookmarkSearchFromBookmark(Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            return CallWithRetry(c => c.BookmarkSearchFromBookmark(dummyToken, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr));
        }

        Bookmark[] IServerCommandServiceProxy.BookmarkSearchFromBookmark2(Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            return CallWithRetry(c => c.BookmarkSearchFromBookmark2(dummyToken, fromBookmarkId, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter));
        }

        /// <summary>
        /// instanceId is a string here but a Guid in Login, and each is passed to the service as
        /// typed.
        /// </summary>
        void IServerCommandServiceProxy.RegisterIntegration(String instanceId, Guid integrationId, String integrationVersion, String integrationName, String manufacturerName)
        {
            CallWithRetry(c => c.RegisterIntegration(dummyToken, instanceId, integrationId, integrationVersion, integrationName, manufacturerName));
        }

        void IServerCommandServiceProxy.RegisterPluginIntegrations(string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations)
        {
            CallWithRetry(c => c.RegisterPluginIntegrations(dummyToken, instanceId, integrationType, pluginIntegrations));
        }

        SystemMonitorStateSource[] IServerCommandServiceProxy.QuerySystemMonitorStateSourcesByTypes(string[] types)
        {
            // The system monitor queries take no token parameter.
            return CallWithRetry(c => c.QuerySystemMonitorStateSourcesByTypes(types));
        }

        SystemMonitorStateSource[] IServerCommandServiceProxy.QuerySystemMonitorStateSourcesByIds(string[] ids)
        {
            return CallWithRetry(c => c.QuerySystemMonitorStateSourcesByIds(ids));
        }

        MarkedDataReference IServerCommandServiceProxy.MarkedDataGetNewReference(Guid[] deviceId, bool live)
        {
            return CallWithRetry(c => c.MarkedDataGetNewReference(dummyToken, deviceId, live));
        }

        MarkedDataResult IServerCommandServiceProxy.MarkedDataCreate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime  timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            // The argument list mirrors the service operation exactly. Several DateTime and string
            // values sit next to each other, so a reordering here would still compile.
            return CallWithRetry(c => c.MarkedDataCreate(dummyToken, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption));
        }

        MarkedDataResult IServerCommandServiceProxy.MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime  timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            return CallWithRetry(c => c.MarkedDataUpdate(dummyToken, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption));
        }

        MarkedDataResult[] IServerCommandServiceProxy.MarkedDataDelete(Guid[] markedDataIds)
        {
            return CallWithRetry(c => c.MarkedDataDelete(dummyToken, markedDataIds));
        }

        MarkedData IServerCommandServiceProxy.MarkedDataGet(Guid markedDataId)
        {
            return CallWithRetry(c => c.MarkedDataGet(dummyToken, markedDataId));
        }

        /// <summary>
        /// pageIndex and pageSize are passed through unchanged, so paging starts and limits are
        /// left to the service.
        /// </summary>
        MarkedData[] IServerCommandServiceProxy.MarkedDataSearch(Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            return CallWithRetry(c => c.MarkedDataSearch(dummyToken, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending));
        }

        MarkedData[] IServerCommandServiceProxy.MarkedDataSearch2(Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users,  DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            // The list is longer than in MarkedDataSearch and the search flags come before users.
            // Keep this order aligned with the service signature.
            return CallWithRetry(c => c.MarkedDataSearch2(dummyToken, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending));
        }

        /// <summary>
        /// The RestrictedMedia operations take no token argument, so dummyToken is not passed here,
        /// unlike most other operations in this region.
        /// </summary>
        RestrictedMediaResult IServerCommandServiceProxy.RestrictedMediaCreate(Guid id, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return CallWithRetry(c => c.RestrictedMediaCreate(id, deviceIds, header, description, timeStart, timeEnd));
        }

        RestrictedMediaResult IServerCommandServiceProxy.RestrictedMediaUpdate(Guid id, Guid[] deviceIdsToAdd, Guid[] deviceIdsToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            // The devices to add and the devices to remove are separate arrays, and both are
            // forwarded as given.
            return CallWithRetry(c => c.RestrictedMediaUpdate(id, deviceIdsToAdd, deviceIdsToRemove, header, description, timeStart, timeEnd));
        }

        RestrictedMediaResult IServerCommandServiceProxy.RestrictedMediaDelete(Guid restrictedMediaId)
        {
            return CallWithRetry(c => c.RestrictedMediaDelete(restrictedMediaId));
        }

        RestrictedMedia[] IServerCommandServiceProxy.RestrictedMediaQueryAll()
        {
            return CallWithRetry(c => c.RestrictedMediaQueryAll());
        }

        /// <summary>
        /// This and the other RestrictedMediaLive methods are public rather than explicit interface
        /// members. They can therefore be called on the class itself as well as through
        /// IServerCommandServiceProxy, and renaming them changes the public surface of the class.
        /// </summary>
        public RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] deviceIds, DateTime timeStart)
        {
            return CallWithRetry(c => c.RestrictedMediaLiveModeEnter(deviceIds, timeStart));
        }

        public RestrictedMediaResult RestrictedMediaLiveModeExit(Guid id, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return CallWithRetry(c => c.RestrictedMediaLiveModeExit(id, deviceIds, header, description, timeStart, timeEnd));
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] deviceIds, DateTime timeStart)
        {
            return CallWithRetry(c => c.RestrictedMediaLiveUpdate(deviceIds, timeStart));
        }

        public RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] deviceIds)
        {
            return CallWithRetry(c => c.RestrictedMediaLiveDelete(deviceIds));
        }

        public RestrictedMediaLive[] RestrictedMediaLiveQueryAll()
        {
            return CallWithRetry(c => c.RestrictedMediaLiveQueryAll());
        }

        ClientProfile IServerCommandServiceProxy.GetClientProfile(bool withSetting)
        {
            // The three GetClientProfile variants map to distinct service operations and share
            // only the withSetting flag.
            return CallWithRetry(c => c.GetClientProfile(dummyToken, withSetting));
        }

        ClientProfile IServerCommandServiceProxy.GetClientProfile2(bool withSetting)
        {
            return CallWithRetry(c => c.GetClientProfile2(dummyToken, withSetting));
        }

        ClientProfile IServerCommandServiceProxy.GetClientProfile3(bool withSetting)
        {
            return CallWithRetry(c => c.GetClientProfile3(dummyToken, withSetting));
        }
       
        PresetInfo[] IServerCommandServiceProxy.GetPresets(Guid deviceId)
        {
            return CallWithRetry(c => c.GetPresets(dummyToken, deviceId));
        }

        void IServerCommandServiceProxy.DeletePreset(Guid id, Guid deviceId)
        {
            CallWithRetry(c => c.DeletePreset(dummyToken, id, deviceId));
        }

        void IServerCommandServiceProxy.UpdatePresetName(Guid id, Guid deviceId, string newName)
        {
            CallWithRetry(c => c.UpdatePresetName(dummyToken, id, deviceId, newName));
        }

        void IServerCommandServiceProxy.UpdatePresetPosition(Guid id, Guid deviceId)
        {
            CallWithRetry(c => c.UpdatePresetPosition(dummyToken, id, deviceId));
        }

        Guid IServerCommandServiceProxy.CreatePreset(Guid deviceId, string name)
        {
            // Returns the identifier the server assigns to the new preset.
            return CallWithRetry(c => c.CreatePreset(dummyToken, deviceId, name));
        }

        void IServerCommandServiceProxy.OrderPresets(Guid deviceId, Guid[] ids)
        {
            // ids are forwarded in the caller's order, and that order is the ordering being
            // requested.
            CallWithRetry(c => c.OrderPresets(dummyToken, deviceId, ids));
        }

        #endregion IServerCommandService Interface

    }
}
