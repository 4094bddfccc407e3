#pragma warning disable 1591

namespace VideoOS.Common.Integration.Communication
{
    using System;
    using System.Collections.Generic;
    using VideoOS.Management.Common;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;

    /// <summary>
    /// Same role as IServerComm100. The differences are sticker sizes in evidence lock replies,
    /// track ids in move hardware replies, and track-based media filtering.
    /// </summary>
    public interface IServerComm101
    {
        /// <summary>
        ///     <para>
        ///         This method can be called before reading the configuration to verify that the Server is compatible with the
        ///         VideoOS.Kernel.dll in this application. If not compatible the client/services should cancel its startup.
        ///     </para>
        /// </summary>
        bool IsConfigurationCompatible();

        /// <summary>
        ///     This methods returns the current versions of the Configurations and the Securities. Services can use this for
        ///     determining whether the configuration has changed since a snapshot was taken.
        /// </summary>
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderServiceId);

        /// <summary>
        ///     This methods returns the current Configuration and/or the current Securities depending on the parameters
        ///     configDto and securityDto respectively. Services can use this to get a snapshot of the configuration and to
        ///     reload a configuration whenever a configuration update has been published by Xxx.
        ///     see CompleteConfigurationDto.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool securityDto);

        /// <summary>
        ///     This methods returns current Security Token to acccess Management Server functions.
        /// </summary>
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);

        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);

        /// <summary>
        ///     Log messages are sent for making an audit trail
        /// </summary>
        void Log(LogEntry[] logEntries);

        /// <summary>
        /// Takes arrays of source ids and source group ids, where SendNotification takes one
        /// sourceId.
        /// </summary>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recoderId, Guid[] sourceIds, Guid[] sourceGroupsIds, DateTime time);

        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);

        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);

        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText);

        void ReportMediaStatus(Guid token, VideoOS.Management.Common.MediaStatusEntry[] status);

        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);

        void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording);

        void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);

        void UpdateRecorderStatus(Guid token, Guid serviceId, VideoOS.Common.Integration.Command.RecorderStatus recorderStatus);

        void UpdateHardwareReadOnlySettings(System.Guid token, System.Guid hardwareId, string updatedSettingsXml);

        /// <summary>
        /// senderTimeUtc is expressed in UTC.
        /// </summary>
        void ExecuteRuleActions(System.Guid token, System.Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);

        void UpdateHardwareDriver(System.Guid token, SystemConfigurationDto systemConfiguration);

        void TriggerEventAsGlobal(System.Guid token, System.Guid recorderSourceId, TriggerEventDto triggerEvent);

        void ActivateUserDefinedEventOnRemoteSite(System.Guid token, System.Guid siteId, System.String userDefinedEventName);

        /// <summary>
        /// The span runs from timeTrigged minus timeBefore to timeTrigged plus timeAfter.
        /// </summary>
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);

        void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent);

        /// <summary>
        /// Takes ICallContextInfo, unlike the recorder side's CommunicationCallContextDto.
        /// </summary>
        void ActivateArchiving(System.Guid token, ICallContextInfo callContextInfo, System.Guid archiveStorageId);


        /// <summary>
        /// Reports sizes per sticker as StickerSizeDto[], instead of the single long used in
        /// IServerComm100.
        /// </summary>
        void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operation, EvidenceLockResponseStatusDto status, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevices, StickerSizeDto[] stickerSizes);

        /// <summary>
        /// From here on are the responses the Xxx accepts
        /// </summary>
        void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreData, RestoreEvidenceLockResponseStatusDto status);

        /// <summary>
        /// Returns DeviceTrackIdDto entries instead of the plain device Guids used in
        /// IServerComm100.
        /// </summary>
        void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable);

        void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom);

        void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);

        void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);

        /// <summary>
        /// From here on are the responses the ServerCore accepts
        /// </summary>
        void ProcessSuccessResponse(Guid token);

        void ProcessFailResponse(Guid token);

        void ProcessBoolResponse(Guid token, bool value);

        /// <summary>
        /// Two overloads exist, with and without an error code.
        /// </summary>
        void ProcessErrorResponse(Guid token, string message);

        void ProcessErrorResponse(Guid token, int errorCode, string message);

        void ProcessWarningResponse(Guid token, string message);

        void ProcessExceptionResponse(Guid token, Exception ex);

        void ProcessTimeoutResponse(Guid token);

        void ProcessHeartbeatResponse(Guid token);

        /// <summary>
        /// The scan result stays encrypted in this reply.
        /// </summary>
        void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted);

        void ProcessInitializeDiscoveryComponentFailedResponse(Guid token);

        void ProcessRegisterSessionFailedResponse(Guid token);

        void ProcessStartSessionFailedResponse(Guid token);

        void ProcessDiscoveryComponentFailedResponse(Guid token);

        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);


        void ProcessHardwareAlreadyAddedResponse(Guid token);

        void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode);

        void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage);

        void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml);

        void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);

        void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);

        void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);

        void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);

        /// <summary>
        /// Works on track ids, where IServerComm100 works on device ids.
        /// </summary>
        void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder);

        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);

        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);

        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);

        void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives);

        void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories);

        void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message);

        /// <summary>
        ///     Get the tasks queued from Xxx to this recorder
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);

        /// <summary>
        ///     Get the tasks queued from Xxx to this recorder where a stop request is pending
        /// </summary>
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);

        /// <summary>
        ///     Remove the task with the specified id.
        ///     This call is not mandatory to call since the recorder tasks are considered completed when RecorderTaskFailed,
        ///     RecorderTaskSucceeded or RecorderTaskStopped is called but the task queue will grow on the server unless this
        ///     call is done.
        /// </summary>
        void RemoveRecorderTask(Int64 taskId);

        /// <summary>
        /// percentComplete and status are plain ints. endTime is sent with every progress update.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);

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
        /// <returns>List of track ids that has historical data on the recorder</returns>
        System.Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(System.Guid recorderId, System.Guid[] trackIds);

    }
}

#pragma warning restore 1591
