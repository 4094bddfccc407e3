using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// This class provides token validation functionality.
    /// This class is expecting to be called frequently, for instance for each request verify an access token.
    /// It provides caching of the configuration to make it faster.
    /// Fetching Issuer and Signing Keys from the OpenID Connect metadata address
    /// using /.well-known/openid-configuration.
    /// This constructor uses the ConfigurationManager&lt;OpenIdConnectConfiguration&gt; base provided
    /// in System.IdentityModel.Tokens
    /// </summary>
    public class OpenIdTokenHandler : IOpenIdTokenHandler
    {
        private readonly IConfigurationManager<OpenIdConnectConfiguration> _configurationManager;
        private readonly string[] _validAudiences;

        private readonly ISecurityTokenValidator _securityTokenHandler;

        private static ISecurityTokenValidator CreateStandardHandler()
        {
            var tokenHandler = new JwtSecurityTokenHandler();
            // Clearing the map keeps claim types exactly as written in the token (for example
            // "sub"), instead of mapping them to long URI types; the claim checks in ValidateToken
            // depend on this.
            tokenHandler.InboundClaimTypeMap.Clear();
            return tokenHandler;
        }

        private static IConfigurationManager<OpenIdConnectConfiguration> CreateConfigurationManager(Uri idpBaseAddress, bool requireHttps)
        {
            return new ConfigurationManager<OpenIdConnectConfiguration>(
                idpBaseAddress.ToString().TrimEnd('/') + "/.well-known/openid-configuration",
                new OpenIdConnectConfigurationRetriever(),
                new HttpDocumentRetriever { RequireHttps = requireHttps });
        }

        /// <summary>
        /// Instantiate a new TokenHandler
        /// Fetches Issuer and Signing Keys from the OpenID Connect metadata address
        /// using /.well-known/openid-configuration.
        /// This constructor uses the ConfigurationManager&lt;OpenIdConnectConfiguration&gt; base provided
        /// in System.IdentityModel.Tokens
        /// </summary>
        /// <param name="idpBaseAddress">URL of the OpenID Connect discovery endpoint</param>
        /// <param name="requireHttps">If true, then protocol is required to be HTTPS.</param>
        public OpenIdTokenHandler(string idpBaseAddress, bool requireHttps = false)
            : this(new Uri(idpBaseAddress), requireHttps)
        { }

        /// <summary>
        /// Instantiate a new TokenHandler
        /// Fetches Issuer and Signing Keys from the OpenID Connect metadata address
        /// using /.well-known/openid-configuration.
        /// This constructor uses the ConfigurationManager&lt;OpenIdConnectConfiguration&gt; base provided
        /// in System.IdentityModel.Tokens
        /// </summary>
        /// <param name="idpBaseAddress">URL of the OpenID Connect discovery endpoint</param>
        /// <param name="requireHttps">If true, then protocol is required to be HTTPS.</param>
        public OpenIdTokenHandler(Uri idpBaseAddress, bool requireHttps = false)
            : this(idpBaseAddress, Array.Empty<string>(), requireHttps)
        {
        }

        /// <summary>
        /// Instantiate a new TokenHandler
        /// Fetches Issuer and Signing Keys from the OpenID Connect metadata address using /.well-known/openid-configuration.
        /// This constructor allows a list of audience to be validated.
        /// This constructor uses the ConfigurationManager&lt;OpenIdConnectConfiguration&gt; base provided in System.IdentityModel.Tokens
        /// </summary>
        /// <param name="idpBaseAddress">URL of the OpenID Connect discovery endpoint</param>
        /// <param name="audiences">List of audiences which should succeed during audience validation.</param>
        /// <param name="requireHttps">If true, then protocol is required to be HTTPS.</param>
        /// <exception cref="ArgumentException">
        /// If <paramref name="requireHttps"/> is <see langword="true"/> and is not an absolute URL with https scheme.
        /// </exception>
        public OpenIdTokenHandler(string idpBaseAddress, IEnumerable<string> audiences, bool requireHttps = false)
            : this(new Uri(idpBaseAddress), audiences, requireHttps)
        { }

        /// <summary>
        /// Instantiate a new TokenHandler
        /// Fetches Issuer and Signing Keys from the OpenID Connect metadata address using /.well-known/openid-configuration.
        /// This constructor allows a list of audience to be validated.
        /// This constructor uses the ConfigurationManager&lt;OpenIdConnectConfiguration&gt; base provided in System.IdentityModel.Tokens
        /// </summary>
        /// <param name="idpBaseAddress">URL of the OpenID Connect discovery endpoint</param>
        /// <param name="audiences">List of audiences which should succeed during audience validation.</param>
        /// <param name="requireHttps">If true, then protocol is required to be HTTPS.</param>
        /// <exception cref="ArgumentException">
        /// If <paramref name="requireHttps"/> is <see langword="true"/> and is not an absolute URL with https scheme.
        /// </exception>
        public OpenIdTokenHandler(Uri idpBaseAddress, IEnumerable<string> audiences, bool requireHttps = false)
            : this(idpBaseAddress, audiences, CreateStandardHandler(), CreateConfigurationManager(idpBaseAddress, requireHttps))
        {
            // Checked only after the delegated constructors have run and the configuration manager
            // has been created.
            if (requireHttps && idpBaseAddress.Scheme != Uri.UriSchemeHttps)
            {
                throw new ArgumentException(FormattableString.Invariant($"Https was set as required, but the given address was {idpBaseAddress}."), nameof(idpBaseAddress));
            }
        }

        internal OpenIdTokenHandler(Uri idpBaseAddress, IEnumerable<string> audiences, ISecurityTokenValidator securityTokenValidator, IConfigurationManager<OpenIdConnectConfiguration> configurationManager)
        {
            if (idpBaseAddress == null)
            {
                throw new ArgumentNullException(nameof(idpBaseAddress));
            }

            if (audiences == null)
            {
                throw new ArgumentNullException(nameof(audiences));
            }

            // An array passed in is stored without copying, so later changes made to it by the
            // caller affect audience validation.
            var audiencesArray = audiences as string[] ?? audiences.ToArray();
            _validAudiences = audiencesArray;

            _configurationManager = configurationManager;
            _securityTokenHandler = securityTokenValidator;
        }

        /// <summary>
        /// Performs standards conform validation of a JWT access token.
        /// </summary>
        /// <param name="token">The JWT token.</param>
        /// <returns>A <see cref="ClaimsPrincipal"/>. This dependant of what type of token has been selected.</returns>
        public virtual Task<ClaimsPrincipal> ValidateToken(string token)
        {
            return ValidateToken(token, CancellationToken.None);
        }

        /// <summary>
        /// Performs standards conform validation of a JWT access token.
        /// </summary>
        /// <param name="token">The JWT token.</param>
        /// <param name="cancellationToken">An optional <see cref="CancellationToken" />.</param>
        /// <returns>A <see cref="ClaimsPrincipal"/>. This dependant of what type of token has been selected.</returns>
        public virtual async Task<ClaimsPrincipal> ValidateToken(string token, CancellationToken cancellationToken)
        {
            if (token is null)
            {
                throw new ArgumentNullException(nameof(token));
            }

            cancellationToken.ThrowIfCancellationRequested();

            // The configuration manager caches the configuration, so per-request validation
            // normally does not reach the network.
            var config = await _configurationManager.GetConfigurationAsync(cancellationToken).ConfigureAwait(false);
            cancellationToken.ThrowIfCancellationRequested();

            var validationParameters = new TokenValidationParameters
            {
                ValidIssuer = config.Issuer,
                ValidAudiences = _validAudiences,
                ValidateAudience = _validAudiences.Any(),
                IssuerSigningKeys = config.SigningKeys
            };

            ClaimsPrincipal principal;
            try
            {
                principal = _securityTokenHandler.ValidateToken(token, validationParameters, out _);
            }
            catch (SecurityTokenSignatureKeyNotFoundException)
            {
                // Asks the manager to fetch new keys so that a signing-key rotation is picked up
                // by later calls; this call still fails.
                _configurationManager.RequestRefresh();
                throw;
            }

            // The vms_sub_type claim takes precedence: "application" gives a system principal and
            // "user" gives the plain one. Any other value falls through to the sub check.
            var subType = principal?.Claims.FirstOrDefault(c => c.Type.Equals("vms_sub_type", StringComparison.Ordinal));
            if (subType != null)
            {
                switch (subType.Value)
                {
                    case "application":
                        return new SystemClaimsPrinciple(principal);
                    case "user":
                        return principal;
                }
            }

            if (principal != null)
            {
                var subClaim = principal.HasClaim(c => c.Type.Equals("sub", StringComparison.Ordinal));
                // A token without a "sub" claim is treated as a system principal.
                if (subClaim == false)
                {
                    return new SystemClaimsPrinciple(principal);
                }
            }

            return principal;
        }

        /// <summary>
        /// Debug function to check if validation is possible on the token.
        /// </summary>
        /// <param name="token">The token to perform validation on.</param>
        /// <returns>True if the token can be validated, otherwise false.</returns>
        public bool CanReadToken(string token)
        {
            return _securityTokenHandler.CanReadToken(token);
        }

        /// <summary>
        /// Set the configuration to read from the server on next read.
        /// </summary>
        public virtual void RequestRefresh()
        {
            _configurationManager.RequestRefresh();
        }
    }
}
