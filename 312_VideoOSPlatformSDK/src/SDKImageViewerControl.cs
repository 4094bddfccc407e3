/*
 * Wraps one SDKImageViewer (an ActiveX-based video viewer) in Windows Forms panels and drives it
 * from the application mode, a playback controller and a shared digital zoom controller. The
 * constructor builds the panels and registers message receivers for mode, login-token and recorder
 * changes, plus playback, zoom-controller, info-control and timer handlers. The host then sets
 * CameraDevice, ViewItem, FQID and the enable flags, and calls Create, Initialize and Connect.
 * ConnectToServer connects over TCP or multicast, and the viewer's connect response starts live,
 * browse or setup to match _myMode. Viewer events are raised again as .NET events, and digital
 * zoom state is kept in step between the viewer, the controller and the zoom info user control.
 * Dispose removes the listeners, and Close releases the viewer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.Platform;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using System.Xml;

// The SDK UI's image viewer control: PlatformImageViewerControl creates it as UI.SDKImageViewerControl.
namespace VideoOS.Platform.SDK.UI
{
    /// <summary>
    /// 
    /// </summary>
    internal class SDKImageViewerControl
    {
        /// <summary>
        /// Defaults offered to hosts for the frame rate index, motion-only updates and image
        /// quality percent. A frame rate of 0, stored as the view item's FrameRate, selects "full"
        /// in TellVideoAttributes, and a quality of 100 is the upper end of the percent range
        /// passed to SetImageQuality.
        /// </summary>
        internal readonly int DefaultFrameRateValue = 0;

        internal readonly bool DefaultUpdateOnMotionValue = false;
        internal readonly int DefaultImageQualityValue = 100;
        internal readonly float MaxMulticastFrameRateError = 0.25f;
        internal readonly DateTime _dt1970 = new DateTime(1970, 1, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// ImageViewerSetCameraConfiguration compares the result of GetConnectionStatus against
        /// this value after it applies new configuration XML. When they match, it reconnects with
        /// ConnectToServer instead of relying on the running connection.
        /// </summary>
        private const short ConnectionStatusConnectionError = 5;

        /// <summary>
        /// 
        /// </summary>
        public enum MulticastMode
        {
            /// <summary>
            /// 
            /// </summary>
            Disabled = 0,
            /// <summary>
            /// 
            /// </summary>
            Stopped,
            /// <summary>
            /// 
            /// </summary>
            Started
        }

        /// <summary>
        /// Passed to the viewer as a short through SetClientMode. Initialize switches to the
        /// browsable-device value only when SetEClientMode was set and the camera reports
        /// Browsable. Otherwise the field keeps its default of 0 and SetClientMode is not called.
        /// </summary>
        private enum EClientMode
        {
            eSTANDARD_CLIENT = 0,       // live and playback support
            eBROWSABLE_DEVICE = 1,		// live and playback support
        };

        /// <summary>
        /// 
        /// </summary>
        protected SDKImageViewer _imageViewer;

        /// <summary>
        /// 
        /// </summary>
        protected VideoOS.Platform.SDK.Config.ICamera _cameraDevice;

        /// <summary>
        /// Per-view settings: titlebar, camera name, live indicator, aspect ratio, frame rate,
        /// motion-only, quality, buffering, deinterlacing and the digital zoom flag.
        /// ImageViewerUpdateState, StartLive, TellVideoAttributes and UseDigitalZoom read it
        /// without a null check, so it must be set before Initialize or Connect.
        /// </summary>
        private SDKImageViewerParameters _viewItem;
        /// <summary>
        /// Target FQID for the PTZ messages sent from a middle click and, through the FQID
        /// property, from the mouse wheel.
        /// </summary>
        private VideoOS.Platform.FQID _fqid;
        /// <summary>
        /// Shared with the other viewers of the client. SetUpApplicationEventListeners subscribes
        /// to its events without a null check, so the constructor throws if it is given null.
        /// </summary>
        private SDKDigitalZoomController _digitalZoomController;
        /// <summary>
        /// ConnectToServer and ImageViewerSetCameraConfiguration pass it to ConfigurationXml, so a
        /// new value takes effect only on the next connect or configuration push.
        /// </summary>
        private System.Guid _streamId = Guid.Empty; //JPEG Live is by default Guid.Empty (=> the default view display stream)

        /// <summary>
        /// 
        /// </summary>
        protected bool _suppressUpdateOnMotionOnly;
        /// <summary>
        /// Fire RecordedImageDisplayedEvent.
        /// </summary>
        protected bool _enableRecordedImageDisplayedEvent;
        /// <summary>
        /// 
        /// </summary>
        protected bool _enableBrowseMode = true;
        /// <summary>
        /// 
        /// </summary>
        protected bool _enableSetupMode = true;
        /// <summary>
        /// 
        /// </summary>
        protected bool _enableMouseControlledPtz;
        /// <summary>
        /// Enables embedded handling mouse zoom rectangle
        /// </summary>
        protected bool _enableMousePtzEmbeddedHandler;
        /// <summary>
        /// 
        /// </summary>
        protected bool _enableScrollWheel;
        /// <summary>
        /// 
        /// </summary>
        protected bool _enableMiddleButtonClick;
        /// <summary>
        /// 
        /// </summary>
        protected bool _enableLiveInformationStatePackage;
        /// <summary>
        /// 
        /// </summary>
        protected bool _setEClientMode;

        /// <summary>
        /// User control containing the digital zoom info image, the overlay mask and the mouse handling
        /// </summary>
        protected SDKDigitalZoomInfoUserControl _digitalZoomInfoUserControl;
        /// <summary>
        /// Ticks once per second to refresh the zoom info background image.
        /// UpdateDigitalZoomInfoVisibleState starts it when the info panel appears and stops it
        /// when the panel hides.
        /// </summary>
        private Timer _updateDigitalZoomInfoImageTimer;
        private EClientMode _eClientMode;                               //Internal client mode (Standard or browsable device)
        /// <summary>
        /// 
        /// </summary>
        protected bool _selected;
        /// <summary>
        /// 
        /// </summary>
        protected bool _isStandalone;
        /// <summary>
        /// 
        /// </summary>
        protected bool _hidden;

        /// <summary>
        /// Time of the image that onImageReceived last reported in playback, and whether the
        /// viewer's image-received event is still on. PlaybackController_browseTimeChangedEvent
        /// turns the event off once the playback time differs from this time.
        /// </summary>
        private DateTime _onImageReceivedTime;
        private bool _onImageReceivedActive = false;

        /// <summary>
        /// 
        /// </summary>
        protected bool _multicastEnabled;

        /// <summary>
        /// Initialize passes these to SetHeaderShadeColors as separate R, G and B components plus
        /// the fading value. The Default* properties expose the same three values.
        /// </summary>
        private readonly System.Drawing.Color _titlebarSelectedColor = System.Drawing.Color.FromArgb(148, 178, 220);
        private readonly System.Drawing.Color _titlebarUnselectedColor = System.Drawing.Color.FromArgb(96, 126, 168);
        private readonly short _titlebarFading = -12;

        /// <summary>
        /// 
        /// </summary>
        protected MulticastMode _multicastMode = MulticastMode.Disabled;
        /// <summary>
        /// 
        /// </summary>
        protected string _multicastIPAddress = string.Empty;
        /// <summary>
        /// 
        /// </summary>
        protected int _multicastPort;
        /// <summary>
        /// 
        /// </summary>
        protected int _multicastSSRC;
        /// <summary>
        /// 
        /// </summary>
        protected string _multicastPrivacyMask = string.Empty;

        /// <summary>
        /// 
        /// </summary>
        protected Panel _fullLayoutPanel;
        /// <summary>
        /// 
        /// </summary>
        protected Panel _imageViewerControlPanel;
        /// <summary>
        /// 
        /// </summary>
        protected VideoOS.Platform.Client.PlaybackControllerBase _playbackController;

        //Controls for the digital zoom info image
        private Panel _digitalZoomInfoImageControlPanel;

        //Text Label
        private Label _textLabel;

        //
        // some private variables for general purpose
        //
        private VideoOS.Platform.Mode _myMode = VideoOS.Platform.Mode.ClientLive;
        /// <summary>
        /// 
        /// </summary>
        protected int _digitalZoomYOffset = 0;

        //Indicates if camera and server error messages are to be shown or not
        /// <summary>
        /// 
        /// </summary>
        protected bool _optionCameraErrorMessages = true;
        /// <summary>
        /// 
        /// </summary>
        protected bool _optionServerErrorMessages = true;

        /// <summary>
        /// Tokens returned by RegisterReceiver for the mode-changed, login-token-changed and
        /// recorder-changed messages. RemoveApplicationEventListeners hands each one back to
        /// UnRegisterReceiver.
        /// </summary>
        private object _regObj1;
        private object _regObj2;
        private object _regObj3;

        /// <summary></summary>
        public event EventHandler ClickEvent;
        /// <summary></summary>
        public event EventHandler DoubleClickEvent;
        /// <summary></summary>
        public event EventHandler RightClickEvent;

		/// <summary>
		/// Contains all data relevant to the live information state package reporting from the connected RemoteViewer.
		/// </summary>
		public event EventHandler<OnLiveInformationStatePackageChangedEventArgs> LiveInformationStatePackageChangedEvent;

        /// <summary>
        /// Contains all data relevant to a successful login to remote viewer.
        /// </summary>
        public event EventHandler<OnConnectResponseReceivedEventArgs> ImageViewerConnectResponseReceivedEvent;

        /// <summary>
        /// Occurs when a RemoteViewer has displayed a recorded image. Only if the RemoteViewer has EnableRecordedImageDisplayedEvent enabled.
        /// </summary>
        public event EventHandler<OnRecordedImageDisplayedEventArgs> ImageViewerRecordedImageDisplayedEvent;

        /// <summary>Occurs on a middle button click in the viewer, with the cursor position.</summary>
        public event MouseEventHandler MiddleClickEvent;
        /// <summary>Occurs when a key is released while the viewer has focus.</summary>
        public event KeyEventHandler KeyUpEvent;
        /// <summary>Occurs when the mouse leaves the viewer.</summary>
        public event EventHandler MouseLeaveEvent;
        /// <summary>Occurs when the mouse hovers over the viewer.</summary>
        public event EventHandler MouseHoverEvent;
        /// <summary>Occurs when the mouse moves over the viewer.</summary>
        public event EventHandler MouseMoveEvent;
        /// <summary>Occurs when the mouse wheel turns over the viewer, with the cursor position in the viewer.</summary>
        public event EventHandler<VideoOS.UI.Common.WPF.VideoPlayer.PtzScrollWheelEventArgs> ScrollWheelEvent;
        /// <summary>Occurs when the viewer reports a new image size or painted size (ImageSize, PaintSize).</summary>
        public event EventHandler OnImageOrPaintSizeChanged;

        /// <summary>
        /// The size of the camera image; 1000x1000 until the viewer first reports a size.
        /// </summary>
        internal Size ImageSize { get; private set; } = new Size(1000, 1000);

        /// <summary>
        /// The size in which the viewer paints the image.
        /// </summary>
        internal Size PaintSize { get; private set; }

        /// <summary>
        /// Constructor. Use this constructor in clients where there are not necessarily any PlaybackController or SDKDigitalZoomController instances.
        /// </summary>
        /// <param name="sdkPlaybackController">PlaybackController instance of the client needing SDKImageViewerControls or null to provide PlayBackController later.</param>
        /// <param name="digitalZoomController">DigitalZoomController instance of the client needing SDKImageViewerControls.</param>
        public SDKImageViewerControl(VideoOS.Platform.Client.PlaybackController sdkPlaybackController, SDKDigitalZoomController digitalZoomController)
        {
            // The as cast yields null when the argument is null or not a PlaybackControllerBase.
            // SetUpBrowseEventListeners then subscribes nothing until the PlaybackController
            // property is set.
            _playbackController = sdkPlaybackController as VideoOS.Platform.Client.PlaybackControllerBase;
            _digitalZoomController = digitalZoomController;

            // _fullLayoutPanel is the one Panel handed to the host through the Panel property. It
            // holds the zoom info panel, the viewer panel and the text label.
            _fullLayoutPanel = new Panel();
            _imageViewerControlPanel = new Panel();
            _imageViewerControlPanel.BackColor = System.Drawing.Color.Transparent;
            _imageViewerControlPanel.Name = "_imageViewerControlPanel";
            _imageViewerControlPanel.SendToBack();
            // Clicks on the bare panel, for example before Create or while the viewer is hidden,
            // reach the same Click, RightClick and DoubleClick events that viewer clicks raise.
            _imageViewerControlPanel.MouseClick += new MouseEventHandler(_ImageViewerControlPanel_MouseClick);
            _imageViewerControlPanel.MouseDoubleClick += new MouseEventHandler(_ImageViewerControlPanel_MouseDoubleClick);
            // When the viewer area resizes, the zoom info panel is re-sized and moved to stay in
            // the bottom-right corner.
            _imageViewerControlPanel.SizeChanged += new EventHandler(_imageViewerControlPanel_SizeChanged);

            //Windows Forms panel containing the digital zoom info image with a marker indicating the visible area
            _digitalZoomInfoImageControlPanel = new Panel();
            _digitalZoomInfoImageControlPanel.BorderStyle = BorderStyle.FixedSingle;
            // Initial size and location only.
            // UpdateDigitalZoomInfoImageControlPanelSizeAndPosition recomputes both from the
            // layout size whenever the info is shown or the viewer panel resizes.
            _digitalZoomInfoImageControlPanel.Size = new Size(100, 75);
            _digitalZoomInfoImageControlPanel.Location = new Point(202, 163);
            // The bottom and right anchors keep the info panel at the same distance from those
            // edges between explicit repositionings.
            _digitalZoomInfoImageControlPanel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            _digitalZoomInfoImageControlPanel.Name = "_digitalZoomInfoImageControlPanel";
            // Stays hidden until UpdateDigitalZoomInfoVisibleState finds a stored zoom rectangle
            // that is not zoomed all the way out.
            _digitalZoomInfoImageControlPanel.Visible = false;

            //Create label for information text
            _textLabel = new Label();
            _textLabel.Name = "_textLabel";
            _textLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            _textLabel.Font = new Font("Arial", 9);
            _textLabel.TextAlign = ContentAlignment.MiddleCenter;
            _textLabel.Location = new Point(16, 16);
            _textLabel.Size = new Size(288, 224);
            // With Dock = Fill the label covers the whole layout panel, so the Location, Size and
            // Anchor set above do not decide its bounds.
            _textLabel.Dock = DockStyle.Fill;
            // Clicks on the info label go to the same handlers as clicks on the viewer panel, so
            // text-only states still raise the click events.
            _textLabel.MouseClick += new MouseEventHandler(_ImageViewerControlPanel_MouseClick);
            _textLabel.MouseDoubleClick += new MouseEventHandler(_ImageViewerControlPanel_MouseDoubleClick);

            _fullLayoutPanel.Controls.Add(_digitalZoomInfoImageControlPanel);
            _imageViewerControlPanel.Dock = DockStyle.Fill;
            _fullLayoutPanel.Controls.Add(_imageViewerControlPanel);
            // The viewer panel goes to the back of the z-order, so the zoom info panel, brought to
            // front when shown, stays above the video.
            _imageViewerControlPanel.SendToBack();
            _fullLayoutPanel.Controls.Add(_textLabel);

            //The SDKDigitalZoomInfoUserControl is dedicated for handling of the digital zoom. There is a special
            //event related to this - ZoomRectangleMovedByUserEvent - which is fired when the user interacts with this control.
            //To handle this event subscribe to the event ZoomRectangleMovedByUserEvent in the ImageViewerActiveXDotNetControl.
            //This event returns the new zoom values by a SDKDigitalZoomController.DigitalZoomRectangle.
            //In order to make the digital zoom function call the ImageViewerActiveXDotNetControl:ImageViewerDigitalZoomPtz(string ptzMoveRelativeType)
            //with a string specifying which type of movement (see the SDKDigitalZoomController.DigitalZoomRectangle.PtzMoveRelativeType enum for the types)
            //Do not use the _digitalZoomInfoUserControl to call any digital zoom functions, because this will result in dead locks.
            _digitalZoomInfoUserControl = new SDKDigitalZoomInfoUserControl();
            // Clearing first leaves the user control as the only child, which ShowDigitalZoomInfo
            // reaches as Controls[0].
            _digitalZoomInfoImageControlPanel.Controls.Clear();
            _digitalZoomInfoUserControl.Dock = DockStyle.Fill;
            _digitalZoomInfoImageControlPanel.Controls.Add(_digitalZoomInfoUserControl);

            _updateDigitalZoomInfoImageTimer = new Timer();
            // The same interval is set again in SetUpApplicationEventListeners, where the Tick
            // handler is attached.
            _updateDigitalZoomInfoImageTimer.Interval = 1000;

            // Starting mode comes from the environment. ModeChangingEvent and the
            // PlaybackController setter change it later.
            _myMode = EnvironmentManager.Instance.Mode;

            // ReconnectApplicationEventListeners calls this same method again, and Dispose undoes
            // it through RemoveApplicationEventListeners.
            SetUpApplicationEventListeners();
        }

        /// <summary>
        /// Fires the ClickEvent by calling the protected FireClickEvent.
        /// </summary>
        protected virtual void FireClickEvent(EventArgs e)
        {
            // Raised with this control as sender, whether the click came from the viewer, the bare
            // panel, the label or the zoom info control.
            if (ClickEvent != null)
                ClickEvent(this, e);
        }

        /// <summary>
        /// Fires the DoubleClickEvent by calling the protected FireDoubleClickEvent.
        /// </summary>
        protected virtual void FireDoubleClickEvent(EventArgs e)
        {
            if (DoubleClickEvent != null)
                DoubleClickEvent(this, e);
        }

        /// <summary>
        /// Fires the RightClickEvent by calling the protected FireRightClickEvent.
        /// </summary>
        protected virtual void FireRightClickEvent(EventArgs e)
        {
            if (RightClickEvent != null)
                RightClickEvent(this, e);
        }

        /// <summary>
        /// Fires the LiveInformationStatePackageChangedEvent by calling the protected FireLiveInformationStatePackageChangedEvent.
        /// </summary>
        protected virtual void FireLiveInformationStatePackageChangedEvent(_DImageViewerEvents_onLiveInformationStatePackageChangedEvent e)
        {
            // Only the package string is copied from the viewer event into the public event
            // arguments.
            if (LiveInformationStatePackageChangedEvent != null)
                LiveInformationStatePackageChangedEvent(this, new OnLiveInformationStatePackageChangedEventArgs { LiveInformationPackage = e.bstrLiveInformationPackage });
        }

        /// <summary>
        /// Fires the ImageViewerConnectResponseReceivedEvent by calling the protected FireImageViewerConnectResponseReceivedEvent.
        /// </summary>
        protected virtual void FireImageViewerConnectResponseReceivedEvent(_DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            // bConnectionGranted is numeric, and any non-zero value becomes ConnectionGranted =
            // true. For example 1 gives true and 0 gives false.
            if (ImageViewerConnectResponseReceivedEvent != null)
                ImageViewerConnectResponseReceivedEvent(this, new OnConnectResponseReceivedEventArgs { ConnectionGranted = e.bConnectionGranted != 0 });
        }

        /// <summary>
        /// Fires the ImageViewerRecordedImageDisplayedEvent by calling the protected FireImageViewerRecordedImageDisplayedEvent.
        /// </summary>
        protected virtual void FireImageViewerRecordedImageDisplayedEvent(_DImageViewerEvents_onRecordedImageDisplayedEvent e)
        {
            // The three millisecond strings from the viewer are converted with
            // TimeConverter.FromString into the previous, current and next image times.
            if (ImageViewerRecordedImageDisplayedEvent != null)
                ImageViewerRecordedImageDisplayedEvent(this, new OnRecordedImageDisplayedEventArgs
                {
                    PreviousImageTime = TimeConverter.FromString(e.bstrPreviousImageMilliseconds),
                    CurrentImageTime = TimeConverter.FromString(e.bstrCurrentImageMilliseconds),
                    NextImageTime = TimeConverter.FromString(e.bstrNextImageMilliseconds)
                });
        }

        /// <summary>
        /// 
        /// </summary>
        internal VideoOS.Platform.Client.PlaybackControllerBase PlaybackController
        {
            get
            {
                return _playbackController;
            }
            set
            {
                // Handlers move from the old controller to the new one, and the mode is read from
                // the new controller. A null value therefore throws at the Mode read, after the
                // old handlers have already been removed.
                RemoveBrowseEventListeners();
                _playbackController = value;
                _myMode = _playbackController.Mode;
                SetUpBrowseEventListeners();
            }
        }

        #region Internal Properties
        internal System.Drawing.Color DefaultTitlebarSelectedColor
        {
            get
            {
                return _titlebarSelectedColor;
            }
        }
        internal System.Drawing.Color DefaultTitlebarUnselectedColor
        {
            get
            {
                return _titlebarUnselectedColor;
            }
        }
        internal short DefaultTitlebarFading
        {
            get
            {
                return _titlebarFading;
            }
        }

        #endregion

        #region Public Properties

        public short SetPlaybackFadeImageTime(int msBeforeFading)
        {
            // Forwards to the viewer's SetBrowseFadeImageTime and returns its status. The viewer
            // is not null-checked, so Create must have run.
            return _imageViewer.SetBrowseFadeImageTime(msBeforeFading);
        }

        /// <summary>
        /// Gets the Windows Forms Panel control this instance is controlling.
        /// </summary>
        public Panel Panel
        {
            get
            {
                return _fullLayoutPanel;
            }
        }

        /// <summary>
        /// Whether live video is received via multicast (true) or TCP (false); setting the camera takes the camera's setting.
        /// </summary>
        public bool UsingMulticast
        {
            // HandleApplicationMode reads this flag in live mode and sets the multicast mode to
            // Stopped when it is true and to Disabled when it is false.
            get { return _multicastEnabled; }
            set { _multicastEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ImageViewerActiveXDotNetControl should be shown.
        /// 
        /// This value should be set to <b>true</b> if the ImageViewerActiveXDotNetControl should be displayed or to <b>false</b> if left empty
        /// </summary>
        public bool ShowImageViewer
        {
            get
            {
                return _imageViewerControlPanel.Visible;
            }
            set
            {
                // GetChildIndex with false returns -1 instead of throwing when the viewer is not a
                // child, for example before Create. The visibility is then set on the panel only.
                int imageIndex = _imageViewerControlPanel.Controls.GetChildIndex(_imageViewer, false);
                if (imageIndex >= 0)
                    _imageViewerControlPanel.Controls[imageIndex].Visible = value;
                _imageViewerControlPanel.Visible = value;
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
                // Before showing, the info panel is sized to the layout and raised above the
                // video. The child user control's visibility follows the panel's in both
                // directions.
                if (value == true)
                {
                    UpdateDigitalZoomInfoImageControlPanelSizeAndPosition();
                    _digitalZoomInfoImageControlPanel.BringToFront();
                }
                if (_digitalZoomInfoImageControlPanel.Controls.Count > 0)
                {
                    _digitalZoomInfoImageControlPanel.Controls[0].Visible = value;
                }
                _digitalZoomInfoImageControlPanel.Visible = value;
            }
        }

        /// <summary>
        /// Set to a string to show this string in a centered text area. Set to null or empty string to show nothing.
        /// </summary>
        public string InfoText
        {
            set
            {
                // A null or empty string leaves the label blank, and the label sits over the whole
                // layout area.
                _textLabel.Text = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool Selectable
        {
            get
            {
                // True exactly when the viewer panel reports Visible, so a hidden viewer, for
                // example one with no camera or no access, cannot be selected.
                return IsSelectable();
            }
        }

        /// <summary>
        /// Returns true if the control is displaying video (can be selected)
        /// </summary>
        public virtual bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // Only a real change reaches the viewer. ImageViewerUpdateState then resends the
                // selected status and recomputes the mouse PTZ permission, which depends on
                // selection.
                if (_selected != value)
                {
                    _selected = value;
                    ImageViewerUpdateState();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the image viewer has the input focus.
        /// </summary>
        public bool Focused
        {
            get
            {
                return _fullLayoutPanel.Focused;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the client has indicated that this streaming media device wants to be displayed as digitally zoomed.
        /// </summary>
        public bool UseDigitalZoom
        {
            get
            {
                // Read from the view item on every call.
                // DigitalZoomController_UseDigitalZoomChangedEvent writes the controller's setting
                // into that same view item flag.
                return _viewItem.UseDigitalZoom;
            }
        }

        internal SDKImageViewerParameters ViewItem
        {
            get
            {
                return _viewItem;
            }
            set
            {
                _viewItem = value;
            }
        }

        /// <summary>
        /// Gets or sets the camera device needed by the image viewer control.
        /// </summary>
        public VideoOS.Platform.SDK.Config.ICamera CameraDevice
        {
            get
            {
                return _cameraDevice;
            }
            set
            {
                // Setting a camera resets the multicast flag from the camera's own setting and
                // overrides any earlier UsingMulticast value. A null camera turns it off.
                _cameraDevice = value;
                if (_cameraDevice != null)
                    _multicastEnabled = _cameraDevice.MulticastEnabled; //If multicast is disabled, the multicast mode should be set to disabled
                else
                    _multicastEnabled = false; //If multicast is disabled, the multicast mode should be set to disabled
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public VideoOS.Platform.FQID FQID
        {
            get
            {
                return _fqid;
            }
            set
            {
                _fqid = value;
            }
        }

        /// <summary>
        /// Gets or sets the stream id needed by the image viewer control.
        /// 
        /// This value needs to be set for the control to work.
        /// </summary>
        public System.Guid StreamId
        {
            get
            {
                return _streamId;
            }
            set
            {
                // Takes effect on the next ConnectToServer or ImageViewerSetCameraConfiguration,
                // which both build the configuration XML for this stream.
                _streamId = value;
                // no branching on stream ID change is currently supported
            }
        }

        /// <summary>
        /// Enables browse mode.
        /// </summary>
        public bool EnableBrowseMode
        {
            set
            {
                // Read by HandleApplicationMode and StartBrowse. When it is false, entering
                // playback hides the viewer instead of connecting or browsing.
                _enableBrowseMode = value;
            }
        }

        /// <summary>
        /// Enables setup mode.
        /// </summary>
        public bool EnableSetupMode
        {
            set
            {
                // Read by HandleApplicationMode and StartSetup. When it is false, entering setup
                // hides the viewer.
                _enableSetupMode = value;
            }
        }

        /// <summary>
        /// Indicates for the streaming media device that it should not display itself as a proper eClient viewer.
        /// </summary>
        public bool SetEClientMode
        {
            set
            {
                // Read only in Initialize, so it must be set before Initialize to switch the
                // viewer into the browsable-device client mode.
                _setEClientMode = value;
            }
        }

        /// <summary>
        /// Enables the reception of a package containing information on the state of the Live Play Function, Connection to Camera, Connection to Recording Server
        /// and Video Flow within the streaming media device.
        /// </summary>
        public bool ReceiveLiveInformationStatePackages
        {
            set
            {
                // Decides both the viewer's state-package event status and whether the handler is
                // attached. Set it before Initialize and keep it until Close, because Unregister
                // removes the handler only when the flag is still set.
                _enableLiveInformationStatePackage = value;
            }
        }

        /// <summary>
        /// Suppresses that the MotionOx attributes' on the host streaming media device specifying that it should receive mask data is waken up
        /// (defaults to <b>enabled</b>).
        /// 
        /// <ul>
        /// <li> If this is turned off, then the <i>"framerate" </i> attribute specifies a minimum frame rate, if motion detection is enabled.
        /// <li> If this is turned on, then the <i>"framerate" </i> attribute specifies a maximum framerate, that can be overridden by the
        /// <i>"motiononly" </i> attribute.
        /// </ul>
        /// </summary>
        public bool SuppressUpdateOnMotionOnly
        {
            set
            {
                // When true, TellVideoAttributes sends motiononly="no" whatever the view item's
                // UpdateOnMotionOnly says.
                _suppressUpdateOnMotionOnly = value;
            }
        }

        /// <summary>
        /// Enabling or disabling the streaming media device to fire an RecordedImageDisplayedEvent which is handled in viewer as needed.
        /// </summary>
        public bool EnableRecordedImageDisplayedEvent
        {
            set
            {
                // Switches the viewer's recorded-image event and the handler that feeds playback
                // image times. The handler attach and detach both depend on it, so set it before
                // Initialize.
                _enableRecordedImageDisplayedEvent = value;
            }
        }

        /// <summary>
        /// Enables or disables mouse controled zooming within a streaming media device.
        /// 
        /// If using embedded, mouse handling zoom status should also be set to true. See 'EnableMousePtzEmbeddedHandler' for more details.
        /// </summary>
        public bool EnableMouseControlledPtz
        {
            set
            {
                // Turns on the viewer's mouse PTZ events. When the embedded handler is off,
                // ImageViewerUpdateState also decides from selection, mode and permissions whether
                // the mouse may steer at all.
                _enableMouseControlledPtz = value;
            }
        }

        /// <summary>
        /// Enabling or disabling the embedded mouse ptz handler within the <i>ImageViewerActiveXDotNetControl</i>. For usage of SDK handling this status needs to be set <i>false</i>.
        /// If this status needs to be set to <i>true</i>, set this value <i>prior</i> to calling the Create() procedure.
        /// </summary>
        public bool EnableMousePtzEmbeddedHandler
        {
            get
            {
                return _enableMousePtzEmbeddedHandler;
            }
            set
            {
                // When true, SetImageViewerEvents lets the viewer send mouse PTZ commands to the
                // server itself and always allows mouse PTZ. ImageViewerUpdateState then leaves
                // the permission alone.
                _enableMousePtzEmbeddedHandler = value;
            }
        }

        /// <summary>
        /// Enables or disables mouse wheel zooming within a streaming media device.
        /// </summary>
        public bool EnableScrollWheel
        {
            set
            {
                // Decides whether the wheel handler is attached and the viewer reports wheel
                // turns, so it must be set before Initialize.
                _enableScrollWheel = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool EnableMiddleButtonClick
        {
            set
            {
                // Decides whether the middle-click handler is attached and the viewer reports
                // middle clicks, so it must be set before Initialize.
                _enableMiddleButtonClick = value;
            }
        }

        /// <summary>
        /// Gets a value specifying whether something is connected and viewable or not.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // Before Create or after Close there is no viewer, and the control counts as not
                // connected.
                if (_imageViewer == null)
                {
                    return false;
                }
                else
                {
                    return _imageViewer.Connected;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public DateTime CurrentImageTime
        {
            get
            {
                // Converts the viewer's timestamp, a double, with TimeConverter.FromDouble. The
                // viewer is not null-checked here.
                return TimeConverter.FromDouble(_imageViewer.GetCurrentImageTimestamp());
            }
        }

        #endregion

        /// <summary>
        /// 
        /// </summary>
        protected virtual bool IsSelectedOrInAsyncBrowse
        {
            get
            {
                // Gate used by onImageReceived. The base class returns the selection only, and the
                // property is virtual so derived classes can widen it.
                return _selected;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected virtual void _imageViewerControlPanel_SizeChanged(object sender, EventArgs e)
        {
            // Repositioning is skipped while the layout panel is hidden and happens again when the
            // info is next shown.
            if (_fullLayoutPanel.Visible)
            {
                UpdateDigitalZoomInfoImageControlPanelSizeAndPosition();
            }
        }

        #region Application Event Listeners
        private object ModeChangingEvent(VideoOS.Platform.Messaging.Message message, FQID dest, FQID sender)
        {
            // Mode messages carry the sending playback controller's FQID, so each viewer follows
            // only its own controller (see DestForMe).
            if (DestForMe(sender))
            {
                // The message data is cast to Mode. Leaving live mode stops the live stream before
                // the new mode is applied.
                _myMode = (VideoOS.Platform.Mode)message.Data;

                if (_myMode != VideoOS.Platform.Mode.ClientLive)
                {
                    ImageViewerLiveStop();
                }
                HandleApplicationMode(_myMode);
            }
            return null;
        }

        private bool DestForMe(FQID fqid)
        {
            // Matching rules: a null sender matches only when this control has no controller FQID.
            // A sender set while the controller or its FQID is null does not match. Otherwise the
            // ObjectIds are compared.
            if (fqid == null && (_playbackController == null || _playbackController.FQID == null))
                return true;

            if (fqid == null || _playbackController == null || _playbackController.FQID == null)
                return false;

            return fqid.ObjectId == _playbackController.FQID.ObjectId;
        }

        /// <summary>
        /// Handles a mode change - used to either connect to server if in live mode or disconnect/close window if not.
        /// </summary>
        /// <param name="applicationMode">the new mode</param>
        protected void HandleApplicationMode(VideoOS.Platform.Mode applicationMode)
        {
            // Without a camera or a created viewer there is nothing to connect, so the viewer
            // panel is hidden and no state update runs.
            if (_cameraDevice == null || _imageViewer == null)
            {
                ShowImageViewer = false;
                return;
            }

            switch (applicationMode)
            {
                case VideoOS.Platform.Mode.ClientLive:
                    // Live mode recomputes the multicast mode from _multicastEnabled, giving
                    // Stopped or Disabled. This method never sets Started, which is the only value
                    // that makes ConnectToServer and ImageViewerLiveStart use multicast.
                    if (_multicastEnabled)
                    {
                        _multicastMode = MulticastMode.Stopped;
                    }
                    else
                    {
                        _multicastMode = MulticastMode.Disabled;
                    }

                    // TCP live: an unconnected viewer is connected, and its connect response then
                    // calls StartLive. An already connected viewer starts live at once.
                    if (_multicastMode == MulticastMode.Disabled)
                    {
                        if (!_imageViewer.Connected)
                        {
                            ConnectToServer();
                        }
                        else
                        {
                            StartLive();
                        }
                    }
                    else
                    {
                        // With multicast enabled the viewer is disconnected first, and it connects
                        // again only when a multicast address has been set.
                        Disconnect();
                        if (_multicastIPAddress != string.Empty)
                        {
                            ConnectToServer();
                        }
                    }
                    break;
                case VideoOS.Platform.Mode.ClientPlayback:
                    // Playback: the viewer is hidden if browsing is disabled. Otherwise it
                    // connects, and the connect response starts browsing, or it starts browsing
                    // directly if it is already connected.
                    if (!_enableBrowseMode)
                    {
                        ShowImageViewer = false;
                    }
                    else if (!_imageViewer.Connected)
                    {
                        ConnectToServer();
                    }
                    else
                    {
                        StartBrowse();
                    }
                    break;
                // Setup follows the same pattern as playback, using _enableSetupMode and
                // StartSetup.
                case VideoOS.Platform.Mode.ClientSetup:
                    if (!_enableSetupMode)
                    {
                        ShowImageViewer = false;
                    }
                    else if (!_imageViewer.Connected)
                    {
                        ConnectToServer();
                    }
                    else
                    {
                        StartSetup();
                    }
                    break;
            }
            // Every mode ends with a full state push: viewer state, zoom info visibility, image
            // and marker.
            UpdateStates();
        }

        private object ServerCommandController_LoginTokenChangedEvent(VideoOS.Platform.Messaging.Message message, FQID dest, FQID sender)
        {
            if (_cameraDevice != null && _imageViewer != null)
            {
                // The message may arrive off the UI thread. BeginInvoke queues the configuration
                // push onto the viewer's thread, and the call returns immediately.
                if (_imageViewer.InvokeRequired)
                {
                    _imageViewer.BeginInvoke(new MethodInvoker(ImageViewerSetCameraConfiguration));
                }
                else
                {
                    ImageViewerSetCameraConfiguration();
                }
            }
            return null;
        }

        private object ServerCommandController_FailoverEvent(VideoOS.Platform.Messaging.Message message, FQID dest, FQID sender)
        {
            if (_cameraDevice != null && _imageViewer != null)
            {
                // Recorder changes are handled on the viewer's thread. There the viewer is
                // disconnected and reconnected, so ConnectToServer reads the recorder the camera
                // now reports.
                if (_imageViewer.InvokeRequired)
                {
                    _imageViewer.BeginInvoke(new MethodInvoker(ImageViewerFailoverAction));
                }
                else
                {
                    ImageViewerFailoverAction();
                }
            }
            return null;
        }


        private void ImageViewerFailoverAction()
        {
            if (_imageViewer != null)
            {
                // Disconnect switches the viewer's event statuses off. Connect switches them on
                // again and reruns the mode logic, which reconnects.
                Disconnect();
                Connect();
            }
        }

        #endregion

        #region Browse Event Listeners

        private void PlaybackController_browseTimeChangedEvent(object sender, SDKPlaybackController.TimeEventArgs e)
        {
            if (_imageViewer == null)
            {
                return;
            }
            // Marshals to the viewer's thread by queuing a call to this same handler with the same
            // arguments.
            if (_imageViewer.InvokeRequired)
            {
                _imageViewer.BeginInvoke(new MethodInvoker(delegate { PlaybackController_browseTimeChangedEvent(sender, e); }));
            }
            else
            {
                // If playback has moved away from the image the viewer last reported, the
                // image-received event is switched off. That ends the sync that ImageViewerNext,
                // Previous, Begin and End switched on.
                if (_onImageReceivedActive && (_onImageReceivedTime != e.Time))
                {
                    _onImageReceivedActive = false;
                    _imageViewer.SetOnImageReceivedEventStatus(0);
                }
                // Hidden viewers and viewers outside playback ignore time changes. While playback
                // is stopped the viewer jumps with GoTo, and while it runs the viewer plays from
                // that time.
                if (_myMode == VideoOS.Platform.Mode.ClientPlayback && !_hidden)
                {
                    if (_playbackController.PlaybackMode == SDKPlaybackController.PlaybackModeType.Stop)
                    {
                        ImageViewerGoto(e.Time);
                    }
                    else
                    {
                        ImageViewerPlayback(e.Time);
                    }
                }
            }
        }

        private void PlaybackController_BrowseBeginEvent(object sender, System.EventArgs e)
        {
            // This and the other Browse* navigation handlers act only on a selected or standalone
            // viewer, and only in playback mode, so one step command moves just the active camera.
            if (_selected || _isStandalone)
            {
                if (_myMode == VideoOS.Platform.Mode.ClientPlayback)
                    ImageViewerBegin();
            }
        }

        private void PlaybackController_BrowseEndEvent(object sender, System.EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (_myMode == VideoOS.Platform.Mode.ClientPlayback)
                    ImageViewerEnd();
            }
        }

        private void PlaybackController_BrowseNextEvent(object sender, System.EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (_myMode == VideoOS.Platform.Mode.ClientPlayback)
                    ImageViewerNext();
            }
        }

        private void PlaybackController_BrowsePreviousEvent(object sender, System.EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (_myMode == VideoOS.Platform.Mode.ClientPlayback)
                    ImageViewerPrevious();
            }
        }

        private void PlaybackController_BrowseNextSequenceEvent(object sender, System.EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (_myMode == VideoOS.Platform.Mode.ClientPlayback)
                    ImageViewerNextSequence();
            }
        }

        private void PlaybackController_BrowsePreviousSequenceEvent(object sender, System.EventArgs e)
        {
            if (_selected || _isStandalone)
            {
                if (_myMode == VideoOS.Platform.Mode.ClientPlayback)
                    ImageViewerPreviousSequence();
            }
        }

        private void PlaybackController_PlaybackSpeedChangedEvent(object sender, SDKPlaybackController.PlaybackSpeedEventArgs e)
        {
            // The controller's speed is narrowed to float for the viewer. These handlers ignore
            // selection and mode.
            if (_imageViewer != null)
                _imageViewer.SetSpeed(Convert.ToSingle(e.Speed));
        }

        private void PlaybackController_PlaybackModeChangedEvent(object sender, SDKPlaybackController.PlaybackModeEventArgs e)
        {
            // Any playback mode change restarts viewer playback from the controller's current
            // PlaybackTime.
            if (_imageViewer != null)
                _imageViewer.Playback(TimeConverter.ToDouble(_playbackController.PlaybackTime));
        }

        private void PlaybackController_BrowseGotoChangedEvent(object sender, SDKPlaybackController.TimeEventArgs e)
        {
            // Sets the viewer's goto time without starting playback.
            if (_imageViewer != null)
                _imageViewer.SetGotoTime(TimeConverter.ToDouble(e.Time));
        }

        #endregion
        #region According to methods declarations (of delegates type)

        private void ImageViewer_onClick(object sender, EventArgs e)
        {
            // Viewer clicks are raised again with this control as sender, and the original event
            // args are kept.
            FireClickEvent(e);
        }
        private void ImageViewer_onDoubleClick(object sender, EventArgs e)
        {
            FireDoubleClickEvent(e);
        }
        private void ImageViewer_onRightClick(object sender, EventArgs e)
        {
            FireRightClickEvent(e);
        }

        private void _ImageViewerControlPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // Left maps to Click and right to RightClick. Middle and extra buttons raise nothing
            // from the panel or label.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                FireClickEvent(e);
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                FireRightClickEvent(e);
            }
        }
        private void _ImageViewerControlPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                FireDoubleClickEvent(e);
            }
        }

        private void ImageViewer_onMiddleButtonClick(object sender, _DImageViewerEvents_onMiddleButtonClickEvent e)
        {
            // MiddleClickEvent fires with the cursor position before any camera or permission
            // check, so listeners see every middle click.
            MiddleClickEvent?.Invoke(this, new MouseEventArgs(MouseButtons.Middle, 1, e.nCursorPosX, e.nCursorPosY, 0));
            if (_cameraDevice == null)
            {
                return;
            }

            // With digital zoom, a middle click resets the local zoom to home in live and
            // playback. Setup mode ignores it.
            if (UseDigitalZoom)
            {
                if (_myMode == VideoOS.Platform.Mode.ClientSetup)
                {
                    return; // Only allow ptz commands in Live/Playback modes
                }
                else
                {
                    ImageViewerDigitalZoomPtz("Home");
                }
            }
            else
            {
                // Optical PTZ needs manual-control permission, a relative zoom capability and live
                // mode. Only then does the click send an absolute move with just Zoom = 0 to the
                // camera's FQID.
                bool havePtzManualPermissions = _cameraDevice.CameraAccess.PtzSecurity.ManualControl;
                if (!havePtzManualPermissions)
                    return;

                Capability capability = _cameraDevice.PtzSettings.GetCapability("zoom");
                if (capability == null || !capability.Relative)    // The camera does not support relative zoom so skip middle click feature
                    return;

                if (_myMode != VideoOS.Platform.Mode.ClientLive)   // Only allow ptz commands in Live mode
                    return;

                PTZMoveAbsoluteCommandData data = new PTZMoveAbsoluteCommandData();
                data.Zoom = 0;
                EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.PTZMoveAbsoluteCommand", _fqid, data), _fqid);
            }
        }

        private void ImageViewer_onConnectResponseReceived(object sender, _DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            // A refused connection stops here, so there is no stream start, no state update and no
            // ConnectResponseReceived event.
            if (e.bConnectionGranted == 0)
                return;

            //1. Set pan - tilt - zoom of the ipix/panoramic camera to its home pan - tilt - zoom
            if (_cameraDevice.PanoramicLens.PanoramicLensEnabled) //ipix/panoramic camera vendor?
            {
                // Panoramic cameras first move to the view item's home rectangle. Right and Bottom
                // drop by 1 because the viewer takes inclusive corners: Left 0 with Width 100
                // gives Right 100, which is sent as 99.
                SDKDigitalZoomController.DigitalZoomRectangle homePosition = _viewItem.GetPanoramicViewpointHomePositions();
                ImageViewerPtzRectangleAbsolute(homePosition.RefSize.Width,
                                                homePosition.RefSize.Height,
                                                homePosition.ZoomRectangle.Left,
                                                homePosition.ZoomRectangle.Top,
                                                homePosition.ZoomRectangle.Right - 1,
                                                homePosition.ZoomRectangle.Bottom - 1);
            }

            //2. Type of playback - live or recorded
            switch (_myMode)
            {
                // The connection is now granted, so the stream that matches the current mode is
                // started here.
                case VideoOS.Platform.Mode.ClientLive:
                    StartLive();
                    break;
                case VideoOS.Platform.Mode.ClientPlayback:
                    StartBrowse();
                    break;
                case VideoOS.Platform.Mode.ClientSetup:
                    StartSetup();
                    break;
            }
            UpdateStates();

            // Raised last, after the stream started and the state was pushed, so listeners see a
            // configured viewer.
            FireImageViewerConnectResponseReceivedEvent(e);
        }

        private void ImageViewer_onImageReceived(object sender, _DImageViewerEvents_onImageReceivedEvent e)
        {
            // Only a selected viewer in playback feeds received image times back to the
            // controller. In every other case the viewer is told to stop sending the event.
            if (IsSelectedOrInAsyncBrowse)
            {
                if (_myMode == VideoOS.Platform.Mode.ClientPlayback)
                {
                    DateTime t = TimeConverter.FromString(e.bstrImageMilliseconds);
                    // Remembered so that PlaybackController_browseTimeChangedEvent can tell a time
                    // change caused by this image from a new user seek.
                    _onImageReceivedTime = t;
                    _onImageReceivedActive = true;
                    // Only while playback is stopped, and only when the time differs, is the
                    // controller moved to the image's time. This keeps a Next or Previous step
                    // from setting the same time again.
                    if (t != _playbackController.PlaybackTime && _playbackController.PlaybackMode == SDKPlaybackController.PlaybackModeType.Stop)
                    {
                        _playbackController.SetBrowseTime(t, false);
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
                //Falls to end at this line when image is received from
                //other than current camera.
            }
        }

        private void ImageViewer_onRecordedImageDisplayed(object sender, _DImageViewerEvents_onRecordedImageDisplayedEvent e)
        {
            // VideoImageEvent fires before the camera check, using the image and paint sizes as
            // last reported.
            FireVideoImageEvent(e);
            if (_cameraDevice == null)
            {
                return;
            }

            if (!_hidden)
            {
                // While the viewer is visible, the previous, current and next image times go to
                // the playback controller under the camera's Guid.
                DateTime dtPreviousImageTime = TimeConverter.FromString(e.bstrPreviousImageMilliseconds);
                DateTime dtCurrentImageTime = TimeConverter.FromString(e.bstrCurrentImageMilliseconds);
                DateTime dtNextImageTime = TimeConverter.FromString(e.bstrNextImageMilliseconds);
                _playbackController.SetBrowseImageTime(_cameraDevice.Guid, dtPreviousImageTime, dtCurrentImageTime, dtNextImageTime);
            }

            // The first displayed image can seed the info control's background.
            // UpdateDigitalZoomInfoImage still does nothing while the info panel is hidden.
            if (UseDigitalZoom)
            {
                //If this is the first image displayed, check that the digital zoom info marker has been set up
                if (_digitalZoomInfoUserControl != null)
                {
                    if (!_digitalZoomInfoUserControl.IsBackgroundImageSet)
                    {
                        UpdateDigitalZoomInfoImage();
                    }
                }
            }

            FireImageViewerRecordedImageDisplayedEvent(e);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="refWidth"></param>
        /// <param name="refHeight"></param>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="zoom"></param>
        internal void PtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
            // Panoramic lenses are steered in the viewer. Other cameras either get a
            // Control.PTZCenterCommand message, when digital zoom is off, or are zoomed locally,
            // after which the marker and the controller's stored rectangle are refreshed.
            if (_cameraDevice.PanoramicLens.PanoramicLensEnabled)
            {
                ImageViewerPtzCenter(refWidth, refHeight, centerX, centerY, zoom);
            }
            else
            {
                if (!UseDigitalZoom)
                {
                    PTZCenterCommandData data = new PTZCenterCommandData();
                    data.RefWidth = refWidth;
                    data.RefHeight = refHeight;
                    data.CenterX = centerX;
                    data.CenterY = centerY;
                    data.Zoom = zoom;
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.PTZCenterCommand", data), _fqid);
                }
                else
                {
                    ImageViewerPtzCenter(refWidth, refHeight, centerX, centerY, zoom);

                    UpdateDigitalZoomInfoArea();
                    // The controller stores the rectangle read back from the viewer, not the
                    // requested center, so every viewer of this view item gets the applied result.
                    _digitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
                }
            }
        }

        private void ImageViewer_onMouseControlledPtzCenter(object sender, _DImageViewerEvents_onMouseControlledPtzCenterEvent e)
        {
            // Uses the same three-way routing as PtzCenter, with the center and zoom values taken
            // from the viewer's mouse event.
            if (_cameraDevice.PanoramicLens.PanoramicLensEnabled)
            {
                ImageViewerPtzCenter(e.nRefWidth, e.nRefHeight, e.nCenterX, e.nCenterY, e.nZoom);
            }
            else
            {
                if (!UseDigitalZoom)
                {
                    PTZCenterCommandData data = new PTZCenterCommandData();
                    data.RefWidth = e.nRefWidth;
                    data.RefHeight = e.nRefHeight;
                    data.CenterX = e.nCenterX;
                    data.CenterY = e.nCenterY;
                    data.Zoom = e.nZoom;
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.PTZCenterCommand", data), _fqid);
                }
                else
                {
                    ImageViewerPtzCenter(e.nRefWidth, e.nRefHeight, e.nCenterX, e.nCenterY, e.nZoom);

                    UpdateDigitalZoomInfoArea();
                    _digitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
                }
            }
        }

        private void ImageViewer_onMouseControlledPtzRectangle(object sender, _DImageViewerEvents_onMouseControlledPtzRectangleEvent e)
        {
            // Uses the same routing for a dragged rectangle. Without digital zoom it sends
            // Control.PTZRectangleCommand with the four edges as the viewer reported them.
            if (_cameraDevice.PanoramicLens.PanoramicLensEnabled)
            {
                ImageViewerPtzRectangle(e.nRefWidth, e.nRefHeight, e.nLeft, e.nTop, e.nRight, e.nBottom);
            }
            else
            {
                if (!UseDigitalZoom)
                {
                    PTZRectangleCommandData data = new PTZRectangleCommandData();
                    data.RefWidth = e.nRefWidth;
                    data.RefHeight = e.nRefHeight;
                    data.Left = e.nLeft;
                    data.Right = e.nRight;
                    data.Top = e.nTop;
                    data.Bottom = e.nBottom;
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.PTZRectangleCommand", data), _fqid);
                }
                else
                {
                    ImageViewerPtzRectangle(e.nRefWidth, e.nRefHeight, e.nLeft, e.nTop, e.nRight, e.nBottom);

                    UpdateDigitalZoomInfoArea();
                    _digitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
                }
            }
        }

        private void ImageViewer_onScrollWheel(object sender, _DImageViewerEvents_onScrollWheelEvent e)
        {
            // The viewer's wheel event has no cursor position: the cursor's place in the viewer is taken.
            Point cursor = _imageViewer.PointToClient(Control.MousePosition);
            ScrollWheelEvent?.Invoke(this, new VideoOS.UI.Common.WPF.VideoPlayer.PtzScrollWheelEventArgs(new System.Windows.Point(cursor.X, cursor.Y), e.nScrollValue));
            // The same delta then drives zooming through HandleMouseWheel, which applies the
            // selection and permission rules.
            HandleMouseWheel(e.nScrollValue);
        }

        private void ImageViewer_onLiveInformationStatePackageChanged(object sender, _DImageViewerEvents_onLiveInformationStatePackageChangedEvent e)
        {
            // Raised only when the handler was attached, that is when state packages were enabled
            // before registration.
            FireLiveInformationStatePackageChangedEvent(e);
        }

        #endregion

        #region Digital Zoom User Control Event Listeners

        private void _digitalZoomInfoUserControl_ZoomRectangleMovedByUserEvent(object sender, EventArgs e)
        {
            // The rectangle the user dragged in the info control is applied with inclusive corners
            // (Right and Bottom minus 1). The controller then stores the rectangle read back from
            // the viewer.
            ImageViewerPtzRectangleAbsolute(_digitalZoomInfoUserControl.DigitalZoomRectangle.RefSize.Width,
                                            _digitalZoomInfoUserControl.DigitalZoomRectangle.RefSize.Height,
                                            _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Left,
                                            _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Top,
                                            _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Right - 1,
                                            _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Bottom - 1);

            _digitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
        }

        private void _digitalZoomInfoUserControl_MouseWheel(object sender, MouseEventArgs e)
        {
            // Turning the wheel over the info thumbnail zooms exactly like turning it over the
            // video.
            HandleMouseWheel(e.Delta);
        }

        #endregion

        private void _digitalZoomInfoUserControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Any button press on the thumbnail raises ClickEvent with empty args. A middle press
            // also resets the digital zoom to home.
            FireClickEvent(EventArgs.Empty);
            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                ImageViewerDigitalZoomPtz("Home");
            }
        }

        #region Other Event Listeners

        private void _updateDigitalZoomInfoImageTimer_Tick(object sender, EventArgs e)
        {
            // Refreshes the thumbnail from the currently displayed image about once per second
            // while the info panel is visible.
            UpdateDigitalZoomInfoImage();
        }

        private void DigitalZoomController_DigitalZoomPtzEvent(object sender, SDKDigitalZoomController.DigitalZoomPtzEventArgs e)
        {
            if (_cameraDevice == null)
                return;

            // Only the selected viewer reacts. The move type string goes unchanged to
            // ImageViewerDigitalZoomPtz.
            if (_selected)
            {
                // 'using digital zoom' functionality affects the local de-zoom workings of the ImageViewerActiveXDotNetControl with no need for Control.PTZMoveCommand to server
                // change of the aspect ratio is ignored when the item is not selected
                if (_cameraDevice.PanoramicLens.PanoramicLensEnabled || UseDigitalZoom)
                    ImageViewerDigitalZoomPtz(e.PtzMoveRelativeType);
            }
        }

        private void DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent(object sender, SDKDigitalZoomController.CurrentDigitalZoomRectangleChangedEventArgs e)
        {
            // Events for other view items skip the sync, but every event still refreshes the info
            // panel visibility at the end.
            if (e.CameraViewItem == _viewItem)
            {
                if (UseDigitalZoom)
                {
                    SDKDigitalZoomController.DigitalZoomRectangle curRectangle = ImageViewerGetDigitalZoomRectangle();
                    SDKDigitalZoomController.DigitalZoomRectangle newRectangle = SDKDigitalZoomController.GetCurrentDigitalZoomRectangle(_viewItem);
                    // A null or fully zoomed-out target resets the viewer to the full view, using
                    // a 100x100 reference with corners 0,0 to 99,99, unless it is already zoomed
                    // out. Otherwise the rectangle is applied only if the size or rectangle
                    // differs, which avoids a resend loop.
                    if (newRectangle == null || newRectangle.ZoomedAllOut)
                    {
                        if (curRectangle.ZoomedAllOut == false)
                            ImageViewerPtzRectangleAbsolute(100, 100, 0, 0, 99, 99);
                    }
                    else if (curRectangle.RefSize != newRectangle.RefSize || curRectangle.ZoomRectangle != newRectangle.ZoomRectangle)
                    {
                        ImageViewerPtzRectangleAbsolute(newRectangle.RefSize.Width, newRectangle.RefSize.Height, newRectangle.ZoomRectangle.Left, newRectangle.ZoomRectangle.Top, newRectangle.ZoomRectangle.Right, newRectangle.ZoomRectangle.Bottom);
                    }
                }
            }
            UpdateDigitalZoomInfoVisibleState();
        }

        private void DigitalZoomController_UseDigitalZoomChangedEvent(object sender, EventArgs e)
        {
            // The controller's setting is copied into the view item only, and UpdateStates then
            // turns viewer zoom, smoothing and the info panel on or off.
            if (_cameraDevice == null)
                return;

            //Update UseDigitalZoom flag in view item only
            ViewItem.UseDigitalZoom = _digitalZoomController.DigitalZoomEnabled;

            UpdateStates();
        }

        private void ImageViewer_KeyUp(object sender, _DImageViewerEvents_onKeyUpEventEvent e)
        {
            // The viewer's character code is cast directly to Keys, with no modifier bits added.
            Keys key = (Keys)e.nChar;
            KeyEventArgs eventArgs = new KeyEventArgs(key);
            KeyUpEvent?.Invoke(this, eventArgs);
        }

        private void ImageViewer_onMouseLeave(object sender, EventArgs e)
        {
            // Mouse leave, hover and move are raised again with this control as sender, and the
            // viewer's args are kept.
            MouseLeaveEvent?.Invoke(this, e);
        }

        private void ImageViewer_onMouseHover(object sender, EventArgs e)
        {
            MouseHoverEvent?.Invoke(this, e);
        }

        private void ImageViewer_onMouseMove(object sender, EventArgs e)
        {
            MouseMoveEvent?.Invoke(this, e);
        }

        private void ImageViewer_onImageOrPaintSizeChanged(object sender, _DImageViewerEvents_onImageOrPaintSizeChangedEvent e)
        {
            // PaintSize is what DrawShapesOverlay sizes its bitmap from. Shapes added before the
            // first size report therefore stay undrawn until an update after it, because this
            // handler does not redraw overlays.
            ImageSize = new Size(e.imageWidth, e.imageHeight);
            PaintSize = new Size(e.paintWidth, e.paintHeight);
            OnImageOrPaintSizeChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Members of the platform's image viewer

        /// <summary>
        /// Raised with each recorded image that the viewer shows: its time, the times of the images
        /// before and after it, and the image and paint sizes as the viewer last reported them.
        /// </summary>
        public event EventHandler<VideoOS.UI.Common.WPF.VideoPlayer.VideoImageEventArgs> VideoImageEvent;

        private void FireVideoImageEvent(_DImageViewerEvents_onRecordedImageDisplayedEvent e)
        {
            // The current, next and previous times go in that argument order, together with the
            // last reported sizes. The other ImageInfo arguments are fixed: 0, three false flags,
            // empty rectangles, Available and no hardware acceleration.
            VideoImageEvent?.Invoke(this, new VideoOS.UI.Common.WPF.VideoPlayer.VideoImageEventArgs
            {
                ImageInfo = new VideoOS.UI.Common.WPF.VideoPlayer.ImageInfo(0, false, false, false,
                    TimeConverter.FromString(e.bstrCurrentImageMilliseconds), TimeConverter.FromString(e.bstrNextImageMilliseconds),
                    TimeConverter.FromString(e.bstrPreviousImageMilliseconds), ImageSize, PaintSize, System.Windows.Int32Rect.Empty,
                    VideoOS.UI.Common.WPF.VideoPlayer.ImageAvailabilityStatus.Available, VideoOS.UI.Common.WPF.VideoPlayer.HardwareAcceleration.None,
                    string.Empty, System.Windows.Rect.Empty)
            });
        }

        /// <summary>
        /// Whether the viewer's panel takes drops; dropped data comes through DragDrop.
        /// </summary>
        public bool AllowDrop
        {
            // Reads and writes the layout panel's flag, so drops are accepted anywhere over the
            // viewer, label or info panel area.
            get { return _fullLayoutPanel.AllowDrop; }
            set { _fullLayoutPanel.AllowDrop = value; }
        }

        public event DragEventHandler DragDrop
        {
            // Handlers attach straight to the layout panel's event, so the sender they receive is
            // the Panel, not this control.
            add { _fullLayoutPanel.DragDrop += value; }
            remove { _fullLayoutPanel.DragDrop -= value; }
        }

        /// <summary>
        /// Kept for the host: the ActiveX viewer streams the stream it is given, and shows no initial image.
        /// </summary>
        public bool AdaptiveStreaming { get; set; }

        public bool ShowInitialImage { get; set; }

        /// <summary>
        /// Shows or hides all overlaid texts; blank blanks the image behind them.
        /// </summary>
        public void EnableOverlayedText(bool enable, bool blank)
        {
            if (_imageViewer != null)
            {
                // Does nothing before Create or after Close. The two flags go to the viewer as 0
                // or 1.
                _imageViewer.EnableAllOverlayedTexts2(enable ? (short)1 : (short)0, blank ? (short)1 : (short)0);
            }
        }

        /// <summary>
        /// Shows or hides one overlaid text without blanking the image.
        /// </summary>
        public void EnableOverlayedTextOnly(VideoOS.Platform.Client.OverlayTextId textId, bool enable)
        {
            // Always passes false for blank, so only the chosen text is switched and the image
            // stays visible.
            EnableOverlayedText(textId, enable, false);
        }

        /// <summary>
        /// Three maps keyed by the Guid from ShapesOverlayAdd hold the viewer overlay id, the
        /// shapes and the render parameters. ShapesOverlayRemove drops all three together.
        /// </summary>
        private readonly Dictionary<Guid, short> _shapesOverlayIds = new Dictionary<Guid, short>();
        private readonly Dictionary<Guid, List<System.Windows.Shapes.Shape>> _shapesOverlayShapes = new Dictionary<Guid, List<System.Windows.Shapes.Shape>>();
        private readonly Dictionary<Guid, VideoOS.Platform.Client.ShapesOverlayRenderParameters> _shapesOverlayParameters = new Dictionary<Guid, VideoOS.Platform.Client.ShapesOverlayRenderParameters>();
        /// <summary>
        /// Each add uses one id, counting down: the first overlay gets 32767 and the next 32766.
        /// Removed ids are not reused.
        /// </summary>
        private short _nextShapesOverlayId = short.MaxValue;

        /// <summary>
        /// Shows WPF shapes over the video: they are drawn, in paint-size coordinates, into a bitmap
        /// that the viewer lays over the image (SetOverlay), under an overlay id of its own counted
        /// down from short.MaxValue. The returned Guid names the overlay for updates and removal.
        /// </summary>
        public Guid ShapesOverlayAdd(List<System.Windows.Shapes.Shape> overlayShapes, VideoOS.Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            Guid id = Guid.NewGuid();
            // The post-decrement stores the current value before lowering it, so the first overlay
            // takes short.MaxValue.
            _shapesOverlayIds[id] = _nextShapesOverlayId--;
            _shapesOverlayShapes[id] = overlayShapes;
            _shapesOverlayParameters[id] = renderParameters;
            // Drawn at once when a viewer and a positive paint size exist. Otherwise the maps hold
            // the data until ShapesOverlayUpdate draws it.
            DrawShapesOverlay(id);
            return id;
        }

        public bool ShapesOverlayUpdate(Guid id, List<System.Windows.Shapes.Shape> overlayShapes)
        {
            // Keeps the stored parameters. An unknown id yields null here, and the three-argument
            // overload then returns false without storing anything.
            return ShapesOverlayUpdate(id, overlayShapes, _shapesOverlayParameters.ContainsKey(id) ? _shapesOverlayParameters[id] : null);
        }

        public bool ShapesOverlayUpdate(Guid id, VideoOS.Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            // Keeps the stored shapes. The same unknown-id rule applies as for the shapes-only
            // overload.
            return ShapesOverlayUpdate(id, _shapesOverlayShapes.ContainsKey(id) ? _shapesOverlayShapes[id] : null, renderParameters);
        }

        public bool ShapesOverlayUpdate(Guid id, List<System.Windows.Shapes.Shape> overlayShapes, VideoOS.Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            // Updates never create overlays, so an id must come from ShapesOverlayAdd and must not
            // have been removed.
            if (!_shapesOverlayIds.ContainsKey(id))
                return false;
            _shapesOverlayShapes[id] = overlayShapes;
            _shapesOverlayParameters[id] = renderParameters;
            // Null shapes are accepted. DrawShapesOverlay then renders an empty canvas, which
            // gives a fully transparent bitmap.
            DrawShapesOverlay(id);
            return true;
        }

        public void ShapesOverlayRemove(Guid id)
        {
            if (!_shapesOverlayIds.ContainsKey(id))
                return;
            // Clears the viewer's overlay by sending SetOverlay a null bitmap, which becomes a
            // 4-byte buffer with zero width and height.
            if (_imageViewer != null)
                SetOverlay(_shapesOverlayIds[id], null, false, false, false, 1, DockStyle.None, DockStyle.None, 0, 0);
            // The maps are cleared even without a viewer, so the Guid stops working right away.
            _shapesOverlayIds.Remove(id);
            _shapesOverlayShapes.Remove(id);
            _shapesOverlayParameters.Remove(id);
        }

        private void DrawShapesOverlay(Guid id)
        {
            // Needs a viewer and a paint size greater than zero in both directions. Otherwise
            // nothing is drawn for now.
            if (_imageViewer == null || PaintSize.Width <= 0 || PaintSize.Height <= 0)
                return;
            // The canvas matches the painted video size, so shape coordinates are in painted
            // pixels. For example, a 640x360 paint size puts (320,180) at the center.
            var canvas = new System.Windows.Controls.Canvas { Width = PaintSize.Width, Height = PaintSize.Height };
            foreach (System.Windows.Shapes.Shape shape in _shapesOverlayShapes[id] ?? new List<System.Windows.Shapes.Shape>())
                canvas.Children.Add(shape);
            // The canvas is not in a visual tree, so Measure and Arrange must lay it out before
            // RenderTargetBitmap can render its children.
            canvas.Measure(new System.Windows.Size(PaintSize.Width, PaintSize.Height));
            canvas.Arrange(new System.Windows.Rect(0, 0, PaintSize.Width, PaintSize.Height));
            // At 96 DPI one WPF unit is one pixel, so the bitmap is exactly PaintSize pixels.
            var target = new System.Windows.Media.Imaging.RenderTargetBitmap(PaintSize.Width, PaintSize.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            target.Render(canvas);
            // The shapes leave the canvas after rendering. A WPF element can have only one parent,
            // so they must be free to join a new canvas on the next draw.
            canvas.Children.Clear();
            // PNG encoding in memory turns the WPF bitmap into a System.Drawing Bitmap that
            // SetOverlay can lock and copy.
            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(target));
            using (var stream = new System.IO.MemoryStream())
            {
                encoder.Save(stream);
                using (var bitmap = new Bitmap(stream))
                {
                    // With no parameters the overlay follows the digital zoom. It is scaled with
                    // factor 1, not aspect-locked, and centered, because DockStyle.None with
                    // positions 0 selects center placement.
                    bool followDigitalZoom = _shapesOverlayParameters[id] == null || _shapesOverlayParameters[id].FollowDigitalZoom;
                    SetOverlay(_shapesOverlayIds[id], bitmap, false, followDigitalZoom, true, 1, DockStyle.None, DockStyle.None, 0, 0);
                }
            }
        }

        #endregion

        #region Environment Controller
        /// <summary>
        /// Call create() to create the image viewer control
        /// </summary>
        public virtual void Create()
        {
            // Without a camera the viewer is hidden and not created, and Initialize then returns
            // early as well.
            if (_cameraDevice == null)
            {
                ShowImageViewer = false;
                return;
            }

            ShowImageViewer = true;

            // An existing viewer is kept, so calling Create again re-attaches the same instance.
            if (_imageViewer == null)
                _imageViewer = new SDKImageViewer();

            // Viewer children are collected first because removing controls while enumerating the
            // collection would break the foreach. The panel ends up with exactly one viewer.
            List<Control> removeControlList = new List<Control>();

            foreach (Control control in _imageViewerControlPanel.Controls)
            {
                if (control is SDKImageViewer)
                    removeControlList.Add(control);
            }


            foreach (Control control in removeControlList)
                _imageViewerControlPanel.Controls.Remove(control);


            // Layout is suspended while the viewer is docked and added, and resumed with a layout
            // pass.
            _imageViewer.SuspendLayout();
            _imageViewer.Dock = DockStyle.Fill;
            _imageViewerControlPanel.Controls.Add(_imageViewer);
            _imageViewer.ResumeLayout(true);
        }

        /// <summary>
        /// Call after the control is created
        /// </summary>
        public void Initialize()
        {
            // No camera means Create made no viewer, so Initialize stops here. With a camera,
            // Create must already have run, because _imageViewer is used unchecked.
            if (_cameraDevice == null)
                return;

            _imageViewer.Initialize();

            // The selected and unselected shade colors go as separate R, G and B components,
            // followed by the fading value.
            _imageViewer.SetHeaderShadeColors(_titlebarSelectedColor.R, _titlebarSelectedColor.G, _titlebarSelectedColor.B, _titlebarUnselectedColor.R, _titlebarUnselectedColor.G, _titlebarUnselectedColor.B, _titlebarFading);
            _imageViewer.EnableShadowOnTitlebar(0);

            //Update all setup stuff
            SetImageViewerEvents();

            // The browsable-device mode needs both the host's request and a browsable camera.
            // Otherwise the viewer's default client mode stays.
            if (_setEClientMode && _cameraDevice.Browsable)
            {
                _eClientMode = EClientMode.eBROWSABLE_DEVICE;
                _imageViewer.SetClientMode((short)_eClientMode);
            }

            // State is pushed before the handlers are attached, and the zoom info is refreshed in
            // the same order UpdateStates uses.
            ImageViewerUpdateState();
            UpdateDigitalZoomInfoVisibleState();
            UpdateDigitalZoomInfoImage();
            UpdateDigitalZoomInfoArea();

            // Detaching before attaching keeps repeated Initialize calls from stacking duplicate
            // handlers. Removing a handler that is not attached changes nothing.
            UnregisterImageViewerEventListeners();
            RegisterImageViewerEventListeners();

            Enable3DBorder(false);
        }

        /// <summary>
        /// Use this to put the mouse event listeners in place and call on Create/initialize or Connect status change.
        /// </summary>
        public virtual void RegisterImageViewerEventListeners()
        {
            // The click, connect, image, key, mouse and size handlers are always attached. The
            // optional ones follow the enable flags as they are at call time, and Unregister must
            // see the same flags to detach them.
            if (_imageViewer == null)
                return;

            // register events
            _imageViewer.onClick += new EventHandler(ImageViewer_onClick);
            _imageViewer.onDoubleClick += new EventHandler(ImageViewer_onDoubleClick);
            _imageViewer.onRightClick += new EventHandler(ImageViewer_onRightClick);
            _imageViewer.onConnectResponseReceived += new _DImageViewerEvents_onConnectResponseReceivedEventHandler(ImageViewer_onConnectResponseReceived);
            _imageViewer.onImageReceived += new _DImageViewerEvents_onImageReceivedEventHandler(ImageViewer_onImageReceived);
            _imageViewer.onKeyUpEvent += new _DImageViewerEvents_onKeyUpEventEventHandler(ImageViewer_KeyUp);
            _imageViewer.onMouseLeave += ImageViewer_onMouseLeave;
            _imageViewer.onMouseHover += ImageViewer_onMouseHover;
            _imageViewer.onMouseMove += ImageViewer_onMouseMove;
            _imageViewer.onImageOrPaintSizeChanged += ImageViewer_onImageOrPaintSizeChanged;
            if (_enableRecordedImageDisplayedEvent)
                _imageViewer.onRecordedImageDisplayed += new _DImageViewerEvents_onRecordedImageDisplayedEventHandler(ImageViewer_onRecordedImageDisplayed);
            if (_enableLiveInformationStatePackage)
                _imageViewer.onLiveInformationStatePackageChanged += new _DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler(ImageViewer_onLiveInformationStatePackageChanged);
            if (_enableMiddleButtonClick)
                _imageViewer.onMiddleButtonClick += new _DImageViewerEvents_onMiddleButtonClickEventHandler(ImageViewer_onMiddleButtonClick);
            if (_enableMouseControlledPtz)
            {
                _imageViewer.onMouseControlledPtzCenter += new _DImageViewerEvents_onMouseControlledPtzCenterEventHandler(ImageViewer_onMouseControlledPtzCenter);
                _imageViewer.onMouseControlledPtzRectangle += new _DImageViewerEvents_onMouseControlledPtzRectangleEventHandler(ImageViewer_onMouseControlledPtzRectangle);
            }
            if (_enableScrollWheel)
            {
                _imageViewer.onScrollWheel += new _DImageViewerEvents_onScrollWheelEventHandler(ImageViewer_onScrollWheel);
            }
        }

        /// <summary>
        /// Use this to remove the mouse event listeners in place when need to call on Create/initialize again.
        /// </summary>
        public virtual void UnregisterImageViewerEventListeners()
        {
            // Mirrors Register using the current flags. A flag changed in between leaves its
            // handler attached or tries to remove one that is absent.
            if (_imageViewer == null)
                return;

            // Remove older events if any
            _imageViewer.onClick -= new EventHandler(ImageViewer_onClick);
            _imageViewer.onDoubleClick -= new EventHandler(ImageViewer_onDoubleClick);
            _imageViewer.onRightClick -= new EventHandler(ImageViewer_onRightClick);
            _imageViewer.onConnectResponseReceived -= new _DImageViewerEvents_onConnectResponseReceivedEventHandler(ImageViewer_onConnectResponseReceived);
            _imageViewer.onImageReceived -= new _DImageViewerEvents_onImageReceivedEventHandler(ImageViewer_onImageReceived);
            _imageViewer.onKeyUpEvent -= new _DImageViewerEvents_onKeyUpEventEventHandler(ImageViewer_KeyUp);
            _imageViewer.onMouseLeave -= ImageViewer_onMouseLeave;
            _imageViewer.onMouseHover -= ImageViewer_onMouseHover;
            _imageViewer.onMouseMove -= ImageViewer_onMouseMove;
            _imageViewer.onImageOrPaintSizeChanged -= ImageViewer_onImageOrPaintSizeChanged;
            if (_enableRecordedImageDisplayedEvent)
                _imageViewer.onRecordedImageDisplayed -= new _DImageViewerEvents_onRecordedImageDisplayedEventHandler(ImageViewer_onRecordedImageDisplayed);
            if (_enableLiveInformationStatePackage)
                _imageViewer.onLiveInformationStatePackageChanged -= new _DImageViewerEvents_onLiveInformationStatePackageChangedEventHandler(ImageViewer_onLiveInformationStatePackageChanged);
            if (_enableMiddleButtonClick)
                _imageViewer.onMiddleButtonClick -= new _DImageViewerEvents_onMiddleButtonClickEventHandler(ImageViewer_onMiddleButtonClick);
            if (_enableMouseControlledPtz)
            {
                _imageViewer.onMouseControlledPtzCenter -= new _DImageViewerEvents_onMouseControlledPtzCenterEventHandler(ImageViewer_onMouseControlledPtzCenter);
                _imageViewer.onMouseControlledPtzRectangle -= new _DImageViewerEvents_onMouseControlledPtzRectangleEventHandler(ImageViewer_onMouseControlledPtzRectangle);
            }
            if (_enableScrollWheel)
            {
                _imageViewer.onScrollWheel -= new _DImageViewerEvents_onScrollWheelEventHandler(ImageViewer_onScrollWheel);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public virtual void Close()
        {
            // Detaches handlers, closes and disposes the viewer, and clears the field, so a later
            // Create builds a new viewer. Application listeners stay registered.
            if (_imageViewer == null)
                return;

            // Remove events
            UnregisterImageViewerEventListeners();

            _imageViewer.Close();
            _imageViewer.Dispose();
            _imageViewer = null;
        }

        /// <summary>
        /// 
        /// </summary>
        public virtual void Dispose()
        {
            // Removes the message receivers and the playback, zoom-controller, info-control and
            // timer handlers, then disposes the timer and the info control. The viewer itself is
            // released only by Close.
            RemoveApplicationEventListeners();

            if (_updateDigitalZoomInfoImageTimer != null)
            {
                _updateDigitalZoomInfoImageTimer.Dispose();
            }

            if (_digitalZoomInfoUserControl != null)
            {
                _digitalZoomInfoUserControl.Dispose();
            }
        }

        /// <summary>
        /// Connects according to the current application mode
        /// </summary>
        public void Connect()
        {
            // Switches viewer event reporting on, then lets the mode logic connect or start the
            // stream for the current mode.
            SetImageViewerEvents();
            HandleApplicationMode(_myMode);
        }

        /// <summary>
        /// Disconnects the image viewer
        /// </summary>
        public void Disconnect()
        {
            if (_imageViewer == null)
                return;

            // Event reporting is switched off first, so no connect or image events arrive during
            // and after the disconnect.
            ResetImageViewerEvents();

            _imageViewer.Disconnect();
        }

        /// <summary>
        /// 
        /// </summary>
        protected virtual void ResetImageViewerEvents()
        {
            if (_imageViewer == null)
                return;

            // Sets every event and display status to 0, including all four image header flags and
            // the new-image signal. SetImageViewerEvents restores the events but not the header,
            // which StartLive, StartBrowse and StartSetup set.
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
            _imageViewer.SetOnKeyUpEvent(0);
            _imageViewer.SetOnMouseLeaveEventStatus(0);
            _imageViewer.SetOnMouseHoverEventStatus(0);
        }

        /// <summary>
        /// 
        /// </summary>
        public void ImageViewerClearMotionOccurredSignal()
        {
            // Each Clear*Signal method forwards to the viewer of the same name and does nothing
            // before Create or after Close.
            if (_imageViewer == null)
                return;

            _imageViewer.ClearMotionOccurredSignal();
        }
        /// <summary>
        /// 
        /// </summary>
        public void ImageViewerClearEventOccurredSignal()
        {
            if (_imageViewer == null)
                return;

            _imageViewer.ClearEventOccurredSignal();
        }
        /// <summary>
        /// 
        /// </summary>
        public void ImageViewerClearServerLostConnectionToCameraSignal()
        {
            if (_imageViewer == null)
                return;

            _imageViewer.ClearServerLostConnectionToCameraSignal();
        }
        /// <summary>
        /// 
        /// </summary>
        public void ImageViewerClearServerDatabaseFailSignal()
        {
            if (_imageViewer == null)
                return;

            _imageViewer.ClearServerDatabaseFailSignal();
        }
        /// <summary>
        /// 
        /// </summary>
        public void ImageViewerClearLiveFeedStoppedSignal()
        {
            if (_imageViewer == null)
                return;

            _imageViewer.ClearLiveFeedStoppedSignal();
        }
        /// <summary>
        /// 
        /// </summary>
        public void ImageViewerClearServerRunningOutOfDiskSpaceSignal()
        {
            if (_imageViewer == null)
                return;

            _imageViewer.ClearServerRunningOutOfDiskSpaceSignal();
        }
        /// <summary>
        /// 
        /// </summary>
        public void ImageViewerClearAllSignals()
        {
            if (_imageViewer == null)
                return;

            _imageViewer.ClearAllSignals();
        }

        /// <summary>
        /// 
        /// </summary>
        public void UpdateContext()
        {
            // Only the titlebar and live-indicator suppression are resent. The rest of the state
            // needs UpdateStates.
            SetTitleBarSettings();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public void UpdateStates()
        {
            // Viewer state goes first. Visibility comes before the image and marker updates,
            // because both of those skip their work while the info panel is hidden.
            ImageViewerUpdateState();
            // Ordinary functions
            UpdateDigitalZoomInfoVisibleState();
            UpdateDigitalZoomInfoImage();
            UpdateDigitalZoomInfoArea();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="nImageColorFormat"></param>
        /// <param name="bDigitalZoomAreaOnly"></param>
        /// <param name="pImageData"></param>
        /// <param name="pllImageMilliseconds"></param>
        /// <param name="pnImageWidth"></param>
        /// <param name="pnImageHeight"></param>
        /// <param name="pnImageStride"></param>
        /// <returns></returns>
        public short GetCurrentDisplayedImageAsBitmap2(short nImageColorFormat, short bDigitalZoomAreaOnly, ref object pImageData, ref long pllImageMilliseconds, ref short pnImageWidth, ref short pnImageHeight, ref short pnImageStride)
        {
            // Returns 0 without a viewer, the same as a failed viewer call, and the ref outputs
            // are left as passed in.
            if (_imageViewer != null)
            {
                return _imageViewer.GetCurrentDisplayedImageAsBitmap2(nImageColorFormat, bDigitalZoomAreaOnly, ref pImageData, ref pllImageMilliseconds, ref pnImageWidth, ref pnImageHeight, ref pnImageStride);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The currently displayed image as a bitmap (24bpp RGB), or null when no image is displayed.
        /// </summary>
        /// <param name="digitalZoomOnly">true: only the digitally zoomed area.</param>
        public Bitmap GetCurrentDisplayedImageAsBitmap3(bool digitalZoomOnly)
        {
            object imageData = null;
            long imageMilliseconds = 0;
            short width = 0;
            short height = 0;
            short stride = 0;
            // Requests color format 2, as UpdateDigitalZoomInfoImage does. A zero status, or data
            // that is not a byte array, yields null.
            if (GetCurrentDisplayedImageAsBitmap2(2, digitalZoomOnly ? (short)1 : (short)0, ref imageData, ref imageMilliseconds, ref width, ref height, ref stride) == 0 || !(imageData is byte[]))
            {
                return null;
            }
            // The info control's helper turns the raw rows into a Bitmap, using the width, height
            // and stride the viewer returned.
            return SDKDigitalZoomInfoUserControl.BitmapFromImageData((byte[])imageData, width, height, stride);
        }

        /// <summary>
        /// 
        /// </summary>
        public void SendToFront()
        {
            // Only re-docks the layout panel to fill its parent, and the z-order is left
            // unchanged.
            _fullLayoutPanel.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// 
        /// </summary>
        public void SendToBack()
        {
            // Un-docks the panel and moves it to the back of its parent's z-order.
            _fullLayoutPanel.Dock = DockStyle.None;
            _fullLayoutPanel.SendToBack();
        }

        /// <summary>
        /// 
        /// </summary>
        public void Focus()
        {
            _fullLayoutPanel.Focus();
        }

        /// <summary>
        /// 
        /// </summary>
        public void ReconnectApplicationEventListeners()
        {
            // Adds every application handler again, so call it only after the listeners were
            // removed, for example by Dispose. Otherwise each event is handled twice.
            SetUpApplicationEventListeners();
        }

        /// <summary>
        /// Enables or disables overlayed information in the playback/live video like for instance camera and/or server error messages.
        /// Disables the information during initialization and clear the information when connecting to server after the error is gone.
        /// </summary>
        /// <param name="enabled"></param>
        public void EnableAllOverlayedTexts(bool enabled)
        {
            if (_imageViewer != null)
            {
                // Uses the viewer's one-argument call, which has no blank option, unlike
                // EnableOverlayedText(bool, bool).
                _imageViewer.EnableAllOverlayedTexts(enabled ? (short)1 : (short)0);
            }
        }

        /// <summary>
        /// Enables or disables camera error information in the playback/live video like for instance camera error messages.
        /// Disables the information during initialization and clear the information when connecting to server after the error is gone.
        /// Option:
        ///
        /// <ul>
        /// <li> Clear all texts when camera error exists.
        /// <li> Only blank out the camera error text.
        /// </ul>
        /// </summary>
        /// <param name="enable">enable/disable the camera error messages.</param>
        /// <param name="blank">
        /// true: blank out the text.
        /// false: clear all texts.
        /// </param>
        public void EnableCameraErrorOverlayedTexts(bool enable, bool blank)
        {
            // CameraErrorAll covers the camera error texts in one id, and blank is passed through.
            EnableOverlayedText(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds.CameraErrorAll, enable, blank);
        }

        /// <summary>
        /// Enables or disables server error information in the playback/live video like for instance server error messages.
        /// Disables the information during initialization and clear the information when connecting to server after the error is gone.
        /// </summary>
        /// <param name="enable">enable/disable the server error messages.</param>
        public void EnableServerErrorOverlayedTexts(bool enable)
        {
            // Switches the two server error texts, no database and low disk space, and never
            // blanks the image for them.
            EnableOverlayedText(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds.ConnectedServerNoDataBaseError, enable, false);
            EnableOverlayedText(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds.ConnectedServerLowDiskSpaceError, enable, false);
        }

        /// <summary>
        /// Enables or disables the specified camera and/or server error information in the playback/live video like for instance camera and/or server error messages.
        /// Disables the information during initialization and clear the information when connecting to server after the error is gone.
        /// Option:
        ///
        /// <ul>
        /// <li> Clear the text when the error exists.
        /// <li> Only blank out the text.
        /// </ul>
        ///
        /// </summary>
        /// <param name="textIds">Specify the error message type(s).</param>
        /// <param name="enable">enable/disable the specified error messages.</param>
        /// <param name="blank">
        /// true: blank out the text.
        /// false: clear the text.
        /// </param>
        public void EnableOverlayedText(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds textIds, bool enable, bool blank)
        {
            if (_imageViewer != null)
            {
                _imageViewer.EnableOverlayedText2(textIds, enable ? (short)1 : (short)0, blank ? (short)1 : (short)0);
            }
        }

        /// <summary>
        /// Enables or disables the platform's overlay text id (the viewer's ids have the same values, see OverlayedTextIds).
        /// </summary>
        public void EnableOverlayedText(VideoOS.Platform.Client.OverlayTextId textId, bool enable, bool blank)
        {
            // The cast goes through int, so each platform id reaches the viewer with its numeric
            // value unchanged.
            EnableOverlayedText((VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds)(int)textId, enable, blank);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="enabled"></param>
        /// <returns></returns>
        public void Enable3DBorder(bool enabled)
        {
            if (_imageViewer != null)
            {
                _imageViewer.Enable3DBorder(enabled ? (short)1 : (short)0);
            }
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <param name="delta"></param>
        protected void HandleMouseWheel(int delta)
        {
            // Without a camera there is nothing to zoom, and the wheel is ignored.
            if (_cameraDevice == null)
                return;

            // Only the selected viewer zooms, so turning the wheel over an unselected tile changes
            // nothing.
            if (_selected)
            {
                // 'using digital zoom' functionality affects the local de-zoom workings of the ImageViewerActiveXDotNetControl with no need for Control.PTZMoveCommand to server
                // changing of the aspect ratio is ignored when the item is not selected
                if (UseDigitalZoom || _cameraDevice.PanoramicLens.PanoramicLensEnabled)
                {
                    if (_myMode == VideoOS.Platform.Mode.ClientSetup)
                    {
                        return; // Only allow ptz commands in Live/Playback modes
                    }

                    // A negative delta zooms out, and zero or positive zooms in. For example, a
                    // wheel notch of -120 gives ZoomOut and +120 gives ZoomIn.
                    if (delta < 0)
                        ImageViewerDigitalZoomPtz("ZoomOut");
                    else
                        ImageViewerDigitalZoomPtz("ZoomIn");
                }
                else
                {
                    // Optical zoom uses the same gates as the middle click: manual PTZ permission,
                    // relative zoom capability and live mode.
                    bool havePtzManualPermissions = _cameraDevice.CameraAccess.PtzSecurity.ManualControl;
                    if (!havePtzManualPermissions)
                        return;

                    Capability capability = _cameraDevice.PtzSettings.GetCapability("zoom");
                    if (capability == null || !capability.Relative)    // The camera does not support relative zoom so skip mouse wheel feature
                        return;

                    if (_myMode != VideoOS.Platform.Mode.ClientLive)   // Only allow ptz commands in Live mode
                        return;

                    string direction = null;
                    if (delta < 0)
                        direction = "ZoomOut";
                    else
                        direction = "ZoomIn";
                    // A relative move is sent with just the direction string, addressed through
                    // the FQID property to the camera.
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.PTZMoveCommand", direction), this.FQID);
                }
            }
        }

        #region Image Viewer Environment
        /// <summary>
        /// 
        /// </summary>
        protected virtual void SetImageViewerEvents()
        {
            // Always-on events come first, then those controlled by the flags, and the grid
            // features are forced off. Initialize, Connect and ConnectToServer call this, and
            // ResetImageViewerEvents undoes it.
            if (_imageViewer != null)
            {
                _imageViewer.SetOnClickEventStatus(1);
                _imageViewer.SetOnDoubleClickEventStatus(1);
                _imageViewer.SetOnRightClickEventStatus(1);
                _imageViewer.SetOnConnectResponseReceivedEventStatus(1);
                _imageViewer.SetOnKeyUpEvent(1);
                _imageViewer.SetOnMouseLeaveEventStatus(1);
                _imageViewer.SetOnMouseHoverEventStatus(1);
                _imageViewer.SetOnRecordedImageDisplayedEventStatus(_enableRecordedImageDisplayedEvent ? (short)1 : (short)0);
                _imageViewer.SetOnMouseControlledPtzEventStatus(_enableMouseControlledPtz ? (short)1 : (short)0);
                _imageViewer.SetOnScrollWheelEventStatus(_enableScrollWheel ? (short)1 : (short)0);
                _imageViewer.SetOnMiddleButtonClickEventStatus(_enableMiddleButtonClick ? (short)1 : (short)0);

                // The embedded handler both sends PTZ commands to the server and allows mouse PTZ.
                // Non-embedded mouse PTZ only allows it here, and ImageViewerUpdateState may later
                // withdraw that by state.
                _imageViewer.SetSendMouseControlledPtzCommandsToServerStatus(_enableMousePtzEmbeddedHandler ? (short)1 : (short)0);
                _imageViewer.SetAllowMouseControlledPtzStatus(_enableMousePtzEmbeddedHandler || _enableMouseControlledPtz ? (short)1 : (short)0);
                _imageViewer.SetOnGridMaskChangedEventStatus(0);
                _imageViewer.SetShowGridLinesStatus(0);
                _imageViewer.SetAllowMouseControlledGridMaskSelectionStatus(0);
                _imageViewer.SetOnLiveInformationStatePackageChangedEventStatus(_enableLiveInformationStatePackage ? (short)1 : (short)0);
            }
        }

        #region Application Event Listeners - setup/remove
        private void SetUpApplicationEventListeners()
        {
            // Each receiver is filtered by message id, and its token is kept for
            // RemoveApplicationEventListeners.
            _regObj1 = EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(ModeChangingEvent), new MessageIdFilter(MessageId.System.ModeChangedIndication));
            _regObj2 = EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(ServerCommandController_LoginTokenChangedEvent), new MessageIdFilter(MessageId.System.LoginTokenChangedIndication));
            // The recorder-changed message is filtered by its id written as a string, and failover
            // reconnects when it arrives.
            _regObj3 = EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(ServerCommandController_FailoverEvent), new MessageIdFilter("Server.RecorderFQIDChangedIndication"));
            

            SetUpBrowseEventListeners();
            // The zoom controller is used without a null check, so the constructor requires one.
            _digitalZoomController.UseDigitalZoomChangedEvent += new EventHandler(DigitalZoomController_UseDigitalZoomChangedEvent);
            _digitalZoomController.DigitalZoomPtzEvent += new SDKDigitalZoomController.DigitalZoomPtzEventHandler(DigitalZoomController_DigitalZoomPtzEvent);
            _digitalZoomController.CurrentDigitalZoomRectangleChangedEvent += new SDKDigitalZoomController.CurrentDigitalZoomRectangleChangedEventHandler(DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent);

            // The info control's drag, wheel and mouse-down handlers route its user input to the
            // viewer zoom.
            if (_digitalZoomInfoUserControl != null)
            {
                _digitalZoomInfoUserControl.ZoomRectangleMovedByUserEvent += new EventHandler(_digitalZoomInfoUserControl_ZoomRectangleMovedByUserEvent);
                _digitalZoomInfoUserControl.MouseWheel += new MouseEventHandler(_digitalZoomInfoUserControl_MouseWheel);
                _digitalZoomInfoUserControl.MouseDown += new MouseEventHandler(_digitalZoomInfoUserControl_MouseDown);
            }

            if (_updateDigitalZoomInfoImageTimer != null)
            {
                // Only the Tick handler is attached here. The timer runs only while
                // UpdateDigitalZoomInfoVisibleState keeps the info panel shown.
                _updateDigitalZoomInfoImageTimer.Interval = 1000;
                _updateDigitalZoomInfoImageTimer.Tick += new EventHandler(_updateDigitalZoomInfoImageTimer_Tick);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected void SetUpBrowseEventListeners()
        {
            // Playback controller events
            if (_playbackController != null)
            {
                // Skipped when there is no controller. The PlaybackController setter calls this
                // after removing the old controller's handlers.
                _playbackController.PlaybackTimeChangedEvent += PlaybackController_browseTimeChangedEvent;
                _playbackController.PlaybackSpeedChangedEvent += new EventHandler<SDKPlaybackController.PlaybackSpeedEventArgs>(PlaybackController_PlaybackSpeedChangedEvent);
                _playbackController.PlaybackModeChangedEvent += new EventHandler<SDKPlaybackController.PlaybackModeEventArgs>(PlaybackController_PlaybackModeChangedEvent);
                _playbackController.BrowseGotoEvent += new SDKPlaybackController.BrowseGotoChangedEventHandler(PlaybackController_BrowseGotoChangedEvent);
                _playbackController.BrowseBeginEvent += new EventHandler(PlaybackController_BrowseBeginEvent);
                _playbackController.BrowseEndEvent += new EventHandler(PlaybackController_BrowseEndEvent);
                _playbackController.BrowseNextEvent += new EventHandler(PlaybackController_BrowseNextEvent);
                _playbackController.BrowsePreviousEvent += new EventHandler(PlaybackController_BrowsePreviousEvent);
                _playbackController.BrowseNextSequenceEvent += new EventHandler(PlaybackController_BrowseNextSequenceEvent);
                _playbackController.BrowsePreviousSequenceEvent += new EventHandler(PlaybackController_BrowsePreviousSequenceEvent);
            }
        }

        private void RemoveApplicationEventListeners()
        {
            // Hands back all three receiver tokens. The playback handlers are removed through
            // RemoveBrowseEventListeners.
            EnvironmentManager.Instance.UnRegisterReceiver(_regObj1);
            EnvironmentManager.Instance.UnRegisterReceiver(_regObj2);
            EnvironmentManager.Instance.UnRegisterReceiver(_regObj3);

            RemoveBrowseEventListeners();

            _digitalZoomController.UseDigitalZoomChangedEvent -= new EventHandler(DigitalZoomController_UseDigitalZoomChangedEvent);
            _digitalZoomController.DigitalZoomPtzEvent -= new SDKDigitalZoomController.DigitalZoomPtzEventHandler(DigitalZoomController_DigitalZoomPtzEvent);
            _digitalZoomController.CurrentDigitalZoomRectangleChangedEvent -= new SDKDigitalZoomController.CurrentDigitalZoomRectangleChangedEventHandler(DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent);
            if (_digitalZoomInfoUserControl != null)
            {
                _digitalZoomInfoUserControl.ZoomRectangleMovedByUserEvent -= new EventHandler(_digitalZoomInfoUserControl_ZoomRectangleMovedByUserEvent);
                _digitalZoomInfoUserControl.MouseWheel -= new MouseEventHandler(_digitalZoomInfoUserControl_MouseWheel);
                _digitalZoomInfoUserControl.MouseDown -= new MouseEventHandler(_digitalZoomInfoUserControl_MouseDown);
            }

            if (_updateDigitalZoomInfoImageTimer != null)
                _updateDigitalZoomInfoImageTimer.Tick -= new EventHandler(_updateDigitalZoomInfoImageTimer_Tick);
        }

        /// <summary>
        /// 
        /// </summary>
        protected void RemoveBrowseEventListeners()
        {
            // Mirrors SetUpBrowseEventListeners. It must run before _playbackController is
            // replaced, or the old controller keeps calling this control.
            if (_playbackController != null)
            {
                // Playback controller events
                _playbackController.PlaybackTimeChangedEvent -= PlaybackController_browseTimeChangedEvent;
                _playbackController.PlaybackSpeedChangedEvent -= new EventHandler<SDKPlaybackController.PlaybackSpeedEventArgs>(PlaybackController_PlaybackSpeedChangedEvent);
                _playbackController.PlaybackModeChangedEvent -= new EventHandler<SDKPlaybackController.PlaybackModeEventArgs>(PlaybackController_PlaybackModeChangedEvent);
                _playbackController.BrowseGotoEvent -= new SDKPlaybackController.BrowseGotoChangedEventHandler(PlaybackController_BrowseGotoChangedEvent);

                _playbackController.BrowseBeginEvent -= new EventHandler(PlaybackController_BrowseBeginEvent);
                _playbackController.BrowseEndEvent -= new EventHandler(PlaybackController_BrowseEndEvent);
                _playbackController.BrowseNextEvent -= new EventHandler(PlaybackController_BrowseNextEvent);
                _playbackController.BrowsePreviousEvent -= new EventHandler(PlaybackController_BrowsePreviousEvent);
                _playbackController.BrowseNextSequenceEvent -= new EventHandler(PlaybackController_BrowseNextSequenceEvent);
                _playbackController.BrowsePreviousSequenceEvent -= new EventHandler(PlaybackController_BrowsePreviousSequenceEvent);
            }
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        protected void ConnectToServer()
        {
            // Without a viewer nothing happens. The camera is used unchecked from here on, so
            // callers check it first.
            if (_imageViewer == null)
                return;

            // Event statuses are set before connecting, so the connect response event can arrive
            // and start the stream.
            SetImageViewerEvents();

            ShowImageViewer = true;

            _imageViewer.CameraName = _cameraDevice.Name;
            _imageViewer.CameraId = _cameraDevice.Guid;
            // The server address is host:port from the recorder's web server URI when one exists,
            // and otherwise the recorder's host name and port. For example, host h with port 80
            // gives "h:80".
            if (_cameraDevice.Recorder.WebServerUri != null)
            {
                _imageViewer.ServerURI = _cameraDevice.Recorder.WebServerUri.Host + ":" + _cameraDevice.Recorder.WebServerUri.Port;
            }
            else
            {
                _imageViewer.ServerURI = _cameraDevice.Recorder.HostName + ":" + _cameraDevice.Recorder.Port;
            }
            _imageViewer.Token = _cameraDevice.SystemInfo.Token;
            // Built once, and used by both the multicast and TCP connect calls.
            XmlDocument xmlConfiguration = _cameraDevice.ConfigurationXml(_streamId);
            string encodingString = _cameraDevice.Recorder.XmlEncoding;
            // An empty encoding string is not sent, so the viewer keeps its own default.
            if (encodingString != string.Empty)
                _imageViewer.SetXmlEncoding(encodingString);

            // Multicast is used only when the mode is Started. The address, port narrowed to
            // short, SSRC, configuration XML and privacy mask go to the multicast call.
            if ((_imageViewer != null) && (_multicastMode == MulticastMode.Started))
            {
                _imageViewer.ConnectMulticast2(_multicastIPAddress,
                                            (short)_multicastPort,
                                            _multicastSSRC,
                                            xmlConfiguration.OuterXml,
                                            _multicastPrivacyMask);
            }
            else
            {
                // TCP connect: NetworkCredential's Password property gives the password as a plain
                // string, and a null user name or password is sent as an empty string.
                _imageViewer.ConnectUsingCameraConfigurationXml(_cameraDevice.SystemInfo.UserName ?? "", new System.Net.NetworkCredential(string.Empty, _cameraDevice.SystemInfo.Password).Password ?? "", xmlConfiguration.OuterXml);
            }
        }
        #endregion

        #region ImageViewer functionality methods
        /// <summary>
        /// 
        /// </summary>
        protected internal void StartLive()
        {
            // Live needs live access, and without it the viewer is hidden.
            if (_cameraDevice != null && _cameraDevice.CameraAccess.Live)
            {
                ShowImageViewer = true;

                if (_imageViewer != null)
                {
                    // The live header shows titlebar, camera name and live indicator as set on the
                    // view item, but never the timestamp (third flag 0).
                    _imageViewer.SetShowImageHeaderStatus(_viewItem.ShowTitlebar ? (short)1 : (short)0, _viewItem.ShowCameraName ? (short)1 : (short)0, 0, _viewItem.ShowLiveIndicator ? (short)1 : (short)0);
                    _imageViewer.SetShowNewImageSignalStatus(1);
                    // Browsable cameras leave browse before going live.
                    if (_cameraDevice.Browsable)
                        _imageViewer.StopBrowse();
                }
                // A hidden viewer is configured but does not start streaming.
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

        /// <summary>
        /// 
        /// </summary>
        protected internal void StartBrowse()
        {
            // Browse needs browse access and browse mode enabled, and otherwise the viewer is
            // hidden.
            if (_cameraDevice != null && (_cameraDevice.CameraAccess.Browse && _enableBrowseMode))
            {
                ShowImageViewer = true;

                if (_imageViewer != null)
                {
                    // The playback header adds the visible timestamp when the view item asks for
                    // it.
                    _imageViewer.SetShowImageHeaderStatus(_viewItem.ShowTitlebar ? (short)1 : (short)0, _viewItem.ShowCameraName ? (short)1 : (short)0, _viewItem.ShowVisibleTimeStamp ? (short)1 : (short)0, _viewItem.ShowLiveIndicator ? (short)1 : (short)0);
                    _imageViewer.SetShowNewImageSignalStatus(1);
                }
                if (_cameraDevice.Browsable)
                    _imageViewer.StartBrowse();

                // Jumps to the controller's current time, so a newly connected viewer shows the
                // same moment as the others.
                ImageViewerGoto(_playbackController.PlaybackTime);
            }
            else
            {
                ShowImageViewer = false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected internal void StartSetup()
        {
            // Setup also requires browse access, together with setup mode enabled.
            if (_cameraDevice != null && (_cameraDevice.CameraAccess.Browse && _enableSetupMode))
            {
                ShowImageViewer = true;

                if (_imageViewer != null)
                {
                    // The setup header has no timestamp and no live indicator, and the new-image
                    // signal is off.
                    _imageViewer.SetShowImageHeaderStatus(_viewItem.ShowTitlebar ? (short)1 : (short)0, _viewItem.ShowCameraName ? (short)1 : (short)0, 0, 0);
                    _imageViewer.SetShowNewImageSignalStatus(0);
                    if (_cameraDevice.Browsable)
                        _imageViewer.StopBrowse();
                }
                // ImageViewerEnd also switches on the image-received event before calling End on
                // the viewer.
                ImageViewerEnd();
            }
            else
            {
                ShowImageViewer = false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected void ImageViewerSetCameraConfiguration()
        {
            // Pushes fresh configuration XML to the running viewer. Only when the viewer then
            // reports the error status does a full reconnect follow.
            if (_imageViewer == null)
                return;

            XmlDocument xmlConfiguration = _cameraDevice.ConfigurationXml(_streamId);

            _imageViewer.SetCameraConfigurationXml(xmlConfiguration.OuterXml);

            // Read after the new XML is applied, so the check sees the connection state under the
            // new configuration.
            short status = _imageViewer.GetConnectionStatus();

            if (status == ConnectionStatusConnectionError)
            {
                Trace.WriteLine("Reconnecting to camera since current connection has been refused and new configuration has been applied.");
                ConnectToServer();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected void ImageViewerLiveStart()
        {
            if (_imageViewer == null)
                return;

            // Uses the multicast start only in Started mode, matching the connect path
            // ConnectToServer chose.
            if (_multicastMode == MulticastMode.Started)
            {
                _imageViewer.LiveStartMulticast();
            }
            else
            {
                _imageViewer.LiveStart();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        protected void ImageViewerLiveStop()
        {
            if (_imageViewer == null)
                return;

            // Stops the live stream without disconnecting, so a later StartLive needs no
            // reconnect.
            _imageViewer.LiveStop();
        }

        private void ImageViewerPtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
            if (_imageViewer != null)
            {
                // The Int16 casts are unchecked and wrap above 32767. For example, 40000 becomes
                // -25536.
                _imageViewer.PtzCenter((Int16)refWidth, (Int16)refHeight, (Int16)centerX, (Int16)centerY, (Int16)zoom);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gotoTime"></param>
        protected void ImageViewerGoto(DateTime gotoTime)
        {
            if (_imageViewer != null)
            {
                _imageViewer.GoTo(TimeConverter.ToDouble(gotoTime));
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="gotoTime"></param>
        protected void ImageViewerPlayback(DateTime gotoTime)
        {
            if (_imageViewer != null)
            {
                // Like GoTo, but the viewer keeps playing from that time at the speed set through
                // SetSpeed.
                _imageViewer.Playback(TimeConverter.ToDouble(gotoTime));
            }
        }
        /// <summary>
        /// 
        /// </summary>
        protected void ImageViewerNext()
        {
            if (_imageViewer != null)
            {
                // Each step command switches the image-received event on first, so onImageReceived
                // can move the playback controller to the image the viewer lands on.
                _imageViewer.SetOnImageReceivedEventStatus(1);
                _imageViewer.Next();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        protected void ImageViewerPrevious()
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOnImageReceivedEventStatus(1);
                _imageViewer.Previous();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        protected void ImageViewerNextSequence()
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOnImageReceivedEventStatus(1);
                _imageViewer.NextSequence();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        protected void ImageViewerPreviousSequence()
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOnImageReceivedEventStatus(1);
                _imageViewer.PreviousSequence();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        protected void ImageViewerBegin()
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOnImageReceivedEventStatus(1);
                _imageViewer.Begin();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected void ImageViewerEnd()
        {
            if (_imageViewer != null)
            {
                _imageViewer.SetOnImageReceivedEventStatus(1);
                _imageViewer.End();
            }
        }

        private void ImageViewerSetImageOverlay(int width, int height, string overlayMask)
        {
            if (_imageViewer != null)
            {
                // Sends the mask with its grid width and height, narrowed to Int16, and switches
                // overlay display on.
                _imageViewer.SetImageOverlay((Int16)width, (Int16)height, overlayMask, (Int16)1);
                _imageViewer.SetShowImageOverlayStatus((Int16)1);
            }
        }

        private void ImageViewerDigitalZoomPtz(string ptzMoveRelativeType)
        {
            if (_imageViewer == null)
                return;

            // Move types are matched as exact, case-sensitive strings. An unknown string moves
            // nothing but still refreshes the marker and the controller's rectangle.
            switch (ptzMoveRelativeType)
            {
                case "Down":
                    _imageViewer.PtzDown();
                    break;
                case "DownLeft":
                    _imageViewer.PtzDownLeft();
                    break;
                case "DownRight":
                    _imageViewer.PtzDownRight();
                    break;
                case "Home":
                    _imageViewer.PtzHome();
                    break;
                case "Left":
                    _imageViewer.PtzLeft();
                    break;
                case "Right":
                    _imageViewer.PtzRight();
                    break;
                case "Up":
                    _imageViewer.PtzUp();
                    break;
                case "UpLeft":
                    _imageViewer.PtzUpLeft();
                    break;
                case "UpRight":
                    _imageViewer.PtzUpRight();
                    break;
                case "ZoomIn":
                    _imageViewer.PtzZoomIn();
                    break;
                case "ZoomOut":
                    _imageViewer.PtzZoomOut();
                    break;
            }

            // After each move, the info marker and the controller's stored rectangle are read back
            // from the viewer, so other viewers of the view item follow.
            UpdateDigitalZoomInfoArea();
            _digitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
        }

        private SDKDigitalZoomController.DigitalZoomRectangle ImageViewerGetDigitalZoomRectangle()
        {
            // The default rectangle is returned when there is no viewer, when neither digital zoom
            // nor a panoramic lens applies, or when the viewer call returns 0.
            SDKDigitalZoomController.DigitalZoomRectangle digitalZoomRectangle = new SDKDigitalZoomController.DigitalZoomRectangle();

            if (_imageViewer != null)
            {
                if (UseDigitalZoom || _cameraDevice.PanoramicLens.PanoramicLensEnabled)
                {
                    short refWidth = 0, refHeight = 0, left = 0, top = 0, right = 0, bottom = 0;
                    if (_imageViewer.GetPtzRectangleAbsolute(ref refWidth, ref refHeight, ref left, ref top, ref right, ref bottom) != 0)
                    {
                        // The viewer gives inclusive corners, so width is right - left + 1. For
                        // example, left 10 and right 59 give width 50.
                        digitalZoomRectangle = new SDKDigitalZoomController.DigitalZoomRectangle(new Size(refWidth, refHeight), new Rectangle(left, top, right - left + 1, bottom - top + 1));
                    }
                }
            }
            return digitalZoomRectangle;
        }

        private void ImageViewerIpixPreset(string presetName)
        {
            if (_imageViewer == null)
                return;

            // The preset name goes to the viewer unchanged.
            _imageViewer.PtzPreset(presetName);
        }

        private void ImageViewerGetIpixViewpoint(int viewPointIndex, out double pan, out double tilt, out double zoom)
        {
            // All three outputs are 0 without a viewer. Otherwise the index is narrowed to Int16
            // for each of the three viewer calls.
            pan = 0;
            tilt = 0;
            zoom = 0;

            if (_imageViewer == null)
                return;

            pan = _imageViewer.GetIpixViewpointPan((Int16)viewPointIndex);
            tilt = _imageViewer.GetIpixViewpointTilt((Int16)viewPointIndex);
            zoom = _imageViewer.GetIpixViewpointZoom((Int16)viewPointIndex);
        }

        #endregion

        /// <summary>
        /// 
        /// </summary>
        protected virtual void ImageViewerUpdateState()
        {
            if (_cameraDevice == null)
                return;

            if (_imageViewer == null)
                return;

            // The selected status goes to the viewer as 1 or 0.
            if (_selected)
            {
                _imageViewer.SetSelectedStatus(1);
            }
            else
            {
                _imageViewer.SetSelectedStatus(0);
            }

            // The aspect ratio setting comes from the view item on every state push.
            if (_viewItem.MainTainImageAspectRatio)
                _imageViewer.SetMaintainImageAspectRatioStatus(1);
            else
                _imageViewer.SetMaintainImageAspectRatioStatus(0);


            // Update the settings for the title bars (show/hide title bar and LIVE status)
            SetTitleBarSettings();

            //Always disable grid event functions at all time
            _imageViewer.SetShowGridStatus(0);  //only setup mode with multiple modules,  pressing F11
            _imageViewer.SetMouseControlledGridMaskSelectionSelectStatus(0);

            //The embedded mouse ptz handler - allow dynamic change
            if (_enableMouseControlledPtz && !_enableMousePtzEmbeddedHandler)
            {
                // && binds tighter than ||. Mouse PTZ is allowed when the viewer is selected with
                // digital or panoramic zoom outside setup, or when manual PTZ permission exists in
                // live mode; the second case applies without selection.
                if (_selected && ((UseDigitalZoom || _cameraDevice.PanoramicLens.PanoramicLensEnabled) && _myMode != VideoOS.Platform.Mode.ClientSetup) || (_cameraDevice.CameraAccess.PtzSecurity.ManualControl && _myMode == VideoOS.Platform.Mode.ClientLive))
                {
                    _imageViewer.SetAllowMouseControlledPtzStatus(1);
                }
                else
                {
                    _imageViewer.SetAllowMouseControlledPtzStatus(0);
                }
            }

            //digital zoom
            if (UseDigitalZoom && _myMode != VideoOS.Platform.Mode.ClientSetup)
            {
                // Outside setup, the controller's stored rectangle is applied again with inclusive
                // corners, so a view item's zoom survives reconnects and state pushes.
                _imageViewer.SetDigitalZoomEnabledStatus(1);

                SDKDigitalZoomController.DigitalZoomRectangle digitalZoomRectangle = SDKDigitalZoomController.GetCurrentDigitalZoomRectangle(_viewItem);
                if (digitalZoomRectangle != null)
                {
                    SDKDigitalZoomController.DigitalZoomRectangle viewerDigitalZoomRectangle = ImageViewerGetDigitalZoomRectangle(); // Currently not used
                    ImageViewerPtzRectangleAbsolute(digitalZoomRectangle.RefSize.Width, digitalZoomRectangle.RefSize.Height,
                                                    digitalZoomRectangle.ZoomRectangle.Left, digitalZoomRectangle.ZoomRectangle.Top, digitalZoomRectangle.ZoomRectangle.Right - 1, digitalZoomRectangle.ZoomRectangle.Bottom - 1);
                }
            }
            else
            {
                _imageViewer.SetDigitalZoomEnabledStatus(0);
            }

            // Image smoothing and image quality
            if (UseDigitalZoom && _myMode != VideoOS.Platform.Mode.ClientSetup)
            {
                // Smoothing follows the same condition as digital zoom: on while zoomed outside
                // setup, off otherwise.
                _imageViewer.SetImageSmoothingStatus(1);
            }
            else
            {
                _imageViewer.SetImageSmoothingStatus(0);
            }
            // The quality percent is narrowed to short. SetImageQuality stores it on the view
            // item, so this push resends it.
            int percent = _viewItem.ImageQuality;
            _imageViewer.SetImageQuality((Int16)percent);

            // Frame rate and motion-only attributes are resent on every state push.
            TellVideoAttributes();

            // Set buffering options
            bool bufEnabled;
            int bufPriority;

            // When the view item enables buffering, custom buffering XML is built with its
            // priority. Otherwise the default XML is sent.
            if (VideoQualityManager.GetLiveVideoBufferingEnabled(_viewItem))
            {
                bufEnabled = true;
                bufPriority = VideoQualityManager.GetLiveVideoBufferingPriority(_viewItem);
                _imageViewer.SetBufferingParameters(VideoQualityManager.BuildCustomCameraBufferingParametersXml(bufPriority, bufEnabled, false));
            }
            else
            {
                _imageViewer.SetBufferingParameters(VideoQualityManager.BuildDefaultCameraBufferingParametersXml(false));
            }

            // Set rendering options
            SetRenderingOptions();
        }

        /// <summary>
        /// Sets rendering options (xml) on the ImageViewerActiveXControl.
        /// </summary>
        /// <returns>true if the viewer took them.</returns>
        public bool SetRenderingOptions(string xmlParameters)
        {
            // Returns false without a viewer or when the viewer returns 0 for the XML.
            return _imageViewer != null && _imageViewer.SetRenderingOptions(xmlParameters) != 0;
        }

        /// <summary>
        /// Set video rendering options on the ImageViewerActiveXControl
        /// </summary>
        private void SetRenderingOptions()
        {
            // The view item's deinterlacing method is placed into the Method element exactly as
            // stored.
            string deint = "DEFAULT";
            deint = _viewItem.Deinterlacing;

            StringBuilder sb = new StringBuilder();
            sb.Append(@"<RenderingOptions><Deinterlacing><Method>");
            sb.Append(deint);
            sb.Append(@"</Method></Deinterlacing></RenderingOptions>");

            try
            {
                // This is the last step of ImageViewerUpdateState, so the catch keeps a rejected
                // option from surfacing as an error from the state push.
                _imageViewer.SetRenderingOptions(sb.ToString());
            }
            catch (Exception)
            {
                // Ignore errors here and make sure we don't die because of it
            }
        }

        private void ImageViewerPtzRectangleAbsolute(int refWidth, int refHeight, int left, int top, int right, int bottom)
        {
            // Does nothing without a viewer. The arguments are narrowed to Int16 like the other
            // PTZ wrappers.
            if (_imageViewer != null)
                _imageViewer.PtzRectangleAbsolute((Int16)refWidth, (Int16)refHeight, (Int16)left, (Int16)top, (Int16)right, (Int16)bottom);
        }

        private void ImageViewerPtzRectangle(int refWidth, int refHeight, int left, int top, int right, int bottom)
        {
            if (_imageViewer != null)
                _imageViewer.PtzRectangle((Int16)refWidth, (Int16)refHeight, (Int16)left, (Int16)top, (Int16)right, (Int16)bottom);
        }

        /// <summary>
        /// 
        /// </summary>
        protected bool IsSelectable()
        {
            // Visible is false whenever the panel or any parent is hidden, so an undisplayed
            // viewer is not selectable.
            if (!ShowImageViewer)
                return false;

            return true;
        }

        private void UpdateDigitalZoomInfoVisibleState()
        {
            // The panel is shown only with a camera, digital zoom, a mode other than setup, and a
            // stored rectangle that is not zoomed all the way out.
            bool show = false;

            //Do not show the info image in setup mode
            if (_cameraDevice != null && UseDigitalZoom && _myMode != VideoOS.Platform.Mode.ClientSetup)
            {
                SDKDigitalZoomController.DigitalZoomRectangle digitalZoomRectangle = SDKDigitalZoomController.GetCurrentDigitalZoomRectangle(_viewItem);
                if (digitalZoomRectangle != null)
                {
                    if (!digitalZoomRectangle.ZoomedAllOut)
                        show = true;
                }
            }
            // Acts only on change. Showing starts the one-second timer and fills the image and
            // marker at once, and hiding stops the timer.
            if (show != ShowDigitalZoomInfo)
            {
                if (show)
                {
                    ShowDigitalZoomInfo = true;
                    if (_updateDigitalZoomInfoImageTimer != null)
                        _updateDigitalZoomInfoImageTimer.Start();
                    UpdateDigitalZoomInfoImage();
                    UpdateDigitalZoomInfoArea();
                }
                else
                {
                    ShowDigitalZoomInfo = false;
                    if (_updateDigitalZoomInfoImageTimer != null)
                        _updateDigitalZoomInfoImageTimer.Stop();
                }
            }
        }

        private void UpdateDigitalZoomInfoImage()
        {
            // Does nothing while the panel is hidden. Otherwise it takes the full displayed image
            // (second argument 0, not only the zoomed area) as the background, or clears it when
            // the call returns 0.
            if (_cameraDevice != null && _imageViewer != null && _digitalZoomInfoUserControl != null && ShowDigitalZoomInfo)
            {
                object pImageData = null;
                long pllImageMilliseconds = 0;
                short pnImageWidth = 0;
                short pnImageHeight = 0;
                short pnImageStride = 0;
                // Uses the same color format 2 as GetCurrentDisplayedImageAsBitmap3.
                short rc = _imageViewer.GetCurrentDisplayedImageAsBitmap2(2, 0, ref pImageData, ref pllImageMilliseconds, ref pnImageWidth, ref pnImageHeight, ref pnImageStride);

                if (rc != 0)
                {
                    _digitalZoomInfoUserControl.SetBackgroundImageBitmap((byte[])pImageData, pnImageWidth, pnImageHeight, pnImageStride);
                }
                else
                {
                    _digitalZoomInfoUserControl.ClearBackgroundImageBitmap();
                }
            }
        }

        private void UpdateDigitalZoomInfoArea()
        {
            // Copies the viewer's current zoom rectangle into the thumbnail marker while the panel
            // is shown.
            if (_cameraDevice != null && _imageViewer != null && _digitalZoomInfoUserControl != null && ShowDigitalZoomInfo)
            {
                short refWidth = 0;
                short refHeight = 0;
                short left = 0;
                short top = 0;
                short right = 0;
                short bottom = 0;
                short rc = _imageViewer.GetPtzRectangleAbsolute(ref refWidth, ref refHeight, ref left, ref top, ref right, ref bottom);
                if (rc != 0)
                {
                    // Converts inclusive corners to a Rectangle. A failed call gives the default
                    // rectangle.
                    _digitalZoomInfoUserControl.DigitalZoomRectangle = new SDKDigitalZoomController.DigitalZoomRectangle(new Size(refWidth, refHeight), new Rectangle(left, top, right - left + 1, bottom - top + 1));
                }
                else
                {
                    _digitalZoomInfoUserControl.DigitalZoomRectangle = new SDKDigitalZoomController.DigitalZoomRectangle();
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void TellVideoAttributes()
        {
            if ((_imageViewer != null))
            {
                // FrameRate indexes this array: 0 gives full, 1 medium and 2 low. Any other value
                // throws IndexOutOfRangeException.
                string[] framerate = { "full", "medium", "low" };

                string motionOnly = "no";
                //The motiononly attribute is ignored by the server if the suppressUpdateOnMotionOnly flag is set
                //and will thus handle it as if MotionOnly is false
                if ((!_suppressUpdateOnMotionOnly) && (_viewItem.UpdateOnMotionOnly == true))
                {
                    motionOnly = "yes";
                }

                // For example, FrameRate 1 with motion-only set and not suppressed sends
                // framerate="medium" motiononly="yes".
                string videoProps = "framerate=\"" + framerate[_viewItem.FrameRate] + "\" motiononly=\"" + motionOnly + "\"";

                _imageViewer.SetVideoStreamAttributes(videoProps);
            }
        }

        private void SetTitleBarSettings()
        {
            // Update the settings for the title bars (show/hide title bar and LIVE status)
            if ((_imageViewer != null))
            {
                // 0 means 'FALSE'/'no' and 1 is 'TRUE'/'yes'
                // getCamProperties.suppressTitlebar: 0 --> title bar set to be visible

                short showTitlebar = _viewItem.ShowTitlebar ? (short)0 : (short)1;
                short showLiveStatusIndicator = _viewItem.ShowLiveIndicator ? (short)0 : (short)1;

                // For example, ShowTitlebar true sends 0, meaning not suppressed, and
                // ShowLiveIndicator false sends 1.
                _imageViewer.SetSuppressTitlebar(showTitlebar);
                _imageViewer.SetSuppressLiveStatusIndicator(showLiveStatusIndicator);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected void UpdateDigitalZoomInfoImageControlPanelSizeAndPosition()
        {
            // The target is a third of the layout size, capped at 100x75.
            int width = _fullLayoutPanel.Size.Width / 3;
            int height = _fullLayoutPanel.Size.Height / 3;
            //Image size: Make sure it is smaller than 100*75
            if (width > 100)
                width = 100;

            if (height > 75)
                height = 75;

            //Keep aspect: 4:3 (400x300 etc.)
            if (_digitalZoomInfoImageControlPanel.Size.Width - 2 != width || _digitalZoomInfoImageControlPanel.Size.Height - 2 != height)
            {
                // The 2 pixels are the single border. Resizing runs only when the inner size
                // differs from the target. For example, layout 300x300 gives a 100x75 target; 0.75
                // is not above 0.75, so width = (int)(75*1.33) = 99 and the panel becomes 101x77.
                if (((double)height / (double)width) > 0.75)
                {
                    height = (int)(width * 0.75);
                }
                else
                {
                    width = (int)(height * 1.33);
                }

                _digitalZoomInfoImageControlPanel.Size = new Size(width + 2, height + 2);
                // The panel sits 10 px from the right and bottom edges, is lifted by
                // _digitalZoomYOffset, and is clamped at the top. For example, height 300 with a
                // 77-pixel panel and offset 0 gives y 213, and width 300 gives x 189.
                int posY = _fullLayoutPanel.Size.Height - _digitalZoomInfoImageControlPanel.Size.Height - 10 - _digitalZoomYOffset;
                if (posY < 0)
                    posY = 0;

                _digitalZoomInfoImageControlPanel.Location = new Point((_fullLayoutPanel.Size.Width - _digitalZoomInfoImageControlPanel.Size.Width - 10), posY);
            }
        }

        #region Playback methods
        /// <summary>
        /// 
        /// </summary>
        /// <param name="percent"></param>
        public void SetImageQuality(int percent)
        {
            // Stored on the view item first, so later state pushes keep it, and then sent at once
            // when a viewer exists.
            _viewItem.ImageQuality = percent;

            if (_imageViewer != null)
            {
                _imageViewer.SetImageQuality((short)percent);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="frameRateEnum"></param>
        /// <param name="updateOnMotionOnly"></param>
        public void SetImageFPS(int frameRateEnum, bool updateOnMotionOnly)
        {
            // Both values are stored before use, so TellVideoAttributes sends them now when a
            // viewer exists and on every later state push. frameRateEnum must be 0 to 2.
            _viewItem.FrameRate = frameRateEnum;
            _viewItem.UpdateOnMotionOnly = updateOnMotionOnly;
            TellVideoAttributes();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="overlayId"></param>
        /// <param name="bitmap"></param>
        /// <param name="keepAspectRatio"></param>
        /// <param name="scaleWithZoom"></param>
        /// <param name="scaleOverlay"></param>
        /// <param name="scaleFactor"></param>
        /// <param name="verticalDock"></param>
        /// <param name="horizontalDock"></param>
        /// <param name="absolutePosX"></param>
        /// <param name="absolutePosY"></param>
        public void SetOverlay(Int16 overlayId, Bitmap bitmap, bool keepAspectRatio, bool scaleWithZoom, bool scaleOverlay, double scaleFactor, DockStyle verticalDock, DockStyle horizontalDock, double absolutePosX, double absolutePosY)
        {
            // A null bitmap sends a 4-byte dummy buffer with zero width, zero height and stride 1
            // under the same id. ShapesOverlayRemove relies on this path.
            if (bitmap == null)
            {
                // Set dummy image container to indicate to remove backside
                byte[] ImageBuffer = new byte[4];		// Dummy image
                // VariantWrapper makes COM interop pass the byte array as a VARIANT by reference,
                // the form the viewer's ref object parameter takes.
                object VariamtImageBuffer = new VariantWrapper(ImageBuffer);
                _imageViewer.SetOverlay(overlayId, VideoOS.RemoteViewer.ImageViewerActiveXDotNet.ColorFormat.PIXELFORMAT_32BPP_ARGB, ref VariamtImageBuffer, 0, 0, 1, keepAspectRatio ? (short)1 : (short)0, scaleWithZoom ? (short)1 : (short)0, scaleOverlay ? (short)1 : (short)0, scaleFactor, VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionVertical.ContainerVCenter, VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionHorizontal.ContainerHCenter, 0, 0);
            }
            else
            {
                VideoOS.RemoteViewer.ImageViewerActiveXDotNet.ColorFormat colorFormat = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.ColorFormat.PIXELFORMAT_32BPP_ARGB;
                // Convert.ToInt16 is checked, so a bitmap wider or taller than 32767 pixels throws
                // OverflowException.
                Int16 width = Convert.ToInt16(bitmap.Width);
                Int16 height = Convert.ToInt16(bitmap.Height);

                //Set horizontal position to absolute if a value has been sat
                VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionHorizontal horPos;
                VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionVertical vertPos;
                // Left or Right docks at the container edge. Anything else is centered unless an
                // absolute X is given: DockStyle.None with X 0 centers, and with X 12.5 it uses
                // the absolute position.
                switch (horizontalDock)
                {
                    case DockStyle.Left:
                        horPos = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionHorizontal.ContainerLeft;
                        break;
                    case DockStyle.Right:
                        horPos = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionHorizontal.ContainerRight;
                        break;
                    default:
                        if (absolutePosX == 0)
                            horPos = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionHorizontal.ContainerHCenter;
                        else
                            horPos = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionHorizontal.AbsolutePosition;
                        break;
                }
                // Vertical placement follows the same rule with Top, Bottom and absolutePosY.
                switch (verticalDock)
                {
                    case DockStyle.Top:
                        vertPos = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionVertical.ContainerTop;
                        break;
                    case DockStyle.Bottom:
                        vertPos = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionVertical.ContainerBottom;
                        break;
                    default:
                        if (absolutePosY == 0)
                            vertPos = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionVertical.ContainerVCenter;
                        else
                            vertPos = VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayPositionVertical.AbsolutePosition;
                        break;
                }

                // Rows are packed at width*4 bytes for 32-bit ARGB, so width 640 gives 2560. The
                // unchecked Int16 cast wraps once width reaches 8192.
                Int16 rowByteSize = (Int16)(width * 4);

                // LockBits with Format32bppArgb hands over ARGB pixels even when the bitmap is
                // stored in another pixel format.
                System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

                int numberOfPixelBytes = rowByteSize * height;

                // For 32 bits per pixel the locked stride equals width*4, so one contiguous copy
                // of rowByteSize*height bytes covers every row.
                byte[] pixelValuesBuffer = new byte[numberOfPixelBytes];
                // Get binary content of bitmap
                System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, pixelValuesBuffer, 0, numberOfPixelBytes);

                object imageBuffer = new VariantWrapper(pixelValuesBuffer);
                // The pixels now live in a managed copy, so the bitmap is unlocked before the
                // viewer call and the caller may dispose it afterwards.
                bitmap.UnlockBits(bitmapData);

                // Passes the id, format, buffer, size, stride, flags as 0 or 1, scale factor,
                // placement and absolute position in the viewer's parameter order.
                _imageViewer.SetOverlay(overlayId, colorFormat, ref imageBuffer, width, height, rowByteSize, keepAspectRatio ? (short)1 : (short)0, scaleWithZoom ? (short)1 : (short)0, scaleOverlay ? (short)1 : (short)0, scaleFactor, vertPos, horPos, absolutePosX, absolutePosY);
            }
        }

        #endregion
    }
}
