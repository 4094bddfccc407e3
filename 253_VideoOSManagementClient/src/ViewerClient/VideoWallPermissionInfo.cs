using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// This class holds information about permissions specific to videowall objects.
    /// Use the helper methods on the VideoWall to add, revoke and retrieve instances of this specialized red only class.
    /// </summary>
    public sealed class VideoWallPermissionInfo: PermissionInfo
    {
        /// <summary>
        /// Defined security context that this object applies to.
        /// </summary>
        public VideoWallPermissionSet PermissionType
        {
            // PermissionTypeInternal is cast to the wall set type. This relies on the base holding
            // a VideoWallPermissionSet for wall entries.
            get { return (VideoWallPermissionSet)PermissionTypeInternal; }
        }
    }
}
