/*
 * Runs a background service that samples Windows performance counters and reports their values to
 * a management server over a web-service client. Start launches a startup sequence on a worker
 * task: create a token cache, then repeat token, registration and machine reports until each
 * succeeds. After that it opens the callback web service and starts two timers. The refresh timer
 * pulls the counter configuration and rebuilds the dictionary of active collectors under a write
 * lock. The one-second collect timer samples those collectors and any live counters under read
 * locks and queues values for sending. Stop and Dispose tear the timers, communicator and web
 * service down.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using VideoOS.Diagnostics.Logging;
using VideoOS.DataCollector.Media;
using VideoOS.Common.Crypto;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.Common;
using VideoOS.Vms.Utilities.Oem;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportMachineConfiguration;
using System.Linq;
using System.Diagnostics;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// This is the heart of the data collector service. It has the following responsibilities:
    /// + Startup
    /// + Shutdown
    /// + Sampling the configured and live performance counters and queuing their values for the Management Server
    /// + Periodically contacting and updating itself with the Management Server
    /// + Hosting the data collector web service
    /// </summary>
    sealed class DataCollectorEngine : IDisposable
    {
        /// <summary>
        /// logger instance for logging all the required information and errors
        /// </summary>
        internal static readonly ILog Logger = LogManager.GetLogger("DataCollectorEngine");


        #region Variables

        /// <summary>
        /// The web service that receives configuration callbacks from the management server.
        /// </summary>
        private ServiceHost _webService = null;

        /// <summary>
        /// The timer that periodically triggers the configuration refresh.
        /// </summary>
        internal Timer _configurationRefreshTimer;

        /// <summary>
        /// The timer that periodically triggers data collection.
        /// </summary>
        internal Timer _dataCollectorTimer;

        /// <summary>
        /// Created in StartFunc before any server call and used by every later server request, so
        /// it is null until startup has begun.
        /// </summary>
        internal ManagementServerWebServiceClient Client { get; private set; }

        /// <summary>
        /// This object sends the Counter data when it is dequeued.
        /// </summary>
        private ManagementServerCommunication _serverCommunicator;

        /// <summary>
        /// Live counters keyed case-insensitively by path and guarded by _updateLiveCounterLock;
        /// this class only samples, deactivates and removes entries, and inactive ones are dropped
        /// on the next configuration refresh.
        /// </summary>
        internal static Dictionary<string, PerformanceCounterCollector> _activeLiveCounters = new Dictionary<string, PerformanceCounterCollector>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Last configuration fetched from the server; RefreshConfigurationWithUpdates passes it to
        /// the state manager, so it must have been fetched at least once before rule updates make
        /// sense.
        /// </summary>
        private static DataCollectorConfiguration _datacollectorConfiguration;

        /// <summary>
        /// Created in the constructor and disposed last in Dispose, after the objects that may
        /// still use it.
        /// </summary>
        private static PerformanceCounterReader _performanceCounterReader;

        public static PerformanceCounterReader CounterReader
        {
            get { return _performanceCounterReader; }
        }

        /// <summary>
        /// Set by the constructor with a back reference to this engine; it reads the counter state
        /// rules and, after later refreshes, reloads them.
        /// </summary>
        internal static CounterStateManager CounterStates { get; private set; }

        /// <summary>
        /// Guards _activePerformanceCounters: UpdateCounters takes the write lock, while sampling
        /// and the web-service lookups take read locks and so can run at the same time as each
        /// other.
        /// </summary>
        private readonly ReaderWriterLockSlim _updateConfigurationLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Guards _activeLiveCounters; OnCollectData reads under it and UpdateCounters takes the
        /// write lock to remove inactive live counters.
        /// </summary>
        public static readonly ReaderWriterLockSlim _updateLiveCounterLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Per-category flag set when a category failed to load and its warning was logged, so the
        /// warning is written once until the category loads again; see IsLogged.
        /// </summary>
        internal static Dictionary<string, bool> _warningLogged = new Dictionary<string, bool>();

        // private collection of collectors of active performance counters.
        private Dictionary<string, PerformanceCounterCollector> _activePerformanceCounters = new Dictionary<string, PerformanceCounterCollector>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Registry value name to service name, as read on the previous refresh; UpdateCounters
        /// reports only services whose key is not yet in this map, then replaces it.
        /// </summary>
        internal Dictionary<string, string> InstallerServices = new Dictionary<string, string>();

        /// <summary>
        /// Id the server returned from registration; zero until RegisterDataCollector succeeds, and
        /// passed with every later report.
        /// </summary>
        public static int DataCollectorId { get; private set; }

        /// <summary>StopRequest ManualResetEvent to use as a flag for stopping the service.</summary>
        private ManualResetEvent StopRequest = new ManualResetEvent(false);

        /// <summary>Sync object for configurationRefreshTimer lock.</summary>
        private object sync = new object();
        /// <summary>
        /// Set the first time a configuration with counters is applied, even if the GPU check then
        /// fails, so the GPU placeholder counters are offered at most once per engine.
        /// </summary>
        private bool _gpuCounterInstancesSet;

        /// <summary>
        /// Shared by the web-service client's token behavior; PopulateTokenCache fills it during
        /// startup and Dispose releases it near the end.
        /// </summary>
        internal ITokenCache TokenCache { get; private set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Replaces the static state manager, configuration and counter reader, so the most
        /// recently built engine owns the shared statics.
        /// </summary>
        public DataCollectorEngine()
        {
            CounterStates = new CounterStateManager(this);
            _datacollectorConfiguration = new DataCollectorConfiguration();
            _performanceCounterReader = new PerformanceCounterReader();
            _gpuCounterInstancesSet = false;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Starts the main data collector
        /// 
        /// </summary>
        public void Start()
        {            
            // Returns at once; startup may block for minutes in CallUntilSuccess retries, and Stop
            // can end those retries through StopRequest.
            Task.Run(StartFunc);
        }

        /// <summary>
        /// Stops the running service
        /// </summary>
        public void Stop()
        {
            // Stop runs in this order: signal startup, end both timers, shut down the
            // communicator, then close the web service.
            LogInfo("Data collector engine stopping...");

            // Set first so a startup still looping in CallUntilSuccess returns, and StartFunc then
            // skips creating the communicator, web service and timers.
            StopRequest.Set();

            // One handle per timer; Timer.Dispose(WaitHandle) signals its handle once callbacks
            // already running have completed.
            WaitHandle[] waitHandles = new WaitHandle[] {
                new AutoResetEvent(false),
                new AutoResetEvent(false)
            };

            // Held so OnRefreshConfiguration cannot restart the refresh timer while it is being
            // disposed.
            lock (sync)
            {
                if (_configurationRefreshTimer != null)
                {
                    _configurationRefreshTimer.Dispose(waitHandles[0]);
                }

                if (_dataCollectorTimer != null)
                {
                    _dataCollectorTimer.Dispose(waitHandles[1]);
                }

                // Waits at most 5000 ms for the callbacks to finish; the timers are then set to
                // null, so a refresh callback reaching its finally block sees null and does not
                // restart a timer.
                WaitHandle.WaitAll(waitHandles, 5000);
                _configurationRefreshTimer = null;
                _dataCollectorTimer = null;
            }

            if (_serverCommunicator != null)
            {
                _serverCommunicator.ShutDown();
            }

            if (_webService != null)
            {
                _webService.Close();
            }

            LogInfo("Data collector engine stopped.");
        }

        /// <summary>
        /// Forwards to the server with no exception handling, so communication failures reach the
        /// caller.
        /// </summary>
        public CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId)
        {
            return Client.GetCounterStateRulesConfiguration(dataCollectorId);
        }

        /// <summary>
        /// Tells the server to delete stored state data for counters not in activeCounterPaths;
        /// transport, timeout and interruption failures are logged and swallowed.
        /// </summary>
        public void DeleteNonActiveStates(int dataCollectorId, string[] activeCounterPaths)
        {
            try
            {
                Client.DeleteStateDataFromDataCollector(dataCollectorId, activeCounterPaths);
            }
            catch (ThreadInterruptedException ex)
            {
                LogError("Failed to send delete states from data collector. Exception: " + ex);
            }
            catch (CommunicationException ex)
            {
                LogError("Failed to send delete states from data collector. Exception: " + ex);
            }
            catch (TimeoutException ex)
            {
                LogError("Failed to send delete states from data collector. Exception: " + ex);
            }
        }


        #endregion


        #region Service specific methods
        /// <summary>
        /// The order matters: the client needs the token cache, and registration sets
        /// DataCollectorId, which the service report, the machine report and all later calls use.
        /// </summary>
        private Task StartFunc()
        {
            LogInfo("Data collector engine starting...");

            //If something fails in this call we cannot proceed and will fail until IdP service is available.
            LogInfo("Startup sequence needs to be successful before starting data collector functionality");
            // Any failure here is logged and rethrown, ending startup before any server call is
            // made.
            TokenCache = CreateTokenCache();
            var tokenBehaviorProvider = new TokenBehaviorProvider(TokenCache);
            Client = new ManagementServerWebServiceClient(Config.ManagementServerAddress, tokenBehaviorProvider);

            //Using the method CallUntilSuccess since these method call are not mandatory and are called with a period of 60s,
            //meaning there's time given in order to succeed before retrying.
            CallUntilSuccess(PopulateTokenCache, "PopulateTokenCache");

            // Token population returns false only for a 503 reply, which is retried after 60 s;
            // other token errors are rethrown and end startup, while the three report steps turn
            // network, timeout and interruption failures into retries.
            CallUntilSuccess(RegisterDataCollector, "RegisterDataCollector");

            CallUntilSuccess(ReportInstalledServices, "ReportInstalledServices");

            CallUntilSuccess(ReportMachineProperties, "ReportMachineProperties");

            // Zero timeout only tests the event; if Stop was called during the retries, nothing is
            // started.
            if (!StopRequest.WaitOne(0))
            {
                // Must exist before the collect timer first fires, because OnCollectData enqueues
                // values on it without a null check.
                _serverCommunicator = new ManagementServerCommunication(Client);

                LogInfo("Opening data collector web service");
                _webService = new DataCollectorServiceHost(Config.AuthorizationServerUri);
                _webService.Open();
                LogInfo("Starting timers");
                // The first refresh runs after 1 s; later ones run every
                // ConfigurationRefreshTimeInSec, and OnRefreshConfiguration pauses and re-arms
                // this timer around each run.
                _configurationRefreshTimer = new Timer(OnRefreshConfiguration, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(Config.ConfigurationRefreshTimeInSec));
                // Sampling starts after 5 s and then runs every second; each collector decides
                // through ShouldSample whether it is due on a given tick.
                _dataCollectorTimer = new Timer(OnCollectData, null, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(1));

                LogInfo("Data collector engine startup done.");
            }
            return null;
        }

        /// <summary>
        /// Builds the token handler from a secret kept in two files in the common application-data
        /// folder, and wraps it in a cache; any failure other than running out of memory is logged
        /// and rethrown.
        /// </summary>
        private static TokenCache CreateTokenCache()
        {
            try
            {
                var secretProvider = new FileSecretProvider(OemResources.Instance.DataCollector.CommonApplicationDataFolder, "idp.tmp", "idp.sec");
                using (var secretHandler = new SecretHandler(secretProvider))
                {
                    try
                    {
                        // A failure to remove a secret file is only logged; reading the secret
                        // continues.
                        secretHandler.EnsureUserEncryptedSecret();
                    }
                    catch (RemoveFileSecretException)
                    {
                        LogInfo("Unable to remove secret file");
                    }

                    // The secret handler is disposed on leaving the using block, so the secret is
                    // copied into a string before then.
                    var serviceToken = new IdentityServerTokenHandler(new IdentityServerClientSettings(Config.AuthorizationServerUri, Config.ClientRegistrationId.ToString()), "managementserver", new string(secretHandler.ReadSecret()));
                    return new TokenCache(serviceToken);
                }
            }
            catch (OutOfMemoryException)
            {
                // Rethrown without logging, since logging can itself need memory.
                throw;
            }
            catch (Exception ex)
            {
                LogError(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Failed to initialize communication clients, contact support. Error = {0}", ex));
                throw;
            }
        }        

        private bool PopulateTokenCache()
        {
            try
            {
                // Blocks the startup task until the refresh completes; ConfigureAwait(false) keeps
                // the continuation off any captured context.
                TokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult();
                return true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (IdpException ex)
            {
                // Only 503 is turned into false, which CallUntilSuccess retries after 60 s; any
                // other status is logged and rethrown.
                if (ex.StatusCode == 503)
                {
                    // Service is shutting down, we should just return
                    return false;
                }
                LogError(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Failed to get token from Authorization Server, contact support. Error = {0}", ex));
                throw;
            }
            catch (Exception ex)
            {
                LogError(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Failed to get token from Authorization Server, contact support. Error = {0}", ex));
                throw;
            }
        }

        private bool RegisterDataCollector()
        {
            return ExecuteCatchAndLog(() =>
            {
                // With no cluster address it registers with the plain application id; otherwise
                // the cluster application id is sent too, and in both cases the returned id
                // replaces DataCollectorId.
                if (string.IsNullOrEmpty(Config.ClusterAddress))
                {
                    DataCollectorId = Client.RegisterDataCollectorWithVersion(Config.ApplicationId, Config.HostName, Config.DataCollectorVersion);
                }
                else
                {
                    DataCollectorId = Client.RegisterDataCollectorNewApplicationId(Config.ClusterApplicationId, Config.ApplicationId, Config.HostName, Config.DataCollectorVersion);
                }
                LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Data collector register id = {0}", DataCollectorId));
            }, "RegisterDataCollector");
        }

        private bool ReportMachineProperties()
        {
            return ExecuteCatchAndLog(() =>
            {
                // Sends the machine's properties under the registered id; returns false on a
                // network, timeout or interruption failure so startup retries.
                Client.UpdateMachineProperties(DataCollectorId, MachineProperties.GetAllProperties());
            }, "ReportMachineProperties");
        }

        private bool ReportInstalledServices()
        {
            return ExecuteCatchAndLog(() =>
            {
                // The server supplies the list of service applications; only their IsInstalled
                // flags are set here before sending the list back.
                ServiceApplication[] serviceApplications = Client.GetServiceApplicationList(DataCollectorId);
                // App setting AllServicesInstalled equal to 1 marks every listed application
                // installed; any other value, default 0, asks the local machine instead.
                if (Config.GetAppSettingInt("AllServicesInstalled", 0) == 1)
                {
                    for (int i = 0; i < serviceApplications.Length; i++)
                        serviceApplications[i].IsInstalled = true;
                }
                else
                    InstalledServices.EnumServiceApplications(ref serviceApplications);
                // Sends the updated list, so the server's installed flags reflect this machine.
                Client.RegisterServiceApplication(DataCollectorId, serviceApplications);
            }, "ReportInstalledServices");
        }

        private void OnCollectData(object state)
        {
            // One timestamp for the whole tick so every counter sampled in this tick, timed or
            // live, shares it.
            var sampleTime = DateTime.UtcNow;
            // Lazily filled map of category name to its current instance names, shared by all
            // counters in this tick so each category is queried at most once per tick.
            Dictionary<string, HashSet<string>> cache = null;

            #region Timed sampling

            // Read lock so UpdateCounters cannot add or remove collectors mid-iteration; other
            // readers may run at the same time.
            _updateConfigurationLock.EnterReadLock();
            try
            {
                foreach (var counter in _activePerformanceCounters.Values)
                {
                    // Until a counter has delivered its first real value it is sampled on every
                    // tick, whatever its sample frequency.
                    if (!counter.InitValuesSent) //need to init or refresh the values we have
                    {
                        // A missing multi-instance instance makes IsCounterActive mark the counter
                        // inactive, and the next configuration refresh removes it and reports it
                        // obsolete.
                        if (IsCounterActive(counter, ref cache))//try sample the collect the first value
                        {
                            counter.SampleData(sampleTime);
                            //seems we have enough samples and are able to provide something valuable. Let's send that an exit the loop
                            var performanceCounterValue = counter.GetValue();
                            // Small configurations send the first value without waiting for a
                            // batch; with BatchSize 100 and 40 active counters, 40 < 100 gives
                            // true, while 150 counters give false.
                            performanceCounterValue.SendImmediately = _activePerformanceCounters.Values.Count < Config.BatchSize;
                            // An unknown value is not queued and InitValuesSent stays false, so
                            // the counter is tried again on the next tick.
                            if (!(performanceCounterValue is UnknownPerformanceCounterValue))
                            {
                                _serverCommunicator.Enqueue(new[] { performanceCounterValue });
                                counter.InitValuesSent = true;
                            }
                        }
                        // Skips the regular path so a counter is not sampled twice in the same
                        // tick.
                        continue;
                    }

                    // Regular sampling honours the counter's frequency through ShouldSample, so a
                    // slow counter is skipped on most one-second ticks.
                    if (!counter.ShouldSample(sampleTime))
                    {
                        continue;
                    }

                    // Same instance check as above; a counter whose instance disappeared is marked
                    // inactive and not sampled.
                    if (!IsCounterActive(counter, ref cache))
                    {
                        continue;
                    }

                    // NOTE : We might need to sync this with the webservice that allows the management server to fetch counters,
                    // although this might not be necessary because of the locking of the ActivePerformanceCounter object.
                    counter.SampleData(sampleTime);
                    // Without history the sample is kept in the collector only, for on-demand
                    // reads such as GetCounterSample, and nothing is queued.
                    if (counter.EnableHistory)
                    {
                        var value = counter.GetValue();
                        if (!(value is UnknownPerformanceCounterValue))
                        {
                            _serverCommunicator.Enqueue(new[] { value });
                        }
                    }
                }
            }
            finally
            {
                _updateConfigurationLock.ExitReadLock();
            }

            #endregion

            #region Live Sampling

            // Live counters have their own lock so refreshing them does not block timed sampling,
            // and the reverse.
            _updateLiveCounterLock.EnterReadLock();
            try
            {
                foreach (var counter in _activeLiveCounters.Values)
                {
                    // Inactive live counters stay in the dictionary until the next configuration
                    // refresh removes them.
                    if (!counter.Active)
                    {
                        continue;
                    }

                    // With a 60 s timeout and a sample at 12:01:00, a last request at 12:00:00 or
                    // earlier gives true and the counter is deactivated.
                    if (counter.LastLiveRequest <= sampleTime.Subtract(TimeSpan.FromSeconds(Config.LiveCounterInactivityTimeoutInSeconds)))
                    {
                        LogInfo("Scheduling live counter for removal due to inactivity: (" + counter.Path + ")");
                        counter.Active = false; // we want to remove all counters that have not had any requests within the inactivity timeout
                        continue;
                    }

                    // A live counter is sampled only when its collector reports it is due.
                    if (!counter.ShouldSample(sampleTime))
                    {
                        continue;
                    }

                    // Unlike timed counters, a live counter whose instance is missing is only
                    // skipped, not deactivated, so it is sampled again once the instance returns.
                    if (counter.CategoryType == PerformanceCounterCategoryType.MultiInstance &&
                        !CheckInstanceExists(counter.InstanceName, counter.CategoryName, ref cache))
                    {
                        continue;
                    }

                    // NOTE : We might need to sync this with the webservice that allows the management server to fetch counters,
                    // although this might not be necessary because of the locking of the ActivePerformanceCounter object.
                    counter.SampleData(sampleTime);
                }
            }
            finally
            {
                _updateLiveCounterLock.ExitReadLock();
            }

            #endregion
        }

        /// <summary>
        /// The first parameter is compared against instance names; names are matched
        /// case-insensitively, and a category not in the cache is read once and stored.
        /// </summary>
        private static bool CheckInstanceExists(string counterName, string categoryName, ref Dictionary<string, HashSet<string>> cache)
        {
            // Creates the per-tick cache on first use; passing it by ref lets the caller keep the
            // map it allocates.
            cache = cache ?? new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            HashSet<string> instanceNames;
            if (!cache.TryGetValue(categoryName, out instanceNames))
            {
                // Reading the instance names can throw if the category does not exist on this
                // machine; nothing here catches that.
                var category = new PerformanceCounterCategory(categoryName);

                instanceNames = new HashSet<string>(category.GetInstanceNames(), StringComparer.OrdinalIgnoreCase);
                cache[categoryName] = instanceNames;
            }
            // Example: a cached list of the instances "_total" and "1" makes "_TOTAL" return true
            // and "2" return false.
            return instanceNames.Contains(counterName);
        }

        /// <summary>
        /// Single-instance counters always count as active; a multi-instance counter is active only
        /// while its instance exists, and becomes inactive otherwise.
        /// </summary>
        private static bool IsCounterActive(PerformanceCounterCollector counter, ref Dictionary<string, HashSet<string>> cache)
        {
            if (counter.CategoryType == PerformanceCounterCategoryType.MultiInstance &&
                !CheckInstanceExists(counter.InstanceName, counter.CategoryName, ref cache))
            {
                // Cleared here and never set back in this class, so the counter stays inactive
                // until RemoveObsoleteCounters drops it.
                counter.Active = false;
                return false;
            }
            return true;
        }

        private void OnRefreshConfiguration(object state)
        {
            try
            {
                // Pauses the periodic timer so a slow refresh does not overlap the next one; the
                // finally block re-arms it.
                lock (sync)
                {
                    if (_configurationRefreshTimer != null)
                    {
                        //Stop "infinity" timer                        
                        _configurationRefreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                }

                // Network, timeout and interruption failures are logged and leave the previous
                // configuration in force; the next attempt comes after one full interval.
                ExecuteCatchAndLog(() =>
                {
                    LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Preparing to update configuration..."));

                    // Replaces the shared configuration before the empty check, so an empty reply
                    // is still what RefreshConfigurationWithUpdates later passes on.
                    _datacollectorConfiguration = Client.GetDataCollectorConfiguration(DataCollectorId);


                    // An empty reply is logged and the active counters, GPU counters and state
                    // rules are left as they are.
                    if (_datacollectorConfiguration.ConfiguredCounters.Length == 0)
                    {
                        LogError(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Empty configuration recieved from server"));
                        return;
                    }

                    LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Sucessfully retrieved configuration from server"));
                    // Rebuilds the collectors and reports new and obsolete counters before the
                    // state rules below are read.
                    UpdateCounters(_datacollectorConfiguration);


                    // The flag is set before the GPU check, so even a failing check is not
                    // repeated on later refreshes.
                    if (!_gpuCounterInstancesSet)
                    {
                        _gpuCounterInstancesSet = true;
                        using (var nvidiaInformation = new NvidiaInformationWrapper())
                        {
                            // Three zero placeholder GPU counters are sent only when the GPU
                            // wrapper reports the capability; otherwise only an info message is
                            // logged.
                            if (nvidiaInformation.HasHACapability())
                            {
                                //Add GPU specific counters as part of configuration refresh. In this way complete configuration is downloaded to collector
                                Client.AddPerformanceCounterDataWithConfigRefresh(new PerformanceCounterData
                                {
                                    DataCollectorId = DataCollectorId,
                                    Values = CreateGPUCounterInstances().ToArray()
                                });
                            }
                            else
                            {
                                LogInfo("No Nvidia card present, won't create counter instances.");
                            }

                        }
                    }

                    // need to read and analyze state rules configuration each time configuration has been updated - state rules are cached as well
                    if (!CounterStates.ConfigurationLoaded)
                    {
                        // The first configuration goes to ReadConfiguration; later ones trigger
                        // RefreshConfiguration, which takes no argument.
                        CounterStates.ReadConfiguration(_datacollectorConfiguration);
                    }
                    else
                    {
                        CounterStates.RefreshConfiguration();
                    }
                }, "OnRefreshConfiguration");
            }
            finally
            {
                // Runs after success or failure; a null timer here means Stop or Dispose already
                // ran, so the timer is not revived.
                lock (sync)
                {
                    if (_configurationRefreshTimer != null)
                    {
                        //Start/Restart "infinity" timer                        
                        _configurationRefreshTimer.Change(TimeSpan.FromSeconds(Config.ConfigurationRefreshTimeInSec), TimeSpan.FromSeconds(Config.ConfigurationRefreshTimeInSec));
                    }
                }
            }
            // Logged after each refresh attempt, successful or not.
            LogInfo($"The current queue length is: {ManagementServerCommunication.CurrentQueueSize} items");
        }

        /// <summary>
        /// Reads the values under a fixed key in the 32-bit view of HKLM: each value name is used
        /// as the key and its data, cast to string, as the service name.
        /// </summary>
        private static Dictionary<string, string> GetInstalledServicesList()
        {
            // In a verbatim string the doubled backslashes stay doubled, and the text is passed to
            // OpenSubKey exactly as written.
            string keyPath = @"SOFTWARE\\VideoOS\\Installation";
            try
            {
                // Both keys are disposed by the using blocks even when a value read throws.
                using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (RegistryKey key = hklm.OpenSubKey(keyPath))
                    {
                        if (key != null)
                        {
                            var services = new Dictionary<string, string>();
                            string[] values = key.GetValueNames();
                            foreach (string value in values)
                            {
                                // Add throws on a repeated name, but registry value names under
                                // one key are unique.
                                services.Add(value, (string)key.GetValue(value));
                                Logger.LogInfo("Service added: " + value + " for " + services[value]);
                            }
                            return services;
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // Access problems are logged as warnings and an empty map is returned, as when the
                // key is missing.
                Logger.LogWarning(e.Message);
            }
            catch (System.Security.SecurityException e)
            {
                Logger.LogWarning(e.Message);
            }
            // Reached when the key is absent or access failed; the empty map then replaces
            // InstallerServices in UpdateCounters.
            return new Dictionary<string, string>();
        }

        private void UpdateCounters(DataCollectorConfiguration configuration)
        {
            // The slow work of expanding the configuration into instances happens before the write
            // lock, so sampling is not blocked during it.
            LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Active counters before applying new configuration: {0}", _activePerformanceCounters.Count));

            // Keyed case-insensitively by counter path; holds the full desired set of instances,
            // which drives both updates and removals.
            Dictionary<string, PerformanceCounterInstance> allCounterInstances = GetAllCounterInstances(configuration);
            int LogLength;
            PerformanceCounterData addedCounters = null;
            string[] notifyServerObsoleteInstances = null;

            // Held while the active collector dictionary changes; server calls wait until after it
            // is released.
            _updateConfigurationLock.EnterWriteLock();
            try
            {
                // Zero means this is the first configuration applied, which decides below whether
                // new counters are reported at once.
                int originalCounterCount = _activePerformanceCounters.Count;


                List<PerformanceCounterValue> addedCollectors = new List<PerformanceCounterValue>();
                //first, go over the existing counters:
                foreach (PerformanceCounterInstance newInstance in allCounterInstances.Values)
                {
                    UpdateExistingCounters(newInstance, ref addedCollectors);
                }

                //Add counter with value 0 to represent the services
                int firstServiceIndex = addedCollectors.Count;
                // Values for new counters come first in addedCollectors and service values after
                // them; firstServiceIndex, just above, marks where the service values start.
                var newInstalledServicesList = GetInstalledServicesList();
                foreach (var service in newInstalledServicesList)
                {
                    if (this.InstallerServices.ContainsKey(service.Key))
                        continue;
                    // Running gives 0 and anything else gives 1; e.g. a stopped service is
                    // reported with RawValue 1 and CalculatedValue 1.0.
                    var value = new ServiceControlManager().IsRunning(service.Value)? 0 : 1;
                    addedCollectors.Add(new PerformanceCounterValue
                    {
                        CalculatedValue = (float)value,
                        CategoryName = @"Windows Services",
                        CollectionTime = DateTime.UtcNow,
                        CounterName = service.Value,
                        InstanceName = service.Key,
                        RawValue = value
                    });
                }
                // Replaced even when empty, so a service that comes back to the registry later is
                // reported again.
                this.InstallerServices = newInstalledServicesList;

                // When there were no active counters before this update, only the service values
                // are sent here. On the first configuration every counter is new and is left for
                // the normal sampling cycle, which sends initial values with InitValuesSent.
                if (originalCounterCount == 0)
                    addedCollectors.RemoveRange(0, firstServiceIndex);
                // Example: on a first configuration with 10 new counters and 3 services,
                // firstServiceIndex is 10 and RemoveRange(0, 10) leaves only the 3 service values
                // to send.
                if (addedCollectors.Count > 0)
                {
                    //first configuration should be handled as one bunch
                    addedCounters = new PerformanceCounterData
                    {
                        DataCollectorId = DataCollectorId,
                        Values = addedCollectors.ToArray()
                    };
                }


                // Also removes collectors that sampling marked inactive, so the obsolete list
                // covers both cases.
                RemoveObsoleteCounters(allCounterInstances, out notifyServerObsoleteInstances);
                // Captured inside the lock because the count can change once it is released.
                LogLength = _activePerformanceCounters.Count;
            }
            finally
            {
                _updateConfigurationLock.ExitWriteLock();
            }

            // The out array is always assigned, so its Length can be read even when nothing was
            // removed.
            if (notifyServerObsoleteInstances.Length != 0)
            {
                //Inform management server about obsolete counters
                Client.MarkPerformanceCounterDataAsObsolete(notifyServerObsoleteInstances);
                CounterStates.RemoveObsoleteRules(notifyServerObsoleteInstances);
            }

            if (addedCounters != null)
            {
                //strip ID from the instance - we need to remove that for the integration plugin purposes
                addedCounters.Values = addedCounters.Values.Select(i =>
               {
                   Guid guid;
                   // When the instance name contains an id, the whole name is replaced by that id
                   // in brackets; other names are sent unchanged.
                   i.InstanceName = WebService.Common.DataCollectorService.PerformanceCounterInstance.InstanceNameContainsId(i.InstanceName, out guid)
                                    ? $"[{guid.ToString()}]" : i.InstanceName;
                   return i;
               }).ToArray();
                Client.AddPerformanceCounterDataWithConfigRefresh(addedCounters);
            }

            // update live counters
            _updateLiveCounterLock.EnterWriteLock();
            try
            {
                // Live counters marked inactive by sampling are removed under the live-counter
                // write lock.
                UpdateLiveCounters();
            }
            finally
            {
                _updateLiveCounterLock.ExitWriteLock();
            }

            LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Sucessfully applied new configuration; active counters: {0}", LogLength));
        }

        /// <summary>
        /// Builds three zero-valued counters with instance "_total" in one GPU category, for
        /// decoder, rendering and memory usage; the caller sends them with a configuration refresh.
        /// </summary>
        private static List<PerformanceCounterValue> CreateGPUCounterInstances()
        {
            var instances = new List<PerformanceCounterValue>();

            //Decoder
            instances.Add(new PerformanceCounterValue
            {
                CalculatedValue = 0,
                CategoryName = "VideoOS Recording Server GPU Performance",
                CollectionTime = DateTime.UtcNow,
                CounterName = "% Decoder Usage",
                InstanceName = "_total",
                RawValue = 0
            });

            //Rendering
            instances.Add(new PerformanceCounterValue
            {
                CalculatedValue = 0,
                CategoryName = "VideoOS Recording Server GPU Performance",
                CollectionTime = DateTime.UtcNow,
                CounterName = "% Rendering Usage",
                InstanceName = "_total",
                RawValue = 0
            });

            //Memory
            instances.Add(new PerformanceCounterValue
            {
                CalculatedValue = 0,
                CategoryName = "VideoOS Recording Server GPU Performance",
                CollectionTime = DateTime.UtcNow,
                CounterName = "% Memory Usage",
                InstanceName = "_total",
                RawValue = 0
            });
            return instances;
        }

        /// <summary>
        /// Removes collectors whose path is no longer configured, then those marked inactive, and
        /// returns every removed path through the out parameter.
        /// </summary>
        private void RemoveObsoleteCounters(Dictionary<string, PerformanceCounterInstance> allCounterInstances, out string[] notifyServerObsoleteInstances)
        {
            // Left outer join: an active key with no match yields a default pair whose Key is
            // null, so only unconfigured paths are selected.
            IEnumerable<string> obsolete = from apc in _activePerformanceCounters
                                           join n in allCounterInstances on apc.Key equals n.Key into outer
                                           from n in outer.DefaultIfEmpty()
                                           where n.Key == null
                                           select apc.Key;
            List<string> obsoleteList = obsolete.ToList();
            // Both names point to the same list, so the AddRange below extends the first batch
            // that this list already holds.
            List<string> notifyServerObsoleteList = obsoleteList;

            foreach (var item in obsoleteList)
            {
                LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Removing Counter: ({0})", item));
                _activePerformanceCounters.Remove(item);
            }

            // Runs after the first removals, so a path is not counted twice.
            obsolete = from apc in _activePerformanceCounters
                       where apc.Value.Active == false
                       select apc.Key;

            obsoleteList = obsolete.ToList();
            // obsoleteList now refers to a new list, so this appends the inactive paths to the
            // first batch without changing the list being looped over.
            notifyServerObsoleteList.AddRange(obsoleteList);
            notifyServerObsoleteInstances = notifyServerObsoleteList.ToArray();
            foreach (var item in obsoleteList)
            {
                LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Removing Counter (Inactive): ({0})", item));
                _activePerformanceCounters.Remove(item);
            }
        }

        private void UpdateExistingCounters(PerformanceCounterInstance newInstance, ref List<PerformanceCounterValue> addedCollectors)
        {
            string logMessage;
            string path = newInstance.Path;

            PerformanceCounterCollector counterCache;
            // Existing collectors are changed in place, so their state, including InitValuesSent,
            // is kept across refreshes.
            if (_activePerformanceCounters.TryGetValue(path, out counterCache))
            {
                // A change in frequency or history updates both fields together.
                if (counterCache.SampleFrequency != newInstance.SampleFrequency || counterCache.EnableHistory != newInstance.EnableHistory)
                {
                    logMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updating Counter: ({0}). Current Frequency: {1}, New Frequency: {2}, History enabled= {3}", path, counterCache.SampleFrequency, newInstance.SampleFrequency, newInstance.EnableHistory);
                    LogInfo(logMessage);
                    counterCache.SampleFrequency = newInstance.SampleFrequency;
                    counterCache.EnableHistory = newInstance.EnableHistory;
                }

                // The instance name is copied separately, since the path lookup is
                // case-insensitive and the names may differ only in case.
                if (counterCache.InstanceName != newInstance.InstanceName)
                {
                    logMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Updating Counter: ({0}). Current instance name : {1}, New instance name: {2}", path, counterCache.InstanceName, newInstance.InstanceName);
                    LogInfo(logMessage);
                    counterCache.InstanceName = newInstance.InstanceName;
                }
            }
            else
            {
                LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Adding Counter: ({0}), Instance name: {1} Frequency: {2}, History enabled= {3}", newInstance.Path, newInstance.InstanceName, newInstance.SampleFrequency, newInstance.EnableHistory));
                // New collectors start with InitValuesSent unset, so the next collect tick starts
                // trying to deliver their first value.
                counterCache = new PerformanceCounterCollector(newInstance);
                _activePerformanceCounters[path] = counterCache;
                //create pending counter value
                addedCollectors.Add(new PerformanceCounterValue
                {
                    CalculatedValue = 0,
                    CategoryName = counterCache.CategoryName,
                    CollectionTime = DateTime.UtcNow,
                    CounterName = counterCache.CounterName,
                    InstanceName = counterCache.InstanceName,
                    RawValue = 0
                });
            }
        }

        /// <summary>
        /// Called under the live-counter write lock; it only removes entries marked inactive and
        /// logs how many remain.
        /// </summary>
        private static void UpdateLiveCounters()
        {
            // remove obsolete counters
            IEnumerable<string> obsolete = from apc in _activeLiveCounters
                                           where apc.Value.Active == false
                                           select apc.Key;

            // Copied to an array before removing, because a dictionary cannot change while it is
            // enumerated.
            string[] obsoleteList = obsolete.ToArray();
            foreach (var item in obsoleteList)
            {
                LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Removing Live Counter (Inactive): ({0})", item));
                _activeLiveCounters.Remove(item);
            }

            // refresh the count of live counters
            int currentLiveCounts = _activeLiveCounters.Count;
            LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Sucessfully maintained live counters; currently active live counters: {0}", currentLiveCounts));
        }

        private static void WriteExceptionMessage(Exception ex, string actionString)
        {
            LogError(actionString);
            LogError(ex.Message);
        }

        /// <summary>
        /// Gets all the counter instances, given a configuration object. This is somewhat safe from certain PerformanceCounter exceptions:
        /// InvalidOperationsException
        /// </summary>
        /// <param name="configuration"></param>
        /// <returns></returns>
        private static Dictionary<string, PerformanceCounterInstance> GetAllCounterInstances(DataCollectorConfiguration configuration)
        {
            // Paths compare case-insensitively, so two configured entries that differ only in case
            // map to one instance.
            var allInstances = new Dictionary<string, PerformanceCounterInstance>(StringComparer.OrdinalIgnoreCase);

            for (int i = 0; i < configuration.ConfiguredCounters.Length; i++)
            {
                string counterCategory = configuration.ConfiguredCounters[i].CounterInstance.CategoryName;
                // Constructing the category does not touch the system; CounterExists below is what
                // can throw InvalidOperationException when the category is absent.
                var perfCounterCategory = new PerformanceCounterCategory(configuration.ConfiguredCounters[i].CounterInstance.CategoryName);
                try
                {
                    // A missing counter in an existing category is warned about on every refresh,
                    // unlike the one-time category warning.
                    if (perfCounterCategory.CounterExists(configuration.ConfiguredCounters[i].CounterInstance.CounterName))
                    {
                        Dictionary<string, PerformanceCounterInstance> counterInstances = GetPerformanceCounterInstances(perfCounterCategory, configuration.ConfiguredCounters[i]);

                        // The first value for each path is kept; later duplicates are skipped.
                        foreach (var pair in counterInstances)
                        {
                            // When two configured counters expand to the same path, the one
                            // earlier in the configuration keeps its frequency and history
                            // settings.
                            if (!allInstances.ContainsKey(pair.Key))
                                allInstances.Add(pair.Key, pair.Value);
                        }

                        // A successful load clears a category's earlier warning flag, so a later
                        // failure is logged again.
                        if (IsLogged(counterCategory, false))
                            _warningLogged[counterCategory] = false;
                    }
                    else
                    {
                        LogWarning(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The category named: '{0}' does not contain the counter: '{1}'", configuration.ConfiguredCounters[i].CounterInstance.CategoryName, configuration.ConfiguredCounters[i].CounterInstance.CounterName));
                    }
                }
                catch (InvalidOperationException ex)
                {
                    // Logged only when the category was not already flagged, so a category that
                    // keeps failing is warned about once.
                    if (!IsLogged(counterCategory, true))
                    {
                        _warningLogged[counterCategory] = true;
                        LogWarning(string.Format(System.Globalization.CultureInfo.InvariantCulture, "An exception happened during loading counter '{0}' from category '{1}'. {2}", configuration.ConfiguredCounters[i].CounterInstance.CounterName, configuration.ConfiguredCounters[i].CounterInstance.CategoryName, ex.ToString()));
                    }
                    // The failing counter is skipped and the others in the configuration still
                    // load.
                    continue;
                }
            }

            return allInstances;
        }

        /// <summary>
        /// Returns the stored flag; an unknown category is recorded with the given value and false
        /// is returned, e.g. a first call with true stores true yet returns false.
        /// </summary>
        private static bool IsLogged(string categoryName, bool value)
        {
            bool isLogged;
            if (!_warningLogged.TryGetValue(categoryName, out isLogged))
            {
                _warningLogged.Add(categoryName, value);
            }

            return isLogged;
        }

        /// <summary>
        /// Helper method - Gets all the instances of a PerformanceCounter given a category, given a counter name, and given instance name.
        /// 
        /// This is somewhat safe from certain Performance Counter exceptions:
        /// InvalidOperationException
        /// 
        /// </summary>
        /// <param name="category"></param>
        /// <param name="counterConfiguration"></param>
        /// <returns></returns>
        public static Dictionary<string, PerformanceCounterInstance> GetPerformanceCounterInstances(PerformanceCounterCategory category, PerformanceCounterConfiguration counterConfiguration)
        {
            var instances = new Dictionary<string, PerformanceCounterInstance>(StringComparer.OrdinalIgnoreCase);
            // Reading the category type can throw for a missing category; callers catch
            // InvalidOperationException.
            PerformanceCounterCategoryType type = category.CategoryType;

            // An explicit instance name, or a category without instances, gives exactly one entry
            // built from the configured names.
            if (type == PerformanceCounterCategoryType.SingleInstance || !string.IsNullOrEmpty(counterConfiguration.CounterInstance.InstanceName))
            {
                var instance = new PerformanceCounterInstance
                {
                    CategoryName = counterConfiguration.CounterInstance.CategoryName,
                    CounterName = counterConfiguration.CounterInstance.CounterName,
                    InstanceName = counterConfiguration.CounterInstance.InstanceName,
                    CategoryType = type,
                    SampleFrequency = counterConfiguration.SampleFrequency,
                    CounterDirection = counterConfiguration.CounterInstance.CounterDirection,
                    EnableHistory = counterConfiguration.CounterInstance.EnableHistory,
                    TriggerStatePerValue = counterConfiguration.CounterInstance.TriggerStatePerValue
                };
                instances.Add(instance.Path, instance);
            }
            else if (type == PerformanceCounterCategoryType.MultiInstance)
            {
                // A multi-instance counter with no instance name expands to one entry per instance
                // present right now; instances appearing later are picked up on a following
                // refresh.
                string[] instanceNames = category.GetInstanceNames();
                foreach (var name in instanceNames)
                {
                    var instance = new PerformanceCounterInstance
                    {
                        CategoryName = counterConfiguration.CounterInstance.CategoryName,
                        CounterName = counterConfiguration.CounterInstance.CounterName,
                        InstanceName = name,
                        CategoryType = type,
                        SampleFrequency = counterConfiguration.SampleFrequency,
                        CounterDirection = counterConfiguration.CounterInstance.CounterDirection,
                        EnableHistory = counterConfiguration.CounterInstance.EnableHistory,
                        TriggerStatePerValue = counterConfiguration.CounterInstance.TriggerStatePerValue
                    };
                    // Case-insensitive paths can collide; the first instance is kept and later
                    // ones are warned about and skipped.
                    if (!instances.ContainsKey(instance.Path))
                    {
                        instances.Add(instance.Path, instance);
                    }
                    else
                    {
                        LogWarning("Perfomance counter instance with same path. Skipping the instance. Instance category: " + instance.CategoryName + ", counter name: " + instance.CounterName + " Instance name " + instance.InstanceName);
                    }
                }
            }

            return instances;
        }


        #region other

        /// <summary>
        /// Dispose releases timers and the communication objects before the locks, and the reader
        /// and token cache last; it does not call Stop.
        /// </summary>
        public void Dispose()
        {
            // Disposed first, so a CallUntilSuccess still waiting on it would then throw
            // ObjectDisposedException.
            StopRequest.Dispose();
            if (_dataCollectorTimer != null)
            {
                _dataCollectorTimer.Dispose();
            }
            lock (sync)
            {
                if (_configurationRefreshTimer != null)
                {
                    _configurationRefreshTimer.Dispose();
                    _configurationRefreshTimer = null;
                }
            }
            if (CounterStates != null)
            {
                CounterStates.Dispose();
            }
            if (Client != null)
            {
                Client.Dispose();
            }
            if (_serverCommunicator != null)
            {
                _serverCommunicator.Dispose();
            }
            if (_webService != null)
            {
                ((IDisposable)this._webService).Dispose();
            }

            //need to delete the managed objects
            if (_updateConfigurationLock != null)
            {
                _updateConfigurationLock.Dispose();
            }
            if (_updateLiveCounterLock != null)
            {
                _updateLiveCounterLock.Dispose();
            }

            // Child classes (PerformanceCounterReader and TokenCache) must be disposed last
            if (TokenCache != null)
            {
                ((IDisposable)TokenCache).Dispose();
            }

            // Disposed unconditionally, since the constructor always creates it.
            _performanceCounterReader.Dispose();
        }

        /// <summary>
        /// Returns the instance descriptions of active collectors whose category and counter names
        /// match case-insensitively; no match gives an empty array.
        /// </summary>
        public PerformanceCounterInstance[] GetPossibleCounterInstances(string category, string counterName)
        {
            _updateConfigurationLock.EnterReadLock();

            try
            {
                // Null arguments become empty strings so Equals can be called on them; they then
                // match only collectors with empty names.
                category = category ?? string.Empty;
                counterName = counterName ?? string.Empty;

                // Copied to an array inside the read lock so the result does not depend on the
                // dictionary after the lock is released.
                var activePerfCounters = _activePerformanceCounters.Values
                    .Where(p => category.Equals(p.CategoryName, StringComparison.OrdinalIgnoreCase) &&
                                counterName.Equals(p.CounterName, StringComparison.OrdinalIgnoreCase)).ToArray();

                List<PerformanceCounterInstance> liveCounters = new List<PerformanceCounterInstance>();
                foreach (var counter in activePerfCounters)
                {
                    liveCounters.Add(counter.GetInstance());
                }
                return liveCounters.ToArray();
            }
            finally { _updateConfigurationLock.ExitReadLock(); }
        }

        /// <summary>
        /// Short circuits the CounterRefresh cycle. Updates a counter instance and samples it directly. 
        /// Only a single counter sample will be returned.
        /// </summary>
        /// <param name="counterPath">path of an active performance counter</param>
        /// <returns>A counter value object.</returns>
        public PerformanceCounterValue GetCounterSample(string counterPath)
        {
            // Read lock only, so this can run while OnCollectData samples the same collector.
            _updateConfigurationLock.EnterReadLock();
            try
            {
                PerformanceCounterCollector counter;
                // An unknown path returns null rather than throwing.
                if (!_activePerformanceCounters.TryGetValue(counterPath, out counter))
                {
                    return null;
                }

                // Samples with no timestamp argument and returns the value at once, outside the
                // timer cycle.
                counter.SampleData();
                return counter.GetValue();
            }
            finally { _updateConfigurationLock.ExitReadLock(); }
        }

        /// <summary>
        /// Returns the sample frequency of the collector for a path.
        /// </summary>
        public int GetCounterSampleFrequency(string counterPath)
        {
            _updateConfigurationLock.EnterReadLock();
            try
            {
                PerformanceCounterCollector counter;
                if (!_activePerformanceCounters.TryGetValue(counterPath, out counter))
                {
                    // An unknown path returns int.MaxValue, the largest possible frequency value.
                    return int.MaxValue;
                }
                return counter.SampleFrequency;
            }
            finally { _updateConfigurationLock.ExitReadLock(); }
        }
        #endregion

        #endregion

        #region States and Events

        /// <summary>
        /// Passes the last configuration fetched by OnRefreshConfiguration, which is still the
        /// constructor's empty object if no refresh has completed.
        /// </summary>
        internal static void RefreshConfigurationWithUpdates(CounterStateRulesConfigurationUpdate[] ruleConfigUpdates)
        {
            CounterStates.RefreshConfigurationWithUpdates(ruleConfigUpdates, _datacollectorConfiguration);
        }

        private static void LogWarning(string logMessage)
        {
            Logger.LogWarning(logMessage);
        }

        private static void LogInfo(string logMessage)
        {
            Logger.LogInfo(logMessage);
        }

        private static void LogError(string logMessage)
        {
            Logger.LogError(logMessage);
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Calls func until it returns true, waiting 60 s between tries; Stop ends the wait at
        /// once, and exceptions from func reach the caller.
        /// </summary>
        private void CallUntilSuccess(Func<bool> func, string funcName)
        {
            // Returns at once if stop was already requested, so later startup steps are skipped as
            // well.
            if (StopRequest.WaitOne(0))
            {
                return;
            }

            bool done = false;
            LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} executing...", funcName));
            while (!done)
            {
                // A false result leads to a wait of up to 60 s; if Stop signals during that wait
                // the method returns without logging completion.
                done = func.Invoke();

                //No success - let's try again in XX seconds
                if (!done && StopRequest.WaitOne(TimeSpan.FromSeconds(60)))
                {
                    return;
                }
            }

            LogInfo(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} execution done...", funcName));
        }

        /// <summary>
        /// Turns network, timeout and interruption failures into false after logging the message;
        /// any other exception reaches the caller.
        /// </summary>
        private static bool ExecuteCatchAndLog(Action action, string actionMessage)
        {
            try
            {
                // True means the action finished without throwing, even if it returned early as
                // the empty-configuration branch does.
                action.Invoke();
                return true;
            }
            catch (ThreadInterruptedException timeoutException)
            {
                WriteExceptionMessage(timeoutException, actionMessage);
                return false;
            }
            catch (CommunicationException commException)
            {
                WriteExceptionMessage(commException, actionMessage);
                return false;
            }
            catch (TimeoutException timeoutException)
            {
                WriteExceptionMessage(timeoutException, actionMessage);
                return false;
            }
        }
        #endregion


    }
}
