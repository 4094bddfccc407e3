/*
 * Shows a video stream in a WPF control by forwarding connect, live, playback, navigation and
 * panoramic-lens requests to a VideoImageManager obtained for the current thread. It keeps local
 * copies of mode, connection state, render information and diagnostic text, and raises a change
 * event when each one actually changes. Connect registers the presenter and hands one shared
 * RenderingParameters object to the manager, which later calls resend after changes; Disconnect
 * unregisters the presenter and closes the secondary views, and Close also releases the manager.
 * Main presenter resizes are batched by a 100 ms background delay, then applied on the dispatcher.
 * Two frame-rate counters feed fps text into the diagnostic handler.
 */
namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;
    using System.Windows.Threading;
    using System.Xml;
    using VideoOS.Toolkit;
    using VideoOS.UI.Common.WPF.VideoPlayer.Resources;
    using VideoOS.UI.Common.WPF.VideoPlayer.Util;

    public partial class VideoImage : UserControl
    {
        /// <summary>
        /// Mutable settings object that is passed to the manager; VideoImage keeps one instance,
        /// changes it in place and resends it.
        /// </summary>
        public class RenderingParameters : IImageRenderingParameters
        {
            #region IImageRenderingParameters
            /// <summary>
            /// See <see cref="IImageRenderingParameters.ID"/>
            /// </summary>
            public int ID { get; set; }

            /// <summary>
            /// See <see cref="IImageRenderingParameters.BufferTimeSpan"/>
            /// </summary>
            public TimeSpan BufferTimeSpan { get; set; }
            /// <summary>
            /// See <see cref="IImageRenderingParameters.WindowWidth"/>
            /// </summary>
            public int WindowWidth { get; set; }
            /// <summary>
            /// See <see cref="IImageRenderingParameters.WindowHeight"/>
            /// </summary>
            public int WindowHeight { get; set; }
            /// <summary>
            /// See <see cref="IImageRenderingParameters.KeepAspectRatio"/>
            /// </summary>
            public bool KeepAspectRatio { get; set; }

            /// <summary>
            /// See <see cref="IImageRenderingParameters.NumberOfDecodingThreads"/>
            /// </summary>
            public int NumberOfDecodingThreads { get; set; }

            /// <summary>
            /// See <see cref="IImageRenderingParameters.HardwareAcceleration"/>
            /// </summary>
            public IImageRenderingParameters.DecodingHardwareSelection HardwareAcceleration { get; set; }

            /// <summary>
            /// See <see cref="IImageRenderingParameters.RemovableMasksLifted"/>
            /// </summary>
            public bool RemovableMasksLifted { get; set; }

            /// <summary>
            /// See <see cref="IImageRenderingParameters.PreferredDeinterlaceMode"/>
            /// </summary>
            public IImageRenderingParameters.DeinterlaceMode PreferredDeinterlaceMode { get; set; }

            /// <summary>
            /// See <see cref="IImageRenderingParameters.AdaptiveStreaming"/>
            /// </summary>
            public bool AdaptiveStreaming { get; set; }

            /// <summary>
            /// See <see cref="IImageRenderingParameters.AdaptivePlayback"/>
            /// </summary>
            public bool AdaptivePlayback { get; set; }

            /// <summary>
            /// See <see cref="IImageRenderingParameters.RenderingMethodToUse"/>
            /// </summary>
            public IImageRenderingParameters.RenderingMethod RenderingMethodToUse { get; set; }


            #endregion IImageRenderingParameters

            public override string ToString()
            {
                return $"{nameof(ID)}={ID}, {nameof(BufferTimeSpan)}={BufferTimeSpan}, {nameof(WindowWidth)}={WindowWidth}, {nameof(WindowHeight)}={WindowHeight}, " +
                    $"{nameof(KeepAspectRatio)}={KeepAspectRatio}, {nameof(NumberOfDecodingThreads)}={NumberOfDecodingThreads}, {nameof(HardwareAcceleration)}={HardwareAcceleration}, " +
                    $"{nameof(RemovableMasksLifted)}={RemovableMasksLifted}, {nameof(PreferredDeinterlaceMode)}={PreferredDeinterlaceMode}, {nameof(AdaptiveStreaming)}={AdaptiveStreaming}, {nameof(AdaptivePlayback)}={AdaptivePlayback}, {nameof(RenderingMethodToUse)}={RenderingMethodToUse}";
            }

            /// <summary>
            /// Merges incoming parameters into this object and returns true only if at least one
            /// property really changed, so callers can skip resending unchanged settings. A null
            /// list returns false, and unmatched parameter types are ignored. ID, window size,
            /// KeepAspectRatio and RenderingMethodToUse are never set here. If the list holds two
            /// entries of the same type, the later one wins. Example: BufferTime equal to the
            /// current BufferTimeSpan leaves updated false.
            /// </summary>
            internal bool UpdateValues(List<IRenderingParameter> renderingParameters)
            {
                bool updated = false;
                if (renderingParameters != null)
                {
                    foreach (var renderingParameter in renderingParameters)
                    {
                        switch (renderingParameter)
                        {
                            case RenderingParameterBufferTime bufferTime:
                                if (BufferTimeSpan != bufferTime.Value)
                                {
                                    BufferTimeSpan = bufferTime.Value;
                                    updated = true;
                                }
                                break;
                            case RenderingParameterPreferredDeinterlaceMode preferredDeinterlaceMode:
                                // The raw value is converted with ToDeinterlaceMode both for the
                                // comparison and for the assignment, so the stored property holds
                                // the converted value.
                                if (PreferredDeinterlaceMode != preferredDeinterlaceMode.Value.ToDeinterlaceMode())
                                {
                                    PreferredDeinterlaceMode = preferredDeinterlaceMode.Value.ToDeinterlaceMode();
                                    updated = true;
                                }
                                break;
                            case RenderingParameterHardwareAcceleration hardwareAcceleration:
                                // The int is mapped by ToDecodingHardwareSelection before
                                // comparing; for example 2 becomes HardwareNvidia and 0 becomes
                                // Software.
                                if (HardwareAcceleration != ToDecodingHardwareSelection(hardwareAcceleration.Value))
                                {
                                    HardwareAcceleration = ToDecodingHardwareSelection(hardwareAcceleration.Value);
                                    updated = true;
                                }
                                break;
                            case RenderingParameterAdaptiveStreaming adaptiveStreaming:
                                if (AdaptiveStreaming != adaptiveStreaming.Value)
                                {
                                    AdaptiveStreaming = adaptiveStreaming.Value;
                                    updated = true;
                                }
                                break;
                            case RenderingParameterAdaptivePlayback adaptivePlayback:
                                if (AdaptivePlayback != adaptivePlayback.Value)
                                {
                                    AdaptivePlayback = adaptivePlayback.Value;
                                    updated = true;
                                }
                                break;
                            case RenderingParameterRemovableMasksLifted toggleMasks:
                                if (RemovableMasksLifted != toggleMasks.Value)
                                {
                                    RemovableMasksLifted = toggleMasks.Value;
                                    updated = true;
                                }
                                break;
                            case RenderingParameterNumberOfDecodingThreads decodingThreads:
                                if (NumberOfDecodingThreads != decodingThreads.Value)
                                {
                                    NumberOfDecodingThreads = decodingThreads.Value;
                                    updated = true;
                                }
                                break;
                        }
                    }
                }
                return updated;
            }
        }
        /// <summary>
        /// Events start with empty handlers so they can be raised without a null check.
        /// </summary>
        public event EventHandler ImageRenderInformationChanged = (e, o) => { };
        public event EventHandler ConnectionStateChanged = (e, o) => { };
        public event EventHandler ModeChanged = (e, o) => { };

        public event EventHandler VideoDiagnosticInfoChanged = (e, o) => { };

        public event EventHandler LiveStatusDataChanged = (e, o) => { };

        /// <summary>
        /// The single instance that is sent to the manager on connect and on every later change.
        /// </summary>
        private RenderingParameters _renderingParameters;
        /// <summary>
        /// While this list is not empty, full image resolution (-1 by -1) is requested; see
        /// UpdateRenderingParametersWindowSize.
        /// </summary>
        private List<SecondaryVideoPlayerView> _secondaryVideoPlayerViews = new List<SecondaryVideoPlayerView>();
        VideoImageDiagnosticInfoHandler _videoImageDiagnosticInfoHandler;
        FrameRateCounter _fpsRenderFrameRateCounter;
        FrameRateCounter _fpsLogicFrameRateCounter;
        bool _connected = false;
        /// <summary>
        /// Set when the presenter is first shown by the ImageRenderInformation setter while
        /// connected, and cleared when Disconnect hides it.
        /// </summary>
        bool _videoImagePresenterVisible = false;

        readonly VideoImageManager _videoImageManager;

        /// <summary>
        /// Drives the presenter and the viewport calculation; it is not copied into
        /// _renderingParameters, which Connect sets to true.
        /// </summary>
        private bool __keepAspectRatio = true;
        /// <summary>
        /// Not null while a batched resize is waiting; ApplyWindowSizeChanged clears it so the next
        /// resize starts a new delay.
        /// </summary>
        private Task _applyTaskChangedTask;
        /// <summary>
        /// Set at the start of Close so that a resize still waiting returns without calling the
        /// manager.
        /// </summary>
        private bool _closed;

        /// <summary>
        /// Both frame-rate counters share one handler, which tells them apart by sender. The
        /// manager taken here is matched by ReleaseVideoImageManagerForCurrentThread in Close.
        /// </summary>
        public VideoImage()
        {
            InitializeComponent();
            Id = Guid.NewGuid();
            _videoImagePresenter.WindowSizeChanged += _videoImagePresenter_WindowSizeChanged;
            _renderingParameters = new RenderingParameters();
            _fpsRenderFrameRateCounter = new FrameRateCounter();
            _fpsRenderFrameRateCounter.FrameRateInfoReady += _frameRateCounter_FrameRateInfoReady;
            _fpsLogicFrameRateCounter = new FrameRateCounter();
            _fpsLogicFrameRateCounter.FrameRateInfoReady += _frameRateCounter_FrameRateInfoReady;
            _videoImageDiagnosticInfoHandler = VideoImageDiagnosticInfoHandler.CreateVideoImageDiagnosticInfoHandler(Dispatcher);
            _videoImageDiagnosticInfoHandler.DiagnosticInfoChanged += _videoImageDiagnosticInfoHandler_DiagnosticInfoChanged;
            _videoImageManager = VideoImageManager.GetVideoImageManagerForCurrentThread();
        }

        /// <summary>
        /// The presenter is initialised and registered before VideoImageConnect so that the manager
        /// has it when the connection starts. The connection flag is set last, so the
        /// ImageRenderInformation setter can only show the presenter after connecting.
        /// </summary>
        public void Connect(XmlDocument configurationXml, XmlDocument digitalZoomConfigurationXml, List<IRenderingParameter> renderingParameters, bool multicast, bool forceFullImageResolution)
        {
            _videoImageManager.VideoImageInit(this);
            _videoImageManager.RegisterVideoImagePresenter(this, _videoImagePresenter);

            __forceFullImageResolution = forceFullImageResolution;
            _renderingParameters.KeepAspectRatio = true;
            // -1 requests full resolution. 0 holds the place until the presenter reports a size.
            _renderingParameters.WindowWidth = forceFullImageResolution ? -1 : 0;
            _renderingParameters.WindowHeight = forceFullImageResolution ? -1 : 0;
            // The return value is ignored because the whole parameter set is sent by
            // VideoImageConnect below.
            _renderingParameters.UpdateValues(renderingParameters);

            _videoImageDiagnosticInfoHandler.SetDiagnosticInfo(new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoMulticast, multicast ? Strings.DiagosticInfoOnValue : Strings.DiagosticInfoOffValue));

            _fpsRenderFrameRateCounter.Start();
            _fpsLogicFrameRateCounter.Start();

            _videoImageManager.VideoImageConnect(this, configurationXml, digitalZoomConfigurationXml, _renderingParameters);
            Mode = Mode.Stopped;

            // A presenter that is not laid out yet (0 by 0) keeps the placeholder; its later
            // WindowSizeChanged applies the real size. With a size of 640 by 360 and nothing
            // forced, 640 and 360 are sent here.
            if (_videoImagePresenter.WindowSize.Width != 0 && _videoImagePresenter.WindowSize.Height != 0)
            {
                UpdateRenderingParametersWindowSize();
            }

            _connected = true;
        }

        public void Disconnect()
        {
            _videoImageManager.VideoImageDisconnect(this);
            Mode = Mode.Stopped;
            ConnectionState = ConnectionState.Disconnected;
            // The connection flag is still true here, so the setter may show the presenter; the
            // block below hides it again, and the presenter ends hidden.
            ImageRenderInformation = null;

            _fpsRenderFrameRateCounter.Stop();
            _fpsLogicFrameRateCounter.Stop();
            if (_videoImagePresenterVisible)
            {
                _videoImagePresenter.Visibility = Visibility.Hidden;
                _videoImagePresenterVisible = false;
            }
            _connected = false;

            _videoImageManager.UnregisterVideoImagePresenter(this, _videoImagePresenter);
            // The loop ends only as views leave the list, and that happens in
            // secondaryVideoPlayerView_Closed when a view's Closed event reaches it.
            while (_secondaryVideoPlayerViews.Any())
            {
                _secondaryVideoPlayerViews[0].Close();
            }
            _videoImageManager.VideoImageClose(this);
        }

        /// <summary>
        /// Teardown: unhooks the resize handler, disconnects only if connected, closes the
        /// presenter and the diagnostic handler, then releases the thread's manager.
        /// </summary>
        public void Close()
        {
            // Set first so that an ApplyWindowSizeChanged already posted to the dispatcher does
            // nothing.
            _closed = true;
            _videoImagePresenter.WindowSizeChanged -= _videoImagePresenter_WindowSizeChanged;
            if (_connected)
            {
                Disconnect();
            }
            _videoImagePresenter.Close();
            VideoImageDiagnosticInfoHandler.CloseVideoImageDiagnosticInfoHandler(Dispatcher, _videoImageDiagnosticInfoHandler);
            Mode = Mode.Stopped;
            VideoImageManager.ReleaseVideoImageManagerForCurrentThread();
        }
        public Guid Id { get; private set; }

        internal VideoImageDiagnosticInfoHandler VideoImageDiagnosticInfoHandler => _videoImageDiagnosticInfoHandler;
		public ImageRenderInformation ImageRenderInformation
		{
			get => __imageRenderInformation;
			// The first assignment after connecting makes the presenter visible, even with null. A
			// non-null value is changed in place: its WindowSize and ImageViewport are overwritten
			// from the presenter, so the caller's object changes too.
			set
			{
				if (!_videoImagePresenterVisible && _connected)
				{
					_videoImagePresenter.Visibility = Visibility.Visible;
					_videoImagePresenterVisible = true;
				}
				if (value != null)
				{
					value.WindowSize = _videoImagePresenter.WindowSize;
					value.ImageViewport = VideoImagePresenter.CalculateImageViewport(_videoImagePresenter.WindowSize, value.RenderedImageSize, KeepAspectRatio);
				}
				// The static Equals treats null and null as equal, and otherwise uses the type's
				// own Equals; the event fires only when the result is false.
				if (!Equals(__imageRenderInformation, value))
				{
					__imageRenderInformation = value;

					ImageRenderInformationChanged(this, EventArgs.Empty);
				}
			}
		}
		ImageRenderInformation __imageRenderInformation;
        public LiveStatusData LiveStatusData
        {
            get => __liveStatusData;
            set
            {
                if (__liveStatusData != value)
                {
                    __liveStatusData = value;
                    LiveStatusDataChanged(this, EventArgs.Empty);
                }
            }
        }
        LiveStatusData __liveStatusData;

        /// <summary>
        /// Public setter; the event is raised only on a real change, so setting the same state
        /// again is silent.
        /// </summary>
        public ConnectionState ConnectionState
        {
            get
            {
                return __connectionState;
            }
            set
            {
                if (__connectionState != value)
                {
                    __connectionState = value;

                    ConnectionStateChanged(this, EventArgs.Empty);
                }
            }
        }
        ConnectionState __connectionState;

        public Mode Mode
        {
            get
            {
                return __mode;
            }
            // Private setter; Connect, Disconnect, Close, DoLive, DoPlayback and the Move methods
            // change it after their manager call.
            private set
            {
                if (__mode != value)
                {
                    __mode = value;

                    ModeChanged(this, EventArgs.Empty);
                }
            }
        }
        Mode __mode;

        /// <summary>
        /// Write-only; the level is stored on the diagnostic handler.
        /// </summary>
        public VideoDiagnosticInfoLevel VideoDiagnosticInfoLevel
        {
            set
            {
                _videoImageDiagnosticInfoHandler.ActiveVideoDiagnosticInfoLevel = value;
            }
        }

		public string VideoDiagnosticInfo
		{
			get => __videoDiagnosticInfo;
			set
			{
				if (__videoDiagnosticInfo != value)
				{
					__videoDiagnosticInfo = value;

					VideoDiagnosticInfoChanged(this, EventArgs.Empty);
				}
			}
		}
		string __videoDiagnosticInfo;

		public bool ForceFullImageResolution
		{
			get => __forceFullImageResolution;
			// Changing it recalculates the requested window size and resends the parameters if the
			// size differs. Connect writes the backing field directly because it sets the size
			// itself.
			set
			{
				if (__forceFullImageResolution != value)
				{
					__forceFullImageResolution = value;
					UpdateRenderingParametersWindowSize();
				}
			}
		}
		bool __forceFullImageResolution;

		public bool KeepAspectRatio
		{
			get => __keepAspectRatio;
			// Only the presenter is told; the rendering parameters are not resent.
			set
			{
				if (__keepAspectRatio != value)
				{
					__keepAspectRatio = value;
					_videoImagePresenter.KeepAspectRatio = __keepAspectRatio;
				}
			}
		}

		public Effect VideoEffect
		{
			get => __videoEffect;
			set
			{
				if (__videoEffect != value)
				{
					__videoEffect = value;
					_videoImagePresenter.VideoEffect = __videoEffect;
				}
			}
		}
		Effect __videoEffect;

		public void UpdateConnectionConfiguration(List<KeyValuePair<string, string>> keyValuePairs)
        {
            _videoImageManager.VideoImageUpdateConfiguration(this, keyValuePairs);
        }

        /// <summary>
        /// The manager is called only when UpdateValues reports a change.
        /// </summary>
        internal void UpdateRenderingParameters(List<IRenderingParameter> renderingParameters)
        {
            if (_renderingParameters.UpdateValues(renderingParameters))
            {
                _videoImageManager.VideoImageUpdateRenderingParameters(this, _renderingParameters);
            }
        }
        internal void SetImageSynchronizationTag(int imageSynchronizationTag)
        {
            _videoImageManager.VideoImageSetImageSynchronizationTag(this, imageSynchronizationTag);
        }
        /// <summary>
        /// A maxFrameRate of 0 sets Mode to Stopped; any other value, negative ones included, sets
        /// Live.
        /// </summary>
        public void DoLive(int maxFrameRate)
        {
            _videoImageManager.VideoImageDoLive(this, maxFrameRate);
            Mode = maxFrameRate == 0 ? Mode.Stopped : Mode.Live;
        }
        /// <summary>
        /// The mode becomes Playback after the manager call, whatever the timestamp and speed.
        /// </summary>
        public void DoPlayback(DateTime timeStamp, double speed)
        {
            _videoImageManager.VideoImageDoPlayback(this, timeStamp, speed);
            Mode = Mode.Playback;
        }
        /// <summary>
        /// Each Move method marks the control as being in Playback, even when it was live.
        /// </summary>
        internal void MoveFirst()
        {
            _videoImageManager.VideoImageMoveFirst(this);
            Mode = Mode.Playback;
        }
        internal void MoveLast()
        {
            _videoImageManager.VideoImageMoveLast(this);
            Mode = Mode.Playback;
        }
        internal void MoveNext()
        {
            _videoImageManager.VideoImageMoveNext(this);
            Mode = Mode.Playback;
        }
        internal void MoveNextSequence()
        {
            _videoImageManager.VideoImageMoveNextSequence(this);
            Mode = Mode.Playback;
        }
        internal void MovePrevious()
        {
            _videoImageManager.VideoImageMovePrevious(this);
            Mode = Mode.Playback;
        }
        internal void MovePreviousSequence()
        {
            _videoImageManager.VideoImageMovePreviousSequence(this);
            Mode = Mode.Playback;
        }
        internal void MoveTo(DateTime timeStamp)
        {
            _videoImageManager.VideoImageMoveTo(this, timeStamp);
            Mode = Mode.Playback;
        }
        internal void ClearCache(DateTime fromTime, DateTime toTime)
        {
            _videoImageManager.VideoImageClearCache(this, fromTime, toTime);
        }
        internal void PanoramicLensMove(PtzMoveAction action)
        {
            _videoImageManager.VideoImagePanoramicLensMove(this, action);
        }
        internal void PanoramicLensMoveRelative(Point relativePoint)
        {
            _videoImageManager.VideoImagePanoramicLensMoveRelative(this, relativePoint);
        }
        internal void PanoramicLensMoveRelative(Rect relativeRectangle)
        {
            _videoImageManager.VideoImagePanoramicLensMoveRelative(this, relativeRectangle);
        }
        internal void PanoramicLensSetAbsolutePosition(string position)
        {
            _videoImageManager.VideoImagePanoramicLensSetAbsolutePosition(this, position);
        }
        internal string PanoramicLensGetAbsolutePosition()
        {
            return _videoImageManager.VideoImagePanoramicLensGetAbsolutePosition(this);
        }

        /// <summary>
        /// Returns null if the manager refuses the registration. On success, adding the first view
        /// switches the requested size to -1 by -1 so the shared stream is decoded at full
        /// resolution.
        /// </summary>
        public SecondaryVideoPlayerView GetSecondaryVideoPlayerView()
        {
            var secondaryVideoPlayerView = new SecondaryVideoPlayerView();
            if (_videoImageManager.RegisterVideoImagePresenter(this, secondaryVideoPlayerView.VideoImagePresenter))
            {
                secondaryVideoPlayerView.Closed += secondaryVideoPlayerView_Closed;
                _secondaryVideoPlayerViews.Add(secondaryVideoPlayerView);
                UpdateRenderingParametersWindowSize();
                return secondaryVideoPlayerView;
            }
            return null;
        }

        /// <summary>
        /// The Contains check ignores views that are not tracked and repeated Closed events.
        /// Removing the last view returns the requested size to the main presenter's size.
        /// </summary>
        private void secondaryVideoPlayerView_Closed(object sender, EventArgs e)
        {
            var secondaryVideoPlayerView = sender as SecondaryVideoPlayerView;
            if (secondaryVideoPlayerView != null && _secondaryVideoPlayerViews.Contains(secondaryVideoPlayerView))
            {
                _videoImageManager.UnregisterVideoImagePresenter(this, secondaryVideoPlayerView.VideoImagePresenter);
                secondaryVideoPlayerView.Closed -= secondaryVideoPlayerView_Closed;
                _secondaryVideoPlayerViews.Remove(secondaryVideoPlayerView);
                UpdateRenderingParametersWindowSize();
            }
        }

		#region ElementHost support
		/// <summary>
		/// Call before starting resizing ElementHost. This will suspend the rendering until the new window size has been applied.
		/// </summary>
		public void ElementHostResizeStarted()
		{
			// Rendering is suspended only while live or playing; ApplyWindowSizeChanged resumes it
			// after the next presenter resize has been applied.
			if (Mode != Mode.Stopped)
			{
                _videoImageManager.VideoImageSuspendRendering(this);
			}
		}
		#endregion
		
		#region Internal methods
		internal void FpsRenderFrameTick()
		{
			// The render counter's reports feed the FramesPerSecond entry and the logic counter's
			// reports feed FramesPerSecondLogic.
			_fpsRenderFrameRateCounter.FrameTick();
		}
		internal void FpsLogicFrameTick()
		{
			_fpsLogicFrameRateCounter.FrameTick();
		}
		internal System.Drawing.Bitmap GetCurrentImage()
		{
			return _videoImageManager.VideoImageGetCurrentImage(this);
		}
		#endregion //Internal methods

		#region Private methods/events

		/// <summary>
		/// Batches resizes: the first change starts a task that waits 100 ms, then posts
		/// ApplyWindowSizeChanged to the dispatcher. Changes while it waits start nothing new.
		/// Example: changes at 0, 30 and 60 ms give one apply about 100 ms after the first, and it
		/// reads the latest size.
		/// </summary>
		private void _videoImagePresenter_WindowSizeChanged(object sender, EventArgs e)
        {
            if (_applyTaskChangedTask == null)
            {
                _applyTaskChangedTask = Task.Run(() =>
                {
                    Task.Delay(100).Wait();
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(ApplyWindowSizeChanged));
                });
            }

			// Update to new window size
			if (ImageRenderInformation != null)
			{
				// Assigning a clone makes the setter recalculate the viewport for the new size at
				// once, without waiting for the batched apply.
				ImageRenderInformation = ImageRenderInformation.Clone();
			}
		}

		/// <summary>
		/// After Close it returns early and leaves the task field set, so no further delays start.
		/// Otherwise it clears the field before applying, so the next resize starts a new delay.
		/// Resume is called every time, and it matches the suspend in ElementHostResizeStarted.
		/// </summary>
		private void ApplyWindowSizeChanged()
        {
            if (_closed)
            {
                return;
            }
            _applyTaskChangedTask = null;
            UpdateRenderingParametersWindowSize();
            _videoImageManager.VideoImageResumeRendering(this);
        }

        private void _videoImageDiagnosticInfoHandler_DiagnosticInfoChanged(object sender, EventArgs e)
        {
            VideoDiagnosticInfo = _videoImageDiagnosticInfoHandler.DiagnosticInfo;
        }

        /// <summary>
        /// The render counter is reported with ToSimpleString and the logic counter with ToString.
        /// For an unknown sender an empty list is still passed to the handler.
        /// </summary>
        private void _frameRateCounter_FrameRateInfoReady(object sender, FrameRateCounter.FrameRateInfoReadyEventArgs e)
        {
            List<KeyValuePair<object, string>> diagnosticInfos = new List<KeyValuePair<object, string>>();
            if (sender == _fpsRenderFrameRateCounter)
            {
                diagnosticInfos.Add(new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoFramesPerSecond, e.FrameRateInfo.ToSimpleString()));
            }
            else if (sender == _fpsLogicFrameRateCounter)
            {
                diagnosticInfos.Add(new KeyValuePair<object, string>(VideoImageDiagnosticInfoHandler.DiagosticInfoFramesPerSecondLogic, e.FrameRateInfo.ToString()));
            }
            _videoImageDiagnosticInfoHandler.SetDiagnosticInfo(diagnosticInfos);
        }

        /// <summary>
        /// Requests -1 by -1 when full resolution is forced or any secondary view exists; otherwise
        /// it requests the presenter's size. It sends only on a change. Example: 640 by 360 with no
        /// views sends 640 and 360; opening a view sends -1 and -1; closing it sends 640 and 360
        /// again.
        /// </summary>
        private void UpdateRenderingParametersWindowSize()
        {
            var windowWidth = (ForceFullImageResolution || _secondaryVideoPlayerViews.Any() ? -1 : _videoImagePresenter.WindowSize.Width);
            var windowHeigh = (ForceFullImageResolution || _secondaryVideoPlayerViews.Any() ? -1 : _videoImagePresenter.WindowSize.Height);

            if (_renderingParameters.WindowWidth != windowWidth || _renderingParameters.WindowHeight != windowHeigh)
            {
                _renderingParameters.WindowWidth = windowWidth;
                _renderingParameters.WindowHeight = windowHeigh;
                _videoImageManager.VideoImageUpdateRenderingParameters(this, _renderingParameters);
            }
        }

        /// <summary>
        /// 1, 2 and 3 select Intel, Nvidia and AMD hardware; every other value, including 0 and
        /// negative values, selects Software.
        /// </summary>
        private static IImageRenderingParameters.DecodingHardwareSelection ToDecodingHardwareSelection(int hardwareAcceleration)
        {
            return hardwareAcceleration switch
            {
                1 => IImageRenderingParameters.DecodingHardwareSelection.HardwareIntel,
                2 => IImageRenderingParameters.DecodingHardwareSelection.HardwareNvidia,
                3 => IImageRenderingParameters.DecodingHardwareSelection.HardwareAmd,
                _ => IImageRenderingParameters.DecodingHardwareSelection.Software,
            };
        }
        #endregion //Private methods/events
    }
}
