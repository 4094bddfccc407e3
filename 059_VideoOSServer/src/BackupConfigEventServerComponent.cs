using VideoOS.Common.Integration.Configuration;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server
{
    /// <summary>
    /// The event server's part of a configuration backup. The event server offers no backup call
    /// in the tree and its alarm and event definitions stand in the management server's database,
    /// which the corporate component backs up, so this component adds no file of its own.
    /// </summary>
    internal sealed class BackupConfigEventServerComponent : IConfigBackup
    {
        public BackupConfigEventServerComponent(IConfigurationDataSetLoader configurationDataSetLoader)
        {
        }

        public string ComponentName => "EventServer";

        public string ConfigData()
        {
            return "";
        }

        public BackupValidationResult ValidateForBackup(ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            return BackupValidationResult.CreateSuccessResult();
        }

        public BackupComponentResult Backup(string folderPath, ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            reportStatus?.Invoke(ComponentName, 100);
            return BackupComponentResult.CreateSuccessResult(new string[0]);
        }
    }
}
