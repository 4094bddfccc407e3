using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace VideoOS.Installer.Common.Utilities
{
    /// <summary>
    /// Builds the WCF bindings and addresses of the management server's OAuth endpoints, which the
    /// service client helpers derive from.
    /// </summary>
    internal class WcfServiceHelper
    {
        /// <summary>
        /// A basic HTTP binding, with transport security for https; the caller identifies itself
        /// with a bearer token, not with the binding's credentials.
        /// </summary>
        protected static Binding GetOAuthBinding(bool isHttps)
        {
            var binding = new BasicHttpBinding(isHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max,
            };
            return binding;
        }

        protected static EndpointAddress GetEndpointAddress(Uri endpointAddress)
        {
            return new EndpointAddress(endpointAddress);
        }

        /// <summary>
        /// Sends the access token as a bearer Authorization header with every call of the client.
        /// </summary>
        protected class AddTokenBehavior : IEndpointBehavior, IClientMessageInspector
        {
            private readonly string _accessToken;

            public AddTokenBehavior(string accessToken)
            {
                _accessToken = accessToken;
            }

            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
                clientRuntime.MessageInspectors.Add(this);
            }

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
            }

            public void Validate(ServiceEndpoint endpoint)
            {
            }

            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                if (!request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out object property))
                {
                    property = new HttpRequestMessageProperty();
                    request.Properties.Add(HttpRequestMessageProperty.Name, property);
                }
                ((HttpRequestMessageProperty)property).Headers[HttpRequestHeader.Authorization] = "Bearer " + _accessToken;
                return null;
            }

            public void AfterReceiveReply(ref Message reply, object correlationState)
            {
            }
        }
    }
}
