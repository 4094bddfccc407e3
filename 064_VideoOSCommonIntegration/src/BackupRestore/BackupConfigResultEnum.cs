namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Result of a configuration backup.
    /// </summary>
    public enum BackupConfigResult
    {
        /// <summary>
        /// The backup was successful.
        /// </summary>
        Success = 0, 
        /// <summary>
        /// The backup failed.
        /// </summary>
        Failed = 1, 
        /// <summary>
        /// The abort request was fulfilled.
        /// </summary>
        Aborted = 2
    }
}
