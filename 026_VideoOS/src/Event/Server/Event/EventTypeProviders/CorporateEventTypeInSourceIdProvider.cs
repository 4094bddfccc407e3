/*
 * Event type provider for external events whose source FQID kind is TriggerEvent. The source's
 * ObjectId becomes the event type id, because the message id is the same for all such events.
 */
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using System;

namespace VideoOS.Event.Server.Event.EventTypeProviders
{
    /// <summary>
    /// 'Corporate Binding' answer auxiliar class
    /// </summary>
    internal sealed class CorporateEventTypeInSourceIdProvider : EventTypeProvider
    {
        public CorporateEventTypeInSourceIdProvider(IStateGroupIdProvider stateGroupIdProvider)
            : base(stateGroupIdProvider)
        {
        }

        public override bool IsSpecifiedBy(BaseEvent baseEvent)
        {
            // Both conditions must hold. An ExternalEvent message from a source of any other kind
            // is not claimed here.
            return baseEvent.EventHeader.MessageId.Equals(EventMessageIds.ExternalEvent) &&
                   baseEvent.EventHeader.Source.FQID.Kind.Equals(Kind.TriggerEvent);
        }

        protected override Guid GetEventTypeId(BaseEvent baseEvent)
        {
            // The source object id tells these events apart, since they share one message id.
            return baseEvent.EventHeader.Source.FQID.ObjectId;
        }
    }
}
