/*
 * Connects a recorder to its server over a Web API, keeps that connection alive, and carries logs,
 * commands and responses between the two. Initialize must run first: it builds the communicator,
 * the local Web API server, the three queued senders (logs, commands, responses) and the ping
 * manager. Start then validates the public address, registers, and stores the connection and
 * attach state under stateLock. The senders deliver only while that state is connected and
 * attached. KeepAlive, run by the ping manager, moves the state between Reconnecting and
 * Connected, while Disconnect and Stop tear it down. Commands arriving from the server go to the
 * command processor, and their responses are queued back through the response sender.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Command;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Common.ServerLog;
using VideoOS.Common.ServerLog.Properties;
using VideoOS.Common.Telemetry;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.Recorder.WebApi;
using VideoOS.Recorder.ServerCommunication.WebApi;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder
{
    using ServiceTimeoutException = VideoOS.Common.Integration.WebApi.TimeoutException;
    using ServiceResponseException = VideoOS.Common.Integration.WebApi.ResponseException;
    using LogLevel = Microsoft.Extensions.Logging.LogLevel;
    using CommunicationException = VideoOS.Common.Integration.WebApi.CommunicationException;
    using ForbiddenException = VideoOS.Common.Integration.WebApi.ForbiddenException;
    using UnauthorizedException = VideoOS.IdentityServer.Common.Exceptions.UnauthorizedException;
    using LogResources = VideoOS.Common.Integration.Properties.LogDefinitions;
    using LogItem = VideoOS.Utilities.Telemetry.LogItem;
    using ServerLogType = VideoOS.Common.Integration.Logging.ServerLogType;

    /// <summary>
    /// One instance acts as both the recorder's communication manager and its only service
    /// connection status provider, so GetService and GetServices hand out the same status object
    /// whatever id is asked for.
    /// </summary>
    internal sealed class CommManagerWebApi : ICommManager, RecorderTokenHandler.ITokenRequestCallback, VideoOS.Common.Integration.IServiceConnectionStatusProvider, VideoOS.Common.Integration.IServerConnectionProvider, IDisposable
    {
        /// <summary>
        /// Created in the constructor with this instance as provider; HandleNotConnected subscribes
        /// to its CommunicationBroken event, Disconnect unsubscribes, and KeepAlive reports token
        /// failures to it.
        /// </summary>
        private IServiceConnectionStatus _serviceConnectionStatus;
        /// <summary>
        /// Created in Initialize with KeepAlive as its callback, started by HandleNotConnected with
        /// the status interval after a successful registration, and stopped by Disconnect.
        /// </summary>
        private IPingManager _pingManager;
        private IRecorderInfo _recorder;
        private IRecorderConfig _recorderConfig;
        
        private VideoOS.Common.Integration.IBundleMessageProcessor<LogEntry> _logSender;
        private VideoOS.Common.Integration.ISimpleMessageProcessor<CommandPackage> _sendCommandSender;
        private VideoOS.Common.Integration.ISimpleMessageProcessor<ResponseBase> _sendResponseSender;
        private ICommunicator _communicator;
        private VideoOS.Common.Integration.WebApi.IAccessTokenHandler _recorderAccessTokenHandler;
        /// <summary>
        /// Starts true and is overwritten by each registration response; when false,
        /// ThrowExceptionIfServerIsNotCompatible throws and CommunicationFunction runs the
        /// notCompatible branch instead of calling the server.
        /// </summary>
        private bool _configurationCompatible;
        private IWebApiServer _webApiServer;
        /// <summary>
        /// Set by Stop; once set, ThrowExceptionIfCommunicationIsStopped throws, KeepAlive skips
        /// its call and the retry timer callback returns without starting.
        /// </summary>
        private volatile bool _stopped;
        /// <summary>
        /// Set to true by Disconnect and cleared by SetAndFireStateChanged when the new state is
        /// Connected with Attached or AttachedPending; read through the Disconnected property under
        /// stateLock.
        /// </summary>
        private volatile bool _disconnected;
        /// <summary>
        /// Set as the last step of Initialize, so if Initialize throws part way, StartCommunication
        /// keeps refusing with InvalidOperationException.
        /// </summary>
        private volatile bool _initializedcalled = false;
        /// <summary>
        /// Written only under stateLock, always together with _connectionState in Disconnect and
        /// SetAndFireStateChanged, so the locked getters never see half of an update.
        /// </summary>
        private AttachState _attachstate;
        /// <summary>
        /// Also written alone by SetAndFireReestablishing and SetAndFireReestablished, which change
        /// the connection state but leave the attach state as it is.
        /// </summary>
        private ServerConnectionState _connectionState;

        private RouteHelper _routeHelper;
        private IRecorderEnvironment _recorderEnviroment;

        private readonly VideoOS.Recorder.ServerCommunication.WebApi.IWebApiFactory _webApiFactory;
        /// <summary>
        /// One-shot timer that drives a later StartCommunication attempt; it is disposed and nulled
        /// before each new attempt, in Disconnect and in Dispose, so at most one retry is pending.
        /// </summary>
        private Timer _retryStart;
        /// <summary>
        /// Holds 0 while keep alive calls succeed and 1 after a failure has been reported as
        /// Reestablishing; Interlocked.Exchange flips it so each change of state raises its event
        /// once, not on every ping.
        /// </summary>
        private int keepAliveState;

        /// <summary>
        /// Guards the state pair and _disconnected, and Start, Reinitialize and the retry callback
        /// hold it across a whole StartCommunication. Because Monitor locks are reentrant, the
        /// locked getters can be called from code that already holds it.
        /// </summary>
        private object stateLock = new object();

        private TimeSpan ServiceConnectionStatusInterval
        {
            get
            {
                // The status interval is the server's timeout divided by the configured fraction,
                // using integer tick division; for example 10 seconds with a fraction of 4 gives
                // 2.5 seconds. A fraction of zero throws DivideByZeroException.
                return new TimeSpan(_serverServiceTimeout.Ticks / _recorderConfig.WebApi.TimeoutFraction);
            }
        }

        /// <summary>
        /// The initial 10 seconds sets the interval passed to the status object in the constructor;
        /// HandleNotConnected replaces it with ServiceDiscoveryTimeout from the registration
        /// response.
        /// </summary>
        private TimeSpan _serverServiceTimeout = TimeSpan.FromSeconds(10); // maximum time allowed between calls to a service to know it goes online or offline
        
        /// <summary>
        /// Held by SetRecorderInformationLocal and GetCompleteConfigurationDto, so sending recorder
        /// information and reading the complete configuration never overlap.
        /// </summary>
        private object configurationSync = new object(); // Lock to synchronize access to all methods that gets or sets parts of the configuration
        private DateTime _lastRestartTime = DateTime.MinValue;

        public event EventHandler<CommunicationStateEventArgs> CommunicationStateChanged;

        public event EventHandler<ResponseEventArgs> ResponseReceived;

        public event EventHandler<ServerCommunicationBrokenEventArgs> ServerCommunicationBroken;

        /// <summary>
        /// Each getter takes stateLock, so it returns the value last written inside a locked
        /// update.
        /// </summary>
        public AttachState GetAttachState
        {
            get
            {
                lock (stateLock)
                {
                    return _attachstate;
                }
            }
        }

        public ServerConnectionState GetConnectionState
        {
            get
            {
                lock (stateLock)
                {
                    return _connectionState;
                }
            }
        }

        /// <summary>
        /// Reads both values under a single lock, so the pair always comes from the same update;
        /// SetRecorderInformation relies on this.
        /// </summary>
        public Tuple<ServerConnectionState, AttachState> GetConnectionAndAttachState
        {
            get
            {
                lock (stateLock)
                {
                    return new Tuple<ServerConnectionState, AttachState>(_connectionState, _attachstate);
                }
            }
        }

        /// <summary>
        /// Checks only the connection state; a Connected recorder whose attach state is not
        /// Attached still counts as online.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return GetConnectionState == ServerConnectionState.Connected;
            }
        }

        /// <summary>
        /// Creates an instance of the class CommManagerWebApi
        /// </summary>
        public CommManagerWebApi(IRecorderInfo recorder, IRecorderConfig recorderConfig, IRecorderEnvironment recorderEnvironment) : this(recorder, recorderConfig, recorderEnvironment, new VideoOS.Recorder.ServerCommunication.WebApi.WebApiFactory())
        {
        }

        /// <summary>
        /// Should only be used for testing purposes
        /// </summary>
        internal CommManagerWebApi(IRecorderInfo recorder, IRecorderConfig recorderConfig, IRecorderEnvironment recorderEnvironment, VideoOS.Recorder.ServerCommunication.WebApi.IWebApiFactory webApiFactory)
        {
            _recorder = recorder;
            _recorderConfig = recorderConfig;
            // Route helper keyed by the recorder's service id; every route built below carries
            // that id.
            _routeHelper = new RouteHelper(_recorder.ServiceId.ToString());
            _webApiFactory = webApiFactory;
            _recorderEnviroment = recorderEnvironment;
            
            _configurationCompatible = true;
            // Must come after _recorderConfig is assigned, because ServiceConnectionStatusInterval
            // reads the timeout fraction from it; the interval used here comes from the initial 10
            // second timeout.
            _serviceConnectionStatus = _webApiFactory.CreateServiceConnectionStatus(_recorder.ServiceId, ServiceConnectionStatusInterval, this);
            // Logger is assigned after the status object is created, so nothing called before this
            // point may log through it.
            Logger = _webApiFactory.GetLogger("ClientCommManager");
            RecorderFileStorage = recorderEnvironment.RecorderFileStorage;
        }

        public ILogger Logger { get; }

        public IServerFileStorage RecorderFileStorage { get; }

        /// <summary>
        /// Has to be called to initialize, before doing Start - after a Stop
        /// </summary>
        public void Initialize()
        {
            Logger.LogInformation("Initialize");
            // Server URI from the secure flag, address and Web API port in the configuration;
            // StartCommunication checks that address and port are set, but this line does not.
            var serverUri = new UriManager(_recorderConfig.WebApi.SecureServer).FormAbsolute(_recorderConfig.Server.Address, _recorderConfig.Server.WebApiPort);
            _recorderAccessTokenHandler = new RecorderAccessTokenHandler(_recorderEnviroment.RecorderTokenCache);
            // Every server call below goes through this communicator, which gets its access tokens
            // from the handler built just before it.
            _communicator = _webApiFactory.CreateCommunicator(serverUri, Logger, _recorderAccessTokenHandler, _recorderConfig.WebApi.DecompressionMethod, _recorderConfig.WebApi.ConnectionTimeout);
            _webApiServer = _webApiFactory.CreateWebApiServer(_recorderConfig.WebApi.Port);
            // The bundle processor keeps the entries for a retry when none was handled (0).
            _logSender = _webApiFactory.CreateBundleMessageProcessor<LogEntry>(logEntries => SendLogToServer(logEntries) > 0, new FileMessagePersister<LogEntry>(_recorder.LogsCachePath));
            // The bundle size is kept within 1 to 500 and written back to the configuration; for
            // example 0 or 600 becomes 200, while 1 and 500 stay unchanged.
            if (_recorderConfig.Server.LogBundleMaxCount<1 || _recorderConfig.Server.LogBundleMaxCount>500) _recorderConfig.Server.LogBundleMaxCount = 200;
            _logSender.MaxMessagesPerCall = _recorderConfig.Server.LogBundleMaxCount;
            // The bundle interval is kept within 10 milliseconds to 120 seconds; anything outside,
            // such as 5 milliseconds or 3 minutes, falls back to the 10 millisecond minimum.
            if (_recorderConfig.Server.LogBundleInterval<TimeSpan.FromMilliseconds(10) || _recorderConfig.Server.LogBundleInterval>TimeSpan.FromSeconds(120)) _recorderConfig.Server.LogBundleInterval = TimeSpan.FromMilliseconds(10);
            // Converts the interval to whole milliseconds; for example 120 seconds becomes 120000,
            // and the clamp above keeps the value well inside int range.
            _logSender.MillisecondsBetweenCalls = Convert.ToInt32(_recorderConfig.Server.LogBundleInterval.TotalMilliseconds, CultureInfo.InvariantCulture);
            _sendCommandSender = _webApiFactory.CreateSimpleMessageProcessor<CommandPackage>(SendCommandToServer, false); // Commands are sent one by one
            _sendResponseSender = _webApiFactory.CreateSimpleMessageProcessor<ResponseBase>(SendResponseToServer, false); // Responses are sent one by one
            // The local Web API server on the configured port starts before the senders, so
            // incoming calls can reach this recorder as soon as it registers.
            _webApiServer.Start();
            // logSender and commandSender are potentially in a rest. Start them, so they can return and tell if they should be stopped.
            _logSender.Start(false);
            _sendCommandSender.Start(false);
            _sendResponseSender.Start(false);

            // The ping manager is only created here; it begins pinging when HandleNotConnected
            // calls PingStart after a successful registration.
            _pingManager = _webApiFactory.CreatePingManager(() => KeepAlive());
            _initializedcalled = true;
        }

        /// <summary>
        /// Used by automated tests, allows us to call Initialize and Start from the same thread.
        /// </summary>
        public void Reinitialize()
        {
            // Holds stateLock and calls StartCommunication with retry enabled, which skips Start's
            // failover check and its already-connected shortcuts.
            lock (stateLock)
            {
                StartCommunication(true);
            }
        }
        
        /// <summary>
        /// Will attempt to stop and start the communication manager and create a new server communication. Is called if a service is not available after an attempt to stop the communication in a normal manner.
        /// </summary>
        private void RestartServerCommunication()
        {
            // Disconnect resets the state to Disconnected and NotConnected and unregisters. The
            // following start attempt therefore runs registration again instead of reusing the old
            // attach state.
            var timeNow = DateTime.UtcNow;

            if (_lastRestartTime <= timeNow)
            {
                Disconnect();
                Reinitialize();
                _lastRestartTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Same test as AttachStateOk; CommunicationFunction, GetSecurityToken and
        /// FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder use it before calling the server.
        /// </summary>
        private bool IsConnectedAndAttached
        {
            get
            {
                lock (stateLock)
                {
                    return _connectionState == ServerConnectionState.Connected && _attachstate == AttachState.Attached;
                }
            }
        }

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
        public bool AttachStateOk
        {
            get
            {
                lock (stateLock)
                {
                    return _connectionState == ServerConnectionState.Connected && _attachstate == AttachState.Attached;
                }
            }
        }

        /// <summary>
        /// Called from the communication thread when a communication fails because of access tokens.
        /// </summary>
        /// <param name="reason"></param>
        private void FireServerCommunicationBroken(ServerCommunicationBrokenReason reason)
        {
            // Each handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null delegate.
            var handler = ServerCommunicationBroken;
            if (handler != null)
                handler(this, new ServerCommunicationBrokenEventArgs(reason, _recorder.ServiceId));

            // The state event reports Disconnected with the current attach state, but the stored
            // _connectionState is not changed here.
            var csHandler = CommunicationStateChanged;
            if (csHandler!=null)
                csHandler(this, new CommunicationStateEventArgs(ServerConnectionState.Disconnected, GetAttachState, false));
        }

        /// <summary>
        /// Initializes all kinds of stuf needed to handle communication with the server - registration, heartbeat, reception and sending of messages.
        /// </summary>
        /// <param name="retry"></param>
        private void StartCommunication(bool retry)
        {
            Logger.LogInformation("Start");

            // Throws before any network work when the server address is empty or the Web API port
            // is 0; this check sits outside the try, so the exception reaches the caller.
            if (_recorderConfig.Server.Address.Length == 0 || _recorderConfig.Server.WebApiPort == 0)
            {
                throw new InvalidOperationException("Address and port not set.");
            }

            if (!_initializedcalled)
            {
                // The caller's stack trace goes into the exception message, showing which path
                // tried to start before Initialize.
                StackTrace st = new StackTrace();
                string stackTrace = st.ToString();
                throw new InvalidOperationException("Initialize should be called before calling Start.\n" + stackTrace);
            }

            Logger.LogInformation("Start, ConnectState = {ConnectionState}, AttachState = {AttachState}", GetConnectionState, GetAttachState);

            // An older pending retry is dropped before this attempt, so a failure below can
            // schedule a fresh timer without leaving a second one running.
            if (_retryStart != null)
            {
                _retryStart.Dispose();
                _retryStart = null;
            }
            
            try
            {
                //start server communication
                ValidatePublicUri(_recorderConfig.WebApi.PublicUri);
                // Registration runs only from NotConnected; when the attach state is already
                // Attached or AttachedPending, the code goes straight to reporting Connected with
                // that state.
                var attachState = GetAttachState;
                if (attachState == AttachState.NotConnected)
                {
                    attachState = HandleNotConnected();
                }

                // HandleNotConnected returns Attached whenever it does not throw, so reaching this
                // line after a registration always reports Connected and Attached.
                if (attachState != AttachState.NotConnected)
                {
                    SetAndFireStateChanged(ServerConnectionState.Connected, attachState);
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown first, so the general handler at the end cannot
                // swallow it and schedule a retry.
                throw;
            }
            catch (ServiceUnavailableException ex) // NotConnected/AttachedPending error message from server
            {
                //restart, server not reachable, wait what the server says.
                if (GetAttachState == AttachState.NotConnected && retry)
                {
                    // The server's RetryAfterInSeconds sets the delay, for example 30 becomes
                    // 30000 milliseconds. Timeout.Infinite as the period makes the timer fire
                    // once, and with retry false the failure is dropped without a retry.
                    _retryStart = new Timer((st) => StartRetryTimerCallBack(st), null, (int)TimeSpan.FromSeconds(ex.RetryAfterInSeconds).TotalMilliseconds, Timeout.Infinite);
                }
            }
            catch (ForbiddenException ex) // 'Access forbidden'
            {
                // The forbidden response body is read as a registration response to look for an
                // application error code; when there is no body, response stays null and the retry
                // branch is taken.
                RegisterRecorderResponseModel response = null;
                if (ex.Content != null)
                {
                    response = ex.Content.ToObject<RegisterRecorderResponseModel>();
                }

                if (response != null && response.ErrorCode == ApplicationErrorCode.RecorderAlreadyRegisteredErrorCode)
                {
                    // Reports RecorderAlreadyRegistered to subscribers and returns without a
                    // timer, so this error ends the retry chain.
                    FireServerCommunicationBroken(ServerCommunicationBrokenReason.RecorderAlreadyRegistered);
                    return; // Avoid retrying.
                }else if (GetAttachState == AttachState.NotConnected && retry)
                {
                    // Forbidden access token failure will send us here. Try again in 5 seconds. Failed more times, the server will send us an application code to force us to reregister.
                    _retryStart = new Timer((st) => StartRetryTimerCallBack(st), null, 5000, Timeout.Infinite);
                }
            }
            catch (AccessTokenException ex) when(ex.GetBaseException() is UnauthorizedException ute) //probably a failure to acquire access tokens
            {
                Logger.LogError("There is a problem with the registration of this recorder. Try registering again using the Server Configurator.");
                FireServerCommunicationBroken(ServerCommunicationBrokenReason.RecorderInvalidTokens);
            }
            catch(Exception e) when(e is not AccessTokenException)
            {
                LogException("StartCommunication failed: {0}, will retry later", e);
                if (GetAttachState == AttachState.NotConnected && retry)
                {
                    _retryStart = new Timer((st) => StartRetryTimerCallBack(st), null, 5000, Timeout.Infinite);
                }
            }
        }

        private AttachState HandleNotConnected()
        {
            Logger.LogInformation("Acquire connection point");

            // Registration data comes from the recorder info and configuration; the failover port
            // is cast to ushort to fit the model.
            var registrationProperties = new RegisterRecorderModel
            {
                RecorderId = _recorder.RecorderId,
                RecorderServiceType = (int)_recorderConfig.ServiceType,
                Version = RecorderVersion.V18,
                RecorderName = _recorder.DisplayName,
                HostName = _recorder.HostName,
                WebServiceUri = _recorder.WebServerUri,
                ServerCommunicationWebApiUri = _recorderConfig.WebApi.PublicUri,
                FailoverPort = (ushort)_recorderConfig.FailoverServer.Port
            };

            // Add service connection status event handling
            _serviceConnectionStatus.CommunicationBroken -= CommunicationBroken;
            // Removing before adding keeps exactly one subscription when registration runs again
            // after a disconnect or restart.
            _serviceConnectionStatus.CommunicationBroken += CommunicationBroken;
            var endpoint = _routeHelper.ConstructRecorderRegistrationRoute("registerrecorder");
            // Any exception thrown by this Send propagates out of HandleNotConnected to
            // StartCommunication's catch blocks, leaving the attach state at NotConnected.
            var registrationResponse = _communicator.Send<RegisterRecorderModel, RegisterRecorderResponseModel>(endpoint, registrationProperties);
            // The server's timeout replaces the local one, and the interval derived from it feeds
            // both the status object and the ping manager below; for example 20 seconds with a
            // fraction of 4 gives a 5 second ping.
            _serverServiceTimeout = registrationResponse.ServiceDiscoveryTimeout;
            _configurationCompatible = registrationResponse.Compatible;
            // An incompatible server still counts as attached; the warning goes to the local
            // logger, the log manager and the system log, and later calls are gated by
            // _configurationCompatible.
            if (!_configurationCompatible)
            {
                Logger.LogWarning("Connected to server - but recording server and Management Server are not fully compatible. Some operation may not be possible until the recording server is upgraded.");
                _recorderEnviroment.LogManager.AddLogEntry(LogEntryId.RecorderNotCompatible);
                _recorderEnviroment.AuditAndSystemLogger.SystemLog(LogLevel.Warning, LogEntryId.RecorderNotCompatible, _recorderEnviroment.RecorderInfo.RecorderId, _recorderEnviroment.RecorderInfo.DisplayName, SourceType.Recorder, () => VideoOS.Common.Integration.Properties.LogDefinitions.RecorderNotCompatible);
            }

            _serviceConnectionStatus.Timeout = ServiceConnectionStatusInterval;

            _pingManager.PingStart(ServiceConnectionStatusInterval);

            return AttachState.Attached;
        }

        private void ValidatePublicUri(Uri publicUri)
        {
            // Same address and port check as in StartCommunication, which already ran it outside
            // its try block before calling this method.
            if (_recorderConfig.Server.Address.Length == 0 || _recorderConfig.Server.WebApiPort == 0)
            {
                throw new InvalidOperationException("Address and port not set.");
            }

            var endpoint = _routeHelper.ConstructRecorderVerificationRoute();

            try
            {
                // The response body is discarded; the address counts as validated when Send
                // returns without throwing.
                _communicator.Send<Uri, AddressValidationResponse>(endpoint, publicUri);
                Logger.LogInformation("Public recorder address validated.");
            }
            catch (ExpectationFailedException e) //Backend is compatible and returned a validation error.
            {
                AddressValidationResponse response = null;
                if (e.Content != null)
                {
                    response = e.Content.ToObject<AddressValidationResponse>();
                }

                // When the server's validation response has a message, the log includes its status
                // and message; otherwise it falls back to the exception message.
                if (response?.Message != null)
                {
                    Logger.LogError("Failed to validate public address {Uri} on server ({ResponseWebExceptionStatus}). Server said: {ResponseMessage}", publicUri.AbsoluteUri, response.WebExceptionStatus, response.Message);
                }
                else
                {
                    Logger.LogError("Validate public uri: {Uri} failed. Server did not validate the url because of {ExceptionMessage}", publicUri.AbsoluteUri, e.Message);
                }
                throw;
            }
            catch (SendFailureException e)
            {
                // FormattableString.Invariant formats the URI part with the invariant culture
                // before it is joined to the rest of the text.
                LogException($"{FormattableString.Invariant($"Validate public uri: {publicUri.AbsoluteUri} failed. Send failure occurred calling the management server.")} The failure is likely caused by mismatching protocol between the management server and the recording server. Check that the management server and recording server is both running either encrypted or unencrypted. Exception: {{0}}", e);
                throw;
            }
            catch (TrustFailureException e)
            {
                LogException($"{FormattableString.Invariant($"Validate public uri: {publicUri.AbsoluteUri} failed. Could not validate the management server certificate. Make sure that the management server certificate is trusted.")} Exception: {{0}}", e);
                throw;
            }
            catch (AccessTokenException e)
            {
                LogException($"{FormattableString.Invariant($"Validate public uri: {publicUri.AbsoluteUri} failed with exception:")} {{0}}, will retry later", e);
                throw;
            }
            catch (Exception ex)
            {
                LogException($"{FormattableString.Invariant($"Validate public uri: {publicUri.AbsoluteUri} failed with exception:")} {{0}}, will retry later", ex);
                throw;
            }
        }

        private void LogException(string logMessage, Exception ex)
        {
            // The text and the exception are passed as two structured values instead of being
            // joined into one string.
            Logger.LogError("{Message} {Exception}", logMessage, ex);
        }

        /// <inheritdoc/>
        public bool IsConfigurationCompatible()
        {
            return _configurationCompatible;
        }
 
        /// <summary>
        /// Start communication with the manager server
        /// </summary>
        public AttachState Start(bool retry)
        {
            return Start(retry, false);
        }
        
        /// <summary>
        /// Start communication with the manager server
        /// </summary>
        public AttachState Start(bool retry, bool force)
        {
            // While the failover service holds control this returns NotConnected without touching
            // the stored state or scheduling a retry.
            if (!FailoverResponseServer.CanRecorderCommunicationStart)
            {
                // Failover service is in control. Server communication must wait until it is done.
                return AttachState.NotConnected;
            }

            lock (stateLock)
            {
                // Without force, an already connected and attached recorder is reported as
                // Attached without calling the server.
                if (!force && GetConnectionState == ServerConnectionState.Connected && GetAttachState == AttachState.Attached)
                {
                    return AttachState.Attached;
                }

                // Without force, a new attempt happens only from NoAttempt or while the attach
                // state is AttachedPending. For example, after Disconnect (Disconnected,
                // NotConnected) this returns NotConnected without trying; force skips both
                // shortcuts.
                if (!force && GetConnectionState != ServerConnectionState.NoAttempt && GetAttachState != AttachState.AttachedPending)
                {
                    return GetAttachState;
                }

                // State is read again after the attempt; it can still be NotConnected with a retry
                // timer pending if registration failed.
                StartCommunication(retry);
                Logger.LogInformation("Start done, attachState = {AttachState}", GetAttachState);
                return GetAttachState;
            }
        }

        public void SetRecorderInformation()
        {
            // One locked snapshot, so the connection and attach checks below see the same update.
            var connectionAndAttachState = GetConnectionAndAttachState;
            if (connectionAndAttachState.Item1 == ServerConnectionState.Connected)
            {
                // Information is pushed only when connected and either attached or pending; in any
                // other state the call does nothing.
                if (connectionAndAttachState.Item2 == AttachState.Attached || connectionAndAttachState.Item2 == AttachState.AttachedPending)
                {
                    SetRecorderInformationLocal();
                }
            }
        }

        private void SetRecorderInformationLocal()
        {
            lock (configurationSync)
            {
                // Stays empty when there is no native drivers path, no pack info file, or the file
                // fails signature verification.
                var devicePackInfo = string.Empty;

                if (!string.IsNullOrEmpty(_recorderEnviroment.DriverFactory.NativeDriversPath))
                {
                    var nativePackInfo = Path.Combine(_recorderEnviroment.DriverFactory.NativeDriversPath, "DevicePackInfo.xml");

                    if (File.Exists(nativePackInfo))
                    {
                        using (StreamReader sr = new StreamReader(nativePackInfo))
                        {
                            devicePackInfo = sr.ReadToEnd();
                        }

                        // Keep this in sync with xmlKey on the server.
                        const string xmlKey = "<RSAKeyValue><Modulus>xCx8buWGzDH60QHNzST0QmQVXtjJnIKva+Kq39S2vk1cTrduhIhFdJyRqOHrF1rsvlmunEPaQ1QtoimDrvXpb7wANr3Xlr9VbixuVBp8O+zTfMHElHh7QUAQVhFDoyDgbP3xCWfOu6xx9b/kby0zzIz4zw0gQPCzzUdsNgOFXHM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

                        try
                        {
                            var xmlSignatureHelper = new XmlSignatureHelper(xmlKey);
                            // Failure is signalled only by an exception; any exception other than
                            // OutOfMemoryException clears devicePackInfo, so the server receives
                            // an empty string instead of unverified content.
                            xmlSignatureHelper.VerifyXmlString(devicePackInfo);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                            devicePackInfo = string.Empty;
                            //Server has to manage
                        }
                    }
                }

                // Checked after the file work, so a recorder that begins closing meanwhile sends
                // nothing.
                if (_recorder == null || _recorder.IsClosing)
                {
                    return;
                }

                var recorderInformation = new RecorderInformationModel()
                {
                    DisplayName = _recorder.DisplayName, 
                    HostName = _recorder.HostName, 
                    WebserverUri = _recorder.WebServerUri,
                    ScanRanges = _recorder.ScanRanges, 
                    TimeZone = _recorder.TimeZone, 
                    DevicePackInfoXml = devicePackInfo, 
                    FailoverServerPort = (ushort) _recorderConfig.FailoverServer.Port,
                    DatabasePort = _recorderConfig.Database.ServerPort, 
                    FailoverServerId = _recorderConfig.FailoverServer.FailoverId, 
                    Version = BuildInfo.ProductVersion,
                };

                var endpoint = _routeHelper.ConstructRecorderRegistrationRoute("setrecorderinformation");

                // No catch here: a failed Send propagates to SetRecorderInformation's caller, or
                // through SetAndFireStateChanged into StartCommunication's handlers.
                _communicator.Send<RecorderInformationModel>(endpoint, recorderInformation);
                Logger.LogInformation("Recorder information has been set on the server. Info [Id:{RecorderId}] [Name:{RecorderDisplayName}] [Host:{RecorderHost}] [Uri:{RecorderUri}]",
                    _recorder.RecorderId,
                    _recorder.DisplayName,
                    _recorder.HostName,
                    _recorder.WebServerUri);
            }
        }

        /// <summary>
        /// Runs on a timer thread. It holds stateLock, and any exception other than
        /// OutOfMemoryException is swallowed, because an unhandled exception in a timer callback
        /// ends the process.
        /// </summary>
        private void StartRetryTimerCallBack(object state)
        {
            try
            {
                lock (stateLock)
                {
                    // Does nothing once Stop has run or when another path has already moved the
                    // attach state away from NotConnected.
                    if (_stopped || GetAttachState != AttachState.NotConnected)
                    {
                        return; //No longer needed!
                    }
                    Logger.LogInformation("CommManager: StartRetryTimerCallBack");
                    // Passing true lets a failed attempt schedule the next timer, so retries
                    // continue until one succeeds, the error stops the chain, or Stop runs.
                    StartCommunication(true);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            } 
            catch
            {
            }
        }
        
        /// <summary>
        /// Stops server communication
        /// </summary>
        public void Stop()
        {
            Logger.LogInformation("Stop");
            // The null-conditional calls let Stop run safely even when Initialize was never
            // called.
            _logSender?.Stop();
            _sendCommandSender?.Stop();
            _sendResponseSender?.Stop();
            _webApiServer?.Stop();
            // Disconnect runs before _stopped is set, so its unregister call is still made; after
            // this, server calls throw CommunicationStoppedException.
            Disconnect();
            _stopped = true;
        }

        /// <summary>
        /// Disconnects from server. This also stops all outstanding messages.
        /// </summary>
        public void Disconnect()
        {
            // Returns early, outside the lock, when the manager was never started, so no
            // unregister call is made in that case.
            if (GetConnectionState == ServerConnectionState.NoAttempt && GetAttachState == AttachState.NotConnected)
            {
                return;
            }

            Logger.LogInformation("Disconnect");
            
            lock (stateLock)
            {
                // stop retry timer:
                try
                {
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
                {
                }

                //  stop sending log:
                _logSender?.EnableProcessing(false);

                _sendCommandSender?.EnableProcessing(false);
                _sendResponseSender?.EnableProcessing(false);

                // Stopping the ping here keeps KeepAlive from reporting reconnect states while the
                // recorder is detaching.
                _pingManager?.PingStop();

                _serviceConnectionStatus.CommunicationBroken -= CommunicationBroken;

                //Disconnect from server. Send 'unregister' command
                try
                {
                    var endpoint = _routeHelper.ConstructRecorderRegistrationRoute("unregisterrecorder");
                    // The unregister call is cancelled after 10 seconds (10 * 1000 ms); any
                    // failure is ignored, so the local state below is always reset.
                    using (var cancellationToken = new CancellationTokenSource(10*1000))
                        _communicator?.Send(endpoint, cancellationToken.Token);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception)
                {
                }

                Logger.LogInformation("Disconnect, ConnectionState: '{ConnectionState}' to '{NewConnectionState}'", GetConnectionState, ServerConnectionState.Disconnected);
                Logger.LogInformation("Disconnect, AttachedState:   '{AttachState}' to '{NewAttachState}'", GetAttachState, AttachState.NotConnected);

                // Both values change together inside the lock, and the getters in the next
                // statements read them back through the reentrant lock.
                _connectionState = ServerConnectionState.Disconnected;
                _attachstate = AttachState.NotConnected;

                // Fire event async.
                ThreadPool.QueueUserWorkItem(OnCommunicationStateChangedAsync, new CommunicationStateEventArgs(GetConnectionState, GetAttachState, false));

                _disconnected = true;
            }
        }

        private void OnCommunicationStateChangedAsync(object state)
        {
            var handler = CommunicationStateChanged;
            // The state object is always a CommunicationStateEventArgs queued by this class; the
            // handler is copied first so an unsubscribe cannot null it between check and call.
            handler?.Invoke(this, state as CommunicationStateEventArgs);
        }

        private void SetAndFireStateChanged(ServerConnectionState connectionState, AttachState attachState)
        {
            Logger.LogInformation("Start, ConnectionState: '{ConnectionState}' to '{InputConnectionState}'", GetConnectionState, connectionState);
            Logger.LogInformation("Start, AttachedState:   '{AttachState}' to '{InputAttachState}'", GetAttachState, attachState);

            // Processing is enabled before the new state is stored, so senders running in that
            // window still read the old attach state.
            if (connectionState == ServerConnectionState.Connected && (attachState == AttachState.Attached || attachState == AttachState.AttachedPending))
            {
                lock (stateLock)
                {
                    _disconnected = false;
                }

                // start sending logs, commands and responses
                _logSender.EnableProcessing(true);
                _sendCommandSender.EnableProcessing(true);
                _sendResponseSender.EnableProcessing(true);
                // Recorder information is sent only once the failover side reports the recorder
                // started. If it throws, the state below is never stored, so StartCommunication
                // sees NotConnected and can schedule a retry.
                if (FailoverResponseServer.RecorderStarted)
                {
                    SetRecorderInformationLocal();
                }
            }
            else
            {
                _logSender.EnableProcessing(false);
                _sendCommandSender.EnableProcessing(false);
                _sendResponseSender.EnableProcessing(false);
            }

            // State is stored after the senders are switched, then reported on the thread pool
            // with the new values passed directly.
            lock (stateLock)
            {
                _connectionState = connectionState;
                _attachstate = attachState;
            }
            // Fire event async.
            ThreadPool.QueueUserWorkItem(OnCommunicationStateChangedAsync, new CommunicationStateEventArgs(connectionState, attachState, true));
        }

        /// <summary>
        /// Called when KeepAlive first fails; only the connection state becomes Reconnecting, and
        /// the attach state stays as it was.
        /// </summary>
        private void SetAndFireReestablishing()
        {
            lock (stateLock)
            {
                Logger.LogInformation("Reestablishing, ConnectionState: '{ConnectionState}' to '{NewConnectionState}'", _connectionState, ServerConnectionState.Reconnecting);
                _connectionState = ServerConnectionState.Reconnecting;
            }
            // Pausing the senders keeps queued logs, commands and responses from being attempted
            // while the server is unreachable.
            _logSender.EnableProcessing(false);
            _sendCommandSender.EnableProcessing(false);
            _sendResponseSender.EnableProcessing(false);

            // Fire event async.
            ThreadPool.QueueUserWorkItem(OnCommunicationStateChangedAsync, new CommunicationStateEventArgs(GetConnectionState, GetAttachState, false));
        }

        private void SetAndFireReestablished()
        {
            // Called when KeepAlive succeeds after a failure; the connection goes back to
            // Connected and the senders resume.
            lock (stateLock)
            {
                Logger.LogInformation("Reestablished, ConnectionState: '{ConnectionState}' to '{NewConnectionState}'", _connectionState, ServerConnectionState.Connected);
                _connectionState = ServerConnectionState.Connected;
            }
            _logSender.EnableProcessing(true);
            _sendCommandSender.EnableProcessing(true);
            _sendResponseSender.EnableProcessing(true);

            // Fire event async.
            ThreadPool.QueueUserWorkItem(OnCommunicationStateChangedAsync, new CommunicationStateEventArgs(GetConnectionState, GetAttachState, false));
        }

        /// <summary>
        /// Handles the CommunicationBroken event of the ServiceConnectionStatus class.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommunicationBroken(object sender, ServerCommunicationBrokenEventArgs e)
        {
            // Passes the status object's event arguments on unchanged, with this manager as the
            // sender.
            var handler = ServerCommunicationBroken;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Called by the ping manager at the status interval. Success marks the connection healthy,
        /// and network, response and timeout errors mark it Reconnecting. Token errors go to the
        /// status object, and other exceptions are swallowed so the ping keeps running.
        /// </summary>
        public void KeepAlive()
        {
            if (!_stopped)
            {
                Logger.LogDebug("KeepAlive");
                var endpoint = _routeHelper.ConstructRecorderRegistrationRoute("keepalive");
                try
                {
                    //verify that we are connected to this exact server
                    if (!_communicator.Send<bool>(endpoint))
                    {
                        // Resetting to 0 first makes the EnsureConnected call after the restart a
                        // no-op; the restart reports its own state through SetAndFireStateChanged.
                        Interlocked.Exchange(ref keepAliveState, 0);
                        RestartServerCommunication();
                    }

                    EnsureConnected();
                }
                catch (CommunicationException)
                {
                    EnsureReconnected();
                }
                catch (ServiceResponseException)
                {
                    EnsureReconnected();
                }
                catch (ServiceTimeoutException)
                {
                    EnsureReconnected();
                }
                catch (AccessTokenException)
                {
                    _serviceConnectionStatus?.AuthenticationError();
                }
                catch
                {
                }
            }
            else
            {
                Logger.LogInformation("KeepAlive not executed, Recording server and Management Server are not fully compatible");
            }
        }

        private void EnsureReconnected()
        {
            // Only the first failure in a row sees 0 and fires Reestablishing; later failures see
            // 1 and stay quiet.
            if (Interlocked.Exchange(ref keepAliveState, 1) == 0)
            {
                SetAndFireReestablishing();
            }
        }

        private void EnsureConnected()
        {
            // Only the first success after a failure sees 1 and fires Reestablished; ordinary
            // successes see 0 and do nothing.
            if (Interlocked.Exchange(ref keepAliveState, 0) == 1)
            {
                SetAndFireReestablished();
            }
        }

        /// <summary>
        /// The service id is ignored; there is a single status object for the recorder.
        /// </summary>
        public IServiceConnectionStatus GetService(Guid serviceId)
        {
            return _serviceConnectionStatus;
        }

        public IServiceConnectionStatus[] GetServices()
        {
            return new[] { _serviceConnectionStatus };
        }

        /// <inheritdoc/>
        public CompleteConfigurationDto GetCompleteConfigurationDto(Guid serviceId, bool configDto, bool securityDto)
        {
            // Runs under configurationSync and throws when stopped or incompatible. Booleans are
            // written into the route by bool.ToString, so true and false give
            // "complete/True/False".
            lock (configurationSync)
            {
                Logger.LogInformation("GetCompleteConfigurationDto ServiceId={ServiceId}", serviceId);
                ThrowExceptionIfCommunicationIsStopped();
                ThrowExceptionIfServerIsNotCompatible();
                var endpoint = _routeHelper.ConstructRecorderConfigurationRoute(string.Format(CultureInfo.InvariantCulture, "complete/{0}/{1}", configDto, securityDto));
                return _communicator.Receive<CompleteConfigurationDto>(endpoint);
            }
        }

        /// <inheritdoc/>
        public ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid recorderId, RecorderSpecificConfigurationDto recorderSpecificConfiguration)
        {
            // Unlike the task calls, this sends without checking the attach state and without a
            // lock; a null SystemConfigurationDto throws while building the model.
            Logger.LogInformation("SetRecorderSpecificConfiguration. RecorderId: {RecorderId}", recorderId);
            ThrowExceptionIfCommunicationIsStopped();
            ThrowExceptionIfServerIsNotCompatible();
            var endpoint = _routeHelper.ConstructRecorderConfigurationRoute("setrecorderspecificconfiguration");
            var recorderSpecificConfigurationModel = new RecorderSpecificConfigurationModel(recorderSpecificConfiguration.SystemConfigurationDto.DataSet)
            {
                AdditionalConfiguration = recorderSpecificConfiguration.AdditionalConfiguration,
                RecorderId = recorderId,
                NextUpdate = recorderSpecificConfiguration.SystemConfigurationDto.NextUpdate,
                LastUpdate = recorderSpecificConfiguration.SystemConfigurationDto.LastUpdate
            };

            return _communicator.Send<RecorderSpecificConfigurationModel, ServerResponseStatusDto>(endpoint, recorderSpecificConfigurationModel);
        }

        /// <inheritdoc/>
        public IDictionary<Guid, int> UpdateDriverNumbers(VideoOS.Common.Integration.WebApi.Models.Server.DriverListModel drivers)
        {
            // Goes through TryCommunicate, so it returns null when the recorder is not connected
            // and attached or the server is incompatible; the route is built here rather than by
            // the route helper.
            return TryCommunicate(() =>
            {
                var endpoint = string.Format(CultureInfo.InvariantCulture, "api/recorders/{0}/drivers/updatedrivernumbers", _recorder.ServiceId.ToString());
                var result = _communicator.Send<VideoOS.Common.Integration.WebApi.Models.Server.DriverListModel, IDictionary<Guid, int>>(endpoint, drivers);
                return result;
            }, nameof(UpdateDriverNumbers), null);
        }

        /// <inheritdoc />
        public ConfigurationVersionDto GetCurrentConfigurationVersions(Guid serviceId)
        {
            Logger.LogInformation("GetCurrentConfigurationVersions, Service id: {ServiceId}", serviceId);
            ThrowExceptionIfCommunicationIsStopped();
            ThrowExceptionIfServerIsNotCompatible();
            var endpoint = _routeHelper.ConstructRecorderConfigurationRoute("currentversions");
            // The three version numbers of the server model are copied into the returned DTO in
            // the same order.
            var currentConfigurationModel = _communicator.Receive<VideoOS.Common.Integration.WebApi.Models.Server.CurrentConfigurationVersionsModel>(endpoint);
            var configurationVersion = new ConfigurationVersionDto(
                    currentConfigurationModel.ConfigVersion,
                    currentConfigurationModel.SecurityVersion,
                    currentConfigurationModel.TokenVersion
                );
            return configurationVersion;
        }

        /// <inheritdoc />
        public SecurityToken GetSecurityToken(string token)
        {
            Logger.LogInformation("GetSecurityToken Token");
            ThrowExceptionIfCommunicationIsStopped();
            // A replacement token is asked for only when connected and attached; otherwise, or
            // when the server returns no token, the original string is wrapped with the flag set
            // to true.
            if (IsConnectedAndAttached)
            {
                var replacementTokenModel = new ReplacementTokenModel          
                {
                    ReplacementToken = token
                };
                var tokenModel =
                    _communicator.Send<ReplacementTokenModel, SecurityTokenModel>(_routeHelper.ConstructRecorderRoute("tokens/replacement"), replacementTokenModel);
                if (tokenModel != null && tokenModel.Token != null)
                {
                    return SecurityTokenWithServerTimeDto2.CreateSecurityToken(tokenModel.Token);
                }
            }
            return new SecurityToken(token, true);
        }

        /// <inheritdoc/>
        public void Log(LogEntry logEntry)
        {
            // Wraps the single entry in a one-element array so both overloads share one queueing
            // path.
            Log(new[] { logEntry });
        }

        /// <inheritdoc/>
        public void Log(LogEntry[] logEntries)
        {
            // A null array throws, but null elements are queued as they are.
            if (logEntries == null)
            {
                throw new ArgumentNullException(nameof(logEntries));
            }

            // When server logging is disabled in the configuration, entries are dropped without
            // notice; before Initialize, the null sender also drops them.
            if (_recorderConfig.Server.LogEnabled)
            {
                foreach (LogEntry logEntry in logEntries)
                {
                    // Queue to be able to collect and send them as a bundle.
                    _logSender?.QueueMessage(logEntry);
                }
            }
        }

        /// <summary>
        /// The bundle delegate treats 0 as a failure to retry. Not being attached returns 0 to keep
        /// the entries; success returns the full count.
        /// </summary>
        private int SendLogToServerLegacy(LogEntry[] logEntries)
        {
            if (GetAttachState != AttachState.Attached)
            {
                return 0;
            }
            
            // Convert from LogRecord to LogEntryModel
            var logEntryModel = CreateLogEntryModel(logEntries);
            try
            {
                _communicator.Send<LogEntriesModel>(_routeHelper.ConstructRecorderRoute("log"), logEntryModel);
                Logger.LogInformation("Sent logs to server. Log count: {LogCount}", logEntries.Length);

                return logEntries.Length;
            }
            catch (Exception ex)
            {
                var retry = ShouldRetry(ex);

                LogException(ex, nameof(SendLogToServerLegacy), retry);

                // Retryable errors return 0 so the bundle is kept; any other error returns the
                // full count, so the bundle counts as handled and is not retried.
                return retry ? 0 : logEntries.Length;
            }
        }

        /// <summary>
        /// Warning and Error map one to one, Undefined maps to None, and every other value falls to
        /// Information.
        /// </summary>
        private static LogLevel MapLegacyLogLevel(Common.Integration.LogLevel legacyLogLevel)
        {
            // Legacy 'debug level' was never transferred from the recorder to the Management Server. It was only used to datamine syslogs.
            switch (legacyLogLevel)
            {
                case Common.Integration.LogLevel.Undefined:
                    // Undefined (the legacy verbose level) maps to None so it is not forwarded. Levels that are not listed map
                    // to Information.
                    return LogLevel.None; 
                case Common.Integration.LogLevel.Warning:
                    return LogLevel.Warning;
                case Common.Integration.LogLevel.Error:
                    return LogLevel.Error;
                default:
                    return LogLevel.Information;
            }
        }

        /// <summary>
        /// Forwards one entry to the forwarding logger, choosing its fields by entry type; an entry
        /// of any other type is skipped.
        /// </summary>
        private void SendSingleLogEntry(LogEntry logEntry)
        {
            // Sends log to sql log through the collector

            var logEntryId = (LogEntryId)logEntry.LogId;
            // The enum name is used both as the entry id and as the resource key for the
            // description. The key is looked up without case, as some ids differ in case from
            // the table's names (Snmp and SNMP, Ptz and PTZ).
            var logEntryIdString = logEntryId.ToString();
            // IgnoreCase is a property of the shared resource manager, so setting it here affects
            // every lookup made through it afterwards.
            LogResources.ResourceManager.IgnoreCase = true;
            if (logEntry is LogEntryAudit auditEntry)
            {
                // Audit

                var logEntryLogLevel = LogEntryDefinitions.IsExtendedLog(logEntryId) ? LogLevel.Debug : LogLevel.Information;

                // The item list is built in a callback that receives a culture, so the description
                // is looked up in that culture and formatted with the entry's arguments.
                _recorderEnviroment.ForwardAuditAndSystemLogger.Log(logEntryLogLevel, culture =>
                    new[]
                    {
                        new LogItem(TimestampOverrideProcessor.OriginalTimestampPropertyName, logEntry.TimeStampUtc),
                        new LogItem(LogResources.Field_LogType, ServerLogType.Audit, LogResources.ResourceManager),
                        new LogItem(LogResources.Field_LogEntryId, logEntryIdString),
                        new LogItem(LogResources.Field_ResourceId, logEntry.SourceId),
                        new LogItem(LogResources.Field_ResourceName, logEntry.SourceName),
                        new LogItem(LogResources.Field_Description, VideoOS.Common.Integration.Properties.LogDefinitions.ResourceManager.GetString(logEntryIdString, culture), logEntry.Arguments),
                        new LogItem(LogResources.Field_ResourceLocation, auditEntry.ResourceLocation),
                        new LogItem(LogResources.Field_ResourceType, auditEntry.ResourceTypeValue, VideoOS.Common.Integration.Properties.LogDefinitions.ResourceManager),
                        new LogItem(LogResources.Field_LocationIPAddress, auditEntry.Location),
                        new LogItem(LogResources.Field_UserName, auditEntry.UserCredentials),
                        new LogItem(LogResources.Field_AuditType, auditEntry.AuditTypeValue, VideoOS.Common.Integration.Properties.LogDefinitions.ResourceManager),
                        new LogItem(LogResources.Field_AccessGranted, auditEntry.AccessGrantedValue, LogResources.ResourceManager)
                    });

                return;
            } 
            
            if (logEntry is LogEntryRule ruleEntry)
            {
                // Rule

                _recorderEnviroment.ForwardAuditAndSystemLogger.Log(MapLegacyLogLevel(ruleEntry.LogLevel), culture =>
                    new[]
                    {
                        new LogItem(TimestampOverrideProcessor.OriginalTimestampPropertyName, logEntry.TimeStampUtc),
                        new LogItem(LogResources.Field_LogType, ServerLogType.Rule, LogResources.ResourceManager),
                        new LogItem(LogResources.Field_LogEntryId, logEntryIdString),
                        new LogItem(LogResources.Field_ResourceId, logEntry.SourceId),
                        new LogItem(LogResources.Field_ResourceName, logEntry.SourceName),
                        new LogItem(LogResources.Field_Description, VideoOS.Common.Integration.Properties.LogDefinitions.ResourceManager.GetString(logEntryIdString, culture), logEntry.Arguments),
                        new LogItem(LogResources.Field_SourceType, ruleEntry.SourceTypeValue, VideoOS.Common.Integration.Properties.LogDefinitions.ResourceManager),
                        new LogItem(LogResources.Field_EventTypeId, ruleEntry.EventTypeId),
                        new LogItem(LogResources.Field_EventType, ruleEntry.EventType),
                        new LogItem(LogResources.Field_GeneratorId, ruleEntry.GeneratorId),
                        new LogItem(LogResources.Field_GeneratorType, ruleEntry.GeneratorTypeValue, VideoOS.Common.Integration.Properties.LogDefinitions.ResourceManager),
                        new LogItem(LogResources.Field_GeneratorName, ruleEntry.GeneratorName),
                        new LogItem(LogResources.Field_RuleName, ruleEntry.RuleName),
                        new LogItem(LogResources.Field_ServiceName, ruleEntry.ServiceName)
                    });

                return;
            }

            if (logEntry is LogEntrySystem systemEntry)
            {
                // System

                _recorderEnviroment.ForwardAuditAndSystemLogger.Log(MapLegacyLogLevel(systemEntry.LogLevel), culture =>
                    new[]
                    {
                        new LogItem(TimestampOverrideProcessor.OriginalTimestampPropertyName, logEntry.TimeStampUtc),
                        new LogItem(LogResources.Field_LogType, ServerLogType.Server, LogResources.ResourceManager),
                        new LogItem(LogResources.Field_LogEntryId, logEntryIdString),
                        new LogItem(LogResources.Field_ResourceId, systemEntry.SourceId),
                        new LogItem(LogResources.Field_ResourceName, systemEntry.SourceName),
                        new LogItem(LogResources.Field_Description, VideoOS.Common.Integration.Properties.LogDefinitions.ResourceManager.GetString(logEntryIdString, culture), logEntry.Arguments),
                        new LogItem(LogResources.Field_SourceType, systemEntry.SourceTypeValue, VideoOS.Common.Integration.Properties.LogDefinitions.ResourceManager),
                        new LogItem(LogResources.Field_EventTypeId, systemEntry.EventTypeId),
                        new LogItem(LogResources.Field_EventType, systemEntry.EventType),
                    });

                return;
            }
        }

        private int SendLogToNewServer(LogEntry[] logEntries)
        {
            // Returns 0 when not attached, which the bundle delegate reports as failure.
            if (GetAttachState != AttachState.Attached)
            {
                return 0;
            }

            // Entries go out one at a time, and the exporter's static flag is checked after each.
            for (int i = 0; i < logEntries.Length; i++)
            {
                SendSingleLogEntry(logEntries[i]);
                // Stops at the first failed export and counts that entry as handled. For example,
                // with 5 entries and a failure on the third it returns 3, and the bundle delegate
                // sees a count above zero.
                if (ErrorAwareExporter.LastExportFailed)
                {
                    //there is no reason to continue - so we return
                    return i + 1;
                }
            }

            return logEntries.Length;
        }

        private int SendLogToServer(LogEntry[] logEntries)
        {
            // Throws CommunicationStoppedException after Stop, before either sending path is
            // chosen.
            ThrowExceptionIfCommunicationIsStopped();

            var lowestLogLevel = VideoOS.Utilities.Telemetry.ILoggerExtensions.LowestEnabledLogLevel(_recorderEnviroment.ForwardAuditAndSystemLogger.BaseLogger);
            // When no level is enabled on the forwarding logger, entries go to the REST log route;
            // otherwise they go through the forwarding logger.
            if (lowestLogLevel == LogLevel.None)
            {
                // Fall back to old logging mechanism.
                return SendLogToServerLegacy(logEntries);
            }
            return SendLogToNewServer(logEntries);
        }

        /// <summary>
        /// Always returns three non-null lists, possibly empty; entries of unknown types are
        /// skipped, and each list keeps the input order of its own type.
        /// </summary>
        private static LogEntriesModel CreateLogEntryModel(LogEntry[] logEntries)
        {
            var logEntriesModel = new LogEntriesModel();
            //Values are errorHandled by server
            var auditEntries = new List<LogEntryAuditModel>();
            var systemEntries = new List<LogEntrySystemModel>();
            var ruleEntries = new List<LogEntryRuleModel>();
            
            if (logEntries != null)
            {
                foreach (var logEntry in logEntries)
                {
                    if (logEntry is LogEntryAudit auditEntry)
                    {
                        auditEntries.Add(LogEntryModelConverter.ToModel(auditEntry));
                    }
                    else if (logEntry is LogEntrySystem systemEntry)
                    {
                        systemEntries.Add(LogEntryModelConverter.ToModel(systemEntry));
                    }
                    else if (logEntry is LogEntryRule ruleEntry)
                    {
                        ruleEntries.Add(LogEntryModelConverter.ToModel(ruleEntry));
                    }
                }
            }

            logEntriesModel.AuditLogEntries = auditEntries;
            logEntriesModel.SystemLogEntries = systemEntries;
            logEntriesModel.RuleLogEntries = ruleEntries;
            return logEntriesModel;
        }


        /// <inheritdoc/>
        public Guid SendMultiNotificationAsync(Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            // Each of these methods wraps its arguments in a command, queues it, and returns the
            // command's token at once, before anything is sent.
            var command = new SendMultiNotificationCommand(notificationProfileId, ruleId, eventTypeId, triggerId, recorderId, sourceIds, sourceGroupIds, time);
            return QueueCommand(command);
        }

        /// <inheritdoc />
        public Guid SetMatrixViewAsync(Guid matrixId, Guid[] deviceIds)
        {
            SetMatrixViewCommand command = new SetMatrixViewCommand(matrixId, deviceIds);
            return QueueCommand(command);
        }

        /// <inheritdoc />
        public Guid SetVideoWallPresetAsync(Guid videoWallId, Guid presetId)
        {
            VideoWallCommand command = new VideoWallCommand(videoWallId, presetId);
            return QueueCommand(command);
        }

        /// <inheritdoc />
        public Guid SetMonitorViewAsync(Guid videoWallId, Guid monitorId, Guid viewId)
        {
            VideoWallCommand command = new VideoWallCommand(videoWallId, monitorId, viewId);
            return QueueCommand(command);
        }

        /// <inheritdoc />
        public Guid SetMonitorCamerasAsync(Guid videoWallId, Guid monitorId, Guid layoutId, int viewPosition, Guid[] deviceIds, Guid[] deviceGroupIds)
        {
            VideoWallCommand command = new VideoWallCommand(videoWallId, monitorId, layoutId, viewPosition, deviceIds, deviceGroupIds);
            return QueueCommand(command);
        }

        /// <inheritdoc />
        public Guid SetMonitorTextAsync(Guid videoWallId, Guid monitorId, string textToDisplay, Guid layoutId, int viewPosition)
        {
            VideoWallCommand command = new VideoWallCommand(videoWallId, monitorId, textToDisplay, layoutId, viewPosition);
            return QueueCommand(command);
        }

        /// <inheritdoc />
        public Guid RemoveMonitorCamerasAsync(Guid videoWallId, Guid monitorId, Guid[] deviceIds, Guid[] deviceGroupIds)
        {
            VideoWallCommand command = new VideoWallCommand(videoWallId, monitorId, deviceIds, deviceGroupIds);
            return QueueCommand(command);
        }

        /// <inheritdoc />
        /// <exception cref="CommunicationStoppedException">No connection to server</exception>
        public Guid ReportMediaStatusAsync(MediaStatusEntry2[] mediaStatus, TrackStatusEntry[] trackStatus)
        {
            return QueueCommand(new ReportMediaStatusCommand(mediaStatus, trackStatus));
        }

        /// <inheritdoc /> 
        /// <exception cref="CommunicationStoppedException">No connection to server</exception>
        public Guid ReportMediaCommittedToDatabaseAsync(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            return QueueCommand(new ReportMediaCommittedToDatabaseCommand(deviceId, startTime, endTime));
        }

        public Guid ReportManualRecordingStateAsync(Guid deviceId, bool isManualRecording)
        {
            return QueueCommand(new ReportManualRecordingStateCommand(deviceId, isManualRecording));
        }

        /// <inheritdoc />
        /// <exception cref="CommunicationStoppedException">No connection to server</exception>
        public Guid EdgeJobUpdatedAsync(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            return QueueCommand(new EdgeJobUpdatedCommand(deviceId, startTime, endTime));
        }

        /// <inheritdoc />
        /// <exception cref="CommunicationStoppedException">No connection to server</exception>
        public void UpdateRecorderTaskProgressAsync(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            // progress updates:
            if (GetConnectionState == ServerConnectionState.Connected || percentComplete == 0 || percentComplete == 100)
            {
                // started or completed, send at least one of those
                QueueCommand(new UpdateRecorderTaskProgressCommand(taskId, percentComplete, details, status, endTime));
            }
        }

        /// <inheritdoc />
        /// <exception cref="CommunicationStoppedException">No connection to server</exception>
        public void RecorderTaskSucceededAsync(long taskId, string result)
        {
            QueueCommand(new RecorderTaskSuccessCommand(taskId, result));
        }

        /// <inheritdoc />
        /// <exception cref="CommunicationStoppedException">No connection to server</exception>
        public void RecorderTaskStoppedAsync(long taskId)
        {
            QueueCommand(new RecorderTaskStoppedCommand(taskId));
        }

        /// <inheritdoc />
        /// <exception cref="CommunicationStoppedException">No connection to server</exception>
        public void RecorderTaskFailedAsync(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            QueueCommand(new RecorderTaskFailedCommand(taskId, description, isFatal, exceptionMessage));
        }

        /// <inheritdoc />
        /// <exception cref="CommunicationStoppedException">No connection to server</exception>
        public void RemoveRecorderTaskAsync(long taskId)
        {
            QueueCommand(new RemoveRecorderTaskCommand(taskId));
        }

        public Guid AddBookmarkAsync(Guid[] deviceIds, string header, string description, DateTime timeTrigged, TimeSpan timeBefore, TimeSpan timeAfter)
        {
            var command = new AddBookmarkCommand(deviceIds, header, description, timeTrigged, timeBefore, timeAfter);
            return QueueCommand(command);
        }

        /// <inheritdoc />        
        public Guid UpdateEventSubscriptionStateAsync(Guid serviceId, bool subscriptionState)
        {
            var command = new EventSubscriptionStateChangedCommand(subscriptionState, serviceId);
            return QueueCommand(command);
        }

        /// <inheritdoc />
        public Guid UpdateRecorderStatusAsync(Guid serviceId, RecorderStatuses recorderStatus)
        {
            var command = new UpdateRecorderStatusCommand(serviceId, recorderStatus);
            return QueueCommand(command);
        }

        /// <inheritdoc/>
        public Guid UpdateHardwareReadOnlySettingsAsync(Guid hardwareId, string updatedSettingsXml)
        {
            // fix for case 251698, do not send if recorder is not compatible.
            ThrowExceptionIfServerIsNotCompatible();

            var command = new UpdateHardwareReadOnlySettingsCommand(hardwareId, updatedSettingsXml);
            return QueueCommand(command);
        }

        /// <inheritdoc/>
        public Guid ExecuteRuleActionsAsync(Guid recorderId, RuleActionExecutionRequest[] ruleActionRequests)
        {
            // Each rule action request is converted to its older form before being placed in the
            // command; a null array throws ArgumentNullException from Array.ConvertAll.
            var command = new ExecuteRuleActionsCommand(recorderId, Array.ConvertAll(ruleActionRequests, r => VideoOS.Rules.Boundary.ToOld(r)));
            return QueueCommand(command);
        }

        /// <inheritdoc/>
        public Guid ActivateUserDefinedEventOnRemoteSiteAsync(Guid siteId, string userDefinedEventName, Guid sourceId)
        {
            var command = new ActivateUserDefinedEventOnRemoteSiteCommand(siteId, userDefinedEventName, sourceId);
            return QueueCommand(command);
        }

        /// <inheritdoc/>
        public Guid TriggerEventAsGlobal(Guid recorderId, TriggerEvent triggerEvent)
        {
            var command = new TriggerEventAsGlobalCommand(recorderId, VideoOS.Rules.Boundary.ToOld(triggerEvent));
            return QueueCommand(command);
        }

        /// <inheritdoc/>
        public Guid ActivateArchivingAsync(Guid archiveStorageId, ICallContextInfo callContextInfo)
        {
            var command = new ActivateArchivingCommand(archiveStorageId);
            // The only command here queued with a call context; the others pass a null context
            // through the single-argument overload.
            return QueueCommand(new CommandPackage(command, callContextInfo));
        }

        /// <inheritdoc/>
        public Guid DRARIVELActionExecuteAsync(Guid actionId, string actionName, Guid[] targets, TriggerEvent triggerEvent)
        {
            var command = new DRARIVELActionExecuteCommand(actionId, actionName, targets, VideoOS.Rules.Boundary.ToOld(triggerEvent));
            return QueueCommand(command);
        }

        /// <inheritdoc/>
        public Guid DRARIVELAction2ExecuteAsync(Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEvent triggerEvent)
        {
            var command = new DRARIVELAction2ExecuteCommand(actionId, actionName, targets, targets2, VideoOS.Rules.Boundary.ToOld(triggerEvent));
            return QueueCommand(command);
        }

        /// <inheritdoc/>
        public void SendUpdateHardwareDriverCommandAsync(UpdateHardwareDriverCommand command)
        {
            // Fix for case 266088, the command driver needs a driver-native guid,
            // The ms database will assign a driver ids through the configuration.
            // So update request must wait until the server is compatible and assigning the correct guid.
            ThrowExceptionIfServerIsNotCompatible();

            QueueCommand(command);
        }

        /// <summary>
        /// Queues a command to be sent to the server using Commands RestAPI. The command will be sent later.
        /// </summary>
        /// <param name="command"></param>
        /// <returns>The guid of the command</returns>
        private Guid QueueCommand(IVisitableCommand command)
        {
            return QueueCommand(new CommandPackage(command, null));
        }

        private Guid QueueCommand(CommandPackage message)
        {
            // The token returned is the command's own token, so callers can match a later response
            // to it.
            Logger.LogInformation("Queueing command. Type: {CommandType}; Command Id: {CommandToken}", message.Command.GetType().Name, message.Command.Token);
            _sendCommandSender.QueueMessage(message);
            return message.Command.Token;
        }

        /// <summary>
        /// The command sender's delegate: true removes the message from the queue and false keeps
        /// it for another try.
        /// </summary>
        private bool SendCommandToServer(CommandPackage package)
        {
            ThrowExceptionIfCommunicationIsStopped();

            // Not being attached returns true, so the command is discarded rather than kept.
            if (GetAttachState != AttachState.Attached) //without this optimization the cache will fill during an outage very quickly
            {
                Logger.LogError("SendCommandToServer failed: The Recorder is not attached. Sending the message is cancelled");
                return true; //delete command - nowhere to send it to
            }

            try
            {
                Logger.LogInformation("Sending command. Type: {CommandType}; Command Id: {CommandToken}", package.Command.GetType().Name, package.Command.Token);
                // The compatibility flag from registration is passed on, and the translator
                // returns false for a command type it does not support.
                var result = CommandTranslatorWebApi.Translate(_communicator, package.Command, _configurationCompatible, Logger);
                if (!result)
                {
                    Logger.LogError("An unsupported command was attempted sent to the server. Type: {CommandType}; Command Id: {CommandToken}", package.Command.GetType().Name, package.Command.Token);
                }
                else
                {
                    Logger.LogDebug("Command sent. Type: {CommandType}; Command Id: {CommandToken}", package.Command.GetType().Name, package.Command.Token);
                }
                // An unsupported command also returns true, so it is logged and dropped instead of
                // being retried forever.
                return true; // Command sent
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var retry = ShouldRetry(ex);

                LogException(ex, nameof(SendCommandToServer), retry);

                // Only timeouts and communication errors keep the command; any other exception
                // drops it.
                return !retry;
            }
        }

        /// <summary>
        /// Handles commands arriving from the server: both arguments are required, and the call
        /// context becomes a CallContextInfo for the command processor.
        /// </summary>
        public void ProcessCommand(CommandBase command, CommunicationCallContextDto callContext)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (callContext == null)
            {
                throw new ArgumentNullException(nameof(callContext));
            }

            Logger.LogInformation("Command received. Type: {CommandType}; Command Id: {CommandToken}", command.GetType().Name, command.Token);
            var callContextInfo = new CallContextInfo(callContext.UserSid, callContext.UserDomainAccountName, callContext.LocationIPAddress);
            // The processor runs the command asynchronously and hands its response to
            // ResponseCallback, which queues it for SendResponseToServer.
            VideoOS.Common.Integration.Command.CommandProcessor.ProcessAsync(command, callContextInfo, ResponseCallback);
        }

        private void ResponseCallback(CommandBase command, ResponseBase response)
        {
            SendResponse(response);
        }

        // Queues the response to be sent - will be sent later
        private void SendResponse(ResponseBase response)
        {
            Logger.LogDebug("Queueing response. Type: {ResponseType}; Command Id: {ResponseToken}", response.GetType().Name, response.Token);
            _sendResponseSender.QueueMessage(response);
        }

        /// <summary>
        /// Works like SendCommandToServer: true removes the response from the queue, and false,
        /// returned only for retryable errors, keeps it.
        /// </summary>
        private bool SendResponseToServer(ResponseBase response)
        {
            ThrowExceptionIfCommunicationIsStopped();

            if (GetAttachState != AttachState.Attached) //without this optimization the cache will fill during an outage very quickly
            {
                Logger.LogError("SendResponseToServer failed: The Recorder is not attached. Sending the message is cancelled");
                return true; //delete response - nowhere to send it to
            }

            try
            {
                Logger.LogInformation("Sending response. Type: {ResponseType}; Command Id: {ResponseToken}", response.GetType().Name, response.Token);
                var result = ResponseTranslatorWebApi.Translate(_communicator, response);
                if (!result)
                {
                    Logger.LogError("An unsupported response was attempted sent to the server. Type: {ResponseType}; Command Id: {ResponseToken}", response.GetType().Name, response.Token);
                }
                else
                {
                    Logger.LogDebug("Response sent. Type: {ResponseType}; Command Id: {ResponseToken}", response.GetType().Name, response.Token);
                }
                return true; //response sent
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                var retry = ShouldRetry(ex);

                LogException(ex, nameof(SendResponseToServer), retry);

                return !retry;
            }
        }

        public void ProcessResponse(ResponseBase response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            Logger.LogInformation("Response received. Type: {Response}; Command Id: {ResponseToken}", response, response.Token);
            // Raises ResponseReceived on the calling thread, so subscribers run before this method
            // returns.
            OnResponseReceived(new ResponseEventArgs(response));
        }

        private void OnResponseReceived(ResponseEventArgs e)
        {
            var handler = ResponseReceived;

            handler?.Invoke(this, e);
        }

        /// <inheritdoc/>
        public ServerTaskDto[] GetRecorderTasks(long previousSequenceNumber)
        {
            // this method is only called after Start() with retry = false,
            // meaning retry==false is not expected for this scenario
            // pray this never changes!

            Func<ServerTaskDto[]> compatible = () =>
                {
                    Logger.LogInformation("GetRecorderTasks PreviousSequenceNumber={PreviousSequenceNumber}", previousSequenceNumber);
                    // The previous sequence number goes into the route, so the server can return
                    // only the tasks after it.
                    var m = _communicator.Receive<VideoOS.Common.Integration.WebApi.Models.Server.RecorderTaskModel>(
                         _routeHelper.ConstructTaskRoute(previousSequenceNumber, "recordertasks"));

                    // Returns an empty array when the server sends no model or no task list;
                    // CommunicationFunction returns null when not attached, and notCompatible also
                    // returns null.
                    List<ServerTaskDto> serverTasks = new List<ServerTaskDto>();
                    if (m != null && m.Tasks != null)
                    {
                        foreach (var student in m.Tasks)
                        {
                            serverTasks.Add(new ServerTaskDto() { Details = student.Details, PercentCompleted = student.PercentCompleted, SequenceNumber = student.SequenceNumber, Status = student.Status, TaskDiffGramType = student.TaskDiffGramType, TaskType = student.TaskType, TaskXml = student.TaskXml });
                        }
                    }
                    return serverTasks.ToArray();
                };

            Func<ServerTaskDto[]> notCompatible = () =>
               {
                   Logger.LogInformation("GetRecorderTasks not executed, Recording server and Management Server are not fully compatible");
                   return null;
               };

            return CommunicationFunction(compatible, notCompatible, null);
        }

        /// <inheritdoc/>
        public ServerTaskDto[] GetRecorderTasksWithPendingStop()
        {
            // this method is only called after Start() with retry = false,
            // meaning retry==false is not expected for this scenario
            // pray this never changes!

            Func<ServerTaskDto[]> compatible = () =>
            {
                //Fast pull method
                Logger.LogDebug("GetRecorderTasksWithPendingStop");
                // Takes no sequence number; the route is built here from the service id instead of
                // through the route helper.
                var endpoint = string.Format(CultureInfo.InvariantCulture, "api/recorders/{0}/tasks/recordertaskspendingstop", _recorder.ServiceId.ToString());
                var recorderTasks = _communicator.Receive<VideoOS.Common.Integration.WebApi.Models.Server.RecorderTaskModel>(endpoint);

                List<ServerTaskDto> serverTasks = new List<ServerTaskDto>();
                if (recorderTasks != null && recorderTasks.Tasks != null)
                {
                    foreach (var student in recorderTasks.Tasks)
                    {
                        serverTasks.Add(new ServerTaskDto() { Details = student.Details, PercentCompleted = student.PercentCompleted, SequenceNumber = student.SequenceNumber, Status = student.Status, TaskDiffGramType = student.TaskDiffGramType, TaskType = student.TaskType, TaskXml = student.TaskXml });
                    }
                }
                return serverTasks.ToArray();
            };

            Func<ServerTaskDto[]> notCompatible = () =>
            {
                Logger.LogInformation("GetRecorderTasksWithPendingStop not executed, Recording server and Management Server are not fully compatible");
                return null;
            };

            return CommunicationFunction(compatible, notCompatible, null);
        }

        public void RemoveRecorderTask(long taskId)
        {
            // The task calls below share one pattern: throw when stopped, do nothing when not
            // connected and attached, and only log when the server is incompatible.
            Action compatible = () =>
                {
                    Logger.LogInformation("RemoveRcorderTask taskId={TaskId}", taskId);
                    // Removal is a PATCH with no body to the task's remove route.
                    _communicator.Patch(_routeHelper.ConstructTaskRoute(taskId, "remove"));
                };

            // Server not compatible.
            Action notCompatible = () =>
            {
                Logger.LogInformation("RemoveRcorderTask not executed, Recording server and Management Server are not fully compatible");
            };

            CommunicationFunction(compatible, notCompatible);
        }

        public void UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            Action compatible = () =>
                {
                    Logger.LogInformation("UpdateRecorderTaskProgress taskId={TaskId}, percentComplete={PercentComplete}, details='{Details}' status={Status} endTime={EndTime}", taskId, percentComplete, details, status, endTime);
                    var updateRecorderTaskProgressModel = new VideoOS.Common.Integration.WebApi.Models.Server.UpdateRecorderTaskProgressModel()
                    {
                        Details = details,
                        PercentComplete = percentComplete,
                        Status = status,
                        EndTime = endTime
                    };
                    _communicator.Patch(_routeHelper.ConstructTaskRoute(taskId, "updateprogress"), updateRecorderTaskProgressModel);
                };

            // Server not compatible.
            Action notCompatible = () =>
            {
                Logger.LogInformation("UpdateRecorderTaskProgress not executed, Recording server and Management Server are not fully compatible");
            };

            CommunicationFunction(compatible, notCompatible);
        }

        public void RecorderTaskFailed(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            Action compatible = () =>
                {
                    // A null description is logged as an empty string, but the model sends it as
                    // null.
                    Logger.LogInformation("RecorderTaskFailed taskId={TaskId}, description='{Description}', isFatal={IsFatal}, exception='{ExceptionMessage}'", taskId, description ?? "", isFatal, exceptionMessage);
                    var recorderTaskFailedModel = new VideoOS.Common.Integration.WebApi.Models.Server.RecorderTaskFailedModel()
                    {
                        Description = description,
                        ExceptionMessage = exceptionMessage,
                        IsFatal = isFatal
                    };
                    _communicator.Patch(_routeHelper.ConstructTaskRoute(taskId, "failed"), recorderTaskFailedModel);
                };

            // Server not compatible.
            Action notCompatible = () =>
            {
                Logger.LogInformation("RecorderTaskFailed not executed, Recording server and Management Server are not fully compatible");
            };

            CommunicationFunction(compatible, notCompatible);
        }

        public void RecorderTaskSucceeded(long taskId, string result)
        {
            Action compatible = () =>
                {
                    Logger.LogInformation("RecorderTaskSucceeded taskId={TaskId}, result={Result}", taskId, result ?? "<NULL>");
                    var recorderTaskSuccessModel = new VideoOS.Common.Integration.WebApi.Models.Server.RecorderTaskSuccessModel()
                    {
                        Result = result
                    };
                    // Success is sent with Send while the other task updates use Patch.
                    _communicator.Send(_routeHelper.ConstructTaskRoute(taskId, "success"), recorderTaskSuccessModel);
                };

            // Server not compatible.
            Action notCompatible = () =>
                {
                    Logger.LogInformation("RecorderTaskSucceeded not executed, Recording server and Management Server are not fully compatible");
                };

            CommunicationFunction(compatible, notCompatible);
        }

        public void RecorderTaskStopped(long taskId)
        {
            Action compatible = () =>
                {
                    Logger.LogInformation("RecorderTaskStopped taskId={TaskId}", taskId);
                    _communicator.Patch(_routeHelper.ConstructTaskRoute(taskId, "stopped"));
                };

            // Server not compatible.
            Action notCompatible = () =>
                {
                    Logger.LogInformation("RecorderTaskStopped not executed, Recording server and Management Server are not fully compatible");
                };

            CommunicationFunction(compatible, notCompatible);
        }

        public void UpdateRecorderStatusData(string infoType, string data)
        {
            Action compatible = () =>
                {
                    Logger.LogDebug("UpdateRecorderStatusData");
                    var updateRecorderStatusDataModel = new VideoOS.Common.Integration.WebApi.Models.Server.UpdateRecorderStatusDataModel()
                    {
                        Data = data,
                        InfoType = infoType
                    };
                    _communicator.Patch(_routeHelper.ConstructRecorderRoute("updaterecorderstatusdata"), updateRecorderStatusDataModel);
                };

            // Server not compatible.
            Action notCompatible = () =>
            {
                Logger.LogInformation("UpdateRecorderStatusData not executed, Recording server and Management Server are not fully compatible");
            };

            CommunicationFunction(compatible, notCompatible);
        }
        
        public void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            Action compatible = () =>
                {
                    Logger.LogInformation("PromoteNewEncryptionPassword");
                    // The storage id is formatted into the route with the invariant culture.
                    _communicator.Send(_routeHelper.ConstructRecorderRoute(string.Format(CultureInfo.InvariantCulture, "{0}/promotenewencryptionpassword", recordingStorageId)));
                };

            // Server not compatible.
            Action notCompatible = () =>
                {
                    Logger.LogInformation("PromoteNewEncryptionPassword not executed, Recording server and Management Server are not fully compatible");
                };

            CommunicationFunction(compatible, notCompatible);
        }

        private void ThrowExceptionIfCommunicationIsStopped()
        {
            if (_stopped)
            {
                throw new CommunicationStoppedException("Communication manager is stopped");
            }
        }

        private void ThrowExceptionIfServerIsNotCompatible()
        {
            if (!_configurationCompatible)
            {
                throw new ConfigurationIncompatibleException("The operation cannot be called because this service is not compatible with the Management Server");
            }
        }

        /// <inheritdoc />
        public Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid[] trackIds)
        {
            // Unlike CommunicationFunction, this never throws for being stopped; it returns an
            // empty array when stopped, when not connected and attached, or when the server is
            // incompatible.
            var notArchived = new Guid[0];
            if (!_stopped && IsConnectedAndAttached)
            {
                if (_configurationCompatible)
                {
                    Logger.LogDebug("FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder");
                    var filterTrackIdsModel = new VideoOS.Common.Integration.WebApi.Models.Server.FilterTrackIdsModel
                    {
                        TargetRecorderId = _recorder.RecorderId,
                        TrackIds = trackIds
                    };
                    notArchived = _communicator.Send<FilterTrackIdsModel, Guid[]>(_routeHelper.ConstructRecorderRoute("filtertrackidstothosethatshouldnothavemediaonrecorder"),
                        filterTrackIdsModel);
                }
                else
                {
                    Logger.LogInformation("FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder not executed, Recording server and Management Server are not fully compatible");
                }
            }

            return notArchived;
        }

        /// <summary>
        /// Only timeouts and communication errors return true; ServiceResponseException and every
        /// other type return false, so that message counts as handled and is dropped.
        /// </summary>
        private static bool ShouldRetry(Exception ex)
        {
            // Only retry on timeouts and communication errors,
            // so errors that server can be unavailable for long periods are not in the retry list:
            if ((ex is ServiceTimeoutException || ex is CommunicationException))
            {
                return true;
            }

            return false;
        }

        private void LogException(Exception ex, string methodName, bool retry)
        {
            // Records whether the failed message will be retried next to the method name and
            // exception.
            Logger.LogError("{MethodName} failed ({Retry}) Exception {Exception}", methodName, retry ? "retry" : "no retry", ex);
        }
        
        /// <summary>
        /// Releases the ping manager, the communicator, the token handler when it is disposable,
        /// and the retry timer; the senders and the local Web API server are stopped by Stop, not
        /// here.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_pingManager != null)
                {
                    _pingManager.Dispose();
                }

                _communicator?.Dispose();

                (_recorderAccessTokenHandler as IDisposable)?.Dispose();

                if (_retryStart != null)
                {
                    _retryStart.Dispose();
                    _retryStart = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Adapts actions to the generic version by returning false from each branch; the result is
        /// discarded.
        /// </summary>
        private void CommunicationFunction(Action compatible, Action notCompatible)
        {
            CommunicationFunction(() =>
            {
                compatible();
                return false;
            }, () =>
            {
                notCompatible();
                return false;
            });
        }

        private T CommunicationFunction<T>(Func<T> compatible, Func<T> notCompatible)
        {
            // Returns default(T) when not connected and attached, for example null for an array
            // result.
            return CommunicationFunction(compatible, notCompatible, default(T));
        }
        
        private T CommunicationFunction<T>(Func<T> compatible, Func<T> notCompatible, T defaultValue)
        {

            // Stopped is checked first and throws. When not connected and attached, neither
            // delegate runs and defaultValue comes back; otherwise the compatibility flag picks
            // which delegate runs.
            ThrowExceptionIfCommunicationIsStopped();

            if (IsConnectedAndAttached)
            {
                if (_configurationCompatible)
                {
                    return compatible();
                }
                return notCompatible();
            }
            return defaultValue;
        }

        private T TryCommunicate<T>(Func<T> communication, string functionName, T defaultValue)
        {
            // A null name is logged as "unknown", and when the server is incompatible the caller's
            // default value is returned after a log line.
            functionName ??= "unknown";

            Logger.LogInformation("{FunctionName}", functionName);
            return CommunicationFunction(communication,
                () =>
                {
                    Logger.LogInformation("{FunctionName} not executed, Recording server and Management Server are not fully compatible", functionName);
                    return defaultValue;
                },
                defaultValue);
        }

    }
}
