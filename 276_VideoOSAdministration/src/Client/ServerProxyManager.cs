/*
 * Wraps a ServerProxyServiceClient so administration code can call the management server's proxy
 * service through IServerProxyManager. The static CreateNew overloads pick one of four private
 * constructors. Each constructor hands WebServiceManagerBase an endpoint URI and the service
 * namespace, plus either a token cache, no credentials, a user name, password and domain, or a
 * user name and password. Most interface methods are one-line forwards through CallWithLog, which
 * takes _sendLock, writes a debug line naming the calling member and runs the request through
 * CallWithRetry on Instance. ReleaseGetResponses and Abort skip that lock, and
 * GetLicensesByLicenseIds builds its result from one request per id.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Interfaces;
using VideoOS.Diagnostics.Logging;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.WebService.Common;
using ServerCommandService = VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Administration.Client
{
    /// <summary>
	/// Manager class for connections to the server proxy.
	/// </summary>
	public sealed class ServerProxyManager : WebServiceManagerBase<ServerProxyServiceClient, IServerProxyService>, IServerProxyManager, IAdditionalMessageHeaders
    {
        /// <summary>
        /// Passed to the base class as the service namespace. SetDualAuthorizationId also uses it
        /// as the namespace of the AuthorizationId message header, so both must change together.
        /// </summary>
        private const string CurrentNamespace = "http://schemas.videoos/ServerProxyService/2008/06/Vmo/01";

        /// <summary>
        /// Shared by all instances. CallWithLog writes one debug entry per locked call, holding the
        /// calling member's name.
        /// </summary>
        private static readonly ILog _logger = LogManager.GetLogger("ServerManager");

		#region Static creation methods
		/// <summary>
		/// Creates a new manager.
		/// </summary>
		/// <param name="hostName">Name of host server.</param>
		/// <param name="port">Server port.</param>
		/// <param name="runSecure">true if run using https otherwise false.</param>
		/// <param name="exceptionHandler">Handler that shall be used to report communication errors.</param>
		/// <param name="tokenCache">The <see cref="ITokenCache"/> to use for this manager instance. This parameter may be null.</param>
		/// <returns>The new created manager.</returns>
		public static IServerProxyManager CreateNew(string hostName, int port, bool runSecure, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler)
        {
            // This is the only creation path that passes a token cache, and the only one that
            // targets the OAuth endpoint built from host, port and scheme. The IConnectionInfo
            // overload targets a different service file, resolved against ServerAddress.
            return new ServerProxyManager(hostName, port, runSecure, tokenCache, exceptionHandler);
        }

        /// <summary>
        /// Create a new manager.
        /// </summary>
        /// <param name="connectionInfo">Connection information</param>
        /// <param name="exceptionHandler">ExceptionHandler</param>
        public static IServerProxyManager CreateNew(IConnectionInfo connectionInfo, IWebServiceManagerExceptionHandler exceptionHandler)
        {
            // The check must come before the switch, because reading AuthenticationType on a null
            // reference would throw a NullReferenceException instead of naming the parameter.
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo");
            }

            switch (connectionInfo.AuthenticationType)
            {
                // The current Windows user's login, as the admin client's login and command line name it.
                case ConnectionAuthenticationType.WindowsDefault:
                // AD shares this branch with WindowsDefault, so neither passes explicit
                // credentials to the base class.
                case ConnectionAuthenticationType.AD:
			        return new ServerProxyManager(connectionInfo, exceptionHandler);
				case ConnectionAuthenticationType.Windows:
					// Windows sends the connection's UserName and Password together with
					// DomainName, through the five-argument base constructor.
					return new ServerProxyManager(connectionInfo, connectionInfo.DomainName, exceptionHandler);
				case ConnectionAuthenticationType.Basic:
					// Basic sends only UserName and Password; any DomainName on the connection is
					// not used.
					return new ServerProxyManager(connectionInfo, connectionInfo.UserName, connectionInfo.Password, exceptionHandler);
				default:
					// Any other enum value, including one added later without a case here, ends in
					// this exception. Format has no arguments, so the message text is returned
					// unchanged.
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "AuthenticationType is not supported"));
            }
        }
		#endregion

        /// <summary>
        /// One lock per manager instance. It makes every CallWithLog request on this manager run
        /// one at a time, so a slow call delays all other locked calls from other threads.
        /// </summary>
        private readonly object _sendLock = new object();

		/// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="hostName">Name of host server.</param>
        /// <param name="port">Server port.</param>
        /// <param name="runSecure">true if run using https otherwise false.</param>
        /// <param name="exceptionHandler">Handler that shall be used to report communication errors.</param>
		/// <param name="tokenCache">The <see cref="ITokenCache"/> to use for this manager instance. This parameter may be null.</param>
        private ServerProxyManager(string hostName, int port, bool runSecure, ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler)
            : base(new UriBuilder(runSecure ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, hostName, port, "ManagementServer/ServerProxyServiceOAuth.svc").Uri, CurrentNamespace, tokenCache, exceptionHandler)
        {
        }

        /// <summary>
        /// Used for WindowsDefault and AD: the base class receives only the address, namespace and
        /// exception handler.
        /// </summary>
        private ServerProxyManager(IConnectionInfo connectionInfo, IWebServiceManagerExceptionHandler exceptionHandler)
			: base(CreateBaseUri(connectionInfo), CurrentNamespace, exceptionHandler)
        {
        }

		/// <summary>
		/// The domain arrives as its own argument, while the user name and password are read from
		/// connectionInfo.
		/// </summary>
		private ServerProxyManager(IConnectionInfo connectionInfo, string domainName, IWebServiceManagerExceptionHandler exceptionHandler)
			: base(CreateBaseUri(connectionInfo), CurrentNamespace, connectionInfo.UserName, connectionInfo.Password, domainName, exceptionHandler)
		{
		}
		
		/// <summary>
		/// Credentials are given explicitly, so a caller could pass values different from those
		/// held in connectionInfo.
		/// </summary>
		private ServerProxyManager(IConnectionInfo connectionInfo, string userName, string password, IWebServiceManagerExceptionHandler exceptionHandler)
			: base(CreateBaseUri(connectionInfo), CurrentNamespace, userName, password, exceptionHandler)
		{
		}

		/// <summary>
		/// Shared by the three IConnectionInfo constructors, so all of them point at
		/// ServerProxyService.svc rather than the OAuth file used by the host/port constructor.
		/// </summary>
		private static Uri CreateBaseUri(IConnectionInfo connectionInfo)
		{
			return new Uri(connectionInfo.ServerAddress, "ManagementServer/ServerProxyService.svc");
		}

        /// <summary>
        /// Override the base class requires to obtain its client type. Each call builds a new
        /// ServerProxyServiceClient from the given binding and endpoint.
        /// </summary>
        protected override ServerProxyServiceClient CreateClientObject(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
        {
            return new ServerProxyServiceClient(binding, remoteAddress);
        }
        
        /// <summary>
        /// methodName is filled by CallerMemberName, so forwarding members pass nothing and the log
        /// shows the member that called. A null delegate is rejected before the lock is taken.
        /// </summary>
        private void CallWithLog(Action<ServerProxyServiceClient> call, [CallerMemberName] string methodName = "")
        {
			if (call == null)
				throw new ArgumentNullException("call");
            lock (_sendLock)
            {
                if(_logger != null)_logger.LogDebug(methodName);
                // The caller's delegate is invoked with Instance inside CallWithRetry, and both
                // stay inside _sendLock, so a call and any repeats of it happen one after another.
                CallWithRetry(c => call(Instance));
            }
        }

        /// <summary>
        /// Same steps as the void overload, but it returns whatever the delegate produces from the
        /// CallWithRetry result.
        /// </summary>
        private TResult CallWithLog<TResult>(Func<ServerProxyServiceClient, TResult> call, [CallerMemberName] string methodName = "")
        {
			if (call == null)
				throw new ArgumentNullException("call");
            lock (_sendLock)
            {
                if (_logger != null) _logger.LogDebug(methodName);
                return CallWithRetry(c => call(Instance));
            }
        }

        bool IServerProxyManager.VerifyConnection()
        {
            // The cast is needed because GetServerVersion is an explicit interface implementation.
            // A null or empty version string gives false; any exception from the call is not
            // caught here.
            return !string.IsNullOrEmpty(((IServerProxyManager)this).GetServerVersion());
        }

        void IServerProxyManager.Abort()
        {
            // Runs without _sendLock or CallWithRetry, so it can act on Instance while another
            // thread is inside a locked call.
            Instance.Abort();
        }

        #region Message Header Management

        void IAdditionalMessageHeaders.AddMessageHeader(string ns, string name, string content)
        {
            // Explicit implementation that forwards straight to the base class method. It takes no
            // lock, so headers can be added between calls made by other threads.
            AddMessageHeader(ns, name, content);
        }

        void IServerProxyManager.SetDualAuthorizationId(string authorizationId)
        {
            // The authorization id travels as a message header named AuthorizationId in
            // CurrentNamespace, not as a method argument.
            AddMessageHeader(CurrentNamespace, "AuthorizationId", authorizationId);
        }
        #endregion

        #region IServerProxyManager Members

        /// <summary>
        /// Returns the SecurityToken from the service for the token passed in. Logout further down
        /// takes the same kind of token string.
        /// </summary>
        SecurityToken IServerProxyManager.Login(string currentToken) => CallWithLog(c => c.Login(currentToken));

        string IServerProxyManager.Authorize(string userDomainName, ServerCommandService.AuthorizationActionType type) => CallWithLog(c => c.Authorize(userDomainName, type));

        /// <summary>
        /// changesFrom is sent as given; no time zone conversion is done in this class.
        /// </summary>
        ServerCommandService.Change[] IServerProxyManager.QueryChanges(DateTime changesFrom) => CallWithLog(c => c.QueryChanges(changesFrom));

        ServerCommandService.RecorderInfo IServerProxyManager.QueryRecorderInfo(Guid recorderId, string serverHostAddress) => CallWithLog(c => c.QueryRecorderInfo(recorderId, serverHostAddress));

        void IServerProxyManager.RegisterPluginIntegrations(string token, string instanceId, ServerCommandService.IntegrationType integrationType, ServerCommandService.PluginIntegration[] pluginIntegrations) => CallWithLog(c => c.RegisterPluginIntegrations(token, instanceId, integrationType, pluginIntegrations));
        #endregion

        #region IMarkProvider Members
        /// <summary>
        /// The marked data methods below forward all arguments unchanged, in the order the client
        /// methods expect, so adding a parameter means changing both the lambda and the interface
        /// signature.
        /// </summary>
        ServerCommandService.MarkedDataReference IServerProxyManager.MarkedDataGetNewReference(string token, Guid[] deviceId, bool live) => CallWithLog(c => c.MarkedDataGetNewReference(token, deviceId, live));

        ServerCommandService.MarkedDataResult IServerProxyManager.MarkedDataCreate(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, ServerCommandService.RetentionOption retentionOption) => CallWithLog(c => c.MarkedDataCreate(token, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption));

        ServerCommandService.MarkedDataResult IServerProxyManager.MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, ServerCommandService.RetentionOption retentionOption) => CallWithLog(c => c.MarkedDataUpdate(markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption));

        ServerCommandService.MarkedDataResult[] IServerProxyManager.MarkedDataDelete(string token, Guid[] markedDataIds) => CallWithLog(c => c.MarkedDataDelete(token, markedDataIds));

        ServerCommandService.MarkedData IServerProxyManager.MarkedDataGet(string token, Guid markedDataId) => CallWithLog(c => c.MarkedDataGet(token, markedDataId));

        /// <summary>
        /// Paging and sorting are done by the service; pageIndex, pageSize, sortOrder and
        /// sortAscending are passed through unchecked.
        /// </summary>
        ServerCommandService.MarkedData[] IServerProxyManager.MarkedDataSearch(string token, Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, ServerCommandService.SortOrderOption sortOrder, bool sortAscending) => CallWithLog(c => c.MarkedDataSearch(token, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending));

        bool IServerProxyManager.RecordingServerContainMarkedData(string recordingServerId) => CallWithLog(c => c.RecordingServerContainMarkedData(recordingServerId));
        #endregion

        #region RestrictedMediaProvider
        /// <summary>
        /// The restricted media methods forward straight to the client, and each takes _sendLock
        /// like the other CallWithLog members.
        /// </summary>
        ServerCommandService.RestrictedMediaResult IServerProxyManager.RestrictedMediaCreate(System.Guid id, System.Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd) => CallWithLog(c => c.RestrictedMediaCreate(id, devices, header, description, timeStart, timeEnd));

        ServerCommandService.RestrictedMediaResult IServerProxyManager.RestrictedMediaUpdate(System.Guid id, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd) => CallWithLog(c => c.RestrictedMediaUpdate(id, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd));

        ServerCommandService.RestrictedMediaResult IServerProxyManager.RestrictedMediaDelete(System.Guid id) => CallWithLog(c => c.RestrictedMediaDelete(id));

        /// <summary>
        /// The interface name and the client method name differ here: RestrictedMediaQueryAll calls
        /// QueryAll.
        /// </summary>
        ServerCommandService.RestrictedMedia[] IServerProxyManager.RestrictedMediaQueryAll() => CallWithLog(c => c.QueryAll());

        ServerCommandService.RestrictedMediaLiveResult IServerProxyManager.RestrictedMediaLiveModeEnter(System.Guid[] deviceIds, DateTime timeStart) => CallWithLog(c => c.RestrictedMediaLiveModeEnter(deviceIds, timeStart));

        ServerCommandService.RestrictedMediaResult IServerProxyManager.RestrictedMediaLiveModeExit(System.Guid id, System.Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd) => CallWithLog(c => c.RestrictedMediaLiveModeExit(id, devices, header, description, timeStart, timeEnd));

        ServerCommandService.RestrictedMediaLiveResult IServerProxyManager.RestrictedMediaLiveUpdate(Guid[] deviceIds, DateTime timeStart) => CallWithLog(c => c.RestrictedMediaLiveUpdate(deviceIds, timeStart));

        ServerCommandService.RestrictedMediaLiveResult IServerProxyManager.RestrictedMediaLiveDelete(Guid[] deviceIds) => CallWithLog(c => c.RestrictedMediaLiveDelete(deviceIds));

        /// <summary>
        /// Likewise, RestrictedMediaLiveQueryAll maps to the client's QueryAllLive.
        /// </summary>
        ServerCommandService.RestrictedMediaLive[] IServerProxyManager.RestrictedMediaLiveQueryAll() => CallWithLog(c => c.QueryAllLive());
        #endregion

        #region IClientControlProvider Members
        /// <summary>
        /// VerifyConnection depends on this method, so a change in what it returns also changes
        /// connection checks.
        /// </summary>
        string IServerProxyManager.GetServerVersion() => CallWithLog(c => c.GetServerVersion());
        #endregion

        #region IServerProxyProvider Members
        string IServerProxyManager.GetUserHostAddress() => CallWithLog(c => c.GetUserHostAddress());

        /// <summary>
        /// Goes through _sendLock like the other requests, so it waits while a GetResponses call on
        /// another thread holds the lock.
        /// </summary>
        void IServerProxyManager.SendCommand(Guid proxyId, CommandBase command) => CallWithLog(c => c.SendCommand(proxyId, command));

        /// <summary>
        /// Holds _sendLock for the whole request, and timeout is passed to the service unchanged.
        /// Other locked calls on this manager wait until it returns.
        /// </summary>
        ResponseBase[] IServerProxyManager.GetResponses(Guid proxyId, TimeSpan timeout) => CallWithLog(c => c.GetResponses(proxyId, timeout));

        /// <summary>
        /// Runs without the send lock, so it can end a GetResponses call for the same proxy that
        /// is still waiting under that lock.
        /// </summary>
        void IServerProxyManager.ReleaseGetResponses(Guid proxyId) => CallWithRetry(c => Instance.ReleaseGetResponses(proxyId));
        #endregion

        #region ISecurityProvider Members
        /// <summary>
        /// Both security configuration lookups return the data transfer object exactly as the
        /// service builds it.
        /// </summary>
        SecurityManagerDataTransferObject IServerProxyManager.GetSecurityConfigurationDtoByRole(Guid roleId) => CallWithLog(c => c.GetSecurityConfigurationDtoByRole(roleId));

        SecurityManagerDataTransferObject IServerProxyManager.GetSecurityConfigurationDtoByTables(string[] tableNames) => CallWithLog(c => c.GetSecurityConfigurationDtoByTables(tableNames));
        #endregion

        #region ILogProvider Members

        /// <summary>
        /// Single entries and batches use separate service operations; LogLogs sends the whole
        /// array in one request.
        /// </summary>
        void IServerProxyManager.Log(LogEntry logEntry) => CallWithLog(c => c.Log(logEntry));

        void IServerProxyManager.LogLogs(LogEntry[] logEntries) => CallWithLog(c => c.LogLogs(logEntries));
        #endregion

        #region IQueryLogProvider Members
        LogQueryResult IServerProxyManager.QueryLog(LogQuery logQuery) => CallWithLog(c => c.QueryLog(logQuery));

        /// <summary>
        /// Returns the export as raw bytes; codePage and culture are sent to the service, so the
        /// encoding is chosen on the server side.
        /// </summary>
        byte[] IServerProxyManager.QueryLogExport(LogQuery logQuery, int codePage, CultureInfo culture) => CallWithLog(c => c.QueryLogExport(logQuery, codePage, culture));

        LogEntryField[] IServerProxyManager.QueryLogFilter(LogFilter logFilter) => CallWithLog(c => c.QueryLogFilter(logFilter));
        #endregion

        #region ISystemInformationProvider Members

        /// <summary>
        /// The system information methods below make one locked request each and return the
        /// service's result unchanged.
        /// </summary>
        byte[] IServerProxyManager.GetLicenseRequestFromConfiguration() => CallWithLog(c => c.GetLicenseRequestFromConfiguration());

        string IServerProxyManager.GetSystemInformationXml() => CallWithLog(c => c.GetSystemInformationXml());

        string IServerProxyManager.GetNavigationXml() => CallWithLog(c => c.GetNavigationXml());

        string IServerProxyManager.GetLicenseInformation() => CallWithLog(c => c.GetLicenseInformation());

        AviCodec64[] IServerProxyManager.GetInstalledCodecs() => CallWithLog(c => c.GetInstalledCodecs());

        string IServerProxyManager.SendMail(MailGeneratorData mailGeneratorData) => CallWithLog(c => c.SendMail(mailGeneratorData));
        #endregion

        #region IConfigurationProvider Members
        /// <summary>
        /// Single-id lookup that GetLicensesByLicenseIds calls once for each id it is given.
        /// </summary>
        ConfigurationManagerDataTransferObject IServerProxyManager.GetLicenseByLicenseId(Guid licenseId) => CallWithLog(c => c.GetLicenseByLicenseId(licenseId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetLicensesByLicenseIds(Guid[] licenseIds)
        {
            // Each license is fetched in its own locked request and merged into this data set, so
            // three ids mean three round trips. An empty array gives an empty data set, and a null
            // array throws when the loop starts.
            var licenses = new ConfigurationDataSet();
            foreach (Guid licenseId in licenseIds)
            {
                // The cast reaches the explicit implementation. Because each request takes the
                // lock on its own, calls from other threads can run between the per-id requests.
                licenses.Merge(((IServerProxyManager)this).GetLicenseByLicenseId(licenseId).DataSet);
            }
            // The merged data set is wrapped in a new transfer object instead of returning one of
            // the per-id results.
            return new ConfigurationManagerDataTransferObject(licenses);
        }

        /// <summary>
        /// Counterpart to Login, taking the current token string.
        /// </summary>
        void IServerProxyManager.Logout(string currentToken) => CallWithLog(c => c.Logout(currentToken));

        /// <summary>
        /// The configuration lookups from here on each send one request and return the service's
        /// transfer object; array arguments are passed as given.
        /// </summary>
        ConfigurationManagerDataTransferObject IServerProxyManager.GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds) => CallWithLog(c => c.GetDevicePrivacyMaskByDeviceIds(deviceIds));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetDeviceTracksByDeviceIds(Guid[] deviceIds) => CallWithLog(c => c.GetDeviceTracksByDeviceIds(deviceIds));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetHardwareDefinitionByDigest(string digest) => CallWithLog(c => c.GetHardwareDefinitionByDigest(digest));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetHardwareByRecorderId(Guid recorderId) => CallWithLog(c => c.GetHardwareByRecorderId(recorderId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetHardwareByHardwareId(Guid hardwareId) => CallWithLog(c => c.GetHardwareByHardwareId(hardwareId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetHardwareByHardwareIds(Guid[] hardwareIds) => CallWithLog(c => c.GetHardwareByHardwareIds(hardwareIds));

        /// <summary>
        /// Hosted hardware is keyed by int, unlike the Guid-keyed hardware lookups around it.
        /// </summary>
        ConfigurationManagerDataTransferObject IServerProxyManager.GetHardwareByHostedHardwareId(int hostedHardwareId) => CallWithLog(c => c.GetHardwareByHostedHardwareId(hostedHardwareId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetHardwareByDeviceGroupId(Guid deviceGroupId) => CallWithLog(c => c.GetHardwareByDeviceGroupId(deviceGroupId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetDevicesByHardwareId(Guid hardwareId) => CallWithLog(c => c.GetDevicesByHardwareId(hardwareId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetDevicesByRecorderId(Guid recorderId) => CallWithLog(c => c.GetDevicesByRecorderId(recorderId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetDeviceByDeviceId(Guid deviceId) => CallWithLog(c => c.GetDeviceByDeviceId(deviceId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetDevicesByDeviceIds(Guid[] deviceIds) => CallWithLog(c => c.GetDevicesByDeviceIds(deviceIds));
        
        ConfigurationManagerDataTransferObject IServerProxyManager.GetDeviceGroupByDeviceGroupId(Guid deviceGroupId) => CallWithLog(c => c.GetDeviceGroupByDeviceGroupId(deviceGroupId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId) => CallWithLog(c => c.GetDeviceGroupsByParentDeviceGroupId(parentDeviceGroupId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId) => CallWithLog(c => c.GetDeviceGroupMembersByDeviceGroupId(deviceGroupId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetDeviceGroupMembersByDeviceId(Guid deviceId) => CallWithLog(c => c.GetDeviceGroupMembersByDeviceId(deviceId));

        /// <summary>
        /// Needs both the plugin id and the device id; the plural form below takes one plugin id
        /// and many device ids.
        /// </summary>
        ConfigurationManagerDataTransferObject IServerProxyManager.GetDeviceRecorderPlugin(Guid recorderPluginId, Guid deviceId) => CallWithLog(c => c.GetDeviceRecorderPlugin(recorderPluginId, deviceId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetDeviceRecorderPlugins(Guid recorderPluginId, Guid[] deviceIds) => CallWithLog(c => c.GetDeviceRecorderPlugins(recorderPluginId, deviceIds));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetDeviceRecorderPluginsByDeviceId(Guid deviceId) => CallWithLog(c => c.GetDeviceRecorderPluginsByDeviceId(deviceId));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetHostedHardwareByIds(int[] hostedHardwareIds) => CallWithLog(c => c.GetHostedHardwareByIds(hostedHardwareIds));

        ConfigurationManagerDataTransferObject IServerProxyManager.GetHostingServersByIds(int[] hostingServerIds) => CallWithLog(c => c.GetHostingServersByIds(hostingServerIds));

        /// <summary>
        /// Table names are passed to the service as given.
        /// </summary>
        ConfigurationManagerDataTransferObject IServerProxyManager.GetConfigurationDataSetTables(string[] tableNames) => CallWithLog(c => c.GetConfigurationDataSetTables(tableNames));
        #endregion

        #region IReadFileProvider Members
        /// <summary>
        /// The two role queries both take a time profile id and return role ids.
        /// </summary>
        Guid[] IServerProxyManager.QueryRolesForDefaultTimeProfile(Guid timeProfileId) => CallWithLog(c => c.QueryRolesForDefaultTimeProfile(timeProfileId));

        Guid[] IServerProxyManager.QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId) => CallWithLog(c => c.QueryRolesForPermissionsWithTimeProfile(timeProfileId));

        /// <summary>
        /// index and count are passed straight to the service, so reading a large file in chunks
        /// means repeated calls with a moving index.
        /// </summary>
        GetFileResult IServerProxyManager.ReadFile(string fileName, long index, long count) => CallWithLog(c => c.ReadFile(fileName, index, count));
        #endregion

        #region IHardwareAutoAddProvider Members
        /// <summary>
        /// Takes no arguments and returns hosted hardware ids as reported by the service.
        /// </summary>
        int[] IServerProxyManager.QueryHostedHardwareIdsNotAdded() => CallWithLog(c => c.QueryHostedHardwareIdsNotAdded());
        #endregion
    }
}
