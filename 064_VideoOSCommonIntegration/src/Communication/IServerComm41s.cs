/*
 * Declares the same members as IServerComm40, with identical names, parameter lists and return
 * types, but as a separate interface. Neither interface inherits from the other, so a class
 * serving both must implement each one, and a reference of one type cannot stand in for the other.
 * The same split holds: five members return configuration or token results and the rest are void.
 * Notification, operation and Process...Response members take a Guid token first, and task members
 * are keyed by long ids.
 */
using System;
using System.Net;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.Communication
{ 
    public interface IServerComm41s
    {
        /// <summary>
        /// Parameterless; a caller can only ask, not supply anything to compare against.
        /// </summary>
        bool IsConfigurationCompatible();
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderId);
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderId, bool configDto, bool secutityDto);
        /// <summary>
        /// The token parameter here is a string; everywhere else in the interface a token is a
        /// Guid.
        /// </summary>
        SecurityTokenWithServerTimeDto GetSecurityToken(string token); 
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);

        void Log(LogEntry[] logEntries);

        /// <summary>
        /// The array form of SendNotification: both source ids and source group ids are sent as
        /// arrays in one call.
        /// </summary>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recoderId, Guid[] sourceIds, Guid[] sourceGroupsIds,
            DateTime time);

        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);

        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds,
            Guid[] deviceGroupIds);


        /// <summary>
        /// The two arrays pair up by position, for example deviceIds[0] with mediaTime[0]. Nothing
        /// in the signature enforces equal lengths.
        /// </summary>
        void ReportMediaStatus(Guid token, Guid[] deviceIds, DateTime[] mediaTime);


        /// <summary>
        /// Updates the status of a recorder in the administration part.
        /// </summary>
        void UpdateRecorderStatus(Guid token, Guid recorderId, RecorderStatus recorderStatus);

        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        /// <summary>
        /// A whole array of requests shares one senderTimeUtc, and an empty array is allowed by the
        /// parameter type.
        /// </summary>
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        /// <summary>
        /// The only member of this interface that takes an ICallContextInfo, passed beside the
        /// token and the archive storage id.
        /// </summary>
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);

        /// <summary>
        /// From here to the task members, every callback takes the Guid token first. Success, fail,
        /// timeout and heartbeat carry nothing else, while the others add a bool, a message, an
        /// exception or a DTO.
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
        /// progressCurrent and progressMax are independent ints, with no range tie in the
        /// signature. The IPAddress parameter is why System.Net is imported.
        /// </summary>
        void ProcessHardwareScanStatusResponse(Guid token, int progressMax, int progressCurrent, string currentAction, IPAddress currentIPAddress, string currentInfo, bool deviceLocatedAtIPAddress);
        /// <summary>
        /// The three outcome arrays come in one call, so one callback reports detected, rejected
        /// and timed-out hardware together.
        /// </summary>
        void ProcessHardwareScanCompleteResponse(Guid token, HardwareDetectionInfoDto[] hardwareDetected, HardwareDetectionInfoDto[] hardwareRejected, HardwareDetectionInfoDto[] hardwareTimedOut);
        /// <summary>
        /// Carries only the token, with no reason or partial results.
        /// </summary>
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
        /// Returns an array of ServerTaskDto for one recorder, given a long previousSequenceNumber.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid recorderId, long previousSequenceNumber);
        void RemoveRecorderTask(long taskId);

        /// <summary>
        /// status is an int rather than an enum, and percentComplete is likewise unbounded by its
        /// type.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        /// <summary>
        /// Failure carries a description, an isFatal flag and an exceptionMessage; success below
        /// carries only the id.
        /// </summary>
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        void RecorderTaskSucceeded(long taskId);
        
        void PromoteNewEncryptionPassword(Guid recordingStorageId);

        /// <summary>
        /// Both infoType and data are unconstrained strings paired with one recorder id.
        /// </summary>
        void UpdateRecorderStatusData(Guid recorderId, string infoType, string data);

    }
}
