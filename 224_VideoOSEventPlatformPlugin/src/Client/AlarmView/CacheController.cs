/*
 * Keeps an observable item cache for an alarm or event list view in step with a set of server
 * controllers and the filter manager. The constructor subscribes to filter, page and server-set
 * changes. Init binds the view and starts a background refresh thread, and InitialiseServer
 * registers and starts each server and listens to its status and line updates. A filter change
 * stops every fetch, asks the subclass for new session data, resets the cache to that session and
 * restarts fetching on the chosen servers. Line updates for the current session go into the cache,
 * and the page text is then recomputed on the UI thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Event.PlatformPlugin.Definitions;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Event.PlatformPlugin.Loggers;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{    
    public abstract class CacheController<TItem, I> where TItem : ObservableItem
    {
        /// <summary>
        /// The value is in milliseconds. UpdateCache divides it by its 100 ms sleep to get 30
        /// ticks, and because the counter must exceed 30, a timed refresh happens about every 31
        /// ticks, roughly 3.1 s.
        /// </summary>
        public const int UpdateListInterval = 3000;

        protected readonly FilterManager _filterManager;

        protected UserControl _viewControl;

        protected ObservableItemCache<TItem, I> _itemCache;

        protected Dictionary<System.Guid, EventTypeManager> _eventTypeManagers = new Dictionary<System.Guid, EventTypeManager>();

        private AlarmCommandClientManager _alarmCommandClientManager = new AlarmCommandClientManager();

        protected Dictionary<ServerId, IServerController<TItem, I>> _serverControllers = new Dictionary<ServerId, IServerController<TItem, I>>();
                
        public delegate void ServerStatusHandler(object sender, ServerStatusArgs args);
        public event ServerStatusHandler ServerStatusChanged;

        public delegate void ListUpdatedHandler(object sender, ListUpdatedArgs args);

        /// <summary>
        /// A new session is/has been started. The event is fired when it has been determined what the contents of the new session are.
        /// </summary>
        public event EventHandler NewFetchSessionStarted;

        private delegate void OnLinesReceived();

        /// <summary>
        /// Set by a page change and read only through ImmediateListUpdate, which clears it, so each
        /// request forces exactly one refresh.
        /// </summary>
        private bool _immediateListUpdate;
        private OnLinesReceived _onLinesReceived;

        private ThreadContext _updateCacheThread = new ThreadContext();
        /// <summary>
        /// Starting above the tick threshold makes the first pass of the refresh loop update the
        /// view at once.
        /// </summary>
        private int _updateCount = 100;

        /// <summary>
        /// Line updates are applied only when their session equals this one, so updates still
        /// arriving for a replaced session are dropped.
        /// </summary>
        private FetchSessionData<I> _currentSession;
        /// <summary>
        /// Serializes server_LinesUpdateEvent so that updates from several servers reach the cache
        /// one at a time.
        /// </summary>
        private object _sessionLock = new object();

        public CacheController(FilterManager filterManager, ObservableItemCache<TItem, I> itemCache)
        {
            _filterManager = filterManager;
            _itemCache = itemCache;
            // The delegate is created once and reused for every Invoke to the UI thread.
            _onLinesReceived = new OnLinesReceived(OnLinesReceivedMethod);

            _filterManager.FilterChangedEvent += new FilterManager.FilterChangedHandler(_filterManager_FilterChangedEvent);
            _filterManager.PageChangedEvent += new FilterManager.PageChangedHandler(_filterManager_PageChangedEvent);
            _filterManager.ServersInFilterChangedEvent += new FilterManager.ServersInFilterChangedHandler(_filterManager_ServersInFilterChangedEvent);
        }

        public virtual ILogger GetAuditLogger(ServerId serverId)
        {
            // Returns null for a null id or an unregistered server, so callers must check before
            // logging.
            if (serverId == null || !_serverControllers.ContainsKey(serverId))
                return null;

            return _serverControllers[serverId].Logger;
        }

        public AlarmCommandClientManager AlarmCommandClientManager
        {
            get { return _alarmCommandClientManager; }
        }

        public virtual void Close()
        {
            // The stop entries are written while the server controllers are still open.
            LogClose();

            // Close servers
            foreach (var server in _serverControllers.Values)
            {
                // Removing a freshly created delegate works because delegate equality compares the
                // target and method, not the instance.
                server.StatusChangedEvent -= new StatusChangedHandler(server_StatusChangedEvent);
                server.LinesUpdateEvent -= new LinesUpdateHandler<LineUpdateArgs<TItem, I>>(server_LinesUpdateEvent);
                server.Close();                
            }

            _filterManager.FilterChangedEvent -= new FilterManager.FilterChangedHandler(_filterManager_FilterChangedEvent);
            _filterManager.PageChangedEvent -= new FilterManager.PageChangedHandler(_filterManager_PageChangedEvent);
            _filterManager.ServersInFilterChangedEvent -= new FilterManager.ServersInFilterChangedHandler(_filterManager_ServersInFilterChangedEvent);
            _itemCache.Close();

            CloseThreads();
        }

        private void LogClose()
        {
            ILogger logger;
            foreach (var server in _serverControllers.Values)
            {
                logger = server.Logger;
                if (logger != null)
                {
                    logger.LogViewAlarmListStop();
                }
            }
        }

        public virtual void Init(UserControl view)
        {
            _viewControl = view;
            _itemCache.Clear();
            StartUpdateCacheThread();        
        }

        /// <summary>
        /// A null server or an id that is already registered is ignored. Otherwise the server is
        /// initialised, registered and started before its events are hooked up.
        /// </summary>
        public virtual void InitialiseServer(IServerController<TItem, I> server)
        {
            if (server != null && !_serverControllers.ContainsKey(server.ServerID))
            {
                server.Init();

                _serverControllers.Add(server.ServerID, server);
                _serverControllers[server.ServerID].StartServer();

                server.StatusChangedEvent += new StatusChangedHandler(server_StatusChangedEvent);
                server.LinesUpdateEvent += new LinesUpdateHandler<LineUpdateArgs<TItem, I>>(server_LinesUpdateEvent);
            }
        }

        private void server_StatusChangedEvent(object sender, ServerStatusArgs args)
        {
            if (ServerStatusChanged != null)
            {
                ServerStatusChanged(sender, args);
            }
        }

        /// <summary>
        /// Only registered controllers are visited: each one listed starts fetching with the
        /// current session, each one not listed is stopped, and listed ids with no controller are
        /// ignored.
        /// </summary>
        public void StartFetchFromServers(List<ServerId> servers)
        {
            foreach (var server in _serverControllers)
            {
                if (servers.Contains(server.Key))
                {
                    StartServerFetchSession(server.Value, _currentSession);
                }
                else
                {
                    StopServerFetchSession(server.Value);
                }
            }
        }

        public void StartFetchFromServer(ServerId server)
        {
            if (_serverControllers.ContainsKey(server))
            {
                StartServerFetchSession(_serverControllers[server], _currentSession);
            }
        }

        public void StopFetchFromServer(ServerId server)
        {
            if (_serverControllers.ContainsKey(server))
            {
                StopServerFetchSession(_serverControllers[server]);
            }
        }

        public void StartServer(ServerId server)
        {
            if (_serverControllers.ContainsKey(server))
            {
                _serverControllers[server].StartServer();
            }
        }

        public void StopServer(ServerId server)
        {
            if (_serverControllers.ContainsKey(server))
            {
                _serverControllers[server].StopServer();
            }
        }
        
        protected abstract void StartFetchSession(FetchSessionData<I> sessionData);
        protected abstract void StopFetchSession();

        protected abstract void StartServerFetchSession(IServerController<TItem, I> server, FetchSessionData<I> sessionData);
        protected abstract void StopServerFetchSession(IServerController<TItem, I> server);

        /// <summary>
        /// The old fetch is stopped before the new session data is built. The cache is then
        /// switched to the new session id and refreshed for the current page; for example, Page 2
        /// with MaxRows 50 reads 50 items from offset 100. Only after that do the listed servers
        /// start fetching.
        /// </summary>
        public void StartNewFetchSession(AlarmFilter filter, List<ServerId> servers)
        {           
            StopFetchSession();
            _currentSession = GetFetchSession(filter);
            _itemCache.StartSession(_currentSession.Id);
            _itemCache.UpdateObservableItems(_filterManager.Page * _filterManager.MaxRows, _filterManager.MaxRows, _filterManager.OrderBy);
            StartFetchFromServers(servers);
        }

        protected abstract FetchSessionData<I> GetFetchSession(AlarmFilter filter);

        public IServerController<TItem, I> GetServerController(ServerId serverId)
        {
            IServerController<TItem, I> server = null;
            _serverControllers.TryGetValue(serverId, out server);
            return server;
        }

        /// <summary>
        /// The section text shows the loading message until the first refresh replaces it. The
        /// thread copies the UI thread's cultures so formatting matches the view, and it is a
        /// background thread so it does not keep the process alive.
        /// </summary>
        private void StartUpdateCacheThread()
        {
            _filterManager.Section = StringResources.FilterLoadingData;

            _updateCacheThread = new ThreadContext();
            _updateCacheThread.Thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(UpdateCacheThread));
            _updateCacheThread.Thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            _updateCacheThread.Thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            _updateCacheThread.Thread.IsBackground = true;
            // The context is passed as the thread argument, so the loop keeps its own reference
            // and still sees IsCancelled after CloseLinesThread clears the field.
            _updateCacheThread.Thread.Start(_updateCacheThread);
        }

        private void UpdateCacheThread(object o)
        {
            System.Diagnostics.Trace.WriteLine("Started update cache thread");
            System.Diagnostics.Trace.Flush();
            UpdateCache(o);
        }

        private bool ImmediateListUpdate
        {
            get
            {
                if (_immediateListUpdate)
                {
                    _immediateListUpdate = false;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke and derives the page range text and the last-page
        /// flag from the page's item count. With MaxRows 50 and Page 2, 37 items give "101-137" and
        /// last page true; 50 items give "101-150" and last page false; zero items give "0" and
        /// last page true. NewFetchSessionStarted is raised first if the cache reports a session
        /// change.
        /// </summary>
        public void OnLinesReceivedMethod()
        {
            bool sessionChanged = _itemCache.UpdateObservableItems(_filterManager.Page * _filterManager.MaxRows,
                                                _filterManager.MaxRows,
                                                _filterManager.OrderBy);
            if (sessionChanged)
            {
                OnNewFetchSessionStarted();
            }
           
            string evanArea;
            int firstIndex = _filterManager.MaxRows * _filterManager.Page;  // Index of first event for this page
            int lastIndexInCache = _itemCache.ObservableItems.Count;
            
            if (lastIndexInCache == 0) // No events in this coming page
            {
                evanArea = "0";
                _filterManager.OnLastPage = true;
                _filterManager.Section = evanArea;
                return;
            }
            evanArea = string.Format("{0}-{1}",
                                            (firstIndex + 1).ToString(),
                                            (firstIndex + lastIndexInCache).ToString());
            if (lastIndexInCache < _filterManager.MaxRows)
            {
                _filterManager.OnLastPage = true;
            }
            else
            {
                _filterManager.OnLastPage = false;
            }

            _filterManager.Section = evanArea;
        }

        /// <summary>
        /// Polls every 100 ms until cancelled. It refreshes the view when the counter passes the
        /// threshold or an immediate update was requested, and only once the view's window handle
        /// exists. Invoke blocks this thread until the UI thread has run the refresh.
        /// </summary>
        private void UpdateCache(object o)
        {
            ThreadContext threadContext = o as ThreadContext;
            int maxUpdateCount = UpdateListInterval/100;
            while (!threadContext.IsCancelled)
            {
                if (_updateCount > maxUpdateCount || ImmediateListUpdate)
                {
                    _updateCount = 0;
                    if (_viewControl != null && _viewControl.IsHandleCreated)
                    {
                        _viewControl.Invoke(_onLinesReceived);
                    }
                }
                _updateCount++;
                System.Threading.Thread.Sleep(100);
            }
        }

        private void OnNewFetchSessionStarted()
        {
            if (this.NewFetchSessionStarted != null)
                this.NewFetchSessionStarted(this, new EventArgs());
        }

        /// <summary>
        /// When e.Up is true, every server is asked to fetch at once. Otherwise the list is redrawn
        /// on the next 100 ms tick of the refresh loop.
        /// </summary>
        private void _filterManager_PageChangedEvent(object sender, PageChangedArgs e)
        {
            if (e.Up)
            {
                foreach (IServerController<TItem, I> server in _serverControllers.Values)
                {
                    server.ImmediateFetch = true;
                }
            }
            else
            {
                _immediateListUpdate = true;
            }
        }

        private void _filterManager_FilterChangedEvent(object sender, FilterChangedArgs args)
        {
            StartNewFetchSession(args.Filter.Filter, args.Servers);
        }

        private void _filterManager_ServersInFilterChangedEvent(object sender, FilterChangedArgs args)
        {
            StartFetchFromServers(args.Servers);
        }        
        
        /// <summary>
        /// Updates are ignored unless they belong to the current session and contain at least one
        /// deleted, inserted or updated entry. After an update is applied and shown, the tick
        /// counter is reset, so the timed refresh waits a full interval again.
        /// </summary>
        private void server_LinesUpdateEvent(object sender, LineUpdateArgs<TItem, I> args)
        {           
            lock (_sessionLock)
            {
                if (args != null && _currentSession.Equals(args.Session) && args.UpdateData != null &&
                    ((args.UpdateData.Deleted != null && args.UpdateData.Deleted.Length > 0) ||
                    (args.UpdateData.Inserted != null && args.UpdateData.Inserted.Count > 0) ||
                    (args.UpdateData.Updated != null && args.UpdateData.Updated.Count > 0)))
                {
                    _itemCache.UpdateRange(args.UpdateData, args.Session);
                    _viewControl.Invoke(_onLinesReceived);
                    _updateCount = 0;
                }
            }
        }        
        
        private void CloseThreads()
        {
            CloseLinesThread();
        }

        /// <summary>
        /// Cancellation is cooperative: the loop exits after its current sleep. Clearing the field
        /// makes a second call do nothing.
        /// </summary>
        private void CloseLinesThread()
        {
            if (_updateCacheThread != null && !_updateCacheThread.IsCancelled)
            {
                _updateCacheThread.IsCancelled = true;
                _updateCacheThread.Thread = null;
                _updateCacheThread = null;
            }
        }
    }
}
