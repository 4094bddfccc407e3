using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.Header;
using VideoOS.RemoteClient.Application.UI.PrivacyProtection;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf
{
    public partial class SmartClientVideoPlayer : UserControl
    {
        /// <summary>
        /// Static VideoPlayer settings are applied once for the process, before the first instance
        /// creates its VideoPlayer. Every SmartClientVideoPlayer therefore shares the same logger,
        /// performance-counter switch, render priority and render mode.
        /// </summary>
        static SmartClientVideoPlayer()
        {
            VideoPlayer.Logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            VideoPlayer.EnablePerformanceCounters = ClientApplicationConfiguration.VideoImage_EnablePerformanceCounters;
            VideoPlayer.VideoRenderPriority = ClientApplicationConfiguration.VideoImage_VideoRenderPriority;
            VideoPlayer.VideoRenderMode = ClientApplicationConfiguration.VideoImage_VideoRenderMode;
        }

        /// <summary>
        /// Validate VideoPlayer requirements and return a detailed result.
        /// </summary>
        /// <returns>A result object containing all details about the VideoPlayer support status</returns>
        public static VideoPlayerValidationResult ValidateVideoPlayer()
        {
            return VideoPlayer.ValidateVideoPlayer();
        }


        private VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.Header.HeaderModel _headerModel;

        /// <summary>
        /// The <see cref="ConnectionStateChanged" /> event is raised Connect() and Disconnect()
        /// </summary>
        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged = (a, b) => { };

        /// <summary>
        /// The <see cref="ModeChanged" /> event is raised when either the video stalls or starts moving depending upon when Play, Pause, Seek etc. methods are called etc.
        /// </summary>
        public event EventHandler<ModeEventArgs> ModeChanged = (a, b) => { };

        /// <summary>
        /// Starts as a mask that is not masking, with the view model's default size. MaskSize
        /// replaces this instance whenever the size changes.
        /// </summary>
        private PrivacyMaskControlViewModel _privacyMaskControlViewModel = new PrivacyMaskControlViewModel(false);
        private PrivacyMaskControl _privacyMaskControl = null;
        /// <summary>
        /// The viewport last applied to the mask control. It is Empty while no mask is shown, which
        /// forces a reposition when one is.
        /// </summary>
        private Int32Rect _privacyMaskLocation = Int32Rect.Empty;

        private string __cameraName = String.Empty;

        public SmartClientVideoPlayer()
        {
            InitializeComponent();
            // Set after InitializeComponent, because _videoPlayer exists only once the XAML has
            // been loaded.
            _videoPlayer.StateTextDelay = TimeSpan.FromMilliseconds(ClientApplicationConfiguration.VideoImage_StateTextDelayMilliSec);
            _headerModel = new HeaderModel();
            // The header model lives as long as this control and is created with the control, not
            // with the header view. Header click subscriptions therefore survive HeaderIsVisible
            // being toggled.
            _headerModel.HeaderClicked += _cameraHeaderControlModel_HeaderClicked;
            // This subscribes to the initial view model only. MaskSize moves the subscription to
            // each replacement view model.
            _privacyMaskControlViewModel.MaskChanged += _privacyMaskControlViewModel_MaskChanged;
        }


        /// <summary>
        /// Gets or sets name of camera shown in header.
        /// </summary>
        public string CameraName
        {
            get
            {
                return __cameraName;
            }
            set
            {
                // The header model is updated only on a real change. The name is also passed to
                // the video player on Connect, so changing it afterwards affects only the header.
                if (__cameraName != value)
                {
                    __cameraName = value;
                    _headerModel.CameraName = __cameraName;
                }
            }
        }

        /// <summary>
        /// Gets the current mode of the player.
        /// </summary>
        public Mode Mode
        {
            get { return (this._videoPlayer.Mode); }
        }

        /// <summary>
        /// Gets or sets RenderingMethod used to present video imagery in the VisualRenderControl.
        /// </summary>
        public RenderingMethod VideoRenderMethod
        {
            get
            {
                return this._videoPlayer.VideoRenderMethod;
            }
            set
            {
                this._videoPlayer.VideoRenderMethod = value;
            }
        }

        /// <summary>
        /// Gets or sets a framework element that will be rendered last - on top of all other controls
        /// </summary>
        public FrameworkElement TopMostOverlay
        {
            get
            {
                return _videoPlayer.TopMostOverlay;
            }
            set
            {
                _videoPlayer.TopMostOverlay = value;
            }
        }

        /// <summary>
        /// Gets or sets a boolean that indicates when the video should be just black.
        /// This should be set when the video may be out of view and the video would then be a waste of resources.
        /// If disabled the video will be validated to be black when transitioning back to visible again.
        /// </summary>
        public bool IsHidden
        {
            get
            {
                return _videoPlayer.IsHidden;
            }
            set
            {
                _videoPlayer.IsHidden = value;
            }
        }

        /// <summary>
        /// Connect to video server using the supplied XmlDocument and supplied client zoom configuration
        /// - note that the supplied parameters take precedence over the AppSetting configurations
        /// </summary>
        /// <param name="configurationXml">Video server connection - takes precedence over the AppSetting configurations.</param>
        /// <param name="digitalZoomConfigurationXml">Digital Zoom - takes precedence over the AppSetting configurations.</param>
        /// <param name="renderingParameters">Rendering configuration / options list.</param>
        /// <param name="cameraAddress">Camera address header to render.</param>
        /// <param name="multicast">Multicast configuration.</param>
        public void Connect(XmlDocument configurationXml, XmlDocument digitalZoomConfigurationXml, List<IRenderingParameter> renderingParameters, string cameraAddress, bool multicast)
        {
            // CameraName is read at the time of the call, so it should be set before connecting.
            _videoPlayer.Connect(configurationXml, digitalZoomConfigurationXml, renderingParameters, CameraName, cameraAddress, multicast);
        }

        /// <summary>
        /// Disconnect from video server.
        /// </summary>
        public void Disconnect()
        {
            _videoPlayer.Disconnect();
        }

        private void _videoPlayer_OnConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            ConnectionStateChanged(this, e);
        }

        private void _videoPlayer_OnModeChanged(object sender, ModeEventArgs e)
        {
            // The header is updated before hosts are notified, so a handler that reads the
            // header's state sees the new mode.
            this._headerModel.VideoPlayerMode = e.Mode;
            ModeChanged(this, e);
        }


        /// <summary>
        /// Update connection configuration at run time.
        /// </summary>
        /// <param name="keyValuePairs">List of one or more key value pairs of configuration values.</param>
        public void UpdateConnectionConfiguration(List<KeyValuePair<string, string>> keyValuePairs)
        {
            _videoPlayer.UpdateConnectionConfiguration(keyValuePairs);
        }

        /// <summary>
        /// Update rendering parameters at run time.
        /// </summary>
        /// <param name="renderingParameters">Rendering parameters.</param>
        public void UpdateRenderingParameters(List<IRenderingParameter> renderingParameters)
        {
            _videoPlayer.UpdateRenderingParameters(renderingParameters);
        }


        /// <summary>
        /// Close and dispose. Cannot be reopened again later, should be detached from logical tree before using the instance.
        /// </summary>
        public void Close()
        {
            // The player is closed before the header model. Per the summary above, the instance
            // cannot be reused after this.
            _videoPlayer.Close();
            _headerModel.Close();
        }


        /// <summary>
        /// Gets or sets TimeZone for video/image, by default it is set to TimeZonceInfo.Local
        /// </summary>
        public System.TimeZoneInfo TimeZone
        {
            set
            {
                _headerModel.TimeZone = value;
            }
        }

        /// <summary>
        /// Set state (necessary as global, i.e. non media dependent - i.e. valid for all engines/players) text appearance visual attributes
        /// </summary>
        /// <param name="id"></param>
        /// <param name="appearance"></param>
        public void SetStateTextAppearance(StateTextId id, StateTextAppearance appearance)
        {
            _videoPlayer.SetStateTextAppearance(id, appearance);
        }

        internal void SetImageSynchronizationTag(int imageSynchronizationTag)
        {
            _videoPlayer.SetImageSynchronizationTag(imageSynchronizationTag);
        }

        /// <summary>
        /// Gets or sets ButtonsMargin for controls drawn at the bottom of VideoPlayer as described in VisualRenderControl.BehaviourControlsMargin
        /// </summary>
        public Thickness BehaviourControlsMargin
        {
            get
            {
                return _videoPlayer.BehaviourControlsMargin;
            }
            set
            {
                _videoPlayer.BehaviourControlsMargin = value;
            }
        }


        /// <summary>
        /// Add image overlay
        /// </summary>
        /// <param name="overlayImage"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public Guid ImageOverlayAdd(Bitmap overlayImage, ImageOverlayRenderParameters renderParameters)
        {
            return _videoPlayer.ImageOverlayAdd(overlayImage, renderParameters);
        }

        /// <summary>
        /// Update image overlay
        /// </summary>
        /// <param name="id"></param>
        /// <param name="overlayImage"></param>
        /// <returns></returns>
        public bool ImageOverlayUpdate(Guid id, Bitmap overlayImage)
        {
            return _videoPlayer.ImageOverlayUpdate(id, overlayImage);
        }

        /// <summary>
        /// Update an existing image overlay
        /// </summary>
        /// <param name="id"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public bool ImageOverlayUpdate(Guid id, ImageOverlayRenderParameters renderParameters)
        {
            return _videoPlayer.ImageOverlayUpdate(id, renderParameters);
        }

        /// <summary>
        /// Update an existing image overlay
        /// </summary>
        /// <param name="id"></param>
        /// <param name="overlayImage"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public bool ImageOverlayUpdate(Guid id, Bitmap overlayImage, ImageOverlayRenderParameters renderParameters)
        {
            return _videoPlayer.ImageOverlayUpdate(id, overlayImage, renderParameters);
        }

        /// <summary>
        /// Remove existing image overlay
        /// </summary>
        /// <param name="id"></param>
        public void ImageOverlayRemove(Guid id)
        {
            _videoPlayer.ImageOverlayRemove(id);
        }

        /// <summary>
        /// Remove all image overlays
        /// </summary>
        public void ImageOverlayRemoveAll()
        {
            _videoPlayer.ImageOverlayRemoveAll();
        }


        /// <summary>
        /// Add shapes overlay
        /// </summary>
        /// <param name="overlayShapes"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return _videoPlayer.ShapesOverlayAdd(overlayShapes, renderParameters);
        }

        /// <summary>
        /// Update shapes overlay
        /// </summary>
        /// <param name="id"></param>
        /// <param name="overlayShapes"></param>
        /// <returns></returns>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            return _videoPlayer.ShapesOverlayUpdate(id, overlayShapes);
        }

        /// <summary>
        /// Update an existing overlay shapes
        /// </summary>
        /// <param name="id"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            return _videoPlayer.ShapesOverlayUpdate(id, renderParameters);
        }

        /// <summary>
        /// Update an existing overlay shapes
        /// </summary>
        /// <param name="id"></param>
        /// <param name="overlayShapes"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return _videoPlayer.ShapesOverlayUpdate(id, overlayShapes, renderParameters);
        }

        /// <summary>
        /// Remove existing overlay shapes
        /// </summary>
        /// <param name="id"></param>
        public void ShapesOverlayRemove(Guid id)
        {
            _videoPlayer.ShapesOverlayRemove(id);
        }

        /// <summary>
        /// Remove all overlay shapes
        /// </summary>
        public void ShapesOverlayRemoveAll()
        {
            _videoPlayer.ShapesOverlayRemoveAll();
        }

        /// <summary>
        /// Add framework elements overlay
        /// </summary>
        /// <param name="frameworkElements"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public Guid FrameworkElementsOverlayAdd(IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return _videoPlayer.FrameworkElementsOverlayAdd(frameworkElements, renderParameters);
        }

        /// <summary>
        /// Update framework elements overlay
        /// </summary>
        /// <param name="id"></param>
        /// <param name="frameworkElements"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return _videoPlayer.FrameworkElementsOverlayUpdate(id, frameworkElements, renderParameters);
        }

        /// <summary>
        /// Update an existing framework elements overlay
        /// </summary>
        /// <param name="id"></param>
        /// <param name="frameworkElements"></param>
        /// <returns></returns>
        public bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements)
        {
            return _videoPlayer.FrameworkElementsOverlayUpdate(id, frameworkElements);
        }

        /// <summary>
        /// Update an existing framework elements overlay
        /// </summary>
        /// <param name="id"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public bool FrameworkElementsOverlayUpdate(Guid id, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return _videoPlayer.FrameworkElementsOverlayUpdate(id, renderParameters);
        }

        /// <summary>
        /// Remove existing frameworkElements overlay
        /// </summary>
        /// <param name="id"></param>
        public void FrameworkElementsOverlayRemove(Guid id)
        {
            _videoPlayer.FrameworkElementsOverlayRemove(id);
        }

        /// <summary>
        /// Remove all frameworkElements overlays
        /// </summary>
        public void FrameworkElementsOverlayRemoveAll()
        {
            _videoPlayer.FrameworkElementsOverlayRemoveAll();
        }

        /// <summary>
        /// Start live mode.
        /// </summary>
        public void LiveStart()
        {
            // LiveStart takes an argument, and -1 starts live mode.
            _videoPlayer.LiveStart(-1);
        }

        /// <summary>
        /// Stop live mode.
        /// </summary>
        public void LiveStop()
        {
            // Stopping live mode goes through LiveStart with 0, not through a separate stop call.
            _videoPlayer.LiveStart(0);
        }

        /// <summary>
        /// Play with timestamp and speed.
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <param name="speed"></param>
        public void PlaybackPlay(DateTime timeStamp, double speed)
        {
            _videoPlayer.PlaybackPlay(timeStamp, speed);
        }

        /// <summary>
        /// Jump to given timestamp.
        /// </summary>
        /// <param name="timeStamp">Timestamp to jumo to.</param>
        public void PlaybackMoveTo(DateTime timeStamp)
        {
            _videoPlayer.PlaybackMoveTo(timeStamp);
        }

        /// <summary>
        /// Play next image.
        /// </summary>
        public void PlaybackMoveNext()
        {
            _videoPlayer.PlaybackMoveNext();
        }

        /// <summary>
        /// Play previous image.
        /// </summary>
        public void PlaybackMovePrevious()
        {
            _videoPlayer.PlaybackMovePrevious();
        }

        /// <summary>
        /// Play next sequence.
        /// </summary>
        public void PlaybackMoveNextSequence()
        {
            _videoPlayer.PlaybackMoveNextSequence();
        }

        /// <summary>
        /// Play previous sequence.
        /// </summary>
        public void PlaybackMovePreviousSequence()
        {
            _videoPlayer.PlaybackMovePreviousSequence();
        }

        /// <summary>
        /// Jump to first.
        /// </summary>
        public void PlaybackMoveFirst()
        {
            _videoPlayer.PlaybackMoveFirst();
        }

        /// <summary>
        /// Jump to last.
        /// </summary>
        public void PlaybackMoveLast()
        {
            _videoPlayer.PlaybackMoveLast();
        }

        /// <summary>
        /// Unload cached video for given range.
        /// </summary>
        /// <param name="fromTime">From</param>
        /// <param name="toTime">To</param>
        public void PlaybackClearCache(DateTime fromTime, DateTime toTime)
        {
            _videoPlayer.PlaybackClearCache(fromTime, toTime);
        }

        /// <summary>
        /// Clears all signals.
        /// </summary>
        public void SignalClearAll()
        {
            // Motion is the only signal this control keeps, so clearing all signals means clearing
            // that one.
            SignalClearMotionOccurred();
        }

        /// <summary>
        /// Clears the motion occurred signal.
        /// </summary>
        public void SignalClearMotionOccurred()
        {
            this._headerModel.MotionOccurredSignal = false;
        }

        /// <summary>
        /// Any mouse press on the control, including on the video or the header, acknowledges the
        /// motion signal in the header.
        /// </summary>
        private void SmartClientVideoPlayer_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            SignalClearAll();
        }

        /// <summary>
        /// Raised with a user clicks on the header
        /// </summary>
        public event EventHandler HeaderClicked = (a, b) => { };

        private void _cameraHeaderControlModel_HeaderClicked(object sender, EventArgs e)
        {
            HeaderClicked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Visibility of camera header.
        /// </summary>
        public bool HeaderIsVisible
        {
            get
            {
                // Header visibility is defined by whether the header grid has a child. Row 0 is
                // Auto-sized, so an empty grid takes no height.
                return this._cameraHeaderGrid.Children.Count != 0;
            }
            set
            {
                if (value)
                {
                    if (this._cameraHeaderGrid.Children.Count == 0)
                    {
                        // A new header view is created each time it is shown. Its state comes from
                        // the shared _headerModel, so nothing is lost when it is hidden.
                        UserControl cameraHeaderControl = new HeaderControl();
                        cameraHeaderControl.DataContext = this._headerModel;
                        this._cameraHeaderGrid.Children.Add(cameraHeaderControl);
                    }
                }
                else
                {
                    if (this._cameraHeaderGrid.Children.Count != 0)
                    {
                        this._cameraHeaderGrid.Children.Clear();
                    }
                }
            }
        }


        /// <summary>
        /// Client header background color.
        /// </summary>
        public System.Windows.Media.Color HeaderBackgroundColor
        {
            get
            {
                return (this._headerModel.BackgroundColor);
            }
            set
            {
                this._headerModel.BackgroundColor = value;
            }
        }

        /// <summary>
        /// Client header font color.
        /// </summary>
        public System.Windows.Media.Color HeaderForegroundColor
        {
            get
            {
                return (this._headerModel.ForegroundColor);
            }
            set
            {
                this._headerModel.ForegroundColor = value;
            }
        }

        /// <summary>
        /// Client header options.
        /// </summary>
        public HeaderOptions HeaderOptions
        {
            get
            {
                return (this._headerModel.HeaderOptions);
            }
            set
            {
                this._headerModel.HeaderOptions = value;
            }
        }

        /// <summary>
        /// The full control height is used, including the header row, not just the video area.
        /// </summary>
        private void SmartClientVideoPlayer_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateHeaderSize(e.NewSize.Height);
        }
        private void UpdateHeaderSize(double controlHeight)
        {
            // Controls shorter than 350 device-independent units get the slim header. For example,
            // a height of 349 is slim and 350 is full.
            this._headerModel.HeaderHeightSlim = controlHeight < 350;
        }

        /// <summary>
        /// The current level of detail for the additional information that will be added as an overlay on top of the video.
        /// </summary>
        public VideoDiagnosticInfoLevel VideoDiagnosticInfoLevel
        {
            get { return this._videoPlayer.VideoDiagnosticInfoLevel; }
            set { this._videoPlayer.VideoDiagnosticInfoLevel = value; }
        }

        /// <summary>
        /// When enabled will ignore video and display screens aspect ratio and enforce the results to keep the original aspect ratio.
        /// </summary>
        public bool VideoKeepAspectRatio
        {
            get { return this._videoPlayer.VideoKeepAspectRatio; }
            set { this._videoPlayer.VideoKeepAspectRatio = value; }
        }

        /// <summary>
        /// Gets the VideoLiveStatusData.
        /// </summary>
        public LiveStatusData VideoLiveStatusData
        {
            get
            {
                return (this._videoPlayer.VideoLiveStatusData);
            }
        }

        /// <summary>
        /// Provides information about the currently displayed image
        /// </summary>
        public ImageInfo VideoImageInfo
        {
            get { return _videoPlayer.VideoImageInfo; }
        }

        /// <summary>
        /// Get a copy of the current image displayed.
        /// </summary>
        /// <returns>Current image - or NULL if no image present yet or running multi-threaded and the method is not run on the main GUI thread</returns>
        public Bitmap VideoGetCurrentImage(bool digitalZoomAreaOnly, bool includeImageOverlays)
        {
            return _videoPlayer.VideoGetCurrentImage(digitalZoomAreaOnly, includeImageOverlays);
        }

        /// <summary>
        /// Create a secondary view of the same video stream with individual player view parameters (Digital zoom for instance) - it will show the same video feed as long as the primary and secondary players is connected to the same camera/recorder device.
        /// </summary>
        /// <returns>A new instance of a Secondary video player view</returns>
        public SecondaryVideoPlayerView CreateSecondaryVideoPlayerView()
        {
            return (_videoPlayer.CreateSecondaryVideoPlayerView());
        }

        private void _videoPlayer_OnVideoImageChanged(object sender, VideoImageEventArgs e)
        {
            // The header's image time is advanced only for a real image whose availability status
            // is not a server or connection problem. Mask placement and the public event still run
            // for every notification.
            if (e.ImageInfo != ImageInfo.Empty)
            {
                if (e.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NotAvailableServerIssue && e.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NotAvailableConnectionIssue)
                {
                    _headerModel.ImageUpdated(e.ImageInfo.ImageTime);
                }
            }


            // Done before raising VideoImageChanged, so hosts that handle the event see the mask
            // already placed over the new viewport.
            UpdateMaskLocation();

            VideoImageChanged(this, e);
        }

        private void _videoPlayer_OnVideoLiveStatusDataChanged(object sender, VideoLiveStatusDataEventArgs e)
        {
            // As with images, the header takes the live status first and the event is forwarded
            // afterwards.
            _headerModel.SetLiveStatusData(e.LiveStatusData);

            VideoLiveStatusDataChanged(this, e);
        }

        /// <summary>
        /// Gets or sets the PtzMode used to control the PTZ device.
        /// </summary>
        public PtzMode PtzMode
        {
            get
            {
                return this._videoPlayer.PtzMode;
            }
            set
            {
                this._videoPlayer.PtzMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the PtzButtonsMode used to control tilt in virtual joystick mode.
        /// </summary>
        public PtzButtonsMode PtzPanButtonsMode
        {
            get
            {
                return this._videoPlayer.PtzPanButtonsMode;
            }
            set
            {
                this._videoPlayer.PtzPanButtonsMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the PtzTiltButtonsMode used to control tilt in virtual joystick mode.
        /// </summary>
        public PtzButtonsMode PtzTiltButtonsMode
        {
            get
            {
                return this._videoPlayer.PtzTiltButtonsMode;
            }
            set
            {
                this._videoPlayer.PtzTiltButtonsMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the PtzZoomButtonsMode used to control zoom in virtual joystick mode.
        /// </summary>
        public PtzButtonsMode PtzZoomButtonsMode
        {
            get
            {
                return this._videoPlayer.PtzZoomButtonsMode;
            }
            set
            {
                this._videoPlayer.PtzZoomButtonsMode = value;
            }
        }

        private void _videoPlayer_OnPtzRectangleOperationPerformed(object sender, PtzRectangleEventArgs e)
        {
            PtzRectangleOperationPerformed(this, e);
        }

        private void _videoPlayer_OnPtzCenterPerformed(object sender, PtzCenterEventArgs e)
        {
            PtzCenterPerformed(this, e);
        }

        private void _videoPlayer_OnPtzScaleZoomPerformed(object sender, PtzScaleZoomEventArgs e)
        {
            PtzScaleZoomPerformed(this, e);
        }

        private void _videoPlayer_OnPtzMoveStepPerformed(object sender, PtzMoveEventArgs e)
        {
            PtzMoveStepPerformed(this, e);
        }

        private void _videoPlayer_OnPtzMoveStartPerformed(object sender, PtzMoveEventArgs e)
        {
            PtzMoveStartPerformed(this, e);
        }

        private void _videoPlayer_OnPtzMoveStopPerformed(object sender, PtzMoveEventArgs e)
        {
            PtzMoveStopPerformed(this, e);
        }

        private void _videoPlayer_OnPtzScrollWheelPerformed(object sender, PtzScrollWheelEventArgs e)
        {
            PtzScrollWheelPerformed(this, e);
        }

        private void _videoPlayer_OnPtzVirtualJoystickPerformed(object sender, PtzVirtualJoystickEventArgs e)
        {
            PtzVirtualJoystickPerformed(this, e);
        }


        /// <summary>
        /// Raised when panoramic lens position is moved.
        /// </summary>
        public event EventHandler PanoramicLensMovePerformed;

        /// <summary>
        /// Move panoramic lens - only relevant for <see cref="VideoRenderMethod"/>.PanoramicLens, or if used for panoramic lens VideoSurfaceTransformer.
        /// </summary>
        /// <param name="moveAction">Supported actions are Up, Down, Left, Right, ZoomIn and ZoomOut.</param>
        public void PanoramicLensMove(PtzMoveAction moveAction)
        {
            this._videoPlayer.PanoramicLensMove(moveAction);
        }

        internal string PanoramicLensGetAbsolutePosition()
        {
            return (this._videoPlayer.PanoramicLensGetAbsolutePosition());
        }

        internal void PanoramicLensSetAbsolutePosition(string position)
        {
            this._videoPlayer.PanoramicLensSetAbsolutePosition(position);
        }

        /// <summary>
        /// Unlike the other events, this one has no empty default handler, so it is raised with a
        /// null check.
        /// </summary>
        private void _videoPlayer_PanoramicLensMovePerformed(object sender, EventArgs e)
        {
            PanoramicLensMovePerformed?.Invoke(this, e);
        }

        /// <summary>
        /// Gets or sets the digital zoom relative rectangle if <see cref="VideoRenderMethod"/> = RenderingMethod.DigitalZoom (or 1.0/1.0/0.0/0.0 if outside out range in other modes).
        /// </summary>
        public System.Windows.Rect DigitalZoomRectangle
        {
            get
            {
                return this._videoPlayer.DigitalZoomRectangle;
            }
            set
            {
                this._videoPlayer.DigitalZoomRectangle = value;
            }
        }

        /// <summary>
        /// Gets the digital zoom actual rectangle possibly including up or down scaling effects (width equals zero or height equaling zero also disables digital zoom).
        /// </summary>
        public System.Windows.Rect DigitalZoomActualRectangle
        {
            get
            {
                return this._videoPlayer.DigitalZoomActualRectangle;
            }
        }

        /// <summary>
        /// Digital Zoom move - only relevant for <see cref="VideoRenderMethod"/>.DigitalZoom.
        /// </summary>
        /// <param name="moveAction">Supported actions are Up, Down, Left, Right, ZoomIn and ZoomOut.</param>
        public void DigitalZoomMove(PtzMoveAction moveAction)
        {
            this._videoPlayer.DigitalZoomMove(moveAction);
        }

        /// <summary>
        /// Gets or sets a video effect, the following values are NOT supported [OpacityMask, RelativeTransform]
        /// </summary>
        public Effect VideoEffect
        {
            get
            {
                return this._videoPlayer.VideoEffect;
            }
            set
            {
                this._videoPlayer.VideoEffect = value;
            }
        }

        /// <summary>
        /// Gets or sets the mask size.
        /// Changing the mask size will cause the mask to be reset.
        /// </summary>
        public System.Drawing.Size MaskSize
        {
            get
            {
                return new System.Drawing.Size(this._privacyMaskControlViewModel.ColumnCount, this._privacyMaskControlViewModel.RowCount);
            }
            set
            {
                if (this.MaskSize != value)
                {
                    // The view model is replaced below, so the current mask string and enabled
                    // flag are captured first and written back after the new one is in place.
                    String backupMask = this.MaskMask;
                    // This reads the control's own IsEnabled, not MaskIsEnabled. The mask's
                    // enabled flag lives on the view model that is about to be replaced, and it is
                    // not carried over here.
                    Boolean backupIsEnabled = this.IsEnabled;
                    // Detaches from the old view model before dropping it, so the old instance
                    // cannot raise MaskMaskChanged later.
                    this._privacyMaskControlViewModel.MaskChanged -= this._privacyMaskControlViewModel_MaskChanged;
                    // The new view model keeps the old IsMasking value and takes Width as the
                    // column count and Height as the row count, matching the getter above.
                    this._privacyMaskControlViewModel = new PrivacyMaskControlViewModel(this._privacyMaskControlViewModel.IsMasking, value.Width, value.Height);
                    this._privacyMaskControlViewModel.MaskChanged += this._privacyMaskControlViewModel_MaskChanged;
                    // Restores the saved mask. The MaskMask documentation requires its rows and
                    // columns to match the mask size, and after a resize they no longer do. How
                    // LoadMaskFromString handles the mismatch decides what the new mask looks
                    // like, which is why the MaskSize summary says the mask is reset.
                    this.MaskMask = backupMask;
                    this.IsEnabled = backupIsEnabled;
                    // A mask control that is already showing is still bound to the old view model,
                    // so it is rebound here. When the mask is not visible, MaskIsVisible binds the
                    // current view model the next time it creates the control.
                    if (this._privacyMaskControl != null)
                    {
                        this._privacyMaskControl.DataContext = this._privacyMaskControlViewModel;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Mask.
        /// Note that the number of column and rows must match the current mask size
        /// </summary>
        public String MaskMask
        {
            get
            {
                return this._privacyMaskControlViewModel.ExportMaskAsString();
            }
            set
            {
                // Skips the export-and-load when the string is unchanged. The comparison is
                // against the exported string, so a value that loads to the same mask but exports
                // differently still triggers a reload.
                if (this.MaskMask != value)
                {
                    // Loading the mask programmatically is done with MaskChanged detached, so
                    // MaskMaskChanged reports only changes raised while the handler is attached,
                    // not values set through this property.
                    this._privacyMaskControlViewModel.MaskChanged -= this._privacyMaskControlViewModel_MaskChanged;
                    this._privacyMaskControlViewModel.LoadMaskFromString(value);
                    this._privacyMaskControlViewModel.MaskChanged += this._privacyMaskControlViewModel_MaskChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets if the mask is masking.
        /// </summary>
        public Boolean MaskIsMasking
        {
            get
            {
                return this._privacyMaskControlViewModel.IsMasking;
            }
            set
            {
                this._privacyMaskControlViewModel.IsMasking = value;
            }
        }
        /// <summary>
        /// Gets or sets if the mask is shown in the visual tree.
        /// </summary>
        public Boolean MaskIsVisible
        {
            // Visibility is defined by whether a mask control exists, not by the canvas
            // Visibility.
            get
            {
                return this._privacyMaskControl != null;
            }
            set
            {
                if (value)
                {
                    if (this._privacyMaskControl == null)
                    {
                        // A fresh control is built each time the mask is shown and bound to the
                        // current view model. MaskSize may have replaced that view model while the
                        // mask was hidden.
                        this._privacyMaskControl = new PrivacyMaskControl();
                        this._privacyMaskControl.DataContext = this._privacyMaskControlViewModel;
                        this._maskCanvas.Children.Add(this._privacyMaskControl);
                        // The canvas shares grid row 1 with the video player and comes after it,
                        // so it is drawn on top. It is kept Hidden while no mask is shown.
                        this._maskCanvas.Visibility = Visibility.Visible;
                        // Positions the new control right away instead of waiting for the next
                        // video image.
                        UpdateMaskLocation();
                    }
                }
                else
                {
                    if (this._privacyMaskControl != null)
                    {
                        // The mask control is the only child this class adds to _maskCanvas, so
                        // clearing the canvas removes exactly that control.
                        this._maskCanvas.Children.Clear();
                        this._maskCanvas.Visibility = Visibility.Hidden;
                        this._privacyMaskControl = null;
                        // Resets the cached location so that when the mask is shown again,
                        // UpdateMaskLocation sees a difference and reapplies position and size to
                        // the new control.
                        this._privacyMaskLocation = Int32Rect.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets if the user is allowed to change the mask using mouse interaction.
        /// </summary>
        public Boolean MaskIsEnabled
        {
            get
            {
                return this._privacyMaskControlViewModel.IsEnabled;
            }
            set
            {
                this._privacyMaskControlViewModel.IsEnabled = value;
            }
        }
        /// <summary>
        /// Gets or sets if the mask hides or shows the control.
        /// </summary>
        public Boolean MaskIsHidden
        {
            get
            {
                return this._privacyMaskControlViewModel.MaskIsHidden;
            }
            set
            {
                this._privacyMaskControlViewModel.MaskIsHidden = value;
            }
        }

        /// <summary>
        /// Gets or sets the action called when clicking outside the valid area.
        /// </summary>
        public Action MaskClickOutsideAction
        {
            get
            {
                return this._privacyMaskControlViewModel.OnClickOutsideAction;
            }
            set
            {
                this._privacyMaskControlViewModel.OnClickOutsideAction = value;
            }
        }

        /// <summary>
        /// Invert the mask (masked become unmasked and vice versa).
        /// </summary>
        public void MaskInvert()
        {
            // Swaps every '0' and '1' in the mask string through a temporary 'X', so the first
            // replace does not make the second undo it. For example "0110" becomes "X11X", then
            // "X00X", then "1001". This assumes the exported string has no 'X' of its own, since
            // any would become '1'. Going through the MaskMask setter means the view model's
            // MaskChanged is detached during the load, so MaskMaskChanged is not raised by this
            // call.
            this.MaskMask = this.MaskMask.Replace('0', 'X').Replace('1', '0').Replace('X', '1');
        }


        /// <summary>
        /// Raised when the mask is changed.
        /// </summary>
        public event EventHandler<EventArgs> MaskMaskChanged = (a, b) => { };

        /// <summary>
        /// The view model's sender is replaced by this control and the arguments by
        /// EventArgs.Empty.
        /// </summary>
        private void _privacyMaskControlViewModel_MaskChanged(object sender, EventArgs e)
        {
            MaskMaskChanged(this, System.EventArgs.Empty);
        }


        /// <summary>
        /// Keeps the mask canvas child aligned with the part of the control where the video image
        /// is drawn. It does nothing while the mask is not visible. It is called on each
        /// VideoImageChanged and once when the mask is first shown.
        /// </summary>
        private void UpdateMaskLocation()
        {
            if (this._privacyMaskControl != null)
            {
                // With no image yet, the location is Int32Rect.Empty, so the mask gets the empty
                // rectangle's position and size until the first image arrives.
                Int32Rect newMaskLocation = Int32Rect.Empty;
                if (this.VideoImageInfo != ImageInfo.Empty)
                {
                    newMaskLocation = this.VideoImageInfo.ImageViewport;
                }
                // Canvas position and size are written only when the viewport differs from the
                // last one applied. This avoids a layout pass on every video frame.
                if (this._privacyMaskLocation != newMaskLocation)
                {
                    this._privacyMaskLocation = newMaskLocation;
                    Canvas.SetLeft(this._privacyMaskControl, this._privacyMaskLocation.X);
                    Canvas.SetTop(this._privacyMaskControl, this._privacyMaskLocation.Y);
                    this._privacyMaskControl.Width = this._privacyMaskLocation.Width;
                    this._privacyMaskControl.Height = this._privacyMaskLocation.Height;
                }
            }
        }

        /// <summary>
        /// Raised when an image is changed.
        /// </summary>
        public event EventHandler<VideoImageEventArgs> VideoImageChanged = (a, b) => { };

        /// <summary>
        /// Raised when live status data is changed.
        /// </summary>
        public event EventHandler<VideoLiveStatusDataEventArgs> VideoLiveStatusDataChanged = (a, b) => { };

        /// <summary>
        /// Raised when PTZ mode = Rectangle and operation is performed
        /// </summary>
        public event EventHandler<PtzRectangleEventArgs> PtzRectangleOperationPerformed = (a, b) => { };

        /// <summary>
        /// Raised when PTZ mode = Click and operation is performed
        /// </summary>
        public event EventHandler<PtzCenterEventArgs> PtzCenterPerformed = (a, b) => { };

        /// <summary>
        /// Raised when PTZ mode = ScaleZoom and operation is performed
        /// </summary>
        public event EventHandler<PtzScaleZoomEventArgs> PtzScaleZoomPerformed = (a, b) => { };

        /// <summary>
        /// Raised when PTZ mode = ScrollWheel and operation is performed
        /// </summary>
        public event EventHandler<PtzScrollWheelEventArgs> PtzScrollWheelPerformed = (a, b) => { };

        /// <summary>
        /// Raised when PTZ mode = VirtualJoystick and operation is performed
        /// </summary>
        public event EventHandler<PtzMoveEventArgs> PtzMoveStepPerformed = (a, b) => { };

        /// <summary>
        /// Raised when PTZ mode = VirtualJoystick and operation is performed
        /// </summary>
        public event EventHandler<PtzMoveEventArgs> PtzMoveStartPerformed = (a, b) => { };

        /// <summary>
        /// Raised when PTZ mode = VirtualJoystick and operation is performed
        /// </summary>
        public event EventHandler<PtzMoveEventArgs> PtzMoveStopPerformed = (a, b) => { };

        /// <summary>
        /// Raised when PTZ mode = VirtualJoystick and operation is performed
        /// </summary>
        public event EventHandler<PtzVirtualJoystickEventArgs> PtzVirtualJoystickPerformed = (a, b) => { };

    }
}
