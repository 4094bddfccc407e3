namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Class representing information for a specific Video Wall permission entry.
    /// One entry consists of primary key (SID), principal type, and the permissions which should be set for the SID and principal type.
    /// </summary>
    public sealed class VideoWallPermissionInfo : PermissionInfo
    {
        /// <summary>
        /// The set of permissions which were inherited from a "group" or "role" in a multi-admin environment.
        /// </summary>
        public new VideoWallPermissionSet PermissionType
        {
            // The cast fails at run time if the base holds anything but a VideoWallPermissionSet.
            get { return (VideoWallPermissionSet) PermissionTypeInternal; }
        }
    }
}
