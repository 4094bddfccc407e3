/*
 * Immutable snapshot of one bank's media space (available, used and locked), stored exactly as
 * passed to the constructor with no unit conversion.
 */
namespace VideoOS.Recorder
{
    internal sealed class DatabaseDiskUsage
    {
        public ulong AvailableSpace { get; private set; }
        public ulong UsedSpace { get; private set; }
        public ulong LockedSpace { get; private set; }

        public DatabaseDiskUsage(ulong availableSpace, ulong usedSpace, ulong lockedSpace)
        {
            AvailableSpace = availableSpace;
            UsedSpace = usedSpace;
            LockedSpace = lockedSpace;
        }
    }
}
