/*
 * Handles one WebSocket connection's JSON command protocol for event status subscriptions.
 * ValidateClientAsync checks credentials at handshake when an Authorization header is present or
 * late authorization is off. Otherwise it marks authorization as required and starts a timer that
 * requests a disconnect unless an Authenticate command succeeds first. ProcessMessageAsync parses
 * each message, handles commands one at a time behind a semaphore, and writes JSON responses
 * through the outgoing processor. StartSession binds a cached session and registers this handler
 * as its event receiver, after which PushAsync sends numbered event batches. Disconnecting or
 * disposing marks the session inactive and stops the timer.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Central.Util;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.UserAuthentication;
using VideoOS.Common.WebSockets;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.UserValidation;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;
using Event = VideoOS.EventServer.Events.Domain.Entity.Event;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public class MessageHandler : IIncomingServerMessageProcessor<string, string>, IMessageProcessor<string>, IDisposable, IAsyncEventReceiver
    {
        private const string BearerPrefix = "Bearer";

        private readonly ILogger _logger;

        private readonly IClientValidator _clientValidator;
        private readonly IFactory<IUserValidator> _userValidatorFactory;

        /// <summary>
        /// Must be set before any message is processed or pushed, because it is used without a null
        /// check.
        /// </summary>
        IMessageProcessor<string> _outgoingProcessor;

        // Mapper
        private readonly ICommandMessageParser _messsageParser;
        private IEventMapper _eventToExposedEventMapper;
        private IEventStateMapper _eventToStateMapper;
        private readonly ICommandMapper _commandMapper;
        private readonly ISessionCache _sessionCache;
        private readonly ITimer _timerService;

        // Session
        private ISession _currentSession;
        /// <summary>
        /// Stays null until validation succeeds, and also when the principal is not a user. It is
        /// passed as is to GetOrCreateSession.
        /// </summary>
        private IUser _user;
        private readonly TimeSpan _connectAuthorizationTimeout;
        private readonly bool _lateAuthorizationAllowed;
        /// <summary>
        /// True only between a header-less handshake with late authorization allowed and a
        /// successful Authenticate. While it is true, any other command closes the connection.
        /// </summary>
        private bool _authorizationRequired;
        private readonly object sequenceNumberLock = new object();
        /// <summary>
        /// Incremented under sequenceNumberLock so that concurrent pushes get distinct, increasing
        /// numbers.
        /// </summary>
        private long _sequenceNumber;
        /// <summary>
        /// Capacity one, so commands on this connection are handled strictly one after another.
        /// </summary>
        private readonly SemaphoreSlim _commandLock = new SemaphoreSlim(1,1);

        /// <summary>
        /// Delegate to disconnect from the server end.  This will be added as an event handler to the timeout service.
        /// </summary>
        private Func<CloseStatus, Task> _requestDisconnect;

        public MessageHandler(
            IFactory<ICommandMessageParser> messageParserFactory,
            ILogger logger,
            IClientValidator clientValidator,
            IFactory<IUserValidator> userValidatorFactory,
            IEventMapper eventToExposedEventMapper,
            IEventStateMapper eventToStateMapper,
            ICommandMapper commandMapper,
            ISessionCache sessionCache,
            ITimer timerService,
            TimeSpan connectAuthorizationTimeout)
        {
            _messsageParser = messageParserFactory.Create();
            _logger = logger;
            _clientValidator = clientValidator;
            _userValidatorFactory = userValidatorFactory;
            _eventToExposedEventMapper = eventToExposedEventMapper;
            _eventToStateMapper = eventToStateMapper;
            _commandMapper = commandMapper;
            _sessionCache = sessionCache;
            _timerService = timerService;
            _connectAuthorizationTimeout = connectAuthorizationTimeout;
            // For example, a zero timeout turns off late authorization, so the handshake itself
            // must carry an Authorization header.
            _lateAuthorizationAllowed = connectAuthorizationTimeout > TimeSpan.Zero;
        }

        public async Task ProcessMessageAsync(string message, CancellationToken cancellationToken)
        {
            ResponseBase response = null;
            // process the command
            (var command, var error) = _messsageParser.GetCommand(message);
            // Parsing happens outside the lock. The lock is taken before the try, so the finally
            // releases only a lock that is held.
            _commandLock.Wait(cancellationToken);

            try
            {
                // This check comes before the parse-error check. Even a malformed message from an
                // unauthenticated client closes the connection with PolicyViolation instead of
                // getting an error response.
                if (_authorizationRequired && !(command is Authenticate))
                {
                    throw new ProcessMessageException(new CloseStatus(WebSocketCloseStatus.PolicyViolation, "Authenticate message expected"));
                }

                if (error != null)
                {
                    // Fatal parse errors close the connection with ProtocolError. Non-fatal ones
                    // are sent back as the response.
                    if (error.FatalError)
                    {
                        throw new ProcessMessageException(new CloseStatus(WebSocketCloseStatus.ProtocolError, error.Error.ErrorText));
                    }
                    response = error;
                }
                else
                {
                    switch (command)
                    {
                        case Authenticate authenticate:
                            // A second Authenticate, or one after a successful header check, gets
                            // 409 Conflict and no revalidation.
                            if (!_authorizationRequired)
                            {
                                response = new ErrorResponse(command.CommandId, HttpStatusCode.Conflict, "Client is already authenticated.");
                                break;
                            }
                            (var validateStatus, var principal) = (HttpStatus.Success, null as ClaimsPrincipal);
                            // A new validator is created for each check and disposed once
                            // validation completes.
                            using (var userValidator = _userValidatorFactory.Create())
                                (validateStatus, principal) = await _clientValidator.ValidateClientAsync(authenticate.Token, userValidator, cancellationToken);
                            if (validateStatus.IsSuccess())
                                _user = ExtractUser(principal);
                            else
                                throw new ProcessMessageException(new CloseStatus(WebSocketCloseStatus.PolicyViolation, "Unauthorized Access"));
                            response = new SuccessResponse(command.CommandId);
                            // Cleared only after success, because a failed validation throws above
                            // and leaves authorization required.
                            _authorizationRequired = false;
                            break;
                        case AddSubscription x:
                            if (_currentSession == null)
                            {
                                response = new ErrorResponse(command.CommandId, HttpStatusCode.Conflict, "A session must be started before a subscription can be made");
                            }
                            else
                            {
                                (ISubscriptionUpdate subscriptionUpdate, HttpStatusCode status, string error2) = _commandMapper.FromProtocol(x);
                                // Keeps its default value when mapping fails, and the error branch
                                // then reports the mapper's status.
                                Guid clientSubscriptionId = default;
                                if (status.IsSuccess())
                                    (clientSubscriptionId, status, error2) = _currentSession.UpdateSubscription(subscriptionUpdate);
                                // Covers both failures: a failed mapping and a rejected session
                                // update.
                                if (status.IsSuccess())
                                {
                                    response = new SubscriptionUpdateResponse(command.CommandId, status, clientSubscriptionId);
                                    var sessionId = _currentSession.SessionId;
                                    var rules = JsonConvert.SerializeObject(subscriptionUpdate.SubscriptionRules);
                                    _logger.LogInformation("Subscription added:\n Session id: {SessionId}\n Subscription id: {SubscriptionId}\n Subscription Rules: {SubscriptionRules}", sessionId, clientSubscriptionId, rules);
                                }
                                else
                                {
                                    response = new ErrorResponse(command.CommandId, status, error2);
                                }
                            }
                            break;
                        case RemoveSubscription y:
                            if (_currentSession == null)
                            {
                                response = new ErrorResponse(command.CommandId, HttpStatusCode.Conflict, "A session must be started before a subscription created or deleted");
                            }
                            else
                            {
                                (var clientSubscriptionId, var status, var error2) = _currentSession.UpdateSubscription(_commandMapper.FromProtocol(y));
                                if (status.IsSuccess())
                                {
                                    response = new RemoveSubscriptionResponse(command.CommandId, status);                               
                                    var sessionId = _currentSession.SessionId;
                                    _logger.LogInformation("Subscription removed:\n Session id: {SessionId}\n Subscription id: {SubscriptionId}", sessionId, clientSubscriptionId);
                                }
                                else
                                {
                                    response = new ErrorResponse(command.CommandId, status, error2);
                                }
                            }
                            break;
                        case StartSession z:
                            (var requestedSessionId, var sessionClientId) = _commandMapper.FromProtocol(z);
                            // The same id keeps the current session. A different id marks the old
                            // session inactive in the cache before getting or creating the new
                            // one.
                            if (_currentSession == null || _currentSession.SessionId != requestedSessionId)
                            {
                                if (_currentSession != null)
                                {
                                    _sessionCache.SessionInactive(_currentSession.SessionId);
                                }
                                _currentSession = _sessionCache.GetOrCreateSession(requestedSessionId, sessionClientId, _user);
                            }

                            // Runs even when the session did not change, so a session restarted on
                            // this connection pushes to this handler.
                            _currentSession.SetEventReceiver(this);
                            // For example, if the cache hands back a session whose id differs from
                            // the requested one, the status is 201 Created; otherwise it is 200
                            // OK.
                            var status2 = _currentSession.SessionId == requestedSessionId ? HttpStatusCode.OK : HttpStatusCode.Created;
                            response = new StartSessionResponse(command.CommandId, status2, _currentSession.SessionId, _sessionCache.InactiveTimeoutSeconds);
                            break;
                        case GetState:
                            if (_currentSession == null)
                            {
                                response = new ErrorResponse(command.CommandId, HttpStatusCode.Conflict, "A session must be started before states can be returned");
                                // GetState sends its own responses and returns early, skipping the
                                // common send at the end; the finally still releases the lock.
                                await _outgoingProcessor.ProcessMessageAsync(response.ToJson(), cancellationToken);
                            }
                            else
                            {
                                await _currentSession.GetCurrentState(async eventdata =>
                                                {
                                                    // Events that the state mapper maps to null are
                                                    // dropped from the reply.
                                                    var states = eventdata.Select(x => _eventToStateMapper.ToState(x)).Where(s => s != null).ToList();
                                                    response = new GetStateResponse(command.CommandId, HttpStatusCode.OK, states);
                                                    await _outgoingProcessor.ProcessMessageAsync(response.ToJson(), cancellationToken);
                                                });
                            }
                            return;
                        default:
                            _logger.LogError("Unexpected command was passed: {Command}", command);
                            // A parsed command of no handled type gets 400 Bad Request.
                            response = new ErrorResponse(command.CommandId, HttpStatusCode.BadRequest, "Unknown command"); break;
                    }
                }
                await _outgoingProcessor.ProcessMessageAsync(response.ToJson(), cancellationToken);
            }
            finally
            {
                _commandLock.Release();
            }
        }

        /// <summary>
        /// The principal counts as a user when the "vms_sub_type" claim is "user", or when that
        /// claim is absent and "sub" is non-empty. For example, a sub type of "client" yields null.
        /// The full name comes from the "name" claim and may be null.
        /// </summary>
        private static IUser ExtractUser(ClaimsPrincipal claimsPrincipal)
        {
            var claims = claimsPrincipal.Claims;
            var subType = claims.FirstOrDefault(c => c.Type == "vms_sub_type")?.Value;
            var vmsUserName = claims.FirstOrDefault(c => c.Type == "sub")?.Value;
            if (subType == "user" || (subType == null && !String.IsNullOrEmpty(vmsUserName)))
            {
                var fullUserName = claims.FirstOrDefault(c => c.Type == "name")?.Value;
                return new UserWrapper(fullUserName, vmsUserName);
            }

            return null;
        }
        public void SetResponseMessageProcessor(IMessageProcessor<string> responseMessageProcessor)
        {
            _outgoingProcessor = responseMessageProcessor;
        }

        public void SetServerDisconnect(Func<CloseStatus, Task> requestDisconnect)
        {
            _requestDisconnect = requestDisconnect;
        }

        public async Task<HttpStatus> ValidateClientAsync(NameValueCollection headers, CancellationToken cancellationToken)
        {
            // for backward compatibility, we allow late authorization if the timeout is greater than zero.
            if (_lateAuthorizationAllowed && !headers.AllKeys.Any(x => x.Equals("Authorization", StringComparison.OrdinalIgnoreCase)))
            {
                // During handshake there was no Authorization header.  We are going to allow the client to authorize after connection.

                // An idle connection with no authorization will be disconnected after the timeout period.
                _authorizationRequired = true;

                // IdleConnectionTimeout checks the flag when the timer fires, so a client that
                // authenticates in time is not disconnected.
                _timerService.Elapsed += IdleConnectionTimeout;

                // start a timeout for the connection until the succesful JWT Authorization has taken place.
                _timerService.StartTimer(_connectAuthorizationTimeout, Timeout.InfiniteTimeSpan);

                // Handshake succeeds with no credential check, and _user stays null until
                // Authenticate succeeds.
                return HttpStatus.Success;
            }

            // This is the original operation when the Sercurity header was used on the initial handshake.
            (var validateStatus, var principal) = (HttpStatus.Success, null as ClaimsPrincipal);
            using (var userValidator = _userValidatorFactory.Create())
                (validateStatus, principal) = await _clientValidator.ValidateClientAsync(headers, userValidator, cancellationToken);
            // A failed status goes back to the caller unchanged, and _user is left as it was.
            if (validateStatus.IsSuccess())
                _user = ExtractUser(principal);

            return validateStatus;
        }

        private void IdleConnectionTimeout(object sender, EventArgs e)
        {
            if (_authorizationRequired)
            {
                // Does nothing if no disconnect delegate has been set through SetServerDisconnect.
                _requestDisconnect?.Invoke(new CloseStatus(WebSocketCloseStatus.ProtocolError, "No Authorization message received within the timeout period"));
            }
        }

        /// <summary>
        /// Mapping and numbering share one lock, so each batch's number matches the order in which
        /// the batches were built. Serialization and sending happen outside the lock, without a
        /// cancellation token.
        /// </summary>
        public Task PushAsync(IEnumerable<Event> events)
        {
            // Send the list of events to the connected client.
            EventsMessage eventsMessage;
            lock (sequenceNumberLock)
            {
                // Events that the mapper turns into null are left out. An empty or fully filtered
                // batch is still sent and still uses a number.
                var eventStream = events.Select(e => _eventToExposedEventMapper.ToProtocolEvent(e)).Where(e => e != null).ToList();

                // Pre-increment, so the first batch on a connection carries sequence number 1.
                eventsMessage = new EventsMessage(++_sequenceNumber, eventStream);
            }
            string data = eventsMessage.ToJson();
            return _outgoingProcessor.ProcessMessageAsync(data, CancellationToken.None);
        }

        public Task ClientDisconnectedAsync()
        {
            // delegate to the HandleRequest for a websockets connection that returns immediately when connection is disconnected
            ReleaseResources();
            return Task.CompletedTask;
        }

        #region IDisposable Support
        private bool _disposedValue;

        /// <summary>
        /// Both paths release the session and stop the timer, whatever the value of disposing. The
        /// flag makes a second Dispose a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                ReleaseResources();
                _timerService?.StopAndDispose();

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Clears _currentSession after marking it inactive, so a later call from Dispose does not
        /// mark it inactive twice. The timer is only stopped here; Dispose also disposes it.
        /// </summary>
        private void ReleaseResources()
        {
            if (_currentSession != null)
            {
                _sessionCache.SessionInactive(_currentSession.SessionId);
                _currentSession = null;
            }
            _timerService?.StopTimer();
        }
        #endregion
    }
    public static class HttpStatusCodeExtensions
    {
        /// <summary>
        /// Treats 100–399 inclusive as success, so informational and redirection codes pass. For
        /// example, 302 gives true and 409 gives false.
        /// </summary>
        public static bool IsSuccess(this HttpStatusCode statusCode)
        {
            int statusCodeValue = (int)statusCode;
            return statusCodeValue >=100 && statusCodeValue <=399;
        }
    }
}
