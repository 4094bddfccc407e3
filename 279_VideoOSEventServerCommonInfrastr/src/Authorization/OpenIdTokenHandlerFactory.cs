/*
 * Produces the token handler that the client validator uses, built for the given identity provider
 * base address.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    using System;
    using VideoOS.IdentityServer.Common.Handlers;

    /// <summary>
    /// Factory for creating OpenId token handlers.
    /// </summary>
    public class OpenIdTokenHandlerFactory : IOpenIdTokenHandlerFactory
    {
        public IOpenIdTokenHandler Create(Uri ipdBaseAddress)
        {
            return new OpenIdTokenHandler(ipdBaseAddress, false);
        }
    }
}
