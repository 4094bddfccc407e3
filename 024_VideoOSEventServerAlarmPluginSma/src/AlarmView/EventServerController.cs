/*
 * Connects an alarm view to one event server by running background threads that fetch event lines
 * and event types and raising events with the results. StartServer must run before any thread can
 * loop, since every loop checks the running flag and stops once Close or StopServer clears it.
 * StartLineSession swaps the current session context under a lock and starts a thread in
 * LinesSession, which connects, polls for updates and reports connection status.
 * StartActiveEventPropertyFetch starts a pool thread that delivers the server's event types once.
 * All events are raised on these worker threads, so subscribers must marshal to their own thread.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using System.Threading;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Logger;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class EventServerController : IServerController<ObservableEvent, EventFilter>
    {
        Item _serverItem;
        AlarmCommandClientManager _alarmCommandClientManager;
        FilterManager _filterManager;
        /// <summary>
        /// The context of the fetch thread now in use; it is only replaced under _sessionLock, and
        /// a replaced context is stopped by setting its IsCancelled flag, not by ending its thread.
        /// </summary>
        SessionThreadContext<ObservableEvent, EventFilter> _currentSessionThreadContext;
        private object _sessionLock = new object();
        private bool _running;
        private bool _lineFetchEnabled = false;
        bool _immediateFetch;
        /// <summary>
        /// Stays LOADING until a fetch thread first reports a connection result or StopServer sets
        /// ERROR.
        /// </summary>
        private ServerStatusData.ServerStatus _serverStatus = ServerStatusData.ServerStatus.LOADING;
        EventTypeManager _eventTypeManager = new EventTypeManager();
        /// <summary>
        /// Read once in the constructor; it decides which fetch session class StartLineSession
        /// builds.
        /// </summary>
        private Version _serverVesion;
        private readonly Version _version3 = new Version(3, 0);

        private AuditLogger _auditLogger;

        public event LinesUpdateHandler<LineUpdateArgs<ObservableEvent, EventFilter>> LinesUpdateEvent;
        public event StatusChangedHandler StatusChangedEvent;
        public delegate void ServerEventTypeReceivedHandler(object sender, EventTypeReceiveArgs args);
        public event ServerEventTypeReceivedHandler EventTypeReceivedEvent;

        // used as an ID
        Guid _activeEventPropertiesThreadId;

        /// <summary>
        /// The event server version is queried here, and the audit logger is built now but
        /// initialized on a pool thread, so the constructor does not wait for either the logger or
        /// a fetch.
        /// </summary>
        public EventServerController(Item serverItem, AlarmCommandClientManager alarmCommandClientManager, ConfigurationClientManager configurationClientManager, FilterManager filterManager)
        {
            _serverItem = serverItem;
            _alarmCommandClientManager = alarmCommandClientManager;
            _filterManager = filterManager;

            _serverVesion = ServerReceiver.GetEventServerVersion2(_serverItem.FQID.ServerId);
            _auditLogger = new AuditLogger();
            // Async initialization of Logger
            ThreadPool.QueueUserWorkItem(InitializeLogger);
        }

        
        public ServerId ServerID
        {
            get { return _serverItem.FQID.ServerId; }
        }

        public bool Running
        {
            get { return _running; }
        }

        public IAuditLogger AuditLogger => _auditLogger;
        /// <summary>
        /// Unlike Status, the setter raises StatusChangedEvent on every assignment, even when the
        /// value is unchanged.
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
        /// Read-once flag: the getter returns true a single time after it is set and clears it, so
        /// the fetch loop, which reads it each pass, runs one extra fetch per request.
        /// </summary>
        public bool ImmediateFetch
        {
            get
            {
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

        public void Init()
        {

        }


        public void Close()
        {
            _running = false;

            CloseThreads();
        }

        /// <summary>
        /// Looks up the command client for this server on each call; returns null when there is no
        /// client or when the lookup or the fetch throws.
        /// </summary>
        public BaseEvent GetEvent(Guid id)
        {
            BaseEvent result = null;
            try
            {
                var alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);
                if (alarmCommandClient != null)
                {
                    result = alarmCommandClient.GetEvent(id);
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// A new id is stored before the thread is queued, so any earlier property thread sees an
        /// id that no longer matches its own and leaves its loop.
        /// </summary>
        public void StartActiveEventPropertyFetch()
        {
            Guid threadId = Guid.NewGuid();
            _activeEventPropertiesThreadId = threadId;
            ThreadPool.QueueUserWorkItem(ActiveEventPropertiesThreadFunc, threadId);
        }
        public void StopActiveEventPropertyFetch()
        {
            // if _activeEventPropertiesThreadId != threadId, the thread will then end in ActiveEventPropertiesThreadFunc
            _activeEventPropertiesThreadId = Guid.Empty;
        }

        public void StartServer()
        {
            _running = true;
            _eventTypeManager.Init(_serverItem.FQID.ServerId);
        }
        /// <summary>
        /// Clearing _running ends the fetch and property loops at their next check; the status
        /// becomes ERROR and raises StatusChangedEvent if it was not already ERROR.
        /// </summary>
        public void StopServer()
        {
            _running = false;
            Status = ServerStatusData.ServerStatus.ERROR;
            CloseThreads();
        }

        /// <summary>
        /// Cancels the current session, if any, and starts a new fetch thread for sessionData. A
        /// null sessionData only cancels, and LineFetchEnabled keeps its last value.
        /// </summary>
        public void StartLineSession(EventFetchSessionData sessionData)
        {
            lock (_sessionLock)
            {
                // Invalidate the Thread context
                if (_currentSessionThreadContext != null)
                {
                    _currentSessionThreadContext.IsCancelled = true;
                    _currentSessionThreadContext = null;
                }

                // Create new session thread context
                if (sessionData != null)
                {
                    // Setting this raises StatusChangedEvent on the caller's thread while
                    // _sessionLock is still held.
                    LineFetchEnabled = true;
                    SessionThreadContext<ObservableEvent, EventFilter> sessionThreadContext = new SessionThreadContext<ObservableEvent, EventFilter>();

                    // Create session thread
                    System.Threading.Thread sessionThread = new Thread(LinesSession);
                    sessionThread.IsBackground = true;
                    sessionThread.Name = string.Format("Server {0} : Fetch session thread, session {1}", _serverItem.FQID.ServerId.ServerHostname, sessionData.Id.ToString());
                    sessionThreadContext.Thread = sessionThread;

                    //Create the new session
                    if (_serverVesion >= _version3)
                    {
                        sessionThreadContext.Session = new EventFetchSession(sessionData, _alarmCommandClientManager, _serverItem, _eventTypeManager, _serverVesion);
                    }
                    else
                    {
                        sessionThreadContext.Session = new EventFetchSessionOldServer(sessionData, _alarmCommandClientManager, _serverItem, _eventTypeManager, _serverVesion);
                    }
                    // Start thread
                    sessionThread.Start(sessionThreadContext);
                    // Add as the current session
                    _currentSessionThreadContext = sessionThreadContext;
                }
            }
        }
        /// <summary>
        /// The fetch thread is not joined; it stops at its next loop check, within about 200 ms
        /// unless it is inside a fetch, and closes its session on the way out.
        /// </summary>
        public void StopLineSession()
        {
            lock (_sessionLock)
            {
                // Invalidate the Thread context
                if (_currentSessionThreadContext != null)
                {
                    _currentSessionThreadContext.IsCancelled = true;
                    _currentSessionThreadContext = null;
                }
                LineFetchEnabled = false;
            }
        }
        /// <summary>
        /// Sends a snapshot of the current status together with the fetch flag, so listeners get
        /// both values in one event.
        /// </summary>
        private void OnStatusChanged()
        {
            if (StatusChangedEvent != null)
            {
                ServerStatusData serverStatusData = new ServerStatusData(_serverStatus, _lineFetchEnabled);
                StatusChangedEvent(this, new ServerStatusArgs(serverStatusData, _serverItem.FQID.ServerId));
            }
        }

        /// <summary>
        /// Raises StatusChangedEvent only when the value really changes, so the fetch loop can set
        /// RUNNING on every pass without flooding listeners.
        /// </summary>
        public ServerStatusData.ServerStatus Status
        {
            get { return _serverStatus; }
            set
            {
                if (_serverStatus != value)
                {
                    _serverStatus = value;
                    OnStatusChanged();
                }
            }
        }

        #region Ongoing active event state fetch

        void OnEventLineUpdates(EventFetchUpdateData updataData, EventFetchSessionData session)
        {
            if (LinesUpdateEvent != null)
            {
                EventLineUpdatedArgs eula = new EventLineUpdatedArgs(updataData, session);
                LinesUpdateEvent(this, eula);
            }
        }

        void OnEventTypeReceivedMethod(Dictionary<string, string> eventTypes)
        {
            if (EventTypeReceivedEvent != null)
            {
                EventTypeReceivedEvent(this, new EventTypeReceiveArgs(eventTypes));
            }
        }

        /// <summary>
        /// Polls the event type manager and delivers its event types once, then exits. The loop
        /// ends early if the server stops or a newer Start/StopActiveEventPropertyFetch call
        /// changes the stored id.
        /// </summary>
        private void ActiveEventPropertiesThreadFunc(object threadContext)
        {
            Guid myThreadId = (Guid)threadContext;
            // Starting at 160 makes the first pass check at once; after that fetchCount climbs
            // from 0 and must reach 151, so checks come about every 151 × 200 ms ≈ 30.2 s.
            int fetchCount = 160;
            while (_running && _activeEventPropertiesThreadId == myThreadId)
            {
                if (fetchCount > 150)
                {
                    fetchCount = 0;
                    try
                    {
                        if (_eventTypeManager.Connected)
                        {
                            Dictionary<string, string> eventTypes = _eventTypeManager.EventTypes;
                            OnEventTypeReceivedMethod(eventTypes);
                            // Leaves after one delivery, so event types are sent only once per
                            // StartActiveEventPropertyFetch.
                            break;
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        // thread abort in dispose : exit
                        break;
                    }
                    catch
                    {
                        // server busy - continue
                    }
                }
                fetchCount++;
                Thread.Sleep(200);
            }
        }


        /// <summary>
        /// Runs one fetch session: an inner loop calls session.Init until it succeeds, then a fetch
        /// loop polls for updates. Breaking out of the fetch loop goes back to the init loop, and
        /// the session is always closed when the thread ends.
        /// </summary>
        private void LinesSession(object param)
        {
            bool firstLoop = true;

            SessionThreadContext<ObservableEvent, EventFilter> threadContext = param as SessionThreadContext<ObservableEvent, EventFilter>;
            FetchSession<ObservableEvent, EventFilter> session = threadContext.Session;

            try
            {
                while (_running && LineFetchEnabled && !threadContext.IsCancelled)
                {
                    // Init loop - Connect to Event Server until we are connected
                    int lastRetry = 16;
                    // Retries Init every 200 ms, setting ERROR after each failure, until it
                    // connects or the session is stopped or cancelled.
                    while (_running && LineFetchEnabled && !threadContext.IsCancelled)
                    {
                        if (session.Init())
                        {
                            Status = ServerStatusData.ServerStatus.RUNNING;
                            break;
                        }
                        else
                        {
                            Status = ServerStatusData.ServerStatus.ERROR;
                            lastRetry++;
                            Thread.Sleep(200);
                        }
                    }

                    // Fetch loop
                    lastRetry = 16;
                    while (_running && LineFetchEnabled && !threadContext.IsCancelled)
                    {
                        // lastRetry starts at 16, so the first fetch runs at once; after a fetch
                        // it is reset to 0 and incremented once per 200 ms pass, so the next timed
                        // fetch comes after 16 passes, about 3.2 s, unless ImmediateFetch asks
                        // sooner.
                        if (lastRetry > 15 || ImmediateFetch)
                        {
                            // Enough rows to fill every page up to the current one, e.g. Page 2
                            // with MaxRows 50 gives (2 + 1) × 50 = 150.
                            int maxRetrievals = (_filterManager.Page + 1) * _filterManager.MaxRows;

                            lastRetry = 0;
                            try
                            {
                                FetchUpdateData<ObservableEvent> updateData = session.GetUpdates(maxRetrievals);

                                OnEventLineUpdates(updateData as EventFetchUpdateData, session.Data as EventFetchSessionData);
                                Status = ServerStatusData.ServerStatus.RUNNING;
                            }
                            catch (ThreadAbortException)
                            {
                                // thread abort in dispose : exit
                                return;
                            }
                            // Catch fault
                            catch (System.ServiceModel.FaultException<Platform.Proxy.Alarm.AlarmServiceFault> aSFEx)
                            {
                                // If fault due to expired session : retry using the init loop
                                if (aSFEx.Detail.ErrorReason == AlarmFaultType.UnknownSession)
                                {
                                    // An unknown session means the server no longer knows this
                                    // session; breaking here sends control back to the init loop
                                    // to set it up again.
                                    break;
                                }

                                // If fault due to login issue : Report error to user
                                if (aSFEx.Detail.ErrorReason == AlarmFaultType.InvalidAuthentication)
                                {
                                    Status = ServerStatusData.ServerStatus.UNAUTHORIZED;
                                }
                                else
                                {
                                    Status = ServerStatusData.ServerStatus.ERROR;
                                }
                            }
                            catch (System.ServiceModel.ActionNotSupportedException)
                            {
                                // The server does not support this call, so the thread ends for
                                // good; the finally block still closes the session.
                                Status = ServerStatusData.ServerStatus.NOTSUPPORTED;
                                return;
                            }
                            catch (Exception)
                            {
                                Status = ServerStatusData.ServerStatus.ERROR;
                            }
                        }
                        // Log the time the session started fetching data
                        if (firstLoop)
                        {
                            _auditLogger.LogViewEventListStart(threadContext.Session.Data.Filter);
                            firstLoop = false;
                        }


                        lastRetry++;
                        Thread.Sleep(200);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // thread abort in dispose : exit
            }
            finally
            {
                // Runs on every exit, including the early returns and cancellation, so each
                // session thread closes its own session.
                session.Close();
            }
        }

        /// <summary>
        /// Run on a pool thread from the constructor, so audit calls made before it finishes may
        /// reach a logger that is not yet initialized.
        /// </summary>
        private void InitializeLogger(object threadContext)
        {
            _auditLogger.Initialize();
        }

        private void CloseThreads()
        {
        }
        #endregion
    }
}
