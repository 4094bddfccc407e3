using System;
using System.IO;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Server.BackupRestoreComponent.EventServer.Backup;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;
using BackupConfigManagerBackupConfigError = VideoOS.Vms.BackupRestore.BackupConfigManager.BackupConfigError;
using BackupConfigCommandBackupConfigError = VideoOS.Common.Integration.Command.BackupConfigError;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Runs or aborts a configuration backup, streaming progress to the caller while the backup
    /// runs.
    /// </summary>
    internal sealed class BackupConfigCommandHandler : ICommandHandler
    {
        private Server _server;
        private BackupConfigManager _backupManager;
        /// <summary>
        /// Holds the sink of the latest Execute so progress events, raised during Backup, can reach
        /// it.
        /// </summary>
        private IResponseSink _responseSink;

        public BackupConfigCommandHandler(Server server)
        {
            _server = server;
            IDatabaseConnectionInfo dbConnectionInfo = new DatabaseConnectionInfoFromStorage(SqlConnectionServerType.Corporate);
            ISqlConnectionManager  sqlConnectionManager = new SqlConnectionManager(dbConnectionInfo, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(server.Logger));
            BackupConfigManagerExternalCommunication external = new BackupConfigManagerExternalCommunication(sqlConnectionManager);
            _backupManager = new BackupConfigManager(external);

            // Components are registered in this order: corporate database, identity server
            // database, event server configuration.
            _backupManager.AddComponent(new BackupConfigCorporateComponent(sqlConnectionManager));
            IDatabaseConnectionInfo dbConnectionInfoIdentityServer = new DatabaseConnectionInfoFromStorage(SqlConnectionServerType.IdentityServer);
            ISqlConnectionManager sqlConnectionManagerIdentityServer = new SqlConnectionManager(dbConnectionInfoIdentityServer, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(server.Logger));
            _backupManager.AddComponent(new BackupConfigIdentityServerComponent(sqlConnectionManagerIdentityServer));
            _backupManager.AddComponent(new BackupConfigEventServerComponent(new ConfigurationDataSetLoader(_server.Data)));

            // Register for progress
            _backupManager.BackupProgress += HandleBackupProgress; 
        }

        public ICommandHandler Clone()
        {
            // Clone shares the one instance, so concurrent Execute calls share the backup manager
            // and overwrite _responseSink.
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            BackupConfigCommand cmd = command as BackupConfigCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            // Note: _responseSink is member variable, because of callback during backup
            _responseSink = responseSink;

            // Any action other than Backup is treated as an abort.
            if (cmd.Action == BackupConfigAction.Backup)
            {
                ServerInfoCollector serverInfoClass = new ServerInfoCollector();
                // The export is audit-logged before the backup runs, so it is recorded even when
                // the backup fails.
                _server.AuditAndSystemLogger.Log(LogEntryId.AuditConfigurationExported, Guid.Empty, serverInfoClass.ManagementServerName(), serverInfoClass.ManagementServerName(),
                    ResourceType.ManagementServer, SourceType.Server, callContextInfo.LocationIPAddress, callContextInfo.UserDomainAccountName,
                    AuditType.GeneralUse, AccessGranted.Granted,
                    () => LogDefinitions.AuditConfigurationExported);
                
                BackupConfigResultData resultData = _backupManager.Backup(Path.Combine(ServerConfig.Instance.BackupShareFolderPath, ServerConfig.Instance.BackupShareFolderName));
                // A result value outside these three cases adds no response.
                switch (resultData.Result)
                {
                    case BackupConfigManager.BackupConfigResult.Ok:
                        responseSink.AddResponse(new BackupConfigCompletedResponse(resultData.FileNamesToReturn));
                        break;
                    case BackupConfigManager.BackupConfigResult.Failed:
                        responseSink.AddResponse(new BackupConfigFailedResponse(Convert(resultData.Error), resultData.EnglishErrorDescription, resultData.ErrorParameters, resultData.ServerException));
                        break;
                    case BackupConfigManager.BackupConfigResult.Aborted:
                        responseSink.AddResponse(new BackupConfigAbortedResponse());
                        break;
                }
            }
            else
            {
                // A successful abort adds no response here; the running Backup call reports
                // Aborted to its own caller.
                if (!_backupManager.AbortBackup())
                {
                    responseSink.AddResponse(new BackupConfigFailedResponse(BackupConfigCommandBackupConfigError.NoActiveBackup, "AbortBackup method failed because there were no active backup.", null, null));
                }
            }
        }

        private void HandleBackupProgress(object sender, BackupProgressEventArgs e)
        {
            _responseSink.AddResponse(new BackupConfigStatusResponse(Convert(e.ActionStatus), e.ComponentName, e.CurrentActionProgress));
        }

        /// <summary>
        /// Maps the manager's status enum to the command enum; a new manager value throws until
        /// mapped here.
        /// </summary>
        private static BackupConfigActionStatus Convert(BackupConfigManager.BackupConfigActionStatus value)
        {
            switch (value)
            {
                case BackupConfigManager.BackupConfigActionStatus.Empty : return BackupConfigActionStatus.Empty;
                case BackupConfigManager.BackupConfigActionStatus.BackupServerFileDatabase : return BackupConfigActionStatus.BackupServerFileDatabase;
                case BackupConfigManager.BackupConfigActionStatus.ExportingFile : return BackupConfigActionStatus.ExportingFile;
                case BackupConfigManager.BackupConfigActionStatus.Zipping: return BackupConfigActionStatus.Zipping;
                case BackupConfigManager.BackupConfigActionStatus.Completed : return BackupConfigActionStatus.Completed;
                default :
                    throw new ArgumentException("value not supported.", "value");
            }
        }
        
        /// <summary>
        /// Maps error codes one-to-one; an unmapped value throws instead of being passed on as a
        /// wrong code.
        /// </summary>
        private static BackupConfigCommandBackupConfigError Convert(BackupConfigManagerBackupConfigError value)
        {
            switch (value)
            {
                case BackupConfigManagerBackupConfigError.Ok: return BackupConfigCommandBackupConfigError.Ok;
                case BackupConfigManagerBackupConfigError.GeneralError: return BackupConfigCommandBackupConfigError.GeneralError;
                case BackupConfigManagerBackupConfigError.NoActiveBackup: return BackupConfigCommandBackupConfigError.NoActiveBackup;
                case BackupConfigManagerBackupConfigError.ExportMismatch: return BackupConfigCommandBackupConfigError.ExportMismatch;
                case BackupConfigManagerBackupConfigError.CompactDatabaseError: return BackupConfigCommandBackupConfigError.CompactDatabaseError;
                case BackupConfigManagerBackupConfigError.CreatingBackupError: return BackupConfigCommandBackupConfigError.CreatingBackupError;
                case BackupConfigManagerBackupConfigError.FileLocationError: return BackupConfigCommandBackupConfigError.FileLocationError;
                case BackupConfigManagerBackupConfigError.FileError: return BackupConfigCommandBackupConfigError.FileError;
                case BackupConfigManagerBackupConfigError.ConfigurationLockError: return BackupConfigCommandBackupConfigError.ConfigurationLockError;
                case BackupConfigManagerBackupConfigError.ProjectFileIsMissing: return BackupConfigCommandBackupConfigError.ProjectFileIsMissing;
                case BackupConfigManagerBackupConfigError.ComponentNameNotCorrect: return BackupConfigCommandBackupConfigError.ComponentNameNotCorrect;
                case BackupConfigManagerBackupConfigError.InvalidShareFolder: return BackupConfigCommandBackupConfigError.InvalidShareFolder;
                case BackupConfigManagerBackupConfigError.BackupInProgress: return BackupConfigCommandBackupConfigError.BackupInProgress;
                default :
                    throw new ArgumentException("value not supported.", "value");
            }
        }
    }
}
