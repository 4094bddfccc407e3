using System.Collections.Generic;

namespace VideoOS.Server
{
    /// <summary>
    /// Represents an IDP client
    /// </summary>
    public class IdpClient
    {
        /// <summary>
        /// Database id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Opaque client id
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// User friendly name of client
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// Registered OAuth scopes
        /// </summary>
        public string[] ClientScopes { get; set; }

        /// <summary>
        /// List of valid redirect Uris for the client
        /// </summary>
        public string[] ClientRedirectUris { get; set; }
    }
}
