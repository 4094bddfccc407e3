using System;

namespace VideoOS.Utilities.Network
{
    /// <summary>
    /// The result of verifying an SSL endpoint.
    /// </summary>
    [CLSCompliant(true)]
    public enum SslEndpointVerificationResult
    {
        /// <summary>
        /// The endpoint has not been verified
        /// </summary>
        NotVerified,

        /// <summary>
        /// The timeout has elapsed while verifying the endpoint
        /// </summary>
        TimedOut,

        /// <summary>
        /// The host name is invalid or has not been resolved by DNS
        /// </summary>
        InvalidHostName,

        /// <summary>
        /// The endpoint is reachable but do not accept SSL communication
        /// </summary>
        SslNotSupported,

        /// <summary>
        /// The endpoint is reachable and supports SSL
        /// </summary>
        SslSupported,

        /// <summary>
        /// The endpoint is reachable and supports SSL but the SSL certificate is not valid
        /// </summary>
        SslSupportedInvalidCertificate,

        /// <summary>
        /// The endpoint is not found (unreachable)
        /// </summary>
        EndpointNotFound,

        /// <summary>
        /// The endpoint has been reached but a non expected response was returned.
        /// Could be anything else than a normalized 400 or 200 response.
        /// </summary>
        UnknownResponse
    }
}
