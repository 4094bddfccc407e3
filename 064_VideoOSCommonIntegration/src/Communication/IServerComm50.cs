/*
 * Declares a contract shaped like IServerComm41s except for hardware scanning. The scan status,
 * complete and aborted callbacks are replaced by ProcessHardwareScanProgressResponse, which takes
 * a single string, and by four failure callbacks that take only the token. Since no member takes
 * an IPAddress, the file imports only System and the Command namespace. The interface stands alone
 * with no base interface, so implementing it says nothing about IServerComm40 or IServerComm41s.
 */
using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.Communication
{ 
    public interface IServerComm50
    {
        bool IsConfigurationCompatible();
        ConfigurationVersionDto GetCurrentConfigurationVersions(Guid recorderId);
        /// <summary>
        /// configDto and secutityDto are independent flags; every combination yields the same
        /// CompleteConfigurationDto type.
        /// </summary>
        CompleteConfigurationDto GetCompleteConfiguration(Guid recorderId, bool configDto, bool secutityDto);
        /// <summary>
        /// A string token in, a SecurityTokenWithServerTimeDto out; this is the only member here
        /// that takes a token as a string.
        /// </summary>
        SecurityTokenWithServerTimeDto GetSecurityToken(string token); 
        ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration);

        void Log(LogEntry[] logEntries);

        /// <summary>
        /// Source ids and source group ids are both arrays, unlike the single sourceId of
        /// SendNotification below.
        /// </summary>
        void SendMultiNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recoderId, Guid[] sourceIds, Guid[] sourceGroupsIds,
            DateTime time);

        void SendNotification(Guid token, Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid sourceId, DateTime time);

        void SetMatrixView(Guid token, Guid matrixId, Guid[] deviceIds);
        void VideoWallOperation(Guid token, VideoWallOperationDto operationType, Guid videoWallId, Guid monitorId, Guid presetId, Guid viewId, Guid layoutId, int viewPosition, Guid[] deviceIds,
            Guid[] deviceGroupIds);


        /// <summary>
        /// deviceIds and mediaTime are still parallel arrays here, paired by index and not
        /// length-checked by the signature.
        /// </summary>
        void ReportMediaStatus(Guid token, Guid[] deviceIds, DateTime[] mediaTime);


        /// <summary>
        /// Updates the status of a recorder in the administration part.
        /// </summary>
        void UpdateRecorderStatus(Guid token, Guid recorderId, RecorderStatus recorderStatus);

        void UpdateHardwareReadOnlySettings(Guid token, Guid hardwareId, string updatedSettingsXml);
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void UpdateHardwareDriver(Guid token, SystemConfigurationDto systemConfiguration);
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        void ActivateUserDefinedEventOnRemoteSite(Guid token, Guid siteId, string userDefinedEventName);
        void AddBookmark(Guid token, Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter);
        /// <summary>
        /// Takes an ICallContextInfo besides the token; no other member in this interface does.
        /// </summary>
        void ActivateArchiving(Guid token, ICallContextInfo callContextInfo, Guid archiveStorageId);

        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token) ;
        void ProcessBoolResponse(Guid token, bool value);
        void ProcessErrorResponse(Guid token, string message);
        void ProcessWarningResponse(Guid token, string message);
        void ProcessExceptionResponse(Guid token, Exception ex);
        void ProcessTimeoutResponse(Guid token);
        /// <summary>
        /// The method name is spelled HeartBeat here. IServerComm60 spells it Heartbeat, so a class
        /// implementing both interfaces needs two separate methods.
        /// </summary>
        void ProcessHeartBeatResponse(Guid token);
        /// <summary>
        /// The whole scan result arrives as one string, with no typed structure in the signature,
        /// so producer and consumer must agree on its content.
        /// </summary>
        void ProcessHardwareScanProgressResponse(Guid token, string scanResultXmlEncrypted);
        /// <summary>
        /// This and the next three failure callbacks take only the token. Which step failed is told
        /// by which method is called, not by a code or a message.
        /// </summary>
        void ProcessInitializeDiscoveryComponentFailedResponse(Guid token);
        void ProcessRegisterSessionFailedResponse(Guid token);
        void ProcessStartSessionFailedResponse(Guid token);
        void ProcessDiscoveryComponentFailedResponse(Guid token);
        void ProcessHardwareSetupInformationResponse(Guid token, HardwareSetupInformationDto hardwareSetupInformation);
        void ProcessHardwareAlreadyAddedResponse(Guid token);
        /// <summary>
        /// Takes only the token, with no product details or error code attached.
        /// </summary>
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
        /// Takes one recorder id and a long previousSequenceNumber and returns an array of
        /// ServerTaskDto.
        /// </summary>
        ServerTaskDto[] GetRecorderTasks(Guid recorderId, long previousSequenceNumber);
        void RemoveRecorderTask(long taskId);

        /// <summary>
        /// status and percentComplete are plain ints, so nothing in the signature limits their
        /// range.
        /// </summary>
        void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime);
        void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage);
        /// <summary>
        /// Success is reported by taskId alone, with no result text.
        /// </summary>
        void RecorderTaskSucceeded(long taskId);
        
        void PromoteNewEncryptionPassword(Guid recordingStorageId);

        /// <summary>
        /// infoType and data are free strings keyed by recorder id.
        /// </summary>
        void UpdateRecorderStatusData(Guid recorderId, string infoType, string data);

    }
}
