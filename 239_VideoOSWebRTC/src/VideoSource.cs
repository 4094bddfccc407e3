/*
 * Connects one camera of the VideoOS platform to a WebRTC peer as an encoded video source, live or
 * from recorded playback. The constructor checks the camera, privacy protection and stream choice,
 * then builds a raw source and, for playback, a playback controller bound to it. Before media
 * flows, the peer asks GetVideoSourceFormats, which learns the camera's codec number from a stream
 * header or the codec cache and maps it to the matching SDP formats. StartVideo then subscribes to
 * raw frames, starts live or playback, and forwards each frame with its RTP duration on a 90 kHz
 * clock. Further methods post PTZ, AUX and preset messages addressed to the camera's FQID.
 */
using Microsoft.Extensions.Logging;
using SIPSorceryMedia.Abstractions;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.WebRTC.DataModel;
using VideoOS.WebRTC.Helpers;

namespace VideoOS.WebRTC
{
    /// <summary>
    /// Implements both the platform-specific interface and the SIPSorcery IVideoSource, so one
    /// object carries both the media contract and the camera control calls.
    /// </summary>
    public class VideoSource : IDrarivelVideoSource, IVideoSource
    {
        /// <summary>
        /// Raw frame source for the camera; frames and stream headers from it arrive as events, and
        /// it is closed and reopened around codec detection.
        /// </summary>
        private readonly RawSource _videoSource;
        private ILogger<VideoSource> _logger;

        // Caching for stored codecs when in playback
        private CodecCache _cache;

        // Input specific for this implementation
        private Guid _cameraId;
        /// <summary>
        /// Guid.Empty selects the camera's default stream; any other value must match one of the
        /// stream types checked in ValidateInput.
        /// </summary>
        private Guid _streamId;
        /// <summary>
        /// Stays null in live mode; set once by InitializePlaybackController and cleared again in
        /// CloseVideo.
        /// </summary>
        private FQID? _playbackControllerID;
        /// <summary>
        /// Playback start position; it is also the reference point for the first frame's RTP
        /// duration.
        /// </summary>
        private DateTime _requestedTime;

        private bool _skipGaps;
        private double _speed;
        private bool _isPlayback;
        /// <summary>
        /// Passed to the privacy protection lookup; the product code compared is taken as it
        /// stands.
        /// </summary>
        private bool _isCorporate;

        /// <summary>
        /// Decimal codec number read from a stream header, such as "10", or empty while it is still
        /// unknown.
        /// </summary>
        private string _videoCodec;

        private readonly Item _cameraItem;
        private readonly FQID _cameraFQID;
        private readonly UserContext _userContext;
        private PlaybackController? _playbackController;
        /// <summary>
        /// Stored by SetVideoSourceFormat and not read anywhere else in this class.
        /// </summary>
        private VideoFormat _selectedVideoFormat;

        /// <summary>
        /// Of the four events, only OnVideoSourceEncodedSample and OnVideoSourceError are raised in
        /// this class.
        /// </summary>
        public event EncodedSampleDelegate? OnVideoSourceEncodedSample;
        public event SourceErrorDelegate? OnVideoSourceError;
        public event RawVideoSampleDelegate? OnVideoSourceRawSample;
        public event RawVideoSampleFasterDelegate? OnVideoSourceRawSampleFaster;

        /// <summary>
        /// Keys are the codec numbers read from the stream header; GetAllVideoFormats uses them to
        /// pick formats.
        /// </summary>
        private readonly Dictionary<int, VideoCodecsEnum> SourceCodecToVideoCodecsEnum = new()
        {
            { 10, VideoCodecsEnum.H264 }, // H.264
            { 1, VideoCodecsEnum.VP8 },   // VP8
            { 14, VideoCodecsEnum.H265 }  // H.265
        };

        /// <summary>
        /// Offered formats with RTP payload types 101 to 105 and the standard 90 kHz video clock
        /// rate; a camera codec selects every entry that has the same codec.
        /// </summary>
        private readonly List<VideoFormat> SupportedVideoFormats = new()
        {
            new VideoFormat(VideoCodecsEnum.H264, 101, 90000, "packetization-mode=1;level-asymmetry-allowed=1;profile-level-id=42e01f"),
            new VideoFormat(VideoCodecsEnum.H264, 102, 90000, "packetization-mode=1;level-asymmetry-allowed=1;profile-level-id=42e034"),
            new VideoFormat(VideoCodecsEnum.H264, 103, 90000, "profile-level-id=42e01f"),
            new VideoFormat(VideoCodecsEnum.H265, 104, 90000, "level-id=93;profile-id=1;tier-flag=0;tx-mode=SRST"),
            new VideoFormat(VideoCodecsEnum.VP8, 105, 90000, "")
        };

        /// <summary>
        /// Serializes initialization, start and close, so event wiring and the playback controller
        /// are not changed by two calls at once.
        /// </summary>
        private object _lock = new object();
        /// <summary>
        /// DateTime.MinValue means no frame has been seen yet; CalculateRTPDuration reads and then
        /// updates it on every frame.
        /// </summary>
        private DateTime _lastFrameTimestamp = DateTime.MinValue;

        // Class constructor, initially getting all the necessary inputs then delegating it to
        // either the live or playback sources
        public VideoSource(UserContext userContext, Guid cameraId, Guid? streamId, DateTime? playbackTime, bool? skipGaps, double? speed, ILogger<VideoSource> logger, IStreamSourceFactory sourceFactory, IConfigApiWrapper configApiWrapper, ICodecCache codecCache)
        {
            _logger = logger;
            _cameraId = cameraId;
            // A null stream id becomes Guid.Empty, which ValidateInput accepts as the default
            // stream.
            _streamId = streamId == null ? Guid.Empty : streamId.Value;
            _videoCodec = string.Empty;
            _cache = new CodecCache();
            _userContext = userContext;

            //if playbackTime is defined this is a stream for playback
            if (playbackTime != null)
            {
                _isPlayback = true;
                // Playback defaults are speed 1 and skipping gaps; in live mode these fields keep
                // their zero values and _isPlayback stays false.
                _speed = speed == null ? 1 : speed.Value;
                _skipGaps = skipGaps == null ? true : skipGaps.Value;
                _requestedTime = playbackTime.Value;
            }

            // Must happen before ValidateInput, which throws when this lookup returns null.
            _cameraItem = userContext.Configuration.GetItem(_cameraId, Kind.Camera);
            ValidateInput(_cameraItem, configApiWrapper);

            _cameraFQID = _cameraItem.FQID;
            var li = EnvironmentManager.Instance.LicenseManager;
            _isCorporate = li?.ProductCode == 600;

            var source = sourceFactory.CreateVideoSource(_cameraItem);
            _videoSource = source;
            // The stream id has to be on the raw source before Init in InitializeVideoSource.
            _videoSource.StreamId = _streamId;

            InitializeVideoSource();
        }

        /// <summary>
        /// Throws InvalidParameterDRARIVELException for a missing camera, any enabled privacy
        /// protection, or a stream id the camera does not have.
        /// </summary>
        private void ValidateInput(Item cameraItem, IConfigApiWrapper configApiWrapper)
        {
            if (cameraItem == null)
            {
                _logger.LogError("Cannot initialize VideoSource. Camera not found.");
                throw new InvalidParameterDRARIVELException("Cannot initialize VideoSource. Camera not found.");
            }

            // Check for privacy protection
            var privacyProtections = configApiWrapper.GetPrivacyProtections(cameraItem.FQID, _isCorporate);
            // Null entries are skipped; a single enabled protection is enough to refuse the
            // camera.
            if (privacyProtections != null && privacyProtections.Any(x => x != null && x.Enabled))
            {
                _logger.LogError("Cannot initialize VideoSource. Privacy Protection is in place.");
                throw new InvalidParameterDRARIVELException("Cannot initialize VideoSource. Privacy Protection is in place.");
            }

            //Check if the stream exists for the camera
            DataSource streamDataSource = (DataSource)configApiWrapper.streamDataSource(cameraItem);

            // A matching stream type ends validation at once, so the check below runs only when
            // nothing matched.
            foreach (DataType streamType in streamDataSource.GetTypes())
            {
                if (streamType.Id == _streamId)
                    return;
            }

            // With no match, Guid.Empty still passes and means the default stream; any other id is
            // rejected.
            if (_streamId != Guid.Empty)
            {
                _logger.LogError("Cannot initialize VideoSource. StreamId is invalid for chosen camera");
                throw new InvalidParameterDRARIVELException("Cannot initialize VideoSource. StreamId is invalid for chosen camera");
            }
        }

        // Based on the LPR playback sample
        private bool InitializeVideoSource()
        {
            // Returns false rather than throwing when the raw source fails, after reporting the
            // failure through OnVideoSourceError and the log.
            lock (_lock)
            {
                try
                {
                    // The playback controller has to be bound to the raw source before Init, so
                    // the source starts in playback rather than live mode.
                    if (_isPlayback)
                    {
                        InitializePlaybackController();
                    }

                    //By initializing the source here, Live and Playback commands can be skipped in the init function
                    _videoSource.Init();
                }
                catch (DRARIVELException e)
                {
                    string eMessage = $"Cannot initialize VideoSource. Live source returned error: {e.Message}";
                    OnVideoSourceError?.Invoke(eMessage);

                    _logger.LogError(eMessage);
                    return false;
                }
            }

            return true;
        }

        // Based on the LPR playback sample
        private void InitializePlaybackController()
        {
            // Makes the method idempotent: a controller that already exists is reused, not
            // replaced.
            if (_playbackControllerID != null)
            {
                return;
            }

            _playbackControllerID = ClientControl.Instance.GeneratePlaybackController();

            // Get the playback controller extension to modify skip gaps to false while fetching the codecs
            _playbackController = ClientControl.Instance.GetPlaybackController(_playbackControllerID);
            if (_playbackController != null)
            {
                _playbackController.SkipGaps = _skipGaps;
            }

            // Binds the raw source to this controller, so the playback commands sent in StartVideo
            // steer this source only.
            _videoSource.PlaybackFQID = _playbackControllerID;
        }

        public Task PauseVideo()
        {
            throw new NotSupportedException();
        }
        public Task ResumeVideo()
        {
            throw new NotSupportedException();
        }
        // Initialize the video source
        // Links event handlers to process and send the received video data to the WebRTC peer
        // Causes the start of the video stream for the selected camera, either live or playback
        public Task StartVideo()
        {
            lock (_lock)
            {
                try
                {
                    // Handlers are attached before starting, so no early frame or error is missed;
                    // CloseVideo detaches the same two.
                    _videoSource.NewRawVideoSampleEvent += _videoSourceContentEvent;
                    _videoSource.ErrorOccuredEvent += FireErrorEvent;

                    if (_isPlayback)
                    {
                        // The three messages below go to this instance's controller in order:
                        // halt, jump to the requested time, then play forward at the requested
                        // speed.
                        _videoSource.PlaybackStart();

                        // Autoplay detection
                        EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackCommand,
                            new PlaybackCommandData
                            {
                                Command = "PlayStop"
                            }),
                            _playbackControllerID);

                        // Set start time of playback
                        EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackCommand,
                            new PlaybackCommandData
                            {
                                Command = "Goto",
                                DateTime = _requestedTime
                            }),
                            _playbackControllerID);

                        // Set play speed
                        EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.PlaybackCommand,
                            new PlaybackCommandData
                            {
                                Command = "PlayForward",
                                Speed = _speed
                            }),
                            _playbackControllerID);

                        // Blocks for up to 10 seconds inside the lock while it waits for a stream
                        // header.
                        GetPlaybackCodec();
                    }
                    else
                    {
                        _videoSource.LiveStart();
                        GetLiveCodec();
                    }
                }
                catch (DRARIVELException e)
                {
                    string eMessage = $"Cannot start VideoSource. Raw source returned error: {e.Message}";
                    OnVideoSourceError?.Invoke(eMessage);

                    _logger.LogError(eMessage);
                }
            }

            return Task.CompletedTask;
        }

        // Stops the video stream. Unlinks event handlers.
        public Task CloseVideo()
        {
            lock (_lock)
            {
                // Does nothing for a source that never initialized; otherwise it unwires handlers,
                // closes the source and releases the playback controller.
                if (_videoSource.IsInitialized)
                {
                    _videoSource.NewRawVideoSampleEvent -= _videoSourceContentEvent;
                    _videoSource.ErrorOccuredEvent -= FireErrorEvent;

                    _videoSource.Close(false);

                    if (_playbackControllerID != null)
                    {
                        VideoOS.Platform.ClientControl.Instance.ReleasePlaybackController(_playbackControllerID);
                        // Clearing the id means a later InitializePlaybackController creates a new
                        // controller instead of returning early.
                        _playbackControllerID = null;
                    }

                    _logger.LogDebug("Video source stopped");
                }
            }

            return Task.CompletedTask;
        }

        // Eventhandler to process and send the received video data to the WebRTC peer
        private void _videoSourceContentEvent(
            DateTime timeStamp,
            byte[] sample,
            string privacyMask)
        {
            // Runs before the privacy check, so a dropped masked frame still moves
            // _lastFrameTimestamp and the next frame's duration starts at that frame.
            var sampleDuration = CalculateRTPDuration(timeStamp);

            // If a privacy mask is present the video cannot be displayed
            if (!string.IsNullOrEmpty(privacyMask))
            {
                FireErrorEvent("Video contains privacy mask");
                return;
            }

            OnVideoSourceEncodedSample?.Invoke(sampleDuration, sample);
        }

        private void FireErrorEvent(string message)
        {
            OnVideoSourceError?.Invoke(message);
        }

        /// <summary>
        /// Converts the gap between frames into RTP ticks at 90 kHz, 90 ticks per millisecond; for
        /// example, frames 40 ms apart give 3600.
        /// </summary>
        private uint CalculateRTPDuration(DateTime timestamp)
        {
            uint sampleDuration = 0;

            // In playback, calculate the duration of the frame starting at the request time
            if (_isPlayback)
            {
                // The first playback frame is measured from the requested time; for example, a
                // frame 2 seconds after it gives 180000 ticks.
                DateTime startTime = _lastFrameTimestamp == DateTime.MinValue ? _requestedTime : _lastFrameTimestamp;
                double newSampleDuration = (timestamp - startTime).TotalMilliseconds * 90;

                // uint holds about 13.25 hours of 90 kHz ticks; a first frame further than that
                // from the requested time reports an error and is sent with duration 0.
                if (newSampleDuration > uint.MaxValue)
                {
                    FireErrorEvent("No video within range of the requested time.");
                }
                else
                {
                    sampleDuration = (uint)newSampleDuration;
                }
            }
            // In live, calculate the duration of the frame by looking at the timestamp of the previous frame
            else if (_lastFrameTimestamp != DateTime.MinValue)
            {
                // The first live frame has no predecessor and keeps duration 0.
                sampleDuration = (uint)((timestamp - _lastFrameTimestamp).TotalMilliseconds * 90);
            }

            // Updated even when the overflow error fired, so later frames are measured from this
            // one.
            _lastFrameTimestamp = timestamp;
            return sampleDuration;
        }

        #region Not used but inherited methods

        /// <summary>
        /// These members satisfy IVideoSource; the void ones throw NotSupportedException and the
        /// two queries always return false.
        /// </summary>
        public void RestrictFormats(Func<VideoFormat, bool> filter)
        {
            throw new NotSupportedException();
        }

        public void ExternalVideoSourceRawSample(uint durationMilliseconds, int width, int height, byte[] sample, VideoPixelFormatsEnum pixelFormat)
        {
            throw new NotSupportedException();
        }

        public void ForceKeyFrame()
        {
            throw new NotSupportedException();
        }

        public bool HasEncodedVideoSubscribers()
        {
            return false;
        }

        public bool IsVideoSourcePaused()
        {
            return false;
        }

        public void ExternalVideoSourceRawSampleFaster(uint durationMilliseconds, RawImage rawImage)
        {
            throw new NotSupportedException();
        }

        #endregion

        // Gets the video codec and saves it if it has not been saved before
        private void GetPlaybackCodec()
        {
            // Skipping gaps is forced on while waiting for a header, then the caller's setting is
            // restored; without a controller nothing runs.
            if (_playbackController != null)
            {
                _playbackController.SkipGaps = true;
                GetCodec();

                // When the detected codec differs from the cached one, the cache is updated and
                // the raw source is closed so the video is reloaded.
                _cache.GetCodec(_cameraId, out var cacheCodec);
                if (!_videoCodec.Equals(cacheCodec, StringComparison.Ordinal))
                {
                    _cache.UpdateCodec(_cameraId, _videoCodec, cacheCodec);

                    // Close the RawVideoSource in order to reload the video
                    _videoSource.Close(false);
                }

                _playbackController.SkipGaps = _skipGaps;
            }
        }

        // Gets the video codec and saves it if it has not been saved before
        private void GetLiveCodec()
        {
            // If GetCodec timed out, _videoCodec is empty here, which differs from any cached
            // value and takes the update path.
            GetCodec();

            _cache.GetCodec(_cameraId, out var cacheCodec);
            if (!_videoCodec.Equals(cacheCodec, StringComparison.Ordinal))
            {
                _cache.UpdateCodec(_cameraId, _videoCodec, cacheCodec);

                // Close the RawVideoSource in order to reload the video
                _videoSource.Close(false);
            }
        }

        /// <summary>
        /// Returns at once from a non-empty cached codec; otherwise it detects the codec, in
        /// playback through a separate temporary raw source and in live through a short start and
        /// stop.
        /// </summary>
        public List<VideoFormat> GetVideoSourceFormats()
        {
            if (string.IsNullOrEmpty(_cache.GetCodec(_cameraId, out _videoCodec)))
            {
                if (_playbackController != null) // If in playback
                {
                    _videoCodec = string.Empty;
                    _playbackController.SkipGaps = true;

                    // Get a header
                    var source = new RawVideoSource(_videoSource.Item);
                    source.Init();
                    // Polls GetNearest for the requested time with no delay between tries until a
                    // frame list comes back or 10 seconds pass.
                    var timeout = DateTime.UtcNow.AddSeconds(10);
                    bool found = false;
                    do
                    {
                        var nearest = source.GetNearest(_requestedTime) as RawVideoSourceDataList;
                        if (nearest is not null)
                        {
                            if (nearest.List?.Count > 0)
                            {
                                found = true;
                                // The codec number is the element at index 7 of the first frame's
                                // content, as a decimal string, for example "10" for H.264.
                                _videoCodec = nearest.List.First().Content.ElementAtOrDefault(7).ToString() ?? string.Empty;
                                break;
                            }
                        }

                    } while (!found && DateTime.UtcNow <= timeout);

                    _cache.AddCodec(_cameraId, _videoCodec);

                    if (!found)
                    {
                        _logger.LogError("Timeout: Unable to get video stream");
                        throw new TimeoutException("Timeout: Unable to get video stream");
                    }

                    _playbackController.SkipGaps = false;
                    source.Close();
                }
                else // if not in playback just copy codecs from current source
                {
                    // The live stream is started only long enough for GetCodec to catch a header,
                    // then stopped again.
                    _videoSource.LiveStart();
                    GetCodec();

                    _videoSource.LiveStop();

                    _cache.AddCodec(_cameraId, _videoCodec);
                }
            }

            return GetAllVideoFormats(_videoCodec);
        }

        private void _videoSource_NewRawVideoHeaderSampleEvent(DateTime timeStamp, byte[] content, string privacyMask)
        {
            // Take the bytes at indeces 6 and 7, reverse them and convert them into a short
            short value = BitConverter.ToInt16(content.Skip(6).Take(2).Reverse().ToArray(), 0);
            // Setting a non-empty value ends the polling loop in GetCodec.
            _videoCodec = value.ToString();
        }

        // Sets the specific format to use
        public void SetVideoSourceFormat(VideoFormat videoFormat)
        {
            _selectedVideoFormat = videoFormat;
        }

        // Finds all the variations of the found codec codec
        private List<VideoFormat> GetAllVideoFormats(string _videoCodec)
        {
            List<VideoFormat> availableFormats = new();

            // int.Parse throws FormatException for an empty or non-numeric codec string; a number
            // not in the map yields the enum's default value.
            var videoCodecEnum = SourceCodecToVideoCodecsEnum.GetValueOrDefault(int.Parse(_videoCodec));

            // For example, "10" maps to H.264 and selects payload types 101, 102 and 103, "14"
            // selects 104 and "1" selects 105.
            foreach (var format in SupportedVideoFormats)
            {
                if (format.Codec.Equals(videoCodecEnum))
                {
                    availableFormats.Add(format);
                }
            }

            return availableFormats;
        }

        // All the possbile PTZ methods available, as listed in the Onvif specs
        // Based on the PTZ Event sample
        public void PTZMoveStartExecute(double pan, double tilt, double zoom, double panSpeed, double tiltSpeed, double zoomSpeed)
        {
            var data = new PTZMoveStartCommandData2
            {
                Pan = pan,
                Tilt = tilt,
                Zoom = zoom,
                PanSpeed = panSpeed,
                TiltSpeed = tiltSpeed,
                ZoomSpeed = zoomSpeed,
            };

            // PostMessage addresses the camera by its FQID; the same target is used by every PTZ
            // and AUX call below.
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.PTZMoveStartCommand, data), _cameraFQID);
        }

        public void PTZMoveStopExecute()
        {
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.PTZMoveStopCommand), _cameraFQID);
        }

        public void PTZMoveExecute(IDrarivelVideoSource.PTZDirection ptzDirection)
        {
            Message message;

            // Each direction is sent as its own name in text; a value outside these cases throws
            // ArgumentException.
            switch (ptzDirection)
            {
                case IDrarivelVideoSource.PTZDirection.Down:
                    message = new Message(MessageId.Control.PTZMoveCommand, "Down");
                    break;
                case IDrarivelVideoSource.PTZDirection.DownLeft:
                    message = new Message(MessageId.Control.PTZMoveCommand, "DownLeft");
                    break;
                case IDrarivelVideoSource.PTZDirection.DownRight:
                    message = new Message(MessageId.Control.PTZMoveCommand, "DownRight");
                    break;
                case IDrarivelVideoSource.PTZDirection.Home:
                    message = new Message(MessageId.Control.PTZMoveCommand, "Home");
                    break;
                case IDrarivelVideoSource.PTZDirection.Left:
                    message = new Message(MessageId.Control.PTZMoveCommand, "Left");
                    break;
                case IDrarivelVideoSource.PTZDirection.Right:
                    message = new Message(MessageId.Control.PTZMoveCommand, "Right");
                    break;
                case IDrarivelVideoSource.PTZDirection.Up:
                    message = new Message(MessageId.Control.PTZMoveCommand, "Up");
                    break;
                case IDrarivelVideoSource.PTZDirection.UpLeft:
                    message = new Message(MessageId.Control.PTZMoveCommand, "UpLeft");
                    break;
                case IDrarivelVideoSource.PTZDirection.UpRight:
                    message = new Message(MessageId.Control.PTZMoveCommand, "UpRight");
                    break;
                case IDrarivelVideoSource.PTZDirection.ZoomIn:
                    message = new Message(MessageId.Control.PTZMoveCommand, "ZoomIn");
                    break;
                case IDrarivelVideoSource.PTZDirection.ZoomOut:
                    message = new Message(MessageId.Control.PTZMoveCommand, "ZoomOut");
                    break;
                default:
                    throw new ArgumentException("ptzDirection", "Invaid PTZ Direction.");
            }

            EnvironmentManager.Instance.PostMessage(message, _cameraFQID);
        }

        public void PTZAUXExecute(bool On, int number)
        {
            var data = new PTZAUXCommandData
            {
                On = On,
                AuxNumber = number
            };

            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.PTZAUXCommand, data), _cameraFQID);
        }

        public void GotoPreset(WebRTCPresetItem presetItem)
        {
            // Matches any child of the camera by object id, not only preset items, and throws when
            // there is no match.
            var presetCameraSubItem = _cameraItem.GetChildren().FirstOrDefault(x => x.FQID.ObjectId == presetItem.PresetItemID);
            if (presetCameraSubItem == null)
            {
                throw new ArgumentException("PresetName", "Preset not found.");
            }

            // The trigger goes to the preset's FQID, with the camera FQID passed as the related
            // item.
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.TriggerCommand), presetCameraSubItem.FQID, _cameraFQID);
        }

        public IEnumerable<WebRTCPresetItem> GetPresets()
        {
            var presets = new List<WebRTCPresetItem>();

            foreach (var child in _cameraItem.GetChildren())
            {
                // Only preset children are listed, each with its object id and display name.
                if (child.FQID.Kind == Kind.Preset)
                {
                    presets.Add(new WebRTCPresetItem(child.FQID.ObjectId, child.Name));
                }
            }

            return presets;
        }

        // Helper function for getting the video codec
        private void GetCodec()
        {
            // Clearing the codec first makes the loop below wait for a fresh header instead of
            // using an older value.
            _videoCodec = string.Empty;
            // The header handler is attached only while waiting and is removed in finally, whether
            // a codec arrives or not.
            _videoSource.NewRawVideoHeaderSampleEvent += _videoSource_NewRawVideoHeaderSampleEvent;

            try
            {
                var timeout = DateTime.UtcNow.AddSeconds(10);
                // Checks every 100 ms and gives up after 10 seconds; the timeout is caught below,
                // logged and reported through OnVideoSourceError, leaving _videoCodec empty.
                while (string.IsNullOrEmpty(_videoCodec))
                {
                    if (DateTime.UtcNow > timeout)
                    {
                        _logger.LogError("Timeout: Unable to get video stream");
                        throw new TimeoutException("Timeout: Unable to get video stream");
                    }

                    // Small sleep to slow down the while loop
                    Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                _logger.LogError("Unable to fetch video codec", e);
                FireErrorEvent(e.Message);
            }
            finally
            {
                _videoSource.NewRawVideoHeaderSampleEvent -= _videoSource_NewRawVideoHeaderSampleEvent;
            }
        }

        /// <summary>
        /// Null in live mode and after CloseVideo has released the controller.
        /// </summary>
        public FQID? GetPlaybackControllerID()
        {
            return _playbackControllerID;
        }
    }
}
