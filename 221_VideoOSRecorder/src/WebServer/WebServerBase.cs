/*
 * Runs a TCP listener for the recorder's web server and tracks its open connections. Start creates
 * the performance counters and launches a background thread. That thread binds any-address IPv4
 * and IPv6 sockets on the port, polls them with Socket.Select and wraps each accepted socket in a
 * WebConnection; subclasses choose the IRequestHandler for each request type. Connections enter
 * and leave a locked list through RegisterConnection and UnregisterConnection, which also drive an
 * event that is set while the list is empty. Stop clears the accept flags, closes the listening
 * sockets, signals every connection to close, waits up to 10 seconds for the list to empty and
 * then disposes the counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using VideoOS.Common.Media;
using VideoOS.Common.Integration.Media;

using VideoOS.Platform;

using VideoOS.Platform.Database.Types;
using VideoOS.Platform.Primitives;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// This is the base web server class
    /// </summary>
    public abstract class WebServerBase : IWebserverPerformanceCounters
    {
        /// <summary>
        /// Replaced by the constructor argument.
        /// </summary>
        private int _port = 7563;
        /// <summary>
        /// Set by Stop and cleared by Start; while it is set, RegisterConnection refuses
        /// connections.
        /// </summary>
        private volatile bool _isClosing = false;
        /// <summary>
        /// Listening sockets, one per supported address family; filled by CreateSocket on the
        /// listener thread and closed by Stop.
        /// </summary>
        private List<Socket> _socketList = new List<Socket>();
        private Thread _listenForConnectsThread = null;
        private volatile bool _acceptRequests = true;
        /// <summary>
        /// Loop condition of the listener thread; Stop clears it so the thread exits once its
        /// current Select returns or fails.
        /// </summary>
        private volatile bool _acceptConnections = true;

        /// <summary>
        /// Guarded by locking the list itself; Stop and StopConnectionsForDevice iterate clones
        /// taken under that lock.
        /// </summary>
        private ArrayList _connectionList = new ArrayList();
        /// <summary>
        /// Starts signaled because the list starts empty. It is reset on each add and set when a
        /// removal brings the count to zero, so Stop can wait for all connections to leave.
        /// </summary>
        private ManualResetEvent _connectionListEmptyEvent = new ManualResetEvent(true);


        /// <summary>
        /// These stay null until Start creates them. Stop checks each one for null, but
        /// RegisterConnection and UnregisterConnection use _pcConnections directly, so Start must
        /// run before any connection registers.
        /// </summary>
        PerformanceCounterHelper _pcConnections;
        PerformanceCounterHelper _pcRequests;
        PerformanceCounterHelper _pcConnectsOk;
        PerformanceCounterHelper _pcConnectsRejected;
        PerformanceCounterHelper _pcFPSLiveFeed;
        PerformanceCounterHelper _pcBPSLiveFeed;
        PerformanceCounterHelper _pcFPSHandleGoto;
        PerformanceCounterHelper _pcGOPHandleGoto;
        PerformanceCounterHelper _pcBPSHandleGoto;
        PerformanceCounterHelper _pcLiveFeedHandleGoto;
        PerformanceCounterHelper _pcLiveFeedHandleGotoBase;

        /// <summary>
        /// Created lazily by Logger and static, so every server instance shares it.
        /// </summary>
        static VideoOS.Diagnostics.Logging.ILog logger;

        /// <summary>
        /// Create a request handler for the desired type
        /// </summary>
        /// <param name="requestType"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public abstract IRequestHandler CreateRequestHandler(WebRequestType requestType, WebConnection connection);

        /// <summary>
        /// Create a new web server instance
        /// </summary>
        /// <param name="port"></param>
        public WebServerBase(int port)
        {
            _port = port;
        }

        /// <summary>
        /// The logger, created and initialized when needed first time
        /// </summary>
        public static VideoOS.Diagnostics.Logging.ILog Logger
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the logger exists,
                // and the inner test stops two first callers from both creating it and logging the
                // start banner twice.
                if (logger == null)
                {
                    lock (typeof(WebServerBase))
                    {
                        if (logger == null)
                        {
                            logger = VideoOS.Diagnostics.Logging.LogManager.GetLogger("WebServer");
                            logger.LogInfo(
                                "******************************* Starting logger *******************************");
                        }
                    }
                }
                return logger;
            }
        }

        /// <summary>
        /// Indicates that the web server is willing to process requests.  If false the server will respond to requests with a 503 response
        /// </summary>
        public bool AcceptRequests
        {
            get { return _acceptRequests; }
            set { _acceptRequests = value; }
        }

        /// <summary>
        /// The port on which the web server is listening for connections
        /// </summary>
        public int Port
        {
            get { return _port; }
        }

        /// <summary>
        /// Web server performance counter
        /// </summary>
        public PerformanceCounterHelper WebRequests
        {
            get { return _pcRequests; }
        }

        /// <summary>
        /// Web server performance counter
        /// </summary>
        public PerformanceCounterHelper ConnectsOk
        {
            get { return _pcConnectsOk; }
        }

        /// <summary>
        /// Web server performance counter
        /// </summary>
        public PerformanceCounterHelper ConnectsRejected
        {
            get { return _pcConnectsRejected; }
        }

        /// <summary>
        /// Web server performance counter
        /// </summary>
        public PerformanceCounterHelper FpsLiveFeed
        {
            get { return _pcFPSLiveFeed; }
        }

        /// <summary>
        /// Web server performance counter
        /// </summary>
        public PerformanceCounterHelper BpsLiveFeed
        {
            get { return _pcBPSLiveFeed; }
        }

        /// <summary>
        /// Web server performance counter
        /// </summary>
        public PerformanceCounterHelper FpsHandleGoto
        {
            get { return _pcFPSHandleGoto; }
        }

        /// <summary>
        /// Web server performance counter
        /// </summary>
        public PerformanceCounterHelper GopHandleGoto
        {
            get { return _pcGOPHandleGoto; }
        }

        /// <summary>
        /// Web server performance counter
        /// </summary>
        public PerformanceCounterHelper BpsHandleGoto
        {
            get { return _pcBPSHandleGoto; }
        }

        /// <summary>
        /// Web server performance counter
        /// </summary>
        public PerformanceCounterHelper LiveFeedHandleGoto
        {
            get { return _pcLiveFeedHandleGoto; }
        }

        /// <summary>
        /// Web server performance counter
        /// </summary>
        public PerformanceCounterHelper LiveFeedHandleGotoBase
        {
            get { return _pcLiveFeedHandleGotoBase; }
        }

        /// <summary>
        /// Start the web server.  
        /// </summary>
        public virtual void Start()
        {
            Logger.LogInfo("WebServer starting");
            // Counter instances are named after the recorder instance id, for example "Instance
            // 3", so each id gets its own counter instances.
            var counterName = "Instance " + RecorderProcessParameters.Instance.InstanceId.ToString(CultureInfo.InvariantCulture);
            _pcConnections = WebServerPerformance.CreateConnectionsCounter(counterName);
            _pcRequests = WebServerPerformance.CreateRequestsCounter(counterName);
            _pcConnectsOk = WebServerPerformance.CreateConnectsOkCounter(counterName);
            _pcConnectsRejected = WebServerPerformance.CreateConnectsRejectedCounter(counterName);
            _pcFPSLiveFeed = ImageServerPerformance.CreateFPSLiveFeedCounter(counterName);
            _pcBPSLiveFeed = ImageServerPerformance.CreateBPSLiveFeedCounter(counterName);
            _pcFPSHandleGoto = ImageServerPerformance.CreateFPSHandleGotoCounter(counterName);
            _pcGOPHandleGoto = ImageServerPerformance.CreateGOPHandleGotoCounter(counterName);
            _pcBPSHandleGoto = ImageServerPerformance.CreateBPSHandleGotoCounter(counterName);
            _pcLiveFeedHandleGoto = ImageServerPerformance.CreateAverageHandleGotoFeed(counterName);
            _pcLiveFeedHandleGotoBase = ImageServerPerformance.CreateAverageHandleGotoFeedBase(counterName);

            // Clears the state left by an earlier Stop, which sets _isClosing and clears both
            // accept flags; otherwise the listener loop would not run and RegisterConnection would
            // refuse every connection.
            _connectionList = new ArrayList();
            _socketList.Clear();
            _isClosing = false;
            _acceptConnections = true;
            _acceptRequests = true;

            // If neither address family is supported, no listener thread starts and nothing is
            // accepted; the thread is a background thread, so it does not keep the process alive.
            if (Socket.OSSupportsIPv4 || Socket.OSSupportsIPv6)
            {
                _listenForConnectsThread = new Thread(ListenForConnectsThread) { Name = "Web Server Connection Listener Thread", IsBackground = true };
                _listenForConnectsThread.Start();
            }
        }

        /// <summary>
        /// Stop listen for incomming requests, races the ListenForConnectsThread
        /// </summary>
        public virtual void Stop()
        {
            Logger.LogInfo("WebServer stopping");
            // The flags are cleared before the sockets close. When the closed sockets make Select
            // or Accept fail on the listener thread, that thread then sees _acceptConnections
            // false and exits instead of rethrowing.
            _acceptConnections = false;
            _acceptRequests = false;
            _isClosing = true;

            foreach (Socket socket in _socketList)
            {
                socket.Close();
            }

            ArrayList list = null;
            lock (_connectionList)
            {
                // Snapshot under the lock; iterating the copy lets _connectionList change while
                // connections are being signalled without breaking the enumeration.
                list = (ArrayList)_connectionList.Clone();
            }
            foreach (WebConnection connection in list)
            {
                connection.SignalClose();
            }
            // Waits at most 10 s; shutdown continues and the counters are disposed whether or not
            // every connection has left by then.
            _connectionListEmptyEvent.WaitOne(10000, false);

            if (_pcConnections != null)
                _pcConnections.RemoveInstanceAndDispose();

            if (_pcRequests != null)
                _pcRequests.RemoveInstanceAndDispose();

            if (_pcConnectsOk != null)
                _pcConnectsOk.RemoveInstanceAndDispose();

            if (_pcConnectsRejected != null)
                _pcConnectsRejected.RemoveInstanceAndDispose();

            if (_pcFPSLiveFeed != null)
                _pcFPSLiveFeed.RemoveInstanceAndDispose();

            if (_pcBPSLiveFeed != null)
                _pcBPSLiveFeed.RemoveInstanceAndDispose();

            if (_pcFPSHandleGoto != null)
                _pcFPSHandleGoto.RemoveInstanceAndDispose();

            if (_pcGOPHandleGoto != null)
                _pcGOPHandleGoto.RemoveInstanceAndDispose();

            if (_pcBPSHandleGoto != null)
                _pcBPSHandleGoto.RemoveInstanceAndDispose();

            if (_pcLiveFeedHandleGoto != null)
                _pcLiveFeedHandleGoto.RemoveInstanceAndDispose();

            if (_pcLiveFeedHandleGotoBase != null)
                _pcLiveFeedHandleGotoBase.RemoveInstanceAndDispose();

            Logger.LogInfo("WebServer stopped");
        }

        /// <summary>
        /// Stop all connections handling a live feed for a particular device
        /// </summary>
        /// <param name="idDevice"></param>
        public virtual void StopConnectionsForDevice(Guid idDevice)
        {
            ArrayList list = null;
            lock (_connectionList)
            {
                list = (ArrayList)_connectionList.Clone();
            }
            foreach (WebConnection connection in list)
            {
                // Every registered connection receives the device id; WebConnection decides
                // whether it acts on it.
                connection.StopConnectionForDevice(idDevice);
            }
        }

        /// <summary>
        /// This is the thread that is listening for connections.
        /// For each accepted connection a new WebConnection is created.
        /// </summary>
        protected void ListenForConnectsThread()
        {
            Logger.LogInfo("WebServer started: IPv4:{0} IPv6:{1}", Socket.OSSupportsIPv4, Socket.OSSupportsIPv6);
            // Sockets are created on the listener thread, so a Bind or Listen failure is rethrown
            // by CreateSocket there rather than from Start.
            if (Socket.OSSupportsIPv4)
                CreateSocket(IPAddress.Any);
            if (Socket.OSSupportsIPv6)
                CreateSocket(IPAddress.IPv6Any);

            while (_acceptConnections)
            {
                // Select rewrites the list it is given so that it holds only sockets with a
                // pending connection, so each pass uses a fresh copy and _socketList keeps every
                // listening socket.
                List<Socket> socketList = new List<System.Net.Sockets.Socket>(_socketList);
                try
                {
                    // The timeout is in microseconds: 5000000 is 5 s, so the loop rechecks
                    // _acceptConnections at least every 5 seconds even when no connection arrives.
                    Socket.Select(socketList, null, null, 5000000);
                }
                catch (Exception)
                {
                    // Select fails once Stop has closed the sockets, and that exit is expected; a
                    // failure while connections are still accepted is rethrown and ends the
                    // thread.
                    if (!_acceptConnections)
                        break;
                    throw;
                }
                // Rechecked because Stop may have run while Select was blocked.
                if (_acceptConnections)
                {
                    foreach (Socket socket in socketList)
                    {
                        Socket acceptedSocket;
                        try
                        {
                            acceptedSocket = socket.Accept();
                        }
                        catch (ObjectDisposedException)
                        {
                            // Of the code shown, only Stop closes the listening sockets, so the
                            // remaining ready sockets are skipped and the while condition ends the
                            // loop.
                            break;
                        }
                        catch (SocketException ex)
                        {
                            Logger.LogInfo("WebServer accept failed: {0}", ex.Message);
                            // A failed accept on one socket is logged, and the other ready sockets
                            // are still served.
                            continue;
                        }
                        // NoDelay disables Nagle batching so small parts such as keep-alives go
                        // out at once; TCP keep-alive lets the OS detect dead peers.
                        acceptedSocket.NoDelay = true;
                        acceptedSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                        // The new connection is not stored here; it is given the server, and it
                        // enters _connectionList only through RegisterConnection.
                        new WebConnection(this, acceptedSocket);
                    }
                }
            }
        }

        private void CreateSocket(IPAddress address)
        {
            Socket socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                socket.Bind(new IPEndPoint(address, _port));
                socket.Listen(-1);
                socket.Blocking = true;

                // The socket is added only after Bind and Listen succeed; on failure it is
                // disposed and the exception propagates, so the list holds only listening sockets.
                _socketList.Add(socket);
            }
            catch (Exception)
            {
                socket.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Register a connection with the webserver, returns false if the server is shutting down
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public bool RegisterConnection(WebConnection connection)
        {
            // While the server is closing, the connection is refused without touching the counter
            // or the list.
            if (_isClosing)
                return false;
            _pcConnections.Increment();
            int count = 0;

            lock (_connectionList)
            {
                _connectionList.Add(connection);
                // Once any connection is present, Stop's wait blocks until the list empties again
                // or its timeout expires.
                _connectionListEmptyEvent.Reset();
                count = _connectionList.Count;
            }

            LogDebug(connection, "Connection registered, count=" + count.ToString(CultureInfo.InvariantCulture));
            return true;
        }

        /// <summary>
        /// Unregister a connection with the web server.  Does nothing if the connection is not currently registered
        /// </summary>
        /// <param name="connection"></param>
        public void UnregisterConnection(WebConnection connection)
        {
            bool unregistered = false;
            int count = 0;

            lock (_connectionList)
            {
                // The Contains check turns a second unregister into a no-op, so the connection
                // counter is decremented once per registered connection.
                if (_connectionList.Contains(connection))
                {
                    _connectionList.Remove(connection);
                    if (_connectionList.Count == 0)
                        _connectionListEmptyEvent.Set();

                    unregistered = true;
                    count = _connectionList.Count;
                }
            }

            if (unregistered)
            {
                LogDebug(connection, "Connection unregistered, count=" + count.ToString(CultureInfo.InvariantCulture));

                _pcConnections.Decrement();
            }
        }

        /// <summary>
        /// Alternate id, then the connection id left-aligned in 6 characters, then the remote
        /// address left-aligned in 15, then the entry text.
        /// </summary>
        private const string logFormat = "{0} {1,-6} {2,-15} {3}";

        #region Logging
        internal static void LogDebug(WebConnection connection, string entry)
        {
            Logger.LogDebug(logFormat, 
                connection.AlternateId.ToString(CultureInfo.InvariantCulture), connection.Id.ToString(), connection.RemoteIPAddress, entry);
        }
        internal static void LogError(WebConnection connection, string entry)
        {
            Logger.LogError(logFormat,
                connection.AlternateId.ToString(CultureInfo.InvariantCulture), connection.Id.ToString(), connection.RemoteIPAddress, entry);
        }
        internal static void LogWarning(WebConnection connection, string entry)
        {
            Logger.LogWarning(logFormat, 
                connection.AlternateId.ToString(CultureInfo.InvariantCulture), connection.Id.ToString(), connection.RemoteIPAddress, entry);
        }
        internal static void LogInfo(WebConnection connection, string entry)
        {
            Logger.LogInfo(logFormat,
                connection.AlternateId.ToString(CultureInfo.InvariantCulture), connection.Id.ToString(), connection.RemoteIPAddress, entry);
        }
        /// <summary>
        /// Logs the full ToString of the exception, including its stack trace, on a new line at
        /// error level.
        /// </summary>
        internal static void LogException(WebConnection connection, Exception exception)
        {
            LogError(connection, "Exception: " + Environment.NewLine +
                exception.ToString());
        }
        internal static void LogException(WebConnection connection, Exception exception, string comment)
        {
            LogError(connection, comment + "  Exception: " + Environment.NewLine +
                exception.ToString());
        }
        #endregion Logging
    }
}
