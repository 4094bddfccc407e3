/*
 * Settable description of a client: its name plus sequences of scopes, grant types, redirect URIs
 * and post-logout redirect URIs.
 */
using System.Collections.Generic;

namespace VideoOS.IdentityServer.Common
{
    public class RegisterClientModel
    {

        public string ClientName { get; set; }

        public IEnumerable<string> ClientScopes { get; set; }

        public IEnumerable<string> ClientGrantTypes { get; set; }

        public IEnumerable<string> ClientRedirectUris { get; set; }

        public IEnumerable<string> PostLogoutRedirectUris { get; set; }

    }
}
