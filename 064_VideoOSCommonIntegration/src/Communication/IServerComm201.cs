/*
 * Declares what a server object offers the recording servers that call it: queries that return
 * configuration, tokens and task lists, one-way reports and notifications, and a Process member
 * for each kind of response, each taking a Guid token first. The recorder-task members instead
 * address a task by a long id. A member added, removed or changed here must be matched at once by
 * every implementation and every caller.
 */
using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Server object for the calls of 2.0.1 recording servers over remoting: configuration,
    /// tokens, logs, events, responses by kind, and the recorder tasks.
    /// </summary>
    public interface IServerComm201
    {
        /// <summary>
        /// Takes a response as a single object, unlike the Process members below, which take a
        /// token and loose arguments.
        /// </summary>
        void SendResponse(ResponseBase response);
        bool IsConfigurationCompatible();
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId);
        /// <summary>
        /// The two flags are plain bools next to each other, so a swapped pair still compiles; pass
        /// them in the declared order, configDto then secutityDto.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool secutityDto);
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);
        /// <summary>
        /// Receives a batch of entries in one call rather than one call per entry.
        /// </summary>
        void Log(LogEntry[] logEntries);
        void EventSubscriptionStateChanged(Guid serviceId, bool eventSubscriptionState);
        /// <summary>
        /// Differs from SendNotification only in taking arrays of source ids and source group ids
        /// where SendNotification takes a single source id; the other arguments keep the same
        /// order.
        /// </summary>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time);
        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);
        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText);
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        void ReportMediaStatus(Guid token, MediaStatusEntry[] status);
        /// <summary>
        /// Has the same parameter list as EdgeJobUpdated, so calling the wrong one of the two
        /// compiles without complaint.
        /// </summary>
        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording);
        void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatusesDto recorderStatus);
        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        /// <summary>
        /// The only member that takes an ICallContextInfo next to the token.
        /// </summary>
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);
        void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent);
        /// <summary>
        /// Like DRARIVELActionExecute, with a second targets array before the trigger event.
        /// </summary>
        void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent);
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token);
        void ProcessBoolResponse(Guid token, bool value);
        void ProcessErrorResponse(Guid token, string message);
        /// <summary>
        /// A call that passes an int error code binds to this overload; the one above carries only
        /// the message.
        /// </summary>
        void ProcessErrorResponse(Guid token, int errorCode, string message);
        void ProcessWarningResponse(Guid token, string message);
        /// <summary>
        /// Carries the Exception object itself across the call rather than its text.
        /// </summary>
        void ProcessExceptionResponse(Guid token, Exception exception);
        void ProcessTimeoutResponse(Guid token);
        void ProcessHeartbeatResponse(Guid token);
        void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted);
        void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom);
        void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessInitializeDiscoveryComponentFailedResponse(Guid token);
        void ProcessRegisterSessionFailedResponse(Guid token);
        void ProcessStartSessionFailedResponse(Guid token);
        void ProcessDiscoveryComponentFailedResponse(Guid token);
        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);
        void ProcessHardwareAlreadyAddedResponse(Guid token);
        void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode);
        void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage);
        void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml);
        /// <summary>
        /// The port is nullable, so a response may leave it unset; the address, gateway and mask
        /// arrive as strings.
        /// </summary>
        void ProcessGetHardwareNetworkSettingsResponse(Guid token, Guid hardwareId, string hardwareAddress, Int32? hardwarePort, string defaultGateway, string subnetMask);
        void ProcessGetHardwareUsersResponse(Guid token, GetHardwareUsersResponseDto responseDto);
        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);
        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);
        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);
        void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder);
        /// <summary>
        /// The failed devices come as a concrete Dictionary keyed by string, so callers must build
        /// that type rather than any IDictionary.
        /// </summary>
        void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operationDto, EvidenceLockResponseStatusDto statusDto, string message, System.Collections.Generic.Dictionary<string, EvidenceLockResponseCodeDto> failedDevicesDto, StickerSizeDto[] stickerSizesDto);
        void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreDataDto, RestoreEvidenceLockResponseStatusDto statusDto);
        /// <summary>
        /// The three file-system responses share a status and a message; only the two queries carry
        /// a result array.
        /// </summary>
        void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives);
        void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories);
        void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message);
        void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable);
        /// <summary>
        /// Accepts any sequence, and a lazy one is evaluated only when, and as often as, the
        /// implementation enumerates it.
        /// </summary>
        void ProcessAutomaticDiscoveryResponse(Guid token, System.Collections.Generic.IEnumerable<AutomaticScanResultDto> discoveries);
        /// <summary>
        /// Task queries are keyed by service id, while the task members below address a single task
        /// by its long id.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);
        void RemoveRecorderTask(long taskId);
        /// <summary>
        /// Status is a plain int and percentComplete is not bounded by its type, so range rules
        /// rest with caller and implementation.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        void RecorderTaskSucceeded(long taskId, string result);
        void RecorderTaskStopped(long taskId);
        void PromoteNewEncryptionPassword(Guid recordingStorageId);
        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);
        Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds);
        /// <summary>
        /// Takes a concrete Dictionary but returns the wider IDictionary, so callers should not
        /// rely on the result's concrete type.
        /// </summary>
        System.Collections.Generic.IDictionary<Guid, int> UpdateDriverNumbers(System.Collections.Generic.Dictionary<Guid, int> drivers);
    }
}
