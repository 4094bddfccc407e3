using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Shapes;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Platform.Client;
using Point=System.Windows.Point;
using Size = System.Windows.Size;
using ShapesOverlayRenderParameters = VideoOS.Platform.Client.ShapesOverlayRenderParameters;
using WindowInformation = VideoOS.Platform.Client.WindowInformation;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Overlay;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using ImageViewerType = VideoOS.RemoteClient.Application.Data.ImageViewer.ImageViewerType;
using OverlayedTextIds = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Interaction logic for PlatformImageViewerWpfControl.xaml
    /// </summary>
    internal partial class PlatformImageViewerWpfControl : ImageViewerWpfControlInternal
    {
        #region Events

        /// <summary>
        /// Occurs when [image or paint information is changed].
        /// </summary>
        public override event EventHandler<ImageOrPaintInfoChangedEventArgs> ImageOrPaintInfoChanged = delegate { };

        /// <summary>
        /// Occurs when [connect response is received].
        /// </summary>
        public override event EventHandler<VideoOS.Platform.Client.ConnectResponseEventArgs> ConnectResponseReceived = delegate { };

        /// <summary>
        /// Occurs when [image displayed].
        /// </summary>
        public override event EventHandler<VideoOS.Platform.Client.ImageDisplayedEventArgs> ImageDisplayed = delegate { };

        /// <summary>
        /// Occurs when [recorded image received].
        /// </summary>
        public override event EventHandler<VideoOS.Platform.Client.RecordedImageReceivedEventArgs> RecordedImageReceived = delegate { };

        /// <summary>
        /// Occurs when [live stream information received].
        /// </summary>
        public override event EventHandler<VideoOS.Platform.Client.LiveStreamInformationReceivedEventArgs> LiveStreamInformationReceived = delegate { };

        /// <summary>
        /// Occurs when [disposed].
        /// </summary>
        public event EventHandler Disposed;

        #endregion

        #region Private fields

        /// <summary>
        /// A fixed per-instance id, unaffected by the camera or the mode.
        /// </summary>
        private readonly Guid _id = Guid.NewGuid();
        private IImageViewerControlWithOverlay _imageViewerControl;
        private IWorkroom _workroom;
        private IControllerManager _controllerManager;
        private CameraViewItem _viewItem;
        private bool _initialized = false;

        private object _modeChangeHandler;
        private PlatformWindowInformation _platformWindowInformation = null;
        private FQID _storedPlaybackFQID;
        private FQID _playbackFQID;

        private bool _disposed = false;

        #endregion

        #region Initialization code

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformImageViewerWpfControl" /> class.
        /// </summary>
        /// <param name="windowInformation">Window information used to reference the Views and Layouts tab information.</param>
        public PlatformImageViewerWpfControl(WindowInformation windowInformation) : base(windowInformation)
        {
            // this causes it to work for both tabs
            _platformWindowInformation = windowInformation as PlatformWindowInformation;
            // Plain WindowInformation has no workroom, so the globally selected window's workroom
            // is used. That same null later selects an unfiltered mode-change receiver and skips
            // the playback controller lookup.
            if (_platformWindowInformation == null)
            {
                _workroom =
                    Application.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.SelectedWorkroom;
            }
            else
            {
                _workroom = _platformWindowInformation.Workroom;
            }

            // The workroom must be resolved before Init, which builds the inner control from it.
            _controllerManager = _workroom.WindowManager.ControllerManager;
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // Digital zoom starts forced off, so EnableDigitalZoom reads false until a caller sets
            // it.
            _imageViewerControl = new ImageViewerControlWithOverlay(_workroom, true, false, true)
            {
                ViewItem = _viewItem = new CameraViewItem(),
                ForceDigitalZoom = ImageViewerEnums.ForceDigitalZoomType.ForceDisabled,
                EnableScrollWheel = true,
                EnableMiddleButtonClick = true,
            };
            Content = _imageViewerControl.WpfPanel;
            // Without a PlatformWindowInformation this receiver takes ModeChangedIndication from
            // every window. With one, the WindowFilter limits it to that window.
            _modeChangeHandler = EnvironmentManager.Instance.RegisterReceiver(ModeChangeHandler,
                _platformWindowInformation == null
                    ? new VideoOS.Platform.Messaging.MessageIdFilter(
                        VideoOS.Platform.Messaging.MessageId.System.ModeChangedIndication)
                    : (VideoOS.Platform.Messaging.MessageFilter) new VideoOS.Platform.Messaging.WindowFilter(
                        VideoOS.Platform.Messaging.MessageId.System.ModeChangedIndication, _platformWindowInformation));

            if (_platformWindowInformation != null)
            {
                // Only a platform window has a playback controller to attach here. Otherwise
                // _playbackFQID stays null and DestForMe accepts all mode changes.
                _playbackFQID = ClientControl.Instance.GetPlaybackController(_platformWindowInformation);
            }
        }

        #endregion

        #region PlatformImageViewerControl accessors

        /// <summary>
        /// Enables/disables the visible live indicator for the video
        /// </summary>
        public override bool EnableVisibleLiveIndicator
        {
            get
            {
                return _imageViewerControl.EnableImageHeaderLiveIndicator;
            }
            set
            {
                _imageViewerControl.EnableImageHeaderLiveIndicator = value;
            }
        }

        /// <summary>
        /// Enables Browse Mode for the ImageViewerControl. All video requests are
        /// translated into recorded video requests.
        /// </summary>
        /// <value><c>EnableBrowseMode</c>.<para type="description">Default value is false.</para></value>
        public override bool EnableBrowseMode
        {
            get
            {
                return _imageViewerControl.EnableBrowseMode;
            }
            set
            {
                _imageViewerControl.EnableBrowseMode = value;
                // Recorded image events follow browse mode, so turning browse off also stops
                // RecordedImageReceived.
                _imageViewerControl.EnableRecordedImageDisplayedEvent = value;
            }
        }

        /// <summary>
        /// Enables Setup Mode for the ImageViewerControl. All video requests are
        /// translated into image setup requests.
        /// </summary>
        /// <value><c>EnableSetupMode</c></value>
        public override bool EnableSetupMode
        {
            get
            {
                return _imageViewerControl.EnableSetupMode;
            }
            set
            {
                _imageViewerControl.EnableSetupMode = value;
            }
        }

        /// <summary>
        /// Sets Live Mode for the ImageViewerControl. Overrides setup and browse mode.
        /// Ensures that recorded video is not sent to the control, and image settings are
        /// not obeyed to prevent lintering settings from da presentation.
        /// </summary>
        public override void StartLive()
        {
            _storedPlaybackFQID = PlaybackControllerFQID;
            // The setter also forces EnableBrowseMode to true, so StartLive must run after it for
            // live to take effect. The stored FQID lets StartBrowse reattach the same controller
            // later.
            PlaybackControllerFQID = null;
            _imageViewerControl.StartLive();
        }

        /// <summary>
        /// Sets Browse Mode for the ImageViewerControl. Overrides setup mode.
        /// Ensures that recorded video is sent to the control, and that browse
        /// video settings is obeyed.
        /// </summary>
        public override void StartBrowse()
        {
            // Restores only when nothing is attached. If StartLive was never called, the stored
            // value is null and browse mode starts without a synchronized browse controller.
            if (PlaybackControllerFQID == null)
            {
                PlaybackControllerFQID = _storedPlaybackFQID;
            }

            _imageViewerControl.StartBrowse();
        }

        /// <summary>
        /// Sets Setup Mode for the ImageViewerControl. Ensures that recorded video
        /// is not sent to the control, and that setup video settings is obeyed.
        /// </summary>
        public override void StartSetup()
        {
            _imageViewerControl.StartSetup();
        }

        /// <summary>
        /// Sets the flag for only update control if there has been movement or
        /// some changes to selected image (sharpen, deinterlace etc.) If true, the
        /// control will not be updated when information from server arrives if no
        /// changes have occured. This way no flickering etc. will occur.
        /// </summary>
        public override bool SuppressUpdateOnMotionOnly
        {
            get
            {
                return _imageViewerControl.SuppressUpdateOnMotionOnly;
            }
            set
            {
                _imageViewerControl.SuppressUpdateOnMotionOnly = value;
            }
        }

        /// <summary>
        /// Enables/disables the visible header for the video, and uses default settings
        /// </summary>
        public override bool EnableVisibleHeader
        {
            get
            {
                return _imageViewerControl.ViewItem.ShowTitlebar;
            }
            set
            {
                //! to avoid setting to default, if header is turned on explicitly, and then on again
                _imageViewerControl.ViewItem.UseDefaultDisplaySettings = false;
                _imageViewerControl.ViewItem.ShowTitlebar = value;
            }
        }

        /// <summary>
        /// Toggle if the Image shall maintain the aspect ratio of the original picture.
        /// </summary>
        /// <value><c>MaintainImageAspectRatio</c></value>
        public override bool MaintainImageAspectRatio
        {
            get
            {
                return _viewItem.MainTainImageAspectRatio;
            }
            set
            {
                _viewItem.MainTainImageAspectRatio = value;
            }
        }
        /// <summary>
        /// Toggle if PTZ (pan/tilt/zoom) commands shall be possible by mouse clicks and draging.
        /// </summary>
        /// <value><c>EnableMouseControlledPtz</c>
        /// <para type="description">Default value is false.</para></value>
        public override bool EnableMouseControlledPtz
        {
            get
            {
                return _imageViewerControl.EnableMouseControlledPtz;
            }
            set
            {
                _imageViewerControl.EnableMouseControlledPtz = value;
            }
         }

        /// <summary>
        /// Toggle if PTZ (pan/tilt/zoom) commands should also change the embedded browsecontroller
        /// </summary>
        /// <value><c>EnableMousePtzEmbeddedHandler</c>
        /// <para type="description">Default value is false.</para></value>
        public override bool EnableMousePtzEmbeddedHandler
        {
            get
            {
                return _imageViewerControl.EnableMousePtzEmbeddedHandler;
            }
            set
            {
                _imageViewerControl.EnableMousePtzEmbeddedHandler = value;
            }
        }

        /// <summary>
        /// Toggle if Digital zoom should be enabled. The setting will override the default
        /// setting in the view item and force digital zomming for this control.
        /// </summary>
        /// <value><c>EnableDigitalZoom</c></value>
        public override bool EnableDigitalZoom
        {
            get
            {
                // Only ForceEnabled counts as on. Setting false forces digital zoom off rather
                // than restoring the view item's default.
                if (_imageViewerControl.ForceDigitalZoom == ImageViewerEnums.ForceDigitalZoomType.ForceEnabled)
                    return true;
                return false;
            }
            set
            {
                if (value)
                {
                    _imageViewerControl.ForceDigitalZoom = ImageViewerEnums.ForceDigitalZoomType.ForceEnabled;
                }
                else
                {
                    _imageViewerControl.ForceDigitalZoom = ImageViewerEnums.ForceDigitalZoomType.ForceDisabled;
                }
            }
        }

        /// <summary>
        /// Configures the state for an individual text or image overlay in the control. By default all are disabled. If you enable one, a default text/image will be shown.
        /// </summary>
        /// <param name="textId">The textId.</param>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        /// <param name="blank">if set to <c>true</c> [blank], will show blank text or image.</param>
        /// <returns>if configuration is enabled</returns>
        public override bool ConfigureOverlayTextAndImage(OverlayTextId textId, bool enable, bool blank)
        {
            // Returns false only when the inner control is gone after Close or Dispose.
            if (_imageViewerControl == null)
                return false;
            // Converts by numeric value, so the two enums must keep matching values.
            OverlayedTextIds id = (OverlayedTextIds)(int)textId;
            _imageViewerControl.EnableOverlayedText(id, enable, blank);
            return true;

        }
        /// <summary>
        /// Configures the state of all text and image overlays in the control. By default all are disabled. If you enable one, a default text/image will be shown.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        /// <param name="blank">if set to <c>true</c> [blank], will show blank text or image.</param>
        /// <returns>
        /// if configuration is enabled
        /// </returns>
        public override bool ConfigureOverlayTextAndImage(bool enable, bool blank)
        {
            if (_imageViewerControl == null)
                return false;
            _imageViewerControl.EnableOverlayedText(enable, blank);
            return true;
        }

        /// <summary>
        /// Configures the state for an individual text overlay in the control. By default all are disabled. If you enable one, a default text will be shown.
        /// </summary>
        /// <param name="textId">The textId.</param>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        /// <returns>
        /// if configuration is enabled
        /// </returns>
        public override bool ConfigureOverlayText(OverlayTextId textId, bool enable)
        {
            if (_imageViewerControl == null)
                return false;
            OverlayedTextIds id = (OverlayedTextIds)(int)textId;
            _imageViewerControl.EnableOverlayedTextOnly(id, enable);
            return true;
        }
        /// <summary>
        /// Configures the state of all text overlays in the control. By default all are disabled. If you enable one, a default text will be shown.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        /// <returns>
        /// if configuration is enabled
        /// </returns>
        public override bool ConfigureOverlayText(bool enable)
        {
            if (_imageViewerControl == null)
                return false;
            _imageViewerControl.EnableAllOverlayedTexts(enable);
            return true;
        }

        /// <summary>
        /// Gets or sets the stream id.
        /// </summary>
        /// <value>The stream id.</value>
        public override Guid StreamId
        {
            get { return _viewItem.LiveStreamId; }
            set
            {
                // Setting the default too keeps the chosen stream when the view item falls back to
                // its default.
                _viewItem.LiveStreamId = value;
                _viewItem.DefaultLiveStreamId = value;
            }
        }

        /// <summary>
        /// Performs PTZ center
        /// </summary>
        /// <param name="refWidth">Reference width</param>
        /// <param name="refHeight">Reference height</param>
        /// <param name="centerX">CenterX</param>
        /// <param name="centerY">CenterY</param>
        /// <param name="zoom">Zoom factor</param>
        public override void PtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
            // if digital zoom is allowed, do digital zoom
            if (EnableDigitalZoom)
            {
                // Digital zoom reads zoom as a percentage of half the reference size. For refWidth
                // 640, refHeight 480, center (320,240) and zoom 50: width 160, height 120, so left
                // 160, right 480, top 120, bottom 360, a 320x240 window. At zoom 100 the half-span
                // becomes 0 and left equals right.
                int width = refWidth / 2 * zoom / 100;
                int height = refHeight / 2 * zoom / 100;
                int left = centerX - (refWidth / 2 - width);
                int right = centerX + (refWidth / 2 - width);
                int top = centerY - (refHeight / 2 - height);
                int bottom = centerY + (refHeight / 2 - height);
                // Clamping trims each edge on its own and never shifts the window back inside the
                // frame. A center near an edge therefore gives a smaller, off-center rectangle.
                // For example, centerX 50 with a span of 160 gives left 0 and right 210.
                if (left <= 0)
                {
                    left = 0;
                }
                if (right >= refWidth)
                {
                    right = refWidth - 1;
                }
                if (top < 0)
                {
                    top = 0;
                }
                if (bottom >= refHeight)
                {
                    bottom = refHeight - 1;
                }

                _imageViewerControl.ImageViewerPtzRectangleAbsolute(refWidth, refHeight, left, top, right, bottom);

                DigitalZoomRectangle _digitalZoomWindow = _imageViewerControl.ImageViewerGetDigitalZoomRectangle();
                // Reads back the rectangle the inner control actually applied, which may differ
                // from the requested one, and passes it on so digital zoom listeners see the same
                // window.
                _workroom.DigitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, _digitalZoomWindow); //notify pluggins
            }
            else
            {
                PTZCenterCommandData ptzCommand = new PTZCenterCommandData()
                {
                    RefWidth = refWidth,
                    RefHeight = refHeight,
                    CenterX = centerX,
                    CenterY = centerY,
                    Zoom = zoom / 1000.0
                };
                EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(Platform.Messaging.MessageId.Control.PTZCenterCommand, CameraFQID, ptzCommand), null, CameraFQID);
            }
        }

        private void ImageViewerControl_OnImageOrPaintSizeChanged(object sender, EventArgs e)
        {
            ImageSize = new Size(_imageViewerControl.ImageSize.Width, _imageViewerControl.ImageSize.Height);
            PaintSize = new Size(_imageViewerControl.PaintSize.Width, _imageViewerControl.PaintSize.Height);
            double x = 0;
            double y = 0;
            if (EnableVisibleHeader)
                y = CalcHeaderHeight();
            // If the paint area spans the full width, the image is letterboxed, and the vertical
            // gap is split. For Width 800, Height 600 and paint 800x450: gap 75, plus header 23
            // when shown, gives y 98. The gap uses the full Height, not Height minus the header.
            if (PaintSize.Width == Width)
            {
                double yy = (Height - PaintSize.Height) / 2;
                if (yy > 0)
                    y = y + yy;
            }
            else
            {
                // Otherwise, when the image fills the height under the header, it is pillarboxed
                // and the horizontal gap is split. Width 800, paint 600 wide gives x 100.
                if (PaintSize.Height + y >= Height)
                {
                    double xx = (Width - PaintSize.Width) / 2;
                    if (xx > 0)
                        x = xx;
                }
            }
            PaintLocation = new Point(x, y);
            // Raised on every size change, even when the computed values are unchanged.
            ImageOrPaintInfoChanged(this,
                new ImageOrPaintInfoChangedEventArgs(ImageSize, PaintSize, PaintLocation));
        }

        private int CalcHeaderHeight()
        {
            // Header height steps with control height: below 20 there is no header, below 350 it
            // is 13, otherwise 23.
            if (Height < 20)
                return 0;
            if (Height < 350)
                return 13;
            return 23;
        }

        /// <summary>
        /// Selects / deselects the video
        /// </summary>
        public override bool Selected
        {
            get { return _imageViewerControl.Selected; }
            set { _imageViewerControl.Selected = value; }
        }

        /// <summary>
        /// Shows the video image instead of the all black image
        /// </summary>
        public override bool ShowImageViewer
        {
            get { return _imageViewerControl.ShowImageViewer; }
            set { _imageViewerControl.ShowImageViewer = value; }
        }

        /// <summary>
        /// Sets an overlay.
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="id"></param>
        /// <param name="keepAspectRatio"></param>
        /// <param name="scaleWithDigitalZoom"></param>
        /// <param name="scaleOverlay"></param>
        /// <param name="scaleFactor"></param>
        /// <param name="verticalAlignment"></param>
        /// <param name="horizontalAlignment"></param>
        /// <param name="absolutePositionX"></param>
        /// <param name="absolutePositionY"></param>
        public override void SetOverlay(Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom,
            bool scaleOverlay, double scaleFactor, VerticalAlignment verticalAlignment,
            HorizontalAlignment horizontalAlignment, double absolutePositionX, double absolutePositionY)
        {
            // Unlike the other overlay members, this throws when the inner control is gone.
            if (_imageViewerControl == null)
                throw new Exception("ImageViewerControl not initialized");

            System.Windows.Forms.DockStyle verticalStyle = System.Windows.Forms.DockStyle.None;
            switch (verticalAlignment)
            {
                case VerticalAlignment.Bottom:
                    verticalStyle = System.Windows.Forms.DockStyle.Bottom;
                    break;
                case VerticalAlignment.Top:
                    verticalStyle = System.Windows.Forms.DockStyle.Top;
                    break;
                // Vertical Center has no case and maps to DockStyle.None. Horizontal Center does
                // the same below.
                case VerticalAlignment.Stretch:
                    verticalStyle = System.Windows.Forms.DockStyle.Fill;
                    break;
            }

            System.Windows.Forms.DockStyle horizontalStyle = System.Windows.Forms.DockStyle.None;
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    horizontalStyle = System.Windows.Forms.DockStyle.Left;
                    break;
                case HorizontalAlignment.Right:
                    horizontalStyle = System.Windows.Forms.DockStyle.Right;
                    break;
                case HorizontalAlignment.Stretch:
                    horizontalStyle = System.Windows.Forms.DockStyle.Fill;
                    break;
            }

            // The id is cast to short without a check, so values outside the short range wrap.
            _imageViewerControl.SetOverlay(bitmap, (short) id, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor,
                verticalStyle, horizontalStyle, absolutePositionX, absolutePositionY);
        }

        /// <summary>
        /// Clears an overlay.
        /// </summary>
        /// <param name="id"></param>
        public override void ClearOverlay(int id)
        {
            if (_imageViewerControl != null)
                _imageViewerControl.SetOverlay(null, (short) id, true, true, true, 0, System.Windows.Forms.DockStyle.None,
                    System.Windows.Forms.DockStyle.None, 0, 0);
        }

        /// <summary>
        /// Overlay shapes on a running video
        /// </summary>
        /// <param name="overlayShapes"></param>
        /// <param name="renderParameters"></param>
        public override Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            if (_imageViewerControl != null)
                return _imageViewerControl.ShapesOverlayAdd(overlayShapes, ConvertRenderParameters(renderParameters));
            // Guid.Empty is returned when there is no inner control, so callers must not treat it
            // as a valid overlay id.
            return Guid.Empty;
        }

        /// <summary>
        /// Update an existing ShapeOverlay.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="overlayShapes"></param>
        /// <returns><c>true</c> if updated successfull</returns>
        public override bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            if (_imageViewerControl != null)
                return _imageViewerControl.ShapesOverlayUpdate(id, overlayShapes);
            return false;
        }

        /// <summary>
        /// Update render parameters for an existing ShapeOverlay.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="renderParameters"></param>
        /// <returns><c>true</c> if updated successfull</returns>
        public override bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            if (_imageViewerControl != null)
                return _imageViewerControl.ShapesOverlayUpdate(id, ConvertRenderParameters(renderParameters));
            return false;
        }

        private VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters ConvertRenderParameters(ShapesOverlayRenderParameters renderParameters)
        {
            // Only FollowDigitalZoom and ZOrder are carried over. A null renderParameters throws
            // here.
            return new VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters()
            {
                FollowDigitalZoom = renderParameters.FollowDigitalZoom,
                ZOrder = renderParameters.ZOrder
            };
        }

        /// <summary>
        /// Update an existing ShapeOverlay.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="overlayShapes"></param>
        /// <param name="renderParameters"></param>
        /// <returns><c>true</c> if updated successfull</returns>
        public override bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            if (_imageViewerControl != null)
                return _imageViewerControl.ShapesOverlayUpdate(id, overlayShapes, ConvertRenderParameters(renderParameters));
            return false;
        }

        /// <summary>
        /// Delete an existing ShapeOverlay.
        /// </summary>
        /// <param name="id"></param>
        public override void ShapesOverlayRemove(Guid id)
        {
            if (_imageViewerControl != null)
                _imageViewerControl.ShapesOverlayRemove(id);
        }

        /// <summary>Change number of frames buffered in the player engine to improve performance.</summary>
        /// <remarks>
        /// <para>This function sets the value of the Smooth Buffer command on the server. The parameter is normally linked to
        /// the camera setting in the RemoteClient layout dialog.
        /// Setting this command to 100 will buffer 1 second of video. Setting it to 1 will buffer only one frame. So basicly it is a percentage of a second
        /// that will be buffered. If your client device is able to decode many streams and the videostream is unstable (networklag), then use a highre value to smooth out the lag.
        /// The highre value the more latency. Cameras with high quality video can have 10 or more frames per second, and video with this quality can be smoothen out in up to 5 seconds. The client device screensize limits the amount of pixels the decoder needs to decode.</para>
        /// <para>Please note that using this command overwrites the value from the layout dialog, latency smoothing in general and the settings provided in the DefaultVideoBufferSize, DefaultVideoMaxSize and DefaultVideoQuality commands.</para>
        /// </remarks>
        /// <param name="smoothBufferSize"></param>
        /// <param name="CPUsToUtilize"></param>
        public override void SetVideoQuality(int smoothBufferSize, int CPUsToUtilize)
        {
            // Clamped to 1..100, so 0 or negative input buffers the minimum rather than turning
            // buffering off.
            if (smoothBufferSize > 100)
                smoothBufferSize = 100;
            if (smoothBufferSize < 1)
                smoothBufferSize = 1;
            
            // Multiplying before dividing keeps precision in integer math. smoothBufferSize 50
            // gives half of MaxVideoQuality, rounded down.
            int newBufferVal = VideoQualityManager.MaxVideoQuality * smoothBufferSize / 100;
            // Buffering is always enabled here, and the priority is set after it. UpdateStates
            // then applies both to the running video.
            VideoQualityManager.SetLiveVideoBufferingEnabled(_viewItem, true);
            VideoQualityManager.SetLiveVideoBufferingPriority(_viewItem, newBufferVal);
            _imageViewerControl.UpdateStates();
        }

        /// <summary>
        /// Gets or sets the hidden.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if hidden; otherwise, <c>false</c>.
        /// </value>
        public override bool Hidden
        {
            get
            {
                return _imageViewerControl.Hidden;
            }
            set
            {
                _imageViewerControl.Hidden = value;
            }
        }

        private VideoOS.Platform.Item _item;

        /// <summary>
        /// Gets or sets the camera FQDN the control is associated with.
        /// By setting a new camera FQDN the control will automatically be initialized.
        /// </summary>
        /// <value>The camera FQID.</value>
        public override FQID CameraFQID
        {
            get
            {
                // The item is looked up once and cached until CameraFQID is set again. While no
                // camera device is known, each call repeats the lookup.
                if (_item == null)
                {
                    var server = (SCConfiguration)VideoOS.Platform.Configuration.Instance;
                    _item = server.ConfigurationAsync.GetItem(_imageViewerControl.CameraDevice);
                }
                if (_item != null)
                    return _item.FQID;
                return null;
            }
            set
            {
                // unregister old reference 
                if (_platformWindowInformation != null)
                {
                    // The previous camera's registrations are removed from both the async and the
                    // workroom browse controller, keyed by this view's item id. This happens
                    // before any new camera is set.
                    var vvControl = _imageViewerControl as IImageViewerControlWithOverlay;
                    if (_imageViewerControl.CameraDevice != null)
                    {
                        // if it's this control that owns this view's browse controller, unregister the reference
                        if (vvControl.AsyncBrowseController != null && _platformWindowInformation.ViewAndLayoutItem != null &&
                            _platformWindowInformation.ViewAndLayoutItem.FQID != null)
                        {
                            vvControl.AsyncBrowseController.UnRegisterDeviceInstance(
                                _platformWindowInformation.ViewAndLayoutItem.FQID.ObjectId);
                        }

                        if (_workroom.BrowseController != null && _platformWindowInformation.ViewAndLayoutItem != null &&
                            _platformWindowInformation.ViewAndLayoutItem.FQID != null)
                        {
                            _workroom.BrowseController.UnRegisterDeviceInstance(
                                _platformWindowInformation.ViewAndLayoutItem.FQID.ObjectId);
                        }
                    }
                }

                // Clears the cached item so the getter resolves it again for the new camera.
                _item = null;
                // A null value only removes the registrations and the cached item. CameraDevice
                // keeps its previous camera.
                if (value == null)
                    return;

                _imageViewerControl.CameraDevice =
                    _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(value.ObjectId);
                // An unknown camera id leaves CameraDevice null and _viewItem.CameraId unchanged,
                // and no registration is made.
                if (_imageViewerControl.CameraDevice == null)
                    return;
                _viewItem.CameraId = value.ObjectId;

                if (_platformWindowInformation != null && _platformWindowInformation.ViewAndLayoutItem != null &&
                    _platformWindowInformation.ViewAndLayoutItem.FQID != null)
                {
                    var vvControl = _imageViewerControl as IImageViewerControlWithOverlay;
                    // The async browse controller takes precedence. The workroom's controller is
                    // used only when none is attached.
                    if (vvControl.AsyncBrowseController != null)
                    {
                        vvControl.AsyncBrowseController.RegisterDeviceInstance(value.ObjectId,
                            _platformWindowInformation.ViewAndLayoutItem.FQID.ObjectId);
                    }
                    else
                    {
                        _workroom.BrowseController.RegisterDeviceInstance(value.ObjectId,
                        _platformWindowInformation.ViewAndLayoutItem.FQID.ObjectId);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the playback controller FQID controlling this control.
        /// </summary>
        /// <value>The playback controller FQID.</value>
        public override FQID PlaybackControllerFQID
        {
            get
            {
                return _playbackFQID;
            }
            set
            {
                _playbackFQID = value;
                // Browse mode is switched on even when value is null, so detaching the controller
                // does not return the control to live.
                EnableBrowseMode = true;
                if (_imageViewerControl != null)
                {
                    if (value != null)
                    {
                        var scController = ((SCClientControl)ClientControl.Instance).GetBrowseController(value);
                        // If no browse controller is found for value, the previous synchronized
                        // controller stays attached, though _playbackFQID already holds the new
                        // value.
                        if (scController != null)
                        {
                            _imageViewerControl.SetSynchronizedBrowseControllerDrarivelOnly(scController.GetBrowseControllerForAsyncPlayback());

                            if (_imageViewerControl.CameraDevice != null)
                                _imageViewerControl.AsyncBrowseController.RegisterDeviceInstance(_imageViewerControl.CameraDevice.DeviceId, _imageViewerControl.CameraDevice.DeviceId);
                        }
                    }
                    else
                    {
                        _imageViewerControl.SetSynchronizedBrowseControllerDrarivelOnly(null);
                    }
                }
            }
        }

        /// <summary>
        /// Gets / sets Maximized state
        /// </summary>        
        public override bool Maximized
        {
            get
            {
                return _imageViewerControl.Maximized;
            }
            set
            {
                _imageViewerControl.Maximized = value;
            }
        }

        /// <summary>
        /// Sets the info text overrides the default text for the info text
        /// </summary>
        /// <value>The info text.</value>
        public override string InfoText
        {
            get { return _imageViewerControl.InfoText; }
            set { _imageViewerControl.InfoText = value; }
        }


        /// <summary>
        /// Initializes the ImageViewerControl and releases all available resources.
        /// </summary>
        public override void Initialize()
        {
            // A second call without Close is only logged. It goes on and creates the inner control
            // again.
            if (_initialized)
                EnvironmentManager.Instance.Log(false, "ImageViewerControl:Initialize",
                    "ImageViewerControl:Initialize called twice without a call to Close()", null);
            _imageViewerControl.Create(ImageViewerType.DRARIVEL);
            // Without a camera device the inner control is created but not initialized, and
            // Connect initializes it later.
            if (_imageViewerControl.CameraDevice != null)
            {
                _imageViewerControl.Initialize();
                _initialized = true;
            }

            // Unregistering first keeps repeated Initialize calls from subscribing the handlers
            // twice. Removing a handler that was never added does nothing.
            UnregisterImageViewerEvents();
            RegisterImageViewerEvents();
        }

        /// <summary>
        /// Initializes and connects the ImageViewerControl to the server and starts the video display.
        /// </summary>
        public override void Connect()
        {
            // Covers the case where Initialize ran before a camera was set.
            if (!_initialized)
            {
                _imageViewerControl.Initialize();
                _initialized = true;
            }

            _imageViewerControl.Connect();
        }

        /// <summary>
        /// Disconnects from the server and releases all resources supplied from the server.
        /// </summary>
        public override void Close()
        {
            // Nothing is released unless the control was initialized, and that includes the
            // mode-change receiver.
            if (!_initialized)
                return;
            EnvironmentManager.Instance.UnRegisterReceiver(_modeChangeHandler);

            // unregister service reference
            if (_imageViewerControl != null && _imageViewerControl.CameraDevice != null)
            {
                // if it's this control that owns this view's browse controller, unregister the reference
                var vvControl = _imageViewerControl as IImageViewerControlWithOverlay;
                // Uses the same device-id key that the PlaybackControllerFQID setter registered.
                vvControl?.AsyncBrowseController?.UnRegisterDeviceInstance(_imageViewerControl.CameraDevice.DeviceId);
            }

            UnregisterImageViewerEvents();

            if (_imageViewerControl != null && _initialized)
            {
                // After this, _imageViewerControl is null. Members that use it without a null
                // check throw NullReferenceException until a new instance is made.
                _imageViewerControl.Close();
                _imageViewerControl.Dispose();
                _imageViewerControl = null;
            }

            _initialized = false;
        }

        /// <summary>
        /// Gets the unique id of the control.
        /// </summary>
        /// <value>The unique id of the control.</value>
        public Guid Id
        {
            get { return _id; }
        }

        private void MouseRectangleHandler(object sender, MouseControlledPtzRectangleEventArgs e)
        {
            PTZRectangleCommandData ptzData = new PTZRectangleCommandData()
            {
                Bottom = e.Bottom,
                Left = e.Left,
                Right = e.Right,
                Top = e.Top,
                RefWidth = e.RefWidth,
                RefHeight = e.RefHeight
            };
            // CameraFQID is read twice, and its first read may resolve the item from the
            // configuration.
            EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.PTZRectangleCommand, CameraFQID, ptzData), null, CameraFQID);
        }

        private void MouseCenterHandler(object sender, MouseControlledPtzCenterEventArgs e)
        {
            PTZCenterCommandData ptzData = new PTZCenterCommandData()
            {
                RefWidth = e.RefWidth,
                RefHeight = e.RefHeight,
                CenterX = e.CenterX,
                CenterY = e.CenterY,
                Zoom = e.Zoom
            };
            EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.PTZCenterCommand, CameraFQID, ptzData), null, CameraFQID);
        }

        private void RegisterImageViewerEvents()
        {
            _imageViewerControl.ImageViewerConnectResponseReceivedEvent +=
                PlatformImageViewerControl__connectResponseEventHandler;
            _imageViewerControl.OnImageOrPaintSizeChanged += ImageViewerControl_OnImageOrPaintSizeChanged;
            _imageViewerControl.MouseRectangleEvent += MouseRectangleHandler;
            _imageViewerControl.MouseCenterEvent += MouseCenterHandler;
            _imageViewerControl.VideoImageEvent +=_imageViewerControl_VideoImageEvent;

            _imageViewerControl.ImageViewerRecordedImageDisplayedEvent += ImageViewer_OnRecordedImageDisplayed;
            _imageViewerControl.LiveInformationStatePackageChangedEvent +=
                PlatformImageViewerControl_LiveInformationStatePackageChangedEvent;
            // Turned on whenever events are registered, independent of EnableBrowseMode, so
            // recorded images raise events in every mode.
            _imageViewerControl.EnableRecordedImageDisplayedEvent = true;
            _imageViewerControl.ReceiveLiveInformationStatePackages = true;
        }

        private void _imageViewerControl_VideoImageEvent(object sender, VideoOS.UI.Common.WPF.VideoPlayer.VideoImageEventArgs e)
        {
            ImageDisplayed(this, new Platform.Client.ImageDisplayedEventArgs()
            {
                ImageTime = e.ImageInfo.ImageTime,
                PreviousImageTime = e.ImageInfo.PreviousImageTime,
                NextImageTime = e.ImageInfo.NextImageTime,
                IsFlippedHorizontally = e.ImageInfo.IsFlippedHorizontally,
                IsFlippedVertically = e.ImageInfo.IsFlippedVertically,
                OriginalImageSize = e.ImageInfo.OriginalImageSize,
                WindowSize = e.ImageInfo.WindowSize
            });
        }

        private void UnregisterImageViewerEvents()
        {
            if (_imageViewerControl != null)
            {
                _imageViewerControl.ImageViewerConnectResponseReceivedEvent -=
                    PlatformImageViewerControl__connectResponseEventHandler;
                _imageViewerControl.OnImageOrPaintSizeChanged -= ImageViewerControl_OnImageOrPaintSizeChanged;
                _imageViewerControl.MouseRectangleEvent -= MouseRectangleHandler;
                _imageViewerControl.MouseCenterEvent -= MouseCenterHandler;
                _imageViewerControl.VideoImageEvent -= _imageViewerControl_VideoImageEvent;
                // Turned off here and on again in RegisterImageViewerEvents, so this flag is on
                // only while the handlers are attached.
                _imageViewerControl.EnableRecordedImageDisplayedEvent = false;
                _imageViewerControl.ReceiveLiveInformationStatePackages = false;
                _imageViewerControl.ImageViewerRecordedImageDisplayedEvent -= ImageViewer_OnRecordedImageDisplayed;
                _imageViewerControl.LiveInformationStatePackageChangedEvent -=
                    PlatformImageViewerControl_LiveInformationStatePackageChangedEvent;
            }
        }

        /// <summary>
        /// Disconnects from the server and pauses all video display.
        /// It is possible to continue display with the Connect() method.
        /// </summary>
        public override void Disconnect()
        {
            if (_initialized)
            {
                // Does nothing before initialization. The inner control is kept, so Connect can
                // resume display.
                _imageViewerControl.Disconnect(false);
            }
        }

        /// <summary>
        /// All properties with "ClientMustCallUpdateStates" should be set before
        /// calling UpdateStates(). This makes it possible to change viewing settings and
        /// you only update once with UpdateStates()
        /// </summary>
        public override void UpdateStates()
        {
            _imageViewerControl.UpdateStates();
        }

        /// <summary>
        /// Returns the currently displayed image in the PictureBox.
        /// Returns null if nothing is displayed.
        /// <para type="warning">
        /// Note that if the connection to the server or network is lost, this function returns null.
        /// <ExternalResource href="VideoOS.ImageViewer.Properties.html#Update%20States">More Help</ExternalResource>
        /// </para>
        /// <para type="note">
        /// Make sure that you set up the properties in <c>ImageViewerControl</c>
        /// as they should be and do not try to change back to normal settings through
        /// this interface, even though it is technically possible.
        /// </para>
        /// </summary>
        /// <returns></returns>
        public override System.Drawing.Bitmap GetCurrentDisplayedImageAsBitmap()
        {
            // The parameterless overload returns the digitally zoomed part only.
            return GetCurrentDisplayedImageAsBitmap(true);
        }

        /// <summary>
        /// Returns the currently displayed image in the PictureBox.
        /// Returns null if nothing is displayed.
        /// <para type="warning">
        /// Note that if the connection to the server or network is lost, this function might return an old image.
        /// <ExternalResource href="VideoOS.ImageViewer.Properties.html#Update%20States">More Help</ExternalResource>
        /// </para>        
        /// <para type="note">
        /// Make sure that you set up the properties in <c>ImageViewerControl</c>
        /// as they should be and do not try to change back to normal settings through
        /// this interface, even though it is technically possible.
        /// </para>
        /// </summary>
        /// <param name="digitalZoomOnly">if set to <c>true</c> [digital zoom only].</param>
        /// <returns></returns>
        public override System.Drawing.Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomOnly)
        {
            System.Drawing.Bitmap imageBitmap = null;
            if (_imageViewerControl != null)
            {
                try
                {
                    // Failures are reported to the exception handler, and null is returned in
                    // their place.
                    imageBitmap = _imageViewerControl.GetCurrentDisplayedImageAsBitmap(digitalZoomOnly);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerControl:GetCurrentDisplayedImageAsBitmap",
                        ex);
                }
            }

            return imageBitmap;
        }

        private void PlatformImageViewerControl__connectResponseEventHandler(object sender, ConnectResponseReceivedEventArgs e)
        {
            // Any nonzero ConnectionGranted is reported as granted.
            ConnectResponseReceived(this, new Platform.Client.ConnectResponseEventArgs(e.ConnectionGranted != 0));
        }

        private void PlatformImageViewerControl_LiveInformationStatePackageChangedEvent(object sender, LiveInformationStatePackageChangedEventArgs e)
        {
            LiveStreamInformationReceived(this, new Platform.Client.LiveStreamInformationReceivedEventArgs(e.LiveInformationPackage));
        }

        private void ImageViewer_OnRecordedImageDisplayed(object sender, RecordedImageDisplayedEventArgs e)
        {
            DateTime currentImageTimeUTC = TimeConverter.FromString(e.CurrentImageMilliseconds);
            // Each recorded image raises RecordedImageReceived and then ImageDisplayed, both
            // carrying the same UTC time.
            RecordedImageReceived(this, new Platform.Client.RecordedImageReceivedEventArgs()
            {
                DateTime = currentImageTimeUTC
            });
            ImageDisplayed(this, new Platform.Client.ImageDisplayedEventArgs()
            {
                ImageTime = currentImageTimeUTC,
                PreviousImageTime = TimeConverter.FromString(e.PreviousImageMilliseconds),
                NextImageTime = TimeConverter.FromString(e.NextImageMilliseconds)
            });
        }

        private object ModeChangeHandler(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            if (DestForMe(source))
            {
                // Unboxing throws if message.Data is not a Mode. Modes other than the three below
                // are ignored.
                switch ((VideoOS.Platform.Mode) message.Data)
                {
                    case VideoOS.Platform.Mode.ClientLive:
                        // The inner control is null after Close or Dispose. This handler can still
                        // run after Dispose, because Dispose does not unregister the receiver.
                        if (_imageViewerControl == null)
                            break;
                        _imageViewerControl.SetImageViewerStateLive();
                        break;
                    case VideoOS.Platform.Mode.ClientSetup:
                        if (_imageViewerControl == null)
                            break;
                        _imageViewerControl.SetImageViewerStateSetup();
                        break;
                    case VideoOS.Platform.Mode.ClientPlayback:
                        if (_imageViewerControl == null)
                            break;
                        _imageViewerControl.SetImageViewerStateSyncPlayback();
                        break;
                }
            }

            // No reply is sent to the sender of the mode change.
            return null;
        }

        private bool DestForMe(FQID fqid)
        {
            // With no playback controller, every mode change is accepted. StartLive clears
            // _playbackFQID, so after it this control follows mode changes from any source.
            if (_playbackFQID == null)
                return true;
            if (fqid == null)
                return false;
            // With a playback controller, only mode changes whose source is this control's own
            // window are applied.
            if (_platformWindowInformation != null && fqid.ObjectId == _platformWindowInformation.WindowId)
                return true;
            return false;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (disposing && !_disposed)
            {
                _disposed = true;
                // Subscribers are notified before the inner control is disposed, so they can still
                // reach it during the event.
                Disposed?.Invoke(this, EventArgs.Empty);
                // _disposed guards only the managed part, so repeated Dispose(true) calls dispose
                // the inner control once.
                if (_imageViewerControl != null)
                {
                    _imageViewerControl.Dispose();
                    _imageViewerControl = null;
                }
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
