using System;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Threading;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// DatabaseOperation
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum DatabaseOperation
    {
        /// <summary>
        /// Undefined
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        /// <summary>
        /// VerifyPath
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VerifyPath = 1,
        /// <summary>
        /// VerifyNewArchivePath
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VerifyNewArchivePath = 2,
        /// <summary>
        /// DiskUsageInformationTablesPerStorage
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DiskUsageInformationTablesPerStorage = 3,
        /// <summary>
        /// FilterTrackIdsToThoseWithoutMediaOnRecorder
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FilterTrackIdsToThoseWithoutMediaOnRecorder = 4,
        /// <summary>
        /// VerifyStorageAndArchiveOnline
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VerifyStorageAndArchiveOnline = 5,
        // The operations on storages and archives that the recorder carries out for the server.
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CreateStorage = 6,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CreateArchive = 7,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RemoveStorage = 8,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RemoveArchive = 9,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EmptyTable = 10,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DeleteTable = 11,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MoveDevice = 12,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StorageExists = 13,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FilterDeviceIdsToThoseWithoutMediaOnRecorder = 14,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VerifyArchiveOnline = 15,
    }

    /// <summary>
    /// BackupConfigAction
    /// </summary>
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum BackupConfigAction
    {
        /// <summary>
        /// StartBackup
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StartBackup = 0,
        /// <summary>
        /// AbortBackup
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AbortBackup = 1,
    }

    /// <summary>
    /// BackupConfigActionStatus
    /// </summary>
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum BackupConfigActionStatus
    {
        /// <summary>
        /// Undefined
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        /// <summary>
        /// NotStarted
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotStarted = 1,
        /// <summary>
        /// Validating
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Validating = 2,
        /// <summary>
        /// CreatingBackup
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CreatingBackup = 3,
        /// <summary>
        /// CompressingBackupFiles
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CompressingBackupFiles = 4,
    }

    /// <summary>
    /// BackupConfigError
    /// </summary>
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum BackupConfigError
    {
        /// <summary>
        /// Undefined
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,
        /// <summary>
        /// Backup already active
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BackupAlreadyActive = -100001,
        /// <summary>
        /// Backup already inactive
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BackupAlreadyInactive = -100002,
        /// <summary>
        /// Exception occurred
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ExceptionOccurred = -100003,
        /// <summary>
        /// SQL server running as local
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SqlServerRunningAsLocal = -100004,
        /// <summary>
        /// No files were made by backup
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoBackupFilesWereMade = -100005,
        /// <summary>
        /// Failed to move files into place
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MoveFilesFailed = -100006,
        /// <summary>
        /// Unable to access shared configuration backup destination folder
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingBackupFolder = -100007,
        /// <summary>
        /// Low on disk space for zip creation
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LowOnDiskSpace = -100008,
        /// <summary>
        /// Sql Backup error
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SqlBackupError = -100009,
        /// <summary>
        /// Sql Authentication error
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SqlAuthenticationError = -100010,
        /// <summary>
        /// File IO error
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FileIOError = -100011,
        /// <summary>
        /// SQL network error
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SqlNetworkError = -100012,
    }

    /// <summary>
    /// DatabaseResponseStatus
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum DatabaseResponseStatus
    {
        /// <summary>
        /// Success
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 1,
        /// <summary>
        /// Error
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 2,
        /// <summary>
        /// Warning
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 3,
    }

    /// <summary>
    /// CheckExternalRecorderRegistrationError
    /// </summary>
    public enum CheckExternalRecorderRegistrationError
    {
        /// <summary>
        /// HardwareNotEnabled
        /// </summary>
        HardwareNotEnabled = 0,
        /// <summary>
        /// HardwareBlocked
        /// </summary>
        HardwareBlocked = 1,
        /// <summary>
        /// HardwareReadOnly
        /// </summary>
        HardwareReadOnly = 2,
        /// <summary>
        /// HardwareNotStarted
        /// </summary>
        HardwareNotStarted = 3,
        /// <summary>
        /// UnknownError
        /// </summary>
        UnknownError = 4,
    }

    /// <summary>
    /// DatabaseOperationCommandErrorCode.
    /// </summary>
    public enum DatabaseOperationCommandErrorCode
    {
        /// <summary>
        /// No recorder configured for specified camera
        /// </summary>
        RecorderNotFound = 0,
        /// <summary>
        /// DatabaseCommunicationError
        /// </summary>
        DatabaseCommunicationError = 1,
        /// <summary>
        /// Command is not supported in failover mode
        /// </summary>
        NotSupportedInFailover = 2,
        /// <summary>
        /// Path was not specified
        /// </summary>
        PathNotSpecified = 3,
        /// <summary>
        /// Path was not valid
        /// </summary>
        PathNotValid = 4,
        /// <summary>
        /// Device storage is offline
        /// </summary>
        DeviceStorageOffline = 5,
        /// <summary>
        /// Storage is offline
        /// </summary>
        StorageOffline = 6,
        /// <summary>
        /// Archive is offline
        /// </summary>
        ArchiveOffline = 7,
    }

    /// <summary>
    /// Enumeration values used in the HardwareScanCommand
    /// </summary>
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum HardwareScanOperation
    {
        /// <summary>
        /// CancelScan
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CancelScan = 0,
        /// <summary>
        /// ExpressScan
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ExpressScan = 1,
        /// <summary>
        /// RangeScan
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RangeScan = 2,
        /// <summary>
        /// ManualScan
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ManualScan = 3,
        /// <summary>
        /// HostedScan
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HostedScan = 4,
    }

    /// <summary>
    /// EdgeTaskType
    /// </summary>
    public enum EdgeTaskType
    {
        /// <summary>
        /// StorageRetrieval
        /// </summary>
        StorageRetrieval = 0,
        // Values the management server (059) uses; appended so that the numbers above stay.
        PlaybackSession = 1,
    }

    /// <summary>
    /// EdgeTaskCommandBaseErrorCode
    /// </summary>
    public enum EdgeTaskCommandBaseErrorCode
    {
        /// <summary>
        /// UnknownTask
        /// </summary>
        UnknownTask = 0,
    }

    /// <summary>
    /// ExecutorType
    /// </summary>
    public enum ExecutorType
    {
        /// <summary>
        /// Direct
        /// </summary>
        Direct = 0,
        /// <summary>
        /// ThreadPool
        /// </summary>
        ThreadPool = 1,
        /// <summary>
        /// AdvancedThreadPool
        /// </summary>
        AdvancedThreadPool = 2,
        /// <summary>
        /// Queued
        /// </summary>
        Queued = 3,
        /// <summary>
        /// Thread
        /// </summary>
        Thread = 4,
        /// <summary>
        /// ProduceConsumerPattern
        /// </summary>
        ProduceConsumerPattern = 5,
        /// <summary>
        /// Normal: a pool that keeps the commands of one source in order
        /// </summary>
        Normal = 6,
        /// <summary>
        /// Asynchroneous: a plain thread pool
        /// </summary>
        Asynchroneous = 7,
        /// <summary>
        /// Dedicated1: a queue of its own, one command at a time
        /// </summary>
        Dedicated1 = 8,
        /// <summary>
        /// Dedicated2: a second queue of its own, one command at a time
        /// </summary>
        Dedicated2 = 9,
    }

    /// <summary>
    /// FirmwareUpgradeOperationStatusResult
    /// </summary>
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum FirmwareUpgradeOperationStatusResult
    {
        /// <summary>
        /// None
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        /// <summary>
        /// The values fall into groups. 0 means no result. 11 to 13 are outcomes that are not
        /// failures. 21 to 27 are errors. A check such as value &gt;= 21 for "failed" depends on
        /// these ranges, so a new error must stay within 21 and up.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Completed = 11,
        /// <summary>
        /// InProgress is not final, so a caller polling for a result must keep waiting while it
        /// sees this value.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InProgress = 12,
        /// <summary>
        /// WarningNotChanged sits in the non-error group even though it reports that nothing
        /// changed.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WarningNotChanged = 13,
        /// <summary>
        /// Error values start at 21, which leaves room after the non-error group.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ErrorCannotOpenFile = 21,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ErrorNetwork = 22,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ErrorReconnecting = 23,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ErrorFirmwareRejected = 24,
        /// <summary>
        /// ErrorAlreadyRunning comes back when another upgrade is still active. It does not mean
        /// this request ran.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ErrorAlreadyRunning = 25,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ErrorUnsupported = 26,
        /// <summary>
        /// ErrorUnknown is the last error value. A new error code should take 28 or higher, not
        /// reuse a number.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ErrorUnknown = 27,
    }

    /// <summary>
    /// FirmwareUpgradeSessionError
    /// </summary>
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum FirmwareUpgradeSessionError
    {
        /// <summary>
        /// HardwareNotStarted
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HardwareNotStarted = 0,
        /// <summary>
        /// HardwareReadOnly
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HardwareReadOnly = 1,
        /// <summary>
        /// HardwareBlocked
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HardwareBlocked = 2,
        /// <summary>
        /// HardwareNotEnabled
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HardwareNotEnabled = 3,
        /// <summary>
        /// UnknownError
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownError = 4,
        /// <summary>
        /// SessionAlreadyExists
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SessionAlreadyExists = 5,
        /// <summary>
        /// SessionNotFound
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SessionNotFound = 6,
        /// <summary>
        /// OperationTimeout
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OperationTimeout = 7,
    }

    /// <summary>
    /// HardwareScanCommandErrorCode
    /// </summary>
    public enum HardwareScanCommandErrorCode
    {
        /// <summary>
        /// NotCurrentSession
        /// </summary>
        NotCurrentSession = 0,
        /// <summary>
        /// SessionNotStarted
        /// </summary>
        SessionNotStarted = 1,
    }

    /// <summary>
    /// GetAbsolutePtzPositionCommandErrorCode
    /// </summary>
    public enum GetAbsolutePtzPositionCommandErrorCode
    {
        /// <summary>
        /// RecorderNotFoundByDeviceId
        /// </summary>
        RecorderNotFoundByDeviceId = 0,
        /// <summary>
        /// DeviceNotFound
        /// </summary>
        DeviceNotFound = 1,
        /// <summary>
        /// DeviceNotImplementIPresetInterface
        /// </summary>
        DeviceNotImplementIPresetInterface = 2,
        /// <summary>
        /// DeviceNotSupportPresets
        /// </summary>
        DeviceNotSupportPresets = 3,
        /// <summary>
        /// DatabaseCommunicationError
        /// </summary>
        DatabaseCommunicationError = 4,
        /// <summary>
        /// UnableToContactDevice
        /// </summary>
        UnableToContactDevice = 5,
    }

    /// <summary>
    /// EvidenceLockOperation
    /// </summary>
    public enum EvidenceLockOperation
    {
        /// <summary>
        /// Add
        /// </summary>
        Add,
        /// <summary>
        /// Edit
        /// </summary>
        Edit,
        /// <summary>
        /// Delete
        /// </summary>
        Delete,
        // The names of the newer servers (Create/Update) and recorders (Insert/Remove) for the same
        // three operations.
        Create = Add,
        Insert = Add,
        Update = Edit,
        Remove = Delete
    }

    /// <summary>
    /// EvidenceLockFailedRemoveEntityType.
    /// </summary>
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum EvidenceLockFailedRemoveEntityType
    {
        /// <summary>
        /// Hardware
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Hardware = 0,
        /// <summary>
        /// RecordingServer
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RecordingServer = 1,
    }

    /// <summary>
    /// FileUploadError
    /// </summary>
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public enum FileUploadError
    {
        /// <summary>
        /// InvalidChecksum
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidChecksum = 0,
        /// <summary>
        /// FileDisposed
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FileDisposed = 1,
        /// <summary>
        /// CannotCreateFile
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotCreateFile = 2,
        /// <summary>
        /// CannotOpenFile
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CannotOpenFile = 3,
        /// <summary>
        /// QuotaExceeded
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        QuotaExceeded = 4,
        /// <summary>
        /// Unknown
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 5,
    }

}
