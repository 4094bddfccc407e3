/*
 * Builds the State entry for a domain event from its type id, source path, timestamp and state
 * group id. Unlike EventMapper, it copies no event id and no data.
 */
using System;
using VideoOS.EventServer.Common.Domain.RestResources;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class EventStateMapper : IEventStateMapper
    {
        private readonly IRestResourceConverter _sourceConverter;

        public EventStateMapper(IRestResourceConverter sourceConverter)
        {
            _sourceConverter = sourceConverter;
        }
        public State ToState(Domain.Entity.Event coreEvent)
        {
            if (coreEvent.EventType == null) return null;
            var protocolState = new State();
            protocolState.Type = coreEvent.EventType.Id;
            protocolState.Source = _sourceConverter.GetRestResourcePath(coreEvent?.EventSource);
            protocolState.Time = coreEvent.Timestamp;
            // The event type must carry a state group id; Value throws InvalidOperationException
            // when it is null.
            protocolState.StateGroupId = coreEvent.EventType.StateGroupId.Value;

            return protocolState;
        }
    }
}
