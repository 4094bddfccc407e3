/*
 * Runs a small SMTP listener that accepts TCP connections and hands each one to an SMTPSession on
 * its own background thread. Start reads the listen address from recorder configuration, opens the
 * listener and launches the accept loop. Stop closes the listener, which ends that loop. Sessions
 * register through AddSession and leave through RemoveSession, both under a lock on the shared
 * session table, and the loop stops accepting while the table is full. Each session is given this
 * server, whose properties expose the limits, the parser factory and the lookup processor.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Recorder.DriverEvent.SMTP
{
    /// <summary>
    /// Provides the SMTP server interface to the Recording Server framework.  This allows the SMTP driver to receive events from devices over email.
    /// </summary>
    /// <seealso cref="VideoOS.Recorder.DriverEvent.ISMTPService" />
    internal sealed class SMTPServer : ISMTPService
    {
        #region Public fields
        public static readonly ILog Logger = LogManager.GetLogger("SMTPServer");
        #endregion

        #region Private fields
        private System.Net.Sockets.TcpListener tcpListener;
        private Dictionary<string, SMTPSession> sessionTable;
        private IEventParserFactory eventParserFactory;
        private IEventDataLookupProcessor eventDataProcessor;
        #endregion

        #region Constructors
        /// <summary>
        /// Sets defaults that callers may overwrite through the public setters before Start; Start
        /// always replaces the null address with one from configuration.
        /// </summary>
        public SMTPServer(IEventParserFactory eventParserFactory, IEventDataLookupProcessor eventDataProcessor)
        {
            IPAddress = null;
            Port = 25;
            MaxSessions = 20;
            LogCommands = false;
            CommandIdleTimeOut = 60000;
            MaxMessageSize = 20000000;
            MaxRecipients = 100;

            this.eventParserFactory = eventParserFactory;
            this.eventDataProcessor = eventDataProcessor;
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Enabled must be set first. Each call builds a fresh session table. An address already in
        /// use becomes PortAlreadyInUseException; every other failure except out-of-memory is
        /// logged as a warning and rethrown to the caller.
        /// </summary>
        public void Start(bool IPv6)
        {

            if (Enabled == false)
                throw new InvalidOperationException("The SMTP service is not enable. Should not call start then");

            try
            {
                sessionTable = new Dictionary<string, SMTPSession>();

                // Create an instance of the SMTP TCP Listener.
                if (IPv6)
                    IPAddress = RecorderConfig.Instance.Main.IPv6Address;
                else
                    IPAddress = RecorderConfig.Instance.Main.IPv4Address;
                Logger.LogInfo("Starting SMTP server");
                Logger.LogInfo("  IP: {0}", IPAddress);
                Logger.LogInfo("  Port. {0}", Port);

                try
                {
                    this.tcpListener = new System.Net.Sockets.TcpListener(IPAddress, Port);
                    this.tcpListener.Start();
                }
                catch (SocketException ex)
                {
                    if(ex.SocketErrorCode == SocketError.AddressAlreadyInUse)
                    {
                        throw new DriverServices.PortAlreadyInUseException(Port);
                    }
                    throw;
                }
                Logger.LogInfo("Server is listening");

                // Create a thread to listen for connections.
                Thread mail = new Thread(new ThreadStart(this.Run));
                mail.Name = "SMTP Server";
                // Marked as background so this thread does not keep the process alive at shutdown.
                mail.IsBackground = true;
                mail.Start();

            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Failed to start server. Error: {0}", ex.Message);
                throw;
            }
        }


        /// <summary>
        /// Only stops the listener; it does not touch the session table or any session threads
        /// already running.
        /// </summary>
        public void Stop()
        {
            Logger.LogInfo("Stopping SMTP server");

            try
            {
                if (this.tcpListener != null)
                    this.tcpListener.Stop();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Failed to stop server. Error: {0}", ex.Message);
            }
        }
        #endregion


        #region Private methods
        private void Run()
        {
            try
            {
                Logger.LogInfo("Wait for incoming connections");
                while (true)
                {
                    // A new socket is accepted only while the table holds MaxSessions or fewer
                    // entries; otherwise the loop polls every 100 ms until a session leaves.
                    if (sessionTable.Count <= MaxSessions)
                    {
                        // Accept a new connection.
                        Logger.LogDebug("Calling AcceptSocket()");
                        Socket newSocket = this.tcpListener.AcceptSocket();
                        Logger.LogDebug("New connection accepted - starting new session");

                        // The session ID is the socket's hash code as an invariant-culture string.
                        // A duplicate ID makes Dictionary.Add in AddSession throw, which lands in
                        // the general catch below and ends this loop.
                        string sessionID = newSocket.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // The remote address is used only to name the session thread.
                        System.Net.IPAddress address = System.Net.IPAddress.Parse(((System.Net.IPEndPoint)newSocket.RemoteEndPoint).Address.ToString());

                        // Open a new session for this connection.
                        SMTPSession session = new SMTPSession(newSocket, this, sessionID);
                        AddSession(sessionID, session);

                        Thread smtp = new Thread(new ThreadStart(session.Run));
                        smtp.Name = "SMTP Session from " + address.ToString();
                        smtp.IsBackground = true;
                        smtp.Start();
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
                // We expect this when we stop the driver - Or in other words - It is normal.
                return;
            }
            catch (SocketException ex)
            {
                // Closing the listener makes the blocking accept fail with a SocketException. The
                // Interrupted code is treated as a normal stop and not logged; other codes are
                // logged before returning.
                if (ex.SocketErrorCode != SocketError.Interrupted)
                {
                    Logger.LogWarning("Server exception. Exception {0}; Message: {1}", ex.GetType().Name, ex.Message);
                }
                return;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogWarning("Server exception. Exception {0}; Message: {1}", ex.GetType().Name, ex.Message);
                return;
            }
            finally
            {
                // Runs on every exit, including the rethrown out-of-memory case.
                Logger.LogInfo("SMTP Server stopped");
            }
        }


        internal void AddSession(string sessionID, SMTPSession session)
        {
            lock (sessionTable)
            {
                sessionTable.Add(sessionID, session);
            }
            if (LogCommands)
                Logger.LogInfo("Session: {0} - Session added.", sessionID);
        }


        /// <summary>
        /// An unknown ID is logged as an error and ignored, so removing the same session twice
        /// leaves the table unchanged.
        /// </summary>
        internal void RemoveSession(string sessionID)
        {
            lock (sessionTable)
            {
                // Session must be registered
                if (sessionTable.ContainsKey(sessionID) == false)
                {
                    Logger.LogError("Session: {0} - Unable to remove session - Session is not registered.", sessionID);
                    return;
                }
                sessionTable.Remove(sessionID);
            }
            if (LogCommands)
                Logger.LogInfo("Session: {0} - Session removed.", sessionID);
        }
        #endregion


        #region Properties (public)
        /// <summary>
        /// Gets or sets a value indicating whether session commands will be logged using the Logger.
        /// </summary>
        /// <value><c>true</c> if command logging is enabled; otherwise, <c>false</c>.</value>
        public bool LogCommands { get; set; }

        /// <summary>
        /// Checked only by Start; changing it afterwards does not affect a running listener.
        /// </summary>
        public bool Enabled { get; set; }
        public System.Net.IPAddress IPAddress { get; set; }
        public int Port { get; set; }
        public int MaxSessions { get; set; }
        public int CommandIdleTimeOut { get; set; }
        public int MaxMessageSize { get; set; }
        public int MaxRecipients { get; set; }
        #endregion


        #region Properties
        /// <summary>
        /// Set once in the constructor and exposed read-only.
        /// </summary>
        public IEventParserFactory EventParserFactory
        {
            get { return eventParserFactory; }
        }


        public IEventDataLookupProcessor EventDataProcessor
        {
            get { return eventDataProcessor; }
        }
        #endregion
    }
}
