/*
 * Builds a per-user EventEngine. The pusher, state cache, group-id provider, authorization, clock,
 * retention time and logger are held by the factory and shared. Each Create call makes a fresh
 * RightsFilter for that user, a fresh SubscriptionRuleEngine and a fresh EventCache, so sessions
 * share one event stream and state snapshot but keep separate filters, subscriptions and replay
 * history.
 */
using Microsoft.Extensions.Logging;
using System;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Events.Domain.Authorization;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public class EventEngineFactory : IEventEngineFactory
    {
        private readonly ILockableEventPusher _eventPusher;
        private readonly IStateCache _stateCache;
        private readonly IStateGroupIdProvider _stateGroupProvider;
        private readonly IEventAuthorization _eventAuthorization;
        private readonly IDateTimeService _dateTimeService;
        private readonly TimeSpan _retentionTime;
        private readonly IUserIdTransformer _userIdTransformer;
        private readonly ILogger _logger;

        public EventEngineFactory(
            ILockableEventPusher eventPusher,
            IEventAuthorization eventAuthorization,
            IStateCache stateCache,
            IStateGroupIdProvider stateGroupProvider,
            IDateTimeService dateTimeService,
            TimeSpan retentionTime,
            IUserIdTransformer userIdTransformer,
            ILogger logger)
        {
            _eventPusher = eventPusher;
            _eventAuthorization = eventAuthorization;
            _stateCache = stateCache;
            _stateGroupProvider = stateGroupProvider;
            _dateTimeService = dateTimeService;
            _retentionTime = retentionTime;
            _userIdTransformer = userIdTransformer;
            _logger = logger;
        }

        public IEventEngine Create(IUser user)
        {
            return new EventEngine(
                _eventPusher,
                _stateCache,
                new RightsFilter(user, _eventAuthorization, _userIdTransformer),
                new SubscriptionRuleEngine(_stateGroupProvider),
                new EventCache(_retentionTime, _dateTimeService),
                _logger);
        }
    }
}
