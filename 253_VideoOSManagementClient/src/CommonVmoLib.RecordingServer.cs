using System;
using System.Collections.Generic;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Information about a Recording Server
    /// </summary>
    public sealed class RecordingServerInformation
    {
        private RecordingServerInformationInfo _dataContract;

        /// <summary>
        /// Disk usage results
        /// </summary>
        public RecordingServerDiskUsage[] DiskUsage { get; private set; }

        internal RecordingServerInformation(RecordingServerInformationInfo dataContract)
        {
            // The contract is kept but only DiskUsage is read from it; the disk usage is converted
            // once, when the object is built.
            _dataContract = dataContract;

            var rsDiskUsageList = new List<RecordingServerDiskUsage>();
            // Array.ForEach throws ArgumentNullException when the contract's DiskUsage array is
            // null; an empty array gives an empty result.
            Array.ForEach(_dataContract.DiskUsage, (d) => rsDiskUsageList.Add(new RecordingServerDiskUsage(d)));

            DiskUsage = rsDiskUsageList.ToArray();
        }
    }

    /// <summary>
    /// Disk usage information
    /// </summary>
    public sealed class RecordingServerDiskUsage
    {
        /// <summary>
        /// Underlying disk path
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Total size of disk in MB
        /// </summary>
        public Int64 TotalSize { get; private set; }

        /// <summary>
        /// Total size of media data in MB
        /// </summary>
        public Int64 MediaData { get; private set; }

        /// <summary>
        /// Total size of other data (DB, thumbnails and other files not classified as media data) in MB
        /// </summary>
        public Int64 OtherData { get; private set; }

        /// <summary>
        /// Total size of free space in MB
        /// </summary>
        public Int64 Free { get; private set; }

        /// <summary>
        /// Time at which sample was taken (in UTC)
        /// </summary>
        public DateTimeOffset LastUpdated { get; private set; }

        internal RecordingServerDiskUsage(RecordingServerDiskUsageInfo recordingServerDiskUsageInfo)
        {
            Path = recordingServerDiskUsageInfo.Path;
            // All sizes are in MB, matching the property documentation. TotalSize is taken as
            // reported by the server, not computed from the other fields.
            TotalSize = recordingServerDiskUsageInfo.TotalSize;
            MediaData = recordingServerDiskUsageInfo.MediaData;
            OtherData = recordingServerDiskUsageInfo.OtherData;
            Free = recordingServerDiskUsageInfo.Free;
            // A DateTimeOffset keeps the offset of the sample time.
            LastUpdated = recordingServerDiskUsageInfo.LastUpdated;
        }
    }
}
