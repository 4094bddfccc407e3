using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Diagnostics.Logging;
using VideoOS.IO.Drivers.AutomaticDiscovery;
using VideoOS.IO.Drivers.Discovery;
using VideoOS.Utilities.Validation;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Handles all discoveries of devices on the local network
    /// </summary>
    internal class AutomaticDeviceDiscoveryManager : IAutomaticDeviceDiscoveryManager
    {
        /// <summary>
        /// Retry period for starting the discovery client, in milliseconds: 600000 ms is 10
        /// minutes.
        /// </summary>
        internal const int StartRetryInterval = 600000;
        /// <summary>
        /// Period of the enable check, in milliseconds: 10000 ms is 10 seconds.
        /// </summary>
        internal const int CheckRetryInterval = 10000;
        /// <summary>
        /// Static, so it serializes start and stop across every manager instance in the process.
        /// </summary>
        private static readonly object ThreadLock = new object();
        
        private readonly IAutomaticDiscoveryHelper _helper;
        private readonly ILog _logger;
        private string _driverPath = DeviceDiscovery.NativeDriverPath;
        private IAutomaticDiscoveryQueue _automaticDiscoveryQueue;
        private CancellationTokenSource _cancelStart;
        private IRecorderCommunication _recorderComm;
        private Timer _checkTimer;
        private IAutomaticDiscoveryClient _client;
        private IntPtr _scannerId;
        private Timer _startTimer;

        //Internal properties to be able to use them in unit tests
        //Property to get we use this to check if we should start the manager
        internal Timer CheckTimer
        {
            get
            {
                return _checkTimer;
            }
        }

        //Property to get this is used when we should try to start the manager
        internal Timer StartTimer
        {
            get
            {
                return _startTimer;
            }
        }

        //Support different driver paths, useful when running unit tests
        internal string DriverPath
        {
            get { return _driverPath; }
            set { _driverPath = value; }
        }

        internal AutomaticDeviceDiscoveryManager(ILog logger) : this(logger, new AutomaticDiscoveryClient(logger), new AutomaticDiscoveryHelper(), new AutomaticDiscoveryQueue(logger), new RecorderCommunication())
        {
            
        }

        /// <summary>
        /// The communication wrapper is not null-checked, unlike the other dependencies, so DoCheck
        /// fails on its first tick if it is null.
        /// </summary>
        internal AutomaticDeviceDiscoveryManager(ILog logger, IAutomaticDiscoveryClient autoClient, IAutomaticDiscoveryHelper helper, IAutomaticDiscoveryQueue queue, IRecorderCommunication comm)
        {
            logger.NullCheck("");
            autoClient.NullCheck("");
            helper.NullCheck("");
            queue.NullCheck("");
            _logger = logger;
            _client = autoClient;
            _helper = helper;
            _automaticDiscoveryQueue = queue;
            _recorderComm = comm;
        }

        //Client is used in tests so we have to be able to set it in tests, should not be changed in production usage
        internal IAutomaticDiscoveryClient Client
        {
            get { return _client; }
            set { _client = value; }
        }

        /// <summary>
        /// Start polling
        /// </summary>
        public void Start()
        {
            _logger.LogInfo("Manager starting");
            // A fresh token source is created even when the check timer already runs, so a
            // repeated Start replaces the source that a running DoStart may hold.
            _cancelStart = new CancellationTokenSource();
            
            if (_client == null)
            {
                _client = new AutomaticDiscoveryClient(_logger);
            }

            if (_checkTimer != null)
            {
                return;
            }

            //Timer used for checking if we should start the client
            _checkTimer = new Timer(DoCheck, null, 0, CheckRetryInterval);
        }

        /// <summary>
        /// Stop polling.
        /// </summary>
        public void Stop()
        {
            _logger.LogInfo("Manager stopping");
            DoStop();
            _logger.LogInfo("Manager stopped");
        }

        /// <summary>
        /// Creates the start timer at most once; DoStart clears it after a successful start, so a
        /// later disable and re-enable can create it again.
        /// </summary>
        private void SetupStartTimer()
        {
            //Timer used for trying to start the client
            if (_startTimer != null)
            {
                return;
            }
            // First attempt runs immediately; on failure the timer retries after the retry interval.
            _startTimer = new Timer(DoStart, null, 0, StartRetryInterval);
        }

        private void client_DataReceived(object sender, DiscoveryEventArgs e)
        {
            // Only successful callbacks reach the queue; anything else is logged with its payload
            // and dropped.
            if (e.Data.Reason == CallbackReason.Success)
            {
                _logger.LogInfo("Discovery: " + e.Data.Data);
                _automaticDiscoveryQueue.AddDiscovery(e.Data.Data);
            }
            else
            {
                _logger.LogError("DiscoveryError: " + e.Data.Data);
            }
        }

        /// <summary>
        /// Gets all queued discoveries on the local network
        /// </summary>
        public IEnumerable<AutomaticScanResult> QueryDiscoveries()
        {
            return _automaticDiscoveryQueue.QueryDiscoveries();
        }

        /// <summary>
        /// Runs on the check timer. Each invalid or missing setting logs an error on every tick, so
        /// about once every 10 seconds.
        /// </summary>
        private void DoCheck(object unused)
        {
            // Skips while attach is pending, because the system setting may still hold stale
            // configuration.
            if (_recorderComm.GetAttachState == AttachState.AttachedPending)
            {
                //Wait for configuration to be up to date
                return;
            }

            string setting = _helper.GetSystemSetting(VideoOS.Vms.Utilities.SystemSettings.SettingList.AutomaticDeviceDetectionActive);
            bool isEnabled = false;

            if (string.IsNullOrEmpty(setting))
            {
                _logger.LogError("System setting for controlling autodiscovery was either null or empty");
                return;
            }
            
            if (!bool.TryParse(setting, out isEnabled))
            {
                _logger.LogError("System setting for controlling autodiscovery was not a valid boolean: " + setting);
                return;
            }
            
            // Disabling stops the client only when it has a server; the start timer, if any, keeps
            // running.
            if (!isEnabled)
            {
                if (_client.Server != null)
                {
                    _client.Stop();
                }
                return;
            }
            
            // A null server is taken to mean the client is not running; the start timer is then
            // created once.
            if (_client.Server == null)
            {
                SetupStartTimer();
            }
        }

        /// <summary>
        /// Order matters: subscribe before starting so no early callback is missed, and start the
        /// client before asking it for a scanner.
        /// </summary>
        private void DoStart(object unused)
        {
            lock (ThreadLock)
            {
                try
                {
                    _client.SubscribeDataReceived(client_DataReceived);

                    _client.Start(_cancelStart.Token);

                    // Only the first item of the returned tuple is kept as the scanner handle;
                    // DoStop later closes it.
                    _scannerId = _client.GetScanner(DriverPath).Item1;

                    _client.StartScanner(_scannerId,
                        @"<ScanParameters><LoadDriverDLL>false</LoadDriverDLL></ScanParameters>");

                    // Disposing the start timer here stops further retries once the scanner is
                    // running.
                    _startTimer.Dispose();
                    _startTimer = null;
                    return;
                }
                catch(CommunicationException ex)
                {
                    _logger.LogError("DoStart(): " + ex.Message);
                }
                catch (TimeoutException ex)
                {
                    _logger.LogError("DoStart(): " + ex.Message);
                }
                catch(Win32Exception ex)
                {
                    _logger.LogError("DoStart(): " + ex.Message);
                }
                // Reached only after one of the caught failures; other exception types escape to
                // the timer thread. The start timer is kept, so the start is retried later.
                _client.UnsubscribeDataReceived(client_DataReceived);
            }
        }

        private void DoStop()
        {
            // Cancelled before taking the lock so that a DoStart blocked inside the client start
            // can return and release the lock.
            if (_cancelStart != null)
            {
                _cancelStart.Cancel();
            }

            lock (ThreadLock)
            {
                if (_startTimer != null)
                {
                    _logger.LogDebug("Disposing start timer");
                    _startTimer.Dispose();
                    _startTimer = null;
                }

                if (_checkTimer != null)
                {
                    _logger.LogDebug("Disposing check timer");
                    _checkTimer.Dispose();
                    _checkTimer = null;
                }

                // The client is disposed and the field cleared, so a later start creates a new
                // client.
                if (_client != null)
                {
                    _client.UnsubscribeDataReceived(client_DataReceived);
                    try
                    {
                        _logger.LogDebug("Closing scanner");
                        _client.CloseScanner(_scannerId);
                        _logger.LogDebug("Stopping client");
                        _client.Stop();
                    }
                    catch(CommunicationException ex)
                    {
                        _logger.LogError("DoStop(): " + ex.Message);                        
                    }
                    // Runs even when closing or stopping failed with a communication error.
                    _logger.LogDebug("Disposing client");
                    _client.Dispose();
                    _client = null;
                    
                }

                if (_cancelStart != null)
                {
                    _cancelStart.Dispose();
                    _cancelStart = null;
                }
            }
        }
    }
}
