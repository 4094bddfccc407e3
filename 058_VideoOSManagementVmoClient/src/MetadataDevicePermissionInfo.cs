namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Contains permission information for metadata device
    /// </summary>
    public sealed class MetadataDevicePermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Gets the type of permission given to the role.
        /// </summary>
        public MetadataDevicePermissionSet PermissionType { get { return (MetadataDevicePermissionSet)(object) PermissionTypeInternal; } }
    }
}
