/*
 * Adapts a WPF image viewer with overlay support to the platform's WinForms ImageViewerControl
 * contract by hosting the viewer's panel in an ElementHost that fills this control. Most
 * overridden properties and methods pass straight through to the inner viewer. Camera and
 * playback-controller changes also register and unregister device instances with browse
 * controllers, and system mode-change messages are filtered and turned into viewer state changes.
 * The expected sequence is: construct, set CameraFQID, call Initialize (creates the DRARIVEL
 * viewer, wires events, creates the hover timer), call Connect, and finally call Close, which
 * unwires everything and disposes the viewer and its host. Inner viewer events are raised again as
 * this control's click, hover, drag-drop, image and stream-information events, and mouse PTZ
 * gestures become PTZ command messages addressed to the camera.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Media;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ViewLayout;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.UI.Common.WPF.VideoPlayer;
using ImageViewerControl = VideoOS.Platform.Client.ImageViewerControl;
using Message = VideoOS.Platform.Messaging.Message;
using ImageViewerType = VideoOS.RemoteClient.Application.Data.ImageViewer.ImageViewerType;
using OverlayedTextIds = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    /// <summary>
    /// Every public member either forwards to _imageViewerControl or converts between platform
    /// types and the viewer's own types; the fields below hold the state shared by those paths.
    /// </summary>
    public class PlatformImageViewerControl : ImageViewerControl
    {
        /// <summary>
        /// Set to null by Close and Dispose. Members that check for null degrade quietly after that
        /// point, while members that dereference it directly throw.
        /// </summary>
        IImageViewerControlWithOverlay _imageViewerControl;
        /// <summary>
        /// Null when the constructor receives a WindowInformation that is not a
        /// PlatformWindowInformation. The CameraFQID setter reads this field.
        /// </summary>
        IControllerManager _controllerManager;
        /// <summary>
        /// Passed to the inner viewer in Init, and its BrowseController is used when the viewer has
        /// no async browse controller.
        /// </summary>
        IWorkroom _workroom;
        /// <summary>
        /// Settings object shared with the inner viewer. Stream id, aspect ratio, camera id and
        /// live buffering are written here instead of on the viewer.
        /// </summary>
        CameraViewItem _viewItem;
        /// <summary>
        /// Tracks whether the live-information handler is currently subscribed, so repeated sets
        /// with the same value do not add or remove it twice.
        /// </summary>
        bool _enableLiveStreamInformation = false;
        /// <summary>
        /// True once the inner viewer's Initialize has run. It gates Connect, Disconnect and the
        /// whole of Close.
        /// </summary>
        bool _initialized = false;
        /// <summary>
        /// Tracks whether the recorded-image handler is currently subscribed. It is separate from
        /// the inner viewer's flag, which EnableBrowseMode can also change.
        /// </summary>
        bool _enableRecordedImageDisplayed = false;
        /// <summary>
        /// Token returned by RegisterReceiver. Close needs it to stop mode-change messages.
        /// </summary>
        object _modeChangeHandler;
        /// <summary>
        /// Null when built with the parameterless constructor. In that case mode messages are
        /// filtered by message id only, and no playback controller is looked up.
        /// </summary>
        PlatformWindowInformation _platformWindowInformation;
        System.Windows.Forms.Integration.ElementHost _imageViewerHost;
        /// <summary>
        /// Last pointer position in panel coordinates, updated on every WPF mouse move.
        /// </summary>
        Point _currentMousePos = new Point(0, 0);
        /// <summary>
        /// Created disarmed in Initialize and armed by mouse movement. It fires OnMouseHoverEvent
        /// after the pointer rests.
        /// </summary>
        System.Threading.Timer _hoverTimer;
        /// <summary>
        /// Cached camera item for the CameraFQID getter. The setter clears it so the next read
        /// resolves the new camera.
        /// </summary>
        Item _item;
        /// <summary>
        /// Divisor applied to the control height in CalcHeaderHeight to choose a header font size.
        /// </summary>
        float FontDivFactor = 3.5F;
        /// <summary>
        /// Playback controller this viewer follows. When it is null, DestForMe accepts every mode
        /// message.
        /// </summary>
        private FQID _playbackFQID;

        public PlatformImageViewerControl()
        {
            // Without window information, the control attaches to the selected workroom of the
            // globally selected window manager.
            _workroom = Application.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.SelectedWorkroom;
            _controllerManager = _workroom.WindowManager.ControllerManager;
            _platformWindowInformation = null;
            Init();
        }
        public PlatformImageViewerControl(VideoOS.Platform.Client.WindowInformation windowInformation)
        {
            // The "as" cast yields null for other WindowInformation types. The workroom and
            // controller manager then stay null, and Init still runs.
            _platformWindowInformation = windowInformation as PlatformWindowInformation;
            if(_platformWindowInformation != null)
            {
                _workroom = _platformWindowInformation.Workroom;
                _controllerManager = _workroom.WindowManager.ControllerManager;
            }
            Init();
        }

        void Init()
        {
            // The inner viewer receives the workroom, which may be null when the window
            // information was not a PlatformWindowInformation.
            _imageViewerControl = new ImageViewerControlWithOverlay(_workroom, true, false, true);
            _viewItem = new CameraViewItem();
            _imageViewerControl.ViewItem = _viewItem;
            // Digital zoom starts disabled, so EnableDigitalZoom reads false until it is set to
            // true.
            _imageViewerControl.ForceDigitalZoom = ImageViewerEnums.ForceDigitalZoomType.ForceDisabled;

            _imageViewerHost = new System.Windows.Forms.Integration.ElementHost();
            _imageViewerHost.Dock = System.Windows.Forms.DockStyle.Fill;
            // The WPF panel becomes the host's child, so the viewer is drawn inside this WinForms
            // control. Close detaches it again before disposing the host.
            _imageViewerHost.Child = _imageViewerControl.WpfPanel;
            this.Controls.Add(_imageViewerHost);

            // With window information, only ModeChangedIndication messages matching that window
            // reach ModeChangeHandler. Without it, every such message arrives, and DestForMe does
            // the remaining filtering.
            _modeChangeHandler = EnvironmentManager.Instance.RegisterReceiver(ModeChangeHandler, _platformWindowInformation == null ? (MessageFilter)new MessageIdFilter(MessageId.System.ModeChangedIndication) : new WindowFilter(MessageId.System.ModeChangedIndication, _platformWindowInformation));
            if (_platformWindowInformation != null)
            {
                // Starts with the window's current playback controller. This non-null value makes
                // DestForMe strict from the start.
                _playbackFQID = ClientControl.Instance.GetPlaybackController(_platformWindowInformation);
            }
        }


        public override bool EnableVisibleLiveIndicator
        {
            get { return _imageViewerControl.EnableImageHeaderLiveIndicator; }
            set { _imageViewerControl.EnableImageHeaderLiveIndicator = value; }
        }

        /// <summary>
        /// Besides browse mode, this turns on the viewer's recorded-image flag but does not
        /// subscribe ImageViewer_OnRecordedImageDisplayed. Only EnableRecordedImageDisplayedEvent
        /// does that.
        /// </summary>
        public override bool EnableBrowseMode
        {
            set
            {
                _imageViewerControl.EnableBrowseMode = value;
                _imageViewerControl.EnableRecordedImageDisplayedEvent = value;
            }
        }

        public override bool EnableSetupMode
        {
            set { _imageViewerControl.EnableSetupMode = value; }
        }

        public override void StartLive()
        {
            _imageViewerControl.StartLive();
        }

        public override void StartBrowse()
        {
            _imageViewerControl.StartBrowse();
        }

        public override void StartSetup()
        {
            _imageViewerControl.StartSetup();
        }

        public override bool SuppressUpdateOnMotionOnly
        {
            set { _imageViewerControl.SuppressUpdateOnMotionOnly = value; }
        }

        public override bool EnableRecordedImageDisplayedEvent
        {
            set
            {
                // Acts only on a real change, so the handler is added or removed exactly once per
                // transition. Setting true twice leaves a single subscription.
                if (_enableRecordedImageDisplayed != value)
                {
                    _enableRecordedImageDisplayed = value;
                    _imageViewerControl.EnableRecordedImageDisplayedEvent = value;
                    if (value)
                        _imageViewerControl.ImageViewerRecordedImageDisplayedEvent += ImageViewer_OnRecordedImageDisplayed;
                    else
                        _imageViewerControl.ImageViewerRecordedImageDisplayedEvent -= ImageViewer_OnRecordedImageDisplayed;
                }
            }
        }

        public override bool EnableNextImageReceivedEvent
        {
            // The setter ignores the value.
            set { }
        }

        public override bool EnableLiveStreamInformation
        {
            set
            {
                // Same guard as the recorded-image property. The handler is attached before
                // packages are requested, so the first package is not missed.
                if (_enableLiveStreamInformation != value)
                {
                    _enableLiveStreamInformation = value;
                    if (_enableLiveStreamInformation)
                        _imageViewerControl.LiveInformationStatePackageChangedEvent += PlatformImageViewerControl_LiveInformationStatePackageChangedEvent;
                    else
                        _imageViewerControl.LiveInformationStatePackageChangedEvent -= PlatformImageViewerControl_LiveInformationStatePackageChangedEvent;
                    _imageViewerControl.ReceiveLiveInformationStatePackages = value;
                }
            }
        }

        public override bool EnableVisibleHeader
        {
            get { return _imageViewerControl.ViewItem.ShowTitlebar; }
            // Default display settings are turned off first so the explicit titlebar choice is the
            // one used.
            set { _imageViewerControl.ViewItem.UseDefaultDisplaySettings = false; _imageViewerControl.ViewItem.ShowTitlebar = value; }
        }

        public override bool MaintainImageAspectRatio
        {
            get { return _viewItem.MainTainImageAspectRatio; }
            set { _viewItem.MainTainImageAspectRatio = value; }
        }

        public override bool EnableSmartSearch
        {
            set { _imageViewerControl.EnableSmartSearch = value; }
        }

        public override bool EnableMouseControlledPtz
        {
            set { _imageViewerControl.EnableMouseControlledPtz = value; }
        }
        public override bool EnableMousePtzEmbeddedHandler
        {
            get { return _imageViewerControl.EnableMousePtzEmbeddedHandler; }
            set { _imageViewerControl.EnableMousePtzEmbeddedHandler = value; }
        }
        public override bool EnableDigitalZoom
        {
            get
            {
                // Only ForceEnabled reports true. Any other ForceDigitalZoom value reads as false.
                if(_imageViewerControl.ForceDigitalZoom == ImageViewerEnums.ForceDigitalZoomType.ForceEnabled)
                    return true;
                else
                    return false;
            }
            set
            {
                if(value)
                    _imageViewerControl.ForceDigitalZoom = ImageViewerEnums.ForceDigitalZoomType.ForceEnabled;
                else
                    _imageViewerControl.ForceDigitalZoom = ImageViewerEnums.ForceDigitalZoomType.ForceDisabled;
            }
        }
        public override bool ConfigureOverlayTextAndImage(OverlayTextId textId, bool enable, bool blank)
        {
            // Returns false only after Close or Dispose has cleared the viewer.
            if (_imageViewerControl == null)
                return false;
            // The platform id is converted to the viewer's OverlayedTextIds by its numeric value,
            // so both enums must use the same numbers for the same texts.
            int tmpId = (int) textId;
            OverlayedTextIds vsOverlayedTextId = (OverlayedTextIds) tmpId;
            
            ((IImageViewerControl)_imageViewerControl).EnableOverlayedText(vsOverlayedTextId, enable, blank);
            return true;
        }

        public override bool ConfigureOverlayTextAndImage(bool enable, bool blank)
        {
            if (_imageViewerControl == null)
                return false;
            
            ((IImageViewerControl)_imageViewerControl).EnableOverlayedText(enable, blank);
            return true;
        }

        public override bool ConfigureOverlayText(OverlayTextId textId, bool enable)
        {
            if (_imageViewerControl == null)
                return false;
            // Same numeric enum mapping as above. This variant switches the text only, without the
            // blank flag.
            int tmpId = (int)textId;
            OverlayedTextIds vsOverlayedTextId = (OverlayedTextIds)tmpId;

            _imageViewerControl.EnableOverlayedTextOnly(vsOverlayedTextId, enable);
            return true;
        }

        public override bool ConfigureOverlayText(bool enable)
        {
            if (_imageViewerControl == null)
                return false;

            _imageViewerControl.EnableAllOverlayedTexts(enable);
            return true;
        }


        public override Guid StreamId
        {
            get { return _viewItem.LiveStreamId; }
            // Writing both ids makes the chosen stream the live stream and also the default one.
            set { _viewItem.LiveStreamId = value; _viewItem.DefaultLiveStreamId = value;  }
        }

        /// <summary>
        /// Builds a rectangle around the click point that shrinks as zoom grows. With refWidth 640,
        /// refHeight 480, center (320,240) and zoom 50: half-width = 330*50/100 = 165, so left =
        /// 320-165 = 155 and right = 485; half-height = 250*50/100 = 125, so top = 115 and bottom =
        /// 365. Zoom 100 gives a zero-size rectangle at the center. Zoom 0 gives ±330 horizontally,
        /// which is then clamped to the frame.
        /// </summary>
        public override void PtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
            int adjustedRefWidthHalf = ((refWidth / 2 + 10) * zoom) / 100;
            int adjustedRefHeightHalf = ((refHeight / 2 + 10) * zoom) / 100;
            int left = centerX - (refWidth / 2 + 10 - adjustedRefWidthHalf);
            int right = centerX + (refWidth / 2 + 10 - adjustedRefWidthHalf);
            int top = centerY - (refHeight / 2 + 10 - adjustedRefHeightHalf);
            int bottom = centerY + (refHeight / 2 + 10 - adjustedRefHeightHalf);

            // The rectangle is clamped to the reference frame. The right and bottom edges stop at
            // size minus one.
            if (left <= 0)
                left = 0;
            if (right >= refWidth)
                right = refWidth - 1;
            if (top < 0)
                top = 0;
            if (bottom >= refHeight)
                bottom = refHeight - 1;

            _imageViewerControl.ImageViewerPtzRectangleAbsolute(refWidth, refHeight, left, top, right, bottom);
        }

        public override bool EnableScrollWheel
        {
            set { _imageViewerControl.EnableScrollWheel = value; }
        }

        public override bool EnableMiddleButtonClick
        {
            set { _imageViewerControl.EnableMiddleButtonClick = value; }
        }

        /// <summary>
        /// Copies the viewer's image and paint sizes, then works out where the picture sits inside
        /// this control and reports it through FireImageOrMaintInfoChanged.
        /// </summary>
        void ImageViewerControl_OnImageOrPaintSizeChanged(object sender, EventArgs e)
        {
            ImageSize = _imageViewerControl.ImageSize;
            PaintSize = _imageViewerControl.PaintSize;

            int offsetX = 0;
            int offsetY = 0;
            // When the titlebar is visible, the picture starts below the header, whose height
            // comes from CalcHeaderHeight.
            if (EnableVisibleHeader)
                offsetY = CalcHeaderHeight();
            // A picture as wide as the control is letterboxed and centered vertically. For
            // example, a control of 800x600 with a paint size of 800x450 and no header gives dy =
            // 75 and a location of (0,75).
            if (PaintSize.Width == Width)
            {
                int dy = (Height - PaintSize.Height)/2;
                if (dy > 0)
                    offsetY += dy;
            }
            else if (PaintSize.Height + offsetY >= Height)
            {
                int dx = (Width - PaintSize.Width)/2;
                if (dx > 0)
                    offsetX = dx;
            }
            PaintLocation = new Point(offsetX, offsetY);

            FireImageOrMaintInfoChanged();
        }
        /// <summary>
        /// Returns 0 for controls shorter than 20 px. Otherwise the font size is Height/3.5 clamped
        /// to 68..120; a height of 280 gives 80, and anything under 238 gives 68. The offset is a
        /// tenth of that font's height plus 2.
        /// </summary>
        private int CalcHeaderHeight()
        {
            if (Height < 20)
                return 0;
            float fontSize = Height / FontDivFactor;
            if (fontSize < 68) fontSize = 68;
            if (fontSize > 120) fontSize = 120;
            Font drawFont = new Font(Font.FontFamily, fontSize);
            int offset = drawFont.Height / 10 + 2;

            return offset;
        }
        public override bool Selected
        {
            get { return _imageViewerControl.Selected; }
            set { _imageViewerControl.Selected = value; }
        }
        public override bool ShowImageViewer
        {
            get { return _imageViewerControl.ShowImageViewer; }
            set { _imageViewerControl.ShowImageViewer = value; }
        }
        /// <summary>
        /// Unlike ClearOverlay, this throws after Close instead of ignoring the call. The id is
        /// narrowed to short before it is passed on.
        /// </summary>
        public override void SetOverlay(Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, System.Windows.Forms.DockStyle verticalDock, System.Windows.Forms.DockStyle horizontalDock, double absolutePosX, double absolutePosY)
        {
            if(_imageViewerControl == null)
                throw new Exception("ImageViewerControl not initialized");
            _imageViewerControl.SetOverlay(bitmap, (short)id, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor, verticalDock, horizontalDock, absolutePosX, absolutePosY);
        }
        public override void ClearOverlay(int id)
        {
            if(_imageViewerControl != null)
                _imageViewerControl.SetOverlay(null, (short)id, true, true, true, 0, System.Windows.Forms.DockStyle.None, System.Windows.Forms.DockStyle.None, 0, 0);
        }

        /// <summary>
        /// Returns Guid.Empty after Close. Callers can treat that as "no overlay added".
        /// </summary>
        public override Guid ShapesOverlayAdd(List<System.Windows.Shapes.Shape> overlayShapes, Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            if (_imageViewerControl != null)
                return _imageViewerControl.ShapesOverlayAdd(overlayShapes, ConvertRenderParameters(renderParameters));
            return Guid.Empty;
        }

        public override bool ShapesOverlayUpdate(Guid id, List<System.Windows.Shapes.Shape> overlayShapes)
        {
            if (_imageViewerControl != null)
                return ((IImageViewerControl)_imageViewerControl).ShapesOverlayUpdate(id, overlayShapes);
            return false;
        }

        public override bool ShapesOverlayUpdate(Guid id, Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            if (_imageViewerControl != null)
                return ((IImageViewerControl)_imageViewerControl).ShapesOverlayUpdate(id, ConvertRenderParameters(renderParameters));
            return false;
        }

        /// <summary>
        /// Only FollowDigitalZoom and ZOrder are carried over to the viewer's own render parameter
        /// type.
        /// </summary>
        VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters ConvertRenderParameters(Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            var advancedOverlay = new VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters()
            {
                FollowDigitalZoom = renderParameters.FollowDigitalZoom,
                ZOrder = renderParameters.ZOrder
            };
            return advancedOverlay;
        }

        public override bool ShapesOverlayUpdate(Guid id, List<System.Windows.Shapes.Shape> overlayShapes, Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            if (_imageViewerControl != null)
                return ((IImageViewerControl)_imageViewerControl).ShapesOverlayUpdate(id, overlayShapes, ConvertRenderParameters(renderParameters));
            return false;
        }

        public override void ShapesOverlayRemove(Guid id)
        {
            if (_imageViewerControl != null)
                _imageViewerControl.ShapesOverlayRemove(id);
        }

        /// <summary>
        /// The value is clamped to 1..100 and used as a percentage of MaxVideoQuality, with integer
        /// division. For example, 150 becomes 100 and gives the full maximum, and 0 becomes 1. The
        /// CPU count parameter is not read.
        /// </summary>
        public override void SetVideoQuality(int smoothBufferSize, int CPUsToUtilize)
        {
            if (smoothBufferSize > 100)
                smoothBufferSize = 100;
            if (smoothBufferSize < 1)
                smoothBufferSize = 1;

            int bufferSize = (VideoQualityManager.MaxVideoQuality * smoothBufferSize) / 100;
            // Buffering is always switched on here. The percentage only sets its priority, after
            // which the viewer refreshes its states.
            VideoQualityManager.SetLiveVideoBufferingEnabled(_viewItem, true);
            VideoQualityManager.SetLiveVideoBufferingPriority(_viewItem, bufferSize);

            _imageViewerControl.UpdateStates();
        }

        public override bool Hidden
        {
            get { return _imageViewerControl.Hidden; }
            set { _imageViewerControl.Hidden = value; }
        }

        /// <summary>
        /// The camera item is resolved lazily from the configuration and cached. The getter returns
        /// null when the viewer has no camera or no item matches.
        /// </summary>
        public override FQID CameraFQID
        {
            get
            {
                if (_item == null)
                    _item = ((SCConfiguration) VideoOS.Platform.Configuration.Instance).ConfigurationAsync.GetItem(_imageViewerControl.CameraDevice);
                if (_item != null)
                    return _item.FQID;
                return null;
            }
            // The old camera is unregistered first, under the view item's id, from both the
            // viewer's async browse controller and the workroom's browse controller. Then the new
            // camera is looked up. A null value, or a camera that is not found, leaves the control
            // with the cache cleared and no registration.
            set
            {
                if (_platformWindowInformation != null && _imageViewerControl.CameraDevice != null)
                {
                    if (_imageViewerControl.AsyncBrowseController != null)
                    {
                        if (_platformWindowInformation.ViewAndLayoutItem != null && _platformWindowInformation.ViewAndLayoutItem.FQID != null)
                            _imageViewerControl.AsyncBrowseController.UnRegisterDeviceInstance(_platformWindowInformation.ViewAndLayoutItem.FQID.ObjectId);
                    }
                    if (_workroom.BrowseController != null)
                    {
                        if (_platformWindowInformation.ViewAndLayoutItem != null && _platformWindowInformation.ViewAndLayoutItem.FQID != null)
                            _workroom.BrowseController.UnRegisterDeviceInstance(_platformWindowInformation.ViewAndLayoutItem.FQID.ObjectId);
                    }
                }
                _item = null;
                if (value == null)
                    return;
                _imageViewerControl.CameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(value.ObjectId);
                if (_imageViewerControl.CameraDevice == null)
                    return;
                _viewItem.CameraId = value.ObjectId;
                // Registration needs a view item id. The viewer's async browse controller is
                // preferred, and the workroom's browse controller is used only when there is none.
                if (_platformWindowInformation != null && _platformWindowInformation.ViewAndLayoutItem != null && _platformWindowInformation.ViewAndLayoutItem.FQID != null)
                {
                    if (_imageViewerControl.AsyncBrowseController != null)
                        _imageViewerControl.AsyncBrowseController.RegisterDeviceInstance(value.ObjectId, _platformWindowInformation.ViewAndLayoutItem.FQID.ObjectId);
                    else
                        _workroom.BrowseController.RegisterDeviceInstance(value.ObjectId, _platformWindowInformation.ViewAndLayoutItem.FQID.ObjectId);
                }
            }
        }

        public override FQID PlaybackControllerFQID
        {
            get { return _playbackFQID; }
            set
            {
                // Leaves early when nothing changes: both values are null, or the GUIDs are equal.
                if ((_playbackFQID == null && value == null) || (_playbackFQID != null && _playbackFQID.EqualGuids(value)))
                    return;

                _playbackFQID = value;

                // Any change, including to null, switches browse mode on, which also enables the
                // viewer's recorded-image flag.
                EnableBrowseMode = true;
                if (_imageViewerControl != null)
                {
                    if (value != null)
                    {
                        var playbackController = ((SCClientControl)ClientControl.Instance).GetBrowseController(value);
                        if (playbackController != null)
                        {
                            // Get the PlaybackController so that the ImageViewerControl should listen in to the correct PlaybackController(and correct provider - either DRARIVEL or Standalone)
                            _imageViewerControl.SetSynchronizedBrowseControllerDrarivelOnly(playbackController.GetBrowseControllerForAsyncPlayback());

                            if (_imageViewerControl.CameraDevice != null && _imageViewerControl.AsyncBrowseController != null)
                            {            
                                // Registers the camera under its own device id, which is the id
                                // Close later unregisters. The CameraFQID setter registers under
                                // the view item's id instead.
                                _imageViewerControl.AsyncBrowseController.RegisterDeviceInstance(_imageViewerControl.CameraDevice.DeviceId, _imageViewerControl.CameraDevice.DeviceId);
                            } 
                        }
                    }
                    else
                    {
                        // Clearing the playback controller detaches the viewer from synchronized
                        // browsing.
                        _imageViewerControl.SetSynchronizedBrowseControllerDrarivelOnly(null);
                    }
                }
            }
        }

        public override bool Maximized
        {
            get { return _imageViewerControl.Maximized; }
            set { _imageViewerControl.Maximized = value; }
        }

        public override string InfoText
        {
            set { _imageViewerControl.InfoText = value; }
        }

        /// <summary>
        /// A second call without Close only writes a log entry and then goes on. The inner viewer
        /// is initialized only when a camera is already set, so CameraFQID should come first;
        /// otherwise Connect initializes it later.
        /// </summary>
        public override void Initialize()
        {
            if (_initialized)
            {
                EnvironmentManager.Instance.Log(false, "ImageViewerControl:Initialize", "ImageViewerControl:Initialize called twice without a call to Close()");
            }
            _imageViewerControl.Create(ImageViewerType.DRARIVEL);
            if (_imageViewerControl.CameraDevice != null)  // Check to avoid System.TypeInitializationException
            {
                _imageViewerControl.Initialize();
                _initialized = true;
            }

            // Any existing timer is stopped and disposed before a new one is created, so repeated
            // Initialize calls never leave two timers firing.
            if (_hoverTimer != null)
            {
                _hoverTimer.Change(Timeout.Infinite, Timeout.Infinite); // Stop the timer
                _hoverTimer.Dispose();
                _hoverTimer = null;
            }
            // Unregistering before registering keeps repeated Initialize calls from attaching
            // every handler twice.
            UnregisterImageViewerEvents();
            RegisterImageViewerEvents();
            // The timer is created disarmed, with Infinite due time and period. WpfPanel_MouseMove
            // arms it.
            _hoverTimer = new System.Threading.Timer(HoverTimerHandler, null, Timeout.Infinite, Timeout.Infinite);
        }

        public override void Connect()
        {
            // Covers the case where Initialize ran without a camera, so the inner viewer is
            // initialized before connecting.
            if (!_initialized)
            {
                _imageViewerControl.Initialize();
                _initialized = true;
            }
            _imageViewerControl.Connect();
        }

        public override void Close()
        {
            // Does nothing unless the inner viewer was initialized. The receiver, handlers and
            // host stay in place until then.
            if (!_initialized)
                return;

            // Going through the property setters lets their change guards remove the two handlers.
            EnableLiveStreamInformation = false;
            EnableRecordedImageDisplayedEvent = false;
            EnvironmentManager.Instance.UnRegisterReceiver(_modeChangeHandler);
            if (_imageViewerControl != null)
            {
                // Undoes the device-id registration made when the playback controller was set.
                if (_imageViewerControl.CameraDevice != null && _imageViewerControl.AsyncBrowseController != null)
                {
                    _imageViewerControl.AsyncBrowseController.UnRegisterDeviceInstance(_imageViewerControl.CameraDevice.DeviceId);
                }
            }
            if (_hoverTimer != null)
            {
                _hoverTimer.Change(Timeout.Infinite, Timeout.Infinite); // Stop the timer
                _hoverTimer.Dispose();
                _hoverTimer = null;
            }
            UnregisterImageViewerEvents();

            // The child is detached before the host is disposed, and the field is nulled so later
            // calls skip the host.
            if (_imageViewerHost != null)
            {
                _imageViewerHost.Child = null;
                _imageViewerHost.Dispose();
                _imageViewerHost = null;
            }

            if (_imageViewerControl != null && _initialized)
            {
                // The viewer is closed, then disposed, then nulled. Members that check for null
                // become no-ops afterwards.
                _imageViewerControl.Close();
                _imageViewerControl.Dispose();
                _imageViewerControl = null;
            }
            _initialized = false;
        }

        /// <summary>
        /// Turns a mouse-drawn PTZ rectangle into a PTZRectangleCommand addressed to the camera.
        /// CameraFQID may resolve the camera item on the first read and uses the cache after that.
        /// </summary>
        void MouseRectangleHandler(object sender, MouseControlledPtzRectangleEventArgs e)
        {
            object obj = new PTZRectangleCommandData()
            {
                Bottom = e.Bottom,
                Left = e.Left,
                Right = e.Right,
                Top = e.Top,
                RefWidth = e.RefWidth,
                RefHeight = e.RefHeight
            };
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.PTZRectangleCommand, CameraFQID, obj), null, CameraFQID);
        }

        /// <summary>
        /// Same as the rectangle handler, for click-to-center with zoom. The command goes to the
        /// camera, not through PtzCenter.
        /// </summary>
        void MouseCenterHandler(object sender, MouseControlledPtzCenterEventArgs e)
        {
            object obj = new PTZCenterCommandData()
            {
                RefWidth = e.RefWidth,
                RefHeight = e.RefHeight,
                CenterX = e.CenterX,
                CenterY = e.CenterY,
                Zoom = e.Zoom
            };
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.PTZCenterCommand, CameraFQID, obj), null, CameraFQID);
        }

        /// <summary>
        /// Wires every inner viewer event to the forwarding handlers. The WPF panel's mouse events
        /// drive position tracking and the hover timer.
        /// </summary>
        private void RegisterImageViewerEvents()
        {
            _imageViewerControl.ImageViewerConnectResponseReceivedEvent += PlatformImageViewerControl__connectResponseEventHandler;
            _imageViewerControl.ClickEvent += ClickEventHandler;
            _imageViewerControl.DoubleClickEvent += DoubleClickEventHandler;
            _imageViewerControl.RightClickEvent += RightClickEventHandler;
            _imageViewerControl.OnImageOrPaintSizeChanged += ImageViewerControl_OnImageOrPaintSizeChanged;
            _imageViewerControl.MouseRectangleEvent += MouseRectangleHandler;
            _imageViewerControl.MouseCenterEvent += MouseCenterHandler;
            _imageViewerControl.VideoImageEvent += _imageViewerControl_VideoImageEvent;
            _imageViewerControl.ScrollWheelEvent += _imageViewerControl_ScrollWheelEvent;
            _imageViewerControl.ImageViewerDropEvent += _imageViewerControl_ImageViewerDropEvent;
            _imageViewerControl.MouseHoverEvent += _imageViewerControl_MouseHoverEvent;
            if (_imageViewerControl.WpfPanel != null)
            {
                _imageViewerControl.WpfPanel.MouseMove += WpfPanel_MouseMove;
                _imageViewerControl.WpfPanel.MouseLeave += WpfPanel_MouseLeave;
            }
        }

        private void UnregisterImageViewerEvents()
        {
            // The null check lets Initialize call this before anything is registered, and also
            // after Close.
            if (_imageViewerControl != null)
            {
                _imageViewerControl.ImageViewerConnectResponseReceivedEvent -= PlatformImageViewerControl__connectResponseEventHandler;
                _imageViewerControl.ClickEvent -= ClickEventHandler;
                _imageViewerControl.DoubleClickEvent -= DoubleClickEventHandler;
                _imageViewerControl.RightClickEvent -= RightClickEventHandler;
                _imageViewerControl.OnImageOrPaintSizeChanged -= ImageViewerControl_OnImageOrPaintSizeChanged;
                _imageViewerControl.MouseRectangleEvent -= MouseRectangleHandler;
                _imageViewerControl.MouseCenterEvent -= MouseCenterHandler;
                _imageViewerControl.VideoImageEvent -= _imageViewerControl_VideoImageEvent;
                _imageViewerControl.ScrollWheelEvent -= _imageViewerControl_ScrollWheelEvent;
                _imageViewerControl.ImageViewerDropEvent -= _imageViewerControl_ImageViewerDropEvent;
                _imageViewerControl.MouseHoverEvent -= _imageViewerControl_MouseHoverEvent;
                if (_imageViewerControl.WpfPanel != null)
                {
                    _imageViewerControl.WpfPanel.MouseMove -= WpfPanel_MouseMove;
                    _imageViewerControl.WpfPanel.MouseLeave -= WpfPanel_MouseLeave;   
                }
            }
        }

        public override void Disconnect()
        {
            // Skipped when not initialized, so Disconnect before Initialize or after Close is
            // harmless.
            if (_initialized)
                _imageViewerControl.Disconnect(false);
        }

        public override void UpdateStates()
        {
            _imageViewerControl.UpdateStates();
        }

        public override Bitmap GetCurrentDisplayedImageAsBitmap()
        {
            return GetCurrentDisplayedImageAsBitmap(true);
        }

        /// <summary>
        /// Failures are logged and turned into a null result, as is a closed viewer.
        /// </summary>
        public override Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomOnly)
        {
            Bitmap bitmap = null;
            if (_imageViewerControl != null)
            {
                try
                {
                    bitmap = _imageViewerControl.GetCurrentDisplayedImageAsBitmap(digitalZoomOnly);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerControl:GetCurrentDisplayedImageAsBitmap", ex);
                }
            }

            return bitmap;
        }

        private void WpfPanel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            OnMouseLeaveEvent();
        }

        private void WpfPanel_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The position is taken relative to the panel and truncated to whole pixels before
            // being raised as a WinForms move event.
            System.Windows.Point wpfPoint = e.GetPosition(_imageViewerControl.WpfPanel);
            _currentMousePos.X = (int)wpfPoint.X;
            _currentMousePos.Y = (int)wpfPoint.Y;
            OnMouseMoveEvent(new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, _currentMousePos.X, _currentMousePos.Y, 0));
            // Each move restarts a one-second countdown, so hover fires only after the pointer
            // rests. HoverTimerHandler stops the timer, so each rest fires once.
            _hoverTimer.Change(1000, 1000); // Trigger the hover handler after 1 second
        }

        /// <summary>
        /// Runs on a thread-pool thread, so OnMouseHoverEvent is raised off the UI thread. The null
        /// check covers a tick racing with Close or Dispose. A timer disposed between the check
        /// and Change ends the tick without raising hover.
        /// </summary>
        private void HoverTimerHandler(object state)
        {
            // A local copy is taken so that Close or Dispose nulling the field cannot turn the
            // following Change call into a null dereference.
            System.Threading.Timer hoverTimer = _hoverTimer;
            if (hoverTimer == null)
                return;

            try
            {
                hoverTimer.Change(Timeout.Infinite, Timeout.Infinite); // Stop the timer
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            // Hover is raised only after the timer was stopped, which prevents the one-second
            // period from repeating it.
            OnMouseHoverEvent();
        }

        private void _imageViewerControl_ImageViewerDropEvent(object sender, DropEventArgs e)
        {
            // Drops are ignored unless AllowDrop is set. The drop point is truncated to int, with
            // key state 0 and all effects allowed.
            if (AllowDrop)
            {
                DragEventArgs dropEventArgs = new DragEventArgs(new DataObject(e.DropData),
                        0, (int)e.DropPoint.X,
                        (int)e.DropPoint.Y, DragDropEffects.All, DragDropEffects.All);
                OnDragDrop(dropEventArgs);
            }
        }

        private void _imageViewerControl_VideoImageEvent(object sender, VideoImageEventArgs e)
        {
            // Copies the viewer's image metadata field by field into the platform's event
            // arguments.
            FireImageDisplayed(new ImageDisplayedEventArgs()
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

        void _imageViewerControl_MouseHoverEvent(object sender, EventArgs e)
        {
            // The inner viewer's own hover event is raised too, so hover can come from both this
            // path and the timer.
            OnMouseHoverEvent();
        }

        public override event EventHandler ClickEvent;

        void ClickEventHandler(object sender, EventArgs e)
        {
            // The position comes from the current cursor, mapped into this control, rather than
            // from the event. It is always reported as one left-button click.
            Point p = this.PointToClient(Cursor.Position);
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
            if (ClickEvent != null)
                ClickEvent(this, args);
        }

        void DoubleClickEventHandler(object sender, EventArgs e)
        {
            if (DoubleClickEvent != null)
                DoubleClickEvent(this, e);
        }
        public override event EventHandler DoubleClickEvent;

        void RightClickEventHandler(object sender, EventArgs e)
        {
            if (RightClickEvent != null)
                RightClickEvent(this, e);
        }
        public override event EventHandler RightClickEvent;

        void _imageViewerControl_ScrollWheelEvent(object sender, MouseEventArgs e)
        {
            OnMouseScrollWheel(e);
        }

        public override event ConnectResponseEventHandler ConnectResponseEvent;

        void PlatformImageViewerControl__connectResponseEventHandler(object sender, VideoOS.RemoteClient.Application.Data.ImageViewer.ConnectResponseReceivedEventArgs e)
        {
            // Only the granted flag is passed on, wrapped in the platform's argument type.
            if(ConnectResponseEvent != null)
                ConnectResponseEvent(this, new ConnectResponseEventEventArgs(e.ConnectionGranted));
        }

        public override event EventHandler ImageReceivedEvent;

        void PlatformImageViewerControl_ImageReceivedEventHandler(object sender, EventArgs e)
        {
            if (ImageReceivedEvent != null)
                ImageReceivedEvent(this, new EventArgs());
        }

        void PlatformImageViewerControl_LiveInformationStatePackageChangedEvent(object sender, LiveInformationStatePackageChangedEventArgs e)
        {
            FireLiveStreamInformationEvent(new LiveStreamInformationEventArgs(e.LiveInformationPackage));
        }

        void ImageViewer_OnRecordedImageDisplayed(object sender, RecordedImageDisplayedEventArgs e)
        {
            // The viewer reports the image time as a milliseconds string, which is converted to a
            // DateTime for the platform event.
            DateTime currentImageTime = VideoOS.RemoteClient.Application.Common.TimeConverter.FromString(e.CurrentImageMilliseconds);
            FireRecordedImageReceivedEvent(new RecordedImageReceivedEventArgs() { DateTime = currentImageTime });
        }

        object ModeChangeHandler(Message message, FQID destination, FQID source)
        {
            // Messages not meant for this viewer, and messages arriving after Close, are ignored.
            // Modes other than the three below fall through with no change.
            if (DestForMe(source) && _imageViewerControl != null)
            {
                switch((VideoOS.Platform.Mode)message.Data)
                {
                    case VideoOS.Platform.Mode.ClientSetup:
                        _imageViewerControl.SetImageViewerStateSetup();
                        break;
                    case VideoOS.Platform.Mode.ClientLive:
                        _imageViewerControl.SetImageViewerStateLive();
                        break;
                    case VideoOS.Platform.Mode.ClientPlayback:
                        _imageViewerControl.SetImageViewerStateSyncPlayback();
                        break;
                }
            }
            // Always returns null to the messaging layer.
            return null;
        }

        /// <summary>
        /// With no playback controller, every source is accepted. Otherwise a null source is
        /// rejected, and only this window or this playback controller counts as a match.
        /// </summary>
        private bool DestForMe(FQID fqid)
        {
            if (_playbackFQID == null)
                return true;

            if (fqid == null)
                return false;

            if ((fqid.Kind == Kind.Window && _platformWindowInformation != null && fqid.ObjectId == _platformWindowInformation.WindowId) ||
                (fqid.Kind == Kind.PlaybackController && fqid.ObjectId == _playbackFQID.ObjectId))
                return true;
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Disposes the viewer and the timer directly, without running Close. The host and
                // the message receiver are left to the Close path.
                if (_imageViewerControl != null)
                {
                    _imageViewerControl.Dispose();
                    _imageViewerControl = null;
                }
                if (_hoverTimer != null)
                {
                    _hoverTimer.Dispose();
                    _hoverTimer = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
