/*
 * Tells recording storage from archive storage; RecordingStorage is the zero default.
 */
namespace VideoOS.Recorder.ObjectModel
{
    internal enum StorageType
    {
        RecordingStorage = 0,
        ArchiveStorage = 1,
    }
}
