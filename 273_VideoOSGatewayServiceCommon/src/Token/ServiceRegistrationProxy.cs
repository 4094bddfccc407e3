/*
 * WCF client for the service registration endpoint that authenticates with a JWT. The constructor
 * picks a BasicHttpBinding whose security follows the URI scheme and attaches an endpoint
 * behavior. When the channel is built, that behavior registers a message inspector that puts an
 * Authorization: Bearer header with the token's raw text on every outgoing request.
 * GetServicesAsync only forwards to the channel.
 */
using System.Net;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel;
using System.Xml;
using System.IdentityModel.Tokens.Jwt;

namespace VideoOS.GatewayService.Common.Token;

public class ServiceRegistrationProxy : ClientBase<IServiceRegistrationService>, IServiceRegistrationService
{
    /// <summary>
    /// An https URI gets transport (TLS) security; any other scheme, such as http, is sent with no
    /// security.
    /// </summary>
    public ServiceRegistrationProxy(Uri uri, JwtSecurityToken identityToken) : base(
        GetBinding(uri.Scheme == Uri.UriSchemeHttps),
        new EndpointAddress(uri))
    {
        Endpoint.EndpointBehaviors.Add(new AuthorizationHeaderBehavior(identityToken));
    }

    public Task<ServiceInfo[]> GetServicesAsync()
    {
        return Channel.GetServicesAsync();
    }

    private static Binding GetBinding(bool secure)
    {
        // Buffer size, message size and reader quotas are set to their maximums so that a long
        // service list is not rejected by the default limits.
        var binding = new BasicHttpBinding
        {
            MaxBufferSize = int.MaxValue,
            MaxReceivedMessageSize = int.MaxValue,
            ReaderQuotas = XmlDictionaryReaderQuotas.Max,
            Security = {Mode = secure? BasicHttpSecurityMode.Transport: BasicHttpSecurityMode.None}
        };
        return binding;
    }

    private sealed class AuthorizationHeaderBehavior : IEndpointBehavior
    {
        private readonly AddAuthorizationHeaderInspector _addAuthorizationHeaderInspector;

        public AuthorizationHeaderBehavior(JwtSecurityToken identityToken)
        {
            _addAuthorizationHeaderInspector = new AddAuthorizationHeaderInspector(identityToken);
        }

        public void ApplyClientBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.ClientMessageInspectors.Add(_addAuthorizationHeaderInspector);
        }

        public void AddBindingParameters(System.ServiceModel.Description.ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
        }

        public void Validate(System.ServiceModel.Description.ServiceEndpoint endpoint)
        {
        }

        private sealed class AddAuthorizationHeaderInspector : IClientMessageInspector
        {
            private readonly string _authorizationHeaderValue;

            public AddAuthorizationHeaderInspector(JwtSecurityToken identityToken)
            {
                // RawData is the token in its encoded form. The header value is built once here
                // and reused for every request.
                _authorizationHeaderValue = $"Bearer {identityToken.RawData}";
            }

            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                var httpRequestProperty = new HttpRequestMessageProperty();
                httpRequestProperty.Headers.Add(HttpRequestHeader.Authorization, _authorizationHeaderValue);

                // The header is added as the HTTP request message property, which the HTTP
                // transport turns into real request headers. Returning null passes no correlation
                // state to AfterReceiveReply, which does nothing.
                request.Properties.Add(HttpRequestMessageProperty.Name, httpRequestProperty);
                return null;
            }

            public void AfterReceiveReply(ref Message reply, object correlationState)
            {
            }
        }
    }
}
