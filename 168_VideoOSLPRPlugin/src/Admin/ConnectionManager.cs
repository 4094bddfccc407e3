using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.LPR.Common.WCF.DataContracts;
using System.Windows.Forms;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.LPR.Plugin.WebService;
using System.Timers;

namespace VideoOS.LPR.Plugin.Admin
{
    /// <summary>
    /// The plugin used to monitor the LPR cluster
    /// </summary>
    public class ConnectionManager : BackgroundPlugin, IDisposable
    {
        

        private readonly PluginCommandClientManager _clientManager;
        /// <summary>
        /// Written by Init and Close, read on timer and pool threads.
        /// </summary>
        private volatile Boolean _running = false;


        /// <summary>
        /// Fired when connection to the event server has changed
        /// </summary>
        public event EventHandler ConnectionChangedEvent;

        private bool _connected = false;

        /// <summary>
        /// Sets or gets if the computer is connected to the event server.
        /// </summary>
        public bool IsConnected
        {
            get { return _connected; }
            set
            {
                if (_connected != value)
                {
                    _connected = value;
                    // Raised on the thread that changed the value, such as a timer or pool thread,
                    // so handlers that touch UI must marshal.
                    OnConnectedChanged();
                    if (!_connected)
                    {
                        // Polling restarts only when the connection goes from connected to lost; a
                        // successful check does not re-arm the timer.
                        _timer.Start();
                        EnvironmentManager.Instance.Log(false, "LPR.ConnectionManager", "Connection to event server lost");
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(false, "LPR.ConnectionManager", "Connection to event server reestablished");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the id of this plugin (a fixed GUID).
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("575F1D7A-DF8B-4E2A-A6DF-52D342510B43"); }
        }

        /// <summary>
        /// Name of this plugin when displayed in configuration
        /// </summary>
        public override string Name
        {
            get { return "LPR Connection Manager"; }
        }

        /// <summary>
        /// The environments this plugin runs in.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<EnvironmentType> TargetEnvironments
        {
            get { return new List<EnvironmentType> {EnvironmentType.Service, EnvironmentType.Administration}; }
        }

        /// <summary>
        /// Constructor of the plugin.
        /// </summary>
        /// <param name="clientManager"></param>
        public ConnectionManager(PluginCommandClientManager clientManager)
        {
            _clientManager = clientManager;
        }

        /// <summary>
        /// Called when the plugin is initially opened
        /// </summary>
        public override void Init()
        {
            _running = true;
            // The first check runs at once on a pool thread so Init does not wait on the WCF call;
            // later checks come from the timer.
            ThreadPool.QueueUserWorkItem(obj => OnTimerElapsed(null, null));
            _timer.Elapsed += OnTimerElapsed;
        }

        /// <summary>
        /// Called when the plugin is closed.
        /// </summary>
        public override void Close()
        {
            _running = false;
            _timer.Elapsed -= OnTimerElapsed;
            _timer.Stop();
        }

        /// <summary>
        /// AutoReset is off, so each Start gives one check; a failed check re-arms it, so checks
        /// run 5 seconds after the previous one ends and never overlap.
        /// </summary>
        private readonly System.Timers.Timer _timer = new System.Timers.Timer(5000){AutoReset = false};

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Pool threads are reused, and a thread name can be set only once, so it is set only
            // while unnamed.
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "LPR Connection Manager";
            }
            try
            {
                var client = _clientManager.GetClient();
                var parameter = new GetVersionParams() { ManagementServerId = EnvironmentManager.Instance.CurrentSite.ServerId.Id };
                client.CallWithRetry((wcfClient, token) => wcfClient.GetVersion(token, Guid.Empty, parameter));

                IsConnected = true;

            }
            catch (ServiceFaultException)
            {
                // Checking _running keeps a check that fails after Close from re-arming the timer.
                // Only a ServiceFaultException leads to another attempt.
                if (_running)
                {
                    _timer.Start();
                }
            }
        }

        private void OnConnectedChanged()
        {
            if (ConnectionChangedEvent != null)
            {
                ConnectionChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
        }
    }
}
