namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class containing permission info for a root or OutputDevice level.
    /// </summary>
    public sealed class OutputDevicePermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Gets the stored OutputDevicePermissionSet
        /// </summary>
        public new OutputDevicePermissionSet PermissionType => (OutputDevicePermissionSet)PermissionTypeInternal;
    }
}
