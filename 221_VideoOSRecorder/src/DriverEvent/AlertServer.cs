/*
 * Accepts raw TCP connections from devices and turns each one into a driver event. AlertServer
 * owns a TcpListener and one background thread that loops accepting sockets. Each socket is
 * wrapped in an AlertSession, which stays in a shared, locked session table until it raises
 * SessionFinished. Each AlertSession reads one burst of bytes on its own background thread, closes
 * the socket and finds the first GUID in the ASCII text. It asks the server's IEventParserFactory
 * for a TCP parser for that GUID, then passes the parsed source type, id and event name to the
 * server's IEventDataLookupProcessor. Start must come before Stop; Stop ends the loop by stopping
 * the listener and interrupting the thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.Common.Telemetry;
using VideoOS.IO.Drivers.Interop;

namespace VideoOS.Recorder.DriverEvent
{
    internal sealed class AlertServer : IAlertService, IDisposable
    {
        public bool Enabled
        {
            [DebuggerStepThrough]
            get
            {
                return enabled;
            }
            [DebuggerStepThrough]
            set
            {
                enabled = value;
            }
        }

        // Configuration params
        private int port = 5432;
        /// <summary>
        /// Listening port used by Start; a change takes effect only on the next Start, because the
        /// listener is built there.
        /// </summary>
        public int Port
        {
            [DebuggerStepThrough]
            get
            {
                return port;
            }
            [DebuggerStepThrough]
            set
            {
                port = value;
            }
        }

        /// <summary>
        /// The any-address, so by default the listener accepts on every local interface; like Port,
        /// it is read only when Start builds the listener.
        /// </summary>
        private IPAddress address = IPAddress.Parse("0.0.0.0");
        public IPAddress Address
        {
            [DebuggerStepThrough]
            get
            {
                return address;
            }
            [DebuggerStepThrough]
            set
            {
                address = value;
            }
        }

        /// <summary>
        /// Upper bound on sessions in the table at once; when it is reached, Run stops accepting
        /// and polls every 100 ms until a session finishes and unregisters.
        /// </summary>
        private int maxSessions = 20;
        public int MaxSessions
        {
            [DebuggerStepThrough]
            get
            {
                return maxSessions;
            }
            [DebuggerStepThrough]
            set
            {
                maxSessions = value;
            }
        }

        TcpListener tcpListener;

        Thread listenThread;

        /// <summary>
        /// Live sessions by their Id. Guarded by locking the dictionary itself, because it is
        /// changed from the listen thread (register) and from each session thread (unregister on
        /// finish).
        /// </summary>
        Dictionary<Guid, AlertSession> sessionTable;

        /// <summary>
        /// Also used by AlertSession, so all session log lines share this category.
        /// </summary>
        public static readonly ILogger Logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger("AlertServer");

        /// <summary>
        /// Volatile because Stop sets it on the caller's thread while Run reads it on the listen
        /// thread; it also decides whether an accept error is logged and retried or ends the loop.
        /// </summary>
        private volatile bool stopping = false;
        private bool enabled = false;

        private IEventParserFactory eventParserFactory;
        public IEventParserFactory EventParserFactory
        {
            [DebuggerStepThrough]
            get
            {
                return eventParserFactory;
            }
        }
        private IEventDataLookupProcessor eventDataProcessor;
        public IEventDataLookupProcessor EventDataProcessor
        {
            [DebuggerStepThrough]
            get
            {
                return eventDataProcessor;
            }
        }

        public AlertServer(IEventParserFactory eventParserFactory, IEventDataLookupProcessor eventDataProcessor)
        {
            this.eventParserFactory = eventParserFactory;
            this.eventDataProcessor = eventDataProcessor;
            sessionTable = new Dictionary<Guid, AlertSession>();
        }

        /// <summary>
        /// Binds the listener synchronously so a bind failure reaches the caller, then hands
        /// accepting to a background thread. Resets stopping so the server can be started again
        /// after Stop.
        /// </summary>
        public void Start()
        {
            stopping = false;

            Logger.LogInformation("Starting Alert server");
            Logger.LogInformation("  IP: {IP}", address);
            Logger.LogInformation("  Port. {Port}", port);

            try
            {
                tcpListener = new TcpListener(address, port);
                tcpListener.Start();
            }
            catch (SocketException sex)
            {
                // A busy port is reported as PortAlreadyInUseException carrying the configured
                // port; any other socket error is rethrown unchanged.
                if (sex.SocketErrorCode == SocketError.AddressAlreadyInUse)
                {
                    throw new VideoOS.Recorder.DriverEvent.DriverServices.PortAlreadyInUseException(Port);
                }
                throw;
            }

            Logger.LogInformation("Server is listening");
             
            listenThread = new Thread(new ThreadStart(Run));
            listenThread.Name = "Alert Server";
            // Background, so a running accept loop does not keep the process alive at shutdown.
            listenThread.IsBackground = true;
            listenThread.Start();

        }

        /// <summary>
        /// Stopping the listener makes a blocked AcceptSocket throw, and Interrupt wakes the thread
        /// if it is in the 100 ms throttle sleep; with the flag set, either path leaves Run's loop.
        /// Called before Start it only sets the flag, because both fields are null-checked.
        /// </summary>
        public void Stop()
        {
            Logger.LogInformation("Stopping Alert server");
            stopping = true;
            if (tcpListener != null)
                tcpListener.Stop();
            if (listenThread != null)
                listenThread.Interrupt();
        }

        /// <summary>
        /// Accept loop on the listen thread. While the session table is full it only sleeps;
        /// otherwise it blocks in AcceptSocket and starts a session for each connection.
        /// </summary>
        private void Run()
        {
            try
            {
                Logger.LogInformation("Wait for incoming connections");

                while (!stopping)
                {
                    if (IsMaxSessionsReached())
                    {
                        // Too many sessions in progress. We need to slow down while waiting...
                        Thread.Sleep(100);
                    }
                    else
                    {
                        Logger.LogDebug("Calling AcceptSocket()");
                        /* Get new connection and create alert session */
                        Socket clientSocket = null;
                        AlertSession session = null;
                        // Errors for one connection are logged and cleaned up below so the loop
                        // goes on. The handler's filter passes OutOfMemoryException, and every
                        // exception once stopping is set, to the outer handlers, which end the
                        // thread.
                        try
                        {
                            clientSocket = tcpListener.AcceptSocket();
                            Logger.LogDebug("New connection accepted - starting new session");
                            session = new AlertSession(clientSocket, this);
                            // Subscribe and register before Start. Start may raise SessionFinished
                            // at once on this thread (for a non-IP endpoint), and the handler's
                            // Remove must then find the entry, or it would stay in the table and
                            // count toward MaxSessions.
                            session.SessionFinished += new EventHandler<EventArgs>(Session_SessionFinished);
                            RegisterSession(session);
                            session.Start();
                        }
                        catch (Exception ex) when (!stopping && !(ex is OutOfMemoryException))
                        {
                            Logger.LogDebug("Server exception. Exception {Exception}; Message: {Message}", ex.GetType().Name, ex.Message);
                            // Undo whichever steps succeeded: the session may be registered even
                            // though Start threw, and the socket may exist without a session.
                            if (session != null)
                            {
                                UnregisterSession(session);
                            }
                            if (clientSocket != null)
                            {
                                clientSocket.Close();
                            }
                        }
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
                // ignore, only way to get out if the accept didn't fail on its own
            }
            catch (SocketException sex)
            {
                // Interrupted is the expected result of Stop closing the listener during
                // AcceptSocket, so only other socket errors are logged.
                if (sex.SocketErrorCode != SocketError.Interrupted)
                {
                    Logger.LogDebug("Server exception. Exception {Exception}; Message: {Message}", sex.GetType().Name, sex.Message);
                }
                // ignore, only way to get out if the accept didn't fail on its own
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogDebug("Server exception. Exception {Exception}; Message: {Message}", ex.GetType().Name, ex.Message);
            }
            finally
            {
                Logger.LogInformation("Alert Server stopped");
            }
        }

        /// <summary>
        /// Raised on the session's worker thread, or on the listen thread when Start finishes
        /// early, which is why the table methods lock.
        /// </summary>
        private void Session_SessionFinished(object sender, EventArgs e)
        {
            UnregisterSession((AlertSession)sender);
        }

        private void RegisterSession(AlertSession session)
        {
            lock (sessionTable)
            {
                sessionTable.Add(session.Id, session);
            }
        }

        /// <summary>
        /// Returns false when the Id is not in the table; Dictionary.Remove does not throw on a
        /// missing key, so a repeated call only returns false.
        /// </summary>
        private bool UnregisterSession(AlertSession session)
        {
            lock (sessionTable)
            {
                return sessionTable.Remove(session.Id);
            }
        }

        /// <summary>
        /// Compares with &gt;=, so with MaxSessions 20 the loop stops accepting once the 20th
        /// session is registered. A value of 0 or less means no connection is ever accepted.
        /// </summary>
        private bool IsMaxSessionsReached()
        {
            lock (sessionTable)
            {
                return sessionTable.Count >= maxSessions;
            }
        }

        /// <summary>
        /// Always ends by running Stop; the listener is stopped before that only when stopping is
        /// not yet set and a connection is pending.
        /// </summary>
        public void Dispose()
        {
            if (tcpListener != null)
            {
                Thread.CurrentThread.Join(1000);
                if (!stopping && tcpListener.Pending())
                {
                    tcpListener.Stop();
                }
            }
                        
            Stop();
        }

    }

    /// <summary>
    /// Handles one inbound connection: one read burst, one parse, at most one event. It owns the
    /// socket from the moment the server creates it, and raising SessionFinished is how the server
    /// frees its slot.
    /// </summary>
    internal sealed class AlertSession
    {
        private Guid id;
        public Guid Id
        {
            [DebuggerStepThrough]
            get
            {
                return id;
            }
        }
        /// <summary>
        /// Handled by AlertServer to remove the session from its table. Raised either by Start when
        /// the endpoint is not IP, or by the worker thread's finally block.
        /// </summary>
        public event EventHandler<EventArgs> SessionFinished;

        private void OnSessionFinished(EventArgs e)
        {
            if (SessionFinished != null)
            {
                SessionFinished(this, e);
            }
        }

        Socket clientSocket;
        public Socket ClientSocket
        {
            get {return clientSocket;}
        }

        /// <summary>
        /// Created by LookupEventParser from the first GUID found in the data; closed, disposed and
        /// cleared by CleanupDriverEventHandler after the parse attempt.
        /// </summary>
        private IDriverEventParser eventParser;

        AlertServer service;

        Thread thread;

        public AlertSession(Socket clientSocket, AlertServer service)
        {
            id = Guid.NewGuid();
            this.clientSocket = clientSocket;
            this.service = service;
        }

        /// <summary>
        /// Rejects non-IP endpoints by closing the socket and finishing at once; otherwise starts a
        /// background worker named after the client address and port.
        /// </summary>
        public void Start()
        {
            AlertServer.Logger.LogDebug("Session: {Session} - Starting  session.", id);
            IPEndPoint remote = clientSocket.RemoteEndPoint as IPEndPoint;
            if (remote == null)
            {
                // Must be IP!
                try
                {
                    clientSocket.Close();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch{}
                OnSessionFinished(new EventArgs());
                return;
            }
            // The endpoint log line is built only when debug logging is on, which avoids the
            // LocalEndPoint lookup otherwise.
            if (AlertServer.Logger.IsEnabled(LogLevel.Debug))
            {
                IPEndPoint local = clientSocket.LocalEndPoint as IPEndPoint;
                if (local != null)
                {
                    AlertServer.Logger.LogDebug("Session: {Session} - Client connected. Client IP:{ClientIP}; Client Port: {ClientPort}; Server IP:{ServerIP}; Server Port: {ServerPort}", id, remote.Address, remote.Port, local.Address, local.Port);
                }
            }

            thread = new Thread(new ThreadStart(ThreadEntry));
            thread.IsBackground = true;
            thread.Name = string.Format(CultureInfo.InvariantCulture, "Alert Session from {0}:{1}", remote.Address, remote.Port);
            thread.Start();
        }

        /// <summary>
        /// Worker: reads, closes the socket, then parses. Every failure except OutOfMemoryException
        /// is logged rather than thrown, and the outer finally raises SessionFinished in all cases.
        /// </summary>
        private void ThreadEntry()
        {
            try
            {
                using (NetworkStream networkStream = new NetworkStream(clientSocket, FileAccess.Read))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        try
                        {
                            byte[] readBuffer;
                            int numberOfBytesRead;

                            readBuffer = new byte[1024];

                            // Reads 1 KB chunks until the peer closes (Read returns 0) or no more
                            // bytes are buffered at that moment. A message is therefore whatever
                            // arrives in one burst, and data arriving after a gap is outside it.
                            do
                            {
                                numberOfBytesRead = networkStream.Read(readBuffer, 0, readBuffer.Length);
                                if (numberOfBytesRead == 0)
                                {
                                    break;
                                }
                                memoryStream.Write(readBuffer, 0, numberOfBytesRead);
                            }
                            while (networkStream.DataAvailable);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            AlertServer.Logger.LogDebug("Session: {Session} - Failed to read from the FTP control stream. Exception: {Exception}; Message: {Message}", id, ex.GetType().Name, ex.Message);
                        }
                        // The socket is closed before parsing, whether or not the read failed, so
                        // the client is released without waiting for the parser; bytes already
                        // copied to memoryStream are still processed.
                        try
                        {
                            AlertServer.Logger.LogDebug("Session: {Session} - Closing connection", id);
                            ClientSocket.Close();
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch { }
                        // A connection that sent nothing, or whose first read failed, ends here
                        // without a parse.
                        if (memoryStream.Length <= 0)
                        {
                            AlertServer.Logger.LogDebug("Session: {Session} - No data received", id);
                            return;
                        }

                        byte[] data = memoryStream.ToArray();
                        try
                        {
                            try
                            {
                                // The ASCII text is used only to find the driver GUID and for
                                // logging; the parser itself receives the raw bytes.
                                string dataAsAsciiString = System.Text.Encoding.ASCII.GetString(data, 0, data.Length);
                                if (AlertServer.Logger.IsEnabled(LogLevel.Debug))
                                {
                                    AlertServer.Logger.LogDebug("Session: {Session} - Received alert. Data: {Data}", id,
                                        dataAsAsciiString.Replace("\r", "\\r").Replace("\n", "\\n"));
                                }
                                // False when no GUID appears or no TCP parser is registered for
                                // it; the data is then dropped without an error log.
                                if (LookupEventParser(dataAsAsciiString))
                                {
                                    if (AlertServer.Logger.IsEnabled(LogLevel.Debug))
                                    {
                                        AlertServer.Logger.LogDebug("Session: {Session} - Parsing data: {Data}", id,
                                            dataAsAsciiString.Replace("\r", "\\r").Replace("\n", "\\n"));
                                    }
                                    bool parseResult = false;
                                    string xmlResult;
                                    try
                                    {
                                        // Produces xmlResult, which ParseEventResult splits into
                                        // name, status and report. Only the name is used further:
                                        // the event source is read from it, and it is handed on
                                        // unchanged as the event fragment.
                                        parseResult = eventParser.ParseData(data, out xmlResult);
                                    }
                                    catch (ParseException paresex)
                                    {
                                        AlertServer.Logger.LogError("Session: {Session} - Failed to parse data. Message: {Message}; Result {Result}; Xml: {Xml}",
                                            id, paresex.Message, paresex.ParseResult, paresex.DetailInformation);
                                        // Returning here still runs the finally below, so the
                                        // parser is cleaned up.
                                        return;
                                    }
                                    if (!parseResult)
                                    {
                                        AlertServer.Logger.LogError("Session: {Session} - Failed to parse event data: {Data}", id, dataAsAsciiString);
                                    }
                                    else
                                    {
                                        string eventSourceXml;
                                        string sourceEventId;
                                        string sourceType;

                                        string eventResultName;
                                        string eventResultStatus;
                                        string eventResultReport;
                                        if (eventParser.ParseEventResult(xmlResult, out eventResultName, out eventResultStatus, out eventResultReport))
                                        {
                                            if (!string.IsNullOrEmpty(eventResultName))
                                            {
                                                if (!eventParser.ParseEventXmlFragmentInformation(eventResultName, out sourceType, out sourceEventId, out eventSourceXml))
                                                {
                                                    AlertServer.Logger.LogError("Session: {Session} - The source of the event could not be parsed from the received event xml. Xml:\n{Xml}",
                                                        id, xmlResult);
                                                }
                                                else
                                                {
                                                    service.EventDataProcessor.ProcessEventData(sourceType, sourceEventId, eventResultName);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (OutOfMemoryException)
                            {
                                throw;
                            }
                            catch (Exception ex)
                            {
                                AlertServer.Logger.LogError("Session: {Session} - Error occurred during event parsing. Exception: {Exception}", id, ex);
                            }
                            finally
                            {
                                // Runs after success or any failure, including the exception
                                // LookupEventParser throws when Open fails, so a created parser is
                                // closed if open and then disposed.
                                CleanupDriverEventHandler();
                            }
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            AlertServer.Logger.LogDebug("Session: {Session} - Receive failed. Exception: {Exception}; Message: {Message}", id, ex.GetType().Name, ex.Message);
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                AlertServer.Logger.LogDebug("Session: {Session} - Failed to retrieve status report from client. Exception: {Exception}; Message: {Message}", id, ex.GetType().Name, ex.Message);
            }
            finally
            {
                 OnSessionFinished(new EventArgs());
            }
        }

        /// <summary>
        /// Returns whether an opened parser exists for this message. The first GUID in the text,
        /// matched case-insensitively in 8-4-4-4-12 hex form, selects the driver. A parser that is
        /// found but cannot be opened throws ParserApplicationException, which ThreadEntry logs as
        /// an error. If eventParser is already set, its IsOpen is returned without searching.
        /// </summary>
        private bool LookupEventParser(string message)
        {
            if (eventParser != null)
            {
                return eventParser.IsOpen;
            }
            Match match = System.Text.RegularExpressions.Regex.Match(message, @"(?<GUID>[A-F0-9]{8}-[A-F0-9]{4}-[A-F0-9]{4}-[A-F0-9]{4}-[A-F0-9]{12})",
                RegexOptions.IgnoreCase);
            if (match.Success)
            {
                Guid guid = new Guid(match.Groups["GUID"].Value);
                AlertServer.Logger.LogDebug("Session: {Session} - Possible event parser driver id found. id: {Id}", id, guid);

                eventParser = service.EventParserFactory.CreateTcpParser(guid);
                if (eventParser == null)
                {
                    AlertServer.Logger.LogDebug("Session: {Session} - No event parser for the given id.", id);
                    return false;
                }
                AlertServer.Logger.LogDebug("Session: {Session} - Event parser found.", id);
                if (!eventParser.Open())
                {
                    throw new ParserApplicationException("Unable to open parser for the received tcp data");
                }
                AlertServer.Logger.LogDebug("Session: {Session} - Event parser opened.", id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes the parser only if it is still open, then disposes it and clears the field, so a
        /// later call does nothing.
        /// </summary>
        private void CleanupDriverEventHandler()
        {
            AlertServer.Logger.LogDebug("Session: {Session} - Closing event parser.", id);
            if (eventParser != null)
            {
                if (eventParser.IsOpen)
                {
                    eventParser.Close();
                }
                ((IDisposable)eventParser).Dispose();
                eventParser = null;
            }
        }
    }
}
