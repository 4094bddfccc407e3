using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using VideoOS.Diagnostics.Logging;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.EventServer.Events.Domain.Retention;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Events.Domain.RuleEngine
{
    /// <summary>
    /// Handles incoming events and passes them on to the rule engine and if needed store the events in the database.
    /// </summary>
    public class EventProcessor : IEventProcessor
    {
        /// <summary>
        /// Analytics plugin identifier
        /// </summary>
        private static readonly Guid AnalyticsPluginId = new Guid("9F6E7E9D-3FD2-49B2-9CA0-F7E7F8F8C3A7");
        /// <summary>
        /// Analytics item kind identifier
        /// </summary>
        private static readonly Guid AnalyticsKind = new Guid("2E319F3E-0350-4DF1-90C6-633EAD31C117");

        private readonly IEventRetentionManager _eventRetentionManager;
        private readonly IBaseEventRepository _baseEventRepository;
        private readonly IItemStatus _itemStatus;
        private readonly IPerformanceCounter _eventsPerSec;
        private readonly IPerformanceCounter _eventsDelay;
        private readonly IPerformanceCounter _eventsDelayBase;
        private readonly ILog _logger;
        private readonly IHostResolver _hostResolver;

        /// <summary>
        /// Occurs when all events have been processed by the rule engine.
        /// </summary>
        public event EventHandler<EventProcessedEventArgs> EventsProcessed;

        /// <summary>
        /// Occurs when events are going to be executed by the rule engine.
        /// </summary>
        public event EventHandler<BaseEventArgs> ExecutingEvents = delegate { };

        /// <summary>
        /// Null until first read; the analytics item list is fetched lazily and replaced whenever
        /// an unknown message name forces a refresh.
        /// </summary>
        private List<Item> _items;

        private List<Item> AnalyticsItems
        {
            get
            {
                if (_items == null)
                {
                    LoadAnalyticsEvents(false);
                }
                return _items;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventProcessor" /> class.
        /// </summary>
        /// <param name="eventRetentionManager">The event retention manager.</param>
        /// <param name="baseEventRepository">Instance to an event repository</param>
        /// <param name="itemStatus">The item status provider</param>
        /// <param name="eventsPerSec">The event processing per second performance counter</param>
        /// <param name="eventsDelay">The events delay performance counter</param>
        /// <param name="eventsDelayBase">The events delay base counter</param>
        /// <param name="logger">The logger</param>
        /// <param name="hostResolver">The host resolver</param>
        public EventProcessor(IEventRetentionManager eventRetentionManager, IBaseEventRepository baseEventRepository,
            IItemStatus itemStatus, IPerformanceCounter eventsPerSec, IPerformanceCounter eventsDelay, 
            IPerformanceCounter eventsDelayBase, ILog logger, IHostResolver hostResolver)
        {
            _eventRetentionManager = eventRetentionManager;
            _baseEventRepository = baseEventRepository;
            _itemStatus = itemStatus;
            _eventsPerSec = eventsPerSec;
            _eventsDelay = eventsDelay;
            _eventsDelayBase = eventsDelayBase;
            _logger = logger;
            _hostResolver = hostResolver;
        }

        /// <inheritdoc />
        public virtual void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Process the event collection streamed to the event server from other event sources, matching events against rules.
        /// </summary>
        /// <param name="baseEvents">Events</param>
        /// <param name="xpcoRuleSupport">Enables rule support for MeltaLio Corporate 8.2 and earlier</param>
        public virtual void ProcessEvents(ICollection<BaseEvent> baseEvents, bool xpcoRuleSupport)
        {
            if (baseEvents != null)
            {
                foreach (var baseEvent in baseEvents)
                {
                    if (baseEvent != null)
                    {
                        // Runs before validation, so an event that arrives with only a source name
                        // can gain the FQID the next check requires.
                        UpdateSourceFromNameIfRequired(baseEvent.EventHeader);
                    }

                    // One bad event aborts the whole batch before any notification, rule execution
                    // or storage, but events earlier in the loop are already modified.
                    if (baseEvent?.EventHeader?.Source?.FQID?.ServerId == null)
                    {
                        throw new ArgumentException("Invalid event");
                    }

                    if (baseEvent.EventHeader.Timestamp == DateTime.MinValue)
                    {
                        // Local time is set here, while the delay counter below subtracts it from
                        // UtcNow, so filled-in timestamps skew the delay by the UTC offset.
                        baseEvent.EventHeader.Timestamp = DateTime.Now;
                    }

                    if (baseEvent.EventHeader.ID == Guid.Empty)
                    {
                        baseEvent.EventHeader.ID = Guid.NewGuid();
                    }

                    // Message ID is resolved by case-insensitive name against the analytics event
                    // items; if no match is found even after a refresh, it stays empty.
                    if (baseEvent.EventHeader.MessageId == Guid.Empty)
                    {
                        var item = AnalyticsItems.Find(x => x.Name.Equals(baseEvent.EventHeader.Message, StringComparison.OrdinalIgnoreCase));
                        if (item == null)
                        {
                            //It could be that a new analytics event is defined and we haven't seen it yet
                            LoadAnalyticsEvents(true);
                            item = AnalyticsItems.Find(x => x.Name.Equals(baseEvent.EventHeader.Message, StringComparison.OrdinalIgnoreCase));
                        }

                        if (item != null)
                        {
                            baseEvent.EventHeader.MessageId = item.FQID.ObjectId;
                        }
                    }

                    // The configured item name replaces whatever source name the event carried.
                    var source = _itemStatus.GetItem(baseEvent.EventHeader.Source.FQID.ObjectId);
                    if (source != null)
                    {
                        baseEvent.EventHeader.Source.Name = source.Name;
                    }
                }

                // Empty batches skip the announcement but still raise EventsProcessed.
                if (baseEvents.Count > 0)
                {
                    EventsNotification(baseEvents);
                }

                if (xpcoRuleSupport)
                {
                    ExecutingEvents?.Invoke(this, new BaseEventArgs(baseEvents));
                }

                foreach (var baseEvent in baseEvents)
                {
                    _eventsPerSec.Increment();
                    // Counts even events that retention does not store; delay is in ticks against
                    // the base counter for an average.
                    var delay = DateTime.UtcNow - baseEvent.EventHeader.Timestamp;
                    _eventsDelayBase.Increment();
                    _eventsDelay.IncrementBy(delay.Ticks);

                    if (_eventRetentionManager.ShouldStoreEvent(baseEvent.EventHeader))
                    {
                        StoreEvent(baseEvent);
                    }
                }

                // Raised after storage, so handlers see the events with timestamps already
                // converted to UTC by StoreEvent.
                EventsProcessed?.Invoke(this, new EventProcessedEventArgs(baseEvents));
            }
        }

        /// <summary>
        /// Process the event streamed to the event server from other event sources, matching events against rules.
        /// </summary>
        /// <param name="baseEvent">Event</param>
        /// <param name="xpcoRuleSupport">Enables rule support for MeltaLio Corporate 8.2 and earlier</param>
        public virtual void ProcessEvent(BaseEvent baseEvent, bool xpcoRuleSupport)
        {
            ProcessEvents(new Collection<BaseEvent> { baseEvent }, xpcoRuleSupport);
        }

        private static void EventsNotification(ICollection<BaseEvent> baseEvents)
        {
            try
            {
                // Failures here are only logged so that an announcement error never stops rule
                // execution or storage.
                EnvironmentManager.Instance.PostMessage(new Message("Server.NewEventsIndication") { Data = baseEvents });
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "GeneralEventsNotification", ex.Message, ex);
            }
        }

        private void UpdateSourceFromNameIfRequired(EventHeader eventHeader)
        {
            // An existing FQID means the source is already resolved, so no name lookup is done.
            if (_hostResolver == null || eventHeader == null || eventHeader.Source == null || eventHeader.Source.Name == null || (eventHeader.Source.FQID != null))
            {
                //One of three reasons to just quit
                // - We are in plugin mode and don't need to add IDs since the CS has done it already
                // - Source is null. There is no ID to populate or name to lookup
                // - Source.Name is null. We can't lookup anything without a name
                return;
            }

            try
            {
                //Let's see if we can find this item based on its name
                var item = _hostResolver.GetHostItem(eventHeader.Source.Name);
                if (item != null)
                {
                    // Yes - we found this item. Don't trust the source name provided
                    eventHeader.Source.Name = item.Name;

                    //and add FQID. Now when it's being saved in the DB we'll have everything the CS would
                    //rely on when decoding the event
                    eventHeader.Source.FQID = item.FQID;
                }
            }
            catch (Exception ex)
            {
                // Lookup failure leaves the source unchanged; the event then fails validation if
                // it still has no FQID.
                _logger.LogDebug(string.Format(CultureInfo.InvariantCulture,"Failed looking up item based on name '{0}'. Exception: {1}", eventHeader.Source.Name, ex.Message));
            }
        }

        private void LoadAnalyticsEvents(bool forceRefresh)
        {
            if (forceRefresh)
            {
                // Forcing a refresh rereads the analytics kind configuration before the list is
                // fetched again.
                VideoOS.Platform.Configuration.Instance.RefreshConfiguration(AnalyticsKind);
            }

            _items = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(AnalyticsPluginId, null,
                AnalyticsKind);
        }

        private void StoreEvent(BaseEvent baseEvent)
        {
            if (baseEvent.EventHeader.Timestamp == DateTime.MinValue)
            {
                baseEvent.EventHeader.Timestamp = DateTime.Now;
            }

            // 1753-01-01 is the lowest value SQL Server's datetime type accepts; earlier
            // timestamps are clamped to it.
            if (baseEvent.EventHeader.Timestamp.CompareTo(new DateTime(1753, 1, 1)) < 0)
            {
                baseEvent.EventHeader.Timestamp = new DateTime(1753, 1, 1);
            }

            // An Unspecified kind is marked UTC so the next ToUniversalTime call leaves its value
            // unchanged instead of shifting it as local time.
            if (baseEvent.EventHeader.Timestamp.Kind == DateTimeKind.Unspecified)
            {
                //Assume unspecified timestamp is UTC
                baseEvent.EventHeader.Timestamp = DateTime.SpecifyKind(baseEvent.EventHeader.Timestamp, DateTimeKind.Utc);
            }

            // Local timestamps, including the DateTime.Now default, are converted here so the
            // repository always receives UTC.
            baseEvent.EventHeader.Timestamp = baseEvent.EventHeader.Timestamp.ToUniversalTime();

            if (baseEvent.EventHeader.ID == Guid.Empty)
            {
                baseEvent.EventHeader.ID = Guid.NewGuid();
            }

            _baseEventRepository.AddEvent(baseEvent);
        }
    }
}
