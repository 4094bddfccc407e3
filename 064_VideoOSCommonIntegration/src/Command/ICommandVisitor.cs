/*
 * Declares a visitor over the command types, with one Visit overload for each concrete command, so
 * an implementing class compiles only once it supplies a handler for every listed type. The
 * compiler picks an overload from the argument's static type. A caller that holds only a
 * CommandBase therefore cannot reach these overloads directly, because the concrete type has to be
 * known where Visit is called. The asynchronous command visitor lists the same command types in a
 * different order. Nothing ties the two interfaces together, so each new command type needs an
 * overload in both.
 */
namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Visitor for commands
    /// </summary>
    public interface ICommandVisitor
    {
        /// <summary>
        /// Each overload returns void and takes no state or response sink, so any result can only
        /// come from what the implementation does to the command or to its own state.
        /// </summary>
        void Visit(EventSubscriptionStateChangedCommand command);
        void Visit(UpdateHardwareReadOnlySettingsCommand command);
        void Visit(UpdateRecorderStatusCommand command);
        void Visit(SendNotificationCommand command);
        void Visit(RecorderStatusCommand command);
        void Visit(SynchronizeDevicePresetsCommand command);
        void Visit(UpdateUserSecurityTokensCommand command);
        void Visit(SetMatrixViewCommand command);
        void Visit(SetUserSecurityTokenCommand command);
        void Visit(HardwareSetupInformationCommand command);
        void Visit(TriggerEventAsGlobalCommand command);
        void Visit(ReplaceHardwareCommand command);
        void Visit(ReportMediaStatusCommand command);
        void Visit(ReportMediaCommittedToDatabaseCommand command);
        void Visit(ReportManualRecordingStateCommand command);
        void Visit(ActivateArchivingCommand command);
        void Visit(AddBookmarkCommand command);
        void Visit(AuditLogCommand command);
        void Visit(UpdateHardwareDriverCommand command);
        void Visit(UpdateConfigurationManagerCommand command);
        void Visit(UpdateSecurityConfigurationCommand command);
        void Visit(UpdateSystemConfigurationCommand command);
        void Visit(ReplaceHardwareUpdateSystemConfigurationCommand command);
        void Visit(SetRecorderShutdownStateCommand command);
        void Visit(HardwareScanCommand command);
        void Visit(GetAbsolutePtzPositionCommand command);
        void Visit(PtzReserveSessionCommand command);
        void Visit(PtzReleaseSessionCommand command);
        void Visit(PtzStopSessionCommand command);
        void Visit(ServerFileSystemOperationCommand command);
        void Visit(DatabaseOperationCommand command);
        void Visit(SendMultiNotificationCommand command);
        void Visit(BackupConfigCommand command);
        void Visit(ConfigureRulesCommand command);
        void Visit(DeleteConfigurationItemCommand command);
        void Visit(ActivateUserDefinedEventOnRemoteSiteCommand command);
        void Visit(RecorderAttachCommand command);
        void Visit(VideoWallCommand command);
        void Visit(ExecuteRuleActionsCommand command);
        void Visit(TriggerCustomEventCommand command);
        /// <summary>
        /// TriggerCustomEventBulkCommand has its own overload beside TriggerCustomEventCommand, so
        /// visiting the bulk command never reaches the single-event handler.
        /// </summary>
        void Visit(TriggerCustomEventBulkCommand command);
        void Visit(UpdateSecurityManagerCommand command);
        void Visit(EdgeJobUpdatedCommand command);
        void Visit(UpdateRecorderTaskProgressCommand command);
        void Visit(RecorderTaskSuccessCommand command);
        void Visit(RecorderTaskStoppedCommand command);
        void Visit(RecorderTaskFailedCommand command);
        void Visit(RemoveRecorderTaskCommand command);
        void Visit(DRARIVELActionExecuteCommand command);
        void Visit(DRARIVELAction2ExecuteCommand command);
        void Visit(PrepareMoveHardwareCommand command);
        /// <summary>
        /// ChangeHardwarePasswordCommand sits among the hardware commands here but right after
        /// ServerFileSystemOperationCommand in the asynchronous visitor; the order of the overloads
        /// has no effect on which one is called.
        /// </summary>
        void Visit(ChangeHardwarePasswordCommand command);
        void Visit(SetHardwareNetworkSettingsCommand command);
        void Visit(GetHardwareNetworkSettingsCommand command);
        void Visit(GetHardwareUsersCommand command);
        void Visit(DeleteHardwareUserCommand command);
        void Visit(PingDeviceCommand command);
        void Visit(AddHardwareUserCommand command);
        void Visit(QueryDeviceEvidenceLockSizesCommand command);
        void Visit(EvidenceLockOnOldRecorderCommand command);
        /// <summary>
        /// EvidenceLockOnOldRecorderCommand and EvidenceLockOnOldRecorderCommand2 are separate
        /// overloads, and nothing in the interface forwards one to the other, so an implementer has
        /// to handle both.
        /// </summary>
        void Visit(EvidenceLockOnOldRecorderCommand2 command);
        void Visit(SetupInitialHardwareUserCommand command);
        void Visit(FirmwareUpgradeCommand command);
        void Visit(FileUploadCommand command);
        void Visit(FileUploadToRecorderCommand command);
        void Visit(UploadFileChunkCommand command);
        void Visit(CheckFilePresentOnRecorderCommand command);
        void Visit(CheckExternalRecorderRegistrationCommand command);
        void Visit(CheckMsFailoverStatusCommand command);
        void Visit(AnalyzeUpdateSecurityManagerCommand command);
        void Visit(AutomaticDiscoveryCommand command);
        void Visit(EvidenceLockCommand command);
        void Visit(RecorderActivateCommand command);
        void Visit(RestoreEvidenceLockCommand command);
    }
}
