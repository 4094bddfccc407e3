using System;
using System.ServiceModel;
using System.Xml;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// The manager for the ManagementDataCollector web service.
    /// </summary>
    public class ManagementDataCollectorServiceManager : WebServiceManagerBase<ManagementDataCollectorServiceClient, IDataCollection>
    {
        /// <summary>
        /// The scheme of this address decides whether transport security is used.
        /// </summary>
        private readonly Uri _serviceUrl;
        private readonly IBearerTokenEndpointBehaviorProvider _bearerTokenEndpointBehaviorProvider;
        private readonly TimeSpan _timeout;
        /// <summary>
        /// There is one lock per manager, so calls are serialized only among users of the same
        /// instance.
        /// </summary>
        private readonly object _locker;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementDataCollectorServiceManager"/> class.
        /// </summary>
        /// <param name="managementServerAddress">The management server address.</param>
        /// <param name="bearerTokenEndpointBehaviorProvider"></param>
        public ManagementDataCollectorServiceManager(Uri managementServerAddress, IBearerTokenEndpointBehaviorProvider bearerTokenEndpointBehaviorProvider)
            : this(managementServerAddress, bearerTokenEndpointBehaviorProvider, TimeSpan.FromMinutes(10))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementDataCollectorServiceManager"/> class.
        /// </summary>
        /// <param name="managementServerAddress">The management server address.</param>
        /// <param name="bearerTokenEndpointBehaviorProvider"></param>
        /// <param name="timeout"></param>
        public ManagementDataCollectorServiceManager(Uri managementServerAddress, IBearerTokenEndpointBehaviorProvider bearerTokenEndpointBehaviorProvider, TimeSpan timeout)
        {
            _serviceUrl = managementServerAddress;
            _bearerTokenEndpointBehaviorProvider = bearerTokenEndpointBehaviorProvider;
            _timeout = timeout;
            _locker = new object();
        }

       
        /// <summary>
        /// This method will creates the object client to use. This should be implemented by the inherited class.
        /// </summary>
        /// <returns>
        /// Specific instance for the client.
        /// </returns>
        protected override ManagementDataCollectorServiceClient CreateClientObject()
        {
            // BasicHttpBinding carries no Windows message security, unlike CreateDefaultBinding;
            // authentication comes only from the bearer token behavior, when one is supplied.
            var binding = new BasicHttpBinding();

            if (_serviceUrl.Scheme == Uri.UriSchemeHttps)
            {
                binding.Security.Mode = BasicHttpSecurityMode.Transport;
            }
            else
            {
                binding.Security.Mode = BasicHttpSecurityMode.None;
            }

            // No HTTP-level credentials are sent in either mode.
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            // This needs to be sufficient to ensure arbitrary large messages are being send from the dataCollectors
            // Also, messages on the way back from the data collector might be large in some situations.
            binding.MaxBufferPoolSize = 512 * 1024;
            // Received messages may be up to Int32.MaxValue bytes (about 2 GB). The buffer pool is
            // capped at 512 * 1024 = 524288 bytes.
            binding.MaxReceivedMessageSize = Int32.MaxValue;
            binding.BypassProxyOnLocal = false;
            binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            binding.MessageEncoding = WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            binding.UseDefaultWebProxy = true;
            binding.AllowCookies = false;
            // Max quotas lift the array, string and depth limits, so large counter arrays can be
            // deserialized.
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            // The open timeout is fixed at ten minutes; only send, receive and close follow the
            // configured timeout.
            binding.OpenTimeout = TimeSpan.FromMinutes(10);
            binding.ReceiveTimeout = _timeout;
            binding.SendTimeout = _timeout;
            binding.CloseTimeout = _timeout;

            var endPointAddress = new EndpointAddress(_serviceUrl);

            var client = new ManagementDataCollectorServiceClient(binding, endPointAddress);

            // With a null provider, no token behavior is added and requests go out
            // unauthenticated.
            if (_bearerTokenEndpointBehaviorProvider != null)
            {
                _bearerTokenEndpointBehaviorProvider.AddBearerTokenBehavior(client.Endpoint);
            }

            return client;
        }

        /// <summary>
        /// Wrapper for call with retry making the call thread safe.
        /// </summary>
        /// <param name="call">The actual method being called.</param>
        /// <param name="exceptionTraceCall">The exception trace call.</param>
        public void CallWithRetryLock(Action<ManagementDataCollectorServiceClient> call, Action exceptionTraceCall)
        {
            // The lock covers the whole retry, including the reconnect, so one thread cannot close
            // or replace Instance while another thread's call is using it.
            lock (_locker)
            {
                CallWithRetry(call, exceptionTraceCall);
            }
        }

        /// <summary>
        /// Wrapper for call with retry making the call thread safe.
        /// </summary>
        /// <typeparam name="TResult">Type of the result from the call.</typeparam>
        /// <param name="call">The actual method being called.</param>
        /// <param name="exceptionTraceCall">The exception trace call.</param>
        public TResult CallWithRetryLock<TResult>(Func<ManagementDataCollectorServiceClient, TResult> call, Action exceptionTraceCall)
        {
            lock (_locker)
            {
                return CallWithRetry(call, exceptionTraceCall);
            }
        }
    }
}
