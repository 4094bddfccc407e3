/*
 * Declares the recorder calls of IRecorderComm21 with a CommunicationCallContextDto inserted as
 * the second parameter of every request that takes a token. AttachRecorder still takes only the
 * complete configuration and returns the recorder-specific configuration. The Process...Response
 * members keep their token-only signatures with no call context, so the context travels on
 * requests and never on outcomes.
 */
using System;
using System.Linq;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Communication interface that is used by version 3.1 of the protocols
    /// </summary>
    public interface IRecorderComm31
    {
        RecorderSpecificConfigurationDto AttachRecorder(CompleteConfigurationDto completeConfiguration);
        /// <summary>
        /// The token always comes first and callContextInfo second; the remaining parameters follow
        /// in the same order as in IRecorderComm21.
        /// </summary>
        void RecorderAttach(Guid token, CommunicationCallContextDto callContextInfo);
        void TriggerCustomEvent(Guid token, CommunicationCallContextDto callContextInfo, TriggerEventDto triggerEvent);
        void SetUserSecurityToken(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);
        /// <summary>
        /// Obsolete only causes compiler warnings at call sites; the member still has to be
        /// implemented with the added call context.
        /// </summary>
        [Obsolete("Not used from Corporate 5.0")]
        void HardwareScan(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid scanSessionId, HardwareScanOperationDto scanOperation, string scanRangesXml, bool excludeExistingHardware);
        void UpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);
        void UpdateSecurityConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);
        /// <summary>
        /// One senderTimeUtc applies to every request in ruleActionsRequests, and recorderSourceId
        /// identifies the recorder the requests come from.
        /// </summary>
        void ExecuteRuleActions(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void GetHardwareSetupInformation(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Uri uri, string username, string password, string productId);
        void SynchronizeDevicePresets(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid deviceId);
        void PerformDatabaseOperation(Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto DatabaseOperationType, Guid RecorderId, Guid StorageId, Guid ArchiveId, string Path, string ArchiveDefinition, Guid DeviceId, Guid[] DeviceIds);
        void PerformMoveDeviceCopyData(Guid token, CommunicationCallContextDto callContextInfo, MoveDeviceDto dto);
        /// <summary>
        /// Same event payload as TriggerCustomEvent, plus recorderSourceId after the call context.
        /// </summary>
        void TriggerEventAsGlobal(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, TriggerEventDto triggerEvent);
        /// <summary>
        /// Outcome members take no call context: success, fail, timeout and heartbeat carry only
        /// the token, the rest add a bool, a message or an Exception.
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
