using System.Security.Principal;
using VideoOS.Utilities.Windows.Http;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Interface hiding HttpSysSettings for testability.
    /// </summary>
    public interface IHttpSysSettings
    {
        /// <summary>
        /// Encryption is enabled for ManagementServer.
        /// </summary>
        bool EncryptionEnabled { get; set; }

        /// <summary>
        /// Thumbprint of the server SSL certificate used when (re-)encrypting.
        /// </summary>
        byte[] CertificateHash { get; set; }

        /// <summary>
        /// Security identifier of the user the service runs as.
        /// </summary>
        SecurityIdentifier ServiceUserSid { get; set; }

        /// <summary>
        /// Saves the HTTP.sys settings.
        /// </summary>
        void SaveSettings();

        /// <summary>
        /// Saves the HTTP.sys settings.
        /// </summary>
        /// <param name="force">True to force the settings to be saved.</param>
        void SaveSettings(bool force);

        /// <summary>
        /// Deletes the HTTP.sys settings.
        /// </summary>
        void DeleteSettings();
    }
}
