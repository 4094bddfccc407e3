/*
 * Wraps a generated WCF client so callers can run service operations with one automatic retry and
 * get every failure of an attempt back as a ServiceFaultException. The constructor picks a
 * BasicHttpBinding for basic or OAuth logins and a WSHttpBinding with Windows credentials
 * otherwise. It stores the binding, endpoint and credential that the Client property reuses
 * whenever it has to build a new channel. Each CallWithRetry or CallWithRetryAsync form reads
 * Client and GetToken on every attempt. After a retryable failure, AbortIfFailed drops a faulted
 * client so the second attempt starts on a fresh one. Client, Close and AbortIfFailed all guard
 * _client with _clientLock.
 */
using System;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using VideoOS.LPR.Common.WCF.DataContracts;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.Utilities.Validation;
using VideoOS.LPR.LogService;
using System.ServiceModel.Security;
using VideoOS.Platform.Login;
using VideoOS.Utilities;
using VideoOS.WebService.Common;

namespace VideoOS.LPR.Common.WCF.Client
{
    /// <summary>
    /// TClient must have a public constructor taking (Binding, EndpointAddress), because
    /// CreateClient finds and invokes it by reflection; the only abstract member a subclass has to
    /// supply is GetToken.
    /// </summary>
    public abstract class CommandClientWrapper<TClient, TChannel> where TClient : ClientBase<TChannel> where TChannel: class
    {
        private readonly object _clientLock = new object();
        /// <summary>
        /// Used as the limit for message size, buffer pool and every reader quota of both bindings,
        /// MaxDepth included: 500,000,000, about 477 MiB where the quota counts bytes.
        /// </summary>
        private const int MessageBufferSize = 500000000;
        /// <summary>
        /// Largest number of objects the DataContractSerializer may handle in one message;
        /// CreateClient applies it to each operation.
        /// </summary>
        private const int MaxItems = 1000000;
        /// <summary>
        /// Given to every ServiceFaultException except those built from a
        /// FaultException&lt;ServiceFault&gt;, which carry the server's own code.
        /// </summary>
        private readonly ErrorCode _defaultErrorCode;
        private TClient _client;

        private Binding _binding;
        private EndpointAddress _endpointAddress;
        /// <summary>
        /// Windows credential put on each new client; null for the basic binding or when no login
        /// settings were given, and then Client leaves the client's credentials as they are.
        /// </summary>
        private NetworkCredential _credential;

        protected CommandClientWrapper(LoginSettings logOnSettings, Uri address, string serviceName, ErrorCode defaultErrorCode)
        {
            _defaultErrorCode = defaultErrorCode;
            // A null logOnSettings falls through to the Windows binding, which then stores no
            // credential.
            if (logOnSettings != null && (logOnSettings.IsBasicUser || IsOAuthIdentity(logOnSettings)))
                CreateBasicUserBinding(address, serviceName);
            else
                CreateWindowsUserBinding(logOnSettings, address, serviceName);
        }

        /// <summary>
        /// Called once per attempt inside the try block, so a retry gets a fresh token, and an
        /// exception thrown here is retried like one from the operation.
        /// </summary>
        protected abstract string GetToken();

        internal TClient Client
        {
            get
            {
                lock (_clientLock)
                {
                    // A client that is missing, closing, closed or faulted cannot send, so it is
                    // rebuilt from the stored binding and endpoint; a created or open client is
                    // reused across calls.
                    if (_client == null || _client.State == CommunicationState.Closed ||
                        _client.State == CommunicationState.Closing || _client.State == CommunicationState.Faulted)
                    {
                        _client = CreateClient(_binding, _endpointAddress);
                        // _credential is null for basic users, which keeps Windows credentials off
                        // the basic binding.
                        if (_credential != null && _client.ClientCredentials != null)
                        {
                            _client.ClientCredentials.Windows.ClientCredential = _credential;
                        }
                    }
                    return _client;
                }
            }
        }

        private static TClient CreateClient(Binding binding, EndpointAddress endpointAddress)
        {
            // When TClient has no (Binding, EndpointAddress) constructor, GetConstructor returns
            // null and the Invoke call throws NullReferenceException.
            var client = typeof(TClient).GetConstructor(new[] { typeof(Binding), typeof(EndpointAddress) })
                .Invoke(new object[] { binding, endpointAddress }) as TClient;

            // Raising MaxItemsInObjectGraph on each operation's serializer behaviour lets large
            // object graphs deserialize; operations without that behaviour are skipped.
            foreach (var operation in client.Endpoint.Contract.Operations)
            {
                var operationBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (operationBehavior != null)
                    operationBehavior.MaxItemsInObjectGraph = MaxItems;
            }

            if (client.ClientCredentials != null)
            {
                // With ChainTrust, the HTTPS server certificate is accepted only if it chains to a
                // trusted root.
                client.ClientCredentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
                {
                    CertificateValidationMode = X509CertificateValidationMode.ChainTrust
                };
            }

            return client;
        }

        private static bool IsOAuthIdentity(LoginSettings ls)
        {
            // The property is looked up by name, so a LoginSettings type without it counts as not
            // OAuth.
            var prop = ls.GetType().GetProperties().FirstOrDefault(p => p.Name == "IsOAuthIdentity");
            if (prop == null) return false;
            return (bool)prop.GetValue(ls);
        }

        public void Close()
        {
            lock (_clientLock)
            {
                // Closing is skipped if the client is already closed or closing. If a graceful
                // Close throws, Abort tears the channel down. _client is kept, so the next Client
                // read sees Closed and builds a new client.
                if (_client != null && (_client.State != CommunicationState.Closed && _client.State != CommunicationState.Closing))
                {
                    try
                    {
                        _client.Close();
                    }
                    catch (Exception)
                    {
                        _client.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// The forms for operations that pass their own token (or none): the same two-attempt rules.
        /// </summary>
        public void CallWithRetry(Action<TClient> operation, [CallerMemberName]string methodName = "")
        {
            operation.NullCheck();
            // The lambda ignores the token argument: GetToken still runs on every attempt, but its
            // value never reaches the operation.
            CallWithRetry((client, token) => operation(client), methodName);
        }

        public TResult CallWithRetry<TResult>(Func<TClient, TResult> operation, [CallerMemberName]string methodName = "")
        {
            operation.NullCheck();
            return CallWithRetry((client, token) => operation(client), methodName);
        }

        public Task CallWithRetryAsync(Func<TClient, Task> operation, [CallerMemberName]string methodName = "")
        {
            operation.NullCheck();
            return CallWithRetryAsync((client, token) => operation(client), methodName);
        }

        public Task<TResult> CallWithRetryAsync<TResult>(Func<TClient, Task<TResult>> operation, [CallerMemberName]string methodName = "")
        {
            operation.NullCheck();
            return CallWithRetryAsync((client, token) => operation(client), methodName);
        }

        public void CallWithRetry(Action<TClient, String> operation, [CallerMemberName]string methodName = "")
        {
            operation.NullCheck();

            // retry is true only on the first pass, so the loop runs at most twice.
            var retry = true;
            while (true)
            {
                try
                {
                    operation(Client, GetToken());
                    break;
                }
                catch (TimeoutException timeoutException)
                {
                    // A timeout is not retried; it leaves straight away, wrapped with the default
                    // error code.
                    throw new ServiceFaultException(_defaultErrorCode, methodName, timeoutException);
                }
                catch (FaultException<ServiceFault> faultException)
                {
                    // A typed ServiceFault brings the server's code and message into the wrapper.
                    // This catch must come before the plain FaultException catch, and both must
                    // come before the CommunicationException catch, because FaultException and
                    // ProtocolException derive from CommunicationException.
                    throw new ServiceFaultException(faultException.Detail.ErrorCode, faultException.Detail.ErrorMessage, methodName, faultException);
                }
                catch (FaultException faultException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, faultException);
                }
                catch (ProtocolException protocolException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, protocolException);
                }
                catch (CommunicationException communicationException)
                {
                    // A connection-level failure is swallowed on the first pass so the loop tries
                    // again; on the second pass it is wrapped and thrown.
                    if (!retry)
                    {
                        throw new ServiceFaultException(_defaultErrorCode, methodName, communicationException);
                    }
                }
                catch (Exception e)
                {
                    // Any other exception, including one from GetToken or the Client getter,
                    // follows the same one-retry rule.
                    if (!retry)
                    {
                        throw new ServiceFaultException(_defaultErrorCode, methodName, e);
                    }
                }
                // Example: the first attempt throws CommunicationException and faults the channel.
                // AbortIfFailed sets _client to null and retry becomes false. The second attempt
                // builds a new client, and if it fails too the caller gets a ServiceFaultException
                // with the default code. A client that did not fault is reused.
                AbortIfFailed();
                retry = false;
            }
        }

        /// <summary>
        /// Same two-attempt rules as the Action form; returnValue is set only by a successful
        /// attempt, whose break is the only way out of the loop other than a throw.
        /// </summary>
        public TResult CallWithRetry<TResult>(Func<TClient, String, TResult> operation, [CallerMemberName]string methodName = "")
        {
            operation.NullCheck();

            TResult returnValue;
            var retry = true;
            while (true)
            {
                try
                {
                    returnValue = operation(Client, GetToken());
                    break;
                }
                catch (TimeoutException timeoutException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, timeoutException);
                }
                catch (FaultException<ServiceFault> faultException)
                {
                    throw new ServiceFaultException(faultException.Detail.ErrorCode, faultException.Detail.ErrorMessage, methodName, faultException);
                }
                catch (FaultException faultException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, faultException);
                }
                catch (ProtocolException protocolException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, protocolException);
                }
                catch (CommunicationException communicationException)
                {
                    if (!retry)
                    {
                        throw new ServiceFaultException(_defaultErrorCode, methodName, communicationException);
                    }
                }
                catch (Exception e)
                {
                    if (!retry)
                    {
                        throw new ServiceFaultException(_defaultErrorCode, methodName, e);
                    }
                }
                AbortIfFailed();
                retry = false;
            }
            return returnValue;
        }

        /// <summary>
        /// An exception from the awaited task reaches the same handlers as a synchronous throw, so
        /// it is retried the same way; ConfigureAwait(false) means the continuation does not resume
        /// on the caller's captured context.
        /// </summary>
        public async Task CallWithRetryAsync(Func<TClient, String, Task> operation, [CallerMemberName]string methodName = "")
        {
            operation.NullCheck();

            var retry = true;
            while (true)
            {
                try
                {
                    await operation(Client, GetToken()).ConfigureAwait(false);
                    break;
                }
                catch (TimeoutException timeoutException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, timeoutException);
                }
                catch (FaultException<ServiceFault> faultException)
                {
                    throw new ServiceFaultException(faultException.Detail.ErrorCode, faultException.Detail.ErrorMessage, methodName, faultException);
                }
                catch (FaultException faultException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, faultException);
                }
                catch (ProtocolException protocolException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, protocolException);
                }
                catch (CommunicationException communicationException)
                {
                    if (!retry)
                    {
                        throw new ServiceFaultException(_defaultErrorCode, methodName, communicationException);
                    }
                }
                catch (Exception ex)
                {
                    if (!retry)
                    {
                        throw new ServiceFaultException(_defaultErrorCode, methodName, ex);
                    }
                }
                AbortIfFailed();
                retry = false;
            }
        }

        /// <summary>
        /// Awaitable counterpart of the result-returning form, with identical catch order and retry
        /// rules.
        /// </summary>
        public async Task<TResult> CallWithRetryAsync<TResult>(Func<TClient, String, Task<TResult>> operation, [CallerMemberName]string methodName = "")
        {
            operation.NullCheck();

            TResult returnValue;
            var retry = true;
            while (true)
            {
                try
                {
                    returnValue = await operation(Client, GetToken()).ConfigureAwait(false);
                    break;
                }
                catch (TimeoutException timeoutException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, timeoutException);
                }
                catch (FaultException<ServiceFault> faultException)
                {
                    throw new ServiceFaultException(faultException.Detail.ErrorCode, faultException.Detail.ErrorMessage, methodName, faultException);
                }
                catch (FaultException faultException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, faultException);
                }
                catch (ProtocolException protocolException)
                {
                    throw new ServiceFaultException(_defaultErrorCode, methodName, protocolException);
                }
                catch (CommunicationException communicationException)
                {
                    if (!retry)
                    {
                        throw new ServiceFaultException(_defaultErrorCode, methodName, communicationException);
                    }
                }
                catch (Exception ex)
                {
                    if (!retry)
                    {
                        throw new ServiceFaultException(_defaultErrorCode, methodName, ex);
                    }
                }
                AbortIfFailed();
                retry = false;
            }
            return returnValue;
        }

        private void CreateBasicUserBinding(Uri address, string serviceName)
        {
            // Only an https address gets transport security; any other scheme uses security mode
            // None.
            var securityMode = address.Scheme == Uri.UriSchemeHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None;

            _binding = new BasicHttpBinding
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
                    Mode = securityMode
                }
            };

            // The basic endpoint path is the service name with the digit 2 appended, resolved
            // against address. A base path ending in "base/" with service name Cmd gives
            // ".../base/Cmd2". Without the trailing slash, "base" is replaced, which gives
            // ".../Cmd2".
            var commandAddress = new Uri(serviceName + 2, UriKind.Relative);
            var commandFullAddress = new Uri(address, commandAddress);
            // The endpoint carries an SPN identity taken from the same full address.
            _endpointAddress = new EndpointAddress(
                new Uri(address, commandAddress),
                EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(commandFullAddress)));
            // Cleared so the Client getter puts no Windows credential on a basic-auth client.
            _credential = null;
        }

        private void CreateWindowsUserBinding(LoginSettings logOnSettings, Uri address, string serviceName)
        {
            // https gets TLS plus Windows credentials in the message; any other scheme relies on
            // message-level security with Windows credentials alone.
            var securityMode = address.Scheme == Uri.UriSchemeHttps ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message;

            // With EstablishSecurityContext false, each message is secured by itself and no
            // security session is negotiated. CloseTimeout gives Close three seconds before it
            // throws, and Close then falls back to Abort.
            _binding = new WSHttpBinding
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
                    Mode = securityMode,
                    Transport =
                    {
                        ClientCredentialType = HttpClientCredentialType.Windows,
                        ProxyCredentialType = HttpProxyCredentialType.None
                    },
                    Message =
                    {
                        ClientCredentialType = MessageCredentialType.Windows,
                        EstablishSecurityContext = false,
                        NegotiateServiceCredential = true
                    }
                },
                CloseTimeout = TimeSpan.FromSeconds(3)
            };

            // Unlike the basic binding, this path is the service name unchanged.
            var commandAddress = new Uri(serviceName, UriKind.Relative);
            var commandFullAddress = new Uri(address, commandAddress);
            _endpointAddress = new EndpointAddress(
                new Uri(address, commandAddress),
                EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(commandFullAddress)));
            // Null when no login settings were given; Client then leaves the client's default
            // credential in place.
            _credential = logOnSettings?.NetworkCredential;
        }

        private void AbortIfFailed()
        {
            lock (_clientLock)
            {
                // A faulted channel cannot close gracefully, so it is aborted; clearing _client
                // makes the next Client read build a new one.
                if (_client != null && _client.State == CommunicationState.Faulted)
                {
                    _client.Abort();
                    _client = null;
                }
            }
        }
    }
}
