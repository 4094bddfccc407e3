/*
 * Holds all event types fetched through the config REST client, keyed by id, and answers type,
 * name and state-group lookups from that snapshot. Initialize must set the client before
 * UpdateAsync or a group lookup runs. Each successful update builds a new dictionary, swaps it in
 * whole, then clears the per-state-group query cache. After Stop, updates return false without
 * fetching, while lookups keep serving the last snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Events.Domain.Configuration.EventTypes
{
    using VideoOS.EventServer.Common.ConfigRestApi.Client;

    public class EventsTypeCache : IDictTryGetValue<Guid, string>, IStateGroupIdProvider, IEventTypeProvider
    {
        private readonly ILogger _logger;

        public EventsTypeCache(ILogger logger)
        {
            _logger = logger;
        }

        private IConfigRestApiClient _configRestApiClient;
        
        /// <summary>
        /// Only UpdateCache assigns this field, always with a new dictionary, so readers see either
        /// the whole old set or the whole new set.
        /// </summary>
        private Dictionary<Guid, EventTypes> _eventTypes = new Dictionary<Guid, EventTypes>();

        /// <summary>
        /// Holds one query per state group, and doubles as the lock object that guards itself.
        /// </summary>
        private Dictionary<Guid, IEnumerable<Guid>> _eventTypesInStateGroup = new Dictionary<Guid, IEnumerable<Guid>>();

        public void Initialize(IConfigRestApiClient configRestApiClient)
        {
            if (configRestApiClient == null) throw new ArgumentNullException(nameof(configRestApiClient));
            _configRestApiClient = configRestApiClient;
        }
        
        private bool _stopped;
        public void Stop()
        {
            _stopped = true;
        }

        public async Task<bool> UpdateAsync()
        {
            return await UpdateAsync(_configRestApiClient);
        }
        
        private async Task<bool> UpdateAsync(IConfigRestApiClient configRestApiClient)
        {
            return await UpdateEventTypesAsync(configRestApiClient);
        }

        private async Task<bool> UpdateEventTypesAsync(IConfigRestApiClient configRestApiClient)
        {
            if (_stopped)
                return false;

            var result = false;
            try
            {
                var eventTypes = await configRestApiClient.GetAlleventTypesAsync();

                UpdateCache(eventTypes.Array);

                result = true;
            }
            catch (Exception err)
            {
                // Any failure in the fetch or the rebuild is logged and returns false. The
                // previous snapshot stays in place.
                _logger.LogError($"Can't get EventTypes from MS because of Exception: {err.Message}");
            }
            return result;
        }

        private void UpdateCache(IEnumerable<EventTypes> eventTypes)
        {
            var newData = new Dictionary<Guid, EventTypes>();

            foreach (var item in eventTypes)
            {
                // The indexer keeps the last entry when ids repeat, where Add would throw.
                newData[item.Id] = item;
            }

            _eventTypes = newData;

            // Cleared after the swap so that queries built over the old dictionary are dropped.
            lock (_eventTypesInStateGroup)
            {
                _eventTypesInStateGroup.Clear();
            }
        }

        public IEnumerable<Guid> GetEventTypesInStateGroup(Guid stateGroupId)
        {
            lock (_eventTypesInStateGroup)
            {
                if (!_eventTypesInStateGroup.TryGetValue(stateGroupId, out var eventPointers))
                {
                    // The query is deferred: it binds to the current dictionary's Values and
                    // filters again on every enumeration. A type whose StateGroupId is empty or
                    // does not parse never matches.
                    eventPointers = _eventTypes.Values
                        .Where(x =>
                            !string.IsNullOrEmpty(x.StateGroupId) && 
                            Guid.TryParse(x.StateGroupId, out var value) &&
                            value == stateGroupId)
                        .Select(y => y.Id);

                    _eventTypesInStateGroup[stateGroupId] = eventPointers;
                }

                return eventPointers;
            }
        }

        public Guid GetStateGroupIdFromEventId(Guid eventId)
        {
            _eventTypes.TryGetValue(eventId, out var eventType);

            if (eventType != null && !string.IsNullOrWhiteSpace(eventType.StateGroupId))
            {
                // A non-blank StateGroupId that is not a valid Guid makes the constructor throw. A
                // blank StateGroupId or an unknown event id gives Guid.Empty.
                return new Guid(eventType.StateGroupId);
            }

            return Guid.Empty;
        }

        public EventTypes GetEventType(Guid id)
        {
            if (!_eventTypes.TryGetValue(id, out var value))
            {
                return null;
            }

            return value;
        }

        public bool TryGetValue(Guid key, out string value)
        {
            value = null;
            var found = _eventTypes.TryGetValue(key, out var eventType);
            if (found && eventType != null)
            {
                value = eventType.Name;
            }
            return found;
        }

        public async Task<IEnumerable<Guid>> GetEventTypesByEventTypeGroupAsync(Guid eventTypeGroup)
        {
            // Not served from the snapshot: every call queries the client set by Initialize.
            var eventTypeGroupResult = await _configRestApiClient.GeteventTypeGroupsByIdAsync(eventTypeGroup);
            
            return eventTypeGroupResult.EventTypesRefIds;
        }
    }
}
