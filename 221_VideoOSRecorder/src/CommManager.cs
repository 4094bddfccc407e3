/*
 * Keeps a recording service connected to the Management Server over a GenuineChannels TCP remoting
 * channel, and carries logs, commands and responses both ways. Initialize builds three background
 * message processors and registers the channel along with a marshalled callback object. Start then
 * moves the attach state from NotConnected through AttachedPending to Attached: it fetches a
 * connection point, registers this recorder with it, and attaches to obtain the server object.
 * Channel events, failed remote calls and a five-second one-shot retry timer change the shared
 * connection and attach states under stateLock, and those states decide whether the senders may
 * process their queues. Synchronous calls go straight to the server object, while the ...Async
 * methods only queue commands for a sender to translate and deliver later.
 */
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using static Belikov.GenuineChannels.GenuineExceptions;
using Belikov.GenuineChannels.GenuineTcp;
using Belikov.GenuineChannels.TransportContext;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Security.Cryptography;
using System.Threading;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Security;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;
using VideoOS.Utilities.Cryptography;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Communication manager class for the server.
    /// <para>This class is responsible for establishing and maintaining a communication channel toward the
    /// Management Server. It also handles sending and recieving commands toward the server, aswell as keeping
    /// information updated at the Management Server.</para>
    /// </summary>
    internal class CommManager : ICommManager, RecorderTokenHandler.ITokenRequestCallback
    {
        #region Private members
        /// <summary>
        /// Source of the recorder and service ids, the names, the log cache path, the drivers path
        /// and the closing flag used when talking to the server.
        /// </summary>
        private readonly Recorder _recorder;
        /// <summary>
        /// Supplies the address, port, log bundle limits, extra channel properties and the
        /// LogEnabled switch; InternalStart refuses to run with an empty address or a zero port.
        /// </summary>
        private readonly IServerConfig _serverCommConfig;
        /// <summary>
        /// Fixed in the constructor, so a changed address or port in the config only takes effect
        /// in a new instance.
        /// </summary>
        private string _serverUrl;

        /// <summary>
        /// Published on the channel as "RecorderCommObject.rem" by InitializeRemoting, and
        /// published again on every reinitialisation.
        /// </summary>
        private RecorderCommObject _recorderCommObject;
        /// <summary>
        /// Sends log entries to the server in bundles and backs its queue with files under the
        /// recorder's log cache path.
        /// </summary>
        private BundleMessageProcessor<LogEntry> _logSender;
        /// <summary>
        /// Delivers queued CommandPackage messages one at a time through
        /// InternalSendCommandToServer.
        /// </summary>
        private SimpleMessageProcessor<CommandPackage> _sendCommandSender;
        /// <summary>
        /// Delivers queued responses through InternalSendResponseToServer, after CommandProcessor
        /// has produced them for commands received from the server.
        /// </summary>
        private SimpleMessageProcessor<ResponseBase> _sendResponseSender;

        /// <summary>
        /// Obtained in the NotConnected step of InternalStart and kept afterwards; it is used for
        /// attaching, detaching and SetRecorderInformation, and it is not cleared on Disconnect.
        /// </summary>
        private IServerRecorderConnection100 _serverConnectionPoint;
        /// <summary>
        /// Null until AttachRecorder returns an IServerComm131, and every synchronous call and
        /// every sender delivery goes through it.
        /// </summary>
        private IServerComm131 _serverObject;
        /// <summary>
        /// Starts as true and is refreshed from the server each time the server object is obtained;
        /// most server calls refuse to run or skip their work while it is false.
        /// </summary>
        private bool _configurationCompatible;
        private GenuineTcpChannel channel;

        /// <summary>
        /// Guards the connection and attach state, the retry timer, channel subscription and the
        /// restart sequence; because Monitor locks are re-entrant, restart code may run while
        /// InternalStart already holds it.
        /// </summary>
        private object stateLock = new object();
        /// <summary>
        /// Serialises SetRecorderInformationLocal and GetCompleteConfigurationDto so that the
        /// recorder information and a configuration fetch never overlap.
        /// </summary>
        private object configurationSync = new object();

        /// <summary>
        /// Set only by Stop and never cleared in this class; once set, channel events and retries
        /// are ignored and the remote calls throw CommunicationStoppedException.
        /// </summary>
        private volatile bool _stopped;
        /// <summary>
        /// Set to true by Disconnect, and cleared only when SetAndFireStateChanged reaches
        /// Connected with an Attached or AttachedPending state.
        /// </summary>
        private volatile bool _disconnected;

        /// <summary>
        /// Set at the very end of Initialize, so InternalStart refuses to run until the senders and
        /// the channel all exist.
        /// </summary>
        private volatile bool _initializedcalled = false;

        /// <summary>
        /// Only SetAndFireStateChanged, SetAndFireReconnect and Disconnect change it; InternalStart
        /// works on a local copy and publishes the result at the end.
        /// </summary>
        private AttachState _attachstate = AttachState.NotConnected;
        private ServerConnectionState _connectionState;
        /// <summary>
        /// Time stamp of the last finished remoting restart; DoTryRestartRemotingCommunication
        /// compares it with the time a caller arrived in order to skip restarts that another thread
        /// has already done.
        /// </summary>
        private DateTime _lastRestartTime = DateTime.MinValue;
        /// <summary>
        /// A one-shot timer that calls StartRetryTimerCallBack after five seconds; at most one
        /// exists at a time, since it is disposed before each attempt and in Disconnect.
        /// </summary>
        private Timer _retryStart;
        #endregion

        #region Public static members

        /// <summary>
        /// Static, so every instance writes to the same named logger.
        /// </summary>
        public static readonly ILog Logger = LogManager.GetLogger("ClientCommManager");

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a communication state change occurs.
        /// </summary>
        public event EventHandler<CommunicationStateEventArgs> CommunicationStateChanged;

        /// <summary>
        /// Occurs when a response is received.
        /// </summary>
        public event EventHandler<ResponseEventArgs> ResponseReceived;
        #endregion

        #region Public properties
        /// <summary>
        /// Reads the field without taking stateLock, so a value read during a transition may
        /// already be outdated.
        /// </summary>
        public AttachState GetAttachState
        {
            get { return _attachstate; }
        }

        /// <summary>
        /// Reads the field without taking stateLock, in the same way as GetAttachState.
        /// </summary>
        public ServerConnectionState GetConnectionState
        {
            get { return _connectionState; }
        }
        #endregion

        #region Constructor(s)
        /// <summary>
        /// Only stores its inputs and builds the server URL; no network or channel work happens
        /// until Initialize and Start.
        /// </summary>
        public CommManager(Recorder recorder, IServerConfig serverCommunicationConfig)
        {
            _recorder = recorder;
            _serverCommConfig = serverCommunicationConfig;

            // The callback object receives this instance, so calls that arrive from the server are
            // routed back into this manager.
            _recorderCommObject = new RecorderCommObject(this);
            // Assumes compatibility until the server reports otherwise on attach, so configuration
            // calls made before the first attach are not refused.
            _configurationCompatible = true;
            _serverUrl = new UriBuilder("gtcp",
                                       _serverCommConfig.Address,
                                       _serverCommConfig.Port,
                                       "/RemotingObjectProvider.rem").Uri.AbsoluteUri;
        }
        #endregion

        #region Public functions

        /// <summary>
        /// Initializes the connection and communication manager
        /// </summary>
        public void Initialize()
        {
            // Must run once before Start; the senders are created first because InitializeRemoting
            // and later channel events rely on them being present.
            Logger.LogInfo("Initialize");
            // The file persister keeps queued log entries under LogsCachePath rather than only in
            // memory.
            _logSender = new BundleMessageProcessor<LogEntry>(InternalSendLogToServer,
                                                                new FileMessagePersister<LogEntry>(_recorder.LogsCachePath));
            // Caps how many entries go into one bundle handed to InternalSendLogToServer.
            _logSender.MaxMessagesPerCall = _serverCommConfig.LogBundleMaxCount;
            // A 2.5-second interval becomes 2500 ms; Convert.ToInt32 rounds fractional
            // milliseconds and throws OverflowException for intervals beyond about 24.8 days.
            _logSender.MillisecondsBetweenCalls =
                Convert.ToInt32(_serverCommConfig.LogBundleInterval.TotalMilliseconds, CultureInfo.InvariantCulture);

            _sendCommandSender = new SimpleMessageProcessor<CommandPackage>(InternalSendCommandToServer, false);
            _sendResponseSender = new SimpleMessageProcessor<ResponseBase>(InternalSendResponseToServer, false);

            // The channel must be registered before Start, because InternalStart subscribes to its
            // events and makes remote calls through it.
            InitializeRemoting();

            // The senders are started here, but while disconnected they stay paused until
            // SetAndFireStateChanged enables processing.
            _logSender.Start(false);
            _sendCommandSender.Start(false);
            _sendResponseSender.Start(false);
            // Set last, so a Start that runs before this point throws instead of using half-built
            // senders.
            _initializedcalled = true;
        }

        /// <summary>
        /// Runs from Initialize and from Reinitialize, and builds a new channel under the same name
        /// each time, which is why Reinitialize unregisters the old channel first.
        /// </summary>
        private void InitializeRemoting()
        {
            IDictionary props = new Hashtable();

            // The channel must have a name.
            props["name"] = "Client_GTCP_1";
            // Suppress the returning of the IChannel interface.
            props["suppressChannelData"] = "true";
            // The priority and the fixed name can be replaced by the channel-specific settings
            // that follow.
            props["priority"] = "100";

            //Add any channel specific settings
            foreach (KeyValuePair<string, string> channelSetting in _serverCommConfig.ChannelSpecificSettings)
            {
                // Applied after the defaults, so an entry such as "priority" with the value "200"
                // replaces the "100" set above.
                props[channelSetting.Key] = channelSetting.Value;
            }

            //Create Binary formatter for genuine channel
            var serverFormatter = new BinaryServerFormatterSinkProvider();
            // Low filter level limits what incoming remote calls may deserialise to the basic set
            // of types that the formatter allows.
            serverFormatter.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
            // The client formatter serves outgoing calls to the server; the server formatter
            // serves calls arriving on the marshalled callback object.
            var clientFormatter = new BinaryClientFormatterSinkProvider();

            // Create our channel.
            channel = new GenuineTcpChannel(props, false, clientFormatter, serverFormatter);

            // Register our channel.
            ChannelServices.RegisterChannel(channel, false);

            // Publishes the callback object on this channel so the server can reach it under the
            // fixed URI.
            RemotingServices.Marshal(_recorderCommObject, "RecorderCommObject.rem");
        }

        /// <summary>
        /// Holds stateLock for the whole rebuild so that no channel event or retry can run between
        /// removing the old channel and starting again.
        /// </summary>
        public void Reinitialize()
        {
            lock (stateLock)
            {
                // Removing the old channel first avoids registering a second channel with the same
                // name, which remoting rejects.
                ChannelServices.UnregisterChannel(channel);
                // Calls InternalStart with retry set, so a failed first attempt after the rebuild
                // schedules the five-second retry timer.
                InitializeRemoting();
                InternalStart(true);
            }
        }

        /// <summary>
        /// The time is captured before waiting for the lock, so a thread that queued up behind a
        /// restart can tell that the restart happened after it arrived.
        /// </summary>
        private void DoTryRestartRemotingCommunication()
        {
            var now = DateTime.UtcNow;
            lock (stateLock)
            {
                // Example: thread A arrives at t=0, restarts, and stores t=2; thread B arrived at
                // t=1 and was waiting for the lock, so it sees 2 > 1 and returns instead of
                // restarting a second time.
                if (_lastRestartTime > now)
                {
                    // We are on the way restarting the remoting!
                    return;
                }
                // Stamped after the restart completes, so every caller that arrived during the
                // restart is skipped.
                RestartRemotingCommunication();
                _lastRestartTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// The states must be reset to NotConnected before the restart, because InternalStart only
        /// fetches a new connection point when the attach state is NotConnected.
        /// </summary>
        private void RestartRemotingCommunication()
        {
            // Detaches from the server, pauses the senders and raises the Disconnected and
            // NotConnected state change.
            Disconnect();
            // Rebuilds the channel and attaches again.
            Reinitialize();
        }

        /// <summary>
        /// Reports true from Disconnect until the next successful connect; it takes stateLock so it
        /// is not read in the middle of a transition.
        /// </summary>
        public bool Disconnected
        {
            get
            {
                lock (stateLock)
                {
                    return _disconnected;
                }
            }
        }
        /// <summary>
        /// All three must hold; for example, Connected with AttachedPending, or Attached while
        /// Reconnecting, both report false.
        /// </summary>
        public bool AttachStateOk
        {
            get
            {
                lock (stateLock)
                {
                    return _serverObject != null && _connectionState == ServerConnectionState.Connected && _attachstate == AttachState.Attached;
                }
            }
        }

        /// <summary>
        /// Starts the attempts to attach to the manager.
        /// </summary>
        private void InternalStart(bool retry)
        {
            // Callers hold stateLock: Start, Reinitialize and the retry callback all call it from
            // inside the lock.
            Logger.LogInfo("Start");
            // These checks run before the try block, so their InvalidOperationException reaches
            // the caller instead of scheduling a retry.
            if (_serverCommConfig.Address.Length == 0
                || _serverCommConfig.Port == 0)
            {
                throw new InvalidOperationException("Address and port not set.");
            }
            
            if (!_initializedcalled)
            {
                throw new InvalidOperationException("Initialize should be called before calling Start.\n" + new System.Diagnostics.StackTrace().ToString());
            }

            Logger.LogInfo("Start, ConnectState = {0}, AttachState = {1}", _connectionState, _attachstate);

            // Drops any pending retry before trying, so at most one retry timer is ever live.
            if (_retryStart != null)
            {
                _retryStart.Dispose();
                _retryStart = null;
            }

            try
            {
                // The attempt works on a copy, so if a step throws, _attachstate keeps the value
                // it had before the attempt.
                var localAttachState = _attachstate;

                // Only when NotConnected is a new connection point fetched; a pending attach goes
                // straight to the attach step below.
                if (localAttachState == AttachState.NotConnected)
                {
                    Logger.LogInfo("Acquire connection point");

                    // Unsubscribing before subscribing again below stops the handler from being
                    // attached twice across repeated starts.
                    channel.GenuineChannelsEvent -= ServerChannel_GenuineChannelsEvent;
                    // Get remote IRemotingObjectProvider
                    var communicaionProvider = (IRemotingObjectProvider)Activator.GetObject(typeof(IRemotingObjectProvider),
                                                                                        _serverUrl);
                    // The as cast leaves the connection point null if the provider returns an
                    // object of another type.
                    var con = communicaionProvider.GetObject("IServerRecorderConnection100");
                    _serverConnectionPoint = (con as IServerRecorderConnection100);
                    // The host identifier comes from the transport context of the returned proxy
                    // and is sent to the server together with the ids, the service type and the
                    // callback interface name.
                    ITransportContext tc = GenuineUtility.FetchTransportContextFromMbr(con);
                    string hostIdentifier = tc.HostIdentifier;

                    _serverConnectionPoint.SetRecorderCommunicationObject(_recorder.RecorderId, _recorder.ServiceId,
                        (int)RecorderConfig.Instance.ServiceType, hostIdentifier,
                        "IRecorderComm131");
                    // Registration succeeded, so the same call continues straight into the attach
                    // step below.
                    localAttachState = AttachState.AttachedPending;
                    // Channel events only start to drive the state after registration has
                    // succeeded.
                    channel.GenuineChannelsEvent += ServerChannel_GenuineChannelsEvent;
                }

                // Reached both from the NotConnected step in this call and from an earlier start
                // that stopped at AttachedPending.
                if (localAttachState == AttachState.AttachedPending)
                {
                    Logger.LogInfo("Acquire server object");
                    var o = _serverConnectionPoint.AttachRecorder(_recorder.ServiceId);
                    // A null result, or an object that is not IServerComm131, leaves the server
                    // object null and keeps the state at AttachedPending.
                    _serverObject = o as IServerComm131;
                    if (_serverObject != null)
                    {
                        // Refreshed on every attach, so an upgraded server can restore full
                        // operation without restarting the recorder.
                        _configurationCompatible = _serverObject.IsConfigurationCompatible();
                        if (!_configurationCompatible)
                        {
                            Logger.LogWarning("Connected to server - but recording server and Management Server are not fully compatible. Some operation may not be possible until the recordig server is upgraded.");
                            // Also recorded as a recorder log entry, so the reduced mode is
                            // visible outside the diagnostics log.
                            RecorderLogManager.Instance.AddLogEntry(LogEntryId.NotFullyOperational);
                        }
                    }
                    // A pending result lets a later Start finish the attach, since Start passes
                    // AttachedPending straight through.
                    localAttachState = (_serverObject != null) ? AttachState.Attached : AttachState.AttachedPending;
                }


                // Both Attached and AttachedPending count as Connected; publishing enables the
                // senders and raises the state change event.
                if (localAttachState != AttachState.NotConnected)
                {
                    SetAndFireStateChanged(ServerConnectionState.Connected, localAttachState);
                }
            }
            catch (TimeoutException)
            {
                Logger.LogError("StartCommunication failed - Timeout occurred , will retry later");
                // A retry is scheduled only when nothing was achieved and the caller asked for
                // retries; a failure at the pending stage schedules no timer.
                if (_attachstate == AttachState.NotConnected && retry)
                {
                    // Due time 5000 ms with period -1 makes the timer fire once; each failing
                    // callback then schedules the next one, giving a retry every five seconds.
                    _retryStart = new Timer(this.StartRetryTimerCallBack, null, 5000, -1);
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is passed on, where the general catch below would otherwise
                // swallow it.
                throw;
            }
            catch (Exception e)
            {
                // A restart runs Disconnect and Reinitialize, which calls InternalStart again with
                // its own retry handling, so this attempt schedules no timer of its own.
                if (CheckExceptionForNeededRemotingRestart(e))
                    return;

                Logger.LogError("StartCommunication failed: {0}, will retry later", e);
                // Uses the same retry rule as the timeout case.
                if (_attachstate == AttachState.NotConnected && retry)
                {
                    _retryStart = new Timer(this.StartRetryTimerCallBack, null, 5000, -1);
                }
            }
        }

        /// <summary>
        /// Informs if there currently is a compatible configuration between the recording server and the server (management server).
        /// <para>This may change during the lifetime of this class instance, so it can be usefull to check this prior
        /// to operations that depends on this. This is automatically checked at connect time to the server.</para> 
        /// </summary>
        public bool IsConfigurationCompatible()
        {
            // Reflects the most recent attach; it is not refreshed by this call.
            return _configurationCompatible;
        }

        /// <summary>
        /// Starts the attempts to attach to the manager.
        /// </summary>
        /// <param name="retry">Set to <c>true</c> if the manager should continuously attempt to attach it fails at the first attempt.</param>
        public AttachState Start(bool retry)
        {
            // A non-forced start returns early when already attached or when a connection is still
            // in progress.
            return Start(retry, false);
        }

        /// <summary>
        /// Starts the attempts to attach to the manager.
        /// </summary>
        /// <param name="retry">Set to <c>true</c> if the manager should continuously attempt to attach it fails at the first attempt.</param>
        public AttachState Start(bool retry, bool force)
        {
            // Prevent communication from being started when it is not ok
            if (!FailoverResponseServer.CanRecorderCommunicationStart)
                return AttachState.NotConnected;

            // All state checks and the start attempt happen under stateLock, so concurrent starts
            // run one after another.
            lock (stateLock)
            {
                // Already fully attached: returns without any remote call.
                if (!force && _connectionState == ServerConnectionState.Connected
                    && _attachstate == AttachState.Attached)
                {
                    return AttachState.Attached;
                }

                // For example, Reconnecting with Attached returns Attached without any work, while
                // Disconnected, or any AttachedPending state, goes on to InternalStart.
                if (!force && _connectionState != ServerConnectionState.Disconnected
                    && _attachstate != AttachState.AttachedPending)
                {
                    return _attachstate;
                }
                // Passing force skips both checks and always attempts a start from the current
                // attach state.
                InternalStart(retry);
                Logger.LogInfo("Start done, attachState = {0}", _attachstate);
                return _attachstate;
            }
        }

        /// <summary>
        /// Reads the state without stateLock; the information is sent only when connected and at
        /// least pending attach.
        /// </summary>
        public void SetRecorderInformation()
        {
            if (_connectionState == ServerConnectionState.Connected)
            {
                if (_attachstate == AttachState.Attached || _attachstate == AttachState.AttachedPending)
                {
                    // Used when the recorder's details change after connecting;
                    // SetAndFireStateChanged handles the push made at connect time.
                    SetRecorderInformationLocal();
                }
            }
        }
        /// <summary>
        /// The device pack file is read before taking configurationSync, so file access and the
        /// signature check do not hold up a configuration fetch.
        /// </summary>
        private void SetRecorderInformationLocal()
        {
            string devicePackInfoXml = AcquireDevicePackInfoXml();

            lock (configurationSync)
            {
                // Skipped when there is no connection point yet or the recorder is closing.
                if (_serverConnectionPoint != null && _recorder != null && !_recorder.IsClosing)
                {
                    // IntPtr.Size == 8 tells the server whether the process runs as 64-bit; the
                    // database passphrase is sent only when basic authentication is on and is an
                    // empty string otherwise.
                    _serverConnectionPoint.SetRecorderInformation(_recorder.ServiceId, _recorder.DisplayName, _recorder.HostName,
                        _recorder.WebServerUri, _recorder.ScanRanges, _recorder.TimeZone,
                        devicePackInfoXml, (ushort)RecorderConfig.Instance.FailoverServer.Port, IntPtr.Size == 8,
                        (int)RecorderConfig.Instance.Database.ServerPort, RecorderConfig.Instance.Database.Authentication.BasicEnabled ? RecorderConfig.Instance.Database.Authentication.BasicPassphrase : string.Empty,
                        Recorder.FailoverServerId);
                    // Logged only after the remote call returns; if the call throws, the exception
                    // reaches the caller without this entry.
                    Logger.LogInfo("Recorder information has been set on the server. Info [Id:{0}] [Name:{1}] [Host:{2}] [Uri:{3}]", _recorder.RecorderId, _recorder.DisplayName, _recorder.HostName, _recorder.WebServerUri);
                }
            }
        }

        /// <summary>
        /// Returns the file text only when the signature check raises none of the three handled
        /// exceptions; in every other handled case it returns an empty string.
        /// </summary>
        private string AcquireDevicePackInfoXml()
        {
            // An empty drivers path means there is nothing to read, so an empty string is sent.
            if (string.IsNullOrEmpty(_recorder.Engine.DriverFactory.NativeDriversPath))
                return string.Empty;

            // The file is expected directly inside the native drivers folder.
            var driverPath = Path.Combine(_recorder.Engine.DriverFactory.NativeDriversPath, "DevicePackInfo.xml");

            // A missing file gives an empty string instead of an error.
            if (!File.Exists(driverPath)) 
                return string.Empty;

            string drivePackInfoXml = string.Empty;
            // Reads the whole file, including the signature that follows the XML, as one string.
            using (var sr = new StreamReader(driverPath))
                drivePackInfoXml = sr.ReadToEnd();

            // Before we return the XML string, check for the signature after
            // the XML. If it is not correct, default to empty string
            try
            {
                // The helper is built from the public key given in RSA key XML form.
                var xmlSignatureHelper = new XmlSignatureHelper("<RSAKeyValue><Modulus>xCx8buWGzDH60QHNzST0QmQVXtjJnIKva+Kq39S2vk1cTrduhIhFdJyRqOHrF1rsvlmunEPaQ1QtoimDrvXpb7wANr3Xlr9VbixuVBp8O+zTfMHElHh7QUAQVhFDoyDgbP3xCWfOu6xx9b/kby0zzIz4zw0gQPCzzUdsNgOFXHM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");

                // Check signature on driver file
                xmlSignatureHelper.VerifyXmlString(drivePackInfoXml);
            }
            catch (XmlException)
            {
                // Malformed XML is reported to the server as no device pack information.
                return string.Empty;

            }
            catch (CryptographicException)
            {
                // A signature that fails cryptographic checks gives an empty string.
                return string.Empty;
            }
            catch (System.Security.SecurityException)
            {
                // A security exception during verification gives an empty string; exceptions of
                // any other type propagate to the caller.
                return string.Empty;
            }
            // The verified text is returned unchanged, signature included.
            return drivePackInfoXml;
        }

        /// <summary>
        /// Runs on a thread-pool thread, either from the retry timer or queued by
        /// SetAndFireReconnect; exceptions are swallowed because an unhandled one on such a thread
        /// would end the process.
        /// </summary>
        private void StartRetryTimerCallBack(object state)
        {
            try
            {
                lock (stateLock)
                {
                    // Does nothing after Stop, or once a start has already reached AttachedPending
                    // or Attached.
                    if (_stopped || _attachstate != AttachState.NotConnected)
                    {
                        return;
                    }
                    Logger.LogInfo("CommManager: StartRetryTimerCallBack");

                    // Retry is requested, so a failed attempt schedules the next five-second
                    // timer, looping until attach succeeds or Stop runs.
                    InternalStart(true);
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is passed on; every other exception ends this attempt silently.
                throw;
            }
            catch { }
        }

        /// <summary>
        /// Stops the manager and releases all references to the source (if it is idle).
        /// </summary>
        public void Stop()
        {
            // The senders are stopped first, outside stateLock, before the connection is torn
            // down.
            Logger.LogInfo("Stop");

            if (_logSender != null)
                _logSender.Stop();

            if (_sendCommandSender != null)
                _sendCommandSender.Stop();

            if (_sendResponseSender != null)
                _sendResponseSender.Stop();

            lock (stateLock)
            {
                Disconnect();
                // Set after Disconnect, so later channel events and retry callbacks return early
                // and remote calls throw CommunicationStoppedException.
                _stopped = true;
            }
        }

        public void Disconnect()
        {
            // Checked without stateLock; a second Disconnect on an already reset manager skips the
            // detach and the event.
            if (_connectionState == ServerConnectionState.Disconnected && _attachstate == AttachState.NotConnected)
                return;

            Logger.LogInfo("Disconnect");

            lock (stateLock)
            {
                // The channel is null if Initialize never ran.
                if (channel != null)
                {
                    // Unsubscribing first keeps events raised during teardown from changing state
                    // again.
                    channel.GenuineChannelsEvent -= ServerChannel_GenuineChannelsEvent;
                }

                try
                {
                    // Disposing the timer stops a pending retry from reattaching right after a
                    // disconnect.
                    if (_retryStart != null)
                    {
                        _retryStart.Dispose();
                        _retryStart = null;
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception)
                { }

                // Processing is paused while disconnected; SetAndFireStateChanged resumes it on
                // the next connect.
                if (_logSender != null)
                    _logSender.EnableProcessing(false);
                if (_sendCommandSender != null)
                    _sendCommandSender.EnableProcessing(false);
                if (_sendResponseSender != null)
                    _sendResponseSender.EnableProcessing(false);

                // Detaching is best effort: any failure other than out-of-memory is ignored so
                // that the local state is reset even when the server cannot be reached.
                if (_serverConnectionPoint != null)
                {
                    try
                    {
                        _serverConnectionPoint.DetachRecorder(_recorder.ServiceId);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception)
                    { }
                }

                Logger.LogInfo("Disconnect, ConnectionState: '{0}' to '{1}'", _connectionState, ServerConnectionState.Disconnected);
                Logger.LogInfo("Disconnect, AttachedState:   '{0}' to '{1}'", _attachstate, AttachState.NotConnected);
                // Both states are reset together, which is what lets the next InternalStart fetch
                // a new connection point.
                _connectionState = ServerConnectionState.Disconnected;
                _attachstate = AttachState.NotConnected;
                // The event is raised on the thread pool, so handlers run outside stateLock.
                ThreadPool.QueueUserWorkItem(OnCommunicationStateChangedAsync, new CommunicationStateEventArgs(_connectionState, _attachstate));
                // Set last, after the state change has been queued.
                _disconnected = true;
            }
        }

        /// <summary>
        /// Fires the CommunicationStateChanged event.
        /// </summary>
        /// <param name="state">The <see cref="CommunicationStateEventArgs"/> instance containing the event data.</param>
        private void OnCommunicationStateChangedAsync(object state)
        {
            // Runs on a thread-pool thread; the state argument is the CommunicationStateEventArgs
            // queued by the caller.
            if (CommunicationStateChanged != null)
                CommunicationStateChanged(this, state as CommunicationStateEventArgs);
        }

        /// <summary>
        /// Only InternalStart calls it, with stateLock already held.
        /// </summary>
        private void SetAndFireStateChanged(ServerConnectionState connectionState, AttachState attachState)
        {
            Logger.LogInfo("Start, ConnectionState: '{0}' to '{1}'", _connectionState, connectionState);
            Logger.LogInfo("Start, AttachedState:   '{0}' to '{1}'", _attachstate, attachState);

            // Only a Connected state with an Attached or AttachedPending attach enables the three
            // senders; every other combination pauses them.
            if (connectionState == ServerConnectionState.Connected)
            {
                if (attachState == AttachState.Attached || attachState == AttachState.AttachedPending)
                {
                    // Cleared here so that Disconnected reports false again after a successful
                    // connect.
                    _disconnected = false;
                    _logSender.EnableProcessing(true);
                    _sendCommandSender.EnableProcessing(true);
                    _sendResponseSender.EnableProcessing(true);


                    // Recorder information is pushed on connect only after the recorder has
                    // started; before that, SetRecorderInformation sends it later.
                    if (FailoverResponseServer.RecorderStarted)
                    {
                        // This remote call runs while stateLock is held, so a slow server delays
                        // every other state change.
                        SetRecorderInformationLocal();
                    }
                }
                else
                {
                    _logSender.EnableProcessing(false);
                    _sendCommandSender.EnableProcessing(false);
                    _sendResponseSender.EnableProcessing(false);
                }
            }
            else
            {
                _logSender.EnableProcessing(false);
                _sendCommandSender.EnableProcessing(false);
                _sendResponseSender.EnableProcessing(false);
            }

            // The new state is stored after the senders are switched, so it is visible to readers
            // only once the senders match it.
            _connectionState = connectionState;
            _attachstate = attachState;
            // The event carries the state just stored and is raised off this thread.
            ThreadPool.QueueUserWorkItem(OnCommunicationStateChangedAsync, new CommunicationStateEventArgs(connectionState, _attachstate, true));
        }

        /// <summary>
        /// Called under stateLock from the channel event handler; the connection state is left as
        /// it was and only the attach state is reset.
        /// </summary>
        private void SetAndFireReconnect()
        {
            Logger.LogInfo("Reconnect, AttachedState: '{0}' to '{1}'", _attachstate, AttachState.NotConnected);
            _attachstate = AttachState.NotConnected;

            // The queued callback blocks on stateLock until the event handler returns, then sees
            // NotConnected and runs InternalStart from scratch.
            ThreadPool.QueueUserWorkItem(this.StartRetryTimerCallBack);
        }

        /// <summary>
        /// A temporary loss: sending pauses while the attach state is kept, so a later
        /// ContextEstablished can resume without attaching again.
        /// </summary>
        private void SetAndFireReestablishing()
        {
            Logger.LogInfo("Reestablishing, ConnectionState: '{0}' to '{1}'", _connectionState, ServerConnectionState.Reconnecting);
            _connectionState = ServerConnectionState.Reconnecting;

            _logSender.EnableProcessing(false);
            _sendCommandSender.EnableProcessing(false);
            _sendResponseSender.EnableProcessing(false);

            // The event reports Reconnecting together with the unchanged attach state.
            ThreadPool.QueueUserWorkItem(OnCommunicationStateChangedAsync, new CommunicationStateEventArgs(_connectionState, _attachstate, false));
        }

        /// <summary>
        /// Resumes after a temporary loss; it is only reached from the Reconnecting state.
        /// </summary>
        private void SetAndFireEstablished()
        {
            Logger.LogInfo("Established, ConnectionState: '{0}' to '{1}'", _connectionState, ServerConnectionState.Connected);
            _connectionState = ServerConnectionState.Connected;

            // Senders resume processing immediately, using the existing server object.
            _logSender.EnableProcessing(true);
            _sendCommandSender.EnableProcessing(true);
            _sendResponseSender.EnableProcessing(true);

            ThreadPool.QueueUserWorkItem(OnCommunicationStateChangedAsync, new CommunicationStateEventArgs(_connectionState, _attachstate, false));
        }

        /// <summary>
        /// Returns true after handing the exception to the restart path, which may itself skip the
        /// restart if one has just happened; callers still rethrow or return false themselves.
        /// </summary>
        private bool CheckExceptionForNeededRemotingRestart(Exception e)
        {
            // Checks for Genuine exceptions that means the remoting must be restarted
            if (e is ServerHasBeenRestarted || e is DestinationIsUnreachable)
            {
                // Only these two GenuineChannels exception types trigger a full rebuild of the
                // channel.
                Logger.LogError("Restarting remoting communication. Exception: {0}", e);
                DoTryRestartRemotingCommunication();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Eventhandler for the channel events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Belikov.GenuineChannels.DotNetRemotingLayer.GenuineEventArgs"/> instance containing the event data.</param>
        private void ServerChannel_GenuineChannelsEvent(object sender, GenuineEventArgs e)
        {
            // Every channel event is logged, null host information and null exceptions included,
            // before any state check.
            Logger.LogInfo("Channel event: {0}, Url: {1}, Exception: {2}.", e.EventType, e.HostInformation == null ? "<NULL>" : e.HostInformation.ToString(), e.SourceException == null ? "<NULL>" : e.SourceException.Message);
            try
            {
                lock (stateLock)
                {
                    // Events that arrive after Stop change nothing.
                    if (_stopped)
                    {
                        return;
                    }

                    switch (e.EventType)
                    {
                        // An established context matters only after a Reconnecting state; on a
                        // first connect InternalStart has already set Connected.
                        case GenuineEventType.ContextEstablished:
                            // This establish communication if it were reconnecting
                            if (_connectionState == ServerConnectionState.Reconnecting)
                                SetAndFireEstablished();
                            break;
                        case GenuineEventType.ContextReestablishing:
                            // This is a temporary error that the communication will try to recover from sometime soon.
                            SetAndFireReestablishing();
                            break;
                        // A lost context, whether permanent or temporary, starts a full reattach
                        // through the retry callback.
                        case GenuineEventType.ContextLost:
                        case GenuineEventType.ContextTemporallyLost:
                            SetAndFireReconnect();
                            break;
                        // A server restart rebuilds the channel under the same time gate as
                        // restarts caused by exceptions.
                        case GenuineEventType.ServerHasBeenRestarted:
                            DoTryRestartRemotingCommunication();
                            break;
                    }
                    // Not logged when the handler throws; the warning below is written instead.
                    Logger.LogInfo("Channel event done: {0}", e.EventType);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failing state change does not
                // escape into the channel's event raising.
                Logger.LogWarning("ServerChannel_GenuineChannelsEvent exception: {0}", ex);
            }
        }

        #region ICommManager members
        /// <summary>
        /// Gets the complete configuration from the server (configuration dto and security dto)
        /// <para>The reponse of class also indicates if the server currently is able to provide the information,
        /// or it is in a backup/standby mode</para>
        /// </summary>
        public CompleteConfigurationDto GetCompleteConfigurationDto(Guid serviceId, bool configDto, bool securityDto)
        {
            // The stopped and compatibility checks throw before any remote call is made.
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            if (!_configurationCompatible)
            {
                throw new ConfigurationIncompatibleException("The operation cannot be called because this service is not compatible with the Management Server");
            }

            try
            {
                // Taken so that a configuration fetch never overlaps the recorder information
                // being set.
                lock (configurationSync)
                {
                    Logger.LogInfo("GetCompleteConfigurationDto ServiceId={0}", serviceId);
                    // Requires the server object; until attach it is null and the call fails
                    // through the catch below.
                    return _serverObject.GetCompleteConfiguration(serviceId, configDto, securityDto);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError("GetCompleteConfigurationDto failed: {0}", e);
                // A restart may be started here, but the original exception still reaches the
                // caller.
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
        }

        /// <summary>
        /// Unlike GetCompleteConfigurationDto, this call does not take configurationSync.
        /// </summary>
        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId,
            RecorderSpecificConfigurationDto recorderSpecificConfiguration)
        {
            Logger.LogInfo("SetRecorderSpecificConfiguration. RecorderId: {0}", recorderId);
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            if (!_configurationCompatible)
            {
                throw new ConfigurationIncompatibleException("The operation cannot be called because this service is not compatible with the Management Server");
            }

            try
            {
                // Goes straight to the server object without checking the connection state.
                return _serverObject.SetRecorderSpecificConfiguration(recorderId, recorderSpecificConfiguration);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogError("SetRecorderSpecificConfiguration failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
        }

        /// <summary>
        /// Returns the server's current configuration versions, after the same stopped and
        /// compatibility checks as GetCompleteConfigurationDto.
        /// </summary>
        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            Logger.LogInfo("GetCurrentConfigurationVersions, Service id: {0}", serviceId);

            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            if (!_configurationCompatible)
            {
                throw new ConfigurationIncompatibleException("The operation cannot be called because this service is not compatible with the Management Server");
            }

            try
            {
                // Any failure is logged only as a warning, then checked for a needed restart and
                // rethrown.
                return _serverObject.GetCurrentConfigurationVersions(serviceId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("GetCurrentConfigurationVersions failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
        }


        /// <summary>
        /// Gets a security token from the server.
        /// </summary>
        public SecurityToken GetSecurityToken(string token)
        {
            // Throws when stopped, but does not check configuration compatibility.
            Logger.LogInfo("GetSecurityToken Token");
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            try
            {
                // The server is asked only when Connected with a server object; otherwise the call
                // falls through to the token built below.
                if (_connectionState == ServerConnectionState.Connected && _serverObject != null)
                {
                    SecurityTokenWithServerTimeDto2 securityTokenDto = _serverObject.GetSecurityToken(token);
                    // The DTO carries the server time along with the token, and is converted into
                    // a SecurityToken.
                    return SecurityTokenWithServerTimeDto2.CreateSecurityToken(securityTokenDto);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("GetSecurityToken failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }

            // If there is no connection to the server an invalid token is returned.
            return new SecurityToken(token, true);
        }

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="logEntry">The log entry.</param>
        public void Log(LogEntry logEntry)
        {
            // Wraps the entry in a one-element array and uses the bundle path.
            Log(new LogEntry[] { logEntry });
        }

        /// <summary>
        /// Logs the specified messages.
        /// </summary>
        /// <param name="logEntries">The event entries.</param>
        public void Log(LogEntry[] logEntries)
        {
            // A null array throws, while an empty array just queues nothing.
            if (logEntries == null)
                throw new ArgumentNullException("logEntries");

            // When logging to the server is disabled in the config, entries are dropped without
            // error.
            if (_serverCommConfig.LogEnabled)
            {
                foreach (LogEntry logEntry in logEntries)
                {
                    // Before Initialize the sender does not exist, so the entries are dropped.
                    if (_logSender != null)
                    {
                        _logSender.QueueMessage(logEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the log to server.
        /// </summary>
        /// <param name="logEntries">The log entries.</param>
        private bool InternalSendLogToServer(LogEntry[] logEntries)
        {
            // Throws to the log processor when stopped instead of returning false.
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            try
            {
                // No server object yet, so the bundle is reported as not sent.
                if (_serverObject == null)
                    return false;

                // The whole bundle goes to the server in one remote call.
                _serverObject.Log(logEntries);
                Logger.LogInfo("Sent logs to server. Log count: {0}", logEntries.Length);
                return true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Only the message is logged, not the stack trace; false tells the processor the
                // bundle was not delivered.
                Logger.LogError("SendLogToServer failed: {0}", e.Message);
                CheckExceptionForNeededRemotingRestart(e);
                return false;
            }
        }

        /// <summary>
        /// Seds the multi notification async.
        /// </summary>
        /// <param name="notificationProfileId">The notification profile id.</param>
        /// <param name="ruleId">The rule id.</param>
        /// <param name="eventTypeId">The event type id.</param>
        /// <param name="triggerId">The trigger id.</param>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="sourceIds">The source ids.</param>
        /// <param name="sourceGroupIds">The source group ids.</param>
        /// <param name="time">The time.</param>
        public Guid SendMultiNotificationAsync(Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            // Returns the command's Token, the same value that is logged when the command is
            // queued and again when it is sent.
            return QueueCommand(new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time));
        }

        /// <summary>
        /// Like the other ...Async methods, this only queues the command and returns its token;
        /// delivery happens later on the command sender.
        /// </summary>
        public Guid SetMatrixViewAsync(Guid matrixId, Guid[] deviceIds)
        {
            return QueueCommand(new SetMatrixViewCommand(matrixId, deviceIds));
        }

        public Guid SetVideoWallPresetAsync(Guid videoWallId, Guid presetId)
        {
            return QueueCommand(new VideoWallCommand(videoWallId, presetId));
        }

        public Guid SetMonitorViewAsync(Guid videoWallId, Guid monitorId, Guid viewId)
        {
            return QueueCommand(new VideoWallCommand(videoWallId, monitorId, viewId));
        }

        /// <summary>
        /// Queues a VideoWallCommand; the constructor overload chosen by the arguments decides
        /// which video wall action it is.
        /// </summary>
        public Guid SetMonitorCamerasAsync(Guid videoWallId, Guid monitorId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds)
        {
            return QueueCommand(new VideoWallCommand(videoWallId, monitorId, layoutId, viewPosition, deviceIds, deviceGroupIds));
        }

        public Guid SetMonitorTextAsync(Guid videoWallId, Guid monitorId, string textToDisplay, Guid layoutId, int viewPosition)
        {
            return QueueCommand(new VideoWallCommand(videoWallId, monitorId, textToDisplay, layoutId, viewPosition));
        }

        public Guid RemoveMonitorCamerasAsync(Guid videoWallId, Guid monitorId, Guid[] deviceIds, Guid[] deviceGroupIds)
        {
            return QueueCommand(new VideoWallCommand(videoWallId, monitorId, deviceIds, deviceGroupIds));
        }

        /// <summary>
        /// Queues the whole status array as one command.
        /// </summary>
        public Guid ReportMediaStatusAsync(MediaStatusEntry[] mediaStatus)
        {
            return QueueCommand(new ReportMediaStatusCommand(mediaStatus));
        }

        public Guid ReportMediaCommittedToDatabaseAsync(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            return QueueCommand(new ReportMediaCommittedToDatabaseCommand(deviceId, startTime, endTime));
        }

        public Guid ReportManualRecordingStateAsync(Guid deviceId, bool isManualRecording)
        {
            return QueueCommand(new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        public Guid EdgeJobUpdatedAsync(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            return QueueCommand(new EdgeJobUpdatedCommand(deviceId, startTime, endTime));
        }

        /// <summary>
        /// Example: while disconnected, 50% is dropped but 0% and 100% are still queued; while
        /// Connected, every value is queued.
        /// </summary>
        public void UpdateRecorderTaskProgressAsync(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            // Do not update status when recorder disconnected.
            // Updating successful or failure status when disconnected is especially important
            // due to assumption  that 100% completion will always be received by Management Server (same for 0% when task starts).
            // Sending success/fail status when reconnected with empty command queue is mandatory (only sending if 0 or 100 would not help).
            if (_connectionState == ServerConnectionState.Connected ||
                (percentComplete == 0 || percentComplete == 100))
            {
                QueueCommand(new UpdateRecorderTaskProgressCommand(taskId, percentComplete, details, status, endTime));
            }
        }

        /// <summary>
        /// The task result calls below return nothing, so their tokens are not passed back to the
        /// caller.
        /// </summary>
        public void RecorderTaskSucceededAsync(long taskId, string result)
        {
            QueueCommand(new RecorderTaskSuccessCommand(taskId, result));
        }

        public void RecorderTaskStoppedAsync(long taskId)
        {
            QueueCommand(new RecorderTaskStoppedCommand(taskId));
        }

        public void RecorderTaskFailedAsync(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            QueueCommand(new RecorderTaskFailedCommand(taskId, description, isFatal, exceptionMessage));
        }

        public void RemoveRecorderTaskAsync(long taskId)
        {
            QueueCommand(new RemoveRecorderTaskCommand(taskId));
        }

        public Guid AddBookmarkAsync(Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            return QueueCommand(new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter));
        }

        public Guid UpdateEventSubscriptionStateAsync(Guid serviceId, bool subscriptionState)
        {
            return QueueCommand(new EventSubscriptionStateChangedCommand(subscriptionState, serviceId));
        }

        public Guid UpdateRecorderStatusAsync(Guid serviceId, RecorderStatuses recorderStatus)
        {
            return QueueCommand(new UpdateRecorderStatusCommand(serviceId, recorderStatus));
        }


        /// <summary>
        /// The compatibility check happens when the command is queued, and throws instead of
        /// queueing.
        /// </summary>
        public Guid UpdateHardwareReadOnlySettingsAsync(Guid hardwareId, string updatedSettingsXml)
        {
            if (!_configurationCompatible)
            {
                throw new ConfigurationIncompatibleException("The operation cannot be called because this service is not compatible with the Management Server");
            }
            return QueueCommand(new UpdateHardwareReadOnlySettingsCommand(hardwareId, updatedSettingsXml));
        }

        public Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests)
        {
            return QueueCommand(new ExecuteRuleActionsCommand(recorderId, ruleActionRequests));
        }

        public Guid ActivateUserDefinedEventOnRemoteSiteAsync(Guid siteId, string userDefinedEventName)
        {
            return QueueCommand(new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName));
        }

        public Guid TriggerEventAsGlobal(Guid recorderId, TriggerEvent triggerEvent)
        {
            return QueueCommand(new TriggerEventAsGlobalCommand(recorderId, triggerEvent));
        }

        public Guid ActivateArchivingAsync(Guid archiveStorageId, ICallContextInfo callContextInfo)
        {
            // Unlike the other commands, this one carries the caller's context, which is passed on
            // to CommandTranslator when it is sent.
            ActivateArchivingCommand c = new ActivateArchivingCommand(archiveStorageId);            
            return QueueCommand(new CommandPackage(c, callContextInfo));
        }

        public Guid DRARIVELActionExecuteAsync(Guid actionId, string actionName, Guid[] targets, TriggerEvent triggerEvent)
        {
            return QueueCommand(new DRARIVELActionExecuteCommand(actionId, actionName, targets, triggerEvent));
        }

        public Guid DRARIVELAction2ExecuteAsync(Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEvent triggerEvent)
        {
            return QueueCommand(new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2, triggerEvent));
        }

        /// <summary>
        /// Takes an already built command and throws when not compatible; its token is not
        /// returned.
        /// </summary>
        public void SendUpdateHardwareDriverCommandAsync(UpdateHardwareDriverCommand command)
        {
            if (!_configurationCompatible)
            {
                throw new ConfigurationIncompatibleException("The operation cannot be called because this service is not compatible with the Management Server");
            }
            QueueCommand(command);
        }

        /// <summary>
        /// Commands without a caller context get a null context.
        /// </summary>
        private Guid QueueCommand(IVisitableCommand command)
        {
            return QueueCommand(new CommandPackage(command, null));
        }

        /// <summary>
        /// Initialize must have run, because the command sender is created there.
        /// </summary>
        private Guid QueueCommand(CommandPackage message)
        {
            Logger.LogInfo("Queueing command. Type: {0}; Token: {1}", message.Command.GetType().Name, message.Command.Token);
            _sendCommandSender.QueueMessage(message);
            // The token is read from the command, so it matches the one written to the log above.
            return message.Command.Token;
        }

        private bool InternalSendCommandToServer(CommandPackage package)
        {
            // Throws into the command processor when stopped.
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            // Returns true although nothing was sent, so the message is dropped instead of waiting
            // for a server object.
            if (_serverObject == null)
            {
                Logger.LogError("SendCommandToServer failed: The serverObject is null. Sending the message is cancelled");
                return true;
            }

            try
            {
                Logger.LogInfo("Sending command. Type: {0}; Token: {1}", package.Command.GetType().Name, package.Command.Token);
                // CommandTranslator maps the command onto the server object's methods; false means
                // the type is not supported, which is logged and the command is still treated as
                // done.
                if (!CommandTranslator.Translate(package.Command, _serverObject, _configurationCompatible, Logger, package.CallContextInfo))
                    Logger.LogError("An unsupported command was attempted sent to the server. Type: {0}; Token: {1}", package.Command.GetType().Name, package.Command.Token);
                else
                    Logger.LogDebug("Command sent. Type: {0}; Token: {1}", package.Command.GetType().Name, package.Command.Token);
                // True means delivered or finished, so the message is not retried.
                return true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (NotSupportedException e)
            {
                // Do not retry if the server throws NotSupportedException as this is final.
                // This will typically happen when trying to set xml settings on 
                // servers without the support.
                if (Logger.IsDebugEnabled)
                    Logger.LogError("SendCommandToServer failed (NotSupportedException - No Retry): {0}", e);
                else
                    Logger.LogError("SendCommandToServer failed (NotSupportedException - No Retry): {0}", e.Message);
                // Returning true treats the command as finished, as the comment above explains.
                return true;
            }
            catch (Exception e)
            {
                // The full exception is logged only when debug logging is on.
                if (Logger.IsDebugEnabled)
                    Logger.LogError("SendCommandToServer failed: {0}", e);
                else
                    Logger.LogError("SendCommandToServer failed: {0}", e.Message);
                CheckExceptionForNeededRemotingRestart(e);
                // False reports the command as not delivered.
                return false;
            }
        }

        /// <summary>
        /// Both arguments are required; the command is processed asynchronously and its response
        /// comes back through ResponseCallback.
        /// </summary>
        public void ProcessCommand(CommandBase command, CommunicationCallContextDto callContext)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (callContext == null)
                throw new ArgumentNullException("callContext");

            Logger.LogInfo("Command received. Type: {0}; Token: {1}", command.GetType().Name, command.Token);

            // Only the user SID, the domain account name and the location address are carried over
            // from the DTO.
            ICallContextInfo callContextInfo = new CallContextInfo(callContext.UserSid, callContext.UserDomainAccountName, callContext.LocationIPAddress);

            CommandProcessor.ProcessAsync(command, callContextInfo, ResponseCallback);
        }

        /// <summary>
        /// The command itself is not used; only its response is queued.
        /// </summary>
        private void ResponseCallback(CommandBase command, ResponseBase response)
        {
            SendResponse(response);
        }

        private void SendResponse(ResponseBase response)
        {
            Logger.LogDebug("Queueing response. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
            // Queued for InternalSendResponseToServer, which sends it when processing is enabled.
            _sendResponseSender.QueueMessage(response);
        }

        /// <summary>
        /// Returns true when the response is sent, unsupported or dropped for lack of a server
        /// object, and false only after a failed remote call.
        /// </summary>
        private bool InternalSendResponseToServer(ResponseBase response)
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            if (_serverObject == null)
            {
                Logger.LogError("SendResponseToServer failed: The serverObject is null. Sending the message is cancelled");
                return true;
            }

            try
            {
                Logger.LogInfo("Sending response. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
                // False from ResponseTranslator means the response type is not supported; this is
                // logged and the response is still treated as done.
                if (!ResponseTranslator.Translate(response, _serverObject))
                    Logger.LogError("An unsupported response was attempted sent to the server. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
                else
                    Logger.LogDebug("Response sent. Type: {0}; Token: {1}", response.GetType().Name, response.Token);
                return true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Unlike the command path, only the message is logged whatever the log level.
                Logger.LogError("SendResponseToServer failed: {0}", e.Message);
                CheckExceptionForNeededRemotingRestart(e);
                return false;
            }
        }

        /// <summary>
        /// Raises ResponseReceived synchronously on the calling thread, unlike the state change
        /// events, which go through the thread pool.
        /// </summary>
        public void ProcessResponse(ResponseBase response)
        {
            if (response == null)
                throw new ArgumentNullException("response");

            // The response object itself is logged in place of its type name.
            Logger.LogInfo("Response received. Type: {0}; Token: {1}", response, response.Token);
            OnResponseReceived(new ResponseEventArgs(response));
        }

        private void OnResponseReceived(ResponseEventArgs e)
        {
            if (ResponseReceived != null)
                ResponseReceived(this,e);
        }

        /// <summary>
        /// Returns null when not Connected, when there is no server object, or when not compatible,
        /// so callers must handle null as well as an array.
        /// </summary>
        public ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            try
            {
                if (_connectionState == ServerConnectionState.Connected && _serverObject != null)
                {
                    if (_configurationCompatible)
                    {
                        Logger.LogInfo("GetRecorderTasks PreviousSequenceNumber={0}", previousSequenceNumber);
                        // Uses the service id of the static Recorder.Instance, not the recorder
                        // passed to the constructor.
                        ServerTaskDto[] taskList = _serverObject.GetRecorderTasks(Recorder.Instance.ServiceId, previousSequenceNumber);
                        return taskList;
                    }
                    Logger.LogInfo("GetRecorderTasks not executed, Recording server and Management Server are not fully compatible");
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("GetRecorderTasks failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
            // Reached after the incompatibility message, or when there is no connection.
            return null;
        }

        /// <summary>
        /// Follows the same rules as GetRecorderTasks: null when disconnected or incompatible, and
        /// exceptions rethrown.
        /// </summary>
        public ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            try
            {
                if (_connectionState == ServerConnectionState.Connected && _serverObject != null)
                {
                    if (_configurationCompatible)
                    {
                        Logger.LogInfo("GetRecorderTasksWithPendingStop");
                        ServerTaskDto[] taskList = _serverObject.GetRecorderTasksWithPendingStop(Recorder.Instance.ServiceId);
                        return taskList;
                    }
                    Logger.LogInfo("GetRecorderTasksWithPendingStop not executed, Recording server and Management Server are not fully compatible");
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("GetRecorderTasksWithPendingStop failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
            return null;
        }

        /// <summary>
        /// Does nothing without a connection; only a failed remote call reaches the caller as an
        /// exception.
        /// </summary>
        public void RemoveRecorderTask(long taskId)
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            try
            {
                if (_connectionState == ServerConnectionState.Connected && _serverObject != null)
                {
                    if (_configurationCompatible)
                    {
                        Logger.LogInfo("RemoveRcorderTask taskId={0}", taskId);
                        _serverObject.RemoveRecorderTask(taskId);
                    }
                    else
                    {
                        Logger.LogInfo("RemoveRcorderTask not executed, Recording server and Management Server are not fully compatible");
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("RemoveRecorderTask failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
        }


        /// <summary>
        /// Synchronous, and unlike UpdateRecorderTaskProgressAsync it drops every update, 0% and
        /// 100% included, while not Connected.
        /// </summary>
        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }
            try
            {
                if (_connectionState == ServerConnectionState.Connected && _serverObject != null)
                {
                    if (_configurationCompatible)
                    {
                        Logger.LogInfo("UpdateRecorderTaskProgress taskId={0}, percentComplete={1}, details='{2}' status={3} endTime={4}", taskId, percentComplete, details, status, endTime);
                        _serverObject.UpdateRecorderTaskProgress(taskId, percentComplete, details, status, endTime);
                    }
                    else
                    {
                        Logger.LogInfo("UpdateRecorderTaskProgress not executed, Recording server and Management Server are not fully compatible");
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("UpdateRecorderTaskProgress failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
        }

        /// <summary>
        /// A null description is logged as empty text but is passed to the server unchanged.
        /// </summary>
        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            try
            {
                if (_connectionState == ServerConnectionState.Connected && _serverObject != null)
                {
                    if (_configurationCompatible)
                    {
                        Logger.LogInfo("RecorderTaskFailed taskId={0}, description='{1}', isFatal={2}, exception='{3}'", taskId, description != null ? description : "", isFatal, exceptionMessage);
                        _serverObject.RecorderTaskFailed(taskId, description, isFatal, exceptionMessage);
                    }
                    else
                    {
                        Logger.LogInfo("RecorderTaskFailed not executed, Recording server and Management Server are not fully compatible");
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("UpdateRecorderTaskProgress failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
        }

        /// <summary>
        /// A null result is logged as "&lt;NULL&gt;" but is passed to the server unchanged.
        /// </summary>
        public void RecorderTaskSucceeded(long taskId, string result)
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            try
            {
                if (_connectionState == ServerConnectionState.Connected && _serverObject != null)
                {
                    if (_configurationCompatible)
                    {
                        Logger.LogInfo("RecorderTaskSucceeded taskId={0}, result={1}", taskId, result != null ? result : "<NULL>");
                        _serverObject.RecorderTaskSucceeded(taskId, result);
                    }
                    else
                    {
                        Logger.LogInfo("RecorderTaskSucceeded not executed, Recording server and Management Server are not fully compatible");
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("UpdateRecorderTaskProgress failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
        }

        /// <summary>
        /// Does nothing without a connection or compatibility; only remote failures are rethrown.
        /// </summary>
        public void RecorderTaskStopped(long taskId)
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            try
            {
                if (_connectionState == ServerConnectionState.Connected && _serverObject != null)
                {
                    if (_configurationCompatible)
                    {
                        Logger.LogInfo("RecorderTaskStopped taskId={0}", taskId);
                        _serverObject.RecorderTaskStopped(taskId);
                    }
                    else
                    {
                        Logger.LogInfo("RecorderTaskStopped not executed, Recording server and Management Server are not fully compatible");
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("RecorderTaskStopped failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
        }

        /// <summary>
        /// Sent with the service id of the static Recorder.Instance.
        /// </summary>
        public void UpdateRecorderStatusData(string infoType, string data)
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            try
            {
                if (_connectionState == ServerConnectionState.Connected && _serverObject != null)
                {
                    if (_configurationCompatible)
                    {
                        Logger.LogDebug("UpdateRecorderStatusData");
                        _serverObject.UpdateRecorderStatusData(Recorder.Instance.ServiceId, infoType, data);
                    }
                    else
                    {
                        Logger.LogInfo("UpdateRecorderStatusData not executed, Recording server and Management Server are not fully compatible");
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("UpdateRecorderStatusData failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
        }

        /// <summary>
        /// Asks the server to promote the new encryption password for the given storage;
        /// IsConfigurationCompatible reads the same flag that the other calls test directly.
        /// </summary>
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }

            try
            {
                if (_connectionState == ServerConnectionState.Connected && _serverObject != null)
                {
                    if (IsConfigurationCompatible())
                    {
                        Logger.LogInfo("PromoteNewEncryptionPassword");
                        _serverObject.PromoteNewEncryptionPassword(recordingStorageId);
                    }
                    else
                    {
                        Logger.LogInfo("PromoteNewEncryptionPassword not executed, Recording server and Management Server are not fully compatible");
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("PromoteNewEncryptionPassword failed: {0}", e);
                CheckExceptionForNeededRemotingRestart(e);
                throw;
            }
        }
        #endregion

        #region ICommManager non public members

        // This is called from recorder interface - shall probably not be in common interface
        public IServiceDiscoveryEngine DiscoveryEngine
        {
            get
            {
                // Always throws NotSupportedException.
                throw new NotSupportedException();
            }
        }

        #region ICommManager filter parameter for DB command CheckMediaDBFailoverType_Sequence_Counters
        /// <summary>
        /// Unlike the other server calls, this never rethrows: it returns an empty array when
        /// stopped, not Connected, without a server object, incompatible, or after a failure.
        /// </summary>
        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid[] trackIds)
        {
            // The empty default is what callers get whenever the server is not asked.
            Guid[] trackIdsOnMountPoints = new Guid[] { };
            try
            {
                if (_stopped || _connectionState != ServerConnectionState.Connected || _serverObject == null)
                {
                    return trackIdsOnMountPoints;
                }
                 
                if (_configurationCompatible)
                {
                    Logger.LogDebug("FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder");
                    // Uses the recorder id of the static Recorder.Instance.
                    trackIdsOnMountPoints = _serverObject.FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Recorder.Instance.RecorderId, trackIds);
                }
                else
                {
                    Logger.LogInfo("FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder not executed, Recording server and Management Server are not fully compatible");
                }

            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger.LogWarning("FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder failed: {0}", e);
                // A restart may still start, but the caller only sees the empty array.
                CheckExceptionForNeededRemotingRestart(e);
            }

            return trackIdsOnMountPoints;
        }
        #endregion

        #endregion

        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public void KeepAlive()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
