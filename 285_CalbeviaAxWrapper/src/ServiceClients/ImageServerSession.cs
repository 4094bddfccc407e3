/*
 * Maintains one TCP connection to an image server recorder and runs a request/response exchange
 * over it for one device at a time. Public methods take the object monitor and then the clientLock
 * write lock, build a method call and write it asynchronously. Each completed write starts one
 * background read that collects bytes up to an end-of-message marker and classifies them as an
 * image, XML or HTTP response. XML responses are dispatched by root element and method name to
 * handlers that update Mode, IsDeviceConnected and ServerCapabilities and raise events. A
 * ServerCommandSession supplies the login state and token, and its TokenUpdated event refreshes
 * the device connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;
using MethodCall = Calbevia.AxWrapper.ImageServer.MethodCall;
using NativeMethods = Calbevia.AxWrapper.Interop.NativeMethods;
using MethodResponse = Calbevia.AxWrapper.ImageServer.MethodResponse;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using Calbevia.AxWrapper.Extensions;
using Calbevia.AxWrapper.ImageServer;
using Calbevia.AxWrapper.Models;

namespace Calbevia.AxWrapper.ServiceClients
{
    /// <summary>
    /// Methods suffixed Unsafe expect the caller to hold the clientLock write lock, and their
    /// locking wrappers take it through InvokeWithWriteLock. Every public entry point that takes
    /// both locks takes lock(this) first and the write lock second, and new code must keep that
    /// order.
    /// </summary>
    internal class ImageServerSession : CalbeviaServiceSession
    {
        #region Fields

        private const string CLASS_LOGPREFIX = "[ImageServerSession] ";

        /// <summary>
        /// Sets the initial ReceiveBufferSize (64 KiB) and caps the chunk size that ReadContent
        /// allocates for image content.
        /// </summary>
        private const int DefaultReceiveBufferSize = 65536;

        /// <summary>
        /// Default ports per server type, returned by the GetDefault...Port switches near the end
        /// of the class for the Corporate and Enterprise server types.
        /// </summary>
        public const int DefaultPort_ImageServer_Corporate = 7563;

        public const int DefaultPort_ImageServer_Enterprise = 80;

        public const int DefaultPort_Recording_Corporate = 7563;

        public const int DefaultPort_Recording_Enterprise = 80;

        public const int DefaultPort_SystemInfo_Corporate = 80;

        public const int DefaultPort_SystemInfo_Enterprise = 80;

        /// <summary>
        /// Joined onto the system-info URL by GetSystemInfoServicePath; the Corporate path has an
        /// extra leading segment that the Enterprise path lacks.
        /// </summary>
        public const string SystemInfoPath_Corporate = "/RCServer/systeminfo.xml";

        public const string SystemInfoPath_Enterprise = "/systeminfo.xml";

        /// <summary>
        /// Owns the BackgroundWorker, so disposing the container disposes the worker with it.
        /// </summary>
        private IContainer components;

        private Thread mainThread;

        private BackgroundWorker worker;

        private ServerCommandSession serverCommandSession;

        /// <summary>
        /// Guards clientSocket, clientStream, requestCount and the recorder and device state that
        /// the Unsafe methods change. It is built with the default no-recursion policy, so every
        /// entry point checks IsWriteLockHeld and enters only if the lock isn't already held,
        /// instead of entering twice.
        /// </summary>
        private ReaderWriterLockSlim clientLock;

        private Socket clientSocket;

        /// <summary>
        /// Wraps clientSocket without owning it, so the stream and the socket are disposed
        /// separately, stream first.
        /// </summary>
        private NetworkStream clientStream;

        /// <summary>
        /// Next request id to hand out: -1 while no recorder socket exists, and reset to 0 on each
        /// new recorder connection.
        /// </summary>
        private int requestCount;

        #endregion

        #region Constructors

        protected ImageServerSession()
        {
            // All state is set up here, so the public constructor only has to attach the command
            // session afterwards.
            this.Initialize();
        }

        public ImageServerSession(ServerCommandSession session)
            : this()
        {
            // Going through the property subscribes this session to the command session's login
            // and token events.
            this.ServerCommandSession = session;
        }

        #endregion

        #region Initialization

        private void Initialize()
        {
            if (Log.Verbose)
                this.LogThreadCall("[ImageServerSession] Initialize: Initializing on thread: ");

            this.components = new Container();
            this.mainThread = Thread.CurrentThread;
            this.clientLock = new ReaderWriterLockSlim();
            // -1 makes GetNextRequestIdUnsafe return -1 until a recorder connection resets the
            // counter.
            this.requestCount = -1;
            this.ClientConnectionState = ConnectionState.Initial;
            this.Mode = SessionMode.None;
            this.ReceiveBufferSize = DefaultReceiveBufferSize;
            // The field is still null, so this assignment through the property returns early and
            // attaches no handlers.
            this.ServerCommandSession = null;
            this.IsDeviceConnected = false;
            this.ServerCapabilities = null;

            // The worker is registered in components so that Dispose(bool) disposes it together
            // with the container.
            this.worker = new BackgroundWorker();
            this.components.Add(this.worker);
            this.worker.DoWork += this.BackgroundWorker_DoWork;
            this.worker.ProgressChanged += this.BackgroundWorker_ProgressChanged;
            this.worker.RunWorkerCompleted += this.BackgroundWorker_RunWorkerCompleted;
        }

        #endregion

        #region Destruction

        protected override void Dispose(bool disposing)
        {
            if (this.IsDisposed)
                return;

            if (disposing)
            {
                // Close runs first. It disconnects the recorder under the write lock and leaves
                // the stream and socket fields null, so the two Dispose calls below normally only
                // mark ClientConnectionState as Disposed.
                this.Close();
                // Handlers are detached before disposal, so the command session's events no longer
                // reach this object.
                this.Dispose(ref this.serverCommandSession);
                this.Dispose(ref this.clientStream);
                this.Dispose(ref this.clientSocket);

                if (this.components != null)
                    this.components.LoggedSafeDispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Properties
        public ConnectionState ClientConnectionState { get; protected set; }

        public SessionMode Mode { get; protected set; }

        /// <summary>
        /// Read again for every response buffer, so a change applies to the next read. The socket
        /// receive buffer only picks up the new value on the next recorder connection.
        /// </summary>
        public int ReceiveBufferSize { get; set; }

        public RecorderInfo RecorderInfo { get; protected set; }

        public DeviceInfo DeviceInfo { get; protected set; }

        public bool IsDeviceConnected { get; protected set; }

        public ServerCapabilities ServerCapabilities { get; protected set; }

        public override ServerInfo ServerInfo
        {
            // Taken from the attached command session, so it is null while none is attached.
            get { return this.serverCommandSession != null ? this.serverCommandSession.ServerInfo : null; }
            protected set { throw new NotImplementedException(); }
        }

        public ServerCommandSession ServerCommandSession
        {
            get { lock (this) return this.serverCommandSession; }
            set
            {
                lock (this)
                {
                    // Assigning the current session again, or null when none is set, returns
                    // without detaching anything.
                    if (this.serverCommandSession == null && value == null || ReferenceEquals(this.serverCommandSession, value))
                        return;

                    // Handlers move from the old session to the new one under lock(this), so at
                    // most one command session delivers events here. The old session is neither
                    // closed nor disposed.
                    this.Detach(ref this.serverCommandSession);
                    this.serverCommandSession = value;
                    this.Attach(ref this.serverCommandSession);
                }
            }
        }

        internal Encoding Encoding
        {
            get
            {
                // Until a recorder is connected, IsEnterprise is false and message headers are
                // decoded with the Corporate encoding.
                return this.IsEnterprise
                    ? Defaults.EnterpriseEncoding
                    : Defaults.CorporateEncoding;
            }
        }

        public bool IsClientConnected
        {
            // Relies on the enum's numeric order: Connected (3) and UpdatingConnection (4) count
            // as connected, while Created (1), Connecting (2) and every negative teardown state do
            // not.
            get { return this.IsSocketConnected && this.ClientConnectionState >= ConnectionState.Connected; }
        }

        protected bool IsSocketConnected
        {
            // Socket.Connected reflects the outcome of the last operation, so a peer that dropped
            // silently still reads as connected until an I/O call fails.
            get { return this.clientSocket != null && this.clientSocket.Connected; }
        }

        public bool IsEnterprise
        {
            get { return this.RecorderInfo != null && this.RecorderInfo.IsEnterprise; }
        }

        public bool IsLoggedIn
        {
            get
            {
                // Read reference once.
                var s = this.ServerCommandSession;
                // The getter locks on every read, so the local copy avoids a second lock and a
                // session swap between the null check and the use.
                return s != null && s.IsLoggedIn;
            }
        }

        public string Token
        {
            get
            {
                // Read reference once.
                var s = this.ServerCommandSession;
                return s != null ? s.Token : null;
            }
        }

        public bool RecorderSupportsConnectUpdate
        {
            get
            {
                // Enterprise recorders never take the ConnectUpdate path; ConnectUpdateUnsafe
                // falls back to a full connect call for them, which resends Basic credentials.
                if (this.IsEnterprise)
                    return false;

                // Read reference once.
                var capabilities = this.ServerCapabilities;
                // Capabilities come from the last successful connect response and are cleared on
                // device disconnect, so before a connect this returns false.
                return capabilities != null && capabilities.ConnectUpdate == true;
            }
        }
        #endregion

        #region Events

        public event EventHandler TokenUpdated;

        public event EventHandler RecorderConnected;

        public event EventHandler DeviceConnecting;

        public event EventHandler<TaskCompletedEventArgs> DeviceConnectResponse;

        public event EventHandler<TaskCompletedEventArgs> LiveModeResponse;

        public event EventHandler<TaskCompletedEventArgs> PlaybackModeResponse;

        #endregion

        #region Support Methods

        /// <summary>
        /// Logs the managed and native ids of the calling thread, each in decimal and hex (12
        /// prints as "12 (0xc)"), plus its name and pool flags. This shows which thread runs each
        /// async callback.
        /// </summary>
        private void LogThreadCall(string message)
        {
            var thread = Thread.CurrentThread;
            var nativeThreadId = NativeMethods.GetCurrentThreadId();

            Log.WriteLine(
                "{0}[ManagedThreadId={1} (0x{1:x}), NativeThreadId={2} (0x{2:x}), Name={3}, IsBackground={4}, IsThreadPoolThread={5}]",
                message,
                thread.ManagedThreadId,
                nativeThreadId,
                thread.Name.ToJsonString(),
                thread.IsBackground,
                thread.IsThreadPoolThread);
        }

        /// <summary>
        /// Subscribes to the session's login and token events; the ref parameter is only read,
        /// never reassigned.
        /// </summary>
        private void Attach(ref ServerCommandSession session)
        {
            if (session == null)
                return;

            session.LoginCompleted += this.ServerCommandSession_LoginCompleted;
            session.TokenRenewing += this.ServerCommandSession_TokenRenewing;
            session.TokenUpdated += this.ServerCommandSession_TokenUpdated;
        }

        /// <summary>
        /// Must remove exactly the handlers that Attach adds, so the two lists have to change
        /// together.
        /// </summary>
        private void Detach(ref ServerCommandSession session)
        {
            if (session == null)
                return;

            session.LoginCompleted -= this.ServerCommandSession_LoginCompleted;
            session.TokenRenewing -= this.ServerCommandSession_TokenRenewing;
            session.TokenUpdated -= this.ServerCommandSession_TokenUpdated;
        }

        /// <summary>
        /// Closes the command session but keeps the reference and its event subscriptions, so its
        /// events still reach this object.
        /// </summary>
        private void CloseUnsafe(ref ServerCommandSession session)
        {
            if (session != null)
                session.Close();
        }

        /// <summary>
        /// Detaches before disposing; the field itself is left pointing at the disposed session.
        /// </summary>
        private void Dispose(ref ServerCommandSession session)
        {
            if (session != null)
            {
                this.Detach(ref session);
                session.LoggedSafeDispose();
            }
        }

        /// <summary>
        /// Reuses the existing connection only when the same RecorderInfo instance is passed and
        /// its socket still reports connected. An equal but different instance always reconnects.
        /// </summary>
        private void ConnectRecorderUnsafe(RecorderInfo recorderInfo)
        {
            if (ReferenceEquals(this.RecorderInfo, recorderInfo) && this.IsSocketConnected)
                return;

            // Tearing down first also clears the device, the request counter and the old stream,
            // so no state from the previous recorder survives.
            this.DisconnectRecorderUnsafe();
            this.RecorderInfo = recorderInfo;
            this.clientSocket = this.CreateClientSocket(recorderInfo);
            this.clientStream = this.CreateClientStream(this.clientSocket);
            this.requestCount = 0;
            // The state is Created rather than Connected, so IsClientConnected stays false until
            // the recorder answers the connect call.
            this.ClientConnectionState = ConnectionState.Created;

            // Fires while the caller holds both lock(this) and the write lock, so handlers run
            // inside both.
            this.OnRecorderConnected();
        }

        /// <summary>
        /// Replaces the device unconditionally and sends a connect call. The outcome arrives later
        /// through DeviceConnectResponse, raised from the read thread.
        /// </summary>
        private void ConnectDeviceUnsafe(DeviceInfo deviceInfo)
        {
            this.DisconnectDeviceUnsafe();
            this.DeviceInfo = deviceInfo;

            // DeviceInfo is already set when DeviceConnecting fires, so handlers see the device
            // being connected.
            this.OnDeviceConnecting();

            // NOTE: Camera and Microphone may be in different recorders.
            this.SendConnectCallUnsafe();
        }

        private Socket CreateClientSocket(RecorderInfo recorderInfo)
        {
            if (Log.Verbose)
            {
                Log.WriteJsonLine(
                    CLASS_LOGPREFIX + "Creating message socket: ",
                    new Dictionary<string, object>
                    {
                        { "HostName", recorderInfo.HostName },
                        { "Port", recorderInfo.Port }
                    });
            }

            // Requests ReceiveBufferSize as the socket's receive buffer and prefers IPv6 addresses
            // by default.
            var connectInfo = new SocketConnectInfo
                {
                    HostName = recorderInfo.HostName,
                    Port = recorderInfo.Port,
                    AddressFamilies = SocketConnectInfo.PreferIPv6,
                    SocketType = SocketType.Stream,
                    ProtocolType = ProtocolType.Tcp,
                    ReceiveBufferSize = this.ReceiveBufferSize
                };

            // Enterprise recorders resolve with IPv4 preferred instead.
            if (recorderInfo.IsEnterprise)
                connectInfo.AddressFamilies = SocketConnectInfo.PreferIPv4;

            return SocketHelper.CreateConnection(connectInfo);
        }

        private NetworkStream CreateClientStream(Socket socket)
        {
            // Passing false leaves the socket open when the stream is disposed, which is why
            // DisconnectRecorderUnsafe disposes both.
            return new NetworkStream(socket, false);
        }

        /// <summary>
        /// Works with nothing connected because the Dispose helpers skip null fields. The socket
        /// helper still sets ClientConnectionState to Disposed in that case.
        /// </summary>
        private void DisconnectRecorderUnsafe()
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "DisconnectRecorderUnsafe called.");

            this.Dispose(ref this.clientStream);
            this.Dispose(ref this.clientSocket);
            this.RecorderInfo = null;
            // -1 stops GetNextRequestIdUnsafe from handing out ids until the next connection.
            this.requestCount = -1;
            this.DisconnectDeviceUnsafe();
        }

        /// <summary>
        /// Clears only device-level state. The recorder socket stays open, so another device on the
        /// same RecorderInfo instance can connect without a new socket.
        /// </summary>
        private void DisconnectDeviceUnsafe()
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "DisconnectDeviceUnsafe called.");

            this.IsDeviceConnected = false;
            this.Mode = SessionMode.None;
            this.ServerCapabilities = null;
            this.DeviceInfo = null;
        }

        /// <summary>
        /// The state change depends on identity with clientSocket. It also runs when both are null,
        /// marking the session Disposed even if no socket was ever created.
        /// </summary>
        private void Dispose(ref Socket socket)
        {
            if (ReferenceEquals(socket, this.clientSocket))
            {
                this.ClientConnectionState = ConnectionState.Disposed;
                this.Mode = SessionMode.None;
            }

            if (socket == null)
                return;

            socket.LoggedSafeDispose();
            // Clears the caller's field through ref, so IsSocketConnected reads false afterwards.
            socket = null;
        }

        private void Dispose(ref NetworkStream stream)
        {
            if (stream == null)
                return;

            stream.LoggedSafeDispose();
            stream = null;
        }

        /// <summary>
        /// Runs the action inline when this thread already holds the write lock, because the lock
        /// doesn't allow recursive entry. Otherwise it enters the lock and always exits it in
        /// finally, even when the action throws.
        /// </summary>
        private void InvokeWithWriteLock(ReaderWriterLockSlim rwLock, Action action)
        {
            // Do not assume lock magically exists.
            if (rwLock.IsWriteLockHeld)
            {
                action();
                return;
            }

            rwLock.EnterWriteLock();

            try
            {
                action();
            }
            finally
            {
                rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Same pattern as above, passing one argument through to the action.
        /// </summary>
        private void InvokeWithWriteLock<T>(ReaderWriterLockSlim rwLock, Action<T> action, T arg)
        {
            // Do not assume lock magically exists.
            if (rwLock.IsWriteLockHeld)
            {
                action(arg);
                return;
            }

            rwLock.EnterWriteLock();

            try
            {
                action(arg);
            }
            finally
            {
                rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Same pattern, returning the function's result.
        /// </summary>
        private TResult InvokeWithWriteLock<TResult>(ReaderWriterLockSlim rwLock, Func<TResult> func)
        {
            // Do not assume lock magically exists.
            if (rwLock.IsWriteLockHeld)
                return func();

            rwLock.EnterWriteLock();

            try
            {
                return func();
            }
            finally
            {
                rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Same pattern, passing one argument and returning the result.
        /// </summary>
        private TResult InvokeWithWriteLock<T, TResult>(ReaderWriterLockSlim rwLock, Func<T, TResult> func, T arg)
        {
            // Do not assume lock magically exists.
            if (rwLock.IsWriteLockHeld)
                return func(arg);

            rwLock.EnterWriteLock();

            try
            {
                return func(arg);
            }
            finally
            {
                rwLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Checks run in order: device, recorder, matching recorder id, then open socket. Each
        /// failure throws InvalidOperationException before anything is written.
        /// </summary>
        private int SendConnectCallUnsafe()
        {
            var deviceInfo = this.DeviceInfo;
            if (deviceInfo == null)
                throw new InvalidOperationException("deviceInfo");

            // Recorder may change.
            var recorderInfo = this.RecorderInfo;
            if (recorderInfo == null)
                throw new InvalidOperationException("Cannot connect to device without a recorder.");

            if (recorderInfo.Id != deviceInfo.RecorderId)
                throw new InvalidOperationException("Device is on a different recorder.");

            if (!this.IsSocketConnected)
                throw new InvalidOperationException("Cannot connect to device without a recorder connection.");

            var deviceId = deviceInfo.Id.ToString();

            // The current command-session token goes into the call, so a renewed token takes
            // effect on this socket only through a new connect or connect-update call.
            var call = new ConnectCall
                {
                    CameraId = deviceId,
                    AlwaysStandardJpeg = false, // Camera only
                    ConnectParam = new ConnectParam { Id = deviceId, ConnectionToken = this.Token },
                    ClientCapabilities = new ClientCapabilities
                        {
                            PrivacyMask = true,
                            MultipartData = true
                        }
                };

            // NOTE: ConnectUpdate is not applicable to Enterprise.
            // Enterprise needs the username/password to be resent.
            if (recorderInfo.IsEnterprise)
            {
                // Only Basic authentication copies the recorder's username and password into the
                // call; other modes send just the token.
                var authenticationMode = recorderInfo.AuthenticationMode;
                if (authenticationMode == AuthenticationMode.Basic)
                {
                    call.Username = recorderInfo.Username;
                    call.Password = recorderInfo.Password;
                }
            }

            // Mode and state change only after the write has started, so if sending throws they
            // keep their previous values.
            var requestId = this.SendMethodCallUnsafe(call);
            this.Mode = SessionMode.None;
            this.ClientConnectionState = ConnectionState.Connecting;
            return requestId;
        }

        /// <summary>
        /// Assumes DeviceInfo is set. ConnectUpdateUnsafe calls this only while IsDeviceConnected
        /// is true, and DisconnectDeviceUnsafe clears that flag together with DeviceInfo.
        /// </summary>
        private int SendConnectUpdateCallUnsafe()
        {
            var deviceId = this.DeviceInfo.Id.ToString();

            var call = new ConnectUpdateCall
                {
                    ConnectParam = new ConnectParam
                        {
                            Id = deviceId,
                            ConnectionToken = this.Token
                        }
                };

            var requestId = this.SendMethodCallUnsafe(call);
            // UpdatingConnection (4) still counts as connected, so IsClientConnected stays true
            // while the update is pending.
            this.ClientConnectionState = ConnectionState.UpdatingConnection;
            return requestId;
        }

        private int SendMethodCall(MethodCall call)
        {
            // Locking wrapper used by GoTo, StartLiveMode and Stop.
            return this.InvokeWithWriteLock(this.clientLock, this.SendMethodCallUnsafe, call);
        }

        /// <summary>
        /// Returns the id assigned in BeginSendMethodCallUnsafe. The write itself may still be in
        /// flight and completes in EndSendMethodCall.
        /// </summary>
        private int SendMethodCallUnsafe(MethodCall call)
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "SendMethodCallUnsafe: Called: [MethodCall={0}]", call != null ? call.GetType().Name : null);

            // The user state string ends up in the log lines of the completion and read steps.
            this.BeginSendMethodCallUnsafe(call, this.EndSendMethodCall, "SendMethodCallUnsafe");
            return call.RequestId;
        }

        /// <summary>
        /// Throws InvalidOperationException unless the caller holds the write lock, so id
        /// assignment, message build and BeginWrite form one step relative to other senders.
        /// </summary>
        private IAsyncResult BeginSendMethodCallUnsafe(MethodCall call, AsyncCallback callback, object userState)
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "BeginSendMethodCallUnsafe: Called: [MethodCall={0}, Callback={1}, UserState={2}]", call != null ? call.GetType().Name : null, callback, userState);

            if (call == null)
                throw new ArgumentNullException("call");

            if (this.RecorderInfo == null)
                throw new InvalidOperationException("RecorderInfo isn't set.");

            if (!this.clientLock.IsWriteLockHeld)
                throw new InvalidOperationException("Client socket lock isn't held.");

            try
            {
                XmlWriterSettings settings;

                // Enterprise and Corporate recorders get different XML writer settings, and
                // BuildMessage receives the same flag.
                if (this.IsEnterprise)
                    settings = Defaults.BuildEnterpriseXmlWriterSettings();
                else
                    settings = Defaults.BuildCorporateXmlWriterSettings();

                // The id is assigned before the message is built so that it is serialized into the
                // request. After a fresh connection, the connect call gets 0 and the next call
                // gets 1.
                call.RequestId = this.GetNextRequestIdUnsafe();
                var buffer = call.BuildMessage(settings, this.IsEnterprise);

                if (this.clientSocket == null)
                    throw new InvalidOperationException("ImageServer client socket isn't set.");

                if (this.clientStream == null)
                    throw new InvalidOperationException("ImageServer client stream isn't set.");

                // CallArgs records the exact stream written to, which lets the completion detect a
                // reconnect that replaced it.
                var args = new CallArgs
                    {
                        Socket = this.clientSocket,
                        Stream = this.clientStream,
                        Request = call,
                        UserState = userState
                    };

                // The callback may run on another thread, so EndSendMethodCall takes the write
                // lock itself rather than relying on the lock held here.
                return this.clientStream.BeginWrite(buffer, 0, buffer.Length, callback, args);
            }
            catch (Exception exception)
            {
                Log.WriteLine(CLASS_LOGPREFIX + "BeginSendMethodCallUnsafe: Exception: {0}", exception);
                throw;
            }
        }

        /// <summary>
        /// Finishes the write under the write lock, then starts exactly one response read for the
        /// request. A failure in either step is logged and rethrown on the completion thread.
        /// </summary>
        private void EndSendMethodCall(IAsyncResult asyncResult)
        {
            CallArgs args = null;
            object userState = null;

            if (Log.Verbose)
                this.LogThreadCall(CLASS_LOGPREFIX + "EndSendMethodCall: Called on thread: ");

            try
            {
                args = (CallArgs)asyncResult.AsyncState;
                userState = args.UserState;

                this.InvokeWithWriteLock(this.clientLock, this.EndClientStreamWriteUnsafe, asyncResult);

                if (Log.Verbose)
                    Log.WriteLine(CLASS_LOGPREFIX + "EndSendMethodCall: Write complete: [CallAsyncState={0}, UserState={1}]", args, userState);

                // Labels the read for logging. With user state "SendMethodCallUnsafe", the read is
                // tagged "EndSendMethodCall[SendMethodCallUnsafe]".
                var userState2 = "EndSendMethodCall";

                if (userState != null)
                    userState2 += "[" + userState + "]";

                this.BeginReadMethodResponse(this.EndReadMethodResponse, userState2);
            }
            catch (Exception exception)
            {
                Log.WriteLine(CLASS_LOGPREFIX + "EndSendMethodCall: Exception [UserState={1}]: {0}", exception, userState);
                throw;
            }
        }

        /// <summary>
        /// If a reconnect replaced or cleared the stream after BeginWrite, this reports
        /// ConnectionReset instead of ending the write on a different stream.
        /// </summary>
        private void EndClientStreamWriteUnsafe(IAsyncResult asyncResult)
        {
            var args = (CallArgs)asyncResult.AsyncState;

            if (this.clientStream == null || !ReferenceEquals(this.clientStream, args.Stream))
                throw new SocketException((int)SocketError.ConnectionReset);

            this.clientStream.EndWrite(asyncResult);
        }

        /// <summary>
        /// Runs on a pool thread through ResponseAction and holds the write lock for the whole
        /// blocking read and dispatch. No request can be sent while a response is being read, and
        /// event handlers raised from here run under that lock.
        /// </summary>
        private int ReadMethodResponse(ResponseArgs args)
        {
            var buffer = args.Buffer;
            var offset = args.Offset;
            var count = args.Count;

            if (Log.Verbose)
            {
                this.LogThreadCall(CLASS_LOGPREFIX + "ReadMethodResponse: Called on thread: ");
                Log.WriteLine(CLASS_LOGPREFIX + "ReadMethodResponse: Called with state: [Buffer={0}, Offset={1}, Count={2}]", buffer, offset, count);
            }

            var receivedSize = 0;
            // The lock is entered and exited here only if this thread doesn't already hold it.
            var lockHeld = this.clientLock.IsWriteLockHeld;

            if (!lockHeld)
                this.clientLock.EnterWriteLock();

            try
            {
                if (this.clientStream == null)
                    throw new SocketException((int)SocketError.ConnectionReset);

                // The position returned by the end-of-message search goes into args.ReceivedSize,
                // which tells the readers below how long the header is.
                var size = this.ReadToEndOfMessage(buffer, offset, count);
                args.ReceivedSize = receivedSize = size;

                if (Log.Verbose)
                    Log.WriteLine(CLASS_LOGPREFIX + "ReadMethodResponse: Processing message response: [Offset={0}, BytesRead={1}]", offset, receivedSize);

                // A read no longer than the end marker has no content to classify and is returned
                // as is.
                if (size > Constants.EndOfMessageBytes.Length)
                {
                    // Binary image headers are checked first. Otherwise the first five bytes must
                    // be printable ASCII before any text decoding, so binary data never reaches
                    // the decoder.
                    if (BufferHelper.AreBytesEqual(buffer, offset, size, ImageResponse.HeaderStartBytes))
                    {
                        var imageSize = this.ReadImageResponse(args);
                        if (imageSize > 0)
                            receivedSize = imageSize;
                    }
                    else if (size >= 5 && BufferHelper.AreBytesAsciiPrintable(buffer, offset, 5))
                    {
                        string responseString;
                        try
                        {
                            // An encoding can be read-only, so it is cloned before the fallback is
                            // set; invalid bytes then decode to U+FFFD instead of throwing.
                            var encoding = (Encoding)this.Encoding.Clone();
                            encoding.DecoderFallback = new DecoderReplacementFallback("\uFFFD");
                            responseString = encoding.GetString(buffer, offset, size);
                        }
                        catch
                        {
                            // A decode failure returns the header size without dispatching.
                            return receivedSize;
                        }

                        if (String.IsNullOrWhiteSpace(responseString))
                            return receivedSize;

                        if (responseString.StartsWith("HTTP/1.1 "))
                        {
                            var httpSize = this.ReadHttpResponse(args);
                            if (httpSize > 0)
                                receivedSize = httpSize;
                        }
                        else if (Regex.IsMatch(responseString, @"^<\?xml\b"))
                        {
                            var xmlSize = this.ReadXmlResponse(args);
                            // A handler's size replaces the header size only when it is positive,
                            // so -1 from an unrecognized XML message leaves the header size as the
                            // result.
                            if (xmlSize > 0)
                                receivedSize = xmlSize;
                        }
                    }
                }

                return receivedSize;
            }
            finally
            {
                if (!lockHeld)
                    this.clientLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Each read gets a fresh buffer of ReceiveBufferSize bytes, with Offset 0 and Count
        /// covering the whole buffer.
        /// </summary>
        private IAsyncResult BeginReadMethodResponse(AsyncCallback callback, object userState)
        {
            if (Log.Verbose)
            {
                this.LogThreadCall(CLASS_LOGPREFIX + "BeginReadMethodResponse: Called on thread: ");
                Log.WriteLine(CLASS_LOGPREFIX + "BeginReadMethodResponse: Called with state: [Callback={0}, UserState={1}]", callback, userState);
            }

            try
            {
                var bufferSize = this.ReceiveBufferSize;
                var buffer = new byte[bufferSize];

                var args = new ResponseArgs
                    {
                        Socket = this.clientSocket,
                        Stream = this.clientStream,
                        Buffer = buffer,
                        Offset = 0,
                        Count = bufferSize,
                        UserState = userState
                    };

                // Delegate BeginInvoke queues ReadMethodResponse on the thread pool. args is
                // passed both as the argument and as the async state, so EndReadMethodResponse can
                // read UserState.
                return new ResponseAction(this.ReadMethodResponse).BeginInvoke(args, callback, args);
            }
            catch (Exception exception)
            {
                Log.WriteLine(CLASS_LOGPREFIX + "BeginReadMethodResponse: Exception: {0}", exception);
                throw;
            }
        }

        /// <summary>
        /// EndInvoke rethrows any exception from ReadMethodResponse on this callback thread, where
        /// it is logged and rethrown; the returned size is discarded.
        /// </summary>
        private void EndReadMethodResponse(IAsyncResult asyncResult)
        {
            object userState = null;

            if (Log.Verbose)
                this.LogThreadCall(CLASS_LOGPREFIX + "EndReadMethodResponse: Called on thread: ");

            try
            {
                userState = ((ResponseArgs)asyncResult.AsyncState).UserState;

                ((ResponseAction)((AsyncResult)asyncResult).AsyncDelegate).EndInvoke(asyncResult);
            }
            catch (Exception exception)
            {
                Log.WriteLine(CLASS_LOGPREFIX + "EndReadMethodResponse: Exception [UserState={1}]: {0}", exception, userState);
                throw;
            }
        }

        /// <summary>
        /// Fills the buffer from clientStream until Constants.EndOfMessageBytes appears within
        /// count bytes from offset, and returns the index reported by that search.
        /// </summary>
        private int ReadToEndOfMessage(byte[] buffer, int offset, int count)
        {
            if (Log.Verbose)
            {
                this.LogThreadCall(CLASS_LOGPREFIX + "ReadToEndOfMessage: Called on thread: ");
                // Only the first 32 bytes are logged.
                var leadingBytes = BufferHelper.GetLeadingBytes(buffer, offset, count, 32);
                Log.WriteLine(CLASS_LOGPREFIX + "ReadToEndOfMessage: Reading to end of message: [Buffer={0}, Offset={1}, Count={2}, LeadingBytes={3}]", buffer, offset, count, leadingBytes);
            }

            var endBytesIndex = 0;
            var lockHeld = this.clientLock.IsWriteLockHeld;

            if (!lockHeld)
                this.clientLock.EnterWriteLock();

            try
            {
                StreamHelper.ReadUntilBytePattern(
                    this.clientStream,
                    buffer,
                    offset,
                    count,
                    Constants.EndOfMessageBytes,
                    out endBytesIndex);

                return endBytesIndex;
            }
            catch (Exception exception)
            {
                Log.WriteLine(CLASS_LOGPREFIX + "ReadToEndOfMessage: Error while reading from stream: {0}", exception);
                throw;
            }
            finally
            {
                if (!lockHeld)
                    this.clientLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns -1 when the buffer doesn't start with an image header. Otherwise it returns the
        /// header size plus every part header and content length consumed.
        /// </summary>
        private int ReadImageResponse(ResponseArgs args)
        {
            var buffer = args.Buffer;
            var offset = args.Offset;
            var count = args.Count;
            var headerSize = args.ReceivedSize;
            var userState = args.UserState;

            if (Log.Verbose)
            {
                this.LogThreadCall(CLASS_LOGPREFIX + "ReadImageResponse: Called on thread: ");
                Log.WriteLine(CLASS_LOGPREFIX + "ReadImageResponse: Reading ImageResponse: [Offset={0}, Count={1}, HeaderSize={2}, UserState={3}]", offset, count, headerSize, userState);
            }

            ImageResponse response;
            var bytesRead = this.ReadImageResponseHeader(buffer, offset, headerSize, out response);

            if (bytesRead > 0)
            {
                // Read content.
                args.ReceivedSize = 0;
                // ReceivedSize is reset because the header is already counted in bytesRead;
                // args.Response carries the parsed header.
                args.Response = response;

                var lockHeld = this.clientLock.IsWriteLockHeld;
                if (!lockHeld)
                    this.clientLock.EnterWriteLock();

                try
                {
                    if (this.clientStream == null)
                        throw new SocketException((int)SocketError.ConnectionReset);

                    // Multipart content is a run of parts, each introduced by a start boundary,
                    // and closed by an end boundary. The shared buffer is reused for each part
                    // header, so only the last header stays in it.
                    if (response.IsMultipart)
                    {
                        // Read multipart content.
                        var multipart = new MultipartContent
                            {
                                Boundary = response.MultipartBoundary
                            };

                        // Example: an image header of 120 bytes, two parts each with an 80-byte
                        // header and 5000 bytes of content, then a 20-byte end boundary gives 120
                        // + 80 + 5000 + 80 + 5000 + 20 = 10300.
                        while (true)
                        {
                            headerSize = this.ReadToEndOfMessage(buffer, offset, count);

                            // The first header that isn't a start boundary ends the loop, and it
                            // must then be the end boundary.
                            if (!BufferHelper.AreBytesEqual(buffer, offset, headerSize, multipart.StartBoundaryBytes))
                                break;

                            var entry = new MultipartEntry();

                            entry.ReadResponseHeader(buffer, offset, headerSize, this.Encoding);

                            bytesRead += headerSize;
                            var contentSize = entry.ContentLength;

                            // A negative length is rejected, while zero is allowed and yields an
                            // empty content array.
                            if (contentSize < 0)
                                throw new IOException("MultipartEntry has invalid content length.");

                            byte[] contentBuffer;

                            try
                            {
                                contentBuffer = this.ReadContent(contentSize, "No bytes received for MultipartEntry content.");
                                bytesRead += contentSize;
                            }
                            catch (Exception exception)
                            {
                                Log.WriteLine(CLASS_LOGPREFIX + "ReadImageResponse: Error while reading MultipartEntry content: {0}", exception);
                                throw;
                            }

                            entry.Content = contentBuffer;
                            multipart.Add(entry);
                        }

                        // Any header other than the end boundary after the last part ends the read
                        // with an exception.
                        if (BufferHelper.AreBytesEqual(buffer, offset, headerSize, multipart.EndBoundaryBytes))
                            bytesRead += headerSize;
                        else
                            throw new NotImplementedException("Unrecogized multipart header format.");
                    }
                    else
                    {
                        // Read single entry content.
                        var contentSize = response.ContentLength;

                        if (contentSize < 0)
                            throw new IOException("ImageResponse has invalid content length.");

                        byte[] contentBuffer;

                        try
                        {
                            contentBuffer = this.ReadContent(contentSize, "No bytes received for ImageResponse content.");
                            bytesRead += contentSize;
                        }
                        catch (Exception exception)
                        {
                            Log.WriteLine(CLASS_LOGPREFIX + "ReadImageResponse: Error while reading ImageResponse content: {0}", exception);
                            throw;
                        }

                        response.Content = contentBuffer;
                    }

                    // OnImageResponse runs while the write lock is still held.
                    this.OnImageResponse(response, userState);
                }
                finally
                {
                    if (!lockHeld)
                        this.clientLock.ExitWriteLock();
                }
            }

            return bytesRead;
        }

        /// <summary>
        /// Reads exactly contentSize bytes in chunks of at most 64 KiB; for 150000 bytes the chunk
        /// is 65536 and at least three reads are needed. A read of zero bytes means the stream
        /// ended early and throws IOException with the given message.
        /// </summary>
        private byte[] ReadContent(int contentSize, string emptyReadMessage)
        {
            var chunkSize = Math.Min(contentSize, DefaultReceiveBufferSize);

            using (var content = new MemoryStream(chunkSize))
            {
                var chunk = new byte[chunkSize];
                var remaining = contentSize;

                while (remaining > 0)
                {
                    // Reads clientStream directly, so callers must hold the write lock and have
                    // checked the stream for null, as ReadImageResponse does.
                    var contentRead = this.clientStream.Read(chunk, 0, Math.Min(remaining, chunk.Length));

                    if (contentRead <= 0)
                        throw new IOException(emptyReadMessage);

                    content.Write(chunk, 0, contentRead);
                    remaining -= contentRead;
                }

                return content.ToArray();
            }
        }

        /// <summary>
        /// Returns -1 with a null response for a non-image header. Otherwise it parses the header
        /// with the current encoding and returns size unchanged.
        /// </summary>
        private int ReadImageResponseHeader(byte[] buffer, int offset, int size, out ImageResponse response)
        {
            response = null;

            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "ReadImageResponseHeader: Reading ImageResponse header: [Offset={0}, Size={1}]", offset, size);

            if (!BufferHelper.AreBytesEqual(buffer, offset, size, ImageResponse.HeaderStartBytes))
                return -1;

            response = new ImageResponse();
            response.ReadResponseHeader(buffer, offset, size, this.Encoding);
            return size;
        }

        private int ReadHttpResponse(ResponseArgs args)
        {
            var buffer = args.Buffer;
            var offset = args.Offset;
            var receivedSize = args.ReceivedSize;
            var userState = args.UserState;

            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "ReadHttpResponse: Reading HTTP response: [Buffer={0}, Offset={1}, Size={2}, UserState={3}]", buffer, offset, receivedSize, userState);

            throw new NotImplementedException();
        }

        /// <summary>
        /// Dispatches on the root element name and, for method responses, on the method name. The
        /// string switches are case sensitive, so "LivePackage" falls through to -1.
        /// </summary>
        private int ReadXmlResponse(ResponseArgs args)
        {
            var buffer = args.Buffer;
            var offset = args.Offset;
            var receivedSize = args.ReceivedSize;
            var userState = args.UserState;

            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "ReadXmlResponse: Reading XML response: [Offset={0}, Size={1}, UserState={2}]", offset, receivedSize, userState);

            var rootElementName = XmlHelper.ReadRootElementName(buffer, offset, receivedSize, null);

            switch (rootElementName)
            {
                case "livepackage":
                    var livePackage = LivePackage.CreateFromXml(buffer, offset, receivedSize);
                    this.OnLivePackageResponse(livePackage, userState);
                    // A handled message returns the full received size.
                    return receivedSize;
                case "methodresponse":
                    var methodName = MethodResponse.ReadMethodNameFromXml(buffer, offset, receivedSize);

                    switch (methodName)
                    {
                        case "connect":
                            var connectResponse = MethodResponse.CreateFromXml<ConnectResponse>(buffer, offset, receivedSize);
                            this.OnConnectResponse(connectResponse, userState);
                            return receivedSize;
                        case "connectupdate":
                            var connectUpdateResponse = MethodResponse.CreateFromXml<ConnectUpdateResponse>(buffer, offset, receivedSize);
                            this.OnConnectUpdateResponse(connectUpdateResponse, userState);
                            return receivedSize;
                        case "stop":
                            var stopResponse = MethodResponse.CreateFromXml<StopResponse>(buffer, offset, receivedSize);
                            this.OnStopResponse(stopResponse, userState);
                            return receivedSize;
                        default:
                            // Unrecognized.
                            break;
                    }
                    break;
                default:
                    // Unrecognized.
                    break;
            }

            // -1 tells ReadMethodResponse to keep its own header size as the result.
            return -1;
        }

        /// <summary>
        /// Reports a failed connect or connect update through DeviceConnectResponse, with the
        /// exception and no response object.
        /// </summary>
        private void OnDeviceConnectError(Exception exception, object userState)
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "OnDeviceConnectError: Processing exception: [Exception={0}, UserState={1}]", exception, userState);

            var args = new TaskCompletedEventArgs(null, exception, false, userState);
            this.OnDeviceConnectResponse(args);
        }

        /// <summary>
        /// IsDeviceConnected is set before branching, so a refusal leaves it false and turns into
        /// an ImageServerException reported through the catch. An exception thrown by a
        /// DeviceConnectResponse subscriber on success is also caught and reported in a second
        /// DeviceConnectResponse.
        /// </summary>
        private void OnConnectResponse(ConnectResponse response, object userState)
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "OnConnectResponse: Processing response: [ConnectResponse={0}, UserState={1}]", response.ToJsonString(), userState);

            try
            {
                this.IsDeviceConnected = response.Connected;

                if (response.Connected)
                {
                    this.ClientConnectionState = ConnectionState.Connected;
                    // Capabilities are updated only on a full connect, and
                    // RecorderSupportsConnectUpdate reads them.
                    this.ServerCapabilities = response.ServerCapabilities;
                }
                else
                {
                    throw ImageServerException.Create(response);
                }

                var args = new TaskCompletedEventArgs(response, null, false, userState);
                this.OnDeviceConnectResponse(args);
            }
            catch (Exception exception)
            {
                this.OnDeviceConnectError(exception, userState);
            }
        }

        /// <summary>
        /// Mirrors OnConnectResponse but keeps the ServerCapabilities from the earlier connect, and
        /// reports through the same DeviceConnectResponse event.
        /// </summary>
        private void OnConnectUpdateResponse(ConnectUpdateResponse response, object userState)
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "OnConnectUpdateResponse: Processing response: [ConnectUpdateResponse={0}, UserState={1}]", response.ToJsonString(), userState);

            try
            {
                this.IsDeviceConnected = response.Connected;

                if (response.Connected)
                {
                    this.ClientConnectionState = ConnectionState.Connected;
                }
                else
                {
                    throw ImageServerException.Create(response);
                }

                var args = new TaskCompletedEventArgs(response, null, false, userState);
                this.OnDeviceConnectResponse(args);
            }
            catch (Exception exception)
            {
                this.OnDeviceConnectError(exception, userState);
            }
        }

        /// <summary>
        /// Any live package switches Mode to Live, whether or not a live call preceded it.
        /// </summary>
        private void OnLivePackageResponse(LivePackage package, object userState)
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "OnLivePackageResponse: Processing response: [LivePackage={0}, UserState={1}]", package.ToJsonString(), userState);

            this.Mode = SessionMode.Live;
        }

        private void OnImageResponse(ImageResponse response, object userState)
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "OnImageResponse: Processing response: [ImageResponse={0}, UserState={1}]", response.ToJsonString(), userState);
        }

        /// <summary>
        /// A stop response returns Mode to None, while the connection and the device stay as they
        /// are.
        /// </summary>
        private void OnStopResponse(StopResponse response, object userState)
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "OnStopResponse: Processing response: [StopResponse={0}, UserToken={1}]", response.ToJsonString(), userState);

            this.Mode = SessionMode.None;
        }

        /// <summary>
        /// Each check reads through the locked ServerCommandSession getter separately, and public
        /// callers run these checks before taking lock(this).
        /// </summary>
        private void GuardLoggedIn()
        {
            if (!this.IsLoggedIn)
                throw new InvalidOperationException("Login before calling this method.");

            if (String.IsNullOrEmpty(this.Token))
                throw new InvalidOperationException("Token must be valid before calling this method. (Log into server.)");
        }

        private void GuardNoEnterprise()
        {
            if (this.IsEnterprise)
                throw new InvalidOperationException("Cannot call this method on Enterprise servers.");
        }

        private int GetNextRequestId()
        {
            int requestId;

            lock (this)
                requestId = this.GetNextRequestIdUnsafe();

            return requestId;
        }

        /// <summary>
        /// Post-increment: with requestCount at 0 it returns 0 and leaves 1. While the counter is
        /// negative it returns -1 and leaves the counter unchanged.
        /// </summary>
        private int GetNextRequestIdUnsafe()
        {
            if (this.requestCount < 0)
                return -1;

            return this.requestCount++;
        }
        #endregion

        #region Service Methods

        /// <summary>
        /// Disconnects the recorder and then closes the command session, which stays attached and
        /// referenced; Disconnect performs only the first step.
        /// </summary>
        public void Close()
        {
            lock (this)
            {
                if (Log.Verbose)
                    Log.WriteLine(CLASS_LOGPREFIX + "Close called.");

                this.InvokeWithWriteLock(this.clientLock, this.DisconnectRecorderUnsafe);

                this.CloseUnsafe(ref this.serverCommandSession);
            }
        }

        /// <summary>
        /// Login is checked before lock(this). The recorder and device travel in an anonymous
        /// object so that the single-argument lock helper can pass both.
        /// </summary>
        public void Connect(RecorderInfo recorderInfo, CameraInfo cameraInfo)
        {
            this.GuardLoggedIn();

            lock (this)
            {
                if (Log.Verbose)
                    Log.WriteLine(CLASS_LOGPREFIX + "Connect called: [Recorder={0}, Camera={1}]", recorderInfo, cameraInfo);

                object values = new { recorder = recorderInfo, device = cameraInfo };
                this.InvokeWithWriteLock<object>(this.clientLock, this.ConnectUnsafe, values);
            }
        }

        public void Connect(RecorderInfo recorderInfo, MicrophoneInfo microphoneInfo)
        {
            this.GuardLoggedIn();

            lock (this)
            {
                if (Log.Verbose)
                    Log.WriteLine(CLASS_LOGPREFIX + "Connect called: [Recorder={0}, Microphone={1}]", recorderInfo, microphoneInfo);

                object values = new { recorder = recorderInfo, device = microphoneInfo };
                this.InvokeWithWriteLock<object>(this.clientLock, this.ConnectUnsafe, values);
            }
        }

        /// <summary>
        /// Reads the anonymous object through dynamic binding, so each device argument must convert
        /// to DeviceInfo at run time. The recorder connects first because SendConnectCallUnsafe
        /// needs RecorderInfo and an open socket.
        /// </summary>
        private void ConnectUnsafe(dynamic values)
        {
            var recorderInfo = (RecorderInfo)values.recorder;
            this.ConnectRecorderUnsafe(recorderInfo);

            var deviceInfo = (DeviceInfo)values.device;
            this.ConnectDeviceUnsafe(deviceInfo);
        }

        /// <summary>
        /// Does nothing unless both the socket and the device are connected.
        /// </summary>
        public void ConnectUpdate()
        {
            this.GuardLoggedIn();

            lock (this)
            {
                if (Log.Verbose)
                    Log.WriteLine(CLASS_LOGPREFIX + "ConnectUpdate called: [Recorder={0}, Device={1}]", this.RecorderInfo, this.DeviceInfo);

                this.InvokeWithWriteLock(this.clientLock, this.ConnectUpdateUnsafe);
            }
        }
        /// <summary>
        /// Recorders that report ConnectUpdate get the update call, which carries only the device
        /// id and the current token. All other recorders, including every Enterprise recorder, get
        /// a full connect call.
        /// </summary>
        private void ConnectUpdateUnsafe()
        {
            if (this.IsSocketConnected && this.IsDeviceConnected)
            {
                if (this.RecorderSupportsConnectUpdate)
                    this.SendConnectUpdateCallUnsafe();
                else
                    this.SendConnectCallUnsafe();
            }
        }

        /// <summary>
        /// Drops the recorder socket and the device state but leaves the command session open.
        /// </summary>
        public void Disconnect()
        {
            lock (this)
            {
                if (Log.Verbose)
                    Log.WriteLine(CLASS_LOGPREFIX + "Disconnect called.");

                this.InvokeWithWriteLock(this.clientLock, this.DisconnectRecorderUnsafe);
            }
        }

        /// <summary>
        /// Fetches the system-info document from the URL built from serverInfo, using credentials
        /// built for that URL.
        /// </summary>
        public static string GetSystemInfoXml(ServerInfo serverInfo)
        {
            if (Log.Verbose)
            {
                Log.WriteLine(
                    CLASS_LOGPREFIX + "GetSystemInfoXml: [HostName={0}]",
                    serverInfo != null ? serverInfo.HostName : null);
            }

            var requestUri = BuildSystemInfoUrl(serverInfo);
            var credentials = BuildCredentialCache(requestUri, serverInfo);

            return WebHelper.GetHttpContent(requestUri, credentials, false);
        }

        /// <summary>
        /// Asynchronous counterpart of GetSystemInfoXml, using the same URL and credentials.
        /// </summary>
        public static Task<string> GetSystemInfoXmlAsync(ServerInfo serverInfo, object userState = null)
        {
            if (Log.Verbose)
            {
                Log.WriteLine(
                    CLASS_LOGPREFIX + "GetSystemInfoXmlAsync: [HostName={0}]",
                    serverInfo != null ? serverInfo.HostName : null);
            }

            var requestUri = BuildSystemInfoUrl(serverInfo);
            var credentials = BuildCredentialCache(requestUri, serverInfo);

            return WebHelper.GetHttpContentAsync(requestUri, credentials, false, null);
        }

        /// <summary>
        /// Sends a time position in milliseconds since the epoch and passes a null compression rate
        /// through unchanged. Mode isn't changed here.
        /// </summary>
        public void GoTo(DateTime time, int? compressionRate = null)
        {
            this.GuardLoggedIn();

            lock (this)
            {
                if (Log.Verbose)
                    Log.WriteLine(CLASS_LOGPREFIX + "GoTo called: [Recorder={0}, Device={1}, Time={2}, CompressionRate={3}]", this.RecorderInfo, this.DeviceInfo, time, compressionRate);

                var call = new GoToCall
                    {
                        Time = ValueHelper.GetMillisecondsSinceEpoch(time),
                        CompressionRate = compressionRate
                    };

                this.SendMethodCall(call);
            }
        }

        /// <summary>
        /// The renewal result comes back through the command session's TokenUpdated event, which
        /// refreshes the device connection here.
        /// </summary>
        public void RenewToken()
        {
            if (this.ServerCommandSession == null)
                throw new InvalidOperationException("Cannot renew token when no session exists.");

            this.ServerCommandSession.RenewToken();
        }

        /// <summary>
        /// Mode becomes Live only when the reader sees a livepackage response, not when this call
        /// is sent.
        /// </summary>
        public void StartLiveMode(int? compressionRate = null)
        {
            this.GuardLoggedIn();

            lock (this)
            {
                if (Log.Verbose)
                    Log.WriteLine(CLASS_LOGPREFIX + "StartLiveMode called: [Recorder={0}, Device={1}, CompressionRate={2}]", this.RecorderInfo, this.DeviceInfo, compressionRate);

                var call = new LiveCall
                    {
                        CompressionRate = compressionRate,
                        SendInitialImage = true
                    };

                this.SendMethodCall(call);
            }
        }

        /// <summary>
        /// Only delegates to GoTo, which performs the login guard and the locking.
        /// </summary>
        public void StartPlaybackMode(DateTime time, int? compressionRate = null)
        {
            if (Log.Verbose)
                Log.WriteLine(CLASS_LOGPREFIX + "StartPlaybackMode called: [Recorder={0}, Device={1}, Time={2}, CompressionRate={3}]", this.RecorderInfo, this.DeviceInfo, time, compressionRate);

            this.GoTo(time, compressionRate);
        }

        /// <summary>
        /// Mode returns to None only when the stop response is read.
        /// </summary>
        public void Stop()
        {
            this.GuardLoggedIn();

            lock (this)
            {
                if (Log.Verbose)
                    Log.WriteLine(CLASS_LOGPREFIX + "Stop called: [Recorder={0}, Device={1}]", this.RecorderInfo, this.DeviceInfo);

                var call = new StopCall();
                this.SendMethodCall(call);
            }
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// These raisers run on whichever thread triggers them; response events come from the read
        /// thread while it holds the write lock.
        /// </summary>
        protected void OnDeviceConnecting()
        {
            this.DeviceConnecting.FireEvent(this, EventArgs.Empty);
        }

        protected void OnDeviceConnectResponse(TaskCompletedEventArgs e)
        {
            this.DeviceConnectResponse.FireEvent(this, e);
        }

        protected void OnLiveModeResponse(TaskCompletedEventArgs e)
        {
            this.LiveModeResponse.FireEvent(this, e);
        }

        protected void OnPlaybackModeResponse(TaskCompletedEventArgs e)
        {
            this.PlaybackModeResponse.FireEvent(this, e);
        }

        protected void OnRecorderConnected()
        {
            this.RecorderConnected.FireEvent(this, EventArgs.Empty);
        }

        protected void OnTokenUpdated(EventArgs e)
        {
            this.TokenUpdated.FireEvent(this, e);
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void ServerCommandSession_LoginCompleted(object sender, LoginEventArgs e)
        {
        }

        private void ServerCommandSession_TokenRenewing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Refreshes the device connection with the new token before notifying subscribers. It
        /// takes lock(this) and then the write lock, in the same order as the public methods.
        /// </summary>
        private void ServerCommandSession_TokenUpdated(object sender, EventArgs e)
        {
            lock (this)
            {
                this.InvokeWithWriteLock(this.clientLock, this.ConnectUpdateUnsafe);

                this.OnTokenUpdated(e);
            }
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Carries the socket, the stream and the user state from BeginSendMethodCallUnsafe to the
        /// write completion.
        /// </summary>
        private class CallArgs : EventArgs
        {
            public CallArgs()
            {
            }

            public Socket Socket { get; set; }
            public NetworkStream Stream { get; set; }
            public Boolean IsAsync { get; set; }
            public Exception Error { get; set; }
            public object Request { get; set; }
            public object UserState { get; set; }
        }

        /// <summary>
        /// Carries the buffer, its range and the user state into the read. ReceivedSize holds the
        /// header size after the end-of-message search, and ContentSize starts at -1.
        /// </summary>
        private class ResponseArgs : EventArgs
        {
            public ResponseArgs()
            {
                this.ContentSize = -1;
                this.ReceivedSize = 0;
            }

            public Socket Socket { get; set; }
            public NetworkStream Stream { get; set; }
            public Boolean IsAsync { get; set; }
            public Exception Error { get; set; }
            public byte[] Buffer { get; set; }
            public int Offset { get; set; }
            public int Count { get; set; }
            public int ReceivedSize { get; set; }
            public int ContentSize { get; set; }
            public object Response { get; set; }
            public object UserState { get; set; }
        }

        /// <summary>
        /// Delegate type used to run ReadMethodResponse asynchronously through BeginInvoke and
        /// EndInvoke.
        /// </summary>
        private delegate int ResponseAction(ResponseArgs args);

        /// <summary>
        /// Values are ordered: non-negative values track setup and connection, negative values
        /// track teardown. IsClientConnected treats every value from Connected upward as connected,
        /// so new states must keep that order.
        /// </summary>
        public enum ConnectionState
        {
            Initial = 0,
            Created = 1,
            Connecting = 2,
            Connected = 3,
            UpdatingConnection = 4,
            Disconnecting = -1,
            Disconnected = -2,
            Disposed = -3
        }

        /// <summary>
        /// A livepackage response sets Live; a connect call, a stop response and a device
        /// disconnect set None.
        /// </summary>
        public enum SessionMode
        {
            None = 0,
            Live = 1,
            Playback = 2
        }

        /// <summary>
        /// Chooses HTTPS when SecureConnection is set and uses the server's own port, falling back
        /// to defaults when that port isn't positive.
        /// </summary>
        public static Uri BuildSystemInfoUrl(ServerInfo serverInfo)
        {
            var scheme = serverInfo.SecureConnection
                ? ConnectionScheme.Https
                : ConnectionScheme.Http;

            return BuildSystemInfoUrl(
                serverInfo.ServerType,
                serverInfo.HostName,
                serverInfo.Port,
                scheme);
        }

        /// <summary>
        /// Port 0 and plain HTTP select the server type's default system-info port.
        /// </summary>
        public static Uri BuildSystemInfoUrl(ServerType serverType, string host)
        {
            return BuildSystemInfoUrl(
                serverType,
                host,
                0,
                ConnectionScheme.Http);
        }

        /// <summary>
        /// Example: Corporate, port 0 and Http give port 80 and path "/RCServer/systeminfo.xml".
        /// With Https and port 0 the port is 443 for every server type.
        /// </summary>
        public static Uri BuildSystemInfoUrl(ServerType serverType, string host, int port, ConnectionScheme scheme)
        {
            var uriBuilder = new UriBuilder
                {
                    Scheme = GetUriScheme(scheme),
                    Host = host,
                    Port = port > 0
                        ? port
                        : (scheme == ConnectionScheme.Https ? 443 : GetDefaultSystemInfoPort(serverType)),
                    Path = GetSystemInfoServicePath(serverType)
                };

            return uriBuilder.Uri;
        }

        /// <summary>
        /// Builds a connect call without sending it, using the same validation and credential rules
        /// as SendConnectCallUnsafe except the socket check. This overload sets PrivacyMask to
        /// false.
        /// </summary>
        public static ConnectCall CreateConnectCall(RecorderInfo recorderInfo, DeviceInfo deviceInfo, string token)
        {
            if (recorderInfo == null)
                throw new InvalidOperationException("Cannot connect to a device without a recorder.");

            if (recorderInfo.Id != deviceInfo.RecorderId)
                throw new InvalidOperationException("Device is on a different recorder.");

            var deviceId = deviceInfo.Id.ToString();

            var call = new ConnectCall
                {
                    CameraId = deviceId,
                    AlwaysStandardJpeg = false, // Camera only
                    ConnectParam = new ConnectParam { Id = deviceId, ConnectionToken = token },
                    ClientCapabilities = new ClientCapabilities
                        {
                            PrivacyMask = false,
                            MultipartData = true
                        }
                };

            // NOTE: ConnectUpdate is not applicable to Enterprise.
            // Enterprise needs the username/password to be resent.
            if (recorderInfo.IsEnterprise)
            {
                var authenticationMode = recorderInfo.AuthenticationMode;
                if (authenticationMode == AuthenticationMode.Basic)
                {
                    call.Username = recorderInfo.Username;
                    call.Password = recorderInfo.Password;
                }
            }

            return call;
        }

        /// <summary>
        /// Camera overload, identical except that it sets PrivacyMask to true.
        /// </summary>
        public static ConnectCall CreateConnectCall(RecorderInfo recorderInfo, CameraInfo cameraInfo, string token)
        {
            if (recorderInfo == null)
                throw new InvalidOperationException("Cannot connect to a camera without a recorder.");

            if (recorderInfo.Id != cameraInfo.RecorderId)
                throw new InvalidOperationException("Camera is on a different recorder.");

            var deviceId = cameraInfo.Id.ToString();

            var call = new ConnectCall
                    {
                        CameraId = deviceId,
                        AlwaysStandardJpeg = false, // Camera only
                        ConnectParam = new ConnectParam { Id = deviceId, ConnectionToken = token },
                        ClientCapabilities = new ClientCapabilities
                            {
                                PrivacyMask = true,
                                MultipartData = true
                            }
                    };

            // NOTE: ConnectUpdate is not applicable to Enterprise.
            // Enterprise needs the username/password to be resent.
            if (recorderInfo.IsEnterprise)
            {
                var authenticationMode = recorderInfo.AuthenticationMode;
                if (authenticationMode == AuthenticationMode.Basic)
                {
                    call.Username = recorderInfo.Username;
                    call.Password = recorderInfo.Password;
                }
            }

            return call;
        }

        /// <summary>
        /// Accepts a bare server type or that type combined with Recorder, and any other flag
        /// combination throws ArgumentOutOfRangeException. Example: Enterprise | Recorder returns
        /// "/systeminfo.xml".
        /// </summary>
        public static string GetSystemInfoServicePath(ServerType serverType)
        {
            switch (serverType)
            {
                case ServerType.Corporate:
                case ServerType.Corporate | ServerType.Recorder:
                    return SystemInfoPath_Corporate;
                case ServerType.Enterprise:
                case ServerType.Enterprise | ServerType.Recorder:
                    return SystemInfoPath_Enterprise;
            }
            throw new ArgumentOutOfRangeException("serverType");
        }

        /// <summary>
        /// Same type matching as GetSystemInfoServicePath, returning the system-info port.
        /// </summary>
        public static int GetDefaultSystemInfoPort(ServerType serverType)
        {
            switch (serverType)
            {
                case ServerType.Corporate:
                case ServerType.Corporate | ServerType.Recorder:
                    return DefaultPort_SystemInfo_Corporate;
                case ServerType.Enterprise:
                case ServerType.Enterprise | ServerType.Recorder:
                    return DefaultPort_SystemInfo_Enterprise;
            }

            throw new ArgumentOutOfRangeException("serverType");
        }

        /// <summary>
        /// Same type matching, returning the image-server port.
        /// </summary>
        public static int GetDefaultImageServerPort(ServerType serverType)
        {
            switch (serverType)
            {
                case ServerType.Corporate:
                case ServerType.Corporate | ServerType.Recorder:
                    return DefaultPort_ImageServer_Corporate;
                case ServerType.Enterprise:
                case ServerType.Enterprise | ServerType.Recorder:
                    return DefaultPort_ImageServer_Enterprise;
            }

            throw new ArgumentOutOfRangeException("serverType");
        }

        /// <summary>
        /// Same type matching, returning the recording port.
        /// </summary>
        public static int GetDefaultRecordingPort(ServerType serverType)
        {
            switch (serverType)
            {
                case ServerType.Corporate:
                case ServerType.Corporate | ServerType.Recorder:
                    return DefaultPort_Recording_Corporate;
                case ServerType.Enterprise:
                case ServerType.Enterprise | ServerType.Recorder:
                    return DefaultPort_Recording_Enterprise;
            }

            throw new ArgumentOutOfRangeException("serverType");
        }

        #endregion
    }
}
