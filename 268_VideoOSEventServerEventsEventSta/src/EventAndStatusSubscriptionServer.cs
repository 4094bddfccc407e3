/*
 * Builds and hosts a WebSocket server for event and state subscriptions. The constructor wires one
 * shared EventAndStatePusher, fed by the given sub-pushers, into a StateCache and into an
 * EventEngineFactory that makes a per-user engine. Sessions built from those engines live in a
 * SessionCache, and a MessageHandlerFactory uses that cache to process incoming string messages on
 * connections from a WebSocketServer over an HttpListener. Start launches the server loop once,
 * Stop cancels it and waits for it, and Dispose stops before releasing the parts.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.Common.WebSockets;
using VideoOS.Central.Util;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure.UserValidation;
using VideoOS.EventServer.Events.Domain.Authorization;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.ServiceHost.Common;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public sealed class EventAndStatusSubscriptionServer : IDisposable
    {
        private readonly ILogger _logger;
        private readonly IClientValidator _clientValidator;
        private readonly IFactory<IUserValidator> _userValidatorFactory;
        private readonly IStateGroupIdProvider _stateGroupIdProvider;

        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private readonly HttpListener _httpListener = new HttpListener();
        private readonly WebSocketServer<string, string> _serverEndpoint;
        private readonly EventAndStatePusher _eventAndStatePusher;
        private readonly AppConfingReader _appConfingReader;
        private readonly StateCache _stateCache;
        private readonly SessionCache _sessionCache;

        const int defaultInactiveSessionTimeoutSeconds = 30;

        private Task _runTask;

        public EventAndStatusSubscriptionServer(
            ILogger logger,
            IEventAuthorization eventAuthorization,
            IClientValidator clientValidator,
            IFactory<IUserValidator> userValidatorFactory,
            IEnumerable<IEventPusher> subEventPushers,
            IFullyQualifiedIdentifierProvider typeConverter,
            IStateGroupIdProvider stateGroupIdProvider,
            AppConfingReader appConfingReader,
            IUserIdTransformer userIdTransformer)
        {
            _logger = logger;
            _appConfingReader = appConfingReader;

            _clientValidator = clientValidator;
            _userValidatorFactory = userValidatorFactory;
            _stateGroupIdProvider = stateGroupIdProvider;

            _eventAndStatePusher = new EventAndStatePusher(subEventPushers);

            // This one value goes both to the engine factory, as the time each event cache keeps
            // sent events for resuming, and to the SessionCache, so both use the same window.
            int inactiveSessionTimeoutSeconds = _appConfingReader.GetEssResumeSessionTimeoutSeconds();
            _stateCache = new StateCache(_eventAndStatePusher, _logger);
            IEventEngineFactory eventEngineFactory = new EventEngineFactory(
                _eventAndStatePusher,
                eventAuthorization,
                _stateCache,
                _stateGroupIdProvider,
                new DateTimeService(),
                TimeSpan.FromSeconds(inactiveSessionTimeoutSeconds),
                userIdTransformer,
                _logger);

            _logger.LogInformation("Session resume timeout: {InactiveSessionTimeoutSeconds}", inactiveSessionTimeoutSeconds);

            // Each session gets its own engine from the factory for its user, and with it its own
            // rights filter, subscription rules and event cache.
            var sessionFactory = new Factory<ISession, IUser>(user => new Session(eventEngineFactory, user));
            var timerServiceFactory = new Factory<ITimer>(() => new ThreadingTimerService());

            _sessionCache = new SessionCache(sessionFactory, timerServiceFactory, inactiveSessionTimeoutSeconds, _logger);

            int connectAuthorizationTimeoutSeconds = _appConfingReader.GetEssConnectAuthorizationTimeoutSeconds();

            IIncomingMessageProcessorFactory<string, string> processorFactory = new MessageHandlerFactory(
                _sessionCache,
                new Factory<ICommandMessageParser>(() => new CommandMessageParser()),
                _clientValidator,
                _userValidatorFactory,
                new Factory<ITimer>(() => new ThreadingTimerService()),
                TimeSpan.FromSeconds(connectAuthorizationTimeoutSeconds),
                _logger,
                typeConverter);

            _logger.LogInformation("Connection authorization timeout: {ConnectAuthorizationTimeoutSeconds}", connectAuthorizationTimeoutSeconds);

            var connectionFactory = new WebSocketConnectionFactory<string, string>(_logger);
            _serverEndpoint = new WebSocketServer<string, string>(_httpListener, connectionFactory, processorFactory, _logger);
        }

        /// <summary>
        /// Drops the given item ids from the shared state cache, which every engine reads when it
        /// builds a state snapshot.
        /// </summary>
        public void ClearStateCacheForItems(IEnumerable<Guid> ids)
        {
            _stateCache.RemoveItemsFromCache(ids);
        }

        public void Start(string urlPrefix)
        {
            // A second Start only logs an error; _runTask is never cleared, so this also happens
            // after Stop.
            if (_runTask != null)
            {
                _logger.LogError("EventAndStatusSubscriptionServer already running");
                return;
            }

            // The task is stored rather than awaited; Stop cancels _cts and then waits for it.
            _runTask = _serverEndpoint.RunAsync(new[] { urlPrefix }, _cts.Token);
        }

        public void Stop()
        {
            if (_runTask == null)
            {
                _logger.LogError("EventAndStatusSubscriptionServer not running");
                return;
            }

            // Cancelling the token ends RunAsync, and blocking on the task surfaces any failure
            // from the loop; that failure is logged rather than rethrown, so Dispose can continue.
            try
            {
                _cts.Cancel();
                _runTask.GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                _logger.LogError(e, "EventAndStatusSubscriptionServer");
            }
        }

        public void Dispose()
        {
            // Stopping first ends the server loop before its endpoint, caches and pusher are
            // disposed; if Start was never called, Stop just logs an error and disposal proceeds.
            Stop();
            _cts.Dispose();
            _serverEndpoint.Dispose();
            _sessionCache.Dispose();
            _stateCache.Dispose();
            _eventAndStatePusher.Dispose();
            _runTask?.Dispose();
            _httpListener.Dispose();
        }

        /// <summary>
        /// Adapts ICommunicationServiceHostLog calls onto the ILogger, passing the service value as
        /// the single template argument.
        /// </summary>
        private class CommunicationServiceHostLogWrapper : ICommunicationServiceHostLog
        {
            private ILogger _logger;

            public CommunicationServiceHostLogWrapper(ILogger logger)
            {
                _logger = logger;
            }

            public void Debug(string service, string format)
            {
                _logger.LogDebug(format, service);
            }

            public void Info(object service, string message)
            {
                _logger.LogInformation(message, service);
            }

            public void Error(object service, string message, Exception error)
            {
                // The message and the exception text are interpolated into the template itself,
                // with service as its argument.
                _logger.LogError($"{message}. Exception: {error}", service);
            }
        }
    }
}
