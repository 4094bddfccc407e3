/*
 * Groups registry subkey paths and value names as string constants, so every lookup shares one
 * spelling of each path.
 */
namespace VideoOS.Server.Admin.Utilities
{
    static class InstallerRegistry
    {
        internal const string IISSubKey = @"SOFTWARE\Microsoft\InetStp";
        internal const string ServerInstallationSubKey = @"SOFTWARE\VideoOS\Server\Installation";

        /// <summary>
        /// Holds the names of values, kept apart from the subkey paths above.
        /// </summary>
        internal static class Values
        {
            internal const string MajorVersionName = "MajorVersion";
            internal const string ClientVersionConfigPathName = "ClientVersionConfigPath";
            internal const string ExternalPluginPathName = "ExternalPluginPath";
            internal const string PathWWWRoot = "PathWWWRoot";
        }
    }
}
