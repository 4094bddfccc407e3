/*
 * Declares the members a class must supply to be used as an IServerComm133. It repeats every
 * member signature of IServerComm132 and adds UpdateDriverNumbers, so a class must implement that
 * method as well to satisfy this interface. Importing System.Collections.Generic lets Dictionary,
 * IEnumerable and IDictionary appear without namespace prefixes. The interface holds no state.
 * Nine members return a value, the others are void, and most void members open with a Guid named
 * token.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Communication
{
    public interface IServerComm133
    {
        #region Methods

        /// <summary>
        /// Has no inputs, so the bool result reflects only whatever the implementing object already
        /// knows.
        /// </summary>
        bool IsConfigurationCompatible();
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderServiceId);
        /// <summary>
        /// configDto and securityDto are independent flags, giving four legal combinations. The
        /// implementer decides what the returned object contains when both are false.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool securityDto);
        /// <summary>
        /// This token is the only one in the interface typed as string. Callers holding a Guid must
        /// convert it to text first.
        /// </summary>
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);
        /// <summary>
        /// Both null and a zero-length LogEntry array are permitted by the type.
        /// </summary>
        void Log(LogEntry[] logEntries);
        void EventSubscriptionStateChanged(Guid serviceId, bool eventSubscriptionState);
        /// <summary>
        /// The two Guid arrays may each be empty or null as far as the type is concerned. Which of
        /// them is used depends on the implementer.
        /// </summary>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupsIds, DateTime time);
        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);
        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        /// <summary>
        /// Every Guid parameter here shares one type, so an argument-order mistake such as swapping
        /// presetId and viewId compiles silently. viewPosition has no range in the type.
        /// </summary>
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText);
        void ReportMediaStatus(Guid token, VideoOS.Management.Common.MediaStatusEntry[] status);
        /// <summary>
        /// The two DateTime values carry no ordering or Kind guarantee in the signature.
        /// </summary>
        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording);
        void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatusesDto recorderStatus);
        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        /// <summary>
        /// senderTimeUtc is named for UTC, but DateTime accepts any Kind, so the signature does not
        /// enforce it.
        /// </summary>
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        /// <summary>
        /// The event is named by a string rather than an id. Empty or null names are not excluded
        /// by the type.
        /// </summary>
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        /// <summary>
        /// TimeSpan permits zero and negative values, so limits on timeBefore and timeAfter must be
        /// checked by implementers.
        /// </summary>
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent);
        void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent);
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);
        /// <summary>
        /// Because System.Collections.Generic is imported here, Dictionary appears unqualified.
        /// Callers must still pass a concrete Dictionary with string keys.
        /// </summary>
        void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operation, EvidenceLockResponseStatusDto status, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevices, StickerSizeDto[] stickerSizes);
        void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreData, RestoreEvidenceLockResponseStatusDto status);
        void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable);
        /// <summary>
        /// A lazily evaluated sequence satisfies IEnumerable, so iterating discoveries twice may
        /// re-run the producer or give different results.
        /// </summary>
        void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries);
        /// <summary>
        /// pan, tilt and zoom accept any double, including NaN and the infinities.
        /// </summary>
        void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom);
        void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token);
        void ProcessBoolResponse(Guid token, bool value);
        /// <summary>
        /// Overloaded with the three-argument form on the next line. A two-argument call with a
        /// Guid and a string resolves here.
        /// </summary>
        void ProcessErrorResponse(Guid token, string message);
        void ProcessErrorResponse(Guid token, int errorCode, string message);
        void ProcessWarningResponse(Guid token, string message);
        /// <summary>
        /// Carries the full Exception, so its runtime type and StackTrace reach the implementer.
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
        /// The previousSequenceNumber argument has no range in its long type. The returned array
        /// may be null or empty.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);
        void RemoveRecorderTask(long taskId);
        /// <summary>
        /// percentComplete is an int without bounds, so a value like -5 or 250 is not rejected by
        /// the signature.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        /// <summary>
        /// Two strings and a bool describe the failure. The signature does not require the strings
        /// to be non-null.
        /// </summary>
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        void RecorderTaskSucceeded(long taskId, string result);
        void RecorderTaskStopped(long taskId);
        void PromoteNewEncryptionPassword(Guid recordingStorageId);
        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);
        /// <summary>
        /// The result is a separate Guid array whose size and identity the signature does not tie
        /// to trackIds.
        /// </summary>
        Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds);
        /// <summary>
        /// This takes a concrete Dictionary but returns the wider IDictionary, so the result may be
        /// the same instance that was passed in or a new one. Callers that change either should not
        /// assume which. The input cannot hold duplicate Guid keys, because Dictionary rejects
        /// them.
        /// </summary>
        IDictionary<Guid, int> UpdateDriverNumbers(Dictionary<Guid, int> drivers);

        #endregion
    }
}
