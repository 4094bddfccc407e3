// Stand-in for Duende IdentityServer's protocol endpoints, kept to what lets 088's own code be
// called: the discovery document lists what is configured, the key set publishes the signing
// keys, and the token endpoint authenticates the client from the configuration store (refusing
// unknown ones), hands the grant to 088's registered validators, asks 088's profile service, and
// signs a JWT access token. It has no authorize, userinfo, introspection or revocation endpoint,
// issues no refresh or identity tokens and raises no events.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using Duende.IdentityServer.Configuration;
using Duende.IdentityServer.EntityFramework.Interfaces;
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Services;
using Duende.IdentityServer.Services.KeyManagement;
using Duende.IdentityServer.Stores;
using Duende.IdentityServer.Validation;
using IdentityModel;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace Duende.IdentityServer.Hosting
{
    /// <summary>The signing keys: those in the key store, or a new RSA key stored on first use.</summary>
    public class KeyMaterial
    {
        private readonly ISigningKeyStore _store;
        private readonly ISigningKeyProtector _protector;

        public KeyMaterial(ISigningKeyStore store, ISigningKeyProtector protector)
        {
            _store = store;
            _protector = protector;
        }

        public async Task<List<KeyContainer>> GetKeysAsync()
        {
            var keys = (await _store.LoadKeysAsync()).Select(_protector.Unprotect).OrderByDescending(k => k.Created).ToList();
            // Keys are made only when the store holds none, and they are never rotated or retired
            // here. Duende's automatic key management creates new keys on a schedule, announces
            // them before use and retires old ones.
            if (keys.Count == 0)
            {
                var key = new RsaKeyContainer(new RsaSecurityKey(RSA.Create(2048)) { KeyId = Guid.NewGuid().ToString("N").ToUpperInvariant() },
                    SecurityAlgorithms.RsaSha256, DateTime.UtcNow);
                await _store.StoreKeyAsync(_protector.Protect(key));
                keys.Add(key);
            }
            return keys;
        }
    }

    public class IdentityServerMiddleware
    {
        public const string DiscoveryPath = "/.well-known/openid-configuration";
        public const string JwksPath = "/.well-known/openid-configuration/jwks";
        public const string TokenPath = "/connect/token";

        private readonly RequestDelegate _next;

        public IdentityServerMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        public Task Invoke(HttpContext context)
        {
            var path = context.Request.Path;
            if (HttpMethods.IsGet(context.Request.Method) && path.Equals(DiscoveryPath, StringComparison.OrdinalIgnoreCase))
                return DiscoveryAsync(context);
            if (HttpMethods.IsGet(context.Request.Method) && path.Equals(JwksPath, StringComparison.OrdinalIgnoreCase))
                return JwksAsync(context);
            if (HttpMethods.IsPost(context.Request.Method) && path.Equals(TokenPath, StringComparison.OrdinalIgnoreCase))
                return TokenAsync(context);
            // Duende answers a wrong method, or a token request whose body is not a form, with an
            // error status. Here such a request passes to the next middleware, and a POST to the
            // token path without a form body makes ReadFormAsync throw.
            return _next(context);
        }

        internal static string BaseUrl(HttpContext context) => context.Request.Scheme + "://" + context.Request.Host + context.Request.PathBase;

        /// <summary>The configured issuer, else the server's base address.</summary>
        internal static string Issuer(HttpContext context)
        {
            var issuer = context.RequestServices.GetRequiredService<IdentityServerOptions>().IssuerUri;
            // Duende lowercases an issuer derived from the request by default; this stub keeps the
            // request's case.
            return string.IsNullOrEmpty(issuer) ? BaseUrl(context) : issuer;
        }

        private static async Task DiscoveryAsync(HttpContext context)
        {
            var services = context.RequestServices;
            var options = services.GetRequiredService<IdentityServerOptions>();
            var store = services.GetRequiredService<IConfigurationDbContext>();
            var baseUrl = BaseUrl(context);

            var scopes = (await store.IdentityResources.Where(r => r.Enabled && r.ShowInDiscoveryDocument).Select(r => r.Name).ToListAsync())
                .Concat(await store.ApiScopes.Where(s => s.Enabled && s.ShowInDiscoveryDocument).Select(s => s.Name).ToListAsync());
            var grantTypes = new List<string> { OidcConstants.GrantTypes.ClientCredentials };
            if (services.GetService<IResourceOwnerPasswordValidator>() != null)
                grantTypes.Add(OidcConstants.GrantTypes.Password);
            grantTypes.AddRange(services.GetServices<IExtensionGrantValidator>().Select(v => v.GrantType));

            var document = new Dictionary<string, object>
            {
                ["issuer"] = Issuer(context),
                ["jwks_uri"] = baseUrl + JwksPath,
                ["token_endpoint"] = baseUrl + TokenPath,
                ["scopes_supported"] = scopes.Distinct().ToArray(),
                ["grant_types_supported"] = grantTypes.ToArray(),
                ["token_endpoint_auth_methods_supported"] = new[] { "client_secret_basic", "client_secret_post" },
                ["id_token_signing_alg_values_supported"] = new[] { SecurityAlgorithms.RsaSha256 }
            };
            foreach (var entry in options.Discovery.CustomEntries)
            {
                // "~/" stands for the server's base address.
                document[entry.Key] = entry.Value is string s && s.StartsWith("~/") ? baseUrl + s.Substring(1) : entry.Value;
            }
            await WriteJsonAsync(context, document);
        }

        private static async Task JwksAsync(HttpContext context)
        {
            var keys = await context.RequestServices.GetRequiredService<KeyMaterial>().GetKeysAsync();
            var jwks = keys.Select(k => JsonWebKeyConverter.ConvertFromRSASecurityKey(new RsaSecurityKey(((RsaKeyContainer)k).Parameters.PublicOnly()) { KeyId = k.Id }))
                .Select(j => new { kty = j.Kty, use = "sig", kid = j.Kid, e = j.E, n = j.N, alg = SecurityAlgorithms.RsaSha256 });
            await WriteJsonAsync(context, new { keys = jwks });
        }

        private static async Task TokenAsync(HttpContext context)
        {
            var services = context.RequestServices;
            var form = await context.Request.ReadFormAsync();
            var raw = new NameValueCollection();
            foreach (var field in form)
            {
                raw.Add(field.Key, field.Value.ToString());
            }

            // The client: client_secret_basic or client_secret_post.
            string clientId = raw[OidcConstants.TokenRequest.ClientId], secret = raw[OidcConstants.TokenRequest.ClientSecret];
            var header = context.Request.Headers.Authorization.ToString();
            if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())).Split(':', 2);
                clientId = Uri.UnescapeDataString(pair[0]);
                secret = pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : null;
            }

            var store = services.GetRequiredService<IConfigurationDbContext>();
            var client = string.IsNullOrEmpty(clientId) ? null : await store.Clients
                .Include(c => c.ClientSecrets).Include(c => c.AllowedGrantTypes).Include(c => c.AllowedScopes).Include(c => c.Claims)
                .AsNoTracking().FirstOrDefaultAsync(c => c.ClientId == clientId && c.Enabled);
            if (client == null || client.RequireClientSecret && !SecretMatches(client.ClientSecrets, secret))
            {
                services.GetRequiredService<ILogger<IdentityServerMiddleware>>().LogInformation("No client with id '{clientId}' and that secret is enabled", clientId);
                await ErrorAsync(context, new GrantValidationResult(TokenRequestErrors.InvalidClient));
                return;
            }

            var grantType = raw[OidcConstants.TokenRequest.GrantType];
            if (string.IsNullOrEmpty(grantType))
            {
                await ErrorAsync(context, new GrantValidationResult(TokenRequestErrors.UnsupportedGrantType));
                return;
            }
            if (client.AllowedGrantTypes.All(g => g.GrantType != grantType))
            {
                await ErrorAsync(context, new GrantValidationResult(TokenRequestErrors.UnauthorizedClient));
                return;
            }

            var allowedScopes = client.AllowedScopes.Select(s => s.Scope).ToList();
            var scopes = raw[OidcConstants.TokenRequest.Scope]?.Split(' ', StringSplitOptions.RemoveEmptyEntries) ?? allowedScopes.ToArray();
            // Scopes are checked against the client's allowed list only. Duende also refuses a
            // scope that its resource store does not hold as an enabled identity resource or API
            // scope.
            if (scopes.Any(s => !allowedScopes.Contains(s)))
            {
                await ErrorAsync(context, new GrantValidationResult(TokenRequestErrors.InvalidScope));
                return;
            }

            var model = new Client { ClientId = client.ClientId, ClientName = client.ClientName, AllowedScopes = allowedScopes };
            var request = new ValidatedTokenRequest { Raw = raw, Client = model, GrantType = grantType, RequestedScopes = scopes };
            GrantValidationResult result;
            if (grantType == OidcConstants.GrantTypes.ClientCredentials)
            {
                result = new GrantValidationResult(new Dictionary<string, object>());
            }
            else if (grantType == OidcConstants.GrantTypes.Password && services.GetService<IResourceOwnerPasswordValidator>() is { } passwordValidator)
            {
                var validation = new ResourceOwnerPasswordValidationContext
                {
                    UserName = raw[OidcConstants.TokenRequest.UserName],
                    Password = raw[OidcConstants.TokenRequest.Password],
                    Request = request
                };
                await passwordValidator.ValidateAsync(validation);
                result = validation.Result;
            }
            else if (services.GetServices<IExtensionGrantValidator>().FirstOrDefault(v => v.GrantType == grantType) is { } extensionValidator)
            {
                var validation = new ExtensionGrantValidationContext { Request = request };
                await extensionValidator.ValidateAsync(validation);
                result = validation.Result;
            }
            else
            {
                result = new GrantValidationResult(TokenRequestErrors.UnsupportedGrantType);
            }

            if (!result.IsError && result.Subject != null)
            {
                var profile = services.GetRequiredService<IProfileService>();
                // The same caller name is passed for password and extension grants, where Duende
                // gives each its own caller value.
                var isActive = new IsActiveContext(result.Subject, model, "ResourceOwnerValidator");
                await profile.IsActiveAsync(isActive);
                if (!isActive.IsActive)
                {
                    result = new GrantValidationResult(TokenRequestErrors.InvalidGrant);
                }
            }
            if (result.IsError)
            {
                await ErrorAsync(context, result);
                return;
            }

            var token = await CreateAccessTokenAsync(context, client, model, scopes, result.Subject);
            var response = new Dictionary<string, object>
            {
                ["access_token"] = token,
                ["expires_in"] = client.AccessTokenLifetime,
                ["token_type"] = OidcConstants.TokenResponse.BearerTokenType,
                ["scope"] = string.Join(" ", scopes)
            };
            foreach (var entry in result.CustomResponse ?? new Dictionary<string, object>())
            {
                response[entry.Key] = entry.Value;
            }
            context.Response.Headers.CacheControl = "no-store";
            await WriteJsonAsync(context, response);
        }

        /// <summary>
        /// Only SHA-256 hashes are compared here; Duende's shared secret validator also accepts
        /// secrets stored as SHA-512 hashes.
        /// </summary>
        private static bool SecretMatches(IEnumerable<EntityFramework.Entities.ClientSecret> secrets, string secret) =>
            !string.IsNullOrEmpty(secret) && secrets.Any(s => s.Value == secret.Sha256() && (s.Expiration == null || s.Expiration > DateTime.UtcNow));

        private static async Task<string> CreateAccessTokenAsync(HttpContext context, EntityFramework.Entities.Client client, Client model,
            IEnumerable<string> scopes, ClaimsPrincipal subject)
        {
            var services = context.RequestServices;
            var options = services.GetRequiredService<IdentityServerOptions>();
            var issuer = Issuer(context);
            var claims = new List<Claim> { new Claim(JwtClaimTypes.ClientId, client.ClientId) };
            claims.AddRange(scopes.Select(s => new Claim(JwtClaimTypes.Scope, s)));
            // Client claims go in under their own types and for every grant. Duende prefixes them
            // with the client's ClientClaimsPrefix, "client_" by default, and sends them with a
            // user's token only when AlwaysSendClientClaims is set.
            claims.AddRange(client.Claims.Select(c => new Claim(c.Type, c.Value)));
            // Apart from this static audience no aud claim is set, while Duende also adds the
            // names of the API resources whose scopes were granted.
            if (options.EmitStaticAudienceClaim)
                claims.Add(new Claim(JwtClaimTypes.Audience, issuer.TrimEnd('/') + "/resources"));
            if (client.IncludeJwtId)
                claims.Add(new Claim(JwtClaimTypes.JwtId, CryptoRandom.CreateUniqueId(16, CryptoRandom.OutputFormat.Hex)));
            if (subject != null)
            {
                claims.AddRange(subject.Claims.Where(c => c.Type is JwtClaimTypes.Subject or JwtClaimTypes.AuthenticationMethod
                    or JwtClaimTypes.IdentityProvider or JwtClaimTypes.AuthenticationTime));
                var profileRequest = new ProfileDataRequestContext
                {
                    Subject = subject,
                    Client = model,
                    Caller = "ClaimsProviderAccessToken",
                    RequestedClaimTypes = await RequestedClaimTypesAsync(services.GetRequiredService<IConfigurationDbContext>(), scopes)
                };
                await services.GetRequiredService<IProfileService>().GetProfileDataAsync(profileRequest);
                claims.AddRange(profileRequest.IssuedClaims.Where(c => claims.All(x => x.Type != c.Type)));
            }

            var key = (await services.GetRequiredService<KeyMaterial>().GetKeysAsync()).First();
            return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
            {
                Issuer = issuer,
                Subject = new ClaimsIdentity(claims),
                Expires = DateTime.UtcNow.AddSeconds(client.AccessTokenLifetime),
                TokenType = options.AccessTokenJwtType,
                SigningCredentials = new SigningCredentials(key.ToSecurityKey(), key.Algorithm)
            });
        }

        /// <summary>The user claim types of the requested identity resources, API scopes and APIs.</summary>
        private static async Task<List<string>> RequestedClaimTypesAsync(IConfigurationDbContext store, IEnumerable<string> scopes)
        {
            var types = await store.IdentityResources.Where(r => scopes.Contains(r.Name)).SelectMany(r => r.UserClaims.Select(c => c.Type)).ToListAsync();
            types.AddRange(await store.ApiScopes.Where(s => scopes.Contains(s.Name)).SelectMany(s => s.UserClaims.Select(c => c.Type)).ToListAsync());
            types.AddRange(await store.ApiResources.Where(r => r.Scopes.Any(s => scopes.Contains(s.Scope))).SelectMany(r => r.UserClaims.Select(c => c.Type)).ToListAsync());
            return types.Distinct().ToList();
        }

        private static Task WriteJsonAsync(HttpContext context, object value)
        {
            context.Response.ContentType = "application/json; charset=UTF-8";
            return context.Response.WriteAsync(JsonSerializer.Serialize(value));
        }

        private static async Task ErrorAsync(HttpContext context, GrantValidationResult result)
        {
            var response = new Dictionary<string, object> { ["error"] = result.Error };
            if (result.ErrorDescription != null)
                response["error_description"] = result.ErrorDescription;
            foreach (var entry in result.CustomResponse ?? new Dictionary<string, object>())
            {
                response[entry.Key] = entry.Value;
            }
            context.Response.StatusCode = StatusCodes.Status400BadRequest;
            context.Response.Headers.CacheControl = "no-store";
            await WriteJsonAsync(context, response);
        }
    }

    /// <summary>
    /// The local API scheme: a bearer access token that this server signed, for this issuer and
    /// not expired.
    /// </summary>
    public class LocalApiAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
    {
        public LocalApiAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder)
            : base(options, logger, encoder)
        {
        }

        protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            var header = Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return AuthenticateResult.NoResult();

            var keys = await Context.RequestServices.GetRequiredService<KeyMaterial>().GetKeysAsync();
            // Only issuer, signature and lifetime are checked. Duende's local API handler also
            // requires the token's scopes to include its expected scope, IdentityServerApi by
            // default.
            var result = await new JsonWebTokenHandler().ValidateTokenAsync(header.Substring(7).Trim(), new TokenValidationParameters
            {
                ValidIssuer = IdentityServerMiddleware.Issuer(Context),
                ValidateAudience = false,
                IssuerSigningKeys = keys.Select(k => k.ToSecurityKey()),
                NameClaimType = JwtClaimTypes.Name,
                RoleClaimType = JwtClaimTypes.Role
            });
            if (!result.IsValid)
                return AuthenticateResult.Fail(result.Exception?.Message ?? "invalid_token");
            return AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(result.ClaimsIdentity), Scheme.Name));
        }
    }
}

namespace Duende.IdentityServer.Models
{
    public static class HashExtensions
    {
        /// <summary>The base64 SHA-256 hash of a string, as client secrets are stored.</summary>
        public static string Sha256(this string input)
        {
            if (string.IsNullOrEmpty(input)) return string.Empty;
            return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
        }
    }

    internal static class RsaParametersExtensions
    {
        public static RSAParameters PublicOnly(this RSAParameters p) => new RSAParameters { Modulus = p.Modulus, Exponent = p.Exponent };
    }
}
