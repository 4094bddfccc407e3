/*
 * Builds the seed data for the IdentityServer store. One ordered array of API scope names drives
 * both the scope rows and the scopes of the single API resource, so their Ids line up. Clients are
 * built by one helper whose child rows take Ids derived from the client's Id. The identity
 * resources carry their own claim rows.
 */
using System.Collections.Generic;
using System.Linq;
using Duende.IdentityServer.EntityFramework.Entities;
using VideoOS.IdentityServer.Model;

namespace VideoOS.IdentityServer.Data
{
    /// <summary>
    /// The mobile client, whose one redirect URI the migrator sets to the OEM return URL.
    /// </summary>
    public static class VmsMobileClient
    {
        /// <summary>
        /// GetClients uses this constant as client 6's ClientId, so the seeded client and any
        /// lookup by this class agree on the identifier.
        /// </summary>
        public const string ClientId = "VmsMobileClient";
    }

    /// <summary>
    /// The configuration seeded into the store: the suite's own clients (which send no secret),
    /// the API scopes of its services, the API resource holding them and the identity scopes.
    /// Each call returns new objects with fixed Ids, as seeding needs.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// The order is significant: name i is seeded as Id i + 1 both in GetApiScopes and in the
        /// resource's scope list. The first name gets Id 1 and "serverlogs", the thirteenth, gets
        /// Id 13. Reordering or inserting shifts the seeded Ids.
        /// </summary>
        private static readonly string[] ApiScopeNames =
        {
            Constants.Scopes.ClientRegistrationScope, Constants.Scopes.IdpManagementScope, Constants.Scopes.IdpLogEventScope,
            Constants.Scopes.ManagementScope, Constants.Scopes.RecorderScope, Constants.Scopes.DataCollectorScope,
            Constants.Scopes.ManagementServerScope, Constants.Scopes.FailoverResponseServerScope, Constants.Scopes.MediaDbScope,
            Constants.Scopes.VPSScope, Constants.Scopes.IncidentManagerServerScope, "failover", "serverlogs"
        };

        /// <summary>
        /// Because this array contains "offline_access", NewClient sets AllowOfflineAccess for
        /// every client that uses it. Client 1 uses a different scope list and does not get it.
        /// </summary>
        private static readonly string[] UserClientScopes = { Constants.Scopes.ManagementServerScope, "openid", "profile", "offline_access" };

        /// <summary>
        /// Client Ids run from 1 to 6. Child rows take Id id * 10 + index, so client 6's four
        /// scopes get 60 to 63 and its single redirect URI gets 60. Clients 1 to 5 get no redirect
        /// URIs.
        /// </summary>
        public static List<Client> GetClients() => new List<Client>
        {
            NewClient(1, Constants.WinAuthClientId, new[] { "windows_auth" }, new[] { Constants.Scopes.ClientRegistrationScope }),
            NewClient(2, "GrantValidatorClient", new[] { "password", "windows_credentials" }, UserClientScopes),
            NewClient(3, "VmsClient", new[] { "password", "windows_credentials" }, UserClientScopes),
            NewClient(4, "VmsAdminClient", new[] { "password", "windows_credentials" }, UserClientScopes),
            NewClient(5, "VmsWebClient", new[] { "authorization_code" }, UserClientScopes),
            NewClient(6, VmsMobileClient.ClientId, new[] { "authorization_code" }, UserClientScopes, "vmsmobile://callback")
        };

        /// <summary>
        /// For example, Constants.Scopes.ClientRegistrationScope becomes ApiScope Id 1, with the
        /// same text as both Name and DisplayName.
        /// </summary>
        public static List<ApiScope> GetApiScopes() =>
            ApiScopeNames.Select((name, i) => new ApiScope { Id = i + 1, Name = name, DisplayName = name }).ToList();

        public static List<ApiResource> GetApis() => new List<ApiResource>
        {
            new ApiResource
            {
                // This is the only API resource and it holds every scope name. Its one user claim,
                // "name", has Id 1 in the resource-claim rows.
                Id = 1,
                Name = "vms",
                DisplayName = "VMS",
                Scopes = ApiScopeNames.Select((name, i) => new ApiResourceScope { Id = i + 1, Scope = name }).ToList(),
                UserClaims = new List<ApiResourceClaim> { new ApiResourceClaim { Id = 1, Type = "name" } }
            }
        };

        public static List<IdentityResource> GetIdentityScopes() => new List<IdentityResource>
        {
            new IdentityResource
            {
                // The claim Ids run across both identity resources (1 for openid, then 2 and 3 for
                // profile), so they stay unique in the shared claim rows. Only openid is marked
                // Required.
                Id = 1, Name = "openid", DisplayName = "User identifier", Required = true,
                UserClaims = new List<IdentityResourceClaim> { new IdentityResourceClaim { Id = 1, Type = "sub" } }
            },
            new IdentityResource
            {
                Id = 2, Name = "profile", DisplayName = "User profile",
                UserClaims = new List<IdentityResourceClaim>
                {
                    new IdentityResourceClaim { Id = 2, Type = "name" },
                    new IdentityResourceClaim { Id = 3, Type = "updated_at" }
                }
            }
        };

        /// <summary>
        /// Every client gets ClientName equal to ClientId and no required secret. Derived child Ids
        /// stay unique across clients only while each list has at most ten entries; an eleventh
        /// entry of client 1 would take Id 20, which is client 2's first Id.
        /// </summary>
        private static Client NewClient(int id, string clientId, string[] grantTypes, string[] scopes, params string[] redirectUris) => new Client
        {
            Id = id,
            ClientId = clientId,
            ClientName = clientId,
            RequireClientSecret = false,
            AllowOfflineAccess = scopes.Contains("offline_access"),
            AllowedGrantTypes = grantTypes.Select((g, i) => new ClientGrantType { Id = id * 10 + i, GrantType = g }).ToList(),
            AllowedScopes = scopes.Select((s, i) => new ClientScope { Id = id * 10 + i, Scope = s }).ToList(),
            RedirectUris = redirectUris.Select((u, i) => new ClientRedirectUri { Id = id * 10 + i, RedirectUri = u }).ToList()
        };
    }
}
