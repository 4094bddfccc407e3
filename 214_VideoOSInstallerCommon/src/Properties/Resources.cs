/*
 * Gives typed access to the assembly's localized strings. Each property looks its key up through
 * one shared ResourceManager on every read, in Culture when it is set.
 */
namespace VideoOS.Installer.Common.Properties
{
    /// <summary>
    /// The strings of this assembly (Resources.resx), looked up for the current UI culture.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // Created on first use and kept for every later lookup; the base name must
                    // match the embedded resource's name, or lookups throw
                    // MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("VideoOS.Installer.Common.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        private static string Get(string name)
        {
            // With Culture left null, the ResourceManager uses the current UI culture; a key that
            // is absent from every resource set gives null.
            return ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// The key is spelled as it stands and must match the resource entry exactly.
        /// </summary>
        internal static string Action_ErorrStartService => Get("Action_ErorrStartService");

        internal static string Action_ErrorStopService => Get("Action_ErrorStopService");

        internal static string ErrorMessage_CertificateNotTrusted => Get("ErrorMessage_CertificateNotTrusted");

        internal static string ErrorMessage_CouldNotGetToken => Get("ErrorMessage_CouldNotGetToken");

        internal static string ErrorMessage_ServerAuthorizationFailed => Get("ErrorMessage_ServerAuthorizationFailed");

        internal static string MessageBox_InvalidResourceSignatureCaption => Get("MessageBox_InvalidResourceSignatureCaption");

        internal static string MessageBox_InvalidResourceSignatureText => Get("MessageBox_InvalidResourceSignatureText");
    }
}
