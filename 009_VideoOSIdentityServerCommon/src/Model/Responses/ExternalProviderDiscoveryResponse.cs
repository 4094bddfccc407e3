using Newtonsoft.Json;
using System;
using System.Net;

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// External provider discovery response for OpenIdClient
    /// </summary>
    public class ExternalProviderDiscoveryResponse : DiscoveryResponseBase
    {
        /// <summary>
        /// List of configured external providers.
        /// </summary>
        public ExternalProviderModel[] ExternalProviders { get; }

        /// <summary>
        /// On error, ExternalProviders stays null rather than empty, so callers must check IsError
        /// before using it.
        /// </summary>
        public ExternalProviderDiscoveryResponse(HttpStatusCode statusCode, string reason) : base(statusCode, reason)
        {

        }

        public ExternalProviderDiscoveryResponse(Exception exception, string reason) : base(exception, reason)
        {
        }

        public ExternalProviderDiscoveryResponse(string reason, DiscoveryResponseBase[] errorResponses) : base(reason, errorResponses)
        {
        }

        // Constructor used when the response is good
        public ExternalProviderDiscoveryResponse(Uri identityProviderUri, string httpContent) : base(identityProviderUri, httpContent)
        {
            // A JSON null body gives a null array; a body that is not a JSON array throws out of
            // the constructor.
            ExternalProviders = JsonConvert.DeserializeObject<ExternalProviderModel[]>(httpContent);
        }
    }
}
