/*
 * Adapts the generic cache controller to events by casting each registered server controller to
 * EventServerController. Fetch sessions, per-server event lookups and active-event property
 * fetches are forwarded to those controllers, and their event-type notifications are re-raised
 * from this controller. Starting a session registers a server with the item cache before its line
 * session starts, and stopping removes it first. The session filter is a copy of the shared alarm
 * filter's conditions and orders, taken under a lock. A separate session type serves older servers
 * by polling a full page of event lines on each update.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Logger;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
	public class EventLineUpdatedArgs : LineUpdateArgs<ObservableEvent, EventFilter>
	{
		public EventLineUpdatedArgs(EventFetchUpdateData updateData, EventFetchSessionData session) : base(updateData, session)
		{
		}
	}


	public class EventCacheController : CacheController<ObservableEvent, EventFilter>
	{

		public delegate void EventTypeReceivedHandler(object sender, EventTypeReceiveArgs args);    
        /// <summary>
        /// Raised with this controller as sender whenever any subscribed server controller reports
        /// an event type.
        /// </summary>
        public event EventTypeReceivedHandler EventTypeReceivedEvent;

		public EventCacheController(FilterManager filterManager, ObservableEventCache itemCache) : base(filterManager, itemCache)
		{
		}

		public override void InitialiseServer(IServerController<ObservableEvent,EventFilter> server)
		{
			// The guard keeps a server that is already registered from getting a second handler
			// subscription; the cast assumes an EventServerController, and any other type gives
			// null and a NullReferenceException on subscribe.
			if (!_serverControllers.ContainsKey(server.ServerID))
			{
				base.InitialiseServer(server);

			    (server as EventServerController).EventTypeReceivedEvent += server_EventTypeReceivedEvent;
			}
		}

        public BaseEvent GetEvent(ObservableEvent item)
        {
            IServerController<ObservableEvent, EventFilter> controller;
            // Returns null when the item's server is not registered or its controller is not an
            // EventServerController, so callers must check for null.
            if(_serverControllers.TryGetValue(item.ServerId, out controller) && 
               controller is EventServerController)
            {
                return (controller as EventServerController).GetEvent(item.ID);
            }

            return null;
        }

		protected override void StartFetchSession(FetchSessionData<EventFilter> sessionData)
		{
			// The typed foreach casts every controller, so a controller of another type would
			// throw InvalidCastException here.
			foreach (EventServerController controller in _serverControllers.Values)
			{
				_itemCache.AddServer(controller.ServerID);
				controller.StartLineSession(sessionData as EventFetchSessionData);
			}
		}

		protected override void StopFetchSession()
		{
			foreach (EventServerController controller in _serverControllers.Values)
			{
				_itemCache.RemoveServer(controller.ServerID);
				controller.StopLineSession();
			}		
		}

		protected override void StartServerFetchSession(IServerController<ObservableEvent,EventFilter> server, FetchSessionData<EventFilter> sessionData)
		{
			_itemCache.AddServer(server.ServerID);
			(server as EventServerController).StartLineSession(sessionData as EventFetchSessionData);
		}

		protected override void StopServerFetchSession(IServerController<ObservableEvent,EventFilter> server)
		{
			_itemCache.RemoveServer(server.ServerID);
			(server as EventServerController).StopLineSession();
		}

		/// <summary>
		/// Builds the filter from _filterManager.AlarmFilter and ignores the filter argument; if
		/// either Conditions or Orders is null, the session is created with a null filter.
		/// </summary>
		protected override FetchSessionData<EventFilter> GetFetchSession(AlarmFilter filter)
		{
			EventFilter eventFilter = null;
			// Locking the shared filter object keeps code that also locks it from changing it
			// while the copy is made.
			lock (_filterManager.AlarmFilter)
			{
				if (_filterManager.AlarmFilter.Conditions != null && _filterManager.AlarmFilter.Orders != null)
				{
					eventFilter = new EventFilter();

					var conditions = new List<Condition>();
					// Each Condition and OrderBy is copied into a new object, so the session
					// filter shares no instances with the shared alarm filter.
					foreach (var condition in _filterManager.AlarmFilter.Conditions)
					{
						var newCondition = new Condition();
						newCondition.Operator = condition.Operator;
						newCondition.Target = condition.Target;
						newCondition.Value = condition.Value;
						conditions.Add(newCondition);
					}
					eventFilter.Conditions = conditions.ToArray();
				
					var orderby = new List<OrderBy>();
					foreach (var oldOrderBy in _filterManager.AlarmFilter.Orders)
					{
						var newOrderBy = new OrderBy();
						newOrderBy.Order = oldOrderBy.Order;
						newOrderBy.Target = oldOrderBy.Target;
						orderby.Add(newOrderBy);
					}
					eventFilter.Orders = orderby.ToArray();
				}
			}	
			return new EventFetchSessionData(eventFilter);
		}

        public void StartActiveEventPropertyFetch()
        {
            foreach (EventServerController controller in _serverControllers.Values)
            {
                controller.StartActiveEventPropertyFetch();
            }
        }

        public void StopActiveEventPropertyFetch()
        {
            foreach (EventServerController controller in _serverControllers.Values)
            {
                controller.StopActiveEventPropertyFetch();
            }
        }

        public override void Close()
        {
		    // Unsubscribes from every server controller before base.Close, so no event-type
		    // callbacks reach this controller after it is closed.
		    foreach (EventServerController controller in _serverControllers.Values)
		    {
                controller.EventTypeReceivedEvent -= server_EventTypeReceivedEvent;
		    }
            
            base.Close();
        }

        void server_EventTypeReceivedEvent(object sender, EventTypeReceiveArgs args)
	    {
            // With no subscribers the notification is dropped.
            if (EventTypeReceivedEvent != null)
            {
                EventTypeReceivedEvent(this, args);
            }
	    }
	}

    /// <summary>
    /// Polling session for servers without line sessions: Init opens nothing, and each update
    /// re-reads the event list from the start.
    /// </summary>
    public class EventFetchSessionOldServer : FetchSession<ObservableEvent, EventFilter>
    {
	    private Guid _serverSessionId = Guid.Empty;
	    private EventTypeManager _eventTypeManager;
	    private EventLine[] _oldLines;

	    private EventFilter _useFilter;

	    public EventFetchSessionOldServer(EventFetchSessionData data, AlarmCommandClientManager alarmCommandClientManager, Item serverItem, EventTypeManager eventTypeManager, Version serverVersion) :
		    base(data, alarmCommandClientManager, serverItem, serverVersion)
	    {
		    _eventTypeManager = eventTypeManager;
		    // The filter is captured once here and reused for every poll.
		    _useFilter = data.Copy(data.Filter);
	    }

	    #region Implementation of FetchSession<Event,EventFilter>

	    public override bool Init()
	    {
		    return true;
	    }

	    public override FetchUpdateData<ObservableEvent> GetUpdates(int maxCount)
	    {
		    // Always reads from offset 0, so each poll returns the first maxCount lines that match
		    // the filter.
		    EventLine[] eventLines = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId).GetEventLines(0, maxCount, _useFilter);
		    List<ObservableEvent> addEventLines = new List<ObservableEvent>();
		    List<Guid> removedEvents = new List<Guid>();
            
		    foreach (EventLine updatedEventLine in eventLines)
		    {
			    addEventLines.Add(new ObservableEvent(updatedEventLine, _eventTypeManager, _serverItem, _serverVersion));
		    }
		    // Every ID from the previous poll is reported as removed and every new line as added,
		    // so the consumer replaces the whole set; e.g. polls returning A,B then B,C give
		    // removed A,B and added B,C on the second call.
		    if (_oldLines != null)
		    {
			    foreach (EventLine updatedEventLine in _oldLines)
			    {
				    removedEvents.Add(updatedEventLine.Id);
			    }
		    }
		    _oldLines = eventLines;
            
		    return new EventFetchUpdateData(removedEvents.ToArray(), addEventLines, _serverItem.FQID.ServerId);
	    }

	    /// <summary>
	    /// Nothing to release, since Init opened no server-side session.
	    /// </summary>
	    public override void Close()
	    {
	    }
	    #endregion
    }
}
