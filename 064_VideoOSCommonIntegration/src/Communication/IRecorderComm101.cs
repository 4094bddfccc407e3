/*
 * Declares the same recorder commands and response methods as IRecorderComm100, differing only in
 * PerformDatabaseOperation, which adds a trackIds array after deviceIds. Commands return void and
 * take a Guid token with a call context; results come back through the Process...Response methods
 * keyed by token, and IsConnectionAlive is the only member that returns a value.
 */
namespace VideoOS.Common.Integration.Communication
{
    using System;

    public interface IRecorderComm101
    {
        void RecorderAttach(Guid token, CommunicationCallContextDto callContextInfo);
        void TriggerCustomEvent(Guid token, CommunicationCallContextDto callContextInfo, TriggerEventDto triggerEvent);

        /// <summary>
        /// Carries twelve parameters, among them an operation from HardwareScanOperationDto2, whose
        /// CancelScan is 0.
        /// </summary>
        void HardwareScan(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid sessionId, HardwareScanOperationDto2 hardwareScanOperationDto, string credentialsXmlEncrypted, bool useDefaultCredentials, string prioritizedDriversXml, string selectedDriversXml, string addressIntervalsXml, string addressDriverPairsXml, string hostedScanParametersXmlEncrypted);
        void UpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);
        void ReplaceHardwareUpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);
        void UpdateSecurityConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);
        /// <summary>
        /// Rule action requests come as an array, so one call can carry several, with one sender
        /// time for all of them.
        /// </summary>
        void ExecuteRuleActions(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void UpdateUserSecurityTokens(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto2 securityTokens);
        /// <summary>
        /// The hardware is identified by Uri and driver number, with user name, password and custom
        /// driver data as strings.
        /// </summary>
        void GetHardwareSetupInformation(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress, bool aacSupported);
        void GetAbsolutePtzPosition(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId);
        void PtzReserveSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken);
        void PtzReleaseSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken);
        void PtzStopSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken);

        void SynchronizeDevicePresets(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid deviceId);
        /// <summary>
        /// trackIds follows deviceIds at the end of the list; as neither is optional, every call
        /// supplies both arrays.
        /// </summary>
        void PerformDatabaseOperation(Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto databaseOperationType, Guid recorderId, Guid storageId, Guid archiveId, string path, bool newPath, string archiveDefinition, Guid deviceId, Guid[] deviceIds, Guid[] trackIds);
        void PerformMoveDeviceCopyData(Guid token, CommunicationCallContextDto callContextInfo, MoveDeviceDto dto);
        void PerformFileSystemOperation(Guid token, CommunicationCallContextDto callContextInfo, Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path);
        void TriggerEventAsGlobal(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, TriggerEventDto triggerEvent);
        void ActivateArchiving(Guid token, CommunicationCallContextDto callContextInfo, Guid archiveStorageId);

        /// <summary>
        /// The action is typed as the obsolete EvidenceLockActionDto; start, end and expiry are
        /// separate DateTime values.
        /// </summary>
        void PerformEvidenceLockOperation(Guid token, CommunicationCallContextDto callContextInfo, string id, string newStickerId,
            string[] deviceIds, string referenceId, string header, DateTime startTime, DateTime endTime, DateTime expiry,
            string group, string addedBy, EvidenceLockActionDto operation);

        void RestoreEvidenceLock(Guid token, CommunicationCallContextDto callContextInfo, EvidenceLockRestoreDataDto[] restoreData);

        /// <summary>
        /// timeoutSeconds is counted in seconds as an int, not a TimeSpan.
        /// </summary>
        void PrepareMoveHardware(Guid token, CommunicationCallContextDto callContextInfo, Guid hardwareId, int timeoutSeconds);

        // Process commands received from regular communication so that we don't have 2 threads talking to recorder at same time
        void ProcessPendingTasks();

        // Section for sending responses from recording server back to management server
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token);
        void ProcessBoolResponse(Guid token, bool value);
        /// <summary>
        /// An enum error code passed as this int arrives as its number, and renumbering that enum
        /// changes its meaning.
        /// </summary>
        void ProcessErrorResponse(Guid token, int errorCode, string message);
        void ProcessWarningResponse(Guid token, string message);
        void ProcessExceptionResponse(Guid token, Exception ex);
        /// <summary>
        /// Timeout and heartbeat are reported with nothing but the token.
        /// </summary>
        void ProcessTimeoutResponse(Guid token);
        void ProcessHeartbeatResponse(Guid token);
        /// <summary>
        /// The only member with a return value; every other outcome arrives through the response
        /// methods.
        /// </summary>
        bool IsConnectionAlive();
    }
}
