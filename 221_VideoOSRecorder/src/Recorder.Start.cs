/*
 * Starts a recording server in a fixed order, stopping or failing as soon as one step cannot
 * complete. First come logging, server registration and access tokens. Then groups of independent
 * initialization tasks run, and the startup waits after each group. A failover or hot-standby
 * recorder then blocks until it is activated and reloads its configuration. After that, edge
 * storage, pipelines, web server, rule engine and communication start, and periodic jobs and
 * timers are set up. Shutdown requests are checked between steps through IsClosing, and every step
 * that fails ends up as a RecorderStartupException that the outer catch in Start logs and
 * rethrows.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.IO.Drivers;
using VideoOS.IO.DRARIVELDriver;
using VideoOS.Recorder;
using VideoOS.Common;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.EdgeStorageManagement;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.ServerCommunication;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Common.ServerLog;
using VideoOS.Management.Common.Events;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ConfigDataset;
using VideoOS.Recorder.RecorderCommands;
using VideoOS.Recorder.RecorderCommands.Datasets;
using VideoOS.Recorder.EdgeStorage;
using VideoOS.IdentityServer.Common;
using System.Security.Claims;
using VideoOS.Recorder.GIS;
using VideoOS.Recorder.ServerCommunication.WebApi;
using VideoOS.Recorder.TimeProfiles;
using VideoOS.Recorder.WebServer;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using TokenCacheFactory = VideoOS.Recorder.ServerCommunication.WebApi.TokenCacheFactory;

namespace VideoOS.Recorder
{
    /// <summary>
    /// This is the main module for the recorder
    /// The host application (VideoOS.Client.Recorder.exe) will create and call the methods in this module.
    /// </summary>
    internal partial class Recorder : IRecorder, IRuleActionDataProvider, ISecretRecorderRuleActionDataProvider, IRecorderInfo
    {
        /// <summary>
        /// the "main" entry method for the VideoOS.Client.Recorder.exe
        /// </summary>
        public void Start()
        {
            // Debug.Write is marked Conditional("DEBUG"), so this trace exists only in debug
            // builds. Outside them it costs nothing, including the reflection lookup of the method
            // name.
            System.Diagnostics.Debug.Write("********** Method Enter ********** " + GetType() + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // StartupTime is first stamped here but may be moved later. It is reset after failover
            // or hot-standby activation, and pushed forward by FailoverSkipRetrieveSeconds when a
            // failover server exists. Its final value therefore depends on which path the recorder
            // took.
            StartupTime = DateTime.UtcNow;

            try
            {
                // Thread-pool minimums are raised before any task is created below, so the
                // parallel initialization groups already run with the configured minimum thread
                // counts.
                AdjustThreadPoolSettings();

                CheckRecorderPrerequisites();

                //
                //Start initalization of all folders and commandprocessors needed
                // all tasks here can run in parallel
                //

                //
                //  initialize RecorderLog - the object is created first time first referenced in any thread (see Instance.RecorderLog.AddLogEntry() everywhere)
                //  LocalizedLogger is initialized and started, IdentityIssuerValidationEndpoint and TenantId are retrieved from the Management server during initialization
                //
                WaitAndHandleExceptions(InitializeAuditAndSystemLoggerAsync());

                // Answering failover queries starts before registration and the later waiting.
                // This lets the failover master get replies while this recorder is still blocked
                // in WaitForFailoverRecorderContinue.
                if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer) //Is this a failover recorder??
                {
                    FailoverResponseServer.Start(RecorderConfig.Instance, this);    //This to be able to answers some questions for the failover master recorder
                }

                // Client secret is used to get a registration token used to ensure Management server trusts this recorder.
                InitializeClientSecret();
                
                // Tokens are created one after the other and in this order: client secret and
                // registration first, then the management token, then the server-logs token. Each
                // helper wraps any failure in a RecorderStartupException, so the outer catch
                // reports it as a recorder failure.
                InitializeRecorderAccessToken();
                
                // The telemetry HTTP handler built in InitializeAuditAndSystemLoggerAsync reads
                // ServerLogsTokenCache only when it refreshes a token, not when the logger is
                // created. Creating the cache here, after the logger, still gives that handler a
                // value once it sends.
                InitializeServerLogsAccessToken();
                
                // All five tasks are created before WaitAndHandleExceptions is called, so they may
                // overlap in time. None of them may depend on another task's result from this same
                // group.
                WaitAndHandleExceptions([
                    ScanForDriversAndPluginsAsync(),
                    InitializeFileStorageAsync(),
                    InitializeCommandProcessorRegistrationsAsync(),
                    InitializeRuleEngineActionRegistrationsAsync(),
                    InitializeMediaDbManagerAsync(),
                ]);

                // Everything above runs even on a failover recorder, so drivers, storage and
                // command processors are ready before the block. When the master releases this
                // slot, only configuration reload and the later steps remain.
                if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer) //Is this a failover recorder??
                {
                    //Wait here until main recorder wants to kick in. He is master for this failoverslot
                    OnStatusMessage(Properties.Resources.StatusFailoverOrHotStandby);
                    // The call blocks here until this recorder is allowed to continue. The
                    // configuration file can change while it waits, which is why the reload
                    // follows.
                    WaitForFailoverRecorderContinue();

                    // After the reload, the identity fields are copied again because they may
                    // differ from the values read at first start. Code later in Start, such as the
                    // RecorderStarted log entry, uses DisplayName.
                    RecorderConfig.Instance.LoadXml();  // We need to reload because another recorder might have altered the config
                    // Copy some variables from configuration that might have changed
                    RecorderId = RecorderConfig.Instance.Main.RecorderId;
                    ServiceId = RecorderConfig.Instance.Main.ServiceId;
                    DisplayName = RecorderConfig.Instance.Main.DisplayName;

                    // Startup time is restamped to the moment of takeover, not process start, so
                    // later logic that compares against StartupTime counts from activation.
                    StartupTime = DateTime.UtcNow;
                }

                // The handler is attached before the communication manager is initialized and
                // started. A broken connection reported during that setup, such as a missing
                // license, can therefore already request shutdown.
                CommunicationManager.ServerCommunicationBroken += CommunicationManager_ServerCommunicationBroken;

                //
                //Initialize management communication
                //
                WaitAndHandleExceptions(InitializeCommManagerAsync());    //This has to be before Load configuration as we want the log that we cannot save

                // Configuration loading is its own wait step between communication setup and the
                // next parallel group. Every task in the following group applies or starts
                // something that uses the loaded configuration.
                WaitAndHandleExceptions(LoadAndApplyConfigurationAsync());

                // The nine tasks are started together and then handed to WaitAndHandleExceptions
                // as one group. The closing check after the group runs only once all of them have
                // been passed on.
                WaitAndHandleExceptions([
                    ApplyMediaDbAndStartFailoverAsync(),
                    ApplyEngineConfigurationAsync(),
                    ApplyAudioMessageManagerConfigurationAsync(),
                    StartPtzManagerAsync(),
                    StartStatusManagerAsync(),
                    StartSmartSearchManagerAsync(),
                    StartDriverEventListenerAsync(),
                    StartDriverServicesAsync(),
                    StartSnmpServerAsync(),
                ]);

                // ThrowIfRecorderClosing turns a shutdown requested during a long step into a
                // RecorderStartupInterruptedException. The outer catch rethrows that exception
                // without writing failure log entries, so an interrupted start is not reported as
                // a failure.
                ThrowIfRecorderClosing();

                TaskManager.Start();

                //Hotstandby, then we block here, and we need to wait for another server to ask for retrieval...
                if (RecorderConfig.Instance.ServiceType == RecordingServerServiceType.Standby)
                {
                    OnStatusMessage(Properties.Resources.StatusHotStandby);
                    // On a standby recorder this call holds startup after TaskManager has started.
                    // Table creation runs only after activation, which keeps the slow MediaDB
                    // table work off the standby path until it is needed.
                    WaitForHotStandbyActivation();   //This is not blocking in failover recorders
                    Logger.LogInformation("Hotstandby activated");

                    // Only standby recorders run this here. A MediaDbException becomes a
                    // RecorderStartupException, and other errors are rethrown unchanged after
                    // their own log entries.
                    CreateTablesAndApplyTableDistribution();

                    Logger.LogInformation("Hotstandby - Tables created");

                    // As on the failover path, StartupTime is reset to the activation moment, not
                    // to process start.
                    StartupTime = DateTime.UtcNow;
                }

                if (RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)   //This is a failover recorder, we need to start the queue for Event requests
                {
                    // The event queue is started only on failover recorders, after any standby
                    // wait and before the rule engine itself is started further down.
                    RuleEngine.StartEventQueue();
                }

                //
                // Start the actual services
                // This need to be done after configuration and communication is started in a serie of steps here:
                //
                this.Engine.DriverManager.ClearAllHardwareReadOnly();

                // From this point the failover responder reports this recorder as started. The
                // retry loop at the end later checks CanRecorderCommunicationStart on the same
                // responder.
                FailoverResponseServer.RecorderStarted = true;
                Logger.LogInformation("FailoverResponseServer.RecorderStarted = true");

                // This branch applies only to a main recorder that has a failover server
                // configured. For example, with FailoverSkipRetrieveSeconds at 30, a StartupTime
                // of 12:00:00 becomes 12:00:30.
                if (!RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer && HasFailoverServer())
                {
                    StartupTime = StartupTime.AddSeconds(RecorderConfig.Instance.EdgeStorage.FailoverSkipRetrieveSeconds);  // However, we need to wait a bit longer if we also could want to initiate failover to prevent overlapping retrieval.
                    // WaitOne returns after at most two seconds whether or not the event was
                    // signalled. Its result is not checked, so startup carries on in both cases.
                    FailoverResponseServer.AliveOkResponseHasBeenSent.WaitOne(TimeSpan.FromSeconds(2));
                    Logger.LogInformation("FailoverResponseServer.AliveOkResponseHasBeenSent = true");
                }

                ThrowIfRecorderClosing();
                // The following steps run one at a time, each preceded by a closing check: edge
                // storage, pipelines, live multicast, hardware re-apply, web server, then rule
                // engine.
                StartEdgeStorage();

                ThrowIfRecorderClosing();
                StartPipelines();

                ThrowIfRecorderClosing();
                InitializeLiveMulticastProcessor();

                ThrowIfRecorderClosing();
                InitializeReapplyHardwareSettingsManager();

                ThrowIfRecorderClosing();
                StartWebServer();

                ThrowIfRecorderClosing();
                StartRuleEngine();
                // AutomaticDeviceDiscoveryManager.Start has no closing check or wrapper of its
                // own. Its exceptions reach the outer catch directly and are logged there as
                // RecorderFailed.
                AutomaticDeviceDiscoveryManager.Start();

                ThrowIfRecorderClosing();
                // The state-change handler is attached right before the communication manager
                // starts, so the first state change after Start(true) already reaches
                // CommManager_CommunicationStateChanged.
                CommunicationManager.CommunicationStateChanged += CommManager_CommunicationStateChanged;

                Instance.CommunicationManager.Start(true);

                // The current status is sent once now. The periodic status timer is set up further
                // down, and only if SendStatusToServerEvery is positive.
                _recorderStatus.SendCurrentStatus();

                Scheduler.ScheduleTask(new ScheduledCommand(new CheckLicensesCommand(),
                            Scheduler,
                            TimeSpan.FromHours(6)), TimeSpan.FromHours(4));

                ThrowIfRecorderClosing();

                // Media-status collection and the check for deleted devices' media are scheduled
                // only on recorders not installed as failover servers. The license check and
                // recorder-info collection are scheduled on all recorders.
                if (!RecorderConfig.Instance.FailoverServer.InstalledAsFailoverServer)
                {
                    Scheduler.ScheduleTask(new ScheduledCommand(new CollectMediaStatusCommand(), Scheduler, TimeSpan.FromMinutes(60)), TimeSpan.FromMinutes(60));

                    //Check if there are deleted devices without backup and will cause files not to be removed if left in the deleted table
                    Scheduler.ScheduleTask(new ScheduledCommand(new CheckDeleteDeviceMediaCommand(),
                        Scheduler,
                        TimeSpan.FromMinutes(60)), TimeSpan.FromMinutes(5));
                }

                Scheduler.ScheduleTask(new ScheduledCommand(new CollectRecorderInfoCommand(RecorderInfoTypes.All, true),
                    Scheduler,
                    TimeSpan.FromMinutes(1)), TimeSpan.FromMinutes(1));

                // A zero or negative interval leaves _ConfigCheckTimer as it was. Otherwise the
                // same interval is given both as first delay and as period, so the first check
                // comes one full interval after startup.
                if (RecorderConfig.Instance.Server.ConfigVersionCheckInterval.Ticks > 0)
                {
                    _ConfigCheckTimer.Change(RecorderConfig.Instance.Server.ConfigVersionCheckInterval, RecorderConfig.Instance.Server.ConfigVersionCheckInterval);
                }

                // The same rule applies: status is pushed on a timer only when
                // SendStatusToServerEvery is positive, with its first send one interval from now.
                if (RecorderConfig.Instance.Server.SendStatusToServerEvery.Ticks > 0)
                {
                    _recorderStatus.StartTimer(RecorderConfig.Instance.Server.SendStatusToServerEvery, RecorderConfig.Instance.Server.SendStatusToServerEvery);
                }

                // Unlike the other timers, the GC timer is always armed. A configured zero or
                // negative interval falls back to one hour.
                if (RecorderConfig.Instance.Main.GarbageCollectInterval.Ticks > 0)
                {
                    _GCTimer.Change(RecorderConfig.Instance.Main.GarbageCollectInterval, RecorderConfig.Instance.Main.GarbageCollectInterval);
                }
                else
                {
                    _GCTimer.Change(TimeSpan.FromHours(1), TimeSpan.FromHours(1));   // Always attempt to run GC periodically
                }

                if (RecorderConfig.Instance.Main.MemoryLogInterval.Ticks > 0)
                {
                    _MemoryLoggerTimer.Change(RecorderConfig.Instance.Main.MemoryLogInterval, RecorderConfig.Instance.Main.MemoryLogInterval);
                }

                // UnmanagedMemoryPressure is read as megabytes and multiplied by 1024 twice. The
                // long cast comes first, so large values do not overflow int: 4096 becomes
                // 4,294,967,296 bytes, which is above int.MaxValue.
                if (RecorderConfig.Instance.Main.UnmanagedMemoryPressure > 0)
                {
                    // note: this puts a fixed amount of memory pressure on the GC. This is not necessarily 
                    // an indication of the memory actually used by mediaPB_native.dll
                    GC.AddMemoryPressure((long)RecorderConfig.Instance.Main.UnmanagedMemoryPressure * 1024 * 1024);
                }

                // SendRecorderStarted after all services started, hence we expect GetRecorderStatus to say started
                // Client will wait a bit before showing a report dialog
                OnStatusMessage(LogEntryId.RecorderStarted, DisplayName);
                // The started event goes to three places: the status callback, the recorder log,
                // and the audit and system log created during the first initialization step.
                RecorderLogManager.Instance.AddLogEntry(LogEntryId.RecorderStarted, DisplayName);
                AuditAndSystemLogger.SystemLog(LogLevel.Information, LogEntryId.RecorderStarted, LogRecorderId, LogRecorderName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.RecorderStarted, DisplayName);

                ThrowIfRecorderClosing();
                // IsStarted is set only after a final closing check. A shutdown requested at any
                // point before this line ends startup without marking the recorder started.
                IsStarted = true;

                // Each failed attempt costs one retry and a 10-second sleep. 360 failures
                // therefore mean about 3600 seconds, one hour, before giving up.
                int retries = 360; // 360 retries * 10 seconds wait
                bool success = false;
                while (!success)
                {
                    try
                    {
                        // If the failover responder does not allow communication yet, no call is
                        // made and the loop ends at once as a success.
                        if (FailoverResponseServer.CanRecorderCommunicationStart)
                        {
                            Instance.CommunicationManager.SetRecorderInformation();
                        }

                        success = true;
                    }
                    catch (OutOfMemoryException) { throw; }
                    catch (Exception ex)
                    {
                        // On failure, the communication manager is reinitialized before the sleep,
                        // so the next attempt runs on a fresh connection. If Reinitialize itself
                        // throws, the exception leaves the loop and reaches the outer catch.
                        Logger.LogError("RecorderModule.Start(): SetRecorderInformation failed: " + ex.ToString());
                        Logger.LogInformation("Reinitializing communication");
                        Instance.CommunicationManager.Reinitialize();
                        success = false;
                        --retries;
                        Thread.Sleep(10000);
                    }

                    // The check runs after each attempt. It is reached with zero only after the
                    // 360th failure, and the exception then goes through the outer catch, which
                    // logs it as RecorderFailed.
                    if (retries == 0)
                    {
                        // Initiate a clean shutdown so the recorder service respawns. There might be issues
                        // with the configuration used by the recorder. A fresh restart might resolve the
                        // cause for this.
                        throw new RecorderStartupException();
                    }
                }
            }

            //If startup is cancelled manually
            catch (OutOfMemoryException) { throw; }
            catch (OperationCanceledException)
            {
                // A cancelled startup is reported only as stopped. The exception is not rethrown,
                // so Start returns normally to its caller.
                OnStatusMessage(LogEntryId.RecorderStopped, DisplayName);
            }
            catch (RecorderStartupInterruptedException)
            {
                // This rethrow comes before the general handler, so interrupted startups skip the
                // RecorderFailed status, event-log and system-log entries.
                throw;
            }
            catch (Exception ex)
            {
                // RecorderStartupExceptions from the helper steps also land here. A failing step
                // is therefore logged twice: first with its own entry id, then with
                // RecorderFailed.
                OnStatusMessage(LogEntryId.RecorderFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(LogEntryId.RecorderFailed, System.Diagnostics.EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.RecorderFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.RecorderFailed, ex.Message);
                Logger.LogError("RecorderModule.Start() failed: " + ex.ToString());
                throw;  //Yes, we cannot run without failing
            }

            // Local functions capture this and are called only from Start above. Each one reports
            // progress through OnStatusMessage and turns any failure into a
            // RecorderStartupException that keeps the original as inner exception.
            void InitializeClientSecret()
            {
                try
                {
                    OnStatusMessage(Properties.Resources.StatusInitializingServerCommunication);
                    EnsureRecorderRegistration();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    // A secret file that could not be removed gets an extra warning. It still
                    // fails startup like any other registration error.
                    if (ex is Common.Crypto.RemoveFileSecretException)
                    {
                        Logger.LogWarning("Unable to remove temporary secret file");
                    }

                    OnStatusMessage(Properties.Resources.StatusInitializingServerCommunicationFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(Properties.Resources.StatusInitializingServerCommunicationFailed, EventLogEntryType.Error, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }

            void InitializeRecorderAccessToken()
            {
                try
                {
                    OnStatusMessage(Properties.Resources.StatusInitializingRecorderAccessToken);
                    // Two separate token caches are built from the same configuration with
                    // different names, "management" and "serverlogs". The server-logs cache feeds
                    // the telemetry HTTP handler.
                    RecorderTokenCache = TokenCacheFactory.GetTokenCache(RecorderConfig.Instance, RecorderEnvironment.Instance, "management");
                    // GetAwaiter().GetResult() blocks this thread until the cache has started, and
                    // it rethrows the original exception, not an AggregateException.
                    RecorderTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();
                    OnStatusMessage(Properties.Resources.StatusRecorderAccessTokenInitialized);
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    OnStatusMessage(Properties.Resources.StatusInitializingRecorderAccessTokenFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(Properties.Resources.StatusInitializingRecorderAccessTokenFailed, EventLogEntryType.Error, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }

            void InitializeServerLogsAccessToken()
            {
                try
                {
                    OnStatusMessage(Properties.Resources.StatusInitializingServerLogsAccessToken);
                    ServerLogsTokenCache = TokenCacheFactory.GetTokenCache(RecorderConfig.Instance, RecorderEnvironment.Instance, "serverlogs");
                    ServerLogsTokenCache.Start().ConfigureAwait(false).GetAwaiter().GetResult();
                    OnStatusMessage(Properties.Resources.StatusServerLogsAccessTokenInitialized);
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    OnStatusMessage(Properties.Resources.StatusInitializingServerLogsAccessTokenFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(Properties.Resources.StatusInitializingServerLogsAccessTokenFailed, EventLogEntryType.Error, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }

            void StartEdgeStorage()
            {
                try
                {
                    OnStatusMessage(Properties.Resources.StatusStartEdgeStorageManager);
                    EdgeStorageManager.Instance.Start();
                    OnStatusMessage(Properties.Resources.StatusEdgeStorageManagerStarted);
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    // Failures of edge storage, pipelines, live multicast, web server and rule
                    // engine follow the same pattern: a status message, an event-log error and a
                    // system-log error, all with the exception message, then a rethrow.
                    OnStatusMessage(LogEntryId.InitializeEdgeStorageManagerFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeEdgeStorageManagerFailed, EventLogEntryType.Error, ex.Message);
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeEdgeStorageManagerFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.InitializeEdgeStorageManagerFailed, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }

            void StartPipelines()
            {
                try
                {
                    OnStatusMessage(Properties.Resources.StatusStartPipelines);
                    this.Engine.Start();
                    OnStatusMessage(Properties.Resources.StatusPipelinesStarted);
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    OnStatusMessage(LogEntryId.InitializePipelinesFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializePipelinesFailed, EventLogEntryType.Error, ex.Message);
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializePipelinesFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.InitializePipelinesFailed, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }

            void InitializeLiveMulticastProcessor()
            {
                try
                {
                    OnStatusMessage(Properties.Resources.StatusStartInitializeLiveMulticastProcessor);
                    this.ConfigurationDatasetHolder.ApplyLiveMulticastProcessorConfiguration();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    OnStatusMessage(LogEntryId.InitializeLiveMulticastProcessorFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeLiveMulticastProcessorFailed, EventLogEntryType.Error, ex.Message);
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeLiveMulticastProcessorFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.InitializeLiveMulticastProcessorFailed, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }

            void InitializeReapplyHardwareSettingsManager()
            {
                try
                {
                    // This step's failure handling differs from its neighbours. It sends only a
                    // status message without the exception text and writes no event-log or
                    // system-log entry before wrapping the exception.
                    OnStatusMessage(Properties.Resources.StatusStartInitializeReApplyHardwareSettingsManager);
                    this.ConfigurationDatasetHolder.ApplyReApplyHardwareSettingsConfiguration();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    OnStatusMessage(Properties.Resources.StatusStartInitializeReApplyHardwareSettingsManagerFailed);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }

            void StartWebServer()
            {
                try
                {
                    OnStatusMessage(Properties.Resources.StatusStartWebServer);
                    // No success status is sent after the web server starts. The next visible
                    // status comes from the rule-engine step.
                    this.WebServer.Start();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    OnStatusMessage(LogEntryId.InitializeWebServerFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeWebServerFailed, EventLogEntryType.Error, ex.Message);
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeWebServerFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.InitializeWebServerFailed, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }

            void StartRuleEngine()
            {
                try
                {
                    OnStatusMessage(Properties.Resources.StatusStartRuleProcessor);
                    RuleEngine.Start();
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    OnStatusMessage(LogEntryId.InitializeRecorderRuleProcessorStartFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeRecorderRuleProcessorStartFailed, EventLogEntryType.Error, ex.Message);
                    AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeRecorderRuleProcessorStartFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.InitializeRecorderRuleProcessorStartFailed, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }
        }

        /// <inheritdoc />
        public ClaimsPrincipal ValidateToken(string bearerTokenString)
        {
            // The lock lets only one token validation run at a time. The next caller waits while
            // the current one blocks on Result.
            lock (tokenValidationLock)
            {
                var validateTokenTask = OpenIdTokenHandler.ValidateToken(bearerTokenString);
                // Result blocks until validation finishes. If the validation task faults, Result
                // throws an AggregateException that wraps the error.
                return validateTokenTask.Result;
            }
        }

        private void CommunicationManager_ServerCommunicationBroken(object sender, ServerCommunicationBrokenEventArgs e)
        {
            // Only two reasons are handled. An identity-provider break produces just a status
            // message, and any other reason not listed here is ignored.
            if (e.Reason == ServerCommunicationBrokenReason.IdpAuthenticationBroken)
            {
                OnStatusMessage(Properties.Resources.StatusIdpAuthenticationBroken);
            }

            if (e.Reason == ServerCommunicationBrokenReason.RecorderNotLicensed)
            {
                OnStatusMessage(Properties.Resources.StatusRecorderNotLicensed);
                // An unlicensed recorder asks its host to shut down after reporting why, so losing
                // the license ends the process and not just the connection.
                OnRequestShutdown();
            }
        }

        /// <summary>
        /// Event handler for change in event subscription for remote event subscriptions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void StatusManagerRecorder_EventSubscriptionChanged(object sender, EventSubscriptionChangedEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }
            // The subscription change is forwarded under this recorder's ServiceId.
            CommunicationManager.UpdateEventSubscriptionStateAsync(ServiceId, e.EventSubscription);
        }

        //
        // Create and configure MediaDB tables, decouplced from MediaDB startup
        // So that it is possible to perform a fast failover, and minimze downtime
        //
        private void CreateTablesAndApplyTableDistribution()
        {
            // The table work is separate from MediaDB startup, so a standby recorder can create
            // tables only when it is activated.
            try
            {
                // Apply table distribution settings and create tables
                this.ConfigurationDatasetHolder.CreateTablesAndApplyTableDistribution();
            }
            catch (MediaDbException ex)
            {
                OnStatusMessage(Common.Integration.LogEntryId.InitializeMediaDbFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(Common.Integration.LogEntryId.InitializeMediaDbFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, Common.Integration.LogEntryId.InitializeMediaDbFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.InitializeMediaDbFailed, ex.Message);
                throw new RecorderStartupException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                OnStatusMessage(Common.Integration.LogEntryId.InitializeMediaDbConfigureFailed, ex.Message);
                RecorderLogManager.AddEventLogEntry(Common.Integration.LogEntryId.InitializeMediaDbConfigureFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(LogLevel.Error, Common.Integration.LogEntryId.InitializeMediaDbConfigureFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.InitializeMediaDbConfigureFailed, ex.Message);
                throw;
            }
        }

        private void ThrowIfRecorderClosing()
        {
            if (IsClosing)
            {
                throw new RecorderStartupInterruptedException("The recorder was interrupted during startup.");
            }
        }

        private static void AdjustThreadPoolSettings()
        {
            //Adjust ThreadPool settings
            if (RecorderConfig.Instance.Main.MinThreadPoolWorkerThreads > 0 ||
                RecorderConfig.Instance.Main.MinThreadPoolIOCompletionPortThreads > 0)
            {
                // Minimums are only ever raised, never lowered. For example, current minimums of 8
                // worker and 8 IO threads with configured values of 64 and 0 give Max(8,64)=64 and
                // Max(8,0)=8, so SetMinThreads(64, 8) is called.
                ThreadPool.GetMinThreads(out int workerThreads, out int completionPortThreads);
                if (workerThreads < RecorderConfig.Instance.Main.MinThreadPoolWorkerThreads ||
                    completionPortThreads < RecorderConfig.Instance.Main.MinThreadPoolIOCompletionPortThreads)
                {
                    workerThreads = Math.Max(workerThreads, RecorderConfig.Instance.Main.MinThreadPoolWorkerThreads);
                    completionPortThreads =
                        Math.Max(completionPortThreads, RecorderConfig.Instance.Main.MinThreadPoolIOCompletionPortThreads);

                    ThreadPool.SetMinThreads(workerThreads, completionPortThreads);
                }
            }
        }

        private System.Threading.Tasks.Task InitializeAuditAndSystemLoggerAsync()
        {
            // The logger setup runs on the default scheduler without LongRunning, and it is the
            // first initialization step awaited in Start.
            return System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {

                    OnStatusMessage(Properties.Resources.StatusInitializingAuditAndSystemLogger);

                    // The settings folder is built under the machine-wide application data folder,
                    // inside a folder named after the configured company name, in a subfolder
                    // called TelemetrySettings.
                    var telemetrySettingsPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName, "TelemetrySettings");

                    // The HttpClient factory builds each client with a handler that refreshes the
                    // server-logs token when it runs. The token cache is read lazily, so it may
                    // still be unset while this logger is built.
                    var loggerFactory2 = Common.Telemetry.Telemetry.GetILoggerFactory("Server",
                                                                                      () => new System.Net.Http.HttpClient(new Common.Telemetry.TokenCacheDelegatingHandler(ct => ServerLogsTokenCache.RefreshToken(ct)))
                                                                                      , string.Empty
                                                                                      , Logger
                                                                                      , System.IO.Path.Combine(telemetrySettingsPath, "TelemetrySettings.json")
                                                                                      , "RecorderService");

                    var serverLogSettings = Common.ServerLog.Config.SettingsHandler.ReadSettingsFile(System.IO.Path.Combine(telemetrySettingsPath, "ServerLogSettings.json"));
                    // The localized factory combines the telemetry logger factory with the
                    // settings read from ServerLogSettings.json. ForwardAuditAndSystemLogger is
                    // created from it under the "Server" category.
                    LocalizedLoggerFactory = LocalizedLoggerFactoryProvider.GetLocalizedLoggerFactory(loggerFactory2, serverLogSettings);
                    ForwardAuditAndSystemLogger = LocalizedLoggerFactory.CreateLocalizedLogger("Server");
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception ex)
                {
                    OnStatusMessage(Properties.Resources.StatusInitializingAuditAndSystemLoggerFailed, ex.Message);
                    RecorderLogManager.AddEventLogEntry(Properties.Resources.StatusInitializingAuditAndSystemLoggerFailed, EventLogEntryType.Error, ex.Message);
                    throw new RecorderStartupException(ex.Message, ex);
                }
            }, CancellationToken.None, System.Threading.Tasks.TaskCreationOptions.None, System.Threading.Tasks.TaskScheduler.Default);
        }

        private System.Threading.Tasks.Task StartSnmpServerAsync()
        {
            // LongRunning is a hint to the default scheduler to give this work its own thread, not
            // a pooled one.
            return System.Threading.Tasks.Task.Factory.StartNew(() =>
                                                                {
                                                                    try
                                                                    {
                                                                        OnStatusMessage(Properties.Resources.StatusStartSNMPManager);
                                                                        // With no SNMPManager, nothing is started, yet the
                                                                        // "started" status is still reported.
                                                                        if (SNMPManager != null)
                                                                        {
                                                                            SNMPManager.Port = RecorderConfig.ConcreteInstance.SNMP.RemotingPort;
                                                                            SNMPManager.Start();
                                                                        }

                                                                        OnStatusMessage(Properties.Resources.StatusSNMPManagerStarted);
                                                                    }
                                                                    catch (OutOfMemoryException) { throw; }
                                                                    catch (SnmpServiceNotStartedException)
                                                                    {
                                                                        // A stopped or missing system SNMP service only
                                                                        // produces warnings. These two exceptions are
                                                                        // handled here, so recorder startup continues
                                                                        // without SNMP, while any other exception fails
                                                                        // startup.
                                                                        var recorderSnmpServiceNotStarted = new Common.Integration.LogEntrySystem(LogEntryId.RecorderSnmpServiceNotStarted, LogRecorderId, SourceType.Server, LogRecorderName, string.Empty);
                                                                        RecorderLogManager.Instance.AddLogEntry(recorderSnmpServiceNotStarted);
                                                                        AuditAndSystemLogger.SystemLog(LogLevel.Warning, LogEntryId.RecorderSnmpServiceNotStarted, LogRecorderId, LogRecorderName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.RecorderSNMPServiceNotStarted);
                                                                    }
                                                                    catch (SnmpServiceNotInstalledException)
                                                                    {
                                                                        var recorderSnmpServiceNotInstalled = new Common.Integration.LogEntrySystem(LogEntryId.RecorderSnmpServiceNotInstalled, LogRecorderId, SourceType.Server, LogRecorderName, string.Empty);
                                                                        RecorderLogManager.Instance.AddLogEntry(recorderSnmpServiceNotInstalled);
                                                                        AuditAndSystemLogger.SystemLog(LogLevel.Warning, LogEntryId.RecorderSnmpServiceNotInstalled, LogRecorderId, LogRecorderName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.RecorderSNMPServiceNotInstalled);
                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                        OnStatusMessage(LogEntryId.InitializeRecorderSnmpManagerFailed, ex.Message);
                                                                        RecorderLogManager.AddEventLogEntry(LogEntryId.InitializeRecorderSnmpManagerFailed, System.Diagnostics.EventLogEntryType.Error, ex.Message);
                                                                        AuditAndSystemLogger.SystemLog(LogLevel.Error, LogEntryId.InitializeRecorderSnmpManagerFailed, Instance.ServiceId, OemResources.Instance.Recorder.ServiceName, SourceType.Server, () => Common.Integration.Properties.LogDefinitions.InitializeRecorderSNMPManagerFailed, ex.Message);
                                                                        throw new RecorderStartupException(ex.Message, ex);
                                                                    }
                                                                }, System.Threading.Tasks.TaskCreationOptions.LongRunning);
        }
    }
}
