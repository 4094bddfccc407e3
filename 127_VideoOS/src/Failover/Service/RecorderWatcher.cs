/*
 * Watches one recording server from a background thread and decides when this failover service
 * should take over its recording and when to hand it back. The thread wakes every
 * CheckRecordersEvery interval, keeps a TCP or SSL stream to the recorder, sends an ALIVE message
 * and reads the reply. It then moves RecorderInformation.State through Indeterminate, Connecting,
 * Watching, PossibleFailover and Failover. The thread starts when the local failover server is
 * registered in the failoverServers dictionary and is told to stop when that entry is removed. The
 * dictionary is shared with callers on other threads under a ReaderWriterLock, and ping results
 * come back from tasks on other threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Diagnostics.Logging;
using VideoOS.Failover.Service.Logging;
using VideoOS.Recorder;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// One instance exists per watched recorder; entry into Failover needs this server's position
    /// to be 0, the network tests to pass, the reply deadline to have expired and no other
    /// responding server to be handling the recorder.
    /// </summary>
    [DebuggerDisplay("RecorderWatcher, {RecorderInformation.HostName} ({RecorderInformation.Id}); State: {State}; HasSslError: {HasSslError}; HasAuthorizationError: {HasAuthorizationError}; IsAlive: {IsAlive}")]
    internal sealed class RecorderWatcher
    {
        private static readonly ILog Logger = LogManager.GetLogger("RecorderWatcher");
        /// <summary>
        /// Static, so one lock serves every watcher; it guards the two static logging flags below
        /// in LogLocalAuthorizationSuccessOnce.
        /// </summary>
        private static object sync = new Object();

        /// <summary>
        /// Both flags are shared by all watchers, so an authorization failure or success is
        /// reported once across every recorder, not once per recorder.
        /// </summary>
        private static bool authorizationConnectionFailureLogged = false;
        private static bool authorizationConnectionSuccessLogged = false;

        /// <summary>
        /// Null whenever no usable connection exists; ConnectToRecorder replaces it, and
        /// CloseStream or a failed exchange in SendAndReceiveMessage clears it.
        /// </summary>
        private SslOrNetworkStream _stream;

        /// <summary>
        /// Keyed by failover server Id; it holds only enabled servers in the recorder's primary or
        /// secondary group, or its hot standby (see AddOrUpdateFailoverServer).
        /// </summary>
        private Dictionary<Guid, FailoverServerInformation> failoverServers;

        private readonly bool secureCommunicationEnabled;

        /// <summary>
        /// Derived from the reply to an ALIVE message in GetRecorderStatus; a failed or unanswered
        /// exchange counts as NotRunning.
        /// </summary>
        private enum RecorderStatus
        {
            NotRunning = 0,
            Starting = 1,
            Ok = 2,
        }

        /// <summary>
        /// Per-address ping state; Testing is set before a ping task starts, and the task replaces
        /// it with Connected or Disconnected.
        /// </summary>
        private enum NetworkState
        {
            Unknown = 0,
            Testing = 1,
            Connected,
            Disconnected
        }

        private class NetworkTestState
        {
            public string Address { get; }
            public NetworkState State { get; set; }

            public NetworkTestState(string address)
            {
                Address = address;
                State = NetworkState.Unknown;
            }
        }
        /// <summary>
        /// Entry 0 is always the configured server address, followed by each configured
        /// NetworkTests address, in that order.
        /// </summary>
        private NetworkTestState[] networkTestStates;

        /// <summary>
        /// True between sending DISCONNECTFROMSERVER_MESSAGE in CheckContinueFailover and the end
        /// of the handback in the Connecting branch, where a failed reconnect sends the recording
        /// back into Failover.
        /// </summary>
        private bool isRecovering;
        /// <summary>
        /// Per-watcher flag, so the SSL failure is written to the system log only the first time
        /// for this recorder.
        /// </summary>
        private bool secureConnectionFailureLogged;

        /// <summary>
        /// Milliseconds; used for both the TCP connect attempt and the stream setup in
        /// ConnectToRecorder.
        /// </summary>
        private const int CommunicateTimeout = 2000;

        private bool hasSslError;
        /// <summary>
        /// Set when the last connect reached the recorder over TCP but the SSL handshake failed,
        /// and cleared by the next successful stream setup.
        /// </summary>
        public bool HasSslError
        {
            get { return hasSslError; }
            private set
            {
                if (value != hasSslError)
                {
                    hasSslError = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool hasAuthorizationError;
        public bool HasAuthorizationError
        {
            get { return hasAuthorizationError; }
            private set
            {
                if (value != hasAuthorizationError)
                {
                    hasAuthorizationError = value;
                    OnPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters above raise the
        /// event without passing a string.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public RecorderWatchState State => RecorderInformation.State;

        public string RecorderEndPointString => RecorderInformation?.RecorderEndPointString ?? "";

        public RecorderInformation RecorderInformation { get; }
        private Thread watcherThread;
        /// <summary>
        /// False before Start has run and after the thread function returns.
        /// </summary>
        public bool IsAlive => watcherThread?.IsAlive ?? false;

        /// <summary>
        /// Auto-reset, so one Set ends exactly one wait; Start resets it so a Stop signal left over
        /// from a finished thread does not end a new one.
        /// </summary>
        private AutoResetEvent stopEvent = new AutoResetEvent(false);

        /// <summary>
        /// Guards failoverServers between the watcher thread and callers of
        /// AddOrUpdateFailoverServer and RemoveFailoverServer; -1 in the acquire calls means wait
        /// without timeout.
        /// </summary>
        private ReaderWriterLock rwLock = new ReaderWriterLock();

        /// <summary>
        /// DateTime.MinValue means no deadline is running; successful connects and OK or STARTING
        /// replies reset it to MinValue.
        /// </summary>
        private DateTime _mustHaveRecorderReplyBefore = DateTime.MinValue;

        /// <summary>
        /// Counts consecutive replies that are neither OK nor STARTING; GetRecorderStatus gives up
        /// on the connection at 5.
        /// </summary>
        private int numberOfUnknowMessages;

        /// <summary>
        /// Reading this property starts the deadline when none is running, so the first check after
        /// the last good contact fixes it. For example, with a RecorderResponseTime of 30 s and a
        /// first failing check at 10:00:00, the deadline is 10:00:30, and failover can start at the
        /// first check after that.
        /// </summary>
        private DateTime MustHaveRecorderReplyBefore
        {
            get
            {
                if (_mustHaveRecorderReplyBefore == DateTime.MinValue)
                    _mustHaveRecorderReplyBefore = DateTime.UtcNow + FailoverConfig.Instance.Failover.RecorderResponseTime;

                Logger.LogDebug("RecorderWatcher get = {1:HH.mm.ss.fff}  name = {0}", RecorderEndPointString, _mustHaveRecorderReplyBefore);
                return _mustHaveRecorderReplyBefore;
            }
        }

        /// <summary>
        /// Only validates and stores state; the watcher thread is started later, from
        /// AddOrUpdateFailoverServer.
        /// </summary>
        public RecorderWatcher(RecorderInformation recorderInfo, bool secureCommunicationEnabled)
        {
            if (recorderInfo == null)
            {
                throw new ArgumentNullException(nameof(recorderInfo));
            }
            Logger.LogInfo("Creating recorder watcher. Recorder:{0}", recorderInfo.HostName);

            RecorderInformation = recorderInfo;
            this.secureCommunicationEnabled = secureCommunicationEnabled;

            failoverServers = new Dictionary<Guid, FailoverServerInformation>();

            // The server address is always tested first, so GetNetworkState reports Connected when
            // it alone answers.
            List<NetworkTestState> addresses = new List<NetworkTestState>();
            addresses.Add(new NetworkTestState(FailoverConfig.Instance.Server.Address));
            for (int i = 0; i < FailoverConfig.Instance.Failover.NetworkTests.Count; i++)
            {
                string address = FailoverConfig.Instance.Failover.NetworkTests[i];
                addresses.Add(new NetworkTestState(address));
            }
            networkTestStates = addresses.ToArray();
        }

        /// <summary>
        /// Start the watching thread.
        /// </summary>
        /// <remarks>
        /// Only one watcher and therefore one connection to the (Primary) failover recording server
        /// can exist.
        /// Therefore only the (Primary) failover recording server instance is allowed to contact the recording server.
        /// Other recording servers will learn about failover events from the (Primary) failover recording server instance.
        /// </remarks>
        private void Start()
        {
            // A thread that is still alive, even one already signalled to stop, is left running
            // and no second thread is created.
            if (IsAlive == false)
            {
                Logger.LogInfo("Creating WatcherThreadFunction - {0}", RecorderEndPointString);
                stopEvent.Reset();
                watcherThread = new Thread(WatcherThreadFunction);
                watcherThread.Name = string.Format(CultureInfo.InvariantCulture, "watcherThread - {0}", RecorderEndPointString);
                // A background thread does not keep the process alive at shutdown.
                watcherThread.IsBackground = true;
                watcherThread.Start();
            }
        }

        /// <summary>
        /// Stop the existing watching thread.
        /// </summary>
        public void Stop()
        {
            // Only signals the event; the thread finishes its current iteration, then closes the
            // stream and resets the state to Indeterminate itself. The call does not wait for
            // that.
            if (IsAlive)
            {
                stopEvent.Set();
            }
        }

        /// <summary>
        /// Keeps the dictionary limited to servers that can fail over this recorder and starts
        /// watching when the local server's own entry is first added; a server that no longer
        /// qualifies is removed instead.
        /// </summary>
        public void AddOrUpdateFailoverServer(FailoverServerInformation failoverServer)
        {
            Guid failoverGroupId = failoverServer.FailoverGroupId;
            // An empty group id never matches, so a recorder without a group does not pull in
            // servers that also have no group.
            bool isPrimaryFailoverServer = failoverGroupId != Guid.Empty && failoverGroupId == RecorderInformation.PrimaryFailoverGroupId;
            bool isSecondaryFailoverServer = failoverGroupId != Guid.Empty && failoverGroupId == RecorderInformation.SecondaryFailoverGroupId;
            bool isHotStandbyRecoder = RecorderInformation.Id == failoverServer.HotStandbyRecorderId;
            if (failoverServer.Enabled && (isPrimaryFailoverServer || isSecondaryFailoverServer || isHotStandbyRecoder))
            {
                try
                {
                    rwLock.AcquireWriterLock(-1);
                    // An existing entry is updated in place, which keeps the same object held in
                    // the dictionary; Start runs only on a first add.
                    if (failoverServers.ContainsKey(failoverServer.Id))
                    {
                        failoverServers[failoverServer.Id].AssignFailoverServer(failoverServer);
                    }
                    else
                    {
                        Logger.LogInfo("Added failover server {0} for recorder {1}", failoverServer.HostName, RecorderEndPointString);
                        failoverServers.Add(failoverServer.Id, failoverServer);
                        // Only the entry for the local failover server starts the watcher thread,
                        // so each failover service watches only recorders it serves.
                        if (failoverServer.Id == FailoverModule.GetFailoverServerInformation().Id)
                        {
                            Start();
                        }
                    }
                }
                finally
                {
                    rwLock.ReleaseLock();
                }
            }
            else
            {
                //Remove unused failover server
                RemoveFailoverServer(failoverServer.Id);
            }
        }

        /// <summary>
        /// Called without the writer lock held; it takes the lock itself. Removing the local
        /// server's entry stops the watcher thread.
        /// </summary>
        private void RemoveFailoverServer(Guid id)
        {
            try
            {
                rwLock.AcquireWriterLock(-1);
                if (failoverServers.ContainsKey(id))
                {
                    Logger.LogInfo("Removing failover server {0} for recorder {1}", id, RecorderEndPointString);
                    failoverServers.Remove(id);
                    if (id == FailoverModule.GetFailoverServerInformation().Id)
                    {
                        Stop();
                    }
                }
            }
            finally
            {
                rwLock.ReleaseLock();
            }
        }

        /// <summary>
        /// One pass per CheckRecordersEvery interval until Stop signals stopEvent. Each pass either
        /// does the light check for servers whose position is not 0, or runs one step of the state
        /// machine on RecorderInformation.State.
        /// </summary>
        private void WatcherThreadFunction()
        {
            Stopwatch connectWatch = Stopwatch.StartNew();
            // WaitOne returns true only when Stop sets the event, which ends the loop; a timeout
            // returns false and runs one more pass.
            while (!stopEvent.WaitOne(FailoverConfig.Instance.Failover.CheckRecordersEvery, true))
            {
                // -1 when the local server is not registered, 0 when it is this recorder's hot
                // standby or first in the sorted list, and a higher number further down the list.
                int position = MyFailoverPosition();

                // Check if the serivce state is watching state, and the FO service position in the HS setting is bigger than 0.
                if (FailoverServiceState.Instance.State.WatchingState != VideoOS.Common.Integration.ServiceController.WatchingState.Stopped
                    && position != 0)
                {
                    // Check if there are media data in database, will ask RS for checking status and sending FO alive message if tehre are media data. 
                    // Or check if the time elapsed is bigger than the limitation, and the FO position is bigger than 0, will 
                    // ask RS for checking status and sending FO alive message. 
                    // The HS settings can be saved from RS or FO without external RS connection
                    if ((FailoverModule.Instance.MediaDatabaseModule != null
                        && FailoverModule.Instance.MediaDatabaseModule.HasMediaDataForRecorder(RecorderInformation.Id))
                        || connectWatch.Elapsed > FailoverConfig.Instance.Failover.RecorderConnectionCheckTime
                        && position > 0)
                    {
                        // && binds tighter than ||, so this runs whenever the recorder has media
                        // data here, whatever the position, or else when the connection-check time
                        // has elapsed and the position is above 0.
                        if (GetRecorderStatus() == RecorderStatus.NotRunning)
                        {
                            ConnectToRecorder();
                        }
                        // Restart the timer
                        connectWatch.Restart();
                    }
                    // Servers that are not first in line never run the state machine below, so
                    // they never enter Failover for this recorder.
                    continue;
                }

                // Set from outside the thread; dropping the stream and going to Indeterminate
                // forces a fresh connect in the switch below.
                if (RecorderInformation.NeedsReset)
                {
                    Logger.LogInfo("Resetting the _socket connection: {0}", RecorderEndPointString);
                    CloseStream();
                    ChangeWatchingStatus(RecorderWatchState.Indeterminate);
                    RecorderInformation.NeedsReset = false;
                }

                Logger.LogDebug("Checking recorder {0}: {1}", RecorderEndPointString, RecorderInformation.State);
                // Watching and PossibleFailover share one check, and Failover checks for the
                // handback first. Indeterminate and Connecting both try a new connection each
                // pass.
                switch (RecorderInformation.State)
                {
                    case RecorderWatchState.Indeterminate:
                    case RecorderWatchState.Connecting:
                        ChangeWatchingStatus(RecorderWatchState.Connecting);
                        // True also when TCP connected but SSL or authorization failed, which the
                        // branch below handles apart from a real connection.
                        if (ConnectToRecorder())
                        {
                            // With SSL or authorization errors no ALIVE exchange is possible. The
                            // state still becomes Watching, so the next pass runs
                            // CheckPossibleFailover, whose reconnect repeats the attempt.
                            if (HasSslError || HasAuthorizationError)
                            {
                                ChangeWatchingStatus(RecorderWatchState.Watching);
                                isRecovering = false;
                                continue;
                            }
                            // Check the recorder states, if starting or ok status return.
                            if (GetRecorderStatus() != RecorderStatus.Ok)
                                continue;

                            // Reached only on an OK reply; a STARTING or failed reply leaves the
                            // state at Connecting, so the next pass reconnects and asks again.
                            ChangeWatchingStatus(RecorderWatchState.Watching);
                            isRecovering = false;

                            // Also ends a handback: when isRecovering was set, this restores
                            // normal watching after the failover recording was stopped.
                            SendSetRecorderInformation();
                        }
                        else
                        if (isRecovering)
                        {
                            // Post recovery CONNECTTOSERVER_MESSAGE
                            Logger.LogDebug("StartServerCommunication");
                            // .Result blocks the watcher thread until the local failover recorder
                            // answers. A reply other than OK is only logged, and the state still
                            // moves to Failover.
                            FailoverMessage responseStart = RecorderMessage.SendMessageAsync(FailoverMessage.CONNECTTOSERVER_MESSAGE, FailoverModule.LoadRecorderFailoverPort(), secureCommunicationEnabled).Result;
                            if (responseStart != FailoverMessage.OK_MESSAGE)
                            {
                                Logger.LogWarning("Did not get expected reply from failover recording server. Message: {0}; Response {1}", FailoverMessage.CONNECTTOSERVER_MESSAGE, responseStart);
                            }

                            // Change state
                            isRecovering = false;
                            // A recorder that could not be reached again during a handback goes
                            // straight back to Failover without the StartFailoverState checks.
                            ChangeWatchingStatus(RecorderWatchState.Failover);
                        }
                        else
                        {
                            // The recorder was not reachable; the deadline and network checks in
                            // CheckPossibleFailover decide whether failover follows.
                            ChangeWatchingStatus(RecorderWatchState.PossibleFailover);
                        }
                        break;
                    case RecorderWatchState.Watching:
                    case RecorderWatchState.PossibleFailover:
                        // Watching and PossibleFailover both rely on the checks in
                        // CheckPossibleFailover to move on.
                        CheckPossibleFailover();
                        break;
                    case RecorderWatchState.Failover:
                        // Stays in Failover until the recorder answers again, or runs the normal
                        // checks when another recorder is the failing one.
                        CheckContinueFailover();
                        break;
                }
            }
            // Cleanup runs on this thread after the loop exits, so no other thread closes the
            // stream while it is in use.
            Logger.LogInfo("Stopping recorder watcher. Recorder:{0}", RecorderEndPointString);
            CloseStream();
            RecorderInformation.State = RecorderWatchState.Indeterminate;
        }

        /// <summary>
        /// Starts a handback once this recorder, which the service state names as failing, accepts
        /// a connection again.
        /// </summary>
        private void CheckContinueFailover()
        {
            // Only the recorder the service is currently covering can be handed back; otherwise
            // this behaves like PossibleFailover.
            if (RecorderInformation.Id == FailoverServiceState.Instance.State.FailingRecorderId)
            {
                // The recorder answers again. Recording here is stopped through
                // DISCONNECTFROMSERVER_MESSAGE, and the state goes back to Connecting with isRecovering
                // set, so the Connecting branch can finish the handback.
                if (isRecovering == false && ConnectToRecorder())
                {
                    // Post recovery DISCONNECTFROMSERVER_MESSAGE
                    Logger.LogDebug("DisconnectServerCommunication");
                    // Blocks until the local failover recorder answers; a reply other than OK is
                    // logged but the handback carries on.
                    FailoverMessage responseStart = RecorderMessage.SendMessageAsync(FailoverMessage.DISCONNECTFROMSERVER_MESSAGE, FailoverModule.LoadRecorderFailoverPort(), secureCommunicationEnabled).Result;
                    if (responseStart != FailoverMessage.OK_MESSAGE)
                    {
                        Logger.LogWarning("Did not get expected reply from failover recording server. Message: {0}; Response {1}", FailoverMessage.DISCONNECTFROMSERVER_MESSAGE, responseStart);
                    }
                    // Connecting with isRecovering set lets the next pass either finish the
                    // handback (recorder OK) or restart local recording (recorder unreachable).
                    isRecovering = true;
                    ChangeWatchingStatus(RecorderWatchState.Connecting);
                }
            }
            else
            {
                CheckPossibleFailover();
            }
        }

        /// <summary>
        /// Logs and writes only on a real change, so calling it with the current state each pass is
        /// harmless.
        /// </summary>
        private void ChangeWatchingStatus(RecorderWatchState newState)
        {
            if (newState != RecorderInformation.State)
            {
                Logger.LogInfo("Watching state changed for recorder {0}. New state: {1}", RecorderEndPointString, newState.ToString());
                RecorderInformation.State = newState;
            }
        }

        /// <summary>
        /// Enters Failover only when the service is not in its Stopped watching state, this server
        /// is first in line (position 0), and no responding server already covers this recorder;
        /// any failing check leaves the state as it is.
        /// </summary>
        private void StartFailoverState()
        {
            // check that this server isn't in failover
            if (FailoverServiceState.Instance.State.WatchingState == VideoOS.Common.Integration.ServiceController.WatchingState.Stopped)
            {
                return;
            }

            // Position 0 is the recorder's hot standby or the head of BuildSortedList; -1 (not
            // registered) and higher positions wait.
            if (MyFailoverPosition() != 0)
            {
                return;
            }

            // This check is the last one, so the reader lock on failoverServers is taken only when
            // the cheaper checks have passed.
            if (IsOtherServerHandelingFailureForThisRecorder())
            {
                return;
            }

            Logger.LogInfo("Recorder {0} is in failover.", RecorderEndPointString);
            isRecovering = false;
            ChangeWatchingStatus(RecorderWatchState.Failover);
        }

        /// <summary>
        /// Connected: asks for status and only fails over after a NotRunning reply, a reachable
        /// network and an expired deadline. Not connected: starts network tests, tries to reconnect
        /// and applies the same network and deadline checks.
        /// </summary>
        private void CheckPossibleFailover()
        {
            // The stream can be non-null yet disconnected; that case takes the reconnect path
            // below.
            if (_stream != null && _stream.Connected)
            {
                RecorderStatus status = GetRecorderStatus();
                switch (status)
                {
                    case RecorderStatus.NotRunning:
                        // Unknown only before any test has run. Testing or Disconnected means
                        // waiting, so an outage on this server's own network does not trigger
                        // failover.
                        NetworkState networkState = GetNetworkState();
                        if (networkState == NetworkState.Connected)
                        {
                            DateTime utcNow = DateTime.UtcNow;
                            // Reading the property starts the deadline on the first NotRunning
                            // pass, so failover always needs at least one later pass.
                            if (utcNow > MustHaveRecorderReplyBefore)
                            {
                                StartFailoverState();
                                return;
                            }
                            else
                            {
                                Logger.LogInfo("Waiting for failover timeout. Timeout time : {0}, Now : {1}", MustHaveRecorderReplyBefore, utcNow);
                            }
                        }
                        // Tests start only while any address is still Unknown; after that their
                        // results are used as last reported until the next reconnect path resets
                        // them to Testing.
                        if (networkState == NetworkState.Unknown)
                        {
                            CheckNetwork();
                        }
                        break;
                    // Any STARTING reply falls through the switch and leaves the state unchanged.
                    case RecorderStatus.Ok:
                        if (RecorderWatchState.Watching != RecorderInformation.State)
                        {
                            ChangeWatchingStatus(RecorderWatchState.Watching);
                            SendSetRecorderInformation();
                        }
                        break;
                }
            }
            else
            {
                // Starts the pings before the connect attempt, so they run while the connect
                // attempt waits up to CommunicateTimeout.
                CheckNetwork();
                if (!ConnectToRecorder())
                {
                    // Pings that have not finished yet leave the network state at Testing, which
                    // skips failover for this pass.
                    if (GetNetworkState() == NetworkState.Connected)
                    {
                        if (DateTime.UtcNow > MustHaveRecorderReplyBefore)
                        {
                            StartFailoverState();
                        }
                        else
                        {
                            Logger.LogInfo("Waiting for failover timeout");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any existing stream with a new one. The result is true when a stream was set
        /// up, or when TCP connected but SSL or authorization failed, and false when TCP failed or
        /// the stream setup hit an IOException.
        /// </summary>
        private bool ConnectToRecorder()
        {
            // Any previous connection is dropped first, so a failed attempt always leaves _stream
            // null.
            CloseStream();
            bool proceed = false;
            DateTime take = DateTime.Now;
            Socket socket;
            // The TCP connect alone counts as contact: it clears the reply deadline and the reset
            // request, even if the stream setup then fails.
            if (TcpConnectCall.Connect(out socket, RecorderInformation.HostName, RecorderInformation.FailoverPort, CommunicateTimeout))
            {
                proceed = true;
                _mustHaveRecorderReplyBefore = DateTime.MinValue;
                RecorderInformation.NeedsReset = false;

                SslOrNetworkStream stream = null;
                try
                {
                    // The token from RefreshToken is passed with each new connection, and
                    // secureCommunicationEnabled chooses between an SSL and a plain stream.
                    stream =
                        SslOrNetworkStream.CreateClient(
                            socket,
                            secureCommunicationEnabled,
                            RecorderInformation.HostName,
                            CommunicateTimeout,
                            FailoverModule.Instance.FailoverTokenHandler.RefreshToken());

                    // After ownership passes, both locals are nulled so the finally block disposes
                    // nothing that _stream now owns.
                    socket = null; // Ownership transferred to _stream
                    _stream = stream;
                    stream = null; // Ownership transferred to _stream
                    LogLocalAuthorizationSuccessOnce();
                    HasSslError = false;
                    HasAuthorizationError = false;
                }
                catch (AuthenticationException)
                {
                    HasSslError = true;
                    // Logged once per watcher; HasSslError is still set on every failed attempt.
                    if (!secureConnectionFailureLogged)
                    {
                        secureConnectionFailureLogged = true;
                        Logger.LogError("Failed to initialize SSL to {0}", RecorderInformation.HostName);
                        // arg0: Recorder connection
                        Hashtable arguments = new Hashtable();
                        arguments.Add("arg0", RecorderInformation.HostName);
                        ServerLog.WriteSystemLogToLogServer(VideoOS.Common.Integration.LogEntryId.FailoverServerUnableToConnectEncryptedToRecorder, arguments);
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    HasAuthorizationError = true;
                    // Skipped when the service already reports an authorization error with the
                    // local recorder; the static flag limits the report to once across all
                    // watchers until a success clears it.
                    if (!authorizationConnectionFailureLogged && !FailoverServiceState.Instance.State.HasAuthorizationErrorWithLocalRecorder)
                    {
                        authorizationConnectionFailureLogged = true;
                        StatusMessage.Instance.Log(VideoOS.Failover.Service.Properties.Resource.FailoverServerUnAuthorizedMessage, RecorderInformation.HostName);
                        Logger.LogError("Failed to get authorized connection to {0}", RecorderInformation.HostName);
                        // arg0 : Recorder connection
                        Hashtable arguments = new Hashtable();
                        arguments.Add("arg0", RecorderInformation.HostName);
                        ServerLog.WriteSystemLogToLogServer(VideoOS.Common.Integration.LogEntryId.FailoverServerAuthorizationFailedWithRecorder, arguments);
                    }
                }
                catch (IOException)
                {
                    Logger.LogError("Failed to communicate with {0}", RecorderInformation.HostName);
                    // Only an IOException makes the call return false after a TCP success; SSL and
                    // authorization failures still return true.
                    proceed = false;
                }
                finally
                {
                    // Disposes the socket or stream only when it never reached _stream.
                    socket?.Dispose();
                    stream?.Dispose();
                }
            }
            // Shows the stream first, then SSL, then authorization errors, in the same order the
            // connect steps can fail.
            string statusText = _stream != null
                ? "Connected"
                : HasSslError
                    ? "Connected but SSL failed"
                    : HasAuthorizationError
                        ? "Connected but authorization failed"
                        : "Not connected";
            Logger.LogDebug("{0} to {1} in {2} milliseconds", statusText, RecorderInformation.HostName, DateTime.Now.Subtract(take).TotalMilliseconds);
            // proceed stays true after SSL or authorization errors, so callers see a reachable
            // recorder without a usable stream.
            return _stream != null || proceed;
        }

        /// <summary>
        /// Reports success when no success has been logged yet, or when a failure was logged since.
        /// It clears the failure flag so that the next failure is reported again.
        /// </summary>
        private void LogLocalAuthorizationSuccessOnce()
        {
            lock (sync)
            {
                if (!authorizationConnectionSuccessLogged || authorizationConnectionFailureLogged)
                {
                    StatusMessage.Instance.Log(VideoOS.Failover.Service.Properties.Resource.FailoverServerAuthorizedMessage, RecorderInformation.HostName);
                    authorizationConnectionSuccessLogged = true;
                    authorizationConnectionFailureLogged = false;
                }
            }
        }

        /// <summary>
        /// Safe to call repeatedly; disposing a null stream is skipped.
        /// </summary>
        private void CloseStream()
        {
            _stream?.Dispose();
            _stream = null;
        }

        /// <summary>
        /// Sends over the recorder stream, not through RecorderMessage, and ignores the reply;
        /// without a connection it does nothing.
        /// </summary>
        private void SendSetRecorderInformation()
        {
            SendAndReceiveMessage(FailoverMessage.CONNECTTOSERVER_MESSAGE.ToString(), out _);
        }

        /// <summary>
        /// Maps the ALIVE reply to a status. OK and STARTING reset the deadline and the
        /// unknown-reply count; other replies count up, and the fifth in a row closes the stream. A
        /// failed exchange returns NotRunning.
        /// </summary>
        private RecorderStatus GetRecorderStatus()
        {
            // Check if recorder is running and has the right service id (id and port number)
            string checkAliveMessage = CreateAliveMessageString();
            // False means no stream or an IOException; an empty or unreadable reply comes back as
            // true with INVALID and counts as an unknown reply below.
            if (SendAndReceiveMessage(checkAliveMessage, out FailoverMessage commandResult))
            {
                if (commandResult == FailoverMessage.OK_MESSAGE)
                {
                    Logger.LogDebug("Server is running: " + RecorderEndPointString);
                    _mustHaveRecorderReplyBefore = DateTime.MinValue;
                    numberOfUnknowMessages = 0;
                    return RecorderStatus.Ok;
                }
                if (commandResult == FailoverMessage.STARTING_MESSAGE)
                {
                    Logger.LogDebug("Server starting up: " + RecorderEndPointString);
                    _mustHaveRecorderReplyBefore = DateTime.MinValue;
                    numberOfUnknowMessages = 0;
                    return RecorderStatus.Starting;
                }

                // Sometime it can take some time before the reply message is transfer back to the failover service.
                // Therefore we allow some number of unknow messages before closing the connection.
                numberOfUnknowMessages++;
                // For example, four garbled replies in a row each return Ok. The fifth closes the
                // stream and returns NotRunning, which sends CheckPossibleFailover down its
                // reconnect path next pass.
                if (numberOfUnknowMessages >= 5)
                {
                    CloseStream();
                    Logger.LogError("Unknown message received from recorder. Recorder:{0}", RecorderEndPointString);
                    return RecorderStatus.NotRunning;
                }
                else
                {
                    // Reported as Ok so the state is kept, but the deadline is not reset here, so
                    // it keeps running while the replies stay unreadable.
                    return RecorderStatus.Ok;
                }
            }
            return RecorderStatus.NotRunning;
        }

        /// <summary>
        /// One request and one reply, each a UTF-8 line ending in CRLF.
        /// </summary>
        private bool SendAndReceiveMessage(string message, out FailoverMessage result)
        {
            result = FailoverMessage.INVALID;
            // A stream that reports itself disconnected is treated like no stream and is not
            // closed here.
            if (_stream != null && _stream.Connected)
            {
                string answer = string.Empty;
                try
                {
                    Logger.LogDebug("Send message: {0}", message);
                    // The reply is read right after the write on the same thread, so requests and
                    // replies never overlap.
                    _stream.WriteEncodedWithCrLf(Encoding.UTF8, message);
                    answer = _stream.ReadEncodedToCrLf(Encoding.UTF8, 100);
                    Logger.LogDebug("Received response: {0}", answer);
                }
                catch (IOException ex)
                {
                    Logger.LogWarning("Failure in communicating with recorder. Recorder:{0}. Error:{1}", RecorderEndPointString, ex.Message);
                    CloseStream();
                    return false;
                }
                // An empty or unrecognised reply still returns true, since the exchange itself
                // worked. The result is then INVALID. False means not connected, or an
                // IOException, which also closes the stream.
                if (string.IsNullOrEmpty(answer) || !Enum.TryParse(answer, false, out result))
                {
                    result = FailoverMessage.INVALID;
                }
                return true;
            }
            return false; // not connected
        }

        /// <summary>
        /// The ALIVE text only carries database details when this server already holds media data
        /// for the recorder, the same test the watcher loop uses.
        /// </summary>
        private string CreateAliveMessageString()
        {
            StringBuilder ret = new StringBuilder();
            Logger.LogDebug("Sending ALIVE message to recorder. Recorder:{0}", RecorderEndPointString);

            ret.Append(FailoverMessage.ALIVE_MESSAGE.ToString());
            if (FailoverModule.Instance.MediaDatabaseModule != null
                && FailoverModule.Instance.MediaDatabaseModule.HasMediaDataForRecorder(RecorderInformation.Id))
            {
                // With media data the message reads ALIVE_MESSAGE;host;port;database
                // location;service id. Without it, only ALIVE_MESSAGE is sent.
                ret.Append(";");
                ret.Append(ServerModule.HostName);
                ret.Append(";");
                ret.Append(RecorderConfig.Instance.Database.ServerPort.ToString());
                ret.Append(";");
                ret.Append(ServerModule.Instance.DatabaseLocation);
                ret.Append(";");
                ret.Append(RecorderConfig.Instance.Main.ServiceId.ToString());
            }
            return ret.ToString();
        }

        /// <summary>
        /// Updates the registered server's status and the recorder's failover flag from a status
        /// event; servers not in the dictionary are ignored.
        /// </summary>
        public void UpdateFailoverServerStatus(FailoverServerStatusEventArgs args)
        {
            if (failoverServers.ContainsKey(args.Id))
            {
                failoverServers[args.Id].UpdateStatus(args);
            }
            // FailingId names the recorder the event's server is covering; only a match changes
            // this recorder's failover state.
            if (args.FailingId == RecorderInformation.Id)
            {
                RecorderInformation.SwitchFailoverState(args.InFailover);
            }
        }

        /// <summary>
        /// Scans every registered server under the reader lock; the early return inside the loop
        /// still releases the lock through finally.
        /// </summary>
        private bool IsOtherServerHandelingFailureForThisRecorder()
        {
            try
            {
                rwLock.AcquireReaderLock(-1);
                foreach (FailoverServerInformation failoverServer in failoverServers.Values)
                {
                    // A server that stops responding no longer blocks this one, even if it last
                    // reported handling the recorder.
                    if (failoverServer.GetIsHandlingFailover(RecorderInformation.Id) && failoverServer.IsResponding)
                        return true;
                }
            }
            finally
            {
                rwLock.ReleaseLock();
            }
            return false;
        }

        /// <summary>
        /// Get the failover position of the running failover server based on all the known failover servers of the system.
        /// </summary>
        /// <returns>The failover position. 0 is the first hot standby and went higher on the list of secondary failover servers.</returns>
        private int MyFailoverPosition()
        {
            // Uses the configured Guid as the local server's key in failoverServers.
            return FailoverPosition(FailoverConfig.Instance.Failover.Guid);
        }

        /// <summary>
        /// Get the failover position of a specific failover server based on all the known failover servers of the system.
        /// </summary>
        /// <param name="failoverServerId">The failover server Id of the failover in question.</param>
        /// <returns>The failover position. -1 if not found. 0 is the first hot standby and went higher on the list of secondary failover servers.</returns>
        public int FailoverPosition(Guid failoverServerId)
        {
            // Stays -1 when the dictionary is empty or the list built below is empty.
            int position = -1;
            if (failoverServers.Count > 0)
            {
                try
                {
                    rwLock.AcquireReaderLock(-1);

                    // The early returns inside try still release the reader lock through finally.
                    if (!failoverServers.TryGetValue(failoverServerId, out FailoverServerInformation failoverServer))
                    {
                        return -1;
                    }

                    // A hot standby server for this recorder always ranks first, before any group
                    // server.
                    if (failoverServer.HotStandbyRecorderId == RecorderInformation.Id)
                    {
                        return 0;
                    }
                    // The list is sorted by the order keys from BuildSortedList, so the loop
                    // yields the rank. For example, for [A, B, C] and B, position goes -1, 0 at A,
                    // 1 at B, then the loop stops, so the result is 1.
                    SortedDictionary<int, FailoverServerInformation> sortedList = BuildSortedList(RecorderInformation.PrimaryFailoverGroupId);
                    // When the id is not in the list, for example because the server is not
                    // responding, the loop runs to the end and the result is the index of the last
                    // entry.
                    foreach (FailoverServerInformation server in sortedList.Values)
                    {
                        position++;
                        if (server.Id.CompareTo(failoverServerId) == 0)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    rwLock.ReleaseLock();
                }
            }
            return position;
        }

        // This algorithm assumes the number of failover servers does not change
        // on the fly while the recorder is in failover for a long period, and
        // that failover servers are not too far away in power (speed) from each other
        // like Atom and quad core, for example. (which is always bad practice
        // to have an Atom as a failover).
        private SortedDictionary<int, FailoverServerInformation> BuildSortedList(Guid recorderPrimaryGroupId)
        {
            // Keys are order numbers, so enumerating the values goes from highest to lowest
            // priority.
            SortedDictionary<int, FailoverServerInformation> priorityQueue = new SortedDictionary<int, FailoverServerInformation>();

            // The failover server is supposed to belong to some failover group
            if (recorderPrimaryGroupId == Guid.Empty)
            {
                return priorityQueue;
            }

            // Each registered server gets one key, from its first instance not in failover; a
            // server with no such instance keeps int.MaxValue.
            foreach (FailoverServerInformation server in failoverServers.Values)
            {
                // Servers that are not responding are left out.
                if (!server.IsResponding)
                {
                    continue; // not candidate for high availability take over for this recorder
                }
                // Any later server that lands on the same key replaces the earlier one in the
                // dictionary.
                int order = int.MaxValue;
                // The loop breaks on its first free instance, so only that instance decides the
                // key.
                foreach (FailoverServerInstanceInformation instance in server.FailoverServerInstanceInformation.Values)
                {
                    if (instance.InFailover)
                    {
                        continue;
                    }
                    if (server.FailoverGroupId == recorderPrimaryGroupId)
                    {
                        // For example, a primary server with Sequence 3 and free instance 0 gets
                        // 100003, and the same server with free instance 1 gets 200003.
                        order = (instance.Instance + 1) * 100000 + server.Sequence; // primary failover servers have priority 1..127 before failover servers in secondary groups
                        break;
                    }
                    else
                    {
                        // A server outside the primary group with Sequence 2 and free instance 0
                        // gets 10000002, after primary servers on their first few instances; each
                        // later instance adds another 10000000.
                        order = (instance.Instance + 1) * 10000000 + server.Sequence; // later instance have greater order number = lower priority
                        break;
                    }
                }
                // The indexer overwrites on equal keys instead of throwing, unlike Add.
                priorityQueue[order] = server;
            }
            return priorityQueue;
        }

        public void UpdateRecorderInformation(RecorderInformation newRecorder)
        {
            // Copies the new values into the existing RecorderInformation object, so the watcher
            // and its readers keep the same reference.
            RecorderInformation.AssignRecorder(newRecorder);
        }

        private NetworkState GetNetworkState()
        {
            // With tests disabled CheckNetwork never runs and every check here counts as
            // Connected, so only the deadline holds failover back.
            if (!FailoverConfig.Instance.Failover.EnableNetworkTests)
            {
                //when network tests are disabled, assume that all tests are passing
                return NetworkState.Connected;
            }

            if (networkTestStates.Length == 0)
            {
                //when there are no network tests, assume that all tests are passing
                return NetworkState.Connected;
            }

            // Addresses are checked in order and the first Connected or Unknown returns at once.
            // For example, [Connected, Unknown] gives Connected but [Unknown, Connected] gives
            // Unknown; only all Disconnected gives Disconnected.
            bool foundTesting = false;
            foreach (NetworkTestState addressState in networkTestStates)
            {
                if (addressState.State == NetworkState.Connected)
                    return NetworkState.Connected;
                if (addressState.State == NetworkState.Unknown)
                    return NetworkState.Unknown;
                if (addressState.State == NetworkState.Testing)
                    foundTesting = true;
            }

            // No address answered yet but at least one ping is still running.
            if (foundTesting)
                return NetworkState.Testing;
            return NetworkState.Disconnected;
        }

        private void CheckNetwork()
        {
            // Tests stay in their constructor state when disabled, but GetNetworkState does not
            // read them then.
            if (!FailoverConfig.Instance.Failover.EnableNetworkTests)
                return;

            // Every address is set to Testing and pinged at once; a test that is still running is
            // restarted on each call.
            foreach (NetworkTestState state in networkTestStates)
            {
                state.State = NetworkState.Testing;
                // LongRunning keeps the blocking pings off the normal thread-pool work; each task
                // writes only to its own NetworkTestState.
                Task.Factory.StartNew(() => TestNetworkAddress(state), TaskCreationOptions.LongRunning);
            }
        }

        private void TestNetworkAddress(NetworkTestState networkState)
        {

            // Any failure, including an exception from Ping, counts as Disconnected, so a ping
            // error never counts as reachable.
            try
            {
                Logger.LogDebug("Testing network address {0}, for recorder {1}", networkState.Address.ToString(), RecorderEndPointString);
                using (Ping pinger = new Ping())
                {
                    // Waits up to 1000 ms; a timeout returns a reply with a status other than
                    // Success.
                    PingReply pingReply = pinger.Send(networkState.Address, 1000);
                    if (pingReply != null && pingReply.Status == IPStatus.Success)
                    {
                        networkState.State = NetworkState.Connected;
                    }
                    else
                    {
                        networkState.State = NetworkState.Disconnected;
                    }
                }             
            }
            catch
            {
                networkState.State = NetworkState.Disconnected;
            }
            Logger.LogInfo("Network test result: address {0}, result {1}, recorder {2}", networkState.Address.ToString(), networkState.State.ToString(), RecorderEndPointString);
        }
    }
}
