/*
 * Declares one flat interface, with no base interface, for a recorder's exchanges with its server.
 * It covers configuration and security token fetches, logging, notifications, matrix and video
 * wall operations, media and recorder status reports, rule and event actions, a long run of
 * Process...Response callbacks, and recorder task bookkeeping. Only the first five members return
 * a value; every other member is void. Most void members take a Guid token as their first
 * argument. Task members after GetRecorderTasks are keyed by a long taskId instead, and Log,
 * PromoteNewEncryptionPassword and UpdateRecorderStatusData take no token at all.
 */
using System;
using System.Net;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.Communication
{ 
    public interface IServerComm40
    {
        /// <summary>
        /// The caller passes no arguments, so the answer can come only from state the
        /// implementation already holds.
        /// </summary>
        bool IsConfigurationCompatible();
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderId);
        /// <summary>
        /// configDto and secutityDto are plain flags. The return type stays
        /// CompleteConfigurationDto for every combination, including both false.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderId, bool configDto, bool secutityDto);
        /// <summary>
        /// Unlike the Guid token arguments used everywhere else in this interface, this token is a
        /// string.
        /// </summary>
        SecurityTokenWithServerTimeDto GetSecurityToken(string token);
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);

        /// <summary>
        /// Takes a batch of LogEntry records with neither a token nor a recorder id; an empty array
        /// is a valid argument for this parameter type.
        /// </summary>
        void Log(LogEntry[] logEntries);

        /// <summary>
        /// Takes sourceIds and sourceGroupsIds as arrays, where SendNotification takes a single
        /// sourceId; the leading Guid arguments and the trailing time line up between the two
        /// members.
        /// </summary>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recoderId, Guid[] sourceIds, Guid[] sourceGroupsIds,
            DateTime time);

        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);

        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        /// <summary>
        /// The signature has no optional parameters, so every id, viewPosition and both arrays must
        /// be supplied on each call, whatever operationType is chosen.
        /// </summary>
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds,
            Guid[] deviceGroupIds);


        /// <summary>
        /// deviceIds and mediaTime are parallel arrays matched by index: deviceIds[1] pairs with
        /// mediaTime[1]. Nothing in the signature forces equal lengths, so callers must keep the
        /// two aligned.
        /// </summary>
        void ReportMediaStatus(Guid token, Guid[] deviceIds, DateTime[] mediaTime);


        /// <summary>
        /// Updates the status of a recorder in the administration part.
        /// </summary>
        void UpdateRecorderStatus(Guid token, Guid recorderId, RecorderStatus recorderStatus);

        /// <summary>
        /// The settings for one hardwareId travel as an XML string rather than as a typed DTO.
        /// </summary>
        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        /// <summary>
        /// One senderTimeUtc is sent for the whole array of requests, not one time per request.
        /// </summary>
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        /// <summary>
        /// One header, description and set of times is passed for the whole deviceIds array.
        /// </summary>
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);
        /// <summary>
        /// Each Process...Response member from here on takes the Guid token first. They differ only
        /// in the payload that follows, which ranges from nothing to typed DTOs and arrays.
        /// </summary>
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token) ;
        void ProcessBoolResponse(Guid token, bool value);
        void ProcessErrorResponse(Guid token, string message);
        void ProcessWarningResponse(Guid token, string message);
        void ProcessExceptionResponse(Guid token, Exception ex);
        void ProcessTimeoutResponse(Guid token);
        void ProcessHeartBeatResponse(Guid token);
        /// <summary>
        /// progressMax and progressCurrent are plain ints, and nothing in the signature keeps
        /// progressCurrent between 0 and progressMax. currentIPAddress is the reason this file
        /// imports System.Net.
        /// </summary>
        void ProcessHardwareScanStatusResponse(Guid token, int progressMax, int progressCurrent, string currentAction, IPAddress currentIPAddress, string currentInfo, bool deviceLocatedAtIPAddress);
        /// <summary>
        /// Detected, rejected and timed-out hardware arrive together as three separate arrays in a
        /// single call.
        /// </summary>
        void ProcessHardwareScanCompleteResponse(Guid token, HardwareDetectionInfoDto[] hardwareDetected, HardwareDetectionInfoDto[] hardwareRejected, HardwareDetectionInfoDto[] hardwareTimedOut);
        void ProcessHardwareScanAbortedResponse(Guid token);
        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);
        void ProcessHardwareAlreadyAddedResponse(Guid token);
        void ProcessHardwareUnsupportedResponse(Guid token);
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
        /// Takes the recorder id with a long previousSequenceNumber. The remaining task members
        /// identify a task only by its long taskId.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid recorderId, long previousSequenceNumber);
        void RemoveRecorderTask(long taskId);

        /// <summary>
        /// Neither status nor percentComplete is constrained by its type, since both are raw ints,
        /// so their meaning rests on agreement between caller and implementation.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        /// <summary>
        /// Carries isFatal beside two strings. RecorderTaskSucceeded below takes only the taskId,
        /// so success reports no text here.
        /// </summary>
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        void RecorderTaskSucceeded(long taskId);
        
        void PromoteNewEncryptionPassword(Guid recordingStorageId);

        /// <summary>
        /// infoType and data are both free strings, so the signature does not constrain the kind of
        /// status or how it is encoded.
        /// </summary>
        void UpdateRecorderStatusData(Guid recorderId, string infoType, string data);

    }
}
