namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Class representing information for a specific site permission entry.
    /// One entry consists of primary key (SID), principal type, and the permissions which should be set for the SID and principal type.
    /// </summary>
    public class SitePermissionInfo : PermissionInfo
    {
        /// <summary>
        /// The set of permissions which were inherited from a "group" or "role" in a multi-admin environment.
        /// </summary>
        public new SitePermissionSet PermissionType
        {
            // The cast throws InvalidCastException if the base holds a set of another type, so the
            // stored type must be SitePermissionSet.
            get { return (SitePermissionSet) PermissionTypeInternal; }
        }

    }

}
