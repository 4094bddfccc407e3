using System;
using System.IO;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server
{
    internal sealed class BackupConfigCorporateComponent : BackupConfigComponentBase
    {
        public BackupConfigCorporateComponent(ISqlConnectionManager sqlConnectionManager)
            : base(sqlConnectionManager, BackupResources.SurveillanceBackupFileName, "Corporate")
        {
        }

        /// <summary>
        /// Overview data for this component represented in a returned string.
        /// </summary>
        /// <remarks>A typical use case is showing data after a backup has been completed, to
        /// show the user exactly what has been the information that was backed up.</remarks>
        /// <returns></returns>
        public override string ConfigData()
        {
            // ConfigData queries the database version on every call and may throw database
            // exceptions to the caller.
            var corporateBackupAPI = new CorporateSqlData(SqlConnectionManager);
            string versionNumber = corporateBackupAPI.QueryVersion();

            var configData = new CorporateConfigData(versionNumber, Environment.MachineName);

            return CorporateConfigData.WriteCorporateConfigDataAsXml(configData);
        }

        /// <summary>
        /// Performs any validation (pre backup) required for this component.
        /// </summary>
        /// <param name="reportStatus">Delegate for reporting status.</param>
        /// <param name="abortRequested">Delegate for checking if abort has been requested.</param>
        /// <returns>A <see cref="BackupValidationResult"/>indicating the result of validation.</returns>
        public override BackupValidationResult ValidateForBackup(ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            if (reportStatus == null)
            {
                throw new ArgumentNullException(nameof(reportStatus));
            }

            if (abortRequested == null)
            {
                throw new ArgumentNullException(nameof(abortRequested));
            }

            reportStatus(ComponentName, 0);

            var corporateBackupAPI = new CorporateSqlData(SqlConnectionManager);

            SqlServerInfo sqlInfo;
            try
            {
                sqlInfo = corporateBackupAPI.SqlServiceAccount();
            }
            catch (SqlPermissionOnConnectException )
            {
                return BackupValidationResult.CreateErrorResult(BackupConfigManager.BackupConfigError.ExceptionOccurred, "The system can not access the master database on the SQL Server. Backup cannot be done.", null);
            }
            catch (DatabaseException )
            {
                return BackupValidationResult.CreateErrorResult(BackupConfigManager.BackupConfigError.Undefined, "Unknown error occurred when accessing master database. Backup cannot be done.", null);
            }

            // The account check applies only to a remote SQL Server, where the backup is written
            // over the network share.
            if (string.Compare(sqlInfo.MachineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                // These built-in accounts have no network identity usable to write to this
                // machine's share, so the remote backup could not be written.
                if (string.Compare(sqlInfo.SqlAccountName, "LocalSystem", StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(sqlInfo.SqlAccountName, @"NT AUTHORITY\LocalService", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return
                        BackupValidationResult.CreateErrorResult(
                            BackupConfigManager.BackupConfigError.SqlServerRunningAsLocal,
                            @"Backup cannot be done if SQL Server is running on a remote machine and under the 'LocalSystem' or 'LocalService' accounts.", new[] { sqlInfo.MachineName });
                }
            }

            // Free space is measured on the share folder that receives the backup in the remote
            // case.
            var fullSharePath = Path.Combine(ServerConfig.Instance.BackupShareFolderPath, ServerConfig.Instance.BackupShareFolderName);
            //Determine free space.
            var freeSpace = DirectoryUtilities.AvailableFreeSpace(fullSharePath);

            //Note that -1 means that the value is unknown
            //Value must be more than 1 GB
            if (1000000000 >= freeSpace && freeSpace >= 0)
            {
                return
                    BackupValidationResult.CreateErrorResult(
                        BackupConfigManager.BackupConfigError.LowOnDiskSpace,
                        "Disk contains less that 1 GB available free space.", null);
            }

            // Progress and abort handling mirror Backup: 0, then 50 after checks, then 100 unless
            // abort is requested.
            reportStatus(ComponentName, 50);

            if (abortRequested())
            {
                return BackupValidationResult.CreateErrorResult(BackupConfigManager.BackupConfigError.Undefined, "Corporate backup validation terminated due to an abort request.", null);
            }

            reportStatus(ComponentName, 100);

            return BackupValidationResult.CreateSuccessResult();
        }
    }
}
