using System;
using System.Security.Cryptography.X509Certificates;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Interface for representing an SSL configuration
    /// </summary>
    public interface ISslConfiguration : ISslConfigurationKey
    {
        /// <summary>
        /// The id of the application this configuration is tied to
        /// </summary>
        Guid ApplicationId { get; }

        /// <summary>
        /// The name of the certificate store
        /// </summary>
        string CertificateStoreName { get;  }

        /// <summary>
        /// The cert hash fetched from the active ssl configuration
        /// </summary>
        byte[] GetCertificateHash();

        /// <summary>
        /// The mode used for checking client certificates of incoming requests
        /// </summary>
        ClientCertificateCheckMode DefaultCertCheckMode { get;  }

        /// <summary>
        /// The amount of time (in seconds) within which the revocation freshness must be verified
        /// </summary>
        uint DefaultRevocationFreshnessTime { get;  }

        /// <summary>
        /// The amount of time (in milliseconds) that is allowed to elapse during URL retrieval of a certificate revocation list (CRL) and delta CRL
        /// </summary>
        uint DefaultRevocationUrlRetrievalTimeout { get;  }

        /// <summary>
        /// Certificate trust list identifier
        /// </summary>
        string DefaultSslCtlIdentifier { get;  }

        /// <summary>
        /// Certificate trust list store name
        /// </summary>
        string DefaultSslCtlStoreName { get;  }

        /// <summary>
        /// Flags defining how the configuration should be handled
        /// </summary>
        SslConfigOptions DefaultFlags { get;  }
    }
}
