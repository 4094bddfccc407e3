/*
 * Exposes three message strings. Each property looks up its key in the assembly's embedded
 * resources on every read, using the current UI culture, so a change of CurrentUICulture applies
 * to the next read.
 */
using System.Globalization;
using System.Resources;

namespace VideoOS.RemoteClient.Plugin.Alert.SSCMInstaller.Properties
{
    /// <summary>
    /// The registration step's messages, from Properties/Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's full name; if it does not, every
        /// property below throws MissingManifestResourceException.
        /// </summary>
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("VideoOS.RemoteClient.Plugin.Alert.SSCMInstaller.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// GetString returns null when the key is absent from the resources, so callers can receive
        /// null here.
        /// </summary>
        internal static string UpdateSoapFail => ResourceManager.GetString("UpdateSoapFail", CultureInfo.CurrentUICulture);

        internal static string SSCMFail => ResourceManager.GetString("SSCMFail", CultureInfo.CurrentUICulture);

        internal static string InstallOK => ResourceManager.GetString("InstallOK", CultureInfo.CurrentUICulture);
    }
}
