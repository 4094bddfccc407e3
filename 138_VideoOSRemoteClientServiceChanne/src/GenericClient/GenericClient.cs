using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.SCH.Base;
using VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain;
using VideoOS.Common.Telemetry;
using VideoOS.WebService.Common;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// An object created as part of the ServiceChannel Client API, candidate for promoting, when time permits.
    /// </summary>
    public class GenericClient:IGenericClient
    {
        #region Constants

        /// <summary>
        /// Session not found error
        /// </summary>
        public const int ErrorSessionNotFound = -201000;

        /// <summary>
        /// Bad session ref in msg watch
        /// </summary>
        public const int ErrorRefIntegrErrBadSessRefInMsgWatch = -206002;

        /// <summary>
        /// Bad session ref in item
        /// </summary>
        public const int ErrorRefIntegrErrBadSessRefInSessionMsg = -206009;

        /// <summary>
        /// Not able to connect due to anonymous user denied.
        /// </summary>
        public const int AnonymousClientNotAllowed = -202000;

        /// <summary>
        /// server internal error
        /// </summary>
        public const int ErrorSystemError = -200000;
        #endregion Constants

        #region Private Variables

        private string _sessionID;
        private string _clientName;
        private IMessageCheckTimer _msgChkTimer { get; set; }
        private int _msgChkRunningInterval;
        private int _msgChkRunningErrorInterval;
        private CommunicationSettings _commSettings;
        private bool _closed = false;
        private readonly bool _isOAuthSecure = true;
        private readonly Func<GenericClient, IMessageWatchManagerConnection> _messageWatchManagerFactory;

        private MsgChkData _msgChkData;
        #endregion Private Variables

        #region Public Variables

        /// <summary>
        /// Get or set the user name used to connect for this GenericClient object.
        /// </summary>
        public string ConnectAsUserName
        {
            get
            {
                return this.CommSettings.ConnectAsUserName;
            }
            set
            {
                this.CommSettings.ConnectAsUserName = value;
            }
        }


        /// <summary>
        /// Get or set the password used to connect for this GenericClient object.
        /// </summary>
        public System.Security.SecureString ConnectAsPassword
        {
            get
            {
                return this.CommSettings.ConnectAsPassword;
            }
            set
            {
                this.CommSettings.ConnectAsPassword = value;
            }
        }

        /// <summary>
        /// Get or set the ServiceChannelBaseUrl for this GenericClient object.
        /// </summary>
        public string ServiceChannelBaseUrl
        {
            get
            {
                return this.CommSettings.ServiceChannelBaseUrl;
            }
            set
            {
                this.CommSettings.ServiceChannelBaseUrl = value;
            }
        }

        /// <summary>
        /// Get or set the TimeoutInSeconds value for this GenericClient object.
        /// </summary>
        public int TimeoutInSeconds
        {
            get
            {
                return this.CommSettings.TimeoutInSeconds;
            }
            set
            {
                this.CommSettings.TimeoutInSeconds = value;
            }
        }

        /// <summary>
        /// Get or set the MaxClockSkewInMinutes for this GenericClient object.
        /// </summary>
        public int MaxClockSkewInMinutes
        {
            get
            {
                return this.CommSettings.MaxClockSkewInMinutes;
            }
            set
            {
                this.CommSettings.MaxClockSkewInMinutes = value;
            }
        }


        /// <summary>
        /// This field is not used, but is kept for backwards compatibility.
        /// </summary>
        [Obsolete("This field is not used, but is kept for backwards compatibility.")]
        public string ServiceRegistrationBaseUrl
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// This field is not used, but is kept for backwards compatibility.
        /// </summary>
        [Obsolete("This field is not used, but is kept for backwards compatibility.")]
        public bool ServiceRegistrationEnabled
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Get and set the SessionID for a GenericClient object.
        /// </summary>
        public Guid SessionID
        {
            get
            {
                if (_sessionID == null)
                {
                    return System.Guid.Empty;
                }
                else
                {
                    // Throws if _sessionID is not a Guid string; BeginSessionAsync only stores IDs
                    // that parse, which keeps this getter from failing.
                    return new System.Guid(_sessionID);
                }
            }
            private set
            {
                _sessionID = value.ToString();
            }
        }
        
        /// <summary>
        /// Get and set the ClientName for a GenericClient object. The value must be set before the object is used to connect 
        /// to the ServiceChannel server.
        /// </summary>
        /// <exception cref="ServiceChannelException"></exception>
        public string ClientName
        {
            get
            {
                return _clientName;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new ServiceChannelException("ClientName cannot be null or empty.");

                _clientName = value;
            }
        }

        /// <summary>
        /// Get or set the number of milliseconds to wait for messages sent to server out to be received by all the clients listening
        /// for them.
        /// </summary>
        public int MillisecsToWaitForMsgs { get; set; }
       
        /// <summary>
        /// Get the CommSettings property for a GenericClient object.
        /// </summary>
        public CommunicationSettings CommSettings
        {
            // Throws once the client is closed permanently, so every public property backed by
            // CommSettings also becomes unusable after ForceStopMessageCheck(true).
            get 
            {
                if (_closed)
                    throw new ServiceChannelException("Service Channel client is closed.");
                
                return _commSettings;
            }
            private set
            {
                _commSettings = value;
            }
        }

        /// <summary>
        /// Get MessageWatchers for a GenericClient object.
        /// </summary>
        public MessageWatchList MessageWatchers { get; private set; }

        /// <summary>
        /// Get and set the MsgChkRunningInterval for a GenericClient object. If not specified the default is 1000 milliseconds.
        /// </summary>
        /// <exception cref="ServiceChannelException"></exception>
        public int MsgChkRunningInterval
        {
            get
            {
                return _msgChkRunningInterval;
            }
            set
            {
                if (value <= 0)
                    throw new ServiceChannelException("MsgChkRunningInterval must be a positive integer.");

                _msgChkRunningInterval = value;
            }
        }

        /// <summary>
        /// Get and set the MsgChkRunningErrorInterval for a GenericClient object. 
        /// If not specified the default is 30000 milliseconds.
        /// </summary>
        /// <exception cref="ServiceChannelException"></exception>
        public int MsgChkRunningErrorInterval
        {
            get
            {
                return _msgChkRunningErrorInterval;
            }
            set
            {
                if (value <= 0)
                    throw new ServiceChannelException("MsgChkRunningErrorInterval must be a positive integer.");

                _msgChkRunningErrorInterval = value;
            }
        }

        /// <summary>
        /// Get and set the flag value of UseRecommendedMsgChkInterval.
        /// </summary>
        public bool UseRecommendedMsgChkInterval { get; set; }

        /// <summary>
        /// Get the value MsgChkState for a GenericClient object.
        /// </summary>
        public MsgChkStateEnum MsgChkState { get { return _msgChkData.MsgChkState; } }


        /// <summary>
        /// Get or set a boolean value indicating whether or not Windows Authentication should be used in connections to
        /// the ServiceChannel server (when TokenCache = null).
        /// </summary>
        public bool IsWindows { get; set; }

        #endregion Public Variables

        #region Internal Variables

        /// <summary>
        /// Get the SCH ITokenCache value for a GenericClient object.
        /// </summary>
        public ITokenCache TokenCache { get; }

        #endregion Internal Variables

        #region Internal Properties
        internal ServerAuthentication ServerAuthenticationType
        {
            get
            {
                //If there is a token cache then it is meant for OAuth authentication
                if (TokenCache != null)
                    return _isOAuthSecure ? ServerAuthentication.OAuthSecure : ServerAuthentication.OAuthUnsecure;

                //Use windows identification for local client calls where the Token can't be used (ServerURL=localhost)
                if (IsWindows)
                    return string.IsNullOrEmpty(CommSettings.ConnectAsUserName) ? ServerAuthentication.LegacyWindowsCurrentUser : ServerAuthentication.LegacyWindows;

                return ServerAuthentication.LegacyBasic;
            }
        }

        #endregion Internal Properties

        #region Constructors

        /// <summary>
        /// Create an object of type GenericClient.
        /// </summary>
        public GenericClient() : this(null, true)
        {
        }

        /// <summary>
        /// Create an object of type GenericClient.
        /// </summary>
        /// <param name="tokenCache">Optional ITokenCache used for authentication.</param>
        /// <param name="isOAuthSecure">Optional value indicating if OAuth token should be sent for authentication.</param>
        public GenericClient(ITokenCache tokenCache, bool isOAuthSecure = true) 
            : this(tokenCache, isOAuthSecure, ProxyUtil.GetMessageWatchManagerProxy, (timerCallback) => new MessageCheckTimer(timerCallback))
        {
        }

        internal GenericClient(ITokenCache tokenCache, bool isOAuthSecure, Func<GenericClient,IMessageWatchManagerConnection> messageWatchManagerFactory, Func<TimerCallback, IMessageCheckTimer> messageCheckTimerFactory)
        {
            TokenCache = tokenCache;
            _isOAuthSecure = isOAuthSecure;
            _messageWatchManagerFactory = messageWatchManagerFactory;
            _sessionID = null;

            //Default ClientName is to set it to the value of the windows identity.
            ClientName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

            //Create new object for properties and default property values when a GenericClient object is created.
            CommSettings = new CommunicationSettings();
            CommSettings.ServiceChannelBaseUrl = "http://localhost/ManagementServer/";
            CommSettings.ConnectAsUserName = null;
            CommSettings.ConnectAsPassword = null;
            IsWindows = true;
            
            // Defaults the settings' log sink to this client's logger; an application can still
            // replace it through CommSettings.
            CommSettings.WriteToTextLog = WriteToTextLog;
            MillisecsToWaitForMsgs = 0;

            //Create New object for MessageWatchers and default values
            MessageWatchers = new MessageWatchList();
            MessageWatchers.MessageWatchListUpdated += HandleMessageWatchListUpdated;

            MsgChkRunningInterval = 1000;
            UseRecommendedMsgChkInterval = true;
            MsgChkRunningErrorInterval = 30000;

            _msgChkData = new MsgChkData();
            // The timer is created last because its callback reads _msgChkData and the intervals
            // set above. Timer start and stop is done through Change, with -1 meaning off.
            _msgChkTimer = messageCheckTimerFactory.Invoke(HandleMsgCheckTimerCallback);
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// For a GenericClient object using explicit sessions valid errors found in reslts. If there are communication failures
        /// (like server not accessible etc.) ClientError events are raised.
        /// </summary>
        public event EventHandler<ServerErrorEventArgs> ServerError;

        /// <summary>
        /// For any communication failures (like server not accessible etc.) ClientError events are raised.
        /// </summary>
        public event EventHandler<ClientErrorEventArgs> ClientError;

        /// <summary>
        /// Event raised when a message is received.
        /// </summary>
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Event raised when the message checking state is modified.
        /// </summary>
        public event EventHandler<MsgChkStateChangedEventArgs> MsgChkStateChanged;

        #endregion Events

        #region Public Methods

        /// <summary>
        /// For logging text from client, the application have to implement a method with the signature below and assign the comm object
        /// WriteToTextLog property to this method. This method covers exceptions and additional info text strings used in logging.
        /// </summary>
        /// <param name="ex">The exception to log, or null</param>
        /// <param name="additionalInfo">The additional text to log, or null</param>
        /// <param name="logLevel"></param>
        public void WriteToTextLog(Exception ex, string additionalInfo, LogLevel logLevel)
        {
            // Returns early when both arguments are null, so no empty log entry is written; a null
            // message with an exception is logged as an empty string.
            if (ex == null && additionalInfo == null)
                return; //Nothing to do here...

            var logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("ServiceChannelClient");
            switch (logLevel)
            {
                case LogLevel.Trace:
                    if (ex == null)
                        logger.LogTrace(additionalInfo);
                    else
                        logger.LogTrace(ex, additionalInfo ?? string.Empty);
                    break;
                case LogLevel.Debug:
                    if (ex == null)
                        logger.LogDebug(additionalInfo);
                    else
                         logger.LogDebug(ex, additionalInfo ?? string.Empty);
                    break;
                case LogLevel.Information:
                    if (ex == null)
                        logger.LogInformation(additionalInfo);
                    else
                        logger.LogInformation(ex, additionalInfo ?? string.Empty);
                    break;
                case LogLevel.Warning:
                    if (ex == null)
                        logger.LogWarning(additionalInfo);
                    else
                        logger.LogWarning(ex, additionalInfo ?? string.Empty);
                    break;
                case LogLevel.Error:
                    if (ex == null)
                        logger.LogError(additionalInfo);
                    else
                        logger.LogError(ex, additionalInfo ?? string.Empty);
                    break;
                case LogLevel.Critical:
                    if (ex == null)
                        logger.LogCritical(additionalInfo);
                    else
                        logger.LogCritical(ex, additionalInfo ?? string.Empty);
                    break;
                case LogLevel.None:
                    //Not doing anything...
                    break;
            }
        }
        
        /// <summary>
        /// For logging text from client, the application have to implement a method with the signature below and assign the comm object
        /// WriteToTextLog property to this method. This method covers exceptions and additional info text strings used in logging.
        /// </summary>
        public void WriteToTextLog(string additionalInfo, LogLevel logLevel)
        {
            WriteToTextLog(null, additionalInfo, logLevel);
        }

        #region Message Watch Methods

        /// <summary>
        /// Starts the message check by activating the Running state.
        /// </summary>
        public void StartMessageCheck()
        {
            if (_closed)
                throw new ServiceChannelException("Service Channel client is closed.");

            // A start is ignored while a force stop is in progress, so a restart cannot race the
            // session teardown.
            if (MsgChkState == MsgChkStateEnum.Stopped && !_msgChkData.ForceStopActive)
                ActivateRunningState();
        }

        /// <summary>
        /// Stops the message check state.
        /// </summary>
        public void StopMessageCheck()
        {
            if (_closed)
                throw new ServiceChannelException("Service Channel client is closed.");

            // Stopping is deferred to the next timer tick, which ends the session on the timer
            // thread. If no tick ever fires, the state stays Running.
            if (_msgChkData.MsgChkState != MsgChkStateEnum.Stopped)
                _msgChkData.StopInNextTimerCallback = true;
        }

        /// <summary>
        /// Forces the message check to end, stop command was not used. This method will wait until all steps in HandleMsgCheckTimerCallback
        /// (that handles messages to be removed, added and all received messages) has been executed before exitingg.
        /// If no message check is going on, i.e. HandleMsgCheckTimerCallback is currently not running the method will exit immediately.
        /// This method should only be used in connected mode, i.e. not in parameter polling mode. It is up to the user to decide whether there is 
        /// time to wait for any messages sent to the Client from the server (the user have to use methods found in Session Class).  
        /// </summary>
        /// <param name="closePermanently">if set to <c>true</c> [close permanently].</param>
        /// <returns></returns>
        public bool ForceStopMessageCheck(bool closePermanently)
        {
            if (_closed)
                return false;    // Already closed - don't recurse or wait a max time

            // Returns false when no force stop could be set; the comment beside it states this
            // means no message check turn is active and all states are already handled.
            if (!_msgChkData.TrySetForceStopActive())
                return false;  // There is no Msg Chk turn currently active, meaning that all states are handled. 

            try
            {
                WriteToTextLog("Forcing message check to end, closePermanently = " + closePermanently.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".", LogLevel.Information);

                // Waits for a running timer turn to finish before touching the session, so the
                // session is not ended while that turn is still using it.
                string waitForInactiveMsgChkResult = _msgChkData.WaitForInactiveMsgChk();
                if (waitForInactiveMsgChkResult != null)
                    WriteToTextLog(waitForInactiveMsgChkResult, LogLevel.Information);

                if (_sessionID != null)
                {
                    // These calls run synchronously here; ForceStop is expected to be called from
                    // outside the timer callback, where blocking on the result does not deadlock
                    // the turn it waits for.
                    ClearMessageWatchersFromServerAsync(CancellationToken.None).GetAwaiter().GetResult();
                    EndSessionAsync(CancellationToken.None).GetAwaiter().GetResult();
                }

                ActivateStoppedState();

                if (closePermanently)
                {
                    _closed = true;

                    //Close message timer
                    using (ManualResetEvent manualResetEvent = new ManualResetEvent(false))
                    {
                        _msgChkTimer.Dispose(manualResetEvent);
                        manualResetEvent.WaitOne();
                    }

                    // The handler is unhooked before clearing, so Clear does not push removals
                    // into _msgChkData after it is closed.
                    MessageWatchers.MessageWatchListUpdated -= HandleMessageWatchListUpdated;
                    MessageWatchers.Clear();

                    _msgChkData.Close();
                    _commSettings.Close();
                }
            }
            finally
            {
                // After a permanent close ForceStopActive stays set, so StartMessageCheck can
                // never start again; for a temporary stop it is reset so checking can be
                // restarted.
                if (!closePermanently)
                    _msgChkData.ForceStopActive = false;
            }
            return true;
        }

        #endregion Message Watch Methods

        #region Session Based Client Methods
        /// <summary>
        /// This method sends the messages passed in the messages parameter to the ServiceChannel server, and the server
        /// in turns send the messages to all matching "message watch objects".
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <returns>the number of messages created on the server, 0 if the operation did not complete</returns>
        public int CreateMessages(List<Message> messages)
        {
            return CreateMessagesAsync(messages, CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Creates the messages asynchronous.
        /// </summary>
        /// <param name="messages">The messages.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public async Task<int> CreateMessagesAsync(List<Message> messages, CancellationToken cancellationToken)
        {
            List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessageDataItem> messageDataItems = null;
            List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessage> sCHmessages = new List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessage>();
            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessage sCHmessage;
            foreach (Message message in messages)
            {
                sCHmessage = new VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessage();
                sCHmessage.MsgTypeName = message.MessageTypeName;
                messageDataItems = new List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessageDataItem>();
                VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessageDataItem messageDataItem;
                foreach (MessageData dataInMessage in message.Data)
                {
                    messageDataItem = new VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessageDataItem();
                    messageDataItem.Key = dataInMessage.Key;
                    messageDataItem.Value = dataInMessage.Value;
                    messageDataItems.Add(messageDataItem);
                }
                sCHmessage.DataItems = messageDataItems.ToArray();
                sCHmessages.Add(sCHmessage);
            }

            CreateMessagesMsgOut msgOut = null;
            // messageDataItems passed here holds only the data items of the last message in the
            // loop, or is null when messages is empty.
            msgOut = await VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerProxyManagerWindows.SentMessagesAsync(sCHmessages, messageDataItems, this, cancellationToken).ConfigureAwait(false);

            // Server errors are raised as events and never thrown; callers can tell a failed send
            // only by the return value 0.
            CheckAndFireServerErrors(msgOut.CurrentStatus);
            if (msgOut.CurrentStatus.Status == VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
                return msgOut.NoofSessionMessagesCreated;

            return 0;
        }

        #endregion Session Based Client Methods

        #region Session-free Client Methods

        #region Session-Free Server Info Methods

        /// <summary>
        /// This method returns the names of the clients connected to the server.
        /// </summary>
        /// <returns></returns>
        public List<string> GetConnectedClientNames()
        {
            return GetConnectedClientNamesAsync(CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Get connected client names
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<List<string>> GetConnectedClientNamesAsync(CancellationToken cancellationToken)
        {
            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.GetConnectedClientsMsgOut msgOut = null;
            msgOut = await VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerProxyManagerWindows.GetConnectedClientNamesAsync(this, cancellationToken).ConfigureAwait(false);
            CheckAndFireServerErrors(msgOut.CurrentStatus);

            List<string> clientNames = new List<string>();
            if (msgOut.CurrentStatus.Status == VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
            {
                //fill list
                foreach (VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHclient schClient in msgOut.Clients)
                {
                    clientNames.Add(schClient.ClientName);
                }
            }
            return clientNames;
        }

        /// <summary>
        /// This method returns the configured match operators installed on the server.
        /// </summary>
        /// <returns></returns>
        public List<MatchOperator> GetMatchOperators()
        {
            return GetMatchOperatorsAsync(CancellationToken.None).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Gets the match operators.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public async Task<List<MatchOperator>> GetMatchOperatorsAsync(CancellationToken cancellationToken)
        {
            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.GetAllMatchOperatorsMsgOut msgOut = null;
            msgOut = await VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerProxyManagerWindows.GetMatchOperatorsAsync(this, cancellationToken).ConfigureAwait(false);
            CheckAndFireServerErrors(msgOut.CurrentStatus);

            List<MatchOperator> operators = new List<MatchOperator>();
            if (msgOut.CurrentStatus.Status == VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
            {
                //fill list
                foreach (VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.MatchOperator mo in msgOut.MatchOperators)
                {
                    operators.Add(new MatchOperator(mo.Name, mo.Description));
                }
            }
            return operators;
        }

        #endregion Session-Free Server Info Methods
        #endregion Session-free Client Methods
        #endregion Public Methods


        #region Internal Methods
        internal IMessageWatchManagerConnection CreateMessageWatchManager()
        {
            return _messageWatchManagerFactory(this);
        }

        /// <summary>
        /// Gets the name of the method.
        /// </summary>
        /// <returns></returns>
        internal string GetMethodName()
        {
            System.Diagnostics.StackFrame sf = new System.Diagnostics.StackFrame(1);
            return sf.GetMethod().Name;
        }

        /// <summary>
        /// Gets the name of the calling method.
        /// </summary>
        /// <returns></returns>
        protected string GetCallingMethodName()
        {
            // Frame 2 is the caller's caller. Inlining by the JIT can shift frames, so the name is
            // suitable for logs only.
            System.Diagnostics.StackFrame sf = new System.Diagnostics.StackFrame(2);
            return sf.GetMethod().Name;
        }

        #endregion Internal Methods

        #region Private Methods
        
        /// <summary>
        /// Converts to SCH client op status.
        /// </summary>
        /// <param name="contractOpStatus">The contract op status.</param>
        /// <param name="opStatus">The op status.</param>
        /// <returns></returns>
        private bool ConvertToSchClientOpStatus(VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum contractOpStatus, out OperationStatus opStatus)
        {
            opStatus = OperationStatus.Undefined;
            // The match is by enum name, not by numeric value, so the two enums can number their
            // members differently; Enum.Parse here ignores case.
            if (EnumUtil.IsDefined(opStatus.GetType(), contractOpStatus.ToString()))
            {
                opStatus = (OperationStatus)Enum.Parse(opStatus.GetType(), contractOpStatus.ToString(), true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called when errors reported, performs the process of informing the subscribing recipient if any errors are to be reported
        /// </summary>
        /// <param name="errorContext">The error context.</param>
        /// <param name="operationStatus">The status of the operation and errors encountered</param>
        private ServerErrorEventArgs CheckAndFireServerErrors(string errorContext, VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus operationStatus)
        {
            List<ServerError> serverErrorList = new List<ServerError>();
            bool sessionNotFoundErrorOccurred = false;
            bool accessDeniedErrorOccurred = false;
            foreach (VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.ErrorItem errorItem in operationStatus.Errors)
            {
                WriteToTextLog("Server error received: [" + errorItem.ErrorNumber.ToString() + "] " + errorItem.ErrorDescription, LogLevel.Warning);
                serverErrorList.Add(new ServerError(errorItem.ErrorNumber, errorItem.ErrorDescription));
                //This error should trigger clearing sessions in the client, so that new sessions are created. Also its a prerequisite for clearing the client ids at the server
                if (errorItem.ErrorNumber == ErrorSessionNotFound || errorItem.ErrorNumber == ErrorRefIntegrErrBadSessRefInMsgWatch
                    || errorItem.ErrorNumber == ErrorRefIntegrErrBadSessRefInSessionMsg)
                {
                    sessionNotFoundErrorOccurred = true;
                }
                //This error should trigger clearing token-related secrets in the client
                if (errorItem.ErrorNumber == AnonymousClientNotAllowed)
                {
                    accessDeniedErrorOccurred = true;
                }
            }

            if (serverErrorList.Count > 0)
            {
                OperationStatus fromStatus;
                // The conversion result is ignored; when the contract status has no matching name,
                // the event reports OperationStatus.Undefined.
                ConvertToSchClientOpStatus(operationStatus.Status, out fromStatus);
                ServerErrorEventArgs e = new ServerErrorEventArgs(errorContext, null, fromStatus, serverErrorList);
                e.SessionNotFoundErrorOccurred = sessionNotFoundErrorOccurred;
                e.AccessDeniedErrorOccurred = accessDeniedErrorOccurred;

                OnServerError(e);
                return e;
            }

            return null;
        }

        /// <summary>
        /// Called when errors reported, performs the process of informing the subscribing recipient if any errors are to be reported
        /// </summary>
        /// <param name="operationStatus">The status of the operation and errors encountered</param>
        private ServerErrorEventArgs CheckAndFireServerErrors(VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus operationStatus)
        {
            // GetCallingMethodName skips this wrapper and the method that called it, so the error
            // context names the public operation, for example CreateMessagesAsync, rather than
            // this overload.
            return CheckAndFireServerErrors(GetCallingMethodName(), operationStatus);
        }

        /// <summary>
        /// This method will check for unhandled exceptions in the ClientError event recipient and check for left
        /// over ClientErrors if we are no longer running.
        /// </summary>
        /// <param name="errorContext"></param>
        /// <param name="clientExc">The client exc.</param>
        internal void PrepareAndFireClientError(string errorContext, Exception clientExc)
        {
            try
            {
                ClientErrorEventArgs e = new ClientErrorEventArgs(errorContext, clientExc);
                OnClientError(e);
            }
            catch(Exception ex)
            {
                WriteToTextLog(ex, "Exception occurred during Generic ClientError event.", LogLevel.Error);
            }
        }

        /// <summary>
        /// This method will check for unhandled exceptions in the ClientError event recipient and check for left
        /// over ClientErrors if we are no longer running.
        /// </summary>
        /// <param name="clientExc">The client exc.</param>
        internal void PrepareAndFireClientError(Exception clientExc)
        {
            PrepareAndFireClientError(GetCallingMethodName(), clientExc);
        }

        /// <summary>
        /// Raises the <see cref="E:ServerError" /> event.
        /// </summary>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerErrorEventArgs"/> instance containing the event data.</param>
        protected virtual void OnServerError(ServerErrorEventArgs e)
        {
            // Handler exceptions are caught and logged, so a faulty subscriber cannot abort the
            // timer turn that raised the event.
            var handler = ServerError;
            if (handler != null)
            {
                try
                {
                    handler.Invoke(this, e);
                }
                catch (Exception ex)
                {
                    WriteToTextLog(ex, "Exception occurred during the ServerError event: " + ex.Message, LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ClientError" /> event.
        /// </summary>
        /// <param name="e">The <see cref="VideoOS.RemoteClient.ServiceChannel.GenericClient.ClientErrorEventArgs"/> instance containing the event data.</param>
        protected virtual void OnClientError(ClientErrorEventArgs e)
        {
            var handler = ClientError;
            if (handler != null)
            {
                try
                {
                    handler.Invoke(this, e);
                }
                catch (Exception ex)
                {
                    WriteToTextLog(ex, "Exception occurred during the ClientError event: " + ex.Message, LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:MessageReceived" /> event.
        /// </summary>
        /// <param name="e">The <see cref="MessageReceivedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnMessageReceived(MessageReceivedEventArgs e)
        {
            var handler = MessageReceived;
            if (handler != null)
            {
                try
                {
                    handler.Invoke(this, e);
                }
                catch (Exception ex)
                {
                    WriteToTextLog(ex, "Exception occurred during the MessageReceived event: " + ex.Message, LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:MsgChkModeChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="MsgChkStateChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnMsgChkModeChanged(MsgChkStateChangedEventArgs e)
        {
            var handler = MsgChkStateChanged;
            if (handler != null)
            {
                try
                {
                    handler.Invoke(this, e);
                }
                catch (Exception ex)
                {
                    WriteToTextLog(ex, "Exception occurred during the MsgChkModeChanged event: " + ex.Message, LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// Method used when a LISTENING client wants to attach as a listener to one or more of the servers broadcasting channels and there by
        /// receive messages that are broadcasted on any of these channels (depending on which messages are broadcasted on which channels).
        /// 
        /// This method is run via a Timer with a variable interval.
        /// role: Control what is going to be done in each tick.
        ///       If there is no active session yet, create the session.
        ///       If a client wants one or more broadcastChannels to be send between
        ///       server and this client, just add the new broadcastChannels.
        /// </summary>
        /// <param name="state">object - not used</param>
        private async void HandleMsgCheckTimerCallback(object state)
        {
            if (_closed)
                return;

            // Only one timer turn runs at a time; a tick that finds a turn still in progress
            // returns at once, so a slow server never causes overlapping turns to run together.
            // The finally block below must always clear MsgChkActive, or every later tick would
            // return here and message checking would silently stop.
            if (!_msgChkData.TrySetMsgChkActive())
                return;  // a previous Msg Chk turn is still in progress. 

            try
            {
                // A stop request is only carried out here, on the timer thread, so clearing
                // watchers and ending the session never runs at the same time as another turn's
                // server calls.
                if (_msgChkData.StopInNextTimerCallback)
                {
                    if (_sessionID != null)
                    {
                        await ClearMessageWatchersFromServerAsync(CancellationToken.None).ConfigureAwait(false);
                        await EndSessionAsync(CancellationToken.None).ConfigureAwait(false);
                    }
                    ActivateStoppedState();
                    // The flag is cleared only after the stopped state is active. A timer tick
                    // that fires in between still sees the stop request rather than running a
                    // normal turn.
                    _msgChkData.StopInNextTimerCallback = false;
                    return;
                }

                // When no watchers or pending changes exist, no session is opened and the server
                // is never contacted.
                if (_msgChkData.SumOfAllCounts == 0)
                    return;  //nothing to do in this turn

                await BeginSessionIfNoneAsync(CancellationToken.None).ConfigureAwait(false);

                // BeginSessionIfNoneAsync only logs its failures, so a null session here means the
                // server could not be reached or refused; this turn is skipped and the next tick
                // retries.
                if (_sessionID == null)
                    return;  //nothing we can do due to error return

                List<MessageWatch> watchersToAdd;
                List<MessageWatch> watchersToRemove;
                List<MessageWatch> expressionsToRemove;

                // Changes are taken as a snapshot in the order remove watches, remove expressions,
                // then add. This way a watch removed and re-added in the same interval ends up
                // present on the server.
                _msgChkData.GetAllServerMessagesForProcessing(out watchersToAdd, out watchersToRemove, out expressionsToRemove);

                await RemoveMessageWatchFromServerAsync(watchersToRemove, CancellationToken.None).ConfigureAwait(false);
                // Any step above may have cleared _sessionID after a session-lost or access-denied
                // error, so the session is re-created after each server call; without this, later
                // steps in the same turn would hit a null session and only log an error.
                await BeginSessionIfNoneAsync(CancellationToken.None).ConfigureAwait(false);

                await RemoveExpressionsFromServerAsync(expressionsToRemove, CancellationToken.None).ConfigureAwait(false);
                await BeginSessionIfNoneAsync(CancellationToken.None).ConfigureAwait(false);

                await AddWatchAndExpressionsToServerAsync(watchersToAdd, CancellationToken.None).ConfigureAwait(false);
                await BeginSessionIfNoneAsync(CancellationToken.None).ConfigureAwait(false);

                await CheckForServerMessagesAsync(CancellationToken.None).ConfigureAwait(false);
                await BeginSessionIfNoneAsync(CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception exc)
            {

                //Prepare error information and raise ClientError event
                PrepareAndFireClientError(exc);

                WriteToTextLog(exc, null, LogLevel.Error);
            }
            finally
            {
                // Processing lists are always cleared, even on exception, so a failed turn's items
                // are not reprocessed by the next turn.
                _msgChkData.ClearAllProcessingWatchers();
                _msgChkData.MsgChkActive = false;
            }
        }

        /// <summary>
        /// Creates a session if none exists.
        /// </summary>
        private async Task BeginSessionIfNoneAsync(CancellationToken cancellationToken)
        {
            // A session is (re)established either when none exists or when an earlier attempt to
            // send all watchers failed; in both cases the full watcher set is resent, so the
            // server's view is rebuilt from the complete list rather than from the queued changes.
            if (_sessionID == null || !_msgChkData.AllWatchersSentToServer)
            {
                // A pending stop suppresses session creation, so a stop request is never followed
                // by opening a fresh session that would then have to be ended again.
                if (!_msgChkData.StopInNextTimerCallback)
                {
                    bool createdSession = true;
                    if (_sessionID == null)
                    {
                        WriteToTextLog("Session variable is null. Trying to create a new session.", LogLevel.Information);
                        var gotSessionid = await BeginSessionAsync(cancellationToken).ConfigureAwait(false);
                        createdSession = gotSessionid;
                        if (createdSession)
                        {
                            WriteToTextLog("Session started: '" + SessionID.ToString() + "'; Connect credentials: " + GetConnectCredToDisplay() + ".", LogLevel.Information);
                        }
                        else
                        {
                            WriteToTextLog("BeginSession failed in BeginSessionIfNone(). ClientName: '" + ClientName + "'; Connect credentials: " + GetConnectCredToDisplay() + ".", LogLevel.Error);
                        }
                    }

                    if (createdSession)
                    {
                        // Sending the full set also clears the pending add and remove queues,
                        // because those changes are already reflected in the full set; replaying
                        // them afterwards would remove or duplicate watches.
                        List<MessageWatch> watchers = _msgChkData.GetAllWatchersAndClearQueues();

                        var sentToServer = await AddWatchAndExpressionsToServerAsync(watchers, cancellationToken).ConfigureAwait(false);
                        if (sentToServer)
                            _msgChkData.AllWatchersSentToServer = true;
                        else
                        {
                            // AllWatchersSentToServer stays false on failure, so the next call to
                            // BeginSessionIfNoneAsync retries the full send even though a session
                            // now exists.
                            _msgChkData.AllWatchersSentToServer = false;
                            WriteToTextLog("AddWatchAndExpressionsToServer for " + ClientName + " failed in BeginSessionIfNone().", LogLevel.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends a request for creating a session to the ServiceChannel server, through the WCF SessionManager.
        /// Session id is stored in _sessionID if a session is created.
        /// </summary>
        /// <returns>true if session is created, false otherwise</returns>
        private async Task<bool> BeginSessionAsync(CancellationToken cancellationToken)
        {
            BeginSessionMsgOut msgOut = null;
            msgOut = await VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerProxyManagerWindows.BeginSessionAsync(this, cancellationToken).ConfigureAwait(false);

            if (msgOut == null)
                return false;
            var se = CheckAndFireServerErrors(msgOut.CurrentStatus);

            // Each server reply decides the timer state: an incomplete status or a system error
            // switches to the slower error interval, and any other reply returns to the normal
            // interval.
            ActivateCorrectMsgChkState(msgOut.CurrentStatus);

            if (msgOut.CurrentStatus.Status == VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
            {
                Guid sid;
                // The session is stored only if the returned ID parses as a Guid, because the
                // SessionID property getter constructs a Guid from _sessionID and would throw on a
                // malformed value.
                if (GuidUtil.GuidTryParse(msgOut.SessionID, out sid))
                {
                    _sessionID = msgOut.SessionID;
                    // The server's recommended interval replaces the configured one only when
                    // positive; for example, a recommendation of 5000 turns 1000 ms ticks into
                    // 5000 ms ticks. The timer is restarted so the new interval takes effect
                    // immediately.
                    if (UseRecommendedMsgChkInterval && msgOut.RecommendedMsgChkIntervalInMs > 0)
                    {
                        MsgChkRunningInterval = msgOut.RecommendedMsgChkIntervalInMs;
                        _msgChkTimer.Change(MsgChkRunningInterval, MsgChkRunningInterval);
                    }
                    return true;
                }
                else
                {
                    WriteToTextLog("BeginSession completed but msgOut.SessionID '" + msgOut.SessionID + "' could not be converted to a Guid.", LogLevel.Error);
                }
            }

            return false;
        }

        /// <summary>
        /// Ends this session.
        /// </summary>
        private async Task<bool> EndSessionAsync(CancellationToken cancellationToken)
        {
            // _sessionID can be cleared by another call while awaiting, so each request uses one
            // local copy of the ID throughout.
            string sessionIDLocalCopy = _sessionID;
            if (sessionIDLocalCopy == null)
            {
                WriteToTextLog("SessionID is null, now exiting from EndSession().", LogLevel.Error);
                return false;
            }

            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus operationStatus = null;
            operationStatus = await VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerProxyManagerWindows.EndSessionAsync(sessionIDLocalCopy, this, cancellationToken).ConfigureAwait(false);

            if (operationStatus == null)
                return false;
            ServerErrorEventArgs serverErrorEventArgs = CheckAndFireServerErrors(operationStatus);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);

            ActivateCorrectMsgChkState(operationStatus);

            if (operationStatus.Status == VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
            {
                // The local session is cleared only on a completed end; after a failure the ID is
                // kept, and a later stop or error reset will deal with it.
                _sessionID = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method is used to check for messages received for any message watches, message watches specifies by a combination
        /// of messagetypename and match expression(s) 
        /// </summary>
        private async Task CheckForServerMessagesAsync(CancellationToken cancellationToken)
        {
            string sessionIDLocal = _sessionID;
            if (sessionIDLocal == null)
            {
                WriteToTextLog("SessionID is null, now exiting from CheckForServerMessages().", LogLevel.Error);
                return;
            }

            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.CheckForMessagesMsgOut msgOut = null;

            msgOut = await VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerProxyManagerWindows.CheckForServerMessagesAsync(sessionIDLocal, this, cancellationToken).ConfigureAwait(false);

            if (msgOut == null)
                return;

            ServerErrorEventArgs serverErrorEventArgs = CheckAndFireServerErrors(msgOut.CurrentStatus);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);

            ActivateCorrectMsgChkState(msgOut.CurrentStatus);

            if (msgOut.CurrentStatus.Status == VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
            {
                // A completed check with no messages raises no event; an empty but non-null array
                // still raises MessageReceived with an empty list.
                if (msgOut.Messages == null)
                    return;

                List<Message> messagesList = new List<Message>();
                Message message;
                foreach (VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessage sCHmessage in msgOut.Messages)
                {
                    message = new Message(sCHmessage.MessageID, sCHmessage.MsgTypeName, sCHmessage.Created);
                    foreach (VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessageDataItem messageDataItem in sCHmessage.DataItems)
                    {
                        message.Data.Add(messageDataItem.Key, messageDataItem.Value);
                    }
                    //Add message and data to list
                    messagesList.Add(message);
                }

                MessageReceivedEventArgs e = new MessageReceivedEventArgs(messagesList);
                OnMessageReceived(e);
            }

        }

        /// <summary>
        /// This message sends watches with their expressions in a msgWatchItems list to the server.
        /// </summary>
        /// <param name="msgWatchItems">List of watches to add (optionally with expressions)</param>
        /// <returns>true if the method sends them to server</returns>
        private async Task<bool> AddWatchAndExpressionsToServerAsync(List<MessageWatch> msgWatchItems, CancellationToken cancellationToken)
        {
            // An empty list counts as success without a server call, which lets
            // BeginSessionIfNoneAsync mark all watchers as sent even when there are none.
            if (msgWatchItems.Count == 0)
                return true;

            string sessionIDLocalCopy = _sessionID;
            if (sessionIDLocalCopy == null)
            {
                WriteToTextLog("SessionID is null, now exiting from AddWatchAndExpressionsToServer().", LogLevel.Error);
                return false;
            }


            List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem> schWatchItems = new List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem>();
            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem schWatchItem;
            List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmatchExpression> schMatchExpressions;
            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmatchExpression schMatchExpression;
            foreach (MessageWatch sourceWatchItem in msgWatchItems)
            {
                schWatchItem = new VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem();
                schWatchItem.SessionID = sessionIDLocalCopy;
                schWatchItem.MsgTypeName = sourceWatchItem.MessageTypeName;
                schMatchExpressions = new List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmatchExpression>();
                foreach (MatchExpression expr in sourceWatchItem.Expressions)
                {
                    schMatchExpression = new VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmatchExpression();
                    schMatchExpression.Data = new VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessageDataItem();
                    schMatchExpression.Data.Key = expr.Data.Key;
                    schMatchExpression.Data.Value = expr.Data.Value;
                    schMatchExpression.OperatorName = expr.OperatorName;
                    schMatchExpressions.Add(schMatchExpression);
                }

                schWatchItem.MatchExpressions = schMatchExpressions.ToArray();

                //add the watch item to the list to be sent to the server
                schWatchItems.Add(schWatchItem);
            }

            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.AddMatchExpressionsMsgOut msgOut = null;
            msgOut = await VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerProxyManagerWindows.AddWatchAndExpressionsToServerAsync(sessionIDLocalCopy, schWatchItems, this, cancellationToken).ConfigureAwait(false);

            if (msgOut == null)
                return false;
            var serverErrorEventArgs = CheckAndFireServerErrors(msgOut.CurrentStatus);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);

            ActivateCorrectMsgChkState(msgOut.CurrentStatus);
            if (msgOut.CurrentStatus.Status != VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called from MessageWatch Watchers - removes all message watch objects from server
        /// </summary>

        private async Task RemoveMessageWatchFromServerAsync(List<MessageWatch> watches, CancellationToken cancellationToken)
        {
            foreach (MessageWatch watch in watches)
            {
                await RemoveMessageWatchFromServerAsync(watch, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Called by MessageWatch Watchers 
        /// Removes a watch matching the message watch
        /// </summary>
        /// <param name="watch">The watch.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        private async Task<bool> RemoveMessageWatchFromServerAsync(MessageWatch watch, CancellationToken cancellationToken)
        {
            string sessionIDLocalCopy = _sessionID;
            if (sessionIDLocalCopy == null)
            {
                WriteToTextLog("SessionID is null, now exiting from RemoveMessageWatchFromServer().", LogLevel.Error);
                return false;
            }

            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus operationStatus = null;
            operationStatus = await VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerProxyManagerWindows.RemoveMessageWatchFromServerAsync(watch.MessageTypeName, sessionIDLocalCopy, this, cancellationToken).ConfigureAwait(false);

            if (operationStatus == null)
                return false;
            ServerErrorEventArgs serverErrorEventArgs = CheckAndFireServerErrors(operationStatus);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);

            ActivateCorrectMsgChkState(operationStatus);

            if (operationStatus.Status == VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Called when  expressions specifies one Observer/Watcher
        /// Removes expressions for a watch from server
        /// </summary>
        /// <param name="watchers">The watchers.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        private async Task RemoveExpressionsFromServerAsync(List<MessageWatch> watchers, CancellationToken cancellationToken)
        {
            foreach (MessageWatch watcher in watchers)
            {
                await RemoveExpressionsFromServerAsync(watcher, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Called when given expressions specify Watcher
        /// Removes expressions for a watch from server
        /// </summary>
        /// <param name="msgWatchItem">The message watch item to remove.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        private async Task<bool> RemoveExpressionsFromServerAsync(MessageWatch msgWatchItem, CancellationToken cancellationToken)
        {
            string sessionIDLocalCopy = _sessionID;
            if (sessionIDLocalCopy == null)
            {
                WriteToTextLog("SessionID is null, now exiting from RemoveExpressionsFromServer(MessageWatch).", LogLevel.Error);
                return false;
            }

            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem schWatchItem;
            List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem> schWatchItemList = new List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem>();
            schWatchItem = new VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHwatchItem();

            schWatchItem.SessionID = sessionIDLocalCopy;
            schWatchItem.MsgTypeName = msgWatchItem.MessageTypeName;
            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmatchExpression schMatchExpression;
            List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmatchExpression> schMatchExpressions = new List<VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmatchExpression>();

            //loop through expressions
            foreach (MatchExpression expr in msgWatchItem.Expressions)
            {
                schMatchExpression = new VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmatchExpression();
                schMatchExpression.Data = new VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.SCHmessageDataItem();
                schMatchExpression.Data.Key = expr.Data.Key;
                schMatchExpression.Data.Value = expr.Data.Value;
                schMatchExpression.OperatorName = expr.OperatorName;
                schMatchExpressions.Add(schMatchExpression);
            }

            schWatchItem.MatchExpressions = schMatchExpressions.ToArray();
            schWatchItemList.Add(schWatchItem);

            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus operationStatus = null;
            operationStatus = await VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerProxyManagerWindows.RemoveExpressionsFromServerAsync(sessionIDLocalCopy, schWatchItemList, this, cancellationToken).ConfigureAwait(false);

            // Unlike the other calls, a null status is not checked here, and
            // CheckAndFireServerErrors would then throw; the timer callback's catch turns that
            // exception into a ClientError event.
            ServerErrorEventArgs serverErrorEventArgs = CheckAndFireServerErrors(operationStatus);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);

            ActivateCorrectMsgChkState(operationStatus);

            if (operationStatus.Status == VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Called when a LISTENING client no longer wants to listen to any broadcast channels (for instance if a client is 
        /// going to shut down).
        /// </summary>
        private async Task<bool> ClearMessageWatchersFromServerAsync(CancellationToken cancellationToken)
        {
            string sessionIDLocalCopy = _sessionID;
            if (sessionIDLocalCopy == null)
            {
                WriteToTextLog("SessionID is null, now exiting from ClearMessageWatchersFromServer().", LogLevel.Error);
                return false;
            }

            VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus operationStatus = null;
            operationStatus = await VideoOS.RemoteClient.ServiceChannel.GenericClient.ServerProxyManagerWindows.ClearMessageWatchersFromServerAsync(sessionIDLocalCopy, this, cancellationToken).ConfigureAwait(false);

            if (operationStatus == null)
                return false;
            ServerErrorEventArgs serverErrorEventArgs = CheckAndFireServerErrors(operationStatus);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);

            ActivateCorrectMsgChkState(operationStatus);

            if (operationStatus.Status == VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
                return true;
            else
                return false;

        }

        /// <summary>
        /// Resets my session in the event that the server session has been lost as indiciated by the ServerErrorEventArgs parameter
        /// </summary>
        /// <param name="serverErrorEventArgs">The server error event args.</param>
        private void ResetMySessionIfServerSessionLost(ServerErrorEventArgs serverErrorEventArgs)
        {
            // Session-not-found and access-denied both drop the local session ID, so the next
            // BeginSessionIfNoneAsync opens a new session and resends all watchers.
            if (serverErrorEventArgs != null)
            {
                if (serverErrorEventArgs.SessionNotFoundErrorOccurred || serverErrorEventArgs.AccessDeniedErrorOccurred)
                {
                    _sessionID = null;
                    if (serverErrorEventArgs.SessionNotFoundErrorOccurred)
                    {
                        WriteToTextLog("Error SessionNotFound received. Setting session variable to null.", LogLevel.Information);
                    }
                    if (serverErrorEventArgs.AccessDeniedErrorOccurred)
                    {
                        WriteToTextLog("Error AccessDenied received. Setting session variable to null.", LogLevel.Warning);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Gets the connect cred to display.
        /// </summary>
        /// <returns></returns>
        private string GetConnectCredToDisplay()
        {
            string connectCredToDisplay;
            if (TokenCache != null)
            {
                connectCredToDisplay = string.Format("Using OAuth token, secure connection = {0}", _isOAuthSecure);
            }
            else
            {
                connectCredToDisplay = string.Format("Using Windows authentication: {0}, user name = '{1}'", IsWindows, CommSettings.ConnectAsUserName);
            }
            return connectCredToDisplay;
        }


        /// <summary>
        /// Activates the session running state.
        /// </summary>
        private void ActivateRunningState()
        {
            // DiffStateAndNotStopping keeps a state change from firing during a pending stop or
            // when the state is unchanged, so the event is not raised twice for the same state.
            if (_msgChkData.DiffStateAndNotStopping(MsgChkStateEnum.Running))
            {
                MsgChkStateEnum oldState = _msgChkData.MsgChkState;
                WriteToTextLog("Activating Running state [assembly version: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + "]", LogLevel.Information);
                // The timer is rescheduled before the state is set, so the first tick comes one
                // full interval after starting rather than at once.
                _msgChkTimer.Change(MsgChkRunningInterval, MsgChkRunningInterval);
                _msgChkData.MsgChkState = MsgChkStateEnum.Running;
                MsgChkStateChangedEventArgs e = new MsgChkStateChangedEventArgs(oldState, MsgChkStateEnum.Running);
                OnMsgChkModeChanged(e);
            }
        }

        /// <summary>
        /// Activates the session running error state.
        /// </summary>
        internal void ActivateRunningErrorState()
        {
            if (_msgChkData.DiffStateAndNotStopping(MsgChkStateEnum.RunningError))
            {
                MsgChkStateEnum oldState = _msgChkData.MsgChkState;
                WriteToTextLog("Activating RunningError state", LogLevel.Information);
                _msgChkTimer.Change(MsgChkRunningErrorInterval, MsgChkRunningErrorInterval);
                _msgChkData.MsgChkState = MsgChkStateEnum.RunningError;
                MsgChkStateChangedEventArgs e = new MsgChkStateChangedEventArgs(oldState, MsgChkStateEnum.RunningError);
                OnMsgChkModeChanged(e);
            }
        }

        /// <summary>
        /// Activates the session stopped state.
        /// </summary>
        private void ActivateStoppedState()
        {
            // Period -1 stops the timer completely; only ActivateRunningState restarts it.
            _msgChkTimer.Change(-1, -1);
            MsgChkStateEnum oldState = _msgChkData.MsgChkState;
            _msgChkData.MsgChkState = MsgChkStateEnum.Stopped;
            WriteToTextLog("Activating Stopped state", LogLevel.Information);
            MsgChkStateChangedEventArgs e = new MsgChkStateChangedEventArgs(oldState, MsgChkStateEnum.Stopped);
            OnMsgChkModeChanged(e);
        }


        /// <summary>
        /// Activates the correct MsgChkState.
        /// </summary>
        private void ActivateCorrectMsgChkState(VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatus operationStatus)
        {
            // A null status, meaning no reply was received, counts as an error. Only
            // ErrorSystemError among the returned errors forces the error interval; other errors
            // still leave the state Running.
            if (operationStatus == null || operationStatus.Status != VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.OperationStatusEnum.Completed)
            {
                ActivateRunningErrorState();
                return;
            }
            else if (operationStatus.Errors != null && operationStatus.Errors.Length > 0)
            {
                foreach (VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts.schMain.ErrorItem errorItem in operationStatus.Errors)
                {
                    if (errorItem.ErrorNumber == ErrorSystemError)
                    {
                        ActivateRunningErrorState();
                        return;
                    }
                }
            }
            ActivateRunningState();
        }

        #endregion Private Methods

        /// <summary>
        /// Handling of message check lists updating from user
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments data</param>
        private void HandleMessageWatchListUpdated(object sender, MessageWatchListUpdatedEventArgs e)
        {
            // Watch list edits are only queued here; the server is updated on the next timer turn,
            // not during this call.
            _msgChkData.FillWithNewData(MessageWatchers, e.WatchAdded, e.ExpressionsAdded, e.WatchRemoved, e.ExpressionsRemoved);
        }

    }
}
