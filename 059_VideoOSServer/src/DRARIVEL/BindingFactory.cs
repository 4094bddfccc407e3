/*
 * Builds the WCF HTTP bindings used to reach the Event Server. Each variant starts from a plain
 * binding whose message size, buffer pool and reader quotas all share one large limit, then adds
 * security on top. The basic binding sends NTLM credentials over plain HTTP. The WS binding sends
 * Windows message credentials, with HTTPS transport security added when the caller asks for it.
 */
using System.ServiceModel;

namespace VideoOS.Server.DRARIVEL
{
    internal static class BindingFactory
    {
        /// <summary>
        /// 500,000,000 bytes is about 477 MB. The same number also caps reader depth and name-table
        /// characters, where it is a count rather than a size.
        /// </summary>
        private const int MESSAGE_BUFFER_SIZE = 500000000;
        public static BasicHttpBinding CreateBasicHttpBindingCredentials()
        {
            var binding = CreateBasicHttpBindingPlain();
            // TransportCredentialOnly sends the NTLM credentials over plain HTTP without
            // encrypting or signing the messages.
            binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;
            return binding;
        }

        private static BasicHttpBinding CreateBasicHttpBindingPlain()
        {
            // In buffered mode, BasicHttpBinding requires MaxBufferSize to equal
            // MaxReceivedMessageSize, so both take the same value.
            var binding = new BasicHttpBinding {MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE, MaxBufferSize = MESSAGE_BUFFER_SIZE, MaxBufferPoolSize = MESSAGE_BUFFER_SIZE};
            binding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;
            return binding;
        }

        public static WSHttpBinding CreateWSHttpBindingCredentials()
        {
            var wsHttpBinding = CreateWSHttpBindingPlain();
            wsHttpBinding.Security.Mode = SecurityMode.Message;
            wsHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
            wsHttpBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            wsHttpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            // With no established security context, each message carries its own Windows
            // authentication instead of a session token. NegotiateServiceCredential lets the
            // client obtain the service credential by negotiation rather than needing it up front.
            wsHttpBinding.Security.Message.EstablishSecurityContext = false;
            wsHttpBinding.Security.Message.NegotiateServiceCredential = true;
            return wsHttpBinding;
        }
        
        public static WSHttpBinding CreateWSHttpBindingCredentials(bool isHttps)
        {
            var wsHttpBinding = CreateWSHttpBindingPlain();
            // HTTPS addresses secure the transport and still send Windows credentials in the
            // message. Plain HTTP relies on message security alone, as the parameterless overload
            // always does.
            wsHttpBinding.Security.Mode = isHttps ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message;
            wsHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
            wsHttpBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            wsHttpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
            wsHttpBinding.Security.Message.EstablishSecurityContext = false;
            wsHttpBinding.Security.Message.NegotiateServiceCredential = true;
            return wsHttpBinding;
        }

        public static WSHttpBinding CreateWSHttpBindingPlain()
        {
            // Starts without security; the credential variants overwrite Security.Mode after the
            // quotas are set.
            var wsHttpBinding = new WSHttpBinding(SecurityMode.None);
            wsHttpBinding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.MaxBufferPoolSize = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;

            return wsHttpBinding;
        }
    }
}
