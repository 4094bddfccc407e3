/*
 * Runs the client side of one event server connection. The constructor reads the server version
 * and builds a logger, Init creates an alarm updater, and StartServer connects the event type
 * manager and starts two polling threads, one for disabled alarms and one for statistics.
 * StartLineSession runs a dedicated thread that initializes a fetch session and then polls it for
 * alarm line updates. StartActiveAlarmPropertyFetch queues a pool thread that loads event types
 * and alarm properties. Background results reach callers through this class's events, raised on
 * the worker threads. The workers stop by polling shared flags (_running, LineFetchEnabled, each
 * context's IsCancelled and the active-properties id), and servers at version 2 or lower get the
 * OldServer variants of the updater and fetch session.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.Threading;
using System.Xml.Serialization;
using VideoOS.Event.PlatformPlugin.Loggers;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Util;
using VideoOS.Event.PlatformPlugin.Client.Controls;
namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    /// <summary>
	/// Server controller that manages all communication with a single installation
	/// </summary>
	public class AlarmServerController : IServerController<ObservableAlarm, AlarmFilter>
    {
        #region Event handlers
        // Line updates
        public event LinesUpdateHandler<LineUpdateArgs<ObservableAlarm, AlarmFilter>> LinesUpdateEvent;

        // Status updates
        public event StatusChangedHandler StatusChangedEvent;

        public delegate void ServerDisabledAlarmsReceivedHandler(object sender, DisabledAlarmsReceivedArgs args);

        /// <summary>
        /// Raised from the disabled alarms thread, only when that thread actually received an array
        /// from the configuration client.
        /// </summary>
        public event ServerDisabledAlarmsReceivedHandler DisabledAlarmsReceivedEvent;

        public delegate void ServerStatisticsReceivedHandler(object sender, StatisticsReceivedArgs args);
        /// <summary>
        /// Raised from the statistics thread about every three seconds; the array is null when the
        /// fetch for that round threw an exception.
        /// </summary>
        public event ServerStatisticsReceivedHandler StatisticsReceivedEvent;

        public delegate void ServerEventTypeReceivedHandler(object sender, EventTypeReceiveArgs args);

        /// <summary>
        /// Raised from the active alarm properties thread with the event type map after the
        /// server's alarm messages have been merged into it.
        /// </summary>
        public event ServerEventTypeReceivedHandler EventTypeReceivedEvent;

        public delegate void ServerAlarmPropertiesReceivedHandler(object sender, AlarmPropertiesReceiveArgs args);
        /// <summary>
        /// Raised once per successful active-properties pass, with either the server's full
        /// property list or a fixed fourteen-entry list.
        /// </summary>
        public event ServerAlarmPropertiesReceivedHandler AlarmPropertiesReceivedEvent;



        #region Onstatistics handler calls

        delegate void OnStatisticsReceived(object o, Statistic[] s);


        #endregion

        #endregion


        #region Members
        private Item _serverItem;
        private AlarmCommandClientManager _alarmCommandClientManager;
        private ConfigurationClientManager _configurationClientManager;
        private FilterManager _filterManager;

        private EventTypeManager _eventTypeManager;

        private IAlarmUpdater _alarmUpdater;
        private VideoOS.Event.PlatformPlugin.Loggers.ILogger _logger;
        /// <summary>
        /// The line fetch session currently allowed to run; it is only replaced or cleared under
        /// _sessionLock, and the replaced one is flagged as cancelled.
        /// </summary>
        private SessionThreadContext<ObservableAlarm, AlarmFilter> _currentSessionThreadContext;
        /// <summary>
        /// Contexts of started statistics threads. They are used both to keep a second thread for
        /// the same server from starting and to let CloseThreads cancel them. The list is locked
        /// when it is added to or cleared.
        /// </summary>
        private List<ThreadContext> _statThreads = new List<ThreadContext>();
        /// <summary>
        /// Same role as _statThreads, for the disabled alarms polling thread.
        /// </summary>
        private List<ThreadContext> _disabledAlarmsThreads = new List<ThreadContext>();
        /// <summary>
        /// Checked by the line session loops and the active-properties loop, which exit at their
        /// next check once it is false; the statistics and disabled alarms threads use IsCancelled
        /// instead.
        /// </summary>
        private bool _running;
        private bool _lineFetchEnabled;
        private object _sessionLock = new object();
        /// <summary>
        /// One-shot request flag, consumed by the ImmediateFetch getter.
        /// </summary>
        private bool _immediateFetch;
        private ServerStatusData.ServerStatus _serverStatus = ServerStatusData.ServerStatus.LOADING;
        /// <summary>
        /// Event server version; it decides which updater and fetch session classes are built and
        /// whether alarm properties are read from the server.
        /// </summary>
        private int _serverVersion = 0;
        /// <summary>
        /// Identity of the one active-properties thread allowed to keep looping; replacing or
        /// clearing it makes an older thread stop at its next 200 ms check.
        /// </summary>
        private Guid _activeAlarmPropertiesThreadId = Guid.Empty;    // Flag to see if active alarm property thread has been requested


        #endregion

        /// <summary>
        /// Initializes all server controller things
        /// </summary>
        /// <param name="serverItem">The server item representing the server this controller is handling.</param>
	    public AlarmServerController(Item serverItem, AlarmCommandClientManager alarmCommandClientManager,
            ConfigurationClientManager configurationClientManager, FilterManager filterManager)
        {
            _serverItem = serverItem;
            _alarmCommandClientManager = alarmCommandClientManager;
            _configurationClientManager = configurationClientManager;
            _filterManager = filterManager;

            // Created here but only initialized with the server id in StartServer; the
            // active-properties thread does nothing until it reports Connected.
            _eventTypeManager = new EventTypeManager();

            // A missing version is treated as 1, so such a server gets AlarmUpdaterOldServer and
            // AlarmFetchSessionOldServer.
            int? serverversion = ServerReceiver.GetEventServerVersion(_serverItem.FQID.ServerId);
            if (serverversion == null)
            {
                _serverVersion = 1;
            }
            else
            {
                _serverVersion = serverversion.Value;
            }

			// The logger is built synchronously from the service address for this server, but its
			// Initialize call runs on the thread pool so the constructor does not wait for it.
			_logger = new Logger(_alarmCommandClientManager.GetServiceURIInfo(serverItem.FQID.ServerId),serverItem.FQID.ServerId);
            ThreadPool.QueueUserWorkItem(new WaitCallback(InitializeLogger));

        }


        #region Public methods

        #region Properties

        /// <summary>
        /// The ServerId that was passed as argument to the constructor
        /// </summary>
        public ServerId ServerID
        {
            get { return _serverItem.FQID.ServerId; }
        }

        /// <summary>
        /// A value indicating wether the controller is running
        /// </summary>
        public bool Running
        {
            get { return _running; }
        }

		public VideoOS.Event.PlatformPlugin.Loggers.ILogger Logger {
			 get { return _logger; }
		}

        /// <summary>
        /// Private accessible flag that preserves the fetch state when changes need to happen
        /// </summary>
        protected bool LineFetchEnabled                             
        {
            get
            {
                return _lineFetchEnabled;

            }
            set
            {
                // The setter raises StatusChangedEvent on every assignment, even when the value is
                // unchanged, because the status data sent to listeners carries this flag.
                _lineFetchEnabled = value;
                OnStatusChanged();
            }
        }

        /// <summary>
        /// Used to request an immediate update for test cases. 
        /// Only one single update, and the line fetch might not be started
        /// </summary>
        public bool ImmediateFetch
        {
            get
            {
                // Returns true at most once per set, because reading clears the flag. The lines
                // loop therefore fetches at once a single time and then goes back to its normal
                // interval.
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
        #endregion


        /// <summary>
        /// Communication protocol inited?
        /// </summary>
        public void Init()
        {
            // Init must run before Close, StartAlarmAcknowledge or StartAlarmUpdate, because they
            // use _alarmUpdater directly. Both branches forward updater results to
            // UpdateReceivedEvent through _alarmUpdater_updatedEvent.
            if (_serverVersion > 2)
            {
                _alarmUpdater = new AlarmUpdater(_alarmCommandClientManager); //Update alarm for acknowledge!
                _alarmUpdater.AlarmUpdatedEvent += new AlarmUpdater.AlarmUpdatedHandler(_alarmUpdater_updatedEvent);
                _alarmUpdater.Start();
            }
            else
            {
                _alarmUpdater = new AlarmUpdaterOldServer(_alarmCommandClientManager); //Update alarm for acknowledge!
                _alarmUpdater.AlarmUpdatedEvent += new AlarmUpdater.AlarmUpdatedHandler(_alarmUpdater_updatedEvent);
                _alarmUpdater.Start();
            }
        }

        public void Close()
        {
            // Clearing _running first makes the line session and active-properties loops exit. The
            // handler is removed before Stop so later updater events are no longer forwarded, and
            // CloseThreads then cancels the polling threads.
            _running = false;
            _alarmUpdater.AlarmUpdatedEvent -= new AlarmUpdater.AlarmUpdatedHandler(_alarmUpdater_updatedEvent);
            _eventTypeManager.Close();
            _alarmUpdater.Stop(); 
            CloseThreads();
        }



        /// <summary>
        /// Gets the details for a single alarm
        /// </summary>
        /// <param name="id">Alarm id</param>
        /// <returns>An alarm object</returns>
        public VideoOS.Platform.Data.Alarm GetAlarm(Guid id)
        {
            VideoOS.Platform.Data.Alarm alarm = null;
            // Any failure, including no alarm client for this server, yields null instead of an
            // exception.
            try
            {
                IAlarmClient alarmClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);
                if (alarmClient != null)
                {
                    alarm = alarmClient.Get(id);
                }
            }
            catch (Exception)
            {

            }
            return alarm;
        }

        /// <summary>
        /// Start active alarm properties control
        /// </summary>
        public void StartActiveAlarmPropertyFetch()
        {
            // A fresh id per call supersedes any earlier fetch thread, since that thread keeps
            // looping only while the shared id equals its own.
            Guid threadId = Guid.NewGuid();
            _activeAlarmPropertiesThreadId = threadId;
            ThreadPool.QueueUserWorkItem(new WaitCallback(ActiveAlarmPropertiesThreadFunc), threadId);
        }

        public void StopActiveAlarmPropertyFetch()
        {
            // Only clears the id; the running thread notices within one 200 ms sleep and exits
            // without raising further events.
            _activeAlarmPropertiesThreadId = Guid.Empty;
        }
        /// <summary>
        /// Start main controller
        /// </summary>
        public void StartServer()
        {
            // Set first so that line sessions and the active-properties fetch, which loop only
            // while _running is true, can proceed.
            _running = true;

            _eventTypeManager.Init(_serverItem.FQID.ServerId);

            // Both starters return early if a thread for this server is already tracked. Repeated
            // StartServer calls therefore do not duplicate pollers until CloseThreads empties the
            // lists.
            StartFetchDisabledAlarmsThread();

            StartStatisticsThread();
        }

 

        /// <summary>
        /// Stop main controller
        /// </summary>
        public void StopServer()
        {
            _running = false;
            // Listeners are told ERROR only if the status was something else; the Status setter
            // ignores unchanged values.
            Status = ServerStatusData.ServerStatus.ERROR;
            CloseThreads();
        }

        /// <summary>
        /// Start line fetch
        /// </summary>
        public void StartLineSession(AlarmFetchSessionData sessionData)
        {
            lock (_sessionLock)
            {
                // The old session is only flagged. Its thread leaves its loops at the next check
                // and closes its session in its finally block, so two threads can briefly overlap.
                if (_currentSessionThreadContext != null)
                {
                    _currentSessionThreadContext.IsCancelled = true;
                    _currentSessionThreadContext = null;
                }

                // Passing null only cancels the current session and leaves LineFetchEnabled as it
                // was.
                if (sessionData != null)
                {
                    // Set before the thread starts because the new thread loops only while this
                    // flag is true; the assignment also raises a status change.
                    LineFetchEnabled = true;
                    SessionThreadContext<ObservableAlarm, AlarmFilter> session = new SessionThreadContext<ObservableAlarm, AlarmFilter>();
                    Thread sessionThread = new Thread(new ParameterizedThreadStart(LinesSession));
                    sessionThread.IsBackground = true;
                    sessionThread.Name = String.Format("Server {0} : Fetch session thread, session {1}",
                                _serverItem.FQID.ServerId.ServerHostname,
                                sessionData.Id.ToString());
                    session.Thread = sessionThread;
                    // Versions above 2 get AlarmFetchSession, and versions 1 and 2, including
                    // servers whose version could not be read, get AlarmFetchSessionOldServer.
                    if (_serverVersion > 2)
                    {
                        session.Session = new AlarmFetchSession(sessionData, _alarmCommandClientManager, _serverItem, _eventTypeManager,_serverVersion);                       
                    }else{
                        session.Session = new AlarmFetchSessionOldServer(sessionData, _alarmCommandClientManager, _serverItem, _eventTypeManager,_serverVersion);                       
                    }
                    // The thread receives its context as the start parameter, so it never reads
                    // _currentSessionThreadContext, and the field is set while the lock is still
                    // held.
                    sessionThread.Start(session);
                    _currentSessionThreadContext = session;
                }
            }
        }

        /// <summary>
        /// Stop line fetch
        /// </summary>
        public void StopLineSession()
        {
            lock (_sessionLock)
            {
                if (_currentSessionThreadContext != null)
                {
                    _currentSessionThreadContext.IsCancelled = true;
                    _currentSessionThreadContext = null;
                }
                // The flag is shared by every session thread, so any session loop still running
                // exits too, not just the current one.
                LineFetchEnabled = false;
            }
        }

        private void OnStatusChanged()
        {
            if (StatusChangedEvent != null)
            {
                // Combines the connection status with the line fetch flag, so a change to either
                // is reported in the same shape.
                ServerStatusData statusData = new ServerStatusData(_serverStatus, _lineFetchEnabled);
                StatusChangedEvent(this, new ServerStatusArgs(statusData, _serverItem.FQID.ServerId));
            }
        }

        public ServerStatusData.ServerStatus Status
        {
            get { return _serverStatus; }
            set
            {
                // Only real changes raise the event, so the lines loop setting RUNNING after each
                // fetch does not flood listeners.
                if (_serverStatus != value)
                {
                    _serverStatus = value;
                    OnStatusChanged();
                }
            }
        }

        /// <summary>
        /// Send the update alarm async calls
        /// </summary>
        /// <param name="ids">List of ide to update.</param>
        public void StartAlarmAcknowledge(List<Guid> ids)
        {
            // Each acknowledge call gets a new Guid as its update id, while StartAlarmUpdate takes
            // the id from its caller.
            _alarmUpdater.AcknowlegdeAlarms(ids, _serverItem.FQID.ServerId, System.Guid.NewGuid());
        }

        /// <summary>
        /// Send the update alarm async calls
        /// </summary>
        /// <param name="alarms">List of alarms to update.</param>
        /// <param name="updates">Keyvaluepair of attributes to update</param>
        public void StartAlarmUpdate(List<ObservableAlarm> alarms, List<KeyValuePair<string, string>> updates, Guid updateId)
        {
            _alarmUpdater.UpdateAlarms(alarms, updates, _serverItem.FQID.ServerId, updateId);
        }
       
        #endregion

        #region Private methods

        #region Handlers for external actions
        private void OnAlarmLineUpdates(AlarmFetchUpdateData updataData, AlarmFetchSessionData session)
        {
            if (LinesUpdateEvent != null)
            {
                // The update is wrapped together with the session it came from, so listeners can
                // tell which fetch session produced it.
                AlarmLineUpdatedArgs args = new AlarmLineUpdatedArgs(updataData, session);
                LinesUpdateEvent(this, args);
            }
        }

        private void OnStatisticsReceivedMethod(Statistic[] s)
        {
            if (StatisticsReceivedEvent != null)
            {
                // Statistics are tagged with this controller's server id so listeners can identify
                // the server the numbers came from.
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

        private void OnAlarmPropetiesReceivedMethod(KeyValuePair<string,string>[] properties)
        {
            if (AlarmPropertiesReceivedEvent != null)
            {
                AlarmPropertiesReceivedEvent(this, new AlarmPropertiesReceiveArgs(properties));
            }
        }


        #endregion

        #region Disabled alarm fetch

        private void OnDisabledAlarmsReceivedMethod(object o, VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem[] s)
        {
            if (DisabledAlarmsReceivedEvent != null)
            {
                // Passes on the thread context's object and this controller's server id together
                // with the items.
                DisabledAlarmsReceivedEvent(this, new DisabledAlarmsReceivedArgs(o, s, _serverItem.FQID.ServerId));
            }
        }

        private void _alarmUpdater_updatedEvent(object sender, AlarmProcessedArgs args)
        {
            // The updater's AlarmProcessedArgs are forwarded unchanged, with this controller as
            // the sender.
            if (UpdateReceivedEvent != null)
            {
                UpdateReceivedEvent(this, args);
            }
        }

        #endregion
        #region Statistics fetch
        /// <summary>
        /// Starts a thread for fetching the statistics data
        /// </summary>
        private void StartStatisticsThread()
        {
            // Scans for a context already registered for this server; if one exists, no new thread
            // is started.
            foreach (ThreadContext threadContext in _statThreads)
            {
                if (threadContext != null && threadContext.ServerId == _serverItem.FQID.ServerId)
                {
                    return;
                }
            }
            {
                ThreadContext threadContext = new ThreadContext();

                threadContext.ServerId = _serverItem.FQID.ServerId;
                threadContext.Thread = new Thread(new ParameterizedThreadStart(GetStatistics));
                threadContext.Thread.Name = "GetStatistics";
                threadContext.Thread.IsBackground = true;
                // Adding and starting under the same lock CloseThreads uses means CloseThreads
                // either sees and cancels this context or finishes entirely before it is added.
                lock (_statThreads)
                {
                    _statThreads.Add(threadContext);
                    threadContext.Thread.Start(threadContext);
                }
            }
        }


        /// <summary>
        /// Thread function for fetching the statistics with a specific interval
        /// </summary>
        /// <param name="o">Thread context object</param>
        private void GetStatistics(object o)
        {
            Trace.WriteLine("Started statistics thread");
            Trace.Flush();
            ThreadContext threadContext = (ThreadContext)o;
            // The loop ends on cancellation or when no alarm client exists for this server. In the
            // latter case the context stays in _statThreads, so StartStatisticsThread will not
            // start another one until CloseThreads clears the list.
            while (!threadContext.IsCancelled)
            {
                VideoOS.Platform.Proxy.Alarm.Statistic[] s = null;
                try
                {
                    IAlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(threadContext.ServerId);
                    if (alarmCommandClient != null)
                    {
                        s = alarmCommandClient.GetStatistics();
                    }
                    else
                    {
                        s = null;
                        break;
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                    Trace.Flush();
                    // A failed fetch is still reported to listeners, as null, on the same
                    // three-second rhythm.
                    s = null;
                }
                // Checked again after the server call so that a thread cancelled meanwhile raises
                // no event after CloseThreads.
                if (threadContext.IsCancelled)
                {
                    break;
                }
                try
                {
                    OnStatisticsReceivedMethod(s);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Internal error calling Invoke() on AlarmViewItemUserControl: " + e.Message);
                }

                // Waits 3000 ms as fifteen 200 ms sleeps, so cancellation is noticed within about
                // 200 ms instead of up to three seconds.
                int ms = 3000;
                int timeout = 200;

                while (ms > 0)
                {
                    if (threadContext.IsCancelled)
                        break;

                    Thread.Sleep(timeout);

                    ms -= timeout;
                }
            }
            // Marks on the shared context that the thread function has returned.
            threadContext.HasEnded = true;
            Trace.WriteLine("Ended statistics thread");
            Trace.Flush();
        }

        private void StartFetchDisabledAlarmsThread()
        {
            foreach (ThreadContext threadContext in _disabledAlarmsThreads)
            {
                if (threadContext != null && threadContext.ServerId == _serverItem.FQID.ServerId)
                {
                    return;
                }
            }
            {
                ThreadContext threadContext = new ThreadContext();

                threadContext.ServerId = _serverItem.FQID.ServerId;
                threadContext.Thread = new Thread(new ParameterizedThreadStart(DisabledAlarms));
                threadContext.Thread.Name = "DisabledAlarms";
                // The starter's cultures are copied because the thread sends its UI culture name
                // with GetDisableAlarmItems.
                threadContext.Thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                threadContext.Thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                threadContext.Thread.IsBackground = true;
                lock (_disabledAlarmsThreads)
                {
                    _disabledAlarmsThreads.Add(threadContext);
                    threadContext.Thread.Start(threadContext);
                }
            }
        }


        /// <summary>
        /// Thread function for fetching the disabled alarms with a very long interval
        /// </summary>
        /// <param name="o">Thread context object</param>
        private void DisabledAlarms(object o)
        {
            Trace.WriteLine("Started disabled alarms thread");
            Trace.Flush();
            ThreadContext threadContext = (ThreadContext)o;
            while (!threadContext.IsCancelled)
            {
                VideoOS.Event.PlatformPlugin.ConfigurationClient.DisableAlarmItem[] s = null;
                // Without disabled-alarm access for this server no fetch happens and s stays null.
                // Nothing is raised, but the loop keeps polling every three seconds.
                if (AlarmPluginDefinition.hasDisabledAccess(_serverItem.FQID.ServerId))
                {
                    try
                    {
                        IConfigurationClient configurationClient = _configurationClientManager.GetConfigurationClient(threadContext.ServerId);
                        // A server whose configuration client reports an event server version
                        // below 3 ends this thread.
                        if (configurationClient.EventServerVersion < 3)
                        {
                            break;
                        }
                        if (configurationClient != null)
                        {
                            string clientCultureName = Thread.CurrentThread.CurrentUICulture.Name;
                            s = configurationClient.GetDisableAlarmItems(clientCultureName);
                        }
                        else
                        {
                            s = null;
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                        Trace.Flush();
                        s = null;
                    }

                }
                if (threadContext.IsCancelled)
                {
                    break;
                }
                // Unlike statistics, a null result from a failed or skipped fetch is not passed on
                // to listeners.
                if (s != null)
                {
                    try
                    {
                        OnDisabledAlarmsReceivedMethod(threadContext.o, s);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("Internal error calling Invoke() on AlarmView: " + e.Message);
                    }
                }

                int ms = 3000;
                int timeout = 200;

                while (ms > 0)
                {
                    if (threadContext.IsCancelled)
                        break;

                    Thread.Sleep(timeout);

                    ms -= timeout;
                }
            }
            threadContext.HasEnded = true;
            Trace.WriteLine("Ended disabled alarms thread");
            Trace.Flush();
        }

        #endregion
        #region Active alarm properties fetch

        /// <summary>
        /// Thread function for fetching the alarm properties for the active alarm dialog
        /// </summary>
        /// <param name="threadContext">Thread context object guid</param>
        private void ActiveAlarmPropertiesThreadFunc(object threadContext)
        {
            Guid threadId = (Guid)threadContext;
            // ms starts at 160, so the first pass (ms > 150) fetches at once. After a pass that
            // does not finish, ms is reset to 0 and grows by one per 200 ms sleep, so the next
            // attempt comes after 151 sleeps, about 30 seconds.
            int ms = 160;
            int timeout = 200;

            // Ends when the controller stops, when the id is replaced or cleared, or after the
            // first pass where the event type manager is connected.
            while (_running && _activeAlarmPropertiesThreadId.Equals(threadId))
            {
                if (ms > 150)
                {
                    ms = 0;
                    try
                    {
                        if (_eventTypeManager.Connected)
                        {
                            IAlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);
                            if (alarmCommandClient != null)
                            {
                                string[] s = alarmCommandClient.GetAlarmMessages();
                                // Each alarm message text missing from the event type map is added
                                // with the text as both key and value, and the merged map is then
                                // raised.
                                Dictionary<string,string> evLi = _eventTypeManager.EventTypes;
                                foreach (string item in s)
                                {
                                    if (!evLi.ContainsKey(item))
                                    {
                                        evLi.Add(item, item);
                                    }
                                }

                                OnEventTypeReceivedMethod(evLi);
                            }

                            IConfigurationClient configurationClient = _configurationClientManager.GetConfigurationClient(_serverItem.FQID.ServerId);
                            KeyValuePair<string, string>[] ps;
                            // Servers above version 2 that have a configuration client supply
                            // their own properties through GetAlarmProperties("all"). Otherwise a
                            // fixed list of fourteen state and priority number and name pairs is
                            // raised.
                            if (configurationClient != null && _serverVersion > 2)
                            {
                                ps = configurationClient.GetAlarmProperties("all");
                                OnAlarmPropetiesReceivedMethod(ps);
                            }
                            else
                            {
                                ps = new KeyValuePair<string, string>[14];
                                ps[0] = new KeyValuePair<string, string>("StateInt", "1");
                                ps[1] = new KeyValuePair<string, string>("StateInt", "4");
                                ps[2] = new KeyValuePair<string, string>("StateInt", "9");
                                ps[3] = new KeyValuePair<string, string>("StateInt", "11");
                                ps[4] = new KeyValuePair<string, string>("StateName", "New");
                                ps[5] = new KeyValuePair<string, string>("StateName", "In progress");
                                ps[6] = new KeyValuePair<string, string>("StateName", "On hold");
                                ps[7] = new KeyValuePair<string, string>("StateName", "Closed");
                                ps[8] = new KeyValuePair<string, string>("PriorityInt", "1");
                                ps[9] = new KeyValuePair<string, string>("PriorityInt", "2");
                                ps[10] = new KeyValuePair<string, string>("PriorityInt", "3");
                                ps[11] = new KeyValuePair<string, string>("PriorityName", "High");
                                ps[12] = new KeyValuePair<string, string>("PriorityName", "Medium");
                                ps[13] = new KeyValuePair<string, string>("PriorityName", "Low");
                                OnAlarmPropetiesReceivedMethod(ps);

                            }
                            // One connected pass is enough, even if no alarm client was found, so
                            // the thread finishes after it.
                            break;
                        }

                    }
                    catch (ThreadAbortException)
                    {
                        // An aborted thread stops at once; any other exception is swallowed and
                        // the pass is retried after the roughly 30-second wait.
                        break;
                    }
                    catch
                    {
                    }
                }
                ms++;
                Thread.Sleep(timeout);
            }
        }

        #endregion
        #region Lines fetch

        /// <summary>
        /// Thread method for line fetching
        /// </summary>
        /// <param name="param">Parameter containing the session which is about to be initiated</param>
        private void LinesSession(object param)
        {
            // The context comes from StartLineSession as the thread start parameter.
            SessionThreadContext<ObservableAlarm, AlarmFilter> threadContext = param as SessionThreadContext<ObservableAlarm, AlarmFilter>;
            FetchSession<ObservableAlarm, AlarmFilter> session = threadContext.Session;
            bool firstLoop = true;
            try
            {
                // The outer loop runs Init again whenever the inner fetch loop breaks because the
                // server reported the session as no longer active.
                while (_running && LineFetchEnabled && (!threadContext.IsCancelled))
                {
                    int ms = 16;
                    while (_running && LineFetchEnabled && (!threadContext.IsCancelled))
                    {
                        // Init is retried every 200 ms, with ERROR status reported, until it
                        // succeeds or the session is stopped or cancelled.
                        if (session.Init())
                        {
                            Status = ServerStatusData.ServerStatus.RUNNING;
                            break;
                        }
                        else
                        {
                            Status = ServerStatusData.ServerStatus.ERROR;
                            ms++;
                            Thread.Sleep(200);
                        }
                    }

                    // ms starts at 16, so the first fetch happens at once. Afterwards it is reset
                    // to 0 and grows by one per 200 ms sleep, so the next fetch comes after 16
                    // sleeps, about 3.2 seconds, unless ImmediateFetch asks sooner.
                    ms = 16;
                    while (_running && LineFetchEnabled && !threadContext.IsCancelled)
                    {
                        if (ms > 15 || ImmediateFetch)
                        {
                            // Rows up to the end of the current page are passed to GetUpdates; for
                            // example, Page 2 with MaxRows 50 gives (2 + 1) * 50 = 150.
                            int removeduplicateforward = (_filterManager.Page + 1) * this._filterManager.MaxRows;
                            ms = 0;
                            try
                            {
                                FetchUpdateData<ObservableAlarm> fetchUpdateData = session.GetUpdates(removeduplicateforward);
                                OnAlarmLineUpdates(fetchUpdateData as AlarmFetchUpdateData, session.Data as AlarmFetchSessionData);
                                Status = ServerStatusData.ServerStatus.RUNNING;
                            }
                            catch (ThreadAbortException)
                            {
                                return;
                            }
                            catch (System.ServiceModel.FaultException<AlarmServiceFault> ex)
                            {

                                // The server no longer knows this session, so the inner loop is
                                // left and the outer loop initializes the session again.
                                if (ex.Detail.ErrorReason == AlarmFaultType.NotActiveSession)
                                {
                                    break;
                                }

                                // NoAccessToSource is reported as UNAUTHORIZED; every other
                                // service fault is reported as ERROR and the loop keeps polling.
                                if (ex.Detail.ErrorReason == AlarmFaultType.NoAccessToSource)
                                {
                                    Status = ServerStatusData.ServerStatus.UNAUTHORIZED;
                                }
                                else
                                {
                                    Status = ServerStatusData.ServerStatus.ERROR;
                                }
                            }

                            catch (System.ServiceModel.EndpointNotFoundException)
                            {
                                Status = ServerStatusData.ServerStatus.OFFLINE;
                            }
                            catch (Exception)
                            {
                                Status = ServerStatusData.ServerStatus.ERROR;
                            }
                        }

                        // The alarm list start is logged once per session thread, after its first
                        // pass through the fetch check.
                        if (firstLoop)
                        {
                            _logger.LogViewAlarmListStart(threadContext.Session.Data.Filter);
                            firstLoop = false;
                        }

                        ms++;
                        Thread.Sleep(200);
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            finally
            {
                // The session is closed however the thread ends: stopped, cancelled, aborted or
                // after an exception escaping the loops.
                session.Close();
            }
        }

        #endregion

        /// <summary>
        /// Thread function for eventual connect sequence
        /// </summary>
        /// <param name="threadContext"></param>
        private void InitializeLogger(object threadContext)
        {
            // Runs on the pool thread queued by the constructor.
            _logger.Initialize();
        }

        /// <summary>
        /// Abort all internal threads
        /// </summary>
        private void CloseThreads()
        {
            // Only the flags are set; each thread ends by itself within about 200 ms. Clearing the
            // lists lets StartStatisticsThread and StartFetchDisabledAlarmsThread create new
            // threads for this server later.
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
        #endregion


        /// <summary>
        /// Signature for UpdateReceivedEvent, which passes on the AlarmProcessedArgs of acknowledge
        /// and update calls made through the alarm updater.
        /// </summary>
        public delegate void ServerUpdateReceivedHandler(object sender, AlarmProcessedArgs args);

        public event ServerUpdateReceivedHandler UpdateReceivedEvent;

    }
}
