/*
 * Contract for a disposable cache of a JWT: refresh it with optional cancellation, check expiry,
 * start and stop its lifecycle, and read claims or the user name.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// Interface for a token cache
    /// </summary>
    public interface ITokenCache : IDisposable
    {
        Task<JwtSecurityToken> RefreshToken();

        Task<JwtSecurityToken> RefreshToken(CancellationToken cancellationToken);

        bool IsTokenExpired();

        Task Start();

        Task Start(CancellationToken cancellationToken);

        Task Stop();

        string GetClaimValue(String key);

        String UserName { get; }

    }
}
