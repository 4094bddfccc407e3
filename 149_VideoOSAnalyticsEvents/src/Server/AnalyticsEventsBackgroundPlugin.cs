/*
 * Runs inside the Event Server service as a TCP listener for analytics events. Init registers
 * configuration-change receivers, builds the settings and alarm managers, then loads event items
 * and general settings; the general settings decide whether the listener starts or stops.
 * StartServer stops any running thread and launches Run, which binds IPv4 and/or IPv6 sockets on
 * the configured port and loops, keeping one pending BeginAccept per socket. AcceptSession clears
 * that socket's pending flag, signals _reAccept so the loop posts the next accept, and hands the
 * connection to an AlarmSession. StopServer sets _stopNow and signals _reAccept so the loop exits
 * and closes its sockets.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Background;
using VideoOS.Analytics.Events.Admin;
using VideoOS.Analytics.Events.Settings;

namespace VideoOS.Analytics.Events.Server
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// BackgroundPlugin example
    /// </summary>
    public class AnalyticsEventsBackgroundPlugin : BackgroundPlugin
    {
        /// <summary>
        /// The Id of this Background Plugin
        /// </summary>
        internal static Guid PluginId = new Guid("D0A12FD1-54A6-42D9-8CFA-DAF56008D82C");
        /// <summary>
        /// Listener thread running Run; null while stopped, which StopServer and CreateThread test
        /// before acting.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Volatile because StopServer writes it on one thread and the accept loop reads it on the
        /// listener thread.
        /// </summary>
        private volatile bool _stopNow = false;
        /// <summary>
        /// Wakes the accept loop; set by AcceptSession after each connection and by StopServer,
        /// reset at the top of every loop pass.
        /// </summary>
        private ManualResetEvent _reAccept = new ManualResetEvent(false);
        /// <summary>
        /// True while a BeginAccept is outstanding on that socket, so the loop never posts a second
        /// one; AcceptSession clears it.
        /// </summary>
        private volatile bool _ipv4Accepted = false;
        private volatile bool _ipv6Accepted = false;
        private ServerSettingsManager _serverSettingsManager;
        /// <summary>
        /// Built once from the settings manager and passed to every AlarmSession.
        /// </summary>
        private AlarmManager _alarmManager;

        /// <summary>
        /// Initialize method
        /// </summary>
        public override void Init()
        {
            // EnableConfigurationChangedService should be enabled if you need to server config change messages.
            EnvironmentManager.Instance.EnableConfigurationChangedService = true;

            // Register receivers
            EnvironmentManager.Instance.RegisterReceiver(PluginConfigChangedHandler, new MessageIdFilter(MessageId.Server.ConfigurationChangedIndication));
            // System-wide changes only refresh the device cache; plugin item changes are routed by
            // kind in PluginConfigChangedHandler.
            EnvironmentManager.Instance.RegisterReceiver(SystemConfigChangedHandler, new MessageIdFilter(MessageId.System.SystemConfigurationChangedIndication));

            // The null checks keep the existing managers if Init runs again.
            if (_serverSettingsManager == null)
                _serverSettingsManager = new ServerSettingsManager(EnvironmentManager.Instance.MasterSite.ServerId.ServerType);

            if (_alarmManager == null)
                _alarmManager = new AlarmManager(_serverSettingsManager);

            // Events load before general settings, so the event list is in place before
            // LoadOptionsDialogSettings can start the listener.
            LoadAnalyticsEvents();
            LoadOptionsDialogSettings();
        }

        /// <summary>
        /// Cleanup.
        /// </summary>
        public override void Close()
        {
            // Stop the listening thread before shutting down;
            // its endless accept loop would otherwise keep the application from exiting
            StopServer();
        }

        /// <summary>
        /// Gets a unique ID for the service
        /// </summary>
        public override Guid Id
        {
            get { return PluginId; }
        }

        /// <summary>
        /// Gets the name that will be displayed in the Server user interface.
        /// </summary>
        public override string Name
        {
            get { return "Analytics Events"; }
        }

        /// <summary>
        /// Should only run in the service environment
        /// </summary>
        public override List<EnvironmentType> TargetEnvironments
        {
            get
            {
                return new List<EnvironmentType>()
                           {
                               EnvironmentType.Service
                           };
            }
        }

        /// <summary>
        /// Reloads only the part of the configuration whose item kind changed; messages with no
        /// related FQID or another kind are ignored.
        /// </summary>
        private object PluginConfigChangedHandler(Message message, FQID dest, FQID sender)
        {
            if (message.RelatedFQID != null)
            {
                if (message.RelatedFQID.Kind == AnalyticsEventItemManager.ItemKind)
                {
                    LoadAnalyticsEvents();
                }
                else if (message.RelatedFQID.Kind == AnalyticsEventOptionsDialogPlugin.ItemKind)
                {
                    // The configuration cache is refreshed first so GetItemConfiguration in
                    // LoadOptionsDialogSettings reads the new values.
                    Configuration.Instance.RefreshConfiguration(AnaltyicsEventsDefinition.PluginId);
                    LoadOptionsDialogSettings();
                }
            }
            return null;
        }

        private object SystemConfigChangedHandler(Message message, FQID dest, FQID sender)
        {
            // refresh device cache at every system item change
            _serverSettingsManager.RefreshDevices();
            return null;
        }

        private void StartServer()
        {
            // Stopping first makes a port change rebind: the old thread is joined and _thread is
            // cleared, so CreateThread creates a new one.
            StopServer();
            EnvironmentManager.Instance.Log(false, Name, "Service starting on port " + _serverSettingsManager.Port, null);
            CreateThread();
        }

        private void StopServer()
        {
            if (_thread != null)
            {
                EnvironmentManager.Instance.Log(false, Name, "Service stopping.", null);
                // _stopNow must be true before _reAccept is set; otherwise the woken loop could
                // see false and wait again.
                _stopNow = true;
                _reAccept.Set();
                // Join gives the loop up to 15000 ms to notice the flag, close its sockets and
                // return; Abort is the fallback, which Run catches and logs.
                if(_thread.IsAlive)
                {
                    // Waits for current thread task (Accept) to finish
                    bool joined = _thread.Join(15000);
                    if (!joined)
                    {
                        // Kills current thread when it did not stop in time
                        _thread.Abort();
                        EnvironmentManager.Instance.Log(true, Name, "Could not stop current thread nicely - thread aborted", null);
                    }
                }
                _thread = null;
            }
        }

        private void LoadOptionsDialogSettings()
        {
            IGeneralSettings generalSettings = null;
            Item item = Configuration.Instance.GetItemConfiguration(AnaltyicsEventsDefinition.PluginId, AnalyticsEventOptionsDialogPlugin.ItemKind, AnalyticsEventOptionsDialogPlugin.ItemKind);
            if (item != null)
                generalSettings = new GeneralSettingsItem(item);

            if (generalSettings != null)
            {
                bool startServer = false;
                // Start only when settings were never loaded, the port changed, or the manager
                // reports disabled, and the new settings enable the service. Example: enabled with
                // port 9090 changing to 9091 calls StartServer, which stops the old thread and
                // binds 9091; same port while already enabled leaves the listener running.
                if (!_serverSettingsManager.GeneralSettingsLoaded || generalSettings.Port != _serverSettingsManager.Port || !_serverSettingsManager.Enabled)
                {
                    if (generalSettings.ServiceEnabled)
                        startServer = true;
                }
                // The comparison above reads the manager's previous port, so it must run before
                // this update.
                _serverSettingsManager.UpdateGeneralSettings(generalSettings);
                if (startServer)
                {
                    StartServer();
                }
                else if (!generalSettings.ServiceEnabled)
                {
                    // Disabling stops the thread; StopServer does nothing when no thread exists.
                    StopServer(); 
                }
            }
        }

        private void LoadAnalyticsEvents()
        {
            // ClearItemCache runs before GetItems so the read follows the change that triggered
            // this reload.
            AnalyticsEventItemManager.Instance.ClearItemCache();
            List<Item> items = AnalyticsEventItemManager.Instance.GetItems();
            _serverSettingsManager.UpdateAnalyticsEvents(items);
        }

        private void CreateThread()
        {
            // A previous StopServer left _stopNow true, and the new loop would exit at once
            // without this reset.
            _stopNow = false;
            if (_thread == null)
            {
                _thread = new Thread(new ThreadStart(Run));
                _thread.Name = Name;
                _thread.Start();
            }
        }

        private void Run()
        {
            try
            {
                // The host's addresses decide which families to listen on; a host with only IPv4
                // addresses gets no IPv6 socket.
                IPAddress[] ipaddresses = Dns.GetHostEntry(Environment.MachineName).AddressList;
                bool ipv4Listen = false;
                bool ipv6Listen = false;
                foreach (var ipaddress in ipaddresses)
                {
                    if (ipaddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                        ipv6Listen = true;
                    else if (ipaddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        ipv4Listen = true;
                }
                // for the case that IP is not configured yet
                if (!ipv4Listen && !ipv6Listen)
                    ipv4Listen = true;

                System.Net.Sockets.Socket ipv4Socket = null;
                System.Net.Sockets.Socket ipv6Socket = null;

                // Cleared so the first loop pass posts an accept on every bound socket.
                _ipv4Accepted = false;
                _ipv6Accepted = false;
                // Valid TCP ports are 1 to 65535; any other value is logged and the thread ends
                // without listening.
                if (_serverSettingsManager.Port > 0 && _serverSettingsManager.Port < 65536)
                {
                    #region Setup sockets
                    // Each family binds in its own try, so a failure on one, such as the port
                    // being in use, leaves the other listening.
                    try
                    {
                        if (ipv4Listen)
                        {
                            ipv4Socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                            ipv4Socket.Bind(new IPEndPoint(IPAddress.Any, _serverSettingsManager.Port));
                            // Up to 10 connections may queue before being accepted.
                            ipv4Socket.Listen(10);
                        }
                    }
                    catch (System.Net.Sockets.SocketException)
                    {
                        ipv4Socket = null;
                        EnvironmentManager.Instance.Log(true, Name, "Failed to listen IPv4 on socket.", null);
                    }

                    try
                    {
                        if (ipv6Listen)
                        {
                            ipv6Socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetworkV6, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                            ipv6Socket.Bind(new IPEndPoint(IPAddress.IPv6Any, _serverSettingsManager.Port));
                            ipv6Socket.Listen(10);
                        }
                    }
                    catch (System.Net.Sockets.SocketException)
                    {
                        ipv6Socket = null;
                        EnvironmentManager.Instance.Log(true, Name, "Failed to listen IPv6 on socket.", null);
                    }
                    #endregion

                    // If neither socket bound, Run returns and the thread ends; _thread stays
                    // non-null until StopServer clears it.
                    if(ipv4Socket != null || ipv6Socket != null)
                    {
                        // Endless accept loop
                        while (!_stopNow)
                        {
                            // Resetting before posting accepts means a Set from a callback that
                            // completes during this pass is kept, so WaitOne returns at once.
                            _reAccept.Reset();

                            if (ipv4Socket != null && !_ipv4Accepted)
                            {
                                // The flag is set before BeginAccept because the callback may run
                                // and clear it before BeginAccept returns.
                                _ipv4Accepted = true;
                                ipv4Socket.BeginAccept(AcceptSession, ipv4Socket);
                            }

                            if (ipv6Socket != null && !_ipv6Accepted)
                            {
                                _ipv6Accepted = true;
                                ipv6Socket.BeginAccept(AcceptSession, ipv6Socket);
                            }

                            // Blocks until an accept completes or StopServer signals.
                            _reAccept.WaitOne();
                        }

                        // Closing the listening sockets ends pending accepts; their EndAccept
                        // throws ObjectDisposedException, which AcceptSession ignores.
                        if (ipv4Socket != null)
                            ipv4Socket.Close();
                        if (ipv6Socket != null)
                            ipv6Socket.Close();
                    }
                }
                else
                {
                    EnvironmentManager.Instance.Log(false, Name, "Server stopped, invalid port", null);
                }
            }
            catch (ThreadAbortException)
            {
                EnvironmentManager.Instance.Log(false, Name, "Current thread aborted", null);
            }
        }

        /// <summary>
        /// Runs as the completion callback of each accept; the listening socket's address family
        /// picks which pending flag to clear.
        /// </summary>
        private void AcceptSession(IAsyncResult ar)
        {
            try
            {
                System.Net.Sockets.Socket s = ar.AsyncState as System.Net.Sockets.Socket;
                if(s != null)
                {
                    System.Net.Sockets.Socket sock = s.EndAccept(ar);
                    
                    if (s.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        _ipv4Accepted = false;
                    else if (s.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                        _ipv6Accepted = false;
                    // Signalled before the session starts, so the loop posts the next accept
                    // without waiting for this session.
                    _reAccept.Set();

                    AlarmSession session = new AlarmSession(sock, _alarmManager);
                    session.Start();
                }
            }
            catch (ObjectDisposedException) 
            {
                // Do nothing as this is the expected exception when shutting down the socket.
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, Name, "Failed to accept session: " + ex.Message, null);
            }
        }
    }
}
