namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Each backed-up component supplies its config text and copies its own files.
    /// </summary>
    public interface IConfigBackup
    {
        // name of component
        string ComponentName { get; }

        // return local config data serialized as a string
        string ConfigData();

        // check for any preconditions that must be fulfilled before starting backup
        BackupValidationResult ValidateForBackup(ReportComponentStatus reportStatus, AbortRequested abortRequested);

        // backup the entire component
        BackupComponentResult Backup(string folderPath, ReportComponentStatus reportStatus, AbortRequested abortRequested);
    }
}
