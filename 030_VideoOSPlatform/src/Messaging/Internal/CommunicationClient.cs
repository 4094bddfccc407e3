/*
 * Connects one MessageCommunication to the event server's communication service through a single
 * background worker. Callers queue filters and removals under _lockObject. Each worker pass
 * registers queued filters, announces this endpoint once, unregisters queued ids, then calls
 * Receive and dispatches the messages to matching receivers. A filter moves to _filtersOnServer
 * only after the service accepts it, and a connection failure moves all of them back for
 * re-registration. Transmit runs on callers' threads and shares the WCF client that Call creates
 * lazily.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Messaging.Internal
{
    /// <summary>
    /// The communication client of a <see cref="MessageCommunication"/> to a server in another
    /// process: it talks to the event server's communication service over WCF. A background thread
    /// registers the filters, identifies this endpoint, removes unregistered filters and polls
    /// for messages, which it hands to the receivers whose filters match.
    /// </summary>
    internal class CommunicationClient : ICommunicationClient
    {
        /// <summary>
        /// Used when the registered event server URI has no port; the net.tcp service is then at
        /// this value plus two.
        /// </summary>
        private const int DefaultEventServerPort = 22331;
        /// <summary>
        /// Passed to Receive, and also sets both bindings' send timeout: 10000 / 1000 + 30 = 40 s.
        /// </summary>
        private const int ReceiveTimeoutMilliseconds = 10000;

        private readonly ServerId _serverId;
        private readonly MessageCommunication _messageCommunication;
        private readonly object _lockObject = new object();
        /// <summary>
        /// Filters queued by StoreForRegistration that the service has not yet accepted.
        /// </summary>
        private readonly List<CommunicationFilter> _filtersToRegister = new List<CommunicationFilter>();
        /// <summary>
        /// Filters the service has accepted. Only these are matched in Dispatch, and only their
        /// presence makes the worker call Receive.
        /// </summary>
        private readonly List<CommunicationFilter> _filtersOnServer = new List<CommunicationFilter>();
        private readonly List<Guid> _filtersToRemove = new List<Guid>();
        /// <summary>
        /// Receiver per filter id; an entry is removed only when its filter is unregistered.
        /// </summary>
        private readonly Dictionary<Guid, MessageReceiver> _messageReceivers = new Dictionary<Guid, MessageReceiver>();
        private readonly IWaitUtil _waitUtil = new WaitUtil();

        private Thread _thread;
        /// <summary>
        /// volatile because Close and the worker both set it, and the worker reads it on every
        /// pass.
        /// </summary>
        private volatile bool _stop;
        /// <summary>
        /// Set once the NewEndPointIndication has been sent. Refilling clears it, so the endpoint
        /// is announced again after the service has forgotten it.
        /// </summary>
        private bool _serverKnowsMe;
        private bool _isConnected;
        private Uri _uri;
        private CommunicationServiceClient _serviceClient;

        internal CommunicationClient(ServerId serverId, MessageCommunication messageCommunication)
        {
            _serverId = serverId ?? throw new ArgumentNullException("serverId");
            _messageCommunication = messageCommunication;
        }

        internal override void Init()
        {
            lock (_lockObject)
            {
                // Only one worker runs at a time. The worker clears _thread when it ends, so a
                // later Init can start a new one.
                if (_thread != null)
                    return;
                _stop = false;
                _thread = new Thread(Run) { IsBackground = true, Name = "CommunicationClient" };
                _thread.Start();
            }
        }

        internal override void Close()
        {
            // The worker sees the flag at its next check, after any call in progress returns. The
            // goodbye is sent here, on the caller's thread.
            _stop = true;
            TellGoodbye();
        }

        /// <summary>
        /// True while the last call to the communication service succeeded. Changes are reported
        /// through <see cref="MessageCommunication.ConnectionStateChangedEvent"/>.
        /// </summary>
        internal override bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                // Only real changes fire the event, so the worker can set the property on every
                // pass.
                if (_isConnected == value)
                    return;
                _isConnected = value;
                _messageCommunication?.FireConnectionStateChanged();
            }
        }

        /// <summary>The address of the communication service, once it has been looked up.</summary>
        internal override Uri Uri
        {
            get { return _uri; }
        }

        internal override void StoreForRegistration(MessageReceiver messageReceiver, CommunicationFilter communicationFilter)
        {
            lock (_lockObject)
            {
                _filtersToRegister.Add(communicationFilter);
                // A second filter with the same id replaces the receiver for that id, while both
                // filters stay queued.
                _messageReceivers[communicationFilter.Id] = messageReceiver;
            }
        }

        internal override void WaitForServerRegistration(CommunicationIdFilter messageFilter, TimeSpan timeout)
        {
            // Checks through the wait helper, with a 50 ms interval and the given timeout, whether
            // the worker has moved this filter to the accepted list.
            _waitUtil.Wait(() => IsRegisteredOnServer(messageFilter), TimeSpan.FromMilliseconds(50), timeout,
                string.Format(CultureInfo.InvariantCulture, "Timeout waiting for the communication filter: {0}", messageFilter.MessageId));
        }

        internal override void ToBeRemoved(Guid id)
        {
            lock (_lockObject)
            {
                // Removal happens on the worker thread, which also drops the receiver and the
                // filter from both lists.
                _filtersToRemove.Add(id);
            }
        }

        internal override void Transmit(Message message, FQID destinationEndPoint, FQID destinationObject, FQID sourceObject)
        {
            var external = new ExternalMessage(message.MessageId)
            {
                SourceEndPointType = MessageCommunicationManager.EndPointType,
                SourceEndPoint = MessageCommunicationManager.EndPointFQID,
                Destination = destinationObject,
                Source = sourceObject,
                Reason = message.Reason,
                RelatedFQID = message.RelatedFQID,
                Data = message.Data
            };
            try
            {
                // A connection error or timeout here also drops the shared client, so the next
                // call from either thread builds a new one.
                Call(client => client.TransmitMessage(Token, destinationEndPoint, external));
            }
            catch (Exception e)
            {
                // DRARIVELException passes through unchanged. Every other failure, service faults
                // included, is wrapped with the original as the inner exception.
                if (e is DRARIVELException)
                    throw;
                throw new DRARIVELException("Unable to Transmit", e);
            }
        }

        #region Worker thread

        private void Run()
        {
            // MinValue makes the first error log at once; after that, errors are logged at most
            // once a minute.
            DateTime lastLog = DateTime.MinValue;
            try
            {
                while (!_stop)
                {
                    try
                    {
                        // Registering and announcing come before removals, so a filter queued for
                        // both registration and removal is registered first and then removed in
                        // the same pass.
                        RegisterPendingFilters();
                        if (!_serverKnowsMe)
                            TellWhoIAm();
                        RemovePendingFilters();

                        bool hasFilters;
                        lock (_lockObject)
                            hasFilters = _filtersOnServer.Count > 0;
                        if (hasFilters)
                        {
                            IList<object> received = null;
                            // The lambda assigns the outer variable, because Call takes an Action
                            // and returns nothing.
                            Call(client => received = client.Receive(Token, MessageCommunicationManager.EndPointFQID, ReceiveTimeoutMilliseconds));
                            Dispatch(received);
                        }
                        else
                        {
                            // Nothing to listen for: check now and then for new filters.
                            Thread.Sleep(1000);
                        }
                        // Reached only when the whole pass threw nothing, including a pass that
                        // only slept.
                        IsConnected = true;
                    }
                    catch (FaultException<MessageFilterNotRegisteredDRARIVELException>)
                    {
                        // The service has forgotten this endpoint: register everything again.
                        RefillFiltersToRegister();
                    }
                    catch (Exception e)
                    {
                        // Any other failure marks the client disconnected, drops the WCF client
                        // and requeues every accepted filter. The next pass then rebuilds the
                        // connection and registers everything again, after a 3 s pause unless
                        // stopping.
                        IsConnected = false;
                        CloseServiceClient();
                        RefillFiltersToRegister();
                        if (lastLog < DateTime.UtcNow.AddMinutes(-1))
                        {
                            EnvironmentManager.Instance.Log(true, "CommunicationClient", e.Message);
                            lastLog = DateTime.UtcNow;
                        }
                        if (!_stop)
                            Thread.Sleep(3000);
                    }

                    // The worker also ends by itself once the application is no longer logged on.
                    if (EnvironmentManager.Instance == null || !EnvironmentManager.Instance.ApplicationLoggedOn)
                        _stop = true;
                }
            }
            finally
            {
                // Runs on any exit, so the client is closed and Init can start the worker again.
                CloseServiceClient();
                lock (_lockObject)
                    _thread = null;
            }
        }

        private void RegisterPendingFilters()
        {
            List<CommunicationFilter> pending;
            lock (_lockObject)
            {
                if (_filtersToRegister.Count == 0)
                    return;
                // Works on a copy so that service calls run outside the lock. A filter moves only
                // after its own call succeeds, so on a failure the remaining filters stay queued.
                pending = _filtersToRegister.ToList();
            }
            foreach (CommunicationFilter filter in pending)
            {
                Call(client => client.RegisterCommunicationFilter(Token, filter));
                lock (_lockObject)
                {
                    _filtersToRegister.Remove(filter);
                    _filtersOnServer.Add(filter);
                }
            }
        }

        private void RemovePendingFilters()
        {
            List<Guid> pending;
            lock (_lockObject)
            {
                if (_filtersToRemove.Count == 0)
                    return;
                // Same copy-then-call pattern. An id leaves the queue only after the service has
                // accepted the unregistration.
                pending = _filtersToRemove.ToList();
            }
            foreach (Guid id in pending)
            {
                Call(client => client.UnRegisterCommunicationFilter(Token, MessageCommunicationManager.EndPointFQID, id));
                lock (_lockObject)
                {
                    _filtersToRemove.Remove(id);
                    _messageReceivers.Remove(id);
                    _filtersOnServer.RemoveAll(f => f.Id == id);
                    _filtersToRegister.RemoveAll(f => f.Id == id);
                }
            }
        }

        private void RefillFiltersToRegister()
        {
            lock (_lockObject)
            {
                // Accepted filters are appended after any still pending, and clearing
                // _serverKnowsMe makes the next pass announce the endpoint again.
                _filtersToRegister.AddRange(_filtersOnServer);
                _filtersOnServer.Clear();
                _serverKnowsMe = false;
            }
        }

        /// <summary>
        /// Hands each received message to every receiver whose filter matches it. Filters and
        /// filter ids that the service sends along concern endpoints that send to this one; this
        /// client needs them not.
        /// </summary>
        private void Dispatch(IList<object> received)
        {
            if (received == null)
                return;
            foreach (ExternalMessage external in received.OfType<ExternalMessage>())
            {
                // At every security level except Low, messages whose id ends in "Command" are
                // dropped before any matching.
                if (MessageCommunicationManager.Security != MessageCommunicationManager.SecurityLevel.Low
                    && external.MessageId.EndsWith("Command", StringComparison.InvariantCulture))
                    continue;

                List<KeyValuePair<CommunicationFilter, MessageReceiver>> targets;
                // Targets are chosen under the lock but invoked outside it, so other threads are
                // not held up while receivers run. A filter without a receiver is skipped.
                lock (_lockObject)
                {
                    targets = _filtersOnServer
                        .Where(f => f.CommunicationIdFilter.Match(external, f.EndPoint, f.EndPointType) && _messageReceivers.ContainsKey(f.Id))
                        .Select(f => new KeyValuePair<CommunicationFilter, MessageReceiver>(f, _messageReceivers[f.Id]))
                        .ToList();
                }
                foreach (var target in targets)
                {
                    // A failing receiver is logged, and the remaining receivers still get the
                    // message.
                    try
                    {
                        var message = new Message(external.MessageId)
                        {
                            Data = external.Data,
                            Reason = external.Reason,
                            RelatedFQID = external.RelatedFQID,
                            ExternalMessageSourceEndPoint = external.SourceEndPoint
                        };
                        target.Value.Invoke(message, external.Destination, external.Source);
                    }
                    catch (Exception e)
                    {
                        EnvironmentManager.Instance.Log(false, "CommunicationClient.MessageDispatcher", e.Message);
                    }
                }
            }
        }

        private void TellWhoIAm()
        {
            try
            {
                // The identity name is the user name from the cached login settings, or empty when
                // none are cached.
                var identity = new EndPointIdentityData
                {
                    EndPointFQID = MessageCommunicationManager.EndPointFQID,
                    IdentityName = LoginSettingsCache.GetLoginSettings(_serverId)?.UserName ?? string.Empty
                };
                // Transmit goes through Call, so this may create the WCF client. A failure leaves
                // _serverKnowsMe false, and the next pass tries again.
                Transmit(new Message(MessageCommunication.NewEndPointIndication, identity), null, null, null);
                _serverKnowsMe = true;
            }
            catch (Exception)
            {
                // Not critical: tried again on the next pass.
            }
        }

        private void TellGoodbye()
        {
            // No goodbye is sent when the service was never told about this endpoint or when no
            // client exists.
            if (!_serverKnowsMe || _serviceClient == null)
                return;
            try
            {
                var identity = new EndPointIdentityData { EndPointFQID = MessageCommunicationManager.EndPointFQID, IdentityName = string.Empty };
                Transmit(new Message(MessageCommunication.EndPointCloseIndication, identity), null, null, null);
            }
            catch (Exception)
            {
                // The service forgets silent endpoints after a minute anyway.
            }
        }

        private bool IsRegisteredOnServer(CommunicationIdFilter messageFilter)
        {
            // Compares with CommunicationIdFilter's == against accepted filters only; filters
            // still queued do not count.
            lock (_lockObject)
                return _filtersOnServer.Any(f => f.CommunicationIdFilter == messageFilter);
        }

        #endregion

        #region Service connection

        private string Token
        {
            // Read on every call, so a renewed login token is used without reconnecting. It is
            // empty when no settings are cached.
            get { return LoginSettingsCache.GetLoginSettings(_serverId)?.Token ?? string.Empty; }
        }

        /// <summary>
        /// Calls the service, creating the WCF client first when there is none. A failed client is
        /// dropped so that the next call builds a new one.
        /// </summary>
        private void Call(Action<CommunicationServiceClient> call)
        {
            CommunicationServiceClient client;
            lock (_lockObject)
            {
                if (_serviceClient == null)
                    _serviceClient = CreateServiceClient();
                client = _serviceClient;
            }
            try
            {
                call(client);
            }
            catch (FaultException)
            {
                // FaultException derives from CommunicationException, so it must be caught first;
                // a fault is the service's answer and the client is kept.
                throw;
            }
            catch (CommunicationException)
            {
                // Exception types other than these three leave the client in place.
                CloseServiceClient();
                throw;
            }
            catch (TimeoutException)
            {
                CloseServiceClient();
                throw;
            }
        }

        /// <summary>
        /// The event server's communication service listens on net.tcp, two ports above the event
        /// server's registered port, or over HTTPS at /Central/CommunicationService on the
        /// registered port when the event server uses a certificate.
        /// </summary>
        private CommunicationServiceClient CreateServiceClient()
        {
            Uri eventServer = FindEventServerUri();
            CommunicationServiceClient client;
            if (eventServer.Scheme == Uri.UriSchemeHttps)
            {
                _uri = new UriBuilder(Uri.UriSchemeHttps, eventServer.Host, eventServer.Port, "/Central/CommunicationService").Uri;
                var binding = new BasicHttpBinding(BasicHttpSecurityMode.Transport)
                {
                    MaxReceivedMessageSize = 10485760,
                    MaxBufferPoolSize = 10485760,
                    SendTimeout = TimeSpan.FromSeconds(ReceiveTimeoutMilliseconds / 1000 + 30),
                    ReceiveTimeout = TimeSpan.FromMinutes(10)
                };
                binding.ReaderQuotas.MaxStringContentLength = 10485760;
                client = new CommunicationServiceClient(binding, new EndpointAddress(_uri, EndpointIdentity.CreateSpnIdentity("CommunicationService")));
            }
            else
            {
                // Uri.Port is -1 for a scheme without a known default port; in that case the
                // default event server port plus two is used.
                int port = eventServer.Port > 0 ? eventServer.Port + 2 : DefaultEventServerPort + 2;
                _uri = new Uri(string.Format(CultureInfo.InvariantCulture, "net.tcp://{0}:{1}/CommunicationService", eventServer.Host, port));
                var binding = new NetTcpBinding(SecurityMode.None)
                {
                    TransferMode = TransferMode.Streamed,
                    MaxReceivedMessageSize = 10485760,
                    MaxBufferSize = 10485760,
                    MaxBufferPoolSize = 10485760,
                    SendTimeout = TimeSpan.FromSeconds(ReceiveTimeoutMilliseconds / 1000 + 30),
                    ReceiveTimeout = TimeSpan.FromMinutes(10)
                };
                binding.ReaderQuotas.MaxStringContentLength = 10485760;
                client = new CommunicationServiceClient(binding, new EndpointAddress(_uri));
            }
            // If Open throws, the assignment in Call never happens, _serviceClient stays null, and
            // the next Call tries again.
            client.Open();
            return client;
        }

        private Uri FindEventServerUri()
        {
            // Takes the first absolute URI among all entries registered under
            // Configuration.MAPServiceId for this server, skipping any that do not parse.
            List<Configuration.ServiceURIInfo> services = Configuration.Instance.GetRegisteredServiceUriInfo(Configuration.MAPServiceId, _serverId);
            foreach (Configuration.ServiceURIInfo service in services)
            {
                foreach (string uri in service.UriArray)
                {
                    if (Uri.TryCreate(uri, UriKind.Absolute, out Uri result))
                        return result;
                }
            }
            throw new DRARIVELException("Event server not found in registered services");
        }

        private void CloseServiceClient()
        {
            CommunicationServiceClient client;
            lock (_lockObject)
            {
                // The client is taken and cleared under the lock, so two threads closing at once
                // close it only once.
                client = _serviceClient;
                _serviceClient = null;
            }
            if (client == null)
                return;
            try
            {
                // A faulted client cannot be closed gracefully, and a Close that throws is
                // followed by Abort, so the channel is released either way.
                if (client.State == CommunicationState.Faulted)
                    client.Abort();
                else
                    client.Close();
            }
            catch (Exception)
            {
                client.Abort();
            }
        }

        #endregion
    }
}
