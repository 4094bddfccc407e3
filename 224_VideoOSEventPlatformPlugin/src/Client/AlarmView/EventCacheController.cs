/*
 * Specializes the cache controller for events. Every registered controller is treated as an
 * EventServerController: each fetch start or stop adds or removes that server in the cache and
 * starts or stops its line session. Session data is built from a copy of the filter manager's
 * conditions and sort orders, and event-type notifications from the servers are re-raised from
 * this controller.
 */
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Event.PlatformPlugin.Definitions;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class EventCacheController : CacheController<ObservableEvent, EventFilter>
    {        
        public EventCacheController(FilterManager filterManager, ObservableEventCache itemCache) : base(filterManager, itemCache)
        {}

        public delegate void EventTypeReceivedHandler(object sender, EventTypeReceiveArgs args);
        public event EventTypeReceivedHandler EventTypeReceivedEvent;

        /// <summary>
        /// The duplicate check comes before base.InitialiseServer, so the event-type handler is
        /// attached once per server. The cast expects an EventServerController.
        /// </summary>
        public override void InitialiseServer(IServerController<ObservableEvent, EventFilter> server)
        {
            if (!_serverControllers.ContainsKey(server.ServerID))
            {
                base.InitialiseServer(server);
                EventServerController eventServerController = server as EventServerController;
                eventServerController.EventTypeReceivedEvent += new EventServerController.ServerEventTypeReceivedHandler(server_EventTypeReceivedEvent);
            }
        }

        /// <summary>
        /// Returns null when the event's server is unknown or is not an EventServerController.
        /// </summary>
        public VideoOS.Platform.Data.BaseEvent GetEvent(ObservableEvent item)
        {
            if (_serverControllers.ContainsKey(item.ServerId) && _serverControllers[item.ServerId] is EventServerController)
                return (_serverControllers[item.ServerId] as EventServerController).GetEvent(item.ID);
            return null;            
        }

        /// <summary>
        /// The typed foreach casts each value, so every registered controller must be an
        /// EventServerController or an InvalidCastException is thrown.
        /// </summary>
        protected override void StartFetchSession(FetchSessionData<EventFilter> sessionData)
        {
            foreach (EventServerController server in _serverControllers.Values)
            {
                _itemCache.AddServer(server.ServerID);
                server.StartLineSession(sessionData as EventFetchSessionData);
            }
        }

        protected override void StopFetchSession()
        {
            foreach (EventServerController server in _serverControllers.Values)
            {
                _itemCache.RemoveServer(server.ServerID);
                server.StopLineSession();
            }
        }
        
        protected override void StartServerFetchSession(IServerController<ObservableEvent, EventFilter> server, FetchSessionData<EventFilter> sessionData)
        {
            _itemCache.AddServer(server.ServerID);
            (server as EventServerController).StartLineSession(sessionData as EventFetchSessionData);           
        }

        protected override void StopServerFetchSession(IServerController<ObservableEvent, EventFilter> server)
        {
            _itemCache.RemoveServer(server.ServerID);
            (server as EventServerController).StopLineSession();           
        }

        /// <summary>
        /// Builds the session from _filterManager.AlarmFilter rather than from the filter argument.
        /// It copies each condition and sort order into new objects while holding a lock on that
        /// filter instance, so later edits do not reach the session. If Conditions or Orders is
        /// null, the session is created with a null EventFilter.
        /// </summary>
        protected override FetchSessionData<EventFilter> GetFetchSession(AlarmFilter filter)
        {
            EventFilter eventFilter = null;
            lock (_filterManager.AlarmFilter)
            {
                if (_filterManager.AlarmFilter.Conditions != null && _filterManager.AlarmFilter.Orders != null)
                {
                    eventFilter = new EventFilter();
                    List<Condition> conditions = new List<Condition>();
                    foreach (Condition condition in _filterManager.AlarmFilter.Conditions)
                    {
                        Condition newCondition = new Condition();
                        newCondition.Operator = condition.Operator;
                        newCondition.Target = condition.Target;
                        newCondition.Value = condition.Value;
                        conditions.Add(newCondition);
                    }
                    eventFilter.Conditions = conditions.ToArray();
                    
                    List<OrderBy> oredrs = new List<OrderBy>();
                    foreach (OrderBy orderBy in _filterManager.AlarmFilter.Orders)
                    {
                        OrderBy newOrder = new OrderBy();
                        newOrder.Order = orderBy.Order;
                        newOrder.Target = orderBy.Target;
                        oredrs.Add(newOrder);
                    }
                    eventFilter.Orders = oredrs.ToArray();
                }
            }
            return new EventFetchSessionData(eventFilter);
        }

        public void StartActiveEventPropertyFetch()
        {
            foreach (EventServerController server in _serverControllers.Values)
            {
                server.StartActiveEventPropertyFetch();
            }
        }

        public void StopActiveEventPropertyFetch()
        {
            foreach (EventServerController server in _serverControllers.Values)
            {
                server.StopActiveEventPropertyFetch();
            }
        }

        /// <summary>
        /// Event-type handlers are detached before base.Close closes the servers.
        /// </summary>
        public override void Close()
        {
            foreach (EventServerController server in _serverControllers.Values)
            {                
                server.EventTypeReceivedEvent -= new EventServerController.ServerEventTypeReceivedHandler(server_EventTypeReceivedEvent);
            }
            base.Close();
        }

        /// <summary>
        /// Re-raises the server's notification with this controller as the sender.
        /// </summary>
        void server_EventTypeReceivedEvent(object sender, EventTypeReceiveArgs args)
        {
            if (EventTypeReceivedEvent != null)
            {
                EventTypeReceivedEvent(this, args);
            }
        }
    }
}
