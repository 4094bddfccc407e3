namespace VideoOS.Recorder
{
    /// <summary>
    /// The error codes with which DatabaseOperationCommandHandler answers a database operation
    /// that fails (ErrorResponse.ErrorCode).
    /// </summary>
    internal enum DatabaseOperationError
    {
        NotSupported = 1,
        PathError = 2,
        VerifyPathDatabaseException = 3,
        OnlineCheckFailedStorageOffline = 4,
        OnlineCheckFailedDeviceStorageOffline = 5,
        OnlineCheckFailedArchiveOffline = 6
    }
}
