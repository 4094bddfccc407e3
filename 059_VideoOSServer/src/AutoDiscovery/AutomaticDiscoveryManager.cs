using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;
using VideoOS.Server.DataComponents;
using VideoOS.Server.Licensing;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Utilities.Validation;
using System.Threading;
using System.Linq;

namespace VideoOS.Server.AutoDiscovery
{
    /// <summary>
    /// Two minute timer to issue auto discovery commands to the recording servers
    /// </summary>
    internal class AutomaticDiscoveryManager : IDisposable
    {
        #region Private fields
        private IServerEnvironment _serverEnvironment;
        private IAutoDiscoveryCommandExecutor _executor;
        private CancellationTokenSource _cancellationTokenSource;
        private Timer _sendCommandsTimer;
        private bool _stopDiscovery;
        /// <summary>
        /// Guards _stopDiscovery and timer rescheduling so Stop cannot race with the callback
        /// re-arming the timer.
        /// </summary>
        private object _sync = new object();
        private bool disposedValue = false; // To detect redundant calls
        #endregion

        #region Constructors
        /// <summary>
        /// Gets an instance of <see cref="AutomaticDiscoveryManager"/>
        /// </summary>
        /// <param name="serverEnvironment">
        /// Server environment instance
        /// </param>
        public AutomaticDiscoveryManager(IServerEnvironment serverEnvironment) : this(serverEnvironment, new AutoDiscoveryCommandExecutor(serverEnvironment))
        {
        }

        /// <summary>
        /// Gets an instance of <see cref="AutomaticDiscoveryManager"/>
        /// </summary>
        /// <param name="serverEnvironment">
        /// Server environment instance
        /// </param>
        /// <param name="executor">
        /// An executor that we use when sending commands to and processing responses 
        /// </param>
        public AutomaticDiscoveryManager(IServerEnvironment serverEnvironment, IAutoDiscoveryCommandExecutor executor)
        {
            _serverEnvironment = serverEnvironment;
            _executor = executor;

            // Created with no due time, so nothing fires until Start is called.
            _sendCommandsTimer = new Timer(OnTimer);
            _cancellationTokenSource = new CancellationTokenSource();
        }
        #endregion

        #region Private properties
        private IRecorderCommManager RecorderCommManager
        {
            get { return _serverEnvironment.RecorderCommManager; }
        }

        private ILicenseManager LicenseManager
        {
            get { return _serverEnvironment.LicenseManager; }
        }

        private IMessageManager MessageManager
        {
            get { return _serverEnvironment.MessageManager; }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets an instance of the server
        /// </summary>
        public IServer Server
        {
            get { return _serverEnvironment.Server; }
        }

        /// <summary>
        /// Gets an instance of the data component factory
        /// </summary>
        public IDataComponentFactory DataComponentFactory
        {
            get { return _serverEnvironment.DataComponentFactory; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Starts the manager
        /// </summary>
        public void Start()
        {
            lock (_sync)
            {
                _stopDiscovery = false;

                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                // NOTE: Fires again two minutes after the server is done trying to connect to the recorders.
                _sendCommandsTimer.Change(TimeSpan.FromMinutes(2), Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Stops any outstanding commands
        /// </summary>
        public void Stop()
        {
            lock (_sync)
            {
                _stopDiscovery = true;
                // Due time 0 fires the callback once more at once, but RunDiscovery sees
                // _stopDiscovery and returns, and the finally block does not re-arm.
                _sendCommandsTimer.Change(0, 0);
                // Unblocks any GetNextResponse wait so Stop does not have to wait up to the 60
                // second command timeout. A later Start replaces the cancelled source.
                _cancellationTokenSource.Cancel();
            }
        }


        /// <summary>
        /// Timer callback that runs discovery and then reschedules the timer unless the manager has been stopped.
        /// </summary>
        /// <param name="state">
        /// A state object
        /// </param>
        private void OnTimer(object state)
        {
            try
            {
                RunDiscovery();
            }
            finally
            {
                // Runs even if discovery throws, so one failing run does not end the two-minute
                // cycle.
                lock (_sync)
                {
                    if (!_stopDiscovery)
                    {
                        // NOTE: Fires again two minutes after the server is done trying to connect to the recorders.
                        _sendCommandsTimer.Change(TimeSpan.FromMinutes(2), Timeout.InfiniteTimeSpan);
                    }
                }
            }
        }

        /// <summary>
        /// Starts discovery of new devices.
        /// </summary>
        internal void RunDiscovery()
        {
            // The licence check comes before the stop check; with no licence the timer still keeps
            // firing every two minutes and just returns.
            lock (LicenseManager)
            {
                if (LicenseManager.IsFeatureLicensed("AutomaticCameraDiscovery") == false)
                {
                    return;
                }
            }

            lock (_sync)
            {
                if (_stopDiscovery)
                {
                    return;
                }
            }

            // For each connected recording server, dispatch the AutomaticDiscoveryCommand one after the other
            var ids = from r in RecorderCommManager.AttachedRecorders
                      where r.ServiceType == RecordingServerServiceType.RecordingServerSecureWCF && RecorderCommManager.IsRecorderAttachedAndConnected(r.ServiceId)
                      select new
                      {
                          r.RecorderId,
                          r.ServiceId
                      };

            foreach (var id in ids)
            {
                // Checked before each recorder so Stop takes effect between the sequential sends
                // and does not wait for the whole list.
                lock (_sync)
                {
                    if (_stopDiscovery)
                    {
                        return;
                    }
                }

                SendAutomaticDiscoveryCommandAndWaitForResponse(id.RecorderId, id.ServiceId, Server.CreateServerServiceCallContextUserInfo());
            }
        }

        /// <summary>
        /// Sends an automatic device discovery command to the recording server
        /// </summary>
        /// <param name="recorderId">Id of the recorder</param>
        /// <param name="recordingServerServiceId">Id of the recording server</param>
        /// <param name="callContextInfo">Call context</param>
        private void SendAutomaticDiscoveryCommandAndWaitForResponse(Guid recorderId, Guid recordingServerServiceId, ICallContextInfo callContextInfo)
        {
            IMessageManagerResponseCollector session;

            try
            {
                // The command times out after 60 seconds, so with N connected recorders one run
                // can take up to about N minutes before the next two-minute wait starts.
                session = MessageManager.SendCommand(recordingServerServiceId, new AutomaticDiscoveryCommand(), TimeSpan.FromSeconds(60), callContextInfo);
            }
            catch (RecorderNotFoundException)
            {
                Server.Logger.LogDebug(string.Format("AutomaticDiscoveryCommand: Recorder not found: {0}", recorderId));
                return;
            }
            catch (NotSupportedByLegacyRecorderException)
            {
                Server.Logger.LogDebug(string.Format("AutomaticDiscoveryCommand: Recorder not supported: {0}", recorderId));
                return;
            }

            // The command is already sent; this only skips waiting for its response after Stop.
            lock (_sync)
            {
                if (_stopDiscovery)
                {
                    return;
                }
            }


            ResponseBase response;
            try
            {
                response = session.GetNextResponse(_cancellationTokenSource.Token);
            }
            catch (TimeoutException)
            {
                Server.Logger.LogInfo("AutomaticDiscoveryCommand: timeout while waiting for response");
                return;
            }
            catch (OperationCanceledException)
            {
                Server.Logger.LogInfo("AutomaticDiscoveryCommand: Cancelled while waiting for response");
                return;
            }

            Server.Logger.LogDebug("AutomaticDiscoveryCommand: Response received. Response: {0}", response == null ? "<NULL>" : response.GetType().Name);

            // A timeout can come back as a response object as well as an exception, so both are
            // handled.
            if (response is TimeoutResponse)
            {
                Server.Logger.LogInfo("AutomaticDiscoveryCommand: Command timed out");
                return;
            }

            if (response is AutomaticDiscoveryResponse)
            {
                var discoveryResponse = response as AutomaticDiscoveryResponse;
                // Devices are only passed on while the system setting is on; otherwise the
                // response is dropped without logging.
                if (QueryAutomaticDeviceDetectionActive())
                {
                    if (discoveryResponse.DiscoveredDevices.Any())
                    {
                        Server.Logger.LogInfo("AutomaticDiscoveryCommand: Discovered device retrieved from recording servers.");
                        _executor.ProcessAutoDiscoveredDevices(discoveryResponse.DiscoveredDevices);
                    }
                    else
                    {
                        Server.Logger.LogInfo("AutomaticDiscoveryCommand: No new devices discovered");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the system setting that tells us if automatic device detection is active
        /// </summary>
        /// <returns>
        /// True if device detection is active, otherwise false.
        /// </returns>
        public bool QueryAutomaticDeviceDetectionActive()
        {

            using (ISystemSettingsComponent sys = DataComponentFactory.CreateSystemSettingsComponent())
            {
                string setting = sys.QuerySystemSettingByName(VideoOS.Vms.Utilities.SystemSettings.SettingList.AutomaticDeviceDetectionActive);
                // A missing or malformed setting is treated as false.
                bool active;
                bool.TryParse(setting, out active);
                return active;
            }
        }

        #endregion

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // We need to make sure the timer can't keep us alive, but also check for null just in case Dispose is called multiple times
                    if (_sendCommandsTimer != null)
                    {
                        // Dispose(WaitHandle) signals once any running callback has finished;
                        // waiting keeps a discovery run from using disposed fields. After one
                        // minute it gives up and goes on disposing.
                        lock (_sync)
                        {
                            _stopDiscovery = true;
                            _cancellationTokenSource.Cancel();
                        }
                        using (var handle = new ManualResetEvent(false))
                        {
                            _sendCommandsTimer.Dispose(handle);
                            handle.WaitOne(TimeSpan.FromMinutes(1));
                        }
                        // Cleared so a second call skips the timer; disposedValue already blocks
                        // that.
                        _sendCommandsTimer = null;
                    }

                    if (_cancellationTokenSource != null)
                    {
                        _cancellationTokenSource.Dispose();
                        _cancellationTokenSource = null;
                    }
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
