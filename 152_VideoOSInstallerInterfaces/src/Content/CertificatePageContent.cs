using System.Collections.Generic;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Represents the content of Certificate Installer Page.
    /// </summary>
    public class CertificatePageContent
    {
        /// <summary>
        /// Gets the client endpoints.
        /// </summary>
        public IList<ClientEndpoint> ClientEndpoints { get; } = new List<ClientEndpoint>();

        /// <summary>
        /// Gets the server endpoints.
        /// </summary>
        public IList<ServerEndpoint> ServerEndpoints { get; } = new List<ServerEndpoint>();

        /// <summary>
        /// Gets the system configuration elements.
        /// </summary>
        public IList<SystemConfigurationElement> SystemConfigurationElements { get; } = new List<SystemConfigurationElement>();

        /// <summary>
        /// Gets the server certificate groups.
        /// </summary>
        public IList<ServerCertificateGroup> ServerCertificateGroups { get; } = new List<ServerCertificateGroup>();
    }
}
