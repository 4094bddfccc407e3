/*
 * Hosts a video image viewer (ImageViewerDirectX) inside nested WPF panels and keeps it in step
 * with the workroom's setup, live and playback modes, the browse timeline, options, theme, smart
 * search, digital zoom and multicast configuration. Controller events are subscribed in the
 * constructor and removed in Dispose, and most of them lead into two routines. HandleWorkspaceMode
 * either connects the viewer or starts the current mode. ImageViewerUpdateState pushes selection,
 * PTZ, zoom, rendering and buffering settings into the viewer. The viewer must go through Create,
 * then Initialize, then Connect, and Disconnect and Close take it down again; most operations
 * return quietly while the viewer or camera is null. Bounding boxes arrive through
 * IBoundingBoxConsumer, are filtered, and become WPF shapes kept as one shapes overlay per
 * metadata device.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Automation;
using System.Windows.Media;
using System.Xml;
using System.Windows.Threading;
using System.Threading;
using System.Globalization;
using VideoOS.RemoteClient.Application.Actions;
using IAction = VideoOS.RemoteClient.Application.Common.Plugin.IAction;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.PrivacyProtection;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Automation;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Platform.Search;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.Platform.Client;
using VideoOS.Platform.SDK.Config;
using VideoOS.RemoteViewer.ImageViewerActiveXDotNet;

using Point = System.Windows.Point;
using Size = System.Drawing.Size;
using EventArgs = System.EventArgs;
using ShapesOverlayRenderParameters = VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters;
using TimeEventArgs = VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs;
using BoundingBox = VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes.BoundingBox;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf
{
    /// <summary>
    /// One instance both drives the viewer and receives bounding box batches from its own
    /// BoundingBoxProviderContainer, which is why it also implements IBoundingBoxConsumer. The
    /// fields below are shared mutable state read by nearly every handler. Browse time changes and
    /// bounding box batches are moved onto a dispatcher explicitly, while most other handlers touch
    /// the viewer directly on the thread that raised them.
    /// </summary>
    public class ImageViewerControl: IBoundingBoxConsumer, IImageViewerControl, IDisposable
    {
        #region const connection states
        private const int CONNECTIONSTATE_UNDEFINED = 0;
        private const int CONNECTIONSTATE_NOT_CONNECTED = 1;
        private const int CONNECTIONSTATE_CONNECTION_FAILED = 2;
        private const int CONNECTIONSTATE_CONNECTION_PENDING = 3;
        private const int CONNECTIONSTATE_CONNECTED = 4;
        private const int CONNECTIONSTATE_CONNECTION_REFUSED = 5;
        private const int CONNECTIONSTATE_CONNECTION_LOST = 6;
        #endregion

        /// <summary>
        /// Static and incremented with a plain ++ in Create, so successive viewers get distinct
        /// automation ids: the viewer type followed by 0, then 1, and so on across all instances.
        /// </summary>
        private static int _imageViewerAutomationCounter = 0; // Increasing number to set AutomationIds
        /// <summary>
        /// Incremented for each bounding box shape built as an AutomationShape, giving ids
        /// "Shape_0", "Shape_1" and so on; plain Path shapes do not consume numbers.
        /// </summary>
        private static int _boundingBoxAutomationCounter = 0; // Increasing number to set AutomationIds
        /// <summary>
        /// Ratio 96/72 ≈ 1.333, used by BuildBoundingBoxTextShape to turn a point size into a WPF
        /// em size: 12 points gives 16, and 10 points gives 13.33, which the int cast there
        /// truncates to 13.
        /// </summary>
        private const double PtToEmSizeFactor = 96.0 / 72.0; // Constant describing conversion from Point (Pt) and EmSize(Em).

        /// <summary>
        /// Rendering method forced through the registry, if any.
        /// </summary>
        private static readonly RenderingMethod? _forcedRenderingMethodByRegistry = ReadForcedRenderingMethod();

        #region protected members
        /// <summary>
        /// Source of the per-window controllers: browse, smart search, digital zoom and workspace.
        /// It is checked at construction and never replaced, so handlers read it without null
        /// checks.
        /// </summary>
        [NotNull]
        protected readonly IWorkroom _workroom;
        [NotNull]
        protected readonly IControllerManager _controllerManager;

        /// <summary>
        /// The hosted viewer. It is null before Create and after Close, which is why almost every
        /// method tests it first. _topMostOverlayAttachedTo detects when a new instance replaces
        /// it.
        /// </summary>
        protected ImageViewerDirectX _imageViewer;

        /// <summary>
        /// The camera shown. Set through CameraDevice, which also recomputes multicast eligibility
        /// and the metadata devices feeding bounding boxes; many paths return early while it is
        /// null.
        /// </summary>
        protected Camera _cameraDevice;
        /// <summary>
        /// View item that carries per-view settings such as motion-only updates, aspect ratio,
        /// title bar and lens positions. Many methods dereference it without a null check once a
        /// camera is present, so it is expected to be set together with the camera.
        /// </summary>
        private CameraViewItem _viewItem;
        /// <summary>
        /// Whether the owner allows digital zoom at all. UseDigitalZoom still needs a content
        /// holder that opts in, unless ForceDigitalZoom overrides both.
        /// </summary>
        protected bool _enableDigitalZoom;
        /// <summary>
        /// When true, ImageViewerUpdateState always sends motiononly="no", whatever the view item
        /// says.
        /// </summary>
        protected bool _suppressUpdateOnMotionOnly;
        /// <summary>
        /// These feature flags decide both which viewer events RegisterImageViewerEventListeners
        /// subscribes and which event statuses SetImageViewerEvents switches on. They therefore
        /// need their values before Initialize or Connect for a change to reach the viewer.
        /// </summary>
        protected bool _enableRecordedImageDisplayedEvent;
        protected bool _enableSmartSearch;
        protected bool _enableMouseControlledPtz;
        protected bool _enableScrollWheel;
        protected bool _enableMiddleButtonClick;
        protected bool _enableLiveInformationStatePackage;
        /// <summary>
        /// Selection gates browse navigation, motion overlays, grid clearing, wheel zoom and mouse
        /// PTZ. It is set through Selected, which also refreshes viewer state.
        /// </summary>
        protected bool _selected;
        /// <summary>
        /// A standalone control reacts to browse begin, end, next and previous commands even when
        /// it is not selected.
        /// </summary>
        protected bool _isStandalone;
        /// <summary>
        /// Set by UpdateTempPrivacyMask while an export privacy mask grid is shown. While true,
        /// UseDigitalZoom reports false, so zoom gestures cannot move the image under the mask
        /// being edited.
        /// </summary>
        private bool _exportPrivacyMaskVisible;
        /// <summary>
        /// Hidden stops live streaming and browse registration. _hiddenNoDisconnect below only
        /// marks the viewer hidden and leaves the connection alone.
        /// </summary>
        protected bool _hidden;
        private bool _hiddenNoDisconnect;
        /// <summary>
        /// A maximized control counts as the only camera in view when BuildBufferingParameters
        /// chooses custom buffering.
        /// </summary>
        protected bool _maximized;
        /// <summary>
        /// Both default to true. When false, HandleWorkspaceMode collapses the control in that mode
        /// instead of connecting, and the browse handlers and navigation methods skip their work.
        /// </summary>
        protected bool _enableBrowseMode = true;
        protected bool _enableSetupMode = true;
        /// <summary>
        /// Empty until a connect response grants the connection.
        /// UpdateRegistrationInBrowseController registers only with a non-empty id, and Disconnect
        /// resets it to empty.
        /// </summary>
        protected Guid _deviceIdForBrowseController = Guid.Empty;
        /// <summary>
        /// Fixed for the life of the instance, so registering and unregistering with the browse
        /// controller always refer to the same entry.
        /// </summary>
        protected readonly Guid _instanceIdForBrowseController = Guid.NewGuid();
        
        /// <summary>
        /// Time of the image last reported while stepping through recordings. When a browse time
        /// change arrives that differs from it, ImageViewer image-received events are switched off
        /// again.
        /// </summary>
        private System.DateTime _onImageReceivedTime;
        private bool _onImageReceivedActive;
        /// <summary>
        /// Guards Dispose so that the handlers are unhooked only once.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Backing value of MouseOver; only changes raise MouseOverChangedEvent.
        /// </summary>
        private bool _mouseOver;

        /// <summary>
        /// Header colours pushed to the viewer by SetHeaderShadeColors, converted from the theme's
        /// System.Drawing colours with FormsColorToWpf.
        /// </summary>
        protected Color TitleBarSelectedColor { get; set; }
        protected Color TitleBarUnselectedColor { get; set; }
        /// <summary>
        /// Fading value passed along with the header colours; always 0.
        /// </summary>
        protected static short TitleBarFading => 0;
        /// <summary>
        /// Runs once, through the static field initializer. It reads a string value under the
        /// current user's hive and parses it case-insensitively as a RenderingMethod name.
        /// Enum.IsDefined then rejects numbers that parse but name no member: "direct" gives
        /// Direct, while "99" parses and is rejected. A missing or non-string value, or any
        /// exception during the read, gives null, so no override applies.
        /// </summary>
        private static Nullable<VideoOS.UI.Common.WPF.VideoPlayer.RenderingMethod> ReadForcedRenderingMethod()
        {
            try
            {
                var value = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\ExampleVendor\Smart Client", "ForceRenderingMethod", string.Empty);

                if (value is string str && Enum.TryParse(str, true, out VideoOS.UI.Common.WPF.VideoPlayer.RenderingMethod result) && Enum.IsDefined(typeof(VideoOS.UI.Common.WPF.VideoPlayer.RenderingMethod), result)) 
                {
                    return result;
                }
            }
            catch (Exception)
            {
                // ignore
            }

            return null;
        }

        /// <summary>
        /// Multicast state. _multicastEnabled says whether the camera and the option allow
        /// multicast, and _multicastMode moves between Disabled, Stopped and Started. The endpoint,
        /// SSRC and privacy mask fields below are filled by RegisterMulticastDevice's out
        /// parameters or by a MulticastConfigEvent, and Connect(Camera) reads them.
        /// </summary>
        protected bool _multicastEnabled;
        protected ImageViewerEnums.MulticastMode _multicastMode;
        protected int _multicastPort;
        protected int _multicastSSRC;
        /// <summary>
        /// When a registration leaves the address empty, no connection is attempted yet;
        /// ServerCommandController_MulticastConfigEvent connects once a non-empty address arrives.
        /// </summary>
        protected string _multicastIPAddress = string.Empty;
        protected int _multicastPrivacyMaskVersion;
        protected string _multicastPrivacyMask = string.Empty;

        /// <summary>
        /// The outermost wpf panel on which the user control is based i.e. the size of the control is equal the size of this Panel.
        /// </summary>
        protected Panel _imageViewerControlPanel;

        /// <summary>
        /// The size of the ImageViewer control may differ from the ImageViewerControlPanel due to margins used for showing different
        /// things like streaming information in the corners. So this Panel is the "real" size of the ImageViewer control.
        /// </summary>
        protected Panel _actualImageViewerControlPanel;

        /// <summary>
        /// Used for adding other non image control dependent controls onto the control, that should be positioned in the upper left corner.
        /// </summary>
        protected Canvas _overlayControlsCanvas;

        /// <summary>
        /// Used when a label should be displayed in the control, for instance if no camera is paired.
        /// </summary>
        protected TextBlock _textLabel;

        #endregion
        #region private members

        /// <summary>
        /// This panel is sent to the WpfHost (ImageViewer), where is hosted. By doing this, the layout can be padded 
        /// with other non image viewer controls. By utilizing this container, the spacing between the other non image viewer
        /// controls are kept at a minimum. 
        /// </summary>
        private Panel _mainPanel;

        /// <summary>
        /// ImageViewer header transparent overlay
        /// </summary>
        private Grid _topMostOverlayContainer = null;
        /// <summary>
        /// Reference to the ImageViewer control which the _topMostOverlayContainer has been attached to. This reference makes it possible to identify
        /// when to detach and attach the _topMostOverlayContainer to the ImageViewer control - everytime the imageviewer control has been changed - for example
        /// during standby and restart of camera.
        /// </summary>
        private ImageViewerDirectX _topMostOverlayAttachedTo = null;

        /// <summary>
        /// Browse controller taken from the workroom at construction. It can be swapped through
        /// BrowseControllerInBase, which moves every browse subscription and the bounding box
        /// playback time source with it.
        /// </summary>
        private IBrowseController _browseController;

        // cached from ApplicationManager - the registered values are not updated - global value change since program start is no-notified
        protected VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionShowTitleBar;
        /// <summary>
        /// Option objects are fetched by ReadOptionSettings at construction, and again when
        /// OptionManager_OptionChanged sees a relevant id. Their Value is cast to the matching
        /// option enum each time it is read, so a refreshed object is picked up at once.
        /// </summary>
        protected VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionCameraErrorMessages;
        protected VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionServerErrorMessages;
        protected VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionCameraFeedStoppedMessage;
        private VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionDefaultPtzPointAndClickMode;
        private VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionAdvancedVideoPlayerHardwareDecodingMode;
        private VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionAdvancedAdaptiveStreaming;
        private VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionAdvancedImprovedVideoRenderer;
        /// <summary>
        /// UpdateMulticastEnabled reads this option's Value directly, so ReadOptionSettings must
        /// have filled it before a camera is assigned through CameraDevice.
        /// </summary>
        private VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionMulticast = null;
        /// <summary>
        /// Copy of the view item's UpdateOnMotionOnly taken by ImageViewerUpdateState and exposed
        /// through CurrentUpdateOnMotionValue; it records the item's setting, not the suppressed
        /// value that was sent.
        /// </summary>
        protected bool _currentUpdateOnMotionValue;
        /// <summary>
        /// Fixed at construction. When false, UpdateRegistrationInBrowseController does nothing and
        /// recorded image times are not forwarded to the browse controller.
        /// </summary>
        protected readonly bool _registrationInBrowseControllerEnabled;
        /// <summary>
        /// ForceEnabled and ForceDisabled override every other digital zoom setting in
        /// UseDigitalZoom. Setting a new value refreshes viewer state.
        /// </summary>
        private ImageViewerEnums.ForceDigitalZoomType _forceDigitalZoom;
        /// <summary>
        /// Screen point where a header press began. It stays non-null only while a possible drag is
        /// being tracked.
        /// </summary>
        private Point? _mousePoint;
        /// <summary>
        /// Delivers bounding boxes back through IBoundingBoxConsumer. Created in the constructor
        /// and switched between Stopped, Live and Playback by BoundingBoxProviderState.
        /// </summary>
        private BoundingBoxProviderContainer _boundingBoxProviderContainer;
        /// <summary>
        /// Captured at the end of the constructor. If the control was built where no context
        /// exists, BoundingBoxesUpdated drops every batch.
        /// </summary>
        private SynchronizationContext _synchronizationContext;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageViewerControl"/> class.
        /// </summary>
        /// <param name="workroom"></param>
        /// <param name="enableDigitalZoom">Should digital zoom be enabled</param>
        /// <param name="enableIpix">Should Ipix be enabled</param>
        public ImageViewerControl([NotNull] IWorkroom workroom, bool enableDigitalZoom, bool enableIpix):this(workroom, enableDigitalZoom, enableIpix, false)
        {
            
        }

        /// <summary>
        /// The range of the virtual Joystick axis which will be used for Pan and Tilt for full tilt (approximately). The range [-.. +..] 
        /// </summary>
        internal readonly int VirtualJoystickAxisRange = 10000;// expecting this value to be configurable in the future

        /// <summary>
        /// Compared with the view item's UpdateOnMotionOnly by UsingDefaultCameraConfig; only a
        /// match lets the camera use multicast.
        /// </summary>
        internal readonly bool DefaultUpdateOnMotionValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageViewerControl"/> class.
        /// </summary>
        /// <param name="workroom"></param>
        /// <param name="enableDigitalZoom">Should digital zoom be enabled</param>
        /// <param name="enableIpix">Should Ipix be enabled</param>
        /// <param name="registerInBrowseController"> The image(s) visible in this ImageViewerControl should be registered in the BrowseController (this parameter sets the default regisration until regitration is set in code)</param>
        public ImageViewerControl([NotNull] IWorkroom workroom, bool enableDigitalZoom, bool enableIpix, bool registerInBrowseController)
        {
            // Checked first because every later step reads controllers from the workroom.
            workroom.NullCheck(nameof(workroom));
            _workroom = workroom;
            _controllerManager = _workroom.WindowManager.ControllerManager; 
            _browseController = _workroom.BrowseController;
            // Default for embedded PTZ handling. An owning view may turn it off, after which
            // center, rectangle and wheel gestures are re-raised as MouseCenterEvent,
            // MouseRectangleEvent and ScrollWheelEvent instead of acting.
            EnableMousePtzEmbeddedHandler = true; // default value

            TitleBarSelectedColor = FormsColorToWpf(_controllerManager.ThemeController.ContentHolderHeaderColor);

            _registrationInBrowseControllerEnabled = registerInBrowseController;

            _enableDigitalZoom = enableDigitalZoom;
            // Seeds CurrentUpdateOnMotionValue before the first state update replaces it with the
            // view item's value.
            _currentUpdateOnMotionValue = DefaultUpdateOnMotionValue;


            // Outermost grid, returned by WpfPanel for the host's layout; everything else is
            // nested inside it.
            _mainPanel = new Grid();

            // Holds the inner viewer panel and, once InfoText is first given text, the text label.
            _imageViewerControlPanel = new Grid()
            {
                Background = Brushes.Transparent,
            };
            
            // The panel has no parent yet, so this call only sets its own Z index to 0; the call
            // after it is added to _mainPanel repeats the check among siblings.
            SendToBackOfPanel(_imageViewerControlPanel);
            
            // Give the control a transparent background, so that clicks on it are caught.
            _imageViewerControlPanel.MouseDown += _imageViewerControlPanel_MouseDown;

            // Holds the viewer's WPF control as its only child; Create clears and refills it, and
            // ShowImageViewer collapses it.
            _actualImageViewerControlPanel = new Grid()
            {
                Background = Brushes.Transparent,
            };
            SendToBackOfPanel(_actualImageViewerControlPanel);
            _mainPanel.Children.Add(_imageViewerControlPanel);
            SendToBackOfPanel(_imageViewerControlPanel);
           

            // Final nesting is _mainPanel, then _imageViewerControlPanel, then
            // _actualImageViewerControlPanel, then the viewer control that Create adds.
            _imageViewerControlPanel.Children.Add(_actualImageViewerControlPanel);

            // Options are read before the listeners start, because the option change handler and
            // UpdateMulticastEnabled read the cached option objects.
            ReadOptionSettings();

            // Undone by RemoveApplicationEventListeners in Dispose;
            // ReconnectApplicationEventListeners runs both to resubscribe.
            SetUpApplicationEventListeners();

            // A theme change only re-sends header colours; see SetHeaderShadeColors.
            _controllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;

            // Bounding boxes
            _boundingBoxProviderContainer = new BoundingBoxProviderContainer(this, _boundingBoxLiveTimeChangedProvider, _browseController);
            // The live time provider passed to the container above is a field initializer, so it
            // already exists when the container is built. The container's playback source is
            // re-pointed later if BrowseControllerInBase swaps controllers.
            _synchronizationContext = SynchronizationContext.Current;
        }

        #endregion Constructor

        #region Dispose
        /// <summary>
        /// Runs once and only for disposing calls. It unhooks the text label, view item, panel
        /// mouse, theme and application listeners, and disposes the bounding box container. The
        /// viewer itself is not closed here; Close does that.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // Set before any unhooking, so a repeated call does nothing even if cleanup is
                // re-entered.
                _disposed = true;
                if (_textLabel != null)
                {
                    _textLabel.MouseEnter -= _textLabel_MouseEnter;
                    _textLabel.MouseLeave -= _textLabel_MouseLeave;
                }
                if (_viewItem != null)
                {
                    _viewItem.PropertyChangedEvent -= _viewItem_PropertyChangedEvent;
                }
                _imageViewerControlPanel.MouseDown -= _imageViewerControlPanel_MouseDown;
                
                _controllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;

                RemoveApplicationEventListeners();

                // Bounding boxes
                if (_boundingBoxProviderContainer != null)
                {
                    _boundingBoxProviderContainer.Dispose();
                }

              
            }
        }

        /// <summary>
        /// Public disposal entry; subclasses extend cleanup by overriding Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion


        #region React on color theme changes
        /// <summary>
        /// Theme switches only affect header and header text colours.
        /// </summary>
        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            SetHeaderShadeColors();
        }
        #endregion

        /// <summary>
        /// Hook called at the end of Create. It is empty here, for subclasses that place extra
        /// margins around the viewer.
        /// </summary>
        protected virtual void UpdateImageViewerControlsMargin()
        {
        }

        #region Set ImageViewer Time Zone

        /// <summary>
        /// Sends the application-wide selected time zone to the viewer. Called when the zone
        /// changes and after every granted connection, so a newly connected viewer picks it up.
        /// </summary>
        private void RefreshImageViewerTimeZone()
        {
            if (_imageViewer != null)
                _imageViewer.SetTimeZone(_controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone);
        }

        #endregion Set ImageViewer Time Zone

        #region Events

        /// <summary>
        /// Starts with an empty delegate, so _imageViewer_onVideoImageDisplayed can raise it
        /// without a null check.
        /// </summary>
        public event EventHandler<VideoImageEventArgs> VideoImageEvent = delegate { };

        public event EventHandler ClickEvent;
        /// <summary>
        /// Each Fire method below raises its event with this control as sender, only when a handler
        /// is attached. Subclasses may override them to intercept or extend what is raised.
        /// </summary>
        protected virtual void FireClickEvent(EventArgs e)
        {
            if (ClickEvent != null)
                ClickEvent(this, e);
        }

        public event EventHandler DragStartedEvent;
        protected virtual void FireDragStartedEvent(EventArgs e)
        {
            if (DragStartedEvent != null)
                DragStartedEvent(this, e);
        }

        public event EventHandler DoubleClickEvent;
        protected virtual void FireDoubleClickEvent(EventArgs e)
        {
            if (DoubleClickEvent != null)
                DoubleClickEvent(this, e);
        }

        public event EventHandler RightClickEvent;
        protected virtual void FireRightClickEvent(EventArgs e)
        {
            if (RightClickEvent != null)
                RightClickEvent(this, e);
        }

        /// <summary>
        /// Uses WinForms MouseEventArgs; ImageViewer_onScrollWheel builds one only when embedded
        /// PTZ handling is off.
        /// </summary>
        public event System.Windows.Forms.MouseEventHandler ScrollWheelEvent;
        protected virtual void FireMouseWheelEvent(System.Windows.Forms.MouseEventArgs e)
        {
            if (ScrollWheelEvent != null)
                ScrollWheelEvent(this, e);
        }

        public event ImageViewerDelegates.OnLiveInformationStatePackageChangedEventHandler LiveInformationStatePackageChangedEvent;
        protected virtual void FireLiveInformationStatePackageChangedEvent(LiveInformationStatePackageChangedEventArgs e)
        {
            if (LiveInformationStatePackageChangedEvent != null)
            {
                LiveInformationStatePackageChangedEvent(this, e);
            }
        }

        public event ImageViewerDelegates.OnConnectResponseReceivedEventHandler ImageViewerConnectResponseReceivedEvent;
        protected virtual void FireImageViewerConnectResponseReceivedEvent(ConnectResponseReceivedEventArgs e)
        {
            if (ImageViewerConnectResponseReceivedEvent != null)
            {
                ImageViewerConnectResponseReceivedEvent(this, e);
            }
        }

        public event ImageViewerDelegates.OnRecordedImageDisplayedDelegate ImageViewerRecordedImageDisplayedEvent;
        protected virtual void FireImageViewerRecordedImageDisplayedEvent(RecordedImageDisplayedEventArgs e)
        {
            if (ImageViewerRecordedImageDisplayedEvent != null)
            {
                ImageViewerRecordedImageDisplayedEvent(this, e);
            }
        }
        
        /// <summary>
        /// These two are raised instead of the built-in PTZ handling when
        /// EnableMousePtzEmbeddedHandler is false.
        /// </summary>
        public event ImageViewerDelegates.MouseRectangleDelegate MouseRectangleEvent;
        public event ImageViewerDelegates.MouseCenterDelegate MouseCenterEvent;

        // note: used by OverlayImageViewerControl
        public event ImageViewerDelegates.OnVirtualJoystickMoveEventHandler ImageViewerVirtualJoystickMoveEvent;
        protected virtual void FireImageViewerVirtualJoystickMoveEvent(VirtualJoystickMoveEventArgs moveEvent)
        {
            if (ImageViewerVirtualJoystickMoveEvent != null)
            {
                ImageViewerVirtualJoystickMoveEvent(this, moveEvent);
            }
        }

        public event EventHandler<DropEventArgs> ImageViewerDropEvent;
        protected virtual void FireImageViewerDropEvent(DropEventArgs dropEventArgs)
        {
            if (ImageViewerDropEvent != null)
            {
                ImageViewerDropEvent(this, dropEventArgs);
            }
        }

        /// <summary>
        /// When false, center, rectangle and wheel gestures are forwarded as events instead of
        /// moving PTZ or digital zoom. UpdateStateForConnectedImageViewer then also lets the viewer
        /// emit PTZ mouse events whatever the camera's rights, so the owner receives them.
        /// </summary>
        public bool EnableMousePtzEmbeddedHandler { get; set; } // default value  can be reset by the owning View)

        /// <summary>
        /// Sent as the fourth header flag by StartLive and StartBrowse.
        /// </summary>
        public bool EnableImageHeaderLiveIndicator { get; set; } = true;

        public event EventHandler ImageViewerPanoramicLensMoveEvent;
        /// <summary>
        /// Swapping the controller moves all browse subscriptions to the new one and re-points the
        /// bounding box container's playback time source. Assigning the same instance does nothing.
        /// </summary>
        protected virtual VideoOS.RemoteClient.Application.Controllers.BrowseController.IBrowseController BrowseControllerInBase
        {
            get => _browseController;
            set
            {
                if (_browseController != value)
                {
                    // Removing first keeps handlers attached to one controller at a time; a null
                    // old or new controller is skipped inside the helpers.
                    RemoveBrowseEventListeners(); 
                    _browseController = value;
                    SetUpBrowseEventListeners();
                    if (_boundingBoxProviderContainer != null)
                    {
                        _boundingBoxProviderContainer.SetBrowseTimeChangedProvider(_browseController);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Any change of the selected time zone is passed straight to the viewer.
        /// </summary>
        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            RefreshImageViewerTimeZone();
        }

        #region Options Changed Event

        /// <summary>
        /// Display and rendering options re-read the cache and refresh viewer state. A multicast
        /// change alters the stream source, so it also recomputes eligibility and reconnects.
        /// Disconnect(false) clears the viewer's event statuses, and Connect turns them back on.
        /// </summary>
        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.ShowTitleBar) ||
                e.HasOptionChanged(OptionId.CameraErrorMessages) ||
                e.HasOptionChanged(OptionId.ServerErrorMessages) ||
                e.HasOptionChanged(OptionId.CameraFeedStoppedMessage) ||
                e.HasOptionChanged(OptionId.DefaultHWRendering) ||
                e.HasOptionChanged(OptionId.HardwareDecodingMode) ||
                e.HasOptionChanged(OptionId.AdvancedVideoPlayerImprovedVideoRenderer) ||
                e.HasOptionChanged(OptionId.DefaultPtzPointAndClickMode) ||
                e.HasOptionChanged(OptionId.Deinterlacing) ||
                e.HasOptionChanged(OptionId.AsyncPlaybackAdaptiveStreaming) ||
                e.HasOptionChanged(OptionId.AdvancedAdaptiveStreaming))
            {
                ReadOptionSettings();
                ImageViewerUpdateState();
            }
            else if (e.HasOptionChanged(OptionId.Multicast))
            {
                ReadOptionSettings();
                UpdateMulticastEnabled();
                Disconnect(false);
                Connect();
            }
        }

        #endregion

        #region WorkSpaceController Handling

        /// <summary>
        /// Runs before the mode switch completes, so live streaming, including any multicast
        /// registration, is stopped while the control still counts as live.
        /// </summary>
        private void WorkSpaceController_WorkSpaceModeChanging(object sender, WorkSpaceModeChangeEventArgs e)
        {
            // If the old mode is Live and the new mode is NOT live, then Live Stop code must be applied
            if (e.OldWorkSpaceMode == WorkSpaceMode.Live && e.NewWorkSpaceMode != WorkSpaceMode.Live)
            {
                ImageViewerLiveStop();
            }
        }

        /// <summary>
        /// Mode and state changes both re-evaluate the connection and the browse registration.
        /// </summary>
        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            WorkSpaceModeChanged();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            WorkSpaceStateChanged();
        }

        /// <summary>
        /// Acts only when a multicast stream has started for a known camera. It unregisters the
        /// device on the server controller, lets it process deletions, clears address and port, and
        /// disconnects the viewer's multicast stream. The mode becomes Stopped, not Disabled, so
        /// HandleWorkspaceMode may register again.
        /// </summary>
        protected virtual void MulticastStop()
        {
            if (_multicastMode == ImageViewerEnums.MulticastMode.Started && _cameraDevice != null)
            {
                _controllerManager.ServerCommandController.UnregisterMulticastDevice(_cameraDevice.DeviceId);
                _controllerManager.ServerCommandController.ProcessDeletedMulticastDevices();
                _multicastMode = ImageViewerEnums.MulticastMode.Stopped;
                _multicastIPAddress = String.Empty;
                _multicastPort = 0;
                _imageViewer.DisconnectMulticast();
            }
        }

        protected virtual void WorkSpaceModeChanged()
        {
            HandleWorkspaceMode();
            UpdateRegistrationInBrowseController();
        }

        protected virtual void WorkSpaceStateChanged()
        {
            HandleWorkspaceMode();
            UpdateRegistrationInBrowseController();
        }

        #endregion


        #region State Handling

        /// <summary>
        /// Central mode dispatcher. With no camera or viewer it collapses the control and returns.
        /// Otherwise, per mode, it connects an unconnected viewer, and the connect response then
        /// starts the mode in ImageViewer_onConnectResponseReceived; a connected viewer starts
        /// setup, live or browse directly. It then refreshes viewer state and the bounding box
        /// provider mode.
        /// </summary>
        protected void HandleWorkspaceMode()
        {
            if (_cameraDevice == null || _imageViewer == null)
            {
                ShowImageViewer = false;
                return;
            }

            // Setup is tested first; IsLive and IsPlayback both exclude setup anyway.
            if (IsSetup)
            {
                if (!_enableSetupMode)
                {
                    ShowImageViewer = false;
                }
                else if (!_imageViewer.Connected)
                {
                    Connect(_cameraDevice);
                }
                else
                {
                    StartSetup();
                }
            }
            else if (IsLive)
            {
                // Multicast is chosen only when the camera and option allow it, the view item uses
                // the default motion setting, and no specific live stream is selected. An already
                // started stream is kept; any other mode is reset to Stopped so the registration
                // below runs.
                if (_multicastEnabled && UsingDefaultCameraConfig(_viewItem) && _viewItem.LiveStreamId == Guid.Empty) 
                {
                    if (_multicastMode != ImageViewerEnums.MulticastMode.Started)
                    {
                        _multicastMode = ImageViewerEnums.MulticastMode.Stopped;
                    }
                }
                else
                {
                    // Not eligible: stop any running multicast and mark it Disabled, so the
                    // unicast branch right below is taken.
                    MulticastStop();
                    _multicastMode = ImageViewerEnums.MulticastMode.Disabled;
                }
                if (_multicastMode == ImageViewerEnums.MulticastMode.Disabled)
                {
                    if (!_imageViewer.Connected)
                    {
                        Connect(_cameraDevice);
                    }
                    else
                    {
                        StartLive();
                    }
                }
                else if (_cameraDevice != null && _multicastMode != ImageViewerEnums.MulticastMode.Started)
                {
                    // Any unicast connection is dropped before registering. The out parameters
                    // fill the multicast fields directly, and when the server returns no address
                    // yet, connecting waits for a MulticastConfigEvent.
                    Disconnect(false);
                    _controllerManager.ServerCommandController.RegisterMulticastDevice(_cameraDevice.DeviceId, out _multicastIPAddress, out _multicastPort, out _multicastSSRC, out _multicastPrivacyMask, out _multicastPrivacyMaskVersion);
                    _controllerManager.ServerCommandController.ProcessNewMulticastDevices();
                    _multicastMode = ImageViewerEnums.MulticastMode.Started;
                    if (_multicastIPAddress != string.Empty)
                    {
                        Connect(_cameraDevice);
                    }
                }
            }
            else if (IsPlayback)
            {
                if (!_enableBrowseMode)
                {
                    ShowImageViewer = false;
                }
                else if (!_imageViewer.Connected)
                {
                    Connect(_cameraDevice);
                }
                else
                {
                    StartBrowse();
                }
            }

            // Reached in every mode once a camera and viewer exist, including the cases where the
            // control was just collapsed.
            UpdateStates();

            // Bounding boxes
            BoundingBoxProviderState();
        }

        #endregion

        #region ServerCommandController handling
        /// <summary>
        /// To be called when the log in token has been changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ServerCommandController_LoginTokenChangedEvent(object sender, [NotNull] ServerIdEventArgs e)
        {
            // If login token changed, then the Imageviewer control needs to know this.
            if (_cameraDevice != null && _imageViewer != null && e.ServerId == _cameraDevice.ServerId)
            {
                // Tokens are kept per server, so only a change for the camera's own server is
                // passed to the viewer.
                string loginToken = _controllerManager.ServerCommandController.GetLoginToken(_cameraDevice.ServerId);
                _imageViewer.UpdateToken(loginToken);
            }
        }
        #endregion
        
        #region BrowseController handling

        /// <summary>
        /// Subscribed to the high-frequency browse time event, so it may run off the viewer's
        /// thread. After the permission checks, it re-posts itself through the viewer's dispatcher
        /// before touching the viewer.
        /// </summary>
        private void BrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Browse || !_enableBrowseMode)
            {
                return;
            }

            if (!_imageViewer.CheckAccess())
            {
                _imageViewer.Dispatcher.BeginInvoke((Action) (() => { BrowseController_BrowseTimeChangedEvent(sender, e); }));
                return;
            }

            // Stepping commands switch image-received events on so the stepped image's time is
            // reported. Once the browse time moves to a different value, for example by dragging
            // the timeline, reporting stops so that an earlier step does not write its time back.
            if (_onImageReceivedActive && _onImageReceivedTime != e.Time)
            {
                _onImageReceivedActive = false;
                _imageViewer.SetOnImageReceivedEventStatus(0);
            }
            
            // Stopped playback jumps to the exact time; running playback only refreshes time and
            // speed so the viewer keeps streaming.
            if (IsPlayback && !_hidden)
            {
                if (_browseController.PlaybackMode == PlaybackModeType.Stop)
                {
                    ImageViewerGoto(e.Time);
                }
                else
                {
                    UpdateImageViewerPlaybackValues();
                }
            }
        }

        /// <summary>
        /// Begin, end, next, previous and the sequence variants act only for the selected control
        /// or a standalone one, and only in playback, so a single command moves just that camera.
        /// </summary>
        private void BrowseController_BrowseBeginEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (IsPlayback)
                {
                    ImageViewerBegin();
                }
            }
        }

        private void BrowseController_BrowseEndEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (IsPlayback)
                {
                    ImageViewerEnd();
                }
            }
        }

        private void BrowseController_BrowseNextEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (IsPlayback)
                {
                    ImageViewerNext();
                }
            }
        }

        private void BrowseController_BrowsePreviousEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (IsPlayback)
                {
                    ImageViewerPrevious();
                }
            }
        }

        private void BrowseController_BrowseNextSequenceEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (IsPlayback)
                {
                    ImageViewerNextSequence();
                }
            }
        }

        private void BrowseController_BrowsePreviousSequenceEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (IsPlayback)
                {
                    ImageViewerPreviousSequence();
                }
            }
        }
          
        /// <summary>
        /// Speed and mode changes (forward, reverse, stop) are both reapplied through
        /// UpdateImageViewerPlaybackValues, which also turns hidden controls to speed 0.
        /// </summary>
        private void BrowseController_PlaybackSpeedChangedEvent(object sender, PlaybackSpeedEventArgs e)
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Browse || !_enableBrowseMode)
            {
                return;
            }

            UpdateImageViewerPlaybackValues();
        }

        private void BrowseController_PlaybackModeChangedEvent(object sender, PlaybackModeEventArgs e)
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Browse || !_enableBrowseMode)
            {
                return;
            }

            UpdateImageViewerPlaybackValues();
        }

        private void BrowseController_BrowseGotoChangedEvent(object sender, TimeEventArgs e)
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetGotoTime(TimeConverter.ToDouble(e.Time));
            }
        }

        #endregion BrowseController handling

        #region SmartSearchController handling

        /// <summary>
        /// Grid visibility and exclude-region select state are both recomputed by the full state
        /// update.
        /// </summary>
        private void SmartSearchController_ShowGridChangedEvent(object sender, EventArgs e)
        {
            ImageViewerUpdateState();
        }

        private void SmartSearchController_ExcludeRegionsSelectStateChangedEvent(object sender, EventArgs e)
        {
            ImageViewerUpdateState();
        }

        /// <summary>
        /// Clearing exclude regions stores a mask with one "1" per grid cell as this view item's
        /// current grid: a 4 by 3 grid gives twelve "1" characters. Only the selected control, or a
        /// viewer of type SmartSearchSelection, does this.
        /// </summary>
        private void SmartSearchController_ClearExcludeRegionEvent(object sender, EventArgs e)
        {
            if (_imageViewer == null)
            {
                return;
            }

            if (_selected || _imageViewer.ImageViewerType == ImageViewerType.SmartSearchSelection)
            {
                Size gridSize = new Size();
                gridSize.Width = (int)_imageViewer.GetGridSizeWidth();
                gridSize.Height = (int)_imageViewer.GetGridSizeHeight();

                int gridCellCount = gridSize.Width * gridSize.Height;
                // Capacity equals the final length, one character per cell; a grid reporting zero
                // cells gives an empty mask.
                var builder = new StringBuilder(gridCellCount);
                for (int i = 0; i < gridCellCount; i++)
                {
                    builder.Append("1");
                } 
                string matrixData = builder.ToString();

                _workroom.SmartSearchController.SetCurrentSmartSearchGrid(_viewItem, gridSize, matrixData);
            }
        }

        /// <summary>
        /// The motion overlay goes only to the selected control, sized by the mask's own width and
        /// height.
        /// </summary>
        private void SmartSearchController_SetMotionOverlayEvent(object sender, SetMotionOverlayEventArgs e)
        {
            if (_selected)
            {
                ImageViewerSetImageOverlay( e.MotionMask.Size.Width, e.MotionMask.Size.Height, e.MotionMask.Mask );
            }
        }

        /// <summary>
        /// Compared by reference, so only the control showing that exact view item reloads its
        /// grid.
        /// </summary>
        private void SmartSearchController_CurrentSmartSearchGridChangedEvent(object sender, CurrentSmartSearchGridChangedEventArgs e)
        {
            if (e.CameraViewItem == _viewItem)
            {
                ImageViewerUpdateSmartSearchGrid();
            }
        }
        
        #endregion

        #region ServerCommandController handling

        /// <summary>
        /// Ignored for other devices or when multicast is disabled. A non-empty address stores the
        /// new endpoint and connects. An empty address means multicast was withdrawn, so the
        /// control disconnects, disables multicast and reconnects over unicast until
        /// UpdateMulticastEnabled sets the flag again.
        /// </summary>
        private void ServerCommandController_MulticastConfigEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ServerCommandController.MulticastConfigEventArgs e)
        {
            if (_cameraDevice == null || (e.DeviceId != _cameraDevice.DeviceId) || _multicastMode == ImageViewerEnums.MulticastMode.Disabled)
            {
                return;
            }
            else if (e.IPAddress != String.Empty)
            {
                _multicastIPAddress = e.IPAddress;
                _multicastPort = e.Port;
                _multicastSSRC = e.SSRC;
                _multicastPrivacyMask = e.PrivacyMask;
                _multicastPrivacyMaskVersion = e.PrivacyMaskVersion;

                Connect(_cameraDevice);
            }
            else
            {
                Disconnect(false);
                _multicastEnabled = false;
                _multicastMode = ImageViewerEnums.MulticastMode.Disabled;
                Connect(); // Reconnect with unicast stream
            }
        }
        #endregion

        /// <summary>
        /// A header press begins a possible drag: the mouse is captured and the start point
        /// recorded in screen coordinates. MouseMove decides whether it became a drag, and MouseUp
        /// ends tracking.
        /// </summary>
        private void _imageViewer_onClickInHeader(object sender, EventArgs e)
        {
            // For moving the item undock it
            _imageViewer.CaptureMouse();
            _imageViewer.MouseMove += _imageViewer_MouseMove;
            _imageViewer.MouseUp += _imageViewer_MouseUp;
            _mousePoint = System.Windows.Application.Current.MainWindow.PointToScreen(Mouse.GetPosition(System.Windows.Application.Current.MainWindow));
        }

        private void _imageViewer_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ReleaseMouse();
        }

        /// <summary>
        /// A drag starts once the pointer is more than 10 pixels from the press point: moving from
        /// (100,100) to (106,108) is exactly 10 and does nothing, while (107,108) is about 10.6 and
        /// releases capture and raises DragStartedEvent.
        /// </summary>
        private void _imageViewer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mousePoint != null)
            {
                var currentMousePoint = System.Windows.Application.Current.MainWindow.PointToScreen(Mouse.GetPosition(System.Windows.Application.Current.MainWindow));
                var distance = Math.Sqrt(Math.Pow(((Point)_mousePoint).X - currentMousePoint.X, 2) + Math.Pow(((Point)_mousePoint).Y - currentMousePoint.Y, 2));
                if (distance > 10)
                {
                    ReleaseMouse();
                    FireDragStartedEvent(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Clears the start point and detaches the temporary handlers, so tracking never outlives
        /// one press; it is also reached when the viewer is already gone.
        /// </summary>
        private void ReleaseMouse()
        {
            _mousePoint = null;
            if (_imageViewer != null)
            {
                _imageViewer.ReleaseMouseCapture();
                _imageViewer.MouseMove -= _imageViewer_MouseMove;
                _imageViewer.MouseUp -= _imageViewer_MouseUp;
            }
        }

        private void ImageViewer_onRightClick(object sender, EventArgs e)
        {
            FireRightClickEvent(e);
        }

        /// <summary>
        /// The click event is handled when the mouse is pressed down.
        /// We cannot handle Click here, because this might conflict with other Click handlers. For instance if the this ImageviewerControl
        /// is used in a UserControl which might invoke a Click action when clicking out of the UserControl. This conflict might occur because
        /// ImageViewerControl#_imageViewerControlPanel is positioned in the background.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _imageViewerControlPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only left and right presses are handled here; middle presses reach
            // ImageViewer_onMiddleButtonClick through the viewer when enabled.
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 1)
                {
                    FireClickEvent(e);
                }
                else // handle all other clicks as double click (you can currently any amount of times click in a row.
                {
                    FireDoubleClickEvent(e);
                }
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                FireRightClickEvent(e);
            }
        }

        // Resets digital zoom, or zooms a PTZ camera to its absolute zoom start position
        private void ImageViewer_onMiddleButtonClick(object sender, MiddleButtonClickEventArgs e)
        {
            if (_cameraDevice == null)
                return;

            // Digital zoom and panoramic lenses reset inside the viewer with Home, except in
            // setup. A physical PTZ camera needs manual control rights, a relative zoom capability
            // and live mode, and then the absolute zoom action is invoked with 0.0.
            if (UseDigitalZoom || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                if (!IsSetup)
                {
                    ImageViewerDigitalZoomPtz(PtzMoveRelativeTypes.Home);
                }
            }
            else
            {
                bool manualControl = _cameraDevice.CameraAccess.PtzSecurity.ManualControl;
                if (!manualControl)
                {
                    return;
                }

                Capability zoom = _cameraDevice.PtzSettings.GetCapability("zoom");
                if (zoom == null || !zoom.Relative)
                {
                    return;
                }

                if (!IsLive)
                {
                    return;
                }

                IAction abstractAction = ActionsManager.GetAction(typeof(PtzZoomAbsoluteAction));
                if (abstractAction != null)
                {
                    PtzZoomAbsoluteAction action = (PtzZoomAbsoluteAction)abstractAction;
                    ActionsManager.Invoke(action.FullName, _cameraDevice.DeviceId, 0.0);
                }
            }
        }

        /// <summary>
        /// A ConnectionGranted of 0 clears the browse registration id. Otherwise the device is
        /// recorded for browse registration, Ipix or panoramic lens positions are restored, and the
        /// current mode is started; this completes the Connect(Camera) calls made by
        /// HandleWorkspaceMode. The response is re-raised in both cases.
        /// </summary>
        private void ImageViewer_onConnectResponseReceived(object sender, ConnectResponseReceivedEventArgs e)
        {
            if (e.ConnectionGranted == 0)
            {
                _deviceIdForBrowseController = Guid.Empty;
                UpdateRegistrationInBrowseController();
                return;
            }
            else
            {
                if (_cameraDevice != null)
                {
                    _deviceIdForBrowseController = _cameraDevice.DeviceId;
                    UpdateRegistrationInBrowseController(); // This call has no effect if _deviceIdForBrowseController == Guid.Empty || !ShouldRegisterInBrowseController() || !IsPlayBack() .. hence the spot behaviour.

                    if (_cameraDevice.IpixSettings.IpixEnabled)
                    {
                        SetIpixViewpointHomePositions();
                    }
                    else if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                    {
                        // The temporary position saved by Disconnect wins over the saved view item
                        // position, so a reconnect resumes where the lens was left.
                        string panoramicLensPostition = _viewItem.GetTemporaryProperty("PanoramicLensPositionTemporary") as string;
                        if (string.IsNullOrWhiteSpace(panoramicLensPostition))
                        {
                            panoramicLensPostition = _viewItem.GetProperty("PanoramicLensPosition");
                        }
                        if (!string.IsNullOrWhiteSpace(panoramicLensPostition))
                        {
                            _imageViewer.PanoramicLensSetAbsolutePosition(panoramicLensPostition);
                        }
                    }
                }
                if (IsSetup)
                {
                    StartSetup();
                }
                else if (IsLive)
                {
                    StartLive();
                }
                else if (IsPlayback)
                {
                    StartBrowse();
                }

                UpdateStates();
                RefreshImageViewerTimeZone();
            }
            FireImageViewerConnectResponseReceivedEvent(e);
        }

        /// <summary>
        /// Acts only while stepping through recordings on a selected control: the reported image
        /// time is stored and, if playback is stopped and it differs from the browse time, written
        /// back as browse time. In any other state the viewer's image-received events are switched
        /// off until the next navigation call turns them on.
        /// </summary>
        private void ImageViewer_onImageReceived(object sender, ImageReceivedEventArgs e)
        {
            if (IsSelectedOrInAsyncBrowse)
            {
                if (IsPlayback)
                {
                    DateTime date = TimeConverter.FromString(e.ImageMilliseconds);
                    _onImageReceivedTime = date;
                    _onImageReceivedActive = true;

                    // Every time OnImageReceived is called, we shall not acces the Viewemodel to change the Timestamp if the Image timestamp is the same
                    // as the Browse Timestamp.
                    if ((date != _browseController.BrowseTime /* For some disconnections the condition will never be false, BrowseController.BrowseTime avoid with timer event */) && (_browseController.PlaybackMode == PlaybackModeType.Stop /* to avoid interference with playing two cameras simultaneously */))
                    {
                        _browseController.SetBrowseTime(date, false, true);
                    }
                }
                else // Otherwise disabled onImageRecievedEvent  // If image change also part of spotplayback run, this code will prevent spot playback events to be callback
                {
                    _onImageReceivedActive = false;
                    _imageViewer.SetOnImageReceivedEventStatus(0);
                }
            }
            else
            {
                _onImageReceivedActive = false;
                _imageViewer.SetOnImageReceivedEventStatus(0);
            }
        }

        /// <summary>
        /// Forwards the previous, current and next image times to the browse controller when
        /// registration is enabled and the control is visible. It then refreshes either the export
        /// privacy mask or the smart search grid status, and re-raises the event.
        /// </summary>
        private void ImageViewer_onRecordedImageDisplayed(object sender, RecordedImageDisplayedEventArgs e)
        {
            if (_cameraDevice == null)
            {
                return;
            }

            if (_registrationInBrowseControllerEnabled && !_hidden)
            {
                DateTime previousTime = TimeConverter.FromString(e.PreviousImageMilliseconds);
                DateTime currentTime = TimeConverter.FromString(e.CurrentImageMilliseconds);
                DateTime nextTime = TimeConverter.FromString(e.NextImageMilliseconds);
                _browseController.SetBrowseImageTime(_cameraDevice.DeviceId, previousTime, currentTime, nextTime);
            }

            if (_viewItem.GetTemporaryProperty("ExportPrivacyMask") is ExportPrivacyMask) // Export only use this temp property.
            {
                UpdateTempPrivacyMask();
            }
            else
            {
                ImageViewerSetShowGridStatus();
            }

            FireImageViewerRecordedImageDisplayedEvent(e);
        }

        /// <summary>
        /// With embedded handling, panoramic lenses and digital zoom move the image inside the
        /// viewer, and digital zoom also publishes the new rectangle. Otherwise the camera itself
        /// is asked to center, with Zoom divided by 1000, so 2000 is sent as 2.0.
        /// </summary>
        private void ImageViewer_onMouseControlledPtzCenter(object sender, MouseControlledPtzCenterEventArgs e)
        {
            if (!EnableMousePtzEmbeddedHandler)
            {
                if (MouseCenterEvent != null)
                {
                    MouseCenterEvent(this, e);
                }
            }
            else
            {
                if (_cameraDevice != null && _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    ImageViewerPtzCenter(e.RefWidth, e.RefHeight, e.CenterX, e.CenterY, e.Zoom);
                }
                else if (UseDigitalZoom)
                {
                    ImageViewerPtzCenter(e.RefWidth, e.RefHeight, e.CenterX, e.CenterY, e.Zoom);
                    _workroom.DigitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
                }
                else
                {
                    _controllerManager.ServerCommandController.AsyncPtzCenter(_viewItem.CameraId, e.RefWidth, e.RefHeight, e.CenterX, e.CenterY, e.Zoom / 1000.0, null, true);
                }
            }
        }

        /// <summary>
        /// Embedded handling routes the rectangle to the lens, the digital zoom or the camera;
        /// otherwise it is re-raised unchanged.
        /// </summary>
        private void ImageViewer_onMouseControlledPtzRectangle(object sender, MouseControlledPtzRectangleEventArgs e)
        {
            if (!EnableMousePtzEmbeddedHandler)
            {
                if (MouseRectangleEvent != null)
                {
                    MouseRectangleEvent(this, e);
                }
            }
            else
            {
                HandleMouseControlledPtzRectangle(e.RefWidth, e.RefHeight, e.Left, e.Top, e.Right, e.Bottom);
            }
        }

        /// <summary>
        /// The move is acted on first and then re-raised for subscribers.
        /// </summary>
        private void _imageViewer_onVirtualJoystickMove(object sender, VirtualJoystickMoveEventArgs e)
        {
            OnVirtualJoystickMove(e.XCoordinate, e.YCoordinate, e.Running);
            FireImageViewerVirtualJoystickMoveEvent(e);
        }

        private void _imageViewer_onPanoramicLensMove(object sender, EventArgs e)
        {
            ImageViewerPanoramicLensMoveEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Maps joystick coordinates, expected in 0 to 1, onto 0 to VirtualJoystickAxisRange and
        /// bends each axis quadratically around the center. With the default range 10000 and center
        /// 5000: 0.75 gives 7500, which becomes 5000 + 2500²/5000 = 6250; 1.0 stays 10000; and 0.25
        /// gives 2500, which becomes 3750.
        /// </summary>
        protected virtual void OnVirtualJoystickMove(double coordinateX, double coordinateY, short running)
        {
            bool panSpeedOnly = false;
            bool tiltSpeedOnly = false;

            int range = VirtualJoystickAxisRange; // hard-coded, expecting to be configurabple in the future.
            int tiltRange = range;
            int center = range / 2; // use the exact center, not the actual/observed center, because observed scrollbar positions are considered to be rounded positions
            int centerTilt = range / 2;

            int joystickXPos = center;
            int joystickYPos = centerTilt;
            IAction abstractAction = ActionsManager.GetAction(typeof(PtzPanTiltAction));
            if (abstractAction != null)
            {
                if (running == 1)
                {
                    joystickXPos = (int)(coordinateX * VirtualJoystickAxisRange); /* direct linear mapping */
                    joystickYPos = (int)(coordinateY * VirtualJoystickAxisRange);

                    // Use quadratic factor to the axis map. This is need to have a precise quadratic behaviour of the virtual joystick regardless of focus picture size

                    if (joystickXPos > center)
                    {
                        // Math.Pow's result is cast to int before the integer division, so
                        // fractions are dropped: a raw offset of 100 gives 10000/5000 = 2.
                        joystickXPos = center + (int)Math.Pow(joystickXPos - center, 2) / center;
                    }
                    else
                    {
                        joystickXPos = center - (int)Math.Pow(joystickXPos - center, 2) / center;
                    }

                    if (joystickYPos > centerTilt)
                    {
                        joystickYPos = centerTilt + (int)Math.Pow(joystickYPos - centerTilt, 2) / centerTilt;
                    }
                    else
                    {
                        joystickYPos = centerTilt - (int)Math.Pow(joystickYPos - centerTilt, 2) / centerTilt;
                    }
                }

                // When running is not 1, both axes stay at the exact center, 5000 of 10000, and
                // that is what is sent. The camera id comes from the view item.
                ActionsManager.Invoke(abstractAction, joystickXPos, range, panSpeedOnly, joystickYPos, tiltRange, tiltSpeedOnly, _viewItem.CameraId, true);
            }
        }

        /// <summary>
        /// Embedded handling uses only the scroll value. Otherwise a WinForms event is raised with
        /// no button, zero clicks, the cursor position truncated to int and the scroll value as
        /// delta.
        /// </summary>
        private void ImageViewer_onScrollWheel(object sender, ScrollWheelEventArgs e)
        {
            if (!EnableMousePtzEmbeddedHandler)
            {
                FireMouseWheelEvent(new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, (int)e.CursorPosX, (int)e.CursorPosY, (int)e.ScrollValue));
            }
            else
            {
                HandleMouseWheel(e.ScrollValue);
            }
        }

        /// <summary>
        /// A grid edit is stored as this view item's smart search grid and, when an export privacy
        /// mask is active, also written into that mask.
        /// </summary>
        private void ImageViewer_onGridMaskChanged(object sender, EventArgs e)
        {
            SetCurrentGridOnSmartSearchController();
            SetCurrentGridOnTemporaryExportPrivacyMask();
        }

        private void ImageViewer_onLiveInformationStatePackageChanged(object sender, LiveInformationStatePackageChangedEventArgs e)
        {
            FireLiveInformationStatePackageChangedEvent(e);
        }

        /// <summary>
        /// Only the selected control follows the digital zoom controller's relative moves, and only
        /// for Ipix, panoramic lenses or digital zoom, which move inside the viewer.
        /// </summary>
        private void DigitalZoomController_DigitalZoomPtzEvent(object sender, DigitalZoomPtzEventArgs e)
        {
            if (_cameraDevice == null)
            {
                return;
            }

            if (_selected)
            {
                if (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled || UseDigitalZoom)
                {
                    ImageViewerDigitalZoomPtz(e.PtzMoveRelativeType);
                }
            }
        }

        /// <summary>
        /// Brings the viewer to the controller's stored rectangle for this view item. A missing or
        /// zoomed-out stored rectangle resets the viewer to the full 100 by 100 frame, unless the
        /// viewer is already zoomed out; otherwise a different reference size or rectangle is
        /// applied.
        /// </summary>
        private void DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent(object sender, CurrentDigitalZoomRectangleChangedEventArgs e)
        {
            if (e.CameraViewItem == _viewItem)
            {
                if (UseDigitalZoom)
                {
                    DigitalZoomRectangle newDigitalZoomRectangle = ImageViewerGetDigitalZoomRectangle();
                    DigitalZoomRectangle currentDigitalZoomRectangle = DigitalZoomController.GetCurrentDigitalZoomRectangle(_viewItem);

                    if ((currentDigitalZoomRectangle == null) || currentDigitalZoomRectangle.ZoomedAllOut)
                    {
                        if (!newDigitalZoomRectangle.ZoomedAllOut)
                        {
                            ImageViewerPtzRectangleAbsolute(100, 100, 0, 0, 100, 100);
                        }
                    }
                    else if ((newDigitalZoomRectangle.RefSize != currentDigitalZoomRectangle.RefSize) || (newDigitalZoomRectangle.ZoomRectangle != currentDigitalZoomRectangle.ZoomRectangle))
                    {
                        ImageViewerPtzRectangleAbsolute(currentDigitalZoomRectangle.RefSize.Width, currentDigitalZoomRectangle.RefSize.Height, currentDigitalZoomRectangle.ZoomRectangle.Left, currentDigitalZoomRectangle.ZoomRectangle.Top, currentDigitalZoomRectangle.ZoomRectangle.Right, currentDigitalZoomRectangle.ZoomRectangle.Bottom);
                    }
                }
            }
        }

        /// <summary>
        /// For cameras without manual PTZ control or without PTZ, the global digital zoom setting
        /// is copied into the content holder's own setting. State is refreshed in every case.
        /// </summary>
        private void DigitalZoomController_GlobalDigitalZoomEnabledChangedEvent(object sender, EventArgs e)
        {
            if (_cameraDevice == null)
            {
                return;
            }

            if (!_cameraDevice.CameraAccess.PtzSecurity.ManualControl || !_cameraDevice.PtzSettings.PtzEnabled)
            {
                if (_viewItem != null && _enableDigitalZoom)
                {
                    IIndividualDigitalZoomContentHolder individualDigitalZoomContentHolder = _viewItem.GetMainWindowContentHolder() as IIndividualDigitalZoomContentHolder;
                    if (individualDigitalZoomContentHolder != null)
                    {
                        individualDigitalZoomContentHolder.UseDigitalZoom = _controllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabled;
                    }
                }
            }

            UpdateStates();
        }

        /// <summary>
        /// Recording changes and edge job updates both invalidate the viewer's browse cache for the
        /// reported time span of the reported device.
        /// </summary>
        private void ServiceChannelController_RecordingsChanged(object sender, MessageRecordingsChangedEventArgs e)
        {
            ImageViewerResetBrowseCacheIdNeeded(e.Data.Id, e.Data.StartTime, e.Data.EndTime);
        }

        private void ServiceChannelController_EdgeJobUpdated(object sender, MessageEdgeJobUpdatedEventArgs e)
        {
            ImageViewerResetBrowseCacheIdNeeded(e.Data.Id, e.Data.StartTime, e.Data.EndTime);
        }

        #region ImageSize/PaintSize changed

        /// <summary>
        /// Guards the image size, paint size and scale, which the viewer's size event writes and
        /// ProcessBoundingBoxes reads.
        /// </summary>
        private object _paintSizeLockObject = new object();

        /// <summary>
        /// Starts at 1000 by 1000, so BoundingBoxesUpdated is not blocked before the first size
        /// event; a reported zero width or height then blocks it.
        /// </summary>
        private Size _imageSize = new Size(1000, 1000);

        // ReSharper disable once ConvertToAutoProperty
        public Size ImageSize
        {
            get { return _imageSize; }
        }

        /// <summary>
        /// Starts at 0 by 0, and ProcessBoundingBoxes draws nothing until both sides are positive.
        /// </summary>
        private Size _paintSize;

        // ReSharper disable once ConvertToAutoProperty
        public Size PaintSize
        {
            get { return _paintSize; }
        }

        /// <summary>
        /// Layout size of the outer panel in device-independent units; 0 before the panel has been
        /// arranged.
        /// </summary>
        public double CurrentWidth
        {
            get { return WpfPanel.ActualWidth; }
        }

        public double CurrentHeight
        {
            get { return WpfPanel.ActualHeight; }
        }

        private Point _imagePaintScale = new Point(1.0, 1.0);


        public event EventHandler OnImageOrPaintSizeChanged;

        /// <summary>
        /// Stores both sizes under the lock. The scale is paint over image per axis: 960 by 540
        /// painted from 1920 by 1080 gives (0.5, 0.5), and the float division gives an infinite
        /// scale for a zero image side. Bounding boxes are then refreshed for the new size, and
        /// listeners are told.
        /// </summary>
        private void _imageViewer_onImageOrPaintSizeChanged(object sender, ImageOrPaintSizeChangedEventArgs e)
        {
            lock (_paintSizeLockObject)
            {
                _imageSize = new Size(e.ImageWidth, e.ImageHeight);
                _paintSize = new Size(e.PaintWidth, e.PaintHeight);
                _imagePaintScale = new Point((float)e.PaintWidth / e.ImageWidth, (float)e.PaintHeight / e.ImageHeight);
            }

            _boundingBoxProviderContainer.Refresh();

            if (OnImageOrPaintSizeChanged != null)
                OnImageOrPaintSizeChanged(this, new EventArgs());
        }

        #endregion

        #region Drag-n-Drop

        private void _imageViewer_Drop(object sender, DropEventArgs e)
        {
            FireImageViewerDropEvent(e);
        }

        #endregion Drag-n-Drop

        /// <summary>
        /// Enter and leave both pass the allowed flag; the real state comes from
        /// WpfPanel.IsMouseOver inside UpdateMouseOverState.
        /// </summary>
        private void _textLabel_MouseLeave(object sender, System.EventArgs e)
        {
            UpdateMouseOverState(true);
        }

        private void _textLabel_MouseEnter(object sender, System.EventArgs e)
        {
            UpdateMouseOverState(true);
        }

        /// <summary>
        /// Temporary view item properties arrive named with a "Temporary." prefix, so
        /// "Temporary.ExportPrivacyMask" triggers a state refresh. Layer visibility changes
        /// re-evaluate the bounding box devices.
        /// </summary>
        private void _viewItem_PropertyChangedEvent(object sender, System.EventArgs e)
        {
            PropertyChangedEventArgs propertyChangedEventArgs = e as PropertyChangedEventArgs;
            if (propertyChangedEventArgs != null)
            {
                if (propertyChangedEventArgs.PropertyName.Equals(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", "Temporary", "ExportPrivacyMask")))
                {
                    ImageViewerUpdateState();
                }
                else if (propertyChangedEventArgs.PropertyName.Equals("ShowBoundingBoxLayers") || propertyChangedEventArgs.PropertyName.Equals("DisabledMetadataDeviceIds"))
                {
                    BoundingBoxProviderState();
                }
            }
        }

        /// <summary>
        /// The panel the host places in its layout; the viewer, label and overlays all live inside
        /// it.
        /// </summary>
        public Panel WpfPanel
        {
            get { return _mainPanel; }
        }

        /// <summary>
        /// <see cref="IImageViewerControl.ShowImageViewer"/>
        /// </summary>
        public bool ShowImageViewer
        {
            get
            {
                return _showImageViewer;
            }
            set
            {
                // Both the viewer control and its panel are collapsed rather than hidden so their
                // borders and margins leave the layout; the viewer is also told it is hidden.
                if (_showImageViewer != value)
                {
                    _showImageViewer = value;
                    if (_actualImageViewerControlPanel.Children.Count > 0) // Set to collapse instead of hidden, because we want to remove the innerborder margin
                    {
                        _actualImageViewerControlPanel.Children[0].Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    }
                    _actualImageViewerControlPanel.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed; // set to collapse instead of hidden, because we want to remove the outerborder margin
                    UpdateImageViewerIsHiddenStatus();
                }
            }
        }
        private bool _showImageViewer = true;

        public event EventHandler MouseOverChangedEvent;
        protected virtual void FireMouseOverChangedEvent(EventArgs e)
        {
            if (MouseOverChangedEvent != null)
                MouseOverChangedEvent(this, e);
        }

        /// <summary>
        /// Only a change raises MouseOverChangedEvent; UpdateMouseOverState is the usual caller.
        /// </summary>
        public bool MouseOver
        {
            get { return _mouseOver; }
            set
            {
                if (value != _mouseOver)
                {
                    _mouseOver = value;
                    FireMouseOverChangedEvent(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The label is created on the first non-blank text and kept afterwards, so a later blank
        /// value just empties it. It is centered, wraps, and sits behind the other children of the
        /// outer panel.
        /// </summary>
        public string InfoText
        {
            get
            {
                if (_textLabel != null)
                {
                    return _textLabel.Text;
                }
                return string.Empty;
            }
            set
            {
                if (_textLabel == null && !string.IsNullOrWhiteSpace(value))
                {
                    _textLabel = new TextBlock();
                    _textLabel.HorizontalAlignment = HorizontalAlignment.Center;
                    _textLabel.VerticalAlignment = VerticalAlignment.Center;
                    _textLabel.FontFamily = new FontFamily("Arial");
                    _textLabel.FontSize = 12.0;
                    _textLabel.TextAlignment = TextAlignment.Center;
                    _textLabel.MouseEnter += _textLabel_MouseEnter;
                    _textLabel.MouseLeave += _textLabel_MouseLeave;            

                    _textLabel.TextWrapping = TextWrapping.Wrap;

                    _imageViewerControlPanel.Children.Add(_textLabel);
                    SendToBackOfPanel(_textLabel);
                }
                if (_textLabel != null)
                {

                    _textLabel.Text = value;
                }
            }
        }

        /// <summary>
        /// A collapsed control is not selectable.
        /// </summary>
        public bool Selectable
        {
            get { return IsSelectable(); }
        }

        /// <summary>
        /// Setting always refreshes viewer state, even when the value is unchanged.
        /// </summary>
        public virtual bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                ImageViewerUpdateState();
            }
        }

        /// <summary>
        /// Both modes read the workroom's workspace mode, and the setup state overrides either of
        /// them.
        /// </summary>
        protected virtual bool IsLive
        {
            get
            {
                return !IsSetup && _workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Live;
            }
        }

        protected virtual bool IsPlayback
        {
            get
            {
                return !IsSetup && _workroom.WorkSpaceItem.WorkSpaceMode == WorkSpaceMode.Playback;
            }
        }

        /// <summary>
        /// Setup comes from the workspace controller's state, separately from the live or playback
        /// mode.
        /// </summary>
        protected bool IsSetup
        {
            get
            {
                return _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;
            }
        }

        /// <summary>
        /// Always refreshes viewer state; the value also affects buffering, because a maximized
        /// control counts as the only camera in view.
        /// </summary>
        public bool Maximized
        {
            get { return _maximized; }
            set
            {
                _maximized = value;
                ImageViewerUpdateState();
            }
        }

        /// <summary>
        /// Only a change acts. In live, hiding stops the stream and showing reconnects when live
        /// access exists; in playback, showing jumps to the current browse time. Browse
        /// registration is re-evaluated, and playback speed becomes 0 while hidden.
        /// </summary>
        public bool Hidden
        {
            get { return _hidden; }
            set
            {
                if (_hidden != value)
                {
                    _hidden = value;

                    UpdateRegistrationInBrowseController();

                    if (IsLive)
                    {
                        if (_hidden)
                        {
                            ImageViewerLiveStop();
                        }
                        else if (_cameraDevice != null && _cameraDevice.CameraAccess.Live)
                        {
                            Connect();
                        }
                    }
                    else if (IsPlayback)
                    {
                        if (!_hidden)
                        {
                            ImageViewerGoto(_browseController.BrowseTime);
                        }
                    }

                    UpdateImageViewerPlaybackValues();
                    UpdateImageViewerIsHiddenStatus();
                }
            }
        }

        /// <summary>
        /// Marks the viewer hidden without stopping live streaming or changing browse registration.
        /// </summary>
        public bool HiddenNoDisconnect
        {
            get { return _hiddenNoDisconnect; }
            set
            {
                if (_hiddenNoDisconnect != value)
                {
                    _hiddenNoDisconnect = value;
                    UpdateImageViewerIsHiddenStatus();
                }
            }
        }

        /// <summary>
        /// The viewer counts as hidden when any of the three conditions holds.
        /// </summary>
        private void UpdateImageViewerIsHiddenStatus()
        {
            if (_imageViewer != null)
            {
                _imageViewer.IsHidden = !ShowImageViewer || Hidden || HiddenNoDisconnect;
            }
        }

        public bool Focused
        {
            get { return _mainPanel.IsFocused; }
        }

        /// <summary>
        /// Precedence: a visible export privacy mask turns it off; ForceDigitalZoom overrides next;
        /// then, when the owner allowed digital zoom and a view item exists, the content holder
        /// decides, either with its own setting or by deferring to the global one. Everything else
        /// is false.
        /// </summary>
        public bool UseDigitalZoom
        {
            get
            {
                if (_exportPrivacyMaskVisible)
                {
                    return false;
                }
                if (ForceDigitalZoom == ImageViewerEnums.ForceDigitalZoomType.ForceEnabled)
                {
                    return true;
                }
                else if (ForceDigitalZoom == ImageViewerEnums.ForceDigitalZoomType.ForceDisabled)
                {
                    return false;
                }
                else if (_viewItem != null && _enableDigitalZoom)
                {
                    IIndividualDigitalZoomContentHolder individualDigitalZoomContentHolder = _viewItem.GetContentHolder(_workroom) as IIndividualDigitalZoomContentHolder;
                    if (individualDigitalZoomContentHolder != null)
                    {
                        if (individualDigitalZoomContentHolder.UseGlobalDigitalZoomSetting)
                        {
                            return _controllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabled;
                        }
                        return individualDigitalZoomContentHolder.UseDigitalZoom;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Setting does not connect. It recomputes multicast eligibility and the metadata device
        /// list; callers then go through Create, Initialize and Connect.
        /// </summary>
        public virtual Camera CameraDevice
        {
            get
            {
                return _cameraDevice;
            }
            set
            {
                _cameraDevice = value;
                UpdateMulticastEnabled();
                if (_boundingBoxProviderContainer != null)
                {
                    _boundingBoxProviderContainer.SetDevice(RelatedMetadataDevices);
                }
            }
        }

        /// <summary>
        /// Moves the property changed subscription from the old item to the new one; null is
        /// accepted and leaves no subscription.
        /// </summary>
        public CameraViewItem ViewItem
        {
            get
            {
                return _viewItem;
            }
            set
            {
                if (_viewItem != null)
                {
                    _viewItem.PropertyChangedEvent -= _viewItem_PropertyChangedEvent;
                }
                _viewItem = value;
                if (_viewItem != null)
                {
                    _viewItem.PropertyChangedEvent += _viewItem_PropertyChangedEvent;
                }
            }
        }

        /// <summary>
        /// Only a change refreshes state, so reassigning the same value costs nothing.
        /// </summary>
        public ImageViewerEnums.ForceDigitalZoomType ForceDigitalZoom
        {
            get
            {
                return _forceDigitalZoom;
            }

            set
            {
                if (_forceDigitalZoom != value)
                {
                    _forceDigitalZoom = value;
                    UpdateStates();
                }
            }
        }

        /// <summary>
        /// Read by HandleWorkspaceMode and the browse handlers; changing either does not reconnect
        /// by itself.
        /// </summary>
        public bool EnableBrowseMode
        {
            get { return _enableBrowseMode; }
            set { _enableBrowseMode = value; }
        }

        public bool EnableSetupMode
        {
            get { return _enableSetupMode; }
            set { _enableSetupMode = value; }
        }

        /// <summary>
        /// Write-only, like several flags below; they take effect at the next listener registration
        /// and event status update.
        /// </summary>
        public bool ReceiveLiveInformationStatePackages
        {
            set { _enableLiveInformationStatePackage = value; }
        }

        public bool SuppressUpdateOnMotionOnly
        {
            get
            {
                return _suppressUpdateOnMotionOnly;
            }
            set
            {
                _suppressUpdateOnMotionOnly = value;
            }
        }

        public bool EnableRecordedImageDisplayedEvent
        {
            set { _enableRecordedImageDisplayedEvent = value; }
        }

        public bool EnableSmartSearch
        {
            set { _enableSmartSearch = value; }
        }

        public bool EnableMouseControlledPtz
        {
            get { return _enableMouseControlledPtz;  }
            set { _enableMouseControlledPtz = value; }
        }

        public bool EnableScrollWheel
        {
            set { _enableScrollWheel = value; }
        }

        public bool EnableMiddleButtonClick
        {
            set { _enableMiddleButtonClick = value; }
        }

        /// <summary>
        /// False both without a viewer and while the viewer reports no connection.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (_imageViewer == null)
                {
                    return false;
                }
                return _imageViewer.Connected;
            }
        }

        /// <summary>
        /// Needs a viewer; the viewer's numeric timestamp is converted with
        /// TimeConverter.FromDouble.
        /// </summary>
        public System.DateTime CurrentImageTime
        {
            get
            {
                return TimeConverter.FromDouble(_imageViewer.GetCurrentImageTimestamp());
            }
        }

        public bool CurrentUpdateOnMotionValue
        {
            get
            {
                return _currentUpdateOnMotionValue;
            }
        }

        /// <summary>
        /// Subclasses may widen this; ImageViewer_onImageReceived writes image times back only
        /// while it is true.
        /// </summary>
        protected virtual bool IsSelectedOrInAsyncBrowse
        {
            get
            {
                return _selected;
            }
        }

        /// <summary>
        /// When true, Disconnect stores the panoramic lens position as a temporary view item
        /// property, which the next connect response restores.
        /// </summary>
        public bool PersistPanoramicLensPtzOnDisconnect
        {
            get
            {
                return _persistPanoramicLensPtzOnDisconnect;
            }
            set
            {
                _persistPanoramicLensPtzOnDisconnect = value;
            }
        }
        private bool _persistPanoramicLensPtzOnDisconnect = true;

        #region Image viewer lifecycle

        /// <summary>
        /// Builds the viewer once (until Close sets it to null), then always puts its WPF control
        /// back as the only child of the inner panel. The control ends up collapsed while no camera
        /// is assigned.
        /// </summary>
        public virtual void Create(ImageViewerType imageViewerType)
        {
            if (_imageViewer == null)
            {
                _imageViewer = new ImageViewerDirectX(_workroom, imageViewerType);
                // The id combines the viewer type with the static counter, which increases across
                // all instances.
                _imageViewer.SetValue(AutomationProperties.AutomationIdProperty, string.Format("_imageViewer_{0}_{1}", imageViewerType, _imageViewerAutomationCounter++));
                _imageViewer.Visibility = Visibility.Visible;
                _imageViewer.IsHidden = Hidden;
                // A new viewer gets the existing top-most overlay container, so overlay controls
                // added earlier appear on it.
                EnsureTopMostOverlayAttached();
            }

            _actualImageViewerControlPanel.Children.Clear();
            _actualImageViewerControlPanel.Children.Add(_imageViewer.GetWpfControl());
            // Set true first and then corrected; because the setter ignores unchanged values, only
            // real changes reach the viewer.
            ShowImageViewer = true;
            if (_cameraDevice == null)
            {
                ShowImageViewer = false;
            }
            else
            {
                ShowImageViewer = true;
            }
            UpdateImageViewerControlsMargin();
        }

        /// <summary>
        /// Requires Create first, because the viewer is used without a check. Sets the camera id
        /// (empty without a camera), initializes the viewer, pushes header colours and the title
        /// bar setting, enables event statuses, pushes state and the smart search grid, and then
        /// resubscribes the viewer events. Unsubscribing before subscribing keeps repeated calls
        /// from attaching handlers twice.
        /// </summary>
        public void Initialize()
        {
            _imageViewer.CameraId = _cameraDevice != null ? _cameraDevice.DeviceId : Guid.Empty;
            _imageViewer.Initialize();
            SetHeaderShadeColors();
            _imageViewer.SetShowImageHeaderStatus(1, 1, 0, 0);
            ImageViewerUpdateSuppressTitleBar();
            SetImageViewerEvents();
            UpdateStates();
            ImageViewerUpdateSmartSearchGrid();
            UnregisterImageViewerEventListeners();
            RegisterImageViewerEventListeners();
        }

        /// <summary>
        /// The always-needed events are subscribed unconditionally; the rest follow the feature
        /// flags, matching the statuses SetImageViewerEvents enables.
        /// </summary>
        public virtual void RegisterImageViewerEventListeners()
        {
            if (_imageViewer == null)
            {
                return;
            }

            _imageViewer.onRightClick += ImageViewer_onRightClick;
            _imageViewer.OnConnectResponseReceived += ImageViewer_onConnectResponseReceived;
            _imageViewer.OnImageReceived += ImageViewer_onImageReceived;
            _imageViewer.VideoImageDisplayed += _imageViewer_onVideoImageDisplayed;
            _imageViewer.onClickInHeader += _imageViewer_onClickInHeader;
            _imageViewer.OnImageOrPaintSizeChanged += _imageViewer_onImageOrPaintSizeChanged;
            _imageViewer.ImageViewerDrop += _imageViewer_Drop;

            if (_enableRecordedImageDisplayedEvent)
            {
                _imageViewer.OnRecordedImageDisplayed += ImageViewer_onRecordedImageDisplayed;
            }
            if (_enableLiveInformationStatePackage)
            {
                _imageViewer.OnLiveInformationStatePackageChanged += ImageViewer_onLiveInformationStatePackageChanged;
            }
            if (_enableMiddleButtonClick)
            {
                _imageViewer.OnMiddleButtonClick += ImageViewer_onMiddleButtonClick;
            }
            if (_enableMouseControlledPtz)
            {
                _imageViewer.OnMouseControlledPtzCenter += ImageViewer_onMouseControlledPtzCenter;
                _imageViewer.OnMouseControlledPtzRectangle += ImageViewer_onMouseControlledPtzRectangle;
                _imageViewer.OnVirtualJoystickMove += _imageViewer_onVirtualJoystickMove;
                _imageViewer.OnPanoramicLensMove += _imageViewer_onPanoramicLensMove;
            }
            if (_enableScrollWheel)
            {
                _imageViewer.OnScrollWheel += ImageViewer_onScrollWheel;
            }
            if (_enableSmartSearch)
            {
                _imageViewer.onGridMaskChanged += ImageViewer_onGridMaskChanged;
            }
        }

        /// <summary>
        /// Live frames advance the time used by the bounding box live provider; every frame, live
        /// or not, is re-raised as VideoImageEvent.
        /// </summary>
        private void _imageViewer_onVideoImageDisplayed(object sender, VideoImageEventArgs e)
        {
            if (e.ImageInfo != ImageInfo.Empty)
            {
                if (e.ImageInfo.IsLive)
                {
                    _boundingBoxLiveTimeChangedProvider.LiveTime = e.ImageInfo.ImageTime;
                }
            }

            VideoImageEvent(this, e);
        }

        /// <summary>
        /// Mirrors the registration, reading the same flags again, so the flags must keep their
        /// values between the two calls for every handler to be removed.
        /// </summary>
        public virtual void UnregisterImageViewerEventListeners()
        {
            if (_imageViewer == null)
            {
                return;
            }

            _imageViewer.onRightClick -= ImageViewer_onRightClick;
            _imageViewer.OnConnectResponseReceived -= ImageViewer_onConnectResponseReceived;
            _imageViewer.OnImageReceived -= ImageViewer_onImageReceived;
            _imageViewer.VideoImageDisplayed -= _imageViewer_onVideoImageDisplayed;
            _imageViewer.onClickInHeader -= _imageViewer_onClickInHeader;
            _imageViewer.OnImageOrPaintSizeChanged -= _imageViewer_onImageOrPaintSizeChanged;
            _imageViewer.ImageViewerDrop -= _imageViewer_Drop;

            if (_enableRecordedImageDisplayedEvent)
            {
                _imageViewer.OnRecordedImageDisplayed -= ImageViewer_onRecordedImageDisplayed;
            }
            if (_enableLiveInformationStatePackage)
            {
                _imageViewer.OnLiveInformationStatePackageChanged -= ImageViewer_onLiveInformationStatePackageChanged;
            }
            if (_enableMiddleButtonClick)
            {
                _imageViewer.OnMiddleButtonClick -= ImageViewer_onMiddleButtonClick;
            }
            if (_enableMouseControlledPtz)
            {
                _imageViewer.OnMouseControlledPtzCenter -= ImageViewer_onMouseControlledPtzCenter;
                _imageViewer.OnMouseControlledPtzRectangle -= ImageViewer_onMouseControlledPtzRectangle;
                _imageViewer.OnVirtualJoystickMove -= _imageViewer_onVirtualJoystickMove;
                _imageViewer.OnPanoramicLensMove -= _imageViewer_onPanoramicLensMove;
            }
            if (_enableScrollWheel)
            {
                _imageViewer.OnScrollWheel -= ImageViewer_onScrollWheel;
            }
            if (_enableSmartSearch)
            {
                _imageViewer.onGridMaskChanged -= ImageViewer_onGridMaskChanged;
            }
        }

        /// <summary>
        /// Unsubscribes, closes and drops the viewer, then empties the top-most overlay while
        /// keeping its container for the next viewer. The bounding box overlay ids belonged to the
        /// closed viewer, so they are forgotten. A later Create builds a new viewer.
        /// </summary>
        public virtual void Close()
        {
            UnregisterImageViewerEventListeners();
            if (_imageViewer != null)
            {
                _imageViewer.Close();
                _imageViewer = null;
            }
            if (_topMostOverlayContainer != null)
            {
                _topMostOverlayContainer.Children.Clear();
            }
            _topMostOverlayAttachedTo = null;
            _boundingBoxDeviceIdDictionary.Clear();
        }

        /// <summary>
        /// Re-enables viewer event statuses and lets HandleWorkspaceMode decide whether to connect
        /// or to start the current mode.
        /// </summary>
        public void Connect()
        {
            SetImageViewerEvents();
            HandleWorkspaceMode();
        }

        /// <summary>
        /// Saves the panoramic lens position first when asked, since the viewer is about to lose
        /// it. isClose true skips switching off event statuses. A started multicast stream is
        /// stopped through MulticastStop; anything else is a plain disconnect. The browse
        /// registration is then dropped.
        /// </summary>
        public void Disconnect(bool isClose)
        {
            if (_imageViewer == null)
            {
                return;
            }

            if (_cameraDevice != null && _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && PersistPanoramicLensPtzOnDisconnect)
            {
                string panoramicLensPosition = _imageViewer.PanoramicLensGetAbsolutePosition();
                _viewItem.SetTemporaryProperty("PanoramicLensPositionTemporary", panoramicLensPosition, true);
            }

            if (!isClose)
            {
                ResetImageViewerEvents();
            }

            if (_multicastMode == ImageViewerEnums.MulticastMode.Started)
            {
                MulticastStop();
            }
            else
            {
                _imageViewer.Disconnect();
            }

            _deviceIdForBrowseController = Guid.Empty;
            UpdateRegistrationInBrowseController();
        }

        /// <summary>
        /// Setting each status to 0 stops the viewer from raising that event, and also hides the
        /// image header and new-image signal; SetImageViewerEvents sets the statuses back.
        /// </summary>
        protected virtual void ResetImageViewerEvents()
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOnClickEventStatus(0);
                _imageViewer.SetOnDoubleClickEventStatus(0);
                _imageViewer.SetOnRightClickEventStatus(0);
                _imageViewer.SetOnConnectResponseReceivedEventStatus(0);
                _imageViewer.SetOnMouseControlledPtzEventStatus(0);
                _imageViewer.SetOnScrollWheelEventStatus(0);
                _imageViewer.SetOnMiddleButtonClickEventStatus(0);
                _imageViewer.SetOnRecordedImageDisplayedEventStatus(0);
                _imageViewer.SetOnGridMaskChangedEventStatus(0);
                _imageViewer.SetAllowMouseControlledGridMaskSelectionStatus(0);
                _imageViewer.SetShowImageHeaderStatus(0, 0, 0, 0);
                _imageViewer.SetShowNewImageSignalStatus(0);
                _imageViewer.SetOnClickInHeaderEventStatus(0);
                _imageViewer.SetOnMouseMoveEventStatus(0);
                _imageViewer.SetOnImageOrPaintSizeChangedEventStatus(0);
            }
        }

        /// <summary>
        /// Click, double click, right click, connect response, header click, mouse move and size
        /// change are always on; the rest follow the feature flags, passed as 1 or 0.
        /// </summary>
        protected virtual void SetImageViewerEvents()
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOnClickEventStatus(1);
                _imageViewer.SetOnDoubleClickEventStatus(1);
                _imageViewer.SetOnRightClickEventStatus(1);
                _imageViewer.SetOnConnectResponseReceivedEventStatus(1);
                _imageViewer.SetOnClickInHeaderEventStatus(1);
                _imageViewer.SetOnMouseMoveEventStatus(1);
                _imageViewer.SetOnRecordedImageDisplayedEventStatus((short)(_enableRecordedImageDisplayedEvent ? 1 : 0));
                _imageViewer.SetOnMouseControlledPtzEventStatus((short)(_enableMouseControlledPtz ? 1 : 0));
                _imageViewer.SetOnScrollWheelEventStatus((short)(_enableScrollWheel ? 1 : 0));
                _imageViewer.SetOnMiddleButtonClickEventStatus((short)(_enableMiddleButtonClick ? 1 : 0));
                _imageViewer.SetOnGridMaskChangedEventStatus((short)(_enableSmartSearch ? 1 : 0));
                _imageViewer.SetAllowMouseControlledGridMaskSelectionStatus((short)(_enableSmartSearch ? 1 : 0));
                _imageViewer.SetOnLiveInformationStatePackageChangedEventStatus((short)(_enableLiveInformationStatePackage ? 1 : 0));
                _imageViewer.SetOnImageOrPaintSizeChangedEventStatus(1);
            }
        }

        #endregion

        #region Public image viewer operations

        public void ImageViewerClearMotionOccurredSignal()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.ClearMotionOccurredSignal();
        }

        public void ImageViewerClearAllSignals()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.ClearAllSignals();
        }

        /// <summary>
        /// View item properties named with the index, such as "IpixViewPointPan_0", win when all
        /// three exist; they are parsed invariantly, so "1.5" is read and "1,5" is not. Otherwise
        /// the camera's home position is returned, and without a camera all three are 0.
        /// </summary>
        public void GetIpixViewPointHomePosition(int viewPointIndex, out double pan, out double tilt, out double zoom)
        {
            if (_cameraDevice == null)
            {
                pan = 0.0;
                tilt = 0.0;
                zoom = 0.0;
                return;
            }

            string panValue = _viewItem.GetProperty("IpixViewPointPan_" + Convert.ToString(viewPointIndex, CultureInfo.InvariantCulture));
            string tiltValue = _viewItem.GetProperty("IpixViewPointTilt_" + Convert.ToString(viewPointIndex, CultureInfo.InvariantCulture));
            string zoomValue = _viewItem.GetProperty("IpixViewPointZoom_" + Convert.ToString(viewPointIndex, CultureInfo.InvariantCulture));

            if (panValue != null && tiltValue != null && zoomValue != null)
            {
                pan = Convert.ToDouble(panValue, NumberFormatInfo.InvariantInfo);
                tilt = Convert.ToDouble(tiltValue, NumberFormatInfo.InvariantInfo);
                zoom = Convert.ToDouble(zoomValue, NumberFormatInfo.InvariantInfo);
                return;
            }

            pan = _cameraDevice.IpixSettings.Homeposition.Pan;
            tilt = _cameraDevice.IpixSettings.Homeposition.Tilt;
            zoom = _cameraDevice.IpixSettings.Homeposition.Zoom;
        }

        /// <summary>
        /// Re-applies overlay texts and the title bar for the current context.
        /// </summary>
        public void UpdateContext()
        {
            SetTitleBarSettings();
        }

        public void UpdateStates()
        {
            ImageViewerUpdateState();
        }

        /// <summary>
        /// Returns null without a viewer.
        /// </summary>
        public System.Drawing.Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomAreaOnly)
        {
            if (_imageViewer != null)
            {
                return _imageViewer.GetCurrentDisplayedImageAsBitmap(digitalZoomAreaOnly);
            }
            return null;
        }

        public void Focus()
        {
            _mainPanel.Focus();
        }

        /// <summary>
        /// Removing before adding means handlers are never subscribed twice.
        /// </summary>
        public void ReconnectApplicationEventListeners()
        {
            RemoveApplicationEventListeners();
            SetUpApplicationEventListeners();
        }

        public void EnableAllOverlayedTexts(bool enabled)
        {
            if (_imageViewer != null)
            {
                _imageViewer.EnableAllOverlayedTexts((short)(enabled ? 1 : 0));
            }
        }

        /// <summary>
        /// Server errors cover running out of disk space and database failure; they are never
        /// blanked.
        /// </summary>
        public void EnableServerErrorOverlayedTexts(bool enable)
        {
            EnableOverlayedText(OverlayedTextIds.RunningOutOfDiskSpace, enable, false);
            EnableOverlayedText(OverlayedTextIds.DatabaseFailed, enable, false);
        }

        public void EnableCameraErrorOverlayedTexts(bool enable, bool blank)
        {
            EnableOverlayedText(OverlayedTextIds.CameraConnectionLost, enable, blank);
        }

        private void EnableCameraFeedStoppedOverlayedText(bool enable, bool blank)
        {
            EnableOverlayedText(OverlayedTextIds.CameraFeedStopped, enable, blank);
        }

        /// <summary>
        /// Booleans become the 1 or 0 shorts the viewer takes; all these wrappers do nothing
        /// without a viewer.
        /// </summary>
        public void EnableOverlayedText(OverlayedTextIds textIds, bool enable, bool blank)
        {
            if (_imageViewer != null)
            {
                _imageViewer.EnableOverlayedText2(textIds, (short)(enable ? 1 : 0), (short)(blank ? 1 : 0));
            }
        }

        public void EnableOverlayedText(bool enable, bool blank)
        {
            if (_imageViewer != null)
            {
                _imageViewer.EnableAllOverlayedTexts2((short)(enable ? 1 : 0), (short)(blank ? 1 : 0));
            }
        }

        public void EnableOverlayedTextOnly(OverlayedTextIds textIds, bool enable)
        {
            if (_imageViewer != null)
            {
                _imageViewer.EnableOverlayedText(textIds, (short)(enable ? 1 : 0));
            }
        }

        /// <summary>
        /// Only a real change refreshes the viewer state, so mouse PTZ permission, which depends on
        /// MouseOver, follows the pointer.
        /// </summary>
        public virtual void UpdateMouseOverState(bool isMouseOverAllowed)
        {
            bool mouseOver = isMouseOverAllowed && WpfPanel.IsMouseOver;
            if (mouseOver != MouseOver)
            {
                MouseOver = mouseOver;
                ImageViewerUpdateState();
            }
        }

        /// <summary>
        /// Ignored without a camera, when not selected, or for Ipix. Digital zoom and panoramic
        /// lenses zoom inside the viewer, except in setup: a negative delta zooms out and zero or
        /// positive zooms in. A physical camera needs manual control rights, relative zoom and live
        /// mode before the zoom action is invoked.
        /// </summary>
        protected void HandleMouseWheel(int delta)
        {
            if (_cameraDevice == null)
            {
                return;
            }
            if (!_selected)
            {
                return;
            }
            if (_cameraDevice.IpixSettings.IpixEnabled)
            {
                return;
            }

            if (UseDigitalZoom || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                if (IsSetup)
                {
                    return;
                }
                if (delta < 0)
                {
                    ImageViewerDigitalZoomPtz(PtzMoveRelativeTypes.ZoomOut);
                }
                else
                {
                    ImageViewerDigitalZoomPtz(PtzMoveRelativeTypes.ZoomIn);
                }
                return;
            }

            bool manualControl = _cameraDevice.CameraAccess.PtzSecurity.ManualControl;
            if (!manualControl)
            {
                return;
            }

            Capability zoom = _cameraDevice.PtzSettings.GetCapability("zoom");
            if (zoom == null || !zoom.Relative)
            {
                return;
            }

            if (!IsLive)
            {
                return;
            }

            IAction action = null;
            if (delta < 0)
            {
                action = ActionsManager.GetAction(typeof(PtzMoveZoomOutAction));
            }
            else
            {
                action = ActionsManager.GetAction(typeof(PtzMoveZoomInAction));
            }

            if (action != null)
            {
                ActionsManager.Invoke(action.FullName, _cameraDevice.DeviceId, true);
            }
        }

        /// <summary>
        /// Panoramic lenses and digital zoom move inside the viewer, and digital zoom publishes the
        /// result; other cameras get an asynchronous PTZ rectangle request for the view item's
        /// camera.
        /// </summary>
        private void HandleMouseControlledPtzRectangle(short refWidth, short refHeight, short left, short top, short right, short bottom)
        {
            if (_cameraDevice != null && _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                ImageViewerPtzRectangle(refWidth, refHeight, left, top, right, bottom);
            }
            else if (UseDigitalZoom)
            {
                ImageViewerPtzRectangle(refWidth, refHeight, left, top, right, bottom);
                _workroom.DigitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
            }
            else
            {
                _controllerManager.ServerCommandController.AsyncPtzRectangle(_viewItem.CameraId, refWidth, refHeight, left, top, right, bottom, null, true);
            }
        }

        /// <summary>
        /// For a panoramic lens, the current absolute position is saved on the view item. Either
        /// lens type marks the view item modified so the change is persisted; other cameras are
        /// ignored.
        /// </summary>
        public void Save360LensViewpoint()
        {
            if (_cameraDevice == null)
            {
                return;
            }

            if (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                if (_cameraDevice.IpixSettings.IpixEnabled)
                {
                    double pan = 1.0;
                    double tilt = 1.0;
                    double zoom = 1.0;

                    string key = "IpixViewPointPan_" + Convert.ToString(0, CultureInfo.InvariantCulture);
                    _viewItem.SetProperty(key, Convert.ToString(pan, NumberFormatInfo.InvariantInfo));
                    key = "IpixViewPointTilt_" + Convert.ToString(0, CultureInfo.InvariantCulture);
                    _viewItem.SetProperty(key, Convert.ToString(tilt, NumberFormatInfo.InvariantInfo));
                    key = "IpixViewPointZoom_" + Convert.ToString(0, CultureInfo.InvariantCulture);
                    _viewItem.SetProperty(key, Convert.ToString(zoom, NumberFormatInfo.InvariantInfo));
                }
                else
                {
                    string panoramicLensPosition = _imageViewer.PanoramicLensGetAbsolutePosition();
                    _viewItem.SetProperty("PanoramicLensPosition", panoramicLensPosition);
                }
                _viewItem.NotifyModified();
            }
        }

        /// <summary>
        /// Ipix restores its viewpoint, and a panoramic lens applies its saved position when one
        /// exists; a blank position leaves the lens unchanged.
        /// </summary>
        public void Load360LensViewpoint()
        {
            if (_cameraDevice == null)
            {
                return;
            }

            if (_cameraDevice.IpixSettings.IpixEnabled)
            {
                SetIpixViewpointHomePositions();
            }
            else if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                string panoramicLensPosition = _viewItem.GetProperty("PanoramicLensPosition");
                if (!string.IsNullOrWhiteSpace(panoramicLensPosition))
                {
                    _imageViewer.PanoramicLensSetAbsolutePosition(panoramicLensPosition);
                }
            }
        }

        #endregion

        #region Browse registration and playback

        /// <summary>
        /// The speed is signed: forward sends the speed, reverse its negative, and stop or hidden
        /// sends 0. For example, reverse at speed 2 sends -2 together with the current browse time.
        /// </summary>
        private void UpdateImageViewerPlaybackValues()
        {
            if (_imageViewer != null && _browseController != null && IsPlayback && _cameraDevice != null && _cameraDevice.CameraAccess.Browse && _enableBrowseMode)
            {
                double speed = 0.0;
                if (!Hidden)
                {
                    if (_browseController.PlaybackMode == PlaybackModeType.Forward)
                    {
                        speed = _browseController.PlaybackSpeed;
                    }
                    else if (_browseController.PlaybackMode == PlaybackModeType.Reverse)
                    {
                        speed = -_browseController.PlaybackSpeed;
                    }
                }
                _imageViewer.SetPlaybackValues(_browseController.BrowseTime, speed);
            }
        }

        /// <summary>
        /// Subclasses may veto browse registration; UpdateRegistrationInBrowseController consults
        /// this first.
        /// </summary>
        protected virtual bool ShouldRegisterInBrowseController()
        {
            return true;
        }

        /// <summary>
        /// Registers this instance only when playback, visibility, a viewer and a granted device id
        /// all hold, then seeds the browse controller with the current recorded image times. Any
        /// failed condition unregisters, so it can be called after any state change.
        /// </summary>
        protected virtual void UpdateRegistrationInBrowseController()
        {
            if (!_registrationInBrowseControllerEnabled)
            {
                return;
            }

            if (ShouldRegisterInBrowseController() && IsPlayback && !_hidden && _imageViewer != null && _deviceIdForBrowseController != Guid.Empty)
            {
                _workroom.BrowseController.RegisterDeviceInstance(_deviceIdForBrowseController, _instanceIdForBrowseController);
                ImageInfo imageInfo = _imageViewer.GetCurrentImageInfo();
                if (imageInfo != ImageInfo.Empty && !imageInfo.IsLive)
                {
                    _workroom.BrowseController.SetBrowseImageTime(_deviceIdForBrowseController, imageInfo.PreviousImageTime, imageInfo.ImageTime, imageInfo.NextImageTime);
                }
            }
            else
            {
                _workroom.BrowseController.UnRegisterDeviceInstance(_instanceIdForBrowseController);
            }
        }

        #endregion

        #region Event listeners

        /// <summary>
        /// Every subscription here has a matching removal in RemoveApplicationEventListeners; keep
        /// the two lists in step.
        /// </summary>
        private void SetUpApplicationEventListeners()
        {
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            _workroom.WorkSpaceController.WorkSpaceModeChanging += WorkSpaceController_WorkSpaceModeChanging;
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += ServerCommandController_LoginTokenChangedEvent;
            SetUpBrowseEventListeners();
            _workroom.SmartSearchController.ShowGridChangedEvent += SmartSearchController_ShowGridChangedEvent;
            _workroom.SmartSearchController.ExcludeRegionsSelectStateChangedEvent += SmartSearchController_ExcludeRegionsSelectStateChangedEvent;
            _workroom.SmartSearchController.ClearExcludeRegionEvent += SmartSearchController_ClearExcludeRegionEvent;
            _workroom.SmartSearchController.SetMotionOverlayEvent += SmartSearchController_SetMotionOverlayEvent;
            _workroom.SmartSearchController.CurrentSmartSearchGridChangedEvent += SmartSearchController_CurrentSmartSearchGridChangedEvent;
            _controllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabledChangedEvent += DigitalZoomController_GlobalDigitalZoomEnabledChangedEvent;
            _workroom.DigitalZoomController.DigitalZoomPtzEvent += DigitalZoomController_DigitalZoomPtzEvent;
            _workroom.DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent += DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent;
            _controllerManager.ServerCommandController.MulticastConfigEvent += ServerCommandController_MulticastConfigEvent;
            _controllerManager.ServiceChannelController.RecordingsChanged += ServiceChannelController_RecordingsChanged;
            _controllerManager.ServiceChannelController.EdgeJobUpdated += ServiceChannelController_EdgeJobUpdated;
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += TimeZoneManager_SelectedTimeZoneChanged;
        }

        /// <summary>
        /// Browse subscriptions are grouped so BrowseControllerInBase can move them between
        /// controllers.
        /// </summary>
        private void SetUpBrowseEventListeners()
        {
            if (_browseController != null)
            {
                _browseController.HighFrequencyBrowseTimeChangedEvent += BrowseController_BrowseTimeChangedEvent;
                _browseController.PlaybackSpeedChangedEvent += BrowseController_PlaybackSpeedChangedEvent;
                _browseController.PlaybackModeChangedEvent += BrowseController_PlaybackModeChangedEvent;
                _browseController.BrowseGotoEvent += BrowseController_BrowseGotoChangedEvent;
                _browseController.BrowseBeginEvent += BrowseController_BrowseBeginEvent;
                _browseController.BrowseEndEvent += BrowseController_BrowseEndEvent;
                _browseController.BrowseNextEvent += BrowseController_BrowseNextEvent;
                _browseController.BrowsePreviousEvent += BrowseController_BrowsePreviousEvent;
                _browseController.BrowseNextSequenceEvent += BrowseController_BrowseNextSequenceEvent;
                _browseController.BrowsePreviousSequenceEvent += BrowseController_BrowsePreviousSequenceEvent;
            }
        }

        /// <summary>
        /// The option manager may already be null during teardown, so its removal is guarded.
        /// </summary>
        private void RemoveApplicationEventListeners()
        {
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            _workroom.WorkSpaceController.WorkSpaceModeChanging -= WorkSpaceController_WorkSpaceModeChanging;
            if (_controllerManager.ApplicationController.OptionManager != null)
            {
                _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            }
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= ServerCommandController_LoginTokenChangedEvent;
            RemoveBrowseEventListeners();
            _workroom.SmartSearchController.ShowGridChangedEvent -= SmartSearchController_ShowGridChangedEvent;
            _workroom.SmartSearchController.ExcludeRegionsSelectStateChangedEvent -= SmartSearchController_ExcludeRegionsSelectStateChangedEvent;
            _workroom.SmartSearchController.ClearExcludeRegionEvent -= SmartSearchController_ClearExcludeRegionEvent;
            _workroom.SmartSearchController.SetMotionOverlayEvent -= SmartSearchController_SetMotionOverlayEvent;
            _workroom.SmartSearchController.CurrentSmartSearchGridChangedEvent -= SmartSearchController_CurrentSmartSearchGridChangedEvent;
            _controllerManager.GlobalDigitalZoomController.GlobalDigitalZoomEnabledChangedEvent -= DigitalZoomController_GlobalDigitalZoomEnabledChangedEvent;
            _workroom.DigitalZoomController.DigitalZoomPtzEvent -= DigitalZoomController_DigitalZoomPtzEvent;
            _workroom.DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent -= DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent;
            _controllerManager.ServerCommandController.MulticastConfigEvent -= ServerCommandController_MulticastConfigEvent;
            _controllerManager.ServiceChannelController.RecordingsChanged -= ServiceChannelController_RecordingsChanged;
            _controllerManager.ServiceChannelController.EdgeJobUpdated -= ServiceChannelController_EdgeJobUpdated;
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged -= TimeZoneManager_SelectedTimeZoneChanged;
        }

        protected void RemoveBrowseEventListeners()
        {
            if (_browseController != null)
            {
                _browseController.HighFrequencyBrowseTimeChangedEvent -= BrowseController_BrowseTimeChangedEvent;
                _browseController.PlaybackSpeedChangedEvent -= BrowseController_PlaybackSpeedChangedEvent;
                _browseController.PlaybackModeChangedEvent -= BrowseController_PlaybackModeChangedEvent;
                _browseController.BrowseGotoEvent -= BrowseController_BrowseGotoChangedEvent;
                _browseController.BrowseBeginEvent -= BrowseController_BrowseBeginEvent;
                _browseController.BrowseEndEvent -= BrowseController_BrowseEndEvent;
                _browseController.BrowseNextEvent -= BrowseController_BrowseNextEvent;
                _browseController.BrowsePreviousEvent -= BrowseController_BrowsePreviousEvent;
                _browseController.BrowseNextSequenceEvent -= BrowseController_BrowseNextSequenceEvent;
                _browseController.BrowsePreviousSequenceEvent -= BrowseController_BrowsePreviousSequenceEvent;
            }
        }

        #endregion

        #region Connection and modes

        /// <summary>
        /// Returns for an offline device whose source is not ready. Otherwise it enables events,
        /// shows the viewer, sets its name, address and id, and pushes the rendering parameters
        /// before connecting. It then builds the camera configuration XML with a login token and
        /// the view item's live stream id, and connects over multicast or unicast; the mode is
        /// started later from the connect response.
        /// </summary>
        protected void Connect(Camera device)
        {
            if (_imageViewer == null)
            {
                return;
            }

            IOfflineDevice offlineDevice = device as IOfflineDevice;
            if (offlineDevice != null)
            {
                OfflineSourceInfo offlineSource = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(offlineDevice.SourceId);
                if (offlineSource != null && !offlineSource.SourceIsReady)
                {
                    return;
                }
            }

            SetImageViewerEvents();
            ShowImageViewer = true;

            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);
            _imageViewer.CameraName = device.Name;
            // Offline devices have no recorder, so their address is left empty.
            if (offlineDevice == null)
            {
                _imageViewer.CameraAddress = device.Recorder.WebServerUri.AbsoluteUri;
            }
            else
            {
                _imageViewer.CameraAddress = string.Empty;
            }
            _imageViewer.CameraId = device.DeviceId;

            // Any decoding mode other than Off counts as hardware acceleration.
            bool hardwareAcceleration = (OptionVideoPlayerHardwareDecodingMode)_optionAdvancedVideoPlayerHardwareDecodingMode.Value != OptionVideoPlayerHardwareDecodingMode.Off;
            bool adaptiveStreaming = AdaptiveStreamingEnabled();
            bool adaptivePlayback = AdaptivePlaybackEnabled(adaptiveStreaming, device);
            _imageViewer.PreConnectSetRenderingParameters(hardwareAcceleration, adaptiveStreaming, adaptivePlayback, BuildRenderingOptions(), BuildBufferingParameters());

            XmlDocument cameraConfiguration = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(device, loginToken, _viewItem.LiveStreamId);

            if (_multicastMode == ImageViewerEnums.MulticastMode.Started)
            {
                // The extended multicast connect is used when a privacy mask string or a non-zero
                // SSRC is present.
                if (_multicastPrivacyMask != null || _multicastSSRC != 0)
                {
                    _imageViewer.ConnectMulticast2(_multicastIPAddress, (ushort)_multicastPort, _multicastSSRC, cameraConfiguration, _multicastPrivacyMask, _multicastPrivacyMaskVersion);
                }
                else
                {
                    _imageViewer.ConnectMulticast(_multicastIPAddress, (ushort)_multicastPort, cameraConfiguration);
                }
            }
            else
            {
                _imageViewer.ConnectUsingCameraConfigurationXml(string.Empty, string.Empty, cameraConfiguration);
            }
        }

        /// <summary>
        /// A missing option counts as disabled.
        /// </summary>
        private bool AdaptiveStreamingEnabled()
        {
            return _optionAdvancedAdaptiveStreaming != null && (OptionEnabled)_optionAdvancedAdaptiveStreaming.Value == OptionEnabled.Enabled;
        }

        /// <summary>
        /// Adaptive playback needs both adaptive streaming and multistream recording on the
        /// camera's server. The non-short-circuit &amp; means the server options are looked up even
        /// when streaming is off.
        /// </summary>
        private bool AdaptivePlaybackEnabled(bool adaptiveStreamingEnabled, Camera camera)
        {
            bool multistreamRecording = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(camera.ServerId).MultistreamRecording;
            return adaptiveStreamingEnabled & multistreamRecording;
        }

        /// <summary>
        /// Without live access, or without a camera, the control collapses. Otherwise the header
        /// and new-image signal are shown, any browsing stops, and live starts unless hidden.
        /// </summary>
        public void StartLive()
        {
            if (_cameraDevice != null)
            {
                if (_cameraDevice.CameraAccess.Live)
                {
                    ShowImageViewer = true;
                    if (_imageViewer != null)
                    {
                        _imageViewer.SetShowImageHeaderStatus(1, 1, 1, (short)(EnableImageHeaderLiveIndicator ? 1 : 0));
                        _imageViewer.SetShowNewImageSignalStatus(1);
                        if (_cameraDevice.Browsable)
                        {
                            _imageViewer.StopBrowse();
                        }
                    }
                    if (!_hidden)
                    {
                        ImageViewerLiveStart();
                    }
                }
                else
                {
                    ShowImageViewer = false;
                }
            }
            else
            {
                ShowImageViewer = false;
            }
        }

        /// <summary>
        /// Needs browse access and browse mode enabled; otherwise the control collapses. Browsable
        /// cameras start browsing, and the viewer jumps to the current browse time.
        /// </summary>
        public void StartBrowse()
        {
            if (_cameraDevice != null && _cameraDevice.CameraAccess.Browse && _enableBrowseMode)
            {
                ShowImageViewer = true;
                if (_imageViewer != null)
                {
                    _imageViewer.SetShowImageHeaderStatus(1, 1, 1, (short)(EnableImageHeaderLiveIndicator ? 1 : 0));
                    _imageViewer.SetShowNewImageSignalStatus(1);
                }
                if (_cameraDevice.Browsable)
                {
                    _imageViewer.StartBrowse();
                }
                ImageViewerGoto(_browseController.BrowseTime);
            }
            else
            {
                ShowImageViewer = false;
            }
        }

        /// <summary>
        /// Setup uses browse access, hides the new-image signal, stops browsing and shows the last
        /// recorded image through ImageViewerEnd.
        /// </summary>
        public void StartSetup()
        {
            if (_cameraDevice != null && _cameraDevice.CameraAccess.Browse && _enableSetupMode)
            {
                ShowImageViewer = true;
                if (_imageViewer != null)
                {
                    _imageViewer.SetShowImageHeaderStatus(1, 1, 0, 0);
                    _imageViewer.SetShowNewImageSignalStatus(0);
                    if (_cameraDevice.Browsable)
                    {
                        _imageViewer.StopBrowse();
                    }
                }
                ImageViewerEnd();
            }
            else
            {
                ShowImageViewer = false;
            }
        }

        /// <summary>
        /// Pushes fresh configuration XML, then reconnects. Multicast is registered again under the
        /// same eligibility test as HandleWorkspaceMode, without regard to the current mode.
        /// </summary>
        public void CameraConfigurationChanged()
        {
            if (_imageViewer == null || _cameraDevice == null)
            {
                return;
            }

            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                XmlDocument cameraConfiguration = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(_cameraDevice, _controllerManager.ServerCommandController.GetLoginToken(_cameraDevice.ServerId), _viewItem.LiveStreamId);
                _imageViewer.SetCameraConfigurationXml(cameraConfiguration);
                Disconnect(false);

                if (_multicastEnabled && UsingDefaultCameraConfig(_viewItem) && _viewItem.LiveStreamId == Guid.Empty)
                {
                    _controllerManager.ServerCommandController.RegisterMulticastDevice(_cameraDevice.DeviceId, out _multicastIPAddress, out _multicastPort, out _multicastSSRC, out _multicastPrivacyMask, out _multicastPrivacyMaskVersion);
                    _controllerManager.ServerCommandController.ProcessNewMulticastDevices();
                    _multicastMode = ImageViewerEnums.MulticastMode.Started;
                    if (_multicastIPAddress != string.Empty)
                    {
                        Connect(_cameraDevice);
                    }
                }
                else
                {
                    Connect(_cameraDevice);
                }
            }
        }

        /// <summary>
        /// Chooses the multicast or unicast live start according to the multicast mode.
        /// </summary>
        protected void ImageViewerLiveStart()
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Live)
            {
                return;
            }

            if (_multicastMode == ImageViewerEnums.MulticastMode.Started)
            {
                _imageViewer.LiveStartMulticast();
            }
            else
            {
                _imageViewer.LiveStart();
            }
        }

        /// <summary>
        /// Stopping multicast live also unregisters the multicast device through MulticastStop.
        /// </summary>
        protected void ImageViewerLiveStop()
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Live)
            {
                return;
            }

            if (_multicastMode == ImageViewerEnums.MulticastMode.Started)
            {
                _imageViewer.LiveStopMulticast();
                MulticastStop();
            }
            else
            {
                _imageViewer.LiveStop();
            }
        }

        #endregion

        #region Image viewer navigation and PTZ

        /// <summary>
        /// Values are cast to short unchecked, so any int outside -32768 to 32767 wraps: 40000
        /// becomes -25536.
        /// </summary>
        internal void ImageViewerPtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
            if (_imageViewer != null)
            {
                _imageViewer.PtzCenter((short)refWidth, (short)refHeight, (short)centerX, (short)centerY, (short)zoom);
            }
        }

        /// <summary>
        /// Needs a camera id on the viewer, not just a camera, so a jump before Initialize or
        /// Connect has set the id is skipped.
        /// </summary>
        protected void ImageViewerGoto(System.DateTime gotoTime)
        {
            if (_imageViewer == null || _imageViewer.CameraId == Guid.Empty || _cameraDevice == null || !_cameraDevice.CameraAccess.Browse || !_enableBrowseMode)
            {
                return;
            }
            _imageViewer.GoTo(TimeConverter.ToDouble(gotoTime));
        }

        /// <summary>
        /// Only for the camera on display and in playback. The browse time is read now, and the
        /// reset is run through the application dispatcher, rechecking the viewer's camera id in
        /// case it changed meanwhile.
        /// </summary>
        private void ImageViewerResetBrowseCacheIdNeeded(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            if (IsPlayback && _cameraDevice != null && _cameraDevice.DeviceId == deviceId)
            {
                DateTime currentTime = _browseController.BrowseTime;
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(new Action(() =>
                {
                    if (_imageViewer != null && _imageViewer.CameraId == deviceId)
                    {
                        _imageViewer.ResetBrowseCache(startTime, endTime, currentTime);
                    }
                }));
            }
        }

        /// <summary>
        /// Each navigation method turns image-received events on before moving, so
        /// ImageViewer_onImageReceived can write the landed image's time back into the browse
        /// controller.
        /// </summary>
        protected void ImageViewerNext()
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Browse || !_enableBrowseMode)
            {
                return;
            }
            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.Next();
        }

        protected void ImageViewerPrevious()
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Browse || !_enableBrowseMode)
            {
                return;
            }
            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.Previous();
        }

        protected void ImageViewerNextSequence()
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Browse || !_enableBrowseMode)
            {
                return;
            }
            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.NextSequence();
        }

        protected void ImageViewerPreviousSequence()
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Browse || !_enableBrowseMode)
            {
                return;
            }
            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.PreviousSequence();
        }

        protected void ImageViewerBegin()
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Browse || !_enableBrowseMode)
            {
                return;
            }
            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.Begin();
        }

        protected void ImageViewerEnd()
        {
            if (_imageViewer == null || _cameraDevice == null || !_cameraDevice.CameraAccess.Browse || !_enableBrowseMode)
            {
                return;
            }
            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.End();
        }

        private void ImageViewerSetImageOverlay(int width, int height, string overlayMask)
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.SetImageOverlay((short)width, (short)height, overlayMask, 1);
        }

        /// <summary>
        /// Needs a viewer. The grid is shown only on a connected SmartSearchSelection viewer in
        /// playback while the smart search controller's ShowGrid is on.
        /// </summary>
        private void ImageViewerSetShowGridStatus()
        {
            if (_workroom.SmartSearchController.ShowGrid && _imageViewer.ImageViewerType == ImageViewerType.SmartSearchSelection && IsPlayback && IsConnected)
            {
                _imageViewer.SetShowGridStatus(1);
            }
            else
            {
                _imageViewer.SetShowGridStatus(0);
            }
        }

        /// <summary>
        /// Maps each relative move onto the viewer's matching method; values without a case leave
        /// the result at 0.
        /// </summary>
        private void ImageViewerDigitalZoomPtz(PtzMoveRelativeTypes ptzMoveRelativeType)
        {
            if (_imageViewer == null)
            {
                return;
            }

            short result = 0;
            switch (ptzMoveRelativeType)
            {
                case PtzMoveRelativeTypes.Down:
                    result = _imageViewer.PtzDown();
                    break;
                case PtzMoveRelativeTypes.DownLeft:
                    result = _imageViewer.PtzDownLeft();
                    break;
                case PtzMoveRelativeTypes.DownRight:
                    result = _imageViewer.PtzDownRight();
                    break;
                case PtzMoveRelativeTypes.Home:
                    result = _imageViewer.PtzHome();
                    break;
                case PtzMoveRelativeTypes.Left:
                    result = _imageViewer.PtzLeft();
                    break;
                case PtzMoveRelativeTypes.Right:
                    result = _imageViewer.PtzRight();
                    break;
                case PtzMoveRelativeTypes.Up:
                    result = _imageViewer.PtzUp();
                    break;
                case PtzMoveRelativeTypes.UpLeft:
                    result = _imageViewer.PtzUpLeft();
                    break;
                case PtzMoveRelativeTypes.UpRight:
                    result = _imageViewer.PtzUpRight();
                    break;
                case PtzMoveRelativeTypes.ZoomIn:
                    result = _imageViewer.PtzZoomIn();
                    break;
                case PtzMoveRelativeTypes.ZoomOut:
                    result = _imageViewer.PtzZoomOut();
                    break;
            }

            // A non-zero result is taken as a move having happened, and only then is the new
            // rectangle published to the digital zoom controller.
            if (result != 0)
            {
                _workroom.DigitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
            }
        }

        public string ImageViewerGetPanoramicLensPosition()
        {
            return _imageViewer.PanoramicLensGetAbsolutePosition();
        }

        /// <summary>
        /// Returns a default rectangle without a viewer or camera, outside digital zoom or
        /// panoramic mode, or when the viewer reports 0. Corners become a rectangle: reference 100
        /// by 100 with left 10, top 20, right 60 and bottom 80 gives Rectangle(10, 20, 50, 60).
        /// </summary>
        public DigitalZoomRectangle ImageViewerGetDigitalZoomRectangle()
        {
            DigitalZoomRectangle digitalZoomRectangle = new DigitalZoomRectangle();
            if (_imageViewer != null && _cameraDevice != null)
            {
                if (UseDigitalZoom || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    short refWidth = 0;
                    short refHeight = 0;
                    short left = 0;
                    short top = 0;
                    short right = 0;
                    short bottom = 0;
                    if (_imageViewer.GetPtzRectangleAbsolute(ref refWidth, ref refHeight, ref left, ref top, ref right, ref bottom) != 0)
                    {
                        digitalZoomRectangle = new DigitalZoomRectangle(new Size(refWidth, refHeight), new System.Drawing.Rectangle(left, top, right - left, bottom - top));
                    }
                }
            }
            return digitalZoomRectangle;
        }

        /// <summary>
        /// Public wrapper used to restore stored rectangles; all six values are cast to short.
        /// </summary>
        public void ImageViewerPtzRectangleAbsolute(int refWidth, int refHeight, int left, int top, int right, int bottom)
        {
            if (_imageViewer != null)
            {
                _imageViewer.PtzRectangleAbsolute((short)refWidth, (short)refHeight, (short)left, (short)top, (short)right, (short)bottom);
            }
        }

        private void ImageViewerPtzRectangle(int refWidth, int refHeight, int left, int top, int right, int bottom)
        {
            if (_imageViewer != null)
            {
                _imageViewer.PtzRectangle((short)refWidth, (short)refHeight, (short)left, (short)top, (short)right, (short)bottom);
            }
        }

        #endregion

        #region Image viewer state

        /// <summary>
        /// A stopped provider first gets the device list again when live or playback is active.
        /// Setup stops the provider. Live resets the live time to now before switching, so boxes
        /// start from the current time; playback follows browse time.
        /// </summary>
        private void BoundingBoxProviderState()
        {
            if (_boundingBoxProviderContainer != null)
            {
                if (_boundingBoxProviderContainer.ProviderMode == BoundingBoxProvider.ProviderMode.Stopped)
                {
                    if (IsLive || IsPlayback)
                    {
                        _boundingBoxProviderContainer.SetDevice(RelatedMetadataDevices);
                    }
                }

                if (IsSetup)
                {
                    _boundingBoxProviderContainer.SetProviderMode(BoundingBoxProvider.ProviderMode.Stopped);
                }
                else if (IsLive)
                {
                    _boundingBoxLiveTimeChangedProvider.LiveTime = DateTime.UtcNow;
                    _boundingBoxProviderContainer.SetProviderMode(BoundingBoxProvider.ProviderMode.Live);
                }
                else if (IsPlayback)
                {
                    _boundingBoxProviderContainer.SetProviderMode(BoundingBoxProvider.ProviderMode.Playback);
                }
            }
        }

        /// <summary>
        /// Sends the motion-only stream attribute, for example motiononly="yes" when the view item
        /// updates on motion only and suppression is off. A connected viewer then gets the full
        /// settings update, and the export privacy mask is refreshed last.
        /// </summary>
        protected virtual void ImageViewerUpdateState()
        {
            if (_cameraDevice == null)
            {
                return;
            }
            if (_imageViewer == null)
            {
                return;
            }

            string motionOnly = "no";
            if (!_suppressUpdateOnMotionOnly && _viewItem.UpdateOnMotionOnly)
            {
                motionOnly = "yes";
            }
            string streamAttributes = "motiononly=\"" + motionOnly + "\"";
            _currentUpdateOnMotionValue = _viewItem.UpdateOnMotionOnly;
            _imageViewer.SetVideoStreamAttributes(streamAttributes);

            if (IsConnected)
            {
                UpdateStateForConnectedImageViewer();
            }

            UpdateTempPrivacyMask();
        }

        /// <summary>
        /// Pushes selection, aspect ratio, overlay texts and title bar, grid display,
        /// exclude-region select state, mouse PTZ and joystick permissions, digital zoom, decoding
        /// and streaming modes, render method, and the buffering and rendering XML.
        /// </summary>
        private void UpdateStateForConnectedImageViewer()
        {
            if (_imageViewer == null || _cameraDevice == null)
            {
                return;
            }

            if (_selected)
            {
                _imageViewer.SetSelectedStatus(1);
            }
            else
            {
                _imageViewer.SetSelectedStatus(0);
            }

            if (_viewItem.MainTainImageAspectRatio)
            {
                _imageViewer.SetMaintainImageAspectRatioStatus(1);
            }
            else
            {
                _imageViewer.SetMaintainImageAspectRatioStatus(0);
            }

            SetTitleBarSettings();
            ImageViewerSetShowGridStatus();

            if (_workroom.SmartSearchController.ExcludeRegionsSelectState == Controllers.SmartSearchController.ExcludeRegionsSelectStateType.Select)
            {
                _imageViewer.SetMouseControlledGridMaskSelectionSelectStatus(1);
            }
            else
            {
                _imageViewer.SetMouseControlledGridMaskSelectionSelectStatus(0);
            }

            if (_enableMouseControlledPtz)
            {
                // As evaluated, with && binding tighter than ||, mouse PTZ is allowed when
                // selected or hovered with digital zoom outside setup, or with manual PTZ control
                // in live, or with a panoramic lens outside setup. Otherwise embedded handling
                // blocks it, while non-embedded handling allows it so gestures can be forwarded.
                if ((_selected || MouseOver) && (UseDigitalZoom && !IsSetup) || (_cameraDevice.CameraAccess.PtzSecurity.ManualControl && IsLive || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && !IsSetup))
                {
                    _imageViewer.SetAllowMouseControlledPtzStatus(1);
                }
                else if (EnableMousePtzEmbeddedHandler)
                {
                    _imageViewer.SetAllowMouseControlledPtzStatus(0);
                }
                else
                {
                    _imageViewer.SetAllowMouseControlledPtzStatus(1);
                }
            }

            if (_enableMouseControlledPtz)
            {
                // A PointAndClickMode of 2 selects the virtual joystick, and 0 defers to the
                // default option; other values do not.
                bool virtualJoystickMode = _viewItem.PointAndClickMode == 2 || _viewItem.PointAndClickMode == 0 && (OptionPtzPointAndClickMode)_optionDefaultPtzPointAndClickMode.Value == OptionPtzPointAndClickMode.VirtualJoystick;
                Capability pan = _cameraDevice.PtzSettings.GetCapability("pan");
                Capability tilt = _cameraDevice.PtzSettings.GetCapability("tilt");

                // The joystick is enabled in live for a PTZ-enabled, manually controllable camera
                // whose pan or tilt supports start with speed, or for a panoramic lens outside
                // setup.
                if (virtualJoystickMode &&
                    (_cameraDevice.PtzSettings.PtzEnabled && _cameraDevice.CameraAccess.PtzSecurity.ManualControl && ((pan != null && pan.Start && pan.Speed || tilt != null && tilt.Start && tilt.Speed) && IsLive)
                     || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && !IsSetup))
                {
                    _imageViewer.EnableVirtualJoystickPTZ(1);
                }
                else
                {
                    _imageViewer.EnableVirtualJoystickPTZ(0);
                }
            }

            // Viewer-side digital zoom applies only to ordinary lenses outside setup; Ipix and
            // panoramic lenses have their own navigation.
            if (!_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && UseDigitalZoom && !IsSetup)
            {
                _imageViewer.SetDigitalZoomEnabledStatus(1);
                DigitalZoomRectangle currentDigitalZoomRectangle = DigitalZoomController.GetCurrentDigitalZoomRectangle(_viewItem);
                if (currentDigitalZoomRectangle != null)
                {
                    DigitalZoomRectangle imageViewerDigitalZoomRectangle = ImageViewerGetDigitalZoomRectangle();
                    if (imageViewerDigitalZoomRectangle.RefSize != currentDigitalZoomRectangle.RefSize || imageViewerDigitalZoomRectangle.ZoomRectangle != currentDigitalZoomRectangle.ZoomRectangle)
                    {
                        // The rectangle was built from the viewer's corners, so Right and Bottom
                        // are the viewer's right and bottom values. Left 10 with Width 50 gives
                        // Right 60, and 60 is passed.
                        ImageViewerPtzRectangleAbsolute(currentDigitalZoomRectangle.RefSize.Width, currentDigitalZoomRectangle.RefSize.Height, currentDigitalZoomRectangle.ZoomRectangle.Left, currentDigitalZoomRectangle.ZoomRectangle.Top, currentDigitalZoomRectangle.ZoomRectangle.Right, currentDigitalZoomRectangle.ZoomRectangle.Bottom);
                    }
                }
            }
            else
            {
                _imageViewer.SetDigitalZoomEnabledStatus(0);
            }

            bool adaptiveStreaming = AdaptiveStreamingEnabled();
            bool adaptivePlayback = AdaptivePlaybackEnabled(adaptiveStreaming, _cameraDevice);
            bool hardwareAcceleration = (OptionVideoPlayerHardwareDecodingMode)_optionAdvancedVideoPlayerHardwareDecodingMode.Value != OptionVideoPlayerHardwareDecodingMode.Off;
            _imageViewer.SetHardwareAcceleration(hardwareAcceleration);
            _imageViewer.SetAdaptiveStreaming(adaptiveStreaming);
            _imageViewer.SetAdaptivePlayback(adaptivePlayback);

            if (_viewItem != null)
            {
                // Render method precedence: Composite when the view item opts out or a temporary
                // property forces it; then the registry override; then Direct for the Improved
                // option; otherwise Composite.
                if (!_viewItem.UseImprovedVideoRendererOption || (_viewItem.GetTemporaryProperty("ForceCompositeRenderingTemporary") is bool forceCompositeRendering && forceCompositeRendering))
                {
                    _imageViewer.SetVideoRenderMethod(RenderingMethod.Composite);
                }
                else if (_forcedRenderingMethodByRegistry.HasValue)
                {
                    _imageViewer.SetVideoRenderMethod(_forcedRenderingMethodByRegistry.Value);
                }
                else if (_optionAdvancedImprovedVideoRenderer != null && (OptionVideoPlayerRendererMode)_optionAdvancedImprovedVideoRenderer.Value == OptionVideoPlayerRendererMode.Improved)
                {
                    _imageViewer.SetVideoRenderMethod(RenderingMethod.Direct);
                }
                else
                {
                    _imageViewer.SetVideoRenderMethod(RenderingMethod.Composite);
                }
            }

            _imageViewer.SetBufferingParameters(BuildBufferingParameters());
            _imageViewer.SetRenderingOptions(BuildRenderingOptions());
        }

        /// <summary>
        /// Uses custom buffering when live buffering is on for the view item or the global buffer
        /// option is not Standard; the view item's priority wins over the option's.
        /// </summary>
        private string BuildBufferingParameters()
        {
            bool liveVideoBufferingEnabled = VideoQualityManager.GetLiveVideoBufferingEnabled(_viewItem);
            OptionVideoBuffer videoBufferOption = VideoBufferValues.CurrentVideoBufferOptionValue();
            // PTZ counts as controllable only online, for a PTZ-enabled camera with manual control
            // rights.
            bool ptzControllable = !_controllerManager.ApplicationController.IsOffline && _cameraDevice != null && _cameraDevice.PtzSettings.PtzEnabled && _cameraDevice.CameraAccess.PtzSecurity.ManualControl;

            if (liveVideoBufferingEnabled || videoBufferOption != OptionVideoBuffer.Standard)
            {
                int bufferingPriority = 0;
                if (liveVideoBufferingEnabled)
                {
                    bufferingPriority = VideoQualityManager.GetLiveVideoBufferingPriority(_viewItem);
                }
                else if (videoBufferOption != OptionVideoBuffer.Standard)
                {
                    bufferingPriority = VideoBufferValues.FindBufferingPriority(videoBufferOption, FindBufferPriorityUsage.ImageViewer);
                }

                // The only-camera flag is true when maximized or when the parent view holds
                // exactly one camera item. Counting stops at two, so a view with three cameras
                // gives false.
                bool onlyCameraInView = false;
                if (_maximized)
                {
                    onlyCameraInView = true;
                }
                else if (_viewItem.Parent is View view)
                {
                    int cameraCount = 0;
                    foreach (ViewItemBase viewItem in view.ViewItems)
                    {
                        if (viewItem is CameraViewItem)
                        {
                            cameraCount++;
                            if (cameraCount > 1)
                            {
                                break;
                            }
                        }
                    }
                    if (cameraCount == 1)
                    {
                        onlyCameraInView = true;
                    }
                }

                return VideoQualityManager.BuildCustomCameraBufferingParametersXml(bufferingPriority, onlyCameraInView, ptzControllable);
            }

            return VideoQualityManager.BuildDefaultCameraBufferingParametersXml(ptzControllable);
        }

        /// <summary>
        /// Reads the deinterlacing option directly from the option manager. Bob_Top gives
        /// "&lt;RenderingOptions&gt;&lt;Deinterlacing&gt;&lt;Method&gt;BOB_TOP&lt;/Method&gt;&lt;/Deinterlacing&gt;&lt;/RenderingOptions&gt;",
        /// and unknown values give DEFAULT; without an option manager the result is an empty
        /// string.
        /// </summary>
        private string BuildRenderingOptions()
        {
            string deinterlacingMethod = "DEFAULT";
            if (Application.ControllerManager.ApplicationController.OptionManager == null)
            {
                return string.Empty;
            }

            VideoOS.RemoteClient.Application.Data.Options.EnumOption deinterlacingOption = Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.Deinterlacing) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
            if (deinterlacingOption != null)
            {
                switch ((OptionDeinterlacing)deinterlacingOption.Value)
                {
                    case OptionDeinterlacing.Bob_Top:
                        deinterlacingMethod = "BOB_TOP";
                        break;
                    case OptionDeinterlacing.Bob_Bottom:
                        deinterlacingMethod = "BOB_BOTTOM";
                        break;
                    case OptionDeinterlacing.Content_Adaptive_Vertical_Temporal:
                        deinterlacingMethod = "CONTENT_ADAPTIVE_VERTICAL_TEMPORAL";
                        break;
                    default:
                        deinterlacingMethod = "DEFAULT";
                        break;
                }
            }

            StringBuilder builder = new StringBuilder();
            builder.Append("<RenderingOptions><Deinterlacing><Method>");
            builder.Append(deinterlacingMethod);
            builder.Append("</Method></Deinterlacing></RenderingOptions>");
            return builder.ToString();
        }

        /// <summary>
        /// The Normal context uses the global option when the view item keeps default display
        /// settings, and its own flag otherwise; SmartWall uses its own flag; other contexts keep
        /// the title bar.
        /// </summary>
        private void ImageViewerUpdateSuppressTitleBar()
        {
            if (_imageViewer == null || _viewItem == null)
            {
                return;
            }

            bool suppressTitleBar = false;
            if (_viewItem.Context == CameraViewItem.ViewItemContext.Normal)
            {
                if (_viewItem.UseDefaultDisplaySettings)
                {
                    suppressTitleBar = (OptionShowHide)_optionShowTitleBar.Value != OptionShowHide.Show;
                }
                else
                {
                    suppressTitleBar = !_viewItem.ShowTitlebar;
                }
            }
            else if (_viewItem.Context == CameraViewItem.ViewItemContext.SmartWall)
            {
                suppressTitleBar = !_viewItem.ShowTitlebarSmartWall;
            }

            _imageViewer.SetSuppressTitlebar((short)(suppressTitleBar ? 1 : 0));
            // Without a title bar no edge needs a margin; with one, the top edge does.
            TopMostOverlayEdgesWithMargin = suppressTitleBar ? TopMostOverlayEdges.None : TopMostOverlayEdges.Top;
        }

        /// <summary>
        /// Loads the controller's grid for this view item into the viewer, size first and then
        /// mask.
        /// </summary>
        private void ImageViewerUpdateSmartSearchGrid()
        {
            if (_imageViewer == null)
            {
                return;
            }

            Size gridSize;
            string gridMask;
            _workroom.SmartSearchController.GetCurrentSmartSearchGrid(_viewItem, out gridSize, out gridMask);
            _imageViewer.SetGridSize((short)gridSize.Width, (short)gridSize.Height);
            _imageViewer.SetGridMask(gridMask);
        }

        protected bool IsSelectable()
        {
            if (!ShowImageViewer)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads size and mask back from the viewer and stores them as the current smart search
        /// grid for this view item.
        /// </summary>
        private void SetCurrentGridOnSmartSearchController()
        {
            if (_imageViewer == null)
            {
                return;
            }

            Size gridSize = new Size();
            gridSize.Width = (int)_imageViewer.GetGridSizeWidth();
            gridSize.Height = (int)_imageViewer.GetGridSizeHeight();
            string gridMask = _imageViewer.GetGridMask();
            _workroom.SmartSearchController.SetCurrentSmartSearchGrid(_viewItem, gridSize, gridMask);
        }

        /// <summary>
        /// Both theme colour pairs are sent with fading 0. Only the invalid ActiveX state exception
        /// is caught and traced; other exceptions propagate.
        /// </summary>
        protected virtual void SetHeaderShadeColors()
        {
            TitleBarSelectedColor = FormsColorToWpf(_controllerManager.ThemeController.ContentHolderSelectedHeaderColor);
            TitleBarUnselectedColor = FormsColorToWpf(_controllerManager.ThemeController.ContentHolderHeaderColor);
            try
            {
                if (_imageViewer != null)
                {
                    _imageViewer.SetHeaderShadeColors(TitleBarSelectedColor.R, TitleBarSelectedColor.G, TitleBarSelectedColor.B, TitleBarUnselectedColor.R, TitleBarUnselectedColor.G, TitleBarUnselectedColor.B, TitleBarFading);
                }

                Color headerTextColor = FormsColorToWpf(_controllerManager.ThemeController.ContentHolderHeaderTextColor);
                Color selectedHeaderTextColor = FormsColorToWpf(_controllerManager.ThemeController.ContentHolderSelectedHeaderTextColor);
                if (_imageViewer != null)
                {
                    _imageViewer.SetHeaderFontColors(selectedHeaderTextColor.R, selectedHeaderTextColor.G, selectedHeaderTextColor.B, TitleBarSelectedColor.R, TitleBarSelectedColor.G, TitleBarSelectedColor.B, 0, headerTextColor.R, headerTextColor.G, headerTextColor.B, TitleBarUnselectedColor.R, TitleBarUnselectedColor.G, TitleBarUnselectedColor.B, 0);
                }
            }
            catch (System.Windows.Forms.AxHost.InvalidActiveXStateException ex)
            {
                Trace.WriteLine("Exception occured while setting ActiveX Theme (ImageViewerControl): " + ex.Message);
            }
        }

        protected void SetIpixViewpointHomePositions()
        {
            double pan, tilt, zoom;
            GetIpixViewPointHomePosition(0, out pan, out tilt, out zoom);
        }

        /// <summary>
        /// The Normal context maps the error options to overlay texts, where BlackImageWithOverlay
        /// also blanks the image; a missing camera-feed-stopped option shows it with blanking.
        /// SmartWall follows its status text flag.
        /// </summary>
        private void SetTitleBarSettings()
        {
            if (_imageViewer != null)
            {
                if (_viewItem.Context == CameraViewItem.ViewItemContext.Normal)
                {
                    EnableServerErrorOverlayedTexts((OptionServerErrors)_optionServerErrorMessages.Value != OptionServerErrors.Hidden);
                    EnableCameraErrorOverlayedTexts((OptionCameraErrors)_optionCameraErrorMessages.Value != OptionCameraErrors.Hidden, (OptionCameraErrors)_optionCameraErrorMessages.Value == OptionCameraErrors.BlackImageWithOverlay);
                    if (_optionCameraFeedStoppedMessage == null)
                    {
                        EnableCameraFeedStoppedOverlayedText(true, true);
                    }
                    else
                    {
                        EnableCameraFeedStoppedOverlayedText((OptionCameraErrors)_optionCameraFeedStoppedMessage.Value != OptionCameraErrors.Hidden, (OptionCameraErrors)_optionCameraFeedStoppedMessage.Value == OptionCameraErrors.BlackImageWithOverlay);
                    }
                }
                else if (_viewItem.Context == CameraViewItem.ViewItemContext.SmartWall)
                {
                    EnableAllOverlayedTexts(_viewItem.ShowStatusTextSmartWall);
                }

                ImageViewerUpdateSuppressTitleBar();
            }
        }

        /// <summary>
        /// True when the view item's motion-only setting equals the default value.
        /// </summary>
        private bool UsingDefaultCameraConfig(CameraViewItem viewItem)
        {
            if (viewItem.UpdateOnMotionOnly != DefaultUpdateOnMotionValue)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null-conditional access lets this run when option services are unavailable; the
        /// previously cached options then stay as they were.
        /// </summary>
        private void ReadOptionSettings()
        {
            if (_controllerManager?.ApplicationController?.OptionManager != null)
            {
                _optionShowTitleBar = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.ShowTitleBar) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
                _optionCameraErrorMessages = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.CameraErrorMessages) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
                _optionServerErrorMessages = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.ServerErrorMessages) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
                _optionCameraFeedStoppedMessage = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.CameraFeedStoppedMessage) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
                _optionDefaultPtzPointAndClickMode = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.DefaultPtzPointAndClickMode) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
                _optionAdvancedVideoPlayerHardwareDecodingMode = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.HardwareDecodingMode) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
                _optionAdvancedAdaptiveStreaming = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.AdvancedAdaptiveStreaming) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
                _optionAdvancedImprovedVideoRenderer = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.AdvancedVideoPlayerImprovedVideoRenderer) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
                _optionMulticast = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.Multicast) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
            }
        }

        /// <summary>
        /// Multicast needs a camera allowing it and the global multicast option set to Enabled; any
        /// other case clears the flag.
        /// </summary>
        private void UpdateMulticastEnabled()
        {
            if (_cameraDevice != null && _cameraDevice.MulticastEnabled && (OptionEnabled)_optionMulticast.Value == OptionEnabled.Enabled)
            {
                _multicastEnabled = _cameraDevice.MulticastEnabled;
            }
            else
            {
                _multicastEnabled = false;
            }
        }

        /// <summary>
        /// Copies alpha and the RGB channels unchanged.
        /// </summary>
        protected Color FormsColorToWpf(System.Drawing.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Puts the element at Z index 0 and, if a sibling also has 0, raises every sibling by one.
        /// With siblings at 0 and 2, they become 1 and 3 while the element stays at 0; if no
        /// sibling has 0, nothing else changes.
        /// </summary>
        protected void SendToBackOfPanel(FrameworkElement element)
        {
            Panel parent = element.Parent as Panel;
            Panel.SetZIndex(element, 0);
            if (parent != null)
            {
                bool zIndexConflict = false;
                foreach (FrameworkElement child in parent.Children)
                {
                    if (child != element)
                    {
                        if (Panel.GetZIndex(child) == 0)
                        {
                            zIndexConflict = true;
                            break;
                        }
                    }
                }

                if (zIndexConflict)
                {
                    foreach (FrameworkElement child in parent.Children)
                    {
                        if (child != element)
                        {
                            Panel.SetZIndex(child, Panel.GetZIndex(child) + 1);
                        }
                    }
                }
            }
        }

        #endregion

        #region Overlays

        /// <summary>
        /// Passes all placement settings straight to the viewer, with a final false; nothing
        /// happens without a viewer.
        /// </summary>
        public void SetOverlay(System.Drawing.Bitmap bitmap, short overlayId, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, System.Windows.Forms.DockStyle verticalDock, System.Windows.Forms.DockStyle horizontalDock, double absolutePosX, double absolutePosY)
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOverlay(bitmap, overlayId, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor, verticalDock, horizontalDock, absolutePosX, absolutePosY, false);
            }
        }

        /// <summary>
        /// Created once on first use and reused across viewers; hit testing stays on so controls
        /// placed in it receive input.
        /// </summary>
        private Grid TopMostOverlayContainer
        {
            get
            {
                if (_topMostOverlayContainer == null)
                {
                    _topMostOverlayContainer = new Grid()
                    {
                        Background = null,
                        IsHitTestVisible = true,
                    };
                    _topMostOverlayContainer.SetValue(AutomationProperties.AutomationIdProperty, "_topMostOverlayContainer");
                }
                return _topMostOverlayContainer;
            }
        }

        /// <summary>
        /// Attaches only when the current viewer differs from the last one attached to, so each new
        /// viewer gets the container once.
        /// </summary>
        private void EnsureTopMostOverlayAttached()
        {
            if (_imageViewer != null && _topMostOverlayAttachedTo != _imageViewer)
            {
                _imageViewer.SetTopMostOverlay(TopMostOverlayContainer);
                _topMostOverlayAttachedTo = _imageViewer;
            }
        }

        /// <summary>
        /// Attaches the container before adding; a null element or one already present is ignored.
        /// </summary>
        public void AddTopMostOverlayControl(FrameworkElement element)
        {
            if (element == null)
            {
                return;
            }

            EnsureTopMostOverlayAttached();
            if (!TopMostOverlayContainer.Children.Contains(element))
            {
                TopMostOverlayContainer.Children.Add(element);
            }
        }

        /// <summary>
        /// Ignores null or absent elements and never creates the container.
        /// </summary>
        public void RemoveTopMostOverlayControl(FrameworkElement element)
        {
            if (element == null || _topMostOverlayContainer == null)
            {
                return;
            }

            if (_topMostOverlayContainer.Children.Contains(element))
            {
                _topMostOverlayContainer.Children.Remove(element);
            }
        }

        /// <summary>
        /// Returns Guid.Empty without a viewer; the update methods then return false and removal
        /// does nothing.
        /// </summary>
        public Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            if (_imageViewer != null)
            {
                return _imageViewer.ShapesOverlayAdd(overlayShapes, renderParameters);
            }
            return Guid.Empty;
        }

        public virtual bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            return _imageViewer != null && _imageViewer.ShapesOverlayUpdate(id, overlayShapes);
        }

        public virtual bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            return _imageViewer != null && _imageViewer.ShapesOverlayUpdate(id, renderParameters);
        }

        public virtual bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return _imageViewer != null && _imageViewer.ShapesOverlayUpdate(id, overlayShapes, renderParameters);
        }

        public virtual void ShapesOverlayRemove(Guid id)
        {
            if (_imageViewer != null)
            {
                _imageViewer.ShapesOverlayRemove(id);
            }
        }

        #endregion

        #region Privacy mask

        /// <summary>
        /// Needs a viewer. A non-blank mask shows a square grid of GridSize by GridSize cells with
        /// the mask. When editing, Adding mode sets select status 1 and other modes 0, and a click
        /// outside runs the finish action. A blank mask hides the grid; a missing temporary mask
        /// leaves everything unchanged.
        /// </summary>
        protected void UpdateTempPrivacyMask()
        {
            ExportPrivacyMask exportPrivacyMask = _viewItem.GetTemporaryProperty("ExportPrivacyMask") as ExportPrivacyMask;
            if (exportPrivacyMask != null)
            {
                string privacyMask = exportPrivacyMask.PrivacyMask.GetPrivacyMask(false, 0);
                if (!string.IsNullOrWhiteSpace(privacyMask))
                {
                    _imageViewer.SetShowGridStatus(1);
                    _imageViewer.SetGridSize(exportPrivacyMask.PrivacyMask.GridSize, exportPrivacyMask.PrivacyMask.GridSize);
                    _imageViewer.SetGridMask(privacyMask);
                    _imageViewer.SetGridMaskHidden((short)(exportPrivacyMask.IsHidden ? 1 : 0));
                    if (exportPrivacyMask.EditEnabled)
                    {
                        _imageViewer.SetAllowMouseControlledGridMaskSelectionStatus(1);
                        _imageViewer.SetMouseControlledGridMaskSelectionSelectStatus((short)(exportPrivacyMask.EditMode == ExportPrivacyMaskEditMode.Adding ? 1 : 0));
                        _imageViewer.SetGridMaskClickOutsideAction(exportPrivacyMask.EditFinishedAction);
                    }
                    else
                    {
                        _imageViewer.SetGridMaskClickOutsideAction(null);
                        _imageViewer.SetAllowMouseControlledGridMaskSelectionStatus(0);
                    }
                    _exportPrivacyMaskVisible = true;
                }
                else
                {
                    _imageViewer.SetShowGridStatus(0);
                    _exportPrivacyMaskVisible = false;
                }
            }
        }

        /// <summary>
        /// Writes the viewer's current grid mask back into the temporary export mask, if one
        /// exists.
        /// </summary>
        protected void SetCurrentGridOnTemporaryExportPrivacyMask()
        {
            ExportPrivacyMask exportPrivacyMask = _viewItem.GetTemporaryProperty("ExportPrivacyMask") as ExportPrivacyMask;
            if (exportPrivacyMask != null)
            {
                exportPrivacyMask.PrivacyMask.SetPrivacyMask(_imageViewer.GetGridMask(), false);
            }
        }

        #endregion

        #region BoundingBoxes

        /// <summary>
        /// <see cref="IImageViewerControl.BoundingBoxFilters"/>
        /// </summary>
        public IList<SearchResultDataMetadataObjects> BoundingBoxFilters
        {
            // Setting rebuilds the filter lookup and re-sends the metadata devices, since devices
            // may now pass or fail the filter.
            get => _boundingBoxFilterHelper.BoundingBoxFilters;
            set
            {
                _boundingBoxFilterHelper.BoundingBoxFilters = value;
                _boundingBoxProviderContainer.SetDevice(RelatedMetadataDevices);
            }
        }

        private BoundingBoxFilterHelper _boundingBoxFilterHelper = new BoundingBoxFilterHelper();

        /// <summary>
        /// <see cref="IImageViewerControl.DisableBoundingBoxLayersFromDRARIVEL"/>
        /// </summary>
        public bool DisableBoundingBoxLayersFromDRARIVEL
        {
            // Only a change re-sends the device list; when true the list becomes empty.
            get => _disableBoundingBoxLayersFromDRARIVEL;
            set
            {
                if (_disableBoundingBoxLayersFromDRARIVEL != value)
                {
                    _disableBoundingBoxLayersFromDRARIVEL = value;
                    _boundingBoxProviderContainer.SetDevice(RelatedMetadataDevices);
                }
            }
        }
        private bool _disableBoundingBoxLayersFromDRARIVEL = false;

        protected IList<MetadataDevice> RelatedMetadataDevices
        {
            get
            {
                var relatedMetadataDevices = new List<MetadataDevice>();
                // When DRARIVEL layers are disabled, or there is no camera, the list is empty, so the
                // container gets no devices.
                if (_cameraDevice != null && !DisableBoundingBoxLayersFromDRARIVEL)
                {
                    // For the view item's default camera, the item's layer switch and its disabled
                    // ids also apply; for any other camera, every filter-passing metadata device
                    // is used.
                    bool isDefaultCameraId = _viewItem != null && _viewItem.DefaultCameraId == _cameraDevice.DeviceId;

                    if (_cameraDevice.RelatedDevices != null)
                    {
                        foreach (Device device in _cameraDevice.RelatedDevices)
                        {
                            if (device is MetadataDevice metadataDevice && _boundingBoxFilterHelper.CheckDeviceAgainstFilter(metadataDevice))
                            {
                                if (isDefaultCameraId)
                                {
                                    if (_viewItem.ShowBoundingBoxLayers && !_viewItem.DisabledMetadataDeviceIds.Contains(metadataDevice.DeviceId))
                                    {
                                        relatedMetadataDevices.Add(metadataDevice);
                                    }
                                }
                                else
                                {
                                    relatedMetadataDevices.Add(metadataDevice);
                                }
                            }
                        }
                    }
                }

                return relatedMetadataDevices;
            }
        }

        /// <summary>
        /// Maps each metadata device id to the shapes overlay id returned by the viewer; cleared by
        /// Close because those overlays belong to the closed viewer.
        /// </summary>
        private Dictionary<Guid, Guid> _boundingBoxDeviceIdDictionary = new Dictionary<Guid, Guid>();

        private LiveTimeChangedProvider _boundingBoxLiveTimeChangedProvider = new LiveTimeChangedProvider();

        public IImageViewer ImageViewer
        {
            get
            {
                return _imageViewer;
            }
        }

        /// <summary>
        /// Snapshots the paint size under the lock, then builds filtered, valid box shapes, with
        /// text shapes appended after all rectangles. The first non-empty batch for a device adds
        /// an overlay that follows digital zoom at Z order 0, later ones update it, and an empty
        /// batch removes it. A zero paint size yields no shapes and so removes the overlay.
        /// </summary>
        private void ProcessBoundingBoxes(List<BoundingBox> boundingBoxes, Guid boundingBoxDeviceId)
        {
            if (_imageViewer != null && boundingBoxes != null)
            {
                int paintWidth;
                int paintHeight;
                lock (_paintSizeLockObject)
                {
                    paintWidth = _paintSize.Width;
                    paintHeight = _paintSize.Height;
                }

                List<Shape> shapes = new List<Shape>();
                List<Shape> textShapes = new List<Shape>();
                if (paintHeight > 0 && paintWidth > 0)
                {
                    foreach (BoundingBox boundingBox in boundingBoxes)
                    {
                        if (_boundingBoxFilterHelper.CheckBoundingBoxAgainstFilter(boundingBox))
                        {
                            // Bounding boxes MUST be within [-1;1] and span an area, invalid ones are skipped
                            if (boundingBox.DimensionsAreValid(paintWidth, paintHeight))
                            {
                                shapes.Add(BuildBoundingBoxShape(boundingBox, paintWidth, paintHeight));
                                if (boundingBox.BoundingBoxText != null)
                                {
                                    textShapes.Add(BuildBoundingBoxTextShape(boundingBox, paintWidth, paintHeight));
                                }
                            }
                        }
                    }
                }

                shapes.AddRange(textShapes);
                if (shapes.Any())
                {
                    if (!_boundingBoxDeviceIdDictionary.ContainsKey(boundingBoxDeviceId))
                    {
                        _boundingBoxDeviceIdDictionary.Add(boundingBoxDeviceId, _imageViewer.ShapesOverlayAdd(shapes, new ShapesOverlayRenderParameters() { FollowDigitalZoom = true, ZOrder = 0 }));
                    }
                    else
                    {
                        _imageViewer.ShapesOverlayUpdate(_boundingBoxDeviceIdDictionary[boundingBoxDeviceId], shapes);
                    }
                }
                else if (_boundingBoxDeviceIdDictionary.TryGetValue(boundingBoxDeviceId, out Guid overlayId))
                {
                    _imageViewer.ShapesOverlayRemove(overlayId);
                    _boundingBoxDeviceIdDictionary.Remove(boundingBoxDeviceId);
                }
            }
        }

        /// <summary>
        /// Builds an AutomationShape when the configuration requests detectable boxes, and a Path
        /// otherwise. The stroke uses the box colour with thickness 3 by default, and there is no
        /// fill unless FillColor is set.
        /// </summary>
        private static Shape BuildBoundingBoxShape(BoundingBox boundingBox, int paintWidth, int paintHeight)
        {
            Shape shape;
            System.Drawing.Rectangle rectangle = boundingBox.GetScaledRectangle(paintWidth, paintHeight);
            RectangleGeometry geometry = new RectangleGeometry(new Rect(new Point(rectangle.X, rectangle.Y), new System.Windows.Size(rectangle.Width, rectangle.Height)));

            if (ClientApplicationConfiguration.UseTADetectableBoundingBoxes)
            {
                shape = new AutomationShape() { Polygon = geometry };
                shape.SetValue(AutomationProperties.AutomationIdProperty, "Shape_" + _boundingBoxAutomationCounter++);
            }
            else
            {
                shape = new Path() { Data = geometry };
            }

            shape.Stroke = new SolidColorBrush(Color.FromArgb(boundingBox.LineColor.A, boundingBox.LineColor.R, boundingBox.LineColor.G, boundingBox.LineColor.B));
            shape.StrokeThickness = boundingBox.LineThickness.HasValue ? boundingBox.LineThickness.Value : 3.0;
            shape.Fill = boundingBox.FillColor.HasValue ? new SolidColorBrush(Color.FromArgb(boundingBox.FillColor.Value.A, boundingBox.FillColor.Value.R, boundingBox.FillColor.Value.G, boundingBox.FillColor.Value.B)) : null;
            return shape;
        }

        /// <summary>
        /// Text size is scaled to the paint height and converted from points with the 1.333 factor,
        /// using the main window's DPI. Explicit center coordinates center the text on that point;
        /// otherwise it is centered horizontally on the box.
        /// </summary>
        private static Shape BuildBoundingBoxTextShape(BoundingBox boundingBox, int paintWidth, int paintHeight)
        {
            System.Drawing.Rectangle rectangle = boundingBox.GetScaledRectangle(paintWidth, paintHeight);
            DpiScale dpi = VisualTreeHelper.GetDpi(System.Windows.Application.Current.MainWindow);
            double pixelsPerDip = dpi.PixelsPerDip;

            Typeface typeface = new Typeface(
                new FontFamily(boundingBox.BoundingBoxText.FontFamily.Name),
                boundingBox.BoundingBoxText.IsItalic ? FontStyles.Italic : FontStyles.Normal,
                boundingBox.BoundingBoxText.IsBold ? FontWeights.Bold : FontWeights.Normal,
                FontStretches.Normal);
            int emSize = (int)(boundingBox.BoundingBoxText.GetScaledTextSize(paintHeight) * PtToEmSizeFactor);
            FormattedText formattedText = new FormattedText(boundingBox.BoundingBoxText.Value, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, emSize, Brushes.Black, pixelsPerDip);

            Point origin;
            if (boundingBox.BoundingBoxText.CenterX.HasValue && boundingBox.BoundingBoxText.CenterY.HasValue)
            {
                double centerX = boundingBox.BoundingBoxText.GetScaledCenterX(paintWidth);
                double centerY = boundingBox.BoundingBoxText.GetScaledCenterY(paintHeight);
                origin = new Point(centerX - formattedText.Width / 2.0, centerY - formattedText.Height / 2.0);
            }
            else
            {
                // Place the text above the box in the lower half of the image, below it in the upper half
                double x = rectangle.Left + rectangle.Width / 2 - formattedText.Width / 2.0;
                double y;
                // Integer halves are compared: with paint height 540, a box at top 300 and height
                // 40 has middle 320 above 270, so the text goes above the box.
                if (rectangle.Top + rectangle.Height / 2 > paintHeight / 2)
                {
                    y = rectangle.Top - formattedText.Height;
                }
                else
                {
                    y = rectangle.Bottom;
                }
                origin = new Point(x, y);
            }

            Path textPath = new Path();
            textPath.Data = formattedText.BuildGeometry(origin);
            textPath.Fill = new SolidColorBrush(Color.FromArgb(boundingBox.BoundingBoxText.TextColor.A, boundingBox.BoundingBoxText.TextColor.R, boundingBox.BoundingBoxText.TextColor.G, boundingBox.BoundingBoxText.TextColor.B));
            return textPath;
        }

        /// <summary>
        /// Quickly drops batches without a viewer, context or image size, then posts processing to
        /// the application dispatcher at Normal priority; ProcessBoundingBoxes checks the viewer
        /// again when it runs.
        /// </summary>
        void IBoundingBoxConsumer.BoundingBoxesUpdated(List<BoundingBox> boundingBoxes, Guid boundingBoxDeviceId)
        {
            if (_imageViewer == null || _synchronizationContext == null || _imageSize.Width == 0 || _imageSize.Height == 0)
            {
                return;
            }

            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                ProcessBoundingBoxes(boundingBoxes, boundingBoxDeviceId);
            }));
        }

        #endregion

        #region TopMostOverlayEdges
        /// <summary>
        /// Only a change raises TopMostOverlayEdgesWithMarginChanged;
        /// ImageViewerUpdateSuppressTitleBar is the only writer.
        /// </summary>
        public TopMostOverlayEdges TopMostOverlayEdgesWithMargin
        {
            get => _topMostOverlayEdgesWithMargin;
            private set
            {
                if (_topMostOverlayEdgesWithMargin != value)
                {
                    _topMostOverlayEdgesWithMargin = value;
                    TopMostOverlayEdgesWithMarginChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        private TopMostOverlayEdges _topMostOverlayEdgesWithMargin;
        public event EventHandler TopMostOverlayEdgesWithMarginChanged;
        #endregion

        #region Nested types

        /// <summary>
        /// Null filters let every device and box through; a non-null list, even an empty one, lets
        /// through only what it names.
        /// </summary>
        private class BoundingBoxFilterHelper
        {
            private IList<SearchResultDataMetadataObjects> _boundingBoxFilters;
            private Dictionary<string, SearchResultDataMetadataObjects> _filterDictionary = new Dictionary<string, SearchResultDataMetadataObjects>();

            public IList<SearchResultDataMetadataObjects> BoundingBoxFilters
            {
                get { return _boundingBoxFilters; }
                set
                {
                    _boundingBoxFilters = value;
                    UpdateFilterDictionary();
                }
            }

            /// <summary>
            /// A device passes when a filter is keyed on its id, has at least one object id, and
            /// has From not after To.
            /// </summary>
            public bool CheckDeviceAgainstFilter(Device device)
            {
                if (BoundingBoxFilters == null)
                {
                    return true;
                }

                SearchResultDataMetadataObjects filter;
                if (_filterDictionary.TryGetValue(GetDeviceFilterKey(device.DeviceId), out filter) && filter.ObjectIds.Any() && filter.From <= filter.To)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// A box passes when a filter exists for its device and object and its time lies in
            /// From to To, both ends included.
            /// </summary>
            public bool CheckBoundingBoxAgainstFilter(BoundingBox boundingBox)
            {
                if (BoundingBoxFilters == null)
                {
                    return true;
                }

                SearchResultDataMetadataObjects filter;
                if (_filterDictionary.TryGetValue(GetDeviceObjectFilterKey(boundingBox.DeviceId, boundingBox.ObjectId), out filter) && filter.From <= boundingBox.UtcTime && filter.To >= boundingBox.UtcTime)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Each filter is stored under its device key and under one key per object id; a later
            /// filter with the same key replaces the earlier one.
            /// </summary>
            private void UpdateFilterDictionary()
            {
                _filterDictionary.Clear();
                if (BoundingBoxFilters == null)
                {
                    return;
                }

                foreach (SearchResultDataMetadataObjects filter in BoundingBoxFilters)
                {
                    _filterDictionary[GetDeviceFilterKey(filter.MetadataItem.FQID.ObjectId)] = filter;
                    foreach (int objectId in filter.ObjectIds)
                    {
                        _filterDictionary[GetDeviceObjectFilterKey(filter.MetadataItem.FQID.ObjectId, objectId)] = filter;
                    }
                }
            }

            private static string GetDeviceFilterKey(Guid deviceId)
            {
                return deviceId.ToString();
            }

            /// <summary>
            /// The object id is appended to the device id's string, so object 7 adds "7".
            /// </summary>
            private static string GetDeviceObjectFilterKey(Guid deviceId, int objectId)
            {
                return deviceId.ToString() + Convert.ToString(objectId, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Holds the live time for the bounding box provider, starting at creation time; only a
        /// different value raises LiveTimeChanged.
        /// </summary>
        private class LiveTimeChangedProvider : ILiveTimeChangedProvider
        {
            private DateTime _liveTime = DateTime.UtcNow;

            public event EventHandler<VideoOS.UI.Common.WPF.Utils.EventArgs<DateTime>> LiveTimeChanged;

            public DateTime LiveTime
            {
                get { return _liveTime; }
                set
                {
                    if (_liveTime != value)
                    {
                        _liveTime = value;
                        LiveTimeChanged?.Invoke(this, new VideoOS.UI.Common.WPF.Utils.EventArgs<DateTime>(_liveTime));
                    }
                }
            }
        }

        #endregion
    }
}
