using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Encapsulates the information related to an Storage in the impl.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public sealed class StorageInformationInfo
    {
        /// <summary>
        /// Gets or sets disk usage.
        /// </summary>
        /// <value>The disk usage.</value>
        [DataMember]
        internal StorageDiskUsageInfo DiskUsage { get; set; }
    }

    /// <summary>
    /// Encapsulates an Storage Disk Usage in the impl.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public sealed class StorageDiskUsageInfo
    {
        /// <summary>
        /// Gets or sets the available space.
        /// </summary>
        /// <value>The available space.</value>
        [DataMember]
        internal Int64 AvailableSpace { get; set; }

        /// <summary>
        /// Gets or sets the used space.
        /// </summary>
        /// <value>The used space.</value>
        [DataMember]
        internal Int64 UsedSpace { get; set; }

        /// <summary>
        /// Gets or sets the locked used space.
        /// </summary>
        /// <value>The locked used space.</value>
        [DataMember]
        internal Int64 LockedUsedSpace { get; set; }

        /// <summary>
        /// Gets or sets the time at which this storage was updated. 
        /// </summary>
        /// <value>The time at which the storage was updated. </value>
        [DataMember]
        internal DateTimeOffset LastUpdated { get; set; }
    }
}
