/*
 * Defines the integer error codes for refused media database and storage operations, one class per
 * kind of operation. Each class is numbered in its own tens, so every code stays unique across the
 * classes.
 */
namespace VideoOS.Recorder
{
    /// <summary>
    /// The error codes with which MediaDatabaseOperationCommandHandler answers a media database
    /// operation that is refused (ErrorResponse.ErrorCode).
    /// </summary>
    internal static class MediaDatabaseOperationFaults
    {
        public const int FailoverNotSupported = 1;
    }

    internal static class RecordingStorageOperationFaults
    {
        public const int RecordingStorageIdNotFound = 11;
    }

    internal static class ArchiveStorageOperationFaults
    {
        public const int ArchiveStorageNotFound = 21;
    }

    /// <summary>
    /// Both creation classes define a CannotAccessPath, told apart by their values, 32 and 41.
    /// </summary>
    internal static class RecordingStorageCreationFaults
    {
        public const int RecordingStorageNotFound = 31;
        public const int CannotAccessPath = 32;
        public const int CreateStorageDatabase = 33;
    }

    internal static class ArchiveStorageCreationFaults
    {
        public const int CannotAccessPath = 41;
        public const int ArchiveStorageNotFound = 42;
    }
}
