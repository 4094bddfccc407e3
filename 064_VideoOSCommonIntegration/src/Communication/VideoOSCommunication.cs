/*
 * Declares three versioned interfaces for calls toward a VideoOS server. They cover configuration,
 * security-token and recorder-task queries, rule actions, events, notifications, bookmarks, PTZ
 * and video-wall requests, and a large family of Process...Response callbacks keyed by a Guid
 * token. None of the three inherits from another or from a shared base, so a type that must serve
 * several versions has to implement each interface on its own. Version 1.02 and version 1.12
 * declare the same signatures; version 1.13 adds one member. The MediaStatusEntry alias makes
 * ReportMediaStatus in every version use the VideoOS.Management.Common type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using MediaStatusEntry = VideoOS.Management.Common.MediaStatusEntry;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Interface towards VideoOS server, Version 1.02
    /// </summary>
    public interface IServerComm102
    {
        /// <summary>
        /// Besides the token and the storage id, this takes an ICallContextInfo, which no other
        /// member here takes. The void return means the caller gets no result from the call itself.
        /// </summary>
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        /// <summary>
        /// The bookmark span is given as one DateTime plus two TimeSpan values. EdgeJobUpdated and
        /// ReportMediaCommittedToDatabase instead pass explicit start and end DateTime values.
        /// </summary>
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        /// <summary>
        /// Like the Get... members, SetRecorderSpecificConfiguration and IsConfigurationCompatible,
        /// this returns its answer directly and takes no token. Most other members return void and
        /// take a Guid token first.
        /// </summary>
        Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds);
        /// <summary>
        /// configDto and securityDto are both bool and passed by position. Swapping them at a call
        /// site compiles without any warning, so call sites must keep this order.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool securityDto);
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderServiceId);
        /// <summary>
        /// This is the one token parameter in the interface typed as string. Every other token is a
        /// Guid, so a Guid must be converted by the caller before it is passed here.
        /// </summary>
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);
        void Log(LogEntry[] logEntries);
        void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent);
        void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable);
        /// <summary>
        /// This is the only collection parameter typed as IEnumerable rather than an array or a
        /// Dictionary. An implementer that enumerates it more than once may run a deferred sequence
        /// more than once.
        /// </summary>
        void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries);
        void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom);
        void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);               
        void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        /// <summary>
        /// failedDevices is keyed by string, not by the Guid device ids used in the other members.
        /// Because it is a reference type, nothing in the signature stops a caller from passing
        /// null for it or for stickerSizes.
        /// </summary>
        void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operation, EvidenceLockResponseStatusDto status, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevices, StickerSizeDto[] stickerSizes);
        void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreData, RestoreEvidenceLockResponseStatusDto status);
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token);
        void ProcessBoolResponse(Guid token, bool value);
        /// <summary>
        /// This overload and the next one differ only by the int errorCode. A call with a token and
        /// a string binds here, so every implementer has to provide both overloads.
        /// </summary>
        void ProcessErrorResponse(Guid token, string message);
        /// <summary>
        /// A call with a token, an int and a string binds to this overload. The plain
        /// ProcessErrorResponse(token, message) form never carries a code.
        /// </summary>
        void ProcessErrorResponse(Guid token, int errorCode, string message);
        void ProcessWarningResponse(Guid token, string message);
        void ProcessExceptionResponse(Guid token, Exception ex);
        void ProcessTimeoutResponse(Guid token);
        void ProcessHeartbeatResponse(Guid token);
        void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted);
        /// <summary>
        /// These four failure callbacks carry only the token. No message or code reaches the
        /// implementer through them.
        /// </summary>
        void ProcessInitializeDiscoveryComponentFailedResponse(Guid token);
        void ProcessRegisterSessionFailedResponse(Guid token);
        void ProcessStartSessionFailedResponse(Guid token);
        void ProcessDiscoveryComponentFailedResponse(Guid token);
        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);
        void ProcessHardwareAlreadyAddedResponse(Guid token);
        /// <summary>
        /// Here errorCode comes last, after the two strings. ProcessHardwareSetupErrorResponse puts
        /// errorCode before its message, so positional arguments must follow each signature.
        /// </summary>
        void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode);
        void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage);
        void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml);
        /// <summary>
        /// SuppressMessage only affects static code analysis and changes neither the signature nor
        /// runtime behaviour. The 1.12 and 1.13 counterparts, which lack it, therefore still match
        /// this member exactly.
        /// </summary>
        [SuppressMessage("Sonar", "S4136", Justification = "Keep in sync with the other class")]
        void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);
        void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);
        void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);
        void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);
        void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder);
        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);
        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);
        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);
        /// <summary>
        /// The three file-system callbacks share the status DTO and message parameters. The two
        /// query forms add a string array for drives or directories, while CreateDirectory carries
        /// none.
        /// </summary>
        void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives);
        void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories);
        void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message);
        bool IsConfigurationCompatible();
        /// <summary>
        /// Six Guid parameters follow the token in a row, and swapping any two of them still
        /// compiles. The multi form differs from SendNotification by taking sourceIds and
        /// sourceGroupsIds arrays in place of a single sourceId.
        /// </summary>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupsIds, DateTime time);
        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);
        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        /// <summary>
        /// The enum is followed by a run of Guid parameters, then an int, then two Guid arrays and
        /// a string. A misordered positional Guid argument compiles silently, so named arguments
        /// make call sites easier to check.
        /// </summary>
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText);
        void ReportMediaStatus(Guid token, MediaStatusEntry[] status);
        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording);
        void UpdateRecorderStatus(Guid token, Guid serviceId, Command.RecorderStatus recorderStatus);
        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal( Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        /// <summary>
        /// These five task members are keyed by the long taskId and take no token. They are the
        /// only members whose target is a long rather than a Guid.
        /// </summary>
        void RemoveRecorderTask(long taskId);
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        void RecorderTaskSucceeded(long taskId, string result);
        void RecorderTaskStopped(long taskId);
        void PromoteNewEncryptionPassword(Guid recordingStorageId);
        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);
    }

    /// <summary>
    /// Interface towards VideoOS server, Version 1.12
    /// </summary>
    public interface IServerComm112
    {
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);
        /// <summary>
        /// The user-defined event is named by a string together with a site Guid. It is not
        /// identified by an id, so the name passed must match exactly what the receiving side looks
        /// up.
        /// </summary>
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        /// <summary>
        /// All requests travel as one array with a single senderTimeUtc. An empty array is a valid
        /// value of the type, and the signature leaves its handling to the implementer.
        /// </summary>
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds);
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool securityDto);
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderServiceId);
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);
        /// <summary>
        /// This takes a long previousSequenceNumber alongside the service id.
        /// GetRecorderTasksWithPendingStop takes only the service id, and both return ServerTaskDto
        /// arrays.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);
        /// <summary>
        /// Log takes a batch of LogEntry values and no token, so it is not tied to any pending
        /// request.
        /// </summary>
        void Log(LogEntry[] logEntries);
        void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent);
        void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable);
        void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries);
        /// <summary>
        /// pan, tilt and zoom are plain doubles, and the interface sets no range or unit for them.
        /// </summary>
        void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom);
        /// <summary>
        /// Reserve and release take identical parameter lists, so only the member name tells the
        /// two outcomes apart.
        /// </summary>
        void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operation, EvidenceLockResponseStatusDto status, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevices, StickerSizeDto[] stickerSizes);
        void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreData, RestoreEvidenceLockResponseStatusDto status);
        /// <summary>
        /// The success, fail, timeout and heartbeat callbacks carry nothing but the token.
        /// ProcessBoolResponse adds one bool and ProcessWarningResponse one string.
        /// </summary>
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token);
        void ProcessBoolResponse(Guid token, bool value);
        void ProcessErrorResponse(Guid token, string message);
        void ProcessErrorResponse(Guid token, int errorCode, string message);
        void ProcessWarningResponse(Guid token, string message);
        /// <summary>
        /// This passes the Exception object itself rather than its message, which is the only
        /// member here to do so.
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
        /// <summary>
        /// In 1.12 this declaration has no SuppressMessage attribute, which is the only textual
        /// difference from 1.02 that touches a member. The signature is unchanged.
        /// </summary>
        void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);
        void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);
        void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);
        void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);
        void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder);
        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);
        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);
        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);
        void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives);
        void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories);
        void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message);
        /// <summary>
        /// This takes no arguments and returns a bool. It is the one member with an empty parameter
        /// list.
        /// </summary>
        bool IsConfigurationCompatible();
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupsIds, DateTime time);
        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);
        /// <summary>
        /// This returns a ServerResponseStatusDto instead of reporting through a Process...Response
        /// callback, and it is keyed by recorderId rather than a token.
        /// </summary>
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);
        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText);
        void ReportMediaStatus(Guid token, MediaStatusEntry[] status);
        /// <summary>
        /// Media committed to the database is reported as a device id plus a start and end
        /// DateTime, the same shape EdgeJobUpdated uses.
        /// </summary>
        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording);
        void UpdateRecorderStatus(Guid token, Guid serviceId, Command.RecorderStatus recorderStatus);
        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        void RemoveRecorderTask(long taskId);
        /// <summary>
        /// percentComplete and status are plain ints with no range set here, and endTime is passed
        /// with every progress update.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        /// <summary>
        /// isFatal travels with the description and exceptionMessage, so an implementer can tell
        /// failure kinds apart without parsing the text.
        /// </summary>
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        void RecorderTaskSucceeded(long taskId, string result);
        void RecorderTaskStopped(long taskId);
        void PromoteNewEncryptionPassword(Guid recordingStorageId);
        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);
    }

    /// <summary>
    /// Interface towards VideoOS server, Version 1.13
    /// </summary>
    public interface IServerComm113
    {
        /// <summary>
        /// Every member from here to the end matches 1.02 and 1.12 signature for signature, apart
        /// from DRARIVELAction2Execute. A change to a shared member has to be made in all three
        /// interfaces, or implementers of one version will stop matching the others.
        /// </summary>
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);
        /// <summary>
        /// siteId and userDefinedEventName are positional, a Guid followed by a string, exactly as
        /// in the older versions.
        /// </summary>
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds);
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool securityDto);
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderServiceId);
        SecurityTokenWithServerTimeDto2 GetSecurityToken(string token);
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);
        void Log(LogEntry[] logEntries);
        /// <summary>
        /// Because 1.13 still declares this one-array form next to DRARIVELAction2Execute, every
        /// 1.13 implementer has to provide both methods.
        /// </summary>
        void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent);
        /// <summary>
        /// Only version 1.13 declares this method; it differs from DRARIVELActionExecute only by the
        /// second target array, targets2. Adding it to 1.02 or 1.12 would change what those
        /// versions require of an implementer.
        /// </summary>
        void DRARIVELAction2Execute(Guid token, Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEventDto triggerEvent);        
        void ProcessPrepareMoveHardwareResponse(Guid token, DeviceTrackIdDto[] deviceTracksWithLiveTable);
        /// <summary>
        /// Discoveries arrive as an IEnumerable here as well. A deferred sequence passed in may
        /// still be evaluated when the implementer reads it.
        /// </summary>
        void ProcessAutomaticDiscoveryResponse(Guid token, IEnumerable<AutomaticScanResultDto> discoveries);
        void ProcessGetAbsolutePtzPositionResponse(Guid token, Guid deviceId, double pan, double tilt, double zoom);
        void ProcessPtzReserveSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        void ProcessPtzReleaseSessionResponse(Guid token, PtzSessionInfo ptzSessionInfo);
        /// <summary>
        /// The operation, status, message, failedDevices dictionary and stickerSizes array all
        /// arrive in a single callback for one token.
        /// </summary>
        void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operation, EvidenceLockResponseStatusDto status, string message, Dictionary<string, EvidenceLockResponseCodeDto> failedDevices, StickerSizeDto[] stickerSizes);
        void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreData, RestoreEvidenceLockResponseStatusDto status);
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token);
        void ProcessBoolResponse(Guid token, bool value);
        void ProcessErrorResponse(Guid token, string message);
        void ProcessErrorResponse(Guid token, int errorCode, string message);
        void ProcessWarningResponse(Guid token, string message);
        void ProcessExceptionResponse(Guid token, Exception ex);
        void ProcessTimeoutResponse(Guid token);
        void ProcessHeartbeatResponse(Guid token);
        /// <summary>
        /// The scan result arrives as a single string. The interface does nothing to decode it, so
        /// an implementer receives it exactly as sent.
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
        /// <summary>
        /// Each database callback takes one DTO whose type name matches the member name. Adding
        /// data to a response means changing that DTO, not this parameter list.
        /// </summary>
        void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);
        void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);
        void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);
        void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);
        void ProcessDatabaseResponseTrackIdsWithoutMediaOnRecorder(Guid token, DatabaseResponseTrackIdsWithoutMediaOnRecorderDto databaseResponseTrackIdsWithoutMediaOnRecorder);
        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);
        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);
        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);
        void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives);
        void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories);
        void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message);
        /// <summary>
        /// In 1.13 this check keeps the same parameterless bool form, so callers can ask it the
        /// same way through any of the three versions.
        /// </summary>
        bool IsConfigurationCompatible();
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupsIds, DateTime time);
        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);
        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds, string monitorText);
        /// <summary>
        /// MediaStatusEntry resolves through the alias at the top of the file, so all three
        /// versions share one entry type for this call.
        /// </summary>
        void ReportMediaStatus(Guid token, MediaStatusEntry[] status);
        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording);
        /// <summary>
        /// RecorderStatus is qualified with Command, so this parameter is the
        /// Command.RecorderStatus type rather than any other RecorderStatus in scope.
        /// </summary>
        void UpdateRecorderStatus(Guid token, Guid serviceId, Command.RecorderStatus recorderStatus);
        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        /// <summary>
        /// RemoveRecorderTask takes only the id. The progress, failed, succeeded and stopped
        /// members below it each add their own detail for the same long id.
        /// </summary>
        void RemoveRecorderTask(long taskId);
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        void RecorderTaskSucceeded(long taskId, string result);
        void RecorderTaskStopped(long taskId);
        /// <summary>
        /// This and UpdateRecorderStatusData take no token and are addressed by a storage id or a
        /// service id instead. UpdateRecorderStatusData passes infoType and data as free strings.
        /// </summary>
        void PromoteNewEncryptionPassword(Guid recordingStorageId);
        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);
    }
}
