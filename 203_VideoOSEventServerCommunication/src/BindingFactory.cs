/*
 * Builds WCF HTTP bindings for the event server, each with every message size, buffer and reader
 * quota raised to one shared cap. The credentials builders start from the plain builders and
 * change only security settings, so every variant keeps the same size limits.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace VideoOS.EventServer.Communication
{
    public static class BindingFactory
    {
        /// <summary>
        /// Used as a byte count for message and buffer sizes and as a plain count for reader quotas
        /// such as MaxDepth, so one change here alters every returned binding.
        /// </summary>
        private const int MESSAGE_BUFFER_SIZE = 500000000;

        public static BasicHttpBinding CreateBasicHttpBindingCredentials()
        {
            var result = CreateBasicHttpBindingPlain();
            // TransportCredentialOnly has the caller authenticated with NTLM at the HTTP level
            // without requiring HTTPS.
            result.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
            result.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;

            return result;
        }

        public static BasicHttpBinding CreateBasicHttpBindingToken()
        {
            // Adds no security settings, so the result is configured exactly like the plain basic
            // binding.
            return CreateBasicHttpBindingPlain();
        }

        private static BasicHttpBinding CreateBasicHttpBindingPlain()
        {
            // MaxBufferSize is kept equal to MaxReceivedMessageSize because WCF rejects a buffered
            // BasicHttpBinding whose two values differ.
            return new BasicHttpBinding
            {
                MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE,
                MaxBufferSize = MESSAGE_BUFFER_SIZE,
                MaxBufferPoolSize = MESSAGE_BUFFER_SIZE,
                ReaderQuotas =
                {
                    MaxArrayLength = MESSAGE_BUFFER_SIZE,
                    MaxBytesPerRead = MESSAGE_BUFFER_SIZE,
                    MaxNameTableCharCount = MESSAGE_BUFFER_SIZE,
                    MaxDepth = MESSAGE_BUFFER_SIZE,
                    MaxStringContentLength = MESSAGE_BUFFER_SIZE
                }
            };
        }

        public static WSHttpBinding CreateWSHttpBindingCredentials()
        {
            var result = CreateWSHttpBindingPlain();
            result.Security.Mode = SecurityMode.Message;
            result.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
            result.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            result.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            // Each message is authenticated on its own with Windows credentials rather than
            // through an established security session, and NegotiateServiceCredential lets the
            // client obtain the service credential by negotiation.
            result.Security.Message.EstablishSecurityContext = false;
            result.Security.Message.NegotiateServiceCredential = true;
            
            return result;
        }

        public static WSHttpBinding CreateWSHttpBindingPlain()
        {
            // WSHttpBinding has no MaxBufferSize, so only the received-message size, the pool size
            // and the reader quotas are raised.
            return new WSHttpBinding(SecurityMode.None)
            {
                MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE,
                MaxBufferPoolSize = MESSAGE_BUFFER_SIZE,
                ReaderQuotas =
                {
                    MaxArrayLength = MESSAGE_BUFFER_SIZE,
                    MaxBytesPerRead = MESSAGE_BUFFER_SIZE,
                    MaxNameTableCharCount = MESSAGE_BUFFER_SIZE,
                    MaxDepth = MESSAGE_BUFFER_SIZE,
                    MaxStringContentLength = MESSAGE_BUFFER_SIZE
                }
            };
        }
    }
}
