/*
 * Forwards each operation of IServerWebService to the WCF channel that ClientBase builds from the
 * binding and endpoint address given to the constructor. Every method is one synchronous remote
 * call, and its result, out values and faults come straight from the service. The client keeps no
 * state of its own beyond that channel. SendCommand, GetResponses and ReleaseGetResponses are tied
 * together only by taking the same proxy id. Service faults reach the caller as FaultException or
 * CommunicationException, and timeouts as TimeoutException.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Server;
using VideoOS.Server.CommandHandler;
using VideoOS.WebService.Common.ServerCommandService;
using AviConfig = VideoOS.Common.Integration.AviConfig;
using KeyValue = VideoOS.WebService.Common.ServerCommandService.KeyValue;

namespace VideoOS.Server.Webservice.Shared
{
    /// <summary>
    /// The WCF client of the server service's web service (<see cref="IServerWebService"/>, the contract
    /// that the management engine hosts): each operation is sent over the client's channel.
    /// </summary>
    public class ServerWebServiceClient : ClientBase<IServerWebService>, IServerWebService
    {
        /// <summary>
        /// No connection is made here; ClientBase creates and opens the channel on the first call
        /// through Channel. The caller owns the instance and should Close it when done, or Abort it
        /// once it has faulted, because Dispose calls Close and Close on a faulted channel throws.
        /// The binding's SendTimeout bounds every call below.
        /// </summary>
        public ServerWebServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Every method follows the same pattern. Arguments are serialized as given, null strings
        /// and arrays included, and the reply or fault is handed back unchanged, with no retry and
        /// no checking on this side.
        /// </summary>
        public void ProcessPendingTasks(string recordingServerId) { Channel.ProcessPendingTasks(recordingServerId); }
        public bool IsRecorderOnline(string recordingServerId) { return Channel.IsRecorderOnline(recordingServerId); }
        /// <summary>
        /// All four values, newPath included, go to the service untouched; this client does no path
        /// checking of its own.
        /// </summary>
        public bool VerifyRecordingStoragePath(string recordingServerId, string recordingStorageId, string path, bool newPath) { return Channel.VerifyRecordingStoragePath(recordingServerId, recordingStorageId, path, newPath); }
        public bool VerifyArchiveStoragePath(string recordingServerId, string archiveStorageId, string path, bool newPath) { return Channel.VerifyArchiveStoragePath(recordingServerId, archiveStorageId, path, newPath); }
        public bool VerifyStorageAndArchiveOnline(string recordingServerId, string deviceId, string recordingStorageId, string archiveStorageId) { return Channel.VerifyStorageAndArchiveOnline(recordingServerId, deviceId, recordingStorageId, archiveStorageId); }
        /// <summary>
        /// Drive and directory lists come back as plain string arrays in the order the service
        /// sends them, and an empty array or null reaches the caller as received.
        /// </summary>
        public string[] ReadDrivesOnRecorder(string recordingServerId) { return Channel.ReadDrivesOnRecorder(recordingServerId); }
        public string[] ReadDirectoriesOnRecorder(string recordingServerId, string path) { return Channel.ReadDirectoriesOnRecorder(recordingServerId, path); }
        public void CreateDirectoryOnRecorder(string recordingServerId, string path) { Channel.CreateDirectoryOnRecorder(recordingServerId, path); }
        public void TriggerUserDefinedEvent(string userDefinedEventId, BasicCallContextInfo basicCallContextInfo) { Channel.TriggerUserDefinedEvent(userDefinedEventId, basicCallContextInfo); }
        /// <summary>
        /// The device and device-group id arrays and customData go out exactly as given. The bulk
        /// form on the next line sends many PluginEventInfo items in one message, so it costs one
        /// round trip however many events it carries. A large batch must still fit the binding's
        /// message size quota.
        /// </summary>
        public void TriggerPluginEvent(Guid pluginEventId, bool isDeviceEvent, Guid sourceId, Guid[] metadataDeviceIds, Guid[] metadataDeviceGroupIds, string customData, BasicCallContextInfo basicCallContextInfo) { Channel.TriggerPluginEvent(pluginEventId, isDeviceEvent, sourceId, metadataDeviceIds, metadataDeviceGroupIds, customData, basicCallContextInfo); }
        public void TriggerPluginEventBulk(PluginEventInfo[] pluginEvents, BasicCallContextInfo basicCallContextInfo) { Channel.TriggerPluginEventBulk(pluginEvents, basicCallContextInfo); }
        /// <summary>
        /// time is sent as a DateTime with its Kind, which the data contract serializer carries
        /// along. A local time and a UTC time with the same clock value therefore arrive as
        /// different values, so choose the Kind on purpose.
        /// </summary>
        public void TriggerBuiltInEventForDevice(string eventId, string deviceId, DateTime time, BasicCallContextInfo basicCallContextInfo) { Channel.TriggerBuiltInEventForDevice(eventId, deviceId, time, basicCallContextInfo); }
        public string GetVmoServerName() { return Channel.GetVmoServerName(); }
        public int GetVmoServerPort() { return Channel.GetVmoServerPort(); }
        public int GetVmoServerSecurePort() { return Channel.GetVmoServerSecurePort(); }
        /// <summary>
        /// The license bytes, owner XML and sites string travel together in one message rather than
        /// in three calls.
        /// </summary>
        public void UpdateLicense(byte[] license, string ownerXml, string sitesInformation) { Channel.UpdateLicense(license, ownerXml, sitesInformation); }
        /// <summary>
        /// QueueAutomaticActivation returns nothing, so any error can be read only by a second,
        /// later round trip through GetLastAutomaticActivationError.
        /// </summary>
        public void QueueAutomaticActivation() { Channel.QueueAutomaticActivation(); }
        public int GetLastAutomaticActivationError() { return Channel.GetLastAutomaticActivationError(); }
        public GetAbsolutePtzPositionResponse GetAbsolutePtzPosition(string deviceId) { return Channel.GetAbsolutePtzPosition(deviceId); }
        /// <summary>
        /// Each chunk names its transfer by transferId and carries its own offset, the total
        /// fileSize and the file checksum. Nothing here splits a file, tracks offsets or checks the
        /// checksum; the caller supplies all of it on every call.
        /// </summary>
        public ResponseBase UploadFileChunk(Guid transferId, byte[] chunkData, int offset, long fileSize, byte[] fileChecksum) { return Channel.UploadFileChunk(transferId, chunkData, offset, fileSize, fileChecksum); }
        public void SendCommand(Guid proxyId, CommandBase command, BasicCallContextInfo basicCallContextInfo) { Channel.SendCommand(proxyId, command, basicCallContextInfo); }
        /// <summary>
        /// timeout is sent to the service as a value, but the client call itself ends when the
        /// binding's SendTimeout runs out. A timeout longer than that gives a TimeoutException on
        /// this side before the service replies.
        /// </summary>
        public ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout) { return Channel.GetResponses(proxyId, timeout); }
        public void ReleaseGetResponses(Guid proxyId) { Channel.ReleaseGetResponses(proxyId); }
        /// <summary>
        /// The security DTO can be requested by one role id or by a set of table names; both forms
        /// return the same transfer type.
        /// </summary>
        public SecurityManagerDataTransferObject GetSecurityConfigurationDtoByRole(Guid roleId) { return Channel.GetSecurityConfigurationDtoByRole(roleId); }
        public SecurityManagerDataTransferObject GetSecurityConfigurationDtoByTables(string[] tableNames) { return Channel.GetSecurityConfigurationDtoByTables(tableNames); }
        public void RefreshIdentityCache() { Channel.RefreshIdentityCache(); }
        /// <summary>
        /// Log sends one entry per round trip. LogLogs sends the whole array in one message, which
        /// is cheaper for many entries as long as the array fits the binding's message size quota.
        /// </summary>
        public void Log(LogEntry logEntry) { Channel.Log(logEntry); }
        public void LogLogs(LogEntry[] logEntries) { Channel.LogLogs(logEntries); }
        public LogQueryResult QueryLog(LogQuery logQuery) { return Channel.QueryLog(logQuery); }
        /// <summary>
        /// codePage and culture are sent along with the query. The export comes back as raw bytes,
        /// and this client does no decoding.
        /// </summary>
        public byte[] QueryLogExport(LogQuery logQuery, int codePage, System.Globalization.CultureInfo culture) { return Channel.QueryLogExport(logQuery, codePage, culture); }
        public LogEntryField[] QueryLogFilter(LogFilter logFilter) { return Channel.QueryLogFilter(logFilter); }
        public void LogServerChanged() { Channel.LogServerChanged(); }
        public byte[] GetLicenseRequestFromConfiguration() { return Channel.GetLicenseRequestFromConfiguration(); }
        public string GetLicenseInformation() { return Channel.GetLicenseInformation(); }
        /// <summary>
        /// The Get... lookups that follow differ only in the key they send: one Guid, a Guid array,
        /// an int id, an int array, a digest string or table names. Each returns a
        /// ConfigurationManagerDataTransferObject in one round trip, so fetching by an id array
        /// takes one call where looping over single ids takes many.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetLicenseByLicenseId(Guid licenseId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetLicenseByLicenseId(licenseId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetHardwareDefinitionByDigest(string digest, BasicCallContextInfo basicCallContextInfo) { return Channel.GetHardwareDefinitionByDigest(digest, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetHardwareByRecorderId(Guid recorderId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetHardwareByRecorderId(recorderId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetHardwareByHardwareId(Guid hardwareId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetHardwareByHardwareId(hardwareId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetHardwareByHardwareIds(Guid[] hardwareIds, BasicCallContextInfo basicCallContextInfo) { return Channel.GetHardwareByHardwareIds(hardwareIds, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetHardwareByHostedHardwareId(int hostedHardwareId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetHardwareByHostedHardwareId(hostedHardwareId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetHardwareByDeviceGroupId(Guid deviceGroupId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetHardwareByDeviceGroupId(deviceGroupId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDevicesByHardwareId(Guid hardwareId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDevicesByHardwareId(hardwareId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDevicesByRecorderId(Guid recorderId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDevicesByRecorderId(recorderId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDeviceByDeviceId(Guid deviceId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDeviceByDeviceId(deviceId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDevicesByDeviceIds(Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDevicesByDeviceIds(deviceIds, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDeviceGroupByDeviceGroupId(Guid deviceGroupId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDeviceGroupByDeviceGroupId(deviceGroupId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDeviceGroupsByParentDeviceGroupId(parentDeviceGroupId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDeviceGroupMembersByDeviceGroupId(deviceGroupId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceId(Guid deviceId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDeviceGroupMembersByDeviceId(deviceId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDeviceRecorderPlugin(recorderPluginID, deviceId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDeviceRecorderPlugins(recorderPluginID, deviceIds, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDeviceRecorderPluginsByDeviceId(Guid deviceId, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDeviceRecorderPluginsByDeviceId(deviceId, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDevicePrivacyMaskByDeviceIds(deviceIds, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetDeviceTracksByDeviceIds(Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo) { return Channel.GetDeviceTracksByDeviceIds(deviceIds, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetHostedHardwareByIds(int[] hostedHardwareIds, BasicCallContextInfo basicCallContextInfo) { return Channel.GetHostedHardwareByIds(hostedHardwareIds, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetHostingServersByIds(int[] hostingServerIds, BasicCallContextInfo basicCallContextInfo) { return Channel.GetHostingServersByIds(hostingServerIds, basicCallContextInfo); }
        public ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(string[] tableNames, BasicCallContextInfo basicCallContextInfo) { return Channel.GetConfigurationDataSetTables(tableNames, basicCallContextInfo); }
        public Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId, BasicCallContextInfo basicCallContextInfo) { return Channel.QueryRolesForDefaultTimeProfile(timeProfileId, basicCallContextInfo); }
        public Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId, BasicCallContextInfo basicCallContextInfo) { return Channel.QueryRolesForPermissionsWithTimeProfile(timeProfileId, basicCallContextInfo); }
        /// <summary>
        /// index and count are longs sent as given. This client neither splits nor limits the
        /// range, so the requested range comes back in one reply, which must fit the binding's
        /// message size quota.
        /// </summary>
        public GetFileResult ReadFile(string fileName, long index, long count, BasicCallContextInfo basicCallContextInfo) { return Channel.ReadFile(fileName, index, count, basicCallContextInfo); }
        public int[] QueryHostedHardwareIdsNotAdded(BasicCallContextInfo basicCallContextInfo) { return Channel.QueryHostedHardwareIdsNotAdded(basicCallContextInfo); }
        public string GetSystemInformationXml() { return Channel.GetSystemInformationXml(); }
        public string GetNavigationXml() { return Channel.GetNavigationXml(); }
        public AviConfig.AviCodec64[] GetInstalledCodecs() { return Channel.GetInstalledCodecs(); }
        public string SendMail(MailGeneratorData mailGeneratorData) { return Channel.SendMail(mailGeneratorData); }
        public void FireCustomEvent(string eventName, string eventData, BasicCallContextInfo basicCallContextInfo) { Channel.FireCustomEvent(eventName, eventData, basicCallContextInfo); }
        /// <summary>
        /// The token travels in the message as plain data, so how it is protected in transit
        /// depends only on the binding's security mode. The same holds for GetUserIdentity and
        /// EventTriggerWithMetadata.
        /// </summary>
        public UserInfo GetUserInfo(string token, BasicCallContextInfo basicCallContextInfo) { return Channel.GetUserInfo(token, basicCallContextInfo); }
        public Identity GetUserIdentity(string token) { return Channel.GetUserIdentity(token); }
        public void EventTriggerWithMetadata(string token, Guid eventId, KeyValue[] metadata, BasicCallContextInfo basicCallContextInfo) { Channel.EventTriggerWithMetadata(token, eventId, metadata, basicCallContextInfo); }
        public void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, BasicCallContextInfo basicCallContextInfo) { Channel.MatrixMonitorActivateCamera(matrixMonitorId, deviceId, basicCallContextInfo); }
        public System.Collections.DictionaryEntry[] GetVmoServicesList(BasicCallContextInfo basicCallContextInfo) { return Channel.GetVmoServicesList(basicCallContextInfo); }
        /// <summary>
        /// The two out values are filled from the reply, so they are set only when the call returns
        /// normally; if it throws, no value from the service reaches them.
        /// </summary>
        public void ValidateToken(string token, string userHostAddress, out string tokenUserName, out string tokenPassword) { Channel.ValidateToken(token, userHostAddress, out tokenUserName, out tokenPassword); }
        public void ServerRegistrationChanged() { Channel.ServerRegistrationChanged(); }
        /// <summary>
        /// fqid, newPosition and changeType are sent as given; this client neither parses nor
        /// checks them.
        /// </summary>
        public void DrarivelItemPositionChanged(string fqid, string newPosition) { Channel.DrarivelItemPositionChanged(fqid, newPosition); }
        public void DrarivelItemChanged(string fqid, int changeType) { Channel.DrarivelItemChanged(fqid, changeType); }
    }
}
