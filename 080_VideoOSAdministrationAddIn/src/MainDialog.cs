using System;

namespace VideoOS.Administration.AddIn
{
    internal class DiskUsageLoadedEventArgs : EventArgs
    {
        /// <summary>
        /// An arbitrary GUID returned as a response when the event has completed
        /// </summary>
        public Guid ResponsToken{ get; private set; }

        /// <summary>
        /// The array containing the disk usage per device.
        /// </summary>
        public DeviceDiskUsage[] StorageDiskUsagePerDevice { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiskUsageLoadedEventArgs"/> class
        /// </summary>
        /// <param name="storageDiskUsagePerDevice">The disk usage per device.</param>
        /// <param name="responsToken">The response token.</param>
        public DiskUsageLoadedEventArgs(DeviceDiskUsage[] storageDiskUsagePerDevice, Guid responsToken)
        {
            // The token is passed through unchanged so a receiver can match this result to the
            // request that produced it.
            ResponsToken = responsToken;
            // The array is stored as given, not copied, so changes made by the caller afterwards
            // show through this property.
            StorageDiskUsagePerDevice = storageDiskUsagePerDevice;
        }
    }

    /// <summary>
    /// One storage area on one recording server, keyed by the pair of RecorderId and StorageId.
    /// </summary>
    internal class DeviceDiskUsage
    {
        /// <summary>
        /// Returns true if the recording server online
        /// </summary>
        public bool IsOnline { get; private set; }

        /// <summary>
        /// The used the recording server Id.
        /// </summary>
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// The used the storageId.
        /// </summary>
        public Guid StorageId { get; private set; }

        /// <summary>
        /// Settable after construction, unlike the identity and online fields, so a holder of this
        /// instance can overwrite the figure. The unit is not fixed here, and being ulong it can
        /// never go negative.
        /// </summary>
        public ulong UsedSpace { get; set; }

        public ulong AvailableSpace { get; set; }

        public DeviceDiskUsage(Guid recorderId, Guid storageId, ulong usedSpace, ulong availableSpace, bool isOnline)
        {
            RecorderId = recorderId;
            StorageId = storageId;
            UsedSpace = usedSpace;
            AvailableSpace = availableSpace;
            IsOnline = isOnline;
        }
    }
}
