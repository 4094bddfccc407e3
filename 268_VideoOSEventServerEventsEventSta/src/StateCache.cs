/*
 * Keeps the latest state event for each pair of state group and source, fed by the event pusher it
 * subscribes to in the constructor. Each batch is handled under the buffer's lock. A
 * configuration-change event that reports a deletion purges every cached state of the deleted
 * item. Any other event that has a state group and a source replaces the cached entry, unless the
 * cached entry is newer. Dispose unsubscribes from the pusher.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Microsoft.Extensions.Logging;
    using VideoOS.EventServer.Events.Domain.Entity;
    using VideoOS.EventServer.Events.Domain.Parser;
    using Utils = VideoOS.EventServer.Events.Domain.Utils;

    internal sealed class StateCache : EventBuffer, IEventReceiver, IStateCache
    {
        /// <summary>
        /// Keyed by state group and source object id, so each source keeps at most one state per
        /// group. A tie in timestamp goes to the event that arrived last.
        /// </summary>
        private readonly ConcurrentDictionary<(Guid stateGroupId, Guid sourceId), Event> _cache =
            new ConcurrentDictionary<(Guid stateGroupId, Guid sourceId), Event>();
        private readonly IEventPusher _eventPusher;
        private readonly ILogger _logger;
        
        private readonly HashSet<Guid> IgnoreStateGroupOrderCheck = new HashSet<Guid>
        {
            new Guid("8B9B8FA4-3510-4725-8BD0-01AB4E8A71C1"), //LPR/Analytics, they may have "loitering state on" after "loitering state off"
            new Guid("60217956-BEA0-4C7D-ADD5-6485C2176FFD") //ONVIF Custom group
        };

        public StateCache(IEventPusher eventPusher, ILogger logger)
        {
            _eventPusher = eventPusher;
            _logger = logger;
            _eventPusher.SubscribeEventReceiver(this);
        }

        protected override void UnsafeProcessEvents(IEnumerable<Event> events)
        {
            lock (LockObject)
            {
                foreach (var theEvent in events)
                {
                    // A deletion notice is consumed here. Other configuration-change events fall
                    // through to the state handling below.
                    if (theEvent.EventType.Id == Utils.EventMessageIds.SystemConfigurationChanged
                        && RemoveFromCache(theEvent))
                    {
                        continue;
                    }
                    // Events whose state group is missing or Guid.Empty are not cached.
                    if (!theEvent.EventType?.StateGroupId.IsNullOrEmpty() ?? false)
                    {
                        // Events whose source object id is missing or Guid.Empty are not cached
                        // either.
                        if (!(theEvent.EventSource?.ObjectId).IsNullOrEmpty())
                        {
                            var key = (stateGroupId: (Guid)theEvent.EventType.StateGroupId, sourceId: theEvent.EventSource.ObjectId);
                            // An event older than the cached one is dropped, while an equal
                            // timestamp replaces the entry. Example: if the cached event has time
                            // 5, an incoming event at time 3 is ignored and one at time 5 replaces
                            // it.
                            if (_cache.TryGetValue(key, out var existingEvent) &&
                                existingEvent.Timestamp > theEvent.Timestamp)
                            {
                                //Skip check if the stategroup has states without enough time span between them
                                if (!IgnoreStateGroupOrderCheck.Contains((Guid)theEvent.EventType.StateGroupId) 
                                    && existingEvent.EventType.Id != theEvent.EventType.Id)
                                {
                                    var message = string.Format(CultureInfo.InvariantCulture, 
                                        "StateCache.UnsafeProcessEvents:  Out of order? Device:{0} {3}, EventId EventId:{1} before {2}, Comparing {4} > {5}",
                                        theEvent.EventSource.ObjectId, existingEvent.EventType.Id, theEvent.EventType.Id, 
                                        theEvent.EventSourceName, existingEvent.Timestamp, theEvent.Timestamp);
                                    _logger.LogWarning(message);
                                }
                            }
                            else
                            {
                                _cache[key] = theEvent;
                            }
                        }
                    }
                }
            }
        }

        public IEnumerable<Event> GetCurrentStates()
        {
            lock (LockObject)
            {
                // The copy is taken under the lock, so callers can enumerate it while new events
                // keep updating the cache.
                return _cache.Values.ToArray();
            }
        }

        /// <summary>
        /// Removes every state whose source id appears in ids, for any state group. Ids that are
        /// not in the cache remove nothing.
        /// </summary>
        public void RemoveItemsFromCache(IEnumerable<Guid> ids)
        {
            lock (LockObject)
            {
                foreach (var id in ids)
                {
                    foreach (var key in _cache.Keys.Where(k => k.sourceId == id).ToList())
                        _cache.TryRemove(key, out _);
                }
            }
        }

        /// <summary>
        /// Returns true only for a parsed configuration-change event whose action is "deleted". The
        /// last segment of the related item's REST path is passed to Guid.Parse, which throws if
        /// that segment is not a Guid. Every cached state whose sourceId equals that Guid is then
        /// removed.
        /// </summary>
        private bool RemoveFromCache(Event @event)
        {
            bool removed = false;
            var data = SystemConfigurationChangedEventDataParser.Parse(@event, _logger);
            if (data != null && data.Action == "deleted")
            {
                var idStr = data.RelatedItem.RelatedItemRestResource.Split('/');
                var id = Guid.Parse(idStr.Last());
                lock (LockObject)
                {
                    foreach (var key in _cache.Keys.Where(k => k.sourceId == id).ToList())
                        if (!_cache.TryRemove(key, out _))
                        {
                            _logger.LogInformation("Could not remove element {RelatedItemRestResource} from state cache.", data.RelatedItem.RelatedItemRestResource);
                        }
                }

                removed = true;
            }

            return removed;
        }

        #region Dispose
        private bool _disposedValue;
        private void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _eventPusher.UnsubscribeEventReceiver(this);
                }
            }

            _disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
