namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    using System;

    /// <summary>
    /// Interface for the disk status detail.
    /// </summary>
    public interface IDiskStatusDetail
    {
        /// <summary>
        /// Timestamp.
        /// </summary>
        DateTime Timestamp { get; set; }

        /// <summary>
        /// Available.
        /// </summary>
        bool Available { get; set; }

        /// <summary>
        /// Free space.
        /// </summary>
        ulong FreeSpace { get; set; }

        /// <summary>
        /// Used space.
        /// </summary>
        ulong UsedSpace { get; set; }

        /// <summary>
        /// Storage ID.
        /// </summary>
        Guid StorageID { get; set; }

        /// <summary>
        /// Disk name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Path.
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// Disk type.
        /// </summary>
        DiskStatusDetailType DiskType { get; set; }
    }

    /// <summary>
    /// Type of disk.
    /// </summary>
    public enum DiskStatusDetailType
    {
        /// <summary>
        /// Recorder.
        /// </summary>
        Recorder = 0,

        /// <summary>
        /// Archive.
        /// </summary>
        Archive = 1,

        /// <summary>
        /// The maps status elements' (153) name of the recorder's own disk.
        /// </summary>
        LocalArchiveDisk = Recorder,

        /// <summary>
        /// The recorder status session's (264) name of a recording storage.
        /// </summary>
        Recording = Recorder
    };
}
