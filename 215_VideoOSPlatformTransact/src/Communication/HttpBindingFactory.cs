/*
 * Builds the WCF HTTP bindings for the transact service: a BasicHttpBinding and a WSHttpBinding,
 * each with message size, buffer and reader quota limits raised to one shared constant. The
 * WcfClientWrapper constructor asks for the basic binding when it authenticates by token and for
 * the WS binding when it sends Windows credentials. In both cases it passes whether the registered
 * service address is HTTPS. The class keeps no state, so one instance can build any number of
 * bindings.
 */
using System.ServiceModel;

namespace VideoOS.Platform.Transact.Communication
{
    public class HttpBindingFactory : IHttpBindingFactory
    {
        // using the same message buffer size as 3party integrations in the PRIBEZO.
        private const int MessageBufferSize = 500000000;

        public BasicHttpBinding CreateBasicHttpBinding(bool isHttps)
        {
            // MaxBufferSize is set to the same value as MaxReceivedMessageSize because WCF
            // requires the two to match in the default buffered transfer mode.
            var binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = MessageBufferSize,

                MaxBufferSize = MessageBufferSize,

                MaxBufferPoolSize = MessageBufferSize,

                ReaderQuotas =
                {
                    MaxArrayLength = MessageBufferSize,
                    MaxBytesPerRead = MessageBufferSize,
                    MaxNameTableCharCount = MessageBufferSize,
                    MaxDepth = MessageBufferSize,
                    MaxStringContentLength = MessageBufferSize
                }
            };

            // Plain HTTP keeps the binding's default security mode; only an HTTPS address switches
            // on transport security.
            if (isHttps)
            {
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            return binding;
        }

        public WSHttpBinding CreateWSHttpBinding(bool isHttps)
        {
            // The Security initializer below replaces the SecurityMode.Message passed here,
            // choosing the mode from isHttps. EstablishSecurityContext false secures each message
            // on its own, without a session, and NegotiateServiceCredential true lets the client
            // obtain the service credential by negotiation.
            return new WSHttpBinding(SecurityMode.Message)
            {
                MaxReceivedMessageSize = MessageBufferSize,

                MaxBufferPoolSize = MessageBufferSize,

                ReaderQuotas =
                {
                    MaxArrayLength = MessageBufferSize,
                    MaxBytesPerRead = MessageBufferSize,
                    MaxNameTableCharCount = MessageBufferSize,
                    MaxDepth = MessageBufferSize,
                    MaxStringContentLength = MessageBufferSize
                },

                Security =
                {
                    Mode = isHttps ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message,
                    Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.Windows,
                        ProxyCredentialType = HttpProxyCredentialType.None,
                    },

                    Message =
                    {
                        ClientCredentialType = MessageCredentialType.Windows,
                        EstablishSecurityContext = false,
                        NegotiateServiceCredential = true
                   }
                }
            };
        }
    }
}
