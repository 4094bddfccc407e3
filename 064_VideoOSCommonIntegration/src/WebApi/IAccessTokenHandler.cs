using System.Net.Http;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Represents access token handler.
    /// </summary>
    public interface IAccessTokenHandler
    {
        /// <summary>
        /// Populates authorization header asynchronously.
        /// </summary>
        /// <param name="httpRequestMessage">HTTP request message instance.</param>
        /// <returns>Task.</returns>
        Task PopulateAuthorizationHeaderAsync(HttpRequestMessage httpRequestMessage);

        /// <summary>
        /// Restarts handler asynchronously.
        /// </summary>
        /// <returns>Task.</returns>
        Task RestartAsync();
    }
}
