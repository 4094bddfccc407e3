/*
 * Delivers base events to subscribed IEventReceivers. Each batch is mapped to domain events once,
 * and the resulting list is handed to every subscriber through the SubscribersHandler. The handler
 * also holds the subscriptions and is disposed with the pusher. Subscribe and unsubscribe return
 * the handler's own result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Central.Util;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi;
using VideoOS.EventServer.Events.Domain.Mappers;
using VideoOS.Platform.Data;
using VideoOS.Utilities.Validation;

namespace VideoOS.Event.Server.Event
{
    internal class EventPusher : IEventPusher, IDisposable
    {
        private readonly SubscribersHandler<IEventReceiver> _subscribersHandler = new SubscribersHandler<IEventReceiver>();
        private readonly IBaseEventToEventMapper _baseEventToEventMapper;

        public EventPusher(IBaseEventToEventMapper baseEventToEventMapper)
        {
            baseEventToEventMapper.NullCheck(nameof(baseEventToEventMapper));
            _baseEventToEventMapper = baseEventToEventMapper;
        }

        public void Dispose()
        {
            _subscribersHandler.Dispose();
        }

        public bool SubscribeEventReceiver(IEventReceiver eventReceiver)
        {
            return _subscribersHandler.Subscribe(eventReceiver);
        }

        public bool UnsubscribeEventReceiver(IEventReceiver eventReceiver)
        {
            return _subscribersHandler.Unsubscribe(eventReceiver);
        }

        public void Push(IEnumerable<BaseEvent> baseEvents)
        {
            // ToList runs the mapping once, up front, so all subscribers share one materialized
            // list instead of re-mapping per subscriber.
            var events = baseEvents.Select(baseEvent => _baseEventToEventMapper.ToEvent(baseEvent)).ToList();

            // An empty batch, or one with no events, reaches no subscriber.
            if (events.Count == 0)
            {
                return;
            }

            _subscribersHandler.Notify(subscriber => subscriber.Push(events));
        }
    }
}
