using System;

namespace VideoOS.IdentityServer.Common.Model.Requests
{
    /// <summary>
    /// Defines a request for updating a trusted issuer.
    /// </summary>
    public class TrustedIssuerUpdateModel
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
