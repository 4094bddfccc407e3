namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Reports the current progress.
    /// </summary>
    /// <param name="currentProgress">The current progress.</param>
    public delegate void ReportProgress(int currentProgress);
}
