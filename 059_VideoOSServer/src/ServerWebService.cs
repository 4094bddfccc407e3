/*
 * Exposes the server's operations as a per-call service whose methods mostly hand their arguments
 * straight to the single server instance, reached through one of three of its interfaces. String
 * ids from callers become Guids on the way in, so a null or malformed id throws before any work
 * starts; ToGuid instead turns a null or empty optional id into Guid.Empty. Storage, file-system,
 * PTZ and upload operations instead build a command and pass it to ProcessOrFault, which runs it
 * through Process and turns unavailable, timed-out, error and failed responses into typed faults.
 * File-system calls add one more check in ProcessFileSystemOperation, so a caller either gets the
 * response type it casts to or a fault. No state is kept between calls; each one reaches the
 * shared server through Server.Instance.
 */
namespace VideoOS.Server
{
    using System;
    using System.Linq;
    using System.ServiceModel;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;
    using VideoOS.Common.Integration.Communication;
    using VideoOS.Common.Integration.Configuration;
    using VideoOS.Common.Integration.Security;
    using VideoOS.Licensing;
    using VideoOS.Management.Common;
    using VideoOS.Server.CommandHandler;
    using VideoOS.WebService.Common.ServerCommandService;
    using AviConfig = VideoOS.Common.Integration.AviConfig;
    using KeyValue = VideoOS.WebService.Common.ServerCommandService.KeyValue;

    /// <summary>
    /// The server's web service (http://localhost:{ServerPort}/ServerWebService), which the management
    /// web application calls: each operation runs on the server instance, through its management
    /// interfaces or as a command that the server's command handlers send on to a recording server.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal sealed class ServerWebService : IServerWebService
    {
        /// <summary>
        /// Current, Management and CommandApi each read Server.Instance on every access and differ
        /// only in the interface they expose, so whichever one a method uses, the call lands on the
        /// same object.
        /// </summary>
        private static Server Current => Server.Instance;

        private static IServerManagement Management => Server.Instance;

        private static IServerCommandAPI CommandApi => Server.Instance;

        public void ProcessPendingTasks(string recordingServerId) => Current.ProcessPendingTasks(recordingServerId);

        /// <summary>
        /// new Guid throws on a null or malformed id, so the caller gets an exception for that
        /// rather than false.
        /// </summary>
        public bool IsRecorderOnline(string recordingServerId) => Current.IsRecorderOnline(new Guid(recordingServerId));

        public bool VerifyRecordingStoragePath(string recordingServerId, string recordingStorageId, string path, bool newPath)
        {
            var command = new DatabaseOperationCommand();
            command.VerifyPath(new Guid(recordingServerId), new Guid(recordingStorageId), path, newPath);
            // Only a SuccessResponse counts as true. An ErrorResponse comes back as false instead
            // of a fault, because ProcessOrFault lets error responses through for
            // DatabaseOperationCommand; unavailable, timed-out and failed recorders still raise
            // their faults.
            return ProcessOrFault(command) is SuccessResponse;
        }

        public bool VerifyArchiveStoragePath(string recordingServerId, string archiveStorageId, string path, bool newPath)
        {
            var command = new DatabaseOperationCommand();
            command.VerifyNewArchivePath(new Guid(recordingServerId), new Guid(archiveStorageId), path, newPath);
            return ProcessOrFault(command) is SuccessResponse;
        }

        public bool VerifyStorageAndArchiveOnline(string recordingServerId, string deviceId, string recordingStorageId, string archiveStorageId)
        {
            // An id that is not given (null, as the web application passes for device and archive) is not checked.
            var command = new DatabaseOperationCommand();
            // The recording server id is required, since new Guid throws on null, while the other
            // three ids go through ToGuid and become Guid.Empty when null or empty.
            command.VerifyStorageAndArchiveOnline(new Guid(recordingServerId), ToGuid(deviceId), ToGuid(recordingStorageId), ToGuid(archiveStorageId));
            return ProcessOrFault(command) is SuccessResponse;
        }

        public string[] ReadDrivesOnRecorder(string recordingServerId)
        {
            var command = new ServerFileSystemOperationCommand();
            command.QueryRecorderDrives(new Guid(recordingServerId));
            // The cast runs only after ProcessFileSystemOperation has confirmed a successful
            // ServerFileSystemResponse; if that response is of another subtype, the cast throws
            // InvalidCastException.
            return ((ServerFileSystemResponseQueryDrives)ProcessFileSystemOperation(command)).Drives;
        }

        public string[] ReadDirectoriesOnRecorder(string recordingServerId, string path)
        {
            var command = new ServerFileSystemOperationCommand();
            command.QueryRecorderDirectories(new Guid(recordingServerId), path);
            return ((ServerFileSystemResponseQueryDirectories)ProcessFileSystemOperation(command)).Directories;
        }

        public void CreateDirectoryOnRecorder(string recordingServerId, string path)
        {
            var command = new ServerFileSystemOperationCommand();
            command.CreateRecorderDirectory(new Guid(recordingServerId), path);
            // The response is discarded, so success is shown only by the absence of a fault.
            ProcessFileSystemOperation(command);
        }

        public void TriggerUserDefinedEvent(string userDefinedEventId, BasicCallContextInfo basicCallContextInfo)
            => Current.EventTriggerNoSecurity(new Guid(userDefinedEventId), basicCallContextInfo);

        public void TriggerPluginEvent(Guid pluginEventId, bool isDeviceEvent, Guid sourceId, Guid[] metadataDeviceIds, Guid[] metadataDeviceGroupIds, string customData, BasicCallContextInfo basicCallContextInfo)
        {
            // Each entry is added only when its argument is non-null. Two device ids become one
            // string such as "id1,id2", each Guid in its default hyphenated form with no spaces,
            // while an empty array still adds the key with an empty string.
            var metadata = new VideoOS.Rules.Interfaces.EventMetaDataCollection();
            // The id lists stand under the names the contract gives them, comma separated.
            if (metadataDeviceIds != null)
                metadata.SetMetadataAsString("MetadataDeviceId", string.Join(",", metadataDeviceIds));
            if (metadataDeviceGroupIds != null)
                metadata.SetMetadataAsString("MetadataDeviceGroupId", string.Join(",", metadataDeviceGroupIds));
            if (customData != null)
                metadata.SetMetadataAsString(VideoOS.Rules.Interfaces.EventMetadataNames.CustomData, customData);
            Current.EventTriggerWithMetaDataNoSecurity(pluginEventId, isDeviceEvent, sourceId, metadata, basicCallContextInfo);
        }

        public void TriggerPluginEventBulk(PluginEventInfo[] pluginEvents, BasicCallContextInfo basicCallContextInfo)
        {
            // A null list is treated as empty, so nothing is triggered. Events are triggered one
            // at a time in array order, so an exception on one leaves the earlier ones already
            // triggered and the later ones not run.
            foreach (PluginEventInfo e in pluginEvents ?? Array.Empty<PluginEventInfo>())
                TriggerPluginEvent(e.PluginEventId, e.IsDeviceEvent, e.SourceId, e.MetadataDeviceIds, e.MetadataDeviceGroupIds, e.CustomData, basicCallContextInfo);
        }

        public void TriggerBuiltInEventForDevice(string eventId, string deviceId, DateTime time, BasicCallContextInfo basicCallContextInfo)
            => Current.TriggerBuiltInEventForDevice(new Guid(eventId), new Guid(deviceId), time, basicCallContextInfo);

        public string GetVmoServerName() => CommandApi.GetVmoServerName();

        public int GetVmoServerPort() => CommandApi.GetVmoServerPort();

        public int GetVmoServerSecurePort() => CommandApi.GetVmoServerSecurePort();

        public void UpdateLicense(byte[] license, string ownerXml, string sitesInformation)
        {
            try
            {
                Management.UpdateLicense(license, ownerXml, sitesInformation);
            }
            catch (LicenseException e)
            {
                // Only LicenseException is translated, and the fault carries its message, error
                // number and feature error number so the client can read the codes; any other
                // exception passes out unchanged.
                throw new FaultException<LicenseExceptionFault>(new LicenseExceptionFault(e.Message, e.ErrorNumber, e.FeatureErrorNumber), e.Message);
            }
        }

        public void QueueAutomaticActivation() => Management.QueueAutomaticActivation();

        /// <summary>
        /// A null last error is reported as 0.
        /// </summary>
        public int GetLastAutomaticActivationError() => Management.LastAutomaticActivationError?.ErrorNumber ?? 0;

        /// <summary>
        /// This is not a DatabaseOperationCommand, so an ErrorResponse becomes an
        /// ErrorResponseFault before the cast; any other non-fault response that is not a
        /// GetAbsolutePtzPositionResponse makes the cast throw.
        /// </summary>
        public GetAbsolutePtzPositionResponse GetAbsolutePtzPosition(string deviceId)
            => (GetAbsolutePtzPositionResponse)ProcessOrFault(GetAbsolutePtzPositionCommand.Create(new Guid(deviceId)));

        /// <summary>
        /// The response is returned without a cast, so the caller sees whatever non-fault response
        /// the handlers give, and an error response arrives as an ErrorResponseFault carrying its
        /// message and code.
        /// </summary>
        public ResponseBase UploadFileChunk(Guid transferId, byte[] chunkData, int offset, long fileSize, byte[] fileChecksum)
            => ProcessOrFault(new UploadFileChunkCommand(transferId, chunkData, offset, fileSize, fileChecksum));

        public void SendCommand(Guid proxyId, CommandBase command, BasicCallContextInfo basicCallContextInfo) => Management.SendCommand(proxyId, command, basicCallContextInfo);

        public ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout) => Management.GetResponses(proxyId, timeout);

        public void ReleaseGetResponses(Guid proxyId) => Management.ReleaseGetResponses(proxyId);

        public SecurityManagerDataTransferObject GetSecurityConfigurationDtoByRole(Guid roleId) => Management.GetSecurityConfigurationDtoByRole(roleId);

        public SecurityManagerDataTransferObject GetSecurityConfigurationDtoByTables(string[] tableNames) => Management.GetSecurityConfigurationDtoByTables(tableNames);

        public void RefreshIdentityCache() => Management.RefreshIdentityCache();

        public void Log(LogEntry logEntry) => Management.Log(logEntry);

        /// <summary>
        /// The whole array goes to the Log overload that takes an array, in one call.
        /// </summary>
        public void LogLogs(LogEntry[] logEntries) => Management.Log(logEntries);

        public LogQueryResult QueryLog(LogQuery logQuery) => Management.QueryLog(logQuery);

        public byte[] QueryLogExport(LogQuery logQuery, int codePage, System.Globalization.CultureInfo culture) => Management.QueryLogExport(logQuery, codePage, culture);

        public LogEntryField[] QueryLogFilter(LogFilter logFilter) => Management.QueryLogFilter(logFilter);

        public void LogServerChanged() => Management.LogServerChanged();

        public byte[] GetLicenseRequestFromConfiguration() => Management.GetLicenseRequestFromConfiguration();

        public string GetLicenseInformation() => Management.GetLicenseInformation();

        /// <summary>
        /// From here on, many configuration reads accept the call context the contract requires but
        /// do not pass it on, so their result depends only on the ids given.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetLicenseByLicenseId(Guid licenseId, BasicCallContextInfo basicCallContextInfo) => Management.GetLicenseByLicenseId(licenseId);

        public ConfigurationManagerDataTransferObject GetHardwareDefinitionByDigest(string digest, BasicCallContextInfo basicCallContextInfo) => Management.GetHardwareDefinitionByDigest(digest);

        public ConfigurationManagerDataTransferObject GetHardwareByRecorderId(Guid recorderId, BasicCallContextInfo basicCallContextInfo) => Management.GetHardwareByRecorderId(recorderId);

        public ConfigurationManagerDataTransferObject GetHardwareByHardwareId(Guid hardwareId, BasicCallContextInfo basicCallContextInfo) => Management.GetHardwareByHardwareId(hardwareId);

        public ConfigurationManagerDataTransferObject GetHardwareByHardwareIds(Guid[] hardwareIds, BasicCallContextInfo basicCallContextInfo) => Management.GetHardwareByHardwareIds(hardwareIds);

        public ConfigurationManagerDataTransferObject GetHardwareByHostedHardwareId(int hostedHardwareId, BasicCallContextInfo basicCallContextInfo) => Management.GetHardwareByHostedHardwareId(hostedHardwareId);

        public ConfigurationManagerDataTransferObject GetHardwareByDeviceGroupId(Guid deviceGroupId, BasicCallContextInfo basicCallContextInfo) => Management.GetHardwareByDeviceGroupId(deviceGroupId);

        public ConfigurationManagerDataTransferObject GetDevicesByHardwareId(Guid hardwareId, BasicCallContextInfo basicCallContextInfo) => Management.GetDevicesByHardwareId(hardwareId);

        public ConfigurationManagerDataTransferObject GetDevicesByRecorderId(Guid recorderId, BasicCallContextInfo basicCallContextInfo) => Management.GetDevicesByRecorderId(recorderId);

        public ConfigurationManagerDataTransferObject GetDeviceByDeviceId(Guid deviceId, BasicCallContextInfo basicCallContextInfo) => Management.GetDeviceByDeviceId(deviceId);

        public ConfigurationManagerDataTransferObject GetDevicesByDeviceIds(Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo) => Management.GetDevicesByDeviceIds(deviceIds);

        public ConfigurationManagerDataTransferObject GetDeviceGroupByDeviceGroupId(Guid deviceGroupId, BasicCallContextInfo basicCallContextInfo) => Management.GetDeviceGroupByDeviceGroupId(deviceGroupId);

        public ConfigurationManagerDataTransferObject GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId, BasicCallContextInfo basicCallContextInfo) => Management.GetDeviceGroupsByParentDeviceGroupId(parentDeviceGroupId);

        public ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId, BasicCallContextInfo basicCallContextInfo) => Management.GetDeviceGroupMembersByDeviceGroupId(deviceGroupId);

        public ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceId(Guid deviceId, BasicCallContextInfo basicCallContextInfo) => Management.GetDeviceGroupMembersByDeviceId(deviceId);

        public ConfigurationManagerDataTransferObject GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId, BasicCallContextInfo basicCallContextInfo) => Management.GetDeviceRecorderPlugin(recorderPluginID, deviceId);

        public ConfigurationManagerDataTransferObject GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo) => Management.GetDeviceRecorderPlugins(recorderPluginID, deviceIds);

        public ConfigurationManagerDataTransferObject GetDeviceRecorderPluginsByDeviceId(Guid deviceId, BasicCallContextInfo basicCallContextInfo) => Management.GetDeviceRecorderPluginsByDeviceId(deviceId);

        public ConfigurationManagerDataTransferObject GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo) => Management.GetDevicePrivacyMaskByDeviceIds(deviceIds);

        public ConfigurationManagerDataTransferObject GetDeviceTracksByDeviceIds(Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo) => Management.GetDeviceTracksByDeviceIds(deviceIds);

        public ConfigurationManagerDataTransferObject GetHostedHardwareByIds(int[] hostedHardwareIds, BasicCallContextInfo basicCallContextInfo) => Management.GetHostedHardwareByIds(hostedHardwareIds);

        public ConfigurationManagerDataTransferObject GetHostingServersByIds(int[] hostingServerIds, BasicCallContextInfo basicCallContextInfo) => Management.GetHostingServersByIds(hostingServerIds);

        public ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(string[] tableNames, BasicCallContextInfo basicCallContextInfo) => Management.GetConfigurationDataSetTables(tableNames);

        public Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId, BasicCallContextInfo basicCallContextInfo) => Management.QueryRolesForDefaultTimeProfile(timeProfileId);

        public Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId, BasicCallContextInfo basicCallContextInfo) => Management.QueryRolesForPermissionsWithTimeProfile(timeProfileId);

        /// <summary>
        /// The index and count pass through unchanged, and this call does not forward the context
        /// either.
        /// </summary>
        public GetFileResult ReadFile(string fileName, long index, long count, BasicCallContextInfo basicCallContextInfo) => Management.ReadFile(fileName, index, count);

        public int[] QueryHostedHardwareIdsNotAdded(BasicCallContextInfo basicCallContextInfo) => Management.QueryHostedHardwareIdsNotAdded();

        public string GetSystemInformationXml() => Management.GetSystemInformationXml();

        public string GetNavigationXml() => Management.GetNavigationXml();

        public AviConfig.AviCodec64[] GetInstalledCodecs() => Management.GetInstalledCodecs();

        public string SendMail(MailGeneratorData mailGeneratorData) => Management.SendMail(mailGeneratorData);

        public void FireCustomEvent(string eventName, string eventData, BasicCallContextInfo basicCallContextInfo) => Management.FireCustomEvent(eventName, eventData, basicCallContextInfo);

        /// <summary>
        /// Only the token is passed on; the call context is dropped.
        /// </summary>
        public UserInfo GetUserInfo(string token, BasicCallContextInfo basicCallContextInfo) => CommandApi.GetUserInfo(token);

        public Identity GetUserIdentity(string token) => CommandApi.GetUserIdentity(token);

        public void EventTriggerWithMetadata(string token, Guid eventId, KeyValue[] metadata, BasicCallContextInfo basicCallContextInfo) => CommandApi.EventTriggerWithMetadata(token, eventId, metadata, basicCallContextInfo);

        public void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, BasicCallContextInfo basicCallContextInfo) => CommandApi.MatrixMonitorActivateCamera(matrixMonitorId, deviceId, basicCallContextInfo);

        public System.Collections.DictionaryEntry[] GetVmoServicesList(BasicCallContextInfo basicCallContextInfo) => CommandApi.GetVmoServicesList();

        /// <summary>
        /// This reaches the server through a fourth interface by casting Server.Instance, which
        /// throws InvalidCastException if the instance does not implement it; the out values are
        /// whatever the server sets.
        /// </summary>
        public void ValidateToken(string token, string userHostAddress, out string tokenUserName, out string tokenPassword)
            => ((IServerEnterpriseServerConnector)Server.Instance).ValidateToken(token, userHostAddress, out tokenUserName, out tokenPassword);

        public void ServerRegistrationChanged() => Management.ServerRegistrationChanged();

        public void DrarivelItemPositionChanged(string fqid, string newPosition) => Management.DrarivelItemPositionChanged(fqid, newPosition);

        public void DrarivelItemChanged(string fqid, int changeType) => Management.DrarivelItemChanged(fqid, changeType);

        /// <summary>
        /// Only null and "" map to Guid.Empty; a string of spaces or any malformed text still makes
        /// new Guid throw a FormatException.
        /// </summary>
        private static Guid ToGuid(string id) => string.IsNullOrEmpty(id) ? Guid.Empty : new Guid(id);

        /// <summary>
        /// Runs a command through the server's command handlers and waits for its one response
        /// (the handlers that go to a recording server answer within ten minutes).
        /// </summary>
        private static ResponseBase Process(CommandBase command, ICallContextInfo callContextInfo)
        {
            // The lambda that ResponseCollector wraps writes each delivered response into this
            // local, so a later delivery overwrites an earlier one and the last one before the
            // wait ends is returned.
            ResponseBase result = null;
            var sink = new AsyncResponseSink(new ResponseCollector(r => result = r));
            sink.ProcessSync(command, callContextInfo);
            // The eleven-minute wait is longer than the ten minutes the summary gives the
            // handlers. Any wait result other than WaitOk discards result and returns a new
            // TimeoutResponse, which ProcessOrFault turns into the timeout fault. If the wait
            // succeeds with nothing delivered, null is returned.
            return sink.WaitForResponses(TimeSpan.FromMinutes(11), true) == WaitResult.WaitOk ? result : new TimeoutResponse();
        }

        /// <summary>
        /// A recording server that is unavailable, does not answer in time or fails the operation
        /// is told as the faults the contract names; an error response as its message and code
        /// (the file upload's codes 0-5, which the web application tells apart).
        /// </summary>
        private static ResponseBase ProcessOrFault(CommandBase command)
        {
            // Every command run here carries the context from
            // CreateServerServiceCallContextUserInfo rather than any context the web caller
            // supplied.
            ResponseBase response = Process(command, Current.CreateServerServiceCallContextUserInfo());
            // Cases are tested top to bottom, so a response is translated by the first type it
            // matches. An ErrorResponse from a DatabaseOperationCommand skips its guarded case and
            // is returned unless a later case matches it. A null response, or one of any other
            // type, matches nothing and is returned unchanged.
            switch (response)
            {
                case RecorderUnavailableResponse _:
                case RecorderNotFoundResponse _:
                    throw new FaultException<RecordingServerUnavailableFault>(new RecordingServerUnavailableFault());
                case TimeoutResponse _:
                    throw new FaultException<RecordingServerCommunicationTimeoutFault>(new RecordingServerCommunicationTimeoutFault());
                case ErrorResponse error when !(command is DatabaseOperationCommand):
                    throw new FaultException<ErrorResponseFault>(new ErrorResponseFault(error.Message, error.ErrorCode), error.Message);
                case FailResponse _:
                case RecorderNotSupportedResponse _:
                    throw new FaultException<RecordingServerOperationFailedFault>(new RecordingServerOperationFailedFault());
            }
            return response;
        }

        private static ServerFileSystemResponse ProcessFileSystemOperation(ServerFileSystemOperationCommand command)
        {
            var response = ProcessOrFault(command) as ServerFileSystemResponse;
            // A null here covers both a null response and one that the as-cast rejects because it
            // does not derive from ServerFileSystemResponse. Both become an operation-failed
            // fault, as does any status other than Success.
            if (response == null || response.Status != ServerFileSystemResponseStatus.Success)
                throw new FaultException<RecordingServerOperationFailedFault>(new RecordingServerOperationFailedFault());
            return response;
        }

        /// <summary>
        /// Adapts the response handler interface to a delegate so that Process can capture the
        /// response in a local variable; the command argument passed with each response is ignored.
        /// </summary>
        private sealed class ResponseCollector : IResponseHandler
        {
            private readonly Action<ResponseBase> _handle;

            public ResponseCollector(Action<ResponseBase> handle)
            {
                _handle = handle;
            }

            public void HandleResponse(CommandBase command, ResponseBase response) => _handle(response);
        }
    }
}
