/*
 * Declares exactly the member list and signatures of IRecorderComm21: AttachRecorder returns the
 * recorder-specific configuration, and every other call returns void with a Guid token as its
 * first parameter. Because the void calls return nothing, their outcomes can only surface through
 * the Process...Response members, which pair a token with one kind of result.
 */
using System;
using System.Linq;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Communication interface that is used by version 3.0a of the protocols
    /// </summary>
    public interface IRecorderComm30a
    {
        /// <summary>
        /// No token here; the complete configuration goes in and the recorder-specific
        /// configuration comes back as the return value.
        /// </summary>
        RecorderSpecificConfigurationDto AttachRecorder(CompleteConfigurationDto completeConfiguration);
        void RecorderAttach(Guid token);
        void TriggerCustomEvent(Guid token, TriggerEventDto triggerEvent);
        void SetUserSecurityToken(Guid token, SecurityTokenCollectionDto securityTokens);
        /// <summary>
        /// Obsolete leaves the member in place; callers get a compiler warning, implementers must
        /// still supply it.
        /// </summary>
        [Obsolete("Not used from Corporate 5.0")]
        void HardwareScan(Guid token, Guid recorderId, Guid scanSessionId, HardwareScanOperationDto scanOperation, string scanRangesXml, bool excludeExistingHardware);
        void UpdateSystemConfiguration(Guid token, SystemConfigurationDto systemConfiguration);
        void UpdateSecurityConfiguration(Guid token, SecurityConfigurationDto securityConfiguration);
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void GetHardwareSetupInformation(Guid token, Guid recorderId, Uri uri, string username, string password, string productId);
        void SynchronizeDevicePresets(Guid token, Guid recorderId, Guid deviceId);
        /// <summary>
        /// DatabaseOperationType selects the operation; all ids, Path, ArchiveDefinition and the
        /// DeviceIds array are passed every time.
        /// </summary>
        void PerformDatabaseOperation(Guid token, DatabaseOperationDto DatabaseOperationType, Guid RecorderId, Guid StorageId, Guid ArchiveId, string Path, string ArchiveDefinition, Guid DeviceId, Guid[] DeviceIds);
        void PerformMoveDeviceCopyData(Guid token, MoveDeviceDto dto);
        /// <summary>
        /// Differs from TriggerCustomEvent only by the extra recorderSourceId.
        /// </summary>
        void TriggerEventAsGlobal(Guid token, Guid recorderSourceId, TriggerEventDto triggerEvent);
        /// <summary>
        /// Each outcome member takes the token and at most one payload: a bool, a message string or
        /// an Exception.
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
