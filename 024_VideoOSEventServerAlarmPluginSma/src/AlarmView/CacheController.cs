using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Logger;
using VideoOS.Platform.Proxy.Alarm;
using System.Threading.Tasks;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public abstract class CacheController<TItem, I> where TItem : ObservableItem
    {
        public const int UpdateListInterval = 3000;

        // Dictionary containing EventTypeManager for all servers
        protected Dictionary<Guid, EventTypeManager> _eventTypeManagers = new Dictionary<Guid, EventTypeManager>();

        // Communication classes
        private AlarmCommandClientManager _alarmCommandClientManager = new AlarmCommandClientManager();
        private ConfigurationClientManager _configurationClientManager = new ConfigurationClientManager();

        /// <summary>
        /// FilterManager
        /// </summary>
        protected readonly FilterManager _filterManager;

        /// <summary>
        /// The associated view
        /// </summary>
        protected UserControl _viewControl;

        /// <summary>
        /// Public get for AlarmCommandClientManager
        /// </summary>
        public AlarmCommandClientManager AlarmCommandClientManager
        {
            get { return _alarmCommandClientManager; }
        }

        /// <summary>
        /// Public get for ConfigurationClientManager - this is the WCF layer
        /// </summary>
        public ConfigurationClientManager ConfigurationClientManager
        {
            get { return _configurationClientManager; }
        }

        /// <summary>
        /// Public get for the item cache
        /// </summary>
        public ObservableItemCache<TItem, I> ItemCache
        {
            get { return _itemCache; }
        }

        /// <summary>
        /// Dictionary containing one ServerController for each server
        /// </summary>
        protected Dictionary<ServerId, IServerController<TItem,I>> _serverControllers = new Dictionary<ServerId, IServerController<TItem,I>>();

        /// <summary>
        /// Handling a local observableItem for the current filter and page
        /// </summary>
        protected ObservableItemCache<TItem,I> _itemCache;

        /// <summary>
        /// The thread updating the cache and the view
        /// </summary>
        private ThreadContext _updateCacheThread = new ThreadContext();

        /// <summary>
        /// The delegate used by the thread
        /// </summary>
        private OnLinesReceived _onLinesReceived;

        /// <summary>
        /// Used for deciding when to update the view
        /// The cache is updated when needed..
        /// 
        /// </summary>
        private int _updateCount = 100;

        private FetchSessionData<I> _currentSession;
        private object _sessionLock = new object();

        protected abstract void StartFetchSession(FetchSessionData<I> sessionData);
        protected abstract void StopFetchSession();
        protected abstract void StartServerFetchSession(IServerController<TItem, I> server, FetchSessionData<I> sessionData);
        protected abstract void StopServerFetchSession(IServerController<TItem, I> server);
        protected abstract FetchSessionData<I> GetFetchSession(AlarmFilter filter);

        public CacheController(FilterManager filterManager, ObservableItemCache<TItem,I> itemCache)
        {
            _filterManager = filterManager;
            _itemCache = itemCache;

            this._onLinesReceived = new OnLinesReceived(OnLinesReceivedMethod);

            _filterManager.FilterChangedEvent += _filterManager_FilterChangedEvent;
            _filterManager.PageChangedEvent += _filterManager_PageChangedEvent;
            _filterManager.ServersInFilterChangedEvent += _filterManager_ServersInFilterChangedEvent;
        }

        public delegate void ListUpdatedHandler(object sender, ListUpdatedArgs args);

        private delegate void OnLinesReceived();

        /// <summary>
        /// Returns an auditlogger for the serverId, or null otherwise.
        /// </summary>
        /// <param name="serverId">The serverId in question</param>
        public virtual IAuditLogger GetAuditLogger(ServerId serverId)
        {
            if (serverId != null && _serverControllers.TryGetValue(serverId, out var controller))
            {
                // The controller exists, but it may have no audit logger.
                return controller.AuditLogger; // May return null
            }
            return null;
        }

        /// <summary>
        /// Closing the controller, stops all threads
        /// </summary>
        public virtual void Close()
        {
            // Audit logging starts before the controllers are closed. It runs in the background
            // and can overlap their shutdown.
            this.LogClose();
            
            foreach (IServerController<TItem,I> server in _serverControllers.Values)
            {
                server.StatusChangedEvent -= server_StatusChangedEvent;
                server.LinesUpdateEvent -= server_LinesUpdateEvent;
                server.Close();
            }
            _filterManager.FilterChangedEvent -= _filterManager_FilterChangedEvent;
            _filterManager.PageChangedEvent -= _filterManager_PageChangedEvent;
            _filterManager.ServersInFilterChangedEvent -= _filterManager_ServersInFilterChangedEvent;
            _itemCache.Close();
            CloseThreads();
        }

        private void LogClose()
        {
            // The stop entries are written on a pool thread, one parallel call per server, so
            // closing the list does not wait for the audit log.
            Task.Factory.StartNew(() =>
                Parallel.ForEach(_serverControllers.Values, serverController => 
                {
                    serverController.AuditLogger?.LogViewAlarmListStop();
                }));
        }

        /// <summary>
        /// Initialises the controller, starts all threads
        /// </summary>
        /// <param name="view">The associated UserControl</param>
        public virtual void Init(UserControl view)
        {
            _viewControl = view;
            _itemCache.Clear();

            StartUpdateCacheThread();
        }

        public virtual void InitialiseServer(IServerController<TItem, I> server)
        {
            if (server == null)
                return;
            // A server id that is already registered is ignored, so a second controller for the
            // same id is neither started nor subscribed.
            if (!_serverControllers.ContainsKey(server.ServerID))
            {
                server.Init();
                _serverControllers.Add(server.ServerID, server);
                _serverControllers[server.ServerID].StartServer();
                server.StatusChangedEvent += server_StatusChangedEvent;
                server.LinesUpdateEvent += server_LinesUpdateEvent;
            }
        }

        public delegate void ServerStatusHandler(object sender, ServerStatusArgs args);
        public event ServerStatusHandler ServerStatusChanged;


        private void server_StatusChangedEvent(object sender, ServerStatusArgs args)
        {
            if (ServerStatusChanged != null)
                ServerStatusChanged(sender, args);
        }

        /// <summary>
        /// Start fetching alarms from the defined list of servers
        /// </summary>
        /// <param name="servers">List of servers, where alarms should be fetched</param>
        public void StartFetchFromServers(List<ServerId> servers)
        {
            foreach (KeyValuePair<ServerId,IServerController<TItem,I>> controller in _serverControllers)
            {
                // Servers are matched by Id alone. Known servers not in the list have their fetch
                // stopped, and ids in the list with no controller are ignored.
                if (servers.Any(s => s.Id == controller.Key.Id))
                {
                    // _currentSession is null until StartNewFetchSession has run at least once.
                    StartServerFetchSession(controller.Value, _currentSession);
                }
                else
                {
                    StopServerFetchSession(controller.Value);
                }
            }
        }

        /// <summary>
        /// Start fetching alarms from the defined server
        /// </summary>
        /// <param name="server">Server, where alarms should be fetched</param>
        public void StartFetchFromServer(ServerId server)
        {
            if (_serverControllers.TryGetValue(server, out var controller))
            {
                StartServerFetchSession(controller, _currentSession);
            }
        }

        /// <summary>
        /// Stop fetching alarms from the defined server
        /// </summary>
        /// <param name="server">Server, where alarms should stop being fetched</param>
        public void StopFetchFromServer(ServerId server)
        {
            if (_serverControllers.TryGetValue(server, out var controller))
            {
                StopServerFetchSession(controller);
            }
        }

        /// <summary>
        /// Start the server communication.
        /// </summary>
        /// <param name="server">Server, that should be online</param>
        public void StartServer(ServerId server)
        {
            if (_serverControllers.TryGetValue(server, out var controller))
            {
                controller.StartServer();
            }
        }

        /// <summary>
        /// Stop the server communication.
        /// </summary>
        /// <param name="server">Server, that should go offline</param>
        public void StopServer(ServerId server)
        {
            if (_serverControllers.TryGetValue(server, out var controller))
            {
                controller.StopServer();
            }
        }

        /// <summary>
        /// Start the fetch session
        /// </summary>
        /// <param name="filter">The alarm filter defining the search critera of the alarms to be retrieved from the server</param>
        /// <param name="servers">List of servers, where alarms should be fetched</param>
        public void StartNewFetchSession(AlarmFilter filter, List<ServerId> servers)
        {
            // The running session is stopped before the new one is created, so servers do not keep
            // fetching for the old filter while the cache switches to the new session id.
            StopFetchSession();
            _currentSession = GetFetchSession(filter);
            _itemCache.StartSession(_currentSession.Id);
            // The visible items are rebuilt for the current page right away, so the view shows the
            // new session's contents instead of the old ones.
            _itemCache.UpdateObservableItems(_filterManager.Page * _filterManager.MaxRows, _filterManager.MaxRows, _filterManager.OrderBy);
            StartFetchFromServers(servers);
        }

        /// <summary>
        /// Returns the server controller for the serverId, or null
        /// </summary>
        /// <param name="serverId"></param>
        /// <returns></returns>
        public IServerController<TItem, I> GetServerController(ServerId serverId)
        {
            IServerController<TItem, I> controller = null;

            _serverControllers.TryGetValue(serverId, out controller);

            return controller;
        }

        #region WorkerMethods

        public event EventHandler NewFetchSessionStarted;

        // Entry point of the update cache thread
        private void UpdateCacheThread(object o)
        {
            System.Diagnostics.Trace.WriteLine("Started update cache thread");
            Trace.Flush();
            UpdateCache(o);
        }

        private bool _immediateListUpdate;
        /// <summary>
        /// When set, no delay is used for list update
        /// reset to false when used once
        /// </summary>
        private bool ImmediateListUpdate
        {
            get
            {
                if (_immediateListUpdate)
                {
                    // The flag is cleared on read, so a single page change forces exactly one
                    // early refresh.
                    _immediateListUpdate = false;    // We are using this state once
                    return true;
                }
                return false;
            }
        }

        public void OnLinesReceivedMethod()
        {
            // The first row index is Page * MaxRows, so Page counts from zero. A true result
            // raises NewFetchSessionStarted before the section is recomputed.
            if (_itemCache.UpdateObservableItems(_filterManager.Page * _filterManager.MaxRows, _filterManager.MaxRows, _filterManager.OrderBy))
                OnNewFetchSessionStarted();

            UpdateCurrentPageSection();
        }

        private void UpdateCurrentPageSection()
        {
            // Find out of the current page is empty, and whether we are on the last page or not
            int count = _itemCache.ObservableItems.Count;
            // An empty page that is not the first steps back one page; an empty first page shows
            // section "0" and counts as the last page.
            if (count == 0)
            {
                if (_filterManager.Page > 0)
                {
                    _filterManager.PreviousPage();
                }
                else
                {
                    _filterManager.OnLastPage = true;
                    _filterManager.Section = "0";
                }
                return;
            }

            // Only change section when the viewed section has been fetched.
            int offset = _filterManager.MaxRows * _filterManager.Page;
            // A page with fewer rows than MaxRows is the last page; a page holding exactly MaxRows
            // rows is not treated as last, even when no more rows exist.
            _filterManager.OnLastPage = (count < _filterManager.MaxRows);
            // For example, with MaxRows 50, Page 2 and 20 items, the offset is 100 and the section
            // reads "101-120".
            _filterManager.Section = string.Format("{0}-{1}", (offset + 1).ToString(), (offset + count).ToString());
        }

        /// <summary>
        /// The thread, that will move the lines from the cache to the actual displayed DataGridView rows.
        /// </summary>
        /// <param name="o">The thread context of the running thread</param>
        private void UpdateCache(object o)
        {
            ThreadContext tc = o as ThreadContext;
            // The loop wakes every 100 ms and refreshes the view once _updateCount passes 30, so
            // the list is redrawn about every 3.1 seconds unless an update forces it sooner.
            int delay = 30;
            while (!tc.IsCancelled)
            {
                // use _updateCount to keep track of changes to the cache.
                if (_updateCount > delay || ImmediateListUpdate)
                {
                    _updateCount = 0;

                    // Update AlarmList using Invoke() because we are accessing the cache
                    if (_viewControl != null && _viewControl.IsHandleCreated)
                    {
                        // Invoke blocks this thread until the UI thread has run
                        // OnLinesReceivedMethod, so cache reads and filter manager writes happen
                        // on the UI thread.
                        _viewControl.Invoke(_onLinesReceived);
                    }
                }
                _updateCount++;

                Thread.Sleep(100); // Throttle iterations to 10 per second
            }
        }

        private void OnNewFetchSessionStarted()
        {
            if (NewFetchSessionStarted != null)
                NewFetchSessionStarted(this, new EventArgs());
        }

        private void _filterManager_PageChangedEvent(object sender, PageChangedArgs e)
        {
            // Moving up needs rows that have not been fetched yet, so each server is asked to
            // fetch at once; other page changes only need rows already in the cache, so only the
            // list refresh is hurried.
            if (e.Up)
            {
                // We need more lines, so make sure that we fetch them immediately, when an update might be triggered
                foreach (IServerController<TItem, I> controller in _serverControllers.Values)
                {
                    controller.ImmediateFetch = true;
                }
            }
            else
            {
                _immediateListUpdate = true;  // Update immediately to show new lines that are already in cache.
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

        private void server_LinesUpdateEvent(object sender, LineUpdateArgs<TItem, I> args)
        {
            lock (_sessionLock)
            {
                // Updates tagged with an earlier session are dropped, so lines from a previous
                // filter never reach the cache after StartNewFetchSession has replaced
                // _currentSession.
                if (args == null || !_currentSession.Equals(args.Session))
                    return;

                if (args != null && args.UpdateData != null)
                {
                    if ((args.UpdateData.Deleted != null && args.UpdateData.Deleted.Length > 0) ||
                        (args.UpdateData.Inserted != null && args.UpdateData.Inserted.Count > 0) ||
                        (args.UpdateData.Updated != null && args.UpdateData.Updated.Count > 0))
                    {
                        // The cache is updated under _sessionLock before the view is refreshed, so
                        // the redraw sees the new lines. The update thread redraws the view on its
                        // next pass.
                        _itemCache.UpdateRange(args.UpdateData, args.Session);
                        _immediateListUpdate = true;
                        // Resetting the counter postpones the timed refresh that would follow, because
                        // the view is redrawn on the next pass.
                        _updateCount = 0;
                    }
                }
            }
        }

        #endregion

        #region Thread Management

        /// <summary>
        /// Starts the thread, that handles transfers from cache to DataGridView
        /// </summary>
        private void StartUpdateCacheThread()
        {
            // The section shows a loading text until the first refresh replaces it with a row
            // range.
            _filterManager.Section = StringResources.FilterLoadingData;
            _updateCacheThread = new ThreadContext();
            _updateCacheThread.Thread = new Thread(UpdateCacheThread);
            // The worker copies the caller's cultures so that strings and numbers it formats match
            // the UI thread.
            _updateCacheThread.Thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            _updateCacheThread.Thread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // As a background thread it does not keep the process alive if the loop has not ended
            // yet.
            _updateCacheThread.Thread.IsBackground = true;
            _updateCacheThread.Thread.Start(_updateCacheThread);
        }

        private void CloseThreads()
        {
            CloseLinesThread();
        }

        private void CloseLinesThread()
        {
            // Cancelling sets a flag that the loop checks once per pass, so the thread may still
            // complete one more pass, including one Invoke, after Close returns.
            if (_updateCacheThread != null && !_updateCacheThread.IsCancelled)
            {
                _updateCacheThread.IsCancelled = true;
                _updateCacheThread.Thread = null;
                _updateCacheThread = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Helper class for transferring information to threads.
    /// </summary>
    public class ThreadContext
    {
      public Thread Thread;               // The script running the thread
      public object o;                    // The parameter given to the thread when created.
      public ServerId ServerId;           // The serverId of the server the thread is mornitoring  
      public bool IsCancelled;            // Tell the thread to end
      public bool HasEnded;               // Status from thread that it has ended.

      public ThreadContext()
      {
        IsCancelled = false;
        HasEnded = false;
      }
    }

    /// <summary>
    /// Helper class for transferring information to threads.
    /// </summary>
    public class SessionThreadContext<TItem, I> where TItem : ObservableItem
    {
        public Thread Thread;                       // The script running the thread
        public FetchSession<TItem, I> Session;      // Thread parameter
        public ServerId ServerId;                   // The serverId of the server the thread is mornitoring  
        public bool IsCancelled;                    // Tell the thread to end
        public bool HasEnded;                       // Status from thread that it has ended.

        public SessionThreadContext()
        {
            IsCancelled = false;
            HasEnded = false;
        }
    }
}
