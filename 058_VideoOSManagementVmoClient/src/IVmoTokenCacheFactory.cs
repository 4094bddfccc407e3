/*
 * Builds a token cache around an identity server token handler.
 */
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.VmoClient
{
    public interface IVmoTokenCacheFactory
    {
        ITokenCache Create(IIdentityServerTokenHandler identityServerTokenHandler);
    }
}
