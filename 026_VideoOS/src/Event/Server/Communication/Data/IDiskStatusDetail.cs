/*
 * Timestamped status of one storage disk: availability, free and used space as unsigned 64-bit
 * values, storage id, name, path and disk type.
 */
using System;
using VideoOS.EventServer.Communication.Data;

namespace VideoOS.Event.Server.Communication.Data
{
    public interface IDiskStatusDetail
    {
        DateTime Timestamp { get; set; }
        bool Available { get; set; }
        ulong FreeSpace { get; set; }
        ulong UsedSpace { get; set; }
        Guid StorageID { get; set; }
        string Name { get; set; }
        string Path { get; set; }
        DiskStatusDetailType DiskType { get; set; }
    }
}
