using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server
{
    /// <summary>
    /// Identity Server backup component
    /// </summary>
    internal sealed class BackupConfigIdentityServerComponent : BackupConfigComponentBase
    {
        /// <summary>
        /// Uses the shared base backup flow with its own backup file name; only the validation and
        /// overview data differ.
        /// </summary>
        public BackupConfigIdentityServerComponent(ISqlConnectionManager sqlConnectionManager)
            : base(sqlConnectionManager, BackupResources.SurveillanceIdentityServerBackupFileName, "IdentityServer")
        {
        }

        /// <summary>
        /// no extra data found
        /// </summary>
        /// <returns></returns>
        public override string ConfigData()
        {
            // There is no overview data for this component, so an empty string is returned.
            return "";
        }

        /// <summary>
        /// Performs any validation (pre backup) required for this component.
        /// </summary>
        /// <param name="reportStatus">Delegate for reporting status.</param>
        /// <param name="abortRequested">Delegate for checking if abort has been requested.</param>
        /// <returns>A <see cref="BackupValidationResult"/>indicating the result of validation.</returns>
        public override BackupValidationResult ValidateForBackup(ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            // No pre-backup checks are done here, so remote SQL account and free-space problems
            // surface only during Backup.
            return BackupValidationResult.CreateSuccessResult();
        }
    }
}
