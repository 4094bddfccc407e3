namespace VideoOS.Recorder
{
    /// <summary>
    /// Error codes for media database operation commands
    /// </summary>
    internal enum MediadatabaseOperationCommandErrorCode
    {
        /// <summary> When the recording storage used in a failover recording sequence has been deleted </summary>
        FailoverRecordingStorageNotFound = 0,
        /// <summary> When the recording storage used in a regular recording sequence has been deleted </summary>
        RecordingStorageNotFound = 1,
        /// <summary> When the archive storage used in an archiving sequence has been deleted </summary>
        ArchiveStorageNotFound = 2,
    }
}
