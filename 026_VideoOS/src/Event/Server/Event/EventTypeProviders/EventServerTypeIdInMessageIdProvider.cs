/*
 * Event type provider for base events whose message id is one of the converter's known message ids
 * other than ExternalEvent. It translates that internal id into a stored event type id, preferring
 * a conversion that depends on the source kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Communication.Corporate;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event.EventTypeProviders
{
    /// <summary>
    /// for 'Corporate Binding' answer auxiliar class
    /// </summary>
    internal sealed class EventServerTypeIdInMessageIdProvider : EventTypeProvider
    {
        /// <summary>
        /// A private converter per instance, used only for the id translations below.
        /// </summary>
        private readonly CorporateEventConverter _corporateEventConverter = new CorporateEventConverter();

        public EventServerTypeIdInMessageIdProvider(IStateGroupIdProvider stateGroupIdProvider)
            : base(stateGroupIdProvider)
        {
        }

        public override bool IsSpecifiedBy(BaseEvent baseEvent)
        {
            // The filtered sequence is rebuilt on every call, so ExternalEvent never matches here
            // even though it is in MessageIds.
            return EventTypeProvider.MessageIds.Except(
                    new List<Guid>()
                    {
                        EventMessageIds.ExternalEvent,
                    })
                .Contains(baseEvent.EventHeader.MessageId);
        }

        protected override Guid GetEventTypeId(BaseEvent baseEvent)
        {
            var internalEventId = baseEvent.EventHeader.MessageId;
            // Guid.Empty stands in for the kind when the source or its FQID is missing.
            var storedEventId = _corporateEventConverter.ConvertToStoredEventTypeId(internalEventId, baseEvent.EventHeader.Source?.FQID?.Kind ?? Guid.Empty);
            // If the kind-aware conversion changed the id, that result wins; otherwise the generic
            // conversion from the internal id is used.
            if (storedEventId != internalEventId)
            {
                return storedEventId;
            }

            return _corporateEventConverter.ConvertFromInternalEventId(internalEventId);
        }
    }
}
