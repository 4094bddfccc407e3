/*
 * Keeps one shared client-side session with the central server and feeds the registered panels
 * with its status. A background thread started by BackgroundLogin logs in while panels are
 * registered and tears the session down about ten seconds after the last one goes. Once the server
 * is up, a repeating timer drives a poll cycle: LoopDoneHandler sends a status request carrying
 * the newest stamp seen, and statusContentHandler hands the reply to the panels, applies config
 * updates and restarts the timer. The StatusRequestInProgress flag lets only one request be
 * outstanding at a time. Server up and down events switch the panels between active and inactive.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using System.Collections.Generic;

using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Config;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Panels;
using VideoOS.Central.ClientControl.Panels.NavigationTree;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;

namespace VideoOS.Central.ClientControl.Manager
{
    /// <summary>
    /// The <c>DataManager</c> class is a singleton for managing shared data
    /// between all <c>ICentralPanel</c>'s and ClientControl itself.
    /// 
    /// <seealso cref="VideoOS.Central.ClientControl.Panels.ICentralPanel">ICentralPanel</seealso>.
    /// </summary>
    public class DataManager : IDisposable
    {
        #region Public properties and variables

        /// <summary>
        /// Only reset to zero in Cleanup.
        /// </summary>
        private int pendingAlarms = 0;

        private long lastUpdate = 0;  // The stamp of the newest information retrieved from the server.
        internal VideoOS.Central.ClientControl.Util.Progress Progress = null;

        #endregion

        #region Internal variables

        private static DataManager _instance;
        /// <summary>
        /// Shared with the environment container; the constructor takes it from there rather than
        /// creating its own.
        /// </summary>
        public ServerData serverData;                       // the datamodule for this and global connection
        /// <summary>
        /// Drives the status poll: its LoopComplete event calls LoopDoneHandler, and each handler
        /// that wants another cycle calls startTask again.
        /// </summary>
        TimerTask timerTask = null;

        internal SharedGUIdata sharedGUIdata;
        internal ServerCommandThread serverCommandThread;   // Thread object for communicating with the server

        EnvContainer env;

        #endregion

        #region Private variables
        /// <summary>
        /// Settings used by the background session thread for every login attempt; replaced
        /// whenever BackgroundLogin is set.
        /// </summary>
        LoginSettings backGroundLoginSettings = null;
        /// <summary>
        /// True while the session thread is alive; ServerDownHandler only deactivates panels and
        /// logs out while it is set.
        /// </summary>
        private bool threadRunning = false;
        /// <summary>
        /// Set by ApplicationExit to end the session thread loop, and cleared again when
        /// BackgroundLogin starts a new thread.
        /// </summary>
        private bool shutdown = false;
        /// <summary>
        /// True between ServerUpHandler and ServerDownHandler; newly registered panels copy it as
        /// their Active state.
        /// </summary>
        private bool serverSessionActive = false;
        Thread loginThread;

        private long lastLoginTry = 0;
        /// <summary>
        /// In DateTime ticks of 100 ns: 10 * 10000 * 1000 = 100,000,000 ticks, which is 10 seconds.
        /// </summary>
        private long TimeBetweenLogins = 10 * 10000 * 1000; // 10 sec between each login attempt.

        private List<ICentralPanel> panels = new List<ICentralPanel>();

        /// <summary>
        /// These flags are recomputed by RecheckActivePanels on every register or unregister and
        /// decide which server requests are worth making.
        /// </summary>
        bool MapPanelActive = false;
        bool AlarmPanelActive = false;
        bool InfoPanelActive = false;
        bool NavigationPanelActive = false;
        bool AnyActivePanels = false;
        /// <summary>
        /// Set when a server tree reload was wanted but could not run yet, so a later status reply
        /// retries it even if that reply does not flag the hierarchy.
        /// </summary>
        bool DelayLoadServerHiarchy = false;

        /// <summary>
        /// Tick time after which the session thread may tear down an idle session; 0 means no
        /// deadline is armed yet.
        /// </summary>
        long TearDownDelay = 0;
        /// <summary>
        /// Guards against sending a second status request before the previous reply, or a roles
        /// reply, has been handled.
        /// </summary>
        bool StatusRequestInProgress = false;
        #endregion
        #region Constructor

        /// <summary>
        /// DataManager Constructor
        /// </summary>
        public DataManager()
        {
            env = EnvContainer.Instance;
            // The argument is the loop interval; other handlers change Interval later (50 on
            // server up, 200 or 1000 after each reply, 3000 on cleanup).
            timerTask = new TimerTask(500);
            timerTask.LoopComplete += new TimerTask.LoopCompleteHandler(this.LoopDoneHandler);

            serverCommandThread = env.serverCommandThread; 
            sharedGUIdata = env.sharedGUIdata;

            serverData = env.serverData;
            // Called after the shared references are taken so the command thread is wired to the
            // same environment objects.
            serverCommandThread.setEnvironment();

            env.serverDownEvent += new EnvContainer.ServerDownDelegate(this.ServerDownHandler);
            env.serverUpEvent += new EnvContainer.ServerUpDelegate(this.ServerUpHandler);

            sharedGUIdata.currentMapChangedEvent += new SharedGUIdata.currentMapChangedDelegate(this.currentMapChangedHandler);
            serverData.serverLostEvent += new ServerData.ServerLostDelegate(this.ServerLostHandler);
            serverData.ActiveRolesEvent += new EventHandler(this.ActiveRoleHandler);

            // Server exceptions are treated like a lost server, so both end in ServerDownHandler.
            env.serverExceptionEvent += new EnvContainer.ServerExceptionDelegate(this.ServerLostHandler);
            serverCommandThread.statusContentResponseEvent += new ServerCommandThread.statusContentResponseDelegate(this.statusContentHandler);
        }
        #endregion

        #region Panel Management
        //------------------------------------------------------------------------------
        /// <summary>
        /// Register the specified <c>ICentralPanel</c>.
        /// </summary>
        /// <param name="panel">The <c>ICentralPanel</c> that should be registered.</param>
        //------------------------------------------------------------------------------
        public void RegisterPanel(ICentralPanel panel)
        {
            lock (panels)
            {
                panels.Add(panel);
                // Recomputing before activation makes the panel's type count toward the request
                // decisions before the next poll cycle.
                RecheckActivePanels();
                panel.SetBaseReferences(EnvContainer.Instance);
                // A panel registered while the session is up becomes active at once; otherwise
                // ServerUpHandler activates it later.
                panel.Active = serverSessionActive;
            }
        }
        //------------------------------------------------------------------------------
        /// <summary>
        /// UnRegister the specified <c>ICentralPanel</c>.
        /// </summary>
        /// <param name="panel">The <c>ICentralPanel</c> that should be un-registered.</param>
        //------------------------------------------------------------------------------
        public void UnRegisterPanel(ICentralPanel panel)
        {
            lock (panels)
            {
                // The panel is deactivated and detached before removal so it stops reacting to
                // status while leaving the list.
                panel.Active = false;
                panel.ClearBaseReferences();
                foreach (ICentralPanel p in panels)
                    if (p == panel)
                    {
                        panels.Remove(panel);
                        break;
                    }
                RecheckActivePanels();
            }
            GC.Collect();
        }
        /// <summary>
        /// Compares exact runtime types, so a subclass of one of these controls does not set its
        /// flag.
        /// </summary>
        private void RecheckActivePanels()
        {
            MapPanelActive = false;
            NavigationPanelActive = false;
            InfoPanelActive = false;
            AlarmPanelActive = false;

            lock (panels)
            {
                foreach (ICentralPanel p in panels)
                {
                    if (p.GetType() == typeof(MapDisplayControl))
                        MapPanelActive = true;
                    if (p.GetType() == typeof(NavigationTreeControl))
                        NavigationPanelActive = true;
                    if (p.GetType() == typeof(InfoPanelControl))
                        InfoPanelActive = true;
                    if (p.GetType() == typeof(AlarmOverviewControl))
                        AlarmPanelActive = true;
                }
            }
            AnyActivePanels = panels.Count != 0;
            // Registering or unregistering while panels remain pushes the teardown deadline 10
            // seconds into the future.
            if (AnyActivePanels)
                TearDownDelay = DateTime.Now.Ticks + 10 * 10000 * 1000; // Add some delay from all panels closed to tear down connection.
        }
#endregion
        #region Handle when certin events are received.

        //------------------------------------------------------------------------------
        /// <summary>
        /// currentMapChanged Event
        /// </summary>
        /// <param name="MapId">Specify the Map Identifier</param>
        //------------------------------------------------------------------------------
        public void currentMapChangedHandler(string MapId)
        {
            // The map drawing arrives later inside a status reply as a MapDrawResponse and is
            // routed in statusContentHandler to the map panel showing that map id.
            if (MapPanelActive)
            {
                serverCommandThread.getMapDraw(MapId);
            }
        }
        #endregion

        #region Server login / logout handling

        /// <summary>
        /// Setting this starts the session thread only if none is running; otherwise the running
        /// thread simply picks up the new settings.
        /// </summary>
        public LoginSettings BackgroundLogin
        {
            set
            {
                backGroundLoginSettings = value;
                if (!threadRunning)
                {
                    threadRunning = true;
                    shutdown = false;
                    loginThread = new Thread(new ThreadStart(this.CentralServerSessionThreadRun));
                    loginThread.Start();
                }
                // Resetting the last attempt time makes the thread try to log in on its next pass
                // instead of waiting out the 10 second gap.
                lastLoginTry = 0;
            }
        }

        //------------------------------------------------------------------------------
        private void CentralServerSessionThreadRun()
        {
            while (!shutdown)
            {
                if (AnyActivePanels && serverSessionActive == false)
                {
                    DateTime Now = DateTime.Now;
                    if (Now.Ticks > lastLoginTry + TimeBetweenLogins)
                    {
                        // The attempt time is recorded before connecting, so a failed attempt also
                        // waits the full 10 seconds before the next try.
                        lastLoginTry = DateTime.Now.Ticks;
                        try
                        {
                            TryToConnectToServer(backGroundLoginSettings);
                            // A successful connect disarms any pending teardown deadline.
                            TearDownDelay = 0;
                        }
                        catch (Exception)
                        {}
                    }
                }
                if (!AnyActivePanels && serverSessionActive == true)
                {
                    if (TearDownDelay == 0)
                    {
                        TearDownDelay = DateTime.Now.Ticks + 10 * 10000 * 1000;
                    }
                    else if (TearDownDelay < DateTime.Now.Ticks)
                    {
                        TearDownDelay = 0;
                        ServerTearDown();
                    }
                }
                Thread.Sleep(1000); // 1 second between checks thread runs
            }
            loginThread = null;
            threadRunning = false;
        }
        /// <summary>
        /// Connects, checks that the server version matches on major, minor and build, then asks
        /// for the user's roles. The roles reply comes through ActiveRolesEvent to
        /// ActiveRoleHandler. Any failure is rethrown to the caller; the session thread ignores it
        /// and retries later.
        /// </summary>
        public void TryToConnectToServer(LoginSettings loginSettings)
        {
            // Stored first so TryToReConnectToServer can later reuse the same settings.
            ServerData.getInstance().LoginSettings = loginSettings;

            ConnectionPoint cp = new ConnectionPoint();
            try
            {
                ServerData.getInstance().cmd = cp.Connect(loginSettings, "Client");
                string connectedVersion = null;

                // Up to three reads. retries-- tests 3, 2, then 1, so after the third failure
                // retries is 0 and the exception is rethrown. A success sets retries to 0 and ends
                // the loop.
                int retries = 3;
                while (retries-- > 0)
                {
                    try
                    {
                        connectedVersion = (string)ServerData.getInstance().cmd.getObject(typeof(string), 3);
                        retries = 0;
                    }
                    catch (Exception e)
                    {
                        if (retries == 0)
                            throw e;
                    }
                }

                string currentVersion = "3.7.0.0";
                if (connectedVersion != null && currentVersion != null)
                {
                    string[] CV = connectedVersion.Split('.');
                    string[] TV = currentVersion.Split('.');
                    if (CV.Length < 4 || TV.Length < 4
                        || CV[0] != TV[0] || CV[1] != TV[1] || CV[2] != TV[2]) // check Major, Minor and Build
                    {
                        string s = string.Format(Resources.Strings.INVALIDVERSION, connectedVersion, currentVersion);
                        throw new Exception(s);
                    }
                }

                // Both flags are cleared because LoopDoneHandler returns early while either is
                // set, which would stop the poll cycle.
                EnvContainer.Instance.ExitApplication = false;
                EnvContainer.Instance.LogoutApplication = false;

                serverCommandThread.Flush();


                // The reply raises ActiveRolesEvent, which continues the login in
                // ActiveRoleHandler.
                serverData.RequestActiveUserRoles();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reconnects with the last stored login settings. If Connect throws, the assignment does
        /// not happen, so cmd keeps its previous value and no error reaches the caller.
        /// </summary>
        public void TryToReConnectToServer()
        {
            ConnectionPoint cp = new ConnectionPoint();
            try
            {
                ServerData.getInstance().cmd = cp.Connect(ServerData.getInstance().LoginSettings, "Client");
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region serverCommandThread handler functions

        public void ActiveRoleHandler(Object sender, EventArgs e)
        {
            // Clearing the flag before signalling server up lets the first poll cycle send a
            // status request.
            StatusRequestInProgress = false;
            EnvContainer.Instance.ServerUp();
        }

        #endregion

        #region LoopDone
        //------------------------------------------------------------------------------
        /// <summary>
        /// timerTask LoopDoneHandler
        /// This function will be called at each cycle.
        /// It build list with Id's of currently visible maps, which will be used by next call to Server.GetStatus
        /// This function is also responsible for feeding the Environment and serverCommandThread with new Endpoint.
        /// </summary>
        /// <param name="p1">Source from where this event was called.</param>
        /// <param name="p2">Contains the incoming messages</param>
        //------------------------------------------------------------------------------
        public void LoopDoneHandler(object p1, string p2)
        {
            if (EnvContainer.Instance.ExitApplication)
                return;
            if (EnvContainer.Instance.LogoutApplication)
                return;
            
            if (timerTask == null || serverCommandThread == null)
                return;

            if (StatusRequestInProgress || serverCommandThread.Busy)
            {
                // Currently waiting for getStatus response, so try again later
                timerTask.startTask("ServerStatusTimer-busy1");
                return;
            }
            ArrayList tmpCurrentMapIdList = new ArrayList();
            bool allHandlesCreated = true;
            lock (panels)
            {
                foreach (ICentralPanel p in panels)
                {
                    if (p is MapDisplayControl)
                    {
                        tmpCurrentMapIdList.Add(((MapDisplayControl)p).CurrentMapId);
                    }
                    // The cast assumes every registered panel is a UserControl; a panel without a
                    // handle cannot yet take status updates on its window.
                    allHandlesCreated &= ((UserControl)p).IsHandleCreated;
                }
            }
            if (!allHandlesCreated)
            {
                // Not all panels have created their handle yet, so try again later
                timerTask.startTask("ServerStatusTimer-busy2");
                return;
            }
            string[] currentMaps = new string[tmpCurrentMapIdList.Count];
            for (int i = 0; i < tmpCurrentMapIdList.Count; i++)
            {
                currentMaps[i] = (string)tmpCurrentMapIdList[i];
            }
            // keep a copy of the list of currently visible MapId's for use by Alarmlist
            sharedGUIdata.CurrentMapIdList = tmpCurrentMapIdList;

            // lastUpdate is the stamp of the previous reply, so the server can send only what
            // changed since then; 0 asks for everything.
            serverCommandThread.getStatusContent(lastUpdate, sharedGUIdata.ActiveBaseInfoId, sharedGUIdata.ActiveServerInfoId, currentMaps);
            StatusRequestInProgress = true;
            
        }
        //------------------------------------------------------------------------------
        /// <summary>
        /// StatusContentHandler
        /// </summary>
        /// <param name="scr">Contains the server status response</param>
        //------------------------------------------------------------------------------
        public bool statusContentHandler(StatusContentResponse scr)
        {
            StatusRequestInProgress = false;
            if (scr == null)
            {
                if (timerTask != null)
                    timerTask.startTask("ServerStatusTimer-Invalid-Response1");
                return false;
            }
            lock (panels)
            {
                foreach (ICentralPanel p in panels)
                {
                    if (((UserControl)p).IsHandleCreated)
                        p.statusContentHandler(scr);
                }
            }
            // The server tree is reloaded when the reply flags the hierarchy, when no tree has
            // been loaded yet, or when an earlier reload was deferred. It only runs when a
            // navigation or alarm panel can use it and no tree update is already running.
            if (scr.serverHiarchy || serverData.baseInfoServerTable == null || DelayLoadServerHiarchy)
            {
                if (NavigationPanelActive || AlarmPanelActive)
                {
                    if (!sharedGUIdata.ServerTreeUpdateInProgress)
                    {
                        serverData.requestNewServerTree();
                        // Forcing host lets the following block also request a new SSI whenever
                        // the tree is reloaded and a navigation panel is present.
                        scr.host = true;
                        DelayLoadServerHiarchy = false;
                    }
                    else
                        DelayLoadServerHiarchy = true;
                }
                else
                    DelayLoadServerHiarchy = true;
            }
            if (scr.host && NavigationPanelActive)
            {
                serverData.requestNewSSI();
            }
            if (scr.plugInChanged)
            {
                serverData.loadPluginItems();
            }
            if (scr.objectsToUpdate != null && scr.objectsToUpdate.Count>0)
            {
                for (int i = 0; i < scr.objectsToUpdate.Count; i++)
                {
                    object o = scr.objectsToUpdate[i];
                    // Each object is matched by exact runtime type, so an instance of a subclass
                    // of these types is not applied.
                    if (o.GetType() == typeof(ConfigFolders))
                    {
                        serverData.ConfigFolders = (ConfigFolders)o;
                    }

                    if (o.GetType() == typeof(PriorityDefinition))
                    {
                        sharedGUIdata.PriorityDefinition = (PriorityDefinition)o;
                    }
                    if (o.GetType() == typeof(ConfigAlarmDisabled))
                    {
                        sharedGUIdata.ConfigAlarmDisabled = ((ConfigAlarmDisabled)o).DisabledAlarmDefinitions;
                    }
                    if (o.GetType() == typeof(MapDrawResponse))
                    {
                        lock (panels)
                        {
                            foreach (ICentralPanel p in panels)
                            {
                                // to make sure "other" panels don't get exceptions we'll check the type.
                                if (p is MapDisplayControl)
                                {
                                    MapDisplayControl mdc = p as MapDisplayControl;
                                    MapDrawResponse mdr = o as MapDrawResponse;

                                    // A drawing is applied only to map panels currently showing
                                    // that map, so a reply for a map the user has left is dropped.
                                    if (mdc.CurrentMapId == mdr.mapInfo.id)
                                        mdc.mapDrawServerAndHandler(mdr);
                                }
                            }
                        }
                    }
                }
            }

            // Saving the stamp makes the next request in LoopDoneHandler ask only for newer
            // changes.
            lastUpdate = scr.thisUpdate;

            if (timerTask != null)
                timerTask.startTask("ServerStatusTimer-wait1");

            if (scr.alarmsPending == 0)
                timerTask.Interval = 1000;
            else
                timerTask.Interval = 200;

            if (scr.info != null)
            {
                // The value is only copied when the key is present, so a reply without it keeps
                // the previous demo mode.
                string ido = (string)scr.info["DEMOMODE"];
                if (ido != null)
                {
                    sharedGUIdata.DemoMode = ido;
                }
            }
            return true;
        }
        //------------------------------------------------------------------------------
        #endregion

        #region ApplicationExit, ServerDown, ServerUp, Cleanup

        //------------------------------------------------------------------------------
        /// <summary>
        /// Application Exit handler
        /// </summary>
        //------------------------------------------------------------------------------
        public void ApplicationExit()
        {
            // The session thread sees this after its current one second sleep and exits its loop.
            shutdown = true;

            try
            {
                // An ObjectDisposedException during this call is ignored.
                env.ServerDown();
            }
            catch (ObjectDisposedException) {}
        }

        /// <summary>
        /// Starts a fresh session: the timer is set to 50 so the first poll follows almost at once,
        /// and lastUpdate is set to 0 so the first reply carries the full state. Server data and
        /// plugins are loaded before the timer starts. Then every registered panel is activated,
        /// except one whose handle does not exist yet when this runs on a background thread; that
        /// panel is activated once its handle is created.
        /// </summary>
        public void ServerUpHandler()
        {
            timerTask.Interval = 50; // Immidiately at first

            lastUpdate = 0;
            serverSessionActive = true;

            serverData.login();
            sharedGUIdata.DisplayName = serverData.getDisplayName();
            serverData.DemoModeString = "";

            serverData.roleList = null;
            serverData.ConfigAccess = serverData.isAllowed("config", null);

            serverData.loadPluginInfo();

            // Set up the initial PluginItems for access from application
            serverData.loadPluginItems();

            timerTask.startTask("ServerStatusTimer-ServerUp1");
            // ready to start things

            env.ServerDataReady(); // Make sure Database etc. is ready

            List<ICentralPanel> current;
            lock (panels)
            {
                // The panels are copied so they can be activated without holding the lock.
                current = new List<ICentralPanel>(panels);
            }
            foreach (ICentralPanel p in current)
            {
                // Servchange runs as a background thread, so a panel might not have been given a change to
                // create its handle yet; such a panel is activated once its handle is created
                Control c = (Control)p;
                if (Thread.CurrentThread.IsBackground && !c.IsHandleCreated)
                {
                    ICentralPanel pending = p;
                    EventHandler onCreated = null;
                    onCreated = delegate(object s, EventArgs a)
                    {
                        // The handler removes itself so it runs once. It then activates the panel
                        // only if the panel is still registered, using the session state at that
                        // moment.
                        c.HandleCreated -= onCreated;
                        lock (panels)
                        {
                            if (panels.Contains(pending))
                                pending.Active = serverSessionActive;
                        }
                    };
                    c.HandleCreated += onCreated;
                    // Checked again after subscribing, because the handle may have been created
                    // between the first check and the subscription. In that case the handler is
                    // removed and the panel is activated directly below.
                    if (!c.IsHandleCreated)
                        continue;
                    c.HandleCreated -= onCreated;
                }
                p.Active = true;
            }
        }

        public void ServerTearDown()
        {
            env.ServerDown();
        }

        public void ServerLostHandler(System.Reflection.MethodBase method, Exception e)
        {
            ServerDownHandler();
        }

        /// <summary>
        /// Always clears poll state and logs panels out. Deactivating panels and logging the user
        /// out on the server happen only while the session thread is running. Logout errors are
        /// ignored, and cmd is set to null so the next login starts a new connection.
        /// </summary>
        public void ServerDownHandler()
        {
            Cleanup();
            serverSessionActive = false;

            // Check to be sure a logout is needed .......
            if (threadRunning)
            {
                lock (panels)
                {
                    foreach (ICentralPanel p in panels)
                    {
                        p.Active = false;
                    }
                }
                if (ServerData.getInstance().cmd != null)
                {
                    try
                    {
                        ServerData.getInstance().cmd.userLogout();
                    }
                    catch (Exception) { }
                    ServerData.getInstance().cmd = null;
                }
            }
        }

        private void Cleanup()
        {
            pendingAlarms = 0;
            // The interval is set before the timer is closed, so a later startTask uses 3000
            // unless ServerUpHandler sets it again.
            timerTask.Interval = 3000; // 3 secs till next try
            timerTask.close();

            // Cleared so a reconnect is not blocked by a request that will never be answered.
            StatusRequestInProgress = false;

            lock (panels)
            {
                foreach (ICentralPanel p in panels)
                    p.Logout();
            }
            // Resetting the stamp makes the first request after reconnecting fetch the full state.
            lastUpdate = 0; // start new from scratch
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Both references are set to null, and LoopDoneHandler returns early when either is
            // null.
            if (timerTask != null)
            {
                timerTask.close();
                timerTask = null;
            }

            if (serverCommandThread != null)
            {
                serverCommandThread.ApplicationExitHandler();
                serverCommandThread = null;
            }
        } 
        #endregion

        #region Static methods to implement Singleton pattern
        /// <summary>
        /// Creates the DataManager on first access and returns that same object on every later
        /// call.
        /// </summary>
        public static DataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataManager();
                }

                return _instance;
            }
        }
        #endregion
    }
}
