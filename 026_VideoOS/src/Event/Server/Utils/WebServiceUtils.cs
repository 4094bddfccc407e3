/*
 * Builds WCF bindings and service behaviours with shared settings. Both WS and basic HTTP bindings
 * get the message size, buffer pool and every reader quota raised to one 500000000 limit, plus a
 * receive timeout chosen by the caller, through SetupCommonBinding overloads picked by binding
 * type. Throttling limits come from WebServiceSettings.ConcurrentConnections, and metadata is
 * published over HTTP GET. Callers create a binding and behaviours here and attach them to their
 * own ServiceHost.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using VideoOS.Event.Server.WebService;

namespace VideoOS.Event.Server.Utils
{
    using ServiceHost = System.ServiceModel.ServiceHost;
    internal class WebServiceUtils
    {
        /// <summary>
        /// One ceiling serves settings counted in bytes, in characters and in nesting levels.
        /// MaxDepth also receives it, so XML nesting depth is effectively unlimited.
        /// </summary>
        private const int MESSAGE_BUFFER_SIZE = 500000000;   //500MB
        /// <summary>
        /// Instances may reach twice the limit applied to concurrent calls and sessions.
        /// </summary>
        private const int MAX_CONCURRENT_INSTANCES_MULTIPLIER = 2;

        public static WSHttpBinding CreateWSHttpBinding(SecurityMode securityMode, System.TimeSpan receiveTimeout)
        {
            var wsHttpBinding = new WSHttpBinding(securityMode);
            // Only Message security gets Windows client credentials, service credential
            // negotiation and no security context session, so each message is secured on its own.
            // Other modes keep the WSHttpBinding defaults.
            if (securityMode == SecurityMode.Message)
            {
                wsHttpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                wsHttpBinding.Security.Message.NegotiateServiceCredential = true;
                wsHttpBinding.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.Default;
                wsHttpBinding.Security.Message.EstablishSecurityContext = false;
            }

            SetupCommonBinding(wsHttpBinding, receiveTimeout);

            return wsHttpBinding;
        }

        /// <summary>
        /// Unlike the first overload, this sets the client credential type for every security mode
        /// and leaves the other message security settings at their defaults; the parameter named
        /// certificate carries whichever credential type is passed.
        /// </summary>
        internal static WSHttpBinding CreateWSHttpBinding(SecurityMode securityMode, System.TimeSpan receiveTimeout, MessageCredentialType certificate)
        {
            var wsHttpBinding = new WSHttpBinding(securityMode);
            wsHttpBinding.Security.Message.ClientCredentialType = certificate;
            SetupCommonBinding(wsHttpBinding, receiveTimeout);
            return wsHttpBinding;
        }

        private static void SetupCommonBinding(WSHttpBinding wsHttpBinding, System.TimeSpan receiveTimeout)
        {
            wsHttpBinding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.MaxBufferPoolSize = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            wsHttpBinding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;
            // ReceiveTimeout bounds how long the channel stays idle waiting for the next message
            // before it is torn down.
            wsHttpBinding.ReceiveTimeout = receiveTimeout;
        }

        public static BasicHttpBinding CreateBasicHttpBinding(System.TimeSpan receiveTimeout)
        {
            var basicHttpBinding = new BasicHttpBinding();
            SetupCommonBinding(basicHttpBinding, receiveTimeout);
            return basicHttpBinding;
        }

        private static void SetupCommonBinding(BasicHttpBinding basicHttpBinding, System.TimeSpan receiveTimeout)
        {
            basicHttpBinding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            // BasicHttpBinding also exposes MaxBufferSize. It is kept equal to
            // MaxReceivedMessageSize, as WCF requires in buffered transfer mode.
            basicHttpBinding.MaxBufferSize = MESSAGE_BUFFER_SIZE;
            basicHttpBinding.MaxBufferPoolSize = MESSAGE_BUFFER_SIZE;
            basicHttpBinding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            basicHttpBinding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            basicHttpBinding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            basicHttpBinding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;
            basicHttpBinding.ReceiveTimeout = receiveTimeout;
        }

        public static ServiceThrottlingBehavior CreateServiceThrottlingBehavior()
        {
            var serviceThrottlingBehavior = new ServiceThrottlingBehavior();
            serviceThrottlingBehavior.MaxConcurrentCalls = WebServiceSettings.ConcurrentConnections;
            serviceThrottlingBehavior.MaxConcurrentSessions = WebServiceSettings.ConcurrentConnections;
            // Example: with 100 concurrent connections, calls and sessions are each capped at 100
            // and instances at 200.
            serviceThrottlingBehavior.MaxConcurrentInstances = WebServiceSettings.ConcurrentConnections * MAX_CONCURRENT_INSTANCES_MULTIPLIER;
            return serviceThrottlingBehavior;
        }

        public static ServiceMetadataBehavior CreateServiceMetadataBehavior()
        {
            var serviceMetadataBehavior = new ServiceMetadataBehavior();
            // Metadata (WSDL) becomes available by HTTP GET at the host's HTTP base address.
            serviceMetadataBehavior.HttpGetEnabled = true;
            return serviceMetadataBehavior;
        }

        public static void SetAddressFilterModeToPrefix(ServiceHost serviceHost)
        {
            // Looks up the ServiceBehaviorAttribute already in the host description. Prefix mode
            // then accepts messages whose To address has the endpoint address as a prefix, instead
            // of requiring an exact match.
            var behaviorAttribute = serviceHost.Description.Behaviors.Find<ServiceBehaviorAttribute>();
            if (behaviorAttribute == null)
            {
                behaviorAttribute = new ServiceBehaviorAttribute();
            }
            
            behaviorAttribute.AddressFilterMode = AddressFilterMode.Prefix;
        }
    }
}
