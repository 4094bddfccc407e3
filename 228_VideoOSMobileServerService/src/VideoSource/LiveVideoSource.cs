using System;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// Base VideoSource that contains all default behavior.
    /// </summary>
    internal class LiveVideoSource : IRsVideo, IVideoSourceQuality, VideoOS.Mobile.Portable.Interfaces.IControl, IRsControl, IDisposable
    {
        /// <summary>
        /// Generic camerafeed.
        /// </summary>
        protected LiveSource LiveSource;

        /// <summary>
        /// Camera which streams.
        /// </summary>
        public Item Camera { get; private set; }

        private enum States
        {
            Stopped,
            GoingToLive,
            Live,
            GoingToStop
        }

        protected readonly ConnectionQualityMeter QualityMeter;
        private readonly VideoParamsHelper.StreamType _streamType;
        private uint _eventsSent;
        private readonly object _mutex = new object();
        private bool _disposed;

        private States _currState = States.Stopped;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="camera">Live source connected to this camera</param>
        internal LiveVideoSource(Item camera)
        {
            Camera = camera;
            _eventsSent = 0;

            // Calls the virtual CreateRsChannel before QualityMeter is set, so an override must
            // not use QualityMeter or other fields that the derived constructor has not yet set.
            // The base version throws, so only subclasses that override it can be built.
            CreateRsChannel();

            // The five-second window sets the period the reported connection quality is measured
            // over.
            QualityMeter = new ConnectionQualityMeter(new TimeSpan(0,0,5));

            _disposed = false;
        }

        /// <summary>
        /// Camera content event - allows derives implementations to inject data into the data stream
        /// </summary>
        /// <param name="sender">LiveSource</param>
        /// <param name="e">Event arguments</param>
        protected virtual void LiveSourceContentEventHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Creates an instance of a live source and subscribe to events
        /// </summary>
        public virtual bool CreateRsChannel()
        {
            throw new NotImplementedException("CreateRsChannel should be implemented in derivates");
        }

        /// <summary>
        /// Initializes rs resources with the Rs server
        /// </summary>
        /// <returns>
        /// True if the environment has successfully configured allocated rs resources, otherwise false
        /// </returns>
        public bool InitRsChannel()
        {
            // Init is only attempted when a channel exists. The result reports whether one
            // existed, not whether Init succeeded.
            if (LiveSource != null)
                LiveSource.Init();

            return LiveSource != null;
        }

        /// <summary>
        /// Destroys the Rs channel
        /// </summary>
        /// <returns>True if the RS channel was destroyed successfully</returns>
        public virtual bool CloseRsChannel()
        {
            var retVal = LiveSource != null;
            Stop();
            
            if (LiveSource != null)
                LiveSource.Close();
            // Cleared after Close, so a later Close returns false and does not close the channel
            // again.
            LiveSource = null;
            
            return retVal;
        }

        #region IVideoSource implementation

        /// <summary>
        /// Event that will be fired when a VideoData is availible
        /// </summary>
        public OnVideoData OnData { get; set; }

        /// <summary>
        /// Event that will be fired when an event such as loss of connection is available
        /// </summary>
        public OnEventData OnEvent { get; set; }

        /// <summary>
        /// Event that will be fired when a state change is received due to the channel failing to work properly. 
        /// </summary>
        public OnFailCallback OnFail { get; set; }

        /// <summary>
        /// Toggles the playback on and off
        /// </summary>
        public bool IsPaused
        {
            // Throws if LiveSource is null, which it is after CloseRsChannel.
            get { return !LiveSource.LiveModeStart; }
            set { LiveSource.LiveModeStart = !value; }
        }
        #endregion

        internal void StartStreaming()
        {
            // Only a stopped source starts, so a second Start does not subscribe the handlers
            // twice. Callers outside Start must take _mutex themselves.
            if (_currState != States.Stopped) return;
            _currState = States.GoingToLive;
            LiveSource.LiveStatusEvent += LiveSourceStatusEventHandler;
            LiveSource.LiveContentEvent += LiveSourceContentEventHandler;
            LiveSource.LiveModeStart = true;
            _currState = States.Live;
        }

        public void Start()
        {
            lock (_mutex)
            {
                StartStreaming();
            }
        }

        public void Stop()
        {
            lock (_mutex)
            {
                StopStreaming();
            }
        }

        internal void StopStreaming()
        {
            // Only a live source stops, so Stop can be called repeatedly, as Dispose does, without
            // unsubscribing twice.
            if (_currState != States.Live) return;
            _currState = States.GoingToStop;
            LiveSource.LiveModeStart = false;
            LiveSource.LiveStatusEvent -= LiveSourceStatusEventHandler;
            LiveSource.LiveContentEvent -= LiveSourceContentEventHandler;
            _currState = States.Stopped;
        }

        /// <summary>
        /// Camera status event
        /// </summary>
        /// <param name="sender">LiveSource</param>
        /// <param name="e">Event args</param>
        protected virtual void LiveSourceStatusEventHandler(object sender, EventArgs e)
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            if (e is LiveStatusEventArgs args)
            {
                if (OnEvent != null)
                {
                    // Every event that changes a flag is forwarded, but events with no changed
                    // flags are forwarded only while fewer than five events have been sent. This
                    // lets the first few status events reach the client and keeps repeated
                    // unchanged events from flooding it.
                    if (args.ChangedStatusFlags != StatusFlags.None || _eventsSent < 5)
                    {
                        OnEvent(args);
                        // Counts only forwarded events, and the count never resets, so the limit
                        // of five holds for the life of the source.
                        _eventsSent++;
                    }
                }

                // OnFail fires only when one of these flags both changed in this event and is
                // currently set. A flag that clears again, or one that stays set without changing,
                // does not raise it a second time.
                if (IsChangedAndSetFlag(args, StatusFlags.CameraConnectionLost) ||
                    IsChangedAndSetFlag(args,StatusFlags.VideoSourceOffline) ||
                    IsChangedAndSetFlag(args, StatusFlags.PayloadReplaced))
                {
                    OnFail?.Invoke(args);
                }
            }
        }

        private LiveStatusEventArgs CreateConnectionLostArgs()
        {
            var retVal = new LiveStatusEventArgs
            {
                ChangedStatusFlags = StatusFlags.CameraConnectionLost,
                CurrentStatusFlags = StatusFlags.CameraConnectionLost
            };

            return retVal;
        }

        protected void LiveSourceContentExceptionEvent(object sender, Exception e)
        {
            // A content exception goes through the same path as a status event that reports a lost
            // connection. The client sees it as a ConnectionLost event, and OnFail fires because
            // that flag is marked as both changed and set.
            var retVal = CreateConnectionLostArgs();
            LiveSourceStatusEventHandler(sender, retVal);
        }

        private LiveStatusEventArgs _lastReceivedEvents;
        private void PrintStatusEvents(LiveStatusEventArgs args)
        {
            if (_lastReceivedEvents != null)
            {
                if (_lastReceivedEvents.CurrentStatusFlags != args.CurrentStatusFlags &&
                    args.ChangedStatusFlags == StatusFlags.None)
                {
                    Windows.Log.Log.Error("+-+-+-+-+-+-+-+-+-+-+-+-+", "Inconsistent settings !!!");
                }
            }
            _lastReceivedEvents = args;
        }

        private bool IsChangedAndSetFlag(LiveStatusEventArgs args, StatusFlags flag)
        {
            // Both masks must contain the flag, so the flag has just turned on.
            var retVal = (args.ChangedStatusFlags & flag) != StatusFlags.None &&
                         (args.CurrentStatusFlags & flag) != StatusFlags.None;
            return retVal;
        }

        #region IVideoSourceQuality implementation
        
        public VideoOS.Mobile.Portable.MetaChannel.CommEntries.ConnectionQuality GetInputConnectionQuality()
        {
            return QualityMeter.Quality;
        }

        internal VideoOS.Mobile.Portable.MetaChannel.CommEntries.Camera GetCameraParams()
        {
            var retVal = new VideoOS.Mobile.Portable.MetaChannel.CommEntries.Camera()
            {
                CameraId = Camera.FQID.ObjectId,
                CameraName = Camera.Name,
                RecordingServerId = Camera.FQID.ServerId.Id,
                RecordingServerName = Camera.FQID.ServerId.ServerHostname
            };
            return retVal;
        }
        #endregion


        /// <summary>
        /// Destructor
        /// </summary>
        ~LiveVideoSource()
        {
            // The finalizer passes false, so Stop and CloseRsChannel do not run on the finalizer
            // thread when Dispose was never called.
            Dispose(false);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called on Dispose
        /// </summary>
        /// <param name="disposing">If true cleanup managed resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (_disposed) return;
            if (disposing)
            {
                Stop();
                CloseRsChannel();
            }
            _disposed = true;
        }
    }




    /// <summary>
    /// VideoSource for Live
    /// </summary>
    internal class JpegLiveVideoSource : LiveVideoSource, IRsTranscodedVideo
    {
        private JPEGLiveSource _jpegLiveSource;

        internal JpegLiveVideoSource(Item camera, bool allowUpscaling, int nQuality  = 90, bool keyFramesOnly = false)
            : base(camera)
        {
            // These setters run after the base constructor has already called CreateRsChannel, so
            // _jpegLiveSource is set by this point. Quality defaults to 90 and is passed to the
            // Compression setting.
            SetKeepAspectRatio();
            SetQuality(nQuality);
            SetKeyFramesOnly(keyFramesOnly);
            SetAllowUpscaling(allowUpscaling);
        }

        private void SetAllowUpscaling(bool allowUpscaling)
        {
            if (_jpegLiveSource != null)
                _jpegLiveSource.AllowUpscaling = allowUpscaling;

        }

        private void SetKeyFramesOnly(bool keyFramesOnly)
        {
            if (_jpegLiveSource != null)
                _jpegLiveSource.KeyFramesOnly = keyFramesOnly;
        }

        private void SetKeepAspectRatio()
        {
            if (_jpegLiveSource != null)
                _jpegLiveSource.SetKeepAspectRatio(true, false);
        }

        /// <summary>
        /// Creates an instance of JPEGLiveSource and subscribe to events
        /// </summary>
        public override bool CreateRsChannel()
        {
            _jpegLiveSource = new JPEGLiveSource(Camera);
            LiveSource = _jpegLiveSource;
            return LiveSource != null;
        }

        /// <summary>
        /// Destroys the Rs channel
        /// </summary>
        /// <returns>True if the RS channel was destroyed successfully</returns>
        public override bool CloseRsChannel()
        {
            // Clears the typed reference before the base class closes and clears the shared
            // LiveSource.
            _jpegLiveSource = null;
            return base.CloseRsChannel();
        }

        #region IRsTranscodedVideo implementation

        /// <summary>
        /// Calls between BeginParamsChange and EndParamsChange are collected, and the source
        /// applies them together when updates resume.
        /// </summary>
        public void BeginParamsChange()
        {
            if (_jpegLiveSource != null)
                _jpegLiveSource.SuspendSettingsUpdate();
        }

        public void SetWidthHeight(int width, int height)
        {
            if (_jpegLiveSource != null)
            {
                _jpegLiveSource.Width = width;
                _jpegLiveSource.Height = height;
                // Width and Height are assigned first, and then the call applies them together.
                _jpegLiveSource.SetWidthHeight();
            }
        }

        public void SetCropping(double left, double top, double width, double height)
        {
            if (_jpegLiveSource != null)
                _jpegLiveSource.SetCropRectangle(left, top, width, height);
        }

        public void SetQuality(int quality)
        {
            if (_jpegLiveSource != null)
                _jpegLiveSource.Compression = quality;
        }

        public void SetFPS(int fps)
        {
            if (_jpegLiveSource != null)
                _jpegLiveSource.FPS = fps;
        }

        public void SetCustomData(object data)
        {
            if (_jpegLiveSource != null)
                _jpegLiveSource.CustomData = data;
        }

        public void EndParamsChange()
        {
            if (_jpegLiveSource != null)
                _jpegLiveSource.ResumeSettingsUpdate();
        }

        #endregion
    }

}
