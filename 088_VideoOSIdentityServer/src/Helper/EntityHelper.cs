/*
 * Creates a new IdentityServer EF Client entity with each of its child collections set to an empty
 * list. Callers can then add scopes, grant types, secrets, URIs and other child rows without null
 * checks.
 */
using System.Collections.Generic;
using Duende.IdentityServer.EntityFramework.Entities;

namespace VideoOS.IdentityServer.Helper
{
    public static class EntityHelper
    {
        public static Client InstantiateClient()
        {
            // Scalar properties keep the entity's defaults, and only the collections are set here.
            Client newClient = new Client()
            {
                AllowedCorsOrigins = new List<ClientCorsOrigin>(),
                AllowedScopes = new List<ClientScope>(),
                AllowedGrantTypes = new List<ClientGrantType>(),
                Claims = new List<ClientClaim>(),
                ClientSecrets = new List<ClientSecret>(),
                IdentityProviderRestrictions = new List<ClientIdPRestriction>(),
                PostLogoutRedirectUris = new List<ClientPostLogoutRedirectUri>(),
                Properties = new List<ClientProperty>(),
                RedirectUris = new List<ClientRedirectUri>()
            };
            return newClient;
        }
    }
}
