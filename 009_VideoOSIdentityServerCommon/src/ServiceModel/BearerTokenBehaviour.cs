using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.IdentityServer.Common.ServiceModel
{
    /// <summary>
    /// Adds a Bearer Authorization header to outgoing WCF service calls.
    /// </summary>
    public class BearerTokenBehaviour : IEndpointBehavior
    {
        private readonly ITokenCache _tokenCache;

        /// <summary>
        /// Initializes an instance of <see cref="BearerTokenBehaviour"/>.
        /// </summary>
        /// <param name="tokenCache">The token cache.</param>
        public BearerTokenBehaviour(ITokenCache tokenCache)
        {
            _tokenCache = tokenCache;
        }

        /// <inheritdoc />
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <inheritdoc />
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // A null cache means no inspector is added, so calls go out without a bearer header.
            if (_tokenCache == null)
            {
                return;
            }

            var inspector = new BearerAuthorizationHeaderInspector(_tokenCache);

            // Added to the client runtime only; dispatch behaviour is left unchanged.
            // On .NET Framework MessageInspectors is the collection ClientMessageInspectors gives;
            // Mono, which runs the net48 build here, implements only MessageInspectors.
#if NETFRAMEWORK
            clientRuntime.MessageInspectors.Add(inspector);
#else
            clientRuntime.ClientMessageInspectors.Add(inspector);
#endif
        }

        /// <inheritdoc />
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        /// <inheritdoc />
        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
