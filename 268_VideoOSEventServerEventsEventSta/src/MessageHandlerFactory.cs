/*
 * Builds one message handler for each websocket connection of the events and status subscription
 * protocol. The constructor captures the shared services, and CreateAsync assembles a handler from
 * them without awaiting anything, returning it as a completed task. The session cache, client
 * validator, logger, parser factory and user-validator factory are the same instances for every
 * handler. Each handler gets its own timer and its own event, state and command mappers. Across
 * connections, state is shared only through the cache and the injected services.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    using Microsoft.Extensions.Logging;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using VideoOS.Central.Util;
    using VideoOS.Common.EnvironmentServices;
    using VideoOS.Common.WebSockets;
    using VideoOS.EventServer.Common.Domain.RestResources;
    using VideoOS.EventServer.Common.Domain.Items;
    using VideoOS.EventServer.Common.Infrastructure.Authorization;
    using VideoOS.EventServer.Common.Infrastructure.UserValidation;
    using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol;
    using VideoOS.EventServer.Events.Infrastructure.EventSource;

    public class MessageHandlerFactory : IIncomingMessageProcessorFactory<string, string>
    {
        private readonly ISessionCache _sessionCache;
        private readonly IFactory<ICommandMessageParser> _messageParserFactory;
        private readonly IClientValidator _clientValidator;
        private readonly IFactory<ITimer> _timerServiceFactory;
        private readonly IFactory<IUserValidator> _userValidatorFactory;
        /// <summary>
        /// Passed unchanged to every handler, together with the timer created for that handler.
        /// </summary>
        private readonly TimeSpan _connectAuthorizationTimeout;
        private readonly IFullyQualifiedIdentifierProvider _typeConverter;
        private readonly ILogger _logger;

        public MessageHandlerFactory(
            ISessionCache sessionCache,
            IFactory<ICommandMessageParser> messageParserFactory,
            IClientValidator clientValidator,
            IFactory<IUserValidator> userValidatorFactory,
            IFactory<ITimer> timerServiceFactory,
            TimeSpan connectAuthorizationTimeout,
            ILogger logger,
            IFullyQualifiedIdentifierProvider typeConverter)
        {
            _sessionCache = sessionCache;
            _messageParserFactory = messageParserFactory;
            _clientValidator = clientValidator;
            _timerServiceFactory = timerServiceFactory;
            _userValidatorFactory = userValidatorFactory;
            _connectAuthorizationTimeout = connectAuthorizationTimeout;
            _typeConverter = typeConverter;
            _logger = logger;
        }

        /// <summary>
        /// connectionId and cancellationToken are not used here. Task.FromResult returns an already
        /// completed task, and each call takes a fresh timer from the timer factory.
        /// </summary>
        public Task<IIncomingServerMessageProcessor<string, string>> CreateAsync(int connectionId, CancellationToken cancellationToken)
        {
            return Task.FromResult<IIncomingServerMessageProcessor<string, string>>(
                new MessageHandler(_messageParserFactory, _logger, _clientValidator,
                    _userValidatorFactory, new EventMapper(new RestResourceConverter(_typeConverter)),
                    new EventStateMapper(new RestResourceConverter(_typeConverter)), new CommandMapper(new EventToExtendedKindMapper()), _sessionCache,
                    _timerServiceFactory.Create(), _connectAuthorizationTimeout));
        }
    }
}
