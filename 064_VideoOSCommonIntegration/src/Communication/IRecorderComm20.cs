/*
 * Declares the calls exchanged with a recorder. AttachRecorder is the only member that returns
 * data and the only one without a Guid token; every other member returns void and takes the token
 * first. Since no void call yields a result itself, outcomes in this interface appear only as the
 * Process...Response members, each pairing a token with one kind of result.
 */
using System;
using System.Linq;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Communication interface that is used by version 2.0 of the protocols
    /// </summary>
    public interface IRecorderComm20
    {
        /// <summary>
        /// Takes the whole configuration and returns the recorder-specific part of it as a direct
        /// return value, unlike every other call here.
        /// </summary>
        RecorderSpecificConfigurationDto AttachRecorder(CompleteConfigurationDto completeConfiguration);
        void RecorderAttach(Guid token);
        void TriggerCustomEvent(Guid token, TriggerEventDto triggerEvent);
        void SetUserSecurityToken(Guid token, SecurityTokenCollectionDto securityTokens);
        /// <summary>
        /// The attribute only makes the compiler warn at call sites; implementers must still
        /// provide the member.
        /// </summary>
        [Obsolete("Not used from Corporate 5.0")]
        void HardwareScan(Guid token, Guid recorderId, Guid scanSessionId, HardwareScanOperationDto scanOperation, string scanRangesXml, bool excludeExistingHardware);
        void UpdateSystemConfiguration(Guid token, SystemConfigurationDto systemConfiguration);
        void UpdateSecurityConfiguration(Guid token, SecurityConfigurationDto securityConfiguration);
        /// <summary>
        /// One senderTimeUtc value covers every request in the ruleActionsRequests array.
        /// </summary>
        void ExecuteRuleActions(Guid token, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        void GetHardwareSetupInformation(Guid token, Guid recorderId, Uri uri, string username, string password, string productId);
        void SynchronizeDevicePresets(Guid token, Guid recorderId, Guid deviceId);
        void PerformDatabaseOperation(Guid token, DatabaseOperationDto DatabaseOperationType, Guid RecorderId, Guid StorageId, Guid ArchiveId, string Path, string ArchiveDefinition, Guid DeviceId, Guid[] DeviceIds);
        /// <summary>
        /// The eight Process...Response members differ only in payload: none for success, fail,
        /// timeout and heartbeat, a bool, a message string for error and warning, or an Exception.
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
