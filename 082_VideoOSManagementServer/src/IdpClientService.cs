/*
 * Builds one administration client when the service starts, then hands this service and the shared
 * token cache service to every identity provider component it creates. GetAdministrationClient
 * returns null before StartService and after Dispose.
 */
using System;

using VideoOS.IdentityServer.Common;
using VideoOS.Management.Server.DataComponents.IDP;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Hands out the identity provider components over one administration client, at the address
    /// that the AuthorizationServerUri setting gives, with the token caches of the TokenCacheService.
    /// </summary>
    internal class IdpClientService : IGeminiServerService, IDisposable
    {
        private IIdpAdministrationClient _administrationClient;
        private ITokenCacheService _tokenCacheService;

        public void StartService(IGeminiRequestContext requestContext)
        {
            _tokenCacheService = requestContext.GetTokenCacheService();
            // Uses the built-in local address when the setting is absent; a malformed value throws
            // UriFormatException from the Uri constructor.
            _administrationClient = new IdpAdministrationClient(new Uri(Config.Instance.GetAppSetting("AuthorizationServerUri", "http://localhost:80/idp")));
        }

        public void StopService(IGeminiRequestContext requestContext)
        {
            Dispose();
        }

        public IIdpAdministrationClient GetAdministrationClient()
        {
            return _administrationClient;
        }

        public IUserIdpComponent CreateUserIdpComponent()
        {
            // Each call builds a new component bound to this service rather than sharing one
            // instance.
            return new UserIdpComponent(this, _tokenCacheService);
        }

        public ILoginProviderIdpComponent CreateLoginProviderIdpComponent()
        {
            return new LoginProviderIdpComponent(this, _tokenCacheService);
        }

        public ITrustedIssuerIdpComponent CreateTrustedIssuerIdpComponent()
        {
            return new TrustedIssuerIdpComponent(this, _tokenCacheService);
        }

        public void Dispose()
        {
            // Clearing the field makes a second Dispose, as from StopService followed by Dispose,
            // do nothing. The token cache service is not disposed here.
            _administrationClient?.Dispose();
            _administrationClient = null;
        }
    }
}
