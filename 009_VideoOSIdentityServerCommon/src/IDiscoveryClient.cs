using System;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// Fetches the provider's discovery document. Dispose it after use.
    /// </summary>
    public interface IDiscoveryClient:IDisposable
    {
        /// <summary>
        /// Get the <see cref="DiscoveryResponse"/> containing information about the IDP or an error.
        /// </summary>
        /// <param name="cancellationToken">Used to cancel the request. Default is <see cref="CancellationToken.None"/></param>
        /// <returns><see cref="DiscoveryResponse"/></returns>
        /// <exception cref="ArgumentNullException">BaseAddress has not been set</exception>
        Task<DiscoveryResponse> GetAsync(CancellationToken cancellationToken = new CancellationToken());
    }
}
