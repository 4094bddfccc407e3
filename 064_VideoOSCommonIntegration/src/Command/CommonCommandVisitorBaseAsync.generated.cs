/*
 * Provides a default asynchronous command visitor. Every typed Visit overload forwards its command
 * to OnCommandNotSupported, which awaits a fallback delegate. Subclasses override only the
 * overloads for the commands they handle; any other command that reaches the visitor through
 * AcceptAsync ends at the fallback. By default the fallback completes at once, so unhandled
 * commands are silently ignored. The second constructor installs a caller-supplied delegate
 * instead, which is then shared by all Visit calls on the instance.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    public abstract class CommonCommandVisitorBaseAsync : ICommonCommandVisitorAsync
    {
        /// <summary>
        /// The default fallback is an async lambda that awaits an already completed task, so it
        /// returns a finished task and has no effect. Only the constructor that takes a delegate
        /// replaces it.
        /// </summary>
        private Func<IVisitableCommandAsync, Task> _onCommandNotSupported = async c => { await Task.CompletedTask; };

        protected CommonCommandVisitorBaseAsync()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, then overwrites the default. Null is rejected
        /// here, so OnCommandNotSupported never invokes a null delegate.
        /// </summary>
        protected CommonCommandVisitorBaseAsync(Func<IVisitableCommandAsync, Task> onCommandNotSupported) : this()
        {
            if (onCommandNotSupported == null)
            {
                throw new ArgumentNullException("onCommandNotSupported");
            }
            _onCommandNotSupported = onCommandNotSupported;
        }

        /// <summary>
        /// EventSubscriptionStateChangedCommand.AcceptAsync reaches this method. An override
        /// receives the command's subscription state and service id, while the base version
        /// discards them by sending the command to the fallback.
        /// </summary>
        public virtual async Task Visit(EventSubscriptionStateChangedCommand command)
        {
            await OnCommandNotSupported(command);
        }

        /// <summary>
        /// An override that does not call base skips the fallback for this command type entirely.
        /// Calling base.Visit inside an override still runs the fallback afterwards.
        /// </summary>
        public virtual async Task Visit(UpdateHardwareReadOnlySettingsCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(DeleteConfigurationItemCommand command)
        {
            await OnCommandNotSupported(command);
        }

        /// <summary>
        /// Each body only awaits the fallback, so an exception thrown by a caller-supplied delegate
        /// is captured in the returned task rather than escaping the call. The awaiting caller sees
        /// it.
        /// </summary>
        public virtual async Task Visit(UpdateRecorderStatusCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(SendNotificationCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(RecorderStatusCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(SynchronizeDevicePresetsCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(UpdateUserSecurityTokensCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(SetMatrixViewCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(SetUserSecurityTokenCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(HardwareSetupInformationCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(TriggerEventAsGlobalCommand command)
        {
            await OnCommandNotSupported(command);
        }

        /// <summary>
        /// Called once for the whole bulk command, not once per package in its Commands collection.
        /// An override that wants to handle each inner package must iterate the collection itself.
        /// </summary>
        public virtual async Task Visit(TriggerCustomEventBulkCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(ReplaceHardwareCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(ReportMediaStatusCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(ReportMediaCommittedToDatabaseCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(ReportManualRecordingStateCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(ActivateArchivingCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(AddBookmarkCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(AuditLogCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(UpdateHardwareDriverCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(UpdateConfigurationManagerCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(UpdateSecurityConfigurationCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(UpdateSystemConfigurationCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(SetRecorderShutdownStateCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(HardwareScanCommand command)
        {
            await OnCommandNotSupported(command);
        }

        /// <summary>
        /// Visit returns a plain Task with no value, so the visitor produces nothing for the caller
        /// of AcceptAsync. The base version only awaits the fallback.
        /// </summary>
        public virtual async Task Visit(GetAbsolutePtzPositionCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(PtzReserveSessionCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(PtzReleaseSessionCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(PtzStopSessionCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(ServerFileSystemOperationCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(DatabaseOperationCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(SendMultiNotificationCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(BackupConfigCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(ConfigureRulesCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(ActivateUserDefinedEventOnRemoteSiteCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(RecorderAttachCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(VideoWallCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(ExecuteRuleActionsCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(TriggerCustomEventCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(UpdateSecurityManagerCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(EdgeJobUpdatedCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(UpdateRecorderTaskProgressCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(RecorderTaskSuccessCommand command)
        {
            await OnCommandNotSupported(command);
        }

        /// <summary>
        /// Task success, stopped and failed arrive as distinct command classes with separate
        /// overloads. A subclass tracking task outcomes must override all three to see each kind.
        /// </summary>
        public virtual async Task Visit(RecorderTaskStoppedCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(RecorderTaskFailedCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(RemoveRecorderTaskCommand command)
        {
            await OnCommandNotSupported(command);
        }

        /// <summary>
        /// DRARIVELActionExecuteCommand and DRARIVELAction2ExecuteCommand have separate overloads.
        /// Overriding one leaves the other at the fallback.
        /// </summary>
        public virtual async Task Visit(DRARIVELActionExecuteCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(DRARIVELAction2ExecuteCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(PrepareMoveHardwareCommand command)
        {
            await OnCommandNotSupported(command);
        }

        /// <summary>
        /// ChangeHardwarePasswordCommand.AcceptAsync reaches this method. An override gets the
        /// HardwareId, TargetUserName and NewPassword that the command's constructor set.
        /// </summary>
        public virtual async Task Visit(ChangeHardwarePasswordCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(SetHardwareNetworkSettingsCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(GetHardwareNetworkSettingsCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(GetHardwareUsersCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(PingDeviceCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(AddHardwareUserCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(DeleteHardwareUserCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(SetupInitialHardwareUserCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(QueryDeviceEvidenceLockSizesCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(EvidenceLockOnOldRecorderCommand command)
        {
            await OnCommandNotSupported(command);
        }

        /// <summary>
        /// This overload is separate from the EvidenceLockOnOldRecorderCommand one above. Each is
        /// its own virtual method, so overriding one does not change what the other does.
        /// </summary>
        public virtual async Task Visit(EvidenceLockOnOldRecorderCommand2 command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(AutomaticDiscoveryCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(EvidenceLockCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(RecorderActivateCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(RestoreEvidenceLockCommand command)
        {
            await OnCommandNotSupported(command);
        }


        /// <summary>
        /// The file-transfer commands each have their own overload. If a subclass overrides
        /// FileUploadCommand but not UploadFileChunkCommand, chunk commands still go to the
        /// fallback and, with the parameterless constructor, are dropped without error.
        /// </summary>
        public virtual async Task Visit(FirmwareUpgradeCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(FileUploadCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(FileUploadToRecorderCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(UploadFileChunkCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(CheckFilePresentOnRecorderCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(CheckExternalRecorderRegistrationCommand command)
        {
            await OnCommandNotSupported(command);
        }

        public virtual async Task Visit(CheckMsFailoverStatusCommand command)
        {
            await OnCommandNotSupported(command);
        }

        /// <summary>
        /// A new command class needs its own overload here before subclasses can override its
        /// handling by type.
        /// </summary>
        public virtual async Task Visit(AnalyzeUpdateSecurityManagerCommand command)
        {
            await OnCommandNotSupported(command);
        }

        /// <summary>
        /// This is the single funnel for every overload that is not overridden. Its parameter is
        /// typed IVisitableCommandAsync so any command class fits. Overriding this method changes
        /// the fallback for all commands at once without using the constructor delegate, and an
        /// override that skips the base call never runs that delegate.
        /// </summary>
        protected virtual async Task OnCommandNotSupported(IVisitableCommandAsync command)
        {
            await _onCommandNotSupported.Invoke(command);
        }
    }
}
