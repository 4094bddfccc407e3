/*
 * Keeps maps from event type id to a name, split into a recorder map and a web-service map.
 * BuildEventIds rebuilds both from the built-in ids plus the configured system event types. The
 * combined EventIds map is built on the first read after each rebuild and cached until the next
 * rebuild drops it. A rebuild fills fresh dictionaries and swaps the references under the writer
 * lock, so dictionaries handed out earlier are not changed by this class. Readers take the reader
 * lock, and TryGetValue looks ids up in the combined map.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.Platform;
using VideoOS.Shared.ServerAPI;
using Integration::VideoOS.Shared.ServerAPI;
using ServerCommandService = VideoOS.WebService.Common.ServerCommandService;
using VideoOS.Common.EnvironmentServices;
using VideoOS.WebService.Common;

namespace VideoOS.Event.Server.Event
{
    internal class EventIdList : IEventIdList, IDictTryGetValue<Guid, string>
    {
        /// <summary>
        /// Null until EventIds is first read after construction or after a rebuild.
        /// </summary>
        private Dictionary<Guid, string> _eventIds;
        private Dictionary<Guid, string> _recorderEventIds;
        private Dictionary<Guid, string> _webServiceEventIds;
        private readonly ReaderWriterLock _lock;
        private readonly ICorporateEventConverter _corporateEventConverter;
        private readonly IDateTimeService _dateTimeService;
        private readonly IBuiltInEventTypesProvider _builtEventTypesProvider;
        /// <summary>
        /// Stays MinValue until the first BuildEventIds completes.
        /// </summary>
        private DateTime _lastEventIDsUpdate = DateTime.MinValue;

        internal EventIdList(IDateTimeService dateTimeService, IBuiltInEventTypesProvider builtInEventTypesProvider, ICorporateEventConverter corporateEventConverter)
        {
            _recorderEventIds = new Dictionary<Guid, string>();
            _webServiceEventIds = new Dictionary<Guid, string>();
            _lock = new ReaderWriterLock();
            _corporateEventConverter = corporateEventConverter;
            _dateTimeService = dateTimeService;
            _builtEventTypesProvider = builtInEventTypesProvider;
        }

        public DateTime LastEventIdsUpdate => _lastEventIDsUpdate;

        public Dictionary<Guid, string> EventIds
        {
            get
            {
                // A timeout of -1 waits without limit.
                _lock.AcquireReaderLock(-1);
                try
                {
                    if (_eventIds == null)
                    {
                        // Recorder entries are copied first, then web-service entries are added.
                        // Add throws ArgumentException if one id is present in both maps.
                        Dictionary<Guid, string> allEventIds = new Dictionary<Guid, string>(_recorderEventIds);
                        foreach (KeyValuePair<Guid, string> pair in _webServiceEventIds)
                        {
                            allEventIds.Add(pair.Key, pair.Value);
                        }
                        _eventIds = allEventIds;
                    }
                    // The cached dictionary itself is returned, so callers share one instance
                    // until the next rebuild replaces it.
                    return _eventIds;
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }
            }
        }

        public Dictionary<Guid, string> RecorderEventIds
        {
            get
            {
                _lock.AcquireReaderLock(-1);
                try
                {
                    // The lock covers only the read of the reference; the live dictionary is
                    // returned.
                    return _recorderEventIds;
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }
            }
        }

        public Dictionary<Guid, string> WebServiceEventIds
        {
            get
            {
                _lock.AcquireReaderLock(-1);
                try
                {
                    return _webServiceEventIds;
                }
                finally
                {
                    _lock.ReleaseReaderLock();
                }
            }
        }

        public bool TryGetValue(Guid key, out string value)
        {
            _lock.AcquireReaderLock(-1);
            try
            {
                // EventIds takes the reader lock again on this thread, which ReaderWriterLock
                // allows as a nested acquisition.
                return EventIds.TryGetValue(key, out value);
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public void BuildEventIds(ISystemEventTypesProvider config)
        {
            // Checked before the lock is taken, so a null config leaves the current maps
            // untouched.
            if (config == null)
                throw new ArgumentNullException(nameof(config));

            _lock.AcquireWriterLock(-1);
            try
            {
                Dictionary<Guid, string> recorderEventIds = new Dictionary<Guid, string>();
                Dictionary<Guid, string> webServiceEventIds = new Dictionary<Guid, string>();

                // Make sure the built-in event types are always there.
                foreach (Guid builtInRecorderEventId in _builtEventTypesProvider.RecorderEventIds())
                {
                    // Built-in ids are named by the corporate converter. Because they are added
                    // first, the ContainsKey checks below keep these names over configured ones.
                    recorderEventIds.Add(builtInRecorderEventId, _corporateEventConverter.ConvertToInternalEvent(builtInRecorderEventId));
                }

                foreach (Guid builtInWebServiceEventId in _builtEventTypesProvider.WebServiceEventIds())
                {
                    webServiceEventIds.Add(builtInWebServiceEventId, _corporateEventConverter.ConvertToInternalEvent(builtInWebServiceEventId));
                }

                // Add all other event types.
                foreach (var eventType in config.SystemEventTypes)
                {
                    // Every configured web-service type gets the fixed name "External Event"
                    // rather than its own Name.
                    if (eventType.EventSource == ServerCommandService.EventSource.WebService)
                    {
                        if (webServiceEventIds.ContainsKey(eventType.EventTypeId) == false)
                        {
                            webServiceEventIds.Add(eventType.EventTypeId, "External Event");
                        }
                    }
                    // Recorder and RecorderSecure types both go to the recorder map, and types
                    // from any other source are skipped.
                    if (eventType.EventSource == ServerCommandService.EventSource.Recorder || eventType.EventSource == ServerCommandService.EventSource.RecorderSecure)
                    {
                        if (recorderEventIds.ContainsKey(eventType.EventTypeId) == false)
                        {
                            recorderEventIds.Add(eventType.EventTypeId, eventType.Name);
                        }
                    }
                }

                // Dropping the cache makes the next EventIds read merge the new maps.
                this._eventIds = null;
                this._recorderEventIds = recorderEventIds;
                this._webServiceEventIds = webServiceEventIds;
                // Taken from the injected date service, so tests can control it.
                _lastEventIDsUpdate = _dateTimeService.UtcNow;
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }
    }
}
