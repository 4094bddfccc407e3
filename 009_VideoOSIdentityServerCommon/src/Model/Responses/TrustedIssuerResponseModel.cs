using System;

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// Trusted Issuer response required for the web client and the XPAM Authorization Server clients.
    /// This is based upon the RFC8693.
    /// </summary>
    public class TrustedIssuerResponseModel
    {
        /// <summary>
        /// Sequential Id of the trusted issues within the XPAM Authorization Server.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Caller, generally the identity provider generates a symmetric key which is either shared at this time
        /// or already shared during client or API Resource secret generations.
        /// </summary>
        /// <value>
        /// The issuer.
        /// </value>
        public string Issuer { get; set; }

        /// <summary>
        /// The supported JWKS address for the trusted issuer. This is the JWKS address where the client
        /// or API secrets are generated.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public Uri Address { get; set; }
    }
}
