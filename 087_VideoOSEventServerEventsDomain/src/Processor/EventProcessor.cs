using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Domain.Mappers;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.EventServer.Events.Domain.Retention;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Events.Domain.Processor
{
    /// <summary>
    /// The class responsible for taking Events and BaseEvents as arguments and process them independently if the input is an event or a base event.
    /// </summary>
    public class EventProcessor : IEventProcessor, IDisposable
    {
        /// <summary>
        /// These two Guids select the analytics event items read from configuration in
        /// LoadAnalyticsEvents.
        /// </summary>
        private static readonly Guid AnalyticsPluginId = new Guid("9F6E7E9D-3FD2-49B2-9CA0-F7E7F8F8C3A7");
        private static readonly Guid AnalyticsKind = new Guid("2E319F3E-0350-4DF1-90C6-633EAD31C117");

        private readonly IEventRetentionManager _eventRetentionManager;

        private readonly IBaseEventRepository _baseEventRepository;
        private readonly IItemRepository _itemStatus;
        private readonly IPerformanceCounter _eventsPerSec;
        private readonly IPerformanceCounter _eventsDelay;
        private readonly IPerformanceCounter _eventsDelayBase;
        private readonly IEventToBaseEventMapper _baseEventToBaseEventMapper;
        private readonly ILogger _logger;
        private readonly IHostResolver _hostResolver;
        private List<Item> _items;

        /// <summary>
        /// Loaded lazily on first use; a forced reload happens only when a message name is not
        /// found.
        /// </summary>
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
        /// Triggered when a BaseEvent processing is finished
        /// </summary>
        public event EventHandler<EventProcessedEventArgs> BaseEventsProcessed;

        /// <summary>
        /// Triggered when a VMS Event processing is finished
        /// </summary>
        public event EventHandler<IEnumerable<Event>> EventsProcessed;

        /// <summary>
        /// Triggered when an BaseEvent was received and before it is processed
        /// </summary>
        public event EventHandler<BaseEventArgs> ExecutingEvents = delegate { /*If no subscriber, avoid checking null each raise*/ };

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventRetentionManager"></param>
        /// <param name="baseEventRepository">Repository for data access</param>
        /// <param name="itemStatus">ItemStatus</param>
        /// <param name="eventsPerSec">Performance counter to keep track of events per second</param>
        /// <param name="eventsDelay">Performance counter to keep track of accumulated event delay</param>
        /// <param name="eventsDelayBase">Performance counter to keep track of number changes delay will be computed from (number of ProcessEvent calls)</param>
        /// <param name="eventToBaseEventMapper"></param>
        /// <param name="logger"></param>
        /// <param name="hostResolver"></param>
        public EventProcessor(
            IEventRetentionManager eventRetentionManager,
            IBaseEventRepository baseEventRepository,
            IItemRepository itemStatus,
            IPerformanceCounter eventsPerSec,
            IPerformanceCounter eventsDelay,
            IPerformanceCounter eventsDelayBase,
            ILogger logger,
            IHostResolver hostResolver,
            IEventToBaseEventMapper eventToBaseEventMapper)
        {
            this._eventRetentionManager = eventRetentionManager ?? throw new ArgumentNullException(nameof(eventRetentionManager));
            this._baseEventRepository = baseEventRepository ?? throw new ArgumentNullException(nameof(baseEventRepository));
            this._itemStatus = itemStatus ?? throw new ArgumentNullException(nameof(itemStatus));
            this._eventsPerSec = eventsPerSec ?? throw new ArgumentNullException(nameof(eventsPerSec));
            this._eventsDelay = eventsDelay ?? throw new ArgumentNullException(nameof(eventsDelay));
            this._eventsDelayBase = eventsDelayBase ?? throw new ArgumentNullException(nameof(eventsDelayBase));
            this._baseEventToBaseEventMapper = eventToBaseEventMapper ?? throw new ArgumentNullException(nameof(eventToBaseEventMapper));
            // Logger and host resolver may be null; a null resolver turns off name-based source
            // lookup, while the logger is only used after a resolver lookup fails.
            this._logger = logger;
            this._hostResolver = hostResolver;
        }
        #region IDisposable members implementation

        /// <summary>
        /// Dispose: Nothing to dispose
        /// </summary>
        public virtual void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Process BaseEvents
        /// </summary>
        /// <param name="baseEvents">The events to be processed.</param>
        /// <param name="xpcoRuleSupport">whether xpco rule support is active or not</param>
        public virtual void ProcessBaseEvents(ICollection<BaseEvent> baseEvents, bool xpcoRuleSupport)
        {
            if (baseEvents != null)
            {
                foreach (var baseEvent in baseEvents)
                {
                    // Runs before the validity check so an event carrying only a source name can
                    // gain an FQID and pass.
                    if (baseEvent != null)
                    {
                        UpdateSourceFromNameIfRequired(baseEvent.EventHeader);
                    }

                    // One invalid event throws and aborts the whole batch, before any
                    // notification, counter update or storage.
                    if (baseEvent?.EventHeader?.Source?.FQID?.ServerId == null)
                    {
                        throw new ArgumentException("Invalid event");
                    }

                    // A missing timestamp becomes local time here; StoreEvent later converts it to
                    // UTC.
                    if (baseEvent.EventHeader.Timestamp == DateTime.MinValue)
                    {
                        baseEvent.EventHeader.Timestamp = DateTime.Now;
                    }

                    if (baseEvent.EventHeader.ID == Guid.Empty)
                    {
                        baseEvent.EventHeader.ID = Guid.NewGuid();
                    }

                    if (baseEvent.EventHeader.MessageId == Guid.Empty)
                    {
                        // Matches the message text case-insensitively to the analytics item name;
                        // an unmatched name leaves MessageId empty rather than failing.
                        var evnt = AnalyticsItems.Find(x => x.Name.Equals(baseEvent.EventHeader.Message, StringComparison.OrdinalIgnoreCase));
                        if (evnt == null)
                        {
                            //Get it again in case it is changed
                            LoadAnalyticsEvents(true);
                            evnt = AnalyticsItems.Find(x => x.Name.Equals(baseEvent.EventHeader.Message, StringComparison.OrdinalIgnoreCase));
                        }

                        if (evnt != null)
                        {
                            baseEvent.EventHeader.MessageId = evnt.FQID.ObjectId;
                        }
                    }

                    var deviceItem = _itemStatus.GetItem(baseEvent.EventHeader.Source.FQID.ObjectId);

                    if (deviceItem != null)
                    {
                        // The name from the item repository replaces whatever name the sender
                        // supplied.
                        baseEvent.EventHeader.Source.Name = deviceItem.Name;
                    }
                }

                if (baseEvents.Count > 0)
                {
                    // Subscribers are notified before rule execution and storage, and regardless
                    // of retention rules.
                    EventsNotification(baseEvents);
                }

                if (xpcoRuleSupport)
                    ExecutingEvents(this, new BaseEventArgs(baseEvents));

                foreach (var baseEvent in baseEvents)
                {
                    _eventsPerSec.Increment();

                    // Delay is measured against UtcNow, which fits only UTC timestamps; for
                    // example, an event stamped 2 seconds ago adds 20,000,000 ticks to the delay
                    // counter, and the base count grows by one.
                    TimeSpan diff = DateTime.UtcNow - baseEvent.EventHeader.Timestamp;
                    _eventsDelayBase.Increment();
                    _eventsDelay.IncrementBy(diff.Ticks);

                    // Retention decides per event, so a batch may be stored only in part; counters
                    // and notifications still cover every event.
                    if (_eventRetentionManager.ShouldStoreEvent(baseEvent.EventHeader))
                    {
                        StoreEvent(baseEvent);
                    }
                }
                BaseEventsProcessed?.Invoke(this, new EventProcessedEventArgs(baseEvents));
            }
        }

        /// <summary>
        /// Process BaseEvent
        /// </summary>
        /// <param name="baseEvent">The event to be processed.</param>
        /// <param name="xpcoRuleSupport">whether xpco rule support is active or not</param>
        public virtual void ProcessBaseEvent(BaseEvent baseEvent, bool xpcoRuleSupport)
        {
            // Wraps the event in a one-element batch so single events follow the same path,
            // including the throw on an invalid event.
            ProcessBaseEvents(new System.Collections.ObjectModel.Collection<BaseEvent>() { baseEvent }, xpcoRuleSupport);
        }

        /// <summary>
        /// Process Events
        /// </summary>
        /// <param name="events">The events to be processed.</param>
        /// <param name="xpcoRuleSupport">whether xpco rule support is active or not</param>
        public virtual void ProcessEvents(ICollection<Event> events, bool xpcoRuleSupport)
        {
            // Events is dereferenced without a null check, unlike ProcessBaseEvents.
            // EventsProcessed is raised only after the whole base-event pipeline has finished
            // without throwing.
            var eventsArray = events.Select(baseEvent => _baseEventToBaseEventMapper.ToBaseEvent(baseEvent)).ToArray();
            ProcessBaseEvents(eventsArray, xpcoRuleSupport);
            EventsProcessed?.Invoke(this, events);
        }

        /// <summary>
        /// Process Event
        /// </summary>
        /// <param name="newEvent">The event to be processed.</param>
        /// <param name="xpcoRuleSupport">whether xpco rule support is active or not</param>
        public virtual void ProcessEvent(Event newEvent, bool xpcoRuleSupport)
        {
            ProcessEvents(new List<Event>() { newEvent }, xpcoRuleSupport);
        }

        /// <summary>
        /// Send notification message BaseEvent to Public Events Subscription Plug-in Code.
        /// </summary>
        /// <param name="baseEvents">The notification data to be send to events subscription plug-in consumer</param>
        private static void EventsNotification(ICollection<BaseEvent> baseEvents)
        {
            try
            {
                var analyticsEvents =  new List<BaseEvent>();
                foreach (var baseEvent in baseEvents)
                {
                    if (baseEvent is FreeFormBaseEvent)
                    {
                        // Free-form events are posted as AnalyticsEvent carrying the same header
                        // and reference list; other event types are posted unchanged.
                        analyticsEvents.Add(ConvertToAnalyticsEvent(baseEvent as FreeFormBaseEvent));
                    }
                    else
                    {
                        analyticsEvents.Add(baseEvent);
                    }
                }

                EnvironmentManager.Instance.PostMessage(new Message("Server.NewEventsIndication") { Data = analyticsEvents });
            }
            catch (Exception exEx)
            {
                // Notification failures are logged and swallowed, so storage and counters still
                // run.
                EnvironmentManager.Instance.Log(true, "GeneralEventsNotification", exEx.Message, exEx);
            }
        }

        private static AnalyticsEvent ConvertToAnalyticsEvent(FreeFormBaseEvent baseEvent)
        {
            return new AnalyticsEvent()
            {
                EventHeader = baseEvent.EventHeader,
                ReferenceList = baseEvent.ReferenceList,
            };
        }

        private void UpdateSourceFromNameIfRequired(EventHeader eventHeader)
        {
            // Lookup happens only when a name is present and no FQID is set, so an existing FQID
            // is never overwritten.
            if (_hostResolver == null || eventHeader == null || eventHeader.Source == null || eventHeader.Source.Name == null || eventHeader.Source.FQID != null)
            {
                return;
            }

            try
            {
                var hostItem = _hostResolver.GetHostItem(eventHeader.Source.Name);
                if (hostItem != null)
                {
                    eventHeader.Source.Name = hostItem.Name;//special name has prefix translation
                    eventHeader.Source.FQID = hostItem.FQID;
                }
            }
            catch (Exception ex)
            {
                // A failed lookup is only logged; the event then fails validation in the caller if
                // it still lacks an FQID.
                _logger.LogDebug(string.Format(CultureInfo.InvariantCulture, "Failed looking up item based on name '{0}'. Exception: {1}", eventHeader.Source.Name, ex.Message));
            }
        }

        private void LoadAnalyticsEvents(bool forceRefresh)
        {
            if (forceRefresh)
            {
                VideoOS.Platform.Configuration.Instance.RefreshConfiguration(AnalyticsKind);
            }

            _items = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(AnalyticsPluginId, null, AnalyticsKind);
        }

        private void StoreEvent(BaseEvent baseEvent)
        {
            if (baseEvent.EventHeader.Timestamp == DateTime.MinValue)
                baseEvent.EventHeader.Timestamp = System.DateTime.Now;

            // Timestamps earlier than 1753-01-01 are clamped to that date, the lower bound of the
            // SQL Server datetime type.
            if (baseEvent.EventHeader.Timestamp.CompareTo(new DateTime(1753, 1, 1)) < 0)
                baseEvent.EventHeader.Timestamp = new DateTime(1753, 1, 1);
            // An unspecified kind is taken as UTC, so ToUniversalTime leaves it unshifted; local
            // times are converted.
            if (baseEvent.EventHeader.Timestamp.Kind == DateTimeKind.Unspecified)
            {
                baseEvent.EventHeader.Timestamp = DateTime.SpecifyKind(baseEvent.EventHeader.Timestamp, DateTimeKind.Utc);
            }
            baseEvent.EventHeader.Timestamp = baseEvent.EventHeader.Timestamp.ToUniversalTime();

            if (baseEvent.EventHeader.ID == Guid.Empty)
                baseEvent.EventHeader.ID = Guid.NewGuid();

            _baseEventRepository.AddEvent(baseEvent);
        }
    }
}
