using System.Globalization;
using System.Resources;

namespace InstallerLauncher.Properties
{
    /// <summary>
    /// The installer launcher's messages, from the program's Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("VideoOS.RemoteClient.Plugin.Alert.OverAllInstall.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// The message shown when the registry names no Smart Client installation.
        /// </summary>
        internal static string SmartClientNotPresent => ResourceManager.GetString("SmartClientNotPresent", CultureInfo.CurrentUICulture);
    }
}
