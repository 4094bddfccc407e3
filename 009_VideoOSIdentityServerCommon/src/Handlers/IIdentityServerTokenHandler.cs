/*
 * Contract for getting a TokenResponse asynchronously, with or without cancellation, and for
 * exposing the client settings it holds.
 */
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common.Handlers
{
    public interface IIdentityServerTokenHandler
    {
        Task<TokenResponse> GetTokenResponseAsync();
        Task<TokenResponse> GetTokenResponseAsync(CancellationToken cancellationToken);
        IIdentityServerClientSettings IdentityServerClientSettings { get; }
    }
}
