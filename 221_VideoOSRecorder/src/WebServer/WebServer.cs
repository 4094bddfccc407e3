/*
 * Accepts TCP clients on one port over IPv4 and IPv6, keeps a list of live connections, and
 * creates a request handler for each resolved request type. Start creates the performance counters
 * and launches a background thread, which binds the listen sockets and wraps each accepted client
 * in a WebConnection. Connections are added and removed through RegisterConnection and
 * UnregisterConnection, which share a locked list and an event that is signaled while that list is
 * empty. Stop sets the closing flags, closes the listen sockets, signals every connection to
 * close, waits up to ten seconds for the list to empty, and then disposes the counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Globalization;
using System.IO;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.ServerLog;
using VideoOS.Common.Telemetry;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

// Designed for use in a Windows Services application
namespace VideoOS.Recorder.WebServer
{
    internal sealed class WebServer : IWebserverPerformanceCounters
    {
        /// <summary>
        /// Exposed through AcceptRequests and cleared by Stop.
        /// </summary>
        private volatile bool                     _acceptRequests = true;     // Whether to accept further requests
        /// <summary>
        /// Drives the accept loop; once Stop clears it, the listener thread ends within one
        /// five-second Select timeout.
        /// </summary>
        private volatile bool                     _acceptConnections = true;  // Whether to accept further new connections
        /// <summary>
        /// Once Stop sets this, RegisterConnection refuses every new connection.
        /// </summary>
        private volatile bool                     _isClosing;                 // True if closing/stopping
        /// <summary>
        /// Starts signaled so that Stop does not wait when no connection was ever registered. It is
        /// reset on each registration and set when the list drops to zero.
        /// </summary>
        private ManualResetEvent                  _connectionListEmptyEvent = new ManualResetEvent(true); // Event indicating connection list is empty
        /// <summary>
        /// The constructor always replaces this with its port argument.
        /// </summary>
        private int                               _port = 7563;               // Port number to listen for client connections
        /// <summary>
        /// Filled by CreateSocket on the listener thread and closed socket by socket in Stop.
        /// </summary>
        private List<Socket>                      _socketList = new List<Socket>();  // List of listen sockets
        /// <summary>
        /// Guarded by locking the list itself. Stop and StopConnectionsForDevice iterate over a
        /// clone, so the lock is not held while connections are called.
        /// </summary>
        private ArrayList                         _connectionList = new ArrayList(); // List of all web connections
        private Thread                            _listenForConnectsThread;         // Thread that listens for client connections
        private VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper _pcConnections; // Counter of open connections

        private readonly IRecorderEnvironment _recorderEnvironment;
        /// <summary>
        /// Cached by FindServerCertificate after the first successful load.
        /// </summary>
        private X509Certificate2 _serverCertificate;

        private readonly object _serverCertificateLock = new object();

        /// <summary>
        /// The log entry id and source type passed to the system log when the certificate cannot be
        /// loaded.
        /// </summary>
        private const LogEntryId WebServerLoadCertificateEntryId = (LogEntryId)1103;
        private const SourceType RecorderSourceType = (SourceType)4;

        private ILogManager SystemLogManager => _recorderEnvironment.LogManager;
        
        /// <summary>
        /// Created lazily by Logger and shared by every instance.
        /// </summary>
        private static ILogger logger;
        public VideoOS.Common.Integration.IEncryptionConfiguration EncryptionConfiguration { get; private set; }
        
        /// <summary>
        /// Only the certificate configuration's enabled flag and hash string are kept, wrapped in
        /// EncryptionConfiguration; no socket is opened until Start.
        /// </summary>
        public WebServer(int port, ICertificateConfig certificateConfiguration, IRecorderEnvironment recorderEnvironment)
        {
            if (certificateConfiguration is null) throw new ArgumentNullException("certificateConfiguration");
            if (recorderEnvironment is null) throw new ArgumentNullException("recorderEnvironment");
            _port = port;
            EncryptionConfiguration = new VideoOS.Common.Integration.EncryptionConfiguration(
                certificateConfiguration.Enabled,
                certificateConfiguration.HashString);
            _recorderEnvironment = recorderEnvironment;
        }

        /// <summary>
        /// Template for the per-connection log helpers; its four placeholders are filled in order
        /// with the alternate id, connection id, remote address and entry text.
        /// </summary>
        private const string logFormat = "{AlternateId} {ConnectionId} {RemoteIPaddress} {Entry}";

        public static ILogger Logger
        {
            get
            {
                if (logger == null)
                {
                    // The lock is taken only while the logger is still null. The second check
                    // stops a thread that waited on the lock from creating a second logger.
                    lock (typeof(WebServer))
                    {
                        if (logger == null)
                        {
                            logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("WebServer");
                            logger.LogInformation("******************************* Starting logger *******************************");
                        }
                    }
                }

                return logger;
            }
        }

        /// <summary>
        /// Set whether incoming requests on already open web connections are allowed (true)
        /// or denied (false).
        /// </summary>
        /// <value><c>true</c> if accepting requests; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// Incoming new connections are not affected by this flag.
        /// </remarks>
        public bool AcceptRequests
        {
            get { return _acceptRequests; }
            set { _acceptRequests = value; }
        }
        

        /// <summary>
        /// Gets the IP port the web server is listening on for incoming requests.
        /// </summary>
        public int Port => _port;

        #region Server performance counters

        public VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper WebRequests { get; private set; }

        public VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper ConnectsOk { get; private set; }

        public VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper ConnectsRejected { get; private set; }

        public VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper FpsLiveFeed { get; private set; }

        public VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper BpsLiveFeed { get; private set; }

        public VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper FpsHandleGoto { get; private set; }

        public VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper GopHandleGoto { get; private set; }

        public VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper BpsHandleGoto { get; private set; }

        public VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper LiveFeedHandleGoto { get; private set; }

        public VideoOS.Vms.Utilities.Diagnostics.PerformanceCounterHelper LiveFeedHandleGotoBase { get; private set; }

        #endregion

        /// <summary>
        /// Start the web server.
        /// </summary>
        public void Start()
        {
            Logger.LogInformation("WebServer starting");
            // For instance id 2 this is "Instance 2"; the same name is passed to every counter
            // below.
            string instanceName = "Instance " + RecorderProcessParameters.Instance.InstanceId.ToString(CultureInfo.InvariantCulture);

            //
            // Performance counters
            //
            _pcConnections = VideoOS.Vms.Utilities.Diagnostics.WebServerPerformance.CreateConnectionsCounter(instanceName);
            WebRequests = VideoOS.Vms.Utilities.Diagnostics.WebServerPerformance.CreateRequestsCounter(instanceName);
            ConnectsOk = VideoOS.Vms.Utilities.Diagnostics.WebServerPerformance.CreateConnectsOkCounter(instanceName);
            ConnectsRejected = VideoOS.Vms.Utilities.Diagnostics.WebServerPerformance.CreateConnectsRejectedCounter(instanceName);
            FpsLiveFeed = VideoOS.Vms.Utilities.Diagnostics.ImageServerPerformance.CreateFPSLiveFeedCounter(instanceName);
            BpsLiveFeed = VideoOS.Vms.Utilities.Diagnostics.ImageServerPerformance.CreateBPSLiveFeedCounter(instanceName);
            FpsHandleGoto = VideoOS.Vms.Utilities.Diagnostics.ImageServerPerformance.CreateFPSHandleGotoCounter(instanceName);
            GopHandleGoto = VideoOS.Vms.Utilities.Diagnostics.ImageServerPerformance.CreateGOPHandleGotoCounter(instanceName);
            BpsHandleGoto = VideoOS.Vms.Utilities.Diagnostics.ImageServerPerformance.CreateBPSHandleGotoCounter(instanceName);
            LiveFeedHandleGoto = VideoOS.Vms.Utilities.Diagnostics.ImageServerPerformance.CreateAverageHandleGotoFeed(instanceName);
            LiveFeedHandleGotoBase = VideoOS.Vms.Utilities.Diagnostics.ImageServerPerformance.CreateAverageHandleGotoFeedBase(instanceName);

            _connectionList = new ArrayList();
            // The listener thread is created only if the OS supports at least one IP version;
            // otherwise nothing is accepted. Being a background thread, it does not keep the
            // process alive.
            if (Socket.OSSupportsIPv4 || Socket.OSSupportsIPv6)
            {
                _listenForConnectsThread = new Thread(ListenForConnectsThread);
                _listenForConnectsThread.Name = "Web Server Connection Listener Thread";
                _listenForConnectsThread.IsBackground = true;
                _listenForConnectsThread.Start();
            }
        }

        /// <summary>
        /// Request the web server to stop
        /// </summary>
        public void Stop()
        {
            Logger.LogInformation("WebServer stopping");

            //
            // Reject new connections.
            _acceptConnections = false;

            //
            // Reject incoming requests.
            _acceptRequests = false;

            //
            //  Flag we are closing.
            _isClosing = true;

            // The flags are set before the sockets close. A connection accepted in between is
            // therefore refused by RegisterConnection, and the accept loop stops at its next
            // check.
            foreach (Socket socket in _socketList)
            {
                socket.Close();
            }

            //
            // Signal each alive web connection to close
            ArrayList connectionListCopy = null;
            lock (_connectionList)
            {
                // Cloned under the lock so that SignalClose runs without holding it and the list
                // can change while connections close.
                connectionListCopy = (ArrayList) _connectionList.Clone();
            }
            foreach (WebConnection connection in connectionListCopy)
            {
                connection.SignalClose();
            }

            // Wait for all alive web connections to get terminated
            _connectionListEmptyEvent.WaitOne(10000, false);

            //
            // Cleanup performance counters
            //
            _pcConnections?.RemoveInstanceAndDispose();
            // The counters are disposed after the wait of up to 10000 ms whether or not every
            // connection has gone. The null checks cover a Stop without a prior Start.
            WebRequests?.RemoveInstanceAndDispose();
            ConnectsOk?.RemoveInstanceAndDispose();
            ConnectsRejected?.RemoveInstanceAndDispose();
            FpsLiveFeed?.RemoveInstanceAndDispose();
            BpsLiveFeed?.RemoveInstanceAndDispose();
            FpsHandleGoto?.RemoveInstanceAndDispose();
            GopHandleGoto?.RemoveInstanceAndDispose();
            BpsHandleGoto?.RemoveInstanceAndDispose();
            LiveFeedHandleGoto?.RemoveInstanceAndDispose();
            LiveFeedHandleGotoBase?.RemoveInstanceAndDispose();
            Logger.LogInformation("WebServer stopped");
        }

        #region IWebserver implementation

        /// <summary>
        /// Maps a resolved request type to a new handler for the given connection. The three WSDL
        /// types share WSDLRequestHandler, each with its own embedded resource, service path and
        /// namespace. Unknown and any other unlisted type return null.
        /// </summary>
        public IRequestHandler CreateRequestHandler(WebRequestType requestType, WebConnection connection)
        {
            switch (requestType)
            {
                case WebRequestType.ImageServer:
                    return new ImageServerRequestHandler(connection, this, _recorderEnvironment);
                case WebRequestType.ImageServerHttp:
                    return new ImageServerHTTPRequestHandler(connection, _recorderEnvironment);
                case WebRequestType.SoapCommand:
                    return new SOAPCommandRequestHandler(connection, _recorderEnvironment);
                case WebRequestType.SoapStatus:
                    return new SOAPStatusRequestHandler(connection, _recorderEnvironment);
                case WebRequestType.SoapStatus2:
                    return new SOAPStatus2RequestHandler(connection, _recorderEnvironment);
                case WebRequestType.SoapCommandWSDL:
                    return new WSDLRequestHandler(connection,
                                                  "RecorderCommandService.WSDL.xml",
                                                  "/recordercommandservice/recordercommandservice.asmx",
                                                  "http://videoos.net/2/MeltaLioCSRecorderCommand");
                case WebRequestType.SoapStatusWSDL:
                    return new WSDLRequestHandler(connection,
                                                  "RecorderStatusService.WSDL.xml",
                                                  "/recorderstatusservice/recorderstatusservice.asmx",
                                                  "http://videoos.net/2/MeltaLioCSRecorderStatus");
                case WebRequestType.SoapStatus2WSDL:
                    return new WSDLRequestHandler(connection,
                                                  "RecorderStatusService2.WSDL.xml",
                                                  "/recorderstatusservice/recorderstatusservice2.asmx",
                                                  "http://videoos.net/2/MeltaLioCSRecorderStatus2");
                case WebRequestType.DiagnosticsHtml:
                    return new DiagnosticsHttpRequestHandler(connection, _recorderEnvironment);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Notify all web connections to close if there is a request handler
        /// present with associated device. This is used when a camera configuration
        /// is changed. Cameras with existing connections must be interrupted to use
        /// the new configuration.
        /// </summary>
        /// <param name="idDevice">The id of the device</param>
        public void StopConnectionsForDevice(Guid idDevice)
        {
            // StopConnectionForDevice is then called on every connection in this snapshot, outside
            // the lock.
            ArrayList connectionListCopy = null;
            lock (_connectionList)
            {
                connectionListCopy = (ArrayList) _connectionList.Clone();
            }

            foreach (WebConnection connection in connectionListCopy)
            {
                connection.StopConnectionForDevice(idDevice);
            }
        }

        #endregion

        #region Internal helpers

        /// <summary>
        /// Thread that listens for connection attempts
        /// </summary>        
        private void ListenForConnectsThread()
        {
            Logger.LogInformation("WebServer started: IPv4:{IPv4} IPv6:{IPv6}", Socket.OSSupportsIPv4, Socket.OSSupportsIPv6);

            try
            {
                // Binding happens on this thread, not in Start, so a bind failure is only logged
                // and Start itself returns normally.
                if (Socket.OSSupportsIPv4)
                    CreateSocket(IPAddress.Any);

                if (Socket.OSSupportsIPv6)
                    CreateSocket(IPAddress.IPv6Any);
            }
            catch (SocketException ex)
            {
                // A socket that did bind keeps serving; Stop closes it.
                Logger.LogError(ex, "WebServer unable to listen on port {Port}", _port);
                // If the IPv4 bind throws, the IPv6 bind is never tried and the list is empty, so
                // the thread ends. If only the IPv6 bind fails, the IPv4 socket stays in the list
                // and the loop runs.
                if (_socketList.Count == 0)
                    return;
            }

            while (_acceptConnections)
            {
                // Select removes the sockets that are not ready from the list it is given, so a
                // fresh copy is passed each time and _socketList stays whole.
                var sockets = new List<Socket>(_socketList);

                // Waits at most for 5 seconds to allow code to be written that can exit thread in a clean way.
                Socket.Select(sockets, null, null, 5000000);

                // Checked again after the wait, so a Stop during Select does not lead to more
                // accepts.
                if (_acceptConnections)
                {
                    try
                    {
                        // An exception ends this pass over the ready sockets, and any that remain
                        // are seen again on the next Select. ObjectDisposedException is ignored
                        // without logging.
                        foreach (Socket socket in sockets)
                        {
                            var clientSocket = socket.Accept();
                            // Nagle's algorithm is turned off and TCP keep-alive turned on for
                            // each client socket.
                            clientSocket.NoDelay = true;
                            clientSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                            // The new object is not stored by this loop.
                            new WebConnection(this, clientSocket);
                        }
                    }
                    catch(ObjectDisposedException)
                    { }
                    catch(SocketException ex)
                    {
                        Logger.LogWarning(ex, "WebServer failed to accept a connection");
                    }
                }
            }
        }

        /// <summary>
        /// Binds to the given wildcard address on the configured port and starts listening. The
        /// socket is added to _socketList only on success; on any failure it is disposed and the
        /// exception is rethrown to ListenForConnectsThread.
        /// </summary>
        private void CreateSocket(IPAddress address)
        {
            var acceptSocket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                acceptSocket.Bind(new IPEndPoint(address, _port));
                acceptSocket.Listen(-1);
                acceptSocket.Blocking = true;
                _socketList.Add(acceptSocket);
            }
            catch (Exception)
            {
                acceptSocket.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Gets whether a connection is allowed to be opened towards this web server.
        /// </summary>
        /// <param name="connection">Connection that already has been established, that is TCP socket has been created</param>
        public bool RegisterConnection(WebConnection connection)
        {
            // Once Stop has begun, the connection is refused and neither the counter nor the list
            // changes.
            if (_isClosing)
                return false;

            // The counter goes up before the list add. UnregisterConnection decrements it only for
            // a connection it finds in the list.
            _pcConnections.Increment();

            int count = 0;
            lock (_connectionList)
            {
                _connectionList.Add(connection);
                // Reset inside the same lock as the add, so the event is never left signaled while
                // the list holds a connection.
                _connectionListEmptyEvent.Reset();
                count = _connectionList.Count;
            }

            LogDebug(connection, "Connection registered, count=" + count.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// Unregister a web connection in this web server.
        /// </summary>
        /// <param name="connection">Connection that is about to close</param>
        public void UnregisterConnection(WebConnection connection)
        {
            bool decrementCount = false;
            int count = 0;
            lock (_connectionList)
            {
                // The Contains check makes a repeat unregister do nothing, so the counter is
                // decremented once per registered connection.
                if (_connectionList.Contains(connection))
                {
                    _connectionList.Remove(connection);
                    // Setting the event here releases Stop's wait once the last connection leaves.
                    if (_connectionList.Count == 0)
                        _connectionListEmptyEvent.Set();
                    decrementCount = true;
                    count = _connectionList.Count;
                }
            }

            if (decrementCount)
            {
                LogDebug(connection, "Connection unregistered, count=" + count.ToString(CultureInfo.InvariantCulture));
                _pcConnections.Decrement();
            }
        }

        /// <summary>
        /// Gets the server certificate that is used to encrypt the communication line.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It is messes up if changed to property.")]
        public X509Certificate2 FindServerCertificate(string certificateHash)
        {
            // After the first successful load, the cached certificate is returned without locking
            // and later certificateHash arguments are not used.
            if (_serverCertificate != null)
            {
                return _serverCertificate;
            }

            lock (_serverCertificateLock)
            {
                // Every call that reaches the lock loads by hash again. A null result is reported
                // to the logger, the system log manager and the audit system log before
                // SslInitializationException is thrown. The cache stays null, so a later call
                // tries again.
                _serverCertificate = CertificateLoader.LoadCertificateByHashString(certificateHash);
                if (_serverCertificate == null)
                {
                    Logger.LogError("Unable to load certificate used for SLL communication.");
                    SystemLogManager.AddLogEntry(WebServerLoadCertificateEntryId);
                    _recorderEnvironment.AuditAndSystemLogger.SystemLog(
                        LogLevel.Error,
                        logEntryId: WebServerLoadCertificateEntryId,
                        sourceId: _recorderEnvironment.RecorderInfo.RecorderId,
                        sourceName: _recorderEnvironment.RecorderInfo.DisplayName,
                        sourceType: RecorderSourceType,
                        description: () => LogDefinitions.WebServerLoadCertificateFailed);

                    throw new SslInitializationException("Unable to load certificate to use for SSL communication.");
                }

                return _serverCertificate;
            }
        }

        /// <summary>
        /// Logs at debug level with the shared template; the connection's members are read, so it
        /// must not be null.
        /// </summary>
        public static void LogDebug(WebConnection connection, string entry)
        {
            Logger.LogDebug(
                logFormat,
                connection.AlternateId.ToString(CultureInfo.InvariantCulture),
                connection.Id.ToString(),
                connection.RemoteIPAddress,
                entry);
        }

        public static void LogError(WebConnection connection, string entry)
        {
            Logger.LogError(logFormat,
                connection.AlternateId.ToString(CultureInfo.InvariantCulture),
                connection.Id.ToString(),
                connection.RemoteIPAddress,
                entry);
        }

        public static void LogWarning(WebConnection connection, string entry)
        {
            Logger.LogWarning(logFormat,
                connection.AlternateId.ToString(CultureInfo.InvariantCulture),
                connection.Id.ToString(),
                connection.RemoteIPAddress,
                entry);
        }

        public static void LogInfo(WebConnection connection, string entry)
        {
            Logger.LogInformation(logFormat,
                connection.AlternateId.ToString(CultureInfo.InvariantCulture),
                connection.Id.ToString(),
                connection.RemoteIPAddress,
                entry);
        }

        /// <summary>
        /// Writes the whole exception text from ToString, stack trace included, on a new line after
        /// the prefix, at error level.
        /// </summary>
        public static void LogException(WebConnection connection, Exception exception)
        {
            LogError(connection, "Exception: " + Environment.NewLine + exception.ToString());
        }

        /// <summary>
        /// Same as the one-argument form, with the comment placed before "  Exception: ".
        /// </summary>
        public static void LogException(WebConnection connection, Exception exception, string comment)
        {
            LogError(connection, comment + "  Exception: " + Environment.NewLine + exception.ToString());
        }

        #endregion
    }
}
