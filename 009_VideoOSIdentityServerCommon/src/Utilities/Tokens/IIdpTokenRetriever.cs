using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common.Utilities.Tokens
{
    /// <summary>
    /// Fetches tokens for a client; externalProvider is added as a claim on the user token.
    /// </summary>
    internal interface IIdpTokenRetriever : IDisposable
    {
        /// <summary>
        /// Get tokens from the token handler
        /// </summary>
        /// <param name="idpTokenClient">The client</param>
        /// <param name="externalProvider">External provider claim for user token</param>
        /// <param name="clientId">The client Id</param>
        /// <returns>The tokens</returns>
        Task<TokenResponse> RetrieveTokensAsync(IdpTokenClient idpTokenClient, string externalProvider, string clientId);

        /// <summary>
        /// Get tokens from the token handler
        /// </summary>
        /// <param name="idpTokenClient">The client</param>
        /// <param name="externalProvider">External provider claim for user token</param>
        /// <param name="clientId">The client Id</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>The tokens</returns>
        Task<TokenResponse> RetrieveTokensAsync(
            IdpTokenClient idpTokenClient, string externalProvider, string clientId, CancellationToken cancellationToken);
    }
}
