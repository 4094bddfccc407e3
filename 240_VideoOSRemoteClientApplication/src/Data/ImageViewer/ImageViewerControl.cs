using System.Globalization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Server;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.RemoteClient.Utility;
using VideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Platform.Client;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    public class ImageViewerControl : VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes.IBoundingBoxConsumer
    {
        #region Public fields

        /// <summary>
        /// Defines the different multicast modes in which the ImageViewer can be.
        /// </summary>
        public enum MulticastMode
        {
            /// <summary>
            /// Multicast is not configured.
            /// </summary>
            Disabled = 0,

            /// <summary>
            /// Multicast is configured but has not started yet.
            /// </summary>
            Stopped = 1,

            /// <summary>
            /// Multicast is configured and started.
            /// </summary>
            Started = 2
        }

        #endregion

        #region Fields and properties

        /// <summary>
        /// Reference values that UsingDefaultCameraConfig compares the view item against; live
        /// multicast is only attempted when the view item's frame rate, motion-only flag and image
        /// quality equal these defaults.
        /// </summary>
        internal readonly int DefaultFrameRateValue = 0;
        internal readonly bool DefaultUpdateOnMotionValue = false;
        internal readonly int DefaultImageQualityValue = 100;
        /// <summary>
        /// Scale of one virtual joystick axis: OnVirtualJoystickMove multiplies the viewer's axis
        /// coordinate by it and treats half of it, 5000, as the resting center that is sent when
        /// the joystick stops.
        /// </summary>
        internal readonly int VirtualJoystickAxisRange = 10000;

        /// <summary>
        /// When either flag is false, HandleApplicationMode hides the viewer in that mode instead
        /// of connecting, and StartBrowse or StartSetup also refuse to show it.
        /// </summary>
        protected bool _enableBrowseMode = true;
        protected bool _enableSetupMode = true;

        /// <summary>
        /// Width/height ratio used to size the zoom thumbnail; UpdateDigitalZoomInfoImage replaces
        /// it with the real ratio of the last copied frame and re-lays out the panel when it
        /// changes.
        /// </summary>
        protected double _digitalZoomAspectRatio = 1.33; // 4/3

        public static readonly short DefaultTitleTextOffsetForIcons = 19;
        /// <summary>
        /// Kept so Initialize can reapply the offset to a newly created inner viewer;
        /// SetTitleTextOffset also forwards it at once when a viewer exists.
        /// </summary>
        private short _titleTextOffset;

        /// <summary>
        /// Passed to SetBrowseFadeImageTime on every state update; the constructor may replace the
        /// 2000 ms default from the ImageViewer.FadeImageTimeoutInMilliseconds app setting.
        /// </summary>
        private readonly int _fadeImageTimeoutMs = 2000;

        /// <summary>
        /// Multicast endpoint data filled by RegisterMulticastDevice or a MulticastConfigEvent and
        /// consumed by Connect(device); MulticastStop clears the address and port again but leaves
        /// the privacy mask and SSRC.
        /// </summary>
        protected string _multicastIPAddress = string.Empty;
        protected string _multicastPrivacyMask = string.Empty;

        /// <summary>
        /// When false, StartLive, StartBrowse and StartSetup pass 0 for the camera-name argument of
        /// SetShowImageHeaderStatus.
        /// </summary>
        protected bool _displayCameraNameInHeader = true;

        /// <summary>
        /// Device id this instance registers with the browse controller; Connect(device) sets it,
        /// and Disconnect or a refused connection reset it to Guid.Empty, which makes
        /// UpdateRegistrationInBrowseController unregister.
        /// </summary>
        protected System.Guid _deviceIdForBrowseController = System.Guid.Empty;
        /// <summary>
        /// Fixed per-instance key, so register and unregister calls always address this control
        /// even after the device id changes.
        /// </summary>
        protected readonly System.Guid _instanceIdForBrowseController = System.Guid.NewGuid();

        //For check mouse move during left button down
        private Point _mousePoint = Point.Empty;

        /// <summary>
        /// The color of the TitleBar when the control is selected.
        /// </summary>
        protected Color TitleBarSelectedColor { get; set; }

        /// <summary>
        /// The color of the TitleBar when the control is not selected.
        /// </summary>
        protected Color TitleBarUnselectedColor { get; set; }

        /// <summary>
        /// Gets the value that determines the extent to which the TitleBar is shaded.
        /// </summary>
        protected static short TitleBarFading
        {
            // Always 0; passed as the fading argument when SetHeaderShadeColors pushes the header
            // colors to the viewer.
            get { return 0; }
        }

        /// <summary>
        /// This is the control responsible for image rendering.
        /// </summary>
        protected ImageViewer _imageViewer;

        /// <summary>
        /// This is the camera device that the control should be showing live on.
        /// </summary>
        protected VideoOS.Shared.ServerAPI.Camera _cameraDevice;

        /// <summary>
        /// Source of the per-view settings (frame rate, quality, IPIX split mode, zoom, grid and
        /// privacy properties); many paths dereference it without a null check once a camera is
        /// set, so it must be assigned before connecting.
        /// </summary>
        private VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem _viewItem;
        /// <summary>
        /// Replaced through BrowseControllerInBase, which moves the browse event subscriptions and
        /// the bounding box time provider along with it.
        /// </summary>
        private VideoOS.RemoteClient.Application.Controllers.BrowseController.BrowseController _browseController;

        /// <summary>
        /// Fixed by the constructor; when false no thumbnail control or refresh timer exists and
        /// UseDigitalZoom can only become true through ForceDigitalZoom.
        /// </summary>
        protected bool _enableDigitalZoom;
        /// <summary>
        /// When true, ImageViewerUpdateState always sends motiononly="no", whatever the view item's
        /// motion-only setting is.
        /// </summary>
        protected bool _suppressUpdateOnMotionOnly;

        /// <summary>
        /// Extra upward shift of the zoom thumbnail, subtracted from the Y position computed in
        /// UpdateDigitalZoomInfoImageControlPanelSizeAndPosition.
        /// </summary>
        protected int _digitalZoomYOffset = 0;

        /// <summary>
        /// These feature flags decide both which .NET handlers are registered and which events the
        /// ActiveX viewer is told to raise; UnregisterImageViewerEventListeners removes handlers
        /// according to the current values, so they should be set before Initialize.
        /// </summary>
        protected bool _enableRecordedImageDisplayedEvent;
        protected bool _enableSmartSearch;
        protected bool _enableMouseControlledPtz;
        protected bool _enableScrollWheel;
        protected bool _enableMiddleButtonClick;
        protected bool _enableLiveInformationStatePackage;
        /// <summary>
        /// Read by Disconnect: for panoramic-lens cameras the current zoom rectangle is stored in
        /// the DigitalZoomController before disconnecting, and the connect-response handler
        /// restores it on the next connection.
        /// </summary>
        private bool _persistPanoramicLensPtzOnDisconnect = true;

        /// <summary>
        /// This panel wraps the entire ImageViewerControl - apart from the digital zoom info control.
        /// </summary>
        protected System.Windows.Forms.Panel _fullLayoutPanel;

        /// <summary>
        /// This panel wraps the entire ImageViewerControl - including the digital zoom info control.
        /// </summary>
        protected System.Windows.Forms.Panel _imageViewerControlPanel;

        /// <summary>
        /// Hosts only the inner ImageViewer; ShowImageViewer toggles this panel together with its
        /// first child.
        /// </summary>
        protected System.Windows.Forms.Panel _actualImageViewerControlPanel;

        /// <summary>
        /// Bordered thumbnail at the bottom right that shows where the digital zoom rectangle lies
        /// in the full frame; starts hidden and is only filled when digital zoom is enabled.
        /// </summary>
        private System.Windows.Forms.Panel _digitalZoomInfoImageControlPanel;
        protected VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.DigitalZoomInfoUserControl _digitalZoomInfoUserControl;

        /// <summary>
        /// Fills the viewer area behind the viewer host and shows the text set through InfoText;
        /// its clicks go to the same handlers as the host panel.
        /// </summary>
        protected System.Windows.Forms.Label _textLabel;
        /// <summary>
        /// Refreshes the thumbnail image once a second while zoom info is shown;
        /// UpdateDigitalZoomInfoVisibleState starts and stops it.
        /// </summary>
        private System.Windows.Forms.Timer _updateDigitalZoomInfoImageTimer;

        /// <summary>
        /// Switched to eBROWSABLE_DEVICE in Initialize when E-client mode is requested for a
        /// browsable camera, then passed to SetClientMode as a short.
        /// </summary>
        private EClientMode _eClientMode = EClientMode.eSTANDARD_CLIENT;

        protected VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager _controllerManager;

        /// <summary>
        /// _selected gates header colors, mouse PTZ, grid display and which control reacts to
        /// browse navigation and smart search events; _isStandalone lets browse navigation through
        /// without selection.
        /// </summary>
        protected bool _selected = false;
        protected bool _isStandalone = false;
        protected bool _hidden = false;
        protected bool _maximized = false;

        /// <summary>
        /// Time of the last image this control reported while navigating in browse mode, and
        /// whether image-received events are on; a later browse time change to a different time
        /// switches those events off.
        /// </summary>
        private DateTime _onImageReceivedTime;
        private bool _onImageReceivedActive;
        /// <summary>
        /// _multicastEnabled comes from the camera and is cleared after falling back to unicast;
        /// _multicastMode tracks the state of the current connection (Disabled, Stopped or
        /// Started).
        /// </summary>
        protected bool _multicastEnabled;
        protected MulticastMode _multicastMode;
        protected int _multicastPort;
        protected int _multicastSSRC;
        /// <summary>
        /// Share of bad multicast frames above which ImageViewer_MulticastStats drops multicast for
        /// this control; the static constructor may override the 0.25 default.
        /// </summary>
        private static float _maxMulticastFrameRateError = 0.25f;

        /// <summary>
        /// Last frame rate and motion-only values pushed by ImageViewerUpdateState, exposed through
        /// the read-only properties below.
        /// </summary>
        protected int _currentFrameRateValue;
        protected bool _currentUpdateOnMotionValue;

        /// <summary>
        /// Option objects cached by ReadOptionSettings; SetTitleBarSettings and the PTZ click-mode
        /// check cast their Value without null checks, so the options must exist when those run.
        /// </summary>
        protected VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionShowLiveIndicator;
        protected VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionShowTitleBar;
        protected VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionCameraErrorMessages;
        protected VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionServerErrorMessages;
        private VideoOS.RemoteClient.Application.Data.Options.EnumOption _optionDefaultPtzPointAndClickMode;

        private enum EClientMode
        {
            eSTANDARD_CLIENT = 0,
            eBROWSABLE_DEVICE = 1,
        }

        // Settings for the Digital Zoom/Ipix settings.
        internal enum ForceDigitalZoomType
        {
            /// <summary>
            /// The use of Digital Zoom is determined by the <see cref="VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.IIndividualDigitalZoomContentHolder"/> together with the settings of the <see cref="VideoOS.RemoteClient.Application.Managers.DigitalZoomManager"/>.
            /// </summary>
            NoForce = 0,

            /// <summary>
            /// Digital Zoom is enabled regardless of other settings.
            /// </summary>
            ForceEnabled = 1,

            /// <summary>
            /// Digital Zoom is disabled regardless of other settings.
            /// </summary>
            ForceDisabled = 2,
        };

        /// <summary>
        /// Assigning a different value reruns UpdateStates, so viewer settings, thumbnail
        /// visibility, image and zoom area follow the override at once; assigning the current value
        /// does nothing.
        /// </summary>
        internal ForceDigitalZoomType ForceDigitalZoom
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
        private ForceDigitalZoomType _forceDigitalZoom = ForceDigitalZoomType.NoForce;

        /// <summary>
        /// Sends bounding boxes back through IBoundingBoxConsumer.UpdateBoundingBoxes; it receives
        /// the metadata devices through SetDevice and its live or playback mode from
        /// BoundingBoxProviderState.
        /// </summary>
        private VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes.BoundingBoxProviderContainer _boundingBoxProviderContainer;
        /// <summary>
        /// Captured in the constructor; bounding box updates are posted to it, and when the
        /// constructing thread had no context the updates are dropped.
        /// </summary>
        private SynchronizationContext _synchronizationContext;
        /// <summary>
        /// Fixed at construction; when false UpdateRegistrationInBrowseController never touches the
        /// browse controller and recorded image times are not reported to it.
        /// </summary>
        protected readonly bool _registrationInBrowseControllerEnabled;

        #endregion

        #region Construction and Dispose
        /// <summary>
        /// Runs once per process: a setting such as "0.1" is parsed with invariant culture and any
        /// number style, while a missing or unparsable value keeps 0.25.
        /// </summary>
        static ImageViewerControl()
        {
            _maxMulticastFrameRateError = 0.25f;
            string configValue = System.Configuration.ConfigurationManager.AppSettings["ImageViewer.MaxMulticastFrameRateError"];
            float maxMulticastFrameRateError;
            if (!string.IsNullOrEmpty(configValue) && float.TryParse(configValue, NumberStyles.Any, CultureInfo.InvariantCulture, out maxMulticastFrameRateError))
            {
                _maxMulticastFrameRateError = maxMulticastFrameRateError;
            }
        }

        /// <summary>
        /// Delegates to the four-argument constructor with browse controller registration off.
        /// </summary>
        public ImageViewerControl(VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager controllerManager, bool enableDigitalZoom, bool enableIpix)
            : this(controllerManager, enableDigitalZoom, enableIpix, false)
        {
        }

        /// <summary>
        /// Builds the layout: _fullLayoutPanel holds the thumbnail panel and the docked
        /// _imageViewerControlPanel, which in turn holds the viewer host panel and the info label
        /// behind it. The inner ImageViewer is not created here; Create does that.
        /// </summary>
        public ImageViewerControl(VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager controllerManager, bool enableDigitalZoom, bool enableIpix, bool registerInBrowseController)
        {
            // Only the selected color is set here; SetHeaderShadeColors later overwrites both
            // header colors from the theme.
            TitleBarSelectedColor = controllerManager.ThemeController.ContentHolderHeaderColor;

            _registrationInBrowseControllerEnabled = registerInBrowseController;
            _enableDigitalZoom = enableDigitalZoom;

            _currentFrameRateValue = DefaultFrameRateValue;
            _currentUpdateOnMotionValue = DefaultUpdateOnMotionValue;

            _fullLayoutPanel = new System.Windows.Forms.Panel();

            _imageViewerControlPanel = new System.Windows.Forms.Panel();
            _imageViewerControlPanel.BackColor = System.Drawing.Color.Transparent;
            _imageViewerControlPanel.Name = "_imageViewerControlPanel";
            _imageViewerControlPanel.SendToBack();
            // The host panel and the info label (below) share these handlers, so the control can
            // be selected by clicking even while no viewer is shown.
            _imageViewerControlPanel.MouseClick += new MouseEventHandler(_ImageViewerControlPanel_MouseClick);
            _imageViewerControlPanel.MouseDoubleClick += new MouseEventHandler(_ImageViewerControlPanel_MouseDoubleClick);
            _imageViewerControlPanel.SizeChanged += new EventHandler(_imageViewerControlPanel_SizeChanged);

            _actualImageViewerControlPanel = new System.Windows.Forms.Panel();
            _actualImageViewerControlPanel.BackColor = System.Drawing.Color.Transparent;
            _actualImageViewerControlPanel.Name = "_realImageViewerControlPanel";
            _actualImageViewerControlPanel.SendToBack();

            _digitalZoomInfoImageControlPanel = new System.Windows.Forms.Panel();
            _digitalZoomInfoImageControlPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // Starting size and position only;
            // UpdateDigitalZoomInfoImageControlPanelSizeAndPosition recomputes both from the outer
            // panel size before the thumbnail is shown.
            _digitalZoomInfoImageControlPanel.Size = new Size(100, 75);
            _digitalZoomInfoImageControlPanel.Location = new Point(202, 163);
            _digitalZoomInfoImageControlPanel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            _digitalZoomInfoImageControlPanel.Name = "_digitalZoomInfoImageControlPanel";
            _digitalZoomInfoImageControlPanel.Visible = false;

            _textLabel = new System.Windows.Forms.Label();
            _textLabel.Name = "_textLabel";
            _textLabel.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            _textLabel.Font = new Font("Arial", 9);
            _textLabel.TextAlign = ContentAlignment.MiddleCenter;
            _textLabel.Location = new Point(16, 16);
            _textLabel.Size = new Size(288, 224);
            _textLabel.Dock = DockStyle.Fill;
            _textLabel.ForeColor = controllerManager.ThemeController.TextColor;
            _textLabel.MouseClick += new MouseEventHandler(_ImageViewerControlPanel_MouseClick);
            _textLabel.MouseDoubleClick += new MouseEventHandler(_ImageViewerControlPanel_MouseDoubleClick);

            // The thumbnail is added first and the fill panel is sent to back afterwards, so the
            // thumbnail stays in front of the viewer.
            _fullLayoutPanel.Controls.Add(_digitalZoomInfoImageControlPanel);
            _imageViewerControlPanel.Dock = DockStyle.Fill;
            _fullLayoutPanel.Controls.Add(_imageViewerControlPanel);
            _imageViewerControlPanel.SendToBack();

            _actualImageViewerControlPanel.Dock = DockStyle.Fill;
            _imageViewerControlPanel.Controls.Add(_actualImageViewerControlPanel);

            // The label shares the fill area with the viewer host; sending it to back keeps it
            // underneath the viewer while the viewer is visible.
            _imageViewerControlPanel.Controls.Add(_textLabel);
            _textLabel.SendToBack();

            _controllerManager = controllerManager;

            // Initial browse controller; BrowseControllerInBase can swap it later.
            _browseController = _controllerManager.BrowseController;

            // The thumbnail control and its timer exist only with digital zoom enabled, which is
            // why later code checks both for null before use.
            if (_enableDigitalZoom)
            {
                _digitalZoomInfoUserControl = new VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.DigitalZoomInfoUserControl();
                _digitalZoomInfoImageControlPanel.Controls.Clear();
                _digitalZoomInfoUserControl.Dock = DockStyle.Fill;
                _digitalZoomInfoImageControlPanel.Controls.Add(_digitalZoomInfoUserControl);
                _updateDigitalZoomInfoImageTimer = new System.Windows.Forms.Timer();
                _updateDigitalZoomInfoImageTimer.Interval = 1000;
            }

            // Caches the option objects that title bar, error text and PTZ click-mode logic read
            // later.
            ReadOptionSettings();

            // Subscribes to application mode, option, login token, browse, smart search, digital
            // zoom, multicast, recording and time zone events; Dispose removes them through
            // RemoveApplicationEventListeners.
            SetUpApplicationEventListeners();

            _controllerManager.ThemeController.ThemeChangedEvent += new EventHandler<VideoOS.RemoteClient.Application.Controllers.Theme.ThemeChangedEventArgs>(ThemeController_ThemeChangedEvent);

            // Optional override of the browse fade time; the value must parse as an int with the
            // current culture, otherwise 2000 ms stays.
            string configValue = System.Configuration.ConfigurationManager.AppSettings["ImageViewer.FadeImageTimeoutInMilliseconds"];
            int fadeImageTimeoutMs;
            if (!string.IsNullOrEmpty(configValue) && int.TryParse(configValue, out fadeImageTimeoutMs))
            {
                _fadeImageTimeoutMs = fadeImageTimeoutMs;
            }
      
            // The container is given this control as its consumer and the current browse
            // controller as the source of browse time changes.
            _boundingBoxProviderContainer = new VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes.BoundingBoxProviderContainer(this);
            _boundingBoxProviderContainer.SetBrowseTimeChangedProvider(_browseController);
            // Bounding box updates are marshalled to this context, so constructing the control on
            // the UI thread makes those updates run there.
            _synchronizationContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// Theme has changed
        /// </summary>
        void ThemeController_ThemeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.Theme.ThemeChangedEventArgs e)
        {
            // The label color follows the theme, and SetHeaderShadeColors re-reads both header
            // colors and pushes them to the viewer if one exists.
            if (_textLabel != null && _controllerManager != null)
                _textLabel.ForeColor = _controllerManager.ThemeController.TextColor;

            SetHeaderShadeColors();
        }

        /// <summary>
        /// Refreshes the image viewer's time zone based on the time zone manager setting.
        /// </summary>
        private void RefreshImageViewerTimeZone()
        {
            // Does nothing before Create; the connect-response handler calls it after every
            // granted connection so a new connection starts in the selected time zone.
            if (_imageViewer != null)
            {
                _imageViewer.SetTimeZone(_controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone);
            }
        }

        #endregion

        #region ImageViewerControl Event Plumbing

        /// <summary>
        /// Event that is fired when the ImageViewer control receives a mouse Left Click.
        /// Clients can subscribe to this event when they need to know whether
        /// a User has Selected this ImageViewer control.
        /// </summary>
        public event EventHandler ClickEvent;
        /// <summary>
        /// Help method that fires the ClickEvent. Controls that
        /// derives from this control, should override this method.
        /// </summary>
        /// <param name="e">EventArguments</param>
        protected virtual void FireClickEvent(EventArgs e)
        {
            // Raised for left clicks from the viewer, the host panel and the label, and for any
            // mouse-down on the zoom thumbnail.
            if (ClickEvent != null)
            {
                ClickEvent(this, e);
            }
        }

        /// <summary>
        /// Event that is fired when the ImageViewer control receives a mouse Double Click.
        /// Clients can subscribe to this event when they need to know whether
        /// a User has Double Clicked this ImageViewer control.
        /// </summary>
        public event EventHandler DoubleClickEvent;
        /// <summary>
        /// Help method that fires the DoubleClickEvent. Controls that
        /// derives from this control, should override this method.
        /// </summary>
        /// <param name="e">EventArguments</param>
        protected virtual void FireDoubleClickEvent(EventArgs e)
        {
            // Raised from the viewer's double click and from left double clicks on the host panel
            // and label.
            if (DoubleClickEvent != null)
            {
                DoubleClickEvent(this, e);
            }
        }

        /// <summary>
        /// Event that is fired when the ImageViewer control receives a mouse Right Click.
        /// Clients can subscribe to this event when they need to know whether
        /// a User has Right Clicked this ImageViewer control.
        /// </summary>
        public event EventHandler RightClickEvent;
        /// <summary>
        /// Help method that fires the RightClickEvent. Controls that
        /// derives from this control, should override this method.
        /// </summary>
        /// <param name="e">EventArguments</param>
        protected virtual void FireRightClickEvent(EventArgs e)
        {
            // Raised from the viewer's right click and from right clicks on the host panel and
            // label.
            if (RightClickEvent != null)
            {
                RightClickEvent(this, e);
            }
        }

        /// <summary>
        /// Event that is fired when a Live information state package has been received by the <see cref="ImageViewerControl"/>.
        /// Clients can subscribe to this event when they need to know about changes in the (low) overlay text state of the image viewer.
        /// Client scenarios for this event can be:
        ///	- Blink or enlarge and blink the alarm indicator color on opening of a specific  (screen) door.
        ///	- Show a text when a specific event has occurred.
        ///	- React on State Change from "Normal" (Green) to "Open" (Red) on a digital I/O unit.
        /// </summary>
        public event AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler LiveInformationStatePackageChangedEvent;

        /// <summary>
        /// Help method that fires the LiveInformationStatePackageChanged event.
        /// </summary>
        /// <param name="e">EventArguments</param>
        protected virtual void FireLiveInformationStatePackageChangedEvent(AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onLiveInformationStatePackageChangedEvent e)
        {
            // Only reached when ReceiveLiveInformationStatePackages was set before the viewer
            // handlers were registered and the viewer event status was enabled.
            if (LiveInformationStatePackageChangedEvent != null)
            {
                LiveInformationStatePackageChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Event that is fired when the ActiveX image viewer receives a connect response.
        /// </summary>
        public event AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler ImageViewerConnectResponseReceivedEvent;
        /// <summary>
        /// Help method that fires the ConnectionResponseReceived event.
        /// </summary>
        /// <param name="e">EventArguments</param>
        protected virtual void FireImageViewerConnectResponseReceivedEvent(AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot make the invocation hit null.
            AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler tmp = ImageViewerConnectResponseReceivedEvent;
            if (tmp != null)
            {
                tmp(this, e);
            }
        }

        /// <summary>
        /// Event that is fired when the ActiveX image viewer displays a recorded image.
        /// </summary>
        public event AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEventHandler ImageViewerRecordedImageDisplayedEvent;

        /// <summary>
        /// Help method that fires the ImageRecordedImageDisplayed event.
        /// </summary>
        /// <param name="e">EventArguments</param>
        protected virtual void FireImageViewerRecordedImageDisplayedEvent(AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEvent e)
        {
            // Raised after image times have been reported to the browse controller and grid,
            // thumbnail and privacy mask have been refreshed.
            AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEventHandler tmp = ImageViewerRecordedImageDisplayedEvent;
            if (tmp != null)
            {
                tmp(this, e);
            }
        }

        /// <summary>
        /// Event that is fired when the ActiveX image viewer makes a Virtual Joystick Move.
        /// </summary>
        public event AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onVirtualJoystickMoveEventHandler ImageViewerVirtualJoystickMoveEvent;

        /// <summary>
        /// Help method that fires the ImageViewerVirtualJoystickMoveEvent.
        /// </summary>
        /// <param name="moveEvent">Relative position</param>
        protected virtual void FireImageViewerVirtualJoystickMoveEvent(AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onVirtualJoystickMoveEvent moveEvent)
        {
            // Raised after OnVirtualJoystickMove has already invoked the pan/tilt action.
            AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onVirtualJoystickMoveEventHandler tmp = ImageViewerVirtualJoystickMoveEvent;
            if (tmp != null)
            {
                tmp(this, moveEvent);
            }
        }

        #endregion

        #region IAbstractControl Members

        protected VideoOS.RemoteClient.Application.Controllers.BrowseController.BrowseController BrowseControllerInBase
        {
            get { return _browseController; }
            set
            {
                // Only a real change acts: handlers leave the old controller, join the new one,
                // and the bounding box container follows. Browse registration itself goes through
                // _controllerManager.BrowseController, not this field.
                if (_browseController != value)
                {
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

        internal Color DefaultTitlebarSelectedColor
        {
            get
            {
                return TitleBarSelectedColor;
            }
        }

        internal Color DefaultTitlebarUnselectedColor
        {
            get
            {
                return TitleBarUnselectedColor;
            }
        }

        internal static short DefaultTitlebarFading
        {
            get
            {
                return TitleBarFading;
            }
        }

        /// <summary>
        /// Outermost panel that callers put into their layout; it contains the thumbnail and
        /// everything else.
        /// </summary>
        public System.Windows.Forms.Panel Panel
        {
            get { return _fullLayoutPanel; }
        }

        public bool ShowImageViewer
        {
            get
            {
                // Reports only the host panel's visibility; the setter also toggles the first
                // hosted control, which after Create is the inner viewer.
                return _actualImageViewerControlPanel.Visible;
            }
            set
            {
                if (_actualImageViewerControlPanel.Controls.Count > 0)
                    _actualImageViewerControlPanel.Controls[0].Visible = value;
                _actualImageViewerControlPanel.Visible = value;
            }
        }

        public bool ShowDigitalZoomInfo
        {
            get
            {
                return _digitalZoomInfoImageControlPanel.Visible;
            }
            set
            {
                // Showing recomputes size and position first and brings the panel above the
                // viewer; hiding leaves the layout untouched.
                if (value)
                {
                    UpdateDigitalZoomInfoImageControlPanelSizeAndPosition();
                    _digitalZoomInfoImageControlPanel.BringToFront();
                }
                if (_digitalZoomInfoImageControlPanel.Controls.Count > 0)
                    _digitalZoomInfoImageControlPanel.Controls[0].Visible = value;
                _digitalZoomInfoImageControlPanel.Visible = value;
            }
        }

        public string InfoText
        {
            set
            {
                // The label is visible where the viewer does not cover it, for example after
                // ShowImageViewer is set to false.
                _textLabel.Text = value;
            }
        }

        public bool Selectable
        {
            get
            {
                // True exactly when the viewer host panel is visible.
                return IsSelectable();
            }
        }

        public virtual bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // Every assignment pushes the full viewer state again, even when the value did not
                // change.
                _selected = value;
                ImageViewerUpdateState();
            }
        }

        public bool Maximized
        {
            get
            {
                return _maximized;
            }
            set
            {
                // Affects image smoothing, image quality and live buffering in
                // ImageViewerUpdateState.
                _maximized = value;
                ImageViewerUpdateState();
            }
        }

        protected virtual VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType CurrentApplicationMode
        {
            get
            {
                // Virtual so derived controls can base their behavior on a mode other than the
                // application's.
                return _controllerManager.ApplicationController.ApplicationMode;
            }
        }

        public bool Hidden
        {
            get
            {
                return _hidden;
            }
            set
            {
                // Only real changes act. Registration is recomputed first; in live mode hiding
                // stops the stream and showing reconnects when the camera allows live; in browse
                // mode showing jumps to the current browse time, while hiding there stops nothing.
                if (_hidden != value)
                {
                    _hidden = value;
                    UpdateRegistrationInBrowseController();
                    if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
                    {

                        if (_hidden)
                        {
                            ImageViewerLiveStop();
                        }
                        else
                        {
                            if (_cameraDevice != null && _cameraDevice.CameraAccess.Live)
                            {
                                // Connect() reruns HandleApplicationMode, which connects a
                                // disconnected viewer or restarts live on a connected one.
                                Connect();
                            }
                        }
                    }
                    else if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                    {
                        if (!_hidden)
                            ImageViewerGoto(_browseController.BrowseTime);
                    }

                    // The thumbnail is hidden while the control is hidden, through the !Hidden
                    // condition in UpdateDigitalZoomInfoVisibleState.
                    UpdateDigitalZoomInfoVisibleState();
                }
            }
        }

        public bool Focused
        {
            get
            {
                return _fullLayoutPanel.Focused;
            }
        }

        public bool UseDigitalZoom
        {
            get
            {
                // Resolution order: a forced value wins; otherwise a view item and the
                // constructor's enable flag are needed, and the view item's content holder for
                // this window decides, either deferring to the global setting or using its own
                // flag. Any missing piece yields false.
                if (ForceDigitalZoom == ForceDigitalZoomType.ForceEnabled)
                    return true;
                else if (ForceDigitalZoom == ForceDigitalZoomType.ForceDisabled)
                    return false;
                else
                {
                    if (_viewItem != null && _enableDigitalZoom)
                    {
                        // Content holders exist per window, so the window owning this control's
                        // controller manager picks the right one.
                        Guid windowId = _controllerManager.MultiWindowController.GetWindowIdForControllerManager(_controllerManager);
                        IIndividualDigitalZoomContentHolder contentHolder = _viewItem.GetContentHolder(windowId) as IIndividualDigitalZoomContentHolder;
                        if (contentHolder != null)
                        {
                            if (contentHolder.UseGlobalDigitalZoomSetting)
                            {
                                return _controllerManager.DigitalZoomController.GlobalDigitalZoomEnabled;
                            }
                            else
                            {
                                return contentHolder.UseDigitalZoom;
                            }
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets and sets the Camera device currently used by the control.
        /// </summary>
        public virtual VideoOS.Shared.ServerAPI.Camera CameraDevice
        {
            get { return _cameraDevice; }
            set
            {
                // Setting the camera does not connect; it only refreshes the multicast flag and
                // the metadata devices given to the bounding box container. A previous multicast
                // fallback is undone here, because the flag is reloaded from the camera.
                _cameraDevice = value;

                if (_cameraDevice != null)
                {
                    _multicastEnabled = _cameraDevice.MulticastEnabled;
                }
                else
                {
                    _multicastEnabled = false;
                }

                if (_boundingBoxProviderContainer != null)
                {
                    // RelatedMetadataDevices also reads _viewItem, so the filtered device list is
                    // only correct when ViewItem is set before CameraDevice.
                    _boundingBoxProviderContainer.SetDevice(RelatedMetadataDevices);
                }
            }
        }

        /// <summary>
        /// Gets and sets the camera view item currently used by the control.
        /// </summary>
        public VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem ViewItem
        {
            get { return _viewItem; }
            set
            {
                // Moves the property-change subscription from the old item to the new one, so only
                // the current item's privacy mask and bounding box changes reach this control.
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

        public bool EnableBrowseMode { set { _enableBrowseMode = value; } }

        public bool EnableSetupMode { set { _enableSetupMode = value; } }

        /// <summary>
        /// Id set to true, then the rendering will be done according to E-client rules, if false, then standard client rules.
        /// </summary>
        public bool SetEClientMode { set { _setEClientMode = value; } }
        /// <summary>
        /// Read only in Initialize, so it must be set before Initialize to take effect.
        /// </summary>
        protected bool _setEClientMode = false;

        /// <summary>
        /// Like the other feature setters below, this only takes effect the next time
        /// SetImageViewerEvents and RegisterImageViewerEventListeners run.
        /// </summary>
        public bool ReceiveLiveInformationStatePackages { set { _enableLiveInformationStatePackage = value; } }
        public bool SuppressUpdateOnMotionOnly { set { _suppressUpdateOnMotionOnly = value; } }
        public bool EnableRecordedImageDisplayedEvent { set { _enableRecordedImageDisplayedEvent = value; } }
        public bool EnableSmartSearch { set { _enableSmartSearch = value; } }
        public bool EnableMouseControlledPtz { set { _enableMouseControlledPtz = value; } }
        public bool EnableScrollWheel { set { _enableScrollWheel = value; } }
        public bool EnableMiddleButtonClick { set { _enableMiddleButtonClick = value; } }

        /// <summary>
        /// Used to query whether the image viewer control is connected successfully.
        /// Setup pictures and other pictures are not considered to be a connection succeeded
        /// scenario, and will return false. Live and recorded images will return true.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // False before Create and after Close.
                if (_imageViewer == null)
                {
                    return false;
                }

                return _imageViewer.Connected;
            }
        }

        /// <summary>
        /// Allows client to query camera image time on the currently displayed image.
        /// 
        /// This feature is typically used to display the time of a
        /// selected camera in a multi camera setup, ie. when showing
        /// all cameras at once, each image can be appended a status
        /// text with last displayed image time.
        /// </summary>
        public DateTime CurrentImageTime
        {
            get
            {
                // Converts the viewer's double timestamp; there is no null check here, so it may
                // only be read while a viewer exists, as ImageViewerSetShowGridStatus does after
                // checking IsConnected.
                return TimeConverter.FromDouble(_imageViewer.GetCurrentImageTimestamp());
            }
        }

        public int CurrentFrameRateValue
        {
            get { return _currentFrameRateValue; }
        }

        public bool CurrentUpdateOnMotionValue
        {
            get { return _currentUpdateOnMotionValue; }
        }

        /// <summary>
        /// Determines whether the ImageViewerControl is considered to be selected 
        /// or it's in in async browse mode (in which case it's considered as it was selected)
        /// </summary>
        protected virtual bool IsSelectedOrInAsyncBrowse
        {
            get
            {
                // The base version is just the selection state; ImageViewer_onImageReceived uses
                // it to decide whether this control may move the shared browse time.
                return _selected;
            }
        }

        /// <summary>
        /// Set this to false if all image header should not display the camera name.
        /// This is currently used used by the Smart Wall.
        /// </summary>
        public bool DisplayCameraNameInHeader
        {
            set { _displayCameraNameInHeader = value; }
        }

        public void SetTitleTextOffset(short newValue)
        {
            // Stored so Initialize can reapply it to a viewer created later.
            _titleTextOffset = newValue;

            if (_imageViewer != null)
            {
                _imageViewer.SetTitleBarTextOffset(newValue);
            }
        }

        public bool PersistPanoramicLensPtzOnDisconnect
        {
            get { return _persistPanoramicLensPtzOnDisconnect; }
            // Checked by Disconnect together with the camera's panoramic lens flag.
            set { _persistPanoramicLensPtzOnDisconnect = value; }
        }

        protected IList<VideoOS.Shared.ServerAPI.MetadataDevice> RelatedMetadataDevices
        {
            get
            {
                // Builds a new list on each read. For the view item's default camera, a metadata
                // device is included only when bounding box layers are shown and its id is not in
                // DisabledMetadataDeviceIds; for any other camera every related metadata device is
                // included. No camera or no related devices gives an empty list.
                List<VideoOS.Shared.ServerAPI.MetadataDevice> metadataDevices = new List<VideoOS.Shared.ServerAPI.MetadataDevice>();
                if (_cameraDevice != null)
                {
                    // For example, the default camera with ShowBoundingBoxLayers false yields an
                    // empty list even when it has metadata devices, while a camera swapped in by
                    // the user gets them all.
                    bool isDefaultCamera = _viewItem != null && _viewItem.DefaultCameraId == _cameraDevice.DeviceId;
                    if (_cameraDevice.RelatedDevices != null)
                    {
                        foreach (VideoOS.Shared.ServerAPI.Device relatedDevice in _cameraDevice.RelatedDevices)
                        {
                            VideoOS.Shared.ServerAPI.MetadataDevice metadataDevice = relatedDevice as VideoOS.Shared.ServerAPI.MetadataDevice;
                            if (metadataDevice != null)
                            {
                                if (isDefaultCamera)
                                {
                                    if (_viewItem.ShowBoundingBoxLayers)
                                    {
                                        if (!_viewItem.DisabledMetadataDeviceIds.Contains(metadataDevice.DeviceId))
                                        {
                                            metadataDevices.Add(metadataDevice);
                                        }
                                    }
                                }
                                else
                                {
                                    metadataDevices.Add(metadataDevice);
                                }
                            }
                        }
                    }
                }
                return metadataDevices;
            }
        }

        #endregion

        public virtual void Create(ImageViewerType imageViewerType = ImageViewerType.Unspecified)
        {
            // The inner viewer is created once and reused by later calls; each call re-hosts it in
            // the host panel.
            if (_imageViewer == null)
            {
                _imageViewer = new ImageViewer(imageViewerType);
                _imageViewer.Visible = true;
            }
            // Clearing first keeps exactly one control in the host panel, which ShowImageViewer
            // relies on when it toggles Controls[0].
            _actualImageViewerControlPanel.Controls.Clear();
            _imageViewer.SuspendLayout();
            _imageViewer.Dock = DockStyle.Fill;
            _actualImageViewerControlPanel.Controls.Add(_imageViewer);
            _imageViewer.ResumeLayout(true);

            // Forces the underlying control to be created so Initialize can call into it straight
            // away.
            if (!_imageViewer.Created)
                _imageViewer.CreateControl();

            ShowImageViewer = true;

            // Without a camera the viewer exists but stays hidden; HandleApplicationMode applies
            // the same rule later.
            if (_cameraDevice == null)
            {
                ShowImageViewer = false;
                return;
            }

            ShowImageViewer = true;
        }

        public void Initialize()
        {
            // Requires Create first, because the viewer is used here without a null check. Title
            // offset, colors, localization and event statuses are pushed before state and the
            // smart search grid.
            _imageViewer.Initialize();
            _imageViewer.SetTitleBarTextOffset(_titleTextOffset);

            SetHeaderShadeColors();
            _imageViewer.EnableShadowOnTitlebar(0);
            _imageViewer.SetMouseControlledPtzAutoUpdatesDigitalPtzStatus(0);
            ImageViewerLocalizer.Localize(_imageViewer);
            SetImageViewerEvents();
            // E-client rendering is only selected when requested and the current camera is
            // browsable; otherwise the viewer's client mode is left as it is.
            if (_setEClientMode && _cameraDevice != null && _cameraDevice.Browsable)
            {
                _eClientMode = EClientMode.eBROWSABLE_DEVICE;
                _imageViewer.SetClientMode((short)_eClientMode);
            }
            UpdateStates();
            ImageViewerUpdateSmartSearchGrid();
            // Unregistering first keeps repeated Initialize calls from attaching each handler
            // twice.
            UnregisterImageViewerEventListeners();
            RegisterImageViewerEventListeners();
            Enable3DBorder(false);
        }

        public virtual void RegisterImageViewerEventListeners()
        {
            if (_imageViewer == null)
            {
                return;
            }

            // Core handlers are always attached; the optional ones below depend on the feature
            // flags at call time. Most of them also need the matching event status from
            // SetImageViewerEvents before the viewer raises them.
            _imageViewer.onClick += new EventHandler(ImageViewer_onClick);
            _imageViewer.onDoubleClick += new EventHandler(ImageViewer_onDoubleClick);
            _imageViewer.onRightClick += new EventHandler(ImageViewer_onRightClick);
            _imageViewer.onConnectResponseReceived += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(ImageViewer_onConnectResponseReceived);
            _imageViewer.onImageReceived += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageReceivedEventHandler(ImageViewer_onImageReceived);
            _imageViewer.onMulticastStatsEvent += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMulticastStatsEventEventHandler(ImageViewer_MulticastStats);
            _imageViewer.onMouseMove += new EventHandler(_imageViewer_onMouseMove);
            _imageViewer.onClickInHeader += new EventHandler(_imageViewer_onClickInHeader);
            _imageViewer.onImageOrPaintSizeChanged += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageOrPaintSizeChangedEventHandler(_imageViewer_onImageOrPaintSizeChanged);

            if (_enableRecordedImageDisplayedEvent)
            {
                _imageViewer.onRecordedImageDisplayed += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEventHandler(ImageViewer_onRecordedImageDisplayed);
            }
            if (_enableLiveInformationStatePackage)
            {
                _imageViewer.onLiveInformationStatePackageChanged += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler(ImageViewer_onLiveInformationStatePackageChanged);
            }
            if (_enableMiddleButtonClick)
            {
                _imageViewer.onMiddleButtonClick += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMiddleButtonClickEventHandler(ImageViewer_onMiddleButtonClick);
            }
            if (_enableMouseControlledPtz)
            {
                _imageViewer.onMouseControlledPtzCenter += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMouseControlledPtzCenterEventHandler(ImageViewer_onMouseControlledPtzCenter);
                _imageViewer.onMouseControlledPtzRectangle += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMouseControlledPtzRectangleEventHandler(ImageViewer_onMouseControlledPtzRectangle);
                _imageViewer.onVirtualJoystickMove += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onVirtualJoystickMoveEventHandler(_imageViewer_onVirtualJoystickMove);
            }
            if (_enableScrollWheel)
            {
                _imageViewer.onScrollWheel += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onScrollWheelEventHandler(ImageViewer_onScrollWheel);
            }
            if (_enableSmartSearch)
            {
                _imageViewer.onGridMaskChanged += new EventHandler(ImageViewer_onGridMaskChanged);
            }
        }

        public virtual void UnregisterImageViewerEventListeners()
        {
            if (_imageViewer == null)
            {
                return;
            }
            // Mirrors registration using the current flags; removing a handler that was never
            // added is a no-op for standard .NET events.
            _imageViewer.onClick -= new EventHandler(ImageViewer_onClick);
            _imageViewer.onDoubleClick -= new EventHandler(ImageViewer_onDoubleClick);
            _imageViewer.onRightClick -= new EventHandler(ImageViewer_onRightClick);
            _imageViewer.onConnectResponseReceived -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(ImageViewer_onConnectResponseReceived);
            _imageViewer.onImageReceived -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageReceivedEventHandler(ImageViewer_onImageReceived);
            _imageViewer.onMulticastStatsEvent -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMulticastStatsEventEventHandler(ImageViewer_MulticastStats);
            _imageViewer.onMouseMove -= new EventHandler(_imageViewer_onMouseMove);
            _imageViewer.onClickInHeader -= new EventHandler(_imageViewer_onClickInHeader);
            _imageViewer.onImageOrPaintSizeChanged -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageOrPaintSizeChangedEventHandler(_imageViewer_onImageOrPaintSizeChanged);

            if (_enableRecordedImageDisplayedEvent)
            {
                _imageViewer.onRecordedImageDisplayed -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEventHandler(ImageViewer_onRecordedImageDisplayed);
            }
            if (_enableLiveInformationStatePackage)
            {
                _imageViewer.onLiveInformationStatePackageChanged -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler(ImageViewer_onLiveInformationStatePackageChanged);
            }
            if (_enableMiddleButtonClick)
            {
                _imageViewer.onMiddleButtonClick -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMiddleButtonClickEventHandler(ImageViewer_onMiddleButtonClick);
            }
            if (_enableMouseControlledPtz)
            {
                _imageViewer.onMouseControlledPtzCenter -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMouseControlledPtzCenterEventHandler(ImageViewer_onMouseControlledPtzCenter);
                _imageViewer.onMouseControlledPtzRectangle -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMouseControlledPtzRectangleEventHandler(ImageViewer_onMouseControlledPtzRectangle);
                _imageViewer.onVirtualJoystickMove -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onVirtualJoystickMoveEventHandler(_imageViewer_onVirtualJoystickMove);
            }
            if (_enableScrollWheel)
            {
                _imageViewer.onScrollWheel -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onScrollWheelEventHandler(ImageViewer_onScrollWheel);
            }
            if (_enableSmartSearch)
            {
                _imageViewer.onGridMaskChanged -= new EventHandler(ImageViewer_onGridMaskChanged);
            }
        }

        public virtual void Close()
        {
            // Handlers are removed before the viewer is closed. Afterwards most methods return
            // early and Create plus Initialize must run again; controller subscriptions remain
            // until Dispose.
            UnregisterImageViewerEventListeners();
            if (_imageViewer != null)
            {
                _imageViewer.Close();
                _imageViewer.Dispose();
                _imageViewer = null;
            }
        }

        public virtual void Dispose()
        {
            // Undoes the constructor's subscriptions and frees thumbnail resources and the
            // bounding box container; it does not close the inner viewer, which is Close's job.
            if (_viewItem != null)
            {
                _viewItem.PropertyChangedEvent -= _viewItem_PropertyChangedEvent;
            }
            // Removal works because a new delegate for the same method and target compares equal
            // to the subscribed one.
            _controllerManager.ThemeController.ThemeChangedEvent -= new EventHandler<VideoOS.RemoteClient.Application.Controllers.Theme.ThemeChangedEventArgs>(ThemeController_ThemeChangedEvent);
            RemoveApplicationEventListeners();

            if (_updateDigitalZoomInfoImageTimer != null)
            {
                _updateDigitalZoomInfoImageTimer.Dispose();
            }

            if (_digitalZoomInfoUserControl != null)
            {
                _digitalZoomInfoUserControl.Dispose();
            }

            if (_boundingBoxProviderContainer != null)
            {
                _boundingBoxProviderContainer.Dispose();
            }
        }

        public void Connect()
        {
            // Enables viewer events, then lets HandleApplicationMode choose between connecting and
            // restarting for the current mode.
            SetImageViewerEvents();
            HandleApplicationMode(CurrentApplicationMode);
        }

        public void Disconnect(bool isClose)
        {
            // Does nothing without a viewer.
            if (_imageViewer == null)
                return;

            if (_cameraDevice != null)
            {
                // The panoramic rectangle is saved before disconnecting, because
                // ImageViewerGetDigitalZoomRectangle only reads it from a connected viewer.
                if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && PersistPanoramicLensPtzOnDisconnect)
                    _controllerManager.DigitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
            }

            if (isClose == false)
            {
                // isClose true skips clearing the event statuses, since the viewer is about to be
                // closed anyway.
                ResetImageViewerEvents();
            }

            // With multicast started only the multicast stream is torn down through MulticastStop;
            // the unicast Disconnect call is used otherwise.
            if (_multicastMode == MulticastMode.Started)
            {
                MulticastStop();
            }
            else
            {
                _imageViewer.Disconnect();
            }
            // Clearing the device id makes the registration update below unregister this instance.
            _deviceIdForBrowseController = Guid.Empty;
            UpdateRegistrationInBrowseController();
        }

        protected virtual void ResetImageViewerEvents()
        {
            if (_imageViewer != null)
            {
                // Zeroes the statuses that SetImageViewerEvents and the Start methods turn on, so
                // a disconnected viewer stops raising those events and hides the header and
                // new-image signal.
                _imageViewer.SetOnClickEventStatus(0);
                _imageViewer.SetOnDoubleClickEventStatus(0);
                _imageViewer.SetOnRightClickEventStatus(0);
                _imageViewer.SetOnConnectResponseReceivedEventStatus(0);
                _imageViewer.SetSendMouseControlledPtzCommandsToServerStatus(0);
                _imageViewer.SetOnMouseControlledPtzEventStatus(0);
                _imageViewer.SetOnScrollWheelEventStatus(0);
                _imageViewer.SetOnMiddleButtonClickEventStatus(0);
                _imageViewer.SetOnRecordedImageDisplayedEventStatus(0);
                _imageViewer.SetOnGridMaskChangedEventStatus(0);
                _imageViewer.SetShowGridLinesStatus(0);
                _imageViewer.SetAllowMouseControlledGridMaskSelectionStatus(0);
                _imageViewer.SetShowImageHeaderStatus(0, 0, 0, 0);
                _imageViewer.SetShowNewImageSignalStatus(0);
                _imageViewer.SetOnClickInHeaderEventStatus(0);
                _imageViewer.SetOnMouseMoveEventStatus(0);
                _imageViewer.SetOnImageOrPaintSizeChangedEventStatus(0);
            }
        }

        public void ImageViewerClearMotionOccurredSignal()
        {
            // This and the other signal-clearing wrappers below forward to the viewer and silently
            // do nothing before Create or after Close.
            if (_imageViewer == null)
            {
                return;
            }

            _imageViewer.ClearMotionOccurredSignal();
        }

        public void ImageViewerClearEventOccurredSignal()
        {
            if (_imageViewer == null)
            {
                return;
            }

            _imageViewer.ClearEventOccurredSignal();
        }

        public void ImageViewerClearServerLostConnectionToCameraSignal()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.ClearServerLostConnectionToCameraSignal();
        }

        public void ImageViewerClearServerDatabaseFailSignal()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.ClearServerDatabaseFailSignal();
        }

        public void ImageViewerClearLiveFeedStoppedSignal()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.ClearLiveFeedStoppedSignal();
        }

        public void ImageViewerClearServerRunningOutOfDiskSpaceSignal()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.ClearServerRunningOutOfDiskSpaceSignal();
        }

        public void ImageViewerClearAllSignals()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.ClearAllSignals();
        }

        public int ImageViewerGetIpixSplitMode()
        {
            if (_imageViewer == null)
            {
                // Returns 0 when there is no viewer.
                return 0;
            }

            return _imageViewer.GetIpixSplitMode();
        }

        public void ImageViewerSetIpixViewpoint(int viewPointIndex, double pan, double tilt, double zoom)
        {
            if (_imageViewer == null)
            {
                return;
            }

            // Index is narrowed to short and the angles to float before being passed on.
            _imageViewer.SetIpixViewpoint((short)viewPointIndex, (float)pan, (float)tilt, (float)zoom);
        }

        public void GetIpixViewPointHomePosition(int viewPointIndex, out double pan, out double tilt, out double zoom)
        {
            // With no camera all three values are 0. With a camera, _viewItem must be set.
            if (_cameraDevice == null)
            {
                pan = 0;
                tilt = 0;
                zoom = 0;
                return;
            }

            // Values saved by Save360LensViewpoint are read back under keys such as
            // IpixViewPointPan_0, with the index formatted in invariant culture.
            string strPan = _viewItem.GetProperty("IpixViewPointPan_" + Convert.ToString(viewPointIndex, CultureInfo.InvariantCulture));
            string strTilt = _viewItem.GetProperty("IpixViewPointTilt_" + Convert.ToString(viewPointIndex, CultureInfo.InvariantCulture));
            string strZoom = _viewItem.GetProperty("IpixViewPointZoom_" + Convert.ToString(viewPointIndex, CultureInfo.InvariantCulture));

            // All three properties must exist; if, say, only IpixViewPointPan_1 is stored, all
            // three values come from the camera's home position instead.
            if (strPan != null && strTilt != null && strZoom != null)
            {
                pan = Convert.ToDouble(strPan, NumberFormatInfo.InvariantInfo);
                tilt = Convert.ToDouble(strTilt, NumberFormatInfo.InvariantInfo);
                zoom = Convert.ToDouble(strZoom, NumberFormatInfo.InvariantInfo);
            }
            else
            {
                pan = _cameraDevice.IpixSettings.Homeposition.Pan;
                tilt = _cameraDevice.IpixSettings.Homeposition.Tilt;
                zoom = _cameraDevice.IpixSettings.Homeposition.Zoom;
            }
        }

        /// <summary>
        /// Updates the titlebar settings.
        /// </summary>
        public void UpdateContext()
        {
            // Reapplies error texts, title bar and live indicator settings from options and the
            // view item.
            SetTitleBarSettings();
        }

        /// <summary>
        /// Updates states.
        /// </summary>
        public void UpdateStates()
        {
            // Viewer settings come first, then thumbnail visibility, then its image and zoom area,
            // which both return early while the thumbnail is hidden.
            ImageViewerUpdateState();
            UpdateDigitalZoomInfoVisibleState();
            UpdateDigitalZoomInfoImage();
            UpdateDigitalZoomInfoArea();
        }

        public System.Drawing.Bitmap GetCurrentDisplayedImageAsBitmap()
        {
            if (_imageViewer != null)
            {
                // Returns null when there is no viewer.
                return _imageViewer.GetCurrentDisplayedImageAsBitmap();
            }

            return null;
        }

        public short GetCurrentDisplayedImageAsBitmap2(short nImageColorFormat, short bDigitalZoomAreaOnly,
                                                ref object pImageData, ref long pllImageMilliseconds, ref short pnImageWidth, ref short pnImageHeight, ref short pnImageStride)
        {
            if (_imageViewer != null)
            {
                // Returns 0 without a viewer; UpdateDigitalZoomInfoImage treats a non-zero result
                // from the same call as success.
                return _imageViewer.GetCurrentDisplayedImageAsBitmap2(nImageColorFormat, bDigitalZoomAreaOnly,
                                                ref pImageData, ref pllImageMilliseconds, ref pnImageWidth, ref pnImageHeight, ref pnImageStride);
            }

            return 0;
        }

        public void SendToFront()
        {
            // Only re-docks the outer panel to fill its parent; z-order is not changed.
            _fullLayoutPanel.Dock = DockStyle.Fill;
        }

        public void SendToBack()
        {
            // Undocks and moves the outer panel behind its siblings.
            _fullLayoutPanel.Dock = DockStyle.None;
            _fullLayoutPanel.SendToBack();
        }

        public void Focus()
        {
            _fullLayoutPanel.Focus();
        }

        /// <summary>
        /// Method to be called when Application Event Plumbing needs to be updated.
        /// This is public for the playback forms that don't close the views which will make it possible for them
        /// to clean and set up the delegates.
        /// </summary>
        public void ReconnectApplicationEventListeners()
        {
            // Removing first keeps each handler attached exactly once.
            RemoveApplicationEventListeners();
            SetUpApplicationEventListeners();
        }

        #region Overlay Related Methods

        public void EnableAllOverlayedTexts(bool enabled)
        {
            if (_imageViewer != null)
            {
                // The overlay methods turn bools into the 0/1 shorts the viewer expects.
                _imageViewer.EnableAllOverlayedTexts(enabled ? (short)1 : (short)0);
            }
        }

        public void EnableServerErrorOverlayedTexts(bool enable)
        {
            // Server error texts are the lost-connection-to-camera and database-fail messages,
            // toggled together.
            EnableOverlayedText(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds.OverlayedTextId_ServerLostConnectionToCamera, enable, false);
            EnableOverlayedText(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds.OverlayedTextId_ServerDatabaseFail, enable, false);
        }

        public void EnableCameraErrorOverlayedTexts(bool enable, bool blank)
        {
            // blank is passed through for the live-feed-stopped text; SetTitleBarSettings passes
            // true when the camera error option is Blank.
            EnableOverlayedText(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds.OverlayedTextId_LiveFeedStopped, enable, blank);
        }

        public void EnableOverlayedText(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds textIds, bool enable, bool blank)
        {
            if (_imageViewer != null)
                _imageViewer.EnableOverlayedText2(textIds, enable ? (short)1 : (short)0, blank ? (short)1 : (short)0);
        }

        #endregion // overlay related methods

        #region Other public methods (plugin support)

        /// <summary>
        /// Use this method to switch between the old border look (sunken) and the new border (flat line).
        /// </summary>
        /// <param name="enabled"></param>
        public void Enable3DBorder(bool enabled)
        {
            // Initialize calls this with false for every viewer it sets up.
            if (_imageViewer != null)
                _imageViewer.Enable3DBorder(enabled ? (short)1 : (short)0);
        }

        protected void HandleMouseWheel(int delta)
        {
            // Wheel zoom needs a camera, a selected control and a non-IPIX camera.
            if (_cameraDevice == null)
            {
                return;
            }

            if (!_selected)
            {
                return;
            }

            //No zoom support for IPIX
            if (_cameraDevice.IpixSettings.IpixEnabled)
            {
                return;
            }

            // Local zoom: negative delta zooms out and anything else, including 0, zooms in,
            // except in setup mode where the wheel is ignored. For example delta -120 gives
            // ZoomOut.
            if (UseDigitalZoom || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode)
                {
                    return;
                }

                if (delta < 0)
                {
                    ImageViewerDigitalZoomPtz(VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.ZoomOut);
                }
                else
                {
                    ImageViewerDigitalZoomPtz(VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.ZoomIn);
                }
            }
            else
            {
                // Optical zoom needs manual PTZ rights, a zoom capability that supports relative
                // moves, and live mode.
                bool controlPtz = _cameraDevice.CameraAccess.PtzSecurity.ManualControl;
                if (!controlPtz)
                {
                    return;
                }

                Capability zoomCapability = _cameraDevice.PtzSettings.GetCapability("zoom");
                if (zoomCapability == null || zoomCapability.Relative == false)
                {
                    return;
                }

                if (CurrentApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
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
                    // The action is looked up by type and invoked by its full name with the camera
                    // id and a true flag.
                    ActionsManager.Invoke(action.FullName, new object[] { _cameraDevice.DeviceId, true });
                }
            }
        }

        /// <summary>
        /// Sets the given 360 Lens preset.
        /// </summary>
        /// <param name="ipixPresetName">Name of the preset</param>
        public void Set360LensPreset(string ipixPresetName)
        {
            // Only IPIX cameras receive the preset; other cameras and no camera ignore the call.
            if (_cameraDevice == null)
            {
                return;
            }

            if (_cameraDevice.IpixSettings.IpixEnabled)
            {
                ImageViewerIpixPreset(ipixPresetName);
            }
        }

        /// <summary>
        /// Saves the current 360 Lens viewpoint as the users default viewpoint. On a new connection to the camera, that viewpoint will be displayed.
        /// </summary>
        public void Save360LensViewpoint()
        {
            if (_cameraDevice == null)
            {
                return;
            }

            // IPIX saves pan, tilt and zoom for every viewpoint of the view item's split mode;
            // panoramic lenses save the current digital zoom rectangle under index-0 keys. Values
            // are written in invariant culture so later reads do not depend on locale.
            if (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                if (_cameraDevice.IpixSettings.IpixEnabled)
                {
                    // The stored int split mode is converted to the enum to ask how many
                    // viewpoints it has; a mode with four viewpoints writes twelve properties.
                    VideoOS.RemoteClient.Application.Data.Configuration.IpixSplitModes splitMode = (VideoOS.RemoteClient.Application.Data.Configuration.IpixSplitModes)Enum.ToObject(typeof(VideoOS.RemoteClient.Application.Data.Configuration.IpixSplitModes), _viewItem.IpixSplitMode);
                    int numberOfViewpoints = VideoOS.RemoteClient.Application.Data.Configuration.Ipix.GetNumberOfViewpoints(splitMode);
                    for (int i = 0; i < numberOfViewpoints; i++)
                    {
                        double pan, tilt, zoom;
                        ImageViewerGetIpixViewpoint(i, out pan, out tilt, out zoom);

                        string propertyName = "IpixViewPointPan_" + Convert.ToString(i, CultureInfo.InvariantCulture);
                        _viewItem.SetProperty(propertyName, Convert.ToString(pan, NumberFormatInfo.InvariantInfo));
                        propertyName = "IpixViewPointTilt_" + Convert.ToString(i, CultureInfo.InvariantCulture);
                        _viewItem.SetProperty(propertyName, Convert.ToString(tilt, NumberFormatInfo.InvariantInfo));
                        propertyName = "IpixViewPointZoom_" + Convert.ToString(i, CultureInfo.InvariantCulture);
                        _viewItem.SetProperty(propertyName, Convert.ToString(zoom, NumberFormatInfo.InvariantInfo));
                    }
                }
                else
                {
                    // save the panoramic viewpoint
                    string propertyName;
                    // When the viewer is not connected this is the parameterless rectangle, and
                    // its values are saved as they are.
                    DigitalZoomController.DigitalZoomRectangle panoramicDigitalZoomRectangle = ImageViewerGetDigitalZoomRectangle();

                    propertyName = "PanoramicViewPointRefSizeWidth_" + Convert.ToString(0, CultureInfo.InvariantCulture);
                    _viewItem.SetProperty(propertyName, Convert.ToString(panoramicDigitalZoomRectangle.RefSize.Width, NumberFormatInfo.InvariantInfo));
                    propertyName = "PanoramicViewPointRefSizeHeight_" + Convert.ToString(0, CultureInfo.InvariantCulture);
                    _viewItem.SetProperty(propertyName, Convert.ToString(panoramicDigitalZoomRectangle.RefSize.Height, NumberFormatInfo.InvariantInfo));

                    propertyName = "PanoramicViewPointZoomRectangleX_" + Convert.ToString(0, CultureInfo.InvariantCulture);
                    _viewItem.SetProperty(propertyName, Convert.ToString(panoramicDigitalZoomRectangle.ZoomRectangle.X, NumberFormatInfo.InvariantInfo));
                    propertyName = "PanoramicViewPointZoomRectangleY_" + Convert.ToString(0, CultureInfo.InvariantCulture);
                    _viewItem.SetProperty(propertyName, Convert.ToString(panoramicDigitalZoomRectangle.ZoomRectangle.Y, NumberFormatInfo.InvariantInfo));
                    propertyName = "PanoramicViewPointZoomRectangleWidth_" + Convert.ToString(0, CultureInfo.InvariantCulture);
                    _viewItem.SetProperty(propertyName, Convert.ToString(panoramicDigitalZoomRectangle.ZoomRectangle.Width, NumberFormatInfo.InvariantInfo));
                    propertyName = "PanoramicViewPointZoomRectangleHeight_" + Convert.ToString(0, CultureInfo.InvariantCulture);
                    _viewItem.SetProperty(propertyName, Convert.ToString(panoramicDigitalZoomRectangle.ZoomRectangle.Height, NumberFormatInfo.InvariantInfo));
                }

                // One notification after all properties are written, not one per property.
                _viewItem.NotifyModified();
            }
        }

        /// <summary>
        /// Loads the current 360 Lens viewpoint that was saved earlier by Save360LensViewpoint.
        /// </summary>
        public void Load360LensViewpoint()
        {
            if (_cameraDevice == null)
            {
                return;
            }

            // IPIX restores each viewpoint from saved or home values; panoramic lenses apply the
            // view item's home rectangle.
            if (_cameraDevice.IpixSettings.IpixEnabled)
            {
                SetIpixViewpointHomePositions();
            }
            else if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                DigitalZoomController.DigitalZoomRectangle panoramicDigitalZoomRectangle = _viewItem.GetPanoramicViewpointHomePositions();
                // Right and Bottom of a Rectangle lie one past the last pixel, so 1 is subtracted:
                // a ZoomRectangle at (10, 20) sized 50x40 is sent as left 10, top 20, right 59,
                // bottom 59.
                ImageViewerPtzRectangleAbsolute(panoramicDigitalZoomRectangle.RefSize.Width, panoramicDigitalZoomRectangle.RefSize.Height, panoramicDigitalZoomRectangle.ZoomRectangle.Left, panoramicDigitalZoomRectangle.ZoomRectangle.Top, panoramicDigitalZoomRectangle.ZoomRectangle.Right - 1, panoramicDigitalZoomRectangle.ZoomRectangle.Bottom - 1);
            }
        }

        #endregion // Other public methods (plugin support)

        #region Protected methods

        protected virtual bool ShouldRegisterInBrowseController()
        {
            // Hook for derived controls to opt out; the base always wants registration.
            return true;
        }

        protected virtual void UpdateRegistrationInBrowseController()
        {
            // Registers only when enabled at construction, allowed by the hook, in browse mode,
            // visible, with a viewer and a known device id; any other combination unregisters this
            // instance. Callers rerun it after changes to Hidden, mode, connection and device id.
            if (!_registrationInBrowseControllerEnabled)
                return;

            // should it be registered ?
            if (ShouldRegisterInBrowseController() &&
                CurrentApplicationMode == ApplicationController.ApplicationModeType.BrowseMode &&
                !_hidden && _imageViewer != null && _deviceIdForBrowseController != Guid.Empty)
            {
                _controllerManager.BrowseController.RegisterDeviceInstance(_deviceIdForBrowseController,
                                                                           _instanceIdForBrowseController);
            }
            else
            {
                _controllerManager.BrowseController.UnRegisterDeviceInstance(_instanceIdForBrowseController);
            }
        }

        /// <summary>
        /// Set ImageViewer event status.
        /// </summary>
        protected virtual void SetImageViewerEvents()
        {
            if (_imageViewer != null)
            {
                // Turns on the events that are always wanted and sets the optional ones from the
                // feature flags.
                _imageViewer.SetOnClickEventStatus(1);
                _imageViewer.SetOnDoubleClickEventStatus(1);
                _imageViewer.SetOnRightClickEventStatus(1);
                _imageViewer.SetOnConnectResponseReceivedEventStatus(1);
                // The viewer does not send mouse PTZ commands to the server itself;
                // ImageViewer_onMouseControlledPtzCenter and
                // ImageViewer_onMouseControlledPtzRectangle decide where each command goes.
                _imageViewer.SetSendMouseControlledPtzCommandsToServerStatus(0);
                _imageViewer.SetOnClickInHeaderEventStatus(1);
                _imageViewer.SetOnMouseMoveEventStatus(1);
                _imageViewer.SetOnRecordedImageDisplayedEventStatus(_enableRecordedImageDisplayedEvent ? (short)1 : (short)0);
                _imageViewer.SetOnMouseControlledPtzEventStatus(_enableMouseControlledPtz ? (short)1 : (short)0);
                _imageViewer.SetOnScrollWheelEventStatus(_enableScrollWheel ? (short)1 : (short)0);
                _imageViewer.SetOnMiddleButtonClickEventStatus(_enableMiddleButtonClick ? (short)1 : (short)0);
                _imageViewer.SetOnGridMaskChangedEventStatus(_enableSmartSearch ? (short)1 : (short)0);
                _imageViewer.SetShowGridLinesStatus(_enableSmartSearch ? (short)1 : (short)0);
                _imageViewer.SetAllowMouseControlledGridMaskSelectionStatus(_enableSmartSearch ? (short)1 : (short)0);
                _imageViewer.SetOnLiveInformationStatePackageChangedEventStatus(_enableLiveInformationStatePackage ? (short)1 : (short)0);
                _imageViewer.SetOnImageOrPaintSizeChangedEventStatus(1);
            }
        }

        #endregion // "Protected" methods

        #region Private methods

        /// <summary>
        /// Sets up application event listeners.
        /// </summary>
        private void SetUpApplicationEventListeners()
        {
            // The changing event stops live before a switch; the changed event reruns mode
            // handling and browse registration.
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += new VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeChangedEventHandler(ApplicationController_ApplicationModeChangedEvent);
            _controllerManager.ApplicationController.ApplicationModeChangingEvent += new VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeChangingEventHandler(ApplicationController_ApplicationModeChangingEvent);
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;

            // Login token changes for the camera's server push a fresh camera configuration to the
            // viewer.
            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += new EventHandler<LoginTokenEventArgs>(ServerCommandController_LoginTokenChangedEvent);

            SetUpBrowseEventListeners();

            // Smart search events update grid display, exclude regions and the motion overlay.
            _controllerManager.SmartSearchController.ShowGridChangedEvent += new EventHandler(SmartSearchController_ShowGridChangedEvent);
            _controllerManager.SmartSearchController.ExcludeRegionsSelectStateChangedEvent += new EventHandler(SmartSearchController_ExcludeRegionsSelectStateChangedEvent);
            _controllerManager.SmartSearchController.InvertExcludeRegionsEvent += new EventHandler(SmartSearchController_InvertExcludeRegionsEvent);
            _controllerManager.SmartSearchController.ClearExcludeRegionEvent += new EventHandler(SmartSearchController_ClearExcludeRegionEvent);
            _controllerManager.SmartSearchController.SetMotionOverlayEvent += new VideoOS.RemoteClient.Application.Controllers.SmartSearchController.SmartSearchController.SetMotionOverlayEventHandler(SmartSearchController_SetMotionOverlayEvent);
            _controllerManager.SmartSearchController.CurrentSmartSearchGridChangedEvent += new VideoOS.RemoteClient.Application.Controllers.SmartSearchController.SmartSearchController.CurrentSmartSearchGridChangedEventHandler(SmartSearchController_CurrentSmartSearchGridChangedEvent);

            DigitalZoomController.GlobalDigitalZoomEnabledChangedEvent += new EventHandler(DigitalZoomController_GlobalDigitalZoomEnabledChangedEvent);
            // Digital zoom events move the local zoom and keep it in step with the rectangle
            // stored per view item.
            _controllerManager.DigitalZoomController.DigitalZoomPtzEvent += new VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomController.DigitalZoomPtzEventHandler(DigitalZoomController_DigitalZoomPtzEvent);
            _controllerManager.DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent += new VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomController.CurrentDigitalZoomRectangleChangedEventHandler(DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent);

            _controllerManager.ServerCommandController.MulticastConfigEvent += new VideoOS.RemoteClient.Application.Controllers.ServerCommandController.MulticastConfigEventHandler(ServerCommandController_MulticastConfigEvent);

            if (_digitalZoomInfoUserControl != null)
            {
                // Thumbnail interactions: dragging its rectangle pans, the wheel zooms and
                // mouse-down selects the control.
                _digitalZoomInfoUserControl.ZoomRectangleMovedByUserEvent += new EventHandler(_digitalZoomInfoUserControl_ZoomRectangleMovedByUserEvent);
                _digitalZoomInfoUserControl.MouseWheel += new MouseEventHandler(_digitalZoomInfoUserControl_MouseWheel);
                _digitalZoomInfoUserControl.MouseDown += new MouseEventHandler(_digitalZoomInfoUserControl_MouseDown);
            }

            if (_updateDigitalZoomInfoImageTimer != null)
            {
                _updateDigitalZoomInfoImageTimer.Interval = 1000;
                _updateDigitalZoomInfoImageTimer.Tick += new EventHandler(_updateDigitalZoomInfoImageTimer_Tick);
            }

            // Recording changes can refresh a stopped browse image.
            _controllerManager.ServiceChannelController.RecordingsChanged += new VideoOS.RemoteClient.Application.Controllers.ServiceChannelController.RecordingsChangedEventHandler(ServiceChannelController_RecordingsChanged);
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += new EventHandler<TimeZoneChangedEventArgs>(TimeZoneManager_SelectedTimeZoneChanged);

        }

        /// <summary>
        /// Sets up browse controller event listeners.
        /// </summary>
        private void SetUpBrowseEventListeners()
        {
            // Null-safe; BrowseControllerInBase calls it again after swapping controllers.
            if (_browseController != null)
            {
                _browseController.browseTimeChangedEvent += new VideoOS.RemoteClient.Application.Controllers.BrowseController.BrowseTimeChangedEventHandler(BrowseController_browseTimeChangedEvent);
                _browseController.PlaybackSpeedChangedEvent += new EventHandler<VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackSpeedEventArgs>(BrowseController_PlaybackSpeedChangedEvent);
                _browseController.PlaybackModeChangedEvent += new VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeChangedEventHandler(BrowseController_PlaybackModeChangedEvent);
                _browseController.BrowseGotoEvent += new VideoOS.RemoteClient.Application.Controllers.BrowseController.BrowseGotoChangedEventHandler(BrowseController_BrowseGotoChangedEvent);
                _browseController.BrowseBeginEvent += new EventHandler(BrowseController_BrowseBeginEvent);
                _browseController.BrowseEndEvent += new EventHandler(BrowseController_BrowseEndEvent);
                _browseController.BrowseNextEvent += new EventHandler(BrowseController_BrowseNextEvent);
                _browseController.BrowsePreviousEvent += new EventHandler(BrowseController_BrowsePreviousEvent);
                _browseController.BrowseNextSequenceEvent += new EventHandler(BrowseController_BrowseNextSequenceEvent);
                _browseController.BrowsePreviousSequenceEvent += new EventHandler(BrowseController_BrowsePreviousSequenceEvent);
            }
        }

        /// <summary>
        /// Removes application event listeners.
        /// </summary>
        private void RemoveApplicationEventListeners()
        {
            _controllerManager.ApplicationController.ApplicationModeChangedEvent -= new VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeChangedEventHandler(ApplicationController_ApplicationModeChangedEvent);
            _controllerManager.ApplicationController.ApplicationModeChangingEvent -= new VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeChangingEventHandler(ApplicationController_ApplicationModeChangingEvent);
            // The option manager is null-checked here before its handler is removed.
            if (_controllerManager.ApplicationController.OptionManager != null)
            {
                _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            }

            _controllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= new EventHandler<LoginTokenEventArgs>(ServerCommandController_LoginTokenChangedEvent);

            // Browse handlers are removed from whichever controller _browseController currently
            // points to.
            RemoveBrowseEventListeners();

            _controllerManager.SmartSearchController.ShowGridChangedEvent -= new EventHandler(SmartSearchController_ShowGridChangedEvent);
            _controllerManager.SmartSearchController.ExcludeRegionsSelectStateChangedEvent -= new EventHandler(SmartSearchController_ExcludeRegionsSelectStateChangedEvent);
            _controllerManager.SmartSearchController.InvertExcludeRegionsEvent -= new EventHandler(SmartSearchController_InvertExcludeRegionsEvent);
            _controllerManager.SmartSearchController.ClearExcludeRegionEvent -= new EventHandler(SmartSearchController_ClearExcludeRegionEvent);
            _controllerManager.SmartSearchController.SetMotionOverlayEvent -= new VideoOS.RemoteClient.Application.Controllers.SmartSearchController.SmartSearchController.SetMotionOverlayEventHandler(SmartSearchController_SetMotionOverlayEvent);
            _controllerManager.SmartSearchController.CurrentSmartSearchGridChangedEvent -= new VideoOS.RemoteClient.Application.Controllers.SmartSearchController.SmartSearchController.CurrentSmartSearchGridChangedEventHandler(SmartSearchController_CurrentSmartSearchGridChangedEvent);

            DigitalZoomController.GlobalDigitalZoomEnabledChangedEvent -= new EventHandler(DigitalZoomController_GlobalDigitalZoomEnabledChangedEvent);
            _controllerManager.DigitalZoomController.DigitalZoomPtzEvent -= new VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomController.DigitalZoomPtzEventHandler(DigitalZoomController_DigitalZoomPtzEvent);
            _controllerManager.DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent -= new VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomController.CurrentDigitalZoomRectangleChangedEventHandler(DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent);

            _controllerManager.ServerCommandController.MulticastConfigEvent -= new VideoOS.RemoteClient.Application.Controllers.ServerCommandController.MulticastConfigEventHandler(ServerCommandController_MulticastConfigEvent);

            if (_digitalZoomInfoUserControl != null)
            {
                _digitalZoomInfoUserControl.ZoomRectangleMovedByUserEvent -= new EventHandler(_digitalZoomInfoUserControl_ZoomRectangleMovedByUserEvent);
                _digitalZoomInfoUserControl.MouseWheel -= new MouseEventHandler(_digitalZoomInfoUserControl_MouseWheel);
                _digitalZoomInfoUserControl.MouseDown -= new MouseEventHandler(_digitalZoomInfoUserControl_MouseDown);
            }

            if (_updateDigitalZoomInfoImageTimer != null)
            {
                _updateDigitalZoomInfoImageTimer.Tick -= new EventHandler(_updateDigitalZoomInfoImageTimer_Tick);
            }

            _controllerManager.ServiceChannelController.RecordingsChanged -= new VideoOS.RemoteClient.Application.Controllers.ServiceChannelController.RecordingsChangedEventHandler(ServiceChannelController_RecordingsChanged);
            _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged -= new EventHandler<TimeZoneChangedEventArgs>(TimeZoneManager_SelectedTimeZoneChanged);
        }

        /// <summary>
        /// Removes browse controller event listeners.
        /// </summary>
        protected void RemoveBrowseEventListeners()
        {
            if (_browseController != null)
            {
                _browseController.browseTimeChangedEvent -= new VideoOS.RemoteClient.Application.Controllers.BrowseController.BrowseTimeChangedEventHandler(BrowseController_browseTimeChangedEvent);
                _browseController.PlaybackSpeedChangedEvent -= new EventHandler<VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackSpeedEventArgs>(BrowseController_PlaybackSpeedChangedEvent);
                _browseController.PlaybackModeChangedEvent -= new VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeChangedEventHandler(BrowseController_PlaybackModeChangedEvent);
                _browseController.BrowseGotoEvent -= new VideoOS.RemoteClient.Application.Controllers.BrowseController.BrowseGotoChangedEventHandler(BrowseController_BrowseGotoChangedEvent);
                _browseController.BrowseBeginEvent -= new EventHandler(BrowseController_BrowseBeginEvent);
                _browseController.BrowseEndEvent -= new EventHandler(BrowseController_BrowseEndEvent);
                _browseController.BrowseNextEvent -= new EventHandler(BrowseController_BrowseNextEvent);
                _browseController.BrowsePreviousEvent -= new EventHandler(BrowseController_BrowsePreviousEvent);
                _browseController.BrowseNextSequenceEvent -= new EventHandler(BrowseController_BrowseNextSequenceEvent);
                _browseController.BrowsePreviousSequenceEvent -= new EventHandler(BrowseController_BrowsePreviousSequenceEvent);
            }
        }

        private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
        {
            RefreshImageViewerTimeZone();
        }

        protected virtual void _imageViewerControlPanel_SizeChanged(object sender, EventArgs e)
        {
            // Re-fits the thumbnail only while the outer panel is visible; ShowDigitalZoomInfo
            // recomputes the layout whenever the thumbnail is shown again.
            if (_fullLayoutPanel.Visible)
            {
                UpdateDigitalZoomInfoImageControlPanelSizeAndPosition();
            }
        }

        protected void OptionManager_OptionChanged(object sender, VideoOS.RemoteClient.Application.Data.Options.OptionChangedEventArgs e)
        {
            // Only these options affect the viewer; they are reread into the cached fields before
            // state is pushed, so error texts, title bar, live indicator, deinterlacing and PTZ
            // click mode follow at once.
            if (e.OptionId == OptionId.CameraErrorMessages ||
                e.OptionId == OptionId.ServerErrorMessages ||
                e.OptionId == OptionId.ShowLiveIndicator ||
                e.OptionId == OptionId.ShowTitleBar ||
                e.OptionId == OptionId.SaveCompleteSuccess ||
                e.OptionId == OptionId.DeinterlacingOption ||
                e.OptionId == OptionId.DefaultPtzPointAndClickMode)
            {
                ReadOptionSettings();
                ImageViewerUpdateState();
            }
        }

        private void ApplicationController_ApplicationModeChangingEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeChangedEventArgs e)
        {
            // Compares the current mode with the mode named in the event, so leaving live mode
            // stops the live stream, and multicast with it, before the switch happens.
            if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode && e.ApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
            {
                ImageViewerLiveStop();
            }
        }

        protected virtual void ApplicationController_ApplicationModeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeChangedEventArgs e)
        {
            // Connects or restarts for the new mode, then adds or removes browse registration,
            // which only exists in browse mode.
            HandleApplicationMode(CurrentApplicationMode);
            UpdateRegistrationInBrowseController();
        }

        protected virtual void MulticastStop()
        {
            // Only acts while multicast runs: the server registration is removed and processed,
            // address and port are cleared and the multicast stream is closed, leaving the mode
            // Stopped.
            if (_multicastMode == MulticastMode.Started)
            {
                _controllerManager.ServerCommandController.UnregisterMulticastDevice(_cameraDevice.DeviceId);
                _controllerManager.ServerCommandController.ProcessDeletedMulticastDevices();
                _multicastMode = MulticastMode.Stopped;
                _multicastIPAddress = string.Empty;
                _multicastPort = 0;
                _imageViewer.DisconnectMulticast();
            }
        }

        protected void HandleApplicationMode(VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType applicationMode)
        {
            //no initialization if the device is empty or the image viewer is disposed (fast switch between windows)
            if (_cameraDevice == null || _imageViewer == null)
            {
                ShowImageViewer = false;
                return;
            }

            // Applied in every mode; this dereferences _viewItem, so a camera without a view item
            // cannot get past this point.
            ImageViewerSetIpixSplitMode(_viewItem.IpixSplitMode);
            switch (applicationMode)
            {
                case VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode:
                    {
                        // Live: any running multicast is stopped first, then multicast is
                        // attempted only when the camera allows it and the view item uses the
                        // default stream, frame rate, quality and motion settings.
                        MulticastStop();
                        if (_multicastEnabled && this.UsingDefaultCameraConfig(_viewItem))
                        {
                            _multicastMode = MulticastMode.Stopped;
                        }
                        else
                        {
                            _multicastMode = MulticastMode.Disabled;
                        }
                        if (_multicastMode == MulticastMode.Disabled)
                        {
                            // Unicast: an unconnected viewer connects and the connect response
                            // later calls StartLive; a connected viewer starts live at once.
                            if (!_imageViewer.Connected)
                            {
                                Connect(_cameraDevice);
                            }
                            else
                            {
                                StartLive();
                            }
                        }
                        else
                        {
                            // Multicast: the unicast connection is dropped and the server assigns
                            // address, port, SSRC and privacy mask. Connect runs only when an
                            // address came back; otherwise the mode stays Started and
                            // ServerCommandController_MulticastConfigEvent connects or falls back
                            // once the configuration arrives.
                            Disconnect(false);
                            _controllerManager.ServerCommandController.RegisterMulticastDevice(_cameraDevice.DeviceId, out _multicastIPAddress, out _multicastPort, out _multicastSSRC, out _multicastPrivacyMask);
                            _controllerManager.ServerCommandController.ProcessNewMulticastDevices();
                            _multicastMode = MulticastMode.Started;
                            if (_multicastIPAddress != string.Empty)
                            {
                                Connect(_cameraDevice);
                            }
                        }
                        break;
                    }
                case VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode:
                    {
                        // Browse and setup: a disabled mode just hides the viewer; otherwise the
                        // viewer connects or, when already connected, starts browse or setup
                        // directly.
                        if (_enableBrowseMode == false)
                        {
                            ShowImageViewer = false;
                        }
                        else
                        {
                            if (!_imageViewer.Connected)
                            {
                                Connect(_cameraDevice);
                            }
                            else
                            {
                                StartBrowse();
                            }
                        }
                        break;
                    }
                case VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode:
                    {
                        if (_enableSetupMode == false)
                        {
                            ShowImageViewer = false;
                        }
                        else
                        {
                            if (!_imageViewer.Connected)
                            {
                                Connect(_cameraDevice);
                            }
                            else
                            {
                                StartSetup();
                            }
                        }
                        break;
                    }
            }
            // State and bounding box mode are refreshed after every pass, including the branches
            // that only hide the viewer.
            UpdateStates();

            BoundingBoxProviderState();
        }

        private void ServerCommandController_LoginTokenChangedEvent(object sender, LoginTokenEventArgs e)
        {
            // Token changes for other servers are ignored.
            if (_cameraDevice != null && e.ServerId == _cameraDevice.ServerId)
            {
                ImageViewerSetCameraConfiguration(_cameraDevice);
            }
        }

        private void BrowseController_browseTimeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs e)
        {
            if (_imageViewer == null)
            {
                return;
            }

            // The event can arrive on another thread, so it re-posts itself to the viewer's thread
            // with BeginInvoke and returns.
            if (_imageViewer.InvokeRequired)
            {
                _imageViewer.BeginInvoke((MethodInvoker)delegate
                {
                    BrowseController_browseTimeChangedEvent(sender, e);
                });
                return;
            }

            // Once the browse time moves to a time other than the last image this control
            // reported, image-received events are switched off; browse navigation commands switch
            // them back on.
            if (_onImageReceivedActive && _onImageReceivedTime != e.Time)
            {
                _onImageReceivedActive = false;
                _imageViewer.SetOnImageReceivedEventStatus(0);
            }
            // Only a visible control in browse mode follows the time: a stopped timeline jumps
            // with GoTo, a running one plays from that time.
            if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode && !_hidden)
            {
                if (_browseController.PlaybackMode == VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Stop)
                    ImageViewerGoto(e.Time);
                else
                    ImageViewerPlayback(e.Time);
            }
        }

        private void BrowseController_BrowseBeginEvent(object sender, EventArgs e)
        {
            // Navigation commands act on the selected or standalone control in browse mode; the
            // image-received events they enable report the resulting image time back to the browse
            // controller.
            if (_selected || _isStandalone)
            {
                if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                {
                    ImageViewerBegin();
                }
            }
        }

        private void BrowseController_BrowseEndEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                {
                    ImageViewerEnd();
                }
            }
        }

        private void BrowseController_BrowseNextEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                {
                    ImageViewerNext();
                }
            }
        }

        private void BrowseController_BrowsePreviousEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                {
                    ImageViewerPrevious();
                }
            }
        }

        private void BrowseController_BrowseNextSequenceEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                {
                    ImageViewerNextSequence();
                }
            }
        }

        private void BrowseController_BrowsePreviousSequenceEvent(object sender, EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                {
                    ImageViewerPreviousSequence();
                }
            }
        }

        private void BrowseController_PlaybackSpeedChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackSpeedEventArgs e)
        {
            if (_imageViewer != null)
            {
                // Speed is passed on as float.
                _imageViewer.SetSpeed((float)e.Speed);
            }
        }

        private void BrowseController_PlaybackModeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeEventArgs e)
        {
            if (_imageViewer != null)
            {
                // The mode is passed as a short together with the current browse time as the
                // viewer's double time value.
                _imageViewer.SetPlaybackMode((short)e.PlaybackMode, TimeConverter.ToDouble(_browseController.BrowseTime));
            }
        }

        private void BrowseController_BrowseGotoChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.BrowseController.TimeEventArgs e)
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetGotoTime(TimeConverter.ToDouble(e.Time));
            }
        }

        private void SmartSearchController_ShowGridChangedEvent(object sender, EventArgs e)
        {
            // Grid visibility and mask selection state are part of the full state push.
            ImageViewerUpdateState();
        }

        private void SmartSearchController_ExcludeRegionsSelectStateChangedEvent(object sender, EventArgs e)
        {
            ImageViewerUpdateState();
        }

        private void SmartSearchController_InvertExcludeRegionsEvent(object sender, EventArgs e)
        {
            // Acts for the selected control or a sequence explorer smart search viewer; the
            // inverted mask is read back from the viewer and stored for the view item.
            if (_selected || (_imageViewer != null && _imageViewer.ImageViewerType == ImageViewerType.SequenceExplorerSmartSearchSelection))
            {
                ImageViewerInvertGrid();
                SetCurrentGridOnSmartSearchController();
            }
        }

        private void SmartSearchController_ClearExcludeRegionEvent(object sender, EventArgs e)
        {
            if (_selected || (_imageViewer != null && _imageViewer.ImageViewerType == ImageViewerType.SequenceExplorerSmartSearchSelection))
            {
                // Builds a mask of one '1' per grid cell, for example 192 characters for a 16x12
                // grid, and stores it for the view item. This uses the viewer without a check once
                // the condition above holds.
                Size gridSize = new Size();
                gridSize.Width = (int)_imageViewer.GetGridSizeWidth();
                gridSize.Height = (int)_imageViewer.GetGridSizeHeight();
                int gridSizeTotal = gridSize.Width * gridSize.Height;
                StringBuilder gridMask = new StringBuilder(gridSizeTotal);
                for (int i = 0; i < gridSizeTotal; i++)
                {
                    gridMask.Append("1");
                }
                string gridMaskStr = gridMask.ToString();

                _controllerManager.SmartSearchController.SetCurrentSmartSearchGrid(_viewItem, gridSize, gridMaskStr);
            }
        }

        private void SmartSearchController_SetMotionOverlayEvent(object sender, VideoOS.RemoteClient.Application.Controllers.SmartSearchController.SetMotionOverlayEventArgs e)
        {
            // Only the selected control shows the motion overlay.
            if (_selected)
            {
                ImageViewerSetImageOverlay(e.MotionMask.Size.Width, e.MotionMask.Size.Height, e.MotionMask.Mask);
            }
        }

        private void SmartSearchController_CurrentSmartSearchGridChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.SmartSearchController.CurrentSmartSearchGridChangedEventArgs e)
        {
            // Grid changes for other view items are ignored.
            if (e.CameraViewItem == _viewItem)
            {
                ImageViewerUpdateSmartSearchGrid();
            }
        }

        private void ServerCommandController_MulticastConfigEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ServerCommandController.MulticastConfigEventArgs e)
        {
            // Only messages for this camera count, and only while multicast is not disabled.
            if (_cameraDevice == null)
            {
                return;
            }
            if (e.DeviceId != _cameraDevice.DeviceId)
            {
                return;
            }
            if (_multicastMode == MulticastMode.Disabled)
            {
                return;
            }
            // A non-empty address updates the endpoint and connects; an empty one falls back to
            // unicast by disabling multicast and rerunning the mode logic. The fallback holds
            // until CameraDevice is set again.
            if (e.IPAddress != String.Empty)
            {
                _multicastIPAddress = e.IPAddress;
                _multicastPort = e.Port;
                _multicastSSRC = e.SSRC;
                _multicastPrivacyMask = e.PrivacyMask;
                Connect(_cameraDevice);
            }
            else
            {
                Disconnect(false);
                _multicastEnabled = false;
                _multicastMode = MulticastMode.Disabled;
                Connect();
            }
        }

        private void ImageViewer_onClick(object sender, System.EventArgs e)
        {
            FireClickEvent(e);
        }

        private void _imageViewer_onClickInHeader(object sender, System.EventArgs e)
        {
            // Start of a possible header drag: capturing the mouse keeps move events coming, and
            // the screen position is remembered as the start point.
            _imageViewer.Capture = true;
            _mousePoint = Cursor.Position;
        }

        private void _imageViewer_onMouseMove(object sender, System.EventArgs e)
        {
            // A drag starts once the cursor is more than 10 pixels from the press point: a move of
            // (6, 8) is exactly 10 and does not start it, (6, 9) is about 10.8 and does.
            if (_mousePoint != Point.Empty)
            {
                Point newMousePoint = Cursor.Position;
                double length = Math.Sqrt(Math.Pow(_mousePoint.X - newMousePoint.X, 2) + Math.Pow(_mousePoint.Y - newMousePoint.Y, 2));
                if (length > 10)
                {
                    // The payload carries the camera id, the view item and that item's index in
                    // the selected view.
                    DraggedSwapCamera draggedCamera = new DraggedSwapCamera();
                    draggedCamera.CameraIdDragged = _cameraDevice.DeviceId;
                    draggedCamera.CameraViewItem = _viewItem;

                    //Look for the dragged index to ensure that we don't swap with our self.
                    for (int i = 0; i < _controllerManager.ApplicationController.SelectedView.ViewItems.Count; i++)
                    {
                        if (_controllerManager.ApplicationController.SelectedView.ViewItems[i].Equals(_viewItem))
                        {
                            draggedCamera.DraggedIndex = i;
                            break;
                        }
                    }

                    //Cancel capture of imageViewer.
                    //This is needed otherwise the DragDrop doesn't work.
                    _imageViewer.Capture = false;

                    // DoDragDrop blocks until the drop ends; clearing _mousePoint afterwards keeps
                    // later moves from starting another drag.
                    _imageViewer.DoDragDrop(draggedCamera, DragDropEffects.Copy);
                    _mousePoint = Point.Empty;
                }
            }
        }

        private void ImageViewer_onDoubleClick(object sender, System.EventArgs e)
        {
            FireDoubleClickEvent(e);
        }

        private void ImageViewer_onRightClick(object sender, System.EventArgs e)
        {
            FireRightClickEvent(e);
        }

        private void _ImageViewerControlPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // Left and right buttons map to the click events; other buttons are ignored.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
                FireClickEvent(e);
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
                FireRightClickEvent(e);
        }

        private void _ImageViewerControlPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
                FireDoubleClickEvent(e);
        }


        private void ImageViewer_onMiddleButtonClick(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMiddleButtonClickEvent e)
        {
            // Middle click resets zoom: digital zoom and panoramic lenses return to home locally,
            // except in setup mode.
            if (_cameraDevice == null)
            {
                return;
            }

            if (UseDigitalZoom || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode)
                {
                    return;
                }

                ImageViewerDigitalZoomPtz(VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.Home);
            }
            else
            {
                // Optical PTZ gets an absolute zoom to 0.0, only in live mode with manual control
                // and a zoom capability that supports relative moves.
                bool controlPtz = _cameraDevice.CameraAccess.PtzSecurity.ManualControl;
                if (!controlPtz)
                {
                    return;
                }

                Capability zoomCapability = _cameraDevice.PtzSettings.GetCapability("zoom");
                if (zoomCapability == null || zoomCapability.Relative == false)
                {
                    return;
                }

                if (CurrentApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
                {
                    return;
                }

                IAction action = ActionsManager.GetAction(typeof(PtzZoomAbsoluteAction));
                if (action == null)
                {
                    return;
                }

                PtzZoomAbsoluteAction zoomAbsolute = (PtzZoomAbsoluteAction)action;
                ActionsManager.Invoke(zoomAbsolute.FullName, new object[] { _cameraDevice.DeviceId, 0.0 });
            }
        }

        private void ImageViewer_onConnectResponseReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            // A refused connection clears the browse registration and stops here.
            if (0 == e.bConnectionGranted)
            {
                _deviceIdForBrowseController = Guid.Empty;
                UpdateRegistrationInBrowseController();
                return;
            }

            if (null != _cameraDevice)
            {
                // A granted connection first restores the lens view: IPIX viewpoints, or the
                // panoramic rectangle.
                if (_cameraDevice.IpixSettings.IpixEnabled)
                {
                    SetIpixViewpointHomePositions();
                }
                else if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    // A rectangle stored in the controller, for example by Disconnect, wins over
                    // the view item's home rectangle.
                    VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle panoramicDigitalZoomRectangle = _controllerManager.DigitalZoomController.GetCurrentDigitalZoomRectangle(_viewItem);
                    // no digital pan/tilt/zoom has been currently stored for this window
                    // use the default (home) panoramic viewpoint
                    if (panoramicDigitalZoomRectangle == null)
                    {
                        panoramicDigitalZoomRectangle = _viewItem.GetPanoramicViewpointHomePositions();
                    }

                    ImageViewerPtzRectangleAbsolute(panoramicDigitalZoomRectangle.RefSize.Width, panoramicDigitalZoomRectangle.RefSize.Height, panoramicDigitalZoomRectangle.ZoomRectangle.Left, panoramicDigitalZoomRectangle.ZoomRectangle.Top, panoramicDigitalZoomRectangle.ZoomRectangle.Right - 1, panoramicDigitalZoomRectangle.ZoomRectangle.Bottom - 1);
                }
            }

            // Finishes the mode start that HandleApplicationMode began by connecting.
            switch (CurrentApplicationMode)
            {
                case VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode:
                    {
                        StartLive();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode:
                    {
                        StartBrowse();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode:
                    {
                        StartSetup();
                        break;
                    }
            }

            // State and time zone are reapplied before subscribers hear about the response.
            UpdateStates();

            RefreshImageViewerTimeZone();

            FireImageViewerConnectResponseReceivedEvent(e);
        }

        private void ImageViewer_onImageReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageReceivedEvent e)
        {
            // Only a selected or async-browsing control in browse mode may move the browse time,
            // and only while playback is stopped. The time is recorded before the comparison so
            // the resulting browse time change is recognized as this echo; in every other case
            // image-received events are turned off.
            if (IsSelectedOrInAsyncBrowse)
            {
                if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
                {
                    DateTime imageTime = TimeConverter.FromString(e.bstrImageMilliseconds);
                    _onImageReceivedTime = imageTime;
                    _onImageReceivedActive = true;
                    if (imageTime != _browseController.BrowseTime)
                    {
                        if (_browseController.PlaybackMode == VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Stop)
                            _browseController.SetBrowseTime(imageTime, false);
                    }
                }
                else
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

        private void ImageViewer_onRecordedImageDisplayed(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onRecordedImageDisplayedEvent e)
        {
            if (_cameraDevice == null)
            {
                return;
            }
            // Image times are reported only when registration is enabled and the control is
            // visible.
            if (_registrationInBrowseControllerEnabled && !_hidden)
            {
                DateTime previousImageTime = TimeConverter.FromString(e.bstrPreviousImageMilliseconds);
                DateTime currentImageTime = TimeConverter.FromString(e.bstrCurrentImageMilliseconds);
                DateTime nextImageTime = TimeConverter.FromString(e.bstrNextImageMilliseconds);

                _browseController.SetBrowseImageTime(_cameraDevice.DeviceId, previousImageTime, currentImageTime, nextImageTime);
            }

            // Grid visibility depends on CurrentImageTime, so it is re-evaluated for each
            // displayed image.
            ImageViewerSetShowGridStatus();

            // Fills the thumbnail once when it has no background yet; after that the timer
            // refreshes it.
            if (UseDigitalZoom && _digitalZoomInfoUserControl != null && _digitalZoomInfoUserControl.IsBackgroundImageSet == false)
            {
                UpdateDigitalZoomInfoImage();
            }

            UpdateTempPrivacyMask();

            FireImageViewerRecordedImageDisplayedEvent(e);
        }

        private void ImageViewer_onMouseControlledPtzCenter(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMouseControlledPtzCenterEvent e)
        {
            // Panoramic lenses always move the local view. Without digital zoom the click becomes
            // a server PTZ center command with the zoom divided by 1000, so 2000 becomes 2.0. With
            // digital zoom it moves locally and the new rectangle is stored for the view item. The
            // camera must be set.
            if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                ImageViewerPtzCenter(e.nRefWidth, e.nRefHeight, e.nCenterX, e.nCenterY, e.nZoom);
            }
            else if (!UseDigitalZoom)
            {
                _controllerManager.ServerCommandController.AsyncPtzCenter(_viewItem.CameraId, e.nRefWidth, e.nRefHeight, e.nCenterX, e.nCenterY, (e.nZoom / 1000.0), null, true);
            }
            else
            {
                ImageViewerPtzCenter(e.nRefWidth, e.nRefHeight, e.nCenterX, e.nCenterY, e.nZoom);
                UpdateDigitalZoomInfoArea();
                _controllerManager.DigitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
            }
        }

        private void ImageViewer_onMouseControlledPtzRectangle(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMouseControlledPtzRectangleEvent e)
        {
            // Same three-way choice as the center handler, for a dragged rectangle.
            if (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
            {
                ImageViewerPtzRectangle(e.nRefWidth, e.nRefHeight, e.nLeft, e.nTop, e.nRight, e.nBottom);
            }
            else if (!UseDigitalZoom)
            {
                _controllerManager.ServerCommandController.AsyncPtzRectangle(_viewItem.CameraId, e.nRefWidth, e.nRefHeight, e.nLeft, e.nTop, e.nRight, e.nBottom, null, true);
            }
            else
            {
                ImageViewerPtzRectangle(e.nRefWidth, e.nRefHeight, e.nLeft, e.nTop, e.nRight, e.nBottom);
                UpdateDigitalZoomInfoArea();
                _controllerManager.DigitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
            }
        }

        private void _imageViewer_onVirtualJoystickMove(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onVirtualJoystickMoveEvent e)
        {
            // The action is invoked before subscribers are notified.
            OnVirtualJoystickMove(e.xCoordinate, e.yCoordinate, e.bRunning);

            FireImageViewerVirtualJoystickMoveEvent(e);
        }

        protected virtual void OnVirtualJoystickMove(double coordinateX, double coordinateY, short running)
        {
            // Inversion is off for both axes.
            bool invertX = false;
            bool invertY = false;
            int rangeX = VirtualJoystickAxisRange;
            int rangeY = VirtualJoystickAxisRange;
            int centerX = VirtualJoystickAxisRange / 2;
            int centerY = VirtualJoystickAxisRange / 2;
            int x = centerX;
            int y = centerY;
            IAction action = ActionsManager.GetAction(typeof(PtzPanTiltAction));
            if (action != null)
            {
                // When running is not 1 the center values are sent, which stops movement.
                if (running == 1)
                {
                    // Each axis is scaled to 0..10000, then its distance from 5000 is squared and
                    // divided by 5000, keeping the side: 0.75 gives 7500 and then 5000 + 2500² /
                    // 5000 = 6250, 0.25 gives 3750, and the ends 0 and 1 stay at 0 and 10000.
                    x = (int)(coordinateX * VirtualJoystickAxisRange);
                    y = (int)(coordinateY * VirtualJoystickAxisRange);

                    //Transform the coordinates to simulate the correct dead zone with the virtual joystick.
                    //Before transformation the dead zone has the default shape of a square, which is not optimal.
                    //We wish the dead zone to be round and smaller than the entire square. This is handled here.
                    //However the virtual joystick coordinates are not modified.
                    if (x > centerX)
                    {
                        // The square is cast to int before the integer division, so the offset is
                        // truncated toward zero.
                        x = centerX + (int)Math.Pow((double)(x - centerX), 2) / centerX;
                    }
                    else
                    {
                        x = centerX - (int)Math.Pow((double)(x - centerX), 2) / centerX;
                    }
                    if (y > centerY)
                    {
                        y = centerY + (int)Math.Pow((double)(y - centerY), 2) / centerY;
                    }
                    else
                    {
                        y = centerY - (int)Math.Pow((double)(y - centerY), 2) / centerY;
                    }
                }
                // Arguments are x, its range, its inversion, the same three for y, the camera id
                // and true.
                ActionsManager.Invoke(action, new object[] { x, rangeX, invertX, y, rangeY, invertY, _viewItem.CameraId, true });
            }
        }

        private void ImageViewer_onScrollWheel(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onScrollWheelEvent e)
        {
            // Scroll values go through the same rules as wheel events from the thumbnail.
            HandleMouseWheel(e.nScrollValue);
        }

        private void ImageViewer_onGridMaskChanged(object sender, EventArgs e)
        {
            // Stores the grid the user just edited for this view item.
            SetCurrentGridOnSmartSearchController();
        }

        private void ImageViewer_onLiveInformationStatePackageChanged(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onLiveInformationStatePackageChangedEvent e)
        {
            FireLiveInformationStatePackageChangedEvent(e);
        }

        private void _digitalZoomInfoUserControl_ZoomRectangleMovedByUserEvent(object sender, EventArgs e)
        {
            // Dragging the thumbnail rectangle pans the viewer to it, with right and bottom turned
            // into inclusive edges, then the viewer's resulting rectangle is stored for the view
            // item.
            ImageViewerPtzRectangleAbsolute(_digitalZoomInfoUserControl.DigitalZoomRectangle.RefSize.Width, _digitalZoomInfoUserControl.DigitalZoomRectangle.RefSize.Height, _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Left, _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Top, _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Right - 1, _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Bottom - 1);
            _controllerManager.DigitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
        }

        private void _digitalZoomInfoUserControl_MouseWheel(object sender, MouseEventArgs e)
        {
            HandleMouseWheel(e.Delta);
        }

        private void _digitalZoomInfoUserControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Any button selects the control; the middle button also returns digital zoom to home.
            FireClickEvent(EventArgs.Empty);
            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                ImageViewerDigitalZoomPtz(VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.Home);
            }
        }

        private void _updateDigitalZoomInfoImageTimer_Tick(object sender, EventArgs e)
        {
            // Runs once a second while the thumbnail is shown.
            UpdateDigitalZoomInfoImage();
        }

        private void DigitalZoomController_DigitalZoomPtzEvent(object sender, VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomPtzEventArgs e)
        {
            if (_cameraDevice == null)
            {
                return;
            }

            // Controller-wide PTZ commands apply only to the selected control and only when it
            // zooms locally through IPIX, a panoramic lens or digital zoom.
            if (_selected)
            {
                if (_cameraDevice.IpixSettings.IpixEnabled || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled || UseDigitalZoom)
                {
                    ImageViewerDigitalZoomPtz(e.PtzMoveRelativeType);
                }
            }
        }

        private void DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.CurrentDigitalZoomRectangleChangedEventArgs e)
        {
            // Keeps digital zoom in step with the controller for this view item.
            if (e.CameraViewItem == _viewItem)
            {
                if (UseDigitalZoom)
                {
                    VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle currentDigitalZoomRectangle = ImageViewerGetDigitalZoomRectangle();
                    VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle controllerDigitalZoomRectangle = _controllerManager.DigitalZoomController.GetCurrentDigitalZoomRectangle(_viewItem);
                    // No stored rectangle, or one zoomed all out: the full 100x100 reference
                    // (0..99 inclusive) is applied only if the viewer also reports being zoomed
                    // all out.
                    if (controllerDigitalZoomRectangle == null || controllerDigitalZoomRectangle.ZoomedAllOut)
                    {
                        if (currentDigitalZoomRectangle.ZoomedAllOut)
                        {
                            ImageViewerPtzRectangleAbsolute(100, 100, 0, 0, 99, 99);
                        }
                    }
                    else
                    {
                        // Otherwise the stored rectangle is applied only when reference size or
                        // rectangle differ, so a viewer already showing it is left alone.
                        if (currentDigitalZoomRectangle.RefSize != controllerDigitalZoomRectangle.RefSize
                            || currentDigitalZoomRectangle.ZoomRectangle != controllerDigitalZoomRectangle.ZoomRectangle)
                        {
                            ImageViewerPtzRectangleAbsolute(controllerDigitalZoomRectangle.RefSize.Width, controllerDigitalZoomRectangle.RefSize.Height, controllerDigitalZoomRectangle.ZoomRectangle.Left, controllerDigitalZoomRectangle.ZoomRectangle.Top, controllerDigitalZoomRectangle.ZoomRectangle.Right, controllerDigitalZoomRectangle.ZoomRectangle.Bottom);
                        }
                    }
                }
            }

            // Thumbnail visibility is refreshed for every event, including events for other view
            // items.
            UpdateDigitalZoomInfoVisibleState();
        }

        private void DigitalZoomController_GlobalDigitalZoomEnabledChangedEvent(object sender, EventArgs e)
        {
            if (_cameraDevice == null)
            {
                return;
            }

            // For cameras the user cannot steer optically, with no manual control or PTZ disabled,
            // the new global setting is copied into the main window's content holder.
            if (_cameraDevice.CameraAccess.PtzSecurity.ManualControl == false || _cameraDevice.PtzSettings.PtzEnabled == false)
            {
                if (_viewItem != null && _enableDigitalZoom)
                {
                    IIndividualDigitalZoomContentHolder contentHolder = _viewItem.GetMainWindowContentHolder() as IIndividualDigitalZoomContentHolder;
                    if (contentHolder != null)
                    {
                        contentHolder.UseDigitalZoom = _controllerManager.DigitalZoomController.GlobalDigitalZoomEnabled;
                    }
                }
            }

            // State is reapplied whether or not the content holder changed.
            UpdateStates();
        }

        private void ImageViewer_MulticastStats(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onMulticastStatsEventEvent e)
        {
            // Share of bad frames: for example 30 bad of 120 gives 0.25, which is kept, while 31
            // bad of 120 gives about 0.258 and triggers the fallback below.
            float badFrames = (float)e.bad_frames / (float)(e.good_frames + e.bad_frames);
            // Hidden controls ignore the statistics.
            if (!_hidden)
            {
                // This pair of values only reconnects, keeping multicast.
                if ((e.bad_frames == 0xff) && (e.good_frames == 1))
                {
                    //initial connection taken out-of-sync
                    Disconnect(false);
                    Connect();
                }
                else if (badFrames > _maxMulticastFrameRateError)
                {
                    // Above the threshold the control drops multicast and reconnects by unicast.
                    Disconnect(false);
                    _multicastEnabled = false;
                    _multicastMode = MulticastMode.Disabled;
                    Connect();
                }
            }
        }

        private void ServiceChannelController_RecordingsChanged(object sender, MessageRecordingsChangedEventArgs e)
        {
            // Only a stopped browse view of this camera is refreshed.
            if (CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode && 
                _browseController != null &&
                _browseController.PlaybackMode == VideoOS.RemoteClient.Application.Controllers.BrowseController.PlaybackModeType.Stop &&
                _cameraDevice != null &&
                _cameraDevice.DeviceId == e.Data.Id)
            {

                DateTime currentTime = _browseController.BrowseTime;
                // The range check is inclusive at both ends.
                if (currentTime >= e.Data.StartTime && currentTime <= e.Data.EndTime)
                {
                    // Reset and GoTo run through the application's WPF dispatcher.
                    System.Windows.Application.Current.Dispatcher.InvokeOrCall(new Action(() =>
                    {
                        ImageViewerReset();
                        ImageViewerGoto(currentTime);
                    }));
                }
            }
        }

        internal Size ImageSize
        {
            get
            {
                // Last image size reported by the viewer; 1000x1000 until the first report.
                return _imageSize;
            }
        }

        internal Size PaintSize;

        /// <summary>
        /// Image size and paint scale are guarded by _paintSizeLockObject because bounding box work
        /// reads them inside the same lock.
        /// </summary>
        private Size _imageSize = new Size(1000, 1000);
        private PointF _imagePaintScale = new PointF(1, 1);
        private object _paintSizeLockObject = new object();

        private void _imageViewer_onImageOrPaintSizeChanged(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageOrPaintSizeChangedEvent e)
        {
            lock (_paintSizeLockObject)
            {
                // The scale is paint size over image size per axis: a 1920x1080 image painted at
                // 960x540 gives 0.5 and 0.5.
                _imageSize = new Size((int)e.imageWidth, (int)e.imageHeight);
                PaintSize = new Size((int)e.paintWidth, (int)e.paintHeight);
                _imagePaintScale = new PointF((float)e.paintWidth / (float)e.imageWidth, (float)e.paintHeight / (float)e.imageHeight);
            }
            // Bounding boxes are refreshed for the new geometry before internal listeners are
            // told.
            _boundingBoxProviderContainer.Refresh();
            if (OnImageOrPaintSizeChanged != null)
            {
                OnImageOrPaintSizeChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// A plain delegate field, not an event, so internal code can assign or invoke it directly.
        /// </summary>
        internal EventHandler OnImageOrPaintSizeChanged;

        private void _viewItem_PropertyChangedEvent(object sender, EventArgs e)
        {
            PropertyChangedEventArgs ep = e as PropertyChangedEventArgs;
            if (ep != null)
            {
                // The privacy mask property name compared here is "Temporary.ExportPrivacyMask";
                // bounding box related properties re-evaluate the metadata provider.
                if (ep.PropertyName.Equals(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", "Temporary", "ExportPrivacyMask")))
                {
                    UpdateTempPrivacyMask();
                }
                else if (ep.PropertyName.Equals("ShowBoundingBoxLayers") || ep.PropertyName.Equals("DisabledMetadataDeviceIds"))
                {
                    BoundingBoxProviderState();
                }
            }
        }

        #endregion

        #region ImageViewer method plumbing

        public void SetOverlay(System.Drawing.Bitmap bitmap, short overlayId, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, DockStyle verticalDock, DockStyle horizontalDock, double absolutePosX, double absolutePosY)
        {
            // No-op without a viewer; UpdateBoundingBoxes passes a null bitmap for overlay ids
            // that were removed.
            if (_imageViewer != null)
            {
                _imageViewer.SetOverlay(bitmap, overlayId, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor, verticalDock, horizontalDock, absolutePosX, absolutePosY);
            }
        }

        protected void UpdateTypeImageBackground()
        {
            // The color follows the current selection state.
            if (this.Selected)
            {
                SetTypeImageBackground(TitleBarSelectedColor);
            }
            else
            {
                SetTypeImageBackground(TitleBarUnselectedColor);
            }
        }

        protected void SetTypeImageBackground(Color color)
        {
            // Nothing happens without a controller manager, a window controller, a view item or a
            // matching CameraContentHolder.
            if (_controllerManager != null && _controllerManager.MultiWindowController != null && ViewItem != null)
            {
                Guid windowId = _controllerManager.MultiWindowController.GetWindowIdForControllerManager(_controllerManager);
                VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraContentHolder contentHolder = ViewItem.GetContentHolder(windowId) as VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraContentHolder;
                if (contentHolder != null)
                {
                    // A 9x9 bitmap is filled pixel by pixel with the color and handed to the
                    // content holder.
                    System.Drawing.Bitmap typeImage = new System.Drawing.Bitmap(9, 9);

                    for (int x = 0; x < typeImage.Width; x++)
                    {
                        for (int y = 0; y < typeImage.Height; y++)
                        {
                            typeImage.SetPixel(x, y, color);
                        }
                    }
                    contentHolder.SetTypeImageBackground(typeImage);
                }
            }
        }

        protected void UpdateTempPrivacyMask()
        {
            // A non-blank mask is shown as a grid of GridSize by GridSize cells without grid
            // lines, a blank one hides the grid, and a missing mask object leaves the grid as it
            // is. Requires _viewItem, and a viewer whenever a mask object exists.
            VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.PrivacyMask privacyMask = _viewItem.GetTemporaryProperty("ExportPrivacyMask") as VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.PrivacyMask;
            if (privacyMask != null)
            {
                string mask = privacyMask.GetPrivacyMask(false, 0);
                if (!string.IsNullOrWhiteSpace(mask))
                {
                    _imageViewer.SetShowGridLinesStatus(0);
                    _imageViewer.SetShowGridStatus(1);
                    _imageViewer.SetGridSize(privacyMask.GridSize, privacyMask.GridSize);
                    _imageViewer.SetGridMaskColor(0, 0, 0, 1);
                    _imageViewer.SetGridMask(mask);
                }
                else
                {
                    _imageViewer.SetShowGridStatus(0);
                }
            }
        }

        void VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes.IBoundingBoxConsumer.UpdateBoundingBoxes(BoundingBoxCollection boundingboxes, IList<short> removedObjectIds)
        {
            // Called by the container, possibly off the UI thread. Without a captured context the
            // update is dropped.
            if (_synchronizationContext != null)
            {
                _synchronizationContext.Post(state =>
                {
                    // Checked again inside the posted callback, because the viewer may have been
                    // closed before the callback runs.
                    if (_imageViewer == null)
                    {
                        return;
                    }

                    if (boundingboxes != null)
                    {
                        int imageHeight;
                        int imageWidth;
                        float scaleX;
                        float scaleY;
                        // Size and scale are copied under the lock once per batch, so every box in
                        // the batch uses the same geometry.
                        lock (_paintSizeLockObject)
                        {
                            imageHeight = _imageSize.Height;
                            imageWidth = _imageSize.Width;
                            scaleX = _imagePaintScale.X;
                            scaleY = _imagePaintScale.Y;
                        }

                        foreach (BoundingBox boundingBox in boundingboxes)
                        {
                            BoundingBoxImage boundingBoxImage = Util.CreateBitmap(boundingBox.Polygon, imageWidth, imageHeight, scaleX, scaleY);
                            // Each box becomes a bitmap whose location and size are divided by the
                            // image width and height.
                            float left = boundingBoxImage.Location.X / imageWidth;
                            float top = boundingBoxImage.Location.Y / imageHeight;
                            float right = (boundingBoxImage.Location.X + boundingBoxImage.Bitmap.Width) / imageWidth;
                            float bottom = (boundingBoxImage.Location.Y + boundingBoxImage.Bitmap.Height) / imageHeight;
                            // Only boxes whose four edges all fall within -1..1 are shown.
                            if (left <= 1.0 && right <= 1.0 && top <= 1.0 && bottom <= 1.0 &&
                                left >= -1.0 && right >= -1.0 && top >= -1.0 && bottom >= -1.0)
                            {
                                SetOverlay(boundingBoxImage.Bitmap, boundingBox.OverlayId, false, true, false, 1.0, DockStyle.None, DockStyle.None, left, top);
                            }
                            // The bitmap is disposed right after SetOverlay returns, shown or not.
                            boundingBoxImage.Bitmap.Dispose();
                        }
                    }

                    if (removedObjectIds != null)
                    {
                        // Removed ids get a null overlay.
                        foreach (short overlayId in removedObjectIds)
                        {
                            SetOverlay(null, overlayId, true, true, false, 0.0, DockStyle.None, DockStyle.None, 0.0, 0.0);
                        }
                    }
                }, null);
            }
        }

        #endregion

        #region Protected and private methods

        /// <summary>
        /// Connect the ImageViewer to the physical camera.
        /// </summary>
        protected void Connect(VideoOS.Shared.ServerAPI.Camera device)
        {
            // Without a viewer nothing happens.
            if (_imageViewer == null)
            {
                return;
            }

            OfflineSourceInfo sourceInfo;
            IOfflineDevice offlineDevice = device as IOfflineDevice;
            // An offline source that is not ready yet skips the connection entirely.
            if (offlineDevice != null)
            {
                sourceInfo = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetOfflineSource(offlineDevice.SourceId);
                if ((sourceInfo != null) && (!sourceInfo.SourceIsReady))
                    return;
            }

            // Events are enabled and the viewer shown before connecting.
            SetImageViewerEvents();
            ShowImageViewer = true;

            string loginToken = _controllerManager.ServerCommandController.GetLoginToken(device.ServerId);

            _imageViewer.CameraName = device.Name;
            _imageViewer.CameraId = device.DeviceId;
            // Host and port of the recorder's web server, joined with a colon.
            _imageViewer.ServerURI = device.Recorder.WebServerUri.Host + ":" + device.Recorder.WebServerUri.Port.ToString();

            _imageViewer.Token = loginToken;
            // The device id is recorded before connecting so browse registration can happen right
            // away.
            _deviceIdForBrowseController = device.DeviceId;
            UpdateRegistrationInBrowseController();
            // The configuration XML covers the camera, the login token and the view item's live
            // stream.
            XmlDocument xd = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(device, loginToken, _viewItem.LiveStreamId);
            
            if (_multicastMode == MulticastMode.Started)
            {
                // ConnectMulticast2 is used whenever a privacy mask string exists or an SSRC is
                // set; the plain multicast call only when the mask is null and SSRC is 0.
                if (_multicastPrivacyMask != null || _multicastSSRC != 0)
                {
                    _imageViewer.ConnectMulticast2(_multicastIPAddress, (short)_multicastPort, _multicastSSRC, xd.OuterXml, _multicastPrivacyMask);
                }
                else
                {
                    _imageViewer.ConnectMulticast(_multicastIPAddress, (short)_multicastPort, xd.OuterXml);
                }
            }
            else
            {
                // Unicast connects with the login user name and password and the configuration
                // XML; the outcome arrives in ImageViewer_onConnectResponseReceived.
                _imageViewer.ConnectUsingCameraConfigurationXml(_controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName, _controllerManager.ApplicationController.SystemInformation.LoginSettings.Password, xd.OuterXml);
            }
        }

        internal protected void StartLive()
        {
            if (_cameraDevice != null)
            {
                // Requires live access; otherwise the viewer is hidden.
                if (_cameraDevice.CameraAccess.Live)
                {
                    ShowImageViewer = true;
                    if (_imageViewer != null)
                    {
                        _imageViewer.SetShowImageHeaderStatus(1, (_displayCameraNameInHeader) ? (short)1 : (short)0, 1, 1);
                        _imageViewer.SetShowNewImageSignalStatus(1);
                        // Browsable cameras leave browse mode before live starts.
                        if (_cameraDevice.Browsable)
                        {
                            _imageViewer.StopBrowse();
                        }
                    }
                    // A hidden control prepares the header but starts no stream; showing it later
                    // reconnects.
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

        internal protected void StartBrowse()
        {
            if (_cameraDevice != null)
            {
                // Needs browse access and browse mode enabled.
                if (_cameraDevice.CameraAccess.Browse && _enableBrowseMode)
                {
                    ShowImageViewer = true;
                    if (_imageViewer != null)
                    {
                        _imageViewer.SetShowImageHeaderStatus(1, (_displayCameraNameInHeader) ? (short)1 : (short)0, 1, 0);
                        _imageViewer.SetShowNewImageSignalStatus(1);
                    }

                    if (_cameraDevice.Browsable)
                    {
                        // Browsable cameras enter browse, then the viewer jumps to the shared
                        // browse time.
                        _imageViewer.StartBrowse();
                    }
                    ImageViewerGoto(_browseController.BrowseTime);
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

        internal protected void StartSetup()
        {
            if (_cameraDevice != null)
            {
                // Setup also requires browse access. It hides the new-image signal, stops browsing
                // and moves to the end with ImageViewerEnd.
                if (_cameraDevice.CameraAccess.Browse && _enableSetupMode)
                {
                    ShowImageViewer = true;
                    if (_imageViewer != null)
                    {
                        _imageViewer.SetShowImageHeaderStatus(1, (_displayCameraNameInHeader) ? (short)1 : (short)0, 0, 0);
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
            else
            {
                ShowImageViewer = false;
            }

        }

        protected void ImageViewerSetCameraConfiguration(VideoOS.Shared.ServerAPI.Camera device)
        {
            if (_imageViewer == null)
            {
                return;
            }

            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                // The token comes from the camera's server.
                string loginToken = _controllerManager.ServerCommandController.GetLoginToken(_cameraDevice.ServerId);
                XmlDocument xd = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(device, loginToken, _viewItem.LiveStreamId);
                _imageViewer.SetCameraConfigurationXml(xd.OuterXml);
                short connectionStatus = _imageViewer.GetConnectionStatus();
                // Status 5 is the case the trace message below describes: a refused connection
                // that is retried with the new configuration.
                if (connectionStatus == 5)
                {
                    Trace.WriteLine("Reconnecting to camera since current connection has been refused and new configuration has been applied.");
                    Connect(device);
                }
            }
        }

        protected void ImageViewerLiveStart()
        {
            if (_imageViewer == null)
            {
                return;
            }

            // The call is chosen by multicast mode.
            if (_multicastMode == MulticastMode.Started)
            {
                _imageViewer.LiveStartMulticast();
            }
            else
            {
                _imageViewer.LiveStart();
            }
        }

        protected void ImageViewerLiveStop()
        {
            if (_imageViewer == null)
            {
                return;
            }

            // Stopping multicast live also tears down the multicast registration, leaving mode
            // Stopped.
            if (_multicastMode == MulticastMode.Started)
            {
                _imageViewer.LiveStopMulticast();
                MulticastStop();
            }
            else
            {
                _imageViewer.LiveStop();
            }
        }

        internal void ImageViewerPtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
            if (_imageViewer != null)
            {
                // All values are narrowed to short.
                _imageViewer.PtzCenter((short)refWidth, (short)refHeight, (short)centerX, (short)centerY, (short)zoom);
            }
        }

        protected void ImageViewerGoto(DateTime gotoTime)
        {
            // Skipped until Connect has given the viewer a camera id.
            if (_imageViewer == null || _imageViewer.CameraId == Guid.Empty)
            {
                return;
            }

            _imageViewer.GoTo(TimeConverter.ToDouble(gotoTime));
        }

        protected void ImageViewerReset()
        {
            if (_imageViewer == null)
            {
                return;
            }
            // Uses the reset option named ResetOption_PTRDR.
            _imageViewer.Reset(ResetOptions.ResetOption_PTRDR);
        }

        protected void ImageViewerPlayback(DateTime gotoTime)
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.Playback(TimeConverter.ToDouble(gotoTime));
        }

        protected void ImageViewerNext()
        {
            if (_imageViewer == null)
            {
                return;
            }
            // Enabling image-received events lets the resulting image time flow back to the browse
            // controller.
            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.Next();
        }

        protected void ImageViewerPrevious()
        {
            if (_imageViewer == null)
            {
                return;
            }

            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.Previous();
        }

        protected void ImageViewerNextSequence()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.NextSequence();
        }

        protected void ImageViewerPreviousSequence()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.PreviousSequence();
        }

        protected void ImageViewerBegin()
        {
            if (_imageViewer == null)
            {
                return;
            }

            _imageViewer.SetOnImageReceivedEventStatus(1);
            _imageViewer.Begin();
        }

        protected void ImageViewerEnd()
        {
            if (_imageViewer == null)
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

            // Width and height are narrowed to short.
            _imageViewer.SetImageOverlay((short)width, (short)height, overlayMask, 1);
            _imageViewer.SetShowImageOverlayStatus(1);
        }

        private void ImageViewerSetShowGridStatus()
        {
            // The grid shows for the selected, connected control in browse mode when smart search
            // shows it and the image time is not the Unix epoch, or always for a sequence explorer
            // smart search viewer. The && terms bind before ||, and IsConnected guards the
            // CurrentImageTime read. The else branch calls the viewer without a check.
            if (_selected && (_controllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode) &&
                _controllerManager.SmartSearchController.ShowGrid && IsConnected && (CurrentImageTime != TimeConverter.UnixEpochTime) ||
                (_imageViewer != null && _imageViewer.ImageViewerType == ImageViewerType.SequenceExplorerSmartSearchSelection))
            {
                _imageViewer.SetShowGridStatus(1);
            }
            else
            {
                _imageViewer.SetShowGridStatus(0);
            }
        }

        private void ImageViewerHideImageOverlay()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.SetShowImageOverlayStatus(1);
        }

        private void ImageViewerInvertGrid()
        {
            if (_imageViewer == null)
            {
                return;
            }
            _imageViewer.InvertGridMask();
        }

        private void ImageViewerSetIpixSplitMode(int splitMode)
        {
            if (_imageViewer == null)
            {
                return;
            }

            // Split mode is narrowed to short.
            _imageViewer.SetIpixSplitMode((short)splitMode);
        }

        private void ImageViewerDigitalZoomPtz(VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes ptzMoveRelativeType)
        {
            if (_imageViewer == null)
            {
                return;
            }

            // Values not listed do not move the view.
            switch (ptzMoveRelativeType)
            {
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.Down:
                    {
                        _imageViewer.PtzDown();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.DownLeft:
                    {
                        _imageViewer.PtzDownLeft();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.DownRight:
                    {
                        _imageViewer.PtzDownRight();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.Home:
                    {
                        _imageViewer.PtzHome();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.Left:
                    {
                        _imageViewer.PtzLeft();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.Right:
                    {
                        _imageViewer.PtzRight();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.Up:
                    {
                        _imageViewer.PtzUp();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.UpLeft:
                    {
                        _imageViewer.PtzUpLeft();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.UpRight:
                    {
                        _imageViewer.PtzUpRight();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.ZoomIn:
                    {
                        _imageViewer.PtzZoomIn();
                        break;
                    }
                case VideoOS.RemoteClient.Application.Common.PtzMoveRelativeTypes.ZoomOut:
                    {
                        _imageViewer.PtzZoomOut();
                        break;
                    }
            }
            // The thumbnail area is refreshed and the viewer's rectangle stored for the view item
            // after every call.
            UpdateDigitalZoomInfoArea();
            _controllerManager.DigitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
        }

        internal VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle ImageViewerGetDigitalZoomRectangle()
        {
            VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle zoomRectangle = new VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle();

            // Returns the parameterless rectangle unless a viewer exists, zoom is local (digital
            // or panoramic), the viewer is connected and GetPtzRectangleAbsolute returns non-zero.
            if (_imageViewer != null)
            {
                if (UseDigitalZoom || _cameraDevice.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    short refWidth = 0;
                    short refHeight = 0;
                    short left = 0;
                    short top = 0;
                    short right = 0;
                    short bottom = 0;

                    if (_imageViewer.Connected && _imageViewer.GetPtzRectangleAbsolute(ref refWidth, ref refHeight, ref left, ref top, ref right, ref bottom) != 0)
                    {
                        // Inclusive right and bottom become width and height: left 10 and right 59
                        // give width 50.
                        zoomRectangle = new VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle(new Size(refWidth, refHeight), new Rectangle(left, top, (right - left + 1), (bottom - top + 1)));
                    }
                }
            }

            return zoomRectangle;
        }

        private void ImageViewerIpixPreset(string presetName)
        {
            if (_imageViewer == null)
            {
                return;
            }

            _imageViewer.PtzPreset(presetName);
        }

        private void ImageViewerGetIpixViewpoint(int viewPointIndex, out double pan, out double tilt, out double zoom)
        {
            // Zero values are returned when there is no viewer.
            pan = 0;
            tilt = 0;
            zoom = 0;
            if (_imageViewer == null)
            {
                return;
            }

            pan = _imageViewer.GetIpixViewpointPan((short)viewPointIndex);
            tilt = _imageViewer.GetIpixViewpointTilt((short)viewPointIndex);
            zoom = _imageViewer.GetIpixViewpointZoom((short)viewPointIndex);
        }

        private void BoundingBoxProviderState()
        {
            if (_boundingBoxProviderContainer != null)
            {
                // A disabled provider first gets the current metadata devices in live and browse
                // modes.
                if (_boundingBoxProviderContainer.ProviderMode == VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes.BoundingBoxProvider.ProviderMode.Disabled)
                {
                    if (CurrentApplicationMode == ApplicationController.ApplicationModeType.LiveMode || CurrentApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
                    {
                        _boundingBoxProviderContainer.SetDevice(RelatedMetadataDevices);
                    }
                }
                // The provider mode follows the application mode: playback in browse, live in
                // live, stopped in setup.
                switch (CurrentApplicationMode)
                {
                    case ApplicationController.ApplicationModeType.BrowseMode:
                        _boundingBoxProviderContainer.SetProviderMode(VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes.BoundingBoxProvider.ProviderMode.Playback);
                        break;
                    case ApplicationController.ApplicationModeType.LiveMode:
                        _boundingBoxProviderContainer.SetProviderMode(VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes.BoundingBoxProvider.ProviderMode.Live);
                        break;
                    case ApplicationController.ApplicationModeType.SetupMode:
                        _boundingBoxProviderContainer.SetProviderMode(VideoOS.RemoteClient.Application.Data.Metadata.BoundingBoxes.BoundingBoxProvider.ProviderMode.Stopped);
                        break;
                }
            }
        }

        protected virtual void ImageViewerUpdateState()
        {
            // Needs camera and viewer.
            if (_cameraDevice == null)
            {
                return;
            }
            if (_imageViewer == null)
            {
                return;
            }

            // XML encoding and stream attributes are sent even while disconnected.
            string encoding = _cameraDevice.Recorder.XmlEncoding;
            _imageViewer.SetXmlEncoding(encoding);

            // FrameRate indexes this array, so it must be 0, 1 or 2: FrameRate 1 with motion-only
            // on gives framerate="medium" motiononly="yes".
            string[] frameRate = { "full", "medium", "low" };
            string updateOnMotion = "no";
            if (_suppressUpdateOnMotionOnly == false)
            {
                if (_viewItem.UpdateOnMotionOnly)
                {
                    updateOnMotion = "yes";
                }
            }

            string videoStreamAttributes = @"framerate=""" + frameRate[_viewItem.FrameRate] + @""" motiononly=""" + updateOnMotion + @"""";
            _currentFrameRateValue = _viewItem.FrameRate;
            _currentUpdateOnMotionValue = _viewItem.UpdateOnMotionOnly;
            _imageViewer.SetVideoStreamAttributes(videoStreamAttributes);
            // The remaining settings only apply to a connected viewer.
            if (IsConnected)
            {
                UpdateStateForConnectedImageViewer();
            }

            // The export privacy mask is applied last.
            UpdateTempPrivacyMask();
        }

        private void UpdateStateForConnectedImageViewer()
        {
            // Selection and aspect ratio are pushed as 0/1 flags.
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
            // Mask cell selection follows the smart search controller's exclude regions state.
            if (_controllerManager.SmartSearchController.ExcludeRegionsSelectState == VideoOS.RemoteClient.Application.Controllers.SmartSearchController.ExcludeRegionsStateType.Select)
            {
                _imageViewer.SetMouseControlledGridMaskSelectionSelectStatus(1);
            }
            else
            {
                _imageViewer.SetMouseControlledGridMaskSelectionSelectStatus(0);
            }

            if (_enableMouseControlledPtz)
            {
                // Mouse PTZ is allowed for a selected control with digital zoom outside setup, for
                // manual optical control in live mode, or for panoramic lenses outside setup.
                if ((_selected && UseDigitalZoom && CurrentApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode) ||
                    (_cameraDevice.CameraAccess.PtzSecurity.ManualControl && CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode) ||
                    (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && CurrentApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode))
                {
                    _imageViewer.SetAllowMouseControlledPtzStatus(1);
                }
                else
                {
                    _imageViewer.SetAllowMouseControlledPtzStatus(0);
                }
            }

            if (_enableMouseControlledPtz)
            {
                // The new click style applies when the view item's mode is 2, or 0 with the
                // default option set to NewPtzStyle.
                bool newApplicationPtzClickMode = (_viewItem.PointAndClickMode == 2
                    || (_viewItem.PointAndClickMode == 0 && (OptionPtzPointAndClickMode)_optionDefaultPtzPointAndClickMode.Value == OptionPtzPointAndClickMode.NewPtzStyle));
                Capability panCapability = _cameraDevice.PtzSettings.GetCapability("pan");
                Capability tiltCapability = _cameraDevice.PtzSettings.GetCapability("tilt");
                if (newApplicationPtzClickMode)
                {
                    // The joystick is enabled for PTZ cameras whose pan or tilt supports start and
                    // speed, in live mode with manual control, or for panoramic lenses outside
                    // setup.
                    if ((_cameraDevice.PtzSettings.PtzEnabled &&
                        _cameraDevice.CameraAccess.PtzSecurity.ManualControl &&
                        (((panCapability != null && panCapability.Start && panCapability.Speed) ||
                        (tiltCapability != null && tiltCapability.Start && tiltCapability.Speed)) &&
                        CurrentApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode))
                        ||
                        (_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && CurrentApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode))
                    {
                        _imageViewer.EnableVirtualJoystickPTZ(1);
                    }
                    else
                    {
                        _imageViewer.EnableVirtualJoystickPTZ(0);
                    }
                }
                else
                {
                    _imageViewer.EnableVirtualJoystickPTZ(0);
                }
            }

            // Digital zoom applies only to ordinary lenses outside setup; when enabled, the
            // controller's stored rectangle is applied if the viewer shows something else.
            if (!_cameraDevice.IpixSettings.IpixEnabled && !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled && UseDigitalZoom && (CurrentApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode))
            {
                _imageViewer.SetDigitalZoomEnabledStatus(1);
                VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle controllerDigitalZoomRectangle = _controllerManager.DigitalZoomController.GetCurrentDigitalZoomRectangle(_viewItem);
                if (controllerDigitalZoomRectangle != null)
                {
                    VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle currentDigitalZoomRectangle = ImageViewerGetDigitalZoomRectangle();
                    if (currentDigitalZoomRectangle.RefSize != controllerDigitalZoomRectangle.RefSize || currentDigitalZoomRectangle.ZoomRectangle != controllerDigitalZoomRectangle.ZoomRectangle)
                    {
                        ImageViewerPtzRectangleAbsolute(controllerDigitalZoomRectangle.RefSize.Width, controllerDigitalZoomRectangle.RefSize.Height, controllerDigitalZoomRectangle.ZoomRectangle.Left, controllerDigitalZoomRectangle.ZoomRectangle.Top, controllerDigitalZoomRectangle.ZoomRectangle.Right - 1, controllerDigitalZoomRectangle.ZoomRectangle.Bottom - 1);
                    }
                }
            }
            else
            {
                _imageViewer.SetDigitalZoomEnabledStatus(0);
            }

            // Smoothing is on when maximized or when digital zoom is active outside setup.
            if ((_maximized) || (UseDigitalZoom && (CurrentApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode)))
            {
                _imageViewer.SetImageSmoothingStatus(1);
            }
            else
            {
                _imageViewer.SetImageSmoothingStatus(0);
            }

            // A maximized view gets quality 100 unless the view item keeps its quality; IPIX
            // cameras convert the view item's quality with Ipix.ConvertQualityToIpixQuality.
            if ((_maximized) && (!_viewItem.KeepImageQualityWhenMaximized))
            {
                _imageViewer.SetImageQuality(100);
            }
            else
            {
                int quality = _viewItem.ImageQuality;
                if (_cameraDevice.IpixSettings.IpixEnabled)
                {
                    quality = Ipix.ConvertQualityToIpixQuality(quality);
                }
                _imageViewer.SetImageQuality((short)quality);
            }

            // Multicast statistics are only requested when multicast can actually be used.
            if ((_multicastEnabled) && (this.UsingDefaultCameraConfig(this._viewItem)))
            {
                _imageViewer.SetOnMulticastStatsEvent(1);
            }
            else
            {
                _imageViewer.SetOnMulticastStatsEvent(0);
            }

            // Both the custom and the default buffering parameters depend on whether the user can
            // steer the camera.
            bool canControlPtz = _cameraDevice.PtzSettings.PtzEnabled && _cameraDevice.CameraAccess.PtzSecurity.ManualControl;

            if (VideoQualityManager.GetLiveVideoBufferingEnabled(_viewItem))
            {
                bool showSingleCameraImmediately = false;
                // With live buffering, a camera shows immediately when maximized or when it is the
                // only camera item in its view.
                if (_maximized)
                {
                    showSingleCameraImmediately = true;
                }
                else if (_viewItem.Parent is VideoOS.RemoteClient.Application.Data.Configuration.View)
                {
                    int cameraCount = 0;
                    foreach (VideoOS.RemoteClient.Application.Data.Configuration.ViewItemBase tmpViewItem in ((VideoOS.RemoteClient.Application.Data.Configuration.View)_viewItem.Parent).ViewItems)
                    {
                        if (tmpViewItem is CameraViewItem)
                        {
                            ++cameraCount;
                            // Counting stops at 2, since only one camera versus more than one
                            // matters.
                            if (cameraCount > 1)
                            {
                                break;
                            }
                        }
                    }
                    if (cameraCount == 1)
                    {
                        showSingleCameraImmediately = true;
                    }
                }
                int bufferingPriority = VideoQualityManager.GetLiveVideoBufferingPriority(_viewItem);
                _imageViewer.SetBufferingParameters(VideoQualityManager.BuildCustomCameraBufferingParametersXml(bufferingPriority, showSingleCameraImmediately, canControlPtz));
            }
            else
            {
                string defaultBufferingParameters = VideoQualityManager.BuildDefaultCameraBufferingParametersXml(canControlPtz);
                _imageViewer.SetBufferingParameters(defaultBufferingParameters);
            }
            // The fade time is pushed on every state update.
            _imageViewer.SetBrowseFadeImageTime(_fadeImageTimeoutMs);

            SetRenderingOptions();
        }

        private void SetRenderingOptions()
        {
            string method = "DEFAULT";

            // Uses the static Application.ControllerManager, not this control's
            // _controllerManager; without an option manager nothing is sent.
            if (Application.ControllerManager.ApplicationController.OptionManager == null)
                return;

            // A missing or non-enum option keeps DEFAULT.
            EnumOption option = Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.DeinterlacingOption) as EnumOption;
            if (option != null)
            {
                switch ((OptionDeinterlacing)option.Value)
                {
                    case OptionDeinterlacing.BobTop:
                        method = "BOB_TOP";
                        break;
                    case OptionDeinterlacing.BobBottom:
                        method = "BOB_BOTTOM";
                        break;
                    case OptionDeinterlacing.ContentAdaptiveTemporal:
                        method = "CONTENT_ADAPTIVE_VERTICAL_TEMPORAL";
                        break;
                    case OptionDeinterlacing.Default:
                    default:
                        method = "DEFAULT";
                        break;
                }
            }

            System.Text.StringBuilder settings = new System.Text.StringBuilder();

            // Produces, for example,
            // <RenderingOptions><Deinterlacing><Method>BOB_TOP</Method></Deinterlacing></RenderingOptions>.
            settings.Append("<RenderingOptions><Deinterlacing><Method>");
            settings.Append(method);
            settings.Append("</Method></Deinterlacing></RenderingOptions>");

            string renderingSettings = settings.ToString();

            _imageViewer.SetRenderingOptions(renderingSettings);
        }

        private void ImageViewerUpdateSmartSearchGrid()
        {
            if (_imageViewer == null)
            {
                return;
            }
            Size gridSize;
            string gridMask;
            // Loads this view item's grid from the controller and applies its size and mask.
            _controllerManager.SmartSearchController.GetCurrentSmartSearchGrid(_viewItem, out gridSize, out gridMask);

            _imageViewer.SetGridSize((short)gridSize.Width, (short)gridSize.Height);
            _imageViewer.SetGridMask(gridMask);
        }

        internal void ImageViewerPtzRectangleAbsolute(int refWidth, int refHeight, int left, int top, int right, int bottom)
        {
            if (_imageViewer != null)
            {
                // The short casts run unchecked, so values above 32767 wrap.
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

        protected bool IsSelectable()
        {
            // Selectable exactly when the viewer host panel is visible.
            if (!ShowImageViewer)
            {
                return false;
            }

            return true;
        }

        private void SetCurrentGridOnSmartSearchController()
        {
            if (_imageViewer == null)
            {
                return;
            }
            // Size and mask are read back from the viewer after user edits or inversion.
            Size gridSize = new Size();
            gridSize.Width = (int)_imageViewer.GetGridSizeWidth();
            gridSize.Height = (int)_imageViewer.GetGridSizeHeight();
            string gridMask = _imageViewer.GetGridMask();

            _controllerManager.SmartSearchController.SetCurrentSmartSearchGrid(_viewItem, gridSize, gridMask);
        }

        private void UpdateDigitalZoomInfoVisibleState()
        {
            bool zoomInfoImageIsShowing = false;
            // The thumbnail shows only for ordinary lenses with digital zoom, outside setup, while
            // not hidden, and when the controller holds a rectangle that is not zoomed all out.
            if (_cameraDevice != null &&
                !_cameraDevice.IpixSettings.IpixEnabled &&
                !_cameraDevice.PanoramicLensSettings.PanoramicLensEnabled &&
                UseDigitalZoom &&
                CurrentApplicationMode != VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode &&
                !Hidden)
            {
                VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle currentDigitalZoomRectangle = _controllerManager.DigitalZoomController.GetCurrentDigitalZoomRectangle(_viewItem);
                if (currentDigitalZoomRectangle != null)
                {
                    if (currentDigitalZoomRectangle.ZoomedAllOut == false)
                    {
                        zoomInfoImageIsShowing = true;
                    }
                }
            }

            // Only transitions act: showing starts the one-second timer and fills image and area
            // at once, hiding stops the timer.
            if (zoomInfoImageIsShowing != ShowDigitalZoomInfo)
            {
                if (zoomInfoImageIsShowing)
                {
                    ShowDigitalZoomInfo = true;
                    if (_updateDigitalZoomInfoImageTimer != null)
                    {
                        _updateDigitalZoomInfoImageTimer.Start();
                    }
                    UpdateDigitalZoomInfoImage();
                    UpdateDigitalZoomInfoArea();
                }
                else
                {
                    ShowDigitalZoomInfo = false;
                    if (_updateDigitalZoomInfoImageTimer != null)
                    {
                        _updateDigitalZoomInfoImageTimer.Stop();
                    }
                }
            }
        }

        private void UpdateDigitalZoomInfoImage()
        {
            // Needs a camera, a viewer, the thumbnail control and a visible thumbnail.
            if (_cameraDevice != null && _imageViewer != null && _digitalZoomInfoUserControl != null && ShowDigitalZoomInfo)
            {
                object pImageData = null;
                long plImageMilliseconds = 0;
                short pnImageWidth = 0;
                short pnImageHeight = 0;
                short pnImageStride = 0;

                // Copies the full frame (second argument 0) as RGB24; a non-zero result means data
                // came back.
                short result = _imageViewer.GetCurrentDisplayedImageAsBitmap2((short)ImageColorFormat.RGB24, 0, ref pImageData, ref plImageMilliseconds, ref pnImageWidth, ref pnImageHeight, ref pnImageStride);
                if (result != 0)
                {
                    // A frame of 1920x1080 gives about 1.78 instead of the 1.33 start value, so
                    // the panel is re-laid out.
                    double aspectRatio = (double)pnImageWidth / (double)pnImageHeight;
                    if (aspectRatio != _digitalZoomAspectRatio)
                    {
                        _digitalZoomAspectRatio = aspectRatio;
                        UpdateDigitalZoomInfoImageControlPanelSizeAndPosition();
                    }
                    // The returned object is cast to byte[] and passed with width, height and
                    // stride.
                    _digitalZoomInfoUserControl.SetBackgroundImageBitmap((byte[])pImageData, pnImageWidth, pnImageHeight, (int)pnImageStride);
                }
                else
                {
                    // A zero result clears the thumbnail.
                    _digitalZoomInfoUserControl.ClearBackgroundImageBitmap();
                }
            }
        }

        private void UpdateDigitalZoomInfoArea()
        {
            // Needs a connected viewer and a visible thumbnail.
            if (_cameraDevice != null && _imageViewer != null && _digitalZoomInfoUserControl != null && ShowDigitalZoomInfo && _imageViewer.Connected)
            {
                short refWidth = 0;
                short refHeight = 0;
                short left = 0;
                short top = 0;
                short right = 0;
                short bottom = 0;

                short result = _imageViewer.GetPtzRectangleAbsolute(ref refWidth, ref refHeight, ref left, ref top, ref right, ref bottom);
                if (result != 0)
                {
                    // Inclusive edges become width and height; a failed call sets the
                    // parameterless rectangle.
                    _digitalZoomInfoUserControl.DigitalZoomRectangle = new VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle(new Size(refWidth, refHeight), new Rectangle(left, top, (right - left + 1), (bottom - top + 1)));
                }
                else
                {
                    _digitalZoomInfoUserControl.DigitalZoomRectangle = new VideoOS.RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle();
                }
            }
        }

        #endregion

        #region Methods for parent controls

        #region Protected methods

        protected virtual void SetHeaderShadeColors()
        {
            // Both header colors are read from the theme even without a viewer, so the properties
            // stay current.
            TitleBarSelectedColor = _controllerManager.ThemeController.ContentHolderSelectedHeaderColor;
            TitleBarUnselectedColor = _controllerManager.ThemeController.ContentHolderHeaderColor;
            try
            {
                if (_imageViewer != null)
                {
                    _imageViewer.SetHeaderShadeColors(TitleBarSelectedColor.R, TitleBarSelectedColor.G, TitleBarSelectedColor.B,
                                                        TitleBarUnselectedColor.R, TitleBarUnselectedColor.G, TitleBarUnselectedColor.B,
                                                        TitleBarFading);
                }

                System.Drawing.Color titleBarUnselectedTextColor = _controllerManager.ThemeController.ContentHolderHeaderTextColor;
                System.Drawing.Color titleBarSelectedTextColor = _controllerManager.ThemeController.ContentHolderSelectedHeaderTextColor;
                if (_imageViewer != null)
                {
                    _imageViewer.SetHeaderFontColors(titleBarSelectedTextColor.R, titleBarSelectedTextColor.G, titleBarSelectedTextColor.B,
                        TitleBarSelectedColor.R, TitleBarSelectedColor.G, TitleBarSelectedColor.B, 0,
                                                       titleBarUnselectedTextColor.R, titleBarUnselectedTextColor.G, titleBarUnselectedTextColor.B,
                                                       TitleBarUnselectedColor.R, TitleBarUnselectedColor.G, TitleBarUnselectedColor.B, 0);
                }
            }
            catch (System.Windows.Forms.AxHost.InvalidActiveXStateException e)
            {
                Trace.WriteLine("Exception occured while setting ActiveX Theme (ImageViewerControl): " + e.Message);
            }
        }

        /// <summary>
        /// Sets the IPIX viewpoint home positions for the IpixSplitMode currently used.
        /// </summary>
        protected void SetIpixViewpointHomePositions()
        {
            // For each viewpoint of the current split mode, the saved or camera home position is
            // applied.
            VideoOS.RemoteClient.Application.Data.Configuration.IpixSplitModes splitMode = (VideoOS.RemoteClient.Application.Data.Configuration.IpixSplitModes)Enum.ToObject(typeof(VideoOS.RemoteClient.Application.Data.Configuration.IpixSplitModes), _viewItem.IpixSplitMode);
            int numberOfViewpoints = Ipix.GetNumberOfViewpoints(splitMode);
            double pan;
            double tilt;
            double zoom;
            for (int i = 0; i < numberOfViewpoints; i++)
            {
                GetIpixViewPointHomePosition(i, out pan, out tilt, out zoom);
                ImageViewerSetIpixViewpoint(i, pan, tilt, zoom);
            }
        }

        #endregion // Protected methods

        #region Private methods

        private void SetTitleBarSettings()
        {
            if (_imageViewer != null)
            {
                // Client context: error texts follow the options, and the Blank option also blanks
                // the live-feed-stopped text.
                if (_viewItem.Context == CameraViewItem.ViewItemContext.Client)
                {
                    // Default Client
                    EnableServerErrorOverlayedTexts(((OptionServerErrors)_optionServerErrorMessages.Value) != OptionServerErrors.Hide);
                    EnableCameraErrorOverlayedTexts(((OptionCameraErrors)_optionCameraErrorMessages.Value) != OptionCameraErrors.Hide,
                                                    ((OptionCameraErrors)_optionCameraErrorMessages.Value) == OptionCameraErrors.Blank);

                    short suppressTitleBar = 0;
                    short suppressLiveStatusIndicator = 0;

                    // Title bar and live indicator come from global options when the view item
                    // uses default display settings, otherwise from the item itself; the viewer
                    // takes suppress flags, so show maps to 0.
                    if (_viewItem.UseDefaultDisplaySettings)
                    {
                        suppressTitleBar = ((OptionShowHide)_optionShowTitleBar.Value) == OptionShowHide.Show ? (short)0 : (short)1;
                        suppressLiveStatusIndicator = ((OptionShowHide)_optionShowLiveIndicator.Value) == OptionShowHide.Show ? (short)0 : (short)1;
                    }
                    else
                    {
                        suppressTitleBar = _viewItem.ShowTitlebar ? (short)0 : (short)1;
                        suppressLiveStatusIndicator = _viewItem.ShowLiveIndicator ? (short)0 : (short)1;
                    }

                    _imageViewer.SetSuppressTitlebar(suppressTitleBar);
                    _imageViewer.SetSuppressLiveStatusIndicator(suppressLiveStatusIndicator);
                }
                else if (_viewItem.Context == CameraViewItem.ViewItemContext.SmartWall)
                {
                    // Smart Wall context uses its own item flags; other contexts change nothing.
                    EnableAllOverlayedTexts(_viewItem.ShowStatusTextSmartWall);
                    _imageViewer.SetSuppressTitlebar(_viewItem.ShowTitlebarSmartWall ? (short)0 : (short)1);
                    _imageViewer.SetSuppressLiveStatusIndicator(_viewItem.ShowLiveIndicatorSmartWall ? (short)0 : (short)1);
                }
            }
        }

        protected void UpdateDigitalZoomInfoImageControlPanelSizeAndPosition()
        {
            // Moves the panel only when its size changes.
            UpdateDigitalZoomInfoImageControlPanelSizeAndPosition(false);
        }

        protected void UpdateDigitalZoomInfoImageControlPanelSizeAndPosition(bool forceLocationUpdate)
        {
            // Example: for a 600x450 outer panel, height 150 is capped at 75 and width 200 is
            // capped at 99 (75 × 1.33); the ratio 1.32 is below 1.33, so height becomes 74, the
            // panel 101x76, placed at x 489, y 334.
            int height = _fullLayoutPanel.Size.Height / 3;
            if (height > 75)
            {
                height = 75;
            }
            int width = _fullLayoutPanel.Size.Width / 3;
            if (width > 75d * _digitalZoomAspectRatio)
            {
                width = (int)(75d * _digitalZoomAspectRatio);
            }
            // The 2 pixels cover the border added back below; forceLocationUpdate moves the panel
            // even when its size is unchanged.
            if ((_digitalZoomInfoImageControlPanel.Size.Width - 2 != width) || (_digitalZoomInfoImageControlPanel.Size.Height - 2 != height) || (forceLocationUpdate == true))
            {
                if ((double)width / (double)height > _digitalZoomAspectRatio)
                {
                    width = (int)(height * _digitalZoomAspectRatio);
                }
                else
                {
                    height = (int)(width / _digitalZoomAspectRatio);
                }
                _digitalZoomInfoImageControlPanel.Size = new Size(width + 2, height + 2);
                // Kept 40 pixels plus _digitalZoomYOffset above the bottom and 10 from the right
                // edge; a negative Y is clamped to 0.
                int yPosition = _fullLayoutPanel.Size.Height - _digitalZoomInfoImageControlPanel.Size.Height - 40 - _digitalZoomYOffset;
                if (yPosition < 0)
                {
                    yPosition = 0;
                }
                _digitalZoomInfoImageControlPanel.Location = new Point(_fullLayoutPanel.Size.Width - _digitalZoomInfoImageControlPanel.Size.Width - 10, yPosition);

            }
        }

        /// <summary>
        /// Tests if using the default camera configuration for the actual view item
        /// (ie. a temporary default stream is not used, camera framerate is not used
        /// camera image quality is not used and we are in normal non-motion driven feed mode.
        /// </summary>
        /// <param name="viewItem">Current view item</param>
        /// <returns>True, if the view item is using the default camera stream settings.</returns>
        private bool UsingDefaultCameraConfig(VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem viewItem)
        {
            // temporary default stream has been chose for this view. This will prevent multicast as it would be normal that this is not possible.
            if (viewItem.LiveStreamId != viewItem.DefaultLiveStreamId)
            {
                return false;
            }

            // not default frame rate
            if (viewItem.FrameRate != DefaultFrameRateValue)
            {
                return false;
            }

            // not default image quality
            if (viewItem.ImageQuality != DefaultImageQualityValue)
            {
                return false;
            }

            // non-default motion only capture
            if (viewItem.UpdateOnMotionOnly != DefaultUpdateOnMotionValue)
            {
                return false;
            }

            // All four settings match their defaults, so multicast may be used.
            return true;
        }

        private void ReadOptionSettings()
        {
            // The cached options are left unchanged when any manager in the chain is null; an
            // option that is not an EnumOption becomes null through as.
            if (_controllerManager != null && _controllerManager.ApplicationController != null && _controllerManager.ApplicationController.OptionManager != null)
            {
                _optionShowLiveIndicator = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.ShowLiveIndicator) as EnumOption;
                _optionShowTitleBar = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.ShowTitleBar) as EnumOption;
                _optionCameraErrorMessages = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.CameraErrorMessages) as EnumOption;
                _optionServerErrorMessages = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.ServerErrorMessages) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
                _optionDefaultPtzPointAndClickMode = _controllerManager.ApplicationController.OptionManager.GetOption(OptionId.DefaultPtzPointAndClickMode) as VideoOS.RemoteClient.Application.Data.Options.EnumOption;
            }
        }

        #endregion // Private methods

        #endregion // "Methods for parent controls"
       }
}
