namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// OfflineSerializationData class.
    /// </summary>
    public class OfflineSerializationData
    {
        /// <summary>
        /// Gets or sets the export data directory.
        /// </summary>
        /// <value>The export data directory.</value>
        public string ExportDataDirectory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is exporting.
        /// </summary>
        /// <value><c>true</c> if this instance is exporting; otherwise, <c>false</c>.</value>
        public bool IsExporting { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dragging.
        /// </summary>
        /// <value><c>true</c> if this instance is dragging; otherwise, <c>false</c>.</value>
        public bool IsDragging { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [include smart client id].
        /// </summary>
        /// <value><c>true</c> if [include smart client id]; otherwise, <c>false</c>.</value>
        public bool IncludeSmartClientId { get; set; }
    }
}
