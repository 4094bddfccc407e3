namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Values match the return codes of creating a share through WMI Win32_Share.
    /// </summary>
    public enum ShareResult
    {
        // result
        Success = 0,
        AccessDenied = 2,
        UnknownFailure = 8, /* “An unknown error has occurred.”      */
        InvalidName = 9, /* “This share name is not valid.”          */
        InvalidLevel = 10, /* “Invalid Level” */
        InvalidParameter = 21, /* “The value for Parameter x is not valid” */
        DuplicateShare = 22, /* “This share name already exists.”      */
        RedirectedPath = 23, /* “The specified share path is invalid.” */
        UnknownDeviceOrDirectory = 24, /* “The specified device name is invalid.” */
        NetNameNotFound = 25, /*     “This device is not shared.”  */
    }

    public enum RestoreConfigActionStatus
    {
        Undefined = 0,
        PreparingForRestore = 1,
        Validating = 2,
        Restoring = 3,
        WaitingForZeroActiveActions = 4,
        CleaningUp = 5,
        StartingServices = 6,
        StoppingServices = 7,
        ManagementServerCheck = 8
    }

    /// <summary>
    /// Codes are negative and kept apart from the positive error numbers reported by the database
    /// server.
    /// </summary>
    public enum RestoreConfigError
    {
        Undefined = 0,
        InvalidStartParameters = -200001,
        FileNotFound = -200002,
        FolderNotFound = -200003,
        ExceptionOccurred = -200004,
        CreateShareFailed = -200005,
        NoComponentSettingsFound = -200006,
        CorporateDBVersionDifferent = -200007,
        RegisteredServicesAreDifferent = -200008,
        SqlServerRunningAsLocal = -200009,
        ServicesFailedToStop = -200010,
        ServicesFailedToStart = -200011,
        MachineNameAreDifferent = -200012,
        EventServerDataIncompatible = -200013,
        EventServerNotRunning = -200014,
        SqlRestoreError = -200015,
        SqlAccessDatabaseError = -200016,
        SqlAuthenticationError = -200017,
        SqlNetworkError = -200018,
        InvalidConfigurationFile = -200019,
        SqlRestoreInvalidPathError = - 200020,
        SqlPermissionError = -200021
    }

    // Delegates
    public delegate void ReportComponentStatus(string componentName, int percentDone);
    /// <summary>
    /// Used for whole-operation progress, with no component name.
    /// </summary>
    public delegate void ReportProgress(int currentProgress);
    /// <summary>
    /// Polled by long-running components; true means stop early.
    /// </summary>
    public delegate bool AbortRequested();
}
