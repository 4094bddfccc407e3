/*
 * Runs a single background thread that drains a shared message queue and turns each message into
 * either a server-state change or a per-server status session. A ConnectServer message creates a
 * StatusSessionRecorder for a recording server, which attaches to the already connected session of
 * its parent server. For any other server type it creates a StatusSessionServer. Sessions that
 * connect are kept in a dictionary keyed by server id and guarded by one lock. Sessions report
 * back through the same queue, and their ConnectionClosed message removes them again. Start must
 * run before any message is processed. Close stops outgoing work, asks every session to
 * disconnect, waits for all of them to leave the dictionary and then shuts the thread down.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Common.ConfigRestApi.Client;
using VideoOS.EventServer.Communication.Corporate;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Common.Cache
{
    /// <summary>
    /// Forwards the initial status event of every recorder session it creates through its own
    /// InitialStatusReceived event, so a subscriber only needs to listen to this one object.
    /// </summary>
    public class StatusAPIHandler : IPacketHandler, IInitialStatusNotifier, IDisposable
    {
        public event EventHandler<Status> InitialStatusReceived;
        /// <summary>
        /// Inbound queue that is also handed to each session as that session's outbound queue, so
        /// session messages such as ConnectionComplete and ConnectionClosed arrive here alongside
        /// external requests.
        /// </summary>
        readonly XQueue _queue = new XQueue();
        /// <summary>
        /// Holds sessions that connected successfully, keyed by server id. A recorder can only
        /// connect once its parent server's entry here reports Connected.
        /// </summary>
        readonly Dictionary<Guid, IStatusSession> _activeServers = new Dictionary<Guid, IStatusSession>();
        private Thread _thread;
        private readonly object _serversLock = new object();

        readonly IServerController _serverController;
        private readonly ServerRegisteredServices _serverRegisteredServices;
        private readonly ServerChildSites _serverChildSites;
        bool disposedValue;
        private readonly IVisualElementStorageDatabase _visualElementStorageDatabase;
        private readonly IEventIdList _eventIdList;
        private readonly Events.Domain.Processor.IEventProcessor _eventProcessor;
        private readonly IAuditLogger _auditLogger;
        private readonly EventsTypeCache _eventsTypeCache;
        /// <summary>
        /// Cleared by Close so that Run drops ConnectServer, DisconnectServer and ItemStateRequest
        /// messages during shutdown. It is volatile because the caller of Close writes it while the
        /// worker thread reads it.
        /// </summary>
        private volatile bool _acceptOutgoingMessages = true;
        private readonly IConfigRestApiClient _configRestApi;
        private readonly IConfigurationChangedHandler _esConfigurationChangedHandler;
        private readonly ILogger _logger;
        private readonly IItemRepository _itemRepository;
        private readonly Domain.Config.IConfigFilterManager _configFilterManager;
        private readonly IServerConfigManager _serverConfigManager;
        private readonly IEventConverter _eventConverter;
        private readonly IStateEventConverter _stateEventConverter;
        private readonly IEventMessageConverter _eventMessageConverter;
        private readonly ICorporateEventConverter _corporateEventConverter;

        public StatusAPIHandler(IServerController serverController, ServerRegisteredServices serverRegisteredServices,
            ServerChildSites serverChildSites, IVisualElementStorageDatabase visualElementStorageDatabase,
            IEventIdList eventIdList, Events.Domain.Processor.IEventProcessor eventProcessor,
            IAuditLogger auditLogger, EventsTypeCache eventsTypeCache, IConfigRestApiClient configRestApi,
            IConfigurationChangedHandler esConfigurationChangedHandler, IItemRepository itemRepository,
            Domain.Config.IConfigFilterManager configFilterManager, IServerConfigManager serverConfigManager,
            IEventConverter eventConverter, IStateEventConverter stateEventConverter,
            IEventMessageConverter eventMessageConverter, ICorporateEventConverter corporateEventConverter,
            ILogger logger)
        {
            // Only the first ten dependencies are null-checked here. The remaining eight,
            // including the logger, are stored as given and passed on to the sessions.
            _serverController = serverController ?? throw new ArgumentNullException(nameof(serverController));
            _serverRegisteredServices = serverRegisteredServices ??
                                        throw new ArgumentNullException(nameof(serverRegisteredServices));
            _serverChildSites = serverChildSites ?? throw new ArgumentNullException(nameof(serverChildSites));
            _visualElementStorageDatabase = visualElementStorageDatabase ??
                                            throw new ArgumentNullException(nameof(visualElementStorageDatabase));
            _eventIdList = eventIdList ?? throw new ArgumentNullException(nameof(eventIdList));
            _eventProcessor = eventProcessor ?? throw new ArgumentNullException(nameof(eventProcessor));
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
            _eventsTypeCache = eventsTypeCache ?? throw new ArgumentNullException(nameof(eventsTypeCache));
            _configRestApi = configRestApi ?? throw new ArgumentNullException(nameof(configRestApi));
            _esConfigurationChangedHandler = esConfigurationChangedHandler ??
                                             throw new ArgumentNullException(nameof(esConfigurationChangedHandler));
            _logger = logger;
            _itemRepository = itemRepository;
            _configFilterManager = configFilterManager;
            _serverConfigManager = serverConfigManager;
            _eventConverter = eventConverter;
            _stateEventConverter = stateEventConverter;
            _eventMessageConverter = eventMessageConverter;
            _corporateEventConverter = corporateEventConverter;
        }

        public void Start()
        {
            // Messages enqueued before Start stay in the queue and are processed only once this
            // thread begins Run.
            _thread = new Thread(Run, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
            _thread.Name = "StatusAPIHandler";
            _thread.Start();
        }

        /// <summary>
        /// Polls instead of blocking: each pass drains every queued message and then sleeps 100 ms.
        /// An exception from one message is logged and ends only the current pass, and the messages
        /// still queued are handled on the next pass. Only a ShutDown message leaves the loop.
        /// </summary>
        private void Run()
        {
            // Holds the session most recently created or looked up by this loop. The finally block
            // disposes only this one when the thread ends.
            IStatusSession currentSession = null;
            try
            {
                while (true)
                {
                    try
                    {
                        while (_queue.Count() > 0)
                        {
                            Msg msg = _queue.Dequeue();

                            switch (msg.MessageId)
                            {
                                case MessageType.Alive: // Update the specific server with Alive message
                                    _serverController.SetAlive(msg.ServerId);
                                    break;
                                case MessageType.ConnectionComplete: // Signal that a connection is complete
                                    // ConnectionComplete is posted by a session once its remote
                                    // link is established; the controller state for that server is
                                    // set to Connecting here.
                                    _serverController.SetState(msg.ServerId,
                                        ServerSessionInfo.SessionState.Connecting);
                                    break;
                                case MessageType.ConnectionLost: // Signal that a connection is lost
                                    _serverController.SetState(msg.ServerId,
                                        ServerSessionInfo.SessionState.Disconnecting);
                                    break;
                                case MessageType.ConnectionClosed: // Disconnect the specific server
                                    // Removing the entry is what lets the wait loop in Close
                                    // finish; the server is then marked Free.
                                    lock (_serversLock)
                                    {
                                        _activeServers.Remove(msg.ServerId);
                                    }
                                    _serverController.SetState(msg.ServerId, ServerSessionInfo.SessionState.Free);
                                    break;
                                
                                case MessageType.ConnectServer: // Special case where we connect to a server
                                    // ConnectServer messages that arrive after Close has begun are
                                    // dropped without any connection attempt.
                                    if (_acceptOutgoingMessages)
                                    {
                                        ServerSessionInfo serverSessionInfo =
                                            _serverController.GetServerSessionInfo(msg.ServerId);
                                        bool connectSuccess = false;
                                        // A ConnectServer message must carry its ConfigHost as
                                        // Parameter. Any other value makes this cast throw, which
                                        // is logged and ends the current pass.
                                        var configHost = (ConfigHost)msg.Parameter;
                                        // A recording server is reached through its parent
                                        // server's session. The recorder connects only if the
                                        // entry for configHost.GuidParent exists and is Connected;
                                        // otherwise connectSuccess stays false. The cast below
                                        // requires that parent entry to be a StatusSessionServer.
                                        if (serverSessionInfo.Type == ConfigHost.ServerType.Recording)
                                        {
                                            StatusSessionRecorder statusSessionRecorder = new StatusSessionRecorder(
                                                serverSessionInfo, msg.ServerId, _eventIdList,
                                                _visualElementStorageDatabase,
                                                _eventProcessor, _serverController, _itemRepository, _eventConverter,
                                                _stateEventConverter,
                                                _eventMessageConverter, _serverConfigManager, _logger);
                                            // Re-raises the recorder's one-time initial status
                                            // from this handler, keeping the recorder as the
                                            // sender.
                                            statusSessionRecorder.InitialStatusReceived += (s, e) =>
                                                InitialStatusReceived?.Invoke(s, e);
                                            currentSession = statusSessionRecorder;

                                            lock (_serversLock)
                                            {
                                                if ( _activeServers.TryGetValue(configHost.GuidParent, out var value) && value.Connected)
                                                {
                                                    connectSuccess = currentSession.Connect(configHost, _queue, (StatusSessionServer)value);
                                                }

                                            }

                                        }
                                        else
                                        {
                                            currentSession = new StatusSessionServer(_serverRegisteredServices,
                                                _serverChildSites, serverSessionInfo, msg.ServerId, _eventIdList,
                                                _serverController,
                                                _auditLogger, _eventsTypeCache, _configRestApi,
                                                _esConfigurationChangedHandler, _configFilterManager,
                                                _serverConfigManager, _corporateEventConverter, _logger);
                                            // Servers of other types connect directly and have no
                                            // parent session.
                                            connectSuccess = currentSession.Connect(configHost, _queue, null);
                                        }

                                        // If a session is already stored under this id, it is
                                        // replaced in the dictionary, not disposed.
                                        if (connectSuccess)
                                        {
                                            lock (_serversLock)
                                            {
                                                if (_activeServers.ContainsKey(msg.ServerId))
                                                {
                                                    _activeServers[msg.ServerId] = currentSession;
                                                }
                                                else
                                                {
                                                    _activeServers.Add(msg.ServerId, currentSession);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // On failure nothing is stored and the server goes
                                            // back to Free, so a failed connect leaves no
                                            // dictionary entry.
                                            _logger.LogInformation(string.Format(
                                                CultureInfo.InvariantCulture,
                                                "Could not connect to: {0}", msg.Address));
                                            _serverController.SetState(msg.ServerId,
                                                ServerSessionInfo.SessionState.Free);
                                        }
                                    }

                                    break;
                                case MessageType.DisconnectServer:
                                    // The disconnect request is forwarded to the session's own
                                    // queue with this handler's queue as the sender. The session
                                    // later reports ConnectionClosed, which removes it. Ids with
                                    // no active session are ignored.
                                    if (_acceptOutgoingMessages)
                                    {
                                        lock (_serversLock)
                                        {
                                            if (_activeServers.TryGetValue(msg.ServerId, out currentSession))
                                            {
                                                currentSession.Queue.Enqueue(_queue, msg.ServerId, null,
                                                    msg.MessageId, null, null);
                                            }
                                        }
                                    }

                                    break;
                                case MessageType.ItemStateRequest:
                                    // Forwarded in the same way as DisconnectServer; if no session
                                    // exists for the id, the request is dropped.
                                    if (_acceptOutgoingMessages)
                                    {
                                        lock (_serversLock)
                                        {
                                            if (_activeServers.TryGetValue(msg.ServerId, out currentSession))
                                            {
                                                currentSession.Queue.Enqueue(_queue, msg.ServerId, null,
                                                    msg.MessageId, null, null);
                                            }
                                        }
                                    }
                                    break;
                                case MessageType.ShutDown: // Terminate this thread
                                    return;
                            }
                        }
                    }
                    catch (ObjectDisposedException ode)
                    {
                        _logger.LogDebug(string.Format(CultureInfo.InvariantCulture,
                            "Exception in StatusAPIHandler with message: {0}",
                            ode.Message));
                    }
                    catch (Exception e)
                    {
                        _logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
                            "Exception in StatusAPIHandler with message: {0}", e.Message));
                    }

                    Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture,
                    "Exception in StatusAPIHandler with message: {0} and stacktrace:\n{1}",
                    e.Message, e.StackTrace), e);
            }
            finally
            {
                currentSession?.Dispose();
            }
        }

        /// <summary>
        /// Exposed so that callers can post messages such as ConnectServer or ShutDown to the
        /// worker thread.
        /// </summary>
        public XQueue Queue
        {
            get { return _queue; }
        }

        /// <summary>
        /// Uses the dictionary indexer, so it throws KeyNotFoundException when no connected session
        /// is stored for the id.
        /// </summary>
        public IStatusSession GetStatusSession(Guid id)
        {
            lock (_serversLock)
            {
                return _activeServers[id];
            }
        }

        /// <summary>
        /// Stops accepting outgoing messages, asks each session to disconnect, and waits until Run
        /// has removed every session on its ConnectionClosed. It then posts ShutDown and joins the
        /// thread. The wait has no timeout, so it depends on the worker thread still draining the
        /// queue.
        /// </summary>
        public void Close()
        {
            _acceptOutgoingMessages = false;
            lock (_serversLock)
            {
                foreach (IStatusSession statusSession in _activeServers.Values)
                {
                    statusSession.Queue.Enqueue(null, Guid.Empty, null, MessageType.DisconnectServer, null, null);
                }
            }

            // i counts 100 ms sleeps. The DisconnectServer request is resent to every remaining
            // session first after 11 sleeps (about 1.1 s) and then after every 10 further sleeps
            // (about 2.0 s, 3.0 s, and so on).
            int i = 0;
            while (_activeServers.Count > 0)
            {
                Thread.Sleep(100);
                if (i == 10) // Some messages might still be in progress, so try to send close every second...
                {
                    i = 0;
                    lock (_serversLock)
                    {
                        foreach (IStatusSession statusSession in _activeServers.Values)
                        {
                            statusSession.Queue.Enqueue(null, Guid.Empty, null, MessageType.DisconnectServer, null,
                                null);
                        }
                    }
                }

                i++;
            }

            // ShutDown is posted only if Start created a thread that is still running. Join then
            // waits until Run returns and has disposed its last session.
            if (_thread != null && _thread.IsAlive)
            {
                _queue.Enqueue(null, Guid.Empty, null, MessageType.ShutDown, null, null);
                _thread.Join();
                _thread = null;
            }
        }

        /// <summary>
        /// Only sets the disposed flag; disconnecting sessions is done by Close.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
