/*
 * Builds a Permission flag value from a VMO video wall permission set, with one flag for each
 * granted right.
 */
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.Management.VmoClient;

namespace VideoOS.Shared.ServerAPI.CommandService.VMO
{
    internal static class PermissionHelper
    {
        public static Permission Convert(IServerConnection serverConnection, VideoWallPermissionSet vmoPermission)
        {
            // Write grants ReadWrite, and Playback is also granted for servers with a major
            // version below 8. For example, Read and Operate on a version 7 server give Read,
            // Operate and Playback.
            Permission result = (Permission) (
                (vmoPermission.Read ? (int)Permission.Read : 0) |
                (vmoPermission.Write ? (int)Permission.ReadWrite : 0) |
                (vmoPermission.Operate ? (int)Permission.Operate : 0) |
                (vmoPermission.Playback || serverConnection.ServerVersion.Major < 8 ? (int)Permission.Playback : 0));

            return result;
        }
    }
}
