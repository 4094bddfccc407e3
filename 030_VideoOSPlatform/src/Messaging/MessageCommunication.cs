/*
 * Routes message traffic for one server through a single communication client: an in-process
 * client when running as the service on the master site's server, otherwise a networked client.
 * Init must run first to create the client. The register, unregister and transmit methods then
 * forward to the client under a read lock. Close swaps the client out under the write lock, and
 * Dispose also releases the lock. A null lock is the sign of disposal, and every entry point
 * checks for it. Filters are returned as opaque CommunicationFilter objects, and unregistering
 * them goes through their Guid.
 */
using System;
using System.Threading;
using VideoOS.Platform.Messaging.Internal;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// MessageCommunication is a singleton class through which the general communication to the Basic Message service on servers is routed.
    /// When transmitting messages there is a choice between addressing the Message Service on a specific server (endpoint) or to broadcast a message to all servers.
    /// For message filtering the 3 parameters MessageFilter, Source and Destination can be combined in various ways to achieve a doubled-filtered setup.
    /// </summary>
    public class MessageCommunication : IDisposable
    {
        /// <summary>
        /// Instances can only be created inside this assembly, and they do nothing useful until
        /// Init has been called.
        /// </summary>
        internal MessageCommunication()
        {
        }

        /// <summary>
        /// This is the object Guid that marks the broadcast endpoint.
        /// </summary>
        private static Guid _broadcastGuid = new Guid("C581D16A-0A99-470B-BBAE-C159C8B5B72C");

        /// <summary>
        /// Built from the same server part as the FQID that Init builds, and differs from it only
        /// in the third Guid argument, which is the broadcast Guid here and Guid.Empty there.
        /// </summary>
        private static FQID _broadcastEndPointFQID = new FQID(new ServerId(EnvironmentType.Service.ToString(), "", 80,
            Guid.Empty), Guid.Empty, _broadcastGuid, FolderType.No, Kind.Server);

        #region Standard Communication Id's

        /// <summary>
        /// Send out a standard WhoAreOnline query (should be received by servers)
        /// </summary>
        public const string WhoAreOnlineRequest = "MessageCommunication.WhoAreOnlineRequest";

        /// <summary>
        /// A Response to the WhoAreOnline query (or unsolicited broadcast)
        /// </summary>
        public const string WhoAreOnlineResponse = "MessageCommunication.WhoAreOnlineResponse";

        /// <summary>
        /// An EndPoint has been connected (notification broadcasted)
        /// </summary>
        public const string NewEndPointIndication = "MessageCommunication.NewEndPointIndication";

        /// <summary>
        /// An EndPoint has been closed (notification broadcasted)
        /// </summary>
        public const string EndPointCloseIndication = "MessageCommunication.EndPointCloseIndication";

        /// <summary>
        /// This is the message id for the end point table changed indication.
        /// </summary>
        public const string EndPointTableChangedIndication = "MessageCommunication.EndPointTableChangedIndication";

        /// <summary>
        /// Request current state (sent to servers)
        /// </summary>
        public const string ProvideCurrentStateRequest = "MessageCommunication.ProvideCurrentStateRequest";

        /// <summary>
        /// Response to current state request (sent back)
        /// </summary>
        public const string ProvideCurrentStateResponse = "MessageCommunication.ProvideCurrentStateResponse";

        #endregion

        #region private methods and members

        /// <summary>
        /// Protecting the client session against threaded use
        /// </summary>
        private ReaderWriterLockSlim _clientLock = new ReaderWriterLockSlim();

        #endregion private methods and members

        #region Properties

        /// <summary>
        /// Id of server that we are communicating with
        /// </summary>
        public ServerId ServerId { get { return _serverId; } }

        /// <summary>
        /// Public read-access to the used Uri - needed in say ServerType filter
        /// </summary>
        public Uri Uri
        {
            get
            {
                // The value is null before Init and after Close. It is read without the lock, so
                // it reflects whichever client is current at that moment.
                if (_client != null)
                    return _client.Uri;
                else
                    return null;
            }
        }
        #endregion Properties

        #region internal methods

        /// <summary>
        /// Set only by the first successful Init, while no client exists. It is still used by Close
        /// for tracing after the client has been removed.
        /// </summary>
        private ServerId _serverId;

        /// <summary>
        /// Only the first call creates a client. Later calls while a client exists change nothing,
        /// including the server id.
        /// </summary>
        internal void Init(ServerId serverId)
        {
            // The write lock waits for in-flight register, transmit and unregister calls to leave
            // their read locks before the client is created.
            _clientLock.EnterWriteLock();
            try
            {
                if (EnvironmentManager.Instance.TraceMessageCommunication)
                    DrarivelTrace.MgsCom("MessageCommunication", "Init - " + serverId.Id);

                if (_client == null)
                {
                    _serverId = serverId;
                    // The in-process client is chosen only when this process is the service and
                    // the target is the master site's server; any other combination uses the
                    // networked client, which receives this instance.
                    if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service &&
                        serverId.Id == EnvironmentManager.Instance.MasterSite.ServerId.Id)
                        _client = new InProcessCommunicationClient();
                    else
                        _client = new CommunicationClient(_serverId, this);
                    try
                    {
                        // A failing client Init is logged but not rethrown. The client object is
                        // kept, so later calls still reach it and IsConnected reports its state.
                        _client.Init();
                    }
                    catch (Exception ex)
                    {
                        EnvironmentManager.Instance.Log(false, "MessageCommunication.Init:", ex.Message);
                    }
                    // Built with empty Guids, so it names the server endpoint generically rather
                    // than a particular server object.
                    _serverEndPointFQID = new FQID(new ServerId(EnvironmentType.Service.ToString(), "", 80,
                        Guid.Empty), Guid.Empty, Guid.Empty, FolderType.No, Kind.Server);
                }
            }
            finally
            {
                _clientLock.ExitWriteLock();
            }
        }

        internal void Close()
        {
            // A null lock means Dispose has already run, and there is nothing left to close.
            if (_clientLock == null)
                return;
            VideoOS.Platform.Messaging.Internal.ICommunicationClient client;
            _clientLock.EnterWriteLock();
            try
            {
                // The client is swapped out under the write lock, so no thread can obtain it
                // afterwards and every current user has finished.
                client = _client;
                _client = null;
            }
            finally
            {
                _clientLock.ExitWriteLock();
            }
            // client.Close runs after the lock is released, so other threads are not held on the
            // lock while the client shuts down.
            if (client != null)
            {
                if (EnvironmentManager.Instance.TraceMessageCommunication)
                    DrarivelTrace.MgsCom("MessageCommunication", "Close - " + _serverId.Id);
                client.Close();
            }
        }

        /// <summary>
        /// Dispose method (such that everyone is familiar with it)
        /// Calls Close() and releases the client lock
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // When disposing, Close runs first while the lock still exists, and then the lock is
            // disposed and nulled; the other methods treat the null lock as disposed.
            if (disposing)
            {
                Close();
                if (_clientLock != null)
                    _clientLock.Dispose();
                // A second Dispose finds the lock null: Close returns at once and nothing more is
                // disposed.
                _clientLock = null;
            }
        }

        /// <summary>
        /// Dispose method/pattern
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The class has no finalizer, and this call follows the standard dispose pattern.
            GC.SuppressFinalize(this);
        }

        #endregion internal methods

        /// <summary>
        /// Register Communication Filter.
        /// <para>
        /// The Receiving of messages is managed in single thread manner - waiting for the next incoming message. When idle the listener will timeout and check if the user has exited the loop, 
        /// so to exit the receiver, the loop variable should be set to false, the receiver will then exit on timeout.
        /// </para>
        /// <para>Note: If the object is not used by the application any longer this method should be called with null as argument
        ///  - and thereby initiate the freeing of the thread allocated to the filter </para>
        /// </summary>
        /// <param name="messageReceiver">The Callback delegate - in this case one of the two most common: messageReceiver(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID source)
        /// or messageReceiverWithSender(..VideoOS.Platform.FQID sender). If a callback should not be called again just return false - otherwize true.
        /// </param>
        /// <param name="messageFilter">A filter on the communication identification (only one filter per receiver allowed atm).
        /// </param>
        /// <returns>Object used to UnRegister the filter later. 
        /// The object is returned immediately, however the event filter is added async so there is no guarantee that events will go through to subsequent UnRegisterEventFilter very quickly.
        /// WaitForEventFilterRegistration must be called if a requirement exists.</returns>
        public object RegisterCommunicationFilter(MessageReceiver messageReceiver,
            CommunicationIdFilter messageFilter)
        {
            // The messageFilter argument is checked here, although the overload it calls checks it
            // again.
            if (messageFilter == null)
                throw new ArgumentNullException("messageFilter");

            // These alarm and event ids are always subscribed only from Server endpoints, and a
            // warning is logged. Every other id subscribes from any endpoint type, and no endpoint
            // is given.
            if (messageFilter.MessageId == "Server.NewAlarmIndication"
                || messageFilter.MessageId == "Server.ChangedAlarmIndication"
                || messageFilter.MessageId == "Server.ChangedAlarmHistoryIndication"
                || messageFilter.MessageId == "Server.NewEventIndication"
                || messageFilter.MessageId == "Server.NewEventsIndication")
            {
                EnvironmentManager.Instance.Log(false, "RegisterCommunicationFilter",
                    "Warning: Registration changed to ONLY subscribe from EventServer, please modify to specify EndPointType.Server");
                return RegisterCommunicationFilter(messageReceiver, messageFilter, null, EndPointType.Server);
            }
            return RegisterCommunicationFilter(messageReceiver, messageFilter, null, EndPointType.Any);
        }

        /// <summary>
        /// This passes TimeSpan.Zero on as the timeout, and the client decides what a zero timeout
        /// means.
        /// </summary>
        public void WaitForCommunicationFilterRegistration(CommunicationIdFilter messageFilter)
        {
            WaitForCommunicationFilterRegistration(messageFilter, TimeSpan.Zero);
        }

        public void WaitForCommunicationFilterRegistration(CommunicationIdFilter messageFilter, TimeSpan timeout)
        {
            // This throws ArgumentException instead of ArgumentNullException, unlike the register
            // overload above.
            if (messageFilter == null)
                throw new ArgumentException("messageFilter is null!");
            // The client is read without the lock, so calling this before Init, or after Close or
            // Dispose, throws DRARIVELException.
            if (_client == null)
                throw new DRARIVELException("Message Communication is not started!");

            _client.WaitForServerRegistration(messageFilter, timeout);
        }

        /// <summary>
        /// Register for communication messages.
        /// <para>
        /// The Receiving of messages is managed in single thread manner - waiting for the next incoming message.
        /// When idle the listener will timeout and check if the user has exited the loop,
        /// so to exit the receiver, the loop variable should be set to false, the receiver will then exit on timeout.
        /// </para>
        /// <para>
        /// Note: If the object is not used by the application any longer this method should be called with null as argument
        /// - and thereby initiate the freeing of the thread allocated to the filter
        /// </para>
        /// </summary>
        /// <param name="messageReceiver">The Callback delegate - in this case one of the two most common: messageReceiver(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID source)
        /// or messageReceiverWithSender(..VideoOS.Platform.FQID sender). If a callback should not be called again just return false - otherwize true.
        /// </param>
        /// <param name="communicationIdFilter"></param>
        /// <param name="endPoint">Defines which points to subscribe to (e.g. FQID.ServerId = all servers, or only from a specific EndPoint, or SpecialID.ServerId/BroadcastEndPointGuid == BroadcastEndPoint) - or this endPoint</param>
        /// <param name="endPointType">Determine whether subscription should be given for sub-scriptions from all types of endpoints or only specific types</param>
        /// <returns>Object used to UnRegister the filter later.</returns>
        public object RegisterCommunicationFilter(MessageReceiver messageReceiver, CommunicationIdFilter communicationIdFilter, FQID endPoint, EndPointType endPointType)
        {
            // Only the id filter is required. A null endPoint and a null receiver are passed on to
            // the client unchecked.
            if (communicationIdFilter == null)
                throw new ArgumentException("cannot be null", "communicationIdFilter");

            if (EnvironmentManager.Instance.TraceMessageCommunication)
                DrarivelTrace.MgsCom("MessageCommunication", "RegisterCommunicationFilter - " + communicationIdFilter.MessageId);

            // The filter is built before any lock is taken, so a caller always gets back an object
            // it can unregister.
            CommunicationFilter ef = new CommunicationFilter();
            ef.CommunicationIdFilter = communicationIdFilter;
            ef.EndPoint = endPoint;
            ef.EndPointType = endPointType;
            // A fresh Guid identifies this registration; UnRegisterCommunicationFilter removes it
            // through this id.
            ef.Id = Guid.NewGuid();
            // Records the requesting endpoint from MessageCommunicationManager.EndPointFQID at
            // registration time.
            ef.RequesterEndPoint = MessageCommunicationManager.EndPointFQID;

            if (_clientLock == null)
            {
                EnvironmentManager.Instance.Log(true, "MessageCommunication",
                    "Call to RegisterComminucationFilter after call to Dispose?");
                // Returning the filter after Dispose lets the caller's unregister code run
                // unchanged; that unregister then returns quietly.
                return ef; // This makes it possibale to call unregister from the caller
            }
            // A read lock is enough because only the client reference must stay stable.
            // Registrations can run together and block only against Init and Close.
            _clientLock.EnterReadLock();
            try
            {
                // The client only stores the filter here. Per the method's documentation, the
                // server registration completes asynchronously, so messages may be missed until
                // WaitForCommunicationFilterRegistration returns.
                if (_client != null)
                    _client.StoreForRegistration(messageReceiver, ef);
                else
                    EnvironmentManager.Instance.Log(true, "MessageCommunication.RegisterCommunicationFilter",
                        "Client session not initialized - registration not done");
            }
            finally
            {
                _clientLock.ExitReadLock();
            }

            // Returned even when no client existed and nothing was registered.
            return ef;
        }

        /// <summary>
        /// UnRegister Communication Filter.
        /// <para>
        /// Will exit the listener (when current action has exited or timed out) -
        /// e.g. events received after call to UnRegister will not be triggered to user in receiver
        /// </para>
        /// And will call the MessageReceiver with a null message indicating that the message filter has been unregistered.
        /// </summary>
        /// <param name="communicationFilterObject">Object returned from RegisterEventFilter method call</param>
        public void UnRegisterCommunicationFilter(Object communicationFilterObject)
        {
            // Anything that is not a CommunicationFilter, including null, falls through to the log
            // in the else branch and is otherwise ignored.
            CommunicationFilter ef = communicationFilterObject as CommunicationFilter;
            if (ef != null)
            {
                if (EnvironmentManager.Instance.TraceMessageCommunication)
                    DrarivelTrace.MgsCom("MessageCommunication", "UnRegisterCommunicationFilter - " + ef.CommunicationIdFilter.MessageId);

                // After Dispose this returns quietly, which matches the filter returned by
                // register after Dispose.
                if (_clientLock == null)
                    return;

                _clientLock.EnterReadLock();
                try
                {
                    // Removal is only requested by the filter's Guid, and the client handles the
                    // listener's actual shutdown.
                    if (_client != null)
                        _client.ToBeRemoved(ef.Id);
                }
                finally
                {
                    _clientLock.ExitReadLock();
                }
            }
            else
                EnvironmentManager.Instance.Log(true, "UnRegisterCommunicationFilter", "Invalid or null parameter : communicationFilterObject");
        }

        /// <summary>
        /// Transmit a message to the communication server.
        /// </summary>
        /// <param name="message">The message to be transmitted</param>
        /// <param name="destinationEndPoint">The FQID of the communication server you are transmitting to - you can also use MessageCommunicationManager.BrocadcastEndPointFQID as destination if you want the message to be delivered to all communication servers (and thereby also this endpoint)</param>
        /// <param name="destinationObject">Filter on specific object, e.g. camera for which the action will take place</param>
        /// <param name="source">Filter on specific object, e.g.the icon in the tree representing the camera</param>
        public void TransmitMessage(Message message, FQID destinationEndPoint, FQID destinationObject, FQID source)
        {
            // Only the message is required. The endpoint, object and source FQIDs are passed
            // through to the client, null or not.
            if (message == null)
                throw new ArgumentException("cannot be null", "message");

            if (EnvironmentManager.Instance.TraceMessageCommunication)
                DrarivelTrace.MgsCom("MessageCommunication", "TransmitMessage - " + message.MessageId);

            // Transmitting after Dispose logs and returns without throwing.
            if (_clientLock == null)
            {
                EnvironmentManager.Instance.Log(true, "MessageCommunication", "Call to TransmitMessage after call to Dispose?");
                return;
            }
            // The trace lines before, inside and after the lock show how long a transmit waited
            // for Init or Close to release the write lock.
            if (EnvironmentManager.Instance.TraceMessageCommunication)
                DrarivelTrace.MgsCom("MessageCommunication", "TransmitMessage before lock - " + message.MessageId);
            // The read lock keeps Close from swapping the client out in the middle of a transmit,
            // and concurrent transmits do not block each other.
            _clientLock.EnterReadLock();
            if (EnvironmentManager.Instance.TraceMessageCommunication)
                DrarivelTrace.MgsCom("MessageCommunication", "TransmitMessage inside lock - " + message.MessageId);
            try
            {
                // After Close the message is dropped with a log entry instead of an exception.
                if (_client != null)
                    _client.Transmit(message, destinationEndPoint, destinationObject, source);
                else
                    EnvironmentManager.Instance.Log(true, "TransmitMessage",
                        "Communication client has been closed, cannot transmit to server");
            }
            finally
            {
                // This trace is written in the finally block so it is recorded even when Transmit
                // throws.
                if (EnvironmentManager.Instance.TraceMessageCommunication)
                    DrarivelTrace.MgsCom("MessageCommunication", "TransmitMessage after lock - " + message.MessageId);
                _clientLock.ExitReadLock();
            }
        }

        public bool IsConnected
        {
            get
            {
                // This returns false after Dispose and, through the null client check below,
                // before Init or after Close.
                if (_clientLock == null)
                    return false;

                _clientLock.EnterReadLock();
                try
                {
                    if (_client == null)
                        return false;
                    // The connection state comes from the client.
                    return _client.IsConnected;
                }
                finally
                {
                    _clientLock.ExitReadLock();
                }
            }
        }

        public event EventHandler ConnectionStateChangedEvent;

        /// <summary>
        /// This is internal, and the networked client is given this instance in Init. Each read of
        /// IsConnected takes the read lock, so this must not run while the current thread holds the
        /// write lock.
        /// </summary>
        internal void FireConnectionStateChanged()
        {
            if (EnvironmentManager.Instance.TraceMessageCommunication)
                DrarivelTrace.MgsCom("MessageCommunication", "FireConnectionStateChanged - " + IsConnected.ToString());
            // IsConnected is read again here, so the value passed to handlers is the state at the
            // moment of invocation.
            if (ConnectionStateChangedEvent != null)
                ConnectionStateChangedEvent.Invoke(this, new ConnectionStateEventArgs(IsConnected));
        }


        /// <summary>
        /// This is replaced only under the write lock in Init and Close. Most readers take the read
        /// lock, but Uri and WaitForCommunicationFilterRegistration read it without locking.
        /// </summary>
        private VideoOS.Platform.Messaging.Internal.ICommunicationClient _client;


        /// <summary>
        /// The FQID of the server that this endpoint is talking to (Same as ServerId)
        /// </summary>
        public FQID ServerEndPointFQID { get { return _serverEndPointFQID; } }
        /// <summary>
        /// Null until the first Init that creates a client.
        /// </summary>
        private FQID _serverEndPointFQID;

        /// <summary>
        /// The FQID of the broadcast endpoint on a communication server
        /// </summary>
        public static FQID BroadcastEndPointFQID { get { return _broadcastEndPointFQID; } }
    }
}
