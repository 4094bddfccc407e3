/*
 * Mirrors the synchronous command visitor, but each overload returns a Task instead of void, so a
 * handler can await its own work and the caller awaits the visit. An exception thrown inside an
 * async implementation is stored in the returned task rather than raised at the call. Callers
 * therefore see it only when they await. Overloads are still chosen at compile time from the
 * argument's static type, so the concrete command type must be known at the call site. The set of
 * command types matches the synchronous visitor's, in a slightly different order.
 */
namespace VideoOS.Common.Integration.Command
{ // Namespace for generated interface: VideoOS.Common.Integration.Command.ICommonCommandVisitorAsync

    /// <summary>
    /// Asynchronous visitor for all commands in namespace VideoOS.Common.Integration.Command
    /// </summary>
    public interface ICommonCommandVisitorAsync
    {
        /// <summary>
        /// An implementation that finishes at once should return an already completed task such as
        /// Task.CompletedTask; returning null makes an await on the result throw a
        /// NullReferenceException.
        /// </summary>
        System.Threading.Tasks.Task Visit(EventSubscriptionStateChangedCommand command);
        System.Threading.Tasks.Task Visit(UpdateHardwareReadOnlySettingsCommand command);
        System.Threading.Tasks.Task Visit(UpdateRecorderStatusCommand command);
        System.Threading.Tasks.Task Visit(SendNotificationCommand command);
        System.Threading.Tasks.Task Visit(RecorderStatusCommand command);
        System.Threading.Tasks.Task Visit(SynchronizeDevicePresetsCommand command);
        System.Threading.Tasks.Task Visit(UpdateUserSecurityTokensCommand command);
        System.Threading.Tasks.Task Visit(SetMatrixViewCommand command);
        System.Threading.Tasks.Task Visit(SetUserSecurityTokenCommand command);
        System.Threading.Tasks.Task Visit(HardwareSetupInformationCommand command);
        System.Threading.Tasks.Task Visit(TriggerEventAsGlobalCommand command);
        System.Threading.Tasks.Task Visit(ReplaceHardwareCommand command);
        System.Threading.Tasks.Task Visit(ReportMediaStatusCommand command);
        System.Threading.Tasks.Task Visit(ReportMediaCommittedToDatabaseCommand command);
        System.Threading.Tasks.Task Visit(ReportManualRecordingStateCommand command);
        System.Threading.Tasks.Task Visit(ActivateArchivingCommand command);
        System.Threading.Tasks.Task Visit(AddBookmarkCommand command);
        System.Threading.Tasks.Task Visit(AuditLogCommand command);
        System.Threading.Tasks.Task Visit(UpdateHardwareDriverCommand command);
        System.Threading.Tasks.Task Visit(UpdateConfigurationManagerCommand command);
        System.Threading.Tasks.Task Visit(UpdateSecurityConfigurationCommand command);
        System.Threading.Tasks.Task Visit(UpdateSystemConfigurationCommand command);
        System.Threading.Tasks.Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command);
        System.Threading.Tasks.Task Visit(SetRecorderShutdownStateCommand command);
        System.Threading.Tasks.Task Visit(HardwareScanCommand command);
        System.Threading.Tasks.Task Visit(GetAbsolutePtzPositionCommand command);
        System.Threading.Tasks.Task Visit(PtzReserveSessionCommand command);
        System.Threading.Tasks.Task Visit(PtzReleaseSessionCommand command);
        System.Threading.Tasks.Task Visit(PtzStopSessionCommand command);
        System.Threading.Tasks.Task Visit(ServerFileSystemOperationCommand command);
        /// <summary>
        /// ChangeHardwarePasswordCommand is listed here, not among the hardware user commands as in
        /// the synchronous visitor; overload order changes nothing about dispatch.
        /// </summary>
        System.Threading.Tasks.Task Visit(ChangeHardwarePasswordCommand command);
        System.Threading.Tasks.Task Visit(DatabaseOperationCommand command);
        System.Threading.Tasks.Task Visit(SendMultiNotificationCommand command);
        System.Threading.Tasks.Task Visit(BackupConfigCommand command);
        System.Threading.Tasks.Task Visit(ConfigureRulesCommand command);
        System.Threading.Tasks.Task Visit(DeleteConfigurationItemCommand command);
        System.Threading.Tasks.Task Visit(ActivateUserDefinedEventOnRemoteSiteCommand command);
        System.Threading.Tasks.Task Visit(RecorderAttachCommand command);
        System.Threading.Tasks.Task Visit(VideoWallCommand command);
        System.Threading.Tasks.Task Visit(ExecuteRuleActionsCommand command);
        System.Threading.Tasks.Task Visit(TriggerCustomEventCommand command);
        /// <summary>
        /// The bulk custom event command is a distinct type with its own overload, so handling
        /// TriggerCustomEventCommand does not cover it.
        /// </summary>
        System.Threading.Tasks.Task Visit(TriggerCustomEventBulkCommand command);
        System.Threading.Tasks.Task Visit(UpdateSecurityManagerCommand command);
        System.Threading.Tasks.Task Visit(EdgeJobUpdatedCommand command);
        /// <summary>
        /// The recorder task commands from here to RemoveRecorderTaskCommand are distinct types
        /// with distinct overloads, so handling progress does not cover the success, stopped,
        /// failed or remove cases.
        /// </summary>
        System.Threading.Tasks.Task Visit(UpdateRecorderTaskProgressCommand command);
        System.Threading.Tasks.Task Visit(RecorderTaskSuccessCommand command);
        System.Threading.Tasks.Task Visit(RecorderTaskStoppedCommand command);
        System.Threading.Tasks.Task Visit(RecorderTaskFailedCommand command);
        System.Threading.Tasks.Task Visit(RemoveRecorderTaskCommand command);
        /// <summary>
        /// DRARIVELActionExecuteCommand and DRARIVELAction2ExecuteCommand are separate types with separate
        /// overloads. Handling one does not cover the other.
        /// </summary>
        System.Threading.Tasks.Task Visit(DRARIVELActionExecuteCommand command);
        System.Threading.Tasks.Task Visit(DRARIVELAction2ExecuteCommand command);
        System.Threading.Tasks.Task Visit(PrepareMoveHardwareCommand command);
        System.Threading.Tasks.Task Visit(SetHardwareNetworkSettingsCommand command);
        System.Threading.Tasks.Task Visit(GetHardwareNetworkSettingsCommand command);
        System.Threading.Tasks.Task Visit(GetHardwareUsersCommand command);
        System.Threading.Tasks.Task Visit(PingDeviceCommand command);
        System.Threading.Tasks.Task Visit(AddHardwareUserCommand command);
        System.Threading.Tasks.Task Visit(DeleteHardwareUserCommand command);
        System.Threading.Tasks.Task Visit(QueryDeviceEvidenceLockSizesCommand command);
        System.Threading.Tasks.Task Visit(EvidenceLockOnOldRecorderCommand command);
        /// <summary>
        /// EvidenceLockOnOldRecorderCommand2 has an overload of its own beside
        /// EvidenceLockOnOldRecorderCommand; an implementer needs both.
        /// </summary>
        System.Threading.Tasks.Task Visit(EvidenceLockOnOldRecorderCommand2 command);
        System.Threading.Tasks.Task Visit(SetupInitialHardwareUserCommand command);
        System.Threading.Tasks.Task Visit(FirmwareUpgradeCommand command);
        System.Threading.Tasks.Task Visit(FileUploadCommand command);
        System.Threading.Tasks.Task Visit(FileUploadToRecorderCommand command);
        /// <summary>
        /// FileUploadCommand, FileUploadToRecorderCommand and UploadFileChunkCommand each have
        /// their own overload, so code written for one upload command is never reached by the
        /// others.
        /// </summary>
        System.Threading.Tasks.Task Visit(UploadFileChunkCommand command);
        System.Threading.Tasks.Task Visit(CheckFilePresentOnRecorderCommand command);
        System.Threading.Tasks.Task Visit(CheckExternalRecorderRegistrationCommand command);
        System.Threading.Tasks.Task Visit(CheckMsFailoverStatusCommand command);
        System.Threading.Tasks.Task Visit(AnalyzeUpdateSecurityManagerCommand command);
        System.Threading.Tasks.Task Visit(AutomaticDiscoveryCommand command);
        System.Threading.Tasks.Task Visit(EvidenceLockCommand command);
        System.Threading.Tasks.Task Visit(RecorderActivateCommand command);
        /// <summary>
        /// Neither command visitor interface derives from the other, so a class implementing both
        /// has to provide the full set of overloads in each.
        /// </summary>
        System.Threading.Tasks.Task Visit(RestoreEvidenceLockCommand command);
    } //ICommonCommandVisitorAsync
} // Namespace
