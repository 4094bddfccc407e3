using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Factory for creating SSL configurations
    /// </summary>
    public interface ISslConfigurationFactory
    {
        /// <summary>
        /// Returns a default configuration created from a certificate
        /// </summary>
        /// <param name="address">The address</param>
        /// <param name="port">The port used for the ssl configuration</param>
        /// <param name="applicationId">The application id</param>
        /// <param name="certificateStore">The store of the certificate</param>
        /// <param name="thumbprint">The thumbprint of the certificate (SHA1 hash)</param>
        ISslConfiguration GetDefaultConfigurationFromCertificate(IPAddress address, ushort port, Guid applicationId, StoreName certificateStore, string thumbprint);

        /// <summary>
        /// Returns a default configuration created from a certificate
        /// </summary>
        /// <param name="address">The address</param>
        /// <param name="port">The port used for the ssl configuration</param>
        /// <param name="applicationId">The application id</param>
        /// <param name="certificateStore">The store of the certificate</param>
        /// <param name="certificate">The certificate object. Must have 20 bytes thumbprint (SHA1 hash)</param>
        ISslConfiguration GetDefaultConfigurationFromCertificate(IPAddress address, ushort port, Guid applicationId, StoreName certificateStore, X509Certificate2 certificate);

        /// <summary>
        /// Returns a default configuration created from a certificate
        /// </summary>
        /// <param name="address">The address</param>
        /// <param name="port">The port used for the ssl configuration</param>
        /// <param name="applicationId">The application id</param>
        /// <param name="certificateStore">The store of the certificate</param>
        /// <param name="certificateHash">The certificate hash</param>
        ISslConfiguration GetDefaultConfigurationFromCertificate(IPAddress address, ushort port, Guid applicationId, StoreName certificateStore, byte[] certificateHash);
    }
}
