using System;
using System.Linq;
using System.Threading;

using VideoOS.Server.Licensing;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Server.DataComponents;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// Handles automatic discovery.
    /// </summary>
    internal class AutomaticDiscoveryManager : IDisposable
    {
        /// <summary>
        /// Shared environment; every manager, logger and data factory used here is read from it on
        /// each access rather than cached.
        /// </summary>
        private readonly IServerEnvironment _serverEnvironment;
        private readonly IAutoDiscoveryCommandExecutor _executor;
        /// <summary>
        /// Cancelled by Stop so that a wait for a recorder response ends early; disposed only after
        /// the timer is known to be gone.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// One-shot timer: it is armed with an infinite period and re-armed after each run, so two
        /// discovery runs never overlap.
        /// </summary>
        private Timer _sendCommandsTimer;
        /// <summary>
        /// Read and written only under _sync; checked between recorders and before each wait so
        /// Stop takes effect mid-run.
        /// </summary>
        private bool _stopDiscovery;
        private object _sync = new object();

        #region Constructors

        public AutomaticDiscoveryManager(IServerEnvironment serverEnvironment)
            : this(serverEnvironment, new AutoDiscoveryCommandExecutor(serverEnvironment))
        {
        }

        public AutomaticDiscoveryManager(IServerEnvironment serverEnvironment, IAutoDiscoveryCommandExecutor executor)
        {
            _serverEnvironment = serverEnvironment;
            _executor = executor;
            // Created unarmed; nothing runs until Start sets the first due time.
            _sendCommandsTimer = new Timer(OnTimer);
            _cancellationTokenSource = new CancellationTokenSource();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the RecorderCommManager object
        /// </summary>
        private IRecorderCommManager RecorderCommManager
        {
            get { return _serverEnvironment.RecorderCommManager; }
        }

        /// <summary>
        /// Gets the LicenceManager object
        /// </summary>
        private ILicenseManager LicenseManager
        {
            get { return _serverEnvironment.LicenseManager; }
        }

        /// <summary>
        /// Gets the MessageManager object
        /// </summary>
        private IMessageManager MessageManager
        {
            get { return _serverEnvironment.MessageManager; }
        }

        /// <summary>
        /// Gets the server object.  Not for general use: use for passing as "source" argument in any call, when otherwise unspecified.
        /// </summary>
        public IServer Server
        {
            get { return _serverEnvironment.Server; }
        }

        public IDataComponentFactory DataComponentFactory
        {
            get { return _serverEnvironment.DataComponentFactory; }
        }
        #endregion

        #region Public methods

        public void Start()
        {
            lock (_sync)
            {
                _stopDiscovery = false;
                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                // First run comes two minutes after Start, and only once; OnTimer schedules every
                // later run.
                _sendCommandsTimer.Change(TimeSpan.FromMinutes(2), Timeout.InfiniteTimeSpan);
            }
        }

        public void Stop()
        {
            lock (_sync)
            {
                _stopDiscovery = true;
                // A due time of zero fires the callback once more at once; the flag set above
                // makes that run return without work and without re-arming.
                _sendCommandsTimer.Change(0, 0);
                // Once cancelled the source stays cancelled until the next Start replaces it, so
                // until then every later response wait ends at once with OperationCanceledException.
                _cancellationTokenSource.Cancel();
            }
        }

        #endregion

        #region Private and internal methods

        /// <summary>
        /// Invoked on a timer thread when the timer is signaled
        /// </summary>
        /// <param name="state"></param>
        private void OnTimer(object state)
        {
            try
            {
                RunDiscovery();
            }
            finally
            {
                // Re-arming happens in finally so an exception from a run does not end the
                // polling, and under the lock so it cannot race a Stop.
                lock (_sync)
                {
                    if (!_stopDiscovery)
                    {
                        _sendCommandsTimer.Change(TimeSpan.FromMinutes(2), Timeout.InfiniteTimeSpan);
                    }
                }
            }
        }

        /// <summary>
        /// This method will loop through all recording servers and create an discovery for each one , then wait for a response for each device.
        /// </summary>
        internal void RunDiscovery()
        { 

            // Check if "automatic camera discovery" is licensed
            lock (LicenseManager)
            {
                // Checked on every run, so a licence change takes effect at the next tick without
                // a restart.
                if (!LicenseManager.IsFeatureLicensed("AutomaticCameraDiscovery"))
                {
                    // Automatic camera discovery is not licensed, therefore nothing to do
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

            // Snapshot of the recorders connected now; one that connects during the run is polled
            // at the next tick.
            Guid[] recorderServiceIds = RecorderCommManager.GetConnectedRecordingServerServiceIds();

            // Loop through all the recorders
            foreach (var recordingServerServiceId in recorderServiceIds)
            {

                lock (_sync)
                {
                    if (_stopDiscovery)
                    {
                        break;
                    }
                }

                // Send the query command and collect the responses
                SendAutomaticDiscoveryCommandAndWaitForResponse(recordingServerServiceId, Server.CreateServerServiceCallContextUserInfo());
            }
         }

        /// <summary>
        /// Send the command and collect the response.
        /// </summary>
        /// <param name="recordingServerServiceId"></param>
        /// <param name="callContextInfo">Call context info to use in command</param>
        private void SendAutomaticDiscoveryCommandAndWaitForResponse(Guid recordingServerServiceId, ICallContextInfo callContextInfo)
        {
            // All exceptions occurring in sending a command is handled in the scenario listener thread,
            // so we just write a log to the logfile in case if exception needs to be analyzed
            IMessageManagerResponseCollector commandResponseCollector = null;
            try
            {
                try
                {
                    // The collector is disposed in the outer finally on every exit path, including
                    // the early returns below.
                    commandResponseCollector = MessageManager.SendCommand(recordingServerServiceId, new AutomaticDiscoveryCommand(), callContextInfo);
                }
                catch (RecorderNotFoundException)
                {
                    // Recorder doesn't exist in database.  Silently ignore
                    Server.Logger.LogDebug("AutomaticDiscoveryCommand: Recorder not found: " + recordingServerServiceId);
                    return;
                }
                catch (NotSupportedByLegacyRecorderException)
                {
                    // Recorder is running legacy version.  Silently ignore.
                    Server.Logger.LogDebug("AutomaticDiscoveryCommand: Recorder not supported: " + recordingServerServiceId);
                    return;
                }

                lock (_sync)
                {
                    if (_stopDiscovery)
                    {
                        return;
                    }
                }

                ResponseBase commandResponse = null;
                try
                {
                    // Only the first response is read; a recorder that answers late or not at all
                    // costs at most 60 seconds.
                    commandResponse = commandResponseCollector.GetNextResponse(TimeSpan.FromSeconds(60), _cancellationTokenSource.Token);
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

                Server.Logger.LogDebug("AutomaticDiscoveryCommand: Response received. Response: {0}", (commandResponse == null) ? "<NULL>" : commandResponse.GetType().Name);

                // Commands receiving a timeout response can and should be ignored.
                if (commandResponse is TimeoutResponse)
                {
                    Server.Logger.LogInfo("AutomaticDiscoveryCommand: Command timed out");
                    return;
                }

                // Get and process response
                if (commandResponse is AutomaticDiscoveryResponse)
                {
                    AutomaticDiscoveryResponse response = commandResponse as AutomaticDiscoveryResponse;
                    // The system setting is read only after a response arrives, so switching it
                    // off drops results already fetched.
                    if (QueryAutomaticDeviceDetectionActive())   
                    {
                        if (response.DiscoveredDevices.Any())
                        {
                            Server.Logger.LogInfo("AutomaticDiscoveryCommand: Discovered device retrieved from recording servers.");
                            _executor.ProcessAutoDiscoveredDevices(response.DiscoveredDevices);
                        }
                        else
                        {
                            Server.Logger.LogInfo("AutomaticDiscoveryCommand: No new devices discovered");
                        }
                    }
                }
            }
            finally
            {
                if (commandResponseCollector != null)
                {
                    commandResponseCollector.Dispose();
                }
            }
        }

        /// lets check in the config table to see if Automatic Device Discovery is active
        /// if it is not active | return false;
        public bool QueryAutomaticDeviceDetectionActive()
        {
            using (ISystemSettingsComponent configDb = DataComponentFactory.CreateSystemSettingsComponent())
            {
                string automaticDeviceDetectionIsActiveResult;
                automaticDeviceDetectionIsActiveResult = configDb.QuerySystemSettingByName(VideoOS.Vms.Utilities.SystemSettings.SettingList.AutomaticDeviceDetectionActive);
                // Boolean.TryParse yields false on null or any text other than True or False (any case), so
                // a missing or malformed setting reads as inactive instead of throwing.
                Boolean b;
                Boolean.TryParse(automaticDeviceDetectionIsActiveResult, out b);
                return b;
            }
        }

        #endregion

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {

                    bool disposeCompleted = false;

                    if (_sendCommandsTimer != null)
                    {
                        using (var waitHandle = new ManualResetEvent(false))
                        {
                            // Dispose with a wait handle signals once any callback in progress has
                            // finished, so the token source below is not disposed under a running
                            // discovery.
                            _sendCommandsTimer.Dispose(waitHandle);
                            // If the callback does not finish within a minute, the token source is
                            // left undisposed rather than risk ObjectDisposedException in that
                            // callback.
                            disposeCompleted = waitHandle.WaitOne(TimeSpan.FromMinutes(1));
                        }
                        _sendCommandsTimer = null;
                    }

                    // Only dispose of cancellation toke source if we are sure
                    // the timer has been disposed
                    if (disposeCompleted && _cancellationTokenSource != null)
                    {
                        _cancellationTokenSource.Dispose();
                        _cancellationTokenSource = null;
                    }
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
