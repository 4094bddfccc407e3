/*
 * Declares the members a class must supply to be used as an IServerComm132. The member list and
 * signatures match IServerComm131 exactly, but neither interface derives from the other. An object
 * typed as one therefore cannot be passed as the other unless its class declares both. There is no
 * state or logic here: eight members return a value, the rest are void, and most of the void ones
 * take a Guid named token as their first argument.
 */
using System;

namespace VideoOS.Common.Integration.Communication
{
    public interface IServerComm132
    {
        #region Methods

        /// <summary>
        /// Takes no parameters and returns only a bool, so a caller learns whether something is
        /// compatible but not why it is not.
        /// </summary>
        bool IsConfigurationCompatible();
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderServiceId);
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool securityDto);
        /// <summary>
        /// The token here is a string, whereas every other parameter named token in this interface
        /// is a Guid.
        /// </summary>
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);
        /// <summary>
        /// The LogEntry array may legally be null or empty per its type, and each implementer
        /// chooses how to treat those cases.
        /// </summary>
        void Log(LogEntry[] logEntries);
        void EventSubscriptionStateChanged(Guid serviceId, bool eventSubscriptionState);
        /// <summary>
        /// sourceIds and sourceGroupsIds are separate arrays, so a call may fill one, both or
        /// neither. The type does not prevent either array from being null.
        /// </summary>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupsIds, DateTime time);
        /// <summary>
        /// This is the single-source counterpart of SendMultiNotification and carries one sourceId
        /// where that method takes two arrays.
        /// </summary>
        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);
        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        /// <summary>
        /// Positional Guid parameters such as presetId, viewId and layoutId share one type, so the
        /// compiler cannot catch them being passed in the wrong order.
        /// </summary>
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText);
        void ReportMediaStatus(Guid token, VideoOS.Management.Common.MediaStatusEntry[] status);
        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording);
        /// <summary>
        /// The signature does not enforce startTime being earlier than endTime, nor does it require
        /// both values to share the same DateTimeKind.
        /// </summary>
        void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatusesDto recorderStatus);
        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        /// <summary>
        /// siteId is a Guid while userDefinedEventName is free text. The type places no restriction
        /// on an empty or null name.
        /// </summary>
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        /// <summary>
        /// timeTrigged is a DateTime with no fixed Kind. timeBefore and timeAfter may be negative
        /// TimeSpans as far as the signature goes.
        /// </summary>
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent);
        void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent);
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);
        /// <summary>
        /// Two types appear on the parameter list with their full namespace, because only System is
        /// imported. The dictionary must be a concrete Dictionary keyed by string.
        /// </summary>
        void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operation, EvidenceLockResponseStatusDto status, string message, System.Collections.Generic.Dictionary<string, EvidenceLockResponseCodeDto> failedDevices, StickerSizeDto[] stickerSizes);
        void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreData, RestoreEvidenceLockResponseStatusDto status);
        void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable);
        /// <summary>
        /// The IEnumerable parameter can be a deferred sequence, so an implementer that walks it
        /// more than once may see the source evaluated again.
        /// </summary>
        void ProcessAutomaticDiscoveryResponse(Guid token, System.Collections.Generic.IEnumerable<AutomaticScanResultDto> discoveries);
        /// <summary>
        /// The three doubles have no range in the type, so values such as NaN pass through
        /// unchecked.
        /// </summary>
        void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom);
        void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token);
        void ProcessBoolResponse(Guid token, bool value);
        void ProcessErrorResponse(Guid token, string message);
        /// <summary>
        /// This is the second ProcessErrorResponse overload. It adds an int errorCode ahead of the
        /// message, and overload resolution chooses it whenever three arguments are supplied.
        /// </summary>
        void ProcessErrorResponse(Guid token, int errorCode, string message);
        void ProcessWarningResponse(Guid token, string message);
        /// <summary>
        /// Passing the Exception object keeps its type and StackTrace, which a string message alone
        /// would not carry.
        /// </summary>
        void ProcessExceptionResponse(Guid token, Exception ex);
        void ProcessTimeoutResponse(Guid token);
        void ProcessHeartbeatResponse(Guid token);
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
        void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder);
        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);
        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);
        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);
        void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives);
        void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories);
        void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message);
        /// <summary>
        /// The long previousSequenceNumber is passed in by the caller. The returned ServerTaskDto
        /// array may be empty or null per its type.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);
        /// <summary>
        /// This takes only serviceId and no sequence number, unlike GetRecorderTasks above.
        /// </summary>
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);
        void RemoveRecorderTask(long taskId);
        /// <summary>
        /// The ints percentComplete and status carry no range in the signature, and endTime is a
        /// DateTime with unspecified Kind.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        /// <summary>
        /// isFatal is a bool alongside two free-text fields. The signature does not require either
        /// string to be non-null.
        /// </summary>
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        void RecorderTaskSucceeded(long taskId, string result);
        void RecorderTaskStopped(long taskId);
        void PromoteNewEncryptionPassword(Guid recordingStorageId);
        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);
        /// <summary>
        /// Both the argument and the result are Guid arrays. Nothing in the signature says whether
        /// the result is a new array or relates to trackIds in size.
        /// </summary>
        Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds);

        #endregion
    }
}
