namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to general configuration data.
    /// </summary>
    public interface IConfigurationDataComponent : System.IDisposable
    {
        /// <summary>
        /// Find information about the home site.
        /// </summary>
        /// <returns>Id, name and description of the home site.</returns>
        IdNameDescription FindHomeSiteInfo();

        /// <summary>
        /// Find all audio messages.
        /// </summary>
        /// <returns>Array of audio message information.</returns>
        AudioMessageIdNameDescription[] FindAudioMessages();

        /// <summary>
        /// Find if privacy mask is used.
        /// </summary>
        /// <returns>True if privacy mask is used, false otherwise.</returns>
        bool FindPrivacyMaskUsed();

        /// <summary>
        /// Get the client settings xml.
        /// </summary>
        /// <returns>The client settings xml.</returns>
        string GetClientSettingsXml();
    }
}
