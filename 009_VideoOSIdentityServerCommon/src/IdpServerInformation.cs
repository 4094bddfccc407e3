/*
 * Holds what is learned about one identity provider endpoint: the requested URI and discovery
 * type, flags from its secure and unsecure probes, and the discovery configuration once fetched.
 * Validity depends only on IdpConfiguration being set. The version members then compare the
 * configuration's server_version with the running assembly's file version on the major and minor
 * parts only.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using VideoOS.IdentityServer.Common.Utilities;

namespace VideoOS.IdentityServer.Common
{
    public sealed class IdpServerInformation : IIdpServerInformation
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IdpServerInformation"/> class.
        /// </summary>
        /// <param name="requestedIdpDiscoveryType">The requested idp discovery type.</param>
        /// <param name="uri">The URI.</param>
        /// <exception cref="ArgumentNullException">uri  -  The <paramref name="uri"/> is <see langword="null" />.</exception>
        public IdpServerInformation(IdpDiscoveryType requestedIdpDiscoveryType, Uri uri)
        {
            // A null uri is rejected here, so UriValidated is never null; both SSL verification
            // states start as NotVerified until set from outside.
            UriValidated = uri ?? throw new ArgumentNullException(nameof(uri));
            RequestedIdpDiscoveryType = requestedIdpDiscoveryType;
            SecureSslVerification = SslEndpointVerificationResult.NotVerified;
            UnsecureSslVerification = SslEndpointVerificationResult.NotVerified;
        }

        #endregion Constructors

        #region Public Properties

        public Uri UriValidated { get; }

        public bool IsValid => IdpConfiguration != null;

        public bool IsCurrentVersion
        {
            get
            {
                // Unlike ServerVersionCompare, this throws InvalidOperationException when no
                // configuration is loaded, rather than reporting an unknown state.
                if (!IsValid)
                    throw new InvalidOperationException();

                if (string.IsNullOrEmpty(IdpConfiguration.ServerVersion))
                {
                    return false;
                }

                var clientInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                var clientVersion = new Version(clientInfo.FileVersion);
                var serverVersion = new Version(IdpConfiguration.ServerVersion);
                return (serverVersion.Major == clientVersion.Major) && (serverVersion.Minor == clientVersion.Minor);
            }
        }

        /// <summary>
        /// Returns comparison between client and Idp server versions. Matching versions is determined by Major and Minor version.
        /// </summary>
        public ServerVersionCompareResult ServerVersionCompare
        {
            get
            {
                if (!IsValid || string.IsNullOrEmpty(IdpConfiguration.ServerVersion))
                {
                    return ServerVersionCompareResult.Unknown;
                }

                var clientInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                var clientVersion = new Version(clientInfo.FileVersion);
                clientVersion = new Version(clientVersion.Major, clientVersion.Minor, 0, 0);

                var serverVersion = new Version(IdpConfiguration.ServerVersion);
                serverVersion = new Version(serverVersion.Major, serverVersion.Minor, 0, 0);

                return serverVersion.CompareTo(clientVersion) switch
                {
                    -1 => ServerVersionCompareResult.OlderThanClient,
                    0 => ServerVersionCompareResult.EqualToClient,
                    1 => ServerVersionCompareResult.NewerThanClient,
                    _ => ServerVersionCompareResult.Unknown,
                };
            }
        }

        /// <summary>
        /// This is the same condition under which ServerVersionCompare gets past Unknown, but it
        /// does not parse the version, so it never throws.
        /// </summary>
        public bool IsOAuthSupported => IdpConfiguration != null && !string.IsNullOrEmpty(IdpConfiguration.ServerVersion);

        public bool ValidCertificate { get; set; }

        public bool SecureIdpValidated { get; set; }

        public bool SecureIdpAvailable { get; set; }

        public bool UnsecureIdpAvailable { get; set; }

        public bool UnsecureIdpValidated { get; set; }

        public Uri ValidatedServerUri { get; set; }

        public IIdpOpenConfiguration IdpConfiguration { get; set; }

        /// <summary>
        /// Gets or sets the type of the Idp discovery.
        /// </summary>
        /// <value>The idp discovery type.</value>
        public IdpDiscoveryType RequestedIdpDiscoveryType { get; set; }

        public bool ContainsCustomPort { get; set; }

        public SslEndpointVerificationResult SecureSslVerification { get; set; }

        public SslEndpointVerificationResult UnsecureSslVerification { get; set; }

        #endregion Public Properties
    }
}
