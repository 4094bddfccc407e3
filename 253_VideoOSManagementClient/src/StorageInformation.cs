using System;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Server;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represent detail information of storage
    /// </summary>
    public sealed class StorageInformation
    {
        private StorageInformationInfo _dataContract;

        /// <summary>
        /// Represent the diskusage information of storage
        /// </summary>
        public StorageDiskUsage DiskUsage { get; private set; }

        internal StorageInformation(StorageInformationInfo dataContract)
        {
            _dataContract = dataContract;
            // DiskUsage is built once from the contract. The values are copied at construction and
            // do not follow later changes.
            DiskUsage = new StorageDiskUsage( _dataContract.DiskUsage);
        }
    }

    /// <summary>
    /// Represent the disk usage information of storage
    /// </summary>
    public sealed class StorageDiskUsage
    {
        /// <summary>
        /// Available space
        /// </summary>
        public long AvailableSpace { get; private set; }

        /// <summary>
        /// Used space
        /// </summary>
        public long UsedSpace { get; private set; }

        /// <summary>
        /// When updated
        /// </summary>
        public DateTimeOffset LastUpdated { get; private set; }

        internal StorageDiskUsage(StorageDiskUsageInfo diskUsageInfo)
        {
            AvailableSpace = diskUsageInfo.AvailableSpace;
            UsedSpace = diskUsageInfo.UsedSpace;
            LastUpdated = diskUsageInfo.LastUpdated;
        }
    }
}
