/*
 * Serves event storage and retrieval over an event cache and two handlers. Writes are mapped to
 * BaseEvent where needed and added to the cache. Reads first gather the callers' SIDs and, for
 * ordinary users, try to preload their permissions. They then hand off to EventLineHandler for
 * filtered line pages and counts, or to EventsHandler for full event bodies. GetAsync combines the
 * two: a page of lines supplies ids and LocalIds, the full events are loaded for those ids and
 * then re-sorted in memory by the requested orders. EventSerializer keeps one
 * DataContractSerializer per type, guarded by a single lock, for XML deserialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Domain.Mappers;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.EventServer.Events.Infrastructure.Cache;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
	/// <summary>
	/// Implements three repository interfaces on one instance, so every read path shares the same
	/// handlers, cache and permission preloading.
	/// </summary>
	public sealed class EventRepository : IEventRepository, IBaseEventRepository, IEventLineRepository
	{
		private readonly EventsHandler _eventsHandler;
		private readonly EventLineHandler _eventLineHandler;
		private readonly EventCache _eventCache;
		private readonly IEventToBaseEventMapper _eventToBaseEventMapper;
		private readonly IBaseEventToEventMapper _baseEventToEventMapper;
		/// <summary>
		/// Optional, and null by default; when it is null, permission preloading is skipped for
		/// every query.
		/// </summary>
		private readonly ISecurityPermissionsManager _securityPermissionsManager;

		public EventRepository(EventsHandler eventsHandler, EventLineHandler eventLineHandler, EventCache eventCache, 
            IEventToBaseEventMapper eventToBaseEventMapper, IBaseEventToEventMapper baseEventToEventMapper, 
            ISecurityPermissionsManager securityPermissionsManager = null)
        {
            _eventsHandler = eventsHandler;
            _eventLineHandler = eventLineHandler;
            _eventCache = eventCache;
            _eventToBaseEventMapper = eventToBaseEventMapper;
            _baseEventToEventMapper = baseEventToEventMapper;
            _securityPermissionsManager = securityPermissionsManager;
        }

        // Force load external user permissions into cache before executing a permission-constrained query.
        private void EnsurePermissionsLoaded(IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            // Admins and service users are passed to the handlers as flags rather than preloaded,
            // and with no users there is no VMS user id to load.
            if (_securityPermissionsManager == null || isVmsAdmin || isServiceUser || users == null)
                return;
            // A failed preload is logged and swallowed, so the query still runs with whatever
            // permissions are already cached.
            try
            {
                _securityPermissionsManager.CheckUserPermissionsLoaded(UserIdUtilities.FindVMSUserId(users), true);
            }
            catch (Exception ex)
            {
                Log.Error(this, "Failed to load user permissions before event query", ex);
            }
        }

        /// <summary>
        /// Unlike AddEvent, this converts the domain Event through the mapper before caching it.
        /// </summary>
        public void Add(Event newEvent)
		{
			_eventCache.Add(_eventToBaseEventMapper.ToBaseEvent(newEvent));
		}
		
		/// <summary>
		/// Builds a filter with a single condition, Id equals eventId, with no ordering.
		/// </summary>
		private static EventFilter GetFilterById(Guid eventId)
		{
			return new EventFilter
			{
				Conditions = new[]
				{
					new Condition
					{
						Operator = Operator.Equals,
						Target = Target.Id,
						Value = eventId
					}
				}
			};
		}

		public async Task<Event> GetByIdAsync(Guid eventId, IUser[] users, bool isVmsAdmin, bool isServiceUser)
		{
			var eventFilter = GetFilterById(eventId);
			// Reads at most one line (offset 0, count 1) only to learn the event's LocalId; if no
			// line is visible to these users, LocalId stays 0.
			var eventLines = await GetEventLinesAsync(0, 1, eventFilter, users, isVmsAdmin, isServiceUser);
			var localId = eventLines.Length > 0 ? eventLines[0].LocalId : 0;
			var userSids = users?.SelectMany(x => x.AllSids).ToArray() ?? Array.Empty<string>();
			// The full event is read separately with the SIDs of all users combined; a null result
			// makes the method return null.
			var data = await _eventsHandler.ReadAsync(eventId, userSids, isVmsAdmin, isServiceUser);
			
            if (data == null)
                return null;
            
            var getEventResult = _baseEventToEventMapper.ToEvent(data);
            getEventResult.LocalId = localId;
            
            return getEventResult;
        }

		public async Task<IEnumerable<Event>> GetAsync(int top, int skip, Condition[] conditions, OrderBy[] orderBy, IUser[] users, bool isVmsAdmin, bool isServiceUser)
		{
			var eventFilter = new EventFilter
			{
                Orders = orderBy,
                Conditions = conditions
            };

			// Note the argument order: skip becomes the offset and top becomes the page size.
			var eventLines = await GetEventLinesAsync(skip, top, eventFilter, users, isVmsAdmin, isServiceUser);
			// Keys each line's LocalId by event Id so it can be reattached after the full events
			// are loaded.
			var eventIdAndLocalId = eventLines.Select(line =>
				new KeyValuePair<Guid, int>(line.Id, line.LocalId)).ToDictionary(x => x.Key, x => x.Value);


            var events = await GetEventsAsync(eventIdAndLocalId.Select(x => x.Key), users, isVmsAdmin, isServiceUser);
			// Full events are sorted here in memory with the same orders that were given for the
			// line query.
			var sorted = OrderEvents(events, eventFilter.Orders);
			var selected = sorted.Select(baseEvent =>
			{
				var @event = _baseEventToEventMapper.ToEvent(baseEvent);
				// The indexer expects every loaded event's Id to be one of the line Ids found
				// above.
				@event.LocalId = eventIdAndLocalId[@event.Id];
				
				return @event;
			});
			
			// Materializes the list so the mapping runs once rather than on each enumeration.
			return selected.ToList();
		}

		public Task<Tuple<EventLine[], Guid, bool>> GetEventLines(SearchFilter searchFilter, IUser[] users, bool isVmsAdmin, bool isServiceUser)
		{
            EnsurePermissionsLoaded(users, isVmsAdmin, isServiceUser);
            // Flattens every SID of every user into one array; null users yields an empty array.
            var userSids = users?.SelectMany(x => x.AllSids).ToArray() ?? Array.Empty<string>();
			// Sids for queries with permissions set to "Current user"
			var sid = (isVmsAdmin || isServiceUser) ? null : UserIdUtilities.FindVMSUserId(users)?.Sid;
			return _eventLineHandler.Read(searchFilter, sid, userSids, isVmsAdmin, isServiceUser);
		}

        /// <summary>
        /// Synchronous counterpart of GetEventLinesAsync: from is the offset and maxCount the page
        /// size.
        /// </summary>
        public EventLine[] GetEventLines(int from, int maxCount, EventFilter filter, IUser[] users, bool isVmsAdmin, bool isServiceUser)
		{
            EnsurePermissionsLoaded(users, isVmsAdmin, isServiceUser);
            var userSids = users?.SelectMany(x => x.AllSids).ToArray() ?? Array.Empty<string>();
			// Sids for queries with permissions set to "Current user"
			var sid = (isVmsAdmin || isServiceUser) ? null : UserIdUtilities.FindVMSUserId(users)?.Sid;
			return _eventLineHandler.Read(filter, sid, userSids.ToArray(), maxCount, from, isVmsAdmin, isServiceUser);
		}

        public async Task<EventLine[]> GetEventLinesAsync(int from, int maxCount, EventFilter filter, IUser[] users, bool isVmsAdmin, bool isServiceUser)
		{
            EnsurePermissionsLoaded(users, isVmsAdmin, isServiceUser);
            var userSids = users?.SelectMany(x => x.AllSids).ToArray() ?? Array.Empty<string>();
			// Sids for queries with permissions set to "Current user"
			var sid = (isVmsAdmin || isServiceUser) ? null : UserIdUtilities.FindVMSUserId(users)?.Sid;
			return await _eventLineHandler.ReadAsync(filter, sid, userSids, maxCount, from, isVmsAdmin, isServiceUser);
		}

        public Task<int> GetEventCount(SearchGroup searchGroup, IUser[] users, bool isVmsAdmin, bool isServiceUser)
        {
            EnsurePermissionsLoaded(users, isVmsAdmin, isServiceUser);
            var userSids = users?.SelectMany(x => x.AllSids).ToArray() ?? Array.Empty<string>();
            // Counting passes only the combined SID list, not the single current-user SID that the
            // line queries pass.
            return _eventLineHandler.ReadCount(searchGroup, userSids, isVmsAdmin, isServiceUser);
		}

        /// <summary>
        /// Caches the BaseEvent as given, with no mapping.
        /// </summary>
        public void AddEvent(BaseEvent baseEvent)
        {
            _eventCache.Add(baseEvent);
        }

        public BaseEvent GetEvent(Guid id, IUser[] users, bool isVmsAdmin, bool isServiceUser)
		{
            EnsurePermissionsLoaded(users, isVmsAdmin, isServiceUser);
            var userSids = users?.SelectMany(x => x.AllSids).ToArray() ?? Array.Empty<string>();
			// Synchronous single-event read; unlike GetByIdAsync it does not look up a LocalId.
			var data = _eventsHandler.Read(id, userSids, isVmsAdmin, isServiceUser);
			return data;
		}

		public async Task<BaseEvent[]> GetEventsAsync(IEnumerable<Guid> eventIds, IUser[] users, bool isVmsAdmin, bool isServiceUser)
		{
            EnsurePermissionsLoaded(users, isVmsAdmin, isServiceUser);
            var userSids = users?.SelectMany(x => x.AllSids).ToArray() ?? Array.Empty<string>();
			return await _eventsHandler.ReadAsync(eventIds, userSids, isVmsAdmin, isServiceUser);
		}

		/// <summary>
		/// The first order uses OrderBy or OrderByDescending and each later one chains ThenBy or
		/// ThenByDescending. For example, [Type Asc, UtcTimestamp Desc] sorts by type, then newest
		/// first within a type. With no orders, a copy of the array is returned in its input order.
		/// </summary>
		private static BaseEvent[] OrderEvents(BaseEvent[] events, IEnumerable<OrderBy> orders)
		{
			var isFirst = true;
			IOrderedEnumerable<BaseEvent> orderedEvents = null;

			foreach (var orderBy in orders)
			{
				if (isFirst)
				{
					// Sorting is deferred until ToArray, so each key lambda must keep its own
					// orderBy. A C# foreach variable is fresh on each iteration, so each captured
					// orderBy stays distinct.
					orderedEvents = orderBy.Order == Order.Asc ? events.OrderBy(e => GetOrderCriteria(e, orderBy)) : events.OrderByDescending(e => GetOrderCriteria(e, orderBy));
					isFirst = false;
				}
				else
					if (orderedEvents != null)
						orderedEvents = orderBy.Order == Order.Asc ? orderedEvents.ThenBy(e => GetOrderCriteria(e, orderBy)) : orderedEvents.ThenByDescending(e => GetOrderCriteria(e, orderBy));
			}

			return orderedEvents == null ? events.ToArray() : orderedEvents.ToArray();
		}

        /// <summary>
        /// Returns an object key, which LINQ compares with the default comparer. Null keys sort
        /// before any value, so for Vendor, Location or list targets, non-analytics events come
        /// first in ascending order.
        /// </summary>
        private static object GetOrderCriteria(BaseEvent events, OrderBy orderBy)
		{
			var analyticsEvent = events as AnalyticsEvent;
			switch (orderBy.Target)
			{
				case Target.CustomTag:
					return events.EventHeader.CustomTag;

				case Target.Id:
					return events.EventHeader.ID;

				// Local and UTC targets both sort by the same header Timestamp.
				case Target.LocalTimestamp:
				case Target.UtcTimestamp:
					return events.EventHeader.Timestamp;

				case Target.Source:
					return events.EventHeader.Source.Name;

				case Target.Description:
					return events.EventHeader.Message;

				case Target.Type:
					return events.EventHeader.Type;

				case Target.Vendor:
					return analyticsEvent?.Vendor?.Name;

				case Target.Location:
					return analyticsEvent?.Location;

				case Target.ObjectType:
				{
					if (analyticsEvent?.ObjectList == null)
						return null;

					// List values are joined after sorting them in the outer direction. For
					// example, values car and person give "car,person" ascending and "person,car"
					// descending, so events compare by their highest value first.
					if (orderBy.Order != Order.Asc)
						return string.Join(",", analyticsEvent.ObjectList.OrderByDescending(x => x.Value).Select(x => x.Value));

					return string.Join(",", analyticsEvent.ObjectList.OrderBy(x => x.Value).Select(x => x.Value));
				}

				case Target.ObjectData:
				{
					if (analyticsEvent?.ObjectList == null)
						return null;

					// Data strings are joined in the order of their Value, not of the Data itself.
					if (orderBy.Order != Order.Asc)
						return string.Join(",", analyticsEvent.ObjectList.OrderByDescending(x => x.Value).Select(x => x.Data));

					return string.Join(",", analyticsEvent.ObjectList.OrderBy(x => x.Value).Select(x => x.Data));
				}

				case Target.Rule:
				{
					if (analyticsEvent?.RuleList == null)
						return null;

					// Rule names are joined in the same direction as the outer sort.
					if (orderBy.Order != Order.Asc)
						return string.Join(",", analyticsEvent.RuleList.OrderByDescending(x => x.Name).Select(x => x.Name));

					return string.Join(",", analyticsEvent.RuleList.OrderBy(x => x.Name).Select(x => x.Name));
				}

				case Target.Name:
					return events.EventHeader.Name;

				// Any target not listed above falls back to sorting by Timestamp.
				default:
					return events.EventHeader.Timestamp;
			}
		}

		/// <summary>
		/// Takes an IList, so it is copied to an array just for the preload; the count uses the
		/// conditions with an empty order list.
		/// </summary>
		public async Task<int> GetCountAsync(IList<IUser> users, Condition[] conditions, bool isVmsAdmin, bool isServiceUser)
		{
            EnsurePermissionsLoaded(users?.ToArray(), isVmsAdmin, isServiceUser);
            var userSids = users?.SelectMany(u => u.AllSids) ?? Enumerable.Empty<string>();
			var eventFilter = new EventFilter
			{
				Orders = Array.Empty<OrderBy>(),
				Conditions = conditions
			};

			return await _eventLineHandler.ReadCountAsync(eventFilter, userSids, isVmsAdmin, isServiceUser);
		}
	}

    /// <summary>
    /// Caches serializers by type so repeated deserializations of a type reuse one instance.
    /// </summary>
    public static class EventSerializer
    {
        /// <summary>
        /// A single lock guards the shared Dictionary, which cannot safely take concurrent writes.
        /// Both GetSerializer overloads share it and the cache.
        /// </summary>
        private static readonly object SerializerLock = new object();
        private static readonly Dictionary<Type, System.Runtime.Serialization.DataContractSerializer> Serializers = new Dictionary<Type, System.Runtime.Serialization.DataContractSerializer>();

        private static System.Runtime.Serialization.DataContractSerializer GetSerializer<T>() where T : class
        {
            lock (SerializerLock)
            {
                Type t = typeof(T);
                // Lookup and creation both happen inside the lock, so only one serializer is ever
                // stored for a type.
                if (!Serializers.TryGetValue(t, out System.Runtime.Serialization.DataContractSerializer serializer))
                {
                    serializer = new System.Runtime.Serialization.DataContractSerializer(t);
                    Serializers.Add(t, serializer);
                }
                return serializer;
            }
        }

        private static System.Runtime.Serialization.DataContractSerializer GetSerializer(Type type)
        {
            lock (SerializerLock)
            {
                if (!Serializers.TryGetValue(type, out System.Runtime.Serialization.DataContractSerializer serializer))
                {
                    serializer = new System.Runtime.Serialization.DataContractSerializer(type);
                    Serializers.Add(type, serializer);
                }
                return serializer;
            }
        }

        public static T Deserialize<T>(string messageXml) where T : class 
        {
            // The XML string is encoded as UTF-8 bytes. The "as" cast returns null when the root
            // object is not a T.
            using (var mStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(messageXml))) {
                return GetSerializer<T>().ReadObject(mStream) as T;
            }

        }

        /// <summary>
        /// The stream stays owned by the caller and is not disposed here; the result is returned
        /// uncast.
        /// </summary>
        public static object Deserialize(System.IO.Stream stream, Type type)
        {
            return GetSerializer(type).ReadObject(stream);
        }
    }
}
