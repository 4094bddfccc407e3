/*
 * Buffers incoming events and writes them to the database in batches. The base Cache drains the
 * queue through Dequeue and hands each batch to Write. Dequeue takes one event at a time until the
 * backlog passes a trigger limit, then takes up to a bulk count and drops duplicate event ids.
 * Write sends a single event or a bulk list to EventsHandler with a DoSecurity flag per event, and
 * passes the stored event lines to the update controller. Both limits come from app settings, with
 * fallbacks of 10000 and 1000.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using VideoOS.EventServer.Communication.Data;
using VideoOS.Platform.Data;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.Event.Server.Event;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Alarm
{
    public class EventCache : Cache<BaseEvent>, IDisposable
    {
        private EventsHandler _eventsHandler;
        private EventLineFetchUpdateController _eventUpdateController;

        /// <summary>
        /// Most events taken in one bulk batch; set from EventBulkInsertCount.
        /// </summary>
        private int _bulkInsertCount = 10000;
        /// <summary>
        /// The queue must hold more than this many events before bulk dequeuing starts; set from
        /// EventBulkInsertTriggerLimit.
        /// </summary>
        private int _bulkInsertTriggerLimit = 1000;

        public EventCache(Server server, EventLineFetchUpdateController eventUpdateController) : base(PerformanceCounters.EventQueueSize)
        {
            if (eventUpdateController == null)
            {
                throw new ArgumentException("Event update controller is null", nameof(eventUpdateController));
            }

            string bulkInsertSetting = ConfigurationManager.AppSettings["EventBulkInsertCount"];
            if (!string.IsNullOrEmpty(bulkInsertSetting))
            {
                // TryParse sets the field to 0 when parsing fails, so the default is restored
                // here, and values below 1 are replaced as well. An absent or empty setting keeps
                // the field initializer.
                if (!int.TryParse(bulkInsertSetting, out _bulkInsertCount) || _bulkInsertCount < 1)
                {
                    _bulkInsertCount = 10000;
                }
            }

            bulkInsertSetting = ConfigurationManager.AppSettings["EventBulkInsertTriggerLimit"];
            if (!string.IsNullOrEmpty(bulkInsertSetting))
            {
                if (!int.TryParse(bulkInsertSetting, out _bulkInsertTriggerLimit) || _bulkInsertTriggerLimit < 1)
                {
                    _bulkInsertTriggerLimit = 1000;
                }
            }

            _eventUpdateController = eventUpdateController;
            _eventsHandler = new EventsHandler(server);
        }

        public override void Start()
        {
            // The handler starts before the base cache so that it is ready when the first batch is
            // written.
            _eventsHandler.Start();
            base.Start();
        }

        protected override string CacheName => "Event cache";

        protected override string CacheItemName => "Event";

        protected override void Write(IEnumerable<BaseEvent> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            // A single event takes the single-write path; this includes a bulk batch that
            // de-duplication has cut down to one.
            if (items.Count() == 1)
            {
                EventWriteResponse response = _eventsHandler.Write(items.First(), DoSecurity(items.First()));
                // A null response, or one without an event line, sends no update notification.
                if (response != null && response.EventLine != null)
                {
                    _eventUpdateController.NewUpdateEvent(response.EventLine);
                }
            }
            else
            {
                // The DoSecurity flag is worked out for each event before the bulk write and
                // paired with it.
                var itemsAndSecurity = items.Select(e => new Tuple<BaseEvent, bool>(e, DoSecurity(e))).ToList();
                var responses = _eventsHandler.WriteBulk(itemsAndSecurity);
                _eventUpdateController.NewUpdateEvents(responses.Select(e => e.EventLine));
            }
        }

        protected override BaseEvent[] Dequeue(CacheQueue<BaseEvent> cache)
        {
            if (cache == null)
            {
                throw new ArgumentNullException(nameof(cache));
            }

            // Example with defaults: 800 queued → one event returned; 1500 queued → all 1500
            // taken; 25000 queued → 10000 taken and the rest left for later. Exactly 1000 queued
            // still takes only one.
            if (cache.Count > _bulkInsertTriggerLimit)
            {
                var distinctHelper = new HashSet<Guid>();
                var maxCount = cache.Count > _bulkInsertCount ? _bulkInsertCount : cache.Count;
                var events = new BaseEvent[maxCount];
                for (int i = 0; i < maxCount; i++)
                {
                    events[i] = (cache.Dequeue());
                }

                // HashSet.Add returns false for an id already seen, so only the first event with
                // each id is kept and the batch may shrink.
                return events.Where(e => distinctHelper.Add(e.EventHeader.ID)).ToArray();
            }
            return new[] { cache.Dequeue() };
        }

        private static bool DoSecurity(BaseEvent baseEvent)
        {
            // Returns true for plug-in sources and for sources whose parent config host is of type
            // XPRecorder, XPEventServerSlave or XPServer. Server, hardware, unknown and unlisted
            // sources, and sources with any other parent, give false.
            var itemStatus = ItemStatus.getInstance();
            var item = itemStatus.Item(baseEvent.EventHeader.Source.FQID.ObjectId.ToString());
            if (item != null)
            {
                if (item.Type == ItemType.Server || item.Type == ItemType.Hardware || item.Type == ItemType.Unknown)
                {
                    return false;
                }
                else
                {
                    if (item.Type == ItemType.PlugIn)
                    {
                        //Some event source from a plugin, so we just let this event pass through. Access control will then filter
                        return true;
                    }
                    else
                    {//Some source from a MeltaLio device, so we do security checks
                        ConfigHost parent = ServerConfigManager.Instance.GetConfigHost(item.ParentGuid);
                        if (parent != null && (parent.Type == ConfigHost.ServerType.XPRecorder || parent.Type == ConfigHost.ServerType.XPEventServerSlave || parent.Type == ConfigHost.ServerType.XPServer))
                        {
                            return true;
                        }
                        return false;
                    }
                }
            }
            return false;
        }

        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the managed EventsHandler is released; setting it to null makes a second
            // Dispose do nothing.
            if (disposing)
            {
                if (_eventsHandler != null)
                {
                    _eventsHandler.Dispose();
                    _eventsHandler = null;
                }
            }
        }

        #endregion

    }
}
