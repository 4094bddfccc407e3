/*
 * Runs an HTTP listener whose accept loop turns each request into a MessagesV2Session, checks it
 * and upgrades it to a WebSocket connection run by the base handler. A session joins the service's
 * shared table once it has a channel back to its client and leaves it on disconnect or disposal. A
 * publish from any session walks that table and sends to each subscribed one. The loop's task is
 * kept, so Stop can cancel it, stop the listener and wait for every open connection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.Common.UserAuthentication;
using VideoOS.Common.WebSockets;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.MessagesV2.Domain;

namespace VideoOS.EventServer.MessagesV2.WsApi
{
    /// <summary>
    /// The messages WebSocket API (/ws/messages/v1/): the server side of the protocol that the
    /// platform's message client speaks. A client connects with its bearer token and gets a hello
    /// with its session id and the pulse period; it subscribes to and unsubscribes from topics,
    /// publishes data on a topic and pulses, and each of those commands is acknowledged with its id.
    /// Every message published on a topic goes to each session subscribed to it, numbered by that
    /// session. A session ends with its connection, so a client that asks to resume one (sessionId)
    /// is refused with 400 and connects anew, subscribing again.
    /// </summary>
    public sealed class MessagesV2ApiService : WebSocketConnectionHandlerBase<CommandDto, CommandDto>, IDisposable
    {
        private readonly IClientValidator _clientValidator;
        private readonly ILogger _logger;
        private readonly string _prefix;
        private readonly MessagesV2Settings _settings;
        private readonly IMessagePerformanceCounter _performanceCounter;
        private readonly IHttpListener _httpListener = new HttpListener();
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        /// <summary>
        /// Only sessions that already have a client channel are in here, because Add runs after the
        /// channel is set; PublishAsync reads a snapshot of the values, so sessions joining or
        /// leaving during a publish do not disturb it.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, MessagesV2Session> _sessions = new ConcurrentDictionary<Guid, MessagesV2Session>();
        /// <summary>
        /// Null until Start; Stop uses that to do nothing on a service that never started.
        /// </summary>
        private Task _runTask;

        /// <summary>
        /// The token is checked by the client validator; the user authentication is not needed here.
        /// </summary>
        public MessagesV2ApiService(IClientValidator clientValidator, ILogger logger, string prefix,
            IUserAuthenticationAsync userAuthenticationAsync, MessagesV2Settings settings, IMessagePerformanceCounter performanceCounter)
            : base(new WebSocketConnectionFactory<CommandDto, CommandDto>(logger), null, logger)
        {
            _clientValidator = clientValidator ?? throw new ArgumentNullException(nameof(clientValidator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _prefix = prefix ?? throw new ArgumentNullException(nameof(prefix));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _performanceCounter = performanceCounter ?? throw new ArgumentNullException(nameof(performanceCounter));
        }

        public void Start()
        {
            // The prefix is added before the listener starts; the accept loop then runs in the
            // background and its task is kept for Stop.
            _httpListener.Prefixes.Add(_prefix);
            _httpListener.Start();
            _runTask = AcceptAsync(_cts.Token);
            _logger.LogInformation("Messages WebSocket API service started on " + _prefix);
        }

        /// <summary>
        /// Stops listening and waits until every connection has ended.
        /// </summary>
        public void Stop()
        {
            if (_runTask == null)
            {
                return;
            }
            // Cancel must come before stopping the listener: the exception that the pending
            // GetContextAsync then throws is swallowed only when cancellation was already
            // requested, and otherwise it would escape the loop and be logged here as an error.
            _cts.Cancel();
            _httpListener.Stop();
            try
            {
                // Blocks until the accept loop and all its connections are done; any failure from
                // them is logged, not rethrown.
                _runTask.GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Messages WebSocket API service");
            }
        }

        public void Dispose()
        {
            // Stopping first ensures the loop and the connections have finished before the token
            // source and the listener they use are disposed.
            Stop();
            _cts.Dispose();
            _httpListener.Dispose();
        }

        private async Task AcceptAsync(CancellationToken cancellationToken)
        {
            var connections = new List<Task>();
            long connectionId = 0;
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    IHttpListenerContext context = await _httpListener.GetContextAsync().ConfigureAwait(false);
                    // A fresh session with a new Id is made for every request, before it is known
                    // whether the request will be accepted.
                    var session = new MessagesV2Session(this, _clientValidator, _settings.PulsePeriodSeconds);
                    // A request carrying a sessionId query parameter, whatever its value, is
                    // refused with 400 before its token is looked at, since sessions do not
                    // outlive their connection.
                    HttpStatus status = context.Request.QueryString["sessionId"] != null
                        ? new HttpStatus(System.Net.HttpStatusCode.BadRequest, "Unknown session")
                        : await ValidateConnectionAsync(session, context.Request.Headers, cancellationToken).ConfigureAwait(false);
                    try
                    {
                        if (!status.IsSuccess())
                        {
                            context.Response.StatusCode = (int)status.StatusCode;
                            context.Response.StatusDescription = status.StatusDescription;
                            context.Response.Close();
                            continue;
                        }
                        var webSocketContext = await context.AcceptWebSocketAsync(null).ConfigureAwait(false);
                        // The connection task is not awaited, so the loop can accept the next
                        // request at once. Finished tasks are pruned only when a connection is
                        // added, which keeps the list from growing with past connections;
                        // numbering starts at 1 because the counter is incremented before use.
                        connections.Add(RunConnectionAsync(session, webSocketContext.WebSocket, ++connectionId, cancellationToken));
                        connections.RemoveAll(t => t.IsCompleted);
                    }
                    catch (System.Net.WebSockets.WebSocketException ex)
                    {
                        _logger.LogWarning("Failed to accept web socket request: {Exception}", ex.Message);
                        // A request that cannot be upgraded to a WebSocket gets 426, and the loop
                        // goes on.
                        context.Response.StatusCode = 426; //UpgradeRequired
                        context.Response.Close();
                    }
                }
            }
            catch (Exception) when (cancellationToken.IsCancellationRequested)
            {
                // stopping the listener is the way out of the accept loop
            }
            // Reached when the loop ends through cancellation; it waits for the open connections,
            // which were given the same token, so Stop returns only after all of them have
            // finished.
            await Task.WhenAll(connections).ConfigureAwait(false);
        }

        internal void Add(MessagesV2Session session) => _sessions[session.Id] = session;

        /// <summary>
        /// TryRemove tolerates a session that is already gone, which matters because both
        /// ClientDisconnectedAsync and Dispose call this.
        /// </summary>
        internal void Remove(MessagesV2Session session) => _sessions.TryRemove(session.Id, out _);

        internal Task PublishAsync(string topic, JObject data, CancellationToken cancellationToken)
        {
            // The counter counts published messages, not recipients. With three sessions, two of
            // them subscribed (possibly including the sender), it goes up by one and two messages
            // are sent. The returned task completes when every send has completed, and faults if
            // any send does.
            _performanceCounter.MessagesPerSec.Increment();
            return Task.WhenAll(_sessions.Values.Where(s => s.IsSubscribed(topic)).Select(s => s.SendMessageAsync(topic, data, cancellationToken)));
        }
    }

    /// <summary>
    /// One client's session: its topics and the numbering of the messages it gets.
    /// </summary>
    internal sealed class MessagesV2Session : IIncomingServerMessageProcessor<CommandDto, CommandDto>
    {
        private readonly MessagesV2ApiService _service;
        private readonly IClientValidator _clientValidator;
        private readonly int _pulsePeriodSeconds;
        /// <summary>
        /// Locked because this session's own commands change the set while other sessions'
        /// publishes read it through IsSubscribed.
        /// </summary>
        private readonly HashSet<string> _topics = new HashSet<string>();
        private IMessageProcessor<CommandDto> _client;
        /// <summary>
        /// Starts at -1 so the first Interlocked.Increment yields 0. Each session numbers its own
        /// messages, and Interlocked is needed because publishes from several connections can send
        /// to this session at once.
        /// </summary>
        private int _sequence = -1;

        public MessagesV2Session(MessagesV2ApiService service, IClientValidator clientValidator, int pulsePeriodSeconds)
        {
            _service = service;
            _clientValidator = clientValidator;
            _pulsePeriodSeconds = pulsePeriodSeconds;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public async Task<HttpStatus> ValidateClientAsync(NameValueCollection headers, CancellationToken cancellationToken)
        {
            var (status, _) = await _clientValidator.ValidateClientAsync(headers, null, cancellationToken).ConfigureAwait(false);
            return status;
        }

        public void SetResponseMessageProcessor(IMessageProcessor<CommandDto> responseMessageProcessor)
        {
            // The channel is set before the session joins the table, so a publish that finds the
            // session can always send to it. The hello is fire-and-forget: its task is discarded
            // and no cancellation applies to it.
            _client = responseMessageProcessor;
            _service.Add(this);
            _ = SendAsync("hello.v1", new JObject { ["sessionId"] = Id, ["pulsePeriodSeconds"] = _pulsePeriodSeconds }, CancellationToken.None);
        }

        /// <summary>
        /// A command of another type is not the protocol's: it is dropped unacknowledged.
        /// </summary>
        public async Task ProcessMessageAsync(CommandDto command, CancellationToken cancellationToken)
        {
            string topic = (string)command.Body?["topic"];
            switch (command.Type)
            {
                case "sub.v1":
                    // A repeated subscribe, or an unsubscribe of a topic not held, changes nothing
                    // but is still acknowledged. Topics match exactly and by case, under the set's
                    // default comparer.
                    lock (_topics) { _topics.Add(topic); }
                    break;
                case "unsub.v1":
                    lock (_topics) { _topics.Remove(topic); }
                    break;
                case "pub.v1":
                    // Data that is not a JSON object is published as null. The publish is awaited,
                    // so the sender's ack comes only after every subscriber's send, and a failed
                    // send throws before the ack.
                    await _service.PublishAsync(topic, command.Body["data"] as JObject, cancellationToken).ConfigureAwait(false);
                    break;
                case "pulse.v1":
                    break;
                default:
                    return;
            }
            // The ack carries the command's id as ackId and gets a new id of its own, as every
            // message built by SendAsync does.
            await SendAsync("ack.v1", new JObject { ["ackId"] = command.Id }, cancellationToken).ConfigureAwait(false);
        }

        internal bool IsSubscribed(string topic)
        {
            lock (_topics)
            {
                return _topics.Contains(topic);
            }
        }

        internal Task SendMessageAsync(string topic, JObject data, CancellationToken cancellationToken)
        {
            // The number is taken even if the send later fails, so a client may see gaps in seq.
            return SendAsync("msg.v1", new JObject { ["topic"] = topic, ["seq"] = Interlocked.Increment(ref _sequence), ["data"] = data }, cancellationToken);
        }

        private Task SendAsync(string type, JObject body, CancellationToken cancellationToken)
        {
            return _client.ProcessMessageAsync(new CommandDto { Id = Guid.NewGuid(), Type = type, Body = body }, cancellationToken);
        }

        public Task ClientDisconnectedAsync()
        {
            _service.Remove(this);
            return Task.CompletedTask;
        }

        public void SetServerDisconnect(Func<CloseStatus, Task> requestDisconnect)
        {
        }

        public void Dispose()
        {
            _service.Remove(this);
        }
    }

    /// <summary>
    /// The envelope of every command both ways; its type tells how the body reads.
    /// </summary>
    public class CommandDto
    {
        /// <summary>
        /// Required.Always makes Json.NET reject a command whose id or type is missing or null; the
        /// body may be absent, which leaves Body null.
        /// </summary>
        [JsonProperty("id", Required = Required.Always)]
        public Guid Id { get; set; }

        [JsonProperty("type", Required = Required.Always)]
        public string Type { get; set; }

        [JsonProperty("body", Required = Required.Default)]
        public JObject Body { get; set; }
    }
}
