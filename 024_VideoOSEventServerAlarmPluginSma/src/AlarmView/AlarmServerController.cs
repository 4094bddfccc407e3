/*
 * Keeps the client side of one event server connection and reports what it polls through events,
 * which fire on the worker threads that produce them. The constructor stores the shared client
 * managers, reads the server version once and starts the audit logger on the thread pool; that
 * version later picks the updater, the fetch session type and where alarm properties come from.
 * Init must run before Close, StartAlarmAcknowledge or StartAlarmUpdate, because all three use the
 * updater it creates. StartServer sets the running flag and starts the statistics and
 * disabled-alarm poll threads. The property poll and the line session loops only run while that
 * flag is set, and the line session also needs the line-fetch flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.ServiceModel;

using VideoOS.Platform;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Logger;
using VideoOS.EventServer.Communication.AlarmClient;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Controller that will take care of communication with a single event server
    /// </summary>
    public class AlarmServerController : IServerController<ObservableAlarm, AlarmFilter>
    {
        /// <summary>
        /// Maximum number of messages to load. We control this at the event server but good to also have the limit
        /// in client we render.
        /// </summary>
        private const int MaxDbMessagesToLoad = 200;

        private Item _serverItem;
        private AlarmCommandClientManager _alarmCommandClientManager;
        private ConfigurationClientManager _configurationClientManager;
        private FilterManager _filterManager;
        private EventTypeManager _eventTypeManager;
        private IAlarmUpdater _alarmUpdater;
        private AuditLogger _auditLogger;
        /// <summary>
        /// The one line session that is live now; it is replaced or cancelled only under
        /// _sessionLock, and its thread stops when its IsCancelled flag is set.
        /// </summary>
        private SessionThreadContext<ObservableAlarm, AlarmFilter> _currentSessionThreadContext;
        /// <summary>
        /// Set by StartServer and cleared by StopServer and Close; the property poll and line
        /// session loops check it on every pass, so clearing it ends them within about one 200 ms
        /// sleep.
        /// </summary>
        private bool _running;
        private bool _lineFetchEnabled;
        /// <summary>
        /// One-shot request flag; the ImmediateFetch getter clears it as it reads it.
        /// </summary>
        private bool _immediateFetch;
        private Version _serverVersion;
        /// <summary>
        /// Token for the current property poll worker: each worker keeps running only while this
        /// still equals the Guid it was started with.
        /// </summary>
        private Guid _activeAlarmPropertiesThreadId;
        /// <summary>
        /// Contexts of started statistics threads, at most one per server id; adds and clears are
        /// done under a lock on the list itself.
        /// </summary>
        private readonly List<ThreadContext> _statThreads = new List<ThreadContext>();
        private readonly List<ThreadContext> _disabledAlarmsThreads = new List<ThreadContext>();

        private object _sessionLock = new object();
        /// <summary>
        /// Stays LOADING until the first line session Init result sets RUNNING or ERROR, or
        /// StopServer sets ERROR.
        /// </summary>
        private ServerStatusData.ServerStatus _serverStatus = ServerStatusData.ServerStatus.LOADING;
        private readonly Version _version3 = new Version(3, 0);

        /// <summary>
        /// Initializes new Instance of the controller class.
        /// </summary>
        public AlarmServerController(Item serverItem,
                            AlarmCommandClientManager alarmCommandClientManager,
                            ConfigurationClientManager configurationClientManager,
                            FilterManager filterManager)
        {
            _serverItem = serverItem;
            _alarmCommandClientManager = alarmCommandClientManager;
            _configurationClientManager = configurationClientManager;
            _filterManager = filterManager;
            _eventTypeManager = new EventTypeManager();

            // The version is read once here and never refreshed, so every later choice between the
            // 3.0+ and older code paths uses this value.
            _serverVersion = ServerReceiver.GetEventServerVersion2(_serverItem.FQID.ServerId);
            _auditLogger = new AuditLogger();
            // The audit logger is initialised on the thread pool so the constructor does not wait
            // for it.
            ThreadPool.QueueUserWorkItem(InitializeLogger);
        }
        /// <summary>
        /// Is called when disabled alarms are received from connected event server.
        /// </summary>
        public event ServerDisabledAlarmsReceivedHandler DisabledAlarmsReceivedEvent;
        /// <summary>
        /// Is called when statistics are received from connected event server.
        /// </summary>
        public event ServerStatisticsReceivedHandler StatisticsReceivedEvent;
        /// <summary>
        /// Is called when evenet types are received from connected event server.
        /// </summary>
        public event ServerEventTypeReceivedHandler EventTypeReceivedEvent;
        /// <summary>
        /// Is called when alarm properties are received from connected event server.
        /// </summary>
        public event ServerAlarmPropertiesReceivedHandler AlarmPropertiesReceivedEvent;

        public event LinesUpdateHandler<LineUpdateArgs<ObservableAlarm, AlarmFilter>> LinesUpdateEvent;
        public event ServerUpdateReceivedHandler UpdateReceivedEvent;
        public event StatusChangedHandler StatusChangedEvent;

        /// <summary>
        /// Gets the ID of the connected event server.
        /// </summary>
        public ServerId ServerID
        {
            get { return _serverItem.FQID.ServerId; }
        }

        /// <summary>
        /// Gets value indicating whether the controller is running.
        /// </summary>
        public bool Running
        {
            get { return _running; }
        }

        /// <summary>
        /// Gets the AuditLogger
        /// </summary>
        public IAuditLogger AuditLogger => _auditLogger;

        /// <summary>
        /// Unlike Status, this setter raises the status event even when the value does not change,
        /// because the event payload also carries this flag.
        /// </summary>
        protected bool LineFetchEnabled
        {
            get { return _lineFetchEnabled; }
            set
            {
                _lineFetchEnabled = value;
                OnStatusChanged();
            }
        }

        /// <summary>
        /// Causes a fetch of next cycle immediately. If an update is coming
        /// immediate update will also start on receiver side.
        /// </summary>
        public bool ImmediateFetch
        {
            get
            {
                // Reading clears the flag, so each set causes at most one early fetch: set true,
                // read returns true once, and every later read returns false until it is set
                // again.
                if (_immediateFetch)
                {
                    _immediateFetch = false;
                    return true;
                }
                return false;
            }
            set
            {
                _immediateFetch = value;
            }
        }
        /// <summary>
        /// Initalizes the controller.
        /// </summary>
        public void Init()
        {
            // Servers at 3.0 or newer get AlarmUpdater and older ones get AlarmUpdaterOldServer;
            // both are wired to the same handler and started the same way.
            if (_serverVersion >= _version3)
            {
                _alarmUpdater = new AlarmUpdater(_alarmCommandClientManager);
                _alarmUpdater.AlarmUpdatedEvent += _alarmUpdater_updatedEvent;
                _alarmUpdater.Start();
            }
            else
            {
                _alarmUpdater = new AlarmUpdaterOldServer(_alarmCommandClientManager);
                _alarmUpdater.AlarmUpdatedEvent += _alarmUpdater_updatedEvent;
                _alarmUpdater.Start();
            }
        }

        /// <summary>
        /// Closes the controller.
        /// </summary>
        public void Close()
        {
            // Clearing _running first lets the property poll and line session loops end at their
            // next check while the rest is torn down.
            _running = false;
            _alarmUpdater.AlarmUpdatedEvent -= _alarmUpdater_updatedEvent;
            _eventTypeManager.Close();
            _alarmUpdater.Stop();
            CloseThreads();
        }

        /// <summary>
        /// Returns null when no alarm client exists for this server or when the lookup throws,
        /// since every exception is swallowed.
        /// </summary>
        public VideoOS.Platform.Data.Alarm GetAlarm(Guid id)
        {
            VideoOS.Platform.Data.Alarm alarm = null;
            try
            {
                AlarmClient client = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);

                if (client != null)
                {
                    alarm = client.GetAlarm(id);
                }
            }
            catch (Exception)
            {
            }
            return alarm;
        }

        /// <summary>
        /// Starts poll for alarm properties like state, priority and title.
        /// </summary>
        public void StartActiveAlarmPropertyFetch()
        {
            // A new id per call: the previous worker sees the field no longer matches its own id
            // and leaves its loop, so only the newest poll stays alive.
            Guid threadId = Guid.NewGuid();
            _activeAlarmPropertiesThreadId = threadId;
            ThreadPool.QueueUserWorkItem(ActiveAlarmPropertiesThreadFunc, threadId);
        }

        /// <summary>
        /// Stop poll for alarm properties like state, priority and title.
        /// </summary>
        public void StopActiveAlarmPropertyFetch()
        {
            // Guid.Empty never equals an id from Guid.NewGuid, so any running property poll exits
            // on its next 200 ms tick.
            _activeAlarmPropertiesThreadId = Guid.Empty;
        }

        /// <summary>
        /// Starts polling for statistics and disabled alarms.
        /// </summary>
        public void StartServer()
        {
            // _running must be true before any loop starts, because the property poll and line
            // session exit at once if it is false.
            _running = true;
            _eventTypeManager.Init(_serverItem.FQID.ServerId);

            StartFetchDisabledAlarmsThread();
            StartStatisticsThread();
        }
        /// <summary>
        /// Stops polling for statistics and disabled alarms.
        /// </summary>
        public void StopServer()
        {
            _running = false;
            // Forcing ERROR raises StatusChanged only if the status was something else.
            Status = ServerStatusData.ServerStatus.ERROR;
            CloseThreads();
        }

        /// <summary>
        /// Starts the sessions of fetching lines based on provided filter and settings.
        /// </summary>
        /// <param name="sessionData"></param>
        public void StartLineSession(AlarmFetchSessionData sessionData)
        {
            // The lock keeps a single current session: the previous context is only flagged as
            // cancelled, and its thread ends at its next loop check and closes its session in its
            // finally block.
            lock (_sessionLock)
            {
                if (_currentSessionThreadContext != null)
                {
                    _currentSessionThreadContext.IsCancelled = true;
                    _currentSessionThreadContext = null;
                }
                // A null sessionData only cancels the running session; the line-fetch flag keeps
                // its value.
                if (sessionData != null)
                {
                    // The flag is set before the zone check below, so it stays true even when that
                    // check returns without starting a session.
                    LineFetchEnabled = true;
                    SessionThreadContext<ObservableAlarm, AlarmFilter> threadContext = new SessionThreadContext<ObservableAlarm, AlarmFilter>();
                    Thread thread = new Thread(LinesSession)
                                    {
                                        IsBackground = true,
                                        Name = string.Format("Server {0} : Fetch session thread, session {1}",
                                                    _serverItem.FQID.ServerId.ServerHostname, sessionData.Id.ToString())
                                    };
                    threadContext.Thread = thread;

                    // On servers older than the zone support version, a filter with a zone-name
                    // condition is refused unless its values include the empty string. For
                    // example, values {"A"} make the method return with no current session, while
                    // {"", "A"} go on.
                    if (_serverVersion < AlarmFetchSession.ZoneSupportVersion)
                    {
                        var zoneCondition = sessionData.Filter.Conditions?.FirstOrDefault(c => c.Target == Target.ZoneName)?.Value;
                        if (zoneCondition != null && !(zoneCondition as string[]).Contains(string.Empty))
                        {
                            return;
                        }
                    }

                    if (_serverVersion >= _version3)
                    {
                        threadContext.Session = new AlarmFetchSession(sessionData, _alarmCommandClientManager,
                                                    _serverItem, _eventTypeManager, _serverVersion);
                    }
                    else
                    {
                        threadContext.Session = new AlarmFetchSessionOldServer(sessionData, _alarmCommandClientManager,
                                                    _serverItem, _eventTypeManager, _serverVersion);
                    }
                    // The thread is started while the lock is still held, then published as
                    // current, so StopLineSession cannot run between the two steps.
                    thread.Start(threadContext);
                    _currentSessionThreadContext = threadContext;
                }
            }
        }

        /// <summary>
        /// Stop the fetch of lines for all sessions.
        /// </summary>
        public void StopLineSession()
        {
            lock (_sessionLock)
            {
                // Cancelling the context and clearing LineFetchEnabled both make the session loops
                // exit; setting the flag also raises StatusChanged.
                if (_currentSessionThreadContext != null)
                {
                    _currentSessionThreadContext.IsCancelled = true;
                    _currentSessionThreadContext = null;
                }
                LineFetchEnabled = false;
            }
        }

        private void OnStatusChanged()
        {
            if (StatusChangedEvent != null)
            {
                // The event carries both the server status and the line-fetch flag, so a change to
                // either one is reported with the current value of the other.
                ServerStatusData status = new ServerStatusData(_serverStatus, _lineFetchEnabled);
                StatusChangedEvent(this, new ServerStatusArgs(status, _serverItem.FQID.ServerId));
            }
        }

        public ServerStatusData.ServerStatus Status
        {
            get
            {
                return _serverStatus;
            }
            set
            {
                if (_serverStatus != value)
                {
                    _serverStatus = value;
                    OnStatusChanged();
                }
            }
        }

        /// <summary>
        /// Starts sending an acknowldege event to event server.
        /// </summary>
        /// <param name="ids"></param>
        public void StartAlarmAcknowledge(List<Guid> ids)
        {
            // Each acknowledge call gets a new Guid as its update id, while StartAlarmUpdate takes
            // the id from its caller.
            _alarmUpdater.AcknowlegdeAlarms(ids, _serverItem.FQID.ServerId, Guid.NewGuid());
        }

        public void StartAlarmUpdate(List<ObservableAlarm> alarms, List<KeyValuePair<string, string>> updates, Guid updateId)
        {
            _alarmUpdater.UpdateAlarms(alarms, updates, _serverItem.FQID.ServerId, updateId);
        }

        private void OnAlarmLineUpdates(AlarmFetchUpdateData updataData, AlarmFetchSessionData session)
        {
            if (LinesUpdateEvent != null)
            {
                // The update data and the session data are passed on together, so subscribers know
                // which session produced the lines.
                AlarmLineUpdatedArgs args = new AlarmLineUpdatedArgs(updataData, session);
                LinesUpdateEvent(this, args);
            }
        }

        /// <summary>
        /// Received statistics from polling event server.
        /// </summary>
        /// <param name="s"></param>
        private delegate void OnStatisticsReceived(object o, Statistic[] s);

        /// <summary>
        /// s is null when the last fetch threw, so subscribers can receive a null array.
        /// </summary>
        private void OnStatisticsReceivedMethod(Statistic[] s)
        {
            if (StatisticsReceivedEvent != null)
            {
                StatisticsReceivedEvent(this, new StatisticsReceivedArgs(_serverItem.FQID.ServerId, s));
            }
        }

        private void OnEventTypeReceivedMethod(Dictionary<string, string> eventTypes)
        {
            if (EventTypeReceivedEvent != null)
            {
                EventTypeReceivedEvent(this, new EventTypeReceiveArgs(eventTypes));
            }
        }

        private void OnAlarmPropetiesReceivedMethod(KeyValuePair<string, string>[] properties)
        {
            AlarmPropertiesReceivedEvent?.Invoke(this, new AlarmPropertiesReceiveArgs(properties));
        }

        private void OnDisabledAlarmsReceivedMethod(object o, DisableAlarmItem[] s)
        {
            if (DisabledAlarmsReceivedEvent != null)
            {
                DisabledAlarmsReceivedEvent(this, new DisabledAlarmsReceivedArgs(o, s, _serverItem.FQID.ServerId));
            }
        }

        /// <summary>
        /// Forwards updater results with this controller as the sender in place of the updater.
        /// </summary>
        private void _alarmUpdater_updatedEvent(object sender, AlarmProcessedArgs args)
        {
            if (UpdateReceivedEvent != null)
            {
                UpdateReceivedEvent(this, args);
            }
        }

        private void StartStatisticsThread()
        {
            // At most one statistics thread per server id: if one is still listed, even one that
            // has already ended, nothing new starts until CloseThreads clears the list.
            foreach (ThreadContext threadContext in _statThreads)
            {
                if (threadContext != null && threadContext.ServerId == _serverItem.FQID.ServerId)
                {
                    return;
                }
            }
            ThreadContext newThreadContext = new ThreadContext();
            newThreadContext.ServerId = _serverItem.FQID.ServerId;
            newThreadContext.Thread = new Thread(GetStatistics) { Name = "GetStatistics" };
            newThreadContext.Thread.IsBackground = true;
            lock (_statThreads)
            {
                _statThreads.Add(newThreadContext);
                newThreadContext.Thread.Start(newThreadContext);
            }
        }

        /// <summary>
        /// Each cycle fetches statistics, publishes them and then waits about 3 s. A missing client
        /// ends the thread, while an exception publishes null and keeps polling.
        /// </summary>
        private void GetStatistics(object o)
        {
            System.Diagnostics.Trace.WriteLine("Started statistics thread");
            System.Diagnostics.Trace.Flush();

            ThreadContext threadContext = (ThreadContext)o;

            while (!threadContext.IsCancelled)
            {
                Statistic[] statistics = null;
                try
                {
                    AlarmClient client = _alarmCommandClientManager.GetAlarmCommandClient(threadContext.ServerId);

                    if (client != null)
                    {
                        statistics = client.GetStatistics();
                    }
                    else
                    {
                        statistics = null;
                        // With no client the thread ends for good, but its context stays listed,
                        // so StartStatisticsThread will not replace it until CloseThreads runs.
                        break;
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                    System.Diagnostics.Trace.Flush();
                    statistics = null;
                }

                // Checked again after the remote call so nothing is published once the thread has
                // been cancelled during the call.
                if (threadContext.IsCancelled)
                {
                    break;
                }
                try
                {
                    OnStatisticsReceivedMethod(statistics);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("Internal error calling Invoke() on AlarmViewItemUserControl: " + ex.Message);
                }
                // The 3000 ms wait is taken in 200 ms steps (15 steps) with a cancel check before
                // each step, so a stop takes effect within about 200 ms.
                var sleep = 3000;
                var chunk = MaxDbMessagesToLoad;
                while (sleep > 0)
                {
                    if (threadContext.IsCancelled)
                    {
                        break;
                    }
                    Thread.Sleep(chunk);
                    sleep -= chunk;
                }
            }
            // Marks the context as finished; CloseThreads does not wait for it.
            threadContext.HasEnded = true;
            System.Diagnostics.Trace.WriteLine("Ended statistics thread");
            System.Diagnostics.Trace.Flush();
        }

        /// <summary>
        /// Gets a list of disabled alarms
        /// </summary>
        private void StartFetchDisabledAlarmsThread()
        {
            // Same rule as the statistics thread: one disabled-alarms thread per server id until
            // CloseThreads clears the list.
            foreach (ThreadContext threadContext in _disabledAlarmsThreads)
            {
                if (threadContext != null && threadContext.ServerId == _serverItem.FQID.ServerId)
                {
                    return;
                }
            }
            ThreadContext newThreadContext = new ThreadContext();
            newThreadContext.ServerId = _serverItem.FQID.ServerId;
            newThreadContext.Thread = new Thread(DisabledAlarms) { Name = "DisabledAlarms" };
            // The caller's cultures are copied because the thread sends its CurrentUICulture name
            // to the server when it asks for disabled alarm items.
            newThreadContext.Thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            newThreadContext.Thread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            newThreadContext.Thread.IsBackground = true;
            lock (_disabledAlarmsThreads)
            {
                _disabledAlarmsThreads.Add(newThreadContext);
                newThreadContext.Thread.Start(newThreadContext);
            }
        }

        private void DisabledAlarms(object o)
        {
            System.Diagnostics.Trace.WriteLine("Started disabled alarms thread");
            System.Diagnostics.Trace.Flush();

            ThreadContext threadContext = (ThreadContext)o;

            while (!threadContext.IsCancelled)
            {
                DisableAlarmItem[] disabledAlarms = null;
                // Without disabled-alarm access nothing is fetched, but the loop keeps running and
                // sleeping, so access that appears later is picked up on the next cycle.
                if (AlarmPluginDefinition.HasDisabledAccess(_serverItem.FQID.ServerId))
                {
                    try
                    {
                        ConfigurationClient client = _configurationClientManager.GetConfigurationClient(threadContext.ServerId);
                        var version = ServerReceiver.GetEventServerVersion(threadContext.ServerId);
                        // A version that is missing or below 3 ends the thread, because these
                        // servers are not asked for disabled alarm items.
                        if (version == null || version.Value < 3)
                        {
                            break;
                        }

                        if (client != null)
                        {
                            disabledAlarms = client.GetDisableAlarmItems(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
                        }
                        else
                        {
                            disabledAlarms = null;
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine(e.Message);
                        System.Diagnostics.Trace.Flush();
                        disabledAlarms = null;
                    }
                }

                if (threadContext.IsCancelled)
                {
                    break;
                }
                // Unlike the statistics loop, a failed or skipped fetch publishes nothing.
                if (disabledAlarms != null)
                {
                    try
                    {
                        OnDisabledAlarmsReceivedMethod(threadContext.o, disabledAlarms);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine("Internal error calling Invoke() on AlarmView: " + ex.Message);
                    }
                }
                var sleep = 3000;
                var chunk = MaxDbMessagesToLoad;
                while (sleep > 0)
                {
                    if (threadContext.IsCancelled)
                    {
                        break;
                    }
                    Thread.Sleep(chunk);
                    sleep -= chunk;
                }
            }
            threadContext.HasEnded = true;
            System.Diagnostics.Trace.WriteLine("Ended disabled alarms thread");
            System.Diagnostics.Trace.Flush();
        }

        /// <summary>
        /// loop starts at 160, above 150, so the first pass tries at once. While the event type
        /// manager is not connected it retries every 200 ms. After a full round it breaks and the
        /// worker ends. If the round throws after loop is reset to 0, the next try waits until loop
        /// exceeds 150, about 151 × 200 ms ≈ 30 s.
        /// </summary>
        private void ActiveAlarmPropertiesThreadFunc(object threadContext)
        {
            Guid threadId = (Guid)threadContext;
            int loop = 160;
            while (_running && _activeAlarmPropertiesThreadId == threadId)
            {
                if (loop > 150)
                {
                    try
                    {
                        if (_eventTypeManager.Connected)
                        {
                            loop = 0;
                            AlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);
                            if (alarmCommandClient != null)
                            {
                                // EventType
                                Dictionary<string, string> eventTypes = _eventTypeManager.EventTypes;
                                // At most 200 messages are taken, and each one maps to its event
                                // type text, or to itself when none matches. For example, a
                                // message with no entry maps to its own string. Add throws on a
                                // repeated message; the bare catch below absorbs it and the next
                                // try comes about 30 s later.
                                string[] messages = alarmCommandClient.GetAlarmMessages();
                                if (messages != null)
                                {
                                    Dictionary<string, string> localised = new Dictionary<string, string>();
                                    int count = messages.Length > MaxDbMessagesToLoad ? MaxDbMessagesToLoad : messages.Length;
                                    for (int i = 0; i < count; i++)
                                    {
                                        string message;
                                        if (!eventTypes.TryGetValue(messages[i], out message))
                                        {
                                            localised.Add(messages[i], messages[i]);
                                        }
                                        else
                                        {
                                            localised.Add(messages[i], message);
                                        }
                                    }
                                    eventTypes = localised;
                                }
                                // If the server returns no messages, the event type dictionary is
                                // sent as it is.
                                OnEventTypeReceivedMethod(eventTypes);
                            }

                            var configurationClient = _configurationClientManager.GetConfigurationClient(_serverItem.FQID.ServerId);
                            // Properties come from the server only for 3.0+ servers with a
                            // configuration client. Otherwise a fixed list is sent in which keys
                            // repeat, and each Int list and its Name list are in matching order.
                            if (configurationClient != null && _serverVersion >= _version3)
                            {
                                var properties = configurationClient.GetAlarmProperties("all");
                                OnAlarmPropetiesReceivedMethod(properties);
                            }
                            else
                            {
                                var properties = new KeyValuePair<string, string>[]
                                {
                                    new KeyValuePair<string,string>("StateInt", "1"),
                                    new KeyValuePair<string,string>("StateInt", "4"),
                                    new KeyValuePair<string,string>("StateInt", "9"),
                                    new KeyValuePair<string,string>("StateInt", "11"),
                                    new KeyValuePair<string,string>("StateName", "New"),
                                    new KeyValuePair<string,string>("StateName", "In progress"),
                                    new KeyValuePair<string,string>("StateName", "On hold"),
                                    new KeyValuePair<string,string>("StateName", "Closed"),
                                    new KeyValuePair<string,string>("PriorityInt", "1"),
                                    new KeyValuePair<string,string>("PriorityInt", "2"),
                                    new KeyValuePair<string,string>("PriorityInt", "3"),
                                    new KeyValuePair<string,string>("PriorityName", "High"),
                                    new KeyValuePair<string,string>("PriorityName", "Medium"),
                                    new KeyValuePair<string,string>("PriorityName", "Low"),
                                };
                                OnAlarmPropetiesReceivedMethod(properties);
                            }
                            // One completed round ends the worker; StartActiveAlarmPropertyFetch
                            // has to be called again for a refresh.
                            break;
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        break;
                    }
                    catch
                    {
                    }
                }
                loop++;
                Thread.Sleep(MaxDbMessagesToLoad);
            }
        }

        /// <summary>
        /// The outer loop has two phases. First Init is retried every 200 ms, setting ERROR on each
        /// failure, until it succeeds and sets RUNNING. Then updates are fetched every 16 ticks
        /// (about 3.2 s), or sooner on ImmediateFetch. An unknown session or an unexpected
        /// exception breaks back to the Init phase.
        /// </summary>
        private void LinesSession(object param)
        {
            bool firstTime = true;
            SessionThreadContext<ObservableAlarm, AlarmFilter> sessionThreadContext = param as SessionThreadContext<ObservableAlarm, AlarmFilter>;
            FetchSession<ObservableAlarm, AlarmFilter> session = sessionThreadContext.Session;
            try
            {
                while (_running && LineFetchEnabled && !sessionThreadContext.IsCancelled)
                {
                    int loop = 16;  // Logical false with loop++
                    while (_running && LineFetchEnabled && !sessionThreadContext.IsCancelled)
                    {
                        if (session.Init())
                        {
                            Status = ServerStatusData.ServerStatus.RUNNING;
                            break;
                        }
                        else
                        {
                            Status = ServerStatusData.ServerStatus.ERROR;
                        }
                        loop++;
                        System.Threading.Thread.Sleep(MaxDbMessagesToLoad);
                    }

                    // Resetting to 16 makes the first fetch after a successful Init happen at
                    // once.
                    loop = 16;
                    while (_running && LineFetchEnabled && !sessionThreadContext.IsCancelled)
                    {
                        // Because of short-circuit evaluation, ImmediateFetch is only read, and so
                        // only cleared, when no regular fetch is due.
                        if (loop > 15 || ImmediateFetch)
                        {
                            // Rows are requested up to the end of the current page, so earlier
                            // pages are included. For example, Page 2 with MaxRows 50 gives (2 +
                            // 1) × 50 = 150.
                            var maxRows = (_filterManager.Page + 1) * _filterManager.MaxRows;
                            loop = 0;
                            try
                            {
                                var updates = session.GetUpdates(maxRows);
                                OnAlarmLineUpdates(updates as AlarmFetchUpdateData, session.Data as AlarmFetchSessionData);
                                Status = ServerStatusData.ServerStatus.RUNNING;
                            }
                            catch (ThreadAbortException)                // Stopping thread. Stop fetching.
                            {
                                return;
                            }
                            catch (FaultException<AlarmServiceFault> ex)
                            {
                                // The server no longer knows this session, so leaving the fetch
                                // loop sends control back to the Init phase.
                                if (ex.Detail.ErrorReason == AlarmFaultType.UnknownSession)
                                {
                                    break;  //  just Init again.
                                }
                                else if (ex.Detail.ErrorReason == AlarmFaultType.InvalidAuthentication)
                                {
                                    // Authentication and endpoint failures only set the status;
                                    // the loop stays in the fetch phase and tries again after 16
                                    // ticks.
                                    Status = ServerStatusData.ServerStatus.UNAUTHORIZED;
                                }
                                else
                                {
                                    Status = ServerStatusData.ServerStatus.ERROR;
                                }
                            }
                            catch (EndpointNotFoundException)
                            {
                                Status = ServerStatusData.ServerStatus.OFFLINE;
                            }
                            catch (Exception)    // System.UriFormatException etc. 
                            {
                                // Any other failure leaves the fetch loop so the session is
                                // initialised again.
                                break;
                            }
                        }

                        // The view start is logged once per session thread, after the first fetch
                        // pass that does not break, whether or not that fetch succeeded.
                        if (firstTime)
                        {
                            _auditLogger?.LogViewAlarmListStart(sessionThreadContext.Session.Data.Filter);
                            firstTime = false;
                        }
                        loop++;
                        System.Threading.Thread.Sleep(MaxDbMessagesToLoad);
                    }
                }
            }
            catch (ThreadAbortException)                // Stopping thread. Stop fetching.
            {
                return;
            }
            catch (UriFormatException)                // Fatal
            {
                return;
            }
            finally
            {
                try
                {
                    // The session is closed on every exit path, including cancellation and return;
                    // a UriFormatException from Close is ignored.
                    session.Close();
                }
                catch (UriFormatException)              // Ignore here
                {
                }
            }
        }

        private void InitializeLogger(object threadContext)
        {
            // Runs on a thread-pool thread queued by the constructor.
            _auditLogger.Initialize();

        }

        /// <summary>
        /// Terminate all known threads for this server.
        /// </summary>
        private void CloseThreads()
        {
            // Only flags each thread as cancelled and empties the lists without waiting; the
            // threads stop within about 200 ms, and the next StartServer can create new ones.
            lock (_statThreads)
            {
                foreach (ThreadContext threadContext in _statThreads)
                {
                    threadContext.IsCancelled = true;
                }
                _statThreads.Clear();
            }

            lock (_disabledAlarmsThreads)
            {
                foreach (ThreadContext threadContext in _disabledAlarmsThreads)
                {
                    threadContext.IsCancelled = true;
                }
                _disabledAlarmsThreads.Clear();
            }                      
        }

        /// <summary>
        /// Handler signatures for the events raised by this controller.
        /// </summary>
        public delegate void ServerAlarmPropertiesReceivedHandler(object sender, AlarmPropertiesReceiveArgs args);
        public delegate void ServerDisabledAlarmsReceivedHandler(object sender, DisabledAlarmsReceivedArgs args);
        public delegate void ServerEventTypeReceivedHandler(object sender, EventTypeReceiveArgs args);
        public delegate void ServerStatisticsReceivedHandler(object sender, StatisticsReceivedArgs args);
        public delegate void ServerUpdateReceivedHandler(object sender, AlarmProcessedArgs args);
    }
}
