using VideoOS.ConfigurationAPI;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Visits all CommandBase derived classes (instances sent between client and server).
    /// </summary>
    public interface ICommonCommandVisitor
    {
        /// <summary>
        /// Command not supported.
        /// </summary>
        /// <param name="command"></param>
        void NotSupported(CommandBase command);

        /// <summary>
        /// Handle <see cref="UpdateHardwareReadOnlySettingsCommand"/>.
        /// </summary>
        /// <param name="updateHardwareReadOnlySettingsCommand"></param>
        void Visit(UpdateHardwareReadOnlySettingsCommand updateHardwareReadOnlySettingsCommand);

        /// <summary>
        /// Handle UpdateRecorderStatusCommand.
        /// </summary>
        /// <param name="updateRecorderStatusCommand"></param>
        void Visit(UpdateRecorderStatusCommand updateRecorderStatusCommand);

        /// <summary>
        /// Handle SendNotificationCommand.
        /// </summary>
        /// <param name="sendNotificationCommand"></param>
        void Visit(SendNotificationCommand sendNotificationCommand);

        /// <summary>
        /// Handle RecorderStatusCommand.
        /// </summary>
        /// <param name="recorderStatusCommand"></param>
        void Visit(RecorderStatusCommand recorderStatusCommand);

        /// <summary>
        /// Handle RecorderActivateCommand.
        /// </summary>
        /// <param name="recorderActivateCommand"></param>
        void Visit(RecorderActivateCommand recorderActivateCommand);

        /// <summary>
        /// Handle SynchronizeDevicePresetsCommand
        /// </summary>
        /// <param name="synchronizeDevicePresetsCommand"></param>
        void Visit(SynchronizeDevicePresetsCommand synchronizeDevicePresetsCommand);

        /// <summary>
        /// Handle UpdateUserSecurityTokensCommand
        /// </summary>
        /// <param name="updateUserSecurityTokensCommand"></param>
        void Visit(UpdateUserSecurityTokensCommand updateUserSecurityTokensCommand);

        /// <summary>
        /// Handle SetMatrixViewCommand
        /// </summary>
        /// <param name="setMatrixViewCommand"></param>
        void Visit(SetMatrixViewCommand setMatrixViewCommand);

        /// <summary>
        /// Handle SetUserSecurityTokenCommand
        /// </summary>
        /// <param name="setUserSecurityTokenCommand"></param>
        void Visit(SetUserSecurityTokenCommand setUserSecurityTokenCommand);

        /// <summary>
        /// Handle HardwareSetupInformationCommand.
        /// </summary>
        /// <param name="hardwareSetupInformationCommand"></param>
        void Visit(HardwareSetupInformationCommand hardwareSetupInformationCommand);

        /// <summary>
        /// Handle TriggerEventAsGlobalCommand
        /// </summary>
        /// <param name="triggerEventAsGlobalCommand"></param>
        void Visit(TriggerEventAsGlobalCommand triggerEventAsGlobalCommand);

        /// <summary>
        /// Handle ReplaceHardwareCommand.
        /// </summary>
        /// <param name="replaceHardwareCommand"></param>
        void Visit(ReplaceHardwareCommand replaceHardwareCommand);


        /// <summary>
        /// Handle ReportMediaStatusCommand.
        /// </summary>
        /// <param name="reportMediaStatusCommand"></param>
        void Visit(ReportMediaStatusCommand reportMediaStatusCommand);

        /// <summary>
        /// Handle ReportMediaCommittedToDatabaseCommand.
        /// </summary>
        /// <param name="reportMediaCommittedToDatabaseCommand"></param>
        void Visit(ReportMediaCommittedToDatabaseCommand reportMediaCommittedToDatabaseCommand);

        /// <summary>
        /// Handle ActivateArchivingCommand.
        /// </summary>
        /// <param name="activateArchivingCommand"></param>
        void Visit(ActivateArchivingCommand activateArchivingCommand);

        /// <summary>
        /// Handle AddBookmarkCommand.
        /// </summary>
        /// <param name="addBookmarkCommand"></param>
        void Visit(AddBookmarkCommand addBookmarkCommand);

        /// <summary>
        /// Handle AuditLogCommand.
        /// </summary>
        /// <param name="auditLogCommand"></param>
        void Visit(AuditLogCommand auditLogCommand);

        /// <summary>
        /// Handle UpdateHardwareDriverCommand.
        /// </summary>
        /// <param name="updateHardwareDriverCommand"></param>
        void Visit(UpdateHardwareDriverCommand updateHardwareDriverCommand);

        /// <summary>
        /// Handle UpdateConfigurationManagerCommand.
        /// </summary>
        /// <param name="updateConfigurationManagerCommand"></param>
        void Visit(UpdateConfigurationManagerCommand updateConfigurationManagerCommand);

        /// <summary>
        /// Handle UpdateSecurityConfigurationCommand.
        /// </summary>
        /// <param name="updateSecurityConfigurationCommand"></param>
        void Visit(UpdateSecurityConfigurationCommand updateSecurityConfigurationCommand);

        /// <summary>
        /// Handle UpdateSystemConfigurationCommand.
        /// </summary>
        /// <param name="updateSystemConfigurationCommand"></param>
        void Visit(UpdateSystemConfigurationCommand updateSystemConfigurationCommand);

        /// <summary>
        /// Handle ReplaceHardwareUpdateSystemConfigurationCommand.
        /// </summary>
        /// <param name="replaceHardwareUpdateSystemConfigurationCommand"></param>
        void Visit(ReplaceHardwareUpdateSystemConfigurationCommand replaceHardwareUpdateSystemConfigurationCommand);

        /// <summary>
        /// Handle SetRecorderShutdownStateCommand.
        /// </summary>
        /// <param name="setRecorderShutdownStateCommand"></param>
        void Visit(SetRecorderShutdownStateCommand setRecorderShutdownStateCommand);
        
        /// <summary>
        /// Handle HardwareScanCommand.
        /// </summary>
        /// <param name="hardwareScanCommand"></param>
        void Visit(HardwareScanCommand hardwareScanCommand);

        /// <summary>
        /// Handle ServerFileSystemOperationCommand.
        /// </summary>
        /// <param name="serverFileSystemOperationCommand"></param>
        void Visit(ServerFileSystemOperationCommand serverFileSystemOperationCommand);

        /// <summary>
        /// Handles DatabaseOperationCommand.
        /// </summary>
        /// <param name="databaseOperationCommand"></param>
        void Visit(DatabaseOperationCommand databaseOperationCommand);

        /// <summary>
        /// Handles SendMultiNotificationCommand.
        /// </summary>
        /// <param name="sendMultiNotificationCommand"></param>
        void Visit(SendMultiNotificationCommand sendMultiNotificationCommand);

        /// <summary>
        /// Handles BackupConfigCommand.
        /// </summary>
        /// <param name="backupConfigCommand"></param>
        void Visit(BackupConfigCommand backupConfigCommand);

        /// <summary>
        /// Handles ConfigureRulesCommand
        /// </summary>
        /// <param name="configureRulesCommand"></param>
        void Visit(ConfigureRulesCommand configureRulesCommand);

        /// <summary>
        /// Handles DatabaseDeleteStorageCommand
        /// </summary>
        /// <param name="databaseDeleteStorageCommand"></param>
        void Visit(DatabaseDeleteStorageCommand databaseDeleteStorageCommand);

        /// <summary>
        /// Handles DatabaseMoveStorageCommand
        /// </summary>
        /// <param name="databaseMoveStorageCommand"></param>
        void Visit(DatabaseMoveStorageCommand databaseMoveStorageCommand);


        /// <summary>
        /// Handles DatabaseDeleteArchiveCommand
        /// </summary>
        /// <param name="databaseDeleteArchiveCommand"></param>
        void Visit(DatabaseDeleteArchiveCommand databaseDeleteArchiveCommand);

        /// <summary>
        /// Handles DatabaseMoveArchiveCommand
        /// </summary>
        /// <param name="databaseMoveArchiveCommand"></param>
        void Visit(DatabaseMoveArchiveCommand databaseMoveArchiveCommand);

        /// <summary>
        /// Handles DatabaseEmptyDeviceCommand
        /// </summary>
        /// <param name="databaseEmptyDeviceCommand"></param>
        void Visit(DatabaseEmptyDeviceCommand databaseEmptyDeviceCommand);

        /// <summary>
        /// Handles DatabaseMoveDeviceCommand
        /// </summary>
        /// <param name="databaseMoveDeviceCommand"></param>
        void Visit(DatabaseMoveDeviceCommand databaseMoveDeviceCommand);

        /// <summary>
        /// Handles DatabaseSetEncryptionMethodCommand
        /// </summary>
        /// <param name="databaseSetEncryptionMethodCommand"></param>
        void Visit(DatabaseSetEncryptionMethodCommand databaseSetEncryptionMethodCommand);

        /// <summary>
        /// Handles DatabaseSetEncryptionPasswordCommand
        /// </summary>
        /// <param name="databaseSetEncryptionPasswordCommand"></param>
        void Visit(DatabaseSetEncryptionPasswordCommand databaseSetEncryptionPasswordCommand);

        /// <summary>
        /// Handles DatabaseArchivingCommand
        /// </summary>
        /// <param name="databaseArchivingCommand"></param>
        void Visit(DatabaseArchivingCommand databaseArchivingCommand);

        /// <summary>
        /// Handles DatabaseRepairingCommand
        /// </summary>
        /// <param name="databaseRepairingCommand"></param>
        void Visit(DatabaseRepairingCommand databaseRepairingCommand);

        /// <summary>
        /// Handle ActivateUserDefinedEventOnRemoteSiteCommand.
        /// </summary>
        /// <param name="activateUserDefinedEventOnRemoteSiteCommand"></param>
        void Visit(ActivateUserDefinedEventOnRemoteSiteCommand activateUserDefinedEventOnRemoteSiteCommand);

        /// <summary>
        /// Handle RecorderAttachCommand.
        /// </summary>
        /// <param name="recorderAttachCommand"></param>
        void Visit(RecorderAttachCommand recorderAttachCommand);

        /// <summary>
        /// Handle VideoWallCommand.
        /// </summary>
        /// <param name="videoWallCommand"></param>
        void Visit(VideoWallCommand videoWallCommand);

        /// <summary>
        /// Handle ExecuteRuleActionsCommand.
        /// </summary>
        /// <param name="executeRuleActionsCommand"></param>
        void Visit(ExecuteRuleActionsCommand executeRuleActionsCommand);

        /// <summary>
        /// Handle TriggerCustomEventCommand.
        /// </summary>
        /// <param name="triggerCustomEventCommand"></param>
        void Visit(TriggerCustomEventCommand triggerCustomEventCommand);

        /// <summary>
        /// Handle UpdateSecurityManagerCommand.
        /// </summary>
        /// <param name="updateSecurityManagerCommand"></param>
        void Visit(UpdateSecurityManagerCommand updateSecurityManagerCommand);

        /// <summary>
        /// Handle EdgeStorageRetrievalCommand.
        /// </summary>
        /// <param name="edgeStorageRetrievalCommand"></param>
        void Visit(EdgeStorageRetrievalCommand edgeStorageRetrievalCommand);

        /// <summary>
        /// Handle EdgeJobUpdatedCommand.
        /// </summary>
        /// <param name="edgeJobUpdatedCommand"></param>
        void Visit(EdgeJobUpdatedCommand edgeJobUpdatedCommand);

        /// <summary>
        /// Handle UpdateRecorderTaskProgressCommand.
        /// </summary>
        /// <param name="updateRecorderTaskProgressCommand"></param>
        void Visit(UpdateRecorderTaskProgressCommand updateRecorderTaskProgressCommand);

        /// <summary>
        /// Handle RecorderTaskSuccessCommand.
        /// </summary>
        /// <param name="recorderTaskSuccessCommand"></param>
        void Visit(RecorderTaskSuccessCommand recorderTaskSuccessCommand);

        /// <summary>
        /// Handle RecorderTaskStoppedCommand.
        /// </summary>
        /// <param name="recorderTaskStoppedCommand"></param>
        void Visit(RecorderTaskStoppedCommand recorderTaskStoppedCommand);

        /// <summary>
        /// Handle RecorderTaskFailedCommand.
        /// </summary>
        /// <param name="recorderTaskFailedCommand"></param>
        void Visit(RecorderTaskFailedCommand recorderTaskFailedCommand);

        /// <summary>
        /// Handle RemoveRecorderTaskCommand.
        /// </summary>
        /// <param name="removeRecorderTaskCommand"></param>
        void Visit(RemoveRecorderTaskCommand removeRecorderTaskCommand);
    }
}
