namespace VideoOS.Recorder
{
    using System;
    using System.Diagnostics;
    using System.IdentityModel.Tokens;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Security.Principal;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Extensions.Logging;
    using CSCore;
    using VideoOS.Common;
    using VideoOS.Common.Crypto;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Communication;
    using VideoOS.Common.Integration.Configuration;
    using VideoOS.Common.Integration.DeviceDiscovery;
    using VideoOS.Common.Integration.Drivers;
    using VideoOS.Common.Integration.Drivers.Registration;
    using VideoOS.Common.Integration.Recorder;
    using VideoOS.Common.Interfaces.Scheduler;
    using VideoOS.Common.ServerLog;
    using VideoOS.IdentityServer.Common;
    using VideoOS.IdentityServer.Common.Handlers;
    using VideoOS.Platform.Database.Types;
    using VideoOS.Recorder.DriverEvent;
    using VideoOS.Recorder.WebServer;
    using VideoOS.Rules;
    using VideoOS.Rules.Interfaces;
    using VideoOS.Vms.Utilities.Scheduler;
    using Scheduler = VideoOS.Vms.Utilities.Scheduler.Scheduler;

    /// <summary>
    /// This is the Recorder class. The recorder is a singleton class that holds references to all major parts of the recording server.
    /// All classes of importance within the Recording Server are referenced through this class from any other class.<br/>
    /// There can only be one Recorder instance.
    /// </summary>
    internal partial class Recorder : IRecorder, IRuleActionDataProvider, ISecretRecorderRuleActionDataProvider, IRecorderInfo
    {
        #region Fields
        /// <summary>
        /// Each of these completion sources can be completed or cancelled only once and is never
        /// replaced. So an instance supports a single failover continuation and a single hot
        /// standby activation, and after Shutdown both stay cancelled.
        /// </summary>
        private TaskCompletionSource<bool> _failoverRecorderContinue = new TaskCompletionSource<bool>();
        private TaskCompletionSource<bool> _hotStandbyActivation = new TaskCompletionSource<bool>();

        private VideoOS.Common.Integration.Communication.ConfigurationVersionDto _ConfigVersions;
        private Timer _ConfigCheckTimer;
        private Timer _GCTimer;
        private int _lastCollectionCount;
        private Timer _MemoryLoggerTimer;
        private long _PeakPrivateMemorySize;
        private Process _CurrentProcess;

        /// <summary>
        /// These flags are volatile because other threads read them without taking a lock.
        /// </summary>
        private volatile bool _configurationFromServerOk;
        private volatile bool _configurationToServerOk;

        private volatile bool _failoverRecorderInitialization;
        private volatile bool _hotStandbyInitialization;

        private object _updateConfigurationLock = new object();
        private object _updateSecurityLock = new object();
        private object tokenValidationLock = new object();
        private object checkInProgressLock = new object();
        private bool checkInProgress;
        private MediaDbEventProcessor _mediaDbEventProcessor;
        private RecorderStatus _recorderStatus;
        private object syncTryUpdateConfiguration = new object();
        public Microsoft.Extensions.Logging.ILogger Logger => Engine.Logger;
        #endregion Fields

        #region *** Singleton ***

        /// <summary>Singleton instance of the Recorder class.</summary>
        public static Recorder Instance { get; private set; }

        /// <summary>Create method for Singleton pattern.</summary>
        /// <remarks>Sets the <see cref="Instance"/> property to point to the created instance of the Recorder class.</remarks>
        public Recorder()
        {
            // Instance is assigned before any member is built, so it already points at this object
            // while the rest of the constructor runs, and stays set even if a later step throws.
            Instance = this;

            // Server version
            System.Version sourceVersion = System.Version.Parse(BuildInfo.ProductVersion);
            Version = new System.Version(sourceVersion.Major, sourceVersion.Minor, 0, sourceVersion.Revision);
            RecorderCallContextInfo = CreateRecorderCallContextInfo();

            MediaDbRepairStatus = new MediaDbRepairStatus();

            _ConfigVersions = new ConfigurationVersionDto(0, 0, 0);

            // The timers are created disarmed, with an infinite due time and period. Nothing fires
            // until they are started with Change.
            _ConfigCheckTimer = new Timer(ConfigCheckTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            _GCTimer = new Timer(GCCollectTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            _MemoryLoggerTimer = new Timer(MemoryLoggerTimerCallback, null, Timeout.Infinite, Timeout.Infinite);

            _mediaDbEventProcessor = new MediaDbEventProcessor(RecorderEnvironment.Instance);

            ClientRegistrationId = RecorderConfig.Instance.Main.ClientRegistrationId;
            RecorderId = RecorderConfig.Instance.Main.RecorderId;
            ServiceId = RecorderConfig.Instance.Main.ServiceId;
            DisplayName = RecorderConfig.Instance.Main.DisplayName;

            ClosingEvent = new ManualResetEvent(false);
            ClosingTokenSource = new CancellationTokenSource();
            IsStarted = false;
            IsClosing = false;

            Scheduler = new Scheduler();

            ConfigurationDatasetHolder = new ConfigurationDatasetHolder(RecorderEnvironment.Instance, this, RecorderConfig.Instance.Files.ConfigurationDataSetCachePath);

            DriverEventHandler = new DriverEventHandler(this);
            DriverServices = new DriverServices(DriverEventHandler, DriverEventHandler);
            // Each alert service is configured only if it exists. The IPv4 and IPv6 services share
            // the enabled flag, port and session limit, and differ only in the bound address.
            if (DriverServices.AlertService4 != null)
            {
                DriverServices.AlertService4.Enabled = RecorderConfig.Instance.DriverServices.AlertPortEnabled;
                DriverServices.AlertService4.Address = RecorderConfig.Instance.Main.IPv4Address;
                DriverServices.AlertService4.Port = RecorderConfig.Instance.DriverServices.AlertPort;
                DriverServices.AlertService4.MaxSessions = RecorderConfig.Instance.DriverServices.AlertMaxSessions;
            }
            if (DriverServices.AlertService6 != null)
            {
                DriverServices.AlertService6.Enabled = RecorderConfig.Instance.DriverServices.AlertPortEnabled;
                DriverServices.AlertService6.Address = RecorderConfig.Instance.Main.IPv6Address;
                DriverServices.AlertService6.Port = RecorderConfig.Instance.DriverServices.AlertPort;
                DriverServices.AlertService6.MaxSessions = RecorderConfig.Instance.DriverServices.AlertMaxSessions;
            }
            // The listener runs in IPv6 mode only when the OS has no IPv4 support. The port is
            // applied the same way in both branches.
            if (Socket.OSSupportsIPv4)
            {
                DriverEventListener = new DriverEventListener(DriverEventHandler, false);
                DriverEventListener.Port = RecorderConfig.Instance.DriverEventListener.Port;
            }
            else
            {
                DriverEventListener = new DriverEventListener(DriverEventHandler, true);
                DriverEventListener.Port = RecorderConfig.Instance.DriverEventListener.Port;
            }

            LicenseManager = new LicenseManager();

            SecretHandler = new SecretHandler(new FileSecretProvider(OemResources.Instance.Recorder.SecureDataFolder, "idp.tmp", "idp.sec"));

            ScheduledReapplyHardwareSettingsTaskId = Guid.Empty;

            TaskManager = new RecorderTaskManager();

            Engine = new Engine(this);

            //Ruleengine
            RuleEngine = new RuleEngine(RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer);
            AudioMessageManager = new AudioMessageManager(RecorderEnvironment.Instance);
            // The rule event queue is started only on a primary service. Other service types build
            // the rule engine without starting the queue.
            if (RecorderConfig.Instance.ServiceType == RecordingServerServiceType.RecordingServer)
            {
                RuleEngine.StartEventQueue();
            }
            RuleEngine.ActionPluginsPath = RecorderConfig.Instance.Files.RuleActionsDirectoryRootedPath;

            SecurityProvider = new SecurityProvider(RecorderConfig.Instance.Files.SecurityDataSetCachePath, RuleEngine.TimeProfileConfiguration, RecorderEnvironment.Instance);
            DeviceStateManager = new DeviceStateManager(RecorderEnvironment.Instance, this);
            AutomaticDeviceDiscoveryManager = new AutomaticDeviceDiscoveryManager(new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger));

            PtzManager ptzManager = new PtzManager(RecorderEnvironment.Instance, new VideoOS.Vms.Utilities.Scheduler.Scheduler());
            PtzProvider = ptzManager;
            PtzExtensionProvider = ptzManager;
            PtzExtensionCallback = new PtzExtensionCallback(PtzExtensionProvider, SecurityProvider);

            ReapplyHardwareSettingsManager = new ReapplyHardwareSettingsManager(RecorderEnvironment.Instance, new ReapplyHardwareSettingsManagerProvider(RecorderEnvironment.Instance));

            WebServer = new VideoOS.Recorder.WebServer.WebServer(RecorderConfig.Instance.WebServer.Port, RecorderConfig.Instance.WebServer.Certificate, RecorderEnvironment.Instance);

            // The persisted and temporary entries get separate cleanup services, both on a 10
            // second interval. They are passed to the storage in that order.
            RecorderFileStoragePersistedCleanupService = new ServerFileStorageCleanupService(TimeSpan.FromSeconds(10), new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger));
            RecorderFileStorageTemporaryCleanupService = new ServerFileStorageCleanupService(TimeSpan.FromSeconds(10), new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger));

            // The configured quota is cast to ulong before it is multiplied. Otherwise the
            // megabyte-to-byte conversion would overflow as int above 2047 MB. For example, 2048
            // MB becomes 2,147,483,648 bytes, which is more than int.MaxValue.
            RecorderFileStorage = new ServerFileStorage(
                new ServerFileAccess(),
                new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger),
                RecorderConfig.Instance.Files.FileStorageDirectory,
                new ServerFileStorageQuota((ulong)RecorderConfig.Instance.FileStorage.FileStorageQuotaMBLimit * 1024 * 1024),
                RecorderFileStoragePersistedCleanupService,
                RecorderFileStorageTemporaryCleanupService,
                RecorderConfig.Instance.FileStorage.PersistedEntryDuration,
                RecorderConfig.Instance.FileStorage.TemporaryEntryDuration);

            // The per-proxy video stream limit comes from configuration and is applied when the
            // proxy manager is created.
            DriverProxyInstanceManager = new DriverProxyInstanceManager(Logger, RecorderConfig.Instance.Main.MaxVideoStreamsPerProxy);

            //Communication manager
            CommunicationManager = new CommManagerWebApi(this, RecorderConfig.Instance, RecorderEnvironment.Instance);
            MessageManager = new MessageManager(CommunicationManager);
            _recorderStatus = new RecorderStatus(CommunicationManager, ServiceId, RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer);

            //we do not have a media db when we get started...
            MediaDbManager = new MediaDbManager(RecorderEnvironment.Instance, VideoOS.Recorder.MediaDb.Logger, null);
            SmartSearchManager = new SmartSearchManager(Engine.DriverManager);

            StatusManagerRecorder = new StatusManager(this);

            // SNMP uses IPv6 mode under the same rule as the driver event listener: only when IPv4
            // is unsupported.
            SNMPManager = new SnmpManager(!Socket.OSSupportsIPv4, RecorderConfig.ConcreteInstance.SNMP, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Logger));

            LiveMulticastProcessor = new LiveMulticastProcessor(RecorderEnvironment.Instance);
            UpdateHardwareDefinitionHelper.Instance.Initialize(this);

            _CurrentProcess = Process.GetCurrentProcess();

            OpenIdTokenHandler = new OpenIdTokenHandler(
                RecorderConfig.Instance.Server.AuthorizationServerAddress, false);
        }

        #endregion

        #region *** Public events ***

        /// <summary>Notifies that the recorder has been deleted. No more events will be called after this event.</summary>
        public event EventHandler<EventArgs> RecorderDeleted;
        /// <summary>
        /// Indicates that the recorder is shutting down...
        /// </summary>
        public event EventHandler<EventArgs> RequestShutdown;
        /// <summary>Notifies that the Recorder configuration has been updated and committed to local database file.</summary>
        /// <remarks>
        /// This event is raised when the Recorder configuration has been updated and committed to local database file.<br/>
        /// This only indicates that the Recorder configuration has been updated. Further steps are required.
        /// </remarks>
        public event EventHandler<EventArgs> ConfigurationChanged;
        /// <summary>Notifies that the Recorder communication state has changed.</summary>
        /// <remarks>This event is raised when the Recorder communication state has changed.</remarks>
        public event EventHandler<CommunicationStateEventArgs> CommunicationStateChanged
        {
            // Subscriptions are forwarded to the communication manager, so handlers are attached
            // to that object and not stored here.
            add
            {
                this.CommunicationManager.CommunicationStateChanged += value;
            }
            remove
            {
                this.CommunicationManager.CommunicationStateChanged -= value;
            }
        }

        /// <summary>Notifies that the status of the Recorder has changed and provides a status message.</summary>
        /// <remarks>This event is raised when the status of the Recorder has changed and provides a status message</remarks>
        public event EventHandler<StatusMessageEventArgs> StatusMessage;

        #endregion Public events

        #region ILogRecorderIdentity

        public Guid LogRecorderId
        {
            [DebuggerStepThrough]
            get { return RecorderId; }
        }

        public string LogRecorderName
        {
            [DebuggerStepThrough]
            get { return DisplayName; }
        }
        #endregion ILogRecorderIdentity

        #region Properties

        /// <summary>Gets the recorder type GUID (the fixed unique ID of this specific recorder type).</summary>
        public Guid RecorderId { get; private set; }

        /// <summary>Gets the service id for this recording server (each updated via backup restore creates a unique id).</summary>
        public Guid ServiceId { get; private set; }

        /// <summary>Gets the Recorder name.</summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the <see cref="IOpenIdTokenHandler"/> instance.
        /// </summary>
        public IOpenIdTokenHandler OpenIdTokenHandler { get; private set; }

        /// <summary>Gets the client registration GUID.</summary>
        public Guid ClientRegistrationId { get; private set; }

        /// <summary>
        /// Gets the recorder token cache instance.
        /// </summary>
        public ITokenCache RecorderTokenCache { get; private set; }

        /// <summary>
        /// Gets the server logs token cache instance.
        /// </summary>
        public ITokenCache ServerLogsTokenCache { get; private set; }

        /// <summary>Gets the CommunicationManager for the Recorder.</summary>
        /// <remarks>The CommunicationManager contains all logic for handling the communication with the server.</remarks>
        public ICommManager CommunicationManager { get; private set; }

        internal LiveMulticastProcessor LiveMulticastProcessor { get; private set; }

        #region Servicelifecycle
        /// <summary>Gets the timestamp of the start-up time of the Recorder.</summary>
        public DateTime StartupTime { get; private set; }
        internal MediaDbManager MediaDbManager { get; private set; }

        /// <summary>Event that is set after a close of the Recorder has been initiated.</summary>
        public ManualResetEvent ClosingEvent { get; private set; }

        /// <summary>CancelationToken Source that is called after a close of the Recorder has been initiated and cancels all on-going task if possible.</summary>
        public CancellationTokenSource ClosingTokenSource { get; private set; }

        /// <summary>True after a start of the Recorder.</summary>
        public bool IsStarted { get; private set; }

        /// <summary>True when closing of the Recorder initiated.</summary>
        public bool IsClosing { get; private set; }

        /// <summary>
        /// Reports false while no engine exists.
        /// </summary>
        bool IRecorderInfo.IsEngineStarted => this.Engine?.IsStarted ?? false;

        /// <summary>
        /// Cancels the pending hot standby activation and failover continuation, sets the closing event
        /// and cancels the closing token, so that blocked start-up operations exit.
        /// </summary>
        public void Shutdown()
        {
            // The completion sources are cancelled first, so that threads blocked in
            // WaitForFailoverRecorderContinue or WaitForHotStandbyActivation wake with
            // OperationCanceledException. TrySetCanceled does nothing if activation already
            // happened, so calling Shutdown again or after activation is harmless to these two
            // steps. IsClosing is set last, after the event and the token have been signalled.
            _failoverRecorderContinue.TrySetCanceled();
            _hotStandbyActivation.TrySetCanceled();
            ClosingEvent.Set();
            ClosingTokenSource.Cancel();
            IsClosing = true;
        }

        /// <summary>
        /// Gets whether the recorder is blocked waiting for hot standby activation.
        /// </summary>
        public bool IsBlockedInHotStandby
        {
            get
            {
                // Only a hot standby service can be blocked. It counts as blocked until the
                // activation task completes, and that includes completion by cancellation.
                if (RecorderConfig.Instance.ServiceType != RecordingServerServiceType.Standby)
                {
                    return false;
                }
                else
                {
                    if (_hotStandbyActivation.Task.IsCompleted)
                    {
                        return false;
                    }
                    return true;
                }
            }
        }

        private void WaitForFailoverRecorderContinue()
        {
            try
            {
                // The flag is raised before blocking, so IsFailoverRecorderInitialized reports
                // true while the thread waits. It is never cleared, and it stays true after
                // release or cancellation.
                _failoverRecorderInitialization = true;
                _failoverRecorderContinue.Task.Wait();
            }
            catch (AggregateException)
            {
                // Task.Wait wraps failures in AggregateException. A cancellation from Shutdown is
                // turned into a plain OperationCanceledException for the caller, and any other
                // failure is rethrown unchanged.
                if (_failoverRecorderContinue.Task.IsCanceled)
                {
                    throw new OperationCanceledException();
                }
                throw;
            }
        }
        /// <summary>
        /// Releases the blocked failover recording server operation.
        /// </summary>
        /// <returns>true if the recorder is installed as a failover server</returns>
        public bool SetFailoverRecorderContinue()
        {
            if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
            {
                // TrySetResult only takes effect the first time. Repeated calls, or a call after
                // Shutdown has cancelled the wait, still return true without changing the outcome.
                _failoverRecorderContinue.TrySetResult(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets whether the failover recorder has started waiting to continue.
        /// </summary>
        /// <returns>true if the failover recorder initialization has been entered</returns>
        public bool IsFailoverRecorderInitialized()
        {
            return _failoverRecorderInitialization;
        }

        private void WaitForHotStandbyActivation()
        {
            try
            {
                // The flag is raised before blocking, so IsHotStandbyInitialized reports true
                // while waiting. It is never reset.
                _hotStandbyInitialization = true;
                _hotStandbyActivation.Task.Wait();
            }
            catch (AggregateException)
            {
                // Cancellation is reported as OperationCanceledException rather than
                // AggregateException, so callers can treat shutdown during hot standby as a normal
                // cancel.
                if (_hotStandbyActivation.Task.IsCanceled)
                {
                    throw new OperationCanceledException();
                }
                throw;
            }
        }
        /// <summary>
        /// Activates the hot standby recording server.
        /// </summary>
        /// <returns>true if the recorder runs as hot standby</returns>
        public bool ActivateHotStandby()
        {
            if (RecorderConfig.Instance.ServiceType == RecordingServerServiceType.Standby)
            {
                // Only a hot standby service can be released. For any other service type the call
                // returns false and the wait is left untouched.
                _hotStandbyActivation.TrySetResult(true);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gets whether the hot standby has started waiting for activation.
        /// </summary>
        /// <returns>true if the hot standby initialization has been entered</returns>
        public bool IsHotStandbyInitialized()
        {
            return _hotStandbyInitialization;
        }
        #endregion

        /// <summary>Gets the version of the Recorder.</summary>
        public System.Version Version { get; private set; }

        internal ConfigurationDatasetHolder ConfigurationDatasetHolder { get; private set; }

        internal Engine Engine { get; private set; }

        internal RuleEngine RuleEngine { get; private set; }

        internal AudioMessageManager AudioMessageManager { get; private set; }

        internal MessageManager MessageManager { get; private set; }
        internal SmartSearchManager SmartSearchManager { get; private set; }
        internal StatusManager StatusManagerRecorder { get; private set; }
        internal IPtzProvider PtzProvider { get; private set; }
        internal IPtzExtensionProvider PtzExtensionProvider { get; private set; }

        internal PtzExtensionCallback PtzExtensionCallback { get; private set; }

        /// <summary>
        /// Gets the re-apply hardware settings manager.
        /// </summary>
        public ReapplyHardwareSettingsManager ReapplyHardwareSettingsManager { get; private set; }

        /// <summary>Gets the task identifier for the currently scheduled reapply hardware settings task.</summary>
        public Guid ScheduledReapplyHardwareSettingsTaskId { get; set; }
        internal VideoOS.Recorder.WebServer.WebServer WebServer { get; private set; }

        /// <summary>
        /// Gets the driver event handler.
        /// </summary>
        internal DriverEventHandler DriverEventHandler { get; private set; }

        /// <summary>
        /// Gets the driver services.
        /// </summary>
        internal DriverServices DriverServices { get; private set; }

        /// <summary>
        /// Gets the driver event listener.
        /// </summary>
        internal DriverEventListener DriverEventListener { get; private set; }

        internal LicenseManager LicenseManager { get; private set; }

        private SecretHandler SecretHandler { get; set; }

        /// <summary>
        /// Gets the recording server secret for multi-segmentation.
        /// </summary>
        public string Secret { get; private set; }

        /// <summary>
        /// Gets the scheduler.
        /// </summary>
        internal Scheduler Scheduler { get; private set; }

        /// <summary>
        /// Gets the device state manager.
        /// </summary>
        internal DeviceStateManager DeviceStateManager { get; private set; }

        internal AutomaticDeviceDiscoveryManager AutomaticDeviceDiscoveryManager { get; private set; }

        internal SecurityProvider SecurityProvider { get; private set; }

        /// <summary>
        /// Gets the snmp manager.
        /// </summary>
        internal SnmpManager SNMPManager { get; private set; }
        internal RecorderTaskManager TaskManager { get; private set; }
        public MediaDbRepairStatus MediaDbRepairStatus { get; private set; }

        private IServerFileStorageCleanupService RecorderFileStoragePersistedCleanupService { get; set; }
        private IServerFileStorageCleanupService RecorderFileStorageTemporaryCleanupService { get; set; }
        public IServerFileStorage RecorderFileStorage { get; private set; }

        public IDriverProxyInstanceManager DriverProxyInstanceManager { get; private set; }

        public ILocalizedLoggerFactory LocalizedLoggerFactory { get; private set; }

        /// <summary>
        /// Always returns NullLocalizedLogger. Anything written through this property is discarded.
        /// </summary>
        public ILocalizedLogger AuditAndSystemLogger
        {
            get { return NullLocalizedLogger; }
        }
        public ILocalizedLogger ForwardAuditAndSystemLogger { get; set; }

        /// <summary>
        /// Gets the recorder call context.
        /// </summary>
        public ICallContextInfo RecorderCallContextInfo { get; private set; }

        private static CallContextInfo CreateRecorderCallContextInfo()
        {
            string hostname = Dns.GetHostName();
            try
            {
                // The first address of the host entry replaces the DNS name. If resolution throws
                // SocketException, the plain host name from Dns.GetHostName is kept.
                hostname = VideoOS.Utilities.Network.IPHelper.DnsGetHostEntry(Dns.GetHostName()).AddressList[0].ToString();
            }
            catch (SocketException) { }

            var identity = WindowsIdentity.GetCurrent();

            // The context carries the account SID, the account name and the host value chosen
            // above.
            return new CallContextInfo(identity.User.ToString(), identity.Name, hostname);
        }

        #endregion Properties

        #region *** Other public ***

        /// <summary>Gets the host name based on the local host dns name or IP address.</summary>
        /// <returns>The host name based on the local host dns name, or "localhost" if it cannot be resolved.</returns>
        /// <exception cref="System.OutOfMemoryException">If the OS is unable to resolve the received buffers.</exception>
        public string HostName
        {
            get
            {
                try
                {
                    // OutOfMemoryException is rethrown. Any other failure to resolve falls back to
                    // "localhost".
                    return VideoOS.Utilities.Network.IPHelper.DnsGetHostEntry(Dns.GetHostName()).HostName;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                {
                    return "localhost";
                }
            }
        }

        /// <summary>Gets the uri for the internal web server</summary>
        public Uri WebServerUri
        {
            get
            {
                string host = "localhost";
                // A configured web server host always wins. Otherwise the DNS host name is tried,
                // and on failure the value stays "localhost".
                if (RecorderConfig.Instance.WebServer.Host.Length != 0)
                {
                    host = RecorderConfig.Instance.WebServer.Host;
                }
                else
                {
                    try
                    {
                        host = VideoOS.Utilities.Network.IPHelper.DnsGetHostEntry(Dns.GetHostName()).HostName;
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch { }
                }

                // The scheme follows the certificate setting: https when the certificate is
                // enabled, http otherwise. The port is taken from the running web server.
                if (RecorderConfig.Instance.WebServer.Certificate.Enabled == false)
                {
                    return UriHandling.CreateHttpUri(host, WebServer.Port);
                }
                else
                {
                    return UriHandling.CreateHttpsUri(host, WebServer.Port);
                }
            }
        }

        /// <summary>Gets the IP-scan area, if this scanning parameter is used during a network scan for hardware.</summary>
        public string ScanRanges
        {
            get
            {
                // Machine defaults are loaded again on every read, so the result follows the
                // current network setup.
                AddressIntervals addressIntervals = new AddressIntervals();
                addressIntervals.LoadMachineDefaults();
                return addressIntervals.ToXml();
            }
        }

        /// <summary>Gets the time zone of the Recorder.</summary>
        public string TimeZone
        {
            get
            {
                return System.TimeZoneInfo.Local.Id;
            }
        }


        #endregion Other public

        #region Methods
        /// <summary>Gets the host name of the Recorder Event server based on the local host IP address or DNS name.</summary>
        /// <param name="useDnsNames">Try to use name if present.</param>
        /// <param name="driverUri">Uri of the driver. Note: the driver can't be in this list when computing, since the host name must be written in the hardware definition given to the driver.
        /// Normally the driver is waiting for this information at start, so this watch-out is mainly for reload hardware and name updates...
        /// The Recorder's configured web server IP is used (and it defaults to the localhost or name).</param>
        /// <returns>The host name of the Recorder Event server based on the local host IP address or DNS name.</returns>
        /// <exception cref="ArgumentNullException">Thrown if driverUri is null.</exception>
        public string GetEventServerHost(bool useDnsNames, Uri driverUri)
        {
            // The check runs before the alert-port test, so a null uri throws even when the host
            // would be loopback.
            if (driverUri == null)
            {
                throw new ArgumentNullException("driverUri");
            }

            string host = string.Empty;
            // With the alert port disabled, loopback is returned and no configuration or DNS
            // lookup is made.
            if (RecorderConfig.Instance.DriverServices.AlertPortEnabled)
            {
                // A configured alert host overrides every automatic choice below.
                if (RecorderConfig.Instance.DriverServices.Host.Length != 0)
                {
                    host = RecorderConfig.Instance.DriverServices.Host;
                }
                else
                {
                    // IPv4 is preferred whenever the OS supports it. The IPv6 address is
                    // considered only on hosts without IPv4. A wildcard bind address gives no
                    // usable host, so the value stays empty.
                    if (Socket.OSSupportsIPv4)
                    {
                        if (RecorderConfig.Instance.Main.IPv4Address != IPAddress.Any)
                        {
                            host = RecorderConfig.Instance.Main.IPv4Address.ToString();
                        }
                    }
                    else if (Socket.OSSupportsIPv6)
                    {
                        if (RecorderConfig.Instance.Main.IPv6Address != IPAddress.IPv6Any)
                        {
                            host = RecorderConfig.Instance.Main.IPv6Address.ToString();
                        }
                    }

                    if (host.Length == 0)
                    {
                        // The DNS name is used only when the caller asks for names. Every lookup
                        // failure except OutOfMemoryException is ignored, and the next fallback is
                        // tried.
                        if (useDnsNames)
                        {
                            try
                            {
                                host = VideoOS.Utilities.Network.IPHelper.DnsGetHostEntry(Dns.GetHostName()).HostName;
                            }
                            catch (OutOfMemoryException)
                            {
                                throw;
                            }
                            catch { }
                        }

                        if (string.IsNullOrEmpty(host))
                        {
                            // This fallback applies only when the driver uri holds a literal IP
                            // address. It picks the local interface address used to reach the
                            // driver, so that the device can send alerts back over that route.
                            if (driverUri.HostNameType == UriHostNameType.IPv4 || driverUri.HostNameType == UriHostNameType.IPv6)
                            {
                                try
                                {
                                    host = VideoOS.Utilities.Network.IPHelper.GetInterfaceIPAddress(driverUri).ToString();
                                }
                                catch (OutOfMemoryException)
                                {
                                    throw;
                                }
                                catch { }
                            }
                        }

                        if (string.IsNullOrEmpty(host))
                        {
                            IPAddress[] ipAddress = Dns.GetHostAddresses(string.Empty);
                            // The first local address of the preferred family is taken. If none
                            // matches, the method returns an empty string.
                            foreach (IPAddress ip in ipAddress)
                            {
                                if (Socket.OSSupportsIPv4)
                                {
                                    if (ip.AddressFamily != AddressFamily.InterNetwork)
                                    {
                                        continue;
                                    }
                                }
                                else if (Socket.OSSupportsIPv6)
                                {
                                    if (ip.AddressFamily != AddressFamily.InterNetworkV6)
                                    {
                                        continue;
                                    }
                                }
                                host = ip.ToString();
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                host = IPAddress.Loopback.ToString();
            }

            // The chosen host is logged even when it is empty, which shows when every fallback has
            // failed.
            this.Logger.LogDebug("Published alert server host: '{HostName}'", host);

            return host;
        }

        #endregion Methods
    }
}
