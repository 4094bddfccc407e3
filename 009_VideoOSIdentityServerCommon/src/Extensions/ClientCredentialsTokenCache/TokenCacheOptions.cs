using System;

namespace VideoOS.IdentityServer.Common.Extensions.ClientCredentialsTokenCache
{
    /// <summary>
    /// Token cache options.
    /// </summary>
    public class TokenCacheOptions
    {
        /// <summary>
        /// Gets or sets the authorization server.
        /// </summary>
        public Uri AuthorizationServer { get; set; } = new Uri("http://localhost");

        /// <summary>
        /// Gets or sets the client id.
        /// </summary>
        public string ClientId { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the scope.
        /// </summary>
        public string Scope { get; set; } = "managementserver";
    }
}
