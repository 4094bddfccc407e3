using VideoOS.Management.Server.BusinessObjects.Filtering;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to ServerInformation.
    /// </summary>
    internal class ServerInformationProxy : IServerInformationProxy
    {
        /// <summary>
        /// Gets the server information.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>The server information.</returns>
        public ServerInformation GetServerInformation(IGeminiRequestContext requestContext)
        {
            // Takes no id and describes the server handling the request context.
            return ServerInformation.GetServerInformation(requestContext);
        }
    }
}
