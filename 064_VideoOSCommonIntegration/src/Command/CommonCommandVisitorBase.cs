/*
 * Gives every command kind a Visit overload that, unless overridden, hands the command to
 * OnCommandNotSupported. By default that method calls the callback given to the constructor, or
 * does nothing when no callback was given. A subclass overrides the overloads for the commands it
 * handles, and may override OnCommandNotSupported to change what happens to all the others. The
 * overload that runs is chosen at compile time from the argument's static type, so each command
 * kind needs its own override and one overload never stands in for another. A new command kind
 * needs a new overload here that forwards the same way.
 */
using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Default handler for commands: the synchronous counterpart of
    /// <see cref="CommonCommandVisitorBaseAsync"/>. Every Visit overload forwards to
    /// OnCommandNotSupported, so a subclass overrides only the commands it handles.
    /// </summary>
    public abstract class CommonCommandVisitorBase : ICommandVisitor
    {
        /// <summary>
        /// Starts as a no-op, so without a callback or an override, unsupported commands are
        /// dropped silently. Only the second constructor replaces it.
        /// </summary>
        private readonly Action<IVisitableCommand> _onCommandNotSupported = c => { };

        /// <summary>
        /// Keeps the no-op callback from the field initializer.
        /// </summary>
        protected CommonCommandVisitorBase()
        {
        }

        /// <summary>
        /// The field initializer runs under either constructor, and a null callback is rejected
        /// here, so the field is never null when OnCommandNotSupported invokes it.
        /// </summary>
        protected CommonCommandVisitorBase(Action<IVisitableCommand> onCommandNotSupported) : this()
        {
            _onCommandNotSupported = onCommandNotSupported ?? throw new ArgumentNullException(nameof(onCommandNotSupported));
        }

        /// <summary>
        /// An override that handles this command should not call base, because base also reports
        /// the command as unsupported.
        /// </summary>
        public virtual void Visit(EventSubscriptionStateChangedCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(UpdateHardwareReadOnlySettingsCommand command)
        {
            // A null command is passed on unchanged. The default no-op accepts it, but a supplied
            // callback receives null.
            OnCommandNotSupported(command);
        }

        public virtual void Visit(UpdateRecorderStatusCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// A SendMultiNotificationCommand binds to its own overload further down, not to this one,
        /// so handling both takes two overrides.
        /// </summary>
        public virtual void Visit(SendNotificationCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// This is a separate type from UpdateRecorderStatusCommand above; overriding one leaves
        /// the other unsupported.
        /// </summary>
        public virtual void Visit(RecorderStatusCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(SynchronizeDevicePresetsCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(UpdateUserSecurityTokensCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(SetMatrixViewCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// SetUserSecurityTokenCommand and UpdateUserSecurityTokensCommand each reach only their
        /// own overload.
        /// </summary>
        public virtual void Visit(SetUserSecurityTokenCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(HardwareSetupInformationCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(TriggerEventAsGlobalCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// ReplaceHardwareUpdateSystemConfigurationCommand has its own overload below; overriding
        /// this one does not catch it.
        /// </summary>
        public virtual void Visit(ReplaceHardwareCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(ReportMediaStatusCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(ReportMediaCommittedToDatabaseCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(ReportManualRecordingStateCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(ActivateArchivingCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(AddBookmarkCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(AuditLogCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(UpdateHardwareDriverCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(UpdateConfigurationManagerCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(UpdateSecurityConfigurationCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// This overload does not cover UpdateConfigurationManagerCommand or
        /// UpdateSecurityConfigurationCommand, which sit beside it.
        /// </summary>
        public virtual void Visit(UpdateSystemConfigurationCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(SetRecorderShutdownStateCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(HardwareScanCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(GetAbsolutePtzPositionCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// The PTZ session commands (reserve, release and stop) are three overloads, and each needs
        /// its own override.
        /// </summary>
        public virtual void Visit(PtzReserveSessionCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(PtzReleaseSessionCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(PtzStopSessionCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(ServerFileSystemOperationCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(DatabaseOperationCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(SendMultiNotificationCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(BackupConfigCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(ConfigureRulesCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(DeleteConfigurationItemCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(ActivateUserDefinedEventOnRemoteSiteCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(RecorderAttachCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(VideoWallCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(ExecuteRuleActionsCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(TriggerCustomEventCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// The bulk form never lands in Visit(TriggerCustomEventCommand), so a subclass handling
        /// custom events overrides both.
        /// </summary>
        public virtual void Visit(TriggerCustomEventBulkCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// AnalyzeUpdateSecurityManagerCommand is a different overload further down and still goes
        /// to OnCommandNotSupported unless overridden as well.
        /// </summary>
        public virtual void Visit(UpdateSecurityManagerCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(EdgeJobUpdatedCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(UpdateRecorderTaskProgressCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// Success, stopped, failed and remove are four separate task overloads; a subclass that
        /// follows task outcomes overrides each one it cares about.
        /// </summary>
        public virtual void Visit(RecorderTaskSuccessCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(RecorderTaskStoppedCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(RecorderTaskFailedCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(RemoveRecorderTaskCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(DRARIVELActionExecuteCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// A call with the "2" command binds here, not to Visit(DRARIVELActionExecuteCommand),
        /// because an exact parameter type match always wins overload resolution.
        /// </summary>
        public virtual void Visit(DRARIVELAction2ExecuteCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(PrepareMoveHardwareCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(ChangeHardwarePasswordCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(SetHardwareNetworkSettingsCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(GetHardwareNetworkSettingsCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(GetHardwareUsersCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(DeleteHardwareUserCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(PingDeviceCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(AddHardwareUserCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(EvidenceLockOnOldRecorderCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(SetupInitialHardwareUserCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(FirmwareUpgradeCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(FileUploadCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// FileUploadCommand, FileUploadToRecorderCommand and UploadFileChunkCommand are three
        /// overloads, and overriding one leaves the other two unsupported.
        /// </summary>
        public virtual void Visit(FileUploadToRecorderCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(UploadFileChunkCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(CheckFilePresentOnRecorderCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(CheckExternalRecorderRegistrationCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(CheckMsFailoverStatusCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(AnalyzeUpdateSecurityManagerCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(AutomaticDiscoveryCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(EvidenceLockCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// This is a separate overload from Visit(RecorderAttachCommand) and needs its own
        /// override.
        /// </summary>
        public virtual void Visit(RecorderActivateCommand command)
        {
            OnCommandNotSupported(command);
        }

        public virtual void Visit(RestoreEvidenceLockCommand command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// EvidenceLockOnOldRecorderCommand2 binds here rather than to
        /// Visit(EvidenceLockOnOldRecorderCommand), so both need overriding to handle old-recorder
        /// locks.
        /// </summary>
        public virtual void Visit(EvidenceLockOnOldRecorderCommand2 command)
        {
            OnCommandNotSupported(command);
        }

        /// <summary>
        /// This is the single sink for everything not handled. An override that does not call base
        /// bypasses the constructor's callback. The command arrives typed as IVisitableCommand, so
        /// a handler that needs its kind must test the runtime type.
        /// </summary>
        protected virtual void OnCommandNotSupported(IVisitableCommand command)
        {
            _onCommandNotSupported.Invoke(command);
        }
    }
}
