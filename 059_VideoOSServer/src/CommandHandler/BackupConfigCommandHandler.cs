/*
 * Runs or aborts a configuration backup of the management server. The constructor builds one
 * BackupConfigManager with three components: the management server database and the identity
 * provider database, each with its own SQL connection manager built from stored connection info,
 * and the event server configuration loaded from the server's data. It then subscribes to progress
 * events. Execute with StartBackup writes an audit entry, runs the backup into the backup share
 * folder and maps the result to a completed, failed or aborted response; any other action asks the
 * manager to abort. Progress events are relayed to the sink kept in a field, which is whichever
 * sink the latest Execute call passed in.
 */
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
    internal sealed class BackupConfigCommandHandler : ICommandHandler
    {
        private Server _server;
        /// <summary>
        /// Created once per handler and reused by every Execute, so an abort request reaches the
        /// same manager that runs the backup.
        /// </summary>
        private BackupConfigManager _backupManager;
        /// <summary>
        /// Set at the start of each Execute and read by HandleBackupProgress, so it must be
        /// assigned before Backup raises any progress.
        /// </summary>
        private IResponseSink _responseSink;

        public BackupConfigCommandHandler(Server server)
        {
            _server = server;
            // Connection info for the management server database, taken from stored settings.
            IDatabaseConnectionInfo dbConnectionInfo = new DatabaseConnectionInfoFromStorage(SqlConnectionServerType.ManagementServer);
            ISqlConnectionManager  sqlConnectionManager = new SqlConnectionManager(dbConnectionInfo, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(server.Logger));
            BackupConfigManagerExternalCommunication external = new BackupConfigManagerExternalCommunication(sqlConnectionManager);
            _backupManager = new BackupConfigManager(external);

            _backupManager.AddComponent(new BackupConfigCorporateComponent(sqlConnectionManager));
            // A second, separate connection manager for the identity provider database, so each
            // component talks to its own database.
            IDatabaseConnectionInfo dbConnectionInfoIdentityServer = new DatabaseConnectionInfoFromStorage(SqlConnectionServerType.IDP);
            ISqlConnectionManager sqlConnectionManagerIdentityServer = new SqlConnectionManager(dbConnectionInfoIdentityServer, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(server.Logger));
            _backupManager.AddComponent(new BackupConfigIdentityServerComponent(sqlConnectionManagerIdentityServer));
            // The event server component reads its configuration from the server's own data rather
            // than from SQL.
            _backupManager.AddComponent(new BackupConfigEventServerComponent(new ConfigurationDataSetLoader(_server.Data)));

            // Register for progress
            _backupManager.BackupProgress += HandleBackupProgress; 
        }

        /// <summary>
        /// Returns this instance, so every caller shares the backup manager and the progress sink
        /// field.
        /// </summary>
        public ICommandHandler Clone()
        {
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

            // Any action other than StartBackup is treated as an abort request.
            if (cmd.Action == BackupConfigAction.StartBackup)
            {
                ServerInfoCollector serverInfoClass = new ServerInfoCollector();
                // The audit entry is written before the backup starts, so it is recorded even when
                // the backup fails; the resource id is Guid.Empty and the server name serves as
                // both resource name and location.
                _server.AuditAndSystemLogger.Log(LogEntryId.AuditConfigurationExported, Guid.Empty, serverInfoClass.ManagementServerName(), serverInfoClass.ManagementServerName(),
                    ResourceType.ManagementServer, SourceType.Server, callContextInfo.LocationIPAddress, callContextInfo.UserDomainAccountName,
                    AuditType.GeneralUse, AccessGranted.Granted,
                    () => LogDefinitions.AuditConfigurationExported);
                
                // The target folder combines the share folder path and name from ServerConfig;
                // Backup returns its result data to this call.
                BackupConfigResultData resultData = _backupManager.Backup(Path.Combine(ServerConfig.Instance.BackupShareFolderPath, ServerConfig.Instance.BackupShareFolderName));
                // A result outside these three cases adds no final response.
                switch (resultData.Result)
                {
                    case BackupConfigManager.BackupConfigResult.Success:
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
                // When the abort succeeds, this call adds no response of its own.
                if (!_backupManager.AbortBackup())
                {
                    // A false return is reported as BackupAlreadyInactive with fixed English text
                    // and null parameters and exception.
                    responseSink.AddResponse(new BackupConfigFailedResponse(BackupConfigCommandBackupConfigError.BackupAlreadyInactive, "AbortBackup method failed because there were no active backup.", null, null));
                }
            }
        }

        /// <summary>
        /// Wraps each progress event from the manager as a status response carrying the converted
        /// status, component name and current progress.
        /// </summary>
        private void HandleBackupProgress(object sender, BackupProgressEventArgs e)
        {
            _responseSink.AddResponse(new BackupConfigStatusResponse(Convert(e.ActionStatus), e.ComponentName, e.CurrentActionProgress));
        }

        /// <summary>
        /// Maps the manager's action status to the command-level enum member of the same name; any
        /// unlisted value throws ArgumentException, which would be raised inside the progress
        /// handler.
        /// </summary>
        private static BackupConfigActionStatus Convert(BackupConfigManager.BackupConfigActionStatus value)
        {
            switch (value)
            {
                case BackupConfigManager.BackupConfigActionStatus.Undefined : return BackupConfigActionStatus.Undefined;
                case BackupConfigManager.BackupConfigActionStatus.NotStarted : return BackupConfigActionStatus.NotStarted;
                case BackupConfigManager.BackupConfigActionStatus.Validating : return BackupConfigActionStatus.Validating;
                case BackupConfigManager.BackupConfigActionStatus.CreatingBackup : return BackupConfigActionStatus.CreatingBackup;
                case BackupConfigManager.BackupConfigActionStatus.CompressingBackupFiles : return BackupConfigActionStatus.CompressingBackupFiles;
                default :
                    throw new ArgumentException("value not supported.", "value");
            }
        }
        
        /// <summary>
        /// Maps the manager's 13 listed error values one-to-one to the command-level enum and
        /// throws ArgumentException for any other value; it is used only for the Failed result.
        /// </summary>
        private static BackupConfigCommandBackupConfigError Convert(BackupConfigManagerBackupConfigError value)
        {
            switch (value)
            {
                case BackupConfigManagerBackupConfigError.Undefined: return BackupConfigCommandBackupConfigError.Undefined;
                case BackupConfigManagerBackupConfigError.BackupAlreadyActive: return BackupConfigCommandBackupConfigError.BackupAlreadyActive;
                case BackupConfigManagerBackupConfigError.BackupAlreadyInactive: return BackupConfigCommandBackupConfigError.BackupAlreadyInactive;
                case BackupConfigManagerBackupConfigError.ExceptionOccurred: return BackupConfigCommandBackupConfigError.ExceptionOccurred;
                case BackupConfigManagerBackupConfigError.SqlServerRunningAsLocal: return BackupConfigCommandBackupConfigError.SqlServerRunningAsLocal;
                case BackupConfigManagerBackupConfigError.NoBackupFilesWereMade: return BackupConfigCommandBackupConfigError.NoBackupFilesWereMade;
                case BackupConfigManagerBackupConfigError.MoveFilesFailed: return BackupConfigCommandBackupConfigError.MoveFilesFailed;
                case BackupConfigManagerBackupConfigError.MissingBackupFolder: return BackupConfigCommandBackupConfigError.MissingBackupFolder;
                case BackupConfigManagerBackupConfigError.LowOnDiskSpace: return BackupConfigCommandBackupConfigError.LowOnDiskSpace;
                case BackupConfigManagerBackupConfigError.SqlBackupError: return BackupConfigCommandBackupConfigError.SqlBackupError;
                case BackupConfigManagerBackupConfigError.SqlAuthenticationError: return BackupConfigCommandBackupConfigError.SqlAuthenticationError;
                case BackupConfigManagerBackupConfigError.FileIOError: return BackupConfigCommandBackupConfigError.FileIOError;
                case BackupConfigManagerBackupConfigError.SqlNetworkError: return BackupConfigCommandBackupConfigError.SqlNetworkError;
                default :
                    throw new ArgumentException("value not supported.", "value");
            }
        }
    }
}
