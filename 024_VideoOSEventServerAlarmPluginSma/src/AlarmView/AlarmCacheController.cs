using System;
using System.Collections.Generic;
using System.Linq;


namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Implements the CacheController interface for handling alarm data fetching and caching
    /// Intermediates between CaheControllerManager and AlarmServerControllers
    /// </summary>
    public class AlarmCacheController : CacheController<ObservableAlarm, Platform.Proxy.Alarm.AlarmFilter>
    {
        #region Events

        /// <summary>
        /// Raised with this controller as sender, so subscribers never see which server controller
        /// the statistics came from.
        /// </summary>
        public delegate void StatisticsReceivedHandler(object sender, StatisticsReceivedArgs args);

        public delegate void DisabledAlarmsReceivedHandler(object sender, DisabledAlarmsReceivedArgs args);

        public delegate void AlarmPropertiesReceivedHandler(object sender, AlarmPropertiesReceiveArgs args);

        public delegate void UpdateReceivedHandler(object sender, AlarmProcessedArgs args);

        /// <summary>
        /// Alarm properties have be read and ISTR are ready to be shown
        /// either as a list (AlarmManagerView) or as single alarm (AlarmDetailsView) where State, priority etc is shown
        /// </summary>
        public event AlarmPropertiesReceivedHandler AlarmPropertiesReceivedEvent;

        public delegate void EventTypeReceivedHandler(object sender, EventTypeReceiveArgs args);

        public delegate void ServerStatusChangedHandler(object sender, EventTypeReceiveArgs args);

        /// <summary>
        /// Disabled alarms have been received from a server
        /// </summary>
        public event DisabledAlarmsReceivedHandler DisabledAlarmsReceivedEvent;

        /// <summary>
        /// Statistics have been received from a server
        /// </summary>
        public event StatisticsReceivedHandler StatisticsReceivedEvent;

        /// <summary>
        /// Indicates when an acknowledge alarm update has been acknowledged
        /// </summary>
        public event UpdateReceivedHandler UpdateReceivedEvent;

        /// <summary>
        /// Alarm property Event type has been read and ISTR are ready to be shown
        /// either as a list (AlarmManagerView) or as single alarm (AlarmDetailsView) where State, priority etc is shown
        /// </summary>
        public event EventTypeReceivedHandler EventTypeReceivedEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Both collaborators go straight to the base class; this class keeps no state of its own
        /// beyond event subscriptions.
        /// </summary>
        public AlarmCacheController(FilterManager filterManager, ObservableAlarmCache itemCache)
            : base(filterManager, itemCache)
        {
        }

        #endregion

        #region Override Implementations

        /// <summary>
        /// Interface function for adding a server controller to the cache controller/alarm client. The
        /// alarm cache is sorted by servers.
        /// </summary>
        /// <param name="server"></param>
        public override void InitialiseServer(IServerController<ObservableAlarm, Platform.Proxy.Alarm.AlarmFilter> server)
        {
            // A second call for the same server ID is ignored entirely, so handlers are never
            // attached twice and one server event is relayed only once.
            if (!_serverControllers.ContainsKey(server.ServerID)) // don't allow duplicates
            {
                // Base registration comes first so the server is in the controller map before any
                // of its events can be relayed.
                base.InitialiseServer(server);
                (server as AlarmServerController).StatisticsReceivedEvent +=
                    new AlarmServerController.ServerStatisticsReceivedHandler(server_StatisticsReceivedEvent);
                (server as AlarmServerController).DisabledAlarmsReceivedEvent +=
                    new AlarmServerController.ServerDisabledAlarmsReceivedHandler(server_DisabledAlarmsReceivedEvent);
                (server as AlarmServerController).EventTypeReceivedEvent +=
                    new AlarmServerController.ServerEventTypeReceivedHandler(server_EventTypeReceivedEvent);
                (server as AlarmServerController).UpdateReceivedEvent +=
                    new AlarmServerController.ServerUpdateReceivedHandler(alarmServerController_UpdateReceivedEvent);
                (server as AlarmServerController).AlarmPropertiesReceivedEvent +=
                    new AlarmServerController.ServerAlarmPropertiesReceivedHandler(alarmServerController_AlarmPropertiesReceivedEvent);
            }
        }

        /// <summary>
        /// Interface function for starting a fetch session on all servers
        /// </summary>
        /// <param name="sessionData">The shared data</param>
        protected override void StartFetchSession(FetchSessionData<Platform.Proxy.Alarm.AlarmFilter> sessionData)
        {
            // The cache slot for a server is added before its session starts, so lines that arrive
            // at once already have a place to go.
            foreach (AlarmServerController serverController in _serverControllers.Values)
            {
                // initialize cache
                _itemCache.AddServer(serverController.ServerID);

                // start fetching
                serverController.StartLineSession(sessionData as AlarmFetchSessionData);
            }
        }

        /// <summary>
        /// Stop the fetch session on all servers
        /// </summary>
        protected override void StopFetchSession()
        {
            // The cache is cleared before the session stops, so the server's cached alarms
            // disappear even if stopping the session fails.
            foreach (AlarmServerController serverController in _serverControllers.Values)
            {
                // cleanup cache
                _itemCache.RemoveServer(serverController.ServerID);

                // stop fetching
                serverController.StopLineSession();
            }
        }

        /// <summary>
        /// Interface function for starting a fetch session on a specific server after it has been initialised
        /// </summary>
        /// <param name="server"></param>
        /// <param name="session"></param>
        protected override void StartServerFetchSession(IServerController<ObservableAlarm, Platform.Proxy.Alarm.AlarmFilter> server, FetchSessionData<Platform.Proxy.Alarm.AlarmFilter> session)
        {
            // initialize cache
            _itemCache.AddServer(server.ServerID);

            (server as AlarmServerController)?.StartLineSession(session as AlarmFetchSessionData);
        }

        /// <summary>
        /// Interface function to stop a fetch session on a server
        /// </summary>
        /// <param name="server"></param>
        protected override void StopServerFetchSession(IServerController<ObservableAlarm, Platform.Proxy.Alarm.AlarmFilter> server)
        {
            // clean up cache
            _itemCache.RemoveServer(server.ServerID);

            (server as AlarmServerController)?.StopLineSession();
        }

        /// <summary>
        /// Function to return the shared fetch session info as a type
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        protected override FetchSessionData<Platform.Proxy.Alarm.AlarmFilter> GetFetchSession(Platform.Proxy.Alarm.AlarmFilter filter)
        {
            // Each call builds fresh session data around the given filter; the filter itself is
            // not copied here.
            return new AlarmFetchSessionData(filter);
        }

        /// <summary>
        /// Send acknowledge commands for a list of alarms to their servers
        /// </summary>
        /// <param name="alarms"></param>
        public void StartAlarmAcknowledge(List<ObservableAlarm> alarms)
        {
            // Alarms are grouped by server so each server gets one acknowledge call carrying only
            // its own alarm IDs.
            ILookup<VideoOS.Platform.ServerId, ObservableAlarm> alarmsByServer = alarms.ToLookup(
                alarm =>
                {
                    return alarm.ServerId;
                });
            foreach (IGrouping<VideoOS.Platform.ServerId, ObservableAlarm> alarmGroup in alarmsByServer)
            {
                IServerController<ObservableAlarm, VideoOS.Platform.Proxy.Alarm.AlarmFilter> serverController;
                // Groups for servers that are not registered, or whose controller is not an
                // AlarmServerController, are skipped silently with no error.
                if (_serverControllers.TryGetValue(alarmGroup.Key, out serverController))
                {
                    AlarmServerController serverControllerType = serverController as AlarmServerController;
                    if (serverControllerType != null)
                    {
                        List<ObservableAlarm> groupAlarms = alarmGroup.ToList();
                        // Only IDs are passed on; for example three alarms from server A and one
                        // from server B yield two calls, with three IDs and one ID.
                        serverControllerType.StartAlarmAcknowledge(groupAlarms.Select(alarm =>
                        {
                            return alarm.ID;
                        }).ToList());
                    }
                }
            }
        }

        /// <summary>
        /// Send a command to the backend to update a list of alarm items
        /// </summary>
        /// <param name="alarms"></param>
        /// <param name="updates"></param>
        public void StartAlarmUpdate(List<ObservableAlarm> alarms, List<KeyValuePair<string, string>> updates, Guid updateId)
        {
            // Same per-server grouping as acknowledge; every group receives the same updates list
            // and updateId, so replies from several servers share one ID.
            ILookup<Platform.ServerId, ObservableAlarm> alarmsByServer = alarms.ToLookup(alarm =>
            {
                return alarm.ServerId;
            });
            foreach (IGrouping<Platform.ServerId, ObservableAlarm> alarmGroup in alarmsByServer)
            {
                IServerController<ObservableAlarm,Platform.Proxy.Alarm.AlarmFilter> serverController;
                // Alarms whose server is unknown are dropped without notice.
                if (_serverControllers.TryGetValue(alarmGroup.Key, out serverController))
                {
                    if (serverController is AlarmServerController serverControllerType)
                    {
                        List<ObservableAlarm> groupAlarms = alarmGroup.ToList();
                        // Whole alarm objects are passed here, unlike acknowledge, which passes
                        // IDs only.
                        serverControllerType.StartAlarmUpdate(groupAlarms, updates, updateId);
                    }
                }
            }
        }

        /// <summary>
        /// Get all property settings for alarm properties for reading alarm
        /// </summary>
        public void StartActiveAlarmPropertyFetch()
        {
            // The hard cast throws InvalidCastException if any registered controller is not an
            // AlarmServerController.
            foreach (IServerController<ObservableAlarm, Platform.Proxy.Alarm.AlarmFilter> serverController in _serverControllers.Values)
            {
                ((AlarmServerController)serverController).StartActiveAlarmPropertyFetch();
            }
        }

        /// <summary>
        /// Stops what StartActiveAlarmPropertyFetch started on every registered server; the cast
        /// behaves the same way.
        /// </summary>
        public void StopActiveAlarmPropertyFetch()
        {
            foreach (IServerController<ObservableAlarm, Platform.Proxy.Alarm.AlarmFilter> serverController in _serverControllers.Values)
            {
                ((AlarmServerController)serverController).StopActiveAlarmPropertyFetch();
            }
        }

        /// <summary>
        /// Returns null when the alarm's server is not registered or its controller has another
        /// type; callers must check for null.
        /// </summary>
        public VideoOS.Platform.Data.Alarm GetAlarm(ObservableAlarm item)
        {
            IServerController<ObservableAlarm, Platform.Proxy.Alarm.AlarmFilter> serverController;
            if (_serverControllers.TryGetValue(item.ServerId, out serverController))
            {
                AlarmServerController serverControllerType = serverController as AlarmServerController;
                if (serverControllerType != null)
                {
                    return serverControllerType.GetAlarm(item.ID);
                }
            }
            return null;
        }

        /// <summary>
        /// Handlers are removed before base.Close so no relayed event can fire on a closed
        /// controller.
        /// </summary>
        public override void Close()
        {
            foreach (AlarmServerController serverController in _serverControllers.Values)
            {
                // Removal works with new delegate instances because delegates to the same method
                // on the same target compare equal.
                serverController.StatisticsReceivedEvent -=
                    new AlarmServerController.ServerStatisticsReceivedHandler(server_StatisticsReceivedEvent);
                serverController.DisabledAlarmsReceivedEvent -=
                    new AlarmServerController.ServerDisabledAlarmsReceivedHandler(server_DisabledAlarmsReceivedEvent);
                serverController.EventTypeReceivedEvent -=
                    new AlarmServerController.ServerEventTypeReceivedHandler(server_EventTypeReceivedEvent);
                serverController.UpdateReceivedEvent -=
                    new AlarmServerController.ServerUpdateReceivedHandler(alarmServerController_UpdateReceivedEvent);
                serverController.AlarmPropertiesReceivedEvent -=
                    new AlarmServerController.ServerAlarmPropertiesReceivedHandler(alarmServerController_AlarmPropertiesReceivedEvent);
            }

            base.Close();
        }

        // Internal Implementation members and functions

        private void alarmServerController_AlarmPropertiesReceivedEvent(object sender, AlarmPropertiesReceiveArgs args)
        {
            // All relay handlers re-raise with this controller as sender and are no-ops when
            // nobody subscribes.
            AlarmPropertiesReceivedEvent?.Invoke(this, args);
        }

        private void server_DisabledAlarmsReceivedEvent(object sender, DisabledAlarmsReceivedArgs args)
        {
            DisabledAlarmsReceivedEvent?.Invoke(this, args);
        }

        void server_StatisticsReceivedEvent(object sender, StatisticsReceivedArgs args)
        {
            StatisticsReceivedEvent?.Invoke(this, args);
        }

        void server_EventTypeReceivedEvent(object sender, EventTypeReceiveArgs args)
        {
            EventTypeReceivedEvent?.Invoke(this, args);
        }

        private void  alarmServerController_UpdateReceivedEvent(object sender, AlarmProcessedArgs args)
        {
            UpdateReceivedEvent?.Invoke(this, args);
        }
        #endregion
    }
}
