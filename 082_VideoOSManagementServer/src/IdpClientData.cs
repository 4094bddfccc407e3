using System.Net.Http;
using System.Security.Authentication;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Plain data holder with no checks; the collections may be null unless a caller sets them.
    /// </summary>
    internal class IdpClientData
    {
        /// <summary>
        /// The id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the client name.
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// The client id.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// List of scopes
        /// </summary>
        public Collection<string> Scopes { get; set; }

        /// <summary>
        /// List of redirect uris
        /// </summary>
        public Collection<string> RedirectUris { get; set; }
    }
}
