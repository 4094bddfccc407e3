namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Defines a new instance of the PublicViewGroupPermissionInfo class.
    /// </summary>
    public sealed class PublicViewGroupPermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Gets the collection of permissions defined for this instance of the PublicViewGroupPermissionInfo class.
        /// </summary>
        public PublicViewGroupPermissionSet PermissionType
        {
            // The cast fails if the stored set is not a PublicViewGroupPermissionSet. It returns
            // null before SetPermissionInfo has run.
            get { return (PublicViewGroupPermissionSet)PermissionTypeInternal; }
        }
    }
}
