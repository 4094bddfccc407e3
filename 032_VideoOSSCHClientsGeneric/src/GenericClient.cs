using System;
using System.Collections.Generic;
using System.Globalization;
using System.IdentityModel.Tokens;
using System.Reflection;
using System.Security;
using System.Security.Principal;
using System.Threading;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.SCH.Base;
using VideoOS.SCH.Clients.Generic.Contracts.schMain;
using VideoOS.WebService.Common;

namespace VideoOS.SCH.Clients.Generic
{
    /// <summary>
    /// This class contains a client's methods and properties for interacting with a server.
    /// </summary>
    public class GenericClient : IGenericClient
    {
        /// <summary>
        /// The session cannot be found on the server.
        /// </summary>
        public const int ErrorSessionNotFound = -201000;
        /// <summary>
        /// A bad session reference was detected when processing a message watch register task.
        /// </summary>
        public const int ErrorRefIntegrErrBadSessRefInMsgWatch = -206002;
        /// <summary>
        /// A bad session reference was detected when processing a session message task.
        /// </summary>
        public const int ErrorRefIntegrErrBadSessRefInSessionMsg = -206009;
        /// <summary>
        /// An anonymous client is not allowed to interact with the system via Service Channel.
        /// </summary>
        public const int AnonymousClientNotAllowed = -202000;
        /// <summary>
        /// An unspecified system error has occurred.
        /// </summary>
        public const int ErrorSystemError = -200000;

        private string _sessionID;
        private string _clientName;
        private int _msgChkRunningInterval;
        private int _msgChkRunningErrorInterval;
        private CommunicationSettings _commSettings;
        private bool _closed;
        private Timer _msgChkTimer { get; set; }
        private MsgChkData _msgChkData;
        // Determines whether to use OnlyTransport or MessageTransportWithMessageCredential
        // for secure OAuth token
        private readonly bool _isOAuthSecure;

        /// <summary>
        /// Gets or sets the user name of Basic user to be tested to connect to a volatile Management Server.
        /// </summary>
        public string ConnectAsUserName
        {
            get { return CommSettings.ConnectAsUserName; }
            set { CommSettings.ConnectAsUserName = value; }
        }

        /// <summary>
        /// Gets or sets the password of Basic user to be tested to connect to a volatile Management Server.
        /// </summary>
        public SecureString ConnectAsPassword
        {
            get { return CommSettings.ConnectAsPassword; }
            set { CommSettings.ConnectAsPassword = value; }
        }

        /// <summary>
        /// Gets or sets the base url of the server's Service Channel service.
        /// It consists of http[s]://&lt;address&gt;/&lt;path to service folder&gt;/.
        /// A typical value is http[s]://localhost/ManagementServer/.
        /// </summary>
        public string ServiceChannelBaseUrl
        {
            get { return CommSettings.ServiceChannelBaseUrl; }
            set { CommSettings.ServiceChannelBaseUrl = value; }
        }

        /// <summary>
        /// Gets or sets the number of seconds that have to pass before the Open Method call is timed out
        /// when establishing a connection to the Server.
        /// Set it to zero to indicate an infinite timeout.
        /// </summary>
        public int TimeoutInSeconds
        {
            get { return CommSettings.TimeoutInSeconds; }
            set { CommSettings.TimeoutInSeconds = value; }
        }

        /// <summary>
        /// Gets or sets the maximum amount of allowed time difference between a client computer and an authentication server
        /// in minutes,
        /// that results in the received timestamp having validity.
        /// Used when Service Channel client authenticates with a Basic user.
        /// Validity is computed as follows:
        /// If auth. server [create] timestamp &lt;= user [received] time, timestamp considered valid
        /// If auth. server [create] timestamp &gt;= (user [received] time + MaxClockSkewInMinutes), timestamp considered invalid
        /// If auth. server [create] timestamp is between previous rules, timestamp considered valid
        /// </summary>
        public int MaxClockSkewInMinutes
        {
            get { return CommSettings.MaxClockSkewInMinutes; }
            set { CommSettings.MaxClockSkewInMinutes = value; }
        }

        /// <summary>
        /// This property is obsolete and not used.
        /// </summary>
        [Obsolete("This field is not used, but is kept for backwards compatibility.")]
        public string ServiceRegistrationBaseUrl { get { return null; } set { } }

        /// <summary>
        /// This property is obsolete and not used.
        /// </summary>
        [Obsolete("This field is not used, but is kept for backwards compatibility.")]
        public bool ServiceRegistrationEnabled { get { return false; } set { } }

        /// <summary>
        /// Gets a unique Guid session ID, which is created by the server.
        /// This session ID is attached to the session-limited messages
        /// sent to the server.
        /// Each World on the Management Server host has a different session ID.
        /// It will be System.Guid.Empty until the client calls CheckForServerMessages
        /// or StartMessageCheck.
        /// </summary>
        public Guid SessionID
        {
            get
            {
                // A null session string means no session; callers compare against Guid.Empty
                // rather than null.
                if (_sessionID == null)
                    return Guid.Empty;
                // _sessionID is only assigned a string that GuidTryParse accepted in BeginSession,
                // so this constructor is not expected to throw.
                return new Guid(_sessionID);
            }
            private set { _sessionID = value.ToString(); }
        }

        /// <summary>
        /// Gets the VideoOS.SCH.Base.TextLogger, which can be
        /// passed to one or more VideoOS.SCH.Clients.Generic.GenericClient
        /// instances via the GenericClient.WriteToTextLog method.
        /// </summary>
        public TextLogger TextLogger { get; private set; }

        /// <summary>
        /// Gets or sets the Service Channel client's name, a human-readable
        /// name that appears in the Management Client,
        /// e.g. "My Wonderful Service Channel Name."
        /// </summary>
        public string ClientName
        {
            get { return _clientName; }
            set
            {
                if (String.IsNullOrEmpty(value))
                    throw new ServiceChannelException("ClientName cannot be null or empty.");
                _clientName = value;
            }
        }

        /// <summary>
        /// Gets or sets the time in milliseconds for the synchronous CreateMessages method
        /// to wait for the messages to be added to the message repository of the Management Server.
        /// </summary>
        public int MillisecsToWaitForMsgs { get; set; }

        /// <summary>
        /// Gets or sets the client's VideoOS.SCH.Clients.Generic.CommunicationSettings object.
        /// </summary>
        public CommunicationSettings CommSettings
        {
            get
            {
                // After a permanent ForceStopMessageCheck every property that goes through
                // CommSettings throws, including the connection properties and
                // ServerAuthenticationType.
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
        /// Gets the client's VideoOS.SCH.Clients.Generic.MessageWatchList object.
        /// </summary>
        public MessageWatchList MessageWatchers { get; private set; }
        
        /// <summary>
        /// Gets or sets the client's time in milliseconds between each message check (CheckForServerMessages)
        /// when there are no errors.
        /// By default it is equal to 1000 ms (1 sec).
        /// </summary>
        public int MsgChkRunningInterval
        {
            get { return _msgChkRunningInterval; }
            set
            {
                if (value <= 0)
                    throw new ServiceChannelException("MsgChkRunningInterval must be a positive integer.");
                _msgChkRunningInterval = value;
            }
        }

        /// <summary>
        /// Gets or sets the client's time in milliseconds between each message check (CheckForServerMessages)
        /// when there are errors.
        /// By default it is equal to 30000 ms (30 sec).
        /// </summary>
        public int MsgChkRunningErrorInterval
        {
            get { return _msgChkRunningErrorInterval; }
            set
            {
                if (value <= 0)
                    throw new ServiceChannelException("MsgChkRunningErrorInterval must be a positive integer.");
                _msgChkRunningErrorInterval = value;
            }
        }

        /// <summary>
        /// Gets or sets a bool that determines whether to use the client interval recommended by the server or
        /// use the client's interval specified by the MsgChkRunningInterval.
        /// The default value is true.
        /// </summary>
        public bool UseRecommendedMsgChkInterval { get; set; }

        /// <summary>
        /// Gets a VideoOS.SCH.Clients.Generic.MsgChkStateEnum method indicating
        /// the client's message check state.
        /// </summary>
        public MsgChkStateEnum MsgChkState
        {
            get { return _msgChkData.MsgChkState; }
        }

        /// <summary>
        /// Gets or sets a bool that determines whether to use Windows authentication or Basic user
        /// authentication when communicating with the server via Service Channel.
        /// The default value is true.
        /// When communicating with a Management Client or other system components,
        /// Windows authentication must be used.
        /// </summary>
        public bool IsWindows { get; set; }

        /// <summary>
        /// OAuth token cache
        /// </summary>
        public ITokenCache TokenCache { get; }

        /// <summary>
        /// Indicates whether the user must use Windows or Basic authentication or OAuth
        /// </summary>
        /// <seealso cref="ServerAuthentication"/>
        internal ServerAuthentication ServerAuthenticationType
        {
            get
            {
                // If user has provided a cached OAuth token, use OAuth.
                if (TokenCache != null)
                {
                    return _isOAuthSecure ? ServerAuthentication.OAuthSecure : ServerAuthentication.OAuthUnsecure;
                }
                if (IsWindows)
                {
                    // A non-empty ConnectAsUserName switches Windows authentication to explicit
                    // Windows credentials; null or empty keeps the current identity.
                    return !String.IsNullOrEmpty(CommSettings.ConnectAsUserName) ? ServerAuthentication.LegacyWindows : ServerAuthentication.LegacyWindowsCurrentUser;
                }
                return ServerAuthentication.LegacyBasic;
            }
        }

        /// <summary>
        /// Initializes a new instance of the GenericClient class.
        /// </summary>
        public GenericClient() : this(null) { }
        
        /// <summary>
        /// Initializes a new instance of the GenericClient class.
        /// OAuth token cache class that keeps track of an token provider and a cached OAuth token.
        /// </summary>
        public GenericClient(ITokenCache tokenCache, bool isOAuthSecure = true)
        {
            TokenCache = tokenCache;
            _isOAuthSecure = isOAuthSecure;
            TextLogger = null;
            _sessionID = null;
            // This goes through the ClientName setter, which throws if the current Windows
            // identity name is null or empty.
            ClientName = WindowsIdentity.GetCurrent().Name;
            CommSettings = new CommunicationSettings();
            CommSettings.ServiceChannelBaseUrl = "http://localhost/ManagementServer/";
            // The client starts in Windows authentication with no connect-as user, so
            // ServerAuthenticationType resolves to Windows unless a token cache was supplied or
            // these are changed.
            CommSettings.ConnectAsUserName = null;
            CommSettings.ConnectAsPassword = null;
            IsWindows = true;
            CommSettings.WriteToTextLog =
                new CommunicationSettings.WriteToTextLogDelegate(WriteToTextLog);

            MillisecsToWaitForMsgs = 0;
            MessageWatchers = new MessageWatchList();
            MessageWatchers.MessageWatchListUpdated += HandleMessageWatchListUpdated;

            // These go through the validating setters, so both intervals are positive from
            // construction on.
            MsgChkRunningInterval = 1000;
            UseRecommendedMsgChkInterval = true;
            MsgChkRunningErrorInterval = 30000;
            _msgChkData = new MsgChkData();
            // The timer is created disabled (infinite due time and period); only
            // ActivateRunningState, ActivateRunningErrorState and BeginSession arm it, and
            // ActivateStoppedState disarms it again.
            _msgChkTimer = new Timer(
                new TimerCallback(HandleMsgCheckTimerCallback),
                null,
                Timeout.Infinite,
                Timeout.Infinite);
        }

        /// <summary>
        /// Occurs when the Server is available but generates a
        /// request error.
        /// </summary>
        public event EventHandler<ServerErrorEventArgs> ServerError;

        /// <summary>
        /// Occurs when a Service Channel client-side
        /// connection error occurs.
        /// </summary>
        public event EventHandler<ClientErrorEventArgs> ClientError;

        /// <summary>
        /// Occurs when server-side messages are received by the client.
        /// </summary>
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Occurs when the GenericClient object's message check state changes,
        /// for example, when going from Running to RunningError or vice versa.
        /// </summary>
        public event EventHandler<MsgChkStateChangedEventArgs> MsgChkStateChanged;

        /// <summary>
        /// Creates a text logger object for the client.
        /// The server's text log configuration file and it's log folder
        /// are needed for this purpose.
        /// </summary>
        /// <param name="serverTextLogConfigName">Full pathname to the server's text log configuration file.</param>
        /// <param name="serverTextLogFolder">Full pathname of folder where the server writes its text log.</param>
        public void CreateTextLogger(string serverTextLogConfigName, string serverTextLogFolder)
        {
            TextLogger = new TextLogger(serverTextLogConfigName);
        }

        /// <summary>
        /// Writes a specified exception object in text with additional info to a text log,
        /// if one has been specified.
        /// </summary>
        /// <param name="ex">Exception object to log in text.</param>
        /// <param name="additionalInfo">Additional text to include in the log.</param>
        /// <param name="logType">VideoOS.SCH.Base.LogType of log record written.</param>
        public void WriteToTextLog(Exception ex, string additionalInfo, LogType logType)
        {
            if (TextLogger != null)
                TextLogger.Log(ex, additionalInfo, logType);
        }

        /// <summary>
        /// Writes a specified int error number with additional info in text to a text log,
        /// if one has been specified.
        /// </summary>
        /// <param name="errorNumber">Int error number to log in text format.</param>
        /// <param name="additionalInfo">Additional text to include in the log.</param>
        /// <param name="logType">VideoOS.SCH.Base.LogType of log record written.</param>
        public void WriteToTextLog(int errorNumber, string additionalInfo, LogType logType)
        {
            if (TextLogger != null)
                TextLogger.Log(errorNumber, additionalInfo, logType, new System.Diagnostics.StackTrace(1));
        }
        
        /// <summary>
        /// Starts the message check using the intervals defined
        /// in the client.
        /// </summary>
        public void StartMessageCheck()
        {
            if (_closed)
                throw new ServiceChannelException("Service Channel client is closed.");
            // Starting is ignored while a forced stop holds ForceStopActive, and also when the
            // state is already Running or RunningError, so repeated calls do not reset the timer.
            if (MsgChkState == MsgChkStateEnum.Stopped && !_msgChkData.ForceStopActive)
            {
                ActivateRunningState();
            }
        }

        /// <summary>
        /// Stops checking for messages or session messages in the next timer callback
        /// cycle if the message checking has already begun.
        /// If the message check was stopped previously, nothing happens.
        /// </summary>
        public void StopMessageCheck()
        {
            if (_closed)
                throw new ServiceChannelException("Service Channel client is closed.");
            if (_msgChkData.MsgChkState != MsgChkStateEnum.Stopped)
            {
                // The stop is deferred to the timer callback so that the server session is ended
                // on the polling thread and not concurrently with a running check.
                _msgChkData.StopInNextTimerCallback = true;
            }
        }

        /// <summary>
        /// Tries to force message checking to end.
        /// If it cannot start within several seconds due to the client being busy,
        /// then no action is taken.
        /// If the check for messages is forced to stop, then the method returns true and,
        /// if needed, the GenericClient object is closed.
        /// </summary>
        /// <param name="closePermanently">
        /// Specifies if we are closing the client permanently with no intent to restart.
        /// If true, then the method tries to close the GenericClient object,
        /// unregister its message watchers, and clean up its resources.
        /// </param>
        /// <returns>
        /// True if the message check is forced to stop; false if the client is busy.
        /// </returns>
        public bool ForceStopMessageCheck(bool closePermanently)
        {
            if (_closed)
                return false;
            // Only one forced stop can run at a time; a concurrent second call returns false
            // rather than waiting.
            if (!_msgChkData.TrySetForceStopActive())
                return false;
            try
            {
                WriteToTextLog(0, "Forcing message check to end, closePermanently = " + closePermanently.ToString(CultureInfo.InvariantCulture) + ".", LogType.Information);
                // A non-null result means the wait for the active timer callback ended without
                // that callback finishing; it is only logged and the stop continues regardless.
                string waitBusyError = _msgChkData.WaitForInactiveMsgChk();
                if (waitBusyError != null)
                {
                    WriteToTextLog(0, waitBusyError, LogType.Information);
                }
                if (_sessionID != null)
                {
                    // Watches are cleared on the server before the session is ended, because the
                    // clear call needs the session ID that EndSession sets to null on success.
                    ClearMessageWatchersFromServer();
                    EndSession();
                }
                ActivateStoppedState();
                if (closePermanently)
                {
                    // Setting _closed first makes any callback that starts from now on return at
                    // once and makes CommSettings throw.
                    _closed = true;
                    // We need to wait for the next timer callback to finish because it could have been running
                    // when we started this forced stop method, and we need that to finish.
                    ManualResetEvent waitHandle = new ManualResetEvent(false);
                    // Dispose(WaitHandle) signals the handle only after any callback already
                    // executing has returned, so the resources released below are no longer in use
                    // by the timer thread.
                    _msgChkTimer.Dispose(waitHandle);
                    waitHandle.WaitOne();
                    waitHandle.Dispose();
                    // Disable the event for the message watch list.
                    MessageWatchers.MessageWatchListUpdated -= HandleMessageWatchListUpdated;
                    MessageWatchers.Clear();
                    _msgChkData.Close();
                    TextLogger = null;
                    _commSettings.Close();
                }
            }
            finally
            {
                // After a permanent close ForceStopActive stays set, so StartMessageCheck can
                // never restart polling on this instance.
                if (!closePermanently)
                {
                    _msgChkData.ForceStopActive = false;
                }
            }
            return true;
        }

        /// <summary>
        /// Creates new server-side messages that Service Channel clients can search for
        /// via Service Channel-specific or standard PRIBEZO message search methods.
        /// When completed successfully, Service Channel clients have access to the new
        /// messages in the message repository of the Management Server's SQL Server.
        /// </summary>
        /// <param name="messages">List of VideoOS.SCH.Clients.Generic.Message objects to send to the server.</param>
        /// <returns>Number of messages added to server.</returns>
        public int CreateMessages(List<Message> messages)
        {
            // After the loop this holds only the data items of the last message; for an empty list
            // it stays null when passed on.
            List<SCHmessageDataItem> dataItemList = null;
            List<SCHmessage> msgList = new List<SCHmessage>();
            foreach (Message msg in messages)
            {
                SCHmessage msg2 = new SCHmessage();
                msg2.MsgTypeName = msg.MessageTypeName;
                dataItemList = new List<SCHmessageDataItem>();
                foreach (MessageData msgData in msg.Data)
                {
                    SCHmessageDataItem dataItem = new SCHmessageDataItem();
                    dataItem.Key = msgData.Key;
                    dataItem.Value = msgData.Value;
                    dataItemList.Add(dataItem);
                }
                msg2.DataItems = dataItemList.ToArray();
                msgList.Add(msg2);
            }
            CreateMessagesMsgOut msgOut = null;

            // The result is dereferenced without a null check, unlike the session calls below, so
            // a null return from the proxy surfaces here as an exception to the caller.
            msgOut = ServerProxyManagerWindows.SentMessages(msgList, dataItemList, this);
            CheckAndFireServerErrors(msgOut.CurrentStatus);
            // Any status other than Completed yields 0 even if some messages were created; the
            // errors themselves are only reported through the ServerError event.
            if (msgOut.CurrentStatus.Status == OperationStatusEnum.Completed)
            {
                return msgOut.NoofSessionMessagesCreated;
            }
            return 0;
        }

        /// <summary>
        /// Gets a list of names of all Service Channel clients connected to the same
        /// Management Server (the Management Client's Management Server,
        /// its Master Failover Server, its volatile Slave Failover Server) as this
        /// client.
        /// </summary>
        public List<string> GetConnectedClientNames()
        {
            GetConnectedClientsMsgOut msgOut = null;
            msgOut = ServerProxyManagerWindows.GetConnectedClientNames(this);
            CheckAndFireServerErrors(msgOut.CurrentStatus);
            List<string> clientNameList = new List<string>();
            // A non-completed call returns an empty list, so callers cannot tell "no clients" from
            // a failed request except through ServerError.
            if (msgOut.CurrentStatus.Status == OperationStatusEnum.Completed)
            {
                foreach (SCHclient client in msgOut.Clients)
                {
                    clientNameList.Add(client.ClientName);
                }
            }
            return clientNameList;
        }

        /// <summary>
        /// Gets a list of match operators that determine how message data values will be compared
        /// to other values.
        /// </summary>
        public List<MatchOperator> GetMatchOperators()
        {
            GetAllMatchOperatorsMsgOut msgOut = null;
            msgOut = ServerProxyManagerWindows.GetMatchOperators(this);
            CheckAndFireServerErrors(msgOut.CurrentStatus);
            List<MatchOperator> matchOpList = new List<MatchOperator>();
            if (msgOut.CurrentStatus.Status == OperationStatusEnum.Completed)
            {
                foreach (Contracts.schMain.MatchOperator op in msgOut.MatchOperators)
                {
                    matchOpList.Add(new MatchOperator(op.Name, op.Description));
                }
            }
            return matchOpList;
        }

        /// <summary>
        /// Returns the name of the calling method, the method that called this method.
        /// Designed to be used with StackFrame.
        /// </summary>
        /// <returns>
        /// String with method name.
        /// </returns>
        internal string GetMethodName()
        {
            // Frame 1 is the direct caller; this breaks if the JIT inlines the caller, so the name
            // can differ in optimized builds.
            return new System.Diagnostics.StackFrame(1).GetMethod().Name;
        }

        /// <summary>
        /// Returns the name of the calling method, the method one higher than the method that called this method.
        /// </summary>
        /// <returns>
        /// String with method name.
        /// </returns>
        protected string GetCallingMethodName()
        {
            // Frame 2 skips this method and its direct caller; the overloads of
            // CheckAndFireServerErrors and PrepareAndFireClientError rely on this to report the
            // public or private operation that called them as the error context.
            return new System.Diagnostics.StackFrame(2).GetMethod().Name;
        }

        /// <summary>
        /// Converts into the equivalent SCH client enum. Returns true if conversion succeeds.
        /// </summary>
        /// <param name="contractOpStatus"></param>
        /// <param name="opStatus"></param>
        /// <returns></returns>
        private bool ConvertToSchClientOpStatus(
            OperationStatusEnum contractOpStatus,
            out OperationStatus opStatus)
        {
            opStatus = OperationStatus.Undefined;
            // The conversion is by member name, not numeric value; a contract status with no
            // matching name in OperationStatus yields Undefined and false.
            if (EnumUtil.IsDefined(opStatus.GetType(), contractOpStatus.ToString()))
            {
                opStatus = (OperationStatus)Enum.Parse(
                    opStatus.GetType(),
                    contractOpStatus.ToString(),
                    true);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Using the context (the method calling this method) and the operation status from the
        /// server's msg out, fire the ServerError event if there are errors.
        /// </summary>
        /// <param name="errorContext"></param>
        /// <param name="operationStatus"></param>
        /// <returns>
        /// Returns the ServerErrorEventArgs object that was passed to the event, if an event was
        /// fired; otherwise, null.
        /// </returns>
        private ServerErrorEventArgs CheckAndFireServerErrors(
            string errorContext,
            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus operationStatus)
        {
            List<ServerError> msgErrorItems = new List<ServerError>();
            OperationStatus opStatus;
            // If the error indicates that the session can no longer be found on the server,
            // then the client must close the session and prevent new messages from being sent.
            bool sessionNotFoundError = false;
            // If the error indicates that the Service Channel client is anonymous (unidentified),
            // then the client is not allowed to interact with the server.
            bool accessDeniedError = false;
            // Every error item is logged and collected; the session and access flags are set if
            // any one item matches, regardless of order.
            foreach (VideoOS.SCH.Clients.Generic.Contracts.schMain.ErrorItem errorItem in
                operationStatus.Errors)
            {
                WriteToTextLog(
                    0,
                    "Server error received: [" + errorItem.ErrorNumber.ToString() + "] " +
                    errorItem.ErrorDescription,
                    LogType.Error);
                msgErrorItems.Add(new ServerError(errorItem.ErrorNumber, errorItem.ErrorDescription));
                // All three codes mean the server no longer holds this session, which
                // ResetMySessionIfServerSessionLost treats as a lost session.
                if ((errorItem.ErrorNumber == ErrorSessionNotFound ||
                    errorItem.ErrorNumber == ErrorRefIntegrErrBadSessRefInMsgWatch ||
                    errorItem.ErrorNumber == ErrorRefIntegrErrBadSessRefInSessionMsg))
                {
                    sessionNotFoundError = true;
                }
                if ((errorItem.ErrorNumber == AnonymousClientNotAllowed))
                {
                    accessDeniedError = true;
                }
            }
            // The ServerError event is raised only when the status carries error items; a
            // non-completed status with no items raises nothing here.
            if (msgErrorItems.Count > 0)
            {
                if (!ConvertToSchClientOpStatus(operationStatus.Status, out opStatus))
                {
                    opStatus = OperationStatus.Undefined;
                }
                ServerErrorEventArgs serverErrorEventArgs = new ServerErrorEventArgs(
                    errorContext,
                    null,
                    opStatus,
                    msgErrorItems);
                serverErrorEventArgs.SessionNotFoundErrorOccurred = sessionNotFoundError;
                serverErrorEventArgs.AccessDeniedErrorOccurred = accessDeniedError;
                // The same args object is returned so callers can inspect the session and access
                // flags after handlers have run.
                OnServerError(serverErrorEventArgs);
                return serverErrorEventArgs;
            }
            return null;
        }

        /// <summary>
        /// Using the server's msg out operation status, fire the ServerError event if there are errors.
        /// </summary>
        /// <param name="operationStatus"></param>
        /// <returns>
        /// Returns the ServerErrorEventArgs object that was passed to the event, if an event was
        /// fired; otherwise, null.
        /// </returns>
        private ServerErrorEventArgs CheckAndFireServerErrors(
            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus operationStatus)
        {
            return CheckAndFireServerErrors(
                GetCallingMethodName(), operationStatus);
        }
        
        /// <summary>
        /// Using the context (the method calling this method, the client exception, and the client operation status),
        /// creates the ClientErrorEventArgs object and then for the ClientError event.
        /// </summary>
        /// <param name="errorContext"></param>
        /// <param name="clientExc"></param>
        internal void PrepareAndFireClientError(
            string errorContext,
            Exception clientExc)
        {
            // Errors from building the args or dispatching the event are swallowed and logged, so
            // reporting a client error can never throw into the polling loop.
            try
            {
                ClientErrorEventArgs clientErrorEventArgs = new ClientErrorEventArgs(
                    errorContext,
                    clientExc);
                OnClientError(clientErrorEventArgs);
            }
            catch (Exception exc)
            {
                WriteToTextLog(exc, "Exception occurred during Generic ClientError event.", LogType.Error);
            }
        }

        /// <summary>
        /// Using the context (the method calling this method), the client exception, and the client operation status,
        /// creates the ClientErrorEventArgs object and then for the ClientError event.
        /// </summary>
        internal void PrepareAndFireClientError(
            Exception clientExc)
        {
            PrepareAndFireClientError(
                GetCallingMethodName(), clientExc);
        }
        
        /// <summary>
        /// Raises the GenericClient ServerError event.
        /// </summary>
        /// <param name="e">
        /// VideoOS.SCH.Clients.Generic.ServerErrorEventArgs object.
        /// </param>
        protected virtual void OnServerError(ServerErrorEventArgs e)
        {
            // The delegate is copied to a local so an unsubscribe on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            EventHandler<ServerErrorEventArgs> serverError = this.ServerError;
            if (serverError != null)
            {
                try
                {
                    // Handler exceptions are logged and swallowed; a throwing handler stops later
                    // subscribers of the same event from running, but never the caller.
                    serverError(this, e);
                }
                catch (Exception exc)
                {
                    WriteToTextLog(exc,
                            "Exception occurred during the ServerError event: "
                            + exc.Message,
                            LogType.Error);
                }
            }
        }

        /// <summary>
        /// Raises the GenericClient ClientError event.
        /// </summary>
        /// <param name="e">
        /// VideoOS.SCH.Clients.Generic.ClientErrorEventArgs object.
        /// </param>
        protected virtual void OnClientError(ClientErrorEventArgs e)
        {
            EventHandler<ClientErrorEventArgs> clientError = ClientError;
            if (clientError != null)
            {
                try
                {
                    clientError(this, e);
                }
                catch (Exception exc)
                {
                    WriteToTextLog(exc,
                            "Exception occurred during the ClientError event: "
                            + exc.Message,
                            LogType.Error);
                }
            }
        }

        /// <summary>
        /// Raises the GenericClient MessageReceived event.
        /// </summary>
        /// <param name="e">
        /// VideoOS.SCH.Clients.Generic.MessageReceivedEventArgs object.
        /// </param>
        protected virtual void OnMessageReceived(MessageReceivedEventArgs e)
        {
            EventHandler<MessageReceivedEventArgs> messageReceived = MessageReceived;
            if (messageReceived != null)
            {
                try
                {
                    messageReceived(this, e);
                }
                catch (Exception exc)
                {
                    WriteToTextLog(exc,
                            "Exception occurred during the MessageReceived event: "
                            + exc.Message,
                            LogType.Error);
                }
            }
        }

        /// <summary>
        /// Raises the GenericClient MsgChkModeChanged event.
        /// </summary>
        /// <param name="e">
        /// VideoOS.SCH.Clients.Generic.MsgChkStateChangedEventArgs object.
        /// </param>
        protected virtual void OnMsgChkModeChanged(MsgChkStateChangedEventArgs e)
        {
            EventHandler<MsgChkStateChangedEventArgs> msgChkStateChanged = MsgChkStateChanged;
            if (msgChkStateChanged != null)
            {
                try
                {
                    msgChkStateChanged(this, e);
                }
                catch (Exception exc)
                {
                    WriteToTextLog(exc,
                            "Exception occurred during the MsgChkModeChanged event: "
                            + exc.Message,
                            LogType.Error);
                }
            }
        }

        private void HandleMsgCheckTimerCallback(object state)
        {
            if (_closed)
                return;
            
            // If the previous callback is still running this tick is skipped, so the server calls
            // below never overlap between timer threads.
            if (!_msgChkData.TrySetMsgChkActive())
                return;
            
            try
            {
                // The deferred stop from StopMessageCheck runs here, on the same serialized path
                // as polling, and ends the session before entering Stopped.
                if (_msgChkData.StopInNextTimerCallback)
                {
                    if (_sessionID != null)
                    {
                        ClearMessageWatchersFromServer();
                        EndSession();
                    }
                    ActivateStoppedState();
                    _msgChkData.StopInNextTimerCallback = false;
                    return;
                }
                // Don't do any communication if the message queues are all empty.
                if (_msgChkData.SumOfAllCounts == 0)
                    return;
                // Do a BeginSession if none exists.
                BeginSessionIfNone();
                // BeginSessionIfNone leaves the ID null when BeginSession failed or a stop is
                // pending; this tick then ends and the next one retries.
                if (_sessionID == null)
                {
                    return;
                }
                List<MessageWatch> watchListToAdd;
                List<MessageWatch> watchListToRemove;
                List<MessageWatch> watchListForExpsToRemove;
                // The queues are taken in one call so that watches removed, expressions removed
                // and watches added are processed in this fixed order: removals before additions,
                // so a watch removed and re-added in one cycle ends up present.
                _msgChkData.GetAllServerMessagesForProcessing(
                    out watchListToAdd,
                    out watchListToRemove,
                    out watchListForExpsToRemove);
                // Process the watchers to remove.
                RemoveMessageWatchFromServer(watchListToRemove);
                // Each server step can null the session through ResetMySessionIfServerSessionLost,
                // so a session is re-begun and all watchers re-sent before the next step uses it.
                BeginSessionIfNone();
                // Process the expressions to remove.
                RemoveExpressionsFromServer(watchListForExpsToRemove);
                BeginSessionIfNone();
                // Process the watchers to add and for each added, its expressions.
                AddWatchAndExpressionsToServer(watchListToAdd);
                BeginSessionIfNone();
                // Check for new messages.
                CheckForServerMessages();
                BeginSessionIfNone();
            }
            catch (Exception exc)
            {
                // Exceptions from the proxy or from event handlers are reported through
                // ClientError and logged, and never escape the timer thread.
                PrepareAndFireClientError(exc);
                WriteToTextLog(exc, null, LogType.Error);
            }
            finally
            {
                // Clear out the message watch list processing queues after any operation.
                _msgChkData.ClearAllProcessingWatchers();
                // Releasing the active flag last lets the next tick or a waiting
                // ForceStopMessageCheck proceed only after cleanup.
                _msgChkData.MsgChkActive = false;
            }
        }

        /// <summary>
        /// Tries to get a new session or to re-connect the client-supplied
        /// message watch list (contained in the client's watchers queue)
        /// to a new session.
        /// </summary>
        private void BeginSessionIfNone()
        {
            // Besides a missing session, a previous failure to send the full watch list also
            // triggers a resend on the existing session.
            if ((_sessionID == null || !_msgChkData.AllWatchersSentToServer))
            {
                // No new session is started while a stop is pending, since that stop would
                // immediately end it again.
                if (!_msgChkData.StopInNextTimerCallback)
                {
                    bool beginSessionSuccess = true;
                    if (_sessionID == null)
                    {
                        WriteToTextLog(0, "Session variable is null. Trying to create a new session.", LogType.Information);
                        beginSessionSuccess = BeginSession();
                        if (beginSessionSuccess)
                        {
                            WriteToTextLog(0, "Session started: '" + SessionID.ToString() + "'; Connect credentials: " + GetConnectCredToDisplay() + ".", LogType.Information);
                        }
                        else
                        {
                            WriteToTextLog(0, "BeginSession failed in BeginSessionIfNone(). ClientName: '" + ClientName + "'; Connect credentials: " + GetConnectCredToDisplay() +".", LogType.Error);
                        }
                    }
                    if (beginSessionSuccess)
                    {
                        List<MessageWatch> msgWatchItems = _msgChkData.GetAllWatchersAndClearQueues();
                        // An empty watch list counts as success, so AllWatchersSentToServer
                        // becomes true without a server call.
                        if (AddWatchAndExpressionsToServer(msgWatchItems))
                        {
                            _msgChkData.AllWatchersSentToServer = true;
                        }
                        else
                        {
                            _msgChkData.AllWatchersSentToServer = false;
                            WriteToTextLog(0, "AddWatchAndExpressionsToServer for " + ClientName + " failed in BeginSessionIfNone().", LogType.Error);
                        }
                    }
                }
            }
        }

        private bool BeginSession()
        {
            BeginSessionMsgOut msgOut = null;
            // A null result is treated as a connection failure; the state is left unchanged here
            // and BeginSessionIfNone logs the failure.
            msgOut = ServerProxyManagerWindows.BeginSession(this);

            if (msgOut == null)
            {
                return false;
            }

            CheckAndFireServerErrors(msgOut.CurrentStatus);
            // A non-completed status switches polling to the error interval; a completed one
            // returns it to Running.
            ActivateCorrectMsgChkState(msgOut.CurrentStatus);
            if (msgOut.CurrentStatus.Status == OperationStatusEnum.Completed)
            {
                Guid newGuid;
                if (GuidUtil.GuidTryParse(msgOut.SessionID, out newGuid))
                {
                    _sessionID = msgOut.SessionID;
                    // The server recommendation is applied only when positive and replaces
                    // MsgChkRunningInterval itself, so it also becomes the interval restored on
                    // the next return to Running.
                    if (UseRecommendedMsgChkInterval && msgOut.RecommendedMsgChkIntervalInMs > 0)
                    {
                        MsgChkRunningInterval = msgOut.RecommendedMsgChkIntervalInMs;
                        // The timer is re-armed at once so the new period takes effect without
                        // waiting for a state change.
                        _msgChkTimer.Change(MsgChkRunningInterval, MsgChkRunningInterval);
                    }
                    return true;
                }
                else
                {
                    WriteToTextLog(0, "BeginSession completed but msgOut.SessionID '" + msgOut.SessionID + "' could not be converted to a Guid.", LogType.Error);
                }
            }
            return false;
        }

        private bool EndSession()
        {
            // The field is copied once so the whole call uses one ID even if another step resets
            // the session meanwhile.
            string strLocalSessionId = _sessionID;
            if (strLocalSessionId == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from EndSession().", LogType.Error);
                return false;
            }

            ServerErrorEventArgs serverErrorEventArgs;
            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus msgOut = null;
            msgOut = ServerProxyManagerWindows.EndSession(strLocalSessionId, this);
            if (msgOut == null)
                return false;
            serverErrorEventArgs = CheckAndFireServerErrors(msgOut);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);
            ActivateCorrectMsgChkState(msgOut);
            if (msgOut.Status == OperationStatusEnum.Completed)
            {
                // The ID is cleared only on completion; on other outcomes it may still be cleared
                // by ResetMySessionIfServerSessionLost for a session-lost or access-denied error.
                _sessionID = null;
                return true;
            }
            return false;
        }

        private void CheckForServerMessages()
        {
            string strLocalSessionId = _sessionID;
            if (strLocalSessionId == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from CheckForServerMessages().", LogType.Error);
                return;
            }

            CheckForMessagesMsgOut msgOut = null;
            msgOut = ServerProxyManagerWindows.CheckForServerMessages(strLocalSessionId, this);

            if (msgOut == null)
                return;
            
            ServerErrorEventArgs serverErrorEventArgs =
                CheckAndFireServerErrors(msgOut.CurrentStatus);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);
            ActivateCorrectMsgChkState(msgOut.CurrentStatus);
            // A completed response with a null message array raises no event; a non-null empty
            // array raises MessageReceived with an empty list.
            if (msgOut.CurrentStatus.Status == OperationStatusEnum.Completed &&
                msgOut.Messages != null)
            {
                List<Message> messages = new List<Message>();
                foreach (VideoOS.SCH.Clients.Generic.Contracts.schMain.SCHmessage
                    contractSchMsg in msgOut.Messages)
                {
                    Message msg = new Message(
                        contractSchMsg.MessageID,
                        contractSchMsg.MsgTypeName,
                        contractSchMsg.Created);
                    foreach (VideoOS.SCH.Clients.Generic.Contracts.schMain.SCHmessageDataItem
                        dataItem in contractSchMsg.DataItems)
                    {
                        // Data keys go through Data.Add, so whether a duplicate key within one
                        // message throws depends on that collection.
                        msg.Data.Add(dataItem.Key, dataItem.Value);
                    }
                    messages.Add(msg);
                }
                MessageReceivedEventArgs messageReceivedEventArgs =
                    new MessageReceivedEventArgs(messages);
                OnMessageReceived(messageReceivedEventArgs);
            }
        }

        private bool AddWatchAndExpressionsToServer(List<MessageWatch> msgWatchItems)
        {
            // An empty list returns true before the session check, so it succeeds even with no
            // session.
            if (msgWatchItems.Count == 0)
                return true;
            string strLocalSessionId = _sessionID;
            if (strLocalSessionId == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from AddWatchAndExpressionsToServer().", LogType.Error);
                return false;
            }

            List<SCHwatchItem> watchItemList = new List<SCHwatchItem>();
            foreach (MessageWatch msgWatchItem in msgWatchItems)
            {
                SCHwatchItem watch = new SCHwatchItem();
                watch.SessionID = strLocalSessionId;
                watch.MsgTypeName = msgWatchItem.MessageTypeName;
                List<SCHmatchExpression> mexps = new List<SCHmatchExpression>();
                foreach (MatchExpression mexp in msgWatchItem.Expressions)
                {
                    SCHmatchExpression contractMexp = new SCHmatchExpression();
                    contractMexp.Data = new SCHmessageDataItem();
                    contractMexp.Data.Key = mexp.Data.Key;
                    contractMexp.Data.Value = mexp.Data.Value;
                    contractMexp.OperatorName = mexp.OperatorName;
                    mexps.Add(contractMexp);
                }
                watch.MatchExpressions = mexps.ToArray();
                watchItemList.Add(watch);
            }

            AddMatchExpressionsMsgOut msgOut = null;
            msgOut = ServerProxyManagerWindows.AddWatchAndExpressionsToServer(
                strLocalSessionId, watchItemList, this);
            // A null result counts as failure, leaving AllWatchersSentToServer false and causing a
            // resend on a later tick.
            if (msgOut == null)
                return false;
            ServerErrorEventArgs serverErrorEventArgs =
                CheckAndFireServerErrors(msgOut.CurrentStatus);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);
            ActivateCorrectMsgChkState(msgOut.CurrentStatus);
            if (msgOut.CurrentStatus.Status != OperationStatusEnum.Completed)
            {
                return false;
            }
            return true;
        }

        private void RemoveMessageWatchFromServer(List<MessageWatch> watches)
        {
            foreach (MessageWatch watch in watches)
            {
                // Individual failures are ignored here; each call already raised ServerError and
                // adjusted the state.
                RemoveMessageWatchFromServer(watch);
            }
        }

        private bool RemoveMessageWatchFromServer(MessageWatch watch)
        {
            string strLocalSessionId = _sessionID;
            if (strLocalSessionId == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from RemoveMessageWatchFromServer().", LogType.Error);
                return false;
            }

            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus msgOut = null;

            msgOut = ServerProxyManagerWindows.RemoveMessageWatchFromServer(watch.MessageTypeName, strLocalSessionId, this);
            if (msgOut == null)
                return false;
            ServerErrorEventArgs serverErrorEventArgs = CheckAndFireServerErrors(msgOut);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);
            ActivateCorrectMsgChkState(msgOut);
            if (msgOut.Status == OperationStatusEnum.Completed)
            {
                return true;
            }
            return false;
        }

        private void RemoveExpressionsFromServer(List<MessageWatch> watchers)
        {
            foreach (MessageWatch watcher in watchers)
            {
                RemoveExpressionsFromServer(watcher);
            }
        }

        private bool RemoveExpressionsFromServer(MessageWatch msgWatchItem)
        {
            string strLocalSessionId = _sessionID;
            if (strLocalSessionId == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from RemoveExpressionsFromServer(MessageWatch).", LogType.Error);
                return false;
            }

            SCHwatchItem contractMsgWatchItem;
            List<SCHwatchItem> contractWatchItemList = new List<SCHwatchItem>();
            contractMsgWatchItem = new SCHwatchItem();
            contractMsgWatchItem.SessionID = strLocalSessionId;
            contractMsgWatchItem.MsgTypeName = msgWatchItem.MessageTypeName;
            SCHmatchExpression contractExp;
            List<SCHmatchExpression> contractExpList = new List<SCHmatchExpression>();
            foreach (MatchExpression exp in msgWatchItem.Expressions)
            {
                contractExp = new SCHmatchExpression();
                contractExp.Data = new SCHmessageDataItem();
                contractExp.Data.Key = exp.Data.Key;
                contractExp.Data.Value = exp.Data.Value;
                contractExp.OperatorName = exp.OperatorName;
                contractExpList.Add(contractExp);
            }
            contractMsgWatchItem.MatchExpressions = contractExpList.ToArray();
            contractWatchItemList.Add(contractMsgWatchItem);

            // Unlike the other server calls the result is not checked for null, so a null status
            // throws here and is handled by the timer callback's catch.
            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus operationStatus = ServerProxyManagerWindows.RemoveExpressionsFromServer(
                strLocalSessionId, contractWatchItemList, this);
            ServerErrorEventArgs serverErrorEventArgs =
                CheckAndFireServerErrors(operationStatus);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);
            ActivateCorrectMsgChkState(operationStatus);
            if (operationStatus.Status == OperationStatusEnum.Completed)
            {
                return true;
            }
            return false;
        }

        private bool ClearMessageWatchersFromServer()
        {
            string strLocalSessionId = _sessionID;
            if (strLocalSessionId == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from ClearMessageWatchersFromServer().", LogType.Error);
                return false;
            }
            // A null status is treated as a connection failure and reported as not completed.
            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus operationStatus = ServerProxyManagerWindows.ClearMessageWatchersFromServer(
                strLocalSessionId, this);
            if (operationStatus == null)
                return false;
            ServerErrorEventArgs serverErrorEventArgs =
                CheckAndFireServerErrors(operationStatus);
            ResetMySessionIfServerSessionLost(serverErrorEventArgs);
            ActivateCorrectMsgChkState(operationStatus);
            if (operationStatus.Status == OperationStatusEnum.Completed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method resets the client's local session variables in cases where the server
        /// has lost track of that session
        /// (when a session error occurs that indicates that the session was not found).
        /// </summary>
        private void ResetMySessionIfServerSessionLost(
            ServerErrorEventArgs serverErrorEventArgs)
        {
            if (serverErrorEventArgs != null)
            {
                // Access denied is treated like a lost session, so the next tick tries to begin a
                // new session and re-sends the watchers.
                if (serverErrorEventArgs.SessionNotFoundErrorOccurred ||
                    serverErrorEventArgs.AccessDeniedErrorOccurred)
                {
                    _sessionID = null;
                    if (serverErrorEventArgs.SessionNotFoundErrorOccurred)
                    {
                        WriteToTextLog(0, "Error SessionNotFound received. Setting session variable to null.", LogType.Information);
                    }
                    if (serverErrorEventArgs.AccessDeniedErrorOccurred)
                    {
                        WriteToTextLog(0, "Error AccessDenied received. Setting session variable to null.", LogType.Error);
                    }
                }
            }
        }

        private string GetConnectCredToDisplay()
        {
            string credToDisplay;
            if (TokenCache != null)
            {
                // Only the mode and user name are logged; no password or token value appears in
                // this text.
                credToDisplay = $@"Using OAuth token, secure connection = {_isOAuthSecure}";
            }
            else
            {
                credToDisplay = $@"Using Windows authentication: {IsWindows}, user name = '{CommSettings.ConnectAsUserName}'";
            }
            return credToDisplay;
        }

        private void ActivateRunningState()
        {
            // The timer is re-armed and the event raised only on a real transition, and not while
            // a stop is pending.
            if (_msgChkData.DiffStateAndNotStopping(MsgChkStateEnum.Running))
            {
                MsgChkStateEnum oldState = _msgChkData.MsgChkState;
                WriteToTextLog(0, "Activating Running state [assembly version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "]", LogType.Information);
                // The timer is rearmed before the state is set, so a callback could already fire
                // with the old state; it is serialized by the active flag.
                _msgChkTimer.Change(MsgChkRunningInterval, MsgChkRunningInterval);
                _msgChkData.MsgChkState = MsgChkStateEnum.Running;
                MsgChkStateChangedEventArgs args = new MsgChkStateChangedEventArgs(
                    oldState, MsgChkStateEnum.Running);
                OnMsgChkModeChanged(args);
            }
        }

        internal void ActivateRunningErrorState()
        {
            if (_msgChkData.DiffStateAndNotStopping(MsgChkStateEnum.RunningError))
            {
                MsgChkStateEnum oldState = _msgChkData.MsgChkState;
                WriteToTextLog(0, "Activating RunningError state", LogType.Information);
                _msgChkTimer.Change(
                    MsgChkRunningErrorInterval, MsgChkRunningErrorInterval);
                _msgChkData.MsgChkState = MsgChkStateEnum.RunningError;
                MsgChkStateChangedEventArgs args = new MsgChkStateChangedEventArgs(
                    oldState, MsgChkStateEnum.RunningError);
                OnMsgChkModeChanged(args);
            }
        }

        private void ActivateStoppedState()
        {
            // Stopping always raises MsgChkStateChanged, even if the state was already Stopped.
            _msgChkTimer.Change(Timeout.Infinite, Timeout.Infinite);
            MsgChkStateEnum oldState = _msgChkData.MsgChkState;
            _msgChkData.MsgChkState = MsgChkStateEnum.Stopped;
            WriteToTextLog(0, "Activating Stopped state", LogType.Information);
            MsgChkStateChangedEventArgs args = new MsgChkStateChangedEventArgs(
                oldState, MsgChkStateEnum.Stopped);
            OnMsgChkModeChanged(args);
        }

        // Accept null for operationStatus to indicate a connection error occurred.
        private void ActivateCorrectMsgChkState(
            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus operationStatus)
        {
            // If operationStatus is null, that means there is a connection error, and there will
            // be no error items. Hence, we skip that step—it will always fail.
            if (operationStatus == null ||
                operationStatus.Status != OperationStatusEnum.Completed)
            {
                ActivateRunningErrorState();
                return; // Exit from the function if there is no status, or status is Partial or Error.
            }
            if (operationStatus.Errors != null && operationStatus.Errors.Length > 0)
            {
                foreach (VideoOS.SCH.Clients.Generic.Contracts.schMain.ErrorItem errorItem in
                    operationStatus.Errors)
                {
                    // If there are server errors that indicate that the operation was not completed
                    // (e.g. SystemError), then go to the RunningError state and exit the function.
                    if (errorItem.ErrorNumber == ErrorSystemError)
                    {
                        ActivateRunningErrorState();
                        return;
                    }
                }
            }
            ActivateRunningState();
        }

        
        // Fired when the client's MessageWatcherList is updated via its Add or Remove methods.
        // This event signals the client to reconnect its message watch list to a new session
        // if the client is still using some MessageWatcherList that has been updated.
        private void HandleMessageWatchListUpdated(
            object sender,
            MessageWatchListUpdatedEventArgs e)
        {
            // The changes are only queued here; the server is updated on the next timer callback,
            // and only while polling is running.
            _msgChkData.FillWithNewData(MessageWatchers, e.WatchAdded,
                e.ExpressionsAdded, e.WatchRemoved, e.ExpressionsRemoved);
        }
    }
}
