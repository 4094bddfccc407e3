/*
 * Runs one TCP listener thread per IP family the OS supports, all on the configured failover port;
 * each accepted connection gets its own socket thread, which reads CRLF-terminated,
 * semicolon-separated commands and replies to each one. All coordination state is static and
 * shared by both listeners: a RunningStatus object locked for start and stop, a stop event, the
 * recorder and its config, and at most one media-move thread guarded by its own lock. Restart
 * calls Stop, then polls until a listener thread has cleared the Running and Stopping flags, and
 * only then calls Start. Alive messages can carry a host, port and path that start moving media
 * from that machine to this one, which is skipped for a host while storage is offline. Connect and
 * disconnect messages flip a flag and start or stop management-server communication on a
 * background task.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Telemetry;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Instances hold only the IP family and a cached certificate; the IPv4 and IPv6 listeners
    /// share the static status, stop event, config and move thread.
    /// </summary>
    internal sealed class FailoverResponseServer
    {
        #region Private variables

        /// <summary>
        /// Stop sets Stopping, and Start sets Running. A listener thread clears both flags when it
        /// exits. The object itself is the lock for both fields.
        /// </summary>
        private class RunningStatus
        {
            public bool Stopping;
            public bool Running;
        }

        /// <summary>
        /// Carries the source host, port and path from an alive message to the move thread as its
        /// single Thread.Start argument; nothing can change the values after construction.
        /// </summary>
        private class MoveMediaDataThreadData
        {
            public string Host
            {
                get;
                private set;
            }

            public Int16 Port
            {
                get;
                private set;
            }

            public string Path
            {
                get;
                private set;
            }

            public MoveMediaDataThreadData(string host, Int16 port, string path)
            {
                Host = host;
                Port = port;
                Path = path;
            }
        }

        // Lock synchronized, separately for separate call of Logger.
        private static object _loggerLockObj = new object();
        /// <summary>
        /// Created lazily by the Logger property on first use.
        /// </summary>
        private static Microsoft.Extensions.Logging.ILogger _logger = null;
        private static RunningStatus _status = new RunningStatus();
        private static Thread mediaDataThread;
        private static object mediaDataThreadLockObj = new object();
        /// <summary>
        /// Milliseconds, passed to SslOrNetworkStream.CreateServer for each accepted socket.
        /// </summary>
        private const int ConnectionTimeout = 10 * 1000; // 10 seconds
        /// <summary>
        /// Start resets this event and Stop sets it. Listener loops poll it every 50 ms, and socket
        /// threads wait on it together with their replacement event.
        /// </summary>
        private static ManualResetEvent stop = new ManualResetEvent(false); // no lock needed
        private static IRecorderConfig _recorderConfig;
        private static Recorder _recorder = null;
        /// <summary>
        /// Set to true under mediaDataThreadLockObj just before the move thread starts, and cleared
        /// in that thread's finally block. While it is true, no second move thread is started.
        /// </summary>
        private static volatile bool _mediaDataThreadStarted = false;                       // changed by multiple threads
        private static volatile bool _recorderStarted = false;                              // changed by multiple threads
        // Note, CanRecorderCommunicationStart can be true but __recorderStarted false. This is triggered when the primary recorder is starting at about
        // the same time as the standby server is going into take-over.
        private static volatile bool _canRecorderComStart = true;                           // changed by multiple threads
        /// <summary>
        /// Set after an OK reply to an alive message while the recorder is started; this class
        /// never resets it.
        /// </summary>
        private static ManualResetEvent _aliveOkResponseHasBeenSent = new ManualResetEvent(false);
        /// <summary>
        /// Makes the connect and disconnect tasks run one at a time; each task re-reads
        /// _canRecorderComStart inside the lock, so the flag value at that moment decides what
        /// runs.
        /// </summary>
        private static object _serverCommLockObj = new object();
        /// <summary>
        /// Replaced on every Start, and signalled to stop by Stop.
        /// </summary>
        private static FailoverMediaMover _failoverMediaMover;
        /// <summary>
        /// Hosts are compared case-insensitively. A host is added when a move from it returned
        /// StorageOffline, and the set is cleared the next time a move is attempted while all
        /// storages are online.
        /// </summary>
        private static volatile HashSet<String> _blockedServersAsStorageWasOffline = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        #endregion Private variables

        #region Instance variables

        private bool _ipv6;
        /// <summary>
        /// Cached after the first successful load in FindServerCertificate, so each listener
        /// instance loads its certificate once.
        /// </summary>
        private X509Certificate2 _serverCertificate;
        private readonly object _serverCertificateLock = new object();

        #endregion Instance variables

        /// <summary>
        /// Only Start creates instances, one per IP family.
        /// </summary>
        private FailoverResponseServer(bool ipv6)
        {
            _ipv6 = ipv6;
        }

        /// <summary>
        /// Double-checked lazy creation: the second null check inside the lock keeps two racing
        /// first callers from both creating a logger.
        /// </summary>
        public static Microsoft.Extensions.Logging.ILogger Logger
        {
            get
            {
                if (_logger != null)
                    return _logger;

                lock (_loggerLockObj)
                {
                    if (_logger != null)
                        return _logger;

                    _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("FailoverService");
                    return _logger;
                }
            }
        }
        #region RecorderStarted

        // Simple property to see if the recording process has been started or not.
        public static bool RecorderStarted
        {
            [DebuggerStepThrough]
            get => _recorderStarted;
            [DebuggerStepThrough]
            set => _recorderStarted = value;
        }

        // Whether communication with the management server may be started.
        public static bool CanRecorderCommunicationStart
        {
            [DebuggerStepThrough]
            get => _canRecorderComStart;
        }

        // Signalled when an alive ok response has been sent.
        public static ManualResetEvent AliveOkResponseHasBeenSent
        {
            [DebuggerStepThrough]
            get => _aliveOkResponseHasBeenSent;
        }

        #endregion

        /// <summary>
        /// Used only as a label in log messages.
        /// </summary>
        private string IPText
        {
            [DebuggerStepThrough]
            get => _ipv6 ? "IPv6" : "IPv4";
        }

        private static string EndpointAddress(IPEndPoint endpoint)
        {
            //IPv6 and colon-separated port, we should wrap IPv6 in brackets: [::1]
            if (endpoint.AddressFamily == AddressFamily.InterNetworkV6)
            {
                return string.Format(CultureInfo.InvariantCulture, "[{0}]:{1}", endpoint.Address, endpoint.Port);
            }

            return endpoint.ToString();
        }

        #region Public Methods

        /// <summary>
        /// Stop only signals the listener threads, so this waits for them to clear Running and
        /// Stopping before calling Start. If the server was never started, Stop returns at once and
        /// the wait loop does not run.
        /// </summary>
        public static void Restart(IRecorderConfig recorderConfig, Recorder recorder)
        {
            if (recorderConfig == null)
                throw new ArgumentNullException(nameof(recorderConfig));

            if (recorder == null)
                throw new ArgumentNullException(nameof(recorder));


            Stop();
            int timeout = 0;
            // Polls every 100 ms and gives up after 600 tries (about 60 seconds). On timeout it
            // logs the failure and returns without starting.
            while (IsStopping() || IsRunning())
            {
                ++timeout;
                Thread.Sleep(100);
                if (timeout > 600)
                {
                    // timeout
                    RecorderLogManager.Instance.AddLogEntry(LogEntryId.ShutdownFailoverResponseServerFailed, recorder.DisplayName);
                    _recorder.AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.ShutdownFailoverResponseServerFailed, _recorder.LogRecorderId, _recorder.LogRecorderName, SourceType.Recorder, () => LogDefinitions.ShutdownFailoverResponseServerFailed, recorder.DisplayName);
                    return;
                }
            }

            Start(recorderConfig, recorder);
        }

        /// <summary>
        /// The check and the setting of Running happen under one lock, so a second concurrent Start
        /// returns. A Start issued while a stop is still in progress also returns and does nothing.
        /// </summary>
        public static void Start(IRecorderConfig recorderConfig, Recorder recorder)
        {
            lock (_status)
            {
                if (_status.Stopping)
                    return;

                if (_status.Running)
                    return;

                _status.Running = true;
            }

            Logger.LogInformation("FailoverResponseServer starting");

            // Clearing the stop event before the listener threads start keeps a signal left over
            // from an earlier Stop from ending the new threads at once.
            stop.Reset();
            _recorderConfig = recorderConfig;
            _recorder = recorder;
            // A fresh mover for this run; Stop signals it to stop through SignalStop.
            _failoverMediaMover = new FailoverMediaMover(_recorder.ConfigurationDatasetHolder, _recorder, _recorder.MediaDbManager.MediaDb, _recorder.MediaDbManager, RecorderLogManager.Instance, Logger, recorder.AuditAndSystemLogger);

            // When both families are supported, two background threads listen on the same port,
            // one bound to IPv4 Any and one to IPv6 Any.
            if (Socket.OSSupportsIPv4)
            {
                var frs = new FailoverResponseServer(false);
                Thread _responseServerThread4 = new Thread(frs.ResponseServerThreadFunction)
                {
                    Name = "FailoverResponseServerThread4",
                    IsBackground = true
                };
                _responseServerThread4.Start();
            }
            if (Socket.OSSupportsIPv6)
            {
                var frs = new FailoverResponseServer(true);
                Thread _responseServerThread6 = new Thread(frs.ResponseServerThreadFunction)
                {
                    Name = "FailoverResponseServerThread6",
                    IsBackground = true
                };
                _responseServerThread6.Start();
            }
        }

        /// <summary>
        /// Does nothing unless Running is set. It signals the listeners and the mover and waits for
        /// the move thread, but not for the listener threads, which clear Running themselves when
        /// they exit.
        /// </summary>
        public static void Stop()
        {
            if (!IsRunning())
                return;

            Logger.LogInformation("Stop FailoverResponseServer.");

            lock (_status)
            {
                _status.Stopping = true;
            }

            stop.Set();

            _failoverMediaMover.SignalStop();
            WaitForStopOfMoveMediaThread();
        }

        public static bool IsRunning()
        {
            lock (_status)
            {
                return _status.Running;
            }
        }

        public static bool IsStopping()
        {
            lock (_status)
            {
                return _status.Stopping;
            }
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Listener loop for one IP family. It checks for a pending connection about every 50 ms,
        /// so it never blocks in AcceptSocket and still sees a stop request. Each accepted socket
        /// is handed to a new thread.
        /// </summary>
        private void ResponseServerThreadFunction()
        {
            TcpListener tcpListener = null;
            try
            {
                Logger.LogInformation("Starting {IPText} thread", IPText);

                if (_ipv6)
                {
                    tcpListener = new TcpListener(IPAddress.IPv6Any, RecorderConfig.Instance.FailoverServer.Port);
                    Logger.LogInformation("Listening on IPv6, port {FailoverServerPort}.", RecorderConfig.Instance.FailoverServer.Port);
                }
                else
                {
                    tcpListener = new TcpListener(IPAddress.Any, RecorderConfig.Instance.FailoverServer.Port);
                    Logger.LogInformation("Listening on IPv4, port {FailoverServerPort}.", RecorderConfig.Instance.FailoverServer.Port);
                }
                // According to .NET documentation, ExclusiveAddressUse must be set before Start() to have the expected effect.
                tcpListener.ExclusiveAddressUse = true;
                tcpListener.Start();

                // Local to this thread and touched only here, so it needs no lock. Keys are remote
                // addresses, and values are the replacement events of the newest socket thread for
                // each address.
                var connectionEvents = new Dictionary<string, AutoResetEvent>();

                while (true)
                {
                    // The 50 ms wait is also the poll interval between Pending checks.
                    if (stop.WaitOne(50))
                    {
                        break;
                    }
                    lock (_status)
                    {
                        if (_status.Stopping)
                            break;
                    }
                    try
                    {
                        if (tcpListener.Pending())
                        {
                            Socket socket = tcpListener.AcceptSocket();
                            //We set NoDelay because we want to reduce the chatty packets from TCP, hence why we use message queueing anyway.
                            socket.NoDelay = true;

                            Logger.LogInformation("Connection {IPText} accepted. Other endpoint = {EndpointAddress}", IPText, EndpointAddress((IPEndPoint)socket.RemoteEndPoint));
                            string otherMachine = ((IPEndPoint)socket.RemoteEndPoint).Address.ToString();

                            if (connectionEvents.ContainsKey(otherMachine))
                            {
                                // Tell old thread that it should not log that we are closing the stream - because we are not.
                                connectionEvents[otherMachine].Set();
                                connectionEvents.Remove(otherMachine);
                            }

                            var autoEvent = new AutoResetEvent(false);

                            Thread _socketThread = new Thread(SocketThreadMethod)
                            {
                                Name = "SocketThreadMethod"
                            };
                            connectionEvents.Add(otherMachine, autoEvent);

                            // Leave the rest for the thread
                            var threadInfo = new ThreadInfo(socket, autoEvent);
                            _socketThread.Start(threadInfo);
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (SocketException se)
                    {
                        Logger.LogError("ResponseServerThread exception: {Exception}", se);
                        break;
                    }
                }

                // Each listener thread clears both flags when it exits, so when IPv4 and IPv6 both
                // run, the first thread to finish already makes IsRunning false.
                WaitForStopOfMoveMediaThread();
                Logger.LogInformation("Stop listening on {IPText}, port {FailoverServerPort}.", IPText, _recorderConfig.FailoverServer.Port);
                tcpListener.Stop();

                lock (_status)
                {
                    _status.Running = false;
                    _status.Stopping = false;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Startup failures, such as the port already being bound, land here; clearing the
                // flags lets a later Start run again.
                Logger.LogError("Unexpected error in the failover thread. Error : {Exception}", e);
                tcpListener?.Stop();
                lock (_status)
                {
                    _status.Running = false;
                    _status.Stopping = false;
                }
            }
        }

        /// <summary>
        /// Carries the socket and its replacement event to SocketThreadMethod as the single
        /// Thread.Start argument.
        /// </summary>
        internal sealed class ThreadInfo
        {
            private Socket _socket;
            private AutoResetEvent _autoEvent;

            public ThreadInfo(Socket socket, AutoResetEvent autoEvent)
            {
                _socket = socket;
                _autoEvent = autoEvent;
            }

            public Socket Socket { get => _socket; set => _socket = value; }
            public AutoResetEvent AutoEvent { get => _autoEvent; set => _autoEvent = value; }
        }

        /// <summary>
        /// Wraps the socket as TLS or plain TCP according to the server encryption config, with
        /// callbacks for certificate lookup and token validation. It then loops: check for stopping
        /// and a live connection, handle one command if data has arrived, and wait up to 50 ms on
        /// the stop event (index 0) or the replacement event (index 1).
        /// </summary>
        private void SocketThreadMethod(object obj)
        {
            var threadInfo = obj as ThreadInfo;
            WaitHandle[] waitHandles = new WaitHandle[2];
            waitHandles[0] = stop;
            waitHandles[1] = threadInfo.AutoEvent;
            var socket = threadInfo.Socket;

            try
            {
                using (SslOrNetworkStream stream = SslOrNetworkStream.CreateServer(socket, 
                    ConnectionTimeout, 
                    _recorderConfig.Main.ServerEncryptionConfiguration, 
                    _recorderConfig.FailoverServer.TokenMaxSize,
                    (str) => FindServerCertificate(str), 
                    (str) => ValidateToken(str)))
                {
                    bool replaced = false;
                    while (true)
                    {
                        try
                        {
                            lock (_status)
                            {
                                if (_status.Stopping)
                                    break;
                            }

                            if (!stream.Connected)
                            {
                                Logger.LogError("SocketThread: Stream not connected");
                                break;
                            }

                            // Each pass handles one CRLF-terminated message; any further data
                            // waits for the next pass, after the 50 ms wait.
                            if (stream.DataAvailable())
                            {
                                ReceiveData(stream);
                            }

                            int signal = WaitHandle.WaitAny(waitHandles, 50, false);
                            if (signal != WaitHandle.WaitTimeout)
                            {
                                // Index 1 means a newer connection from the same address took
                                // over; index 0 means a stop was requested.
                                replaced = signal == 1;
                                break; // stop requested or other thread has received connection
                            }
                        }
                        catch (IOException e)
                        {
                            Logger.LogError("IOException exception: {Exception}", e);
                            break;
                        }
                    }
                    // The close is logged only if the socket is still connected and was not
                    // replaced, so a connection that was replaced or dropped stays quiet.
                    if (stream.Connected && !replaced)
                    {
                        // Waits for any running media move before the close is logged.
                        WaitForStopOfMoveMediaThread();
                        // Do not log if other thread is receiving connection, that will be another IP.
                        Logger.LogInformation("Closing {IPText} stream. Endpoint = {EndpointAddress}", IPText, EndpointAddress((IPEndPoint)socket.RemoteEndPoint));
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Also covers failures inside CreateServer, such as a certificate or token
                // problem; only the message is logged, and the thread ends.
                Logger.LogError("Unable to create SllOrNetworkStream: {ExceptionMessage}", e.Message);
            }
        }

        /// <summary>
        /// A null or empty token throws ArgumentNullException. Otherwise the recorder turns the
        /// token into a principal, and the token is accepted only if every required value appears
        /// as an "aud" claim, compared case-insensitively. With the single entry, the token needs
        /// aud "failoverresponseserver". Only AggregateException turns into false; other exceptions
        /// reach the caller.
        /// </summary>
        private static bool ValidateToken(string tokenRawData)
        {
            if (string.IsNullOrEmpty(tokenRawData))
            {
                throw new ArgumentNullException(nameof(tokenRawData));
            }

            try
            {
                var requiredClaims = new[] { "failoverresponseserver" }; // Required claims expected by this failover service
                var principal = _recorder.ValidateToken(tokenRawData);
                return requiredClaims.All(claim => principal.HasClaim(mc => mc.Type.Equals("aud", StringComparison.OrdinalIgnoreCase) && mc.Value.Equals(claim, StringComparison.OrdinalIgnoreCase)));
            }
            catch (AggregateException ex)
            {
                Logger.LogError("Error occured while validating a token");
                foreach (var innerException in ex.InnerExceptions)
                {
                    Logger.LogError("{Exception}", innerException.Message);
                }
                return false;
            }
        }

        private void ReceiveData(SslOrNetworkStream stream)
        {
            const int bufferSize = 2048;
            try
            {
                if (!stream.Connected)
                    return;

                lock (_status)
                {
                    if (_status.Stopping)
                        return;
                }

                // messages end with carriage return and line feed
                string receivedString = stream.ReadEncodedToCrLf(Encoding.UTF8, bufferSize);
                Logger.LogDebug("Received data: {RecievedString}", receivedString);
                string[] commandParts = receivedString.Split(';');

                // Case-sensitive, so "alive_message" does not match. An unknown command gets no
                // reply at all.
                if (!Enum.TryParse(commandParts[0], false, out FailoverMessage command))
                {
                    // parse fails if null is presented.
                    command = FailoverMessage.INVALID;
                    Logger.LogWarning("Unknown message recieved {IPText}. Message : {RecievedString}", IPText, receivedString);
                }

                switch (command)
                {
                    case FailoverMessage.ALIVE_MESSAGE: // Alive
                        {
                            HandleAliveMessage(stream, commandParts);
                            break;
                        }
                    case FailoverMessage.DISCONNECTFROMSERVER_MESSAGE:
                        {
                            HandleDisconnectMessage(stream);
                            break;
                        }
                    case FailoverMessage.CONNECTTOSERVER_MESSAGE:
                        {
                            HandleConnectMessage(stream);
                            break;
                        }
                    case FailoverMessage.FAILOVER_STARTED:
                        {
                            HandleFailoverStarted(stream);
                            break;
                        }
                    case FailoverMessage.FAILOVER_QUERY_STARTED:
                        {
                            HandleQueryStarted(stream);
                            break;
                        }
                    case FailoverMessage.FAILOVER_STARTED_CONTINUE:
                        {
                            HandleStartedContinue(stream);
                            break;
                        }
                    case FailoverMessage.FAILOVER_QUERY_HOTSTANDBY:  //pc acknowledges presence of hsb method
                        {
                            HandleQueryHotStandby(stream);
                            break;
                        }
                    case FailoverMessage.FAILOVER_ACTIVATE_HOTSTANDBY:  // pc orders hsb to start
                        {
                            HandleActivateHotStandby(stream);
                            break;
                        }
                    case FailoverMessage.QUERY_BANKS_WITH_MEDIA: // pc determines if any banks have media it needs
                        {
                            HandleQueryBanksWithMedia(stream);
                            break;
                        }
                    case FailoverMessage.INVALID:
                        {
                            // Already handled above (un-needed log on top of the warning).
                            break;
                        }
                    default:
                        {
                            Logger.LogWarning("Unhandled message recieved {IPText}.", IPText);
                            break;
                        }
                }
            }
            catch (IOException)
            {
                throw;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError("DataRecieved exception: {Exception}", e);
            }
        }

        /// <summary>
        /// Send message to primary/secondary.
        /// Message format: "{FailoverMessage}" or "{FailoverMessage};{data1};{dataN}".
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="message"></param>
        /// <param name="data">This allows a message to contain data, delimited by the delimiter</param>
        private static void SendResponse(SslOrNetworkStream stream, FailoverMessage message, IEnumerable<string> data = null)
        {
            String messageString = message.ToString();
            // An empty sequence is treated like null. For example, an empty bank list sends a bare
            // "BANKS_WITH_MEDIA_MESSAGE", while two GUIDs give
            // "BANKS_WITH_MEDIA_MESSAGE;guid1;guid2".
            if (data != null)
            {
                if (data.Any())
                {
                    List<string> strList = new List<string> { messageString };
                    strList.AddRange(data);
                    messageString = string.Join(";", strList);
                }
            }
            Logger.LogDebug("Send response: {Message}", messageString);
            // Appends CRLF, matching how ReceiveData splits incoming messages.
            stream.WriteEncodedWithCrLf(Encoding.UTF8, messageString);
        }

        /// <summary>
        /// Called by the stream during the TLS setup for each connection. After the first
        /// successful load the cached certificate is returned, and the hash argument is no longer
        /// used. A failed load throws, which aborts CreateServer and is logged by the socket
        /// thread.
        /// </summary>
        public X509Certificate2 FindServerCertificate(string certificateHash)
        {
            if (_serverCertificate != null)
            {
                return _serverCertificate;
            }
            lock (_serverCertificateLock)
            {
                _serverCertificate = CertificateLoader.LoadCertificateByHashString(certificateHash);

                if (_serverCertificate == null)
                {
                    Logger.LogError("Unable to load certificate used for SLL communication.");
                    throw new VideoOS.Recorder.WebServer.SslInitializationException("Unable to load certificate to use for SSL communication.");
                }
                return _serverCertificate;
            }
        }

        /// <summary>
        /// Always acknowledges with OK and changes no state.
        /// </summary>
        private static void HandleFailoverStarted(SslOrNetworkStream stream)
        {
            Logger.LogInformation("HandleFailoverStarted");
            SendResponse(stream, FailoverMessage.OK_MESSAGE);
        }

        /// <summary>
        /// Sends OK before anything else, sets the flag, and then starts communication on a
        /// long-running task. The task starts communication only if the flag is still true once it
        /// holds the lock, so a disconnect handled in between makes the task do nothing.
        /// </summary>
        private static void HandleConnectMessage(SslOrNetworkStream stream)
        {
            SendResponse(stream, FailoverMessage.OK_MESSAGE);
            _canRecorderComStart = true;
            // ReSharper disable once UnusedVariable
            var client = Task.Factory.StartNew(() =>
            {
                lock (_serverCommLockObj)
                {
                    if (_canRecorderComStart)
                    {
                        Logger.LogInformation("Connect to server (new thread).");
                        Recorder.Instance.CommunicationManager.Start(true, true);
                        Logger.LogInformation("Connect to server done.");
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Mirror image of HandleConnectMessage: it sends OK, clears the flag, and the task
        /// disconnects only if the flag is still false and the communication manager is not already
        /// disconnected.
        /// </summary>
        private static void HandleDisconnectMessage(SslOrNetworkStream stream)
        {
            SendResponse(stream, FailoverMessage.OK_MESSAGE);

            _canRecorderComStart = false;
            // ReSharper disable once UnusedVariable
            var client = Task.Factory.StartNew(() =>
            {
                lock (_serverCommLockObj)
                {
                    if (!_canRecorderComStart)
                    {
                        // Check if not connected to server.
                        if (!Recorder.Instance.CommunicationManager.Disconnected)
                        {
                            Logger.LogInformation("Disconnect from server (new thread).");
                            Recorder.Instance.CommunicationManager.Disconnect();
                            Logger.LogInformation("Disconnect from server done.");
                        }
                    }
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Needs at least four parts: the command, host, port and path; a fifth part, if present,
        /// is only logged. The port must parse as an Int16 (at most 32767). A larger or non-numeric
        /// port throws here, ReceiveData logs the error, and because this runs before the reply, no
        /// OK is sent.
        /// </summary>
        private static void HandleMediadataMessage(string[] mediadataMessage)
        {
            // An alive message may carry media data: host, port and path, optionally followed by the failover recorder service id.

            if (mediadataMessage.Length > 3)
            {
                var host = mediadataMessage[1];
                var port = Int16.Parse(mediadataMessage[2], CultureInfo.InvariantCulture);
                var path = mediadataMessage[3];

                string recordServiceIdString = mediadataMessage.ElementAtOrDefault(4);

                if (Logger.IsEnabled(LogLevel.Debug))
                {
                    if (!_mediaDataThreadStarted)
                    {
                        Logger.LogDebug("Data present, start moving. Host : {FailoverDatabaseHost}, Port : {FailoverDatabasePort}, Path : {FailOverDatabasePath}; FailoverRecorderService: {FailoverRecordServiceId}", 
                            host, port, path, recordServiceIdString ?? "<null>");
                    }
                    else
                    {
                        Logger.LogDebug("Data present, moving thread already running");
                    }
                }
                // Quietly does nothing if a move is already running, a stop is in progress, or the
                // host is blocked.
                StartMoveMediaDataHere(host, port, path); // only start if move data thread is not running
            }
        }

        /// <summary>
        /// While the recorder is not started, it replies STARTING and ignores any media data. Once
        /// the recorder is started, it may start a media move, then replies OK and sets the event
        /// that signals an alive OK has been sent.
        /// </summary>
        private static void HandleAliveMessage(SslOrNetworkStream stream, string[] data)
        {
            if (_recorderStarted)
            {
                if (!_recorderConfig.FailoverServer.InstalledAsFailoverServer)
                {
                    // Only a server that is not itself a failover server moves media data here
                    HandleMediadataMessage(data);
                }
                SendResponse(stream, FailoverMessage.OK_MESSAGE);
                _aliveOkResponseHasBeenSent.Set();
            }
            else
            {
                Logger.LogInformation("Sending STARTING message (ALIVE response)");
                SendResponse(stream, FailoverMessage.STARTING_MESSAGE);
            }
        }

        /// <summary>
        /// OK once the failover recorder is initialized, otherwise STARTING so the caller can ask
        /// again.
        /// </summary>
        private static void HandleQueryStarted(SslOrNetworkStream stream)
        {
            Logger.LogInformation("HandleQueryStarted");
            if (_recorder.IsFailoverRecorderInitialized())
            {
                SendResponse(stream, FailoverMessage.OK_MESSAGE);
            }
            else
            {
                SendResponse(stream, FailoverMessage.STARTING_MESSAGE);
            }
        }

        /// <summary>
        /// A failed continue is reported back as INVALID, which is the same value used for
        /// unparseable messages.
        /// </summary>
        private static void HandleStartedContinue(SslOrNetworkStream stream)
        {
            Logger.LogInformation("HandleStartedContinue");
            if (_recorder.SetFailoverRecorderContinue())
            {
                SendResponse(stream, FailoverMessage.OK_MESSAGE);
            }
            else
            {
                SendResponse(stream, FailoverMessage.INVALID);
            }
        }

        /// <summary>
        /// Same OK or STARTING pattern as HandleQueryStarted, but for the hot standby state.
        /// </summary>
        private static void HandleQueryHotStandby(SslOrNetworkStream stream)
        {
            Logger.LogInformation("HandleQueryHotStandby");
            if (_recorder.IsHotStandbyInitialized())
            {
                SendResponse(stream, FailoverMessage.OK_MESSAGE);
            }
            else
            {
                SendResponse(stream, FailoverMessage.STARTING_MESSAGE);
            }
        }

        /// <summary>
        /// Replies OK if activation succeeded and INVALID if it did not.
        /// </summary>
        private static void HandleActivateHotStandby(SslOrNetworkStream stream)
        {
            Logger.LogInformation("HandleActivateHotStandby");
            if (_recorder.ActivateHotStandby())
            {
                SendResponse(stream, FailoverMessage.OK_MESSAGE);
            }
            else
            {
                SendResponse(stream, FailoverMessage.INVALID);
            }
        }

        /// <summary>
        /// While the failover recorder is not initialized, this replies INVALID. Otherwise it
        /// returns the GUIDs of banks under the default database path that hold media, one per data
        /// part.
        /// </summary>
        private static void HandleQueryBanksWithMedia(SslOrNetworkStream stream)
        {
            Logger.LogDebug("HandleQueryBanksWithMedia");
            if (_recorder.IsFailoverRecorderInitialized())
            {
                IEnumerable<Guid> banks;
                try
                {
                    banks = _recorder.MediaDbManager.MediaDb.CheckFailoverBanksForMedia(_recorderConfig.Database.DefaultDatabasePath);
                }
                catch (VideoOS.Database.DatabaseException)
                {
                    //calling failover should fall back to complete move
                    banks = new List<Guid>();
                }

                SendResponse(stream, FailoverMessage.BANKS_WITH_MEDIA_MESSAGE, banks.Select(b => b.ToString()).ToList());
            }
            else
            {
                SendResponse(stream, FailoverMessage.INVALID);
            }
        }

        /// <summary>
        /// Starts the move thread under mediaDataThreadLockObj, so at most one can exist. If all
        /// storages are online, the block list is cleared first. Example: a move from host A
        /// returns StorageOffline and A is added to the list; later alive messages from A are
        /// skipped until storages report online again.
        /// </summary>
        private static void StartMoveMediaDataHere(string host, Int16 port, string path)
        {
            lock (mediaDataThreadLockObj)
            {
                if (_mediaDataThreadStarted)
                {
                    return;
                }
                lock (_status)
                {
                    if (_status.Stopping)
                        return;
                }
                bool storagesOk = _recorder.MediaDbManager.AreAllStoragesOnline();
                lock (_blockedServersAsStorageWasOffline)
                {
                    if (storagesOk)
                    {
                        _blockedServersAsStorageWasOffline.Clear();
                    }
                    else if (_blockedServersAsStorageWasOffline.Contains(host))
                    {
                        Logger.LogDebug("Block retrieval from {Host}, while storages are offline", host);
                        return;
                    }
                }
                var threadData = new MoveMediaDataThreadData(host, port, path);
                mediaDataThread = new Thread(MoveMediaDataHereThreadFunction)
                {
                    Name = "MoveMediaDataThread", IsBackground = true
                };
                // The flag is set before the thread starts, so a concurrent call that takes the
                // lock next sees it and returns.
                _mediaDataThreadStarted = true;
                mediaDataThread.Start(threadData);
            }
        }

        /// <summary>
        /// Holds the same lock as StartMoveMediaDataHere, so no new move can begin while this
        /// waits. It joins for up to 20 seconds and then aborts the thread.
        /// </summary>
        private static void WaitForStopOfMoveMediaThread()
        {
            lock (mediaDataThreadLockObj)
            {
                if (!_mediaDataThreadStarted)
                {
                    return;
                }
                Logger.LogInformation("Waiting for stop of move media thread (20 sec timeout)...");
                if (!mediaDataThread.Join(20000))
                {
                    // Timeout
                    Logger.LogInformation("Waiting for stop move media thread done, timed out, aborting thread.");
                    mediaDataThread.Abort();
                }
                Logger.LogInformation("Waiting for stop move media thread done.");
            }
        }

        /// <summary>
        /// Runs one move from the remote host and records StorageOffline results in the block list.
        /// A ThreadAbortException from WaitForStopOfMoveMediaThread is absorbed with ResetAbort.
        /// The finally block always clears the started flag, so a later alive message can start a
        /// new move.
        /// </summary>
        private static void MoveMediaDataHereThreadFunction(object obj)
        {
            try
            {
                try
                {
                    var fromOtherMachine = obj as MoveMediaDataThreadData;
                    Logger.LogInformation("Starting move of database from failover to this machine.");

                    Logger.LogDebug("  MoveMediaDataThreadData.host: {Host}", fromOtherMachine.Host ?? "<null>");
                    Logger.LogDebug("  MoveMediaDataThreadData.path: {Path}", fromOtherMachine.Path ?? "<null>");
                    Logger.LogDebug("  MoveMediaDataThreadData.port: {Port}", fromOtherMachine.Port);

                    FailoverMediaMoveStatus rc = _failoverMediaMover.MoveMediaDataHere(fromOtherMachine.Host, fromOtherMachine.Port, fromOtherMachine.Path);

                    if (rc == FailoverMediaMoveStatus.StorageOffline)
                    {
                        lock (_blockedServersAsStorageWasOffline)
                        {
                            // Block future retrieval attemps until storages are again online (also failover itself is possible now)
                            _blockedServersAsStorageWasOffline.Add(fromOtherMachine.Host);
                        }                        
                    }
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError("Error in database mover. Exception:\r\n{Exception}", e);
            }
            finally
            {
                _mediaDataThreadStarted = false;
            }
        }
        #endregion Private Methods
    }
}
