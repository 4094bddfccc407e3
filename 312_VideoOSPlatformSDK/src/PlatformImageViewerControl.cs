using System.Drawing;
using VideoOS.Platform.Client;
using VideoOS.Platform.SDK.UI;
using VideoOS.UI.Common.WPF.VideoPlayer;

using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using ClientControl = VideoOS.Platform.ClientControl;
using EnvironmentManager = VideoOS.Platform.EnvironmentManager;
using ImageViewerControl = VideoOS.Platform.Client.ImageViewerControl;
using DRARIVELException = VideoOS.Platform.DRARIVELException;
using PlaybackController = VideoOS.Platform.Client.PlaybackController;
using PlaybackControllerBase = VideoOS.Platform.Client.PlaybackControllerBase;
using ShapesOverlayRenderParameters = VideoOS.Platform.Client.ShapesOverlayRenderParameters;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// Platform protocol adapter for SDK client embeddable image viewer
    /// </summary>
    internal class PlatformImageViewerControl : ImageViewerControl
    {
        /// <summary>
        /// Set to null by Dispose. The members that check for null then return false, null or
        /// Guid.Empty, or do nothing, instead of throwing.
        /// </summary>
        private SDKImageViewerControl _imageViewerControl;

        private bool _enableLiveStreamInformation;
        private readonly SDKImageViewerParameters _viewItem;
        /// <summary>
        /// Holds the FQID exactly as last assigned, even when resolving it to a camera device fails
        /// in the CameraFQID setter.
        /// </summary>
        private FQID _fqid;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageViewerControl"/> class.
        /// </summary>
        /// <param name="sdkPlaybackController">Playback controller</param>
        /// <param name="digitalZoomController">Digital zoom controller</param>
        public PlatformImageViewerControl(PlaybackController sdkPlaybackController, SDKDigitalZoomController digitalZoomController)
        {
            // The inner viewer is built here but not created. Create() and the event wiring wait
            // until Initialize, once a window handle exists.
            _imageViewerControl = new UI.SDKImageViewerControl(sdkPlaybackController, digitalZoomController);
            _digitalZoomController = digitalZoomController;
            // This single parameters object is shared with the inner viewer. The header, name,
            // indicator, timestamp and aspect-ratio properties edit it directly and then call
            // UpdateStates, so they must not replace it with a new instance.
            _viewItem = new SDKImageViewerParameters();
            _viewItem.ShowTitlebar = true;
            _viewItem.ShowLiveIndicator = true;
            _viewItem.ShowCameraName = true;
            _viewItem.ShowVisibleTimeStamp = true;
            _viewItem.MainTainImageAspectRatio = true;
            // Starts at full image quality. SetImageQuality changes it later through the inner
            // viewer.
            _viewItem.ImageQuality = 100;
            _imageViewerControl.ViewItem = _viewItem;

            // The inner panel fills this control. The centering math in
            // ImageViewerControl_OnImageOrPaintSizeChanged therefore takes this control's Width
            // and Height as the available area.
            _imageViewerControl.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            Controls.Add(_imageViewerControl.Panel);

            // Must agree with ReceiveLiveInformationStatePackages = true just below. The
            // EnableLiveStreamInformation setter only acts when the value changes, so this field
            // and the inner flag have to start in step.
            _enableLiveStreamInformation = true;
            _imageViewerControl.EnableBrowseMode = true;
            _imageViewerControl.EnableSetupMode = true;
            _imageViewerControl.ReceiveLiveInformationStatePackages = true;
            _imageViewerControl.SuppressUpdateOnMotionOnly = false;
            _imageViewerControl.EnableRecordedImageDisplayedEvent = true;
            _imageViewerControl.SetEClientMode = true;
            _imageViewerControl.EnableMouseControlledPtz = true;
            _imageViewerControl.EnableScrollWheel = true;
            _imageViewerControl.EnableMiddleButtonClick = true;

        }

        /// <summary>
        /// Forwards the PTZ wheel gesture as a WinForms mouse event. The point coordinates are
        /// doubles and are truncated to int, and no button is reported.
        /// </summary>
        private void _imageViewerControl_ScrollWheelEvent(object sender, PtzScrollWheelEventArgs e)
        {
            MouseScrollWheelEvent?.Invoke(this, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, (int)e.Point.X, (int)e.Point.Y, e.Delta));
        }

        private void _imageViewerControl_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            OnDragDrop(e);
        }

        /// <summary>
        /// Initialized with an empty delegate so the event is never null. The handlers attached by
        /// the host run in addition to it.
        /// </summary>
        public override event System.Windows.Forms.MouseEventHandler MouseScrollWheelEvent = delegate { };

        /// <summary>
        /// Recomputes where the painted image sits inside this control, then notifies listeners.
        /// The header height is added first, then the centering offset.
        /// </summary>
        private void ImageViewerControl_OnImageOrPaintSizeChanged(object sender, System.EventArgs e)
        {
            ImageSize = _imageViewerControl.ImageSize;
            PaintSize = _imageViewerControl.PaintSize;
            int startWidth = 0;
            int startHeight = 0;
            if (EnableVisibleHeader)
            { 
                startHeight = CalcHeaderHeight();
            }
            // When the painted image spans the full width, it is centered vertically. Example:
            // Height 600 and PaintSize 800x450 give top = 75, which is added to any header height.
            if (PaintSize.Width == Width)
            { // we are filling width, so we need to adjust start height to center vertical area
                int top = (Height - PaintSize.Height) / 2;
                // A negative or zero offset means the image is at least as tall as the control, so
                // no vertical offset is added.
                if (top > 0)
                { // below calculated header height
                    startHeight += top;
                }
            }
            else if (PaintSize.Height + startHeight >= Height)
            { // we are filling height, so we need to adjust start width to center horizontal area
                int left = (Width - PaintSize.Width) / 2;
                if (left > 0)
                {
                    startWidth = left;
                }
            }
            // Consumers of PaintLocation see this offset relative to the control's top-left
            // corner.
            PaintLocation = new Point(startWidth, startHeight);
            FireImageOrMaintInfoChanged();
        }

        /// <summary>
        /// The control height is divided by this to get a font size before clamping. Example:
        /// Height 350 gives 100.
        /// </summary>
        private float FontDivFactor = 3.5f;

        /// <summary>
        /// Returns the header height in pixels. It returns 0 for controls under 20 px tall.
        /// Otherwise the font size is clamped to the 68..120 range, and the height is a tenth of
        /// that font's line height plus 2.
        /// </summary>
        private int CalcHeaderHeight()
        {
            if (Height < 20)
            {
                return 0; // too small
            }
            // Float division. Height 140 gives 40, which is raised to 68. Height 700 gives 200,
            // which is lowered to 120.
            float size = Height / FontDivFactor;
            if (size < 68)
            {
                size = 68;
            }
            if (size > 120)
            {
                size = 120;
            }
            // The Font is created only to measure its Height and is not disposed here.
            var font = new Font(Font.FontFamily, size);
            return (font.Height / 10) + 2;
        }

        private bool _firstTime = true;
        private readonly SDKDigitalZoomController _digitalZoomController;
        private bool _adaptiveStreaming;

        /// <summary>
        /// Link to a <see cref="PlaybackController"/>
        /// </summary>
        public override FQID PlaybackControllerFQID
        {
            // Returns null when the inner viewer has no playback controller.
            get
            {
                PlaybackController controller = _imageViewerControl.PlaybackController;
                return controller?.FQID;
            }
            set
            {
                // Only PlaybackControllerBase instances are accepted. A controller that is missing
                // or of another type makes the setter throw, and the current controller is left
                // unchanged.
                var sdkController = ClientControl.Instance.GetPlaybackController(value) as PlaybackControllerBase;
                if (sdkController == null)
                    throw new DRARIVELException(
                        "PlaybackController matching the provided FQID could not be found");
                _imageViewerControl.PlaybackController = sdkController;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the video should be received via Multicast (true)
        /// or via TCP (false). Default is TCP.
        /// </summary>
        /// <value><c>true</c> if using multicast; otherwise, <c>false</c>.</value>
        public override bool UsingMulticast
		{
			get => _imageViewerControl.UsingMulticast;

            set => _imageViewerControl.UsingMulticast = value;
        }

		/// <summary>
		/// Enables Browse controls
		/// </summary>
		public override bool EnableBrowseMode
		{
			set => _imageViewerControl.EnableBrowseMode = value;
        }

		/// <summary>
		/// Enables navigation from recorded images or playback controller
		/// </summary>
		public override bool EnableSetupMode
		{
			set => _imageViewerControl.EnableSetupMode = value;
        }

        /// <summary>
        /// If true, digital zoom is active. If false, digital zoom is inactive.
        /// </summary>
        public override bool EnableDigitalZoom
        {
            get
            {
                return _digitalZoomController.DigitalZoomEnabled;
            }
            // Enabling zoom guarantees that a zoom rectangle exists for the view item, so later
            // zoom operations have a rectangle to act on. Disabling keeps whatever rectangle is
            // there.
            set
            {
                _digitalZoomController.DigitalZoomEnabled = value;
                if (value)
                {
                    if (SDKDigitalZoomController.GetCurrentDigitalZoomRectangle(_imageViewerControl.ViewItem) == null)
                    {
                        // An empty rectangle is used, with every field left at its default.
                        _digitalZoomController.SetCurrentDigitalZoomRectangle(_imageViewerControl.ViewItem, new SDKDigitalZoomController.DigitalZoomRectangle { });
                    }
                }
            }
        }

        /// <summary>
        /// Enables header for the camera
        /// </summary>
        public override bool EnableVisibleHeader
        {
            get
            {
                return _viewItem.ShowTitlebar;
            }
            set
            {
                // UpdateStates must follow each view-item edit, or the inner viewer keeps showing
                // the old header.
                _viewItem.ShowTitlebar = value;
                _imageViewerControl.UpdateStates();
            }
        }

        /// <summary>
        /// Enables camera name.
        /// </summary>
        public override bool EnableVisibleCameraName
        {
            get
            {
                return _viewItem.ShowCameraName;
            }
            set
            {
                _viewItem.ShowCameraName = value;
                _imageViewerControl.UpdateStates();
            }
        }

        /// <summary>
        /// Enables live signal
        /// </summary>
        public override bool EnableVisibleLiveIndicator
        {
            get
            {
                return _viewItem.ShowLiveIndicator;
            }
            set
            {
                _viewItem.ShowLiveIndicator = value;
                _imageViewerControl.UpdateStates();
            }
        }

        /// <summary>
        /// Enables visibility of timestamp
        /// </summary>
        public override bool EnableVisibleTimeStamp
        {
            get
            {
                return _viewItem.ShowVisibleTimeStamp;
            }
            set
            {
                _viewItem.ShowVisibleTimeStamp = value;
                _imageViewerControl.UpdateStates();
            }
        }
        /// <summary>
        /// Enables preservation of the image aspect ratio
        /// </summary>
        public override bool MaintainImageAspectRatio
        {
            get
            {
                return _viewItem.MainTainImageAspectRatio;
            }
            set
            {
                _viewItem.MainTainImageAspectRatio = value;
                _imageViewerControl.UpdateStates();
            }
        }

        /// <summary>
        /// If true image fitch is optimized.
        /// </summary>
        public override bool AdaptiveStreaming
        {
            get
            {
                return _adaptiveStreaming;
            }
            set
            {
                // The value is stored even while the inner viewer is absent, and Initialize pushes
                // it again before the inner Initialize.
                _adaptiveStreaming = value;
                if (_imageViewerControl != null)
                {
                    _imageViewerControl.AdaptiveStreaming = _adaptiveStreaming;
                }
            }
        }

        /// <summary>
        /// Set specific rendering options to format the displayed image.
        /// </summary>
        /// <param name="xmlParameters">Options in xml format</param>
        /// <returns>true if the rendering format has changed.</returns>
        public override bool SetRenderingOptions(string xmlParameters)
        {
            return _imageViewerControl.SetRenderingOptions(xmlParameters);
        }

        /// <summary>
        /// Configure overlay text and overlay image
        /// </summary>
        /// <param name="textId">Id for the overlayed text</param>
        /// <param name="enable">Enable/disable overlayed text</param>
        /// <param name="blank">Show overlayed texts and overlayed image</param>
        public override bool ConfigureOverlayTextAndImage(OverlayTextId textId, bool enable, bool blank)
        {
            // These overlay configurators return false instead of throwing once the control has
            // been disposed.
            if (_imageViewerControl == null)
            {
                return false;
            }
            _imageViewerControl.EnableOverlayedText(textId, enable, blank);
            return true;
        }

        /// <summary>
        /// Configure all overlayed texts and Control overlay image during multiple camerastates
        /// </summary>
        /// <param name="enable">Enable/disable overlayed text</param>
        /// <param name="blank">Show overlayed texts and overlayed image</param>
        public override bool ConfigureOverlayTextAndImage(bool enable, bool blank)
        {
            if (_imageViewerControl == null)
            {
                return false;
            }
            _imageViewerControl.EnableOverlayedText(enable, blank);
            return true;
        }

        /// <summary>
        /// Configure overlay text
        /// </summary>
        /// <param name="textId">Id for the overlayed text</param>
        /// <param name="enable">Enable/disable overlayed text</param>
        public override bool ConfigureOverlayText(OverlayTextId textId, bool enable)
        {
            if (_imageViewerControl == null)
            {
                return false;
            }
            _imageViewerControl.EnableOverlayedTextOnly(textId, enable);
            return true;
        }

        /// <summary>
        /// Configure all overlayed texts during multiple camerastates
        /// </summary>
        /// <param name="enable">Enable/disable overlayed text</param>
        public override bool ConfigureOverlayText(bool enable)
        {
            if (_imageViewerControl == null)
            {
                return false;
            }
            _imageViewerControl.EnableAllOverlayedTexts(enable);
            return true;
        }

        /// <summary>
        /// Enables the camera to run in live mode
        /// </summary>
        public override void StartLive()
        {
            _imageViewerControl.StartLive();
        }

        /// <summary>
        /// Enables the camera to run play recordings
        /// </summary>
        public override void StartBrowse()
        {
            _imageViewerControl.StartBrowse();
        }

        /// <summary>
        /// Enables the camera to run in setup mode
        /// </summary>
        public override void StartSetup()
        {
            _imageViewerControl.StartSetup();
        }

        /// <summary>
        /// Indicate that only motion detection from server should generate a new image (not "stream alive" transport packages)
        /// </summary>
        public override bool SuppressUpdateOnMotionOnly
        {
            set => _imageViewerControl.SuppressUpdateOnMotionOnly = value;
        }

        /// <summary>
        /// Indicate that events should be fired for each recorded image received from server
        /// </summary>
        public override bool EnableRecordedImageDisplayedEvent
        {
            set => _imageViewerControl.EnableRecordedImageDisplayedEvent = value;
        }

        private void _imageViewerControl_ImageViewerRecordedImageDisplayedEvent(object sender, OnRecordedImageDisplayedEventArgs e)
        {
            RecordedImageReceivedEvent?.Invoke(this, new RecordedImageReceivedEventArgs { DateTime = e.CurrentImageTime });
        }

        /// <summary>
        /// Fired when new recorded image has been decoded, just before the image is shown
        /// </summary>
        public override event RecordedImageReceivedHandler RecordedImageReceivedEvent;

        /// <summary>
        /// Indicate that events should be fired for each live or recorded image received from server
        /// </summary>
        public override bool EnableNextImageReceivedEvent
        {
            // This setter ignores its value, so setting it has no effect.
            set { }
        }

        /// <summary>
        /// Enable live stream information (frame rate and bandwidth usage) displayed in the upper left corner of the image
        /// </summary>
        public override bool EnableLiveStreamInformation
        {
            set
            {
                // Acting only on a change keeps each subscribe paired with one unsubscribe of the
                // same handler.
                if (_enableLiveStreamInformation != value)
                {
                    _enableLiveStreamInformation = value;
                    if (_enableLiveStreamInformation)
                    {
                        _imageViewerControl.LiveInformationStatePackageChangedEvent += PlatformImageViewerControl_LiveInformationStatePackageChangedEvent;
                    }
                    else
                    {
                        _imageViewerControl.LiveInformationStatePackageChangedEvent -= PlatformImageViewerControl_LiveInformationStatePackageChangedEvent;
                    }
                    // The inner viewer stops or starts producing live information packages along
                    // with the subscription.
                    _imageViewerControl.ReceiveLiveInformationStatePackages = value;
                }
            }
        }

        /// <summary>
        /// Enable the Smart Search button.
        /// </summary>
        public override bool EnableSmartSearch { set { } }

        /// <summary>
        /// Enable the ptz control with mouse.
        /// </summary>
        public override bool EnableMouseControlledPtz
        {
            set => _imageViewerControl.EnableMouseControlledPtz = value;
        }

        /// <summary>
        /// Enable the Mouse PTZ with the embedded handler.
        /// </summary>
        public override bool EnableMousePtzEmbeddedHandler
        {
            get => _imageViewerControl.EnableMousePtzEmbeddedHandler;

            set => _imageViewerControl.EnableMousePtzEmbeddedHandler = value;
        }

        /// <summary>
        /// Enable Ptz zoom with scroll wheel.
        /// </summary>
        public override bool EnableScrollWheel
        {
            set => _imageViewerControl.EnableScrollWheel = value;
        }

        /// <summary>
        /// Enable the middle button click.
        /// </summary>
        public override bool EnableMiddleButtonClick
        {
            set => _imageViewerControl.EnableMiddleButtonClick = value;
        }

        /// <summary>
        /// Makes it possible to paint a frame around the selected ImageViewer
        /// </summary>
        public override bool Selected
        {
            get
            {
                return _imageViewerControl.Selected;
            }
            set
            {
                _imageViewerControl.Selected = value;
            }
        }

        /// <summary>
        /// Show or hide the image viewer
        /// </summary>
        public override bool ShowImageViewer
        {
            get
            {
                return _imageViewerControl.ShowImageViewer;
            }
            set
            {
                _imageViewerControl.ShowImageViewer = value;
            }
        }

        /// <summary>
        /// Enable drag and drop. TRUE to enable drag and drop.
        /// </summary>
        public override bool AllowDrop
        {
            get
            {
                return base.AllowDrop;
            }
            set
            {
                // Both the inner viewer and this control are updated, so drops are accepted on
                // either surface. Drops on the inner viewer reach the host through
                // _imageViewerControl_DragDrop.
                _imageViewerControl.AllowDrop = value;
                base.AllowDrop = value;
            }
        }

        /// <summary>
        /// Set the image left on the screen for the specified ms when switched into setup mode
        /// </summary>
        /// <param name="msBeforeFading">number of ms before the image is blacked out</param>
        /// <returns>VideoSourceNavigationStatus</returns>
        public override short SetPlaybackFadeImageTime(int msBeforeFading)
        {
            return _imageViewerControl.SetPlaybackFadeImageTime(msBeforeFading);
        }

        /// <summary>
        /// Overlay a 24 bit bitmap on the displayed video image
        /// </summary>
        public override void SetOverlay(Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, System.Windows.Forms.DockStyle verticalDock, System.Windows.Forms.DockStyle horizontalDock, double absolutePosX, double absolutePosY)
        {
            // Unlike ClearOverlay, this throws after disposal instead of doing nothing.
            if (_imageViewerControl == null)
            {
                throw new System.Exception("ImageViewerControl not initialized");
            }
            // The id is narrowed to short, so ids outside the short range wrap around.
            _imageViewerControl.SetOverlay((short)id, bitmap, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor, verticalDock, horizontalDock, absolutePosX, absolutePosY);
        }

        /// <summary>
        /// Remove the overlay
        /// </summary>
        public override void ClearOverlay(int id)
        {
            if (_imageViewerControl != null)
            {
                // A null bitmap with neutral placement removes the overlay with this id. After
                // disposal nothing happens.
                _imageViewerControl.SetOverlay((short)id, null, true, true, true, 0, System.Windows.Forms.DockStyle.None, System.Windows.Forms.DockStyle.None, 0, 0);
            }
        }

        /// <summary>
        /// Overlay a wpf shapes on the displayed video image
        /// </summary>
        public override System.Guid ShapesOverlayAdd(System.Collections.Generic.List<System.Windows.Shapes.Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            if (_imageViewerControl != null)
            {
                // After disposal, Guid.Empty is returned instead of an overlay id. Callers can
                // test for it before calling ShapesOverlayUpdate or ShapesOverlayRemove.
                return _imageViewerControl.ShapesOverlayAdd(overlayShapes, renderParameters);
            }
            return System.Guid.Empty;
        }

        /// <summary>
        /// Update the content of an existing overlay
        /// </summary>
        public override bool ShapesOverlayUpdate(System.Guid id, System.Collections.Generic.List<System.Windows.Shapes.Shape> overlayShapes)
        {
            return _imageViewerControl != null && _imageViewerControl.ShapesOverlayUpdate(id, overlayShapes);
        }

        /// <summary>
        /// Update the parameters of an existing overlay
        /// </summary>
        public override bool ShapesOverlayUpdate(System.Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            return _imageViewerControl != null && _imageViewerControl.ShapesOverlayUpdate(id, renderParameters);
        }

        /// <summary>
        /// Update the overlay content and parameters of an existing overlay
        /// </summary>
        public override bool ShapesOverlayUpdate(System.Guid id, System.Collections.Generic.List<System.Windows.Shapes.Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return _imageViewerControl != null && _imageViewerControl.ShapesOverlayUpdate(id, overlayShapes, renderParameters);
        }

        /// <summary>
        /// Remove the overlay
        /// </summary>
        public override void ShapesOverlayRemove(System.Guid id)
        {
            if (_imageViewerControl != null)
            {
                _imageViewerControl.ShapesOverlayRemove(id);
            }
        }

        /// <summary>
        /// Sets video quality
        /// </summary>
        /// <param name="smoothBufferSize">0-100 where 0 is instant video and 100 is the smoothest video
        /// A low value (<50) will optimise for less delay in the rendered video. A higher value than 50 will give a delay in the rendering but will have a smoother video.</param>
        /// <param name="CPUsToUtilize">Not used</param>
        public override void SetVideoQuality(int smoothBufferSize, int CPUsToUtilize)
        {
            // Zero or negative values turn live buffering off entirely. CPUsToUtilize is ignored.
            if (smoothBufferSize < 1)
            {
                VideoQualityManager.SetLiveVideoBufferingEnabled(_viewItem, false);
            }
            else
            {
                if (smoothBufferSize > 100)
                {
                    // Values above 100 are clamped, so the priority never exceeds MaxVideoQuality.
                    smoothBufferSize = 100;
                }
                // Integer math scales the 1..100 input onto 0..MaxVideoQuality, and the product is
                // divided by 100 with truncation.
                int priority = ((VideoQualityManager.MaxVideoQuality * smoothBufferSize) / 100);
                VideoQualityManager.SetLiveVideoBufferingEnabled(_viewItem, true);
                VideoQualityManager.SetLiveVideoBufferingPriority(_viewItem, priority);
            }
            // Without this call the buffering change stays in the view item and is not applied.
            _imageViewerControl.UpdateStates();
        }

        /// <summary>
        /// Sets required fps on live video
        /// </summary>
        /// <param name="resolution">Not used</param>
        /// <param name="rate">Rate to use</param>
        public override void SetVideoResolutionAndFPS(Size resolution, FPSRate rate)
        {
            // Only these three rates map to an FPS setting. Any other FPSRate value leaves the
            // current setting unchanged, and resolution is ignored.
            switch (rate)
            {
                case FPSRate.High:
                    // Each rate maps to its own argument: Max to 0, BelowMax to 1 and BelowMax2 to
                    // 2.
                    _imageViewerControl.SetImageFPS(0, false);
                    break;
                case FPSRate.Medium:
                    _imageViewerControl.SetImageFPS(1, false);
                    break;
                case FPSRate.Low:
                    _imageViewerControl.SetImageFPS(2, false);
                    break;
            }
        }

        /// <summary>
        /// Sets the image quality
        /// </summary>
        /// <param name="percent">0-100%</param>
        public override void SetImageQuality(int percent)
        {
            _imageViewerControl.SetImageQuality(percent);
        }

        /// <summary>
        /// Hides the ImageViewer
        /// </summary>
        public override bool Hidden
        {
            // Hidden always reads false and its setter ignores the value.
            get
            {
                // is always shown
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Get or set the FQID of the camera
        /// </summary>
        public override FQID CameraFQID
        {
            get
            {
                return _fqid;
            }
            set
            {
                // The field is assigned before the try block, so the getter returns the new FQID
                // even if resolving the camera below fails.
                _fqid = value;
                try
                {
                    // A null value clears both the FQID and the camera device on the inner viewer.
                    _imageViewerControl.FQID = value;
                    if (value == null)
                        _imageViewerControl.CameraDevice = null;
                    else
                    {
                        // Reads the server through CameraFQID, which already returns the new
                        // value. It throws if the server's user context configuration is not an
                        // SDKConfiguration.
                        SDK.Config.ISystemInfo si = ((VideoOS.Platform.SDK.Platform.SDKConfiguration)CameraFQID.ServerId.UserContext.Configuration).FindSystemInfo(_fqid.ServerId, false);
                        if (si == null)
                        {
                            throw new DRARIVELException("Server not found in configuration");
                        }

                        // If the camera id is not among the system's cameras, the resulting
                        // exception is also caught below.
                        _imageViewerControl.CameraDevice = si.Cameras[_fqid.ObjectId];
                    }
                }
                catch (System.Exception ex)
                {
                    // Errors are reported to the environment's exception handler and not rethrown,
                    // so the caller gets no failure signal.
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewer.CameraFQID", ex);
                }
            }
        }

        /// <summary>
        /// Returns the stream id of the camera used in the viewer.
        /// </summary>
        public override System.Guid StreamId
        {
            get
            {
                return _imageViewerControl.StreamId;
            }
            set => _imageViewerControl.StreamId = value;
        }

        /// <summary>
        /// Get or set the ImageViewer max/restored state
        /// </summary>
        public override bool Maximized
        {
            // Maximized always reads true and its setter ignores the value.
            get
            {
                // always shown
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// String to be shown instead of image
        /// </summary>
        public override string InfoText
        {
            set
            {
                _imageViewerControl.InfoText = value;
            }
        }

        /// <summary>
        /// Determines whether the initial picture should be shown or not when no other picture is available
        /// </summary>
        public override bool ShowInitialImage
        {
            get
            {
                return base.ShowInitialImage;
            }
            set
            {
                base.ShowInitialImage = value;
                if (_imageViewerControl != null)
                {
                    // Re-reads the base value so the inner viewer gets exactly what the base
                    // stored.
                    _imageViewerControl.ShowInitialImage = base.ShowInitialImage;
                }
            }
        }

        /// <summary>
        /// Initializes access to server commands to start in live or browse mode after handle has been created.
        /// </summary>
        public override void Initialize()
        {
            // Requires a window handle. Calling this before the control is parented and shown
            // throws.
            if (!IsHandleCreated)
            {
                throw new System.Exception("ImageViewerControl needs to be on a UserControl before Initialize is called");
            }
            // Create and event registration happen once per Close cycle. Close resets the flag, so
            // the next Initialize creates and wires up again without registering the handlers
            // twice.
            if (_firstTime)
            {
                _imageViewerControl.Create();
                RegisterImageViewerEvents();
                _firstTime = false;
            }
            // Without a camera only creation happens. Initialize can be called again after
            // CameraFQID is set, to start the camera.
            if (_imageViewerControl.CameraDevice != null)
            {
                // Pushes the stored value because it may have been set before the inner viewer was
                // ready.
                _imageViewerControl.AdaptiveStreaming = AdaptiveStreaming;
                _imageViewerControl.Initialize();
            }
        }

		/// <summary>
		/// Connects to a camera and initialize e-licence information
		/// </summary>
		public override void Connect()
		{
			_imageViewerControl.Connect();
		}

		/// <summary>
		/// Closes connection completely and release server commands
		/// </summary>
		public override void Close()
		{
			// Handlers are detached before the inner Close so no events reach the host during or
			// after shutdown.
			UnregisterImageViewerEvents();
			_imageViewerControl.Close();
			// Allows a later Initialize to recreate the inner viewer.
			_firstTime = true;
        }

		/// <summary>
		/// Register image viewer event handler
		/// </summary>
		private void RegisterImageViewerEvents()
        {
            _imageViewerControl.ImageViewerConnectResponseReceivedEvent += PlatformImageViewerControl__connectResponseEventHandler;
            _imageViewerControl.LiveInformationStatePackageChangedEvent += PlatformImageViewerControl_LiveInformationStatePackageChangedEvent;
            _imageViewerControl.OnImageOrPaintSizeChanged += ImageViewerControl_OnImageOrPaintSizeChanged;
            _imageViewerControl.ImageViewerRecordedImageDisplayedEvent += _imageViewerControl_ImageViewerRecordedImageDisplayedEvent;
            _imageViewerControl.VideoImageEvent += _imageViewerControl_VideoImageEvent;
            _imageViewerControl.ClickEvent += FireClickEvent;
            _imageViewerControl.DoubleClickEvent += FireDoubleClickEvent;
            _imageViewerControl.RightClickEvent += FireRightClickEvent;
            _imageViewerControl.MiddleClickEvent += FireMiddleClickEvent;

            _imageViewerControl.KeyUpEvent += FireKeyUpEvent;
            _imageViewerControl.MouseLeaveEvent += FireMouseLeaveEvent;
            _imageViewerControl.MouseHoverEvent += FireMouseHoverEvent;
            _imageViewerControl.MouseMoveEvent += FireMouseMoveEvent;
            _imageViewerControl.DragDrop += _imageViewerControl_DragDrop;
            _imageViewerControl.ScrollWheelEvent += _imageViewerControl_ScrollWheelEvent;
        }

        private void UnregisterImageViewerEvents()
        {
            _imageViewerControl.ImageViewerConnectResponseReceivedEvent -= PlatformImageViewerControl__connectResponseEventHandler;
            _imageViewerControl.LiveInformationStatePackageChangedEvent -= PlatformImageViewerControl_LiveInformationStatePackageChangedEvent;
            _imageViewerControl.OnImageOrPaintSizeChanged -= ImageViewerControl_OnImageOrPaintSizeChanged;
            _imageViewerControl.ImageViewerRecordedImageDisplayedEvent -= _imageViewerControl_ImageViewerRecordedImageDisplayedEvent;
            _imageViewerControl.VideoImageEvent -= _imageViewerControl_VideoImageEvent;
            _imageViewerControl.ClickEvent -= FireClickEvent;
            _imageViewerControl.DoubleClickEvent -= FireDoubleClickEvent;
            _imageViewerControl.RightClickEvent -= FireRightClickEvent;
            _imageViewerControl.MiddleClickEvent -= FireMiddleClickEvent;
            _imageViewerControl.KeyUpEvent -= FireKeyUpEvent;
            _imageViewerControl.MouseLeaveEvent -= FireMouseLeaveEvent;
            _imageViewerControl.MouseHoverEvent -= FireMouseHoverEvent;
            _imageViewerControl.MouseMoveEvent -= FireMouseMoveEvent;
            _imageViewerControl.DragDrop -= _imageViewerControl_DragDrop;
            _imageViewerControl.ScrollWheelEvent -= _imageViewerControl_ScrollWheelEvent;
        }

        /// <summary>
        /// Disconnects from a camera and release e-licence information
        /// </summary>
        public override void Disconnect()
        {
            _imageViewerControl.Disconnect();
        }

        /// <summary>
        /// Closes down current activity
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check makes repeated Dispose calls harmless for the inner viewer.
            if (_imageViewerControl != null)
            {
                _imageViewerControl.Dispose();
                _imageViewerControl = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Update viewitem states and refresh image with possible new header
        /// </summary>
        public override void UpdateStates()
        {
            _imageViewerControl.UpdateStates();
        }

        /// <summary>
        /// Get the current displayed image as a bitmap including possible overlayed text and image
        /// </summary>
        /// <returns>Returns a bitmap or null if no image is displayed</returns>
        public override System.Drawing.Bitmap GetCurrentDisplayedImageAsBitmap()
        {
            // Passes true, so the result covers only the digitally zoomed region when zoom is
            // active.
            return _imageViewerControl != null ? _imageViewerControl.GetCurrentDisplayedImageAsBitmap3(true) : null;
        }

        /// <summary>
        /// Get the current displayed image as a bitmap including possible overlayed text and image
        /// </summary>
        /// <param name="digitalZoomOnly"></param>
        /// <returns>Returns a bitmap or null if no image is displayed</returns>
        public override System.Drawing.Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomOnly)
        {
            return _imageViewerControl != null ? _imageViewerControl.GetCurrentDisplayedImageAsBitmap3(digitalZoomOnly) : null;
        }

        /// <summary>
        /// Ptz center click
        /// </summary>
        public override void PtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
            _imageViewerControl.PtzCenter(refWidth, refHeight, centerX, centerY, zoom);
        }

        /// <summary>
        /// Clicked in the image viewer control
        /// </summary>
        public override event System.EventHandler ClickEvent;
        /// <summary>
        /// When the inner event carries no mouse data, the arguments are synthesized from the
        /// current cursor position converted to this control's coordinates, as a single left click.
        /// </summary>
        private void FireClickEvent(object sender, System.EventArgs e)
        {
            if (ClickEvent != null)
            {
                System.Windows.Forms.MouseEventArgs me = e as System.Windows.Forms.MouseEventArgs;
                if (me == null)
                {
                    System.Drawing.Point cp = PointToClient(System.Windows.Forms.Cursor.Position);
                    me = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, cp.X, cp.Y, 0);
                }
                ClickEvent(this, me);
            }
        }

        /// <summary>
        /// Double clicked in the image viewer control
        /// </summary>
        public override event System.EventHandler DoubleClickEvent;
        private void FireDoubleClickEvent(object sender, System.EventArgs e)
        {
            if (DoubleClickEvent != null)
            {
                System.Windows.Forms.MouseEventArgs me = e as System.Windows.Forms.MouseEventArgs;
                if (me == null)
                {
                    System.Drawing.Point cp = PointToClient(System.Windows.Forms.Cursor.Position);
                    me = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, cp.X, cp.Y, 0);
                }
                DoubleClickEvent(this, me);
            }
        }

        /// <summary>
        /// Right clicked in the image viewer control
        /// </summary>
        public override event System.EventHandler RightClickEvent;
        private void FireRightClickEvent(object sender, System.EventArgs e)
        {
            if (RightClickEvent != null)
            {
                System.Windows.Forms.MouseEventArgs me = e as System.Windows.Forms.MouseEventArgs;
                if (me == null)
                {
                    System.Drawing.Point cp = PointToClient(System.Windows.Forms.Cursor.Position);
                    // Right clicks without mouse data are synthesized as a single Right-button
                    // click.
                    me = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, cp.X, cp.Y, 0);
                }
                RightClickEvent(this, me);
            }
        }

        /// <summary>
        /// Middle clicked in the image viewer control
        /// </summary>
        public override event System.Windows.Forms.MouseEventHandler MiddleClickEvent;
        private void FireMiddleClickEvent(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MiddleClickEvent != null)
            {
                MiddleClickEvent(this, e);
            }
        }

        /// <summary>
        /// Key up event on the image viewer control
        /// </summary>
        public override event System.Windows.Forms.KeyEventHandler KeyUpEvent;
        private void FireKeyUpEvent(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (KeyUpEvent != null)
            {
                KeyUpEvent(this, e);
            }
        }

        /// <summary>
        /// Mouse leave event on the image viewer control
        /// </summary>
        public override event System.EventHandler MouseLeaveEvent;
        private void FireMouseLeaveEvent(object sender, System.EventArgs e)
        {
            if (MouseLeaveEvent != null)
            {
                MouseLeaveEvent(this, e);
            }
        }

        /// <summary>
        /// Mouse hover event on the image viewer control
        /// </summary>
        public override event System.EventHandler MouseHoverEvent;
        private void FireMouseHoverEvent(object sender, System.EventArgs e)
        {
            if (MouseHoverEvent != null)
            {
                MouseHoverEvent(this, e);
            }
        }

        /// <summary>
        /// Mouse move event on the image viewer control
        /// </summary>
        public override event System.Windows.Forms.MouseEventHandler MouseMoveEvent;
        private void FireMouseMoveEvent(object sender, System.EventArgs e)
        {
            if (MouseMoveEvent != null)
            {
                System.Windows.Forms.MouseEventArgs me = e as System.Windows.Forms.MouseEventArgs;
                if (me == null)
                {
                    System.Drawing.Point cp = PointToClient(System.Windows.Forms.Cursor.Position);
                    // Synthesized moves report no button.
                    me = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 1, cp.X, cp.Y, 0);
                }
                MouseMoveEvent(this, me);
            }
        }

        /// <summary>
        /// Connect response event
        /// </summary>
        public override event ConnectResponseEventHandler ConnectResponseEvent;
        /// <summary>
        /// A ConnectionGranted of true maps to 1. Anything else, including null when the value is
        /// nullable, maps to 0.
        /// </summary>
        private void PlatformImageViewerControl__connectResponseEventHandler(object sender, OnConnectResponseReceivedEventArgs e) { if (ConnectResponseEvent != null) ConnectResponseEvent(this, new ConnectResponseEventEventArgs((short)(e.ConnectionGranted == true ? 1 : 0))); }

        /// <summary>
        /// Image received event
        /// </summary>
        public override event System.EventHandler ImageReceivedEvent;
        /// <summary>
        /// Nothing in RegisterImageViewerEvents attaches this handler.
        /// </summary>
        private void PlatformImageViewerControl_ImageReceivedEventHandler(object sender, System.EventArgs e) { if (ImageReceivedEvent != null) ImageReceivedEvent(this, new System.EventArgs()); }

        /// <summary>
        /// Live stream information event
        /// </summary>
        public override event LiveStreamInformationHandler LiveStreamInformationEvent;
        private void PlatformImageViewerControl_LiveInformationStatePackageChangedEvent(object sender, OnLiveInformationStatePackageChangedEventArgs e) { if (LiveStreamInformationEvent != null) LiveStreamInformationEvent(this, new LiveStreamInformationEventArgs(e.LiveInformationPackage)); }

        /// <summary>
        /// Unique video images sent for display to the rendering device
        /// </summary>
        private void _imageViewerControl_VideoImageEvent(object sender, VideoImageEventArgs e)
        {
            // Copies the image metadata into the platform event args and leaves the image itself
            // out.
            FireImageDisplayed(new ImageDisplayedEventArgs() { ImageTime = e.ImageInfo.ImageTime, PreviousImageTime = e.ImageInfo.PreviousImageTime, NextImageTime = e.ImageInfo.NextImageTime, IsFlippedHorizontally = e.ImageInfo.IsFlippedHorizontally, IsFlippedVertically = e.ImageInfo.IsFlippedVertically, OriginalImageSize = e.ImageInfo.OriginalImageSize, WindowSize = e.ImageInfo.WindowSize });
        }
   }
}
