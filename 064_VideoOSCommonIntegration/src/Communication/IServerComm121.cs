using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Command;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Interface/contract describing the IServerComm121 API which is necessary for other components to communicate with the server.
    /// </summary>
    public interface IServerComm121
    {
        /// <summary>
        /// Checks whether the current server is compatible with the recorder service sending the request. Called as first thing by the recorder service on startup since it caused problems before.
        /// </summary>
        /// <remarks>
        /// No token since this method cannot change.
        /// </remarks>
        /// <returns>True if it's ok to get configuration and register with the server, False if the Server's database is not yet upgraded to the proper version to work with the calling recorder service.</returns>
        bool IsConfigurationCompatible();
        /// <summary>
        /// Provides the recorder service the latest version of major configuration items that the recorder service can use to determine if a complete or initial connect is required.
        /// </summary>
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderServiceId);

        /// <summary>
        /// Provides the recorder service or Mobile Server with configuration quickly during normal operations, the first 10 seconds after startup, if certain configuration changes take place that requires immediate action.
        /// </summary>
        /// <remarks>
        /// No token since this method sends the initial sequence numbers and can change that
        /// </remarks>
        /// <param name="recorderServiceId">The recorder's serviceId</param>
        /// <param name="configDto">boolean to indicate is system config is required</param>
        /// <param name="securityDto">boolean to indicate is security config is required</param>
        /// <returns></returns>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool securityDto);

        /// <summary>
        /// Logs into the server with the specified credentials and produces a token.
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);
        /// <summary>
        /// Sets recorder service configuration.
        /// </summary>
        /// <param name="recorderId"></param>    
        /// <param name="recorderSpecificConfiguration"></param>
        /// <returns>status of operation</returns>
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);

        /// <summary>
        /// Creates a number of new log entries.
        /// </summary>
        /// <param name="logEntries"></param>
        void Log(LogEntry[] logEntries);

        /// <summary>
        /// Sends a "trigger event" type rule(not an alarm rule) to all event servers who subscribes to events from a rule on this recorder. Will also log this event as a database event.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="notificationProfileId"></param>
        /// <param name="ruleId"></param>
        /// <param name="eventTypeId"></param>
        /// <param name="triggerId"></param>
        /// <param name="recorderId"></param>
        /// <param name="sourceIds"></param>
        /// <param name="sourceGroupsIds"></param>
        /// <param name="time"></param>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupsIds, DateTime time);

        /// <summary>
        /// Sends a "trigger event" type rule(not an alarm rule) to all event servers who subscribes to events from a rule on this recorder. Will also log this event as a database event.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="notificationProfileId"></param>
        /// <param name="ruleId"></param>
        /// <param name="eventTypeId"></param>
        /// <param name="triggerId"></param>
        /// <param name="recorderId"></param>
        /// <param name="sourceId"></param>
        /// <param name="time"></param>
        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);

        /// <summary>
		/// Updates Smart Wall monitor view on all machines
		/// </summary>
		/// <param name="token"></param>
		/// <param name="matrixId"></param>
		/// <param name="deviceIds"></param>
		void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);

		/// <summary>
		/// Performs a Video Wall operation
		/// </summary>
		/// <param name="token"></param>
		/// <param name="operationType"></param>
		/// <param name="videoWallId"></param>
		/// <param name="monitorId"></param>
		/// <param name="presetId"></param>
		/// <param name="viewId"></param>
		/// <param name="layoutId"></param>
		/// <param name="viewPosition"></param>        
		/// <param name="deviceIds"></param>
		/// <param name="deviceGroupIds"></param>
		/// <param name="monitorText"></param>
		void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId,
            Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition,
            Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText);

        /// <summary>
        /// Reports the status of the media database for one or more cameras.
        /// All parameters must be set in each entry. Possible offset consideration must be taken care of in the underlying recorder.
        /// </summary>
        void ReportMediaStatus(Guid token, MediaStatusEntry[] status);

        /// <summary>
        /// Let's server know that media has been successfully committed to the media database and ready to be used.
        /// When this happens, Smart Client can start using that time stamp.
        /// </summary>
        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);

        /// <summary>
        /// Called by recorder when a manual recording is being done (RecordingState set to manual or always)
        /// </summary>
        void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording);

        /// <summary>
        ///  Called by the recorder when an edge recording has been done and the data is now committed on the server
        /// </summary>
        void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);

        /// <summary>
        /// Update server with current status of recording server
        /// </summary>
        /// <param name="token"></param>
        /// <param name="serviceId"></param>
        /// <param name="recorderStatus"></param>
        void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatus recorderStatus);

        /// <summary>
        /// Updates read-only settings on the Server for a piece of hardware. Settings stores on the Server are used to quickly display info in Management Client without contacting the recorder.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="hardwareId"></param>
        /// <param name="updatedSettingsXml"></param>
        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);

        /// <summary>
        /// Sends a request to the Server to execute a list of rule actions on the Recorder.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="recorderSourceId">RecorderId for which the actions need to be executed</param>
        /// <param name="ruleActionsRequests">List of actions to be executed with parameters</param>
        /// <param name="senderTimeUtc">Time of requesting action</param>
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);

        /// <summary>
        /// Upgrades hardware drivers.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="systemConfiguration"></param>
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// Triggers an event from recorderSourceId as if it was in its global event parent list, thus the event will be sent to event server and forwarded to other Recorders if cross-recording is being used.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="recorderSourceId"></param>
        /// <param name="triggerEvent"></param>
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);

        /// <summary>
        /// Called by a recorder when a remote server contacts it, so that a locally created User-Defined Event with given name triggers as if it occurred locally.
        /// </summary>
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);

        /// <summary>
        /// Adds a bookmark
        /// </summary>
        /// <param name="token"></param>
        /// <param name="deviceIds"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="timeTrigged"></param>
        /// <param name="timeBefore"></param>
        /// <param name="timeAfter"></param>
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);

        /// <summary>
        /// Triggers a Start DRARIVEL Action backend-to-backend
        /// second version has two list of targets to support new feature in PRIBEZO 18.1
        /// </summary>
        void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent);

        /// <summary>
        /// Triggers a Stop DRARIVEL Action backend-to-backend.
        /// second version, two list of targets to support new feature in PRIBEZO 18.1
        /// </summary>
        void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent);

        /// <summary>
        /// Called when a recorder, target, needs to move some data archived with another recorder, the source.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callContextInfo"></param>
        /// <param name="archiveStorageId"></param>
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);

        /// <summary>
        /// Called by the recording server after executing an evidence lock command.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="operation"></param>
        /// <param name="status"></param>
        /// <param name="message"></param>
        /// <param name="failedDevices"></param>
        /// <param name="stickerSizes"></param>
        void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operation, EvidenceLockResponseStatusDto status, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevices, StickerSizeDto[] stickerSizes);

        /// <summary>
        /// Responds to a restore evidence lock command from the recording server and the UI gets updated with message box.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="restoreData"></param>
        /// <param name="status"></param>
        void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreData, RestoreEvidenceLockResponseStatusDto status);

        /// <summary>
        /// Returns DeviceTracksWithLiveTable to the webUI. Recording server sends data to the Server.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="deviceTracksWithLiveTable"></param>
        void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable);

        /// <summary>
        /// Recording Server sends automatic discovery data to server. Server forwards same data to WebUI.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="discoveries"></param>
        void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries);

        /// <summary>
        /// Recording server responds with the current PTZ position (Pan, Tilt, Zoom) on the device. Forwards response to WebUI.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="deviceId"></param>
        /// <param name="pan"></param>
        /// <param name="tilt"></param>
        /// <param name="zoom"></param>
        void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom);

        /// <summary>
        /// Handles the response from the recording server when requesting a PTZ session reservation.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="ptzSessionInfo"></param>
        void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);

        /// <summary>
        /// Handles the response from the recording server when releasing a PTZ session reservation. Passes on the result info to the WebUI.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="ptzSessionInfo"></param>
        void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);

        /// <summary>
        /// Generic response from the recording server to indicate task completed without any additional data. Used when recording server starts up, sends addin version next time, to indicate the operation is completed it sends this success response.
        /// </summary>
        /// <param name="token"></param>
        void ProcessSuccessResponse(Guid token);

        /// <summary>
        /// Generic response from the recording server to indicate a desired task failed without any additional data. Used when recording server starts up, sends addin version next time, to indicate the operation failed it sends this response.
        /// </summary>
        /// <param name="token"></param>
        void ProcessFailResponse(Guid token);

        /// <summary>
        /// Generic response from recording server to indicate a bool result of a performed operation. Used when Server eventually was included into what it calls a server family.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="value"></param>
        void ProcessBoolResponse(Guid token, bool value);

        /// <summary>
        /// Generic response returned from the recording server to the WebUI with an error message.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="message"></param>
        void ProcessErrorResponse(Guid token, string message);

        /// <summary>
        /// Generic response returned from the recording server to the WebUI with an error code and message.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="errorCode"></param>
        /// <param name="message"></param>
        void ProcessErrorResponse(Guid token, int errorCode, string message);

        /// <summary>
        /// Generic response returned from the recording server to the WebUI with a warning message.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="message"></param>
        void ProcessWarningResponse(Guid token, string message);

        /// <summary>
        /// Generic exception response from the recording server, delivered and forwarded to the WebUI. Useful for debug for instance when Server is facing unexpected exceptions, sends a text description to recording server instead.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="ex"></param>
        void ProcessExceptionResponse(Guid token, Exception ex);

        /// <summary>
        /// Recording server sents back a timeout respose. Not used until we start monitor for timeouts on Recording Servers.
        /// </summary>
        /// <param name="token"></param>
        void ProcessTimeoutResponse(Guid token);

        /// <summary>
        /// Recording Server sends a heartbeat to Server to verify the socket is still open and intact.
        /// </summary>
        /// <param name="token"></param>
        void ProcessHeartbeatResponse(Guid token);

        #region Hardware scan, response methods (IServerComm122)

        /// <summary>
        /// Used by Hardware.ProcessResponse to forward a scan result to Hardware Scan instance on server
        /// </summary>
        /// <remarks>
        /// token is RequestId + peer (to separate forward to event server when token was generated by another event server)
        /// </remarks>
        void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted);
        #endregion

        #region Hardware Add and Discovery, response methods (IServerComm122)

        /// <summary>
        /// Recording server reports to WebUI through server that it couldn't initialize discovery.
        /// </summary>
        /// <param name="token"></param>
        void ProcessInitializeDiscoveryComponentFailedResponse(Guid token);
        /// <summary>
        /// Recording server reports through the server that it could not register a discovery
        /// session. Like the other methods in this region, it carries only the request token, so
        /// the receiver can tell this failure from the others only by which method was called.
        /// </summary>
        void ProcessRegisterSessionFailedResponse(Guid token);
        /// <summary>
        /// Reports that a discovery session could not be started. It is separate from the
        /// register-session failure so the WebUI can tell which step of the session setup failed.
        /// </summary>
        void ProcessStartSessionFailedResponse(Guid token);
        /// <summary>
        /// Reports a general failure of the discovery component after it was initialized, as
        /// distinct from the initialization failure above. Only the token is passed, so no detail
        /// about the cause travels with it.
        /// </summary>
        void ProcessDiscoveryComponentFailedResponse(Guid token);
        /// <summary>
        /// Success path of hardware add and discovery: delivers the setup information gathered by
        /// the recording server for the request identified by the token.
        /// </summary>
        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);
        /// <summary>
        /// Reports that the hardware named in the request is already added. It is its own outcome
        /// rather than an error code, so callers handle it apart from setup errors.
        /// </summary>
        void ProcessHardwareAlreadyAddedResponse(Guid token);
        /// <summary>
        /// Reports hardware the recording server cannot support. Product name and version are sent
        /// as plain strings next to a numeric error code, so the receiver can show what was found
        /// without decoding the code.
        /// </summary>
        void ProcessHardwareUnsupportedResponse(Guid token, string productName, 
            string productVersion, int errorCode);
        /// <summary>
        /// Reports a setup error with a numeric code and a message. Unlike the unsupported-hardware
        /// response, no product details are included.
        /// </summary>
        void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, 
            string errorMessage);
        #endregion

        /// <summary>
        /// Receives updated resources for a device, to be stored on the Server for the device Type + drivers version.
        /// </summary>
        /// <param name="token"></param>
        /// <param name="presetsXml"></param>
        void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml);

        #region Database related response methods (IServerComm122)
        /// <summary>
        /// Executes response from executing request "create storage"
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseCreateStorage"></param>
        void ProcessDatabaseResponseCreateStorage(System.Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);

        /// <summary>
        /// Executes response from executing request "create archive"
        /// </summary>
        /// <param name="token"></param>
        /// <param name="databaseResponseCreateArchive"></param>
        void ProcessDatabaseResponseCreateArchive(System.Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);

        /// <summary>
        /// Executes response from executing request "verify storage path"
        /// </summary>
        void ProcessDatabaseResponseVerifyStoragePath(System.Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);

        /// <summary>
        /// Executes response from executing request "verify archive path"
        /// </summary>
        void ProcessDatabaseResponseVerifyArchivePath(System.Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);

        /// <summary>
        /// Executes response from executing request "TrackIds without media on recorder"
        /// </summary>
        void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(System.Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder);

        /// <summary>
        /// Executes response from executing request "Disk space") that returns disk usage
        /// </summary>
        void ProcessDatabaseResponseDiskUsage(System.Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);

        /// <summary>
        /// Executes response from executing request "Disk space") that returns a batch of disk usages
        /// </summary>
        void ProcessDatabaseResponseDiskUsages(System.Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);

        /// <summary>
        /// Executes response for executing request "Get archive info" that returns archive info
        /// </summary>
        void ProcessDatabaseResponseArchiveInformation(System.Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);
        #endregion

        #region Server file system (IServerComm122)
        /// <summary>
        /// Executes response when querying drives on file system
        /// </summary>
        void ProcessServerFileSystemResponseQueryDrives(System.Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives);

        /// <summary>
        /// Executes response when querying folders/directories below a path
        /// </summary>
        void ProcessServerFileSystemResponseQueryDirectories(System.Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories);

        /// <summary>
        /// Executes response when creating new folder/directory below a path
        /// </summary>
        void ProcessServerFileSystemResponseCreateDirectory(System.Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message);
        #endregion

        #region Recorder tasks

        /// <summary>
        /// Gets the tasks for the recorder service newer than the given sequence number.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);

        /// <summary>
        /// Gets the tasks for the recorder service that have a pending stop.
        /// </summary>
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);

        /// <summary>
        /// Removes a recorder task.
        /// </summary>
        void RemoveRecorderTask(long taskId);

        /// <summary>
        /// Updates the progress of a recorder task.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);

        /// <summary>
        /// Reports that a recorder task failed.
        /// </summary>
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);

        /// <summary>
        /// Reports that a recorder task succeeded.
        /// </summary>
        void RecorderTaskSucceeded(long taskId, string result);

        /// <summary>
        /// Reports that a recorder task was stopped.
        /// </summary>
        void RecorderTaskStopped(long taskId);
        #endregion

        /// <summary>
        /// Promotes the new encryption password of a recording storage.
        /// </summary>
        void PromoteNewEncryptionPassword(Guid recordingStorageId);

        /// <summary>
        /// Updates status data of the given type for the recorder service.
        /// </summary>
        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);

        /// <summary>
        /// Filters the given track ids down to those that should not have media on the recorder.
        /// </summary>
        Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds);
    }
}
