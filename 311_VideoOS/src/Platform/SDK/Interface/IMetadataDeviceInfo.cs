namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>A MetadataDevice recieving meta data from device to display, record or use for notification.</summary>
    public interface IMetadataDeviceInfo : IMediaDeviceInfo
    {
        /// <summary>Security over meta data device</summary>
        IMetadataDeviceSecurityInfo MetadataDeviceSecurity { get; set; }

        /// <summary>Array of MetadataTypeInfo structs containing names of the metadata types on this device.</summary>
        IMetadataTypeInfo[] MetadataTypes { get; set; }
    }
}
