namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    using System;
    using VideoOS.IdentityServer.Common.Handlers;

    /// <summary>
    /// Creates OpenId token handlers for an identity provider address.
    /// </summary>
    public interface IOpenIdTokenHandlerFactory
    {
        /// <summary>
        /// Receives the IDP base address after the resolver has returned it.
        /// </summary>
        IOpenIdTokenHandler Create(Uri ipdBaseAddress);
    }
}
