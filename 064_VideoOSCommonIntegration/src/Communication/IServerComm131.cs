/*
 * Declares the members a class must supply to be used as an IServerComm131. The interface holds no
 * state or logic, so every result and side effect comes from the implementing class. Eight members
 * return a value and the rest return void, so callers of the void members get nothing back through
 * this contract. Most void members take a Guid named token first. GetSecurityToken instead takes
 * its token as a string, and RemoveRecorderTask through RecorderTaskStopped are keyed by a long
 * taskId.
 */
using System;

namespace VideoOS.Common.Integration.Communication
{
    public interface IServerComm131
    {
        #region Methods

        /// <summary>
        /// Takes no arguments, so the bool it returns can depend only on the implementer's own
        /// state; a caller has nothing to pass that would change the answer.
        /// </summary>
        bool IsConfigurationCompatible();
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderServiceId);
        /// <summary>
        /// The two bool flags are independent, so four combinations are legal, including both
        /// false. The signature does not rule any of them out, so implementers decide what the
        /// returned object holds in each case.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool securityDto);
        /// <summary>
        /// Unlike the token parameters further down, this token is a string rather than a Guid, so
        /// a Guid token has to be turned into text before it can be passed here.
        /// </summary>
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);
        /// <summary>
        /// The array type allows both a null reference and an empty array, and implementers must
        /// decide how each of these is handled.
        /// </summary>
        void Log(LogEntry[] logEntries);
        void EventSubscriptionStateChanged(Guid serviceId, bool eventSubscriptionState);
        /// <summary>
        /// This has the same leading parameters as SendNotification, but sources arrive as two Guid
        /// arrays instead of one sourceId. Either array may be empty or null as far as the type is
        /// concerned.
        /// </summary>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupsIds, DateTime time);
        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);
        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        /// <summary>
        /// This call takes eleven positional parameters, most of them Guid. Swapping two of them,
        /// for example videoWallId and monitorId, still compiles, so callers must keep the declared
        /// order. viewPosition is a plain int with no range in the type.
        /// </summary>
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText);
        void ReportMediaStatus(Guid token, VideoOS.Management.Common.MediaStatusEntry[] status);
        /// <summary>
        /// startTime and endTime are separate DateTime values. Nothing in the signature forces
        /// startTime to be no later than endTime, or fixes their DateTimeKind.
        /// </summary>
        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording);
        void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatusesDto recorderStatus);
        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        /// <summary>
        /// senderTimeUtc is a DateTime whose Kind the type does not fix, so a Local or Unspecified
        /// value can be passed despite the parameter name.
        /// </summary>
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        /// <summary>
        /// timeBefore and timeAfter are TimeSpan values, which the type allows to be zero or
        /// negative. Any limit on them has to be enforced by implementers.
        /// </summary>
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent);
        void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent);
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);
        /// <summary>
        /// failedDevices is typed as the concrete Dictionary with string keys, so a caller cannot
        /// pass some other IDictionary implementation here.
        /// </summary>
        void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operation, EvidenceLockResponseStatusDto status, string message, System.Collections.Generic.Dictionary<string, EvidenceLockResponseCodeDto> failedDevices, StickerSizeDto[] stickerSizes);
        void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreData, RestoreEvidenceLockResponseStatusDto status);
        void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable);
        /// <summary>
        /// discoveries is an IEnumerable rather than an array, so it may be evaluated lazily.
        /// Enumerating it twice can repeat work or yield different items.
        /// </summary>
        void ProcessAutomaticDiscoveryResponse(Guid token, System.Collections.Generic.IEnumerable<AutomaticScanResultDto> discoveries);
        /// <summary>
        /// pan, tilt and zoom are doubles with no declared range, so NaN and infinities also
        /// satisfy the signature.
        /// </summary>
        void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom);
        void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token);
        void ProcessBoolResponse(Guid token, bool value);
        /// <summary>
        /// ProcessErrorResponse is overloaded. A call with a Guid and a string binds here, while a
        /// call with a Guid, an int and a string binds to the next overload. Implementers must
        /// supply both.
        /// </summary>
        void ProcessErrorResponse(Guid token, string message);
        void ProcessErrorResponse(Guid token, int errorCode, string message);
        void ProcessWarningResponse(Guid token, string message);
        /// <summary>
        /// This receives the Exception object itself rather than a message, so the exception's
        /// type, message and StackTrace are all available to the implementer.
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
        /// previousSequenceNumber is a plain long with no range in the type. The returned array may
        /// be null or empty as far as the type goes, so callers need to handle both.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);
        void RemoveRecorderTask(long taskId);
        /// <summary>
        /// percentComplete and status are plain ints, so a value such as 150 or an unknown status
        /// code is not rejected by the signature itself.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        void RecorderTaskSucceeded(long taskId, string result);
        void RecorderTaskStopped(long taskId);
        void PromoteNewEncryptionPassword(Guid recordingStorageId);
        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);
        /// <summary>
        /// Takes a Guid array and returns a Guid array. The signature ties neither the size nor the
        /// identity of the result to trackIds.
        /// </summary>
        Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds);

        #endregion
    }
}
