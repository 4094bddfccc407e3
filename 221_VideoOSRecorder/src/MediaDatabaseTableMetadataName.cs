using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Metadata keys stored on media database tables.
    /// </summary>
    internal static class MediaDatabaseTableMetadataName
    {
        /// <summary>
        /// The device type assigned to the metadata
        /// </summary>
        public const string DeviceType = "device_type";
    }
}
