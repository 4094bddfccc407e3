using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading.Tasks;
using VideoOS.Platform.Login;
using VideoOS.Platform.Transact.Communication;
using VideoOS.Platform.Transact.Services.Extensions;
using VideoOS.Platform.Transact.Services.Exceptions;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Transact.Services.Internal
{
    /// <summary>
    /// Client wrapper: Encapsulates a WCF client and recreates it when it is no longer usable.
    /// </summary>
    /// <typeparam name="TClient">The type of the wcf client.</typeparam>
    /// <typeparam name="TChannel">The type of the service channel.</typeparam>
    public class WcfClientWrapper<TClient, TChannel> where TClient : ClientBase<TChannel>
                                                     where TChannel : class
    {
        /// <summary>
        /// Supplied by the caller; it is invoked again every time a new client is needed.
        /// </summary>
        private readonly Func<Binding, EndpointAddress, TClient> _wcfClientFactory;

        /// <summary>
        /// Represents the maximum item limit within a serialized message from the wcf client for the transact service.
        /// </summary>
        private const int MaxItems = 1000000;
        /// <summary>
        /// Replaced whenever it is missing, closing, closed or faulted; every read and write
        /// happens under _clientLock.
        /// </summary>
        private TClient _client;
        private readonly object _clientLock = new object();
        private readonly Binding _binding;
        private readonly EndpointAddress _endpoint;
        private readonly ServerId _serverId;

        /// <summary>
        /// Set once in the constructor and decides the binding, the endpoint, the credentials and
        /// whether a token is passed to operations.
        /// </summary>
        private readonly bool _useToken;
        private readonly LoginSettings _loginSettings;
        private IHttpBindingFactory _httpBindingFactory;

        /// <summary>
        /// Read fresh from the login cache on every call so that a renewed token is picked up.
        /// Without token login it is always empty.
        /// </summary>
        private string Token
        {
            get
            {
                if (!_useToken)
                {
                    return string.Empty;
                }

                return LoginSettingsCache.GetLoginSettings(_serverId).Token;
            }
        }

        /// <summary>
        /// Returns a usable client and builds a new one when the current one can no longer carry
        /// calls. Credentials and the object graph limit have to be set here, on each new client,
        /// before it opens.
        /// </summary>
        private TClient Client
        {
            get
            {
                lock (_clientLock)
                {
                    if (_client == null ||
                        _client.State == CommunicationState.Closed ||
                        _client.State == CommunicationState.Closing ||
                        _client.State == CommunicationState.Faulted)
                    {
                        _client = _wcfClientFactory(_binding, _endpoint);

                        if (!_useToken)
                        {
                            // Windows login cannot carry an OAuth identity, so creating the client
                            // fails outright.
                            if (_loginSettings.IsOAuthIdentity)
                            {
                                // Currently, there's no support in DRARIVEL for that.
                                throw new NotImplementedException("Transact: WcfClientWrapper missing oauth support");
                            }
                            _client.ClientCredentials.Windows.ClientCredential = _loginSettings.NetworkCredential;
                        }

                        // Raises the serializer item limit on every operation so large line lists
                        // are not rejected while they are read.
                        foreach (var op in _client.Endpoint.Contract.Operations)
                        {
                            DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() 
                                as DataContractSerializerOperationBehavior;
                            if (dataContractBehavior != null)
                            {
                                dataContractBehavior.MaxItemsInObjectGraph = MaxItems;
                            }
                        }
                    }

                    return _client;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WcfClientWrapper{TClient,TChannel}" /> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="servicePathCredentials">Service path for credentials (Basic or Windows).</param>
        /// <param name="servicePathToken">The service path token (Token, RecorderServices).</param>
        /// <param name="wcfClientFactory">The WCF client factory.</param>
        /// <param name="httpBindingFactory">Holds the basic and ws http binding.</param>
        /// <exception cref="TransactServiceException"></exception>
        public WcfClientWrapper(ServerId serverId,
            string servicePathCredentials,
            string servicePathToken,
            Func<Binding, EndpointAddress, TClient> wcfClientFactory,
            IHttpBindingFactory httpBindingFactory)
        {
            // Validation failures surface as TransactServiceException, the same type callers
            // already catch from service calls.
            if (serverId == null)
            {
                throw new TransactServiceException("serverId==null passed to WcfClientWrapper");
            }

            _serverId = serverId;

            if (httpBindingFactory == null)
            {
                throw new TransactServiceException("Argument null for httpBindingFactory");
            }
            
            _httpBindingFactory = httpBindingFactory;
            _wcfClientFactory = wcfClientFactory;

            // The service address comes first, because its scheme decides which binding is built
            // below.
            var addr = GetAddressFrom(_serverId);
            _loginSettings = LoginSettingsCache.GetLoginSettings(_serverId);
            if (_loginSettings == null)
            {
                throw new TransactServiceException(string.Format(CultureInfo.InvariantCulture, "Failed to get login settings for server {0}:{1} ({2}).",
                    serverId.ServerHostname, serverId.Serverport, serverId.Id));
            }

            // Token login is used unless the server type is "XPCO" with a Windows user. Basic and
            // OAuth users always use tokens.
            _useToken = (_serverId.ServerType != "XPCO") || _loginSettings.IsBasicUser || _loginSettings.IsOAuthIdentity;
            if (_useToken)
            {
                _binding = _httpBindingFactory.CreateBasicHttpBinding(addr.IsHttps());
                var relative = new Uri(servicePathToken, UriKind.Relative);
                _endpoint = new EndpointAddress(new Uri(addr, relative));
            }
            else
            {
                // Windows login needs an SPN identity on the endpoint so that Kerberos can
                // authenticate the service.
                _binding = _httpBindingFactory.CreateWSHttpBinding(addr.IsHttps());
                var relative = new Uri(servicePathCredentials, UriKind.Relative);
                var endpointAddress = new Uri(addr, relative);
                var spn = SpnFactory.GetSpn(endpointAddress);
                _endpoint = new EndpointAddress(endpointAddress, EndpointIdentity.CreateSpnIdentity(spn));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WcfClientWrapper{TClient,TChannel}" /> class.
        /// Constructor is obsolete since spnName isn't used anymore - use other constructor
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="spnName">Name of the Spn.</param>
        /// <param name="servicePathCredentials">Service path for credentials (Basic or Windows).</param>
        /// <param name="servicePathToken">The service path token (Token, RecorderServices).</param>
        /// <param name="wcfClientFactory">The WCF client factory.</param>
        /// <exception cref="TransactServiceException"></exception>
        [Obsolete("Constructor is obsolete since spnName isn't used anymore - use other constructor")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "spnName", Justification = "Method is obsolete - only here for backward compatability")]
        public WcfClientWrapper(ServerId serverId, string spnName, string servicePathCredentials, string servicePathToken, Func<Binding, EndpointAddress, TClient> wcfClientFactory) 
            : this(serverId, servicePathCredentials, servicePathToken, wcfClientFactory, new HttpBindingFactory())
        {
        }

        /// <summary>
        /// Takes the first URI of the first registered service entry. An empty registration, or a
        /// failed lookup, becomes a TransactServiceException.
        /// </summary>
        private static Uri GetAddressFrom(ServerId serverId)
        {
            try
            {
                var uriInfos = Configuration.Instance.GetRegisteredServiceUriInfo(
                    Configuration.MAPServiceId,
                    serverId);

                if (uriInfos.Count < 1 || uriInfos[0].UriArray.Count < 1)
                {
                    throw new TransactServiceException(string.Format(
                        CultureInfo.InvariantCulture,
                        "Event server not registered on {0}:{1} ({2}).",
                        serverId.ServerHostname, serverId.Serverport, serverId.Id));
                }

                return new Uri(uriInfos[0].UriArray[0]);
            }
            catch (CommunicationDRARIVELException ex)
            {
                throw new TransactServiceException(string.Format(
                    CultureInfo.InvariantCulture,
                    "Failed to get registered event server on {0}:{1} ({2}). See inner exception for details.",
                    serverId.ServerHostname, serverId.Serverport, serverId.Id), ex);
            }
        }

        /// <summary>
        /// Releases all resources.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Close()
        {
            // Locked so that it cannot race with Client replacing the instance.
            lock (_clientLock)
            {
                // Close the TCP connection and reuse the connection when called the next time.
                if (_client != null &&
                    _client.State != CommunicationState.Closed &&
                    _client.State != CommunicationState.Closing)
                {
                    try
                    {
                        // Close can throw on a faulted channel; Abort then releases it without a
                        // graceful shutdown.
                        _client.Close();
                    }
                    catch (Exception)
                    {
                        _client.Abort();
                    }

                    // Cleared so that the next access to Client builds a new instance.
                    _client = null;
                }
            }
        }

        /// <summary>
        /// Calls the specified service operation, and if the service call fails with
        /// a communication exception the operation is retried with a new channel.
        /// </summary>
        /// <typeparam name="TResult">The result of the operation.</typeparam>
        /// <param name="operation">The operation to call.</param>
        /// <returns></returns>
        public async Task<TResult> CallWithRetryAsync<TResult>(Func<TClient, string, Task<TResult>> operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }

            // Allows exactly one retry, and only after a CommunicationException; for example, a
            // dropped connection fails the first attempt and the second attempt runs on a fresh
            // client.
            bool retry = true;
            while (true)
            {
                try
                {
                    // Client and Token are read again on each attempt, so a retry uses the
                    // replacement client.
                    return await operation(Client, Token).ConfigureAwait(false);
                }       
                catch (TimeoutException ex)
                {
                    throw new TransactServiceException(ex.Message, ex);
                }
                catch (FaultException ex)
                {
                    throw new TransactServiceException(ex.Message, ex);
                }
                catch (ProtocolException ex)
                {
                    throw new TransactServiceException(ex.Message, ex);
                }
                catch (EndpointNotFoundException ex)
                {
                    throw new TransactServiceException(ex.Message, ex);
                }
                catch (CommunicationException ex)
                {
                    if (!retry)
                    {
                        throw new TransactServiceException(ex.Message, ex);
                    }
                }
                catch (Exception ex)
                {
                    // catch all other exceptions and wrap them for consumers to catch.
                    throw new TransactServiceException(ex.Message, ex);
                }
                finally
                {
                    // Runs after every attempt, so a faulted client is dropped before the retry
                    // and before the next call.
                    AbortIfFailed();
                }

                // Reached only when a CommunicationException was swallowed, so the loop runs one
                // more attempt.
                retry = false;
            }
        }

        /// <summary>
        /// Discards a faulted client so that the next Client access builds a new one.
        /// </summary>
        private void AbortIfFailed()
        {
            lock (_clientLock)
            {
                if (_client != null && (_client.State == CommunicationState.Faulted))
                {
                    _client.Abort();
                    _client = null;
                }
            }
        }
    }
}
