using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// This interface provides methods for working with an acess token cache.
    /// </summary>
    public interface ITokenCache : IDisposable
    {
        /// <summary>
        /// Refresh the access token.
        /// </summary>
        /// <returns>A JwtSecurityToken else null.</returns>
        Task<JwtSecurityToken> RefreshToken();

        /// <summary>
        /// Refresh the access token.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A JwtSecurityToken else null.</returns>
        Task<JwtSecurityToken> RefreshToken(CancellationToken cancellationToken);

        /// <summary>
        /// Check if the current token is Expired.
        /// </summary>
        /// <returns>True if expired else false.</returns>
        bool IsTokenExpired();

        /// <summary>
        /// Start the token cache.
        /// </summary>
        Task Start();

        /// <summary>
        /// Start the token cache.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task Start(CancellationToken cancellationToken);

        /// <summary>
        /// Stop the token cache.
        /// </summary>
        Task Stop();

        /// <summary>
        /// Gets the value of a claim from the current token.
        /// </summary>
        string GetClaimValue(string key);

        /// <summary>
        /// Gets the user name.
        /// </summary>
        string UserName { get; }
    }
}
