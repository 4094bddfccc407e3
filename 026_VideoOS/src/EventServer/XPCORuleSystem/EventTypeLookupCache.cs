/*
 * Maps the event messages that plugins report to event type ids for the rule system, and records
 * which event type ids are active. UpdateCache replaces everything one provider contributed, then
 * recomputes across all providers which entries with the same message clash by sharing a source
 * kind. LookupIdFromMessage resolves a message and a source kind against that state. Three
 * dictionaries hold the state under one reader-writer lock: readers share the lock and UpdateCache
 * holds it exclusively. The cache starts empty, so lookups return Guid.Empty until UpdateCache has
 * run.
 */
namespace VideoOS.EventServer.XPCORuleSystem
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;

    using VideoOS.Event.Server.Utils;
    using VideoOS.EventServer.Common.Infrastructure.Logging;
    using VideoOS.Platform;
    using VideoOS.Platform.Data;

    internal class EventTypeLookupCache
    {
        /// <summary>
        /// Key = event type Id, value = plugin id
        /// </summary>
        private Dictionary<Guid, Guid> _activeEventTypes = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Key = event type name, value = event data
        /// </summary>
        private Dictionary<string, List<Tuple<Guid, EventType, HashSet<Guid>>>> _activeEventNames = new Dictionary<string, List<Tuple<Guid, EventType, HashSet<Guid>>>>();

        /// <summary>
        /// Key = event type name, value = event data
        /// Since multiple plugins can share the same event type, we must keep track of those events to exclude from lookup.
        /// </summary>
        private Dictionary<string, ICollection<Tuple<Guid, EventType, HashSet<Guid>>>> _excludedEventNames = new Dictionary<string, ICollection<Tuple<Guid, EventType, HashSet<Guid>>>>();

        /// <summary>
        /// A timeout of -1 makes each acquire wait indefinitely; UpdateCache swaps in newly built
        /// dictionaries while it holds the writer lock.
        /// </summary>
        private ReaderWriterLock _lock = new ReaderWriterLock();

        internal EventTypeLookupCache()
        {
        }

        internal bool IsActiveEventType(Guid eventType)
        {
            _lock.AcquireReaderLock(-1);
            try
            {
                return _activeEventTypes.ContainsKey(eventType);
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        internal Guid LookupIdFromMessage(string name, Guid kind)
        {
            // A null message matches nothing and returns before the lock is taken.
            if (name == null)
            {
                return Guid.Empty;
            }

            _lock.AcquireReaderLock(-1);
            try
            {
                // An unknown name falls through to Guid.Empty after the lock is released, as does
                // a name with several entries where none match.
                if (_activeEventNames.TryGetValue(name, out var eventTypes) && eventTypes.Count > 0)
                {
                    if (eventTypes.Count > 1)
                    {
                        // With several plugins sharing a name, an empty kind gives nothing to
                        // choose by, so the miss is logged and no event is resolved.
                        if (kind.Equals(Guid.Empty))
                        {
                            Log.Error(nameof(EventTypeLookupCache), string.Format(CultureInfo.CurrentCulture, "XPCO Rule config. Failed to lookup event. The event was not send to the rule system. Invalid event source. Event name = {0}", name));
                            return Guid.Empty;
                        }

                        // A kind covered by any clashing entry resolves to nothing. Example: A has
                        // {Camera} and B has {Camera, Output}; they clash on Camera, so both are
                        // excluded and lookups with Camera or with Output return Guid.Empty.
                        if (_excludedEventNames.TryGetValue(name, out var excludedTypes))
                        {
                            foreach (var tuple in excludedTypes)
                            {
                                if (tuple.Item3.Contains(kind))
                                {
                                    return Guid.Empty;
                                }
                            }
                        }

                        // Entries are checked in list order and the first whose kinds contain the
                        // given kind wins. Example: with A {Camera} and B {Output}, kind Output
                        // skips A and returns B's id.
                        foreach (var tuple in eventTypes)
                        {
                            if (tuple.Item3.Contains(kind))
                            {
                                return tuple.Item2.ID;
                            }
                        }
                    }
                    else
                    {
                        // With exactly one entry the kind is never checked, so that entry's id is
                        // returned even when the kind is empty.
                        return eventTypes.First().Item2.ID;
                    }
                }
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }

            return Guid.Empty;
        }

        internal void UpdateCache(IEnumerable<EventType> eventTypes, Guid providerId)
        {
            _lock.AcquireWriterLock(-1);
            try
            {
                // Drops every id this provider registered before, so a repeated update replaces
                // its types rather than adding to them.
                _activeEventTypes = _activeEventTypes.Where(e => e.Value != providerId).ToDictionary(e => e.Key, e => e.Value);
                foreach (var eventType in eventTypes)
                {
                    // An id already owned by another provider keeps that owner, and within one
                    // call the first occurrence of a duplicate id wins.
                    if (!_activeEventTypes.ContainsKey(eventType.ID))
                    {
                        _activeEventTypes.Add(eventType.ID, providerId);
                    }
                }
                // Rebuilds the name map without this provider's entries and drops names that no
                // other provider still uses.
                _activeEventNames = _activeEventNames.SelectMany(e =>
                {
                    var eventTypeLookups = e.Value.Where(x => x.Item1 != providerId).ToList();
                    if (eventTypeLookups.Count > 0)
                    {
                        return new List<KeyValuePair<string, List<Tuple<Guid, EventType, HashSet<Guid>>>>>
                        {
                            new KeyValuePair<string, List<Tuple<Guid, EventType, HashSet<Guid>>>>(e.Key, eventTypeLookups)
                        };
                    }

                    return new List<KeyValuePair<string, List<Tuple<Guid, EventType, HashSet<Guid>>>>>();
                }).ToDictionary(e => e.Key, e => e.Value);
                foreach (var eventType in eventTypes)
                {
                    // Types without usable source kinds yield null and get no name entry, although
                    // their ids were still marked active above.
                    var eventTypeData = CreateEventTypeEntry(eventType, providerId);
                    if (eventTypeData != null)
                    {
                        // A name already used by other providers gains another entry, which makes
                        // it a candidate for the clash check below.
                        if (_activeEventNames.TryGetValue(eventType.Message, out var eventTypeLookups))
                        {
                            eventTypeLookups.Add(eventTypeData);
                        }
                        else
                        {
                            _activeEventNames.Add(eventType.Message, new List<Tuple<Guid, EventType, HashSet<Guid>>> { eventTypeData });
                        }
                    }
                }

                // Exclusions are recomputed from scratch for every name, because adding or
                // removing one provider's entries can create or remove clashes for other
                // providers.
                _excludedEventNames = _activeEventNames.SelectMany(e =>
                {
                    if (e.Value.Count > 1)
                    {
                        var clashingEvents = GetClashingEvents(e.Value);
                        if (clashingEvents.Count > 0)
                        {
                            return new List<KeyValuePair<string, ICollection<Tuple<Guid, EventType, HashSet<Guid>>>>>
                            {
                                new KeyValuePair<string, ICollection<Tuple<Guid, EventType, HashSet<Guid>>>>(e.Key, clashingEvents)
                            };
                        }
                    }

                    return new List<KeyValuePair<string, ICollection<Tuple<Guid, EventType, HashSet<Guid>>>>>();
                }).ToDictionary(e => e.Key, e => e.Value);
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Compares each pair of entries once and collects both members of any pair whose kind sets
        /// overlap, storing them by provider id and logging the pair. Example: A {Camera}, B
        /// {Camera, Output} and C {Microphone} give A and B, which leaves C usable by kind.
        /// </summary>
        private static Dictionary<Guid, Tuple<Guid, EventType, HashSet<Guid>>>.ValueCollection GetClashingEvents(IEnumerable<Tuple<Guid, EventType, HashSet<Guid>>> eventTypes)
        {
            var typeList = eventTypes.ToList();
            var removeList = new Dictionary<Guid, Tuple<Guid, EventType, HashSet<Guid>>>();
            for (var i = 0; i < typeList.Count; i++)
            {
                for (var j = i + 1; j < typeList.Count; j++)
                {
                    if (ContainsSameKinds(typeList[i].Item3, typeList[j].Item3))
                    {
                        removeList[typeList[i].Item1] = typeList[i];
                        removeList[typeList[j].Item1] = typeList[j];
                        Log.Error(nameof(EventTypeLookupCache),
                            string.Format(CultureInfo.CurrentCulture, "XPCO Rule config. Removing event type because of name clash. Two or more events exists with the same message. Event name = {0}, id = {1} from plugin = {2}", typeList[i].Item2.Message, typeList[i].Item2.ID, typeList[i].Item1));
                        Log.Error(nameof(EventTypeLookupCache),
                          string.Format(CultureInfo.CurrentCulture, "XPCO Rule config. Removing event type because of name clash. Two or more events exists with the same message. Event name = {0}, id = {1} from plugin = {2}", typeList[j].Item2.Message, typeList[j].Item2.ID, typeList[j].Item1));
                    }
                }
            }

            return removeList.Values;
        }

        /// <summary>
        /// True when the two sets share at least one kind.
        /// </summary>
        private static bool ContainsSameKinds(HashSet<Guid> kinds, HashSet<Guid> kinds1)
        {
            return kinds.Intersect(kinds1).Any();
        }

        /// <summary>
        /// Chooses the kinds a type can be matched against. It uses the type's explicit SourceKinds
        /// if there are any. Otherwise it uses the six device kinds when the default kind is empty
        /// or is a device kind. Otherwise it returns null, so the type is never found by name. Two
        /// types that both fall back to the device kinds overlap, so they clash under the same
        /// message.
        /// </summary>
        private static Tuple<Guid, EventType, HashSet<Guid>> CreateEventTypeEntry(EventType eventType, Guid providerId)
        {
            if (eventType.SourceKinds != null && eventType.SourceKinds.Count > 0)
            {
                return new Tuple<Guid, EventType, HashSet<Guid>>(providerId, eventType, new HashSet<Guid>(eventType.SourceKinds));
            }

            if (eventType.DefaultSourceKind == Guid.Empty
                || KindHelper.IsDeviceKind(eventType.DefaultSourceKind))
            {
                var deviceKinds =
                    new List<Guid> { Kind.Camera, Kind.InputEvent, Kind.Metadata, Kind.Microphone, Kind.Output, Kind.Speaker };

                return new Tuple<Guid, EventType, HashSet<Guid>>(providerId, eventType, new HashSet<Guid>(deviceKinds));
            }

            return null;
        }
    }
}
