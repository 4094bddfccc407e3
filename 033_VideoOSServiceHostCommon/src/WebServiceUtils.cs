/*
 * Builds WCF bindings, throttling and metadata behaviours from IWebServiceSettings and a size
 * limit given by the caller. Every binding passes through a SetupCommonBinding overload, which
 * sets the receive timeout and gives every size quota the same maxMessageSize. WS bindings in
 * Message or TransportWithMessageCredential mode get Windows credentials, or the caller's
 * credential type through the second overload.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using VideoOS.Utilities.Validation;

namespace VideoOS.ServiceHost.Common                          
{
    /// <summary>
    /// Used to create WS http bindings and service throttling, metadata behaviours.
    /// </summary>
    public sealed class WebServiceUtils: IWebServiceUtils
    {
        /// <summary>
        /// Only the connection limit is read from this. The timeout arrives with each call.
        /// </summary>
        private readonly IWebServiceSettings _webServiceSettings;
        /// <summary>
        /// Instances are connections times this value, so 50 connections allow 100 instances.
        /// </summary>
        private const int MAX_CONCURRENT_INSTANCES_MULTIPLIER = 2;
        /// <summary>
        /// 524288000 bytes is 500 × 1024 × 1024. IWebServiceUtils uses the same value as its
        /// default.
        /// </summary>
        internal const int DEFAULT_MAX_MESSAGE_SIZE = 524288000; 

        public WebServiceUtils(IWebServiceSettings webServiceSettings)
        {
            webServiceSettings.NullCheck(nameof(webServiceSettings), ".ctor");
            _webServiceSettings = webServiceSettings;
        }

        /// <summary>
        /// Creates a WSHttpBinding for internal use where this is between systems managed by us.
        /// </summary>
        /// <param name="securityMode">The web service security mode(type of encryption)</param>
        /// <param name="encoding">The web services message encoding (utf8: text, xml: mtom)</param>
        /// <param name="maxMessageSize">The maximum size of a message. Default maximum is set to 500 mb for Management Server.</param>
        /// <returns>A WSHttpBinding with the correct service mode values</returns>
        public WSHttpBinding CreateWSHttpBinding(SecurityMode securityMode, TimeSpan receiveTimeout, WSMessageEncoding encoding, int maxMessageSize = DEFAULT_MAX_MESSAGE_SIZE)
        {
            // The encoding is set before the shared quotas, and those quotas apply the same way to
            // Text and Mtom.
            var wsHttpBinding = new WSHttpBinding(securityMode)
            {
                MessageEncoding = encoding
            };
            SetupCommonBinding(wsHttpBinding, receiveTimeout, maxMessageSize);

            // None and Transport modes skip this block, which leaves the message settings at WCF
            // defaults.
            if (securityMode == SecurityMode.Message || securityMode == SecurityMode.TransportWithMessageCredential)
            {
                wsHttpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                wsHttpBinding.Security.Message.NegotiateServiceCredential = true;
                wsHttpBinding.Security.Message.AlgorithmSuite = SecurityAlgorithmSuite.Default;
                // With EstablishSecurityContext false there is no secure session, so each message
                // is secured on its own.
                wsHttpBinding.Security.Message.EstablishSecurityContext = false;
            }
            return wsHttpBinding;
        }

        public WSHttpBinding CreateWSHttpBinding(SecurityMode securityMode, TimeSpan receiveTimeout,
            MessageCredentialType encoding, int maxMessageSize = DEFAULT_MAX_MESSAGE_SIZE)
        {
            // The parameter named encoding holds the client credential type. It is applied
            // whatever the security mode, and no other message security setting is changed.
            var wsHttpBinding = new WSHttpBinding(securityMode);
            SetupCommonBinding(wsHttpBinding, receiveTimeout,maxMessageSize);
            
            wsHttpBinding.Security.Message.ClientCredentialType = encoding;
            return wsHttpBinding;
        }

        public BasicHttpBinding CreateBasicHttpBinding(TimeSpan receiveTimeout,
            int maxMessageSize = DEFAULT_MAX_MESSAGE_SIZE)
        {
            // Security defaults to None. Callers that need HTTPS change the security mode
            // afterwards, as ServerHostCreator does.
            var basicHttpBinding = new BasicHttpBinding();
            SetupCommonBinding(basicHttpBinding, receiveTimeout, maxMessageSize);
            return basicHttpBinding;
        }

        public ServiceThrottlingBehavior CreateServiceThrottlingBehavior()
        {
            // For example, ConcurrentConnections of 100 gives 100 concurrent calls, 100 sessions
            // and 200 instances.
            return new ServiceThrottlingBehavior
            {
                MaxConcurrentCalls = _webServiceSettings.ConcurrentConnections,
                MaxConcurrentSessions = _webServiceSettings.ConcurrentConnections,
                MaxConcurrentInstances = _webServiceSettings.ConcurrentConnections * MAX_CONCURRENT_INSTANCES_MULTIPLIER
            };
        }

        /// <summary>
        /// Exactly one of HTTP get or HTTPS get is enabled: HTTPS for Transport and
        /// TransportWithMessageCredential, and HTTP for None and Message.
        /// </summary>
        public ServiceMetadataBehavior CreateServiceMetadataBehavior(SecurityMode securityMode)
        {
            return new ServiceMetadataBehavior
            {
                HttpGetEnabled = (securityMode != SecurityMode.Transport)
                                   && (securityMode != SecurityMode.TransportWithMessageCredential),
                HttpsGetEnabled = (securityMode == SecurityMode.Transport
                                   || securityMode == SecurityMode.TransportWithMessageCredential)
            };
        }

        /// <summary>
        /// The flag means https: true enables only HTTPS get and false only HTTP get.
        /// ServerHostCreator passes HasCertificate here.
        /// </summary>
        public ServiceMetadataBehavior CreateServiceMetadataBehavior(bool securityMode)
        {
            return new ServiceMetadataBehavior
            {
                HttpGetEnabled = !securityMode,
                HttpsGetEnabled = securityMode
            };
        }

        /// <summary>
        /// Every reader quota, including MaxDepth, gets the same maxMessageSize, so the default
        /// also sets a depth of 524288000. The int widens for the long size properties.
        /// </summary>
        private static void SetupCommonBinding(WSHttpBinding wsHttpBinding, TimeSpan receiveTimeout, int maxMessageSize)
        {
            wsHttpBinding.MaxReceivedMessageSize = maxMessageSize;
            wsHttpBinding.MaxBufferPoolSize = maxMessageSize;
            wsHttpBinding.ReaderQuotas.MaxArrayLength = maxMessageSize;
            wsHttpBinding.ReaderQuotas.MaxBytesPerRead = maxMessageSize;
            wsHttpBinding.ReaderQuotas.MaxNameTableCharCount = maxMessageSize;
            wsHttpBinding.ReaderQuotas.MaxDepth = maxMessageSize;
            wsHttpBinding.ReaderQuotas.MaxStringContentLength = maxMessageSize;
            wsHttpBinding.ReceiveTimeout = receiveTimeout;
        }

        /// <summary>
        /// Unlike the WS overload, this also sets MaxBufferSize, which buffered transfer requires
        /// to equal MaxReceivedMessageSize.
        /// </summary>
        private static void SetupCommonBinding(BasicHttpBinding basicHttpBinding, TimeSpan receiveTimeout, int maxMessageSize)
        {
            basicHttpBinding.MaxReceivedMessageSize = maxMessageSize;
            basicHttpBinding.MaxBufferSize = maxMessageSize;
            basicHttpBinding.MaxBufferPoolSize = maxMessageSize;
            basicHttpBinding.ReaderQuotas.MaxArrayLength = maxMessageSize;
            basicHttpBinding.ReaderQuotas.MaxBytesPerRead = maxMessageSize;
            basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = maxMessageSize;
            basicHttpBinding.ReaderQuotas.MaxDepth = maxMessageSize;
            basicHttpBinding.ReaderQuotas.MaxStringContentLength = maxMessageSize;
            basicHttpBinding.ReceiveTimeout = receiveTimeout;
        }
    }
}
