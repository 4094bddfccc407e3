/*
 * Streams raw video bytes to subscribers, either live or from recordings, and ModeHandler switches
 * between the two. Live samples arrive through RawLiveSource callbacks; their 32-byte header is
 * parsed and stripped before the samples are raised as events. Playback runs on a background
 * thread that Init starts. Playback-controller messages set the time to fetch and queue navigation
 * commands. The thread buffers groups of pictures from RawVideoSource, releases each frame once
 * the requested time reaches it, raises it and reports timing back as PlaybackDeviceInformation
 * messages. Close stops the thread and unregisters the receivers that Init registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform.Data;
using VideoOS.Platform.Data.Speaker;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// RawSource delivers raw bytes from a Live video source (camera or hardware from matrix) or stored from a camera.
    /// It can only handle video. No audio support is available.
    /// </summary>
    public class RawSource
    {
        #region Private fields

        /// <summary>
        /// Guards creating, closing and replacing _rawVideoSource, and every read of it through
        /// GetNext or the navigation calls. This keeps the fetch thread and a session switch on the
        /// caller's thread from using the source at the same moment.
        /// </summary>
        private readonly object _rawVideoSourceLock = new object();
        private readonly object _rawLiveSourceLock = new object();
        private Item _selectedItem = null;
        private Guid _streamId = Guid.Empty;
        private RawVideoSource _rawVideoSource = null;
        private RawLiveSource _rawLiveSource = null;
        /// <summary>
        /// Close and ClosePlaybackSession set this flag, and the fetch thread acts on it in
        /// HandleStopRequest by closing the playback source. Only OpenPlaybackSession clears it,
        /// under the same lock, after a new source is in place.
        /// </summary>
        private bool _stopPlayback = false;
        private object _playbackTimeHandler = null;
        private object _playbackCommandHandler = null;
        /// <summary>
        /// Holds a navigation command received from the playback controller until the fetch thread
        /// runs it; HandleNextCommand and StopPlayback reset it to None.
        /// </summary>
        private MyPlayCommand _nextCommand = MyPlayCommand.None;
        private bool _initialized = false;

        /// <summary>
        /// Loop condition of the fetch thread; once Close sets it, the thread leaves its loop,
        /// stops playback and clears _fetchThread.
        /// </summary>
        private bool _stop = false;
        /// <summary>
        /// The thread sets this to null as its last step, and Close(true) polls for that.
        /// </summary>
        private Thread _fetchThread = null;
        private PlaybackController _playbackController = null;
        private readonly object _fetchTimeLock = new object();
        /// <summary>
        /// Time the playback controller wants shown; DateTime.MinValue means nothing is requested,
        /// which keeps ReadyToPerformVideoRequest false.
        /// </summary>
        private DateTime _nextToFetchTime = DateTime.MinValue;
        /// <summary>
        /// Frames of the current group of pictures in time order; the head is released whenever the
        /// requested time has reached it.
        /// </summary>
        private readonly Queue<RawVideoSourceData> _groupOfPictures = new Queue<RawVideoSourceData>();
        private string _mode = "Stop";
        /// <summary>
        /// Time of the last frame raised; a request for this same time is not fetched again.
        /// </summary>
        private DateTime _currentShownTime = DateTime.MinValue;
        private bool _selected = true;
        /// <summary>
        /// Sender FQID passed with each PlaybackDeviceInformation message.
        /// </summary>
        private readonly FQID _fqid = new FQID(new ServerId("UI", "local", 0, Guid.Empty), Guid.Empty, Guid.Empty, FolderType.No, Kind.ViewItemInstance);

        /// <summary>
        /// Previous, current and next times of the last frame raised; used to recognise requests
        /// that fall inside that frame.
        /// </summary>
        private PlaybackTimeInformationData _currentTimeInformation;
        private bool _requestInProgress = false;
        /// <summary>
        /// True until the first fetch and again after PlayStop; the next fetch then clears the
        /// buffer and repositions the source with GoTo before reading.
        /// </summary>
        private bool _wasStopped = true;

        #endregion

        /// <summary>
        /// RawVideoSampleEventHandler is used for receiving video samples through NewRawVideoSampleEvent
        /// </summary>
        /// <param name="timeStamp">Sample time stamp in UTC</param>
        /// <param name="content">Raw bytes of sample</param>
        /// <param name="privacyMask">Privacy mask of the sample; null where none came with it</param>
        public delegate void RawVideoSampleEventHandler(DateTime timeStamp, byte[] content, string privacyMask);

        /// <summary>
        /// NewRawVideoSampleEvent is fired when there is a new video sample available.
        /// </summary>
        public event RawVideoSampleEventHandler NewRawVideoSampleEvent;

        /// <summary>
        /// NewRawVideoHeaderSampleEvent is fired with each live sample as received, its 32-byte header
        /// (length, codec, time stamp) still in front.
        /// </summary>
        public event RawVideoSampleEventHandler NewRawVideoHeaderSampleEvent;

        /// <summary>
        /// ErrorOccuredEventHandler is used for receiving the message of an error while fetching samples.
        /// </summary>
        public delegate void ErrorOccuredEventHandler(string message);

        /// <summary>
        /// ErrorOccuredEvent is fired when fetching a sample fails.
        /// </summary>
        public event ErrorOccuredEventHandler ErrorOccuredEvent;

        /// <summary>
        /// Raises a payload without any privacy mask; both the live path and the playback path end
        /// here.
        /// </summary>
        private void FireNewRawVideoSampleEvent(DateTime timeStamp, byte[] content)
        {
            if (NewRawVideoSampleEvent != null)
                NewRawVideoSampleEvent(timeStamp, content, null);
        }

        /// <summary>
        /// RawLiveStatusEventHandler is used for receiving Live error information happening behind the scene.
        /// For example in case of communication interruption.
        /// Not all errors are available through this, such as server error. 
        /// </summary>
        public delegate void RawLiveStatusEventHandler(object sender, EventArgs eventArgs);

        /// <summary>
        /// LiveStatusEvent is fired when there a new error happening behind the scene.
        /// </summary>
        public RawLiveStatusEventHandler LiveStatusEvent = null;

        /// <summary>
        /// Connects to video source and get ready to start.
        /// </summary>
        public void Init()
        {
            // Init may run once per Close; a second call throws instead of starting a second
            // thread.
            if (_initialized)
                throw new DRARIVELException("Already initialized");

            // The receivers filter on PlaybackFQID as it is at this moment, so PlaybackFQID must
            // be assigned before Init to follow a specific playback controller.
            SetUpApplicationEventListeners();

            _stop = false;
            _stopPlayback = false;
            _fetchThread = new Thread(VideoSourceFetchThread);
            // A background thread does not keep the process alive if Close is never called.
            _fetchThread.IsBackground = true;
            _fetchThread.Name = "RawSource.VideoSourceFetchThread";
            _fetchThread.Start();

            _initialized = true;
        }

        /// <summary>
        /// Close 
        /// </summary>
        public void Close(bool wait = false)
        {
            // Both flags are set before the initialized check, so they hold even when Close runs
            // on an instance that was never initialized.
            _stop = true;
            _stopPlayback = true;

            if (!_initialized)
                return;

            // The live source is unsubscribed and closed right away. Playback is only flagged
            // here, and the fetch thread closes it on its way out.
            CloseLiveSession();
            ClosePlaybackSession();
            if (_playbackController != null)
            {
                _playbackController.Close();
            }

            RemoveApplicationEventListeners();

            if (wait)
            {
                // Waits at most 100 × 50 ms = 5 seconds for the fetch thread to clear
                // _fetchThread; after that Close returns regardless.
                for (int cnt = 100; cnt > 0; cnt--)
                {
                    if (_fetchThread == null)
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }
            }
            _initialized = false;
        }

        /// <summary>
        /// Indicating whether we are started and operative
        /// </summary>
        public bool IsInitialized
        {
            get { return _initialized; }
        }

        /// <summary>
        /// Property which should be set to select the Item
        /// 
        /// Live video can only be fetched from Camera and HardwareDevice types
        /// Stored video can only be fetched from CameraFQID types
        /// </summary>
        public Item Item
        {
            get { return _selectedItem; }
            // The value is stored as given. OpenLiveSession and OpenPlaybackSession replace it
            // with the configuration's own Item for the same FQID, so after a start the getter
            // returns that looked-up object.
            set { _selectedItem = value; }
        }

        /// <summary>
        /// Specify stream id if available and needed
        /// </summary>
        public Guid StreamId
        {
            get { return _streamId; }
            // The value reaches the live source only when OpenLiveSession copies it, so a change
            // takes effect at the next LiveStart.
            set
            {
                if (_streamId != value)
                {
                    _streamId = value;
                }
            }
        }

        /// <summary>
        /// Property which is used for indicate if this source is selected or not for message processing
        /// </summary>
        public bool Selected
        {
            // When false, SendRawVideoSource still advances _currentShownTime but withholds its
            // messages and sample events, and navigation commands stay pending in _nextCommand.
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>
        /// Navigation requests set by PlaybackCommandHandler; None means no command is pending.
        /// </summary>
        private enum MyPlayCommand{ None, Start, End, NextSequence, PrevSequence, NextFrame, PrevFrame};

        /// <summary>
        /// PlaybackFQID is used for getting the FQID for the playback controller from the clientControl.Instance.GetPlaybackController(fqid) if not null.
        /// Only assign this for the raw video source that's required to play along with the playback controller.
        /// </summary>
        public FQID PlaybackFQID
        {
            get
            {
                if(_playbackController != null)
                {
                    return _playbackController.FQID;
                }
                else{
                    return null;
                }
            }
            set
            {
                // Null detaches from any controller, so playback speed falls back to 1 and
                // PlaybackFQID returns null as the message destination.
                if(value == null)
                {
                    _playbackController = null;
                    return;
                }
                // The controller is resolved through ClientControl; its PlaybackSpeed scales the
                // wait computed between frames.
                _playbackController = ClientControl.Instance.GetPlaybackController(value);
            }
        }

        /// <summary>
        /// Start playback
        /// </summary>
        public void PlaybackStart()
        {
            ModeHandler(Mode.ClientPlayback);
        }

        /// <summary>
        /// Start live video
        /// </summary>
        public void LiveStart()
        {
            ModeHandler(Mode.ClientLive);
        }

        /// <summary>
        /// Stop live video and switch to playback
        /// </summary>
        public void LiveStop()
        {
            // Behaves exactly like PlaybackStart: it closes the live session and opens a new
            // playback session.
            ModeHandler(Mode.ClientPlayback);
        }

        private void SetUpApplicationEventListeners()
        {
            // Time indications only update _nextToFetchTime; the fetch thread does the actual
            // work.
            _playbackTimeHandler = EnvironmentManager.Instance.RegisterReceiver(
                new MessageReceiver(PlaybackTimeChangedHandler),
                new PlaybackControllerFilter("SmartClient.PlaybackCurrentTimeIndication", PlaybackFQID));

            _playbackCommandHandler = EnvironmentManager.Instance.RegisterReceiver(
                new MessageReceiver(PlaybackCommandHandler),
                new PlaybackControllerFilter("SmartClient.PlaybackIndication", PlaybackFQID));
        }

        private void RemoveApplicationEventListeners()
        {
            // The null checks and resets let this run twice without unregistering anything a
            // second time.
            if (_playbackTimeHandler != null)
                EnvironmentManager.Instance.UnRegisterReceiver(_playbackTimeHandler);
            _playbackTimeHandler = null;

            if (_playbackCommandHandler != null)
                EnvironmentManager.Instance.UnRegisterReceiver(_playbackCommandHandler);
            _playbackCommandHandler = null;
        }

        private void OpenLiveSession()
        {
            if (Item != null)
            {
                // Items bound to a user context resolve through that context's configuration, and
                // all others through the global one.
                if (Item.FQID.ServerId.UserContext != null)
                {
                    _selectedItem = Item.FQID.ServerId.UserContext.Configuration.GetItem(Item.FQID);
                }
                else
                {
                    _selectedItem = Configuration.Instance.GetItem(Item.FQID);
                }
                // When the lookup fails, _selectedItem ends up null and no live session opens, and
                // no error is raised.
                if (_selectedItem != null)
                {
                    _rawLiveSource = new RawLiveSource(_selectedItem);
                    _rawLiveSource.LiveContentEvent += RawLiveSourceContentEvent;
                    _rawLiveSource.LiveStatusEvent += RawLiveStatusEvent;
                    _rawLiveSource.StreamId = _streamId;
                    _rawLiveSource.Init();
                    _rawLiveSource.LiveModeStart = true;
                    _rawLiveSource.SingleFrameQueue = true;
                }
            }
        }

        private void CloseLiveSession()
        {
            if (_rawLiveSource != null)
            {
                // Handlers are detached first, so this instance stops receiving content and status
                // events before the source is closed.
                _rawLiveSource.LiveContentEvent -= RawLiveSourceContentEvent;
                _rawLiveSource.LiveStatusEvent -= RawLiveStatusEvent;

                _rawLiveSource.LiveModeStart = false;
                _rawLiveSource.Close();
                _rawLiveSource = null;
            }
        }

        private void RawLiveStatusEvent(object sender, EventArgs e)
        {
            if (LiveStatusEvent != null)
                LiveStatusEvent(sender, e);
        }

        private void RawLiveSourceContentEvent(object sender, EventArgs e)
        {
            try
            {
                // EventArgs of any other type are ignored.
                var contentRawEventArgs = e as LiveContentRawEventArgs;
                if (contentRawEventArgs != null)
                {
                    var liveContent = contentRawEventArgs.LiveContent;

                    if (liveContent == null)
                        return;
                    var data = liveContent.Content;
                    // Content whose first byte is '<' is treated as not video and dropped;
                    // anything else is parsed as header plus payload.
                    if (!DoesDataContainVideo(data))
                        return;
                    short codec;
                    DateTime timeStamp;
                    // Keeps the buffer with its header for NewRawVideoHeaderSampleEvent, which is
                    // raised before the stripped payload goes out.
                    var withHeader = data;
                    data = RemovePrefix(data, out codec, out timeStamp);
                    NewRawVideoHeaderSampleEvent?.Invoke(timeStamp, withHeader, null);
                    FireNewRawVideoSampleEvent(timeStamp, data);
                }
            }
            catch (Exception ex)
            {
                // Failures while parsing or inside a subscriber are reported by message and to the
                // environment's exception handler; they are not rethrown to the live source.
                ErrorOccuredEvent?.Invoke(ex.Message);
                VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("BitmapLiveSourceLiveContentEvent", ex);
            }
        }

        private byte[] RemovePrefix(byte[] bytesReceived, out short codec, out DateTime timestamp)
        {
            const int prefixLenght = 32;
            // Header fields are big-endian, and reversing each slice gives the byte order
            // BitConverter reads on a little-endian machine. Bytes 2..5 give the total length
            // including the 32-byte header. For example, 00 00 04 20 gives 1056, which leaves a
            // 1024-byte payload.
            int msgLenght = BitConverter.ToInt32(GetReversedSubarray(bytesReceived, 2, 4), 0);
            // Codec is the two bytes at offset 6; it is parsed but not used further in this class.
            codec = BitConverter.ToInt16(GetReversedSubarray(bytesReceived, 6, 2), 0);
            // Bytes 20..27 hold the time stamp as a 64-bit integer, which is widened to double for
            // TimeConverter.
            double dts = BitConverter.ToInt64(GetReversedSubarray(bytesReceived, 20, 8), 0);
            timestamp = TimeConverter.FromDouble(dts);
            // The payload is copied from offset 32 for the stated length minus the header; bytes
            // past the stated length are left out.
            int newPayloadLength = msgLenght - prefixLenght;
            byte[] returnBytes = new byte[newPayloadLength];
            Buffer.BlockCopy(bytesReceived, prefixLenght, returnBytes, 0, newPayloadLength);
            return returnBytes;
        }

        private byte[] GetReversedSubarray(byte[] array, int start, int length)
        {
            // Copies length bytes starting at start, in reverse order.
            return array.Skip(start).Take(length).Reverse().ToArray();
        }

        private bool DoesDataContainVideo(byte[] data)
        {
            if (data[0] == '<')
                return false;
            return true;
        }

        private object PlaybackTimeChangedHandler(Message message, FQID dest, FQID sender)
        {
            lock (_fetchTimeLock)
            {
                // Message data must be a DateTime; any other data makes the cast throw.
                var dateTime = (DateTime)message.Data;
                _nextToFetchTime = dateTime;

                return null;
            }
        }

        /// <summary>
        /// Refactoring the method will not reduce complexity.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method only consists of a simple mapping mechanism using cases. Not complex at all.")]
        private object PlaybackCommandHandler(Message message, FQID dest, FQID sender)
        {
            // Data that is not PlaybackCommandData is ignored, and so are unknown command strings.
            if (message.Data is PlaybackCommandData state)
            {
                switch (state.Command)
                {
                    case "Begin":
                        // Frame and sequence navigation is stored for the fetch thread instead of
                        // running on the message thread.
                        _nextCommand = MyPlayCommand.Start;
                        break;
                    case "End":
                        _nextCommand = MyPlayCommand.End;
                        break;
                    case "Previous":
                        _nextCommand = MyPlayCommand.PrevFrame;
                        break;
                    case "Next":
                        _nextCommand = MyPlayCommand.NextFrame;
                        break;
                    case "PreviousSequence":
                        _nextCommand = MyPlayCommand.PrevSequence;
                        break;
                    case "NextSequence":
                        _nextCommand = MyPlayCommand.NextSequence;
                        break;
                    case "PlayForward":
                    case "Play":
                        _mode = "Forward";
                        break;
                    case "PlayReverse":
                        _mode = "Reverse";
                        break;
                    case "PlayStop":
                        _mode = "Stop";
                        // Makes the next fetch reposition the source with GoTo instead of
                        // continuing from the buffer.
                        _wasStopped = true;
                        break;
                }
            }
            return null;
        }

        private void ModeHandler(Mode newMode)
        {
            // The active session is closed first, so after a switch at most one of the two sources
            // is in use.
            if (_rawVideoSource != null)
            {
                ClosePlaybackSession();
            }
            if (_rawLiveSource != null)
            {
                CloseLiveSession();
            }
            // Live leaves _mode at "Stop"; playback starts in "Forward".
            _mode = "Stop";
            switch (newMode)
            {
                case Mode.ClientLive:
                    OpenLiveSession();
                    break;
                case Mode.ClientPlayback:
                    _mode = "Forward";
                    OpenPlaybackSession();
                    break;
            }
        }

        private void OpenPlaybackSession()
        {
            if (Item == null)
            {
                throw new ArgumentDRARIVELException("Missing camera");
            }
            if (Item.FQID.ServerId.UserContext != null)
            {
                _selectedItem = Item.FQID.ServerId.UserContext.Configuration.GetItem(Item.FQID);
            }
            else
            {
                _selectedItem = Configuration.Instance.GetItem(Item.FQID);
            }
            // Unlike the live path, a failed lookup throws here.
            if (_selectedItem == null)
            {
                throw new DRARIVELException("Cannot find camera");
            }
            lock (_rawVideoSourceLock)
            {
                // Any open source is closed before being replaced. _stopPlayback is cleared only
                // after the new source is installed, inside the lock, so the stop flag that
                // ModeHandler set beforehand cannot close the new source.
                _rawVideoSource?.Close();
                _rawVideoSource = new RawVideoSource(_selectedItem);
                _rawVideoSource.Init();
                _stopPlayback = false;
            }
        }

        private void ClosePlaybackSession()
        {
            // Only sets the flag; the fetch thread performs the stop in HandleStopRequest under
            // _rawVideoSourceLock.
            _stopPlayback = true;
        }

        private void VideoSourceFetchThread()
        {
            try
            {
                // The loop also ends when the application is no longer logged on.
                while (!_stop && EnvironmentManager.Instance.ApplicationLoggedOn)
                {
                    bool errorRecovery;
                    HandleStopRequest(out errorRecovery);
                    // After a failed stop, the loop waits 3 seconds before retrying, so a broken
                    // connection does not make it spin.
                    if (errorRecovery && !_stop)
                    {
                        //avoid endless error recovery spinning if connection failed
                        Thread.Sleep(3000);
                        continue;
                    }

                    // Pending navigation runs before normal fetching, so its frames replace the
                    // buffer first.
                    HandleNextCommand(out errorRecovery);
                    if (errorRecovery)
                    {
                        continue;
                    }

                    // Poll interval of 10 ms when no fetch is due.
                    int sleepTime = 10;
                    if (ReadyToPerformVideoRequest())
                    {
                        sleepTime = FetchAndSendVideo(out errorRecovery);
                    }

                    // FetchAndSendVideo returns zero or a negative value when the next frame is
                    // already due, and the loop then runs again without sleeping.
                    if (sleepTime > 0)
                    {
                        Thread.Sleep(sleepTime);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception that escapes the loop is logged and ends the thread; the cleanup
                // below still runs.
                EnvironmentManager.Instance.Log(true, "RawSource", ex.Message);
            }

            // Closes any playback source and resets the fetch time before the thread signals its
            // exit.
            if (_rawVideoSource != null)
            {
                StopPlayback();
            }

            // Close(true) polls for this null.
            _fetchThread = null;
        }
        
        /// <summary>
        /// Fetches the next frame in the buffer if possible
        /// </summary>
        /// <param name="errorRecovery">Indicates whether an error occurred</param>
        /// <returns>Time to next fetch iteration</returns>
        private int FetchAndSendVideo(out bool errorRecovery)
        {
            errorRecovery = false;
            int sleepTime = 10;
            // Works on a snapshot of the requested time; Local values are converted to UTC, while
            // UTC and Unspecified values are used as they are.
            var imageRequestTime = _nextToFetchTime;
            var utcTime = imageRequestTime.Kind == DateTimeKind.Local ? imageRequestTime.ToUniversalTime() : imageRequestTime;
            try
            {
                if (_wasStopped)
                {
                    _groupOfPictures.Clear();
                    // After a stop, the buffered frames no longer match the position, so they are
                    // dropped and the source is moved to the requested time.
                    _rawVideoSource.GoTo(utcTime, "Forward");
                }

                RawVideoSourceData rawVideoSourceData = GetNextRawVideoFrame(utcTime);

                if (rawVideoSourceData != null)
                {
                    // Right after a GoTo, a first frame earlier than the requested time throws
                    // into the recovery path, which closes the source.
                    if (_wasStopped && rawVideoSourceData.DateTime < utcTime)
                    {
                        throw new DRARIVELException("No data available after given timestamp");
                    }

                    // Example: a next frame 40 ms after the requested time at speed 2 gives 20 ms.
                    // Without a controller the speed is 1. The return statement caps the value at
                    // 10.
                    sleepTime = rawVideoSourceData.IsNextAvailable
                        ? (int)((rawVideoSourceData.NextDateTime - utcTime).TotalMilliseconds / (_playbackController != null ? _playbackController.PlaybackSpeed : 1))
                        : 10;

                    // Fills in PreviousDateTime when the source gave none, before the frame's time
                    // information is built.
                    RawVideoSourceDataTimeStamp(utcTime, rawVideoSourceData);

                    SendRawVideoSource(rawVideoSourceData);
                }
                else if (_groupOfPictures.Any())
                {
                    // The requested time is still before the head frame, so no frame is raised.
                    // The controller is told when the next frame comes, with PreviousTime set 1 ms
                    // before the current time.
                    var nextPictureInBuffer = _groupOfPictures.First();
                    var playbackTimeInformation = new PlaybackTimeInformationData
                    {
                        Item = _selectedItem.FQID,
                        PreviousTime = utcTime.AddMilliseconds(-1),
                        CurrentTime = utcTime,
                        NextTime = nextPictureInBuffer.DateTime
                    };

                    EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackDeviceInformation", playbackTimeInformation), PlaybackFQID, _fqid);
                }

                // Cleared even when no frame came back, so GoTo runs only once per stop.
                _wasStopped = false;
            }
            catch
            {
                errorRecovery = true;
                // Any failure closes the source and resets the fetch time; playback resumes only
                // after a new playback session is opened.
                StopPlayback();
            }

            // Never more than 10 ms, so the loop re-checks the time and any commands at least that
            // often.
            return Math.Min(sleepTime, 10);
        }

        private RawVideoSourceData GetNextRawVideoFrame(DateTime time)
        {
            RawVideoSourceData rawData = null;
            if (_groupOfPictures.Any())
            {
                // Releases the head only when the requested time has reached it; otherwise the
                // method returns null and the buffer is kept. Emptying the buffer triggers a
                // refill right away, so the next head is known.
                if (time >= _groupOfPictures.First().DateTime)
                {
                    rawData = _groupOfPictures.Dequeue();
                    if (!_groupOfPictures.Any())
                    {
                        GetNextGroupOfPicturesAndBufferThem();
                    }
                }
            }
            else
            {
                // With an empty buffer, a group is fetched first and the same time check is then
                // applied to its head.
                GetNextGroupOfPicturesAndBufferThem();
                if (_groupOfPictures.Any())
                {
                    if (time >= _groupOfPictures.First().DateTime)
                    {
                        rawData = _groupOfPictures.Dequeue();
                    }
                }
            }

            return rawData;
        }

        private bool ReadyToPerformVideoRequest()
        {
            // Requires a requested time, one that differs from the last shown frame, and an open
            // playback source.
            return _nextToFetchTime != DateTime.MinValue && _nextToFetchTime != _currentShownTime && _rawVideoSource != null && !_requestInProgress;
        }

        private void HandleStopRequest(out bool errorRecovery)
        {
            errorRecovery = false;
            try
            {
                lock (_rawVideoSourceLock)
                {
                    // Runs under the lock so the stop cannot interleave with OpenPlaybackSession
                    // installing a new source.
                    if (_stopPlayback)
                    {
                        StopPlayback();
                    }
                }
            }
            catch
            {
                // A failed stop is attempted once more and reported to the loop as error recovery.
                StopPlayback();
                errorRecovery = true;
            }
        }

        private void GetNextGroupOfPicturesAndBufferThem()
        {
            lock (_rawVideoSourceLock)
            {
                // A null source, or a result that is not a RawVideoSourceDataList, adds nothing.
                var data = _rawVideoSource?.GetNext() as RawVideoSourceDataList;
                if (data != null)
                {
                    foreach (var rawVideoSourceData in data.List)
                    {
                        _groupOfPictures.Enqueue(rawVideoSourceData);
                    }
                }
            }
        }

        private bool WillResultInSameFrame(DateTime utcTime)
        {
            // Uses strict bounds. With previous time 10.000 and next time 10.040, a request for
            // 10.020 counts as the same frame, but a request for 10.040 counts as a new one.
            return _currentTimeInformation != null && _currentTimeInformation.NextTime > utcTime && _currentTimeInformation.PreviousTime < utcTime;
        }

        private PlaybackTimeInformationData CreatePlaybackTimeInformation(RawVideoSourceData rawVideoSourceData)
        {
            // Takes the neighbouring times from the source data, whose PreviousDateTime
            // RawVideoSourceDataTimeStamp may have filled in.
            return new PlaybackTimeInformationData
            {
                Item = _selectedItem.FQID,
                CurrentTime = rawVideoSourceData.DateTime,
                NextTime = rawVideoSourceData.NextDateTime,
                PreviousTime = rawVideoSourceData.PreviousDateTime
            };
        }

        /// <summary>
        /// Consume the system exception for avoiding any crash after exception.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031", Justification = "We want to display all errors here and not throw them upwards")]
        private void HandleNextCommand(out bool errorRecovery)
        {
            errorRecovery = false;
            // Commands wait while this source is not Selected or has no playback source; they stay
            // pending until handled or until StopPlayback clears them.
            if (Selected && _nextCommand != MyPlayCommand.None && _rawVideoSource != null && !_requestInProgress)
            {
                try
                {
                    RawVideoSourceDataList dataList = GetRawVideoSourceDataByNextCommand();

                    if (dataList != null)
                    {
                        // The navigated group replaces the buffer, and the requested time moves to
                        // its first frame, so the next fetch releases that frame.
                        _groupOfPictures.Clear();
                        dataList.List.ForEach(r => _groupOfPictures.Enqueue(r));
                        // An empty list throws here, and the catch below handles it.
                        var dt = dataList.List[0].DateTime;
                        lock (_fetchTimeLock)
                        {
                            _nextToFetchTime = dt;
                        }
                    }
                }
                catch
                {
                    // A failure closes the source, and the thread sleeps 3 seconds before the loop
                    // continues.
                    errorRecovery = true;
                    StopPlayback();
                    Thread.Sleep(3000);
                }

                // The command is consumed whether it succeeded or failed.
                _nextCommand = MyPlayCommand.None;
            }
        }

        private RawVideoSourceDataList GetRawVideoSourceDataByNextCommand()
        {
            RawVideoSourceDataList dataList = null;
            lock (_rawVideoSourceLock)
            {
                if (_rawVideoSource != null)
                {
                    // Maps each command to the matching RawVideoSource call; for NextFrame, the
                    // GetNext result counts only if it is a RawVideoSourceDataList.
                    switch (_nextCommand)
                    {
                        case MyPlayCommand.Start:
                            dataList = _rawVideoSource.GetBegin();
                            break;
                        case MyPlayCommand.End:
                            dataList = _rawVideoSource.GetEnd();
                            break;
                        case MyPlayCommand.PrevSequence:
                            dataList = _rawVideoSource.GetPreviousSequence();
                            break;
                        case MyPlayCommand.NextSequence:
                            dataList = _rawVideoSource.GetNextSequence();
                            break;
                        case MyPlayCommand.PrevFrame:
                            dataList = _rawVideoSource.GetPrevious();
                            break;
                        case MyPlayCommand.NextFrame:
                            dataList = _rawVideoSource.GetNext() as RawVideoSourceDataList;
                            break;
                    }
                }
            }

            return dataList;
        }


        private bool ShouldUpdateTime(DateTime lastCheckForTimeUpdate, DateTime utcTime, bool willResultInSameFrame)
        {
            return _currentTimeInformation != null && _currentTimeInformation.PreviousTime < utcTime && _mode == "Reverse" && (DateTime.UtcNow - lastCheckForTimeUpdate > TimeSpan.FromSeconds(1) || !willResultInSameFrame);
        }

        private static void RawVideoSourceDataTimeStamp(DateTime utcTime, RawVideoSourceData videoSource)
        {
            // Example: with a request at 12:00:00.000 and a frame at 12:00:00.005,
            // PreviousDateTime becomes 11:59:59.990. With a frame at 11:59:59.950, it becomes the
            // frame time itself.
            if (videoSource != null && !videoSource.IsPreviousAvailable)
            {
                if (utcTime - TimeSpan.FromMilliseconds(10) < videoSource.DateTime)
                {
                    videoSource.PreviousDateTime = utcTime - TimeSpan.FromMilliseconds(10);
                }
                else
                {
                    videoSource.PreviousDateTime = videoSource.DateTime;
                }
            }
        }

        private void StopPlayback()
        {
            lock (_rawVideoSourceLock)
            {
                _rawVideoSource?.Close();
                // Cleared inside the lock, so a source that a session switch opens meanwhile is not
                // dropped. ReadyToPerformVideoRequest and HandleNextCommand check for null before using it.
                _rawVideoSource = null;
            }

            // Clears the pending command and sets the fetch time to MinValue, so nothing is
            // fetched until a new time message and a new source arrive.
            _nextCommand = MyPlayCommand.None;

            lock (_fetchTimeLock)
            {
                _nextToFetchTime = DateTime.MinValue;
            }
        }

        private void SendRawVideoSource(RawVideoSourceData rawVideoSourceData)
        {
            // A frame inside the last shown frame's interval re-sends the previous information
            // without raising the sample again.
            if (WillResultInSameFrame(rawVideoSourceData.DateTime))
            {
                if (Selected)
                {
                    EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackDeviceInformation", _currentTimeInformation), PlaybackFQID, _fqid);
                }
                return;
            }

            // Recorded even when not Selected, so the same time is not fetched again.
            _currentShownTime = rawVideoSourceData.DateTime;
            _currentTimeInformation = CreatePlaybackTimeInformation(rawVideoSourceData);
            if (Selected)
            {
                EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackDeviceInformation", _currentTimeInformation), PlaybackFQID, _fqid);
                FireNewRawVideoSampleEvent(rawVideoSourceData.DateTime, rawVideoSourceData.Content);
            }
        }
    }
}
