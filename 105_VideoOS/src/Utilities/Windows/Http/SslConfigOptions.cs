using System;

namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Ssl configuration options
    /// </summary>
    [Flags]
    public enum SslConfigOptions
    {
        /// <summary>
        /// No options are set
        /// </summary>
        None = 0,
        /// <summary>
        /// Validates the client certificate and initiates an SSL renegotiation operation on the connection if a client certificate is not present.
        /// </summary>
        NegotiateClientCertificate = 1,
        /// <summary>
        /// Disables routing through Microsoft® Hypertext Transfer Protocol (HTTP) raw Internet Server Application Programming Interface (ISAPI) filters.
        /// </summary>
        NoRawFilter = 2,
        /// <summary>
        /// Enables centralized services for SSL certificate mapping.
        /// </summary>
        UseDSMapper = 4,
    }
}
