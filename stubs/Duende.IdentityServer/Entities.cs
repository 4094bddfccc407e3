// Stand-in for the Duende IdentityServer EntityFramework entities: the configuration store's
// clients, API resources, identity resources and API scopes with the child rows that 088 reads
// and writes, and the operational store's signing keys.
using System;
using System.Collections.Generic;

namespace Duende.IdentityServer.EntityFramework.Entities
{
    /// <summary>
    /// The Duende entity also has many more columns, such as the PKCE, consent and token-signing
    /// settings; only the columns listed here are mapped in this stub.
    /// </summary>
    public class Client
    {
        public int Id { get; set; }
        public bool Enabled { get; set; } = true;
        public string ClientId { get; set; }
        public string ClientName { get; set; }
        public string Description { get; set; }
        public bool RequireClientSecret { get; set; } = true;
        public bool AllowOfflineAccess { get; set; }
        public int AccessTokenType { get; set; }
        public int AccessTokenLifetime { get; set; } = 3600;
        public bool AlwaysIncludeUserClaimsInIdToken { get; set; }
        public bool IncludeJwtId { get; set; }
        public int RefreshTokenUsage { get; set; } = 1;
        public bool UpdateAccessTokenClaimsOnRefresh { get; set; }
        public int RefreshTokenExpiration { get; set; } = 1;
        public int AbsoluteRefreshTokenLifetime { get; set; } = 2592000;
        public DateTime Created { get; set; } = DateTime.UtcNow;
        public List<ClientSecret> ClientSecrets { get; set; }
        public List<ClientGrantType> AllowedGrantTypes { get; set; }
        public List<ClientRedirectUri> RedirectUris { get; set; }
        public List<ClientPostLogoutRedirectUri> PostLogoutRedirectUris { get; set; }
        public List<ClientScope> AllowedScopes { get; set; }
        public List<ClientIdPRestriction> IdentityProviderRestrictions { get; set; }
        public List<ClientClaim> Claims { get; set; }
        public List<ClientCorsOrigin> AllowedCorsOrigins { get; set; }
        public List<ClientProperty> Properties { get; set; }
    }

    public abstract class ClientChild
    {
        public int Id { get; set; }
        public int ClientId { get; set; }
        public Client Client { get; set; }
    }

    public class ClientSecret : ClientChild
    {
        public string Description { get; set; }
        public string Value { get; set; }
        public DateTime? Expiration { get; set; }
        public string Type { get; set; } = "SharedSecret";
        public DateTime Created { get; set; } = DateTime.UtcNow;
    }

    public class ClientGrantType : ClientChild
    {
        public string GrantType { get; set; }
    }

    public class ClientRedirectUri : ClientChild
    {
        public string RedirectUri { get; set; }
    }

    public class ClientPostLogoutRedirectUri : ClientChild
    {
        public string PostLogoutRedirectUri { get; set; }
    }

    public class ClientScope : ClientChild
    {
        public string Scope { get; set; }
    }

    public class ClientIdPRestriction : ClientChild
    {
        public string Provider { get; set; }
    }

    public class ClientClaim : ClientChild
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class ClientCorsOrigin : ClientChild
    {
        public string Origin { get; set; }
    }

    public class ClientProperty : ClientChild
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class ApiResource
    {
        public int Id { get; set; }
        public bool Enabled { get; set; } = true;
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public bool ShowInDiscoveryDocument { get; set; } = true;
        public List<ApiResourceSecret> Secrets { get; set; }
        public List<ApiResourceScope> Scopes { get; set; }
        public List<ApiResourceClaim> UserClaims { get; set; }
    }

    public class ApiResourceSecret
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public string Value { get; set; }
        public DateTime? Expiration { get; set; }
        public string Type { get; set; } = "SharedSecret";
        public int ApiResourceId { get; set; }
        public ApiResource ApiResource { get; set; }
    }

    public class ApiResourceScope
    {
        public int Id { get; set; }
        public string Scope { get; set; }
        public int ApiResourceId { get; set; }
        public ApiResource ApiResource { get; set; }
    }

    public class ApiResourceClaim
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public int ApiResourceId { get; set; }
        public ApiResource ApiResource { get; set; }
    }

    public class IdentityResource
    {
        public int Id { get; set; }
        public bool Enabled { get; set; } = true;
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public bool Required { get; set; }
        public bool ShowInDiscoveryDocument { get; set; } = true;
        public List<IdentityResourceClaim> UserClaims { get; set; }
    }

    public class IdentityResourceClaim
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public int IdentityResourceId { get; set; }
        public IdentityResource IdentityResource { get; set; }
    }

    public class ApiScope
    {
        public int Id { get; set; }
        public bool Enabled { get; set; } = true;
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public bool Required { get; set; }
        public bool ShowInDiscoveryDocument { get; set; } = true;
        public List<ApiScopeClaim> UserClaims { get; set; }
    }

    public class ApiScopeClaim
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public int ScopeId { get; set; }
        public ApiScope Scope { get; set; }
    }

    /// <summary>A signing key of the operational store, as the key protector serialized it.</summary>
    public class Key
    {
        public string Id { get; set; }
        public int Version { get; set; }
        public DateTime Created { get; set; }
        public string Use { get; set; }
        public string Algorithm { get; set; }
        public bool IsX509Certificate { get; set; }
        public bool DataProtected { get; set; }
        public string Data { get; set; }
    }
}
