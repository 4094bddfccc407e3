/*
 * Turns parsed protocol commands into domain objects by delegating to two mappers. Subscription
 * commands go to a SubscriptionMapper built from the supplied IEventToExtendedKindMapper, and
 * StartSession goes to a SessionMapper. The class keeps no other state, so every result comes
 * straight from those two mappers.
 */
using System;
using System.Net;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;
using VideoOS.EventServer.Events.Infrastructure.EventSource;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    internal class CommandMapper : ICommandMapper
    {
        private readonly ISubscriptionMapper _subscriptionMapper;
        private readonly ISessionMapper _sessionMapper = new SessionMapper();

        public CommandMapper(IEventToExtendedKindMapper eventToExtendedKindMapper)
        {
            _subscriptionMapper = new SubscriptionMapper(eventToExtendedKindMapper);
        }

        public (ISubscriptionUpdate, HttpStatusCode, string) FromProtocol(AddSubscription addSubscription)
        {
           return _subscriptionMapper.FromProtocol(addSubscription);
        }

        public ISubscriptionUpdate FromProtocol(RemoveSubscription removeSubscription)
        {
            return _subscriptionMapper.FromProtocol(removeSubscription);
        }

        public (Guid, Guid) FromProtocol(StartSession startSession)
        {
            return _sessionMapper.FromProtocol(startSession);
        }
    }
}
