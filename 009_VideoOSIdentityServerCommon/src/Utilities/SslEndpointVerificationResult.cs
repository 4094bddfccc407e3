/*
 * Outcomes of an SSL endpoint check; NotVerified is zero, so an unset value reads as not verified.
 */
namespace VideoOS.IdentityServer.Common.Utilities
{
    public enum SslEndpointVerificationResult
    {
        NotVerified = 0,
        TimedOut,
        InvalidHostName,
        SslNotSupported,
        SslSupported,
        SslSupportedInvalidCertificate,
        EndpointNotFound,
        UnknownResponse
    }
}
