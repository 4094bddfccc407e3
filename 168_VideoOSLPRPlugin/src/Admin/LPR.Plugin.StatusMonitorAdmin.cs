using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Background;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using Timer = System.Timers.Timer;

namespace VideoOS.LPR.Plugin.Admin
{
    /// <summary>
    /// A plugin class to get LPR Server status from Event Server
    /// </summary>
    public class StatusMonitorAdmin : BackgroundPlugin, IStatusMonitor, IDisposable
    {
        /// <summary>
        /// Fires when a status has been received for an LPR service.
        /// </summary>
        public event EventHandler<StatusReceivedEventArgs> StatusChangeEvent;

        private readonly Dictionary<Guid, GetStatusResp> _status = new Dictionary<Guid, GetStatusResp>();
        private readonly object _statusLock = new object();
        /// <summary>
        /// AutoReset is off so a poll never overlaps the next; OnTimerElapsed restarts the timer
        /// only when a round finishes, so polls are 5 seconds apart plus the time the calls take.
        /// </summary>
        private readonly Timer _timer = new Timer(5000) { AutoReset = false };
        private readonly PluginCommandClientManager _clientManager;
        private readonly IServiceMonitor _serviceMonitor;
        private volatile bool _running;

        /// <summary>
        /// The unique ID for this plugin.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("5496C905-A0DD-43CA-82ED-D1D131971A81"); }
        }

        /// <summary>
        /// The name of this plugin.
        /// </summary>
        public override string Name
        {
            get { return "LPR Status Monitor (Admin)"; }
        }

        /// <summary>
        /// Get a list of the enviroment types that this plugin should run in.
        /// </summary>
        public override List<EnvironmentType> TargetEnvironments
        {
            get { return new List<EnvironmentType> { EnvironmentType.Administration }; }
        }

        /// <summary>
        /// Create a new client monitor instance.
        /// </summary>
        public StatusMonitorAdmin(PluginCommandClientManager clientManager, IServiceMonitor serviceMonitor)
        {
            _serviceMonitor = serviceMonitor;
            _clientManager = clientManager;
        }

        /// <summary>
        /// Initializes the status monitor classes
        /// </summary>
        public override void Init()
        {
            _running = true;
            // The first poll runs at once on the thread pool instead of waiting for the first 5
            // second interval.
            ThreadPool.QueueUserWorkItem((obj) =>
            {
                OnTimerElapsed(null, null);
            });
            // Subscribing after queueing is harmless because the timer is only started at the end
            // of a poll.
            _timer.Elapsed += OnTimerElapsed;
        }

        /// <summary>
        /// Stop the status monitor classes
        /// </summary>
        public override void Close()
        {
            // A poll already running still completes its round, but the flag stops it from
            // starting the timer again.
            _running = false;
            _timer.Elapsed -= OnTimerElapsed;
            _timer.Stop();
        }

        /// <summary>
        /// Returns the status if available, otherwise null
        /// </summary>
        public GetStatusResp GetStatus(Guid serverId)
        {
            lock (_statusLock)
            {
                GetStatusResp status;
                return _status.TryGetValue(serverId, out status) ? status : null;
            }
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Thread pool threads are reused, and a thread's name can only be set once, so it is
            // only named when it still has no name.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "LPR Status Monitor";

            foreach (var server in _serviceMonitor.RegisteredServices)
            {
                GetStatusResp result = null;
                try
                {
                    var client = _clientManager.GetClient();
                    var parameters = new GetStatusParams { ManagementServerId = EnvironmentManager.Instance.CurrentSite.ServerId.Id };
                    // Copied into a local so the lambda captures this round's server and not the
                    // loop variable.
                    var localServiceUri = server;
                    result = client.CallWithRetry((wcfClient, token) =>
                    {
                        return wcfClient.GetStatus(token, localServiceUri.Instance, parameters);
                    });
                }
                catch (ServiceFaultException)
                {
                }

                lock (_statusLock)
                {
                    // Each server's entry is replaced every round, null included, so GetStatus
                    // never returns a status older than the last poll.
                    _status[server.Instance] = result;
                }

                // Raised outside the lock, on the polling thread, so handlers that touch UI must
                // marshal to their own thread.
                if (StatusChangeEvent != null)
                {
                    StatusChangeEvent(this, new StatusReceivedEventArgs(server.Instance, result));
                }
            }

            if (_running)
            {
                _timer.Start();
            }
        }

        /// <summary>
        /// Dispose all resources constructed by this class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose all resources constructed by this class.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }
        }
    }
}
