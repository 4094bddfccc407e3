using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.GatewayService.Common.Token
{
    /// <summary>
    /// Interface for retrieving tokens, intended for use when communicating with VMS.
    /// </summary>
    public interface IVmsTokenProvider : IAsyncDisposable
    {
        /// <summary>
        /// Starts token retrieval, needed before tokens can be retrieved using method <see cref="GetTokenAsync" />.
        /// </summary>
        /// <returns>The corresponding task.</returns>
        Task Start();

        /// <summary>
        /// If the provider has been prestarted with <see cref="Start" /> this returns a awaitable task.
        /// </summary>
        /// <param name="waitForInitialization">Wait for provider to be fully initialized.</param>
        /// <returns>JWT token intended for use when communicating with VMS.</returns>
        Task<JwtSecurityToken> GetTokenAsync(bool waitForInitialization);

        /// <summary>
        /// Return token cache.
        /// </summary>
        /// <returns>current token cache.</returns>
        ITokenCache GetTokenCache();
    }
}
