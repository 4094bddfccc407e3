/*
 * Reports whether the connected server's product version is 24.2 or later, based on the major and
 * minor version strings in the server configuration.
 */
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Common.Utils
{
    /// <summary>
    /// Static helper class to determine if the server version is newer than 24R1.
    /// </summary>
    public static class MapUpdateVersionHelper
    {
        public static bool IsServerNewerThan24R1(ISystemInformation systemInformation)
        {
            // Without system information or a server configuration the answer is false.
            if (systemInformation?.ServerConfiguration is not { } serverConfiguration)
                return false;

            // A version string that fails to parse counts as 0; for example, major "24" with an
            // unparsable minor is read as 24.0 and gives false.
            int.TryParse(serverConfiguration.ServerProductInfo.MajorVersion, out var major);
            int.TryParse(serverConfiguration.ServerProductInfo.MinorVersion, out var minor);
            if (major == 24 && minor >= 2 || major > 24)
                return true;

            return false;
        }

        /// <summary>
        /// Looks up system information through the global controller manager; a null anywhere in
        /// that chain gives false.
        /// </summary>
        public static bool IsServerNewerThan24R1()
        {
            return IsServerNewerThan24R1(Application.ControllerManager
                                             ?.ApplicationController
                                             ?.SystemInformation);
        }
    }
}
