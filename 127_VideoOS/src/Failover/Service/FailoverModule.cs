/*
 * Runs the failover server's control loop: a state machine on its own thread that waits for
 * configuration, watches other recorders, takes over a failed one by starting the local recording
 * service in its place, or runs that service as hot standby for one configured recorder. Each
 * handler sets the shared watching state and then pulls passes from GetRecorderUpdates, which
 * refreshes the watchers from ServerModule and blocks on the stop event between passes. The
 * handler returns a delegate for the next state, and null ends the loop. Start brings up
 * configuration, the status provider, the device pack monitor, the server module, then the thread
 * and listeners; Stop signals the event and tears them down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Calbevia.Failover.Security;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Diagnostics.Logging;
using VideoOS.Failover.Service.Logging;
using VideoOS.Failover.Service.Properties;
using VideoOS.Failover.WebApi;
using VideoOS.Failover.SyndicationService;
using VideoOS.Recorder;
using VideoOS.Vms.Utilities;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// Singleton: the constructor is private and Instance creates the single object lazily. The
    /// state handlers run only on the thread made in StartThreads, while Start, Stop and Dispose
    /// run on the caller's thread.
    /// </summary>
    internal sealed class FailoverModule : IDisposable
    {
        #region members

        /// <summary>
        /// UTC times of start attempts of the local recording service, oldest first.
        /// HasLocalRecorderStartupFailures appends one per takeover and trims the list to the
        /// configured count. ClearFailoverRecorderStartupData empties it when a takeover ends
        /// because the configuration changed or the recorder recovered, but not when the local
        /// service stops or the watched recorder's IsAlive turns false.
        /// </summary>
        private readonly List<DateTime> _failoverRecorderStartUpTimestamps = new List<DateTime>();

        //control variable for thread
        private ManualResetEvent _stopRunning = new ManualResetEvent(false);

        /// <summary>
        /// The secret is initialized in HandleStarting, and the token is discarded and refreshed on
        /// every entry to HandleWaiting. The handler is exposed through FailoverTokenHandler and
        /// disposed in Dispose.
        /// </summary>
        private FailoverTokenHandler _failoverTokenHandler = new FailoverTokenHandler();

        //instance of singleton
        private static FailoverModule _instance = null;

        //thread for this class
        private Thread _failoverThread;

        private const int MaxWaitForRecorderToStartAttempts = 200;
        /// <summary>
        /// Milliseconds between polls while waiting for the local recording service to stop, and
        /// between startup queries in EnsureFailoverRecorderStartedAsync.
        /// </summary>
        private const int SleepInterval = 3000;

        /// <summary>
        /// Each state handler returns the handler to run next, usually as a lambda that captures
        /// its arguments such as lastUpdateTime. RunStateMachine stops when a handler returns null.
        /// </summary>
        public delegate StateAction StateAction();

        private StateProvider _stateProvider;
        /// <summary>
        /// Created once in the constructor and never replaced. GetRecorderUpdates refreshes its
        /// recorder and failover collections, and failoverCommunicator_FailoverStatus feeds it
        /// status reports.
        /// </summary>
        private RecorderWatchers _watchers;
        /// <summary>
        /// Opened in StartThreads. Stop and Dispose both close it and set it to null, so whichever
        /// runs second skips it.
        /// </summary>
        private ServiceHost _webService;
        private IRestApiServer _restApi;
        /// <summary>
        /// Created and started by StartDevicepackMonitor; its InvalidSetupError event raises
        /// Shutdown.
        /// </summary>
        private DevicepackMonitor _devicepackMonitor;

        #endregion

        #region public functions

        /// <summary>
        /// Raised through OnShutdown when the device pack monitor reports an invalid setup or when
        /// ServerModule begins shutting down.
        /// </summary>
        public event EventHandler<EventArgs> Shutdown;

        private FailoverModule()
        {
            _watchers = new RecorderWatchers();
            FailoverCommunicator = new FailoverServiceCommunicator();
        }

        /// <summary>
        /// Releases the stop event, the WCF host, the token handler and the device pack monitor. It
        /// does not stop the state machine thread, the REST API or ServerModule; Stop does that.
        /// </summary>
        public void Dispose()
        {
            _stopRunning.Dispose();

            if (_webService != null)
            {
                _webService.Close();
                _webService = null;
            }

            if (_failoverTokenHandler != null)
            {
                _failoverTokenHandler.Dispose();
                _failoverTokenHandler = null;
            }

            if (_devicepackMonitor != null)
            {
                _devicepackMonitor.Dispose();
                _devicepackMonitor = null;
            }
        }

        /// <summary>
        /// Static and assigned from outside. Start and every handler log through it, so it must be
        /// set before Start.
        /// </summary>
        public static ILog Logger { get; set; }

        /// <summary>
        /// Trampoline loop: it runs the current handler and replaces it with the one returned until
        /// that is null. Exceptions become a transition instead of ending the thread. Secret setup
        /// failures go to HandleLocalCommunicationErrors, an abort from Stop goes to HandleStopped,
        /// and anything else goes to HandleFatalError. The exceptions are out of memory and any
        /// failure while the state is still Starting; both leave the thread.
        /// </summary>
        private void RunStateMachine()
        {
            StateAction nextAction = HandleStarting;

            while (nextAction != null)
            {
                try
                {
                    // HasSslErrorWithLocalRecorder can be set outside this loop, so checking it
                    // before each step diverts whatever handler was next. Only ChangeStatus clears
                    // it, on entering Watching, HotStandbyWatching or Stopped.
                    if (FailoverServiceState.Instance.State.HasSslErrorWithLocalRecorder)
                    {
                        nextAction = () => HandleLocalCommunicationErrors(null);
                    }

                    nextAction = nextAction();
                }
                catch (FailoverSecretInitializationException initEx)
                {
                    nextAction = () => HandleLocalCommunicationErrors(initEx);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (ThreadAbortException)
                {
                    // Stop aborts this thread when it does not end in time. ResetAbort cancels the
                    // abort so HandleStopped can still run and remove the failover files;
                    // HandleStopped returns null, so the loop then ends.
                    Thread.ResetAbort();
                    nextAction = HandleStopped;
                }
                catch (Exception e)
                {
                    // HandleFatalError returns null, so after it runs the loop ends and the thread
                    // finishes with the state left at FatalError.
                    nextAction = () => HandleFatalError(e.Message);

                    // A failure before any handler has moved the state past Starting is rethrown
                    // wrapped. Examples are an exception while creating the media database module
                    // or while stopping the recording service. Because the throw leaves the catch,
                    // the pending HandleFatalError never runs.
                    if (FailoverServiceState.Instance.State.WatchingState == VideoOS.Common.Integration.ServiceController.WatchingState.Starting)
                    {
                        throw new InvalidServiceSetupException(string.Format(CultureInfo.InvariantCulture, "The failover state machine failed to start. Exception: {0}", e), e);
                    }
                }
            }
        }

        /// <summary>
        /// First state. It marks Starting, initializes the token secret, creates the media database
        /// module if that feature is on, and blocks until the local recording service is stopped.
        /// It then waits pass by pass until ServerModule lists a failover server with this
        /// service's Guid and hands the current update time to HandleWaiting. If the stop event
        /// ends the passes first, it goes to HandleStopped.
        /// </summary>
        private StateAction HandleStarting()
        {
            ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.Starting);

            // Throws FailoverSecretInitializationException on failure, which RunStateMachine
            // routes to HandleLocalCommunicationErrors.
            _failoverTokenHandler.InitializeSecret();

            // MediaDatabaseModule stays null when the feature is off, and every later media
            // database step checks for null.
            if (FailoverService._useMediaDatabase)
                MediaDatabaseModule = new Service.MediadatabaseModule();

            // This wait ignores the stop event and uses Thread.Sleep, so only the abort that Stop
            // issues after its timeout ends it early.
            while (!RecorderServiceController.Instance.TryStopService())
            {
                Logger.LogDebug("Waiting for recording server to stop...");
                Thread.Sleep(SleepInterval);
            }

            // MinValue makes the first pass refresh the collections whenever ServerModule reports
            // any later update time. It also makes the first log line appear at once.
            DateTime lastUpdateTime = DateTime.MinValue;
            DateTime lastLogTime = DateTime.MinValue;

            foreach (DateTime newUpdateTime in GetRecorderUpdates(lastUpdateTime))
            {
                lastUpdateTime = newUpdateTime;
                DateTime now = DateTime.UtcNow;
                // Limits the log to one line per 30 seconds; with a 5 second check interval, about
                // every sixth pass logs.
                if (now - lastLogTime > TimeSpan.FromSeconds(30))
                {
                    lastLogTime = now;
                    Logger.LogDebug("Waiting for configuration...");
                }

                // GetFailoverServerInformation reads ServerModule on each call, so the lookup sees
                // the list this pass just refreshed.
                if (GetFailoverServerInformation() != null) // make sure the agent configured here
                {
                    return () => HandleWaiting(lastUpdateTime);
                }
            }

            return () => HandleStopped();
        }

        /// <summary>
        /// Resting state. It marks Waiting, makes sure the local recording service is stopped, and
        /// blocks until a fresh token is obtained. Each later pass picks hot standby when this
        /// server has an enabled target whose watcher exists and is enabled. Otherwise it picks
        /// Watching when any watcher is active, and otherwise keeps the media database in process.
        /// Other handlers return here on authorization errors because this state fetches the token.
        /// </summary>
        private StateAction HandleWaiting(DateTime lastUpdateTime)
        {
            ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.Waiting);

            // Sometimes a recorder starts up during verification
            if (!RecorderServiceController.Instance.IsServiceStopped())
                RecorderServiceController.Instance.TryStopService();

            // Starts true and is cleared after the first UnauthorizedAccessException. A run of
            // failures therefore logs and sets the authorization flag only once per entry into
            // this state.
            var isObtainTokenError = true;
            _failoverTokenHandler.DiscardCachedToken();
            // Leaves only with a non-null token, or when the stop event is set during the five
            // second pause. Any exception other than UnauthorizedAccessException propagates to
            // RunStateMachine, which turns it into FatalError.
            while (true)
            {
                try
                {
                    if (_failoverTokenHandler.RefreshToken() != null)
                    {
                        StatusMessage.Instance.Log(Resource.FailoverServerObtainedANewToken);
                        Logger.LogInfo("Token successfully obtained from the authorization server.");

                        break;
                    }
                }
                catch (UnauthorizedAccessException e)
                {
                    if (isObtainTokenError)
                    {
                        // Stays set until ChangeStatus next enters Watching, HotStandbyWatching or
                        // Stopped.
                        FailoverServiceState.Instance.State.HasAuthorizationErrorWithLocalRecorder = true;
                        StatusMessage.Instance.Log(Resource.FailoverServerFailedToObtainANewToken);
                        Logger.LogError(e.Message);
                        isObtainTokenError = false;
                    }

                    // Wait for 5 seconds before making a new call to obtain a new token
                    if (_stopRunning.WaitOne(TimeSpan.FromSeconds(5.0)))
                    {
                        return HandleStopped;
                    }
                }
            }

            // Continues from the time reached in HandleStarting, so the collections refresh only
            // when something has changed since then.
            foreach (DateTime newUpdateTime in GetRecorderUpdates(lastUpdateTime))
            {
                lastUpdateTime = newUpdateTime;

                // A running local recorder is stopped, and the decision waits for a later pass;
                // nothing is chosen until the service is stopped.
                if (!RecorderServiceController.Instance.IsServiceStopped())
                    RecorderServiceController.Instance.TryStopService();
                else
                {
                    FailoverServerInformation failoverInformation = GetFailoverServerInformation();
                    // A hot standby target needs a non-empty HotStandbyRecorderId and an enabled
                    // failover entry.
                    bool recorderAvailbleForHotstandby = failoverInformation != null &&
                                                           failoverInformation.HotStandbyRecorderId != Guid.Empty &&
                                                           failoverInformation.Enabled;
                    if (recorderAvailbleForHotstandby)
                    {
                        RecorderWatcher hotStandbyRecorder;
                        // If no watcher exists for that Id, or that recorder is disabled, hot
                        // standby is skipped for this pass and the watching check below decides.
                        if (_watchers.TryGetRecorder(
                                failoverInformation.HotStandbyRecorderId,
                                out hotStandbyRecorder) && hotStandbyRecorder.RecorderInformation.Enabled)
                        {
                            return () => HandleHotStandbyStarting(
                                lastUpdateTime,
                                hotStandbyRecorder,
                                failoverInformation.MediaDatabaseLocation);
                        }
                    }

                    if (_watchers.HasActiveWatchers)
                    {
                        return () => HandleWatching(newUpdateTime);
                    }

                    // No hotstandby recorder is available, and no recorder to monitor, so ensure media database is valid.
                    if (!recorderAvailbleForHotstandby)
                    {
                        EnsureInProcessMediaDatabase();
                    }
                }
            }

            return () => HandleStopped();
        }

        /// <summary>
        /// Marks Watching and opens the communicator to messages. Each pass returns to Waiting when
        /// no watcher is active, the local recording service is running, or a hot standby target
        /// has been configured. A failed watched recorder leads to HandleFailover. Otherwise the
        /// media database is kept in process.
        /// </summary>
        private StateAction HandleWatching(DateTime lastUpdateTime)
        {
            ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.Watching);

            // Inform that we are ready to receive messages.
            FailoverCommunicator.SetEnabled(true);

            foreach (DateTime newUpdateTime in GetRecorderUpdates(lastUpdateTime))
            {
                lastUpdateTime = newUpdateTime;

                if (!_watchers.HasActiveWatchers)
                {
                    return () => HandleWaiting(lastUpdateTime);
                }

                // HandleWaiting stops the local service at entry, so a service found running here
                // is shut down there.
                if (RecorderServiceController.Instance.IsServiceStopped() == false)
                {
                    return () => HandleWaiting(lastUpdateTime);
                }

                FailoverServerInformation failoverInformation = GetFailoverServerInformation();
                // Checked every pass, so adding a hot standby target while watching moves this
                // server back through Waiting into hot standby.
                if (failoverInformation != null &&
                    failoverInformation.HotStandbyRecorderId != Guid.Empty &&
                    failoverInformation.Enabled)
                {
                    return () => HandleWaiting(lastUpdateTime);
                }

                RecorderWatcher failedRecorder;
                // The returned watcher is passed into HandleFailover as the recorder to take over.
                if (_watchers.TryGetFailedRecorder(out failedRecorder))
                {
                    return () => HandleFailover(failedRecorder);
                }

                EnsureInProcessMediaDatabase();
            }

            return () => HandleStopped();
        }

        /// <summary>
        /// Takes over a failed recorder by starting the local recording service as that recorder.
        /// After startup, each pass leaves for Waiting in any of these cases: the failed recorder's
        /// IsAlive is false, this server's entry is missing, disabled or in neither of the
        /// recorder's failover groups, the recorder has recovered, or the local service stops. The
        /// outer finally runs on every exit, including fatal returns and exceptions. It stops the
        /// local service and removes the failover files.
        /// </summary>
        private StateAction HandleFailover(RecorderWatcher failedRecorder)
        {
            try
            {
                // Records the failed recorder's host, port and Id in the shared state and counts a
                // failover start.
                ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.Failover, failedRecorder.RecorderInformation);
                Logger.LogInfo("One of the recorders are in failover. Recorder: {0}",
                    failedRecorder.RecorderEndPointString);

                // Created before the recording service starts, and removed in the outer finally by
                // RemoveAllFailoverFiles.
                RecorderWatchers.CreateFailoverFile(failedRecorder);

                // Is not supported running InProcess and takeover role at the same time.
                EnsureMediaDbNotRunning();

                try
                {
                    // Points the local recorder configuration at the failed recorder's Id. This
                    // call passes false, while HandleHotStandbyStarting passes true at the same
                    // step.
                    RecorderServiceController.UpdateRecorderConfigFile(failedRecorder.RecorderInformation.Id, false);
                }
                catch (FileNotFoundException)
                {
                    Logger.LogInfo(Resource.UnableToUpdateTheRecorderGuid);
                    ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerUnableToUpdateTheRecorderGuid, null);
                    return () => HandleFatalError(LogEntryId.FailoverServerUnableToUpdateTheRecorderGuid.ToString());
                }

                Logger.LogDebug("Starting Recording server.");
                Logger.LogInfo(
                    Resource.TakingOverTheResponsibilitesForRecorder,
                    failedRecorder.RecorderEndPointString);
                Hashtable logParams = new Hashtable();
                logParams.Add("arg0", failedRecorder.RecorderInformation.HostName);
                ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerTakingOverTheResponsibilityForRecorder, logParams);

                // Counts this attempt. When too many attempts fall within the configured time, the
                // takeover ends as FatalError, and the outer finally still stops the service.
                if (HasLocalRecorderStartupFailures())
                {
                    FailoverServiceState.Instance.State.LocalRecorderStartupError = true;
                    ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerRecorderFailedToStart, null);
                    return () => HandleFatalError(LogEntryId.FailoverServerRecorderFailedToStart.ToString());
                }

                // Retries every CheckRecordersEvery; the stop event ends the takeover with
                // Stopped.
                while (!RecorderServiceController.Instance.TryStartService(failedRecorder))
                {
                    Logger.LogDebug("Waiting for recording server to start...");
                    if (_stopRunning.WaitOne(FailoverConfig.Instance.Failover.CheckRecordersEvery, true))
                    {
                        return () => HandleStopped();
                    }
                }

                // Read after the config file update because it comes from the same file; it is 0
                // when the file or node is missing.
                ushort recorderPort = LoadRecorderFailoverPort();
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                Task<FailoverMessage> failoverMessageTask = null;

                try
                {
                    // Runs on the thread pool and polls with FAILOVER_QUERY_STARTED. The loop
                    // below only checks IsCompleted, so each pass still runs the other checks
                    // while the task waits.
                    Task<bool> waitForRecorderToStartTask =
                        EnsureFailoverRecorderStartedAsync(recorderPort, cancellationTokenSource.Token);

                    // MinValue makes the first pass refresh the collections, so the checks below
                    // see current data right after the service has started.
                    foreach (DateTime newUpdateTime in GetRecorderUpdates(DateTime.MinValue))
                    {
                        // Declared inside the loop, so each returned lambda captures the time of
                        // its own pass.
                        DateTime lastUpdateTime = newUpdateTime;

                        if (waitForRecorderToStartTask.IsCompleted)
                        {
                            // False means the recorder never answered within the attempt limit, or
                            // the wait was cancelled, or the state turned FatalError.
                            if (!waitForRecorderToStartTask.Result)
                            {
                                Logger.LogWarning(
                                    "Unable to connect to Recorder. The Recorder service did not start in time.");
                                return () => HandleWaiting(lastUpdateTime);
                            }

                            // Only one FAILOVER_STARTED_CONTINUE request is in flight at a time; a new one is
                            // sent only after a reply other than OK_MESSAGE.
                            if (failoverMessageTask == null)
                            {
                                failoverMessageTask = RecorderMessage.SendMessageAsync(
                                    FailoverMessage.FAILOVER_STARTED_CONTINUE,
                                    recorderPort,
                                    SecureCommunicationEnabled);

                                // Logs the reply on a thread-pool thread once the send finishes.
                                // The state decision below reads Result separately, on this or a
                                // later pass.
                                failoverMessageTask.ContinueWith(t =>
                                {
                                    Logger.LogWarning(
                                        "Recorder replied with '{0}'.",
                                        t.Result);
                                    return;
                                });
                            }

                            // A send that has not finished is checked again on the next pass.
                            if (failoverMessageTask.IsCompleted)
                            {
                                if (failoverMessageTask.Result == FailoverMessage.SSL_HANDSHAKE_ERROR_ALERT)
                                {
                                    return () => HandleLocalCommunicationErrors();
                                }
                                if (failoverMessageTask.Result == FailoverMessage.AUTHORIZATION_ERROR_ALERT)
                                {
                                    return () => HandleWaiting(lastUpdateTime);
                                }
                                // A OK_MESSAGE reply keeps the completed task, so no further
                                // FAILOVER_STARTED_CONTINUE messages are sent for the rest of this takeover.
                                if (failoverMessageTask.Result == FailoverMessage.OK_MESSAGE)
                                {
                                    // When the recorder has answered once, it has created a folder structure for
                                    // the failover, and we will from now on send all other messages to the recorder.
                                    Logger.LogDebug("Failover is started - sending 'FAILOVER_STARTED' to recorder.");
                                }
                                else
                                {
                                    failoverMessageTask = null;
                                }
                            }
                        }

                        // Two exits keep the startup timestamps: the failed recorder's IsAlive
                        // turning false and the local service stopping. Repeated local crashes
                        // therefore count toward HasLocalRecorderStartupFailures. Exits caused by
                        // configuration changes or recovery clear the timestamps.
                        if (failedRecorder.IsAlive == false)
                        {
                            return () => HandleWaiting(lastUpdateTime);
                        }

                        FailoverServerInformation failoverInformation = GetFailoverServerInformation();
                        if (failoverInformation == null)
                        {
                            ClearFailoverRecorderStartupData();
                            return () => HandleWaiting(lastUpdateTime);
                        }

                        // Example: if this server is in group A while the failed recorder lists B
                        // as primary and C as secondary, the takeover ends.
                        if ((failoverInformation.FailoverGroupId != failedRecorder.RecorderInformation.PrimaryFailoverGroupId) &&
                            (failoverInformation.FailoverGroupId != failedRecorder.RecorderInformation.SecondaryFailoverGroupId))
                        {
                            ClearFailoverRecorderStartupData();
                            return () => HandleWaiting(lastUpdateTime);
                        }

                        if (failoverInformation.Enabled == false)
                        {
                            ClearFailoverRecorderStartupData();
                            return () => HandleWaiting(lastUpdateTime);
                        }

                        if (RecorderWatchers.HasRecorderRecovered(failedRecorder))
                        {
                            ClearFailoverRecorderStartupData();
                            return () => HandleWaiting(lastUpdateTime);
                        }

                        if (!RecorderServiceController.Instance.IsServiceRunning())
                        {
                            return () => HandleWaiting(lastUpdateTime);
                        }
                    }

                    // Reached only when the stop event ends the passes.
                    return () => HandleStopped();
                }
                finally
                {
                    // Stops the startup wait task so it does not go on sending FAILOVER_QUERY_STARTED messages
                    // after the takeover has ended.
                    cancellationTokenSource.Cancel();
                }
            }
            finally
            {
                // Runs after the next state's delegate is created but before RunStateMachine
                // invokes it, so the local service is stopped before the next handler starts. Like
                // the wait in HandleStarting, the stop wait below ignores the stop event.
                Logger.LogDebug("Stopping Recording server.");

                while (!RecorderServiceController.Instance.TryStopService())
                {
                    Logger.LogDebug("Waiting for recording server to stop...");
                    Thread.Sleep(SleepInterval);
                }

                RecorderWatchers.RemoveAllFailoverFiles();
                Logger.LogInfo(Resource.FailoverServerServiceHasReturnedFromFailoverState);
                ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerServiceHasReturnedFromFailoverState, null);
            }
        }

        /// <summary>
        /// Called when a takeover or hot standby ends because of a configuration change or
        /// recovery. The next takeover then starts with an empty startup window and the startup
        /// error flag off.
        /// </summary>
        private void ClearFailoverRecorderStartupData()
        {
            _failoverRecorderStartUpTimestamps.Clear();

            // Ensure that local state vars and failover server status is reset when a failing recorder becomes responsive.
            FailoverServiceState.Instance.State.LocalRecorderStartupError = false;
        }

        /// <summary>
        /// Sliding window over the last MaxUnSuccessfulRecorderStartupCount start attempts, this
        /// one included. Example with count 3 and time 600 seconds: attempts at 0, 100 and 200 span
        /// 200 seconds and return true. Attempts at 0, 100 and 700 span 700 seconds and return
        /// false. A fourth attempt at 750 drops the 0 entry, leaving 100 to 750, a span of 650, so
        /// it is still false.
        /// </summary>
        private bool HasLocalRecorderStartupFailures()
        {
            _failoverRecorderStartUpTimestamps.Add(DateTime.UtcNow);

            if (_failoverRecorderStartUpTimestamps.Count > FailoverConfig.Instance.Failover.MaxUnSuccessfulRecorderStartupCount)
            {
                _failoverRecorderStartUpTimestamps.RemoveAt(0);
            }
            if (_failoverRecorderStartUpTimestamps.Count == FailoverConfig.Instance.Failover.MaxUnSuccessfulRecorderStartupCount)
            {
                if ((_failoverRecorderStartUpTimestamps.Last() - _failoverRecorderStartUpTimestamps.First()).TotalSeconds <= FailoverConfig.Instance.Failover.MaxUnSuccessfulRecorderStartupTime)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Prepares the local recording service as hot standby for one recorder. It closes the
        /// communicator to messages, creates the failover file, stops the media database and points
        /// the recorder config at the target with the hot standby flag. After starting the service
        /// it sends FAILOVER_QUERY_HOTSTANDBY until a handled reply arrives. OK_MESSAGE moves to
        /// HotStandbyWatching. A stopped service or a changed target, media database location or
        /// enabled flag leads to HandleHotStandbyStopping.
        /// </summary>
        private StateAction HandleHotStandbyStarting(
            DateTime lastUpdateTime,
            RecorderWatcher hotStandbyWatcher,
            string mediaDatabaseLocation)
        {
            ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.HotStandbyStarting);

            // Set status to not accepting messages.
            FailoverCommunicator.SetEnabled(false);

            RecorderWatchers.CreateFailoverFile(hotStandbyWatcher);

            // Is not supported running InProcess and takeover role at the same time.
            EnsureMediaDbNotRunning();

            try
            {
                RecorderServiceController.UpdateRecorderConfigFile(hotStandbyWatcher.RecorderInformation.Id, true);
            }
            catch (FileNotFoundException)
            {
                Logger.LogInfo(Resource.UnableToUpdateTheRecorderGuid);
                ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerUnableToUpdateTheRecorderGuid, null);
                return () => HandleFatalError(LogEntryId.FailoverServerUnableToUpdateTheRecorderGuid.ToString());
            }

            Logger.LogInfo(
                Resource.StartingHotStandbyForRecorder,
                hotStandbyWatcher.RecorderEndPointString);
            Hashtable logParams = new Hashtable();
            logParams.Add("arg0", hotStandbyWatcher.RecorderInformation.HostName);
            ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerStartingHotStandby, logParams);

            // There is no finally here, unlike HandleFailover. On this fatal path the recording
            // service has not been started by this handler, because HandleWaiting entered this
            // state only with the service stopped.
            if (HasLocalRecorderStartupFailures())
            {
                FailoverServiceState.Instance.State.LocalRecorderStartupError = true;
                ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerRecorderFailedToStart, null);
                return () => HandleFatalError(LogEntryId.FailoverServerRecorderFailedToStart.ToString());
            }

            while (!RecorderServiceController.Instance.TryStartService(hotStandbyWatcher))
            {
                Logger.LogDebug("Waiting for recording server to start...");
                if (_stopRunning.WaitOne(FailoverConfig.Instance.Failover.CheckRecordersEvery, true))
                {
                    return () => HandleStopped();
                }
            }

            ushort recorderPort = LoadRecorderFailoverPort();
            Task<FailoverMessage> failoverMessageTask = null;

            // Continues from the time passed in by HandleWaiting.
            foreach (DateTime newUpdateTime in GetRecorderUpdates(lastUpdateTime))
            {
                lastUpdateTime = newUpdateTime;

                if (!RecorderServiceController.Instance.IsServiceRunning())
                {
                    return () => HandleHotStandbyStopping(hotStandbyWatcher);
                }

                FailoverServerInformation failoverInformation = GetFailoverServerInformation();
                // mediaDatabaseLocation is the value captured in HandleWaiting. A changed location
                // ends hot standby, so the cycle restarts through Waiting with the new location.
                if (failoverInformation == null ||
                    failoverInformation.HotStandbyRecorderId != hotStandbyWatcher.RecorderInformation.Id ||
                    mediaDatabaseLocation != failoverInformation.MediaDatabaseLocation ||
                    !failoverInformation.Enabled)
                {
                    ClearFailoverRecorderStartupData();
                    return () => HandleHotStandbyStopping(hotStandbyWatcher);
                }

                // The query is sent as soon as the service has started, without the
                // FAILOVER_QUERY_STARTED wait that HandleFailover uses.
                if (failoverMessageTask == null)
                {
                    failoverMessageTask = RecorderMessage.SendMessageAsync(
                        FailoverMessage.FAILOVER_QUERY_HOTSTANDBY,
                        recorderPort,
                        SecureCommunicationEnabled);

                    Logger.LogWarning("Query hot standby message sent.");
                }

                if (failoverMessageTask.IsCompleted)
                {
                    Logger.LogWarning("Recorder replied with '{0}'.", failoverMessageTask.Result);
                    // Only a OK_MESSAGE reply moves on to watching. Other replies reset the
                    // task so the query is sent again on the next pass.
                    if (failoverMessageTask.Result == FailoverMessage.OK_MESSAGE)
                    {
                        return () => HandleHotStandbyWatching(lastUpdateTime, hotStandbyWatcher, mediaDatabaseLocation);
                    }
                    if (failoverMessageTask.Result == FailoverMessage.SSL_HANDSHAKE_ERROR_ALERT)
                    {
                        return () => HandleLocalCommunicationErrors();
                    }
                    if (failoverMessageTask.Result == FailoverMessage.AUTHORIZATION_ERROR_ALERT)
                    {
                        Logger.LogWarning("An Authorization error occured when communication with local failover recorder. Going into waiting state to fetch a new valid token.");
                        // HandleWaiting stops the still running local service at entry and then
                        // fetches a new token.
                        return () => HandleWaiting(lastUpdateTime);
                    }
                    failoverMessageTask = null;
                }
            }

            return () => HandleHotStandbyStopping(hotStandbyWatcher);
        }

        /// <summary>
        /// Does nothing when the media database feature is off.
        /// </summary>
        private void EnsureMediaDbNotRunning()
        {
            if (MediaDatabaseModule != null)
                MediaDatabaseModule.Stop();
        }

        /// <summary>
        /// Stops the local recording service, removes the failover files and logs. The stop wait
        /// uses Thread.Sleep, not the stop event. It returns to Waiting unless the stop event is
        /// already set, in which case it ends with Stopped.
        /// </summary>
        private StateAction HandleHotStandbyStopping(RecorderWatcher hotStandbyWatcher)
        {
            ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.HotStandbyStopping);

            Logger.LogDebug("Stopping hot standby server for {0}", hotStandbyWatcher.RecorderEndPointString);
            while (!RecorderServiceController.Instance.TryStopService())
            {
                Logger.LogDebug("Waiting for recording server to stop...");
                Thread.Sleep(SleepInterval);
            }
            Logger.LogDebug("Recording service stopped");

            RecorderWatchers.RemoveAllFailoverFiles();
            Hashtable logParams = new Hashtable();
            logParams.Add("arg0", hotStandbyWatcher.RecorderInformation.HostName);
            ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerStoppingHotStandby, logParams);

            // WaitOne(0) only tests the event and does not block.
            if (_stopRunning.WaitOne(0))
            {
                return () => HandleStopped();
            }

            // MinValue makes the first pass in Waiting refresh the collections.
            return () => HandleWaiting(DateTime.MinValue);
        }

        /// <summary>
        /// Hot standby has been confirmed by the recorder. The media database moves from in process
        /// to an out-of-process connection for the target recorder. Each pass applies the same exit
        /// checks as HandleHotStandbyStarting, and the first failed watcher reported moves to
        /// HandleHotStandbyActive.
        /// </summary>
        private StateAction HandleHotStandbyWatching(
            DateTime lastUpdateTime,
            RecorderWatcher hotStandbyWatcher,
            string mediaDatabaseLocation)
        {
            ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.HotStandbyWatching);

            if (MediaDatabaseModule != null)
            {
                if (MediaDatabaseModule.IsRunningInProcess)
                {
                    MediaDatabaseModule.Stop();
                }

                if (!MediaDatabaseModule.IsConnectedOutOfProcess)
                {
                    MediaDatabaseModule.Connect(hotStandbyWatcher.RecorderInformation.Id);
                }
            }

            foreach (DateTime newUpdateTime in GetRecorderUpdates(lastUpdateTime))
            {
                lastUpdateTime = newUpdateTime;

                if (!RecorderServiceController.Instance.IsServiceRunning())
                {
                    return () => HandleHotStandbyStopping(hotStandbyWatcher);
                }

                FailoverServerInformation failoverInformation = GetFailoverServerInformation();
                if (failoverInformation == null ||
                    failoverInformation.HotStandbyRecorderId != hotStandbyWatcher.RecorderInformation.Id ||
                    mediaDatabaseLocation != failoverInformation.MediaDatabaseLocation ||
                    !failoverInformation.Enabled)
                {
                    ClearFailoverRecorderStartupData();
                    return () => HandleHotStandbyStopping(hotStandbyWatcher);
                }

                RecorderWatcher failedRecorder;
                if (_watchers.TryGetFailedRecorder(out failedRecorder))
                {
                    // The failed watcher is passed on. HandleHotStandbyActive goes to Stopping on
                    // its first pass unless that watcher's Id equals HotStandbyRecorderId, so only
                    // a failure of the target itself keeps hot standby active.
                    return () => HandleHotStandbyActive(lastUpdateTime, failedRecorder);
                }
            }

            return () => HandleHotStandbyStopping(hotStandbyWatcher);
        }

        /// <summary>
        /// Hot standby takes over. The out-of-process media database connection is stopped, the
        /// takeover is logged, and FAILOVER_ACTIVATE_HOTSTANDBY is sent until the recorder answers
        /// OK_MESSAGE. Every exit except an SSL error goes through HandleHotStandbyStopping, which
        /// stops the local service.
        /// </summary>
        private StateAction HandleHotStandbyActive(
            DateTime lastUpdateTime,
            RecorderWatcher hotStandbyWatcher)
        {
            // Stores the failed recorder in the shared state and counts a failover start, as
            // HandleFailover does.
            ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.HotStandbyActive, hotStandbyWatcher.RecorderInformation);

            if (MediaDatabaseModule != null && MediaDatabaseModule.IsConnectedOutOfProcess)
            {
                MediaDatabaseModule.Stop();
            }

            ushort recorderPort = LoadRecorderFailoverPort();
            Hashtable logParams = new Hashtable();
            logParams.Add("arg0", hotStandbyWatcher.RecorderInformation.HostName);
            ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerTakingOverTheResponsibilityForRecorder, logParams);

            Task<FailoverMessage> failoverMessageTask = null;

            foreach (DateTime newUpdateTime in GetRecorderUpdates(lastUpdateTime))
            {
                lastUpdateTime = newUpdateTime;

                if (failoverMessageTask == null)
                {
                    failoverMessageTask = RecorderMessage.SendMessageAsync(
                        FailoverMessage.FAILOVER_ACTIVATE_HOTSTANDBY,
                        recorderPort,
                        SecureCommunicationEnabled);
                }

                if (failoverMessageTask.IsCompleted)
                {
                    // AUTHORIZATION_ERROR_ALERT has no branch of its own here; it is resent like
                    // any other reply that is not OK_MESSAGE.
                    if (failoverMessageTask.Result == FailoverMessage.SSL_HANDSHAKE_ERROR_ALERT)
                    {
                        return () => HandleLocalCommunicationErrors();
                    }
                    // Resends FAILOVER_ACTIVATE_HOTSTANDBY until the recorder confirms with OK_MESSAGE. After
                    // that the completed task is kept and nothing more is sent.
                    if (failoverMessageTask.Result != FailoverMessage.OK_MESSAGE)
                    {
                        failoverMessageTask = RecorderMessage.SendMessageAsync(
                            FailoverMessage.FAILOVER_ACTIVATE_HOTSTANDBY,
                            recorderPort,
                            SecureCommunicationEnabled);
                    }
                }

                if (!hotStandbyWatcher.IsAlive)
                {
                    return () => HandleHotStandbyStopping(hotStandbyWatcher);
                }

                FailoverServerInformation failoverInformation = GetFailoverServerInformation();
                // Unlike the two earlier hot standby states, this check does not compare the media
                // database location.
                if (failoverInformation == null ||
                    failoverInformation.HotStandbyRecorderId != hotStandbyWatcher.RecorderInformation.Id ||
                    !failoverInformation.Enabled)
                {
                    ClearFailoverRecorderStartupData();
                    return () => HandleHotStandbyStopping(hotStandbyWatcher);
                }

                if (RecorderWatchers.HasRecorderRecovered(hotStandbyWatcher))
                {
                    ClearFailoverRecorderStartupData();
                    return () => HandleHotStandbyStopping(hotStandbyWatcher);
                }

                if (!RecorderServiceController.Instance.IsServiceRunning())
                {
                    return () => HandleHotStandbyStopping(hotStandbyWatcher);
                }
            }

            return () => HandleHotStandbyStopping(hotStandbyWatcher);
        }

        /// <summary>
        /// Returning null ends the state machine. The service process keeps running, but stays
        /// FatalError.
        /// </summary>
        private static StateAction HandleFatalError(string errorMessage)
        {
            ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.FatalError);
            Logger.LogWarning(errorMessage);
            // Removes the failover files but does not stop the local recording service;
            // HandleFailover's finally does that on its own fatal paths.
            // EnsureFailoverRecorderStartedAsync sees the FatalError state and gives up.
            RecorderWatchers.RemoveAllFailoverFiles();

            return null;
        }

        /// <summary>
        /// Shuts down failover work after an SSL or secret failure. It marks FatalError, sets the
        /// flag for the cause, and stops the watchers, the media database, the communicator and a
        /// running local service. It then removes the failover files and returns null to end the
        /// loop. A null exception is treated as an SSL problem.
        /// </summary>
        private StateAction HandleLocalCommunicationErrors(Exception exception = null)
        {
            ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.FatalError);

            if (exception is FailoverSecretInitializationException)
            {
                FailoverServiceState.Instance.State.HasAuthorizationErrorWithLocalRecorder = true;
                Logger.LogError("An error has occurred while initializing failover secret. Stopping failover service operations, ex: {0}", exception);
            }
            else
            {
                FailoverServiceState.Instance.State.HasSslErrorWithLocalRecorder = true;
                Logger.LogWarning("An Ssl error has occurred communicating with local failover recorder. Stopping failover service operations.");
            }

            _watchers.StopAll();

            EnsureMediaDbNotRunning();

            FailoverCommunicator.Stop();

            if (RecorderServiceController.Instance.IsServiceRunning())
            {
                // Called once, without the retry loop the other states use.
                RecorderServiceController.Instance.TryStopService();
            }

            RecorderWatchers.RemoveAllFailoverFiles();

            return null;
        }

        /// <summary>
        /// Entering Stopped through ChangeStatus also clears the local error flags and resets the
        /// performance counters.
        /// </summary>
        private static StateAction HandleStopped()
        {
            ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState.Stopped);
            RecorderWatchers.RemoveAllFailoverFiles();

            return null;
        }

        /// <summary>
        /// Lazy pass generator shared by every waiting loop. The first pass runs at once and later
        /// ones after CheckRecordersEvery. The enumeration ends when the stop event is set, which
        /// makes each handler fall through to its final return. A pass refreshes the watchers when
        /// their changed flag was set or ServerModule has newer data, then yields the time reached.
        /// Example: called with T1 while ServerModule reports a later T2, the pass refreshes and
        /// yields T2; with no further change, later passes yield T2 without refreshing.
        /// </summary>
        private IEnumerable<DateTime> GetRecorderUpdates(DateTime lastUpdateTime)
        {
            for (TimeSpan wait = TimeSpan.Zero;
                 !_stopRunning.WaitOne(wait, true);
                 wait = FailoverConfig.Instance.Failover.CheckRecordersEvery)
            {
                bool stateChanged = _watchers.ResetIsStateChanged();
                DateTime serverLastUpdateTime = ServerModule.Instance.LastUpdateTime;
                if (stateChanged || lastUpdateTime < serverLastUpdateTime)
                {
                    _watchers.UpdateRecorderCollection(ServerModule.Instance.Recorders);
                    ReadOnlyCollection<FailoverServerInformation> information =
                        ServerModule.Instance.FailoverServers;

                    // An empty failover list leaves the earlier failover collections and the
                    // communicator's list as they were.
                    if (information.Count > 0)
                    {
                        _watchers.UpdateFailoverCollection(information);
                        FailoverCommunicator.UpdateFailoverServers(information);
                    }

                    // Advancing the local copy means the same server update is not applied again
                    // on later passes.
                    lastUpdateTime = serverLastUpdateTime;
                }

                yield return lastUpdateTime;
            }
        }

        #endregion

        #region public props


        /// <summary>
        /// The Singleton instance
        /// </summary>
        public static FailoverModule Instance
        {
            [DebuggerStepThrough]
            get
            {
                // Creates the instance on first access, under a lock on the type.
                lock (typeof(FailoverModule))
                {
                    if (_instance == null)
                    {
                        _instance = new FailoverModule();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// The failover token handler
        /// </summary>
        public IFailoverTokenHandler FailoverTokenHandler { get { return _failoverTokenHandler; } }

        /// <summary>
        /// A way for the minireceiver to communicate witht he service.
        /// </summary>
        public FailoverServiceCommunicator FailoverCommunicator
        {
            get;
            private set;
        }

        /// <summary>
        /// Access the MediaDatabaseModule.
        /// </summary>
        public MediadatabaseModule MediaDatabaseModule
        {
            get;
            private set;
        }

        /// <summary>
        /// is the module running?
        /// </summary>
        public bool Started
        {
            // True only while the state machine thread runs; Stop sets the thread to null.
            get { return _failoverThread != null && _failoverThread.IsAlive; }
        }


        #endregion

        #region private props

        private static bool SecureCommunicationEnabled
        {
            // Read from configuration on every send, so each message uses the current encryption
            // setting.
            get { return FailoverConfig.Instance.Server.EncryptionConfiguration.Enabled; }
        }

        #endregion

        #region service default commands

        /// <summary>
        /// Brings the service up in order: logs the banner, then re-arms the stop event so Start
        /// works after Stop. It adjusts and reloads the recorder configuration and starts the
        /// status provider and log client. Then come the device pack monitor, ServerModule, and
        /// finally the state machine thread and listeners. A failure in the configuration block is
        /// written to the event log and rethrown, so nothing after it starts.
        /// </summary>
        public void Start()
        {
            Logger.LogInfo("");
            Logger.LogInfo("");
            Logger.LogInfo("Service starting");
            Logger.LogInfo(" Version                     : {0}", AssemblyProductInfo.DisplayVersion);
            Logger.LogInfo(" Number of processors        : {0}", Environment.ProcessorCount);
            Logger.LogInfo(" Server GC enabled           : {0}", System.Runtime.GCSettings.IsServerGC);

            Logger.LogDebug("Starting Failover Module");
            _stopRunning.Reset();

            // initialize config
            try
            {
                // Load and force change of recorder configuration singleton properties.
                VideoOS.Recorder.RecorderConfig.Instance.Logger = new VideoOS.Utilities.Telemetry.LegacyLogWrapper(Logger);
                // Replaces the failover service's bin folder segment with the recording service's,
                // so recorder paths derived from BaseDirectory point into the recording service's
                // folder.
                VideoOS.Recorder.RecorderConfig.Instance.Files.BaseDirectory =
                    VideoOS.Recorder.RecorderConfig.Instance.Files.BaseDirectory.Replace(
                        @"\VideoOS.Recorder.Failover.Service\bin\",
                        @"\VideoOS.Recorder.Service\bin\");

                // Write service id to config file
                RecorderConfigFile.WriteServiceId(
                    VideoOS.Recorder.RecorderConfig.Instance.Files.ConfigFilePath,
                    FailoverConfig.Instance.Failover.Guid);

                // Update recorder configuration singleton properties.
                VideoOS.Recorder.RecorderConfig.Instance.LoadXml();

                // Started inside the try, so a conflict on the tray controller port is reported
                // with its own message.
                StartStateProvider();
                ServerLog.InitLogClient();
            }
            catch (Exception ex)
            {
                // Stays empty for a SocketException with any other error code, so that failure is
                // logged with empty text before the rethrow.
                string statusProviderMessage = string.Empty;
                if (ex is SocketException)
                {
                    if ((ex as SocketException).SocketErrorCode == SocketError.AddressAlreadyInUse)
                    {
                        statusProviderMessage = string.Format(
                            CultureInfo.InvariantCulture,
                            Resource.StatusInformationProviderPortFailed,
                            FailoverConfig.Instance.TrayController.Port);
                    }
                }
                else
                {
                    statusProviderMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        Resource.StatusInformationProviderFailed,
                        ex.Message);
                }

                EventLogWriter.WriteEventLogEntry(statusProviderMessage, EventLogEntryType.Error);
                throw;
            }

            StartDevicepackMonitor();

            StartServerModule();

            StartThreads();
        }

        private void StartStateProvider()
        {
            _stateProvider = new StateProvider(FailoverServiceState.Instance);
            _stateProvider.Port = FailoverConfig.Instance.TrayController.Port;
            _stateProvider.AllowRemoteRequest = FailoverConfig.Instance.TrayController.AllowRemoteRequests;
            _stateProvider.RemotingErrorMode = FailoverConfig.Instance.TrayController.RemotingErrorMode;
            _stateProvider.Start();
        }

        /// <summary>
        /// Prepares the driver cache synchronously before the monitor starts. The one-shot timer,
        /// with period zero, logs a scanning message if preparation still runs after 5 seconds;
        /// disposing it when preparation ends cancels the message otherwise. The invalid setup
        /// handler is attached afterwards, so problems during preparation are not reported through
        /// it.
        /// </summary>
        private void StartDevicepackMonitor()
        {
            _devicepackMonitor = new DevicepackMonitor(Logger);
            try
            {
                using (new Timer(o => StatusMessage.Instance.Log(Resource.ScanningDevicePack), null,
                    TimeSpan.FromSeconds(5.0), TimeSpan.Zero))
                {
                    _devicepackMonitor.PrepareDevicepackDriverCache();
                }
            }
            catch (InvalidServiceSetupException)
            {
                throw;
            }

            _devicepackMonitor.InvalidSetupError += (sender, e) =>
            {
                StatusMessage.Instance.Log(Resource.InvalidDevicepackDetected);
                Logger.LogWarning("The service detected that an invalid device pack was installed.\r\nException:\r\n{0}", e.Exception);
                OnShutdown(EventArgs.Empty);
            };

            _devicepackMonitor.Start();
        }

        private void StartServerModule()
        {
            StatusMessage.Instance.Log(Resource.StartingService);
            StatusMessage.Instance.Log(Resource.StartingServerCommunication);
            // Attached before Start, so even an early shutdown raises Shutdown.
            ServerModule.Instance.ShutDownInitiated += (sender, e) =>
            {
                Logger.LogInfo("Server module is closing.");
                OnShutdown(EventArgs.Empty);
            };
            ServerModule.Instance.Start();
        }

        private void OnShutdown(EventArgs e)
        {
            if (Shutdown != null)
            {
                Shutdown(this, e);
            }
        }

        /// <summary>
        /// Starts the state machine thread first, then the communicator with its status handler,
        /// the WCF host for FailoverWebService and the REST API. The thread may already be running
        /// its first states while these start.
        /// </summary>
        private void StartThreads()
        {
            _failoverThread = new Thread(FailoverThreadFunction);
            _failoverThread.Name = "FailoverModuleThread";
            _failoverThread.Start();

            StatusMessage.Instance.Log(Resource.StartingFailoverServicesCommunication);
            FailoverCommunicator.FailoverStatus += failoverCommunicator_FailoverStatus;
            FailoverCommunicator.Start();

            _webService = new ServiceHost(typeof(FailoverWebService));
            _webService.Open();
            _restApi = new FailoverRestApi(FailoverConfig.Instance);
            _restApi.Start();
            StatusMessage.Instance.Log(Resource.WebServiceStarted);
        }

        /// <summary>
        /// Forwards each status report from the communicator to the watchers.
        /// </summary>
        private void failoverCommunicator_FailoverStatus(object sender, FailoverServerStatusEventArgs e)
        {
            _watchers.UpdateFailoverServerStatus(e);
        }

        /// <summary>
        ///  Stop operations for the Failover module
        /// </summary>
        public bool Stop()
        {
            bool success = true;

            DateTime maxTime = DateTime.UtcNow + TimeSpan.FromSeconds(30);
            StatusMessage.Instance.Log(Resource.StatusShutdownNotice);
            _stopRunning.Set();

            StatusMessage.Instance.Log(Resource.WebServiceStopped);
            bool shutdownCompleted;
            if (ServerModule.Instance.IsShutDownInitiated)
            {
                shutdownCompleted = true;
            }
            else
            {
                shutdownCompleted = ServerModule.Instance.Stop();
            }

            FailoverCommunicator.Stop();

            if (_failoverThread != null && _failoverThread.IsAlive)
            {
                TimeSpan remaining = maxTime - DateTime.UtcNow;
                // An abort surfaces as ThreadAbortException in RunStateMachine, which resets it
                // and runs HandleStopped.
                if (remaining <= TimeSpan.Zero || _failoverThread.Join(remaining) == false)
                {
                    _failoverThread.Abort();
                    // The second join waits the same leftover time, or not at all once the budget
                    // is spent.
                    _failoverThread.Join(remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero);
                }
            }
            if (_webService != null)
            {
                _webService.Close();
                _webService = null;
            }
            _restApi?.Stop();
            _restApi = null;

            if (MediaDatabaseModule != null)
            {
                MediaDatabaseModule.Stop();
            }

            _watchers.Close();

            // Cleared so that Started reports false and a later Start creates a new thread.
            _failoverThread = null;
            Logger.LogDebug("!!!!  Stopped Failover Module !!!!!!");

            _stateProvider?.Stop();

            // Ensure service restart
            if (!shutdownCompleted)
            {
                Logger.LogError("FailoverModule did not stop completely: ServerModule did not stop in a timely fashion.");
                FailoverService.SetServiceRecoveryOptions(false);
                success = false;
            }

            ServerLog.CloseLogClient();

            return success;
        }

        private void FailoverThreadFunction()
        {
            Logger.LogDebug("Starting Failover Module thread.");
            RunStateMachine();
        }


        /// <summary>
        /// Retrieve matching Failover information for current Failover server
        /// </summary>
        /// <returns>Matching instance from ServerModule.FailoverServers or null if not found</returns>
        public static FailoverServerInformation GetFailoverServerInformation()
        {
            // Matches this service's configured Guid against ServerModule's failover list on every
            // call; null means this server is not configured.
            return ServerModule.Instance.FailoverServers.FirstOrDefault((fs) => fs.Id.Equals(FailoverConfig.Instance.Failover.Guid));
        }

        /// <summary>
        /// Reads the failover port from the recorder's XML config at
        /// /recorderconfig/failoverserver/port. A missing file, root or node gives 0. Text that is
        /// not a number or exceeds 65535 makes Convert.ToUInt16 throw, and from a state handler
        /// that exception reaches RunStateMachine and ends as FatalError.
        /// </summary>
        public static ushort LoadRecorderFailoverPort()
        {
            string configPath = VideoOS.Recorder.RecorderConfig.Instance.Files.ConfigFilePath;
            if (!File.Exists(configPath))
            {
                return 0;
            }
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(configPath);

            XmlElement configDocumentElement = xmlDocument.DocumentElement;
            if (configDocumentElement != null)
            {
                XmlNode portNode = configDocumentElement.SelectSingleNode("/recorderconfig/failoverserver/port");
                if (portNode != null)
                {
                    return Convert.ToUInt16(portNode.InnerText, CultureInfo.InvariantCulture);
                }
            }

            return 0;
        }

        /// <summary>
        /// Polls the local recorder from a thread-pool task until it answers. OK_MESSAGE and the
        /// SSL and authorization alerts all count as started, so the caller's own message then
        /// meets and handles those alerts. Cancellation and FatalError are checked only at the top
        /// of each try, so a pending send or 3 second sleep finishes first.
        /// </summary>
        private static Task<bool> EnsureFailoverRecorderStartedAsync(ushort port, CancellationToken token)
        {
            return Task<bool>.Factory.StartNew(() =>
            {
                Logger.LogDebug("Waiting for recorder to start...");

                FailoverMessage failoverResult;
                int attempts = 0;

                // Up to 201 tries, since attempts starts at 0 and the test is <=, with 3 seconds
                // between tries: about 10 minutes. An exception skips the sleep and the count, so
                // throwing sends retry at once and without limit until a reply, cancellation or
                // FatalError.
                do
                {
                    if (token.IsCancellationRequested ||
                        FailoverServiceState.Instance.State.WatchingState == VideoOS.Common.Integration.ServiceController.WatchingState.FatalError)
                    {
                        Logger.LogDebug("\tRecorder not started, no further checks will be made.");
                        return false;
                    }

                    try
                    {
                        // Result blocks this task until the send finishes; a failed send surfaces
                        // as an exception and is swallowed below.
                        failoverResult = RecorderMessage.SendMessageAsync(
                            FailoverMessage.FAILOVER_QUERY_STARTED,
                            port,
                            SecureCommunicationEnabled).Result;

                        if (failoverResult != FailoverMessage.OK_MESSAGE &&
                            failoverResult != FailoverMessage.SSL_HANDSHAKE_ERROR_ALERT &&
                            failoverResult != FailoverMessage.AUTHORIZATION_ERROR_ALERT)
                        {
                            Logger.LogDebug("\tRecorder not started, re-attempting...");
                            Thread.Sleep(SleepInterval);
                            attempts++;
                        }
                        else
                        {
                            Logger.LogDebug("\tRecorder started.");
                            return true;
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                } while (attempts <= MaxWaitForRecorderToStartAttempts);

                Logger.LogDebug("\tRecorder not started, no further checks will be made.");

                return false;
            });
        }

        /// <summary>
        /// Keeps the media database in this process: it drops an out-of-process connection first,
        /// then starts in process if not already running. Waiting and Watching call it on passes
        /// that lead to no transition.
        /// </summary>
        private void EnsureInProcessMediaDatabase()
        {
            if (MediaDatabaseModule != null)
            {
                if (MediaDatabaseModule.IsConnectedOutOfProcess)
                {
                    MediaDatabaseModule.Stop();
                }

                if (!MediaDatabaseModule.IsRunningInProcess)
                {
                    MediaDatabaseModule.Start();
                }
            }
        }

        private static void ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState status)
        {
            ChangeStatus(status, null);
        }

        /// <summary>
        /// Updates the shared watching state under the state's SyncRoot. Setting the current state
        /// again does nothing, not even logging. Entering Watching or HotStandbyWatching clears the
        /// local error flags and counters before the new state is stored; Stopped clears them
        /// after. Failover and HotStandbyActive record the failing recorder given, or blanks when
        /// it is null, and every other state blanks those fields.
        /// </summary>
        private static void ChangeStatus(VideoOS.Common.Integration.ServiceController.WatchingState status, RecorderInformation failingServer)
        {
            lock (FailoverServiceState.Instance.SyncRoot)
            {
                if (status == FailoverServiceState.Instance.State.WatchingState)
                {
                    return;
                }
                StatusMessage.Instance.Log(Resource.ChangingState, status);

                if (status == VideoOS.Common.Integration.ServiceController.WatchingState.Watching || status == VideoOS.Common.Integration.ServiceController.WatchingState.HotStandbyWatching)
                {
                    ResetLocalRecorderErrorsAndPerformanceCounters();
                }

                FailoverServiceState.Instance.State.WatchingState = status;

                if (status == VideoOS.Common.Integration.ServiceController.WatchingState.Failover
                    || status == VideoOS.Common.Integration.ServiceController.WatchingState.HotStandbyActive)
                {
                    if (failingServer != null)
                    {
                        FailoverServiceState.Instance.State.FailingRecorderHostName = failingServer.HostName;
                        FailoverServiceState.Instance.State.FailingRecorderHostPort = failingServer.FailoverPort;
                        FailoverServiceState.Instance.State.FailingRecorderId = failingServer.Id;
                        // Counts a failover start only when a failing recorder is known.
                        FailoverServiceState.Instance.FailoverStateHandler.AddFailoverStartedPerformanceCounter(FailoverConfig.Instance.Failover.Guid, true);
                        Logger.LogInfo("Failing server. HostName: {0}, Id: {1}",
                            failingServer.RecorderEndPointString, failingServer.Id);
                    }
                    else
                    {
                        FailoverServiceState.Instance.State.FailingRecorderHostName = string.Empty;
                        FailoverServiceState.Instance.State.FailingRecorderHostPort = 0;
                        FailoverServiceState.Instance.State.FailingRecorderId = Guid.Empty;
                    }
                }
                else
                {
                    FailoverServiceState.Instance.State.FailingRecorderHostName = string.Empty;
                    FailoverServiceState.Instance.State.FailingRecorderHostPort = 0;
                    FailoverServiceState.Instance.State.FailingRecorderId = Guid.Empty;
                }

                if (status == VideoOS.Common.Integration.ServiceController.WatchingState.Stopped)
                {
                    ResetLocalRecorderErrorsAndPerformanceCounters();
                }
            }
        }

        /// <summary>
        /// Clears both local recorder error flags, marks failover as not started and sets the error
        /// state counter to 0 for this server's Guid.
        /// </summary>
        private static void ResetLocalRecorderErrorsAndPerformanceCounters()
        {
            // Reset Local errors and perf counters.
            FailoverServiceState.Instance.State.HasAuthorizationErrorWithLocalRecorder = false;
            FailoverServiceState.Instance.State.HasSslErrorWithLocalRecorder = false;
            FailoverServiceState.Instance.FailoverStateHandler.AddFailoverStartedPerformanceCounter(FailoverConfig.Instance.Failover.Guid, false);
            FailoverServiceState.Instance.FailoverStateHandler.AddFailoverErrorStatePerformanceCounter(FailoverConfig.Instance.Failover.Guid, 0);
        }

        #endregion
    }
}
