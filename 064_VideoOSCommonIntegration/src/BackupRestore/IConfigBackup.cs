namespace VideoOS.Common.Integration.BackupRestore
{
    // ReSharper disable once CheckNamespace
    /// <summary>
    /// Component whose configuration can be backed up.
    /// </summary>
    public interface IConfigBackup
    {
        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <value>
        /// The name of the component.
        /// </value>
        string ComponentName { get; }

        string ConfigData();

        /// <summary>
        /// reportStatus takes the component name and a percent done, and abortRequested returns
        /// true when the run should stop.
        /// </summary>
        BackupValidationResult ValidateForBackup(ReportComponentStatus reportStatus, AbortRequested abortRequested);

        BackupComponentResult Backup(string folderPath, ReportComponentStatus reportStatus, AbortRequested abortRequested);
    }
}
