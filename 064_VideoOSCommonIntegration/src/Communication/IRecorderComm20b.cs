/*
 * Declares the same recorder calls as IRecorderComm20 except SetUserSecurityToken, which has no
 * member here. Every remaining signature matches IRecorderComm20, so one class can implement both
 * with shared method bodies.
 */
using System;
using System.Linq;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Communication interface that is used by version 2.0 of the protocols
    /// </summary>
    public interface IRecorderComm20b
    {
        /// <summary>
        /// The only call without a token and with a return value; it hands back the
        /// recorder-specific configuration directly.
        /// </summary>
        RecorderSpecificConfigurationDto AttachRecorder(CompleteConfigurationDto completeConfiguration);
        void RecorderAttach(Guid token);
        void TriggerCustomEvent(Guid token, TriggerEventDto triggerEvent);
        /// <summary>
        /// Obsolete only raises compiler warnings for callers; implementations are still required.
        /// </summary>
        [Obsolete("Not used from Corporate 5.0")]
        void HardwareScan(Guid token, Guid recorderId, Guid scanSessionId, HardwareScanOperationDto scanOperation, string scanRangesXml, bool excludeExistingHardware);
        void UpdateSystemConfiguration(Guid token, SystemConfigurationDto systemConfiguration);
        void UpdateSecurityConfiguration(Guid token, SecurityConfigurationDto securityConfiguration);
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void GetHardwareSetupInformation(Guid token, Guid recorderId, Uri uri, string username, string password, string productId);
        void SynchronizeDevicePresets(Guid token, Guid recorderId, Guid deviceId);
        /// <summary>
        /// The DatabaseOperationDto value is the one selector; recorder, storage, archive and
        /// device ids, the DeviceIds array, Path and ArchiveDefinition all travel together in every
        /// call.
        /// </summary>
        void PerformDatabaseOperation(Guid token, DatabaseOperationDto DatabaseOperationType, Guid RecorderId, Guid StorageId, Guid ArchiveId, string Path, string ArchiveDefinition, Guid DeviceId, Guid[] DeviceIds);
        /// <summary>
        /// Outcome members: each takes the token plus nothing, a bool, a message or an Exception.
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
