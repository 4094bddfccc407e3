using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.GatewayService.Common.Token
{
    /// <summary>
    /// Resolves addresses of the VMS from whence tokens come and where they are used.
    /// </summary>
    public interface IVmsAddressResolver : IDisposable
    {
        /// <summary>
        /// Resolves the IDP address that is known by the services on this machine, e.g. from service registry or configured.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The IDP address known by Service Registry.</returns>
        Task<Uri> ResolveIdpAddressesAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Resolves the WebSocket address of the Api Gateway where 'EventServer' can be reached.
        /// </summary>
        /// <param name="identityToken">Token used to resolve address.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The address of Api Gateway where 'EventServer' can be reached.</returns>
        Task<Uri> ResolveEventServerWebSocketAddressAsync(JwtSecurityToken identityToken, CancellationToken cancellationToken);

        /// <summary>
        /// Resolves the address of the Api Gateway where 'EventServer' can be reached.
        /// </summary>
        /// <param name="identityToken">Token used to resolve address.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The address of Api Gateway where 'EventServer' can be reached.</returns>
        Task<Uri> ResolveEventServerAddressAsync(JwtSecurityToken identityToken, CancellationToken cancellationToken);
    }
}
