using System;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Recorder communication service 1.2.1
    /// </summary>
    public interface IRecorderComm121
    {
        /// <summary>
        /// Attach recorder to service
        /// </summary>
        void RecorderAttach(Guid token, CommunicationCallContextDto callContextInfo);

        /// <summary>
        /// Trigger custom event
        /// </summary>
        void TriggerCustomEvent(Guid token, CommunicationCallContextDto callContextInfo, TriggerEventDto triggerEvent);

        /// <summary>
        /// Perform hardware scan
        /// </summary>
        void HardwareScan(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid sessionId, HardwareScanOperationDto2 hardwareScanOperationDto, string credentialsXmlEncrypted, bool useDefaultCredentials, string prioritizedDriversXml, string selectedDriversXml, string addressIntervalsXml, string addressDriverPairsXml, string hostedScanParametersXmlEncrypted);

        /// <summary>
        /// Update system configuration
        /// </summary>
        void UpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// Replace hardware and update system configuration
        /// </summary>
        void ReplaceHardwareUpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);

        /// <summary>
        /// Update recorder security configuration
        /// </summary>
        void UpdateSecurityConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);

        /// <summary>
        /// Execute rule actions
        /// </summary>
        void ExecuteRuleActions(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);

        /// <summary>
        /// Update user security tokens
        /// </summary>
        void UpdateUserSecurityTokens(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto2 securityTokens);

        /// <summary>
        /// Get hardware driver setup information
        /// </summary>
        void GetHardwareSetupInformation(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Uri uri, string userName, string password, string customDriverData, int driverNumber, string acceptMacAddress, bool aacSupported);

        /// <summary>
        /// Get absolute ptz position
        /// </summary>
        void GetAbsolutePtzPosition(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId);

        /// <summary>
        /// Reserve PTZ session
        /// </summary>
        void PtzReserveSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken);

        /// <summary>
        /// Release PTZ session
        /// </summary>
        void PtzReleaseSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken);

        /// <summary>
        /// Stop PTZ session
        /// </summary>
        void PtzStopSession(Guid token, CommunicationCallContextDto callContextInfo, Guid deviceId, string userToken);

        /// <summary>
        /// Synchronize device presets
        /// </summary>
        void SynchronizeDevicePresets(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid deviceId);

        /// <summary>
        /// Perform database operation
        /// </summary>
        void PerformDatabaseOperation(Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto databaseOperationType, Guid recorderId, Guid storageId, Guid archiveId, string path, bool newPath, string archiveDefinition, Guid deviceId, Guid[] deviceIds, Guid[] trackIds);

        /// <summary>
        /// Perform move hardware or device copy data
        /// </summary>
        void PerformMoveDeviceCopyData(Guid token, CommunicationCallContextDto callContextInfo, MoveDeviceDto dto);

        /// <summary>
        /// Perform file system op on server
        /// </summary>
        void PerformFileSystemOperation(Guid token, CommunicationCallContextDto callContextInfo, Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path);

        /// <summary>
        /// Trigger event as global
        /// </summary>
        void TriggerEventAsGlobal(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, TriggerEventDto triggerEvent);

        /// <summary>
        /// Activate archiving
        /// </summary>
        void ActivateArchiving(Guid token, CommunicationCallContextDto callContextInfo, Guid archiveStorageId);

        /// <summary>
        /// Perform evidence lock operation
        /// </summary>
        void PerformEvidenceLockOperation(Guid token, CommunicationCallContextDto callContextInfo, string id, string newStickerId, string[] deviceIds, string referenceId, string header, DateTime startTime, DateTime endTime, DateTime expiry, string group, string addedBy, EvidenceLockActionDto operation);

        /// <summary>
        /// Restores evidence locks
        /// </summary>
        void RestoreEvidenceLock(Guid token, CommunicationCallContextDto callContextInfo, EvidenceLockRestoreDataDto[] restoreData);

        /// <summary>
        /// Prepare hardware unit to be moved between recording servers
        /// </summary>
        void PrepareMoveHardware(Guid token, CommunicationCallContextDto callContextInfo, Guid hardwareId, int timeoutSeconds);

        /// <summary>
        /// Request auto discovered devices in MeltaLio DS Cloud
        /// </summary>
        void GetAutoDiscoveredDevices(Guid token, CommunicationCallContextDto callContextInfo);

        /// <summary>
        /// Process pending tasks
        /// </summary>
        void ProcessPendingTasks();



        /// <summary>
        /// Process success response
        /// </summary>
        void ProcessSuccessResponse(Guid token);

        /// <summary>
        /// Process fail response
        /// </summary>
        void ProcessFailResponse(Guid token);

        /// <summary>
        /// Process bool response
        /// </summary>
        void ProcessBoolResponse(Guid token, bool value);

        /// <summary>
        /// Process error response
        /// </summary>
        void ProcessErrorResponse(Guid token, int errorCode, string message);

        /// <summary>
        /// Process warning response
        /// </summary>
        void ProcessWarningResponse(Guid token, string message);

        /// <summary>
        /// Process exception response
        /// </summary>
        void ProcessExceptionResponse(Guid token, Exception ex);

        /// <summary>
        /// Process timeout response
        /// </summary>
        void ProcessTimeoutResponse(Guid token);

        /// <summary>
        /// Process heartbeat response
        /// </summary>
        void ProcessHeartbeatResponse(Guid token);

        /// <summary>
        /// Is connection alive
        /// </summary>
        bool IsConnectionAlive();
    }
}
