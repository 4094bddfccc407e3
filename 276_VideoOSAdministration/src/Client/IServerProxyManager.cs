using System;
using System.IO;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using VideoOS.WebService.Common;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.WebService.Common.ServerCommandService;
using VideoOS.Common.Interfaces;
using System.Globalization;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Command;
using System.Threading;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// This interface provides the methods used to communicate to the recording server, using a single 
    /// ServerCommandService channel
    /// </summary>
    public interface IServerProxyManager : IAdditionalMessageHeaders, IDisposable
    {
        /// <summary>
        /// Verify that the connection is still running
        /// </summary>
        /// <returns>true if the connection is OK, false if connection is lost</returns>
        bool VerifyConnection();

        /// <summary>
        /// Abort the communication channel to the recording server.
        /// Make sure to tear down existing communication before setting up a new channel.
        /// </summary>
        void Abort();

        /// <summary>
        /// Set the dual authorization ID
        /// </summary>
        /// <param name="authorizationId">Dual authorization identifier</param>
        void SetDualAuthorizationId(string authorizationId);

        /// <summary>
        /// Login to the system with specified token.
        /// </summary>
        /// <param name="currentToken">Existing token if one exists</param>
        /// <returns>Login security token</returns>
        SecurityToken Login(string currentToken);

        /// <summary>
        /// Authorize the login and authenticate 
        /// This methods returns a string representing the second part of a challenge/response authentication. 
        /// On return from this method, the client will store the serialized XML representation of the challenge 
        /// as an object which is then passed to the login method.  
        /// This method is called for remote clients throught IIS using certificates and http headers.  For local 
        /// clients (same machine as the client is using) this method is not required, and the client can pass in null to Login()
        /// </summary>
        /// <param name="userDomainName">User in form domain\username</param>
        /// <param name="type">Type of authorization, e.g. login, logout, update</param>
        /// <returns>A string representing the authentication information</returns>
        string Authorize(string userDomainName, AuthorizationActionType type);

        /// <summary>
        /// Query changes for processed entities
        /// </summary>
        /// <param name="changesFrom">The timestamp since which changes are queried.</param>
        /// <returns>Processed entities.</returns>
        Change[] QueryChanges(DateTime changesFrom);

        /// <summary>
        /// Query recorder configuration
        /// </summary>
        /// <param name="recorderId">Recorder identifier</param>
        /// <param name="serverHostAddress">The server host address</param> 
        /// <returns>Recorder configuration information</returns>
        RecorderInfo QueryRecorderInfo(Guid recorderId, string serverHostAddress);

        /// <summary>
        /// Register plugin integrations to the server.
        /// </summary>
        /// <param name="token">Current login token</param>
        /// <param name="instanceId">Plugin instance identifier</param>
        /// <param name="integrationType">Plugin integration type</param>
        /// <param name="pluginIntegrations">Plugin integrations to be registered</param>
        void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations);

        /// <summary>
        /// Get a new marked data reference from server.
        /// </summary>
        /// <param name="token">Current login token</param>
        /// <param name="deviceId">Devices to have the marked data reference</param>
        /// <param name="live">Is live or not</param>
        /// <returns>Result of get new marked data reference operation</returns>
        MarkedDataReference MarkedDataGetNewReference(string token, Guid[] deviceId, bool live);

        /// <summary>
        /// Create marked data on server.
        /// </summary>
        /// <param name="token">Current login token</param>
        /// <param name="markedDataId">Marked data identifier, must be unique</param>
        /// <param name="deviceIds">Device identifiers, device ids must be valid including the guest/client ids gruid</param>
        /// <param name="timeStart">Marked data start time</param>
        /// <param name="timeTag">Marked data tag time</param>
        /// <param name="timeEnd">Marked data end time</param>
        /// <param name="reference">Marked data reference identifier</param>
        /// <param name="header">Marked data header</param>
        /// <param name="description">Marked data description</param>
        /// <param name="markedDataType">Marked data type</param>
        /// <param name="useRetention">Whether use retention time to expire or not</param>
        /// <param name="retentionExpire">Marked data retention expire time</param>
        /// <param name="retentionOption">Marked data retention options</param>
        /// <returns>Marked data operation result</returns>
        MarkedDataResult MarkedDataCreate(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

        /// <summary>
        /// Update marked data on server.
        /// </summary>
        /// <param name="markedDataId">Marked data identifier</param>
        /// <param name="deviceIds">Device identifiers, device ids must be valid including the guest/client ids gruid</param>
        /// <param name="timeStart">Marked data start time</param>
        /// <param name="timeTag">Marked data tag time</param>
        /// <param name="timeEnd">Marked data end time</param>
        /// <param name="reference">Marked data reference identifier</param>
        /// <param name="header">Marked data header</param>
        /// <param name="description">Marked data description</param>
        /// <param name="markedDataType">Marked data type</param>
        /// <param name="useRetention">Whether use retention time to expire or not</param>
        /// <param name="retentionExpire">Marked data retention expire time</param>
        /// <param name="retentionOption">Marked data retention options</param>
        /// <returns>Marked data operation result</returns>
        MarkedDataResult MarkedDataUpdate(Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

        /// <summary>
        /// Delete marked data on server.
        /// </summary>
        /// <param name="token">Current login token</param>
        /// <param name="markedDataIds">Marked data identifiers</param>
        /// <returns>Marked data operation results</returns>
        MarkedDataResult[] MarkedDataDelete(string token, Guid[] markedDataIds);

        /// <summary>
        /// Get marked data by identifier
        /// </summary>
        /// <param name="token">Current login token</param>
        /// <param name="markedDataId">Marked data identifier</param>
        /// <returns>Marked data</returns>
        MarkedData MarkedDataGet(string token, Guid markedDataId);

        /// <summary>
        /// Search marked data with criteria
        /// </summary>
        /// <param name="token">Current login token </param>
        /// <param name="deviceIds">Device identifiers</param>
        /// <param name="searchText">Search filter text</param>
        /// <param name="users">Users to filter by</param>
        /// <param name="createdFromTime">Created from time in Utc</param>
        /// <param name="createdToTime">Created to time in Utc</param>
        /// <param name="markedDataFromTime">Marked data from time in Utc</param>
        /// <param name="markedDataToTime">Marked data to time in Utc</param>
        /// <param name="tagTimeFromTime">Marked data tag from time in Utc</param>
        /// <param name="tagTimeToTime">Marked data tag to time in Utc</param>
        /// <param name="retentionExpireFrom">Marked data retention expire from time in Utc</param>
        /// <param name="retentionExpireTo">Marked data retention expire to time in Utc</param>
        /// <param name="pageIndex">Search results page index, starts from 0 </param>
        /// <param name="pageSize">Search results page size</param>
        /// <param name="sortOrder">Search results sort order</param>
        /// <param name="sortAscending">Whether sort results in ascending order or not</param>
        /// <returns>Marked data search results</returns>
        MarkedData[] MarkedDataSearch(string token,
                                             Guid[] deviceIds,
                                             string searchText,
                                             string[] users,
                                             DateTime createdFromTime,
                                             DateTime createdToTime,
                                             DateTime markedDataFromTime,
                                             DateTime markedDataToTime,
                                             DateTime tagTimeFromTime,
                                             DateTime tagTimeToTime,
                                             DateTime retentionExpireFrom,
                                             DateTime retentionExpireTo,
                                             int pageIndex,
                                             int pageSize,
                                             SortOrderOption sortOrder,
                                             bool sortAscending);

        /// <summary>
        /// Create a restricted media on server.
        /// </summary>
        /// <param name="id">Restricted media identifier</param>
        /// <param name="deviceIds">Device identifiers, device ids must be valid including the guest/client ids gruid</param>
        /// <param name="header">Restricted media header</param>
        /// <param name="description">Restricted media description</param>
        /// <param name="timeStart">Restricted media start time</param>
        /// <param name="timeEnd">Restricted media end time</param>
        /// <returns>Restricted media operation result</returns>
        RestrictedMediaResult RestrictedMediaCreate(Guid id,
                                                    Guid[] deviceIds,
                                                    string header,
                                                    string description,
                                                    DateTime timeStart,
                                                    DateTime timeEnd);

        /// <summary>
        /// Update restricted media on server.
        /// </summary>
        /// <param name="id">Restricted media identifier</param>
        /// <param name="devicesToAdd">Device Identifiers to add, must be non-empty and device ids must be valid including the guest/client ids gruid</param>
        /// <param name="devicesToRemove">Device Identifiers to remove, can be empty</param>
        /// <param name="header">Restricted media header</param>
        /// <param name="description">Restricted media description</param>
        /// <param name="timeStart">Restricted media start time</param>
        /// <param name="timeEnd">Restricted media end time</param>
        /// <returns>Restricted media operation result</returns>
        RestrictedMediaResult RestrictedMediaUpdate(Guid id,
                                                    Guid[] devicesToAdd,
                                                    Guid[] devicesToRemove,
                                                    string header,
                                                    string description,
                                                    DateTime timeStart,
                                                    DateTime timeEnd);

        /// <summary>
        /// Delete restricted media on server.
        /// </summary>
        /// <param name="id">Restricted media identifier</param>
        /// <returns>Restricted media opration result</returns>
        RestrictedMediaResult RestrictedMediaDelete(Guid id);

        /// <summary>
        /// Query all restricted medias.
        /// </summary>
        /// <returns>All restricted medias</returns>
        RestrictedMedia[] RestrictedMediaQueryAll();

        /// <summary>
        /// Enter restricted media live mode on server.
        /// </summary>
        /// <param name="devices">Devices to enter live mode, </param>
        /// <param name="timeStart">Time to start live mode</param>
        /// <returns>Restricted media live operation result</returns>
        RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] devices,
                                                                          DateTime timeStart);

        /// <summary>
        /// Exit restricted media live mode on server.
        /// </summary>
        /// <param name="id">Restricted media identifier</param>
        /// <param name="deviceIds">Device identifiers, device ids must be valid including the guest/client ids gruid</param>
        /// <param name="header">Restricted media header</param>
        /// <param name="description">Restricted media description</param>
        /// <param name="timeStart">Restricted media start time</param>
        /// <param name="timeEnd">Restricted media end time</param>
        /// <returns>Restricted media operation result</returns>
        RestrictedMediaResult RestrictedMediaLiveModeExit(Guid id,
                                                          Guid[] deviceIds,
                                                          string header,
						          string description,
                                                          DateTime timeStart, 
                                                          DateTime timeEnd);

        /// <summary>
        /// Update restricted media live on server.
        /// </summary>
        /// <param name="devices">Device for restricted media live</param>
        /// <param name="timeStart">Restricted media live time start</param>
        /// <returns>Restricted media live operation result</returns>
        RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] devices,
                                                                       DateTime timeStart);

        /// <summary>
        /// Delete restricted media live on server.
        /// </summary>
        /// <param name="devices">Device for restricted media live delete</param>
        /// <returns>Restrited media live operation result</returns>
        RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] devices);

        /// <summary>
        /// Query all restricted medias live.
        /// </summary>
        /// <returns>All restricted medias live</returns>
        RestrictedMediaLive[] RestrictedMediaLiveQueryAll();

        /// <summary>
        /// Whether recording server contains any marked data
        /// </summary>
        /// <param name="recordingServerId">Recording server id</param>
        /// <returns>If recording server contains any marked data</returns>
        bool RecordingServerContainMarkedData(string recordingServerId);

        /// <summary>
        /// Get server version
        /// </summary>
        /// <returns>Server version in string</returns>
        string GetServerVersion();

        /// <summary>
        /// Get current user's client host address
        /// </summary>
        /// <returns>Current user host address</returns>
        string GetUserHostAddress();

        /// <summary>
        /// Send command
        /// </summary>
        /// <param name="proxyId">Proxy identifier</param>
        /// <param name="command">Command to be sent</param>
       void SendCommand(Guid proxyId, CommandBase command);

        /// <summary>
        /// Get responses from the server for commands
        /// </summary>
        /// <param name="proxyId">Proxy identifier</param>
        /// <param name="timeout">Timeout value</param>
        /// <returns>Responses from the server</returns>
        ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout);

        /// <summary>
        /// Release the get responses on the server
        /// </summary>
        /// <param name="proxyId">Proxy identifier</param>
        void ReleaseGetResponses(Guid proxyId);

        /// <summary>
        /// Get security configuration byte array by role id
        /// </summary>
        /// <param name="roleId">Role id</param>
        /// <returns>Security configuration result</returns>
        SecurityManagerDataTransferObject GetSecurityConfigurationDtoByRole(Guid roleId);

        /// <summary>
        /// Get security configuration byte array by tables
        /// </summary>
        /// <param name="tableNames">Table names</param>
        /// <returns>Security configuration result</returns>
        SecurityManagerDataTransferObject GetSecurityConfigurationDtoByTables(string[] tableNames);

        /// <summary>
        /// Log a log entry to Management Server log server.
        /// </summary>
        /// <param name="logEntry">Log entry</param>
        void Log(LogEntry logEntry);

        /// <summary>
        /// Batch log a set of log entries to Management Server log server.
        /// </summary>
        /// <param name="logEntries">Log entries</param>
        void LogLogs(LogEntry[] logEntries);

        /// <summary>
        /// Query logs from Management Server log server.
        /// </summary>
        /// <param name="logQuery">Log query</param>
        /// <returns>Log query result</returns>
        LogQueryResult QueryLog(LogQuery logQuery);

        /// <summary>
        /// Query and export logs
        /// </summary>
        /// <param name="logQuery">Log query</param>
        /// <param name="codePage">Code page for header string to byte encoding</param>
        /// <param name="culture">Culture used for writing DateTime items in logquery</param>
        /// <returns>Export log query result</returns>
        byte[] QueryLogExport(LogQuery logQuery, int codePage, CultureInfo culture);

        /// <summary>
        /// Query log filter list
        /// </summary>
        /// <param name="logFilter">Log filter</param>
        /// <returns>Log result</returns>
        LogEntryField[] QueryLogFilter(LogFilter logFilter);

        /// <summary>
        /// Get license request from configuration service.
        /// </summary>
        /// <returns>License request</returns>
        byte[] GetLicenseRequestFromConfiguration();

        /// <summary>
        /// Get system information Xml
        /// </summary>
        /// <returns>System information Xml</returns>
        string GetSystemInformationXml();

        /// <summary>
        /// Get navigation information Xml
        /// </summary>
        /// <returns>Navigation Info in Xml</returns>
        string GetNavigationXml();

        /// <summary>
        /// Get license information.
        /// </summary>
        /// <returns>License information in Xml</returns>
        string GetLicenseInformation();

        /// <summary>
        /// Get up to date list of installed codecs
        /// </summary>
        /// <returns>List of installed codecs</returns>
        Common.Integration.AviConfig.AviCodec64[] GetInstalledCodecs();

        /// <summary>
        /// Send the mail with mail contents
        /// </summary>
        /// <param name="mailGeneratorData">Mail contents</param>
        /// <returns>Mail has been sent successfully or not</returns>
        string SendMail(MailGeneratorData mailGeneratorData);

        /// <summary>
        /// Get license by license id
        /// </summary>
        /// <param name="licenseId">License id</param>
        /// <returns>License</returns>
        ConfigurationManagerDataTransferObject GetLicenseByLicenseId(Guid licenseId);

        /// <summary>
        /// The licences of the given ids in one configuration (the server answers one licence a call).
        /// </summary>
        ConfigurationManagerDataTransferObject GetLicensesByLicenseIds(Guid[] licenseIds);

        /// <summary>
        /// Ends the session of the given token on the server.
        /// </summary>
        void Logout(string currentToken);

        /// <summary>
        /// Get device privacy masks by device ids
        /// </summary>
        /// <param name="deviceIds">Device ids</param>
        /// <returns>Device privacy masks</returns>
        ConfigurationManagerDataTransferObject GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds);

        /// <summary>
        /// Get device tracks by device ids
        /// </summary>
        /// <param name="deviceIds">Device ids</param>
        /// <returns>Device tracks</returns>
        ConfigurationManagerDataTransferObject GetDeviceTracksByDeviceIds(Guid[] deviceIds);

        /// <summary>
        /// Get hardware definition by hardware definition digest
        /// </summary>
        /// <param name="digest">Hardware definition digest</param>
        /// <returns>Hardware</returns>
        ConfigurationManagerDataTransferObject GetHardwareDefinitionByDigest(string digest);

        /// <summary>
        /// Get hardware by recorder identifier
        /// </summary>
        /// <param name="recorderId">Recorder identifier</param>
        /// <returns>Hardware</returns>
        ConfigurationManagerDataTransferObject GetHardwareByRecorderId(Guid recorderId);

        /// <summary>
        /// Get hardware by hardware id
        /// </summary>
        /// <param name="hardwareId">Hardware identifier</param>
        /// <returns>Hardware</returns>
        ConfigurationManagerDataTransferObject GetHardwareByHardwareId(Guid hardwareId);

        /// <summary>
        /// Get hardware by multiple hardware ids
        /// </summary>
        /// <param name="hardwareIds">Hardware identifiers</param>
        /// <returns>Hardware</returns>
        ConfigurationManagerDataTransferObject GetHardwareByHardwareIds(Guid[] hardwareIds);

        /// <summary>
        /// Get hardware by hosted hardware id
        /// </summary>
        /// <param name="hostedHardwareId">Hosted hardware id</param>
        /// <returns>Hardware</returns>
        ConfigurationManagerDataTransferObject GetHardwareByHostedHardwareId(int hostedHardwareId);

        /// <summary>
        /// Get hardware by device group identifier
        /// </summary>
        /// <param name="deviceGroupId">Device group identifier</param>
        /// <returns>Hardware</returns>
        ConfigurationManagerDataTransferObject GetHardwareByDeviceGroupId(Guid deviceGroupId);

        /// <summary>
        /// Get devices by hardware identifier
        /// </summary>
        /// <param name="hardwareId">Hardware identifier</param>
        /// <returns>Devices</returns>
        ConfigurationManagerDataTransferObject GetDevicesByHardwareId(Guid hardwareId);

        /// <summary>
        /// Get devices by recorder identifier
        /// </summary>
        /// <param name="recorderId">Recorder identifier</param>
        /// <returns>Devices</returns>
        ConfigurationManagerDataTransferObject GetDevicesByRecorderId(Guid recorderId);

        /// <summary>
        /// Get device by device identifier
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <returns>Device</returns>
        ConfigurationManagerDataTransferObject GetDeviceByDeviceId(Guid deviceId);

        /// <summary>
        /// Get devices by device identifiers
        /// </summary>
        /// <param name="deviceIds">Device identifiers</param>
        /// <returns>Devices</returns>
        ConfigurationManagerDataTransferObject GetDevicesByDeviceIds(Guid[] deviceIds);

        /// <summary>
        /// Get device group by device group identifier
        /// </summary>
        /// <param name="deviceGroupId">Device group identifier</param>
        /// <returns>Device group</returns>
        ConfigurationManagerDataTransferObject GetDeviceGroupByDeviceGroupId(Guid deviceGroupId);

        /// <summary>
        /// Get device group by parent device group identifier
        /// </summary>
        /// <param name="parentDeviceGroupId">Parent device group identifier</param>
        /// <returns>Device group</returns>
        ConfigurationManagerDataTransferObject GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId);

        /// <summary>
        /// Get device group member by device group identifier
        /// </summary>
        /// <param name="deviceGroupId">Device group identifier</param>
        /// <returns>Device group member</returns>
        ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId);

        /// <summary>
        /// Get device group member by device identifier
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <returns>Device group member</returns>
        ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceId(Guid deviceId);

        /// <summary>
        /// Get device recorder plugin by device id and recorder id
        /// </summary>
        /// <param name="recorderPluginId">Recorder plugin identifier</param>
        /// <param name="deviceId">Device identifier</param>
        ConfigurationManagerDataTransferObject GetDeviceRecorderPlugin(Guid recorderPluginId, Guid deviceId);

        /// <summary>
        /// Get device recorder plugins by recorder id
        /// </summary>
        /// <param name="recorderPluginId">Recorder plugin identifier</param>
        /// <param name="deviceIds">Device identifiers</param>
        /// <returns>Device recorder plugins</returns>
        ConfigurationManagerDataTransferObject GetDeviceRecorderPlugins(Guid recorderPluginId, Guid[] deviceIds);

        /// <summary>
        /// Get device recorder plugins by device id
        /// </summary>
        /// <param name="deviceId">Device identifier</param>
        /// <returns>Device recorder plugins</returns>
        ConfigurationManagerDataTransferObject GetDeviceRecorderPluginsByDeviceId(Guid deviceId);

        /// <summary>
        /// Get hosted hardware by ids
        /// </summary>
        /// <param name="hostedHardwareIds">Hosted hardware identifiers</param>
        /// <returns>Hosted hardware</returns>
        ConfigurationManagerDataTransferObject GetHostedHardwareByIds(int[] hostedHardwareIds);

        /// <summary>
        /// Get Hosting servers by ids
        /// </summary>
        /// <param name="hostingServerIds">Hosting server identifiers</param>
        /// <returns>Hosting servers</returns>
        ConfigurationManagerDataTransferObject GetHostingServersByIds(int[] hostingServerIds);

        /// <summary>
        /// Get configuration data set tables
        /// </summary>
        /// <param name="tableNames">Table names</param>
        /// <returns>Data set tables</returns>
        ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(string[] tableNames);

        /// <summary>
        /// Query all roles using the specified time profile for default time profile
        /// </summary>
        /// <param name="timeProfileId">TimeProfile id to search for</param>
        /// <returns>Roles that uses the specified time profile</returns>
        Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId);

        /// <summary>
        /// Query roles using the specified time profile for permissions
        /// </summary>
        /// <param name="timeProfileId">TimeProfile id to search for</param>
        /// <returns>Roles using the specified time profile</returns>
        Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId);

        /// <summary>
        /// Read the file
        /// </summary>
        /// <param name="fileName">File name with extension</param>
        /// <param name="index">Index in byte</param>
        /// <param name="count">Count in byte</param>
        /// <returns>File</returns>
        GetFileResult ReadFile(string fileName, long index, long count);

        /// <summary>
        /// Query hosted hardware ids that have not been added to the configuration ,yet
        /// </summary>
        /// <returns>Hosted hardware identifiers</returns>
        int[] QueryHostedHardwareIdsNotAdded();
    }

    /// <summary>
    /// This interface defines methods for creating server proxy managers
    /// </summary>
    public interface IServerProxyManagerFactory
    {
        /// <summary>
        /// Create new IServerProxyManager
        /// </summary>
        /// <param name="connectionInfo">Connection Info</param>
        /// <param name="tokenCache">Token cache</param>
        /// <returns>New IServerProxyManager</returns>
        IServerProxyManager CreateProxyUsingTokenCache(IConnectionInfo connectionInfo, ITokenCache tokenCache);

        /// <summary>
        /// Create new IServerProxyManager using LocalTokenCache
        /// </summary>
        /// <param name="connectionInfo">Connection Info</param>
        /// <returns>New IServerProxyManager</returns>
        IServerProxyManager CreateProxyUsingLocalTokenCache(IConnectionInfo connectionInfo);

        /// <summary>
        /// Create new IServerProxyManager using Legacy authentication
        /// </summary>
        /// <param name="connectionInfo">Connection Info</param>
        /// <returns>New IServerProxyManager</returns>
        IServerProxyManager CreateProxyUsingLegacyAuthentication(IConnectionInfo connectionInfo);
    }
}
