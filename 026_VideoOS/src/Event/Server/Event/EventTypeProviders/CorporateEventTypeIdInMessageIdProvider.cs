/*
 * Event type provider for base events whose message id is neither among the converter's known
 * message ids nor the ExternalEvent id. The message id itself becomes the event type id.
 */
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform.Data;
using System;

namespace VideoOS.Event.Server.Event.EventTypeProviders
{
    /// <summary>
    /// 'Corporate Binding' answer auxiliar class
    /// </summary>
    internal sealed class CorporateEventTypeIdInMessageIdProvider : EventTypeProvider
    {
        public CorporateEventTypeIdInMessageIdProvider(IStateGroupIdProvider stateGroupIdProvider)
            : base(stateGroupIdProvider)
        {
        }

        public override bool IsSpecifiedBy(BaseEvent baseEvent)
        {
            // This test is disjoint from EventServerTypeIdInMessageIdProvider's, which accepts
            // only known ids other than ExternalEvent.
            return !EventTypeProvider.MessageIds.Contains(baseEvent.EventHeader.MessageId) &&
                   !baseEvent.EventHeader.MessageId.Equals(EventMessageIds.ExternalEvent);
        }

        protected override Guid GetEventTypeId(BaseEvent baseEvent)
        {
            // No conversion is applied; the id is used as it stands.
            return baseEvent.EventHeader.MessageId;
        }
    }
}
