/*
 * Public entry point for the events and state websocket API. ConnectAsync builds the websocket
 * address, opens a connection with a bearer token and stores it. Storing it also hands it to the
 * command handler, so commands can only be sent once connected. Subscriptions, sessions and state
 * are commands sent through the command handler, each parsed into its typed response. Incoming
 * events reach receivers through the event handler. ConnectionTask runs the connection and clears
 * it when the run ends, unless a newer connection has replaced it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.Common.EnvironmentServices.WebSockets;
using VideoOS.Common.WebSockets;
using VideoOS.Diagnostics.Logging;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi;
using VideoOS.Platform.Common.EventsAndState.Protocol;
using VideoOS.Platform.EventsAndState;
using VideoOS.Platform.Util;

using I = VideoOS.Diagnostics.Logging;

namespace VideoOS.Platform.Common.EventsAndState
{
    /// <summary>
    /// A class for handling the events and states api.
    /// </summary>
    public class EventsAndStateClient : IEventsAndStateClient
    {
        /// <summary>
        /// Shared by all instances, so connections from different clients still get distinct ids.
        /// </summary>
        private static long _clientId = 0;
        private readonly ICommandHandler _commandHandler;
        private readonly IEventHandler _eventHandler;
        private readonly IEventReceiver _eventReceiver;
        private readonly IFactory<IWebSocketClient<string>> _webSocketClientfactory;

#pragma warning disable 16000
#pragma warning disable CA2213
        /// <summary>
        /// Read and write only through WebSocketClient, whose setter keeps the command handler in
        /// step.
        /// </summary>
        private IWebSocketClient<string> _doNotAccessDirectlyWebSocketClient = null;
#pragma warning restore CA2213
#pragma warning restore 16000

        /// <summary>
        /// Provides an Id for the websocket connection.
        /// 
        /// #### Warning ####
        /// Do not reset the Id to a value lower than the current value without making sure all
        /// the ids are unique.
        /// </summary>
        internal static long GetUpdateClientId()
        {
            // The assignment's value is the new id, so a counter at 0 hands out 1.
            return _clientId = _clientId + 1;
        }

        private IWebSocketClient<string> WebSocketClient
        {
            get => _doNotAccessDirectlyWebSocketClient;
            // Setting null also removes the handler's outgoing processor, so later commands fail
            // with "not connected".
            set
            {
                _doNotAccessDirectlyWebSocketClient = value;
                _commandHandler.SetOutgoingMessageProcessor(value);
            }
        }

        /// <summary>
        /// Cleared by DisconnectAsync, or by RunAsync when the connection ends.
        /// </summary>
        private bool Connected => WebSocketClient != null;

        /// <summary>
        /// Gets a task that runs as long as websocket connection is open.
        /// </summary>
        public Task ConnectionTask { get; private set; }

        /// <summary>
        /// Gets the id of the current websocket connection, or -1 when not connected.
        /// </summary>
        public long ClientId => WebSocketClient?.Id ?? -1L;

        /// <summary>
        /// Initialize the EventsAndStateClient
        /// </summary>
        public EventsAndStateClient()
            : this(new NullLogger())
        {
        }

        public EventsAndStateClient(VideoOS.Diagnostics.Logging.ILog logger)
            : this(new IocReplacement(logger))
        {
        }

        /// <summary>
        /// IocReplacement builds the collaborators from the logger, and this constructor passes
        /// them on.
        /// </summary>
        private EventsAndStateClient(IocReplacement iocReplacement)
            : this(iocReplacement.CommandHandler, iocReplacement.EventHandler, iocReplacement.EventReceiver, iocReplacement.WebSocketClientFactory)
        {
        }

        // For mocking in the testing.        
        internal EventsAndStateClient(
            ICommandHandler commandHandler, IEventHandler eventHandler, IEventReceiver eventReceiver, IFactory<IWebSocketClient<string>> webSocketClientfactory)
        {
            _commandHandler = commandHandler;
            _eventHandler = eventHandler;
            _eventReceiver = eventReceiver;
            _webSocketClientfactory = webSocketClientfactory;
        }

        /// <inheritdoc/>
        public void AddEventReceiver(IEventReceiver eventReceiver)
        {
            _eventHandler.AddEventReceiver(eventReceiver);
        }

        /// <inheritdoc/>
        public async Task<Guid> AddSubscriptionAsync(IEnumerable<SubscriptionRule> subscriptionRules, CancellationToken cancellationToken)
        {
            if (subscriptionRules == null)
            {
                throw new ArgumentNullDRARIVELException(nameof(subscriptionRules));
            }

            // Each rule becomes one filter. A non-success reply has already thrown inside
            // SendCommand, so the parsed response is a success.
            var command = new AddSubscriptionCommand()
            {
                Filters = subscriptionRules.Select(x => new SubscriptionFilter(x)).ToList()
            };

            var responseObject = await _commandHandler.SendCommand(command, cancellationToken);
            var response = ResponseBase.FromJson<SubscriptionUpdateResponse>(responseObject);
            return response.SubscriptionId;
        }

        /// <inheritdoc/>
        public async Task ConnectAsync(Uri serverAddress, string jwt, CancellationToken cancellationToken)
        {
            // Checked before the arguments, so calling again while connected throws even with
            // valid arguments.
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

            string[] HttpProtocols = {Uri.UriSchemeHttp, Uri.UriSchemeHttps};
            string[] WebsocketProtocols = {"ws", "wss"};

            Uri finalWebsocketServerAddress;
            // An http(s) address keeps only host and port. For example, https with host H and port
            // 443 becomes wss on H, port 443, path /api/ws/events/v1. Any path or query given is
            // dropped.
            if (SchemeIsAnyOf(serverAddress.Scheme, HttpProtocols))
            {
                var secure = SchemeIsAnyOf(serverAddress.Scheme, new[] { Uri.UriSchemeHttps });
                var websocketScheme = secure ? "wss" : "ws";
                finalWebsocketServerAddress =
                    new UriBuilder(
                        websocketScheme,
                        serverAddress.Host,
                        serverAddress.Port,
                        "/api/ws/events/v1").Uri;
            }
            else if (SchemeIsAnyOf(serverAddress.Scheme, WebsocketProtocols))
            {
                // A ws or wss address is used exactly as given, including its path.
                finalWebsocketServerAddress = serverAddress;
            }
            else
            {
                throw new ArgumentDRARIVELException(
                    "serverAddressargument defines invalid scheme.");
            }

            try
            {
                // A fresh client comes from the factory for each connect, each with a new id.
                var webSocketClient = _webSocketClientfactory.Create();
                var response = await webSocketClient.ConnectAsync(
                        finalWebsocketServerAddress, new[]
                        {
                                new KeyValuePair<string, string>("Authorization", "Bearer " + jwt),
                        },
                        cancellationToken);

                // A null handshake response is accepted; any status other than 101 raises with its
                // code and reason phrase.
                if (response != null)
                {
                    var statusCode = response.StatusCode;
                    if (statusCode != HttpStatusCode.SwitchingProtocols)
                    {
                        throw new CommunicationContentDRARIVELException((int)statusCode, response.ReasonPhrase);
                    }
                }

                // Stored only after a successful handshake, so a failed connect leaves the client
                // disconnected.
                WebSocketClient = webSocketClient;
            }
            catch (WebSocketException e)
            {
                // Folds in one level of inner exception, giving "OuterType: message --->
                // InnerType: message".
                var message = e.GetType().FullName + ": " + e.Message;
                if (e.InnerException != null)
                {
                    message += " ---> " + e.InnerException.GetType().FullName + ": " + e.InnerException.Message;
                }

                throw new CommunicationContentDRARIVELException(message, e);
            }

            // Started after the assignment because RunAsync reads the stored connection.
            ConnectionTask = RunAsync();
        }

        private static bool SchemeIsAnyOf(string scheme, string[] schemes)
        {
            // Case-insensitive, so "HTTPS" and "Wss" match.
            return Array.Exists(schemes, (x) => scheme.Equals(x, StringComparison.OrdinalIgnoreCase));
        }

        /// <inheritdoc/>
        public async Task DisconnectAsync()
        {
            if (Connected)
            {
                // 1000 is the WebSocket normal-closure status code.
                await WebSocketClient.DisconnectAsync(1000).ConfigureAwait(false);
                WebSocketClient = null;
            }
        }

        private async Task RunAsync()
        {
            var webSocketClient = WebSocketClient;
            await webSocketClient.RunAsync(CancellationToken.None);
            // A connect made after a disconnect may already have stored a new connection; the old
            // run ending must not clear it.
            if (ReferenceEquals(WebSocketClient, webSocketClient))
            {
                WebSocketClient = null;
            }
        }

        /// <inheritdoc/>
        public async Task<(Guid sessionId, int inactiveTimeoutSeconds)> CreateSession(CancellationToken cancellationToken)
        {
            // Two empty GUIDs make StartSession send no session or event id, which requests a new
            // session; only 201 counts as success.
            var (httpStatus, sessionId, timeout) = await StartSession(Guid.Empty, Guid.Empty, cancellationToken);
            if (httpStatus != (int)HttpStatusCode.Created)
            {
                throw new CommunicationContentDRARIVELException($"Expected the status of the response to be \"201 - created\". Status was {httpStatus}");
            }
            return (sessionId, timeout);
        }

        /// <inheritdoc/>
        public async Task<(bool success, Guid sessionId, int inactiveTimeoutSeconds)> ResumeSession(Guid sessionId, CancellationToken cancellationToken)
        {
            var (httpStatus, id, timeout) = await StartSession(sessionId, Guid.Empty, cancellationToken);
            // StartSession accepts both 200 and 201, so success is false when the server answers
            // 201 with a new session id instead of resuming.
            return (httpStatus == (int)HttpStatusCode.OK, id, timeout);
        }

        /// <inheritdoc/>
        public async Task<(bool success, Guid sessionId, int inactiveTimeoutSeconds)> ResumeSession(Guid sessionId, Guid lastReceivedEvent, CancellationToken cancellationToken)
        {
            var (httpStatus, id, timeout) = await StartSession(sessionId, lastReceivedEvent, cancellationToken);
            return (httpStatus == (int)HttpStatusCode.OK, id, timeout);
        }

        /// <summary>
        /// Guid.Empty maps to a null id in the command. Any status other than 200 or 201 throws, so
        /// callers only see those two.
        /// </summary>
        private async Task<(int StatusCode, Guid SessionId, int InactiveTimeoutSeconds)> StartSession(Guid sessionId, Guid lastReceivedEvent, CancellationToken cancellationToken)
        {
            var command = new StartSessionCommand()
            {
                SessionId = sessionId == Guid.Empty ? null : sessionId.ToString(),
                EventId = lastReceivedEvent == Guid.Empty ? null : lastReceivedEvent.ToString()
            };

            var responseObject = await _commandHandler.SendCommand(
                command, cancellationToken);

            var startSessionResponse = ResponseBase.FromJson<StartSessionResponse>(responseObject);

            if (startSessionResponse.Status != (int)HttpStatusCode.Created
                && startSessionResponse.Status != (int)HttpStatusCode.OK)
            {
                throw new CommunicationContentDRARIVELException(
                    $"Expected the status of the response 'OK or 'Created'. Status was {startSessionResponse.Status}");
            }

            return (startSessionResponse.Status, startSessionResponse.SessionId, startSessionResponse.InactiveTimeoutSeconds);
        }

        public void Dispose()
        {
            // Disposes the current connection, if any.
            WebSocketClient?.Dispose();
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<State>> GetCurrentStateAsync(CancellationToken cancellationToken)
        {
            var responseObject = await _commandHandler.SendCommand(new GetStateCommand(), cancellationToken);
            var response = ResponseBase.FromJson<GetStateResponse>(responseObject);
            return response.States;
        }

        /// <inheritdoc/>
        public bool RemoveEventReceiver(IEventReceiver eventReceiver)
        {
            return _eventHandler.RemoveEventReceiver(eventReceiver);
        }

        /// <inheritdoc/>
        public async Task RemoveSubscriptionAsync(Guid subscriptionId, CancellationToken cancellationToken)
        {
            // An empty GUID is sent as a null id.
            var command = new RemoveSubscriptionCommand()
            {
                SubscriptionId = subscriptionId == Guid.Empty ? null : subscriptionId.ToString()
            };

            await _commandHandler.SendCommand(command, cancellationToken);
        }

        /// <inheritdoc/>
        public async Task SendAllStatefulEventsAsync(CancellationToken cancellationToken)
        {
            // Current states are wrapped as events and pushed into the event receiver. In the
            // default wiring that receiver is the event handler, so every registered receiver sees
            // them.
            var states = await GetCurrentStateAsync(cancellationToken);
            await _eventReceiver.OnEventsReceivedAsync(states.Select(x => new StateAsEventWrapper(x)));
        }
    }
}
