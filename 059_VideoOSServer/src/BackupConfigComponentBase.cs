using System;
using System.IO;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server
{
    /// <summary>
    /// Shared backup flow for a SQL-backed component: the SQL Server itself writes the backup file,
    /// so the path must be reachable from the SQL Server machine.
    /// </summary>
    public abstract class BackupConfigComponentBase : IConfigBackup
    {
        private readonly string _backupFileName;

        protected BackupConfigComponentBase(ISqlConnectionManager sqlConnectionManager, string backupFileName, string componentName)
        {
            SqlConnectionManager = sqlConnectionManager;
            _backupFileName = backupFileName;
            ComponentName = componentName;
        }

        /// <summary>
        /// The name of the component as it should be used in reporting status.
        /// </summary>
        /// <value>The name of the component.</value>
        public string ComponentName { get; }

        protected ISqlConnectionManager SqlConnectionManager { get; }

        #region IConfigBackup implementation

        /// <summary>
        /// Performs the configuration backup.
        /// </summary>
        /// <param name="folderPath">Local path for placing backup file.</param>
        /// <param name="reportStatus">Delegate for reporting status.</param>
        /// <param name="abortRequested">Delegate for checking if abort has been requested.</param>
        /// <returns>A <see cref="BackupComponentResult"/> indicating the result of the backup operation.</returns>
        public BackupComponentResult Backup(string folderPath, ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            if (reportStatus == null)
            {
                throw new ArgumentNullException(nameof(reportStatus));
            }

            if (abortRequested == null)
            {
                throw new ArgumentNullException(nameof(abortRequested));
            }

            // Progress is reported as 0, 50 and 100 for this component's name; the database backup
            // happens between 0 and 50.
            reportStatus(ComponentName, 0);

            var corporateBackupAPI = new CorporateSqlData(SqlConnectionManager);
            SqlServerInfo sqlInfo;
            try
            {
                sqlInfo = corporateBackupAPI.SqlServiceAccount();
            }
            catch (SqlPermissionOnConnectException exc)
            {
                // The useful message is on the inner exception here; this assumes
                // SqlPermissionOnConnectException always carries one.
                return BackupComponentResult.CreateErrorResult(BackupConfigManager.BackupConfigError.ExceptionOccurred, exc.InnerException.Message, null, exc);
            }
            catch (DatabaseException exc)
            {
                return BackupComponentResult.CreateErrorResult(BackupConfigManager.BackupConfigError.ExceptionOccurred, exc.Message, null, exc);
            }

            var backupFile = string.Empty;
            // When SQL Server runs on this machine, the local folder path works for it; otherwise
            // SQL Server must write through a UNC share on this machine.
            if (string.Compare(sqlInfo.MachineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase) == 0)
            {
                backupFile = Path.Combine(folderPath, _backupFileName);
            }
            else
            {
                // Build network path using UNC
                backupFile = Path.Combine(@"\\" + Environment.MachineName, ServerConfig.Instance.BackupShareFolderName, _backupFileName);
            }

            try
            {
                corporateBackupAPI.DoBackup(backupFile);
            }
            catch (DatabaseException exc)
            {
                // The first error whose number is recognised decides the result; if none match,
                // the generic error below is returned.
                foreach (var error in exc.Errors)
                {
                    switch (error.Number)
                    {
                        // errorcode for "No space left on device" and "The disk is full" respectively.
                        case 40:
                        case 121:
                            return BackupComponentResult.CreateErrorResult(BackupConfigManager.BackupConfigError.LowOnDiskSpace, exc.Message, null, exc);

                        // This error will occur if the MS SQL has placed the backup file in a folder for which the Management Server
                        // have insufficient privileges (only if MS SQL is not running on the same PC as the Management Server).
                        case 3201:
                            return BackupComponentResult.CreateErrorResult(BackupConfigManager.BackupConfigError.FileIOError, exc.Message, null, exc);
                    }
                }

                // Unknown error
                return BackupComponentResult.CreateErrorResult(BackupConfigManager.BackupConfigError.ExceptionOccurred, exc.Message, null, exc);
            }

            reportStatus(ComponentName, 50);

            // Abort is checked only after the backup has finished, so an abort cannot interrupt
            // DoBackup itself; the written file is left in place.
            if (abortRequested())
            {
                // An abort is reported as an error result with error code None, distinguishing it
                // from a real failure.
                return BackupComponentResult.CreateErrorResult(BackupConfigManager.BackupConfigError.Undefined, "Corporate backup terminated due to an abort request.", null, null);
            }

            reportStatus(ComponentName, 100);

            // Only the bare file name is returned, so the caller combines it with the backup
            // folder.
            return BackupComponentResult.CreateSuccessResult(new[] { _backupFileName });
        }

        /// <summary>
        /// Overview data for this component represented in a returned string.
        /// </summary>
        /// <remarks>A typical use case is showing data after a backup has been completed, to
        /// show the user exactly what has been the information that was backed up.</remarks>
        /// <returns></returns>
        public abstract string ConfigData();

        /// <summary>
        /// Performs any validation (pre backup) required for this component.
        /// </summary>
        /// <param name="reportStatus">Delegate for reporting status.</param>
        /// <param name="abortRequested">Delegate for checking if abort has been requested.</param>
        /// <returns>A <see cref="BackupValidationResult"/>indicating the result of validation.</returns>
        public abstract BackupValidationResult ValidateForBackup(ReportComponentStatus reportStatus, AbortRequested abortRequested);

        #endregion
    }
}
