using System.Threading.Tasks;

using VideoOS.IdentityServer.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to component handling tokens.
    /// </summary>
    internal interface IIdpTokenService
    {
        /// <summary>
        /// Request token from Identity provider based on username/password.
        /// </summary>
        /// <param name="username">The username to use.</param>
        /// <param name="password">The password to use.</param>
        Task<TokenResponse> ResourceOwnerAuthenticationAsync(string username, string password);
        
        /// <summary>
        /// Validate token against Identity provider.
        /// </summary>
        /// <param name="token">Id token to be validated.</param>
        /// <returns>The claims principal</returns>
        Task<System.Security.Claims.ClaimsPrincipal> ValidateTokenAsync(string token);
    }
}
