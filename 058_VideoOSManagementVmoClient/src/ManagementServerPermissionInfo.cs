namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Information about permissions.
    /// </summary>
    public class ManagementServerPermissionInfo : PermissionInfo
    {
        /// <summary>
        /// The permission type.
        /// </summary>
        public ManagementServerPermissionSet PermissionType => (ManagementServerPermissionSet)this.PermissionTypeInternal;
    }
}
