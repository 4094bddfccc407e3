/*
 * Public client for the event-and-state WebSocket API. IocReplacement wires the parts by hand: one
 * parser and dispatcher serve every socket the factory creates, and the command and event handlers
 * register on that dispatcher. ConnectAsync normalises the address and opens a socket with a
 * bearer token. It stores the socket through the WebSocketClient setter, which also hands it to
 * the command handler, then starts RunAsync to clear it when the receive loop ends. Subscription,
 * session and state calls each send one command and read a typed response, while pushed events
 * reach receivers through the event handler.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.EnvironmentServices.WebSockets;
using VideoOS.Common.WebSockets;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol;
using VideoOS.Platform;
using VideoOS.Platform.EventsAndState;
using VideoOS.Platform.Util;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{

    /// <summary>
    /// Each client built through the public constructors gets its own dispatcher, handlers and
    /// socket factory from here.
    /// </summary>
    internal class IocReplacement
    {
        public ILogger Logger { get; }
        public ICommandHandler CommandHandler { get; }
        public IEventHandler EventHandler { get;  }
        public IEventReceiver EventReceiver { get; }
        public IFactory<IWebSocketClient<string>> WebSocketClientFactory { get; } 

        public IocReplacement(ILogger logger)
        {
            Logger = logger;
            var messageParser = new MessageParser();
            var messageDispatcher = new MessageDispatcher(messageParser, logger);
            
            var dummyWebSocket = new ClientWebSocket(); 

            // Sockets are created later, one per ConnectAsync, and all send received text to this
            // dispatcher, so handlers registered once see messages from any connection.
            WebSocketClientFactory = new Factory<IWebSocketClient<string>>(() => CreateWebSocketClient(messageDispatcher, logger));

            // A command not answered within 30 seconds fails in SendCommand with a timeout
            // exception.
            CommandHandler = new CommandHandler(messageDispatcher, new Factory<ITimer>(() => new ThreadingTimerService()), TimeSpan.FromSeconds(30.0), messageParser, logger);

            // One object fills both roles: receiver registration, and the entry point used to
            // replay states as events.
            var eventHandler = new EventHandler(messageDispatcher);
            EventHandler = eventHandler;
            EventReceiver = eventHandler;
        }

        private static IWebSocketClient<string> CreateWebSocketClient(IMessageProcessor<string> messageProcessor, ILogger logger)
        {
            IClientWebSocket clientWebSocket = new ClientWebSocket();

            // UTF-8 text in both directions; the id from the static counter is what ClientId
            // reports.
            var webSocketClient = new WebSocketClient<string, string>(
                messageProcessor,
                clientWebSocket, 
                new WebSocketTextReader(clientWebSocket, System.Text.Encoding.UTF8), 
                new WebSocketTextWriter(clientWebSocket, System.Text.Encoding.UTF8),
                EventsAndStateClient.GetUpdateClientId(),
                logger);

            return webSocketClient;
        }
    }

    /// <summary>
    /// Websocket client that can communicate with the DRARIVEL EventServer.
    /// </summary>
    public class EventsAndStateClient : IEventsAndStateClient
    {
        /// <summary>
        /// Static, so ids keep rising across all client instances; the third socket created by any
        /// client gets 3.
        /// </summary>
        private static long _clientId;
        private readonly ICommandHandler _commandHandler;
        private readonly IEventHandler _eventHandler;
        private readonly IEventReceiver _eventReceiver;
        private readonly IFactory<IWebSocketClient<string>> _webSocketClientfactory;
        /// <summary>
        /// Always use the WebSocketClient property so the command handler's outgoing processor
        /// stays in step with this field.
        /// </summary>
        private IWebSocketClient<string> _doNotAccessDirectlyWebSocketClient;

        internal static long GetUpdateClientId()
        {
            _clientId = _clientId + 1;
            return _clientId;
        }

        private IWebSocketClient<string> WebSocketClient
        {
            set
            {
                _doNotAccessDirectlyWebSocketClient = value;
                _commandHandler.SetOutgoingMessageProcessor(value);
            }
            get => _doNotAccessDirectlyWebSocketClient;
        }

        /// <summary>
        /// Becomes false after DisconnectAsync, or once the receive loop of the connection ends.
        /// </summary>
        private bool Connected => WebSocketClient != null;

        /// <summary>
        /// Replaced by each successful ConnectAsync; completes when that connection's receive loop
        /// ends.
        /// </summary>
        public Task ConnectionTask { get; private set; }

        /// <summary>
        /// -1 while not connected.
        /// </summary>
        public long ClientId => WebSocketClient?.Id ?? -1L;

        /// <summary>
        /// Websocket client that can communicate with the DRARIVEL EventServer.
        /// </summary>
        public EventsAndStateClient() : this(NullLogger.Instance)
        {
        }

        /// <summary>
        /// Websocket client that can communicate with the DRARIVEL EventServer.
        /// </summary>
        /// <param name="logger">Facility for logging.</param>
        public EventsAndStateClient(ILogger logger) : this(new IocReplacement(logger))
        {
        }

        private EventsAndStateClient(IocReplacement iocReplacement) : this(iocReplacement.CommandHandler, iocReplacement.EventHandler, iocReplacement.EventReceiver, iocReplacement.WebSocketClientFactory)
        {
        }

        internal EventsAndStateClient(ICommandHandler commandHandler, IEventHandler eventHandler, IEventReceiver eventReceiver, IFactory<IWebSocketClient<string>> webSocketClientfactory)
        {
            _commandHandler = commandHandler;
            _eventHandler = eventHandler;
            _eventReceiver = eventReceiver;
            _webSocketClientfactory = webSocketClientfactory;
        }

        /// <inheritdoc />
        public void AddEventReceiver(IEventReceiver eventReceiver)
        {
            _eventHandler.AddEventReceiver(eventReceiver);
        }

        /// <inheritdoc />
        public async Task<Guid> AddSubscriptionAsync(IEnumerable<SubscriptionRule> subscriptionRules, CancellationToken cancellationToken)
        {
            if (subscriptionRules == null)
            {
                throw new ArgumentNullDRARIVELException(nameof(subscriptionRules));
            }

            // Each rule becomes one filter; an empty sequence still sends a command, with no
            // filters.
            var addSubscriptionCommand = new AddSubscriptionCommand
            {
                Filters = subscriptionRules.Select(x => new SubscriptionFilter(x)).ToList()
            };

            var response = await _commandHandler.SendCommand(addSubscriptionCommand, cancellationToken);

            // This id is what RemoveSubscriptionAsync takes later.
            return ResponseBase.FromJson<SubscriptionUpdateResponse>(response).SubscriptionId;
        }

        /// <inheritdoc />
        public async Task ConnectAsync(Uri serverAddress, string jwt, CancellationToken cancellationToken)
        {
            // Only one connection at a time; a second call fails instead of replacing the first.
            if (Connected)
            {
                throw new InvalidOperationException("Client already connected, disconnect before attempting to establish a new connection");
            }

            if (serverAddress == null)
            {
                throw new ArgumentNullDRARIVELException(nameof(serverAddress));
            }

            if (jwt == null)
            {
                throw new ArgumentNullDRARIVELException(nameof(jwt));
            }

            var httpSchemes = new[] { Uri.UriSchemeHttp, Uri.UriSchemeHttps };
            var validWsSchemes = new[] { "ws", "wss" };

            Uri serverAddressUrl;
            if (SchemeIsAnyOf(serverAddress.Scheme, httpSchemes))
            {
                var scheme = SchemeIsAnyOf(serverAddress.Scheme, new[] { Uri.UriSchemeHttps }) ? "wss" : "ws";
                serverAddressUrl = new UriBuilder(scheme, serverAddress.Host, serverAddress.Port, "/api/ws/events/v1")
                    .Uri;
            }
            else if (SchemeIsAnyOf(serverAddress.Scheme, validWsSchemes))
            {
                serverAddressUrl = serverAddress;
            }
            else
            {
                throw new ArgumentDRARIVELException("serverAddressargument defines invalid scheme.");
            }

            try
            {
                var webSocketClient = _webSocketClientfactory.Create();
                // The token is sent as a bearer credential in the Authorization header.
                var connectAsync = await webSocketClient.ConnectAsync(serverAddressUrl, new[] { new KeyValuePair<string, string>("Authorization", "Bearer " + jwt) }, cancellationToken);

                // A handshake response must be 101 Switching Protocols, and any other status
                // throws with its code and reason. A null response is treated as connected.
                if (connectAsync != null)
                {
                    switch (connectAsync.StatusCode)
                    {
                        case HttpStatusCode.SwitchingProtocols:
                            WebSocketClient = webSocketClient;
                            break;

                        default:
                            throw new CommunicationContentDRARIVELException((int)connectAsync.StatusCode, connectAsync.ReasonPhrase);
                    }
                }
                else
                {
                    WebSocketClient = webSocketClient;
                }
            }
            catch (System.Net.WebSockets.WebSocketException e)
            {
                // Rewrapped with type names and messages, e.g.
                // "System.Net.WebSockets.WebSocketException: a --->
                // System.Net.Sockets.SocketException: b".
                var detailedMessage = e.GetType().FullName + ": " + e.Message;
                if (e.InnerException != null)
                {
                    detailedMessage += " ---> " + e.InnerException.GetType().FullName + ": " + e.InnerException.Message;
                }

                throw new CommunicationContentDRARIVELException(detailedMessage, e);
            }

            // Started only after the socket is stored, since RunAsync reads it from the property;
            // not awaited here, so callers watch ConnectionTask.
            ConnectionTask = RunAsync();
        }

        private static bool SchemeIsAnyOf(string scheme, string[] schemes)
        {
            // Case-insensitive, so "WSS" and "Https" match.
            return Array.Exists(schemes, x => scheme.Equals(x, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc />
        public async Task DisconnectAsync()
        {
            if (Connected)
            {
                // 1000 is the normal-closure code; clearing the socket also detaches it from the
                // command handler, so new commands fail as not connected.
                await WebSocketClient.DisconnectAsync(1000).ConfigureAwait(false);
                WebSocketClient = null;
            }
        }

        private async Task RunAsync()
        {
            var webSocketClient = WebSocketClient;
            await webSocketClient.RunAsync(CancellationToken.None);
            // Clears only if the socket is still the one this loop ran on, so an older loop
            // finishing does not wipe a newer connection.
            if (ReferenceEquals(WebSocketClient, webSocketClient))
            {
                WebSocketClient = null;
            }
        }

        /// <inheritdoc />
        public async Task<(Guid, int)> CreateSession(CancellationToken cancellationToken)
        {
            // With both ids empty, StartSession sends neither; here only 201 passes, even though
            // StartSession also accepts 200.
            var (statusCode, guid, timeout) = await StartSession(Guid.Empty, Guid.Empty, cancellationToken);

            if (statusCode != 201)
            {
                throw new CommunicationContentDRARIVELException($"Expected the status of the response to be \"201 - created\". Status was {statusCode}");
            }

            return (guid, timeout);
        }

        /// <inheritdoc />
        public async Task<(bool,Guid, int)> ResumeSession(Guid sessionId, CancellationToken cancellationToken)
        {
            var (statusCode, guid, timeout) = await StartSession(sessionId, Guid.Empty, cancellationToken);
            // True only for 200; a 201 gives false together with the session id the server
            // returned.
            return (statusCode == 200, guid, timeout);
        }

        /// <inheritdoc />
        public async Task<(bool, Guid, int)> ResumeSession(Guid sessionId, Guid lastReceivedEvent, CancellationToken cancellationToken)
        {
            // Same as above, but also sends the id of the last event received.
            var (statusCode, guid, timeout) = await StartSession(sessionId, lastReceivedEvent, cancellationToken);
            return (statusCode == 200, guid, timeout);
        }

        private async Task<(int, Guid, int)> StartSession(Guid sessionId, Guid lastReceivedEvent, CancellationToken cancellationToken)
        {
            // An empty Guid is sent as null rather than as its string form.
            var startSessionCommand = new StartSessionCommand
            {
                SessionId = sessionId == Guid.Empty ? null : sessionId.ToString(),
                EventId = lastReceivedEvent == Guid.Empty ? null : lastReceivedEvent.ToString()
            };

            var response = await _commandHandler.SendCommand(startSessionCommand, cancellationToken);

            var startSessionResponse = ResponseBase.FromJson<StartSessionResponse>(response);

            // Anything but 200 or 201 is rejected here even if the parser counted it as success;
            // the tuple is status, session id and inactivity timeout in seconds.
            if (startSessionResponse.Status != 201 && startSessionResponse.Status != 200)
            {
                throw new CommunicationContentDRARIVELException($"Expected the status of the response 'OK or 'Created'. Status was {startSessionResponse.Status}");
            }

            return (startSessionResponse.Status, startSessionResponse.SessionId, startSessionResponse.InactiveTimeoutSeconds);
        }

        public void Dispose()
        {
            WebSocketClient?.Dispose();
        }

        public async Task<IEnumerable<State>> GetCurrentStateAsync(CancellationToken cancellationToken)
        {
            var response = await _commandHandler.SendCommand(new GetStateCommand(), cancellationToken);

            return ResponseBase.FromJson<GetStateResponse>(response).States;
        }

        public bool RemoveEventReceiver(IEventReceiver eventReceiver)
        {
            return _eventHandler.RemoveEventReceiver(eventReceiver);
        }

        public async Task RemoveSubscriptionAsync(Guid subscriptionId, CancellationToken cancellationToken)
        {
            // An empty id is sent as null.
            var removeSubscriptionCommand = new RemoveSubscriptionCommand { SubscriptionId = subscriptionId == Guid.Empty ? null : subscriptionId.ToString() };

            await _commandHandler.SendCommand(removeSubscriptionCommand, cancellationToken);
        }

        /// <summary>
        /// Pushes current states to the registered receivers through the same path as live events;
        /// if there are no states, no receiver is called.
        /// </summary>
        public async Task SendAllStatefulEventsAsync(CancellationToken cancellationToken)
        {
            var cachedStates = await GetCurrentStateAsync(cancellationToken);

            var statesAsEvents = cachedStates.Select(x => new StateAsEventWrapper(x));

            await _eventReceiver.OnEventsReceivedAsync(statesAsEvents);
        }
    }
}
