using System;

namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    /// <summary>
    ///     Event server data class representing the disk status.
    /// </summary>
    public class DiskStatusDetail : IDiskStatusDetail
    {
        /// <summary>
        /// Constructor for DiskStatusDetail.
        /// </summary>
        /// <remarks>
        /// Constructor for DiskStatusDetail.
        /// </remarks>
        public DiskStatusDetail()
        {
        }

        /// <summary>
        /// Constructor for DiskStatusDetail
        /// The easiest way to create a copy - with value semantics
        /// </summary>
        /// <remarks>
        /// Constructor for DiskStatusDetail
        /// The easiest way to create a copy - with value semantics
        /// </remarks>
        public DiskStatusDetail(IDiskStatusDetail diskStatusDetail)
        {
            // Copies every property, so the new instance is independent of the source except for
            // shared string references.
            Available = diskStatusDetail.Available;
            Timestamp = diskStatusDetail.Timestamp;
            FreeSpace = diskStatusDetail.FreeSpace;
            UsedSpace = diskStatusDetail.UsedSpace;
            StorageID = diskStatusDetail.StorageID;
            Name = diskStatusDetail.Name;
            Path = diskStatusDetail.Path;
            DiskType = diskStatusDetail.DiskType;
        }

        /// <summary>
        /// Timestamp for when the event was last created, i.e. when the monitoring was performed
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Is the disk available at the moment.
        /// If available is false - the subsequent properties in this structure should be ignored.
        /// </summary>
        public bool Available { get; set; }

        /// <summary>
        /// The current free space
        /// </summary>
        public ulong FreeSpace { get; set; }

        /// <summary>
        /// The current amount of used space
        /// </summary>
        public ulong UsedSpace { get; set; }

        /// <summary>
        /// Guid which uniquely identifies the file storage container
        /// </summary>
        public Guid StorageID { get; set; }
        /// <summary>
        /// Name of the file storage as entered by the installer
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Path to the storage, e.g. G:\MediaDatabase
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Type of the disk.
        /// </summary>
        public DiskStatusDetailType DiskType { get; set; }
    }
}
