using System;
using System.Collections.Generic;
using System.ServiceModel.Description;
using VideoOS.IdentityServer.Common.Handlers;
#if NETFRAMEWORK
using IdentityConfiguration = System.IdentityModel.Configuration.IdentityConfiguration;
#endif

namespace VideoOS.IdentityServer.Common.ServiceModel
{
    /// <summary>
    /// Extensions for integrating token authentication and WCF.
    /// </summary>
    public static class ServiceModelExtensions
    {
        /// <summary>
        /// Utilizes <see cref="BearerTokenBehaviour"/> for the <see cref="ServiceEndpoint"/>
        /// </summary>
        /// <param name="serviceEndpoint">The WCF service endpoint being configured for token support.</param>
        /// <param name="tokenCache">The token cache used to request tokens when configuring a client.</param>
        public static void AddBearerTokenBehavior(this ServiceEndpoint serviceEndpoint, ITokenCache tokenCache)
        {
            serviceEndpoint.EndpointBehaviors.Add(new BearerTokenBehaviour(tokenCache));
        }

#if NETFRAMEWORK
        /// <summary>
        /// Replaces the existing WCF <see cref="IdentityConfiguration"/> with one that uses
        /// IdentityServer claims validation.
        /// </summary>
        /// <param name="serviceCredentials">The current service credentials to be replaced.</param>
        /// <param name="idpAddress">The authority to use when validating tokens.</param>
        /// <param name="audiences">Valid audience options keeps from having to implement audience validation.</param>
        public static void AddOpenIdAuthentication(this ServiceCredentials serviceCredentials, Uri idpAddress,
            IEnumerable<string> audiences)
        {
            // The third argument is passed as false.
            var openIdTokenHandler = new OpenIdTokenHandler(idpAddress, audiences, false);
            // Replaces any existing identity configuration, which drops earlier claims managers or
            // settings.
            serviceCredentials.IdentityConfiguration = new IdentityConfiguration();
            serviceCredentials.IdentityConfiguration.ClaimsAuthenticationManager = new OpenIdClaimsAuthenticationManager(openIdTokenHandler);
            serviceCredentials.IdentityConfiguration.ClaimsAuthorizationManager = new OpenIdClaimsAuthorizationManager();
            // Without this flag WCF ignores the configured identity managers.
            serviceCredentials.UseIdentityConfiguration = true;
        }
#endif
    }
}
