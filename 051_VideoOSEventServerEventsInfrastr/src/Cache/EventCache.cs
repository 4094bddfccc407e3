/*
 * Buffers incoming events in the base cache and persists them through an events handler, then
 * passes the resulting event lines to the fetch update controller. Dequeue picks the batch: one
 * event while the queue holds no more than the trigger limit, otherwise up to the bulk insert
 * count, deduplicated by event header ID. Write takes the single-event path or the bulk path
 * depending on how many events it receives. Start brings the handler up before the base cache, and
 * Dispose releases the base cache before the handler.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Infrastructure.Cache;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.FetchSession;
using VideoOS.EventServer.Events.Infrastructure.Repository;
using Event = VideoOS.Platform.Data.BaseEvent;

namespace VideoOS.EventServer.Events.Infrastructure.Cache
{
    public class EventCache : Cache<Event>
    {
        private readonly IEventLineFetchUpdateController _eventUpdateController;
        private readonly IEventSecurityVerifier _eventSecurityVerifier;
        /// <summary>
        /// Maximum number of events taken from the queue in one bulk batch; the
        /// EventBulkInsertCount app setting can replace it.
        /// </summary>
        private readonly int _bulkInsertCount = 10000;
        /// <summary>
        /// The queue must hold more than this many events before Dequeue switches from single
        /// events to bulk batches; the EventBulkInsertTriggerLimit app setting can replace it.
        /// </summary>
        private readonly int _bulkInsertTriggerLimit = 1000;
        private EventsHandler _eventsHandler;

        public EventCache(IEventLineFetchUpdateController eventUpdateController, IEventSecurityVerifier eventSecurityVerifier, IPerformanceCounter eventQueueSize, EventsHandler eventsHandler, ILogger logger) : base (eventQueueSize, logger)
        {
            if (eventUpdateController == null)
            {
                throw new ArgumentException(@"Event update controller is null", nameof(eventUpdateController));
            }

            var bulkInsertCountSetting = ConfigurationManager.AppSettings["EventBulkInsertCount"];
            // A setting that does not parse also reaches the reset, because TryParse leaves 0 in
            // the field; for example "abc" gives 0 and then 10000, "-5" gives 10000, and "500"
            // keeps 500.
            if (!string.IsNullOrEmpty(bulkInsertCountSetting) && (!int.TryParse(bulkInsertCountSetting, out _bulkInsertCount) || _bulkInsertCount < 1))
            {
                if (_bulkInsertCount < 1)
                {
                    _bulkInsertCount = 10000; // Reset it
                }
            }

            var bulkInsertTriggerSetting = ConfigurationManager.AppSettings["EventBulkInsertTriggerLimit"];
            // A parsed value below 1, such as "0" or "-20", is put back to 1000.
            if (!string.IsNullOrEmpty(bulkInsertTriggerSetting) && int.TryParse(bulkInsertTriggerSetting, out _bulkInsertTriggerLimit))
            {
                if (_bulkInsertTriggerLimit < 1)
                {
                    _bulkInsertTriggerLimit = 1000; // Reset it
                }
            }

            _eventUpdateController = eventUpdateController;
            _eventSecurityVerifier = eventSecurityVerifier;
            _eventsHandler = eventsHandler;
        }

        public override void Start()
        {
            // The handler is started first so that it is already running when the base cache
            // starts.
            _eventsHandler.Start();
            base.Start();
        }

        /// <summary>
        /// Name of this cache class
        /// </summary>
        protected override string CacheName => "Event cache";

        /// <summary>
        /// Name of the object
        /// </summary>
        protected override string CacheItemName => "Event";

        /// <summary>
        /// Writes the event to local database.
        /// </summary>
        /// <param name="items">Event to write</param>
        protected override void Write(IEnumerable<Event> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // Count() enumerates the sequence, and First() is then called once for the write and
            // once for the verification check.
            if (items.Count() == 1)
            {
                // Each event carries its own flag from the security verifier, so the handler knows
                // whether that event needs verification.
                var result = _eventsHandler.Write(items.First(), _eventSecurityVerifier.HasToBeVerified(items.First()));
                // The controller is notified only when the write produced an event line.
                if (result != null && result.EventLine != null)
                {
                    _eventUpdateController.NewUpdateEvent(result.EventLine);
                }
            }
            else
            {
                // Each event is paired with its verification flag, and the pairs are materialised
                // into a list before the single bulk call.
                var results = _eventsHandler.WriteBulk(items.Select(e => new Tuple<Event, bool>(e, _eventSecurityVerifier.HasToBeVerified(e))).ToList());
                
                _eventUpdateController.NewUpdateEvents(results.Select(e => e.EventLine));
            }
        }

        /// <summary>
        /// Synchronized method to dequeue a cache item
        /// </summary>
        protected override Event[] Dequeue(CacheQueue<Event> cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException(nameof(cache));
            }

            // The comparison is strict: with a trigger of 1000, a queue of 1000 still yields one
            // event, while 1001 yields a batch.
            if (cache.Count > _bulkInsertTriggerLimit)
            {
                HashSet<Guid> distinctHelper = new HashSet<Guid>();
                // The batch is the smaller of the queue size and the bulk count; for example,
                // 25000 queued with a count of 10000 gives 10000, and 1500 queued gives 1500.
                var size = cache.Count > _bulkInsertCount ? _bulkInsertCount : cache.Count;
                var items = new Event[size];
                for (int x = 0; x < size; x++)
                {
                    items[x] = cache.Dequeue();
                }

                // HashSet.Add returns false for an ID it has already seen, so only the first event
                // with each ID is kept; later duplicates have already been removed from the queue
                // and are dropped, which can make the array shorter than size.
                return items.Where(e => distinctHelper.Add(e.EventHeader.ID)).ToArray();
            }
            else
            {
                Event[] item = new Event[1];
                item[0] = cache.Dequeue();
                return item;
            }
        }

        /// <summary>
        /// Public IDisposable interface method.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // The base cache is disposed before the handler, and the handler field is then nulled,
            // so a second Dispose call does not dispose the handler again.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method to dispose this class.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_eventsHandler != null)
                {
                    _eventsHandler.Dispose();
                    _eventsHandler = null;
                }
            }
        }
    }
}
