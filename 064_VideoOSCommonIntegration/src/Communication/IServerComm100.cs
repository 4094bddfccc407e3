#pragma warning disable 1591

namespace VideoOS.Common.Integration.Communication
{
    using System;
    using System.Collections.Generic;
    using VideoOS.Management.Common;
    using VideoOS.Common;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;

    /// <summary>
    /// Contract a recorder uses to call the management server. It covers configuration fetches,
    /// reports, the replies to recorder commands and the recorder task queue.
    /// </summary>
    public interface IServerComm100
    {
        /// <summary>
        ///     <para>
        /// This method can be called before reading the configuration to verify that the Server is compatible with the
        /// VideoOS.Kernel.dll in this application. If not compatible the client/services should cancel its startup.
        ///     </para>
        /// </summary>
        bool IsConfigurationCompatible();

        /// <summary>
        /// This methods returns the current versions of the Configurations and the Securities. Services can use this for
        /// determining whether the configuration has changed since a snapshot was taken.
        /// </summary>
        ConfigurationVersionDto GetCurrentConfigurationVersions(System.Guid recorderServiceId);

        /// <summary>
        /// This methods returns the current Configuration and/or the current Securities depending on the parameters
        /// configDto and securityDto respectively. Services can use this to get a snapshot of the configuration and to
        /// reload a configuration whenever a configuration update has been published by Xxx.
        /// see CompleteConfigurationDto.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(System.Guid recorderServiceId, bool configDto, bool securityDto);

        /// <summary>
        /// This methods returns current Security Token to acccess Management Server functions.
        /// </summary>
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);

        /// <summary>
        /// This is one of the few members that returns a status directly instead of replying
        /// through a Process method.
        /// </summary>
        ServerResponseStatusDto SetRecorderSpecificConfiguration(System.Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);

        /// <summary>Log messages are sent for making an audit trail</summary>
        void Log(LogEntry[] logEntries);

        /// <summary>
        /// Takes arrays of source ids and source group ids, where SendNotification takes a single
        /// sourceId.
        /// </summary>
        void SendMultiNotification(System.Guid token, System.Guid notificationProfileId, System.Guid ruleId, System.Guid eventTypeId, System.Guid triggerId, System.Guid recoderId, System.Guid[] sourceIds, System.Guid[] sourceGroupsIds, System.DateTime time);

        void SendNotification(System.Guid token, System.Guid notificationProfileId, System.Guid ruleId, System.Guid eventTypeId, System.Guid triggerId, System.Guid recorderId, System.Guid sourceId, System.DateTime time);

        void SetMatrixView(System.Guid token, System.Guid matrixId, System.Guid[] deviceIds);

        void VideoWallOperation(System.Guid token, VideoWallOperationDto operationType, System.Guid videoWallId, System.Guid monitorId, System.Guid presetId, System.Guid viewId, System.Guid layoutId, int viewPosition, System.Guid[] deviceIds, System.Guid[] deviceGroupIds, string monitorText);

        void ReportMediaStatus(System.Guid token, VideoOS.Management.Common.MediaStatusEntry[] status);

        void ReportMediaCommittedToDatabase(System.Guid token, System.Guid deviceId, System.DateTime startTime, System.DateTime endTime);

        void ReportManualRecordingState(System.Guid token, System.Guid deviceId, bool isManualRecording);

        void EdgeJobUpdated(System.Guid token, System.Guid deviceId, System.DateTime startTime, System.DateTime endTime);

        void UpdateRecorderStatus(System.Guid token, System.Guid serviceId, VideoOS.Common.Integration.Command.RecorderStatus recorderStatus);

        void UpdateHardwareReadOnlySettings(System.Guid token, System.Guid hardwareId, string updatedSettingsXml);

        /// <summary>
        /// senderTimeUtc is expressed in UTC.
        /// </summary>
        void ExecuteRuleActions(System.Guid token, System.Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, System.DateTime senderTimeUtc);

        void UpdateHardwareDriver(System.Guid token, SystemConfigurationDto systemConfiguration);

        void TriggerEventAsGlobal(System.Guid token, System.Guid recorderSourceId, TriggerEventDto triggerEvent);

        void ActivateUserDefinedEventOnRemoteSite(System.Guid token, System.Guid siteId, string userDefinedEventName);

        /// <summary>
        /// The recorded span runs from timeTrigged minus timeBefore to timeTrigged plus timeAfter.
        /// For example, a trigger at 12:00 with 10 seconds before and 20 seconds after covers
        /// 11:59:50 to 12:00:20.
        /// </summary>
        void AddBookmark(System.Guid token, System.Guid[] deviceIds, string header, string description, System.DateTime timeTrigged, System.TimeSpan timeBefore, System.TimeSpan timeAfter);

        void DRARIVELActionExecute(System.Guid token, System.Guid actionId, string actionName, System.Guid[] targets, TriggerEventDto triggerEvent);

        /// <summary>
        /// Takes ICallContextInfo, whereas the recorder side's ActivateArchiving takes
        /// CommunicationCallContextDto.
        /// </summary>
        void ActivateArchiving(System.Guid token, ICallContextInfo callContextInfo, System.Guid archiveStorageId);


        /// <summary>
        /// Reports a single long size for the whole operation. failedDevices maps a device id
        /// string to its failure code.
        /// </summary>
        void ProcessResponseEvidenceLock(System.Guid token, EvidenceLockActionDto operation, EvidenceLockResponseStatusDto status, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevices, long size);

        /// <summary>
        /// From here on are the responses the Xxx accepts
        /// </summary>
        void ProcessResponseRestoreEvidenceLock(System.Guid token, EvidenceLockRestoreDataDto[] restoreData, RestoreEvidenceLockResponseStatusDto status);

        /// <summary>
        /// Returns plain device Guids, where IServerComm101 returns DeviceTrackIdDto entries.
        /// </summary>
        void ProcessPrepareMoveHardwareResponse(System.Guid token, System.Guid[] deviceIdsWithLiveTable);

        /// <summary>
        /// Pan, tilt and zoom are doubles for the given device.
        /// </summary>
        void ProcessGetAbsolutePtzPositionResponse(System.Guid token, Guid deviceId, double pan, double tilt, double zoom);

        void ProcessPtzReserveSessionResponse(System.Guid token, PtzSessionInfo ptzSessionInfo);

        void ProcessPtzReleaseSessionResponse(System.Guid token, PtzSessionInfo ptzSessionInfo);

        /// <summary>
        /// From here on are the responses the ServerCore accepts
        /// </summary>
        void ProcessSuccessResponse(System.Guid token);

        void ProcessFailResponse(System.Guid token);

        void ProcessBoolResponse(System.Guid token, bool value);

        /// <summary>
        /// Two overloads exist, with and without an error code, so a caller must choose between
        /// them.
        /// </summary>
        void ProcessErrorResponse(System.Guid token, string message);

        void ProcessErrorResponse(System.Guid token, int errorCode, string message);

        void ProcessWarningResponse(System.Guid token, string message);

        void ProcessExceptionResponse(System.Guid token, System.Exception ex);

        void ProcessTimeoutResponse(System.Guid token);

        void ProcessHeartbeatResponse(System.Guid token);

        /// <summary>
        /// The scan result stays encrypted in this reply, as the scan input does.
        /// </summary>
        void ProcessHardwareScanProgressResponse(System.Guid token, string scanResultXmlEncrypted);

        void ProcessInitializeDiscoveryComponentFailedResponse(System.Guid token);

        void ProcessRegisterSessionFailedResponse(System.Guid token);

        void ProcessStartSessionFailedResponse(System.Guid token);

        void ProcessDiscoveryComponentFailedResponse(System.Guid token);

        void ProcessHardwareSetupInformationResponse(System.Guid token, HardwareSetupInformationDto hardwareSetupInformation);


        void ProcessHardwareAlreadyAddedResponse(System.Guid token);

        void ProcessHardwareUnsupportedResponse(System.Guid token, string productName, string productVersion, int errorCode);

        void ProcessHardwareSetupErrorResponse(System.Guid token, int errorCode, string errorMessage);

        void ProcessSynchronizeDevicePresetsResponse(System.Guid token, string presetsXml);

        void ProcessDatabaseResponseCreateStorage(System.Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);

        void ProcessDatabaseResponseCreateArchive(System.Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);

        void ProcessDatabaseResponseVerifyStoragePath(System.Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);

        void ProcessDatabaseResponseVerifyArchivePath(System.Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);

        void ProcessDatabaseResponseDeviceIdsWithoutMediaOnRecorder(System.Guid token, DatabaseResponseDeviceIdsWithoutMediaOnRecorderDto databaseResponseDeviceIdsWithoutMediaOnRecorder);

        void ProcessDatabaseResponseDiskUsage(System.Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);

        void ProcessDatabaseResponseDiskUsages(System.Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);

        void ProcessDatabaseResponseArchiveInformation(System.Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);

        void ProcessServerFileSystemResponseQueryDrives(System.Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives);

        void ProcessServerFileSystemResponseQueryDirectories(System.Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories);

        void ProcessServerFileSystemResponseCreateDirectory(System.Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message);

        /// <summary>
        /// Get the tasks queued from Xxx to this recorder
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(System.Guid serviceId, long previousSequenceNumber);

        /// <summary>
        /// Get the tasks queued from Xxx to this recorder where a stop request is pending
        /// </summary>
        ServerTaskDto[] GetRecorderTasksWithPendingStop(System.Guid serviceId);

        /// <summary>
        /// Remove the task with the specified id.
        /// This call is not mandatory to call since the recorder tasks are considered completed when RecorderTaskFailed,
        /// RecorderTaskSucceeded or RecorderTaskStopped is called but the task queue will grow on the server unless this
        /// call is done.
        /// </summary>
        void RemoveRecorderTask(long taskId);

        /// <summary>
        /// percentComplete and status are plain ints. endTime is sent with every progress update.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, System.DateTime endTime);

        /// <summary>
        /// isFatal separates a fatal failure from one that is not.
        /// </summary>
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);

        void RecorderTaskSucceeded(long taskId, string result);

        void RecorderTaskStopped(long taskId);

        void PromoteNewEncryptionPassword(System.Guid recordingStorageId);

        /// <summary>
        /// Updates a recorders status. Topics identifies the type of information stored in the data blob. Topics can be device
        /// status, health data, etc This is to support future use cases.
        /// </summary>
        void UpdateRecorderStatusData(System.Guid serviceId, string infoType, string data);

        /// <summary>
        /// For updating the metadata data index, the metadata index needs to know which devices have historical data on the recorder that is being removed.
        /// </summary>
        /// <returns>List of device ids that has historical data on the recorder</returns>
        System.Guid[] FilterDeviceIdsToThoseThatShouldNotHaveMediaOnRecorder(System.Guid recorderId, System.Guid[] deviceIds);

    }
}

#pragma warning restore 1591
