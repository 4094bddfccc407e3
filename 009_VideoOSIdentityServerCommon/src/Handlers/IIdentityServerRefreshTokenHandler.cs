/*
 * Adds a one-time initialization step to the token handler contract, returning initial IdP tokens
 * and reporting whether initialization has already run.
 */
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Utilities.Tokens;

namespace VideoOS.IdentityServer.Common.Handlers
{
    public interface IIdentityServerRefreshTokenHandler : IIdentityServerTokenHandler
    {
        bool IsInitialized { get; }

        Task<IIdpTokens> InitializeAsync();
        Task<IIdpTokens> InitializeAsync(CancellationToken cancellationToken);
    }
}
