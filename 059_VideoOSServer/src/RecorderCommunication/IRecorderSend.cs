using System;
using System.CodeDom.Compiler;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Security;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Commands the Management Server sends to its recording servers. The Guid-returning methods
    /// each give back a task id for matching the recorder's later reply; the Send methods return
    /// nothing, so any result must come back through a response.
    /// </summary>
    public interface IRecorderSend
    {
        /// <summary>
        /// Attach recorder to the Management Server
        /// </summary>
        Guid RecorderAttachAsync(ICallContextInfo callContextInfo);

        /// <summary>
        /// Notify recorder that an defined event has happened
        /// </summary>
        /// <returns>SenderTaskId for correlating the actual event being triggered on Recorder</returns>
        Guid TriggerCustomEventAsync(TriggerEvent triggerEvent, ICallContextInfo callContextInfo);

        /// <summary>
        /// Notify all recorders that a specified event (with RecorderSourceId understood as Global) has happen
        /// </summary>
        Guid TriggerEventAsGlobalAsync(Guid recorderSourceId, TriggerEvent triggerEvent, ICallContextInfo callContextInfo);
        
        /// <summary>
        /// Cancel a running hardware scanning task
        /// </summary>
        Guid HardwareCancelScanAsync(Guid recorderId, Guid scanSessionId, ICallContextInfo callContextInfo);

        /// <summary>
        /// Update data on the recording server. Especially TimeZone information
        /// </summary>
        Guid UpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo);

        /// <summary>
        /// Update data on the recording server. Especially TimeZone information and reinitialize hardware
        /// </summary>
        Guid ReplaceHardwareUpdateSystemConfigurationAsync(SystemConfigurationDto systemConfiguration, ICallContextInfo callContextInfo);

        /// <summary>
        /// Update Security configuration, including Role information.
        /// </summary>
        Guid UpdateSecurityConfigurationAsync(SecurityConfigurationDto securityConfigurationDto, ICallContextInfo callContextInfo);

        /// <summary>
        /// Execute Rule Action(s) on the Recorder.
        /// </summary>
        Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests, DateTime senderTimeUtc, ICallContextInfo callContextInfo);


        /// <summary>
        /// Force refresh of the user tokens
        /// </summary>
        Guid UpdateUserSecurityTokensAsync(SecurityToken[] securityTokens, ICallContextInfo callContextInfo);

        /// <summary>
        /// Handles tasks that are still waiting to be sent; it takes no arguments, so it works on
        /// whatever this sender holds.
        /// </summary>
        void ProcessPendingTasks();

        /// <summary>
        /// Each Send method takes one typed command plus the caller context, and returns nothing,
        /// so the outcome can only arrive later as a response.
        /// </summary>
        void SendUpdateSystemConfigurationCommand(UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo);
        void SendHardwareSetupInformationCommand(HardwareSetupInformationCommand command, ICallContextInfo callContextInfo);
        void SendHardwareScanCommand(HardwareScanCommand command, ICallContextInfo callContextInfo);
        void SendGetAbsolutePtzPositionCommand(GetAbsolutePtzPositionCommand command, ICallContextInfo callContextInfo);
        void SendGetPtzReserveSessionCommand(PtzReserveSessionCommand command, ICallContextInfo callContextInfo);
        void SendPtzReleaseSessionCommand(PtzReleaseSessionCommand command, ICallContextInfo callContextInfo);
        void SendPtzStopSessionCommand(PtzStopSessionCommand command, ICallContextInfo callContextInfo);
        void SendSynchronizeDevicePresetsCommand(SynchronizeDevicePresetsCommand command, ICallContextInfo callContextInfo);
        void SendDatabaseOperationCommand(DatabaseOperationCommand command, ICallContextInfo callContextInfo);
        void SendServerFileSystemOperationCommand(ServerFileSystemOperationCommand command, ICallContextInfo callContextInfo);
        void SendActivateArchivingCommand(ActivateArchivingCommand command, ICallContextInfo callContextInfo);
        void SendPrepareMoveHardwareCommand(PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo);
        void SendChangeHardwarePasswordCommand(ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo);

        /// <summary>
        /// Device and hardware user commands, sent in the same one-way style as the ones above.
        /// </summary>
        void SendPingDeviceCommand(PingDeviceCommand command, ICallContextInfo callContextInfo);
        void SendSetHardwareNetworkSettingsCommand(SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo);
        void SendGetHardwareNetworkSettingsCommand(GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo);
        void SendGetHardwareUsersCommand(GetHardwareUsersCommand command, ICallContextInfo callContextInfo);
        void SendAddHardwareUserCommand(AddHardwareUserCommand command, ICallContextInfo callContextInfo);
        void SendQueryDeviceEvidenceLockSizesCommand(QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo);
        void SendEvidenceLockOnOldRecorderCommand(EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo);
        /// <summary>
        /// A second command type for evidence lock on an old recorder, kept as its own method
        /// beside the first one.
        /// </summary>
        void SendEvidenceLockOnOldRecorderCommand2(EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo);
        /// <summary>
        /// An evidence lock operation and the restore of evidence locks on the recorder.
        /// </summary>
        void SendEvidenceLockCommand(EvidenceLockCommand command, ICallContextInfo callContextInfo);
        void SendRestoreEvidenceLockCommand(RestoreEvidenceLockCommand command, ICallContextInfo callContextInfo);
        void SendDeleteHardwareUserCommand(DeleteHardwareUserCommand command, ICallContextInfo callContextInfo);
        void SendSetupInitialHardwareUserCommand(SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo);
        void SendFirmwareUpgradeCommand(FirmwareUpgradeCommand command, ICallContextInfo callContextInfo);
        void SendFileUploadCommand(FileUploadCommand command, ICallContextInfo callContextInfo);
        void SendFilePresentOnRecordingServerCommand(CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo);

        /// <summary>
        /// Sends a command that checks an external recorder's registration.
        /// </summary>
        void SendCheckExternalRecorderRegistrationCommand(CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo);

        /// <summary>
        /// Sends a response back to the recorder, with no call context.
        /// </summary>
        void SendResponse(ResponseBase response);

    }
}
