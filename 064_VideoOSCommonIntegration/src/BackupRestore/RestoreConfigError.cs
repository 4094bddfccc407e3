namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Errors that can occur during a configuration restore.
    /// </summary>
    public enum RestoreConfigError
    {
        /// <summary>
        /// The undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// The invalid start parameters
        /// </summary>
        InvalidStartParameters = -200001,
        /// <summary>
        /// The file not found
        /// </summary>
        FileNotFound = -200002,
        /// <summary>
        /// The folder not found
        /// </summary>
        FolderNotFound = -200003,
        /// <summary>
        /// The exception occurred
        /// </summary>
        ExceptionOccurred = -200004,
        /// <summary>
        /// The create share failed
        /// </summary>
        CreateShareFailed = -200005,
        /// <summary>
        /// The no component settings found
        /// </summary>
        NoComponentSettingsFound = -200006,
        /// <summary>
        /// The corporate database version different
        /// </summary>
        CorporateDBVersionDifferent = -200007,
        /// <summary>
        /// The registered services are different
        /// </summary>
        RegisteredServicesAreDifferent = -200008,
        /// <summary>
        /// The SQL server running as local
        /// </summary>
        SqlServerRunningAsLocal = -200009,
        /// <summary>
        /// The services failed to stop
        /// </summary>
        ServicesFailedToStop = -200010,
        /// <summary>
        /// The services failed to start
        /// </summary>
        ServicesFailedToStart = -200011,
        /// <summary>
        /// The machine name are different
        /// </summary>
        MachineNameAreDifferent = -200012,
        /// <summary>
        /// The event server data incompatible
        /// </summary>
        EventServerDataIncompatible = -200013,
        /// <summary>
        /// The event server not running
        /// </summary>
        EventServerNotRunning = -200014,
        /// <summary>
        /// The SQL restore error
        /// </summary>
        SqlRestoreError = -200015,
        /// <summary>
        /// The SQL access database error
        /// </summary>
        SqlAccessDatabaseError = -200016,
        /// <summary>
        /// The SQL authentication error
        /// </summary>
        SqlAuthenticationError = -200017,
        /// <summary>
        /// The SQL network error
        /// </summary>
        SqlNetworkError = -200018,
        /// <summary>
        /// The invalid configuration file
        /// </summary>
        InvalidConfigurationFile = -200019,

        /// <summary>
        /// When restoring the SQL Management Center the manage Db path needs to exists in order to restore. 
        /// </summary>
        SqlRestoreInvalidPathError = -200020
    }
}
