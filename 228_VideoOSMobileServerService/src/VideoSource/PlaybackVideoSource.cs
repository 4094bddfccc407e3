/*
 * Plays recorded video by running seek commands through an IVideoWrapper and passing the resulting
 * frames to OnData, and turns raw live frames into the same VideoData form. PlaybackVideoSourceExt
 * runs its initial seek synchronously in Init, then starts a fetch thread that drains a locked
 * FIFO of later commands one at a time; each command's result goes through an optional
 * per-seek-type corrector, then to ShowVideoData, and finally to the command's OnDone callback.
 * PlaybackVideoSourceBase adds a typed source, pausing through Speed, and forwarding of playback
 * status changes to OnEvent. RawSegmentedVideoWrapper wraps a RawVideoWrapper and reshapes each
 * result through a PlaybackVirtualCamera.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Live;
using VSItem = VideoOS.Platform.Item;
using VideoOS.Mobile.Server.Service.VideoSegmentation.Playback;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// Callers on any thread only enqueue commands; the single fetch thread dequeues and executes
    /// them, so results, OnData and OnDone calls arrive on that thread, except for the initial
    /// command, which runs on the thread that calls Init.
    /// </summary>
    internal class PlaybackVideoSourceExt : IRsVideo, VideoOS.Mobile.Portable.Interfaces.IControl, IVideoSourceQuality, IPlaybackSeek
    {
        /// <summary>
        /// Supplies the platform VideoSource and every seek method; IsConnected and Init test its
        /// VideoSource for null.
        /// </summary>
        private readonly IVideoWrapper _iVideoWrapper;

        /// <summary>
        /// Shared between callers and the fetch thread, so every access locks on the queue object
        /// itself.
        /// </summary>
        private readonly Queue<PlaybackCommand> _pendingCommands;

        /// <summary>
        /// Not queued: Init runs it directly, so it is always the first command executed.
        /// </summary>
        private readonly PlaybackCommand _initialCommand;

        /// <summary>
        /// Changed only by ShowVideoData and stays DateTime.MinValue until a non-empty result is
        /// shown.
        /// </summary>
        private DateTime _currentShownTime = DateTime.MinValue;

        public EventHandler VideoFrameReceived;
        public EventHandler SessionStatusChanged;
        /// <summary>
        /// Raised by ShowVideoData right after _currentShownTime changes, with empty EventArgs.
        /// </summary>
        public EventHandler CurrentTimeChanged;

        public bool IsConnected
        {
            get { return _iVideoWrapper.VideoSource != null; }
        }

        /// <summary>
        /// Setting this does not change the value read back: it queues a Nearest seek, and the
        /// getter reflects the new time only after the fetch thread has shown a frame.
        /// </summary>
        public virtual DateTime CurrentTime
        {
            get { return _currentShownTime; }
            set { GoToTime(value); }
        }

        protected void EnqueuePlaybackCommand(PlaybackCommand command)
        {
            lock (_pendingCommands)
            {
                _pendingCommands.Enqueue(command);
            }
        }

        /// <summary>
        /// Returns at once; onCompleted is called later on the fetch thread with OK or GeneralError
        /// once the command has run.
        /// </summary>
        public virtual void GoToTime(DateTime time, PlaybackParamsHelper.SeekType type = PlaybackParamsHelper.SeekType.Nearest, Action<ErrorCodes> onCompleted = null)
        {
            EnqueuePlaybackCommand(new PlaybackCommand { Command = type, Time = time, OnDone = onCompleted });
        }

        protected IVideoWrapper VideoWrapper
        {
            get
            {
                return _iVideoWrapper;
            }
        }

        /// <summary>
        /// A corrector receives the raw result of a seek, possibly null when the seek failed or
        /// threw, and returns the result to use instead.
        /// </summary>
        public delegate IEnumerable<VideoData> CorrectCommandResult(IEnumerable<VideoData> datas);

        /// <summary>
        /// Indexed by (int)SeekType; the array has one slot per SeekType name, and a null slot
        /// leaves results unchanged.
        /// </summary>
        public CorrectCommandResult[] CommandResultCorrectors =
            new CorrectCommandResult[Enum.GetNames(typeof(PlaybackParamsHelper.SeekType)).Length];

        /// <summary>
        /// Only stores state; nothing touches the wrapper or starts a thread until Init.
        /// </summary>
        public PlaybackVideoSourceExt(IVideoWrapper videoWrapper, DateTime startTime, PlaybackParamsHelper.SeekType seekType = PlaybackParamsHelper.SeekType.Nearest)
        {
            _iVideoWrapper = videoWrapper;
            _pendingCommands = new Queue<PlaybackCommand>();

            // command that will be done first when Init is called
            _initialCommand = new PlaybackCommand
                                  {
                                      Time = startTime,
                                      Command = seekType,
                                  };
        }

        /// <summary>
        /// Initializes the playback source, executes the initial command and starts the fetch thread
        /// </summary>
        public virtual void Init()
        {
            // With no VideoSource, Init does nothing: no initial command, no thread, and
            // InitialCommandExecuted stays false.
            if (_iVideoWrapper.VideoSource != null)
            {
                _iVideoWrapper.VideoSource.Init();

                // Runs on the caller's thread before the fetch thread exists, so OnData,
                // CurrentTimeChanged and OnDone must be set before Init; the flag is set whether
                // or not the seek returned data.
                ProcessCommand(_initialCommand);
                InitialCommandExecuted = true;

                // Clearing _stop first lets a source closed earlier be initialized again; each
                // Init call starts a new thread.
                _stop = false;
                _fetchThread = new Thread(VideoFetchThread) { Name = "PlaybackVideoSourceExt.VideoFetchThread" };
                _fetchThread.Start();
            }
        }

        #region IVideoSource implementation

        public virtual OnVideoData OnData { get; set; }
        public virtual OnEventData OnEvent { get; set; }
        public virtual OnFailCallback OnFail { get; set; }
        /// <summary>
        /// This class never pauses: the getter always returns false and the setter ignores the
        /// value.
        /// </summary>
        public virtual bool IsPaused { get { return false; } set { } }
        #endregion

        public virtual void Start()
        {
            Init();
        }

        public virtual void Stop()
        {
            Close();
        }

        private bool _stop;
        private Thread _fetchThread;

        public virtual void Close()
        {
            InternalClose();
        }

        /// <summary>
        /// Only requests the fetch loop to end and does not wait for it; the loop exits after its
        /// current iteration, which is at most one command plus a 1 ms sleep or a 10 ms idle sleep,
        /// and commands still queued are not run.
        /// </summary>
        void InternalClose()
        {
            _stop = true;
            if (_iVideoWrapper.VideoSource != null)
                _iVideoWrapper.VideoSource.Close();
        }

        public bool IsRunning { get { return !_stop; } }

        /// <summary>
        /// The command that Init runs first (the start time and seek type) has been carried out.
        /// </summary>
        public bool InitialCommandExecuted { get; private set; }

        /// <summary>
        /// Accepts only the seek types that need no time; any other type throws
        /// InvalidEnumArgumentException before anything is queued.
        /// </summary>
        protected void DatabaseMove(PlaybackCommand command)
        {
            switch (command.Command)
            {
                case PlaybackParamsHelper.SeekType.DatabaseStart:
                case PlaybackParamsHelper.SeekType.DatabaseEnd:
                case PlaybackParamsHelper.SeekType.SequencePrevious:
                case PlaybackParamsHelper.SeekType.SequenceNext:
                case PlaybackParamsHelper.SeekType.FramePrevious:
                case PlaybackParamsHelper.SeekType.FrameNext:
                    EnqueuePlaybackCommand(command);
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Method used when moving the playback to any state (firstFrame, LastFrame, Previous Sequence, Next Sequence, Previous images and So on)
        /// </summary>
        /// <param name="type">Name of the wanted state</param>
        public virtual void DatabaseMove(PlaybackParamsHelper.SeekType type, Action<ErrorCodes> onCompleted = null)
        {
            // Time keeps its default value, which is fine because ExecuteCommand ignores it for
            // every accepted seek type.
            DatabaseMove(new PlaybackCommand { Command = type, OnDone = onCompleted });
        }

        /// <summary>
        /// An exception from the wrapper is logged and swallowed, leaving the result null, which
        /// ProcessCommand treats as failure; a seek type not listed in the switch also yields null.
        /// </summary>
        protected virtual IEnumerable<VideoData> ExecuteCommand(PlaybackCommand command)
        {
            IEnumerable<VideoData> videoDatas = null;
            try
            {
                DateTime t;
                switch (command.Command)
                {
                    case PlaybackParamsHelper.SeekType.DatabaseStart:
                        videoDatas = _iVideoWrapper.GetBegin();
                        break;
                    case PlaybackParamsHelper.SeekType.DatabaseEnd:
                        videoDatas = _iVideoWrapper.GetEnd();
                        break;
                    case PlaybackParamsHelper.SeekType.SequencePrevious:
                        videoDatas = _iVideoWrapper.GetPreviousSequence();
                        break;
                    case PlaybackParamsHelper.SeekType.SequenceNext:
                        videoDatas = _iVideoWrapper.GetNextSequence();
                        break;
                    case PlaybackParamsHelper.SeekType.FramePrevious:
                        videoDatas = _iVideoWrapper.GetPrevious();
                        break;
                    case PlaybackParamsHelper.SeekType.FrameNext:
                        videoDatas = _iVideoWrapper.GetNext();
                        break;
                    case PlaybackParamsHelper.SeekType.Nearest:
                        // Only the ticks are kept and the kind is set to UTC without conversion,
                        // so a local 10:00 is looked up as 10:00 UTC; callers must already pass
                        // UTC times.
                        t = new DateTime(command.Time.Ticks, DateTimeKind.Utc);
                        videoDatas = _iVideoWrapper.GetNearest(t);
                        break;
                    case PlaybackParamsHelper.SeekType.TimeOrBefore:
                        t = new DateTime(command.Time.Ticks, DateTimeKind.Utc);
                        videoDatas = _iVideoWrapper.GetAtOrBefore(t);
                        break;
                    case PlaybackParamsHelper.SeekType.Time:
                        t = new DateTime(command.Time.Ticks, DateTimeKind.Utc);
                        videoDatas = _iVideoWrapper.Get(t);
                        break;
                    case PlaybackParamsHelper.SeekType.TimeBefore:
                        t = new DateTime(command.Time.Ticks, DateTimeKind.Utc);
                        videoDatas = _iVideoWrapper.GetPrevious(t);
                        break;
                    case PlaybackParamsHelper.SeekType.TimeAfter:
                        t = new DateTime(command.Time.Ticks, DateTimeKind.Utc);
                        videoDatas = _iVideoWrapper.GetNext(t);
                        break;
                }
            }
            catch (Exception e)
            {
                Windows.Log.Log.Error("PlaybackVideoSourceExt.ExecuteCommand", e.Message);
            }
            // The corrector also runs when the seek threw or returned null, so it must accept a
            // null input.
            if (CommandResultCorrectors[(int)command.Command] != null)
                videoDatas = CommandResultCorrectors[(int)command.Command](videoDatas);

            return videoDatas;
        }

        /// <summary>
        /// Any non-null result counts as success, including an empty one: OnDone then gets OK even
        /// though ShowVideoData shows nothing and the current time stays the same.
        /// </summary>
        private IEnumerable<VideoData> ProcessCommand(PlaybackCommand command)
        {
            var datas = ExecuteCommand(command);
            if (datas != null)
            {
                ShowVideoData(datas);
                OnSuccesssfullCommand(command);
            }
            else
            {
                OnFailedCommand(command);
            }

            if (command.OnDone != null)
                command.OnDone(datas != null ? ErrorCodes.OK : ErrorCodes.GeneralError);

            return datas;
        }

        /// <summary>
        /// While commands are queued, the loop handles one per pass with a 1 ms pause and skips
        /// OnWorkerThread; OnWorkerThread and the 10 ms sleep run only when the queue is empty or
        /// processing threw.
        /// </summary>
        private void VideoFetchThread()
        {
            while (!_stop)
            {
                try
                {
                    PlaybackCommand command = null;
                    lock (_pendingCommands)
                    {
                        if (_pendingCommands.Count > 0)
                            command = _pendingCommands.Dequeue();
                    }
                    if (command != null)
                    {
                        ProcessCommand(command);
                        Thread.Sleep(1);
                        continue;
                    }
                }
                catch (Exception e)
                {
                    // A failing command is logged here and not retried; its OnDone is not called
                    // if the exception came from ShowVideoData or a hook.
                    EnvironmentManager.Instance.Log(true, "VideoFetchThread:PendingCommandHandler", e.Message);
                }

                OnWorkerThread();
                Thread.Sleep(10);
            }

            // Cleared as the thread ends so the field refers to a thread only while it runs.
            _fetchThread = null;
            Windows.Log.Log.Info("PlaybackVideoSourceExt.VideoFetchThread", "Exitted");
        }

        /// <summary>
        /// Called regularly from worker thread
        /// </summary>
        protected virtual void OnWorkerThread()
        {
        }

        /// <summary>
        /// Renders the video and notifies any registered callbacks
        /// </summary>
        /// <param name="videoDatas">Video data</param>
        protected virtual void ShowVideoData(IEnumerable<VideoData> videoDatas)
        {
            if (videoDatas != null)
            {
                if (videoDatas.Any())
                {
                    if (OnData != null)
                        OnData(videoDatas);

                    // The shown time is the begin time of the first element, so a result holding
                    // several frames moves the time to its earliest-listed frame.
                    _currentShownTime = videoDatas.First().BeginTimeUtc;
                    if (CurrentTimeChanged != null)
                        CurrentTimeChanged(this, new EventArgs());
                }
            }
        }

        #region IVideoSourceQuality implementation

        /// <summary>
        /// Hooks called by ProcessCommand after a non-null or a null result, before OnDone; the
        /// base versions do nothing.
        /// </summary>
        protected virtual void OnSuccesssfullCommand(PlaybackCommand command)
        {
        }

        protected virtual void OnFailedCommand(PlaybackCommand command)
        {
        }

        /// <summary>
        /// No meter is kept for playback: each call returns a new default ConnectionQuality.
        /// </summary>
        public VideoOS.Mobile.Portable.MetaChannel.CommEntries.ConnectionQuality GetInputConnectionQuality()
        {
            return new VideoOS.Mobile.Portable.MetaChannel.CommEntries.ConnectionQuality();
        }
        #endregion
    }


    /// <summary>
    /// T narrows the wrapper's VideoSource to the platform source type a derived playback class
    /// drives directly.
    /// </summary>
    internal class PlaybackVideoSourceBase<T> : PlaybackVideoSourceExt
        where T : VideoOS.Platform.Data.VideoSource
    {
        private readonly T _playbackVideoSource;

        protected T PlaybackVideoSource
        {
            get { return _playbackVideoSource; }
        }

        protected readonly PlaybackStatus _playbackStatus;

        /// <summary>
        /// Plays the wrapper's video source; a change of the playback status goes out as the
        /// source's event.
        /// </summary>
        public PlaybackVideoSourceBase(IVideoWrapper videoWrapper, DateTime startTime, PlaybackParamsHelper.SeekType seekType)
            : base(videoWrapper, startTime, seekType)
        {
            // The as cast yields null instead of throwing when the wrapper's source is not a T, so
            // PlaybackVideoSource can be null.
            _playbackVideoSource = videoWrapper.VideoSource as T;
            _playbackStatus = new PlaybackStatus();
            // Every status change raised by _playbackStatus reaches OnPlaybackEvent and from there
            // OnEvent.
            _playbackStatus.OnStatusChange += OnPlaybackEvent;
        }

        /// <summary>
        /// Throws in this class, and IsPaused reads and writes it, so a derived class must override
        /// Speed before IsPaused can be used.
        /// </summary>
        public virtual double Speed
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Speed saved when pausing, restored when IsPaused is set to false.
        /// </summary>
        private double _prevSpeed;

        public override bool IsPaused
        {
            get
            {
                // Paused means the speed is zero within a tolerance of 0.001 rather than exactly
                // zero.
                return 0 == VideoOS.Mobile.Portable.Utilities.Math.Compare(0d, Speed, 0.001);
            }
            set
            {
                if (value)
                {
                    _prevSpeed = Speed;
                    Speed = 0;
                }
                else
                {
                    Speed = _prevSpeed;
                }
            }
        }

        private void OnPlaybackEvent(object sender, EventArgs args)
        {
            // Only PlaybackStatusEventArgs are forwarded, and OnEvent receives the original args
            // object unchanged.
            if (args is PlaybackStatusEventArgs eventArgs)
            {
                if (OnEvent != null)
                {
                    OnEvent(args);
                }
            }
        }

        /// <summary>
        /// Unlike Init, an exception here does not propagate: it is logged and SeekFailed is set on
        /// _playbackStatus instead.
        /// </summary>
        protected void SafeInit()
        {
            try
            {
                Init();
            }
            catch (Exception e)
            {
                Windows.Log.Log.Error("PlaybackVideoSourceBase.SafeInit", e.Message);
                _playbackStatus.SetFlag(PlaybackFlags.SeekFailed, PlaybackFlags.All, true);
            }
        }
    }

    /// <summary>
    /// Raw VideoSource for Live
    /// </summary>
    internal class RawLiveVideoSource : LiveVideoSource
    {
        /// <summary>
        /// Assigned by CreateRsChannel, which the base constructor calls before this class's
        /// constructor body runs, so the body must not reset it.
        /// </summary>
        private RawLiveSource _rawLiveSource;

        internal RawLiveVideoSource(Item camera)
            : base(camera)
        {

        }

        /// <summary>
        /// Creates an instance of RawLiveSource and subscribe to events
        /// </summary>
        public override bool CreateRsChannel()
        {
            _rawLiveSource = new RawLiveSource(Camera);
            // Configured before the source is published through LiveSource, so the setting is in
            // place before InitRsChannel calls Init.
            _rawLiveSource.SingleFrameQueue = true;
            
            LiveSource = _rawLiveSource;
            
            return LiveSource != null;
        }
        
        /// <summary>
        /// Destroys the Rs channel
        /// </summary>
        /// <returns>True if the RS channel was destroyed successfully</returns>
        public override bool CloseRsChannel()
        {
            // The typed reference is dropped first; base.CloseRsChannel then stops streaming and
            // closes the shared LiveSource.
            _rawLiveSource = null;
            return base.CloseRsChannel();
        }
        
        /// <summary>
        /// Camera content event
        /// </summary>
        /// <param name="sender">LiveSource</param>
        /// <param name="e">Event args</param>
        protected override void LiveSourceContentEventHandler(object sender, EventArgs e)
        {
            //never log contents as that floods the log with data
            if (e is LiveContentRawEventArgs args)
            {
                // Each frame's byte count feeds QualityMeter, and its timestamp is the server
                // receive time, with begin and end equal, not a camera time.
                if (args.LiveContent != null)
                {
                    // ReSharper disable once PossibleNullReferenceException
                    QualityMeter.OnDataReceived((ulong) args.LiveContent.Content.Count(), true);
                    var t = DateTime.UtcNow;
                    // Disposer hands the content's Dispose to whoever consumes the frame, so the
                    // consumer decides when the raw buffer is released.
                    OnData?.Invoke(new[] {new VideoData
                    {
                        BeginTimeUtc = t,
                        EndTimeUtc = t,
                        Content = args.LiveContent.Content,
                        StreamType = VideoParamsHelper.StreamType.Video,
                        RawVideo = new RawVideoData
                        {
                            PrivacyMask = args.LiveContent.PrivacyMask
                        },
                        Disposer = args.LiveContent.Dispose,
                    }});
                }
                else
                {
                    // Content that is null and carries an exception becomes a synthetic
                    // connection-lost status; the flag is both changed and set, so the status
                    // handler calls OnFail. Null content without an exception is ignored.
                    if (args.Exception != null)
                    {
                        EnvironmentManager.Instance.Log(false, "LiveVideoSource:ContentEvent", args.Exception.Message);
                        LiveSourceContentExceptionEvent(this, args.Exception);
                    }
                }
            }
            else if (e is LiveContentEventArgs dotnetContentArgs && dotnetContentArgs.Exception != null)
            {
                // For other LiveContentEventArgs only the exception matters; their content is not
                // forwarded.
                EnvironmentManager.Instance.Log(false, "LiveVideoSource:ContentEvent", dotnetContentArgs.Exception.Message);
                LiveSourceContentExceptionEvent(this, dotnetContentArgs.Exception);
            }
        }
    }


    /// <summary>
    /// Raw VideoSource for Playback
    /// </summary>
    internal class RawSegmentedPlaybackVideoSource : PlaybackVideoSourceExt
    {
        /// <summary>
        /// The new wrapper starts without a PlaybackCamera, so every seek returns null and commands
        /// report GeneralError until PlaybackCamera is set.
        /// </summary>
        public RawSegmentedPlaybackVideoSource(Item item, DateTime startTime, PlaybackParamsHelper.SeekType seekType = PlaybackParamsHelper.SeekType.Nearest)
            : base(new RawSegmentedVideoWrapper(item), startTime, seekType) { }
    }

    /// <summary>
    /// Raw VideoSource for Playback: the recorded frames as stored
    /// </summary>
    internal class RawPlaybackVideoSourceExt : PlaybackVideoSourceExt
    {
        /// <summary>
        /// Frames are passed on as RawVideoWrapper returns them, with no segment reshaping.
        /// </summary>
        public RawPlaybackVideoSourceExt(Item item, DateTime startTime, PlaybackParamsHelper.SeekType seekType = PlaybackParamsHelper.SeekType.Nearest)
            : base(new RawVideoWrapper(item), startTime, seekType) { }
    }

    /// <summary>
    /// RawVideoWrapper
    /// </summary>
    internal class RawSegmentedVideoWrapper : IVideoWrapper
    {
        /// <summary>
        /// While this is null, every data method returns null.
        /// </summary>
        private PlaybackVirtualCamera _playbackCamera;
        private RawVideoWrapper _rawVideoWrapper;

        public PlaybackVirtualCamera PlaybackCamera { get => _playbackCamera; set => _playbackCamera = value; }
    
        /// <summary>
        /// Initialize the RawVideoWrapper
        /// </summary>
        public RawSegmentedVideoWrapper(Item item)
        {
            _rawVideoWrapper = new RawVideoWrapper(item);
        }

        /// <summary>
        /// Handed unchanged to CreatePlaybackSegment on each call and may be null.
        /// </summary>
        public PlaybackCommand OriginalPlaybackCommand { get; set; }

        /// <summary>
        /// Convert from RawVideoSourceDataList to VideoDataList
        /// </summary>
        /// <param name="dataList">Raw data</param>
        /// <returns>Converted data</returns>
        protected IEnumerable<VideoData> GetData(RawVideoSourceDataList dataList)
        {
            // Tested before conversion so no conversion work is done while no camera is set.
            if (_playbackCamera == null)
                return null;
            var videoDatas = _rawVideoWrapper.GetData(dataList);
            return GetPlaylistAsVideoData(videoDatas);
        }

        protected IEnumerable<VideoData> GetPlaylistAsVideoData(IEnumerable<VideoData> videoDatas)
        {
            if (_playbackCamera == null || videoDatas == null)
                return null;
            // The segment built in the out parameter is the result; the method's own return value
            // is not used.
            _playbackCamera.CreatePlaybackSegment(videoDatas, OriginalPlaybackCommand, out var playlistVideoDatas);
            return playlistVideoDatas;
        }

        public IEnumerable<VideoData> GetDataFromRaw(RawVideoSourceDataList dataList)
        {
            return GetData(dataList);
        }

        /// <summary>
        /// Forwarded so the playback source's IsConnected, Init and Close act on the inner
        /// wrapper's source.
        /// </summary>
        public VideoOS.Platform.Data.VideoSource VideoSource => _rawVideoWrapper.VideoSource;

        /// <summary>
        /// Each seek method follows one pattern: the inner wrapper does the lookup, and
        /// GetPlaylistAsVideoData turns its result into playlist frames or null.
        /// </summary>
        public IEnumerable<VideoData> Get(DateTime dateTime)
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.Get(dateTime));
        }

        public IEnumerable<VideoData> GetAtOrBefore(DateTime dateTime)
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.GetAtOrBefore(dateTime));
        }

        public IEnumerable<VideoData> GetNearest(DateTime dateTime)
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.GetNearest(dateTime));
        }

        public IEnumerable<VideoData> GetNext(DateTime dateTime)
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.GetNext(dateTime));
        }
    
        public IEnumerable<VideoData> GetPrevious(DateTime dateTime)
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.GetPrevious(dateTime));
        }
    
        public IEnumerable<VideoData> GetBegin()
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.GetBegin());
        }

        public IEnumerable<VideoData> GetEnd()
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.GetEnd());
        }

        public IEnumerable<VideoData> GetPrevious()
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.GetPrevious());
        }

        public IEnumerable<VideoData> GetNext()
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.GetNext());
        }

        public IEnumerable<VideoData> GetPreviousSequence()
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.GetPreviousSequence());
        }

        public IEnumerable<VideoData> GetNextSequence()
        {
            return GetPlaylistAsVideoData(_rawVideoWrapper.GetNextSequence());
        }
    }





}
