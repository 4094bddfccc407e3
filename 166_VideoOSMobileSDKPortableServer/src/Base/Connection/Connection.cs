/*
 * Keeps one client session with a server over an Http or Https channel: it builds and numbers
 * commands, sends them, matches each reply to its caller, and drives connect, login, two-step
 * verification and the heartbeat. Outgoing commands pass through the SendCommandInternal
 * overloads. These validate the parameters, attach a security challenge, and then either enqueue
 * the entry for the background Run loop or send it at once. CheckSendCommand gives each command a
 * number and records it in the pending-reply map, and the channel calls OnEntryResponse, which
 * removes that entry, runs the error handlers and completes the result object the caller holds.
 * Connect must run before LogIn, because it creates the DHEncryption instance used by login and
 * challenge setup, and it stores the connection ID and timeout that later commands and the
 * heartbeat use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    using VideoOS.Mobile.Portable.Utilities;
    using VideoOS.Mobile.SDK.Portable.Server.Interfaces;
    using Log = VideoOS.Mobile.Portable.Log;
    using MetaChannel = VideoOS.Mobile.Portable.MetaChannel;

    /// <summary>
    /// Connection implements IConnection interface and provide references to all sub-interfaces.
    /// </summary>
    public class Connection : IDisposable, IDisposableQuiet, VideoOS.Mobile.Portable.Interfaces.IControl, IConnection, IConnectionInternal, IConnectionEndPoint, IOnVideoStream, IConnectionAsync, IAsyncModeCallback, IConnectionAwait, IConnectionSync, IErrorResult
    {
        #region IDisposable pattern

        /// <summary>
        /// Background task whose body is Run; Start starts it, Stop signals it, and DisposeInternal
        /// disposes it.
        /// </summary>
        [Disposing(true)]
        private CycleTaskMember _thread;

        #endregion

        #region Internal data and structures

        /// <summary>
        /// One command in flight: the entry to send, the result object handed back to the caller,
        /// the caller's callbacks, and the optional address passed to the channel. The same
        /// instance moves from the send queue to the pending-reply map and is completed in
        /// OnEntryResponse.
        /// </summary>
        private class QueueEntry
        {
            public string Address;
            public VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry Entry;
            public Base.CommandResults.Processors.CommandAsyncResultBase Result;
            public OnResponse<Base.CommandResults.BaseCommandResponse> OnSuccess;
            public OnResponse<Base.CommandResults.BaseCommandResponse> OnFail;
        }

        #region receiving responses

        public delegate void OnReceivedResponse(VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry response);

        #endregion

        #region sending commands

        public delegate IAsyncResult OnSendCommand(VideoOS.Mobile.Portable.MetaChannel.Command tCommand);

        /// <summary>
        /// Commands waiting for the Run loop, used in SingleThread mode or when the channel is not
        /// synchronized. Every access locks on the queue itself, and Stop empties it without
        /// completing the dropped entries.
        /// </summary>
        private readonly System.Collections.Generic.Queue<QueueEntry> _commandsQueue;

        /// <summary>
        /// Sent commands awaiting a reply, keyed by the decimal string of their command number.
        /// CheckSendCommand fills it and OnEntryResponse drains it, both under a lock on this
        /// dictionary.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, QueueEntry> _responsesQueue;

        #endregion

        #region encryption

        public delegate EncryptionProperties ConnectionEncryptionProperties();

        private readonly System.Collections.Generic.List<VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds>
            _commandEncryptionList; //if list empty, any command is encrypted (if RequireCommandEncryption is true)

        #endregion

        #endregion

        #region Private properties

        /// <summary>
        /// Next command number, read and incremented only inside the _responsesQueue lock, so two
        /// senders never share a number. The first command sent gets "0", the next "1".
        /// </summary>
        private UInt32 _commandNumber;
        private Server.Interfaces.IChannel _iChannel; //contains communication channel implementation
        private readonly string _ipAddress;
        private readonly UInt32 _port;

        /// <summary>
        /// Time of the last send that counts against the heartbeat interval; CheckSendHeartBreate
        /// compares against it.
        /// </summary>
        private DateTime _lastSendHeartBeatTimeUtc;

        #endregion

        #region Properties

        #region Connection Properties

        public VideoOS.Mobile.Portable.MetaChannel.ChannelTypes ChannelType { get; private set; }

        public String CommunicationAlias { get; private set; }

        public String VideoAlias { get; private set; }

        public String AudioAlias { get; private set; }

        private String _connectionId;

        /// <summary>
        /// ConnectionId received from Connect command response
        /// </summary>
        public string ConnectionId
        {
            get { return _connectionId; }
        }
        
        /// <summary>
        /// Each Connect creates a new instance. The channel reads it lazily through the
        /// constructor's lambdas, and login password encryption, challenge setup and request
        /// decryption for diagnostics also use it. It is null until Connect runs.
        /// </summary>
        private VideoOS.Mobile.Portable.Encryption.DHEncryption _encryption;
        
        private readonly bool _plainAuthentication;

        /// <summary>
        /// True when Plain text authentication is enforced.
        /// Data aren't encrypted in this case.
        /// The value is given to the constructor.
        /// </summary>
        public bool PlainTextAuthentication
        {
            get { return _plainAuthentication; }
        }

        /// <summary>
        /// Set to true to encrypt all traffic
        /// By default this property is set to false
        /// </summary>
        public bool RequireCommandEncryption { get; set; }

        /// <summary>
        /// Set to True to enable sending live messages periodically.
        /// The live message command allows the client to prove to the system that it is still active.
        /// This can be used to make sure that an open video stream ony is available to a connection
        /// that actively uses the video stream, so that if connection is idle or disconnected, 
        /// the connection is disconnected and resources are freed for new connections.
        /// If a client is sending commands often according to the value in ConnectionTimeoutS this is not needed.
        /// </summary>
        public bool RunHeartBeat { get; set; }

        private bool _disposed;

        /// <summary>
        /// Once login activates it, it supplies a challenge and hash pair for each outgoing
        /// command, and it asks for more through GetChallengesCallback.
        /// </summary>
        private readonly ChallengesManager _challengesManager;

        /// <summary>
        /// This is set only by the constructor, and only for Http.
        /// </summary>
        private readonly bool _challengesEnabled;

        /// <summary>
        /// ConnectionTimeoutS and HeartBeatTimeoutS are set only through SetConnectionTimeoutS.
        /// HeartBeatTimeoutS stays 0 until then, which keeps the heartbeat check from firing.
        /// </summary>
        public int ConnectionTimeoutS { get; private set; }

        /// <summary>
        /// Taken from the connect parameters. When true, the heartbeat interval is capped at 5
        /// seconds and ordinary commands no longer reset the heartbeat timer.
        /// </summary>
        public bool PeriodicLiveMessage { get; private set; }

        public int HeartBeatTimeoutS { get; private set; }

        /// <summary>
        /// Selects how SendCommandInternal dispatches. The constructor sets SingleThread, so by
        /// default every command goes through the Run queue.
        /// </summary>
        public CommandsQueueing CommandsQueueing { get; set; }

        /// <summary>
        /// Login activates challenges only when this is true, authentication is not plain, the
        /// channel is Http, and ServerCapabilities.ChapSupported is true.
        /// </summary>
        public bool ChapSecurityEnabled { get; set; }

        /// <summary>
        /// When true, a live-message reply whose configuration ID differs from
        /// ServerFeatures.ConfigurationId triggers a request for Server capabilities.
        /// </summary>
        public bool AutoUpdateConfiguration { get; set; }

        #endregion

        #region Command execution properties

        /// <summary>
        /// Filled from the connect reply, or copied from another connection by the second
        /// constructor. GetEncryptionProperties and GetMessageTypeInternal read it at call time.
        /// </summary>
        private readonly ServerCapabilities _serverCapabilities = new ServerCapabilities();

        /// <summary>
        /// Support for all functions on the device connected
        /// </summary>
        public Server.Interfaces.IServerCapabilities ServerCapabilities
        {
            get { return _serverCapabilities; }
        }

        /// <summary>
        /// Returns the same object as ServerCapabilities, through a second interface.
        /// </summary>
        public Server.Interfaces.ICapabilities Capabilities
        {
            get { return _serverCapabilities; }
        }

        /// <summary>
        /// Not readonly, because OnServerFeatures replaces it as a whole; login and two-step
        /// verification update it in place.
        /// </summary>
        private ServerFeatures _serverFeatures = new ServerFeatures();

        /// <summary>
        /// Per connection
        /// </summary>
        public Server.Interfaces.IServerFeatures ServerFeatures
        {
            get { return _serverFeatures; }
        }

        public VideoOS.Mobile.Portable.VideoChannel.Params.UserIdentityParams UserIdentity
        {
            get { return _userIdentity; }
        }

        public Server.Interfaces.IErrorHandlers ErrorHandlers
        {
            get { return _errorHandlers; }
        }

        public IStateChange StateChange
        {
            get { return _stateChanger; }
        }

        /// <summary>
        /// Filled from the output parameters of the login reply.
        /// </summary>
        private VideoOS.Mobile.Portable.VideoChannel.Params.UserIdentityParams _userIdentity = new VideoOS.Mobile.Portable.VideoChannel.Params.UserIdentityParams();

        private readonly ErrorHandlers _errorHandlers = new ErrorHandlers();

        /// <summary>
        /// Starts Disconnected. Connect moves it to Connecting, then to Connected or back to
        /// Disconnected. Login moves it to LoggingIn, then to LoggedIn or
        /// SecondStepVerificationRequired. OnConnectionError drops LoggedIn to Disconnected.
        /// </summary>
        private readonly StateChanger _stateChanger = new StateChanger(ConnectionStates.Disconnected);

        #region Commands execution components

        public AlarmCommands Alarms { get; }
        public AccessControlCommands AccessControl { get; }
        public MapCommands Map { get; }
        public NotificationCommands Notifications { get; }

        /// <summary>
        /// Raised from the live-message success callback when the reply carries notifications. An
        /// exception it throws is logged, and the caller's callback still runs.
        /// </summary>
        public NotificationEventHandler NotificationEventHandler { get; set; }
        public AddressBookServiceCommands AddressBookService { get; }
        public InvitaionCommands Invitation { get; }
        public InvestigationCommands Investigations { get; }
        public InvestigationExportsCommands InvestigationExports { get; }
        public ActionsCommands Actions { get; }
        public RegisteredDevicesCommands RegisteredDevices { get; }
        public ExportsCommands Exports { get; }
        public SequencesCommands Sequences { get; }
        public UtilitiesCommands Utilities { get; }
        public ThumbnailCommands Thumbnail { get; }
        public BannerCommands Banners { get; }
        public Views Views { get; }
        public ItemCommands Items { get; }
        public Ptz Ptz { get; }
        public VideoCommands Video { get; }
        public AudioCommands Audio { get; }
        public MulticameraPlayback MulticameraPlayback { get; }
        public TwoStepVerification TwoStepVerification { get; }
        public Footage Footage { get; }

        #endregion

        #region Video file(s) and Video Stream(s)

        /// <summary>
        /// Guards _videos. IterateVideos copies the list under this lock, so handlers run without
        /// holding it.
        /// </summary>
        private readonly object _videosLocker = new object(); //one locker for video list

        /// <summary>
        /// Streams registered through IOnVideoStream. They are reconnected after login and disposed
        /// with the connection.
        /// </summary>
        private readonly List<IStreamReconnection> _videos = new List<IStreamReconnection>();

        private readonly VideoOS.Mobile.SDK.Portable.Server.Base.Video.VideoFactory _videoFactory; //references to Video(s)

        private readonly VideoOS.Mobile.SDK.Portable.Server.Base.File.FootageFactory _footageFactory; //references to Footage(s)
        
        public VideoOS.Mobile.SDK.Portable.Server.Interfaces.IVideoFactory VideoFactory { get { return _videoFactory; } }

        public VideoOS.Mobile.SDK.Portable.Server.Interfaces.IFootageFactory FootageFactory { get { return _footageFactory; } }

        #endregion

        #region Audio files and Audio Streams

        private readonly VideoOS.Mobile.SDK.Portable.Server.Base.Audio.AudioFactory _audioFactory; //references to Audio(s)

        public VideoOS.Mobile.SDK.Portable.Server.Interfaces.IAudioFactory AudioFactory { get { return _audioFactory; } }

        #endregion

        #region Bookmarks - common

        public BookmarkCommands Bookmarks { get; }

        public SmartMapCommands SmartMap { get; }

        #endregion

        #region Server endpoints (e.g. Gems around the world)
        /// <summary>
        /// Null until a connect reply carries a server list. It is replaced only when a reply
        /// carries a non-null list.
        /// </summary>
        private List<VideoOS.Mobile.Portable.MetaChannel.CommEntries.ServerEndpoint> _serverEndpoints;
        /// <summary>
        /// Server endpoints (e.g. Gems around the world)
        /// 
        /// </summary>
        public IEnumerable<VideoOS.Mobile.Portable.MetaChannel.CommEntries.ServerEndpoint> ServerEndpoints { get{ return _serverEndpoints; } }
        #endregion

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="channelType"></param>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="commandAlias">Optional string identifying alias for connection commands</param>
        /// <param name="plainAuthentication"></param>
        /// <param name="requireCommandEncryption"></param>
        /// <param name="commandEncryptionList"></param>
        /// <param name="headers"></param>
        /// <param name="videoAlias">Optional string identifying alias for video channel</param>
        /// <param name="audioAlias">Optional string identifying alias for audio channel</param>
        public Connection(VideoOS.Mobile.Portable.MetaChannel.ChannelTypes channelType, string ipAddress, UInt32 port, 
            string commandAlias = null, bool plainAuthentication = false, bool requireCommandEncryption = false, 
            System.Collections.Generic.List<VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds> commandEncryptionList = null, System.Collections.Generic.IReadOnlyDictionary<string,string> headers = null
            , string videoAlias = "MeltaLioMobile/Video"
            , string audioAlias = "MeltaLioMobile/Audio" )
        {
            _disposed = false;
            _commandNumber = 0;

            // create internal components
            _commandsQueue = new System.Collections.Generic.Queue<QueueEntry>();
            _responsesQueue = new System.Collections.Generic.Dictionary<String, QueueEntry>();

            // Until the first send, the heartbeat's elapsed time is measured from construction.
            _lastSendHeartBeatTimeUtc = System.DateTime.UtcNow;

            _challengesManager = new ChallengesManager();
            // The manager calls back here when it wants more challenges.
            _challengesManager.GetChallenges = GetChallengesCallback;

            // store call parameters
            ChannelType = channelType;
            _ipAddress = ipAddress;
            _port = port;
            // A null, empty or whitespace alias falls back to the library's HTTP communication
            // alias.
            CommunicationAlias = string.IsNullOrWhiteSpace(commandAlias) ? VideoOS.Mobile.SDK.Portable.Server.Communication.Aliases.HttpCommunicationAlias : commandAlias;
            VideoAlias = videoAlias;
            // The video and audio factories each get this connection twice, as two of its
            // interfaces, together with their stream alias.
            _videoFactory = new VideoOS.Mobile.SDK.Portable.Server.Base.Video.VideoFactory(this, this, videoAlias);
            _footageFactory = new VideoOS.Mobile.SDK.Portable.Server.Base.File.FootageFactory(this);

            AudioAlias = audioAlias;
            _audioFactory = new VideoOS.Mobile.SDK.Portable.Server.Base.Audio.AudioFactory(this, this, audioAlias);

            RequireCommandEncryption = requireCommandEncryption;
            // A null list becomes a new empty list owned by this connection. A list from the
            // caller is kept by reference, so later AddCommandForEncryption and
            // RemoveEncryptedCommand calls change the caller's list as well.
            _commandEncryptionList = commandEncryptionList != null
                ? commandEncryptionList
                : new System.Collections.Generic.List<VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds>();
            _plainAuthentication = plainAuthentication;

            CommandsQueueing = CommandsQueueing.SingleThread;

            ChapSecurityEnabled = true;

            AutoUpdateConfiguration = true;

            // start the main listener
            _thread = new CycleTaskMember(Run, null, null, 10);
            // The task that wraps Run is created here but is started only by Start further down,
            // after _iChannel, which Run reads, has been assigned.
            _thread.Name = "Connection.Run";

            VideoOS.Mobile.SDK.Portable.Server.HTTP.HttpChannel channel;

            // create channel for connection/situation/security/system commands communication
            switch (channelType)
            {
                // Both supported types build an HttpChannel, with HttpSecureChannel for Https. The
                // lambda returns _encryption at call time, so the channel sees the instance that
                // Connect creates later. Only Http turns challenges on.
                case VideoOS.Mobile.Portable.MetaChannel.ChannelTypes.Http:
                    {
                        channel = new VideoOS.Mobile.SDK.Portable.Server.HTTP.HttpChannel(ipAddress, port, CommunicationAlias,
                                                                                   () =>
                                                                                   {
                                                                                       return _encryption;
                                                                                   });
                        _challengesEnabled = true;
                    }
                    break;
                case VideoOS.Mobile.Portable.MetaChannel.ChannelTypes.Https:
                    {
                        channel = new VideoOS.Mobile.SDK.Portable.Server.HTTP.HttpSecureChannel(ipAddress, port, CommunicationAlias,
                                                                                         () =>
                                                                                         {
                                                                                             return _encryption;
                                                                                         });
                    }
                    break;
                default:
                    // Any other channel type fails construction before the task is started.
                    throw new NotImplementedException("This ChannelType is NOT supported !");
            }

            channel.Headers = headers;

            // set the jason message put the channel
            channel.GetMesageTypeFunc = GetMessageTypeInternal;

            // GetMesageTypeFunc lets the channel ask GetMessageTypeInternal for Json or Xml each
            // time, so changes to MessageType or to server capabilities apply to later messages.
            _iChannel = channel;

            _iChannel.OnResponse = OnEntryResponse;    // request channel to notify about response for command

            _iChannel.ConnectionEncryptionProperties += GetEncryptionProperties;    // encryption control

            // Version rejection, disconnected, disconnecting and disabled-user errors all go to
            // OnConnectionError, which moves a logged-in session to Disconnected and stops the
            // heartbeat.
            ErrorHandlers.SubscribeToError(VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.ErrorClientVersionNotSupported,
                                           OnConnectionError);
            ErrorHandlers.SubscribeToError(VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.ConnectionDisconnected, OnConnectionError);
            ErrorHandlers.SubscribeToError(VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.ConnectionDisconnecting, OnConnectionError);

            ErrorHandlers.SubscribeToError(VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.UserIsDisabled, OnConnectionError);
            
            Start();

            // create communication components
            Alarms = new AlarmCommands(this);
            AccessControl = new AccessControlCommands(this);
            Audio = new AudioCommands(this);
            Notifications = new NotificationCommands(this);
            AddressBookService = new AddressBookServiceCommands(this);
            Investigations = new InvestigationCommands(this);
            InvestigationExports = new InvestigationExportsCommands(this);
            Invitation = new InvitaionCommands(this);
            Actions = new ActionsCommands(this);
            RegisteredDevices = new RegisteredDevicesCommands(this);
            Exports = new ExportsCommands(this);
            Sequences = new SequencesCommands(this);
            // Utilities gets OnServerFeatures, so its capability results can replace
            // _serverFeatures.
            Utilities = new UtilitiesCommands(this, OnServerFeatures);
            Thumbnail = new ThumbnailCommands(this);
            Banners = new BannerCommands(this);
            Map = new MapCommands(this);
            Views = new Views(this);
            Items = new ItemCommands(this);
            // When a code check succeeds, TwoStepVerification calls OnSuccessVerifyTsvCode, which
            // finishes the login that LogIn began.
            TwoStepVerification = new TwoStepVerification(this, OnSuccessVerifyTsvCode);
            Ptz = new Ptz((Server.Interfaces.IConnection)this);
            Video = new VideoCommands((Server.Interfaces.IConnection)this);
            MulticameraPlayback = new MulticameraPlayback(this);
            Footage = new Footage(this);
            Bookmarks = new BookmarkCommands(this);
            SmartMap = new SmartMapCommands(this);
        }

        /// <summary>
        /// Create Connection with predefined connection ID and (typically) ServerCapabilities.
        /// This constructor used internally to provide access to private (device) channel, where connection ID must be already known from connect
        /// to application server, and which already gathered all server capabilities at this point.
        /// 
        /// The device channel do not perform connect command on this connection and will have same timeout settings as connection to application server. This means
        /// that if application server disconnect ConnectionTimeoutS seconds before device connection, then device channel will terminate as well, even though device 
        /// connection was still alive for ConnectionTimeoutS seconds. This limitation is acceptable, because while audio and video channels can theoretically exist 
        /// without application server connection being alive, all other commands commands, including device channel requests, will terminate.
        /// 
        /// All the same parameters as in standard constructor.
        /// </summary>
        /// <param name="connectionId">Connection ID retrieved from Connect()</param>
        /// <param name="serverCapabilities">Server capabilities retrieved via connect() and updated via configuration item changes, typically, IConnection.ServerCapabilities from other established connection </param>
        public Connection(VideoOS.Mobile.Portable.MetaChannel.ChannelTypes channelType, string ipAddress, UInt32 port, String connectionId, Server.Interfaces.IServerCapabilities serverCapabilities, string commandAlias = null, string videoAlias = "MeltaLioMobile/Video", string audioAlias = "MeltaLioMobile/Audio")
            : this(channelType, ipAddress, port, commandAlias, videoAlias:videoAlias, audioAlias:audioAlias)
        {
            // Reuses the given ID instead of running Connect. No DHEncryption is created on this
            // path, and plain authentication stays off.
            _connectionId = connectionId;

            // Copying the capabilities makes command encryption support, Json support and the
            // timeout match the other connection.
            _serverCapabilities.InitFromAnother(serverCapabilities);

            // Because the state goes straight to LoggedIn, OnConnectionError can still move this
            // connection to Disconnected.
            _stateChanger.ChangeState(ConnectionStates.LoggedIn);

            // The heartbeat interval comes from the copied timeout. PeriodicLiveMessage is false
            // here, so the 5-second cap does not apply.
            SetConnectionTimeoutS(_serverCapabilities.ConnectionTimeoutS);
        }

        #endregion

        #region encryption

        /// <summary>
        /// In order to add ability to create only encrypted commands user has to
        /// 1. set RequireCommandEncryption = true
        /// 2. add all desired commands to the commandEncryptionList
        /// If RequireCommandEncryption property == true and commandEncryptionList is empty
        /// All commands are encrypted, with exception of CONNECT command
        /// If command was NOT added as Encrypted - it cannot be changed later - it is always sent as Encrypted or always as Non Encrypted
        /// </summary>
        /// <returns></returns>
        public EncryptionProperties GetEncryptionProperties()
        {
            // A new object is built on each call, reading RequireCommandEncryption and server
            // support at that moment. The list is the same instance, so later Add or Remove calls
            // are visible to anyone who holds it.
            var ep = new EncryptionProperties()
                         {
                             RequireCommandEncryption = RequireCommandEncryption,
                             ServerSupportsCommandEncryption = _serverCapabilities.CommandEncryptionSupported,
                             CommandEncryptionList = _commandEncryptionList
                         };
            return ep;
        }

        /// <summary>
        /// In order to add ability to create only encrypted commands user has to
        /// 1. set RequireCommandEncryption = true
        /// 2. add all desired commands to the commandEncryptionList
        /// If RequireCommandEncryption property == true and commandEncryptionList is empty
        /// All commands are encrypted, with exception of CONNECT command
        /// If command was NOT added as Encrypted - it cannot be changed later - it is always sent as Encrypted or always as Non Encrypted
        /// </summary>
        /// <param name="cmd"></param>
        public void AddCommandForEncryption(VideoOS.Mobile.Portable.MetaChannel.Command cmd)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds ck = cmd.GetCommandKind();
            // The kind is added only when it is neither Connect nor already listed; every other
            // case reaches the throw.
            if (!_commandEncryptionList.Contains(ck) && ck != VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.Connect)
            {

                _commandEncryptionList.Add(ck);
            
            }
            else
                throw new Exception("CONNECT command can NOT be encrypted !");
        }

        /// <summary>
        /// Removes command from the encryption list
        /// </summary>
        /// <param name="cmd"></param>
        public void RemoveEncryptedCommand(VideoOS.Mobile.Portable.MetaChannel.Command cmd)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds ck = cmd.GetCommandKind();
            // A kind that is not in the list is ignored.
            if (_commandEncryptionList.Contains(ck))
            {
                _commandEncryptionList.Remove(ck);
            }
        }

        public String GetEncryptedText(String text)
        {
            // With plain authentication the text comes back unchanged. Otherwise Connect must
            // already have created _encryption.
            if (PlainTextAuthentication)
                return text;

            return _encryption.Encrypt(text);
        }

        #endregion

        private void GetChallengesCallback(uint numberOfChallenges, AddChallenges addChallenges)
        {
            // Sends RequestChallenges for the requested count. The challenges arrive in that reply
            // and ExtractSecurityChallenges adds them in OnEntryResponse, so this callback only
            // signals completion with an empty array. It runs on success only, because no fail
            // callback is passed.
            RequestChallenges(numberOfChallenges, (result) =>
                {
                    if (addChallenges != null)
                        addChallenges(new string[0]); //current implementation of ChallengesManager doesn't need any result here
                });
        }

        #region server capabilities

        private void OnServerFeatures(ServerFeatures features)
        {
            // Replaces the whole object, so a reference taken earlier through ServerFeatures keeps
            // the old values.
            _serverFeatures = features;
        }

        #endregion

        #region Errors

        /// <summary>
        /// error handler callback
        /// </summary>
        private void OnConnectionError(object sender, EventArgs e)
        {
            var args = e as ErrorHandlersArgs;
            if (args != null)
            {
                // An error tagged with another connection ID, on either the request or the
                // response, is ignored. A missing ID on either side does not cause a discard. For
                // example, _connectionId "7" with response ID "9" returns here.
                if ((args.Request != null && args.Request.ConnectionId != null && _connectionId != args.Request.ConnectionId) ||
                    (args.Response != null && args.Response.ConnectionId != null && _connectionId != args.Response.ConnectionId))
                {
                    Log.Logger.Instance.Log(Log.LogContent.Debug, "Connection.OnConnectionError", "Response with different connection ID - discarding the error", null);
                    return;
                }
            }
            // Only a logged-in session is dropped; other states keep their value. The heartbeat is
            // switched off in every case that gets past the ID check.
            if (_stateChanger.State == ConnectionStates.LoggedIn)
            {
                _stateChanger.ChangeState(ConnectionStates.Disconnected);
            }
            
            RunHeartBeat = false;
        }

        #endregion

        #region core - send command

        public IAsyncResult SendCommand(VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry entry, string connectionId, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccess = null, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFail = null)
        {
            return SendCommandInternal(entry, connectionId, onSuccess, onFail, null, null);
        }

        internal IAsyncResult SendCommandInternal(VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry entry, string connectionId, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccesss = null, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFail = null, Base.CommandResults.Processors.CommandAsyncResultBase processor = null, string address = null)
        {
            // With no channel the caller gets an already completed ChannelNotAvailable result.
            // Nothing is queued or sent, and no callback is invoked.
            if (_iChannel == null)
            {
                return new Base.CommandResults.CommandResult
                           {
                               IsCompleted = true,
                               Result =
                                   VideoOS.Mobile.Portable.MetaChannel.Command.CommandResultTypes.
                                       ResultError,
                               ErrorCode = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.ChannelNotAvailable
                           };
            }

            // The default processor completes the returned IAsyncResult when OnEntryResponse hands
            // it the reply.
            if (processor == null)
                processor = new Base.CommandResults.Processors.CommandAsyncResult(this);

            var queEntry = new QueueEntry();
            queEntry.Entry = entry;
            // Stamps the session ID on the entry. Overloads without an explicit ID pass
            // _connectionId, which Connect sets to empty until its reply arrives.
            queEntry.Entry.ConnectionId = connectionId;
            queEntry.Result = processor;
            queEntry.OnSuccess = onSuccesss;
            queEntry.OnFail = onFail;
            queEntry.Address = address;

            //add Security Challenge if any available
            AddSecurityChallenge(queEntry.Entry);

            // There are three paths. Commands are queued for the Run loop when the channel is not
            // synchronized or the mode is SingleThread. In SendDirect mode they are sent
            // directly on the caller's thread. In any other mode each command is sent from its own
            // task.
            if (!_iChannel.IsSynchronized || CommandsQueueing.SingleThread == CommandsQueueing)
            {
                AddCommandToQueue(queEntry);
            }
            else
            {
                if (CommandsQueueing.SendDirect == CommandsQueueing)
                {
                    // SendDirect runs SendCommandEntry on the calling thread.
                    CheckSendCommand(queEntry);
                }
                else
                {
                    // In this mode each command is sent from its own task, so the order of sends
                    // across commands is not fixed.
                    var task = new System.Threading.Tasks.Task(() =>
                            {
                            CheckSendCommand(queEntry);
                        });
                    task.Start();
                }
            }

            // The caller gets the processor at once; it completes later, when the reply is
            // matched.
            return queEntry.Result;
        }

        /// <summary>
        /// Add security challenge to command parameters to circumvent man in the middle attack.
        /// </summary>
        private void AddSecurityChallenge(VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry entry)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = entry.Command;
            // While the manager returns pairs, each outgoing command uses one pair and carries it
            // as the Challenge and ChalAnswer input parameters. When it returns null, the command
            // goes out without them.
            ChallengePair challengePair = _challengesManager.GetNextChallenge();
            if (challengePair != null)
            {
                command.InputParams.Add(new VideoOS.Mobile.Portable.MetaChannel.Parameter("Challenge", challengePair.Challenge));
                command.InputParams.Add(new VideoOS.Mobile.Portable.MetaChannel.Parameter("ChalAnswer", challengePair.Hash));
            }
        }

        private void AddCommandToQueue(QueueEntry queueEntry)
        {
            lock (_commandsQueue)
            {
                _commandsQueue.Enqueue(queueEntry);
            }
        }

        internal IAsyncResult SendCommandInternal(VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry entry, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccess = null, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFail = null, Base.CommandResults.Processors.CommandAsyncResultBase processor = null, string address = null)
        {
            // Uses the stored connection ID.
            return SendCommandInternal(entry, _connectionId, onSuccess, onFail, processor, address);
        }

        #endregion

        #region async command processing

        public IAsyncResult SendCommand(VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry entry, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccess = null, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFail = null)
        {
            // Uses the stored connection ID.
            return SendCommand(entry, _connectionId, onSuccess, onFail);
        }

        #endregion

        #region process result

        private void OnEntryResponse(VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry response)
        {
            try
            {
                VideoOS.Mobile.Portable.MetaChannel.Command command = response.Command;
                // Only replies are processed; anything else the channel reports is ignored.
                if (command.GetCommandType() != VideoOS.Mobile.Portable.MetaChannel.Command.CommandTypes.Response)
                    return;

                // The output parameters must be in dictionary form before
                // ExtractSecurityChallenges checks them.
                command.ConvertToDictionary(VideoOS.Mobile.Portable.MetaChannel.Command.ParamsType.Output);

                // extract added security challenges
                ExtractSecurityChallenges(command);

                // The new entry pairs the reply command with the connection ID the server sent
                // back; the error handlers compare that ID with _connectionId.
                VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry queEntryResult = new VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry();
                queEntryResult.ConnectionId = response.ConnectionId;
                queEntryResult.Command = command;

                QueueEntry queEntry = null;
                lock (_responsesQueue)
                {
                    // Looks up and removes the pending entry by its command number. A number that
                    // is not pending makes the indexer throw; the catch below only logs it, so no
                    // callback runs.
                    queEntry = _responsesQueue[queEntryResult.Command.CommandNumber];
                    _responsesQueue.Remove(queEntryResult.Command.CommandNumber);
                }

                // decrypt encrypted request command for use to print exectly when command were sent
                // in (ERROR) diagnostic output
                if (queEntry.Entry.Command == null && !String.IsNullOrEmpty(queEntry.Entry.EncryptedCommand))
                {
                    var cmd = VideoOS.Mobile.Portable.MetaChannel.CommandsSeparator.DeserializeCommand(_encryption.Decrypt(queEntry.Entry.EncryptedCommand));
                    queEntry.Entry.Command = cmd;
                }

                var error = command.GetErrorCode();

                // Error handlers run before the result processor, so a disconnect error has
                // already changed the state when the caller's callbacks fire.
                if (error != VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.OK)
                {
                    _errorHandlers.ProcessError(error, queEntry.Entry, queEntryResult);
                }

                // The processor completes the caller's IAsyncResult and calls the success or fail
                // callback.
                queEntry.Result.ProcessResult(queEntryResult, queEntry.Entry, queEntry.OnSuccess, queEntry.OnFail);

            }
            catch (Exception x)
            {
                Log.Logger.Instance.Log(Log.LogContent.Debug, "Connection.OnEntryResponse", x.Message, null);
            }
        }

        private void ExtractSecurityChallenges(VideoOS.Mobile.Portable.MetaChannel.Command command)
        {
            if (command.GetDictionary(MetaChannel.Command.ParamsType.Output).ContainsKey("Challenge"))
            {
                // The dictionary only shows whether a Challenge exists. The raw OutputParams list
                // is scanned so that every Challenge value in the reply is collected.
                List<string> challeges = command.OutputParams
                    .Where(parameter => parameter.ParamName == "Challenge")
                    .Select(parameter => parameter.ParamValue).ToList();
                _challengesManager.AddChallenges(challeges);
            }
        }

        #endregion

        #region thread

        private void Run()
        {
            // Each call sends at most one queued command and then checks whether a heartbeat is
            // due.
            CheckSendCommand();

            CheckSendHeartBreate();
        }

        private void CheckSendCommand()
        {
            try
            {
                QueueEntry queEntry = null;
                // The entry is dequeued under the lock but sent outside it, so AddCommandToQueue
                // callers do not wait on the channel send.
                lock (_commandsQueue)
                {
                    if (_commandsQueue.Count > 0)
                    {
                        queEntry = _commandsQueue.Dequeue();
                    }
                }

                CheckSendCommand(queEntry);
            }
            catch (Exception x)
            {
                Log.Logger.Instance.Log(Log.LogContent.Debug, "Connection.CheckSendCommand", x.Message, null);
            }
        }

        private void CheckSendCommand(QueueEntry queEntry)
        {
            // Null means the queue was empty, and nothing is sent.
            if (queEntry != null)
            {
                lock (_responsesQueue)
                {
                    // The number is assigned and registered together under the lock, before the
                    // send, so the entry is already in the map when the channel sends it and its
                    // reply can be matched.
                    queEntry.Entry.Command.CommandNumber = (_commandNumber++).ToString();

                    _responsesQueue[queEntry.Entry.Command.CommandNumber] = queEntry; //waiting for the response
                }

                _iChannel.SendCommandEntry(queEntry.Entry, queEntry.Address);
                // Unless periodic live messages were requested, every sent command counts as
                // activity and pushes the next heartbeat back.
                if (!PeriodicLiveMessage)
                    _lastSendHeartBeatTimeUtc = DateTime.UtcNow;   // last heartbeat is current time
            }
        }

        private void CheckSendHeartBreate()
        {
            try
            {
                if (RunHeartBeat && HeartBeatTimeoutS > 0)
                {
                    // Example: ConnectionTimeoutS 30 gives HeartBeatTimeoutS 15, so with no other
                    // traffic a live message goes out once more than 15 seconds have passed since
                    // the last send. The timer resets right after the message is issued, not when
                    // the reply arrives.
                    if ((DateTime.UtcNow - _lastSendHeartBeatTimeUtc).TotalSeconds > HeartBeatTimeoutS)
                    {
                        LiveMessage(null, null);
                        _lastSendHeartBeatTimeUtc = DateTime.UtcNow;
                    }
                }
            }
            catch (Exception x)
            {
                Log.Logger.Instance.Log(Log.LogContent.Debug, "Connection.CheckSendHeartBreate", x.Message, null);
            }
        }

        #region public methods

        public void Start()
        {
            _thread.StartTask();
        }

        public void Stop()
        {
            // Dropped entries never reach the channel, and their results are not completed here.
            // Commands already sent stay in _responsesQueue.
            _thread.SignalTaskToStop();
            //clean commands queue
            lock (_commandsQueue)
            {
                _commandsQueue.Clear();
            }
        }

        #endregion

        #endregion

        #region implement IDisposable
        /// <summary>
        /// The finalizer skips the managed path, so it makes no disconnect attempt.
        /// </summary>
        ~Connection()
        {
            Dispose(false, false);
        }

        public void Dispose()
        {
            DisposeCommon(true, false);
        }

        public void DisposeQuiet()
        {
            DisposeCommon(true, true);
        }

        private void DisposeCommon(bool disposing, bool quiet)
        {
            Dispose(disposing, quiet);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing, bool quiet)
        {
            // Runs once; later calls do nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    // The heartbeat is switched off first, so no live message is started during
                    // shutdown.
                    RunHeartBeat = false;
                    // A non-quiet dispose sends Disconnect and waits up to one second for the
                    // reply. That command needs the running task and the channel, so it comes
                    // before the streams and channel are torn down.
                    if (!quiet)
                        SendDisconnectCommand(TimeSpan.FromSeconds(1));
                    DisposeVideos(quiet); //all video streaming must be closed
                    DisposeInternal();
                }

                _disposed = true;
            }
        }

        private void DisposeInternal()
        {
            // The Run task is disposed before the channel it sends on.
            Disposing.DisposeMember(ref _thread);
            //close communication channel
            Disposing.DisposeMember(ref _iChannel);
        }

        /// <summary>
        /// Explicit interface entry point that forwards to the internal overload.
        /// </summary>
        IAsyncResult IConnectionInternal.SendCommandInternal(MetaChannel.Command tCommand, OnResponse<Base.CommandResults.BaseCommandResponse> onSuccess, OnResponse<Base.CommandResults.BaseCommandResponse> onFail, Base.CommandResults.Processors.CommandAsyncResultBase processor, string address)
        {
            return SendCommandInternal(tCommand, onSuccess, onFail, processor, address);
        }

        internal IAsyncResult SendCommandInternal(MetaChannel.Command tCommand, OnResponse<Base.CommandResults.BaseCommandResponse> onSuccess = null, OnResponse<Base.CommandResults.BaseCommandResponse> onFail = null, Base.CommandResults.Processors.CommandAsyncResultBase processor = null, string address = null)
        {
            // Marks the command as a request, which OnEntryResponse's type check later tells apart
            // from replies.
            tCommand.SetCommandType(VideoOS.Mobile.Portable.MetaChannel.Command.CommandTypes.Command);

            // Parameter lengths are checked first, and parameters are sanitized only if that check
            // passes. Either failure returns a completed error result carrying that code, and
            // nothing is sent.
            VideoOS.Mobile.Portable.MetaChannel.ParamsValidator pv = new VideoOS.Mobile.Portable.MetaChannel.ParamsValidator(tCommand.GetCommandKind());
            VideoOS.Mobile.Portable.MetaChannel.ErrorCodes ec =
                pv.ValidateParamsLength(
                    tCommand.GetDictionary(VideoOS.Mobile.Portable.MetaChannel.Command.ParamsType.Input),
                    tCommand.GetDictionary(VideoOS.Mobile.Portable.MetaChannel.Command.ParamsType.Output));
            if (ec == VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.OK)
            {
                ec =
                pv.SanitizeCommandParams(
                    tCommand.GetDictionary(VideoOS.Mobile.Portable.MetaChannel.Command.ParamsType.Input),
                    tCommand.GetDictionary(VideoOS.Mobile.Portable.MetaChannel.Command.ParamsType.Output));
            }

            if (ec != VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.OK)
            {
                return new Base.CommandResults.CommandResult
                           {
                               IsCompleted = true,
                               Result =
                                   VideoOS.Mobile.Portable.MetaChannel.Command.CommandResultTypes.
                                       ResultError,
                               ErrorCode = ec
                           };
            }

            VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry entry = new VideoOS.Mobile.Portable.MetaChannel.CommunicationEntry();
            entry.Command = tCommand;

            return SendCommandInternal(entry, onSuccess, onFail, processor, address);
        }

        public IAsyncResult SendCommand(VideoOS.Mobile.Portable.MetaChannel.Command command, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccess = null, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFail = null, string address = null)
        {
            return SendCommandInternal(command, onSuccess, onFail, null, address);
        }

        public IAsyncResult SendCommand<T> (VideoOS.Mobile.Portable.MetaChannel.Command command, OnResponse<T> onSuccess, OnResponse<T> onFail, Func<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse, T> factoryT, string address = null) 
            where T : VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.BaseCommandResponse
        {
            // Wraps the typed callbacks. factoryT converts the base response only when the
            // matching callback is non-null.
            IAsyncResult result = SendCommand(command,
                baseResponse => onSuccess?.Invoke(factoryT(baseResponse)),
                baseResponse => onFail?.Invoke(factoryT(baseResponse)),
                address);
            return result;
        }

        public Server.Base.CommandResults.BaseCommandResponse ProcessResult(IAsyncResult iResult, TimeSpan timeout)
        {
            // Blocks the calling thread for up to timeout. A null result skips the wait and is
            // reported as a timeout.
            iResult?.AsyncWaitHandle.WaitOne(timeout);

            if (iResult != null && iResult.IsCompleted)
            {
                // The outcome is copied onto this connection's own Result, ErrorMessage and
                // ErrorCode, so those properties reflect the latest ProcessResult call on any
                // thread.
                Server.Interfaces.IErrorResult error = iResult as Server.Interfaces.IErrorResult;
                Result = error.Result;
                ErrorMessage = error.ErrorMessage;
                ErrorCode = error.ErrorCode;
            }
            else
            {
                // If the command is not complete within timeout, this call reports TimeOut,
                // although the command may still complete later.
                Result = VideoOS.Mobile.Portable.MetaChannel.Command.CommandResultTypes.ResultError;
                ErrorMessage = "Command Timed Out !";
                ErrorCode = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.TimeOut;
            }

            return Server.Base.CommandResults.BaseCommandResponse.Get(iResult, this);
        }

        public System.Threading.Tasks.Task<Server.Base.CommandResults.BaseCommandResponse> ProcessResultTask(IAsyncResult asyncResult, TimeSpan timeout)
        {
            // Runs the blocking wait on a started task, so async callers can await it without
            // blocking their own thread.
            System.Threading.Tasks.Task<Server.Base.CommandResults.BaseCommandResponse> task = new System.Threading.Tasks.Task<Server.Base.CommandResults.BaseCommandResponse>(() => ProcessResult(asyncResult, timeout));
            task.Start();
            return task;
        }

        #endregion

        #region IOnVideoStream implementation

        public string IpAddress
        {
            get { return _ipAddress; }
        }

        public UInt32 Port
        {
            get { return _port; }
        }

        void IOnVideoStream.CreatedVideo(IStreamReconnection iVideo)
        {
            lock (_videosLocker)
            {
                _videos.Add(iVideo);
            }
        }

        void IOnVideoStream.DestroyedVideo(IStreamReconnection iVideo)
        {
            lock (_videosLocker)
            {
                _videos.Remove(iVideo);
            }
        }

        internal void IterateVideos(Action<IStreamReconnection> handler)
        {
            List<IStreamReconnection> videos;
            lock (_videosLocker)
            {
                // Taking a copy under the lock lets handlers dispose streams or register new ones
                // while the loop runs.
                videos = new List<IStreamReconnection>(_videos);
            }

            foreach (IStreamReconnection video in videos)
            {
                try
                {
                    // A handler that throws is logged, and the remaining streams are still
                    // handled.
                    handler(video);
                }
                catch (Exception x)
                {
                    Log.Logger.Instance.Log(Log.LogContent.Debug, "Connection.IterateVideos", x.Message, null);
                }
            }
        }

        internal void DisposeVideos(bool quiet = false)
        {
            if (!quiet)
            {
                // The quiet variant uses DisposeMemberQuiet on each stream. The ref points at the
                // lambda parameter, so the list is emptied afterwards by Clear.
                IterateVideos(video => { Disposing.DisposeMember(ref video); });
            }
            else
            {
                IterateVideos(video => { Disposing.DisposeMemberQuiet(ref video); });
            }

            _videos.Clear();
        }

        #region Audio and Video Reconnection

        internal void RecreateVideos(bool async)
        {
            // With no registered streams there is nothing to reconnect.
            if (_videos.Count == 0)
                return;

            if (async)
            {
                // The async path reruns this method synchronously on a task, so login callbacks
                // return without waiting for the reconnects.
                var task = new System.Threading.Tasks.Task(() => { RecreateVideos(false); });
                task.Start();
            }
            else
                IterateVideos(video => video.Reconnect());
        }

        #endregion

        #endregion

        #region message type

        public VideoOS.Mobile.Portable.MetaChannel.MessageTypes MessageType { get; set; }

        private VideoOS.Mobile.Portable.MetaChannel.MessageTypes GetMessageTypeInternal()
        {
            // Json is used when forced, or when Auto and the server supports it. Every other case
            // falls back to Xml.
            if (MessageType == VideoOS.Mobile.Portable.MetaChannel.MessageTypes.Json || (MessageType == VideoOS.Mobile.Portable.MetaChannel.MessageTypes.Auto && ServerCapabilities.JsonCommandsSupported))
                return VideoOS.Mobile.Portable.MetaChannel.MessageTypes.Json;

            return VideoOS.Mobile.Portable.MetaChannel.MessageTypes.Xml;
        }

        #endregion

        #region communication channel
        
        #region commands

        #region connect

        private IAsyncResult SendConnectCommand(VideoOS.Mobile.Portable.VideoChannel.Params.ConnectParams connectParams, OnResponse<Base.CommandResults.ConnectResponse> onSuccess = null, OnResponse<Base.CommandResults.ConnectResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command cmdConnect = new VideoOS.Mobile.Portable.MetaChannel.Command();
            cmdConnect.SetCommandKind(VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.Connect);
            // Without parameters the command carries only its kind.
            if (connectParams != null)
                connectParams.ConvertToCommand(ref cmdConnect);

            return SendCommand(cmdConnect, onSuccess, onFail,
                response => new Base.CommandResults.ConnectResponse(response));
        }
        
        public IAsyncResult Connect(VideoOS.Mobile.Portable.VideoChannel.Params.ConnectParams connectParams = null, OnResponse<Base.CommandResults.ConnectResponse> onSuccess = null, OnResponse<Base.CommandResults.ConnectResponse> onFail = null)
        {
            // Clearing the ID first means any command sent before the reply carries an empty ID.
            _connectionId = "";

            _stateChanger.ChangeState(ConnectionStates.Connecting);

            // Without parameters, PeriodicLiveMessage keeps the value from the previous call.
            if (connectParams != null)
                PeriodicLiveMessage = connectParams.PeriodicLiveMessage;

            if (connectParams == null)
                connectParams = new VideoOS.Mobile.Portable.VideoChannel.Params.ConnectParams();

            // The defaults apply only to fields the caller did not mark as set in the parameter
            // mask: a 1024-bit prime and PKCS7 padding.
            if (!connectParams.CheckForMask(VideoOS.Mobile.Portable.VideoChannel.Params.ConnectParamsHelper.ParamMask.PrimeLength))
                connectParams.PrimeLength = VideoOS.Mobile.Portable.VideoChannel.Params.PrimeLength.Prime1024;

            if (!connectParams.CheckForMask(VideoOS.Mobile.Portable.VideoChannel.Params.ConnectParamsHelper.ParamMask.EncryptionPadding))
                connectParams.EncodingPadding = VideoOS.Mobile.Portable.VideoChannel.Params.EncodingPadding.Pkcs7;

            // Each Connect builds a new DHEncryption from the padding and prime length now set in
            // connectParams.
            _encryption = new VideoOS.Mobile.Portable.Encryption.DHEncryption(connectParams.EncodingPadding, connectParams.PrimeLength);

            // Plain authentication sends no public key, and the secret key is never derived below.
            String clientPublicKey = _plainAuthentication ? null : _encryption.GetPublicKey();

            OnResponse<Base.CommandResults.BaseCommandResponse> onSuccessInternal = delegate(Base.CommandResults.BaseCommandResponse response)
                {
                    var connectResponse = new Base.CommandResults.ConnectResponse(response);
                    // The capabilities from the reply supply the connection ID, timeout,
                    // encryption support and server public key that the next lines use.
                    _serverCapabilities.InitFromConnectCommand(connectResponse.OutputParams);

                    _connectionId = _serverCapabilities.ConnectionId.ToString();

                    SetConnectionTimeoutS(_serverCapabilities.ConnectionTimeoutS);

                    // Command encryption is switched off when the server reports no support for
                    // it.
                    if (!_serverCapabilities.CommandEncryptionSupported)
                        RequireCommandEncryption = false;// backwards compatibility

                    if (!_plainAuthentication)
                    {
                        if (_serverCapabilities.PlainAuthentication)
                        {
                            ErrorMessage = "Server didn't respond with public key";
                        }
                        // Derives the secret key from the server's public key. Login password
                        // encryption and challenge setup rely on it.
                        _encryption.GenerateSecretKey(_serverCapabilities.ServerPublicKey);
                    }

                    _stateChanger.ChangeState(ConnectionStates.Connected);

                    if (connectResponse.Servers != null)
                    {
                        _serverEndpoints = connectResponse.Servers;
                    }
                    if (onSuccess != null)
                        onSuccess(connectResponse);
                };

            // Failure returns the state to Disconnected and hands the caller a ConnectResponse
            // wrapper.
            OnResponse<Base.CommandResults.BaseCommandResponse> onFailInternal = delegate (Base.CommandResults.BaseCommandResponse response)
            {
                _stateChanger.ChangeState(ConnectionStates.Disconnected);
                if (onFail != null)
                    onFail(new Base.CommandResults.ConnectResponse(response));
            };

            connectParams.PublicKey = clientPublicKey;
            // Tells the server whether this client wants encrypted commands.
            connectParams.RequireCommandEncryption = RequireCommandEncryption;
            return SendConnectCommand(connectParams, onSuccessInternal, onFailInternal);
        }

        private void SetConnectionTimeoutS(int connectionTimeoutS)
        {
            ConnectionTimeoutS = connectionTimeoutS;

            // Half the server timeout, with a floor of 1 second. For example, 30 gives 15, and 1
            // or 0 give 1. With PeriodicLiveMessage, 30 gives min(15, 5) = 5.
            HeartBeatTimeoutS = ConnectionTimeoutS >> 1;

            if (HeartBeatTimeoutS <= 0)
                HeartBeatTimeoutS = 1;

            if (PeriodicLiveMessage)
                HeartBeatTimeoutS = Math.Min(HeartBeatTimeoutS, 5);
        }

        #endregion

        #region disconnect

        private IAsyncResult SendDisconnectCommand()
        {
            VideoOS.Mobile.Portable.MetaChannel.Command command = new VideoOS.Mobile.Portable.MetaChannel.Command();
            command.SetCommandKind(VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.Disconnect);

            return SendCommand(command);
        }

        #endregion

        #region login

        [Obsolete]
        public IAsyncResult LogIn(string username, string password, string clientType, VideoOS.Mobile.Portable.VideoChannel.Params.UserType loginType = VideoOS.Mobile.Portable.VideoChannel.Params.UserType.Basic, VideoOS.Mobile.Portable.VideoChannel.Params.LoginParams loginParams = null, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccess = null, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFail = null)
        {
            // Packs the separate arguments into LoginSettingsParams and delegates to the settings
            // overload.
            var loginSettings = new VideoOS.Mobile.Portable.VideoChannel.Params.LoginSettingsParams
            {
                UserName = username,
                Password = password,
                LoginType = loginType,
                ClientType = clientType
            };
            return LogIn(loginSettings, loginParams, onSuccess, onFail);
        }
        public IAsyncResult LogIn(VideoOS.Mobile.Portable.VideoChannel.Params.LoginSettingsParams loginSettings, VideoOS.Mobile.Portable.VideoChannel.Params.LoginParams loginParams = null
            , OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccess = null, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command cmdLogIn = new VideoOS.Mobile.Portable.MetaChannel.Command();
            cmdLogIn.SetCommandKind(VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.LogIn);

            // The password is encrypted unless plain authentication is on. It is also left
            // unencrypted when the settings pass CheckParams(1) and the login type is External. When
            // CheckParams(1) fails, it is encrypted regardless of the login type.
            bool encryptPass = !_plainAuthentication && 
                (loginSettings.CheckParams(1) == VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.OK && loginSettings.LoginType != VideoOS.Mobile.Portable.VideoChannel.Params.UserType.External
                || loginSettings.CheckParams(1) != VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.OK);

            // encryptPass decides whether ConvertToCommand passes the password through
            // _encryption.
            loginSettings.ConvertToCommand(ref cmdLogIn, encryptPass, _encryption);

            if (loginParams != null)
                loginParams.ConvertToCommand(ref cmdLogIn);

            return Login(cmdLogIn, onSuccess, onFail);
        }

        private IAsyncResult Login(VideoOS.Mobile.Portable.MetaChannel.Command tCommand, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccess = null, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFail = null)
        {
            _stateChanger.ChangeState(ConnectionStates.LoggingIn);
            if (!_plainAuthentication && ChapSecurityEnabled && _challengesEnabled && ServerCapabilities.ChapSupported)
            {
                // Keys the manager with the full secret key derived during Connect.
                _challengesManager.Initialize(_encryption.GetSecretKeyFull());
                _challengesManager.Activate();
            }

            // While challenges are active, the login asks the server to return 100 challenges,
            // which ExtractSecurityChallenges collects from the reply.
            if (_challengesManager.IsActive)
            {
                tCommand.InputParams.Add(new VideoOS.Mobile.Portable.MetaChannel.Parameter("NumChallenges", 100.ToString()));
            }

            OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccessInternal = delegate(SDK.Portable.Server.Base.CommandResults.BaseCommandResponse response)
                {
                    // On success, features and identity are filled from the reply, the session
                    // becomes LoggedIn, and registered streams reconnect in the background, all
                    // before the caller's callback runs.
                    _serverFeatures.InitFromCommand(response.OutputParams);

                    _userIdentity.InitFromCommand(response.OutputParams);

                    _stateChanger.ChangeState(ConnectionStates.LoggedIn);

                    RecreateVideos(true);

                    if (onSuccess != null)
                        onSuccess(response);
                };

            OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFailInternal = delegate(SDK.Portable.Server.Base.CommandResults.BaseCommandResponse baseCommandResponse)
            {
                // A SecondStepAuthentication error that names a provider moves the session to
                // SecondStepVerificationRequired, and ErrorMessage then holds the provider name.
                // TwoStepVerification finishes the login through OnSuccessVerifyTsvCode.
                if (baseCommandResponse != null && baseCommandResponse.ErrorCode == VideoOS.Mobile.Portable.MetaChannel.ErrorCodes.SecondStepAuthentication && baseCommandResponse.OutputParams.ContainsKey("SecondStepAuthenticationProvider"))
                {
                    // on second step verification error store the provider
                    ErrorMessage = baseCommandResponse.OutputParams["SecondStepAuthenticationProvider"];
                    _stateChanger.ChangeState(ConnectionStates.SecondStepVerificationRequired);
                }
                if (onFail != null)
                    onFail(baseCommandResponse);
            };

            return SendCommand(tCommand, onSuccessInternal, onFailInternal);
        }

        #endregion

        #region tsv

        private void OnSuccessVerifyTsvCode(VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.BaseCommandResponse response)
        {
            // Follows the login success path, except that the user identity is not refreshed.
            _serverFeatures.InitFromCommand(response.OutputParams);

            _stateChanger.ChangeState(ConnectionStates.LoggedIn);

            RecreateVideos(true);
        }

        #endregion

        #region live message
       
        public IAsyncResult LiveMessage(OnResponse<Base.CommandResults.LiveMessageResponse> onSuccess = null, OnResponse<Base.CommandResults.LiveMessageResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command tCommand = new VideoOS.Mobile.Portable.MetaChannel.Command();
            tCommand.SetCommandKind(VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.LiveMessage);


            OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccessInternal = delegate(SDK.Portable.Server.Base.CommandResults.BaseCommandResponse baseResponse)
            {
                // A mismatch in configuration ID, with AutoUpdateConfiguration on, requests Server
                // capabilities through Utilities, which was given OnServerFeatures as its result
                // handler.
                Base.CommandResults.LiveMessageResponse response = new Base.CommandResults.LiveMessageResponse(baseResponse);
                //following code will account even for config changes that were missed
                //including those that come from other clients/servers
                if (response.ServerConfigurationId != ServerFeatures.ConfigurationId && AutoUpdateConfiguration)
                {
                    VideoOS.Mobile.Portable.VideoChannel.Params.CapabilitiesParams capabilitiesParams =
                        new VideoOS.Mobile.Portable.VideoChannel.Params.CapabilitiesParams {ItemKind = "Server"};
                    Utilities.GetCapabilities(capabilitiesParams);
                }

				// An exception from the notification handler is logged, so the caller's onSuccess
				// below still runs.
				if (response.Notifications != null && response.Notifications.Any() && NotificationEventHandler != null)
				{
					try 
					{
						NotificationEventHandler(this, new NotificationsEventArgs(response.Notifications));
					}
					catch (Exception x) 
					{
						Log.Logger.Instance.Log(Log.LogContent.Debug, "ConnectionAsync.LiveMessage", x.Message, null);
					}
				}


				if (onSuccess != null)
                    onSuccess(response);
            };

            OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFailInternal = delegate(SDK.Portable.Server.Base.CommandResults.BaseCommandResponse baseResponse)
            {
                if (onFail != null)
                    onFail(new Base.CommandResults.LiveMessageResponse(baseResponse));
            };

            // The heartbeat also calls this, without callbacks, from the Run loop.
            return SendCommand(tCommand, onSuccessInternal, onFailInternal);
        }
        #endregion

        #region challenges

        private IAsyncResult RequestChallenges(uint count, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onSuccess = null, OnResponse<SDK.Portable.Server.Base.CommandResults.BaseCommandResponse> onFail = null)
        {
            VideoOS.Mobile.Portable.MetaChannel.Command tCommand = new VideoOS.Mobile.Portable.MetaChannel.Command();
            tCommand.SetCommandKind(VideoOS.Mobile.Portable.MetaChannel.Command.CommandKinds.RequestChallenges);

            // The count goes as a decimal string in NumChallenges.
            tCommand.InputParams.Add(new VideoOS.Mobile.Portable.MetaChannel.Parameter("NumChallenges", count.ToString()));

            return SendCommand(tCommand, onSuccess, onFail);
        }

        #endregion

        #endregion
        
        #endregion

        #region Async model calls

        public void ProcessIAsyncResult(IAsyncResult result, AsyncCallback callback, TimeSpan timeout)
        {
            // The pool task waits through ProcessResult and then calls the callback with the
            // original result. A null callback throws inside the task and is only logged.
            ProcessAsyncTask task = new ProcessAsyncTask { Result = result, Callback = callback, Timeout = timeout, Processor = this };
            System.Threading.Tasks.Task.Factory.StartNew(task.Run);
        }

        internal class ProcessAsyncTask
        {
            public IAsyncResult Result { get; set; }
            public AsyncCallback Callback { get; set; }
            public TimeSpan Timeout { get; set; }
            public IConnection Processor { get; set; }

            public void Run()
            {
                try
                {
                    Processor.ProcessResult(Result, Timeout);
                    Callback.Invoke(Result);
                }
                catch (Exception x)
                {
                    Log.Logger.Instance.Log(Log.LogContent.Debug, "ProcessAsyncTask.Run()", x.Message, null);
                }
            }
        }

        #region Property methods

        public async System.Threading.Tasks.Task<Server.Base.CommandResults.ConnectResponse> ConnectAsync(VideoOS.Mobile.Portable.VideoChannel.Params.ConnectParams connectParams, TimeSpan timeout)
        {
            // Connect sends at once; the await covers only the wait for the reply, up to timeout.
            IAsyncResult iResult = Connect(connectParams);
            return new Base.CommandResults.ConnectResponse(await ProcessResultTask(iResult, timeout));
        }

        public async System.Threading.Tasks.Task<Server.Base.CommandResults.BaseCommandResponse> LogInAsync(
                string username, string password, string clientType, VideoOS.Mobile.Portable.VideoChannel.Params.LoginParams loginParams
                , TimeSpan timeout, VideoOS.Mobile.Portable.VideoChannel.Params.UserType loginType = VideoOS.Mobile.Portable.VideoChannel.Params.UserType.Basic)
        {
            IAsyncResult iResult = LogIn(username, password, clientType, loginType, loginParams);
            return await ProcessResultTask(iResult, timeout);
        }

        public async System.Threading.Tasks.Task<Server.Base.CommandResults.BaseCommandResponse> LogInAsync(VideoOS.Mobile.Portable.VideoChannel.Params.LoginSettingsParams loginSettings, VideoOS.Mobile.Portable.VideoChannel.Params.LoginParams loginParams
                , TimeSpan timeout)
        {
            IAsyncResult iResult = LogIn(loginSettings, loginParams);
            return await ProcessResultTask(iResult, timeout);
        }
        
        public async System.Threading.Tasks.Task<Server.Base.CommandResults.LiveMessageResponse> LiveMessageAsync(TimeSpan timeout)
        {
            IAsyncResult iResult = LiveMessage();
            return new Base.CommandResults.LiveMessageResponse(await ProcessResultTask(iResult, timeout));
        }

        #endregion

        /// <summary>
        /// Outcome of the latest ProcessResult call on this connection, shared by all callers. The
        /// connect and login callbacks also write ErrorMessage.
        /// </summary>
        public MetaChannel.Command.CommandResultTypes Result { get; private set; }
        public string ErrorMessage { get; private set; }
        public MetaChannel.ErrorCodes ErrorCode { get; private set; }

        #endregion

        #region Sync model calls

        private Server.Base.CommandResults.BaseCommandResponse SendConnectCommand(VideoOS.Mobile.Portable.VideoChannel.Params.ConnectParams connectParams, TimeSpan timeout)
        {
            // Sends the bare connect command, without the state, key and capability handling that
            // Connect adds.
            IAsyncResult iResult = SendConnectCommand(connectParams);

            return ProcessResult(iResult, timeout);
        }

        public Server.Base.CommandResults.ConnectResponse Connect(VideoOS.Mobile.Portable.VideoChannel.Params.ConnectParams connectParams, TimeSpan timeout)
        {
            IAsyncResult iResult = Connect(connectParams);
            // Blocks until the reply arrives or the timeout passes. The state and capability
            // updates still happen in Connect's callback.
            return new Base.CommandResults.ConnectResponse(ProcessResult(iResult, timeout));
        }

        private Server.Base.CommandResults.BaseCommandResponse SendDisconnectCommand(TimeSpan timeout)
        {
            // Dispose uses this with a one-second timeout.
            IAsyncResult iResult = SendDisconnectCommand();
            return ProcessResult(iResult, timeout);
        }

        public Server.Base.CommandResults.BaseCommandResponse LogIn(
                string username, string password, string clientType, TimeSpan timeout, VideoOS.Mobile.Portable.VideoChannel.Params.UserType loginType = VideoOS.Mobile.Portable.VideoChannel.Params.UserType.Basic, 
                VideoOS.Mobile.Portable.VideoChannel.Params.LoginParams loginParams = null)
        {
            IAsyncResult iResult = LogIn(username, password, clientType, loginType, loginParams);
            return ProcessResult(iResult, timeout);
        }

        public Server.Base.CommandResults.BaseCommandResponse LogIn(VideoOS.Mobile.Portable.VideoChannel.Params.LoginSettingsParams loginSettings, VideoOS.Mobile.Portable.VideoChannel.Params.LoginParams loginParams, TimeSpan timeout)
        {
            IAsyncResult iResult = LogIn(loginSettings, loginParams);
            return ProcessResult(iResult, timeout);
        }

        public Server.Base.CommandResults.LiveMessageResponse LiveMessage(TimeSpan timeout)
        {
            IAsyncResult iResult = LiveMessage();
            return new Server.Base.CommandResults.LiveMessageResponse(ProcessResult(iResult, timeout));
        }

        #endregion

    }
}
