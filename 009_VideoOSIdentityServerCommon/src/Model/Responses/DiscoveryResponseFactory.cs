/*
 * Builds a DiscoveryResponse for each outcome of a discovery request: an HTTP status failure, an
 * exception, a successful body, or a summary of earlier failures. Each method forwards its
 * arguments to the matching constructor.
 */
using System;
using System.Net;

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// A factory to create the new DiscoveryResponse objects.
    /// </summary>
    /// <seealso cref="VideoOS.IdentityServer.Common.Model.Responses.IGenericDiscoveryResponseBaseFactory{VideoOS.IdentityServer.Common.Model.Responses.DiscoveryResponse}" />
    public class DiscoveryResponseFactory : IGenericDiscoveryResponseBaseFactory<DiscoveryResponse>
    {
        public DiscoveryResponse Create(HttpStatusCode statusCode, string reason)
        {
            return new DiscoveryResponse(statusCode, reason);
        }

        public DiscoveryResponse Create(Exception exception, string reason)
        {
            return new DiscoveryResponse(exception, reason);
        }

        /// <summary>
        /// The body is parsed in the constructor, so bad JSON or a missing server_version throws
        /// out of this call.
        /// </summary>
        public DiscoveryResponse Create(Uri identityProviderUri, string httpContent)
        {
            return new DiscoveryResponse(identityProviderUri, httpContent);
        }

        public DiscoveryResponse Create(string reason, DiscoveryResponse[] errorResponses)
        {
            return new DiscoveryResponse(reason, errorResponses);
        }
    }
}
