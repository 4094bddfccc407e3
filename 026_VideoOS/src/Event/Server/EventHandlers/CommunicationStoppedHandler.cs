/*
 * Reacts to CommunicationStopped events from devices flagged as not licensed by raising a
 * DeviceLicenseRemoved event. HandleEvent looks up the source item in the shared ItemRepository
 * and reads its "ErrorNotLicensed" state. If that state is true, it waits 100 ms and then sends a
 * new event to the event processor. The new event reuses the source FQID but gets a fresh id and
 * the current UTC time. Events without that message id, a source, a known item or a set state are
 * ignored.
 */
extern alias Integration;
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform.Data;
using EventType = VideoOS.EventServer.Events.Domain.Entity.EventType;

using BuiltInEventTypes = Integration::VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes;

namespace VideoOS.Event.Server.EventHandlers
{
    internal class CommunicationStoppedHandler
    {
        private readonly ItemRepository _itemStatus;
        private readonly IEventProcessor _eventProcessor;

        public CommunicationStoppedHandler(ItemRepository itemStatus, IEventProcessor eventProcessor)
        {
            _itemStatus = itemStatus ?? throw new ArgumentNullException(nameof(itemStatus));
            _eventProcessor = eventProcessor ?? throw new ArgumentNullException(nameof(eventProcessor));
        }

        internal void Handle(object sender, EventProcessedEventArgs args)
        {
            foreach (var receivedEvent in args.Events)
            {
                HandleEvent(receivedEvent);
            }
        }

        private void HandleEvent(BaseEvent baseEvent)
        {
            // Each condition is checked before the next dereference, so a missing event, header,
            // source or FQID ends the method without throwing.
            if (baseEvent?.EventHeader == null ||
               (baseEvent.EventHeader.MessageId != BuiltInEventTypes.EventIDs.CommunicationStopped) ||
               baseEvent.EventHeader.Source == null ||
               baseEvent.EventHeader.Source.FQID == null)
            {
                return;
            }

            // The repository is keyed by ObjectId, so only the source's object id is used for the
            // lookup.
            BaseItem item = _itemStatus.Item(baseEvent.EventHeader.Source.FQID.ObjectId);
            if (item == null)
            {
                return;
            }

            // Nullable: null means the item has no such state, which is treated the same as false
            // and raises nothing.
            bool? state = item.GetState("ErrorNotLicensed");
            if (!state.HasValue)
            {
                return;
            }

            if (state.Value)
            {
                // Sometimes it happens too early before wasListed settles correctly...
                Task.Delay(100).ContinueWith(_ =>
                {
                    // The timestamp is taken when the delay ends, not from the original event, so
                    // it is at least 100 ms later than the stop.
                    _eventProcessor.ProcessEvent(new EventServer.Events.Domain.Entity.Event
                    {
                        Id = Guid.NewGuid(),
                        EventSource = baseEvent.EventHeader.Source.FQID,
                        EventType = new EventType
                        {
                            Id = EventMessageIds.DeviceLicenseRemoved,
                        },
                        Timestamp = DateTime.UtcNow,
                    }, true);
                });
            }
        }
    }
}
