using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoSource;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;
using VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker;
using VideoOS.Mobile.VideoSource;
using IRsTranscodedVideo = VideoOS.Mobile.Server.Service.VideoSource.IRsTranscodedVideo;
using IRsControl = VideoOS.Mobile.Server.Service.VideoSource.IRsControl;
using IVideoSourceQuality = VideoOS.Mobile.Server.Service.VideoSource.IVideoSourceQuality;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// The base class for "out" channel implementations.
    /// </summary>
    /// <typeparam name="TParams">descendants of StreamParams class</typeparam>
    /// <typeparam name="TData">descendants of StreamData class </typeparam>
    public abstract class BaseDataChannel<TParams, TData> : IParametrizedDataChannel<TParams>, ITraceableDataChannel, IDataChannel, IDisposable, IControl
        where TParams : StreamParams, new()
        where TData : StreamData, new()
    {
        #region Variables
        protected TParams _streamParams;                  ///<summary>current stream parameters.</summary>

        ///<summary>for divide on channel works stage, due stream not else started. Only promote from service this.ChannelParams.</summary>
        protected TransportChannelStreamOutWrapper<TData> TransportChannelStreamOutWrapper;

        protected ChannelParams _channelParams;
        protected PlaybackParams _playbackParams;

        protected readonly List<Item> _items = new List<Item>();

        protected IRsStream<TData> _iRsVideo;
        protected IRsTranscodedVideo _iRsTranscodedVideo;
        protected IAdaptiveStreamingVideo _iRsAdaptiveStreamingVideo;
        protected IControl _iRsvControl;
        protected IRsControl _iRsvControlExt;
        protected IVideoSourceQuality _iRsvSourceQuality;      
        
        internal IPlaybackSpeed _iPlaybackSpeed;
        internal IPlaybackSeek _iPlaybackSeek;
        internal IPlaybackController _iPlaybackController;
        internal IHasAuditLogContext _iHasAuditLogContext;

        protected uint _framesReceived;
        protected bool _dataSourceFailed;
        protected bool _blockingCalls;
        protected string _lastFrameHardwareDecodingStatus = string.Empty;

        /// <summary>
        /// meant to be used for logging connections to see how long they are connected.
        /// </summary>
        public DateTime UtcDateTimeCreated { get; private set; }

        /// <summary>
        /// Called when contact with data stream fails.
        /// </summary>
        public OnConnectionClose ConnectionClose { get; set; }

        /// <summary>QoS (Quality of Service) tracker that can override streaming parameters to meet Quality of Service requirements.</summary>
        internal IQoSTracker<TParams> StreamQoSTracker;
        #endregion

        #region Properties

        /// <summary> set to true after first frame received </summary>
        public bool AtLeastOneFrameReceived => _framesReceived != 0;

        /// <summary> hardware decoding status of the last frame, empty if not known </summary>
        public string HardwareDecodingStatus => _lastFrameHardwareDecodingStatus;        

        /// <summary>Name of the first item the channel streams from.</summary>
        public string SourceName => _items[0].Name;

        /// <summary>Channel params properties</summary>
        public ChannelParams ChannelParams => _channelParams;

        /// <summary>Valid only for playback channels.</summary>
        public PlaybackParams PlaybackParams
        {
            get
            {
                return _playbackParams;
            }
            set
            {
                // Speed and seek changes are applied only to playback channels; a live channel
                // ignores the assignment and keeps its playback params unchanged.
                if (_streamParams.SignalType == StreamParamsHelper.SignalType.Playback)
                {
                    // The source is updated before the fields are copied so OnPlaybackParamsChange
                    // can act on the new values; a seek may block here for up to 30 seconds.
                    OnPlaybackParamsChange(value);
                    _playbackParams.InitFromAnother(value);
                }
            }
        }

        /// <summary>
        /// Return the playback controller to be used by the requests to modify the state of the playback.
        /// It is also used to check the playback state before it allows the requests.        
        /// Also invalidated when stopping the data channel.
        /// </summary>
        public virtual IPlaybackController PlaybackController { get; private set; }
        
        /// <summary>
        /// Stream parameters props.
        /// Because the StreamParams is a class and not a structure, setting its properties from outside will trigger OnStreamParamsChange.
        /// </summary>
        public TParams StreamParams
        {
            get
            {
                return _streamParams;
            }
            set
            {
                // Locks on the current params instance, so concurrent setters are serialized only
                // because _streamParams is never replaced after construction, only copied into.
                lock (_streamParams)
                {
                    TParams accepted = value;
                    if (StreamQoSTracker != null)
                    {
                        // The QoS tracker may reject the requested params; when Item1 is false,
                        // Item2 holds the substitute that is applied instead.
                        var result = StreamQoSTracker.AcceptParameters(value);
                        if (result.Item1 == false) // not accepted, result.Item2 has a value to use instead
                            accepted = result.Item2;
                    }
                    OnStreamParamsChange(_streamParams, accepted);  // trigger change despite copying fields very next line
                    _streamParams.InitFromAnother(accepted);        // since derived parameter sets has different fields to copy
                    // The wrapper is handed the same instance, so it always sees the merged values
                    // rather than the caller's object.
                    TransportChannelStreamOutWrapper.StreamParams = _streamParams;
                }
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDataChannel{TParams, TData}"/> class.
        /// </summary>
        protected BaseDataChannel(IEnumerable<Item> items, TParams streamParams, ChannelParams channelParams,
            PlaybackParams playbackParams, LoginParams loginParams, IPlaybackController controller) : base()
        {            
            UtcDateTimeCreated = DateTime.UtcNow;

            // Must run first: the constructor body and CheckCreateRsChannel rely on the fresh
            // _streamParams, _channelParams and _playbackParams instances created here.
            Initialize();                                           // 1) flags, params, variables init

            // The wrapper must exist before the source is created, because the source callbacks
            // forward frames to it as soon as they arrive.
            CreateTransportChannelWrapper(streamParams, channelParams);
            _items.AddRange(items);
            PlaybackController = controller;
            // Failures here are logged, not thrown, so the constructor can finish with no source
            // interfaces set; Start then fails when it calls _iRsvControl.
            CheckCreateRsChannel(_items, streamParams, playbackParams, controller, loginParams);    // 3) subclasses has own params/variables init, 
                                                        // and Start() of subclass is called from CreateRsChannel
                                                        // 4) IStreamOut constructor started got frames through callbacks

            _blockingCalls = playbackParams.Blocking;   // 5) parameters initialization (parsing)            

            // Copied after the source is created, so the source was built from the caller's params
            // and not from _streamParams.
            _streamParams.InitNonChangeableFields(streamParams);

            _channelParams = channelParams;
            // Goes through the property setter, so for playback channels the initial speed and
            // seek are applied to the source and may block on a seek.
            PlaybackParams = playbackParams;
        }
        #endregion

        /// <summary>
        /// Applies new stream parameters to the channel.
        /// </summary>
        public virtual void ProcessNewStreamParams(TParams streamParams)
        {
            StreamParams = streamParams;
        }

        /// <summary>
        /// Waits until the first frame is received, the data source fails or the timeout elapses.
        /// </summary>
        /// <param name="timeout">the maximum time to wait</param>
        /// <returns>true if a frame has been received</returns>
        public bool WaitToBeReady(TimeSpan timeout)
        {
            bool ready = false;
            DateTime utcStart = DateTime.UtcNow;
            // Polls every 20 ms. A zero or negative timeout returns false without checking any
            // state.
            while (DateTime.UtcNow - utcStart < timeout)
            {
                if (AtLeastOneFrameReceived)
                {
                    ready = true;
                    break;
                }
                if (_dataSourceFailed)
                {
                    ready = false;
                    break;
                }
                Thread.Sleep(20);
            }
            return ready;
        }

        /// <summary>
        /// Code to init all fields.
        /// </summary>
        private void Initialize()
        {
            _streamParams = new TParams();
            _channelParams = new ChannelParams();
            _playbackParams = new PlaybackParams();
            _framesReceived = 0;
            _dataSourceFailed = false;
            _blockingCalls = false;
        }

        /// <summary>
        /// Gets channel and stream info of the current channel.
        /// </summary>
        /// <returns></returns>
        public virtual UserConnection GetUserConnection()
        {
            UserConnection info = new UserConnection
            {
                ItemId = _streamParams.ItemId,
                StreamId = _streamParams.VideoId,
                InputBandwidth = GetConnectionQuality(ConnectionQualityType.Input),
                OutputBandwidth = GetConnectionQuality(ConnectionQualityType.Output),
                HardwareDecodingStatus = HardwareDecodingStatus
            };

            switch (_streamParams.SignalType)
            {
                case StreamParamsHelper.SignalType.Live:
                    info.SetConnectionType(UserConnection.ConnectionTypes.Live);
                    info.SetConnectionState(UserConnection.ConnectionState.Running);
                    break;
                case StreamParamsHelper.SignalType.Playback:
                    info.SetConnectionType(UserConnection.ConnectionTypes.Playback);
                    // A playback speed of exactly 0 is reported as paused; any other speed,
                    // including negative values, is reported as running.
                    info.SetConnectionState(_playbackParams.Speed == 0 ? UserConnection.ConnectionState.Paused : UserConnection.ConnectionState.Running);
                    break;
                default:
                    Log.Instance.LogError("BaseDataChannel.GetUserConnection, Unknown SignalType");
                    break;
            }

            switch (_streamParams.StreamType)
            {
                case StreamParamsHelper.StreamType.Video:
                    info.SetStreamType(UserConnection.StreamType.Video);
                    break;
                case StreamParamsHelper.StreamType.Audio:
                    info.SetStreamType(UserConnection.StreamType.Audio);
                    break;
                default:
                    Log.Instance.LogError("BaseDataChannel.GetUserConnection, Unknown StreamType");
                    break;
            }

            switch (GetStreamDataType())
            {
                case StreamParamsHelper.StreamDataType.Transcoded:
                    info.SetStreamDataType(StreamParamsHelper.StreamDataType.Transcoded);
                    break;
                case StreamParamsHelper.StreamDataType.Smart:
                    info.SetStreamDataType(StreamParamsHelper.StreamDataType.Smart);
                    break;
                case StreamParamsHelper.StreamDataType.Original:
                    info.SetStreamDataType(StreamParamsHelper.StreamDataType.Original);
                    break;
                default:
                    Log.Instance.LogError("BaseDataChannel.GetUserConnection, Unknown StreamDataType");
                    break;
            }

            return info;
        }

        /// <summary>
        /// Gets the stream data type that is acquired for the current channel.
        /// </summary>
        /// <returns>The enum that represents the stream data type.</returns>
        public abstract StreamParamsHelper.StreamDataType GetStreamDataType();

        /// <summary>If the camera is not disposed and received camera closed event then stop listening live data</summary>
        /// <param name="sender">generated the event</param>
        /// <param name="eventArgs">event arguments</param>
        void CameraRetrieverOnClosed(object sender, EventArgs eventArgs)
        {
            // Ignored while Dispose is running or after it, so a close event raised during
            // teardown does not call Stop and Dispose again.
            if (!_disposing && !_disposed)
            {
                ConnectionClosed(_channelParams);
            }
        }

        #region Public functions and event handlers

        /// <summary>Called when contact with data stream has been lost.</summary>
        /// <param name="tChParams">Channel params.</param>
        internal bool ConnectionClosed(ChannelParams tChParams)
        {
            bool allowClose = false;
            try
            {
                if (ConnectionClose != null)
                {
                    // The handler's return value decides ownership: true means the handler takes
                    // care of closing, false makes this channel stop and dispose itself.
                    allowClose = ConnectionClose(tChParams);
                }

                if (!allowClose)
                {
                    Stop();
                    Dispose();
                }
            }
            catch (Exception tExc)
            {
                Log.Instance.LogError(tExc, "BaseDataChannel.ConnectionClosed");
            }
            return allowClose;
        }

        protected virtual void OnStreamData(IEnumerable<TData> data)
        {
            try
            {
                TransportChannelStreamOutWrapper.OnVideoData(data);
            }
            catch (Exception tExc)
            {
                Log.Instance.LogError(tExc, "BaseDataChannel.OnVideoData");
            }
        }        

        private void OnEventData(object data)
        {
            TransportChannelStreamOutWrapper?.OnEventData(data);
        }        

        private void OnDataFail(object data)
        {
            try
            {
                // The close runs before the failure flag is set, so WaitToBeReady may keep waiting
                // while the close is in progress.
                if (_channelParams.CloseConnectionOnError)
                {
                    ConnectionClosed(_channelParams);
                }

                // Set even when the connection is not closed, which ends any WaitToBeReady loop
                // with false.
                _dataSourceFailed = true;
            }
            catch (Exception tExc)
            {
                Log.Instance.LogError(tExc, "BaseDataChannel.OnDataFail");
            }
        }

        /// <summary>
        /// Called by clients of this library when its is safe to liberate the data that was send to it.
        /// Uses the time out to limit the time it is allowed waiting it to happen
        /// </summary>
        /// <param name="unTimeOutMs">time out</param>
        /// <returns>true if operation has happened and data can be liberated. False if time out</returns>
        public bool OnNextFrame(uint unTimeOutMs)
        {
            return TransportChannelStreamOutWrapper.OnNextFrame(unTimeOutMs);
        }

        #endregion

        #region Protected functions

        protected virtual void CreateTransportChannelWrapper(TParams streamParams, ChannelParams channelParams)
        {
            try
            {
                TransportChannelStreamOutWrapper = new TransportChannelStreamOutWrapper<TData>(streamParams, channelParams);
                // Takes the wrapper's copy of the channel params; the constructor later overwrites
                // it with the caller's instance.
                _channelParams = TransportChannelStreamOutWrapper.ChannelParams;
                TransportChannelStreamOutWrapper.ConnectionClose = ConnectionClosed;
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "BaseDataChannel.CreateTransportChannelWrapper");
            }
        }

        /// <summary>
        /// The wrapping of the camera retriever object.
        /// </summary>
        protected virtual void CheckCreateRsChannel(IEnumerable<Item> items, TParams streamParams, PlaybackParams playbackParams, IPlaybackController playbackController, LoginParams loginParams)
        {
            try
            {
                object channel = CreateRsChannel(streamParams, playbackParams, playbackController, loginParams, items);
                QueryInterfaces(channel);
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "BaseDataChannel.CheckCreateRSChannel");
            }
        }


        protected void QueryInterfaces(object channel)
        {
            _iRsVideo = channel as IRsStream<TData>;
            _iRsTranscodedVideo = channel as IRsTranscodedVideo;
            _iRsAdaptiveStreamingVideo = channel as IAdaptiveStreamingVideo;
            _iRsvControl = channel as IControl;
            _iRsvControlExt = channel as IRsControl;
            _iRsvSourceQuality = channel as IVideoSourceQuality;
            
            _iPlaybackSpeed = channel as IPlaybackSpeed;
            _iPlaybackSeek = channel as IPlaybackSeek;
            _iPlaybackController = channel as IPlaybackController;
            _iHasAuditLogContext = channel as IHasAuditLogContext;

            // Assumes the source implements IRsStream<TData>; otherwise this throws, and
            // CheckCreateRsChannel logs the exception.
            _iRsVideo.OnData = OnStreamData;
            _iRsVideo.OnEvent = OnEventData;
            _iRsVideo.OnFail = OnDataFail;
        }

        protected abstract object CreateRsChannel(TParams streamParams, PlaybackParams playbackParams, IPlaybackController playbackController, LoginParams loginParam, IEnumerable<Item> items);

        /// <summary>
        /// The changing of item parameters requires care since the corresponding camera feed object must be updated
        /// </summary>
        protected virtual void OnStreamParamsChange(TParams oldParams, TParams newParams)
        {
            var forceSeekPaused = false;
            if (_iRsTranscodedVideo != null)
            {
                _iRsTranscodedVideo.BeginParamsChange();
                // Quality is applied only when the new params carry the Quality mask and that
                // field differs from the current one.
                if (newParams.CheckForMask(StreamParamsHelper.StreamParamMask.ComprLvl)
                    && oldParams.CompareTo(newParams, (uint)StreamParamsHelper.StreamParamMask.ComprLvl) != 0)
                {
                    _iRsTranscodedVideo.SetQuality((int)newParams.CompressionLvl);
                    // After a quality change, a paused stream is seeked to its own current time so
                    // a frame is sent again at the new quality.
                    forceSeekPaused = true;
                }

                // EndParamsChange is not in a finally block, so an exception from SetQuality
                // leaves the begin/end pair unbalanced.
                _iRsTranscodedVideo.EndParamsChange();
            }
            if (forceSeekPaused)
            {
                SeekToCurrentTimeIfPaused();
            }
        }

        protected void SeekToCurrentTimeIfPaused()
        {
            if (_iPlaybackSpeed != null && _iPlaybackSeek != null && _iPlaybackController != null)
            {
                // Paused means a speed within 0.001 of zero. A current time at or before the 1970
                // epoch counts as no position, so no seek is done.
                if (VideoOS.Mobile.Portable.Utilities.Math.Compare(0.0, _iPlaybackSpeed.PlaybackSpeed, 0.001) == 0 && _iPlaybackSeek.CurrentTime > TimeConverter.Dt1970)
                {
                    _iPlaybackSeek.CurrentTime = _iPlaybackController.GetPlaybackTime();
                }
            }
        }

        /// <summary>
        /// Applies the changed playback parameters (speed and seek) to the playback source
        /// </summary>
        private void OnPlaybackParamsChange(PlaybackParams newParams)
        {
            if (_iPlaybackSpeed != null && newParams.CheckForMask(PlaybackParamsHelper.ParamMask.Speed))
            {
                _iPlaybackSpeed.PlaybackSpeed = newParams.Speed;
            }
            if (_iPlaybackSeek != null && newParams.CheckForMask(PlaybackParamsHelper.ParamMask.SeekType))
            {
                // A Blocking flag in the request overrides the channel default for this seek only.
                bool curBlocking = _blockingCalls;
                if (newParams.CheckForMask(PlaybackParamsHelper.ParamMask.Blocking))
                    curBlocking = newParams.Blocking;
                // When blocking, queued frames are cleared at once, before the seek starts, so old
                // frames are not sent after the new position.
                CompletionWaiter waiter = new CompletionWaiter(curBlocking, () =>
                {
                    TransportChannelStreamOutWrapper.ClearFramesQueue();
                });

                Log.Instance.LogInformation("BaseDataChannel.OnPlaybackParamsChange, SeekType: {SeekType}", newParams.SeekType);
                switch (newParams.SeekType)
                {
                    case PlaybackParamsHelper.SeekType.FrameNext:
                    case PlaybackParamsHelper.SeekType.FramePrevious:
                    case PlaybackParamsHelper.SeekType.SeekNextKey:
                    case PlaybackParamsHelper.SeekType.SeekPreviousKey:
                    case PlaybackParamsHelper.SeekType.SeekNextMotion:
                    case PlaybackParamsHelper.SeekType.SeekPreviousMotion:
                        _iPlaybackSeek.DatabaseMove(newParams.SeekType, waiter.OnDone);
                        break;
                    case PlaybackParamsHelper.SeekType.Time:
                    case PlaybackParamsHelper.SeekType.SeekByTimeRel:
                    case PlaybackParamsHelper.SeekType.SeekByTimeSync:
                    case PlaybackParamsHelper.SeekType.SeekByTimeKey:
                    case PlaybackParamsHelper.SeekType.SeekByTimeMotion:
                        // Time-based seeks without the Time mask do nothing; the waiter then
                        // returns at once if inactive, or waits out the full timeout if active.
                        if (newParams.CheckForMask(PlaybackParamsHelper.ParamMask.Time))
                        {
                            _iPlaybackSeek.GoToTime(newParams.Time, newParams.SeekType, waiter.OnDone);
                        }
                        break;
                };
                // A non-blocking waiter is never active, so this returns immediately; otherwise it
                // waits up to 30 seconds for the source's completion callback.
                waiter.WaitForCompletion(new TimeSpan(0, 0, 30));
            }
        }

        #endregion

        /// <summary>
        /// Perform channel initial start process
        /// </summary>
        public void Start()
        {
            try
            {
                TransportChannelStreamOutWrapper.Start();
                _channelParams = TransportChannelStreamOutWrapper.ChannelParams;

                // Only sources that implement IRsControl need the extra init before Start.
                if (_iRsvControlExt != null)    // InitRSChannel
                {
                    _iRsvControlExt.InitRsChannel();
                }

                _iRsvControl.Start();           // Start
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "BaseDataChannel.Start()");
                // Stops the wrapper and source that may have started before rethrowing, so a
                // failed start leaves nothing running.
                Stop();
                throw;
            }
        }

        /// <summary>
        /// Stops the data retrieval thread
        /// </summary>
        public void Stop()
        {
            try
            {
                // The wrapper is stopped both before and after the source shuts down, so frames
                // the source delivers while stopping are not forwarded.
                TransportChannelStreamOutWrapper.Stop();
                _iRsvControl?.Stop();
                //releases camera object from the Media.dll layer.
                _iRsvControlExt?.CloseRsChannel();
                TransportChannelStreamOutWrapper.Stop();
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "BaseDataChannel.Stop()");
            }
        }

        /// <summary>
        /// Checks how out of date the packet that the transport channel has to send is. .
        /// </summary>
        /// <param name="timeout">The timeout to check the data condition against.</param>
        /// <returns></returns>
        public bool HasExpired(TimeSpan timeout)
        {
            return TransportChannelStreamOutWrapper.HasExpired(timeout);
        }

        public ConnectionQuality GetConnectionQuality(ConnectionQualityType type)
        {
            ConnectionQuality quality = new ConnectionQuality();
            try
            {
                switch (type)
                {
                    case ConnectionQualityType.Input:
                        // Throws when the source lacks IVideoSourceQuality; the catch below
                        // returns a default ConnectionQuality instead.
                        quality = _iRsvSourceQuality.GetInputConnectionQuality();
                        break;

                    case ConnectionQualityType.Output:
                        quality = TransportChannelStreamOutWrapper.ConnectionQuality;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Instance.LogError(ex, "VideoChannelOut.GetConnectionQuality");
            }

            return quality;
        }

        #region IDisposable Members

        /// <summary>Destructor</summary>
        ~BaseDataChannel()
        {
            // Passes true, so the finalizer also calls Stop and disposes the members.
            Dispose(true);
        }

        /// <summary>Dispose instance objects</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed = false;
        private bool _disposing = false;

        /// <summary>
        /// Dispose instance objects
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Set before the check, so CameraRetrieverOnClosed stays suppressed from the first
            // Dispose call onward, including repeat calls.
            _disposing = true;
            if (!_disposed)
            {
                if (disposing)
                {
                    // Stop must come before the members are disposed because it calls into the
                    // source and wrapper.
                    Stop();

                    Disposing.DisposeMember(ref _iRsVideo);
                    Disposing.DisposeMember(ref _iRsTranscodedVideo);
                    Disposing.DisposeMember(ref _iRsvControl);
                    Disposing.DisposeMember(ref _iRsvControlExt);
                    Disposing.DisposeMember(ref _iRsvSourceQuality);
                    
                    Disposing.DisposeMember(ref _iPlaybackSpeed);
                    Disposing.DisposeMember(ref _iPlaybackSeek);
                    // The wrapper is disposed last, after the source that feeds it.
                    Disposing.DisposeMember(ref TransportChannelStreamOutWrapper);
                }

                _disposed = true;
            }
        }

        #endregion IDisposable Members
    }


    /// <summary>
    /// This class hold the base stream params.
    /// It is uses be a user in order to Create a transport channel object
    /// </summary>
    public class ChannelParams
    {
        #region Public data Members
        public Guid StreamId;
        public Guid ClientId;
        public ChannelTypes ChannelType;
        /// <summary>The address the channel's own listener is reached at (TCP and HTTP transports).</summary>
        public Configuration.AddressConfig HostAddress = new Configuration.AddressConfig();
        public StreamParamsHelper.MethodType MethodType;
        public StreamParamsHelper.ByteOrder ByteOrder;
        public StreamParamsHelper.StreamHeaders StreamHeaders;
        public bool TcpKeepAlive;

        public bool CloseConnectionOnError;
        #endregion Public data Members

        #region Constructors
        /// <summary>
        /// Class Constructor
        /// </summary>
        public ChannelParams()
        {
            TcpKeepAlive = false;
            CloseConnectionOnError = false;
        }

        #endregion Constructors

        #region Public Functions

        /// <summary>
        /// Used by clients of this class to prepare an init command out of this object
        /// </summary>
        /// <param name="tCommand">commands sent back to controlled</param>
        /// <returns>The channel params.</returns>
        public ChannelParams ExportToCommand(Command tCommand)
        {
            Dictionary<string, string> rstParamTable = tCommand.GetDictionary(Command.ParamsType.InitParams);

            rstParamTable["VideoId"] = StreamId.ToString();
            // VideoId and StreamId are both sent with the same Guid value.
            rstParamTable["StreamId"] = StreamId.ToString();
            rstParamTable["ByteOrder"] = ByteOrder.GetDescription();
            return this;
        }

        /// <summary>
        /// The initiliazation from an input response class
        /// </summary>
        /// <param name="streamParams">parameters received from client</param>
        public void InitiliazeFromStreamParams(StreamParams streamParams)
        {
            MethodType = streamParams.MethodType;
            ByteOrder = streamParams.ByteOrder;
            // Keep-alive is always reset to false, whatever the stream params hold.
            TcpKeepAlive = false;
            StreamHeaders = streamParams.StreamHeaders;

            CloseConnectionOnError = streamParams.CloseConnectionOnError;
        }

        /// <summary>
        /// The initiliazation from an input response class
        /// </summary>
        /// <param name="iInputResponse">reference to IResponse</param>
        public void InitiliazeFromInputResponse(Mobile.MetaChannel.IInputResponse iInputResponse)
        {
            ChannelType = iInputResponse.ChannelType;
        }

        #endregion Public Functions
    }

    /// <summary>
    /// This class hold the audio channel params.
    /// It is uses be a user in order to Create a transport channel object
    /// </summary>
    public class AudioChannelParams : ChannelParams
    {
        public StreamParamsHelper.AudioEncoding AudioEncoding;
        #region Public Functions
        /// <summary>
        /// The initiliazation from an AudioParams class
        /// </summary>
        /// <param name="audioParams"></param>
        public void InitiliazeFromAudioParams(AudioParams audioParams)
        {
            InitiliazeFromStreamParams(audioParams as StreamParams);
            AudioEncoding = audioParams.AudioEncoding;
        }
        #endregion Public Functions
    }
    /// <summary>
    /// This class hold the video channel params.
    /// It is uses be a user in order to Create a transport channel object
    /// </summary>
    public class VideoChannelParams : ChannelParams
    {
        public StreamParamsHelper.StreamType VideoStreamType { get; private set; }

        #region Public Functions
        /// <summary>
        /// The initiliazation from an VideoParams class.
        /// </summary>
        public void InitiliazeFromVideoParams(VideoParams videoParams)
        {
            InitiliazeFromStreamParams(videoParams as StreamParams);
            VideoStreamType = videoParams.StreamType;
        }
        #endregion Public Functions
    }

    internal class ClientRequests
    {
        public StreamParamsHelper.ByteOrder ByteOrder;
        public bool PrevNextSyncTime;
        public bool MotionAndSequenceId;
        public bool Signatures;

        public bool Size { get; set; }

        public ClientRequests()
        {
            ByteOrder = StreamParamsHelper.ByteOrder.LittleEndian;
            PrevNextSyncTime = false;
            MotionAndSequenceId = false;
            Signatures = false;
            Size = false;
        }

        public ClientRequests(ClientRequests other)
        {
            ByteOrder = other.ByteOrder;
            PrevNextSyncTime = other.PrevNextSyncTime;
            MotionAndSequenceId = other.MotionAndSequenceId;
            Signatures = other.Signatures;
            Size = other.Size;
        }

        public void Initialize(VideoParams videoParams)
        {
            ByteOrder = videoParams.ByteOrder;
            PrevNextSyncTime = videoParams.RequestPrevNextSyncTime;
            MotionAndSequenceId = videoParams.RequestMotionAndSequenceId;
            Signatures = videoParams.RequestSignatures;
            Size = videoParams.RequestSize;
        }
    }
}
