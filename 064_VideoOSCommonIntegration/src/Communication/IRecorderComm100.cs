/*
 * Declares the calls a recorder connection accepts: commands such as attaching, hardware scans,
 * configuration updates, rule actions, PTZ sessions, and database, file-system and evidence-lock
 * operations, plus the Process...Response methods that carry results back. Every member except
 * IsConnectionAlive returns void, so a command's outcome cannot come from its return value. Each
 * command and each response method takes a Guid token, and that token is the only value a success,
 * fail, timeout or heartbeat response carries to match it to a request.
 */
namespace VideoOS.Common.Integration.Communication
{
    using System;

    public interface IRecorderComm100
    {
        void RecorderAttach(Guid token, CommunicationCallContextDto callContextInfo);
        void TriggerCustomEvent(Guid token, CommunicationCallContextDto callContextInfo, TriggerEventDto triggerEvent);

        /// <summary>
        /// Scan settings arrive as XML strings rather than typed objects, so this signature does
        /// not check their shape.
        /// </summary>
        void HardwareScan(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid sessionId, HardwareScanOperationDto2 hardwareScanOperationDto, string credentialsXmlEncrypted, bool useDefaultCredentials, string prioritizedDriversXml, string selectedDriversXml, string addressIntervalsXml, string addressDriverPairsXml, string hostedScanParametersXmlEncrypted);
        void UpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);
        /// <summary>
        /// Same parameters as UpdateSystemConfiguration; only the method chosen marks the
        /// replace-hardware case.
        /// </summary>
        void ReplaceHardwareUpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);
        void UpdateSecurityConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);
        void ExecuteRuleActions(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void UpdateUserSecurityTokens(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto2 securityTokens);
        void GetHardwareSetupInformation(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress, bool aacSupported);
        void GetAbsolutePtzPosition(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId);
        /// <summary>
        /// Reserve, release and stop each take the same device id and user token.
        /// </summary>
        void PtzReserveSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken);
        void PtzReleaseSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken);
        void PtzStopSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken);

        void SynchronizeDevicePresets(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid deviceId);
        /// <summary>
        /// One method covers every DatabaseOperationDto value, so its arguments span storage,
        /// archive, path, archive definition and device ids together, with no track id array.
        /// </summary>
        void PerformDatabaseOperation(Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto databaseOperationType, Guid recorderId, Guid storageId, Guid archiveId, string path, bool newPath, string archiveDefinition, Guid deviceId, Guid[] deviceIds);
        void PerformMoveDeviceCopyData(Guid token, CommunicationCallContextDto callContextInfo, MoveDeviceDto dto);
        void PerformFileSystemOperation(Guid token, CommunicationCallContextDto callContextInfo, Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path);
        void TriggerEventAsGlobal(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, TriggerEventDto triggerEvent);
        void ActivateArchiving(Guid token, CommunicationCallContextDto callContextInfo, Guid archiveStorageId);

        /// <summary>
        /// Lock fields are passed one by one, with the action given as the obsolete
        /// EvidenceLockActionDto.
        /// </summary>
        void PerformEvidenceLockOperation(Guid token, CommunicationCallContextDto callContextInfo, string id, string newStickerId,
            string[] deviceIds, string referenceId, string header, DateTime startTime, DateTime endTime, DateTime expiry,
            string group, string addedBy, EvidenceLockActionDto operation);

        void RestoreEvidenceLock(Guid token, CommunicationCallContextDto callContextInfo, EvidenceLockRestoreDataDto[] restoreData);

        /// <summary>
        /// The timeout is an int count of seconds.
        /// </summary>
        void PrepareMoveHardware(Guid token, CommunicationCallContextDto callContextInfo, Guid hardwareId, int timeoutSeconds);

        // Process commands received from regular communication so that we don't have 2 threads talking to recorder at same time
        void ProcessPendingTasks();

        // Section for sending responses from recording server back to management server
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token);
        void ProcessBoolResponse(Guid token, bool value);
        /// <summary>
        /// errorCode is a plain int; an enum code sent here travels as its number, so renumbering
        /// an error enum changes what a receiver reads.
        /// </summary>
        void ProcessErrorResponse(Guid token, int errorCode, string message);
        void ProcessWarningResponse(Guid token, string message);
        void ProcessExceptionResponse(Guid token, Exception ex);
        void ProcessTimeoutResponse(Guid token);
        void ProcessHeartbeatResponse(Guid token);
        bool IsConnectionAlive();
    }
}
