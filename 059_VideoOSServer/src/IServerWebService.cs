namespace VideoOS.Server
{
    using System;
    using System.Net.Security;
    using System.ServiceModel;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;
    using VideoOS.Common.Integration.Communication;
    using VideoOS.Common.Integration.Configuration;
    using VideoOS.Common.Integration.Security;
    using VideoOS.Management.Common;
    using VideoOS.Server.CommandHandler;
    using VideoOS.WebService.Common.ServerCommandService;
    using AviConfig = VideoOS.Common.Integration.AviConfig;
    using KeyValue = VideoOS.WebService.Common.ServerCommandService.KeyValue;

    /// <summary>
    /// Represents a contract for external communication with the server.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.videoos/ServerWebService/2012/11/01")]
    public interface IServerWebService
    {
        #region Methods

        /// <summary>
        /// Processes the pending tasks.
        /// </summary>
        /// <param name="recordingServerId">The recording server id.</param>
        [OperationContract]
        void ProcessPendingTasks(string recordingServerId);

        /// <summary>
        /// Check if the recorder is online.
        /// </summary>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <returns>True if recorder if found and online.</returns>
        [OperationContract]
        bool IsRecorderOnline(string recordingServerId);

        /// <summary>
        /// Verifies the recording storage path.
        /// </summary>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <param name="recordingStorageId">The recording storage id.</param>
        /// <param name="path">The path.</param>
        /// <param name="newPath">if set to <c>true</c> [new path].</param>
        /// <returns>True if successful write and read.</returns>
        [OperationContract]
        [FaultContract(typeof(RecordingServerUnavailableFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(RecordingServerCommunicationTimeoutFault), ProtectionLevel = ProtectionLevel.None)]
        bool VerifyRecordingStoragePath(string recordingServerId, string recordingStorageId, string path, bool newPath);
        /// <summary>
        /// Verifies the archiving storage path.
        /// </summary>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <param name="archiveStorageId">The recording storage id.</param>
        /// <param name="path">The path.</param>
        /// <param name="newPath">if set to <c>true</c> [new path].</param>
        /// <returns>True if successful write and read.</returns>
        [OperationContract]
        [FaultContract(typeof(RecordingServerUnavailableFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(RecordingServerCommunicationTimeoutFault), ProtectionLevel = ProtectionLevel.None)]
        bool VerifyArchiveStoragePath(string recordingServerId, string archiveStorageId, string path, bool newPath);

        /// <summary>
        /// Verifies if the storage and archive are online.
        /// </summary>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="recordingStorageId">The recording storage id.</param>
        /// <param name="archiveStorageId">The archive storage id.</param>
        /// <returns>Returns true if storage and archive is online.</returns>
        [OperationContract]
        [FaultContract(typeof(RecordingServerUnavailableFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(RecordingServerCommunicationTimeoutFault), ProtectionLevel = ProtectionLevel.None)]
        bool VerifyStorageAndArchiveOnline(string recordingServerId, string deviceId, string recordingStorageId, string archiveStorageId);

        /// <summary>
        /// Read drives on recorder.
        /// </summary>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <returns>return content of drives on the recorder.</returns>
        [OperationContract]
        [FaultContract(typeof(RecordingServerUnavailableFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(RecordingServerCommunicationTimeoutFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(RecordingServerOperationFailedFault), ProtectionLevel = ProtectionLevel.None)]
        string[] ReadDrivesOnRecorder(string recordingServerId);

        /// <summary>
        /// Reads a list of subdirectories in the specified catalog on the recorder.
        /// </summary>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <param name="path">The absolute path to the catalog.</param>
        /// <returns>The list of subdirectories</returns>
        [OperationContract]
        [FaultContract(typeof(RecordingServerUnavailableFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(RecordingServerCommunicationTimeoutFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(RecordingServerOperationFailedFault), ProtectionLevel = ProtectionLevel.None)]
        string[] ReadDirectoriesOnRecorder(string recordingServerId, string path);

        /// <summary>
        /// Creates the directory on recorder.
        /// </summary>
        /// <param name="recordingServerId">The recording server id.</param>
        /// <param name="path">The path.</param>
        [OperationContract]
        [FaultContract(typeof(RecordingServerUnavailableFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(RecordingServerCommunicationTimeoutFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(RecordingServerOperationFailedFault), ProtectionLevel = ProtectionLevel.None)]
        void CreateDirectoryOnRecorder(string recordingServerId, string path);

        /// <summary>
        /// Triggers the user defined event.
        /// </summary>
        /// <param name="userDefinedEventId">The user defined event id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        [OperationContract]
        void TriggerUserDefinedEvent(string userDefinedEventId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Triggers the plugin event.
        /// </summary>
        /// <param name="pluginEventId">The plugin event id.</param>
        /// <param name="isDeviceEvent">If set to <c>true</c> the event is a device event; otherwise it is a source event.</param>
        /// <param name="sourceId">The source id.</param>
        /// <param name="metadataDeviceIds">The metadata device ids (stored in MetadataDeviceId list).</param>
        /// <param name="metadataDeviceGroupIds">The metadata device group ids (stored in MetadataDeviceGroupId list).</param>
        /// <param name="customData">The custom data.</param>
        /// <param name="basicCallContextInfo">The basic call context info.</param>
        [OperationContract]
        void TriggerPluginEvent(Guid pluginEventId, bool isDeviceEvent, Guid sourceId, Guid[] metadataDeviceIds, Guid[] metadataDeviceGroupIds, string customData, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Triggers the plugin event.
        /// </summary>
        /// <param name="pluginEvents">The plugin event info</param>
        /// <param name="basicCallContextInfo">The basic call context info.</param>
        [OperationContract]
        void TriggerPluginEventBulk(PluginEventInfo[] pluginEvents, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Triggers a built-in event.
        /// </summary>
        /// <param name="eventId">The event id of the built-in event.</param>
        /// <param name="deviceId">The device associated with the event.</param>
        /// <param name="time">The time of the event.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        [OperationContract]
        void TriggerBuiltInEventForDevice(string eventId, string deviceId, DateTime time, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the VMO server name if installed.
        /// </summary>
        /// <returns>The name of the VMO server, null if the VMO server is not installed.</returns>
        [OperationContract]
        string GetVmoServerName();

        /// <summary>
        /// Gets the VMO server port if installed.
        /// </summary>
        /// <returns>The port of the VMO server, -1 if the VMO server is not installed.</returns>
        [OperationContract]
        int GetVmoServerPort();

        /// <summary>
        /// Gets the VMO server secure port if installed.
        /// </summary>
        /// <returns>The port of the VMO server, -1 if the VMO server is not installed.</returns>
        [OperationContract]
        int GetVmoServerSecurePort();

        /// <summary>
        /// Updates the license with the provided update.
        /// </summary>
        /// <param name="license">The SLC license.</param>
        /// <param name="ownerXml">The owner data as xml.</param>
        /// <param name="sitesInformation">Data of all the licensing sites as Xml.</param>
        [OperationContract]
        [FaultContract(typeof(LicenseExceptionFault), ProtectionLevel = ProtectionLevel.None)]
        void UpdateLicense(byte[] license, string ownerXml, string sitesInformation);

        /// <summary>
        /// Queues the automatic activation.
        /// </summary>
        [OperationContract]
        void QueueAutomaticActivation();

        /// <summary>
        /// Gets the last automatic activation error.
        /// </summary>
        /// <returns>The Id of the last automatic activation error.</returns>
        [OperationContract]
        int GetLastAutomaticActivationError();

        /// <summary>
        /// Gets the absolute ptz position of a PTZ camera
        /// </summary>
        /// <param name="deviceId">the device id of the camera</param>
        /// <returns>the response from the camera</returns>
        [OperationContract]
        [FaultContract(typeof(RecordingServerUnavailableFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(RecordingServerCommunicationTimeoutFault), ProtectionLevel = ProtectionLevel.None)]
        [FaultContract(typeof(ErrorResponseFault), ProtectionLevel = ProtectionLevel.None)]
        GetAbsolutePtzPositionResponse GetAbsolutePtzPosition(string deviceId);

        /// <summary>
        /// Uploads a file (or part of a file) to the server (recorder).
        /// This has the same functionality as the file based file transfer but all work
        /// is performed through the Server component rather than the Recorder.
        /// This is intended as a workaround for problems that are not always easy to
        /// solve in the Recorder communication modules.
        /// </summary>
        /// <param name="transferId">The id of the file transfer (the id is generated by the client)</param>
        /// <param name="chunkData">The binary chunk data to upload in this chunk</param>
        /// <param name="offset">The offset in the file where this data chunk should be written</param>
        /// <param name="fileSize">The size of the file the client wants to upload</param>
        /// <param name="fileChecksum">The checksum of the file the client wants to upload</param>
        /// <returns>The response indicating success or failure</returns>
        [OperationContract]
        [FaultContract(typeof(ErrorResponseFault), ProtectionLevel = ProtectionLevel.None)]
        ResponseBase UploadFileChunk(Guid transferId, byte[] chunkData, int offset, long fileSize, byte[] fileChecksum);

        /// <summary>
        /// Sends a command to the Server.
        /// </summary>
        /// <param name="proxyId">The id of the source of the command.</param>
        /// <param name="command">The command to send.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        [OperationContract]
        void SendCommand(Guid proxyId, CommandBase command, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the responses available for the proxyId.
        /// </summary>
        /// <param name="proxyId">The id of the source of the command.</param>
        /// <param name="timeout">The maximum timespan to wait for a response.</param>
        /// <returns>The responses available for the proxyId.</returns>
        [OperationContract]
        ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout);

        /// <summary>
        /// Releases the get responses.
        /// </summary>
        /// <param name="proxyId">The proxy id.</param>
        [OperationContract]
        void ReleaseGetResponses(Guid proxyId);

        /// <summary>
        /// Gets the security configuration (roles, users and clients) with members for a specific role.
        /// </summary>
        /// <param name="roleId">Id of a role, in case selecting members of the role.</param>
        /// <returns>An object containing the security configuration.</returns>
        [OperationContract]
        SecurityManagerDataTransferObject GetSecurityConfigurationDtoByRole(Guid roleId);

        /// <summary>
        /// Gets the security configuration for the specified tables.
        /// </summary>
        /// <param name="tableNames">The table names to get securityconfiguration from.</param>
        /// <returns>An object containing the security configuration.</returns>
        [OperationContract]
        SecurityManagerDataTransferObject GetSecurityConfigurationDtoByTables(string[] tableNames);

        /// <summary>
        /// Refresh the identity cache. If there have been modifications directly in the identity database which will not be replicated properly, then this function should be called subsequently.
        /// </summary>
        [OperationContract]
        void RefreshIdentityCache();

        /// <summary>
        /// Logs the specified entry.
        /// </summary>
        /// <param name="logEntry">The log entry.</param>
        [OperationContract]
        void Log(LogEntry logEntry);

        /// <summary>
        /// Logs the specified array of log entries.
        /// </summary>
        /// <param name="logEntries">The log entries.</param>
        [OperationContract]
        void LogLogs(LogEntry[] logEntries);

        /// <summary>
        /// Queries the log.
        /// </summary>
        /// <param name="logQuery">The log query.</param>
        [OperationContract]
        LogQueryResult QueryLog(LogQuery logQuery);

        /// <summary>
        /// Queries the log for export.
        /// </summary>
        /// <param name="logQuery">The log query.</param>
        /// <param name="codePage">The code page.</param>
        /// <param name="culture">The culture.</param>
        [OperationContract]
        byte[] QueryLogExport(LogQuery logQuery, int codePage, System.Globalization.CultureInfo culture);

        /// <summary>
        /// Queries the log filter.
        /// </summary>
        /// <param name="logFilter">The log filter.</param>
        [OperationContract]
        LogEntryField[] QueryLogFilter(LogFilter logFilter);

        /// <summary>
        /// Logs the server changed.
        /// </summary>
        [OperationContract]
        void LogServerChanged();

        /// <summary>
        /// Gets the request for license from configuration.
        /// </summary>
        /// <returns>License request or null if not supported.</returns>
        [OperationContract]
        byte[] GetLicenseRequestFromConfiguration();

        /// <summary>
        /// Gets the license information as formatted Xml.
        /// </summary>
        /// <returns>License information.</returns>
        [OperationContract]
        string GetLicenseInformation();

        /// <summary>
        /// Gets the license by the specified license id.
        /// </summary>
        /// <param name="licenseId">The license id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with license.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetLicenseByLicenseId(Guid licenseId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the hardware definition by the specified digest value.
        /// </summary>
        /// <param name="digest">The digest.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with a hardware definition.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetHardwareDefinitionByDigest(string digest, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the hardware by the specified recorder id.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with hardware.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetHardwareByRecorderId(Guid recorderId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the hardware by the specified hardware id.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with hardware.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetHardwareByHardwareId(Guid hardwareId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the hardware by the specified hardware ids.
        /// </summary>
        /// <param name="hardwareIds">The hardware ids.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with hardware.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetHardwareByHardwareIds(Guid[] hardwareIds, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the hardware by the specified hardware in host ids.
        /// </summary>
        /// <param name="hostedHardwareId">hostedhw hardware id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with hardware.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetHardwareByHostedHardwareId(int hostedHardwareId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the hardware by device group id.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with hardware.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetHardwareByDeviceGroupId(Guid deviceGroupId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the devices by hardware id.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with devices.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDevicesByHardwareId(Guid hardwareId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the devices by recorder id.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with devices.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDevicesByRecorderId(Guid recorderId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the device by device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with device.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDeviceByDeviceId(Guid deviceId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the devices by device ids.
        /// </summary>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with devices.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDevicesByDeviceIds(Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the device group by device group id.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with devices.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDeviceGroupByDeviceGroupId(Guid deviceGroupId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the device group by parent device group id.
        /// </summary>
        /// <param name="parentDeviceGroupId">The parent device group id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with device groups.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the device group members by device group id.
        /// </summary>
        /// <param name="deviceGroupId">The device group id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with device group members.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the device group members by device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with device group members.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceId(Guid deviceId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the device recorder plugin.
        /// </summary>
        /// <param name="recorderPluginID">The recorder plugin ID.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with device recorder plugin.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the device recorder plugins.
        /// </summary>
        /// <param name="recorderPluginID">The recorder plugin id.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with recorder plugins.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the device recorder plugins by device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with recorder plugins.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDeviceRecorderPluginsByDeviceId(Guid deviceId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the device privacy mask by device ids.
        /// </summary>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with privacy masks.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the device tracks by device ids.
        /// </summary>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with device tracks.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetDeviceTracksByDeviceIds(Guid[] deviceIds, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the hosted hardware by ids.
        /// </summary>
        /// <param name="hostedHardwareIds">The hostedhw ids.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with hosted hardware.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetHostedHardwareByIds(int[] hostedHardwareIds, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the hosting servers by ids.
        /// </summary>
        /// <param name="hostingServerIds">The hostingserver ids.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>A response with hosting servers.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetHostingServersByIds(int[] hostingServerIds, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the configuration datasets with table rows for given table names.
        /// </summary>
        /// <param name="tableNames">The names of tables.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>Configuration Service datasets specified by table names.</returns>
        [OperationContract]
        ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(string[] tableNames, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Queries roles for default time profile id.
        /// </summary>
        /// <param name="timeProfileId">The default time profile id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>An array of role ids.</returns>
        [OperationContract]
        Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Queries roles for permissions with specified time profile id.
        /// </summary>
        /// <param name="timeProfileId">The time profile id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>An array of role ids.</returns>
        [OperationContract]
        Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Readd the specified file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="index">Read chunk from index.</param>
        /// <param name="count">Number of bytes to read.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>Read result includes file name read chunk, total file size and stream with read data.</returns>
        /// <exception cref="ArgumentException">File not found.</exception>
        /// <exception cref="IOException">Access denied.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Invalid index or count.</exception>
        [OperationContract]
        GetFileResult ReadFile(string fileName, long index, long count, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Queries the hosted hardware ids not added.
        /// </summary>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>Array of ids of the hardware. </returns>
        [OperationContract]
        int[] QueryHostedHardwareIdsNotAdded(BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the system information xml.
        /// </summary>
        /// <returns>Unformatted System information xml.</returns>
        [OperationContract]
        string GetSystemInformationXml();

        /// <summary>
        /// Gets the navigation xml.
        /// </summary>
        /// <returns>Unformatted navigation xml.</returns>
        [OperationContract]
        string GetNavigationXml();

        /// <summary>
        /// Gets the installed codecs.
        /// </summary>
        /// <returns>Installed codecs, not including ffmpeg codec.</returns>
        [OperationContract]
        AviConfig.AviCodec64[] GetInstalledCodecs();

        /// <summary>
        /// Sends the mail.
        /// </summary>
        /// <param name="mailGeneratorData">The mail generator data.</param>
        /// <returns>Success true or false.</returns>
        [OperationContract]
        string SendMail(MailGeneratorData mailGeneratorData);

        /// <summary>
        /// Fires the custom event.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="eventData">The event data.</param>
        /// <param name="basicCallContextInfo">The basic call context info.</param>
        [OperationContract]
        void FireCustomEvent(string eventName, string eventData, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the basic user info.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="basicCallContextInfo">The basic call context info.</param>
        /// <returns>User info.</returns>
        [OperationContract]
        UserInfo GetUserInfo(string token, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the user identity.
        /// </summary>
        /// <param name="token">The token.</param>
        [OperationContract]
        Identity GetUserIdentity(string token);

        /// <summary>
        /// Sends the event trigger.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="eventId">The event id.</param>
        /// <param name="metadata">The metadata.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        [OperationContract]
        void EventTriggerWithMetadata(string token, Guid eventId, KeyValue[] metadata, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Matrix monitor activate camera.
        /// </summary>
        /// <param name="matrixMonitorId">The matrix monitor id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="basicCallContextInfo">The call context info.</param>
        [OperationContract]
        void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Gets the VMO services list.
        /// </summary>
        /// <param name="basicCallContextInfo">The call context info.</param>
        /// <returns>The VMO services list.</returns>
        [OperationContract]
        System.Collections.DictionaryEntry[] GetVmoServicesList(BasicCallContextInfo basicCallContextInfo);

        /// <summary>
        /// Validates the token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="userHostAddress">The user host address.</param>
        /// <param name="tokenUserName">Name of the token user.</param>
        /// <param name="tokenPassword">The token password.</param>
#pragma warning disable CA2201    // Added to avoid warning on generic Exception
        [OperationContract(IsOneWay = false)]
#pragma warning restore CA2201
        void ValidateToken(string token, string userHostAddress, out string tokenUserName, out string tokenPassword);

        /// <summary>
        /// Servers the registration changed.
        /// </summary>
        [OperationContract]
        void ServerRegistrationChanged();

        /// <summary>
        /// DRARIVEL item and its sub items position changed internal event
        /// </summary>
        /// <param name="fqid">item fqid</param>
        /// <param name="newPosition">new position of the DRARIVEL item</param>
        [OperationContract]
        void DrarivelItemPositionChanged(string fqid, string newPosition);

        /// <summary>
        /// Applies new DRARIVEL items configuration internal event
        /// </summary>
        /// <param name="fqid">item fqid</param>
        /// <param name="changeType">item change type (created/modified/deleted)</param>
        [OperationContract]
        void DrarivelItemChanged(string fqid, int changeType);

        #endregion
    }
}
