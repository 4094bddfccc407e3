using System;
using System.Linq;
using System.Security.Claims;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.IdentityServer.Common.Model;

namespace VideoOS.IdentityServer.Common.ServiceModel
{
    /// <summary>
    /// Provides token authentication and authorization functionality per configured WCF service.
    /// </summary>
    public class OpenIdClaimsAuthenticationManager : ClaimsAuthenticationManager
    {
        private readonly IOpenIdTokenHandler _openIdTokenHandler;
        private readonly IOperationContextHelper _operationContextHelper;

        /// <summary>
        /// Bearer authentication scheme.
        /// </summary>
        public const string Scheme = "Bearer";

        /// <summary>
        /// Instantiates an instance of <see cref="OpenIdClaimsAuthenticationManager"/>.
        /// </summary>
        /// <param name="openIdTokenHandler"></param>
        public OpenIdClaimsAuthenticationManager(IOpenIdTokenHandler openIdTokenHandler)
            : this(openIdTokenHandler, new OperationContextHelper())
        {
        }

        /// <summary>
        /// Instantiates an instance of <see cref="OpenIdClaimsAuthenticationManager"/>
        /// </summary>
        /// <param name="openIdTokenHandler"></param>
        /// <param name="operationContextHelper">WCF <see cref="OperationContext"/> helper to enable testing.</param>
        internal OpenIdClaimsAuthenticationManager(IOpenIdTokenHandler openIdTokenHandler, IOperationContextHelper operationContextHelper)
        {
            if (openIdTokenHandler == null)
            {
                throw new ArgumentNullException(nameof(openIdTokenHandler));
            }

            if (operationContextHelper == null)
            {
                throw new ArgumentNullException(nameof(operationContextHelper));
            }

            _openIdTokenHandler = openIdTokenHandler;
            _operationContextHelper = operationContextHelper;
        }

        /// <summary>
        /// Gets the current request's security token from the authorization header using the bearer scheme
        /// and validates it and builds the principal with its claims.
        /// </summary>
        /// <param name="resourceName">Passed from service, handled by <see cref="System.IdentityModel.Configuration.IdentityConfiguration"/> and <see name="FederatedServiceCredentials"/></param>
        /// <param name="incomingPrincipal">Empty principal due to being undecodable.</param>
        /// <returns>A <see cref="ClaimsPrincipal"/> containing the validated claims of the request or null if the request context is not  available.</returns>
        public override ClaimsPrincipal Authenticate(string resourceName, ClaimsPrincipal incomingPrincipal)
        {
            // Throws InvalidOperationException when there is no operation context. The documented
            // null is returned only for a missing header.
            string authorizationHeaderValue = _operationContextHelper.AuthorizationHeaderValue;
            if (authorizationHeaderValue == null)
            {
                return null;
            }

            // Each failed check returns null instead of throwing, leaving the request
            // unauthenticated.
            if (!AuthenticationHeaderValue.TryParse(authorizationHeaderValue, out AuthenticationHeaderValue authenticationHeaderValue))
            {
                return null;
            }

            // The scheme is matched case-insensitively, so "bearer" and "BEARER" are both
            // accepted.
            if (!Scheme.Equals(authenticationHeaderValue.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            if (!_openIdTokenHandler.CanReadToken(authenticationHeaderValue.Parameter))
            {
                return null;
            }

            try
            {
                // Blocks synchronously on async validation because this WCF override is
                // synchronous.
                return _openIdTokenHandler.ValidateToken(authenticationHeaderValue.Parameter).ConfigureAwait(false).GetAwaiter().GetResult();
            }
            catch (SecurityTokenException)
            {
                return null;
            }
        }
    }
}
