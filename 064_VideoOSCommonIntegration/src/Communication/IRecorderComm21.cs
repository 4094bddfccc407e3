/*
 * Declares the recorder calls of IRecorderComm20 plus PerformMoveDeviceCopyData and
 * TriggerEventAsGlobal, with unchanged signatures for the shared members. AttachRecorder returns
 * the recorder-specific configuration directly; every other call returns void, takes a Guid token
 * first and has its outcome expressed only through the token-taking Process...Response members.
 */
using System;
using System.Linq;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Communication interface that is used by version 2.1 of the protocols
    /// </summary>
    public interface IRecorderComm21
    {
        RecorderSpecificConfigurationDto AttachRecorder(CompleteConfigurationDto completeConfiguration);
        void RecorderAttach(Guid token);
        void TriggerCustomEvent(Guid token, TriggerEventDto triggerEvent);
        void SetUserSecurityToken(Guid token, SecurityTokenCollectionDto securityTokens);
        /// <summary>
        /// The Obsolete attribute leaves the member in the contract; it only makes the compiler
        /// warn where it is called.
        /// </summary>
        [Obsolete("Not used from Corporate 5.0")]
        void HardwareScan(Guid token, Guid recorderId, Guid scanSessionId, HardwareScanOperationDto scanOperation, string scanRangesXml, bool excludeExistingHardware);
        void UpdateSystemConfiguration(Guid token, SystemConfigurationDto systemConfiguration);
        void UpdateSecurityConfiguration(Guid token, SecurityConfigurationDto securityConfiguration);
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        /// <summary>
        /// The recorder address comes as a Uri while username and password are separate plain
        /// string parameters.
        /// </summary>
        void GetHardwareSetupInformation(Guid token, Guid recorderId, Uri uri, string username, string password, string productId);
        void SynchronizeDevicePresets(Guid token, Guid recorderId, Guid deviceId);
        void PerformDatabaseOperation(Guid token, DatabaseOperationDto DatabaseOperationType, Guid RecorderId, Guid StorageId, Guid ArchiveId, string Path, string ArchiveDefinition, Guid DeviceId, Guid[] DeviceIds);
        /// <summary>
        /// The whole move request is carried in a single MoveDeviceDto alongside the token.
        /// </summary>
        void PerformMoveDeviceCopyData(Guid token, MoveDeviceDto dto);
        /// <summary>
        /// Takes the same TriggerEventDto as TriggerCustomEvent but adds a recorderSourceId naming
        /// the originating recorder.
        /// </summary>
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        /// <summary>
        /// Success, fail, timeout and heartbeat carry only the token; the others add a bool, a
        /// message or an Exception.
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
