/*
 * Immutable snapshot of one storage location's disk usage. It pairs the media database's
 * available, used and locked space with the total and used space of the drive it sits on, plus the
 * path. MediaDbCache caches arrays of these under one shared key. The values are stored exactly as
 * passed, with no unit conversion and no checks.
 */
namespace VideoOS.Recorder
{
    internal sealed class DatabaseFileSystemDiskUsage
    {
        public ulong AvailableMediaSpace { get; private set; }
        public ulong UsedMediaSpace { get; private set; }
        public ulong LockedMediaSpace { get; private set; }
        public ulong TotalDriveSpace { get; private set; }
        public ulong UsedDriveSpace { get; private set; }
        public string Path { get; private set; }

        public DatabaseFileSystemDiskUsage(ulong availableMediaSpace,
                                           ulong usedMediaSpace,
                                           ulong lockedMediaSpace,
                                           ulong totalDriveSpace,
                                           ulong usedDriveSpace,
                                           string path)
        {
            AvailableMediaSpace = availableMediaSpace;
            UsedMediaSpace = usedMediaSpace;
            LockedMediaSpace = lockedMediaSpace;
            TotalDriveSpace = totalDriveSpace;
            UsedDriveSpace = usedDriveSpace;
            Path = path;
        }
    }
}
