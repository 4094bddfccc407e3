/*
 * Declares the same member list and signatures as IRecorderComm40, so one class can implement both
 * with shared bodies. Every token-taking request carries the token first and a
 * CommunicationCallContextDto second. AttachRecorder alone returns data; every other member
 * returns void, and outcomes appear only as Process...Response calls that take a token plus an
 * optional payload. ProcessPendingTasks takes no arguments.
 */
using System;
using System.Linq;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Communication interface that is used by version 4.1 of the protocols and is based on the share version 4.0 of the protocols
    /// </summary>
    public interface IRecorderComm41s
    {
        RecorderSpecificConfigurationDto AttachRecorder(CompleteConfigurationDto completeConfiguration);
        void RecorderAttach(Guid token, CommunicationCallContextDto callContextInfo);
        void TriggerCustomEvent(Guid token, CommunicationCallContextDto callContextInfo, TriggerEventDto triggerEvent);
        void SetUserSecurityToken(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);
        [Obsolete("Not used from Corporate 5.0")]
        void HardwareScan(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid scanSessionId, HardwareScanOperationDto scanOperation, string scanRangesXml, bool excludeExistingHardware);
        void UpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);
        /// <summary>
        /// Its signature equals UpdateSystemConfiguration, so callers and implementers distinguish
        /// the two only by method name.
        /// </summary>
        void ReplaceHardwareUpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);
        void UpdateSecurityConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);
        void ExecuteRuleActions(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        /// <summary>
        /// Takes the same collection type as SetUserSecurityToken; the two differ only in name.
        /// </summary>
        void UpdateUserSecurityTokens(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);
        void GetHardwareSetupInformation(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Uri uri, string username, string password, string productId);
        void SynchronizeDevicePresets(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid deviceId);
        /// <summary>
        /// DatabaseOperationType is the selector; every id, Path, ArchiveDefinition and the
        /// DeviceIds array are passed on every call.
        /// </summary>
        void PerformDatabaseOperation(Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto DatabaseOperationType, Guid RecorderId, Guid StorageId, Guid ArchiveId, string Path, string ArchiveDefinition, Guid DeviceId, Guid[] DeviceIds);
        void PerformMoveDeviceCopyData(Guid token, CommunicationCallContextDto callContextInfo, MoveDeviceDto dto);
        /// <summary>
        /// serverId, serverType and operation choose the target server and action, and path gives
        /// the location on it.
        /// </summary>
        void PerformFileSystemOperation(Guid token, CommunicationCallContextDto callContextInfo, Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path);
        void TriggerEventAsGlobal(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, TriggerEventDto triggerEvent);
        /// <summary>
        /// Archiving is started for the storage named by archiveStorageId.
        /// </summary>
        void ActivateArchiving(Guid token, CommunicationCallContextDto callContextInfo, Guid archiveStorageId);
        /// <summary>
        /// Carries no token or call context, so it cannot be matched to any request.
        /// </summary>
        void ProcessPendingTasks();
        /// <summary>
        /// Success, fail, timeout and heartbeat take only the token; bool, error, warning and
        /// exception add one payload each.
        /// </summary>
        void ProcessSuccessResponse(Guid token);
        void ProcessFailResponse(Guid token);
        void ProcessBoolResponse(Guid token, bool value);
        void ProcessErrorResponse(Guid token, string message);
        void ProcessWarningResponse(Guid token, string message);
        void ProcessExceptionResponse(Guid token, Exception ex);
        void ProcessTimeoutResponse(Guid token);
        void ProcessHeartBeatResponse(Guid token);
    }
}
