using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Reflection;
using VideoOS.SCH.Base;
using System.ServiceModel;
using VideoOS.SCH.Clients.Generic;
using System.ServiceModel.Channels;
using VideoOS.SCH.Clients.Generic.Contracts.schMain;

namespace VideoOS.SCH.Clients.Generic.Old
{
    /// <summary>
    /// This class is used when connecting to index servers of version 17.3a and older.
    /// Supports both Windows and Basic Authentication
    /// </summary>
    [Obsolete("The only use for this class is backwards compatibility in Smart Client")]
    public class GenericClientOld : IGenericClient
    {
        // Error constants
        public const int ErrorSessionNotFound = -201000;
        public const int ErrorRefIntegrErrBadSessRefInMsgWatch = -206002;
        public const int ErrorRefIntegrErrBadSessRefInSessionMsg = -206009;
        public const int AnonymousClientNotAllowed = -202000;
        public const int ErrorSystemError = -200000;

        private string _sessionID;
        private string _clientName;

        private int _msgChkRunningInterval;
        private int _msgChkRunningErrorInterval;
        private CommunicationSettingsOld _commSettings;
        private bool _closed;

        MsgChkData _msgChkData;
        private Timer _msgChkTimer { get; set; }

        #region Properties

        /// <summary>
        /// Gets or sets the ServiceRegistrationBaseUrl.
        /// </summary>
        /// <value>The ServiceRegistrationBaseUrl.</value>
        public string ServiceRegistrationBaseUrl
        {
            get
            {
                return CommSettings.ServiceRegistrationBaseUrl;
            }
            set
            {
                CommSettings.ServiceRegistrationBaseUrl = value;
            }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether Service Registration is enabled.
        /// </summary>
        /// <value><c>true</c> if the Service Registration is enabled; otherwise, <c>false</c>.</value>
        public bool ServiceRegistrationEnabled
        {
            get
            {
                return CommSettings.ServiceRegistrationEnabled;
            }
            set
            {
                CommSettings.ServiceRegistrationEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the user account for WindowsBasic and Basic CommSecurityModes.
        /// </summary>
        /// <value>The name of the user account.</value>
        public string ConnectAsUserName
        {
            get
            {
                return CommSettings.ConnectAsUserName;
            }
            set
            {
                CommSettings.ConnectAsUserName = value;
            }
        }

        /// <summary>
        /// Gets or sets the password for the user account for WindowsBasic and Basic CommSecurityModes.
        /// </summary>
        /// <value>The password for the user account.</value>
        public System.Security.SecureString ConnectAsPassword
        {
            get
            {
                return CommSettings.ConnectAsPassword;
            }
            set
            {
                CommSettings.ConnectAsPassword = value;
            }
        }

        /// <summary>
        /// Gets or sets the ServiceChannelBaseUrl that the client will connect to first.
        /// </summary>
        /// <value>The ServiceChannelBaseUrl.</value>
        public string ServiceChannelBaseUrl
        {
            get
            {
                return CommSettings.ServiceChannelBaseUrl;
            }
            set
            {
                CommSettings.ServiceChannelBaseUrl = value;
            }
        }

        /// <summary>
        /// Gets or sets the communication timeout (in seconds) for the ServiceChannel.
        /// </summary>
        public int TimeoutInSeconds
        {
            get
            {
                return CommSettings.TimeoutInSeconds;
            }
            set
            {
                CommSettings.TimeoutInSeconds = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum clock skew (in minutes) between the sch client and the sch server.
        /// </summary>
        public int MaxClockSkewInMinutes
        {
            get
            {
                return CommSettings.MaxClockSkewInMinutes;
            }
            set
            {
                CommSettings.MaxClockSkewInMinutes = value;
            }
        }

        /// <summary>
        /// The sessionID as a Guid. If session doesn't exist, Guid.Empty is returned.
        /// </summary>
        public Guid SessionID
        {
            get
            {
                if (_sessionID == null)
                {
                    return Guid.Empty;
                }
                else
                {
                    // Safe to parse because _sessionID is only set from a value GuidTryParse
                    // accepted, or from a Guid.
                    return new Guid(_sessionID);
                }
            }
            private set
            {
                _sessionID = value.ToString();
            }
        }

        /// <summary>
        /// The TextLogger that GenericClient will use for file logging. Instantiate with CreateTextLogger-method.
        /// Note: The default constructor for GenericClient sets this logger to null.
        /// </summary>
        public TextLogger TextLogger
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the ID name of this client. This name will be used as an ID between
        /// the server and the client.
        /// </summary>
        /// <value>The name of the client.</value>
        public string ClientName
        {
            get
            {
                return _clientName;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ServiceChannelException("ClientName cannot be null or empty.");
                }
                _clientName = value;
            }
        }

        /// <summary>
        /// Gets or sets the milliseconds that the server will have to wait for new messages 
        /// (with match to this clients watched messages and expressions) before returning
        /// to the GenericClient. Higher values will diminish the effect of MsgChkRunningInterval 
        /// on message response times. The client needs to wait whatever time is remaining of MillisecsToWaitForMsgs
        /// (not spent in the server) until the call to the server returns (even if new messages have arrived).
        /// </summary>
        /// <value>The millisecs to wait for msgs.</value>
        public int MillisecsToWaitForMsgs
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the communication settings for this client.
        /// </summary>
        /// <value>The CommunicationSettings.</value>
        public CommunicationSettingsOld CommSettings
        {
            get
            {
                // Nearly every member reads CommSettings, so after a permanent force stop they
                // throw this exception instead of using released settings.
                if (_closed)
                {
                    throw new ServiceChannelException("Service Channel client is closed.");
                }
                return _commSettings;
            }
            private set
            {
                _commSettings = value;
            }
        }

        /// <summary>
        /// MessageWatchers is a container with all message filters for this client. Use this
        /// container, preferably before starting msg check, to add filters. This client assumes
        /// that the filters will stay unmodified after the call to StartMessageCheck.
        /// Modifying MessageWatchers while running msg check can cause unexpected behavior as 
        /// the msg check thread is accessing the container without locking it.
        /// </summary>
        /// <value>MessageWatchers.</value>
        public MessageWatchList MessageWatchers
        {
            get;
            private set;
        }

        /// <summary>
        /// MsgChkRunningInterval is the time interval, in milliseconds, between checking if
        /// the server has received new messages matching client's filters. The client must have 
        /// at least one filter defined in MessageWatchers to make a server call. Default value: 1000.
        /// Positive integer.
        /// </summary>
        /// <value>MsgChkRunningInterval.</value>
        public int MsgChkRunningInterval
        {
            get
            {
                return _msgChkRunningInterval;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ServiceChannelException("MsgChkRunningInterval must be a positive integer.");
                }
                _msgChkRunningInterval = value;
            }
        }

        /// <summary>
        /// MsgChkRunningErrorInterval is the time interval, in milliseconds, between checking if
        /// the server has received new messages matching client's filters. This interval is
        /// used when an error has occurred. The client must have at least one filter defined 
        /// in MessageWatchers to make a server call. Default value: 30000.
        /// Positive integer.
        /// </summary>
        /// <value>MsgChkRunningInterval.</value>
        public int MsgChkRunningErrorInterval
        {
            get
            {
                return _msgChkRunningErrorInterval;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ServiceChannelException("MsgChkRunningErrorInterval must be a positive integer.");
                }
                _msgChkRunningErrorInterval = value;
            }
        }

        /// <summary>
        /// When UseRecommendedMsgChkInterval is true, MsgChkRunningInterval will be changed to the 
        /// recommended value provided by the server in connection setup.
        /// When a running error occurs, MsgChkRunningErrorInterval will be used regardless of the
        /// value of UseRecommendedMsgChkInterval. Default value: true.
        /// </summary>
        /// <value><c>true</c> if the recommended is to be used; otherwise, <c>false</c>.</value>
        public bool UseRecommendedMsgChkInterval
        {
            get;
            set;
        }

        /// <summary>
        /// Gets MsgChkState. Message check can be in following states: Stopped, Running, RunningError.
        /// </summary>
        public MsgChkStateEnum MsgChkState
        {
            get
            {
                return _msgChkData.MsgChkState;
            }
        }

        public bool IsWindows
        {
            // With no settings it reports Windows, matching the Windows mode the constructor
            // picks.
            get { return CommSettings == null || CommSettings.IsWindows; }
            set { if (CommSettings != null) { CommSettings.IsWindows = value; } }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericClientOld"/> class.
        /// </summary>
        public GenericClientOld()
        {
            TextLogger = null;

            _sessionID = null;

            // The current Windows account name is used as the default ClientName; the setter
            // throws for an empty name.
            ClientName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

            // use SecurityMode Windows
            CommSettings = new CommunicationSettingsOld(CommSecurityMode.Windows, null, true);
            CommSettings.ServiceRegistrationBaseUrl = "http://localhost/ServerAPI/";
            CommSettings.ServiceRegistrationEnabled = false;
            CommSettings.ServiceChannelBaseUrl = "http://localhost/SCHServices/";
            CommSettings.ConnectAsUserName = null;
            CommSettings.ConnectAsPassword = null;
            CommSettings.ConnectAsAnonymous = false;
            CommSettings.WriteToTextLog = WriteToTextLog;

            MillisecsToWaitForMsgs = 0;

            MessageWatchers = new MessageWatchList();
            MessageWatchers.MessageWatchListUpdated += new EventHandler<MessageWatchListUpdatedEventArgs>(HandleMessageWatchListUpdated);
            MsgChkRunningInterval = 1000;
            UseRecommendedMsgChkInterval = true;
            MsgChkRunningErrorInterval = 30000;

            _msgChkData = new MsgChkData();
            // Created disarmed (due time and period -1); ActivateRunningState arms it with
            // MsgChkRunningInterval, so no callback runs before StartMessageCheck.
            _msgChkTimer = new Timer(HandleMsgCheckTimerCallback, null, -1, -1);
        }

        #region Events

        /// <summary>
        /// Event for errors returned from server and service.
        /// </summary>
        public event EventHandler<ServerErrorEventArgs> ServerError;

        /// <summary>
        /// Event for errors in client.
        /// </summary>
        public event EventHandler<ClientErrorEventArgs> ClientError;

        /// <summary>
        /// Event for messages sent to the client.
        /// </summary>
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        /// <summary>
        /// Event for changed message checking state.
        /// </summary>
        public event EventHandler<MsgChkStateChangedEventArgs> MsgChkStateChanged;

        #endregion

        /// <summary>
        /// Creates the text logger. A copy of this text logger settings will be used if a new session is created.
        /// Log folder rotation is done in this function if the arguments are set to true.
        /// </summary>
        /// <param name="serverTextLogConfigName">The server log file name (under FILESPATH/mipserver).
        /// If the filename is set to null, no logging will be done. See 
        /// http://logging.apache.org/log4net/release/config-examples.html </param>
        /// <param name="serverTextLogFolder">The server log folder without path (under FILESPATH/mipserver).
        /// If the parameter is set to null, logging will be done in mipserver folder.</param>
        public void CreateTextLogger(string serverTextLogConfigName, string serverTextLogFolder)
        {
            TextLogger = new TextLogger(serverTextLogConfigName);
        }

        /// <summary>
        /// Write information to the drarivel server text file.
        /// No logging will be done if server log folder was not set to a valid folder name.
        /// Does not write anything to Trace.
        /// No exception will be thrown if any parameter is set to null.
        /// </summary>
        public void WriteToTextLog(Exception ex, string additionalInfo, LogType logType)
        {
            if (TextLogger != null)
            {
                TextLogger.Log(ex, additionalInfo, logType);
            }
        }

        /// <summary>
        /// Write information to the drarivel server text file.
        /// No logging will be done if server log folder was not set to a valid folder name.
        /// Does not write anything to Trace.
        /// No exception will be thrown if any parameter is set to null.
        /// </summary>
        public void WriteToTextLog(int errorNumber, string additionalInfo, VideoOS.SCH.Base.LogType logType)
        {
            if (TextLogger != null)
            {
                TextLogger.Log(errorNumber, additionalInfo, logType, new System.Diagnostics.StackTrace(1));
            }
        }

        /// <summary>
        /// Activates the running state if in stopped state.
        /// </summary>
        public void StartMessageCheck()
        {
            if (_closed)
            {
                throw new ServiceChannelException("Service Channel client is closed.");
            }

            // A start while ForceStopMessageCheck is running is ignored, and so is one while
            // already Running or RunningError.
            if (_msgChkData.MsgChkState == MsgChkStateEnum.Stopped && !_msgChkData.ForceStopActive)
            {
                ActivateRunningState();
            }
        }

        /// <summary>
        /// Deactivates the running state if in running state.
        /// </summary>
        public void StopMessageCheck()
        {
            if (_closed)
            {
                throw new ServiceChannelException("Service Channel client is closed.");
            }

            if (_msgChkData.MsgChkState != MsgChkStateEnum.Stopped)
            {
                // Only sets a flag; the timer callback ends the session and enters Stopped later,
                // so MsgChkState is still not Stopped when this returns.
                _msgChkData.StopInNextTimerCallback = true;
            }
        }

        /// <summary>
        /// Immediately stops the message check so that upon return it is guaranteed that there will be
        /// no new message checks being done, as well as no running to MessageHandler callback. 
        /// Should be called before exiting the application. 
        /// Returns true if ForceStopMessageCheck() was called by this thread. Otherwise returns false.
        /// If the parameter closePermanently is set to true, the message handler cannot be started again
        /// (StartMessageCheck cannot be called again). If set to false, the StartMessageCheck can be
        /// called again to continue message check.
        /// Closing sequence warning: MessageWatchers container will be cleared if closePermanently is true. 
        /// If this client is used in a thread that is also used by the application there could arise wrongly 
        /// ordered closing sequences: The app thread could clear the MessageWatchers after the SCH client 
        /// ForceStopMessageCheck has finished, and just before getting destroyed by the garbage collector.
        /// This will cause that MessageWatchListUpdated event will fire after the SCH client's MessageWatchListUpdated 
        /// event handler has been unsubscribed.
        /// </summary>
        public bool ForceStopMessageCheck(bool closePermanently)
        {
            // TrySetForceStopActive lets only one thread carry out the force stop; every other
            // caller gets false back and waits for nothing.
            if (!_closed && _msgChkData.TrySetForceStopActive())
            {
                try
                {
                    WriteToTextLog(0, "Forcing message check to end, " +
                        "closePermanently = " + closePermanently.ToString(CultureInfo.InvariantCulture) + ".",
                        LogType.Information);

                    // Waits for a timer callback that is already running to finish, so the session
                    // is not ended while a server call is still using it.
                    string waitErrMsg = _msgChkData.WaitForInactiveMsgChk();
                    if (waitErrMsg != null)
                    {
                        WriteToTextLog(0, waitErrMsg, LogType.Information);
                    }
                    if (_sessionID != null)
                    {
                        ClearMessageWatchersFromServer();
                        EndSession();
                    }

                    // Called even when no session exists, so MsgChkStateChanged to Stopped is
                    // always raised and the timer always disarmed.
                    ActivateStoppedState();

                    if (closePermanently)
                    {
                        // Set before the timer is disposed so any callback that still gets in sees
                        // _closed and returns straight away.
                        _closed = true;
                        ManualResetEvent waitHandle = new ManualResetEvent(false);
                        // Dispose with a wait handle signals once every queued callback has
                        // finished; waiting on it makes sure no MessageReceived event fires after
                        // this method returns.
                        _msgChkTimer.Dispose(waitHandle);
                        waitHandle.WaitOne();
                        waitHandle.Dispose();
                        // Unsubscribed before Clear so that emptying the list does not queue
                        // watcher removals into the MsgChkData that is closed next.
                        MessageWatchers.MessageWatchListUpdated -= new EventHandler<MessageWatchListUpdatedEventArgs>(HandleMessageWatchListUpdated);
                        MessageWatchers.Clear();
                        _msgChkData.Close();
                        // After this, CommSettings and any public member that reads it throw
                        // ServiceChannelException because _closed is true.
                        TextLogger = null;
                        _commSettings.Close();
                    }
                }
                finally
                {
                    // With closePermanently false the client can be started again; after a
                    // permanent close the flag stays set and every later force stop returns false.
                    if (!closePermanently)
                    {
                        _msgChkData.ForceStopActive = false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Create messages on the server. If the request succeeded the number of created
        /// 'session messages' are returned. If request failed 0 is returned. Check for
        /// ServerError events to find out what went wrong.
        /// To receive the newly created messages this client (or other clients) need to have 
        /// watching filters that can match against the newly created messages.
        /// Already created messages are not re-sent from the server to newly created watching
        /// filters in this node. Examples of created messages are alarms and job statuses.
        /// They are immediately sent back to this node and/or other connected nodes with matching filters.
        /// This is typically used to create alarms on the server so that all connected clients 
        /// with watchers matching the alarms are notified.
        /// </summary>
        public int CreateMessages(List<Message> messages)
        {
            List<SCHmessageDataItem> schDataItems = null;
            var schMessages = new List<SCHmessage>();

            foreach (var msg in messages)
            {
                var msgData = new SCHmessage();
                msgData.MsgTypeName = msg.MessageTypeName;
                schDataItems = new List<SCHmessageDataItem>();
                foreach (MessageData msgUserData in msg.Data)
                {
                    var schDataItem = new SCHmessageDataItem();
                    schDataItem.Key = msgUserData.Key;
                    schDataItem.Value = msgUserData.Value;
                    schDataItems.Add(schDataItem);
                }
                msgData.DataItems = schDataItems.ToArray();
                schMessages.Add(msgData);
            }

            CreateMessagesMsgOut msgOut = null;

            if (IsWindows)
            {
                // schDataItems holds only the data items of the last message in the list, or null
                // for an empty list.
                msgOut = ServerProxyManagerWindowsOld.SentMessages_Windows(schMessages, schDataItems, this);
            }
            else
            {
                msgOut = ServerProxyManagerBasicOld.SentMessages_Basic(schMessages, schDataItems, this);
            }

            // Unlike the session calls below, the send methods rethrow on failure instead of
            // returning null, so msgOut is not checked for null here.
            CheckAndFireServerErrors(msgOut.CurrentStatus);

            // Any status other than Completed gives 0, even when the server created some messages;
            // the errors are only reported through ServerError.
            if (msgOut.CurrentStatus.Status == OperationStatusEnum.Completed)
            {
                return msgOut.NoofSessionMessagesCreated;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets a list of all clients that are connected to the server and have a watcher on the server.
        /// The list will be empty if the request fails or if there are no connected clients matching the criterias above.
        /// </summary>
        /// <returns>List&lt;System.String&gt;.</returns>
        public List<string> GetConnectedClientNames()
        {
            GetConnectedClientsMsgOut msgOut = null;
            if (IsWindows)
            {
                msgOut = ServerProxyManagerWindowsOld.GetConnectedClientNames_Windows(this);
            }
            else
            {
                msgOut = ServerProxyManagerBasicOld.GetConnectedClientNames_Basic(this);
            }

            CheckAndFireServerErrors(msgOut.CurrentStatus);

            List<string> clients = new List<string>();
            if (msgOut.CurrentStatus.Status == OperationStatusEnum.Completed)
            {
                foreach (var client in msgOut.Clients)
                {
                    clients.Add(client.ClientName);
                }
            }
            return clients;
        }

        /// <summary>
        /// Gets a list of all MatchOperators that are registered on the server.
        /// </summary>
        /// <returns>List&lt;VideoOS.SCH.Clients.Generic.MatchOperator&gt;.</returns>
        public List<MatchOperator> GetMatchOperators()
        {
            GetAllMatchOperatorsMsgOut msgOut = null;
            if (IsWindows)
            {
                msgOut = ServerProxyManagerWindowsOld.GetMatchOperators_Windows(this);
            }
            else
            {
                msgOut = ServerProxyManagerBasicOld.GetMatchOperators_Basic(this);
            }

            CheckAndFireServerErrors(msgOut.CurrentStatus);

            List<MatchOperator> matchOperatorList = new List<MatchOperator>();
            if (msgOut.CurrentStatus.Status == OperationStatusEnum.Completed)
            {
                foreach (VideoOS.SCH.Clients.Generic.Contracts.schMain.MatchOperator mo in msgOut.MatchOperators)
                {
                    matchOperatorList.Add(new MatchOperator(mo.Name, mo.Description));
                }
            }
            return matchOperatorList;
        }

        /// <summary>
        /// Gets the name of the currently calling method.
        /// </summary>
        /// <returns>Name of currently calling method</returns>
        internal string GetMethodName()
        {
            // Frame 1 is the caller of this method; inlining by the JIT can change which method
            // that frame shows.
            return new System.Diagnostics.StackFrame(1).GetMethod().Name;
        }

        /// <summary>
        /// Gets the name of the method that is calling the calling method. GetCallingMethodName is a private/protected
        /// helper method that is called only from calling methods that belong to GenericClient public API, hence
        /// it always returns the GenericClient public method name.
        /// </summary>
        /// <returns>Name of calling method</returns>
        protected string GetCallingMethodName()
        {
            // Frame 2 skips this helper and its direct caller, so the name is that of the public
            // method one level up, for example CreateMessages when reached through
            // CheckAndFireServerErrors(status).
            return new System.Diagnostics.StackFrame(2).GetMethod().Name;
        }

        /// <summary>
        /// Converts the contract operation status to a equal GenericClient operation status.
        /// </summary>
        /// <param name="contractOpStatus">The contract op status.</param>
        /// <param name="opStatus">The schClient operation status.</param>
        /// <returns>True if the contract operation status was recognized and converted. False otherwise.</returns>
        private bool ConvertToSchClientOpStatus(VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatusEnum contractOpStatus, out VideoOS.SCH.Clients.Generic.OperationStatus opStatus)
        {
            opStatus = OperationStatus.Undefined;

            // Converts by enum member name, not by number, so a contract status maps only when
            // OperationStatus has a member with the same name, compared case-insensitively.
            if (EnumUtil.IsDefined(opStatus.GetType(), contractOpStatus.ToString()))
            {
                opStatus = (OperationStatus)Enum.Parse(opStatus.GetType(), contractOpStatus.ToString(), true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the status for server errors.
        /// </summary>
        /// <param name="errorContext">Context for the errors. Normally the name of the method that invoked this method.</param>
        /// <param name="operationStatus">The object that contains the result for the server call.</param>
        /// <returns>ServerErrorEventArgs, or null if no server error was specified.</returns>
        private ServerErrorEventArgs CheckAndFireServerErrors(string errorContext, VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus operationStatus)
        {
            List<ServerError> serverErrors = new List<ServerError>();

            OperationStatus opStatus;
            bool sessionNotFoundErrorOccurred = false;
            bool accessDeniedErrorOccurred = false;

            // Every error is logged and collected; the session-lost and access-denied flags are
            // then read by ResetMySessionIfServerSessionLost.
            foreach (ErrorItem serverError in operationStatus.Errors)
            {
                WriteToTextLog(0, "Server error received: [" + serverError.ErrorNumber.ToString() + "] " + serverError.ErrorDescription, LogType.Warning);
                serverErrors.Add(new ServerError(serverError.ErrorNumber, serverError.ErrorDescription));

                // These three numbers mean the server no longer knows this session, so the caller
                // drops _sessionID and a new session gets made.
                if (serverError.ErrorNumber == ErrorSessionNotFound ||
                    serverError.ErrorNumber == ErrorRefIntegrErrBadSessRefInMsgWatch ||
                    serverError.ErrorNumber == ErrorRefIntegrErrBadSessRefInSessionMsg)
                {
                    sessionNotFoundErrorOccurred = true;
                }
                if (serverError.ErrorNumber == AnonymousClientNotAllowed)
                {
                    accessDeniedErrorOccurred = true;
                }
            }

            // The event fires only when the server returned error items; a failed status with an
            // empty error list raises no ServerError.
            if (serverErrors.Count > 0)
            {
                if (!ConvertToSchClientOpStatus(operationStatus.Status, out opStatus))
                {
                    opStatus = OperationStatus.Undefined;
                }
                ServerErrorEventArgs serverErrorEventArgs =
                    new ServerErrorEventArgs(errorContext, null, opStatus, serverErrors);
                serverErrorEventArgs.SessionNotFoundErrorOccurred = sessionNotFoundErrorOccurred;
                serverErrorEventArgs.AccessDeniedErrorOccurred = accessDeniedErrorOccurred;
                OnServerError(serverErrorEventArgs);
                return serverErrorEventArgs;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Checks the status for server errors.
        /// </summary>
        /// <param name="operationStatus">The object that contains the result for the server call.</param>
        /// <returns>ServerErrorEventArgs, or null if no server error was specified.</returns>
        private ServerErrorEventArgs CheckAndFireServerErrors(VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus operationStatus)
        {
            // GetCallingMethodName is read here, two frames up, so this overload has to be called
            // directly from the method whose name goes into the error context.
            return CheckAndFireServerErrors(GetCallingMethodName(), operationStatus);
        }

        /// <summary>
        /// Creates new ClientErrorEventArgs object and calls OnClientError to raise the related event.
        /// </summary>
        /// <param name="errorContext">Name of the calling class/method.</param>
        /// <param name="clientExc">Exception.</param>
        internal void PrepareAndFireClientError(string errorContext, Exception clientExc)
        {
            // Handler exceptions are already caught in OnClientError; this catch also covers
            // building the event arguments, so error reporting never throws back into the timer
            // callback.
            try
            {
                ClientErrorEventArgs eArgs = new ClientErrorEventArgs(errorContext, clientExc);
                OnClientError(eArgs);
            }
            catch (Exception ex)
            {
                WriteToTextLog(ex, "Exception occurred during Generic ClientError event.", LogType.Error);
            }
        }

        #region Overloads

        /// <summary>
        /// Creates new ClientErrorEventArgs object and calls OnClientError to raise the related event.
        /// </summary>
        /// <param name="clientExc">Exception.</param>		
        internal void PrepareAndFireClientError(Exception clientExc)
        {
            PrepareAndFireClientError(GetCallingMethodName(), clientExc);
        }

        #endregion

        #region Events helpers

        /// <summary>
        /// OnServerError calls all registered event receivers on ServerError.
        /// </summary>
        protected virtual void OnServerError(ServerErrorEventArgs e)
        {
            // Copying the delegate first keeps a handler removed on another thread from causing a
            // NullReferenceException between the check and the call.
            EventHandler<ServerErrorEventArgs> handler = ServerError;

            if (handler != null)
            {
                try
                {
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    WriteToTextLog(ex, "Exception occurred during the ServerError event: " + ex.Message, LogType.Error);
                }
            }
        }

        /// <summary>
        /// OnClientError calls all registered event receivers on ClientError.
        /// </summary>
        protected virtual void OnClientError(ClientErrorEventArgs e)
        {
            EventHandler<ClientErrorEventArgs> handler = ClientError;

            if (handler != null)
            {
                try
                {
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    WriteToTextLog(ex, "Exception occurred during the ClientError event: " + ex.Message, LogType.Error);
                }
            }
        }

        /// <summary>
        /// OnMessageReceived calls all registered event receivers on MessageReceived.
        /// </summary>
        protected virtual void OnMessageReceived(MessageReceivedEventArgs e)
        {
            EventHandler<MessageReceivedEventArgs> handler = MessageReceived;

            if (handler != null)
            {
                try
                {
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    WriteToTextLog(ex, "Exception occurred during the MessageReceived event: " + ex.Message, LogType.Error);
                }
            }
        }

        /// <summary>
        /// Fire event when MsgChk mode has changed.
        /// </summary>
        protected virtual void OnMsgChkModeChanged(MsgChkStateChangedEventArgs e)
        {
            EventHandler<MsgChkStateChangedEventArgs> handler = MsgChkStateChanged;

            if (handler != null)
            {
                try
                {
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    WriteToTextLog(ex, "Exception occurred during the MsgChkModeChanged event: " + ex.Message, LogType.Error);
                }
            }
        }

        #endregion

        /// <summary>
        /// Handles the msg check timer callback.
        /// </summary>
        /// <param name="state">The state.</param>
        private void HandleMsgCheckTimerCallback(object state)
        {
            // Callbacks can overlap when a server call outlasts the period; TrySetMsgChkActive
            // lets only one run at a time and later ticks that fail it simply return without
            // waiting.
            if (!_closed && _msgChkData.TrySetMsgChkActive())
            {
                try
                {
                    #region Stop (shutdown message check)
                    // StopMessageCheck only sets this flag, so the session is ended and the
                    // Stopped state entered on this timer thread, never while another callback is
                    // mid-call.
                    if (_msgChkData.StopInNextTimerCallback)
                    {
                        if (_sessionID != null)
                        {
                            ClearMessageWatchersFromServer();
                            EndSession();
                        }

                        ActivateStoppedState();
                        _msgChkData.StopInNextTimerCallback = false;
                        // finally attached to this try clause releases _msgChkData.MsgChkActive

                        return;
                    }
                    #endregion

                    #region if nothing to do, return
                    // simple check (valid also during MsgChkStateEnum.RunningError state):
                    if (_msgChkData.SumOfAllCounts == 0)
                    {
                        return;
                    }
                    #endregion

                    #region Ensure that all prerequisites are met
                    // Stops here when no session can be made; the catch below is not reached, so
                    // the security mode is not shifted on this path.
                    BeginSessionIfNone();
                    if (_sessionID == null)
                    {
                        return;
                    }
                    #endregion

                    #region Get processing watchers
                    List<MessageWatch> windowProcessingList;
                    List<MessageWatch> removingProcessingList;
                    List<MessageWatch> expressionsRemovingProcessingList;
                    // The three lists are taken from MsgChkData and always emptied again in the
                    // finally block, even when a server call throws.
                    _msgChkData.GetAllServerMessagesForProcessing(out windowProcessingList,
                                             out removingProcessingList,
                                             out expressionsRemovingProcessingList);
                    #endregion

                    #region Message watch remove
                    // Removals go before additions so that a watch removed and added again for the
                    // same message type ends up present on the server.
                    RemoveMessageWatchFromServer(removingProcessingList);
                    // Each server call below can null _sessionID after a session-lost or
                    // access-denied error; calling this after each step makes a new session and
                    // re-sends all watchers before the next step.
                    BeginSessionIfNone();
                    #endregion

                    #region Expression remove
                    RemoveExpressionsFromServer(expressionsRemovingProcessingList);
                    BeginSessionIfNone();
                    #endregion

                    #region Message watch add
                    AddWatchAndExpressionsToServer(windowProcessingList);
                    BeginSessionIfNone();
                    #endregion

                    #region Check for messages
                    CheckForServerMessages();
                    BeginSessionIfNone();
                    #endregion
                }
                catch (Exception ex)
                {
                    #region Catches exceptions LOCALLY THROWN in client

                    #region Response to errors in order to minimize number of attempts to establish communication with server (valid for all CommSecurityModes)
                    // Only exceptions thrown on the client side reach this catch; server errors
                    // come back in OperationStatus and are handled by ActivateCorrectMsgChkState
                    // instead.
                    PrepareAndFireClientError(ex);

                    // The security mode changes only once every registered URL has been tried, or
                    // when none is registered, so one bad URL does not change the mode.
                    if (CommSettings.ServiceUrlCount == 0 || CommSettings.AllUrlsTested)
                    {
                        ShiftCommSecurityMode();

                        // RunningError, with its longer MsgChkRunningErrorInterval, is entered
                        // only after every security mode has been tried, which limits repeated
                        // connection attempts.
                        if (CommSettings.AllCommSecurityModesShifted)
                        {
                            ActivateRunningErrorState();
                        }
                    }
                    #endregion

                    WriteToTextLog(ex, null, LogType.Error);
                    #endregion
                }
                finally
                {
                    // Runs on every path out of the try, including the early returns, so the next
                    // tick can get MsgChkActive again.
                    _msgChkData.ClearAllProcessingWatchers();
                    _msgChkData.MsgChkActive = false;
                }
            }
        }

        /// <summary>
        /// Begins a new server session if there isn't one already, or some watch
        /// info has been lost due to other communication errors.
        /// </summary>
        private void BeginSessionIfNone()
        {
            // A session that exists but missed some watchers is topped up too;
            // AllWatchersSentToServer stays false until one full re-send succeeds.
            if (_sessionID == null || _msgChkData.AllWatchersSentToServer == false)
            {
                // No new session is started while a stop is pending, because the stop step would
                // only end it again.
                if (_msgChkData.StopInNextTimerCallback == false)
                {
                    bool _sessionInitialized = true;
                    if (_sessionID == null)
                    {
                        WriteToTextLog(0, "Session variable is null. " +
                                          "Trying to create a new session.", LogType.Information);
                        _sessionInitialized = BeginSession();
                        if (_sessionInitialized)
                        {
                            WriteToTextLog(0, "Session started: '" + SessionID.ToString() + "'; " +
                                          "Connect credentials: " + GetConnectCredToDisplay() + ".", LogType.Information);
                        }
                        else
                        {
                            WriteToTextLog(0, "BeginSession failed in BeginSessionIfNone(). " +
                                              "ClientName: '" + ClientName + "'; " +
                                              "Connect credentials: " + GetConnectCredToDisplay() + ".", LogType.Error);
                        }
                    }

                    if (_sessionInitialized)
                    {
                        // Sends the full watcher set and empties the pending change queues, since
                        // a new session on the server holds no watchers.
                        List<MessageWatch> allWatches = _msgChkData.GetAllWatchersAndClearQueues();
                        if (AddWatchAndExpressionsToServer(allWatches))
                        {
                            _msgChkData.AllWatchersSentToServer = true;
                        }
                        else
                        {
                            _msgChkData.AllWatchersSentToServer = false;
                            WriteToTextLog(0, "AddWatchAndExpressionsToServer for " +
                                              ClientName + " failed in BeginSessionIfNone().", LogType.Error);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new server session.
        /// </summary>
        private bool BeginSession()
        {
            BeginSessionMsgOut msgOut = null;
            if (IsWindows)
            {
                msgOut = ServerProxyManagerWindowsOld.BeginSession_Windows(this);
            }
            else
            {
                msgOut = ServerProxyManagerBasicOld.BeginSession_Basic(this);
            }

            // A null result is treated as a client-side error reported by the proxy manager; no
            // state change happens here.
            if (msgOut == null)
            {
                return false;
            }

            CheckAndFireServerErrors(msgOut.CurrentStatus);

            ActivateCorrectMsgChkState(msgOut.CurrentStatus);

            if (msgOut.CurrentStatus.Status == OperationStatusEnum.Completed)
            {
                Guid g;
                // The session ID is stored only when it parses as a Guid, because the SessionID
                // property builds a Guid from _sessionID and would throw otherwise.
                if (VideoOS.SCH.Base.GuidUtil.GuidTryParse(msgOut.SessionID, out g))
                {
                    _sessionID = msgOut.SessionID;
                    // A recommendation of zero or less is ignored, which keeps
                    // MsgChkRunningInterval positive as its setter requires.
                    if (UseRecommendedMsgChkInterval && msgOut.RecommendedMsgChkIntervalInMs > 0)
                    {
                        // This changes the public MsgChkRunningInterval value, so it stays in
                        // force for later Running states too.
                        MsgChkRunningInterval = msgOut.RecommendedMsgChkIntervalInMs;
                        // Update the timer so that recommended interval is used.
                        // By this, we don't need to wait for next callback for interval update.
                        _msgChkTimer.Change(MsgChkRunningInterval, MsgChkRunningInterval);
                    }
                    return true;
                }
                else
                {
                    WriteToTextLog(0, "BeginSession completed but msgOut.SessionID '" +
                        msgOut.SessionID + "' could not be converted to a Guid.", LogType.Error);
                }
            }
            return false;
        }

        /// <summary>
        /// Ends current server session (if there is one)
        /// </summary>
        /// <returns></returns>
        private bool EndSession()
        {
            string sessionID = _sessionID;
            if (sessionID == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from EndSession().", LogType.Error);
                return false;
            }

            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus opStatus = null;
            if (IsWindows)
            {
                opStatus = ServerProxyManagerWindowsOld.EndSession_Windows(sessionID, this);
            }
            else
            {
                opStatus = ServerProxyManagerBasicOld.EndSession_Basic(sessionID, this);
            }

            if (opStatus == null)
            {
                return false;
            }
            ServerErrorEventArgs eventArgs = CheckAndFireServerErrors(opStatus);
            // A session-lost error also nulls _sessionID, so a server that already dropped the
            // session does not leave a stale ID behind.
            ResetMySessionIfServerSessionLost(eventArgs);
            ActivateCorrectMsgChkState(opStatus);

            if (opStatus.Status == OperationStatusEnum.Completed)
            {
                // _sessionID is cleared only on Completed; on other failures it is kept and the
                // next EndSession or BeginSessionIfNone tries again.
                _sessionID = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks for server messages.
        /// </summary>
        private void CheckForServerMessages()
        {
            string sessionID = _sessionID;
            if (sessionID == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from CheckForServerMessages().", LogType.Error);
                return;
            }

            CheckForMessagesMsgOut msgOut = null;
            if (IsWindows)
            {
                msgOut = ServerProxyManagerWindowsOld.CheckForServerMessages_Windows(sessionID, this);
            }
            else
            {
                msgOut = ServerProxyManagerBasicOld.CheckForServerMessages_Basic(sessionID, this);
            }

            if (msgOut == null)
            {
                return;
            }
            ServerErrorEventArgs eventArgs = CheckAndFireServerErrors(msgOut.CurrentStatus);
            ResetMySessionIfServerSessionLost(eventArgs);
            ActivateCorrectMsgChkState(msgOut.CurrentStatus);

            // MessageReceived is raised even for an empty Messages array, with an empty list.
            if (msgOut.CurrentStatus.Status == OperationStatusEnum.Completed &&
                msgOut.Messages != null)
            {
                var msgList = new System.Collections.Generic.List<VideoOS.SCH.Clients.Generic.Message>();
                foreach (VideoOS.SCH.Clients.Generic.Contracts.schMain.SCHmessage msg in msgOut.Messages)
                {
                    var message = new Message(msg.MessageID, msg.MsgTypeName, msg.Created);
                    foreach (VideoOS.SCH.Clients.Generic.Contracts.schMain.SCHmessageDataItem dataItem in msg.DataItems)
                    {
                        // Data.Add may reject duplicate keys within one message; such an exception
                        // ends this tick through the catch in the timer callback.
                        message.Data.Add(dataItem.Key, dataItem.Value);
                    }
                    msgList.Add(message);
                }
                MessageReceivedEventArgs messageReceivedEventArgs = new MessageReceivedEventArgs(msgList);
                OnMessageReceived(messageReceivedEventArgs);
            }
        }

        /// <summary>
        /// Adds Message watches with attached match expressions to the server.
        /// </summary>
        /// <param name="msgWatchItems"></param>
        /// <returns></returns>
        private bool AddWatchAndExpressionsToServer(List<MessageWatch> msgWatchItems)
        {
            // An empty list counts as success and makes no server call, so BeginSessionIfNone with
            // no watchers still marks all watchers as sent.
            if (msgWatchItems.Count == 0)
            {
                return true;
            }

            string sessionID = _sessionID;
            if (sessionID == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from AddWatchAndExpressionsToServer().", LogType.Error);
                return false;
            }

            List<SCHwatchItem> schWatchItems = new List<SCHwatchItem>();
            foreach (var witem in msgWatchItems)
            {
                SCHwatchItem watchItem2 = new SCHwatchItem();
                // Every watch item carries the session ID read once above, so a concurrent reset
                // of _sessionID does not mix sessions within one request.
                watchItem2.SessionID = sessionID;
                watchItem2.MsgTypeName = witem.MessageTypeName;
                List<SCHmatchExpression> schExpressionItems = new List<SCHmatchExpression>();
                foreach (var expr in witem.Expressions)
                {
                    SCHmatchExpression schExpr = new SCHmatchExpression();
                    schExpr.Data = new SCHmessageDataItem();
                    schExpr.Data.Key = expr.Data.Key;
                    schExpr.Data.Value = expr.Data.Value;
                    schExpr.OperatorName = expr.OperatorName;
                    schExpressionItems.Add(schExpr);
                }
                watchItem2.MatchExpressions = schExpressionItems.ToArray();
                schWatchItems.Add(watchItem2);
            }

            AddMatchExpressionsMsgOut msgOut = null;
            if (IsWindows)
            {
                msgOut = ServerProxyManagerWindowsOld.AddWatchAndExpressionsToServer_Windows(sessionID, schWatchItems, this);
            }
            else
            {
                msgOut = ServerProxyManagerBasicOld.AddWatchAndExpressionsToServer_Basic(sessionID, schWatchItems, this);
            }

            if (msgOut == null)
            {
                return false;
            }
            ServerErrorEventArgs eventArgs = CheckAndFireServerErrors(msgOut.CurrentStatus);
            ResetMySessionIfServerSessionLost(eventArgs);
            ActivateCorrectMsgChkState(msgOut.CurrentStatus);

            if (msgOut.CurrentStatus.Status != OperationStatusEnum.Completed)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes a list of MessageWatch items from the server.
        /// </summary>
        private void RemoveMessageWatchFromServer(List<MessageWatch> watches)
        {
            foreach (var watch in watches)
            {
                // Return values are ignored; a failure is seen through ServerError and state
                // changes, and the session is rebuilt by BeginSessionIfNone.
                RemoveMessageWatchFromServer(watch);
            }
        }

        /// <summary>
        /// Removes the specified MessageWatch from the server.
        /// </summary>
        /// <param name="watch">MessageWatch.</param>
        /// <returns>True if there were no errors.</returns>
        private bool RemoveMessageWatchFromServer(MessageWatch watch)
        {
            string sessionID = _sessionID;
            if (sessionID == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from RemoveMessageWatchFromServer().", LogType.Error);
                return false;
            }

            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus opStatus = null;
            if (IsWindows)
            {
                opStatus = ServerProxyManagerWindowsOld.RemoveMessageWatchFromServer_Windows(watch.MessageTypeName, sessionID, this);
            }
            else
            {
                opStatus = ServerProxyManagerBasicOld.RemoveMessageWatchFromServer_Basic(watch.MessageTypeName, sessionID, this);
            }

            if (opStatus == null)
            {
                return false;
            }
            ServerErrorEventArgs eventArgs = CheckAndFireServerErrors(opStatus);
            ResetMySessionIfServerSessionLost(eventArgs);
            ActivateCorrectMsgChkState(opStatus);

            if (opStatus.Status == OperationStatusEnum.Completed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes a list of MessageWatch items expressions from the server.
        /// </summary>
        private void RemoveExpressionsFromServer(List<MessageWatch> watchers)
        {
            foreach (var watcher in watchers)
            {
                RemoveExpressionsFromServer(watcher);
            }
        }

        /// <summary>
        /// Removes the expressions of a MessageWatch from the server.
        /// </summary>
        /// <param name="msgWatchItem">MessageWatch that contains the expressions to be removed from the server.</param>
        /// <returns>True if there were no errors.</returns>
        private bool RemoveExpressionsFromServer(MessageWatch msgWatchItem)
        {
            string sessionID = _sessionID;
            if (sessionID == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from RemoveExpressionsFromServer(MessageWatch).", LogType.Error);
                return false;
            }

            List<SCHwatchItem> schWatchItems = new List<SCHwatchItem>();
            SCHwatchItem schWatchItem = new SCHwatchItem();
            schWatchItem.SessionID = sessionID;
            schWatchItem.MsgTypeName = msgWatchItem.MessageTypeName;
            List<SCHmatchExpression> schMatchExpressions = new List<SCHmatchExpression>();
            foreach (var expr in msgWatchItem.Expressions)
            {
                SCHmatchExpression schMatchExpr = new SCHmatchExpression();
                schMatchExpr.Data = new SCHmessageDataItem();
                schMatchExpr.Data.Key = expr.Data.Key;
                schMatchExpr.Data.Value = expr.Data.Value;
                schMatchExpr.OperatorName = expr.OperatorName;
                schMatchExpressions.Add(schMatchExpr);
            }
            schWatchItem.MatchExpressions = schMatchExpressions.ToArray();
            schWatchItems.Add(schWatchItem);

            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus opStatus = null;
            if (IsWindows)
            {
                opStatus = ServerProxyManagerWindowsOld.RemoveExpressionsFromServer_Windows(sessionID, schWatchItems, this);
            }
            else
            {
                opStatus = ServerProxyManagerBasicOld.RemoveExpressionsFromServer_Basic(sessionID, schWatchItems, this);
            }

            // opStatus is used without a null check here, unlike in RemoveMessageWatchFromServer.
            ServerErrorEventArgs eventArgs = CheckAndFireServerErrors(opStatus);
            ResetMySessionIfServerSessionLost(eventArgs);
            ActivateCorrectMsgChkState(opStatus);

            if (opStatus.Status == OperationStatusEnum.Completed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes all Message Watchers from the server.
        /// </summary>
        /// <returns>True if there were no errors.</returns>
        private bool ClearMessageWatchersFromServer()
        {
            string sessionID = _sessionID;
            if (sessionID == null)
            {
                WriteToTextLog(0, "SessionID is null, now exiting from ClearMessageWatchersFromServer().", LogType.Error);
                return false;
            }

            VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus opStatus = null;
            if (IsWindows)
            {
                opStatus = ServerProxyManagerWindowsOld.ClearMessageWatchersFromServer_Windows(sessionID, this);
            }
            else
            {
                opStatus = ServerProxyManagerBasicOld.ClearMessageWatchersFromServer_Basic(sessionID, this);
            }

            if (opStatus == null)
            {
                return false;
            }
            ServerErrorEventArgs eventArgs = CheckAndFireServerErrors(opStatus);
            ResetMySessionIfServerSessionLost(eventArgs);
            ActivateCorrectMsgChkState(opStatus);

            if (opStatus.Status == OperationStatusEnum.Completed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check for server errors indicating that session was lost on server, in that
        /// case the _sessionID is reset to null.
        /// </summary>
        /// <param name="serverErrorEventArgs">The server error event args.</param>
        private void ResetMySessionIfServerSessionLost(ServerErrorEventArgs serverErrorEventArgs)
        {
            if (serverErrorEventArgs != null)
            {
                // Access denied is treated like session loss: the session ID is dropped so the
                // next tick begins a new session, possibly with the shifted security mode.
                if (serverErrorEventArgs.SessionNotFoundErrorOccurred || serverErrorEventArgs.AccessDeniedErrorOccurred)
                {
                    _sessionID = null;
                    if (serverErrorEventArgs.SessionNotFoundErrorOccurred)
                    {
                        WriteToTextLog(0, "Error SessionNotFound received. " +
                            "Setting session variable to null.", LogType.Information);
                    }
                    if(serverErrorEventArgs.AccessDeniedErrorOccurred)
                    {
                        WriteToTextLog(0, "Error AccessDenied received. " +
                                          "Setting session variable to null.", LogType.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the connect cred information as a string. Useful for logging.
        /// </summary>
        private string GetConnectCredToDisplay()
        {
            string connectCred = "CommSecurityMode: ";
            // Only the user name is written, never ConnectAsPassword, since this string goes into
            // the text log.
            switch (CommSettings.SecurityMode)
            {
                case CommSecurityMode.Windows:
                case CommSecurityMode.WindowsViaTransport:
                case CommSecurityMode.WindowsViaMessage:
                    connectCred += CommSettings.SecurityMode.ToString();
                    connectCred += ", user name = '" + CommSettings.ConnectAsUserName + "'";
                    connectCred += ", connect as anon = '" + CommSettings.ConnectAsAnonymous.ToString() + "'";
                    break;
                default:
                    connectCred += CommSettings.SecurityMode.ToString();
                    connectCred += ", unknown SecurityMode";
                    break;
            }
            return connectCred;
        }

        #region ServiceUrlsOld methods

        internal void SetUrlToWorking(string url)
        {
            CommSettings.SetRegisteredUrlStatus(url, ServiceUrlsOld.UrlStatus.Working);
        }

        internal void SetUrlToNotWorking(string url)
        {
            CommSettings.SetRegisteredUrlStatus(url, ServiceUrlsOld.UrlStatus.NotWorking);
        }

        #endregion

        /// <summary>
        /// Switches CommSecurityMode (between Windows, WindowsBasic and Basic).
        /// Uses CommunicationSettingsOld.ShiftCommSecurityMode.
        /// </summary>
        internal void ShiftCommSecurityMode()
        {
            CommSecurityMode oldSecurityMode = CommSettings.SecurityMode;
            CommSettings.ShiftCommSecurityMode();
            WriteToTextLog(0, "CommSecurityMode was shifted from " + oldSecurityMode.ToString() +
                " to " + CommSettings.SecurityMode.ToString(), LogType.Information);
        }

        #region Switches between MessageCheckState state

        /// <summary>
        /// Activates the running state.
        /// </summary>
        private void ActivateRunningState()
        {
            // Does nothing when already Running or when a stop is pending, so repeated successful
            // calls do not restart the timer or raise events.
            if (_msgChkData.DiffStateAndNotStopping(MsgChkStateEnum.Running))
            {
                MsgChkStateEnum oldState = _msgChkData.MsgChkState;
                WriteToTextLog(0, "Activating Running state " +
                    "[assembly version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + "], " +
                    "CommSecurityMode: " + CommSettings.SecurityMode.ToString(), LogType.Information);
                // Restarts the period from now with the normal interval, replacing the longer
                // interval used in RunningError.
                _msgChkTimer.Change(MsgChkRunningInterval, MsgChkRunningInterval);
                _msgChkData.MsgChkState = MsgChkStateEnum.Running;
                MsgChkStateChangedEventArgs msgChkStateChangedEventArgs = new MsgChkStateChangedEventArgs(oldState, MsgChkStateEnum.Running);
                OnMsgChkModeChanged(msgChkStateChangedEventArgs);
            }
        }

        /// <summary>
        /// Activates the running error state.
        /// </summary>
        internal void ActivateRunningErrorState()
        {
            if (_msgChkData.DiffStateAndNotStopping(MsgChkStateEnum.RunningError))
            {
                MsgChkStateEnum oldState = _msgChkData.MsgChkState;
                WriteToTextLog(0, "Activating RunningError state", LogType.Information);
                // Once the state changes, the timer ticks every MsgChkRunningErrorInterval ms
                // (30000 by default) until a Completed response brings Running back.
                _msgChkTimer.Change(MsgChkRunningErrorInterval, MsgChkRunningErrorInterval);
                _msgChkData.MsgChkState = MsgChkStateEnum.RunningError;
                MsgChkStateChangedEventArgs msgChkStateChangedEventArgs = new MsgChkStateChangedEventArgs(oldState, MsgChkStateEnum.RunningError);
                OnMsgChkModeChanged(msgChkStateChangedEventArgs);
            }
        }

        /// <summary>
        /// Activates the stopped state.
        /// </summary>
        private void ActivateStoppedState()
        {
            // Unlike the other two activations this runs with no state check, so
            // MsgChkStateChanged fires even when the old state was already Stopped.
            _msgChkTimer.Change(-1, -1);
            MsgChkStateEnum oldState = _msgChkData.MsgChkState;
            _msgChkData.MsgChkState = MsgChkStateEnum.Stopped;
            WriteToTextLog(0, "Activating Stopped state", LogType.Information);
            MsgChkStateChangedEventArgs msgChkStateChangedEventArgs = new MsgChkStateChangedEventArgs(oldState, MsgChkStateEnum.Stopped);
            OnMsgChkModeChanged(msgChkStateChangedEventArgs);
        }

        /// <summary>
        /// Activates the correct state (Running state if no server errors or Running error state if 
        /// there were server errors).
        /// </summary>
        /// <param name="operationStatus">The operation status.</param>
        private void ActivateCorrectMsgChkState(VideoOS.SCH.Clients.Generic.Contracts.schMain.OperationStatus operationStatus)
        {
            // A null status means the proxy call failed on the client side; anything but Completed
            // means a server failure; both slow polling down to the error interval.
            if (operationStatus == null// client error
                || operationStatus.Status != OperationStatusEnum.Completed)// server error
            {
                ActivateRunningErrorState();
                return;
            }

            if (operationStatus.Errors != null &&
                operationStatus.Errors.Length > 0)
            {//some errors occurred but at least something went through, don't stress the system, use error logic only if serious error
                foreach (ErrorItem error in operationStatus.Errors)
                {
                    // Only ErrorSystemError moves to RunningError when the status is Completed;
                    // other errors still leave the client in Running.
                    if (error.ErrorNumber == ErrorSystemError)
                    {
                        ActivateRunningErrorState();
                        return;
                    }
                }
            }
            ActivateRunningState();
        }

        #endregion

        #region Internal Event handlers

        /// <summary>
        /// Handle event from MessageWatchers list
        /// </summary>
        private void HandleMessageWatchListUpdated(object sender, MessageWatchListUpdatedEventArgs e)
        {
            // Runs on whatever thread changes MessageWatchers, possibly while a timer callback is
            // reading MsgChkData; changes are queued and sent on the next tick.
            _msgChkData.FillWithNewData(MessageWatchers, e.WatchAdded, e.ExpressionsAdded, e.WatchRemoved, e.ExpressionsRemoved);
        }

        #endregion
    }
}
