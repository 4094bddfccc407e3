namespace VideoOS.LogServer.Registrars
{
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel.Configuration;

    using VideoOS.Common.EnvironmentServices;
    using VideoOS.LogServer.Utilities.Oem;

    /// <summary>
    /// Helper class for reading and updating the configuration for the Log Server.
    /// </summary>
    public interface ILogServerConfigHelper
    {
        /// <summary>
        /// Utilities for setting or getting certain oem resource values.
        /// </summary>
        ILogServerOemResources LogServerOemResources { get; }

        /// <summary>
        /// Used to read registry keys.
        /// </summary>
        IRegistryService RegistryService { get; }
        
        /// <summary>
        /// This is read fresh from the service's config file on each access.
        /// </summary>
        ServiceCredentialsElement ServiceCredentials { get; }

        /// <summary>
        /// Writes the find type and value into the service's certificate entry and saves the config
        /// file.
        /// </summary>
        void UpdateCertificateValues(X509FindType x509FindType, string value);
    }
}
