/*
 * Outcome of validating one server URI as an identity provider. It records whether discovery
 * succeeded, how the server version compares with the client, and the parsed configuration, with
 * separate availability, validation and SSL results for the unsecure and secure addresses.
 */
using System;
using VideoOS.IdentityServer.Common.Utilities;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// Describes the discovery result when validating an Identity Provider for OpenIdConnect / OAuth conformity
    /// </summary>
    public interface IIdpServerInformation
    {
        Uri UriValidated { get; }
        bool IsValid { get; }
        bool IsCurrentVersion { get; }
        ServerVersionCompareResult ServerVersionCompare { get; }
        bool IsOAuthSupported { get; }
        bool ValidCertificate { get; }
        /// <summary>
        /// Availability and validation are tracked separately for each scheme, so a server can be
        /// available but not validated on one of them.
        /// </summary>
        bool UnsecureIdpAvailable { get; }
        bool SecureIdpAvailable { get; }
        bool UnsecureIdpValidated { get; }
        bool SecureIdpValidated { get; }
        IdpDiscoveryType RequestedIdpDiscoveryType { get; }
        bool ContainsCustomPort { get; }
        Uri ValidatedServerUri { get; }
        IIdpOpenConfiguration IdpConfiguration { get; }
        /// <summary>
        /// These SSL results use SslEndpointVerificationResult, whose zero value is NotVerified.
        /// </summary>
        SslEndpointVerificationResult SecureSslVerification { get; }
        SslEndpointVerificationResult UnsecureSslVerification { get; }
    }
}
