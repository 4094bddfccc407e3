/*
 * Keeps a websocket session to a publish/subscribe message server. ConnectAsync builds the URI
 * from the session id and last processed sequence, opens the socket with a bearer token, and
 * starts a client run task plus a continuation that cleans up and reports unexpected closes. The
 * command processor's events raise MessageReceived and SessionIdReceived, and they settle the
 * pending acknowledgements that SendCommand and the pulse loop wait on. A hello message starts a
 * periodic pulse, and a pulse that is not acknowledged forces a disconnect. _client,
 * _connectionTask and _disConnectionTask are set together on connect and cleared together after
 * close, and ConnectAsync is allowed only while all three are null.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using VideoOS.Common.EnvironmentServices.WebSockets;
using VideoOS.Common.WebSockets;
using ClientWebSocket = VideoOS.Common.EnvironmentServices.WebSockets.ClientWebSocket;

namespace VideoOS.Platform.Common.MessageClient
{
    public class UnmanagedMessageClient : IUnmanagedMessageClient, IDisposable
    {
        /// <summary>
        /// Passed to the default constructor's acknowledgement handler and quoted in the timeout
        /// message in SendCommand.
        /// </summary>
        private static readonly TimeSpan _commandAcknowledgementTimeout = TimeSpan.FromSeconds(10);

        private readonly ICommandAcknowledgementHandler _commandAcknowledgementHandler;
        private readonly ILastProcessedMessageSequence _lastProcessedMessageSequence;
        private readonly Func<IClientWebSocket> _webSocketFactory;
        private readonly Func<IClientWebSocket, IWebSocketReader<CommandDto>> _readerFactory;
        private readonly Func<IClientWebSocket, IWebSocketWriter<CommandDto>> _writerFactory;
        private readonly Func<IIncomingCommandProcessor> _processorFactory;
        private readonly Func<IIncomingCommandProcessor, IClientWebSocket, IWebSocketReader<CommandDto>, IWebSocketWriter<CommandDto>,
            IWebSocketClient<CommandDto>> _webSocketClientFactory;
        private IWebSocketClient<CommandDto> _client;
        private Task _connectionTask;
        private Task _disConnectionTask;
        private System.Timers.Timer _pulseMessageAcknowledgementTimer;
        /// <summary>
        /// Set when a pulse goes unacknowledged on the current connection, so the disconnect
        /// continuation raises UnexpectedlyDisconnected even after a normal close; ConnectAsync
        /// resets it.
        /// </summary>
        private bool _noPulseAckReceived = false;
        private bool _disposed = false;
        /// <summary>
        /// Replaced on each connect; a pulse records it when sent and compares it after a failure
        /// to tell whether that failure belongs to the current connection.
        /// </summary>
        private Guid _connectionId = Guid.NewGuid();
        /// <summary>
        /// Guards the timer teardown, which DisconnectAsync and the disconnect continuation can
        /// both run.
        /// </summary>
        private object _pulseMsgAckTimerStopAndDisposeLock = new object();

        public event EventHandler<Guid> SessionIdReceived;
        public event EventHandler<WebSocketCloseStatus> UnexpectedlyDisconnected;
        public event EventHandler<NewMessageArgs> MessageReceived;

        /// <summary>
        /// The factories give each connection a fresh socket, reader, writer, processor and client;
        /// every argument is required.
        /// </summary>
        internal UnmanagedMessageClient(
            ICommandAcknowledgementHandler commandAcknowledgementHandler,
            ILastProcessedMessageSequence lastProcessedMessageSequence,
            Func<IClientWebSocket> webSocketFactory,
            Func<IClientWebSocket, IWebSocketReader<CommandDto>> readerFactory,
            Func<IClientWebSocket, IWebSocketWriter<CommandDto>> writerFactory,
            Func<IIncomingCommandProcessor> processorFactory,
            Func<IIncomingCommandProcessor, IClientWebSocket, IWebSocketReader<CommandDto>, IWebSocketWriter<CommandDto>,
                IWebSocketClient<CommandDto>> webSocketClientFactory)
        {
            _commandAcknowledgementHandler = commandAcknowledgementHandler ?? throw new ArgumentNullDRARIVELException(nameof(commandAcknowledgementHandler));
            _lastProcessedMessageSequence = lastProcessedMessageSequence ?? throw new ArgumentNullDRARIVELException(nameof(lastProcessedMessageSequence));
            _webSocketFactory = webSocketFactory ?? throw new ArgumentNullDRARIVELException(nameof(webSocketFactory));
            _readerFactory = readerFactory ?? throw new ArgumentNullDRARIVELException(nameof(readerFactory));
            _writerFactory = writerFactory ?? throw new ArgumentNullDRARIVELException(nameof(writerFactory));
            _processorFactory = processorFactory ?? throw new ArgumentNullDRARIVELException(nameof(processorFactory));
            _webSocketClientFactory = webSocketClientFactory ?? throw new ArgumentNullDRARIVELException(nameof(webSocketClientFactory));
        }

        /// <summary>
        /// Default wiring, which builds the acknowledgement handler with the 10-second timeout and
        /// creates new concrete instances for each connection.
        /// </summary>
        public UnmanagedMessageClient() : this(
            new CommandAcknowledgementHandler(_commandAcknowledgementTimeout),
            new LastProcessedMessageSequence(),
            () => new ClientWebSocket(),
            WebSocketReader<CommandDto>.Create,
            WebSocketWriter<CommandDto>.Create,
            () => new IncomingCommandProcessor(),
            (processor, webSocket, reader, writer) =>
                new WebSocketClient<CommandDto, CommandDto>(
                    processor,
                    webSocket,
                    reader,
                    writer,
                    0,
                    NullLogger.Instance))
        {
        }

        public async Task ConnectAsync(Uri uri, string token, Guid? sessionId, CancellationToken cancellationToken)
        {
            ThrowIfInvalidConnectRequest(uri, token);

            _noPulseAckReceived = false;

            // The last sequence is read here, before Initialize runs below, so the server is told
            // where the previous connection stopped.
            uri = BuildUriWithSessionAndLastSequence(uri, sessionId, _lastProcessedMessageSequence.GetLastProcessedMessageSequence());
            IClientWebSocket webSocket;
            try
            {
                webSocket = await CreateAndConnectWebSocket(_webSocketFactory, uri, token, cancellationToken).ConfigureAwait(false);
            }
            catch (CommunicationDRARIVELException )
            {
                throw;
            }
            catch (NotAuthorizedDRARIVELException ) 
            {
                throw;
            }
            // Reached only after the socket has connected; a failed connect throws above and
            // leaves the sequence state untouched.
            _lastProcessedMessageSequence.Initialize();

            var commandProcessor = CreateAndSetupCommandProcessor();
            var reader = _readerFactory(webSocket);
            var writer = _writerFactory(webSocket);
            _client = _webSocketClientFactory(commandProcessor, webSocket, reader, writer);
            // A new id is taken before the run starts, so a failing pulse from the previous
            // connection sees a mismatch and is discarded.
            _connectionId = Guid.NewGuid();
            _connectionTask = _client.RunAsync(cancellationToken);
            // The continuation runs however RunAsync ends, whether faulted, canceled or closed. It
            // uses CancellationToken.None so the caller's token cannot skip the cleanup.
            _disConnectionTask = _connectionTask.ContinueWith(
                async _ =>
                {
                    StopAndDisposePulseLoop();
                    var closeStatus = await CleanAfterDisconnectAsync().ConfigureAwait(false);
                    // A normal closure that follows a failed pulse is still reported, but a normal
                    // closure from a plain DisconnectAsync call is not.
                    if (closeStatus != CloseStatus.NormalClosure || _noPulseAckReceived)
                    {
                        UnexpectedlyDisconnected?.Invoke(this, closeStatus.CloseStatusCode);
                    }
                },
                CancellationToken.None);
        }

        private void ThrowIfInvalidConnectRequest(Uri uri, string token)
        {
            if (uri == null)
            {
                throw new ArgumentNullDRARIVELException(nameof(uri));
            }

            if (token == null)
            {
                throw new ArgumentNullDRARIVELException(nameof(token));
            }
            // Any of the three being non-null means a connection is running or its cleanup has not
            // finished; CleanAfterDisconnectAsync clears all three together.
            if (_client != null || _connectionTask != null || _disConnectionTask != null)
            {
                throw new InvalidOperationDRARIVELException("Cannot connect while already connected.");
            }
        }

        internal static async Task<IClientWebSocket> CreateAndConnectWebSocket(Func<IClientWebSocket> webSocketFactory, Uri uri, string token,
            CancellationToken cancellationToken)
        {
            var webSocket = webSocketFactory();
            webSocket.Options.SetRequestHeader("Authorization", "Bearer " + token);
            try
            {
                await webSocket.ConnectAsync(uri, cancellationToken).ConfigureAwait(false);
            }
            // Converting bad request and unauthorized responses into more concise DRARIVEL exceptions
            catch (WebSocketException e )
            {
                // Only BadRequest and Unauthorized HTTP responses are converted; any other
                // WebSocketException, including one with no HTTP response, is rethrown unchanged.
                if (e.InnerException is WebException webException)
                {
                    if (webException.Response is HttpWebResponse response)
                    {
                        switch (response.StatusCode)
                        {
                            case HttpStatusCode.BadRequest:
                                throw new CommunicationDRARIVELException(e.InnerException.Message);

                            case HttpStatusCode.Unauthorized:
                                throw new NotAuthorizedDRARIVELException(e.InnerException.Message);
                        }

                    }
                }

                throw;
            }

            return webSocket;
        }

        private IIncomingCommandProcessor CreateAndSetupCommandProcessor()
        {
            var commandProcessor = _processorFactory();
            // The event is raised before the sequence is updated, so a handler that throws leaves
            // the sequence unchanged.
            commandProcessor.MessageReceived += (_, body) =>
            {
                MessageReceived?.Invoke(this, new NewMessageArgs { Data = body.Data, Topic = body.Topic});
                _lastProcessedMessageSequence.UpdateLastProcessedMessageSequence(body.Sequence);
            };
            commandProcessor.HelloReceived += (_, body) =>
            {
                SessionIdReceived?.Invoke(this, body.SessionId);
                // Periods below one second fall back to 15 seconds: a value of 0 gives 15000 ms
                // and 30 gives 30000 ms. A second hello is ignored while a timer exists.
                StartPulseLoop((body.PulsePeriodSeconds >= 1 ? body.PulsePeriodSeconds : 15) * 1000);
            };
            // Completes the task that CommandResult handed out for this id, in SendCommand or in
            // the pulse loop.
            commandProcessor.AckReceived += (_, body) => _commandAcknowledgementHandler.SetCommandResult(body.AckId);
            return commandProcessor;
        }
        
        public async Task DisconnectAsync()
        {
            if (_client == null || _connectionTask == null || _disConnectionTask == null)
            {
                throw new InvalidOperationDRARIVELException("Cannot disconnect when already disconnected.");
            } 
            StopAndDisposePulseLoop();
            // The timer is stopped first so no pulse is sent while the connection closes; the
            // continuation set up in ConnectAsync then does the cleanup and decides what to
            // report.
            await _client.DisconnectAsync(10000).ConfigureAwait(false);
        }

        public async Task SubscribeAsync(string topic, CancellationToken cancellationToken)
        {
            var body = new SubscribeCommandBodyDto{ Topic = topic };
            await SendAsync(topic, "sub.v1", body, cancellationToken);
        }

        public async Task UnsubscribeAsync(string topic, CancellationToken cancellationToken)
        {
            var body = new UnsubscribeCommandBodyDto{ Topic = topic };
            await SendAsync(topic, "unsub.v1", body, cancellationToken);
        }

        public async Task PublishAsync(string topic, object data, CancellationToken cancellationToken)
        {
            // JObject.FromObject throws ArgumentException when data serializes to something other
            // than a JSON object, such as an array or a primitive.
            var body = new PublishCommandBodyDto{ Topic = topic, Data = JObject.FromObject(data) }; 
            await SendAsync(topic, "pub.v1", body, cancellationToken);
        }

        private async Task SendAsync(string topic, string type, object body, CancellationToken cancellationToken)
        {
            // Null and empty topics are rejected before any command is built.
            if(string.IsNullOrEmpty(topic))
            {
                throw new ArgumentNullDRARIVELException(nameof(topic));
            }
            try
            {
                // The new Guid is the key that the server's acknowledgement is matched against.
                var command = new CommandDto { Type = type, Body = JObject.FromObject(body), Id = Guid.NewGuid()};
                await SendCommand(command, cancellationToken).ConfigureAwait(false);
            }
            catch (CommunicationDRARIVELException)
            {
                throw;
            }
            catch (InvalidOperationDRARIVELException)
            {
                throw;
            }
        }

        private async Task SendCommand(CommandDto command, CancellationToken cancellationToken)
        {
            if (_client == null)
            {
                throw new InvalidOperationDRARIVELException("Cannot send command before connecting.");
            }

            // A non-null CloseStatus means the connection is closing or closed.
            if (_client.CloseStatus != null)
            {
                throw new InvalidOperationDRARIVELException("Cannot send command when connection is not open.");
            }
            // The result task is obtained before the send, so it already exists when the server
            // can acknowledge.
            var responseTask = _commandAcknowledgementHandler.CommandResult(command.Id);
            await _client.SendAsync(command, cancellationToken).ConfigureAwait(false);
            try
            {
                await responseTask.ConfigureAwait(false);
            }
            catch (TimeoutException ex)
            {
                // The message quotes the static 10-second value.
                throw new CommunicationDRARIVELException(
                    $"Did not receive the acknowledgement from the server before the {_commandAcknowledgementTimeout.TotalSeconds} seconds timeout.",
                    ex);
            }
        }

        private async Task<CloseStatus> CleanAfterDisconnectAsync()
        {
            // Both tasks are awaited before the fields are cleared, so the fields become null only
            // after the run and its continuation are done, and only then does ConnectAsync accept
            // a new connection.
            await _connectionTask.ConfigureAwait(false);
            await _disConnectionTask.ConfigureAwait(false);
            // Read before _client is cleared.
            var closeStatus = _client.CloseStatus;
            _client = null;
            _connectionTask = null;
            _disConnectionTask = null;
            return closeStatus;
        }

        public static Uri BuildUriWithSessionAndLastSequence(Uri baseUri, Guid? sessionId, int lastSequence)
        {
            var result = baseUri;
            if (sessionId != null)
            {
                result = result.AddParameter("sessionId", sessionId.Value.ToString());
            }
            // A value of -1 or lower means no sequence has been processed. A session id with
            // sequence 5 adds sessionId and lastSeq=5, while a null session with -1 returns
            // baseUri unchanged.
            if (lastSequence > -1)
            {
                result = result.AddParameter("lastSeq",
                    lastSequence.ToString(CultureInfo.InvariantCulture));
            }
            return result;
        }

        private void StartPulseLoop(int pulsePeriodMs)
        {
            // An existing timer is kept, so repeated hellos do not start a second pulse loop.
            if (_pulseMessageAcknowledgementTimer != null)
            {
                return;
            }
            // AutoReset makes the timer fire every period, and Enabled starts it immediately.
            _pulseMessageAcknowledgementTimer = new System.Timers.Timer
            {
                Interval = pulsePeriodMs,
                AutoReset = true,
                Enabled = true
            };
            _pulseMessageAcknowledgementTimer.Elapsed += async (_, __) =>
            {
                // A tick that finds no connection sends nothing.
                if (_client == null)
                {
                    return;
                }
                
                // Captured before sending, so the comparison in the catch block detects a
                // reconnect that happened while waiting.
                var connectionIdWhenPulseSent = _connectionId;
                var lastSequence = _lastProcessedMessageSequence.GetLastProcessedMessageSequence();
                var command = new CommandDto
                {
                    Type = "pulse.v1",
                    Body = JObject.FromObject(new PulseCommandBodyDto { Sequence = lastSequence }),
                    Id = Guid.NewGuid()
                };
                var responseTask = _commandAcknowledgementHandler.CommandResult(command.Id);
                try
                {
                    await _client.SendAsync(command, CancellationToken.None).ConfigureAwait(false);
                    // An acknowledgement timeout and a send failure both throw here and are
                    // handled below.
                    await responseTask.ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // If the connection has changed since the pulse was sent, the failure
                    // belongs to an earlier connection and is discarded.
                    if (_connectionId != connectionIdWhenPulseSent)
                    {
                        EnvironmentManager.Instance.Log(true, "UnmanagedMessageClient",
                            "Discarding failed pulse, as connection has already changed after sending the pulse.");
                        return;
                    }
                    // Set before disconnecting so the continuation, which checks it after the
                    // close, reports the close as unexpected.
                    _noPulseAckReceived = true;
                    try
                    {
                        EnvironmentManager.Instance.Log(true, "UnmanagedMessageClient",
                            $"Disconnecting because of failed pulse: {ex}");
                        // DisconnectAsync throws InvalidOperationDRARIVELException when the connection
                        // was already torn down, which is logged and ignored.
                        await DisconnectAsync();
                    }
                    catch (InvalidOperationDRARIVELException)
                    {
                        EnvironmentManager.Instance.Log(false, "UnmanagedMessageClient", "Client already disconnected.");
                    }
                    catch (Exception ex2)
                    {
                        EnvironmentManager.Instance.Log(false, "UnmanagedMessageClient",
                            $"Exception while disconnecting: {ex2}");
                    }
                }
            };

        }

        private void StopAndDisposePulseLoop()
        {
            // The lock plus setting the field to null make a second or concurrent call return
            // without touching a disposed timer.
            lock (_pulseMsgAckTimerStopAndDisposeLock)
            {
                if (_pulseMessageAcknowledgementTimer == null)
                {
                    return;
                }
                _pulseMessageAcknowledgementTimer.Stop();
                _pulseMessageAcknowledgementTimer.Dispose();
                _pulseMessageAcknowledgementTimer = null;
            }
        }

        public void Dispose()
        {
            // A repeated Dispose does nothing.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            _client?.Dispose();

            // Task.Dispose throws on a task that has not completed, so only tasks that ran to
            // completion are disposed; any other task stays referenced.
            if (ShouldDisposeTask(_connectionTask))
            {
                _connectionTask?.Dispose();
                _connectionTask = null;
            }

            if (ShouldDisposeTask(_disConnectionTask))
            {
                _disConnectionTask?.Dispose();
                _disConnectionTask = null;
            }

            StopAndDisposePulseLoop();

            GC.SuppressFinalize(this);
        }

        private static bool ShouldDisposeTask(Task task)
        {
            return task != null && task.Status == TaskStatus.RanToCompletion;
        }
    }
}
