using VideoOS.RemoteClient.Data.VideoWall;

namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// Maps VMO video wall permission flags onto the VideoWall Permission flags sent to the server.
    /// </summary>
    internal static class PermissionHelper
    {
        /// <summary>
        /// Converts permission from the VMO format to the VideoWall format used when sending to server.
        /// </summary>
        /// <param name="serverConnection"></param>
        /// <param name="vmoPermission"></param>
        public static Permission Convert(Management.VmoClient.IServerConnection serverConnection, Management.VmoClient.VideoWallPermissionSet vmoPermission)
        {
            // Playback is always granted when the server's major version is below 8, even if the
            // VMO set has it cleared; from version 8 it follows the VMO flag.
            return (vmoPermission.Read ? Permission.Read : Permission.None) |
                   (vmoPermission.Write ? Permission.ReadWrite : Permission.None) |
                   (vmoPermission.Operate ? Permission.Operate : Permission.None) |
                   (vmoPermission.Playback || serverConnection.ServerVersion.Major < 8 ? Permission.Playback : Permission.None);
        }
    }
}
