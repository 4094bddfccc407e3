/*
 * Builds on the members of IServerComm50. It adds media commit and edge job reports, a hardware
 * setup error callback, and task stopping through GetRecorderTasksWithPendingStop and
 * RecorderTaskStopped. Several members now name the recorder by recorderServiceId or serviceId,
 * while SetRecorderSpecificConfiguration, SendMultiNotification and SendNotification keep their
 * recorder id parameters. The heartbeat callback is spelled Heartbeat, and the unsupported
 * hardware callback now carries product details and an error code.
 */
using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.Communication
{ 
    public interface IServerComm60
    {
        bool IsConfigurationCompatible();
        /// <summary>
        /// The argument is named recorderServiceId here, while SetRecorderSpecificConfiguration
        /// below still takes recorderId.
        /// </summary>
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderServiceId);
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderServiceId, bool configDto, bool securityDto);
        SecurityTokenWithServerTimeDto GetSecurityToken(string token); 
        /// <summary>
        /// Still keyed by recorderId, not by a service id.
        /// </summary>
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);

        void Log(LogEntry[] logEntries);

        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recoderId, Guid[] sourceIds, Guid[] sourceGroupsIds,
            DateTime time);

        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);

        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds,
            Guid[] deviceGroupIds);

        /// <summary>
        /// Media status still travels as two parallel arrays matched by index, with equal lengths
        /// left to the caller.
        /// </summary>
        void ReportMediaStatus(Guid token, Guid[] deviceIds, DateTime[] mediaTime);
        /// <summary>
        /// Reports a single device with a startTime and endTime pair per call, so several devices
        /// need several calls.
        /// </summary>
        void ReportMediaCommittedToDatabase(Guid token, Guid deviceId, DateTime startTime, DateTime endTime);
        /// <summary>
        /// Has the same parameter list as ReportMediaCommittedToDatabase, so the two reports can be
        /// told apart only by which member is called.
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
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);

        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token) ;
        void ProcessBoolResponse(Guid token, bool value);
        void ProcessErrorResponse(Guid token, string message);
        void ProcessWarningResponse(Guid token, string message);
        void ProcessExceptionResponse(Guid token, Exception ex);
        void ProcessTimeoutResponse(Guid token);
        /// <summary>
        /// Spelled Heartbeat, where IServerComm50 has ProcessHeartBeatResponse; the two interfaces
        /// therefore do not share this method name.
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
        /// Now carries productName, productVersion and an int errorCode with the token, instead of
        /// the token alone.
        /// </summary>
        void ProcessHardwareUnsupportedResponse(Guid token, string productName, string productVersion, int errorCode);
        /// <summary>
        /// A separate setup error callback with an int errorCode and a message, beside the
        /// unsupported hardware callback above.
        /// </summary>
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
        /// Keyed by serviceId with a long previousSequenceNumber.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid serviceId, long previousSequenceNumber);
        /// <summary>
        /// Takes only the serviceId and no sequence number, and returns an array of ServerTaskDto.
        /// </summary>
        ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId);
        void RemoveRecorderTask(long taskId);

        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        void RecorderTaskSucceeded(long taskId);
        /// <summary>
        /// Adds a stopped outcome beside failed and succeeded, each keyed by taskId alone.
        /// </summary>
        void RecorderTaskStopped(long taskId);
        
        void PromoteNewEncryptionPassword(Guid recordingStorageId);

        /// <summary>
        /// Keyed by serviceId, with infoType and data as unconstrained strings.
        /// </summary>
        void UpdateRecorderStatusData(Guid serviceId, string infoType, string data);

    }
}
