using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using VideoOS.Utilities.Formatting;
using VideoOS.Utilities.Windows.Http.Internal;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Creates SSL configurations with http.sys's defaults: client certificates checked with online
    /// revocation, no revocation time limits, no CTL and no flags.
    /// </summary>
    public class SslConfigurationFactory : ISslConfigurationFactory
    {
        public static SslConfigurationFactory Instance { get; } = new SslConfigurationFactory();

        public ISslConfiguration GetDefaultConfigurationFromCertificate(IPAddress address, ushort port, Guid applicationId, StoreName certificateStore, string thumbprint)
        {
            return GetDefaultConfigurationFromCertificate(address, port, applicationId, certificateStore, thumbprint.ParseAsBytes());
        }

        public ISslConfiguration GetDefaultConfigurationFromCertificate(IPAddress address, ushort port, Guid applicationId, StoreName certificateStore, X509Certificate2 certificate)
        {
            if (certificate == null) { throw new ArgumentNullException(nameof(certificate)); }

            return GetDefaultConfigurationFromCertificate(address, port, applicationId, certificateStore, certificate.GetCertHash());
        }

        public ISslConfiguration GetDefaultConfigurationFromCertificate(IPAddress address, ushort port, Guid applicationId, StoreName certificateStore, byte[] certificateHash)
        {
            return new SslConfigurationWrapper(new SslConfiguration(port, address, applicationId, certificateStore.ToString(), certificateHash,
                0, 0, null, null, ClientCertCheckMode.Enabled, SslConfigFlag.None));
        }
    }
}
