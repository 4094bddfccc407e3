using System;

namespace VideoOS.IdentityServer.Common.Model.Requests
{
    /// <summary>
    /// Defines a request for creating a trusted issuer.
    /// </summary>
    public class TrustedIssuerCreateModel
    {
        /// <summary>
        /// The unique issuer of tokens.
        /// </summary>
        public string Issuer { get; set; }

        /// <summary>
        /// The address used to download signing certificates of the issuer.
        /// </summary>
        public Uri Address { get; set; }
    }
}
