using System.Net;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Interface for httpsys configuration
    /// </summary>
    public interface IHttpSysConfig : IHttpSysConfigReader
    {
        /// <summary>
        /// Applies an SSL configuration to the <see cref="IPEndPoint" />
        /// in ssl configuration
        /// </summary>
        /// <param name="configuration">SSL configuration to apply</param>
        void EnforceSslConfiguration(ISslConfiguration configuration);

        /// <summary>
        /// Deletes a configuration for an ssl configuration key
        /// </summary>
        /// <param name="configurationKey">The key</param>
        void DeleteSslConfiguration(ISslConfigurationKey configurationKey);

        /// <summary>
        /// Deletes a configuration for an address and port
        /// </summary>
        /// <param name="address">The address</param>
        /// <param name="port">the port</param>
        void DeleteSslConfiguration(IPAddress address, ushort port);

        /// <summary>
        /// Enforces a reservation for the given prefix and adds the list of access control enties to it
        /// </summary>
        /// <param name="prefix">The url prefix</param>
        /// <param name="accessControlEntries">The access control entries</param>
        void EnforceUrlReservation(UrlPrefix prefix, params UrlReservationAccessControlEntry[] accessControlEntries);

        /// <summary>
        /// Removes url reservation for a given prefix
        /// </summary>
        /// <param name="prefix">The prefix</param>
        void DeleteUrlReservation(UrlPrefix prefix);
    }
}
