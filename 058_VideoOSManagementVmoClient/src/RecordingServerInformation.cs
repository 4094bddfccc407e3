using System.Collections.ObjectModel;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// VmoObject that contains information for a recording server.
    /// </summary>
    [EntityName("RecordingServerInformation")]
    public sealed class RecordingServerInformation
    {
        /// <summary>
        /// Gets the recording server disk usage.
        /// </summary>
        public ReadOnlyCollection<RecordingServerDiskUsage> DiskUsage { get; private set; }

        internal RecordingServerInformation(VmoPropertyCollection objectProperties)
        {
            // DiskUsage must be present as a RecordingServerDiskUsages value. The collection wraps
            // that value and does not copy it.
            DiskUsage = new ReadOnlyCollection<RecordingServerDiskUsage>(objectProperties.GetPropertyValue<RecordingServerDiskUsages>("DiskUsage"));
        }
    }
}
