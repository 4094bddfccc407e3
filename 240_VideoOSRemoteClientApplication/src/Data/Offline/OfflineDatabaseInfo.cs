using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// OfflineDatabaseInfo class.
    /// </summary>
    public class OfflineDatabaseInfo
    {
        /// <summary>
        /// Source ID.
        /// </summary>
        public Guid SourceId = Guid.Empty;

        /// <summary>
        /// Device ID.
        /// </summary>
        public Guid DeviceId = Guid.Empty;

        /// <summary>
        /// Track IDs.
        /// </summary>
        public List<string> TrackIds = new List<string>();

        /// <summary>
        /// Path.
        /// </summary>
        public string Path = string.Empty;
    }
}
