/*
 * Lifecycle states of a storage, covering adding, removing, unavailability and archive unmounting.
 * Initial is the zero default.
 */
namespace VideoOS.Recorder.ObjectModel
{
    internal enum StorageState
    {
        Initial = 0,
        InitialArchiveUnmounted = 1,
        Adding = 2,
        Added = 3,
        Removing = 4,
        Removed = 5,
        Unavailable = 6,
        ArchiveUnmounting = 7,
        ArchiveUnmounted = 8,
    }
}
