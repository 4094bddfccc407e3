/*
 * Streams one live video feed, and that device's status changes, to a single web server connection
 * on its own background thread. Start launches LiveThreadFunction, which sends an optional initial
 * image and then waits on four events: stop, queued device status, new media on the primary
 * stream, and new media on an adaptive-streaming replacement stream. Device state events arrive on
 * another thread and pass into the loop through a locked queue. Frames pass through transcoding
 * and frame-rate filters before the parent writes them. Statuses are reduced to only the fields
 * that changed, and a ping goes out whenever nothing has been sent for four seconds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Net.Sockets;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Media;
using VideoOS.Rules.Interfaces;
using VideoOS.Recorder.ObjectModel;
using Microsoft.Extensions.Logging;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Owns one live request; Start must be called once before Stop, and all writes to the client
    /// go through the parent handler.
    /// </summary>
    internal sealed class LiveFeedHandler
    {
        /// <summary>
        /// Created in Start; Stop joins or polls it, and the thread clears _isRunning in its
        /// finally block when it ends.
        /// </summary>
        Thread _liveFeedThread;
        ImageServerRequestHandler _parent;
        IRecorderEnvironment _recorderEnviroment;

        string _requestId;
        Guid _requestedFeedId; // This feedId is used for status events etc. But might not be the right device to actually get video feed.
        IDevice _device; // Device chosen from SecurityEntity, we need this to call device.DeviceStateChanged

        /// <summary>
        /// Primary feed handler given at construction; the live thread may replace its local copy
        /// with an adaptive stream, but this field is not changed.
        /// </summary>
        IMediaFeedHandler _mediaFeedHandlerFromConnect;

        private IMediaProcessingFactory _mediaProcessingFactory;
        private ISimpleJpegAnalysis _simpleJpegAnalysis;
        /// <summary>
        /// Filled by device_DeviceStateChanged on the device's event thread and drained by the live
        /// thread; every access is under _statusLock.
        /// </summary>
        Queue<LiveFeedStatus> _statusQueue = new Queue<LiveFeedStatus>();
        object _statusLock = new object();

        // Control variables for the live feed thread
        ManualResetEvent _statusReady = new ManualResetEvent(false);
        /// <summary>
        /// Slot 0 of the live thread's wait array, so a stop request wakes the thread even while it
        /// waits for media or a ping.
        /// </summary>
        ManualResetEvent _stopEvent = new ManualResetEvent(false);
        /// <summary>
        /// Read on each loop pass; set by Stop, by a device-stopped event, by a removed stream, or
        /// by socket errors.
        /// </summary>
        volatile bool _stop;
        volatile bool _isRunning;
        /// <summary>
        /// Set by SignalStart and cleared by SignalStop, so the stopped trigger and audit entry are
        /// raised at most once per start.
        /// </summary>
        volatile bool _signalStopEvent;

        // Feed options
        bool _sendInitialImage;
        /// <summary>
        /// When true, frames are only written while the device reports motion; WriteLiveStatus
        /// toggles _writeImages accordingly.
        /// </summary>
        bool _imagesOnMotionOnly;

        /// <summary>
        /// None passes frames on in their own format, KeyFramesOnly re-encodes only keyframes to
        /// JPEG, and AllFrames re-encodes every frame.
        /// </summary>
        public enum Transcoding
        {
            None,
            KeyFramesOnly,
            AllFrames
        }

        Transcoding _transcoding;
        /// <summary>
        /// Chooses AllFrames over KeyFramesOnly when the parent forces JPEG re-encoding of a
        /// request that asked for None.
        /// </summary>
        bool _transcodeAllFrames;

        /// <summary>
        /// Set when motion ends, so that after motion resumes untranscoded writing waits for a
        /// keyframe before it restarts.
        /// </summary>
        bool _needKeyFrame;
        volatile bool _writeImages;
        /// <summary>
        /// The last status actually written; WriteLiveStatus compares each field against it to
        /// suppress repeats.
        /// </summary>
        LiveFeedStatus _prevstatus;
        TristateBool _isInMotion;
        /// <summary>
        /// Position of the last frame taken from the feed, passed to RegisterEvent and GetNextMedia
        /// so the handler continues after it.
        /// </summary>
        DateTime _lastKeyFrameTime;
        int _lastSentFrameIndex;

        /// <summary>
        /// Countdown for the relative frame-rate filter; 1 means the next frame that is checked is
        /// sent.
        /// </summary>
        int _jpegFrameCount;
        int _jpegFrameFilter;
        bool _mpegSyncFramesOnly;
        /// <summary>
        /// Earliest time after which the absolute frame-rate filter sends another frame; MinValue
        /// lets the next frame through.
        /// </summary>
        DateTime _jpegTimeNextFrame;
        TimeSpan _jpegTimeFilter;

        public static ILogger Logger => ImageServerRequestHandler.Logger;

        public ILiveTranscoder LiveTranscoder
        {
            get
            {
                // Built lazily on first JPEG write; the license check result is handed to the
                // factory, and the live thread disposes it and sets it back to null when it exits.
                if (_liveTranscoder == null)
                {
                    _liveTranscoder = _mediaProcessingFactory.CreateLiveTranscoder(RecorderEnvironment.Instance.LicenseFeatureProvider.IsFeatureLicensed("NvidiaVMD"));
                }
                return _liveTranscoder;
            }
        }
        private ILiveTranscoder _liveTranscoder;

        public ISimpleVideoAnalysis LiveVideoAnalysis
        {
            get
            {
                // Built lazily alongside the transcoder and disposed the same way at thread exit.
                if (_liveVideoAnalysis == null)
                {
                    _liveVideoAnalysis = _mediaProcessingFactory.CreateSimpleVideoAnalysis();
                }
                return _liveVideoAnalysis;
            }
        }
        private ISimpleVideoAnalysis _liveVideoAnalysis;

        public LiveFeedHandler(
            ImageServerRequestHandler parent,
            IRecorderEnvironment recorderEnvironment,
            IDevice device,
            IMediaFeedHandler mediaFeedHandler,
            string requestId,
            Guid requestedFeedId,
            bool sendInitialImage,
            int frameRateRelative,
            int frameRateAbsolute,
            Transcoding transcoding,
            bool transcodeAllFrames,
            bool imagesOnMotionOnly,
            IMediaProcessingFactory mediaProcessingFactory
        )
        {
            _parent = parent;
            _recorderEnviroment = recorderEnvironment;
            _requestId = requestId;
            _requestedFeedId = requestedFeedId;
            _sendInitialImage = sendInitialImage;
            // Relative rate keeps one frame in N; a value of 3 sends every third frame that
            // reaches the count filter.
            _jpegFrameFilter = frameRateRelative;
            // Integer division: an absolute rate of 3 gives 333 ms between frames. A rate above
            // 1000 gives 0 ms, which equals TimeSpan.Zero, so the count filter is used instead.
            _jpegTimeFilter = frameRateAbsolute > 0 ? TimeSpan.FromMilliseconds(1000 / frameRateAbsolute) : TimeSpan.Zero;
            // Any requested rate reduction limits non-JPEG streams to keyframes, because frames
            // between keyframes cannot be dropped independently.
            _mpegSyncFramesOnly = (frameRateRelative > 1 || frameRateAbsolute > 0);
            _transcoding = transcoding;
            _transcodeAllFrames = transcodeAllFrames;
            _imagesOnMotionOnly = imagesOnMotionOnly;
            _needKeyFrame = false;
            _writeImages = true;
            _device = device;
            _mediaFeedHandlerFromConnect = mediaFeedHandler;

            _mediaProcessingFactory = mediaProcessingFactory;
            // Used to tell JPEG frames from other codecs when deciding how to filter untranscoded
            // frames.
            _simpleJpegAnalysis = mediaProcessingFactory.CreateSimpleJpegAnalysis();
        }

        public void Start()
        {
            // Locking on this serializes Start, Stop, SignalStart and SignalStop against each
            // other.
            lock (this)
            {
                // The stack size comes from configuration; the thread name includes the device and
                // client address for diagnostics.
                _liveFeedThread = new Thread(LiveThreadFunction, RecorderConfig.Instance.WebServer.ImageServerLiveThreadMaxStackSize);
                _liveFeedThread.Name = "ImageServer LiveThread: " + _device.Name + " (" + _parent.Connection.RemoteIPAddress + ")";
                _liveFeedThread.IsBackground = true;
                _liveFeedThread.Start();
                // Set after the thread starts; the thread itself sets it to false in its finally
                // block.
                _isRunning = true;
            }
        }

        public void Stop(bool waitForTermination)
        {
            lock (this)
            {
                // The flag and the event are both set under the lock, so the loop stops whether it
                // is checking the flag or blocked in WaitAny.
                _stop = true;
                _stopEvent.Set();
            }

            // Wait until thread is shutdown. Do wait for its termination if requested to
            if (waitForTermination && _liveFeedThread != null && _isRunning)
            {
                try
                {
                    // Join blocks until LiveThreadFunction has fully cleaned up; exceptions other
                    // than OutOfMemoryException are swallowed.
                    _liveFeedThread.Join();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch { }
            }
            else
            {
                // No, just wait an arbitrary 500ms
                int count = 0;
                // Polls _isRunning up to five times, 100 ms apart, and then returns even if the
                // thread is still running.
                while (_isRunning && count < 5)
                {
                    Thread.Sleep(100);
                    count++;
                }
                Logger.LogDebug("ImageServerRequestHandler.Stop: isRunning={IsRunning}, count={Count}", _isRunning, count);
            }
        }


        /// <summary>
        /// The function the live feed thread will run
        /// It runs the main loop where we wait for new feeds and write either
        /// the response headers or the actual feed as soon as something comes in
        /// </summary>
        private void LiveThreadFunction()
        {
            // Local variables controlling the flow of operations in this thread
            ManualResetEvent mediaReady = new ManualResetEvent(false);
            // Signaled by a newly selected adaptive stream; once it fires, that stream becomes
            // primary.
            ManualResetEvent adaptiveMediaReady = new ManualResetEvent(false);
            // WaitAny returns the lowest signaled index, so a stop takes priority over status, and
            // status over media.
            WaitHandle[] waitForEvents = new WaitHandle[4];
            waitForEvents[0] = _stopEvent;
            waitForEvents[1] = _statusReady;
            waitForEvents[2] = mediaReady;
            waitForEvents[3] = adaptiveMediaReady;

            IMediaFeedHandler primaryMediaFeedHandler = _mediaFeedHandlerFromConnect;
            IMediaFeedHandler adaptiveMediaFeedHandler = null;

            try
            {
                // Raises the started trigger before any data is written, so the matching stopped
                // trigger in the finally block pairs with it.
                SignalStart();

                _prevstatus = new LiveFeedStatus(DateTime.UtcNow);
                _isInMotion = TristateBool.NotSet;

                TimeSpan pauseTime = TimeSpan.Zero;
                // Ping interval of four seconds; pingTime is pushed forward each time a status or
                // ping is written.
                TimeSpan twoSeconds = TimeSpan.FromSeconds(4.0);

                _lastKeyFrameTime = DateTime.MinValue;
                _lastSentFrameIndex = -1;
                _jpegFrameCount = 1; // Send first frame
                _jpegTimeNextFrame = DateTime.MinValue;

                // Must run before RegisterEvent, because a live initial keyframe updates
                // _lastKeyFrameTime and _lastSentFrameIndex, and registration then continues after
                // that frame.
                CheckToSendInitialImage(primaryMediaFeedHandler);
                // Register for frame available notification
                primaryMediaFeedHandler.RegisterEvent(mediaReady, _lastKeyFrameTime, _lastSentFrameIndex);

                // Connect to the device DeviceStateChanged event, to be able to deliver status real time
                _device.DeviceStateChanged += new EventHandler<DeviceStateChangedEventArgs>(device_DeviceStateChanged);
                // Asks the device to raise DeviceStateChanged with its current state, so the
                // client gets an initial status through the queue.
                _device.SendDeviceState();

                // Start looping and pick up images and messages until we are asked to shutdown
                DateTime pingTime = DateTime.UtcNow + twoSeconds;

                while (!_stop)
                {
                    try
                    {
                        // Adaptive streaming, select active stream
                        if (_device.IsCamera)
                        {
                            // The parent's selection is re-read on every pass. A selection that
                            // maps to the current primary cancels any pending adaptive stream, and
                            // a different stream is registered on adaptiveMediaReady from the
                            // start.
                            VideoOS.Recorder.ObjectModel.AdaptiveStreaming adaptiveStreamingSelection = _parent.AdaptiveStreamingSelection;
                            if (adaptiveStreamingSelection != null)
                            {
                                IMediaFeedHandler selectedMediaFeedHandler = _device.GetAdaptiveMediaFeedHandler(adaptiveStreamingSelection);
                                if (selectedMediaFeedHandler != null)
                                {
                                    if (selectedMediaFeedHandler == primaryMediaFeedHandler)
                                    {
                                        if (adaptiveMediaFeedHandler != null)
                                        {
                                            adaptiveMediaFeedHandler.UnregisterEvent(adaptiveMediaReady);
                                        }
                                        adaptiveMediaFeedHandler = null;
                                    }
                                    else if (selectedMediaFeedHandler != adaptiveMediaFeedHandler)
                                    {
                                        if (adaptiveMediaFeedHandler != null)
                                        {
                                            adaptiveMediaFeedHandler.UnregisterEvent(adaptiveMediaReady);
                                        }
                                        adaptiveMediaFeedHandler = selectedMediaFeedHandler;
                                        adaptiveMediaFeedHandler.RegisterEvent(adaptiveMediaReady, DateTime.MinValue, -1);
                                    }
                                }
                            }
                        }

                        // Wait until the next ping is due
                        DateTime now = DateTime.UtcNow;
                        // When the ping is already due, pauseTime stays zero, so WaitAny only
                        // checks the events and returns at once.
                        pauseTime = TimeSpan.Zero;
                        if (now < pingTime)
                        {
                            pauseTime = pingTime - now;
                        }
                        // The exitContext argument false means the wait keeps the current
                        // synchronization context.
                        int waitResult = WaitHandle.WaitAny(waitForEvents, pauseTime, false);
                        if (!_stop)
                        {
                            switch (waitResult)
                            {
                                // New primary media: fetch the next frame after the stored
                                // position; if the stream was removed, the loop ends and the
                                // connection is closed after cleanup.
                                case 2:
                                    if (!primaryMediaFeedHandler.StreamRemoved)
                                    {
                                        GenericFrame frame = primaryMediaFeedHandler.GetNextMedia(mediaReady, _lastKeyFrameTime, _lastSentFrameIndex);
                                        CheckToWriteLiveImage(frame, primaryMediaFeedHandler);
                                    }
                                    else
                                    {
                                        _stop = true;
                                    }
                                    break;
                                // The adaptive stream has data, so it becomes the primary stream
                                // and the old primary's registration is dropped.
                                case 3:
                                    if (!adaptiveMediaFeedHandler.StreamRemoved)
                                    {
                                        primaryMediaFeedHandler.UnregisterEvent(mediaReady);
                                        primaryMediaFeedHandler = adaptiveMediaFeedHandler;
                                        adaptiveMediaFeedHandler = null;

                                        // Filters and position restart for the new stream; for
                                        // example _jpegFrameCount of 1 makes its first frame pass
                                        // the count filter.
                                        _lastKeyFrameTime = DateTime.MinValue;
                                        _lastSentFrameIndex = -1;
                                        _jpegFrameCount = 1; // Send first frame
                                        _jpegTimeNextFrame = DateTime.MinValue;

                                        // The new primary is registered on mediaReady before its
                                        // adaptiveMediaReady registration is removed, and its
                                        // first frame is written at once rather than waiting for
                                        // another signal.
                                        primaryMediaFeedHandler.RegisterEvent(mediaReady, _lastKeyFrameTime, _lastSentFrameIndex);
                                        primaryMediaFeedHandler.UnregisterEvent(adaptiveMediaReady);
                                        GenericFrame frame = primaryMediaFeedHandler.GetNextMedia(mediaReady, _lastKeyFrameTime, _lastSentFrameIndex);
                                        CheckToWriteLiveImage(frame, primaryMediaFeedHandler);
                                    }
                                    else
                                    {
                                        _stop = true;
                                    }
                                    break;
                                // Status events were queued by device_DeviceStateChanged.
                                case 1: {
                                        LiveFeedStatus[] ls;
                                        lock (_statusLock)
                                        {
                                            // Copy everything, and empty queue and reset event, then exit lock and handle local array
                                            ls = _statusQueue.ToArray();
                                            // Clearing and resetting inside the lock means a
                                            // status enqueued right after the lock is released
                                            // sets the event again and is not lost; writing
                                            // happens outside the lock so the device's event
                                            // thread is not held up by socket I/O.
                                            _statusQueue.Clear();
                                            _statusReady.Reset();
                                        }
                                        foreach (LiveFeedStatus ns in ls)
                                        {
                                            if (WriteLiveStatus(ns))
                                            {
                                                pingTime = DateTime.UtcNow + twoSeconds;
                                            }
                                        }
                                    }
                                    break;

                                // No event within pauseTime: a null status makes WriteLiveStatus
                                // send a ping.
                                case WaitHandle.WaitTimeout: // Timeout - We should send ping or status now
                                    if (WriteLiveStatus(null))
                                    {
                                        pingTime = DateTime.UtcNow + twoSeconds;
                                    }
                                    break;

                                // Stop event from Stop.
                                case 0: // Signal !_stop or stopEvent
                                    _stop = true;
                                    break;
                                default:
                                    // Unknown results...hmm
                                    break;
                            }
                        }

                    }
                    catch (IOException ioe)
                    {
                        // Write failures on the client connection end the loop and ask the
                        // connection to close.
                        Logger.LogDebug("IOException in LiveFeedThread, closing down: {ExceptionMessage}", ioe.Message);
                        _parent.Connection.SignalClose();
                        _stop = true;
                    }
                    catch (SocketException se)
                    {
                        Logger.LogDebug("SocketException in LiveFeedThread, closing down: {ExceptionMessage}", se.Message);
                        _parent.Connection.SignalClose();
                        _stop = true;
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Other errors are logged and the loop continues with the next wait.
                        Logger.LogError("Exception in LiveFeedThread: {Exception}", ex);
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.LogError("Exception in LiveFeedThread (outer): {ExceptionMessage}", ex.Message);
            }
            finally
            {
                try
                {
                    // We were asked to stop, so clean up!
                    primaryMediaFeedHandler.UnregisterEvent(mediaReady);
                    // Unsubscribing with a new delegate works because delegates compare equal by
                    // target and method.
                    _device.DeviceStateChanged -= new EventHandler<DeviceStateChangedEventArgs>(device_DeviceStateChanged);
                    _isRunning = false;
                    // Raises the stopped trigger and audit entry only if SignalStart ran.
                    SignalStop();
                }
                catch { }

                // Disposed here on the live thread, which is the only caller of WriteLiveData.
                _liveTranscoder?.Dispose();
                _liveTranscoder = null;
                _liveVideoAnalysis?.Dispose();
                _liveVideoAnalysis = null;
            }

            try
            {
                // Runs after cleanup: if the loop ended because the device stopped or the stream
                // was removed, the client connection is closed too.
                if (!_device.IsStarted || primaryMediaFeedHandler.StreamRemoved)
                {
                    Logger.LogWarning("ImageServerRequestHandler, LiveFeedHandler is stopping due to device feed or stream has been stopped. Closing connection.");
                    _parent.Connection.SignalClose();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch { }
        }


        /// <summary>
        /// Invoked when there is a change in the Device State
        /// Will queue up the status, call a wait event so device state changes gets delivered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">the device state, whether started, in motion or recording</param>
        void device_DeviceStateChanged(object sender, DeviceStateChangedEventArgs e)
        {
            // Runs on the device's event thread; each call queues a full snapshot of the five
            // device flags, and the flags it does not report are left NotSet.
            if (!_stop)
            {
                lock (_statusLock)
                {
                    LiveFeedStatus newStatus = new LiveFeedStatus(DateTime.UtcNow);
                    newStatus.CameraLiveFeedStarted = e.State.IsFeedStarted ? TristateBool.True : TristateBool.False;
                    newStatus.Motion = e.State.IsInMotion ? TristateBool.True : TristateBool.False;
                    newStatus.Recording = e.State.IsRecording ? TristateBool.True : TristateBool.False;
                    newStatus.CameraConnectionLost = e.State.IsConnectionBroken ? TristateBool.True : TristateBool.False;
                    newStatus.LiveRestricted = e.State.IsLiveRestricted ? TristateBool.True : TristateBool.False;
                    newStatus.EventNotification = TristateBool.NotSet;
                    newStatus.DatabaseError = TristateBool.NotSet;
                    newStatus.ClientFeedStopped = TristateBool.NotSet;
                    // Setting _statusReady wakes the live thread at wait index 1.
                    _statusQueue.Enqueue(newStatus);
                    _statusReady.Set();

                    // We already have the current state of the device, so let this just be an event telling us the device is off
                    _stop = !e.State.IsStarted;
                }
            }
        }

        void SignalStart()
        {
            lock (this)
            {
                // Arms SignalStop and posts the started trigger, tagged with this connection's id.
                _signalStopEvent = true;
                TriggerEvent te = new TriggerEvent(_requestedFeedId, ImageServerRequestHandler.LiveRequestStartedEventID);
                te.MetaData.SetMetadataAsGuid(KnownMetaDataNames.WebserverConnectionId, _parent.Connection.Id, EventMetaData.MetaTypeEnum.WebserverConnectionId);
                _recorderEnviroment.RuleEngine.AddTriggerEvent(te);
            }
        }

        void SignalStop()
        {
            lock (this)
            {
                // Only the first call after SignalStart acts, so a stop reached by several paths
                // is logged once.
                if (_signalStopEvent)
                {
                    _signalStopEvent = false;
                    _parent.AuditLogLiveEnded(_device.Name);
                    TriggerEvent te = new TriggerEvent(_requestedFeedId, ImageServerRequestHandler.LiveRequestStoppedEventID);
                    te.MetaData.SetMetadataAsGuid(KnownMetaDataNames.WebserverConnectionId, _parent.Connection.Id, EventMetaData.MetaTypeEnum.WebserverConnectionId);
                    _recorderEnviroment.RuleEngine.AddTriggerEvent(te);
                }
            }
        }


        void CheckToSendInitialImage(IMediaFeedHandler feedHandler)
        {
            try
            {
                if (_sendInitialImage)
                {

                    int liveCompressionRate = _parent.LiveCompressionRate;
                    Transcoding transcoding = _transcoding;
                    // The parent can force JPEG re-encoding for the current compression rate; in
                    // that case the initial image is transcoded as a keyframe.
                    if (transcoding == Transcoding.None
                        && _parent.ReencodeToJpeg(liveCompressionRate))
                    {
                        transcoding = Transcoding.KeyFramesOnly;
                    }

                    // Tries the live buffer first; if that yields a keyframe, it is written and
                    // its position is recorded so the live stream resumes after it.
                    GenericFrame frame = feedHandler.FindLastKeyframe();
                    if (frame != null)
                    {
                        try
                        {
                            WriteLiveData(
                                frame,
                                transcoding == Transcoding.AllFrames || transcoding == Transcoding.KeyFramesOnly,
                                liveCompressionRate);
                        }
                        finally
                        {
                            // Position and release happen in finally, so the frame is released
                            // even when the write throws.
                            _lastKeyFrameTime = frame.SyncTimestamp;
                            _lastSentFrameIndex = frame.FrameIndex;
                            feedHandler.ReleaseFrame(ref frame);
                        }
                    }
                    else
                    {
                        // No live keyframe: falls back to the newest recorded GOP and sends its
                        // first frame. This frame does not update the stored live position.
                        using (IMediaStorageReader reader = _device.BrowseMediaFactory.GetMediaStorageReader(new RequestMediaDataType[1]))
                        {
                            // Move to some recording
                            if (reader.MoveLast())
                            {
                                // Grab a Gop
                                using (GenericGop gop = reader.GetGop())
                                {
                                    if (gop != null)
                                    {
                                        GenericFrame gopFrame = gop.GetGenericFrame(0);
                                        // The recorded frame is sent only if browse access is
                                        // allowed at the GOP start, a restricted-media search
                                        // exists, and playback is not restricted at the frame's
                                        // time.
                                        if (_recorderEnviroment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(_parent._activeSTI, _parent._deviceSecurityBrowse, _requestedFeedId, gop.BeginTimestamp))
                                        {
                                            IRestrictedMediaSearch search = _parent._restrictedMediaSearch;
                                            if (search != null && !search.IsPlaybackRestricted(gopFrame.Timestamp))
                                            {
                                                WriteLiveData(
                                                    gopFrame,
                                                    transcoding == Transcoding.AllFrames || transcoding == Transcoding.KeyFramesOnly,
                                                    liveCompressionRate);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // Failed to send image, the stream however needs to be registered anyway. Could happen if a frame is in an unpacked database, or maybe other errors
            }
        }


        /// <summary>
        /// Decides whether a live frame is written, applying motion gating, transcoding mode and
        /// rate filters, and then always records its position and releases it.
        /// </summary>
        void CheckToWriteLiveImage(GenericFrame frame, IMediaFeedHandler feedHandler)
        {
            if (frame != null)
            {
                try
                {
                    if (_writeImages)
                    {
                        // Despite its name, this flag means the frame will be written;
                        // WriteLiveData gets a separate flag for actual transcoding.
                        bool transcodeToJpeg = false;

                        int liveCompressionRate = _parent.LiveCompressionRate;
                        Transcoding transcoding = _transcoding;
                        if (transcoding == Transcoding.None
                            && _parent.ReencodeToJpeg(liveCompressionRate))
                        {
                            // A forced re-encode of a None request uses AllFrames or KeyFramesOnly
                            // according to _transcodeAllFrames.
                            transcoding = _transcodeAllFrames ? Transcoding.AllFrames : Transcoding.KeyFramesOnly;
                        }

                        // Passthrough: with no rate reduction or a relative rate of 1, every frame
                        // is written; JPEG frames go through the rate filter; other codecs send
                        // keyframes only.
                        if (transcoding == Transcoding.None)
                        {
                            if (!_mpegSyncFramesOnly || _jpegFrameFilter == 1)
                            {
                                // If no filtering write (non transcoded) mjpeg frames even if not sync frames
                                transcodeToJpeg = true;
                            }
                            else if (_simpleJpegAnalysis.IsJpeg(frame))
                            {
                                transcodeToJpeg = CheckToWriteLiveJpeg(frame);
                            }
                            else
                            {
                                // is mpeg
                                // handle keyframes only
                                transcodeToJpeg = !_mpegSyncFramesOnly || frame.IsKeyframe;
                                // The JPEG filter is reset on non-JPEG frames, so if the stream
                                // turns to JPEG its first frame passes.
                                _jpegFrameCount = 1; // Send first frame
                                _jpegTimeNextFrame = DateTime.MinValue;
                            }
                            // Check for new key frame to restart writing after motion stopped
                            if (transcodeToJpeg
                                && _needKeyFrame)
                            {
                                // Need a key frame first
                                if (!frame.IsKeyframe)
                                {
                                    // Wait for a key frame
                                    transcodeToJpeg = false;
                                }
                                else
                                {
                                    // The first keyframe after motion resumes clears the wait, and
                                    // later frames pass normally.
                                    _needKeyFrame = false;
                                }
                            }
                        }
                        else if (transcoding == Transcoding.AllFrames
                            || (frame.IsKeyframe && transcoding == Transcoding.KeyFramesOnly))
                        {
                            // Transcoded frames pass the rate filter; with KeyFramesOnly, frames
                            // that are not keyframes are dropped before the filter runs.
                            transcodeToJpeg = CheckToWriteLiveJpeg(frame);
                        }

                        if (transcodeToJpeg)
                        {
                            WriteLiveData(
                                frame,
                                transcoding == Transcoding.AllFrames || transcoding == Transcoding.KeyFramesOnly,
                                liveCompressionRate);
                        }
                    }
                    else
                    {
                        // Reset if stream has stopped to reset filter
                        _jpegFrameCount = 1; // Send first frame
                        // While images are paused, both filters are reset, so the first frame
                        // after resuming passes them.
                        _jpegTimeNextFrame = DateTime.MinValue;
                    }
                }
                finally
                {
                    // Runs even for skipped or failed frames, so GetNextMedia always moves on past
                    // this frame.
                    _lastKeyFrameTime = frame.SyncTimestamp;
                    _lastSentFrameIndex = frame.FrameIndex;
                    feedHandler.ReleaseFrame(ref frame);
                }
            }
        }

        /// <summary>
        /// Rate filter: uses the absolute time gap when one is set, otherwise the every-Nth-frame
        /// count; it returns whether to send.
        /// </summary>
        bool CheckToWriteLiveJpeg(GenericFrame frame)
        {
            bool transcodeToJpeg = false;
            // With a 333 ms gap and next time MinValue, a frame at time t is sent and the next
            // time becomes t, because MinValue + 333 ms is earlier. A frame at t+100 is sent and
            // moves the next time to t+333. Frames at t+200 and t+300 are skipped, and t+400 is
            // sent.
            if (_jpegTimeFilter != TimeSpan.Zero)
            {
                if (frame.Timestamp > _jpegTimeNextFrame)
                {
                    transcodeToJpeg = true;
                    // The next time moves by one gap, and is pulled up to the frame time if the
                    // stream has fallen behind, so no burst of catch-up frames follows.
                    _jpegTimeNextFrame += _jpegTimeFilter;
                    if (frame.Timestamp > _jpegTimeNextFrame)
                    {
                        _jpegTimeNextFrame = frame.Timestamp;
                    }
                }
            }
            else
            {
                // With a filter of 3 and count 1: the first frame sends and resets the count to 3,
                // the next two are skipped, and the third sends.
                _jpegFrameCount--;
                if (_jpegFrameCount == 0)
                {
                    transcodeToJpeg = true;
                    _jpegFrameCount = _jpegFrameFilter;
                }
            }

            return transcodeToJpeg;
        }

        void WriteLiveData(GenericFrame frame, bool transcodeToJpeg, int liveCompressionRate)
        {
            ILiveTranscoder transcoder = null;
            ISimpleVideoAnalysis videoAnalysis = null;
            // Transcoder and analysis are created only when a JPEG re-encode is needed; otherwise
            // the parent receives nulls.
            if (transcodeToJpeg)
            {
                transcoder = LiveTranscoder;
                videoAnalysis = LiveVideoAnalysis;
            }

            // Exceptions from the parent write, such as IOException, propagate to the live loop,
            // which closes the connection.
            _parent.WriteLiveResponse(_requestId, frame, transcodeToJpeg, transcoder, videoAnalysis, liveCompressionRate);
        }


        /// <summary>
        /// Returns true when something was written, so the caller can push the next ping back; a
        /// null status always writes a ping.
        /// </summary>
        bool WriteLiveStatus(LiveFeedStatus status)
        {
            bool statusSent = false;
            if (status != null)
            {
                // In motion-only mode, a change in motion switches image writing on or off and
                // reports it to the client as ClientFeedStopped.
                if (_imagesOnMotionOnly
                    && status.Motion != TristateBool.NotSet
                    && status.Motion != _isInMotion)
                {
                    _isInMotion = status.Motion;
                    _writeImages = _isInMotion == TristateBool.True;
                    if (_writeImages)
                    {
                        status.ClientFeedStopped = TristateBool.False;
                    }
                    else
                    {
                        status.ClientFeedStopped = TristateBool.True;
                        _needKeyFrame = true;
                    }
                }
                // Works on a copy so the queued status keeps its full values for _prevstatus.
                LiveFeedStatus s = new LiveFeedStatus(status);
                if (s.CameraConnectionLost != TristateBool.NotSet && s.CameraConnectionLost == _prevstatus.CameraConnectionLost)
                {
                    s.CameraConnectionLost = TristateBool.NotSet;
                }
                if (s.CameraLiveFeedStarted != TristateBool.NotSet && s.CameraLiveFeedStarted == _prevstatus.CameraLiveFeedStarted)
                {
                    s.CameraLiveFeedStarted = TristateBool.NotSet;
                }
                if (s.ClientFeedStopped != TristateBool.NotSet && s.ClientFeedStopped == _prevstatus.ClientFeedStopped)
                {
                    s.ClientFeedStopped = TristateBool.NotSet;
                }
                if (s.DatabaseError != TristateBool.NotSet && s.DatabaseError == _prevstatus.DatabaseError)
                {
                    s.DatabaseError = TristateBool.NotSet;
                }
                if (s.EventNotification != TristateBool.NotSet && s.EventNotification == _prevstatus.EventNotification)
                {
                    s.EventNotification = TristateBool.NotSet;
                }
                if (s.Motion != TristateBool.NotSet && s.Motion == _prevstatus.Motion)
                {
                    s.Motion = TristateBool.NotSet;
                }
                if (s.Recording != TristateBool.NotSet && s.Recording == _prevstatus.Recording)
                {
                    s.Recording = TristateBool.NotSet;
                }
                if (s.LiveRestricted != TristateBool.NotSet && s.LiveRestricted == _prevstatus.LiveRestricted)
                {
                    s.LiveRestricted = TristateBool.NotSet;
                }
                // Written only if at least one field differs from the last status sent; a status
                // that repeats everything is dropped and returns false.
                if (s.CameraConnectionLost != TristateBool.NotSet || s.CameraLiveFeedStarted != TristateBool.NotSet || s.ClientFeedStopped != TristateBool.NotSet || s.DatabaseError != TristateBool.NotSet || s.EventNotification != TristateBool.NotSet || s.Motion != TristateBool.NotSet || s.Recording != TristateBool.NotSet || s.LiveRestricted != TristateBool.NotSet)
                {
                    _parent.WriteStatusResponse(s);
                    // Stores the unmasked status, so a field that was NotSet here will be sent
                    // again the next time it has a value.
                    _prevstatus = new LiveFeedStatus(status);
                    statusSent = true;
                }
            }
            else
            {
                // A ping is a status built from only the current time, sent unconditionally.
                _parent.WriteStatusResponse(new LiveFeedStatus(DateTime.UtcNow)); // Ping
                statusSent = true;
            }
            return statusSent;
        }
    }
}
