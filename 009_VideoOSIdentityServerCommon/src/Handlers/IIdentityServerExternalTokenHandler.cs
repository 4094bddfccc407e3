using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Utilities.Tokens;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Class for renewing an access token as well as a refresh token as appropriate
    /// </summary>
    public interface IIdentityServerExternalTokenHandler : IIdentityServerTokenHandler
    {
        /// <summary>
        /// Indicates if an authentication has been performed, which will get access to the external token service
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Initialize the token handler, including signing in
        /// </summary>
        /// <returns>A task that returns an <see cref="IIdpTokens"/> object</returns>
        Task<IIdpTokens> InitializeAsync();

        /// <summary>
        /// Initialize the token handler, including signing in
        /// </summary>
        /// <param name="cancellationToken">The cancellation token</param>
        /// <returns>A task that returns an <see cref="IIdpTokens"/> object</returns>
        Task<IIdpTokens> InitializeAsync(CancellationToken cancellationToken);
    }
}
