/*
 * Extends the member set of IServerComm60 and also imports VideoOS.Management.Common. Like the
 * other interfaces here it has no base interface, so implementing IServerComm70 gives a class no
 * IServerComm60 implementation for free. The first five members still return configuration and
 * token results and every other member is void. The token-first pattern continues through the
 * evidence lock callbacks and every other Process...Response member.
 */
using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Communication
{ 
    /// <summary>
    /// In version 7.0, media status changes from parallel arrays to MediaStatusEntry records. The
    /// version also adds manual recording state, DRARIVEL action execution, evidence lock responses and
    /// a result string on task success.
    /// </summary>
    public interface IServerComm70
    {
        bool IsConfigurationCompatible();
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderServiceId);
        /// <summary>
        /// recorderServiceId names the recorder, and the two bool flags give the same return type
        /// in every combination.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool securityDto);
        SecurityTokenWithServerTimeDto GetSecurityToken(string token); 
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);

        void Log(LogEntry[] logEntries);

        /// <summary>
        /// Source ids and source group ids travel as arrays; the recoderId parameter keeps its name
        /// here.
        /// </summary>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recoderId, Guid[] sourceIds, Guid[] sourceGroupsIds,
            DateTime time);

        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);

        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds,
            Guid[] deviceGroupIds);

        /// <summary>
        /// With one array of MediaStatusEntry there is no second array whose length must match,
        /// unlike the parallel arrays in IServerComm60.
        /// </summary>
        void ReportMediaStatus(Guid token, MediaStatusEntry[] status);
        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        /// <summary>
        /// One device and one bool per call, so changing the state of several devices takes several
        /// calls.
        /// </summary>
        void ReportManualRecordingState(Guid token, Guid deviceId, bool isManualRecording);
        /// <summary>
        /// Same arguments as ReportMediaCommittedToDatabase: one device with a start and end time.
        /// </summary>
        void EdgeJobUpdated(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);

        /// <summary>
        /// Updates the status of a recorder in the administration part.
        /// </summary>
        void UpdateRecorderStatus(Guid token, Guid serviceId, RecorderStatus recorderStatus);

        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        /// <summary>
        /// Takes an action id, an action name, an array of target ids and the same TriggerEventDto
        /// type that TriggerEventAsGlobal uses.
        /// </summary>
        void DRARIVELActionExecute(Guid token, Guid actionId, string actionName, Guid[] targets, TriggerEventDto triggerEvent);
        /// <summary>
        /// Still the only member that takes an ICallContextInfo besides the token.
        /// </summary>
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);

        /// <summary>
        /// failedDevices is a Dictionary with string keys, so each key appears at most once and the
        /// map may be empty. size is a long, so values beyond the int range fit; status and message
        /// travel beside the map.
        /// </summary>
        void ProcessResponseEvidenceLock(Guid token, EvidenceLockActionDto operation, EvidenceLockResponseStatusDto status, string message, System.Collections.Generic.Dictionary<string, EvidenceLockResponseCodeDto> failedDevices, long size);
        /// <summary>
        /// Restore results arrive as an array of EvidenceLockRestoreDataDto with a single
        /// RestoreEvidenceLockResponseStatusDto for the call.
        /// </summary>
        void ProcessResponseRestoreEvidenceLock(Guid token, EvidenceLockRestoreDataDto[] restoreData, RestoreEvidenceLockResponseStatusDto status);

        /// <summary>
        /// Every response callback from here on takes the Guid token first, then its own payload or
        /// none.
        /// </summary>
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token) ;
        void ProcessBoolResponse(Guid token, bool value);
        void ProcessErrorResponse(Guid token, string message);
        void ProcessWarningResponse(Guid token, string message);
        void ProcessExceptionResponse(Guid token, Exception ex);
        void ProcessTimeoutResponse(Guid token);
        /// <summary>
        /// Spelled Heartbeat, matching IServerComm60 and not IServerComm50.
        /// </summary>
        void ProcessHeartbeatResponse(Guid token);
        void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted);
        void ProcessInitializeDiscoveryComponentFailedResponse(Guid token);
        void ProcessRegisterSessionFailedResponse(Guid token);
        void ProcessStartSessionFailedResponse(Guid token);
        void ProcessDiscoveryComponentFailedResponse(Guid token);
        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);
        void ProcessHardwareAlreadyAddedResponse(Guid token);
        /// <summary>
        /// Carries productName, productVersion and an int errorCode;
        /// ProcessHardwareSetupErrorResponse below adds an errorMessage beside its code.
        /// </summary>
        void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode);
        void ProcessHardwareSetupErrorResponse(Guid token, int errorCode, string errorMessage);
        void ProcessSynchronizeDevicePresetsResponse(Guid token, string presetsXml);
        void ProcessDatabaseResponseCreateStorage(Guid token, DatabaseResponseCreateStorageDto databaseResponseCreateStorage);
        void ProcessDatabaseResponseCreateArchive(Guid token, DatabaseResponseCreateArchiveDto databaseResponseCreateArchive);
        void ProcessDatabaseResponseVerifyStoragePath(Guid token, DatabaseResponseVerifyStoragePathDto databaseResponseVerifyStoragePath);
        void ProcessDatabaseResponseVerifyArchivePath(Guid token, DatabaseResponseVerifyArchivePathDto databaseResponseVerifyArchivePath);
        void ProcessDatabaseResponseDiskUsage(Guid token, DatabaseResponseDiskUsageDto databaseResponseDiskUsage);
        void ProcessDatabaseResponseDiskUsages(Guid token, DatabaseResponseDiskUsagesDto databaseResponseDiskUsages);
        void ProcessDatabaseResponseArchiveInformation(Guid token, DatabaseResponseArchiveInformationDto databaseResponseArchiveInformation);
        void ProcessServerFileSystemResponseQueryDrives(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] drives);
        void ProcessServerFileSystemResponseQueryDirectories(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message, string[] directories);
        void ProcessServerFileSystemResponseCreateDirectory(Guid token, ServerFileSystemResponseStatusDto serverFileSystemResponseStatusDto, string message);

        /// <summary>
        /// Takes a serviceId and a long previousSequenceNumber; GetRecorderTasksWithPendingStop
        /// below takes the serviceId alone.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);
        void RemoveRecorderTask(long taskId);

        /// <summary>
        /// status stays an int and percentComplete an unbounded int.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        /// <summary>
        /// Takes a result string beside the taskId, where RecorderTaskSucceeded in IServerComm60
        /// takes the id alone.
        /// </summary>
        void RecorderTaskSucceeded(long taskId, string result);
        /// <summary>
        /// Stopping is reported by taskId only, with no reason or result text.
        /// </summary>
        void RecorderTaskStopped(long taskId);
        
        void PromoteNewEncryptionPassword(Guid recordingStorageId);

        /// <summary>
        /// Keyed by serviceId, with infoType and data as free strings.
        /// </summary>
        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);

    }
}
