/*
 * Declares the call-context recorder contract of IRecorderComm31 and adds
 * ReplaceHardwareUpdateSystemConfiguration, UpdateUserSecurityTokens, PerformFileSystemOperation,
 * ActivateArchiving and ProcessPendingTasks. Token-taking requests put the token first and a
 * CommunicationCallContextDto second. AttachRecorder returns the recorder-specific configuration;
 * every other member returns void, with outcomes expressed only through the token-taking
 * Process...Response members. ProcessPendingTasks is the only member that takes no arguments at
 * all.
 */
using System;
using System.Linq;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Communication interface that is used by version 4.0 of the protocols
    /// </summary>
    public interface IRecorderComm40
    {
        RecorderSpecificConfigurationDto AttachRecorder(CompleteConfigurationDto completeConfiguration);
        void RecorderAttach(Guid token, CommunicationCallContextDto callContextInfo);
        void TriggerCustomEvent(Guid token, CommunicationCallContextDto callContextInfo, TriggerEventDto triggerEvent);
        void SetUserSecurityToken(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);
        [Obsolete("Not used from Corporate 5.0")]
        void HardwareScan(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid scanSessionId, HardwareScanOperationDto scanOperation, string scanRangesXml, bool excludeExistingHardware);
        void UpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);
        /// <summary>
        /// Has exactly the signature of UpdateSystemConfiguration, so an implementation tells the
        /// two requests apart only by which method is called.
        /// </summary>
        void ReplaceHardwareUpdateSystemConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SystemConfigurationDto systemConfiguration);
        void UpdateSecurityConfiguration(Guid token, CommunicationCallContextDto callContextInfo, SecurityConfigurationDto securityConfiguration);
        void ExecuteRuleActions(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, RuleActionExecutionRequestDto[] ruleActionsRequests, DateTime senderTimeUtc);
        /// <summary>
        /// Takes the same SecurityTokenCollectionDto as SetUserSecurityToken; the two differ only
        /// in method name.
        /// </summary>
        void UpdateUserSecurityTokens(Guid token, CommunicationCallContextDto callContextInfo, SecurityTokenCollectionDto securityTokens);
        void GetHardwareSetupInformation(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Uri uri, string username, string password, string productId);
        void SynchronizeDevicePresets(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderId, Guid deviceId);
        void PerformDatabaseOperation(Guid token, CommunicationCallContextDto callContextInfo, DatabaseOperationDto DatabaseOperationType, Guid RecorderId, Guid StorageId, Guid ArchiveId, string Path, string ArchiveDefinition, Guid DeviceId, Guid[] DeviceIds);
        void PerformMoveDeviceCopyData(Guid token, CommunicationCallContextDto callContextInfo, MoveDeviceDto dto);
        /// <summary>
        /// serverId picks the server, serverType and operation choose what to do, and path names
        /// the file-system location acted on.
        /// </summary>
        void PerformFileSystemOperation(Guid token, CommunicationCallContextDto callContextInfo, Guid serverId, ServerFileSystemServerTypeDto serverType, ServerFileSystemOperationDto operation, string path);
        void TriggerEventAsGlobal(Guid token, CommunicationCallContextDto callContextInfo, Guid recorderSourceId, TriggerEventDto triggerEvent);
        /// <summary>
        /// Takes a single archiveStorageId after the call context.
        /// </summary>
        void ActivateArchiving(Guid token, CommunicationCallContextDto callContextInfo, Guid archiveStorageId);
        /// <summary>
        /// Takes neither token nor call context, so nothing in the call ties it to any request.
        /// </summary>
        void ProcessPendingTasks();
        /// <summary>
        /// The outcome members keep the token-only form without call context; the payload is none,
        /// a bool, a message or an Exception.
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
