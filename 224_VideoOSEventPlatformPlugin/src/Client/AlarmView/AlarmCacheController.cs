namespace VideoOS.Event.PlatformPlugin.Client.AlarmView {
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using VideoOS.Platform;
  using VideoOS.Platform.Proxy.Alarm;
  using VideoOS.Platform.Admin;
  using VideoOS.Platform.Data;
  using VideoOS.Event.PlatformPlugin.Client.AlarmPreView;

  /// <summary>
  /// CacheController class for Alarm List View and Alarm Line view.
  /// </summary>
  public class AlarmCacheController : CacheController<ObservableAlarm, AlarmFilter> {

    /// <summary>
    /// AlarmCacheController constructor
    /// </summary>
    /// <param name="filterManager">FilterManager</param>
    /// <param name="itemCache">ObservableAlarmCache</param>
    public AlarmCacheController(FilterManager filterManager, ObservableAlarmCache itemCache) :
      base(filterManager, itemCache) { }

    #region Events

    /// <summary>
    /// Event to indicate disabled alarms are received for a server.
    /// </summary>
    public event DisabledAlarmsReceivedHandler DisabledAlarmsReceivedEvent;

    /// <summary>
    /// Event to indicate statistics are received for a server.
    /// </summary>
    public event StatisticsReceivedHandler StatisticsReceivedEvent;

    /// <summary>
    /// Event to indicate updates are received for a server.
    /// </summary>
    public event UpdateReceivedHandler UpdateReceivedEvent;

    /// <summary>
    /// Event to indicate event types are received for a server.
    /// </summary>
    public event EventTypeReceivedHandler EventTypeReceivedEvent;


    /// <summary>
    /// Event to indicate alarm properties are received for a server.
    /// </summary>
    public event AlarmPropertiesReceivedHandler AlarmPropertiesReceivedEvent;

    /// <summary>
    /// Delegate that defines the parameters of AlarmPropertiesReceivedEvent.
    /// </summary>
    /// <param name="sender">Event producer</param>
    /// <param name="args">Event parameter</param>
    public delegate void AlarmPropertiesReceivedHandler(object sender, AlarmPropertiesReceiveArgs args);

    /// <summary>
    /// Delegate that defines the parameters of DisabledAlarmsReceivedEvent.
    /// </summary>
    /// <param name="sender">Event producer</param>
    /// <param name="args">Event parameter</param>
    public delegate void DisabledAlarmsReceivedHandler(object sender, DisabledAlarmsReceivedArgs args);

    /// <summary>
    /// Delegate that defines the parameters of StatisticsReceivedEvent.
    /// </summary>
    /// <param name="sender">Event producer</param>
    /// <param name="args">Event parameter</param>
    public delegate void StatisticsReceivedHandler(object sender, StatisticsReceivedArgs args);

    /// <summary>
    /// Delegate that defines the parameters of UpdateReceivedEvent.
    /// </summary>
    /// <param name="sender">Event producer</param>
    /// <param name="args">Event parameter</param>
    public delegate void UpdateReceivedHandler(object sender, AlarmProcessedArgs args);

    /// <summary>
    /// Delegate that defines the parameters of EventTypeReceivedEvent.
    /// </summary>
    /// <param name="sender">Event producer</param>
    /// <param name="args">Event parameter</param>
    public delegate void EventTypeReceivedHandler(object sender, EventTypeReceiveArgs args);

    /// <summary>
    /// Delegate for server status change notifications.
    /// </summary>
    /// <param name="sender">Event producer</param>
    /// <param name="args">Event parameter</param>
    public delegate void ServerStatusChangedHandler(object sender, EventTypeReceiveArgs args);

    #endregion

    #region Public methods

    /// <summary>
    /// Initialises a new server for cache.
    /// </summary>
    /// <param name="server">Server to initialise</param>
    public override void InitialiseServer(IServerController<ObservableAlarm, AlarmFilter> server) {
      // A server already registered is skipped, so calling this twice never subscribes the
      // handlers twice and never doubles every forwarded event.
      if (!_serverControllers.ContainsKey(server.ServerID)) {
        base.InitialiseServer(server);
        // The cast assumes every server handed to this cache is an AlarmServerController; any
        // other controller type makes controller null and the next line throws.
        var controller = server as AlarmServerController;
        controller.StatisticsReceivedEvent += server_StatisticsReceivedEvent;
        controller.DisabledAlarmsReceivedEvent += server_DisabledAlarmsReceivedEvent;
        controller.EventTypeReceivedEvent += server_EventTypeReceivedEvent;
        controller.UpdateReceivedEvent += alarmServerController_UpdateReceivedEvent;
        controller.AlarmPropertiesReceivedEvent += alarmServerController_AlarmPropertiesReceivedEvent;
      }
    }

    /// <summary>
    /// Each forwarding handler replaces the server controller with this cache controller as sender,
    /// so listeners see one source for all servers; the per-server origin is only available through
    /// args.
    /// </summary>
    private void alarmServerController_AlarmPropertiesReceivedEvent(object sender, AlarmPropertiesReceiveArgs args) {
      if (AlarmPropertiesReceivedEvent != null) AlarmPropertiesReceivedEvent(this, args);
    }



    void server_DisabledAlarmsReceivedEvent(object sender, DisabledAlarmsReceivedArgs args) {
      if (DisabledAlarmsReceivedEvent != null) DisabledAlarmsReceivedEvent(this, args);
    }

    void server_StatisticsReceivedEvent(object sender, StatisticsReceivedArgs args) {
      if (StatisticsReceivedEvent != null) StatisticsReceivedEvent(this, args);
    }

    void server_EventTypeReceivedEvent(object sender, EventTypeReceiveArgs args) {
      if (EventTypeReceivedEvent != null) EventTypeReceivedEvent(this, args);
    }

    /// <summary>
    /// Starts alarm update.
    /// </summary>
    /// <param name="alarms">Alarm list</param>
    /// <param name="updates">Update key value pairs</param>
    /// <param name="updateId">Update Id</param>
    public void StartAlarmUpdate(List<ObservableAlarm> alarms, List<KeyValuePair<string, string>> updates, Guid updateId) {
      // Alarms are grouped by server so each controller receives one batch; alarms whose server is
      // not registered, or is not an alarm server, are silently dropped.
      var serverAlarms = alarms.ToLookup(alarm => alarm.ServerId);
      foreach (var group in serverAlarms) {
        // An empty alarm list produces no groups and sends nothing.
        if (_serverControllers.ContainsKey(group.Key) && _serverControllers[group.Key] is AlarmServerController) {
          var temp = group.ToList();
          (_serverControllers[group.Key] as AlarmServerController).StartAlarmUpdate(temp, updates, updateId);
        }
      }
    }

    /// <summary>
    /// Starts a new fetch session for all servers in the cache.
    /// </summary>
    /// <param name="sessionData">Session data associated with the fetch session</param>
    protected override void StartFetchSession(FetchSessionData<AlarmFilter> sessionData) {
      // The foreach casts every controller to AlarmServerController, so a controller of another
      // type throws InvalidCastException here rather than being skipped.
      foreach (AlarmServerController controller in _serverControllers.Values) {
        // The server is added to the item cache before its session starts, so items arriving from
        // the new session have a server entry to land in.
        _itemCache.AddServer(controller.ServerID);
        controller.StartLineSession(sessionData as AlarmFetchSessionData);
      }
    }

    /// <summary>
    /// Stops the current fetch session.
    /// </summary>
    protected override void StopFetchSession() {
      foreach (AlarmServerController controller in _serverControllers.Values) {
        // The server is removed from the cache before its session is stopped, so its items leave
        // the view even if stopping the session fails.
        _itemCache.RemoveServer(controller.ServerID);
        controller.StopLineSession();
      }
    }

    /// <summary>
    /// Starts a new fetch session for a server.
    /// </summary>
    /// <param name="server">Server</param>
    /// <param name="session">Fetch session</param>
    protected override void StartServerFetchSession(IServerController<ObservableAlarm, AlarmFilter> server,
      FetchSessionData<AlarmFilter> session) {
      // Same order as the all-servers start: register the server in the cache first, then start
      // its line session.
      _itemCache.AddServer(server.ServerID);
      (server as AlarmServerController).StartLineSession(session as AlarmFetchSessionData);
    }

    /// <summary>
    /// Stops the session in a server.
    /// </summary>
    protected override void StopServerFetchSession(IServerController<ObservableAlarm, AlarmFilter> server) {
      // A null server or a non-alarm controller makes the cast below yield null and the call
      // throw.
      _itemCache.RemoveServer(server.ServerID);
      (server as AlarmServerController).StopLineSession();
    }

    /// <summary>
    /// Creates a new fetch session data.
    /// </summary>
    /// <param name="filter">Current filter</param>
    /// <returns>Fetch session</returns>
    protected override FetchSessionData<AlarmFilter> GetFetchSession(AlarmFilter filter) {
      return new AlarmFetchSessionData(filter);
    }

    /// <summary>
    /// Starts acknowledging the given alarms on their servers.
    /// </summary>
    /// <param name="alarms">Alarms to acknowledge.</param>
    public void StartAlarmAcknowledge(List<ObservableAlarm> alarms) {
      // Grouping works as in StartAlarmUpdate; only alarm IDs are sent, and alarms from unknown
      // servers are ignored.
      var serverAlarms = alarms.ToLookup(alarm => alarm.ServerId);
      foreach (var group in serverAlarms) {
        if (_serverControllers.ContainsKey(group.Key) && _serverControllers[group.Key] is AlarmServerController) {
          var temp = group.ToList();
          (_serverControllers[group.Key] as AlarmServerController).StartAlarmAcknowledge(temp.Select(alarm => alarm.ID).ToList());
        }
      }
    }

    /// <summary>
    /// Start Active alarm property fetch
    /// </summary>
    public void StartActiveAlarmPropertyFetch() {
      // Applies to every registered server at once; there is no per-server variant.
      foreach (AlarmServerController controller in _serverControllers.Values) {
        controller.StartActiveAlarmPropertyFetch();
      }
    }

    /// <summary>
    /// Stop Active alarm property fetch
    /// </summary>
    public void StopActiveAlarmPropertyFetch() {
      foreach (AlarmServerController controller in _serverControllers.Values) {
        controller.StopActiveAlarmPropertyFetch();
      }
    }
    /// <summary>
    /// Returns null when the alarm's server is not registered or is not an alarm server, so callers
    /// must handle null.
    /// </summary>
    public VideoOS.Platform.Data.Alarm GetAlarm(ObservableAlarm item)
    {
      if (_serverControllers.ContainsKey(item.ServerId) && _serverControllers[item.ServerId] is AlarmServerController)
      {
        return (_serverControllers[item.ServerId] as AlarmServerController).GetAlarm(item.ID);
      }
      return null;
    }

    #endregion


    
    /// <summary>
    /// Closes the channels and cleanup resources.
    /// </summary>
    public override void Close() {
      // Handlers are detached before base.Close so no event is forwarded after the base has torn
      // down the servers.
      foreach (AlarmServerController controller in _serverControllers.Values) {
        controller.StatisticsReceivedEvent -= server_StatisticsReceivedEvent;
        controller.DisabledAlarmsReceivedEvent -= server_DisabledAlarmsReceivedEvent;
        controller.EventTypeReceivedEvent -= server_EventTypeReceivedEvent;
        controller.UpdateReceivedEvent -= alarmServerController_UpdateReceivedEvent;
        controller.AlarmPropertiesReceivedEvent -= alarmServerController_AlarmPropertiesReceivedEvent;
      }
      base.Close();
    }

    void alarmServerController_UpdateReceivedEvent(object sender, AlarmProcessedArgs args) {
      if (UpdateReceivedEvent != null) UpdateReceivedEvent(this, args);
    }
  }
}
