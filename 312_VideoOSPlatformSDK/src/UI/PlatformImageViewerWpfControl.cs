/*
 * Wraps a video player element (_smartClientVideoPlayer) so that it shows one camera in live,
 * playback or setup mode. Setting CameraFQID finds the camera device in the SDK configuration.
 * Initialize prepares the player once, and Connect subscribes to token and privacy-mask changes
 * before HandleApplicationMode opens a unicast or multicast connection for the current mode. When
 * the player reports a connection change, the Connected setter either starts the mode-specific
 * display or arms a reconnect timer. Playback-controller events, messages about mode changes,
 * failover and configuration changes, and mouse and wheel PTZ events drive navigation and zoom.
 * View settings live in _viewItem and are pushed to the player by ImageViewerUpdateState.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using VideoOS.Platform.Client;
using VideoOS.Platform.Common.Util;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK.Multicast;
using VideoOS.Platform.SDK.UI.DirectX;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Utilities.Xml;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Color = System.Windows.Media.Color;
using VerticalAlignment = System.Windows.VerticalAlignment;
using WForms = System.Windows.Forms;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using OverlayPlacement = VideoOS.UI.Common.WPF.VideoPlayer.OverlayPlacement;
using ShapesOverlayRenderParameters = VideoOS.Platform.Client.ShapesOverlayRenderParameters;
using ConnectionStateEventArgs = VideoOS.UI.Common.WPF.VideoPlayer.ConnectionStateEventArgs;
using FpsRate = VideoOS.Platform.Client.ImageViewerWpfControl.FpsRate;

namespace VideoOS.Platform.SDK.UI
{
    internal partial class PlatformImageViewerWpfControl : ImageViewerWpfControlInternal
    {
        /// <summary>
        /// Key that SetUpdatedToken passes to UpdateConnectionConfiguration together with a new
        /// login token.
        /// </summary>
        private static string TOKEN_UPDATE_KEY = "TOKEN_UPDATE_KEY";
        /// <summary>
        /// Key that SetImageQualityInternal uses to send the quality percentage to an existing
        /// connection.
        /// </summary>
        private static string COMPRESSION_RATE_UPDATE_KEY = "COMPRESSION_RATE_ATTTRIBUTE_UPDATE_KEY";
        /// <summary>
        /// Suffix that BuildVideoStreamAttributeUpdateKey appends after an underscore to each
        /// changed stream attribute name, such as framerate or motiononly.
        /// </summary>
        private static string VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY = "VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY";

        //Forwarding events
        public override event EventHandler<ImageOrPaintInfoChangedEventArgs> ImageOrPaintInfoChanged = delegate { };
        /// <summary>
        /// Every forwarded event starts with an empty delegate, so the handlers below can raise it
        /// directly without checking for null even when no subscriber exists.
        /// </summary>
        public override event EventHandler<ConnectResponseEventArgs> ConnectResponseReceived = delegate { };
        public override event EventHandler<LiveStreamInformationReceivedEventArgs> LiveStreamInformationReceived = delegate { };
        public override event EventHandler<RecordedImageReceivedEventArgs> RecordedImageReceived = delegate { };
        public override event EventHandler<ImageDisplayedEventArgs> ImageDisplayed = delegate { };

        /// <summary>
        /// Last value pushed to VideoKeepAspectRatio. It starts true, so
        /// SetMaintainImageAspectRatioStatus sends nothing until the setting first changes to
        /// false.
        /// </summary>
        private bool _maintainImageAspectRatioStatus = true;

        // variables
        private PlaybackControllerBase _playbackController;
        /// <summary>
        /// Holds the digital zoom enabled flag behind EnableDigitalZoom and raises
        /// UseDigitalZoomChangedEvent and DigitalZoomPtzEvent, which are handled near the end of
        /// the class.
        /// </summary>
        private SDKDigitalZoomController _digitalZoomController;
        /// <summary>
        /// Current application mode. It is changed only by ModeChangingEvent, and it decides which
        /// Start method runs once a connection is established and which PTZ and browse actions are
        /// allowed.
        /// </summary>
        private Mode _playMode = Mode.ClientLive;
        /// <summary>
        /// Quality last sent to the player. SetImageQualityInternal compares against it to skip
        /// repeats, and both connect paths embed it in the toolkit configuration XML. The initial
        /// 100 means a first request for 100 sends nothing.
        /// </summary>
        private short _imageQuality = 100;
        /// <summary>
        /// Stream attributes as key/value pairs. While disconnected the whole list is replaced and
        /// later built into the connection XML; while connected only changed values are sent.
        /// </summary>
        private List<KeyValuePair<string, string>> _videoStreamAttributes = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Last buffering XML applied. It is compared to suppress duplicate updates and parsed
        /// again when BuildCompleteRenderingParameters prepares a new connection.
        /// </summary>
        private string _bstrBufferingParameters = string.Empty;
        /// <summary>
        /// Last rendering options XML applied. SetRenderingOptions skips identical strings, and the
        /// connect path converts it to a deinterlace mode.
        /// </summary>
        private string _bstrRenderingOptions = string.Empty;
        /// <summary>
        /// Stream selection passed to ConfigurationXml on each connect. A non-empty id makes
        /// ConnectToServer use unicast even while multicast is started.
        /// </summary>
        private Guid _streamId = Guid.Empty;
        /// <summary>
        /// View settings such as titlebar flags, quality, frame rate, digital zoom use,
        /// deinterlacing and buffering. The public properties write here, and
        /// ImageViewerUpdateState pushes them to the player.
        /// </summary>
        private SDKImageViewerParameters _viewItem;
        private FQID _fqid;
        /// <summary>
        /// When true it hides the header whatever the show flags say, because UpdateHeaderIsVisible
        /// combines it as show &amp;&amp; !suppress.
        /// </summary>
        private bool _suppressImageHeaderStatus;
        /// <summary>
        /// Header show flags set together by SetShowImageHeaderStatus and read by
        /// UpdateHeaderIsVisible and UpdateHeaderOptions.
        /// </summary>
        private bool _showImageHeaderStatus;
        private bool _showImageHeaderCameraNameStatus;
        private bool _showImageHeaderFrameTimestampStatus;
        private bool _showLiveIndicatorStatus;
        private bool _showImageHeaderNewImageSignalStatus;
        /// <summary>
        /// Whether mouse PTZ is allowed at all. It is the first gate in UpdatePtzMode, and every
        /// change goes through SetAllowMouseControlledPtzStatus so the mode is recomputed.
        /// </summary>
        private bool _allowMouseControlledPtzStatus;
        /// <summary>
        /// Set only by ImageViewerUpdateState: true when the view uses digital zoom outside setup
        /// mode. It gates all digital zoom rectangle and move operations and takes precedence in
        /// UpdatePtzMode.
        /// </summary>
        private bool _digitalZoomEnabledStatus;
        /// <summary>
        /// Maps caller overlay ids, narrowed to short, to the Guids the player returns. A repeated
        /// id updates the existing overlay instead of adding a second one, and a null bitmap
        /// removes the entry.
        /// </summary>
        private Dictionary<int, Guid> _overlayIdsDictionary = new Dictionary<int, Guid>();
        /// <summary>
        /// True until Initialize has run Create once. Close sets it back so the next Initialize
        /// calls Create again.
        /// </summary>
        private bool _firstTime = true;
        /// <summary>
        /// Set after every connect from whether the camera configuration carried panomorph XML. It
        /// routes the Ptz move methods to PanoramicLensMove and picks the panoramic PTZ modes.
        /// </summary>
        private bool _panoramicLens;
        private bool _shiftPressed;
        /// <summary>
        /// Camera configuration parsed at connect. It is cleared on every disconnect, so the
        /// IsPtz*Supported checks return false while no connection exists.
        /// </summary>
        private XmlDocument _cameraConfigurationXmlDocument;
        private bool _connected;
        /// <summary>
        /// Guards the one-time player initialization and the subscription to
        /// EnvironmentOptionsChangedEvent, so Close unsubscribes only when Initialize had
        /// subscribed.
        /// </summary>
        private bool _initialized;
        private LoginSettings _loginSettings;
        /// <summary>
        /// Tag used to drop stale image events. ImageViewerLiveStop and a halted playback increment
        /// it, each connect resets it to 0, and VideoImageChanged ignores images whose tag is
        /// lower.
        /// </summary>
        private int _currentImageSynchronizationTag;
        /// <summary>
        /// UTC time of the last connect attempt. ConnectToServer refuses a new attempt within 20
        /// seconds of it, and MinValue lets the next attempt run at once.
        /// </summary>
        private DateTime _lastConnectTryDateTime = DateTime.MinValue;
        /// <summary>
        /// Retries the connection. It first fires 2 seconds after it is armed, then
        /// ReconnectTimer_Tick stretches the interval to 10 seconds.
        /// </summary>
        private DispatcherTimer _reconnectTimer;
        /// <summary>
        /// Set by Disconnect and cleared by Connect. While set, losing the connection does not arm
        /// the reconnect timer.
        /// </summary>
        private bool _disconnectedFromOutside;
        private bool _adaptiveStreaming;
        /// <summary>
        /// Last hardware acceleration value applied. It starts at 3, so Create pushes a value to
        /// the player only when the decoder setting differs.
        /// </summary>
        private int _hardwareAcceleration = 3;

        /// <summary>
        /// Viewport and original image sizes from the last image event. They are zeroed when no
        /// image is available, and any change raises ImageOrPaintInfoChanged.
        /// </summary>
        private int _paintWidth;
        private int _paintHeight;
        private int _imageWidth;
        private int _imageHeight;
        private bool _selected;
        private VideoOS.Platform.SDK.Config.ICamera _cameraDevice;
        /// <summary>
        /// When true, TellVideoAttributes always sends motiononly="no" whatever
        /// _viewItem.UpdateOnMotionOnly says.
        /// </summary>
        private bool _suppressUpdateOnMotionOnly;

        /// <summary>
        /// Whether the camera should be viewed by multicast. It is taken from the device when
        /// CameraFQID is set and can be overwritten through UsingMulticast or cleared when the
        /// multicast address is withdrawn.
        /// </summary>
        private bool _multicastEnabled;
        /// <summary>
        /// Multicast state: Disabled, Stopped or Started. Only Started makes disconnects go through
        /// MulticastStop and lets ConnectToServer choose ConnectMulticast.
        /// </summary>
        private SDKImageViewerControl.MulticastMode _multicastMode;
        /// <summary>
        /// Multicast endpoint and privacy-mask data filled by RegisterDevice or by
        /// MulticastConfigEvent. An empty address means no stream is available yet.
        /// </summary>
        private string _multicastIPAddress = string.Empty;
        private int _multicastPort;
        private int _multicastSSRC;
        private string _multicastPrivacyMask = string.Empty;
        private int _multicastPrivacyMaskVersion;

        /// <summary>
        /// Replaced with MulticastController.MaxMulticastErrorRate each time live multicast is set
        /// up.
        /// </summary>
        private float _maxMulticastFrameRateError = 0.25f;

        /// <summary>
        /// Time of the last playback image shown while selected. The browse time handler compares
        /// it to the controller time and clears _onImageReceivedActive when they differ.
        /// </summary>
        private DateTime _onImageReceivedTime;
        private bool _onImageReceivedActive;

        /// <summary>
        /// Filters playback time and speed pairs. PlaybackPlay is sent only when SetPlaybackValues
        /// returns true.
        /// </summary>
        private PlaybackThrottler _playbackThrottler = new PlaybackThrottler();

        /// <summary>
        /// Tokens returned by RegisterReceiver, kept so that RemoveApplicationEventListeners can
        /// unregister each one and then empty the list.
        /// </summary>
        private List<object> _receiverObjects = new List<object>();

        /// <summary>
        /// Width over height of the last thumbnail shown in the digital zoom info panel. When a new
        /// image has a different ratio, the panel is resized.
        /// </summary>
        private double _digitalZoomAspectRatio = 1.33;
        private SDKDigitalZoomInfoUserControl _digitalZoomInfoUserControl;
        /// <summary>
        /// Refreshes the digital zoom thumbnail once per second while the info panel is visible.
        /// UpdateDigitalZoomInfoVisibleState starts and stops it.
        /// </summary>
        private DispatcherTimer _updateDigitalZoomInfoImageTimer;

        /// <summary>
        /// Header colours: the selected state uses a black background with white text, the
        /// unselected state a grey background with white text.
        /// </summary>
        private Color _titlebarBackSelectedColor =Color.FromRgb(0,0,0);
        private Color _titlebarBackUnselectedColor= Color.FromRgb(140,140,140);
        private Color _titlebarFontSelectedColor = Color.FromRgb(255,255,255);
        private Color _titlebarFontUnselectedColor = Color.FromRgb(255,255,255);
        /// <summary>
        /// Backing field for EnableMouseControlledPtz. Mouse PTZ stays allowed whenever this or
        /// EnableMousePtzEmbeddedHandler is true.
        /// </summary>
        private bool _enableMouseControlledPtz;

        #region Constructor

        /// <summary>
        /// The steps run in a fixed order. The playback controller is fetched before listeners
        /// attach to it, InitializeComponent creates the XAML elements used later, and both timers
        /// and the zoom control exist before SetupApplicationEventListeners subscribes to their
        /// events.
        /// </summary>
        public PlatformImageViewerWpfControl(WindowInformation windowInformation) : base(windowInformation)
        {
            // A null FQID is passed to get a controller. The PlaybackControllerFQID setter can
            // later swap it, moving the browse handlers across.
            _playbackController = ClientControl.Instance.GetPlaybackController((FQID)null) as PlaybackControllerBase;
            _digitalZoomController = new SDKDigitalZoomController();

            InitializeComponent();

            // Setting EnableMouseControlledPtz already calls UpdatePtzMode. With no digital zoom,
            // no panoramic lens and no parsed camera XML yet, every branch fails and the player's
            // PtzMode ends up Off.
            EnableBrowseMode = true;
            EnableSetupMode = true;
            EnableMouseControlledPtz = true;
            EnableMousePtzEmbeddedHandler = true;

            // Defaults for a new view: header, live indicator, camera name and timestamp shown,
            // aspect ratio kept, quality 100.
            _viewItem = new SDKImageViewerParameters();
            _viewItem.ShowTitlebar = true;
            _viewItem.ShowLiveIndicator = true;
            _viewItem.ShowCameraName = true;
            _viewItem.ShowVisibleTimeStamp = true;
            _viewItem.MainTainImageAspectRatio = true;
            _viewItem.ImageQuality = 100;

            // Only the handler and first interval are set here. The timer starts when the
            // Connected setter sees a drop or a failover or configuration change needs a
            // reconnect.
            _reconnectTimer = new DispatcherTimer();
            _reconnectTimer.Tick += ReconnectTimer_Tick;
            _reconnectTimer.Interval = TimeSpan.FromSeconds(2);

            // The WinForms zoom overview control fills its host element, which sits inside
            // _digitalZoomPanel.
            _digitalZoomInfoUserControl = new SDKDigitalZoomInfoUserControl();
            _digitalZoomInfoUserControl.Dock = WForms.DockStyle.Fill;
            _digitalZoomHost.Child = _digitalZoomInfoUserControl;
            // This interval is set again in SetupApplicationEventListeners, which also attaches
            // the Tick handler.
            _updateDigitalZoomInfoImageTimer = new DispatcherTimer();
            _updateDigitalZoomInfoImageTimer.Interval = TimeSpan.FromSeconds(1);

            SetupApplicationEventListeners();

            // Applies the current diagnostic level once. Later option changes reach
            // UpdateVideoDiagnosticInfoLevel only after Initialize subscribes to
            // EnvironmentOptionsChangedEvent.
            UpdateVideoDiagnosticInfoLevel();
        }

        #endregion

        #region Public interface
        public override bool EnableBrowseMode { get; set; }
        public override bool EnableSetupMode { get; set; }

        /// <summary>
        /// The value is always stored. It reaches the player at once only when the player exists,
        /// and BuildCompleteRenderingParameters includes it at every connect, so a value set before
        /// connecting still applies. Adaptive streaming and adaptive playback always receive the
        /// same flag.
        /// </summary>
        public override bool AdaptiveStreaming
        {
            get { return _adaptiveStreaming; }
            set
            {
                _adaptiveStreaming = value;

                if (_smartClientVideoPlayer != null)
                {
                    _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter>()
                    {
                        new RenderingParameterAdaptiveStreaming(AdaptiveStreaming),
                        new RenderingParameterAdaptivePlayback(AdaptiveStreaming)
                                        });
                }
            }
        }

        /// <summary>
        /// The allowed status is the OR with EnableMousePtzEmbeddedHandler, so setting this to
        /// false leaves mouse PTZ allowed while the embedded handler is on.
        /// </summary>
        public override bool EnableMouseControlledPtz
        {
            get { return _enableMouseControlledPtz; } 
            set
            {
                _enableMouseControlledPtz = value;
                SetAllowMouseControlledPtzStatus(EnableMousePtzEmbeddedHandler || value);
            }
        }
        
        /// <summary>
        /// Acts only on a real change. ImageViewerUpdateState then recolours the header and
        /// recomputes whether mouse PTZ and digital zoom are active.
        /// </summary>
        public override bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    ImageViewerUpdateState();
                }
            }
        }

        /// <summary>
        /// Fixed answers: never hidden, always maximized. The setters discard their input.
        /// </summary>
        public override bool Hidden { get { return false; } set {  } }

        public override bool Maximized { get { return true; } set { } }

        /// <summary>
        /// Setting the FQID resolves the camera through the SDK configuration of the FQID's server.
        /// A null value clears the device and multicast. Any failure, such as a missing server
        /// raising DRARIVELException or a missing camera, goes to ExceptionHandler and is not
        /// rethrown, so _fqid keeps the new value while _cameraDevice keeps whatever it held
        /// before.
        /// </summary>
        public override FQID CameraFQID
        {
            get { return _fqid; }
            set
            {
                _fqid = value;
                try
                {
                    if (value == null)
                    {
                        _cameraDevice = null;
                        _multicastEnabled = false;
                    }
                    else
                    {
                        // CameraFQID reads the _fqid just assigned, so both sides of this lookup
                        // use the new value.
                        VideoOS.Platform.SDK.Config.ISystemInfo systemInfo = ((VideoOS.Platform.SDK.Platform.SDKConfiguration)CameraFQID.ServerId.UserContext.Configuration).FindSystemInfo(_fqid.ServerId, false);
                        if (systemInfo == null)
                            throw new DRARIVELException("Server not found in configuration");

                        _cameraDevice = systemInfo.Cameras[_fqid.ObjectId];

                        _multicastEnabled = _cameraDevice.MulticastEnabled;
                    }
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerWpfControl.CameraFQID", e);
                }
            }
        }

        /// <summary>
        /// The player and the info text box are shown alternately: showing the viewer hides the
        /// text and hiding it reveals the text.
        /// </summary>
        public override bool ShowImageViewer
        {
            get { return _smartClientVideoPlayer.Visibility == Visibility.Visible; }
            set
            {
                _smartClientVideoPlayer.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                _infoTextBox.Visibility = value ? Visibility.Hidden : Visibility.Visible;
            }
        }

        public override string InfoText
        {
            get { return _infoTextBox.Text; }
            set { _infoTextBox.Text = value; }
        }

        /// <summary>
        /// Forwarded to the player when it exists. ConnectUsingCameraConfigurationXml and
        /// ConnectMulticast also embed it in the connection XML.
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

                if (_smartClientVideoPlayer != null)
                {
                    _smartClientVideoPlayer.ShowInitialImage = base.ShowInitialImage;
                }

            }
        }

        /// <summary>
        /// Goes through SetOverlay with a null bitmap, which removes the player overlay mapped to
        /// this id and forgets the mapping. The placement arguments have no effect on removal.
        /// </summary>
        public override void ClearOverlay(int id)
        {
            SetOverlay(null, id, true, true, true, 0, VerticalAlignment.Center, HorizontalAlignment.Center, 0, 0);
        }


        /// <summary>
        /// Stops reconnecting and unsubscribes from option changes only if Initialize had
        /// subscribed, then closes the player. Resetting _firstTime makes the next Initialize run
        /// Create again. Message receivers stay registered until Dispose.
        /// </summary>
        public override void Close()
        {
            _reconnectTimer.IsEnabled = false;
            if (_initialized)
            {
                _initialized = false;
                EnvironmentManager.Instance.EnvironmentOptionsChangedEvent -= OptionManager_OptionChanged;
            }
            _smartClientVideoPlayer.Close();
            _firstTime = true;
        }

        /// <summary>
        /// Connect to server
        /// </summary>
        public override void Connect()
        {
            // Clearing _disconnectedFromOutside lets later connection drops arm the reconnect
            // timer again. An existing connection is closed first, which also removes the token
            // and privacy-mask handlers so they are not attached twice.
            _disconnectedFromOutside = false;
            if (Connected)
            {
                DisconnectInternal();
            }

            // Without a server and user context there are no login settings, so Connect only logs
            // and leaves the viewer unconnected.
            if (_fqid == null || _fqid.ServerId == null || _fqid.ServerId.UserContext == null)
            {
                EnvironmentManager.Instance.Log(true, "ImageViewerWpfControl", "Unable to find LoginSettings during Connect()");
                return;
            }

            // DisconnectInternal removes both subscriptions, so each Connect/Disconnect pair
            // leaves exactly one handler attached at most.
            _loginSettings = _fqid.ServerId.UserContext.GetLoginSettings(_fqid);
            _loginSettings.TokenChangedEvent += ls_TokenChangedEvent;
            _fqid.ServerId.UserContext.PrivacyMaskLiftChanged += PrivacyMaskChangedHandler;

            SetAllowMouseControlledPtzStatus(EnableMousePtzEmbeddedHandler || EnableMouseControlledPtz);
            // Unicast connects or starts here; multicast registers with the multicast manager. The
            // actual start of display happens when the player reports Connected.
            HandleApplicationMode(_playMode);
        }

        /// <summary>
        /// Disconnect from server
        /// </summary>
        public override void Disconnect()
        {
            // Resetting the last attempt time means a later Connect is not held back by the
            // 20-second throttle. The flag is set before DisconnectInternal so that
            // Connected=false does not arm the reconnect timer.
            _lastConnectTryDateTime = DateTime.MinValue;
            _disconnectedFromOutside = true;
            _reconnectTimer.IsEnabled = false;
            DisconnectInternal();
        }

        /// <summary>
        /// Initialize visual output with Current mode
        /// </summary>
        public override void Initialize()
        {
            // Create runs once per _firstTime cycle. Player initialization and the options
            // subscription happen only on the first call that has a camera. Later calls only
            // reapply header colours, mouse PTZ and view state. Without a camera nothing after
            // Create runs.
            if (_firstTime)
            {
                Create();
                _firstTime = false;
            }

            if (_cameraDevice != null)
            {
                if (!_initialized)
                {
                    _smartClientVideoPlayer.Initialize();
                    _smartClientVideoPlayer.SetDefaultStateTextAppearances();

                    EnvironmentManager.Instance.EnvironmentOptionsChangedEvent += OptionManager_OptionChanged;
                }

                _initialized = true;

                // The header is first painted in the selected colours. ImageViewerUpdateState then
                // repaints it from _selected.
                _smartClientVideoPlayer.HeaderBackgroundColor = _titlebarBackSelectedColor;
                _smartClientVideoPlayer.HeaderForegroundColor = _titlebarFontSelectedColor;
                SetAllowMouseControlledPtzStatus(EnableMousePtzEmbeddedHandler || EnableMouseControlledPtz);
                ImageViewerUpdateState();
                UpdateDigitalZoomInfoVisibleState();
                UpdateDigitalZoomInfoImage();
            }
        }

        /// <summary>
        /// The int id is narrowed to short in the default unchecked context, so 70000 becomes 4464.
        /// Passing false for disposeBitmap makes the private overload hand the player a copy, and
        /// the caller keeps its bitmap.
        /// </summary>
        public override void SetOverlay(Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, double absolutePositionX, double absolutePositionY)
        {
            SetOverlay(bitmap, (short)id, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor, verticalAlignment, horizontalAlignment, absolutePositionX, absolutePositionY, false);
        }

        /// <summary>
        /// Browse needs the camera's Browse permission and EnableBrowseMode. It sets the header
        /// from the view settings, turns on the new-image signal and moves to the playback
        /// controller's current time. In every other case the info text is shown instead.
        /// </summary>
        public override void StartBrowse()
        {
            if (_cameraDevice != null)
            {
                if (_cameraDevice.CameraAccess.Browse && EnableBrowseMode)
                {
                    ShowImageViewer = true;
                    SetShowImageHeaderStatus(_viewItem.ShowTitlebar, _viewItem.ShowCameraName, _viewItem.ShowVisibleTimeStamp, _viewItem.ShowLiveIndicator);
                    SetShowNewImageSignalStatus(true);
                    ImageViewerGoto(_playbackController.PlaybackTime);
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
        /// Live needs only the camera's Live permission. It shows the header with live indicator as
        /// configured and asks the player to start live.
        /// </summary>
        public override void StartLive()
        {
            if (_cameraDevice != null)
            {
                if (_cameraDevice.CameraAccess.Live)
                {
                    ShowImageViewer = true;
                    SetShowImageHeaderStatus(_viewItem.ShowTitlebar, _viewItem.ShowCameraName, _viewItem.ShowVisibleTimeStamp, _viewItem.ShowLiveIndicator);
                    SetShowNewImageSignalStatus(true);
                    LiveStart();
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
        /// Setup reuses the Browse permission together with EnableSetupMode. The header keeps only
        /// titlebar and camera name (no timestamp or live indicator), the new-image signal is off,
        /// and the player jumps to the last recorded image.
        /// </summary>
        public override void StartSetup()
        {
            if (_cameraDevice != null)
            {
                if (_cameraDevice.CameraAccess.Browse && EnableSetupMode)
                {
                    ShowImageViewer = true;
                    SetShowImageHeaderStatus(_viewItem.ShowTitlebar, _viewItem.ShowCameraName, false, false);
                    SetShowNewImageSignalStatus(false);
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

        /// <summary>
        /// Reapplies the view state to the player and refreshes the digital zoom panel's visibility
        /// and thumbnail. Both do nothing while no camera is set.
        /// </summary>
        public override void UpdateStates()
        {
            ImageViewerUpdateState();
            UpdateDigitalZoomInfoVisibleState();
            UpdateDigitalZoomInfoImage();
        }

        //Returns true if connected
        public bool Connected
        {
            get
            {
                return _connected;
            }
            // Reacts only to real changes and resets the attempt time so the next ConnectToServer
            // is not throttled. On a drop, unless Disconnect caused it, the reconnect timer starts
            // at 2 seconds. On connect, the timer stops, the mode's Start method runs and the
            // state is reapplied. ConnectResponseReceived is raised for both directions.
            private set
            {
                if (_connected != value)
                {
                    _connected = value;
                    _lastConnectTryDateTime = DateTime.MinValue;
                    if (!_connected && !_disconnectedFromOutside)
                    {
                        _reconnectTimer.Interval = TimeSpan.FromSeconds(2);
                        _reconnectTimer.IsEnabled = true;
                    }
                    else if (_connected)
                    {
                        _reconnectTimer.IsEnabled = false;
                        switch(_playMode)
                        {
                             case Mode.ClientLive:
                                    StartLive();
                                    break;
                             case Mode.ClientPlayback:
                                    StartBrowse();
                                    break;
                             case Mode.ClientSetup:
                                    StartSetup();
                                    break;
                         }
                        UpdateStates();
                    }
                    ConnectResponseReceived(this, new ConnectResponseEventArgs(_connected));
                }
            }
        }

        //10-100 percentage
        public override void SetImageQuality(int percent)
        {
            // The percentage is stored in the view settings so ImageViewerUpdateState reapplies
            // it, then cast to short and sent at once when it differs from the last value. The
            // 10-100 range is not checked here.
            _viewItem.ImageQuality = percent;
            SetImageQualityInternal((short)percent);
        }

        /// <summary>
        /// Only a changed string is converted to a deinterlace mode and sent. The result is true
        /// for every input.
        /// </summary>
        public override bool SetRenderingOptions(string bstrRenderingOptions)
        {
            if (_bstrRenderingOptions != bstrRenderingOptions)
            {
                _bstrRenderingOptions = bstrRenderingOptions;

                _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter>()
                {
                    new RenderingParameterPreferredDeinterlaceMode(ImageViewerDirectX.RenderingOptionsToDeinterlaceMode(bstrRenderingOptions))
                                    });
            }
            return true;
        }

        //Configures one type of text and image
        public override bool ConfigureOverlayTextAndImage(OverlayTextId textId, bool enable, bool blank)
        {
            // Each of the four configure overloads goes to EnableOverlayedText and reports true
            // whatever it did.
            EnableOverlayedText(textId, enable, blank);
            return true;
        }

        //Configures all types of text and images
        public override bool ConfigureOverlayTextAndImage(bool enable, bool blank)
        {
            EnableAllOverlayedTexts(enable, blank);
            return true;
        }

        //Configures one type of text
        public override bool ConfigureOverlayText(OverlayTextId textId, bool enable)
        {
            // The text-only overloads pass blank=false, so enabled texts use the faded-image
            // appearance rather than the blank one.
            EnableOverlayedText(textId, enable, false);
            return true;
        }

        //Configures all types of text
        public override bool ConfigureOverlayText(bool enable)
        {
            EnableAllOverlayedTexts(enable, false);
            return true;
        }

        //Gets or sets digital Zoom on or off
        public override bool EnableDigitalZoom
        {
            get
            {
                return _digitalZoomController.DigitalZoomEnabled;
            }
            // When zoom is switched on and no rectangle is stored for this view, an empty default
            // rectangle is stored, so later code that reads the current rectangle finds one.
            set
            {
                _digitalZoomController.DigitalZoomEnabled = value;
                if (value)
                {
                    SDKDigitalZoomController.DigitalZoomRectangle digitalZoomRectangle = SDKDigitalZoomController.GetCurrentDigitalZoomRectangle(_viewItem);
                    if (digitalZoomRectangle == null)
                    {
                        SDKDigitalZoomController.DigitalZoomRectangle newDigitalZoomRectangle = new SDKDigitalZoomController.DigitalZoomRectangle();
                        _digitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, newDigitalZoomRectangle);
                    }
                }
            }
        }

        //Gets or sets mouse controlled PTZ
        public override bool EnableMousePtzEmbeddedHandler { get; set; }

        //Gets or sets visible header
        public override bool EnableVisibleHeader
        {
            get
            {
                return _viewItem.ShowTitlebar;
            }
            // These header setters write the view settings and call UpdateStates. Without a camera
            // the player is not touched, but the values are kept and applied once a camera is set
            // and the state is updated.
            set
            {
                _viewItem.ShowTitlebar = value;
                UpdateStates();
            }
        }

        //Gets or sets visible camera name - default = true
        public override bool EnableVisibleCameraName
        {
            get
            {
                return _viewItem.ShowCameraName;
            }
            set
            {
                _viewItem.ShowCameraName = value;
                UpdateStates();
            }
        }

        //Gets or sets visible live indicator - default = true
        public override bool EnableVisibleLiveIndicator
        {
            get
            {
                return _viewItem.ShowLiveIndicator;
            }
            set
            {
                _viewItem.ShowLiveIndicator = value;
                UpdateStates();
            }
        }

        //Gets or sets visible timestamp - default = true
        public override bool EnableVisibleTimestamp
        {
            get
            {
                return _viewItem.ShowVisibleTimeStamp;
            }
            set
            {
                _viewItem.ShowVisibleTimeStamp = value;
                UpdateStates();
            }
        }

        //Gets or sets maintain aspect ratio - default = true
        public override bool MaintainImageAspectRatio
        {
            get
            {
                return _viewItem.MainTainImageAspectRatio;
            }
            // Goes through ImageViewerUpdateState, which sends VideoKeepAspectRatio only when the
            // value differs from the cached status.
            set
            {
                _viewItem.MainTainImageAspectRatio = value;
                UpdateStates();
            }
        }

        //Returns the currently displayed image
        public override Bitmap GetCurrentDisplayedImageAsBitmap()
        {
            // Without an argument the first flag is true, which gives the digital-zoomed part. The
            // second player flag is always true in both overloads.
            return _smartClientVideoPlayer.VideoGetCurrentImage(true, true);
        }

        public override Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomOnly)
        {
            return _smartClientVideoPlayer.VideoGetCurrentImage(digitalZoomOnly, true);
        }

        /// <summary>
        /// Browse handlers are detached from the old controller before the new one is fetched and
        /// attached, so events never reach this control twice. ModeChangingEvent also compares
        /// senders against this controller.
        /// </summary>
        public override FQID PlaybackControllerFQID
        {
            get
            {
                if (_playbackController != null)
                    return _playbackController.FQID;
                else
                    return null;
            }
            set
            {
                RemoveBrowseEventListeners();
                _playbackController = ClientControl.Instance.GetPlaybackController(value) as PlaybackControllerBase;
                SetupBrowseEventListeners();
            }
        }

        /// <summary>
        /// Mouse PTZ runs for panoramic lenses, for views using digital zoom, or when mouse PTZ is
        /// enabled. Callers reach it only from player PTZ events and read _cameraDevice without a
        /// null check.
        /// </summary>
        private bool DoMouseControlledPTZ
        {
            get
            {
                // Don't allow PTZ without the ptz mouse control option, unless it is a panoramic lens, digital zoom camera with use of the digital zoom or the embedded handler in a matrix
                if (!_cameraDevice.PanoramicLens.PanoramicLensEnabled && !_viewItem.UseDigitalZoom && !EnableMouseControlledPtz)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Panoramic lenses and digital zoom move the local zoom rectangle. Otherwise only live
        /// mode sends a PTZ centre message to the camera, and other modes do nothing. The message
        /// zoom keeps values up to 1 and divides larger ones by 1000, so 500 becomes 0.5 and -1
        /// stays -1.
        /// </summary>
        public override void PtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
            if (_cameraDevice.PanoramicLens.PanoramicLensEnabled)
            {
                PtzCenterInternal((short)refWidth, (short)refHeight, (short)centerX, (short)centerY, (short)zoom);
            }
            else if (_viewItem.UseDigitalZoom == false)
            {
                if (_playMode == Mode.ClientLive)
                {
                    PTZCenterCommandData ptzCenterData = new PTZCenterCommandData();
                    ptzCenterData.RefWidth = refWidth;
                    ptzCenterData.RefHeight = refHeight;
                    ptzCenterData.CenterX = centerX;
                    ptzCenterData.CenterY = centerY;
                    ptzCenterData.Zoom = zoom <= 1 ? zoom : zoom / 1000.0;
                    EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.PTZCenterCommand, ptzCenterData), _fqid);
                }
            }
            else
                PtzCenterInternal((short)refWidth, (short)refHeight, (short)centerX, (short)centerY, (short)zoom);
        }

        /// <summary>
        /// A size below 1 turns live buffering off. Otherwise the size is capped at 100 and scaled
        /// as MaxVideoQuality * size / 100 with integer division, so 45 percent of a maximum of 10
        /// gives 4. The new priority reaches the player through UpdateStates.
        /// </summary>
        public override void SetVideoQuality(int smoothBufferSize, int CPUsToUtilize)
        {
            if (smoothBufferSize < 1)
            {
                VideoQualityManager.SetLiveVideoBufferingEnabled(_viewItem, false);
            }
            else
            {
                if(smoothBufferSize > 100)
                    smoothBufferSize = 100;
                int buffer = (VideoQualityManager.MaxVideoQuality * smoothBufferSize) / 100;
                VideoQualityManager.SetLiveVideoBufferingEnabled(_viewItem, true);
                VideoQualityManager.SetLiveVideoBufferingPriority(_viewItem, buffer);
            }

            UpdateStates();
        }

        /// <summary>
        /// High, Medium and Low become indices 0, 1 and 2, which TellVideoAttributes maps to
        /// "full", "medium" and "low". Each call also clears update-on-motion-only.
        /// </summary>
        public override void SetVideoResolutionAndFps(Size resolution, FpsRate rate)
        {
            switch (rate)
            {
                case FpsRate.High:
                    SetImageFPS(0, false);
                    break;
                case FpsRate.Medium:
                    SetImageFPS(1, false);
                    break;
                case FpsRate.Low:
                    SetImageFPS(2, false);
                    break;
            }
        }

        /// <summary>
        /// The shape and element overlay methods pass straight through to the player, converting
        /// only the render parameters. Ids are the player's Guids, unlike the short-keyed image
        /// overlays.
        /// </summary>
        public override Guid ShapesOverlayAdd(List<System.Windows.Shapes.Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters) => _smartClientVideoPlayer.ShapesOverlayAdd(overlayShapes, ConvertRenderParameters(renderParameters));

        public override bool ShapesOverlayUpdate(Guid id, List<System.Windows.Shapes.Shape> overlayShapes)
            => _smartClientVideoPlayer.ShapesOverlayUpdate(id, overlayShapes);

        public override bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
            => _smartClientVideoPlayer.ShapesOverlayUpdate(id, ConvertRenderParameters(renderParameters));

        public override bool ShapesOverlayUpdate(Guid id, List<System.Windows.Shapes.Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
            => _smartClientVideoPlayer.ShapesOverlayUpdate(id, overlayShapes, ConvertRenderParameters(renderParameters));

        public override void ShapesOverlayRemove(Guid id) => _smartClientVideoPlayer.ShapesOverlayRemove(id);

        public override Guid ActiveElementsOverlayAdd(IEnumerable<FrameworkElement> activeElements, ActiveElementsOverlayRenderParameters renderParameters)
            => _smartClientVideoPlayer.FrameworkElementsOverlayAdd(activeElements, ConvertRenderParameters(renderParameters));
        
        public override bool ActiveElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> activeElements, ActiveElementsOverlayRenderParameters renderParameters)
            => _smartClientVideoPlayer.FrameworkElementsOverlayUpdate(id, activeElements, ConvertRenderParameters(renderParameters));

        public override bool ActiveElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> activeElements)
            => _smartClientVideoPlayer.FrameworkElementsOverlayUpdate(id, activeElements);

        /// <summary>
        /// Updates and re-renders a already existing framework elements overlay.
        /// </summary>
        /// <param name="id">The ID used in a previous call to <see cref="ActiveElementsOverlayAdd"/>.</param>
        /// <param name="activeElements">The elements the overlay should contain.
        /// This may be the same elements as in a previous call or completely new elements,
        /// although the properties <see cref="FrameworkElement.Name"/>,
        /// <see cref="Canvas.TopProperty"/> and <see cref="Canvas.LeftProperty"/> are of
        /// bigger importance for Active Elements than for normal Shapes.</param>
        /// <param name="renderParameters">Parameters of the framework elements overlay as in previous call to 
        /// <see cref="ActiveElementsOverlayAdd"/>. If not updated in this call, it will keep using the settings from
        /// <see cref="ActiveElementsOverlayAdd"/>.</param>
        /// <returns><c>true</c> if successful; otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="activeElements"/> was <c>null</c>.</exception>
        /// <exception cref="KeyNotFoundException">No overlay with the given <paramref name="id"/> was found.</exception>
        public override bool ActiveElementsOverlayUpdate(Guid id, ActiveElementsOverlayRenderParameters renderParameters)
            => _smartClientVideoPlayer.FrameworkElementsOverlayUpdate(id, ConvertRenderParameters(renderParameters));
        
        public override void ActiveElementsOverlayRemove(Guid id) => _smartClientVideoPlayer.FrameworkElementsOverlayRemove(id);
        
        /// <summary>
        /// The stream id is only stored here and takes effect at the next ConnectToServer.
        /// </summary>
        public override Guid StreamId
        {
            get { return _streamId; }
            set { _streamId = value; }
        }

        /// <summary>
        /// Changing this only sets the flag. HandleApplicationMode reads it the next time live mode
        /// is handled.
        /// </summary>
        public override bool UsingMulticast
        {
            get { return _multicastEnabled; }
            set { _multicastEnabled = value; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Forwarded to the player's header. ConnectToServer overwrites it with the device name on
        /// every attempt.
        /// </summary>
        public string CameraName { get { return _smartClientVideoPlayer.CameraName; } set { _smartClientVideoPlayer.CameraName = value; } }
        private string CameraAddress { get; set; }

        /// <summary>
        /// Without a camera the viewer is hidden and nothing else runs. Otherwise the decoder
        /// setting is turned into a hardware acceleration value, which is sent to the player only
        /// if it differs from the cached one.
        /// </summary>
        private void Create()
        {
            if (_cameraDevice == null)
            {
                ShowImageViewer = false;
                return;
            }

            ShowImageViewer = true;

            string decoderImplementation = MediaCommonUtility.GetDecoderImplementation();
            SetHardwareAcceleration(MediaCommonUtility.GetDecoderImplementationValue(decoderImplementation));

            _smartClientVideoPlayer.AllowDrop = base.AllowDrop;
        }

        /// <summary>
        /// Registers three message receivers (mode change, recorder FQID change matched by its
        /// string id, local configuration change) and keeps their tokens. It also attaches browse,
        /// digital zoom and thumbnail timer handlers, all undone by
        /// RemoveApplicationEventListeners.
        /// </summary>
        private void SetupApplicationEventListeners()
        {
            _receiverObjects.Add(EnvironmentManager.Instance.RegisterReceiver(ModeChangingEvent, new MessageIdFilter(MessageId.System.ModeChangedIndication)));
            _receiverObjects.Add(EnvironmentManager.Instance.RegisterReceiver(ServerCommandController_FailoverEvent, new MessageIdFilter(@"Server.RecorderFQIDChangedIndication")));
            _receiverObjects.Add(EnvironmentManager.Instance.RegisterReceiver(ServerCommandController_SystemConfigChangeEvent, new MessageIdFilter(MessageId.System.LocalConfigurationChangedIndication)));
            
            SetupBrowseEventListeners();

            _digitalZoomController.UseDigitalZoomChangedEvent += DigitalZoomController_UseDigitalZoomChangedEvent;
            _digitalZoomController.DigitalZoomPtzEvent += DigitalZoomController_DigitalZoomPtzEvent;

            if (_digitalZoomInfoUserControl != null)
            {
                _digitalZoomInfoUserControl.ZoomRectangleMovedByUserEvent += _digitalZoomInfoUserControl_ZoomRectangleMovedByUserEvent;
                _digitalZoomInfoUserControl.MouseWheel += _digitalZoomInfoUserControl_MouseWheel;
                _digitalZoomInfoUserControl.MouseDown += _digitalZoomInfoUserControl_MouseDown;
            }
            if (_updateDigitalZoomInfoImageTimer != null)
            {
                _updateDigitalZoomInfoImageTimer.Interval = TimeSpan.FromSeconds(1);     // this is intentional, due to performance reasons, not fastest frame rate possible
                _updateDigitalZoomInfoImageTimer.Tick += _updateDigitalZoomInfoImageTimer_Tick;
            }
        }

        /// <summary>
        /// Skipped when there is no controller. It must be paired with RemoveBrowseEventListeners
        /// on the same controller, as the PlaybackControllerFQID setter does, or handlers would be
        /// attached twice.
        /// </summary>
        protected void SetupBrowseEventListeners()
        {
            if (_playbackController != null)
            {
                _playbackController.PlaybackTimeChangedEvent += PlaybackController_browseTimeChangedEvent;
                _playbackController.PlaybackSpeedChangedEvent += PlaybackController_PlaybackSpeedChangedEvent;
                _playbackController.PlaybackModeChangedEvent += PlaybackController_PlaybackModeChangedEvent;
                _playbackController.BrowseBeginEvent += PlaybackController_BrowseBeginEvent;
                _playbackController.BrowseEndEvent += PlaybackController_BrowseEndEvent;
                _playbackController.BrowseNextEvent += PlaybackController_BrowseNextEvent;
                _playbackController.BrowsePreviousEvent += PlaybackController_BrowsePreviousEvent;
                _playbackController.BrowseNextSequenceEvent += PlaybackController_BrowseNextSequenceEvent;
                _playbackController.BrowsePreviousSequenceEvent += PlaybackController_BrowsePreviousSequenceEvent;
            }
        }

        /// <summary>
        /// Reverses SetupApplicationEventListeners, and also stops the thumbnail timer and detaches
        /// the reconnect tick. It is called only from Dispose.
        /// </summary>
        private void RemoveApplicationEventListeners()
        {
            foreach(var receiverObject in _receiverObjects)
                EnvironmentManager.Instance.UnRegisterReceiver(receiverObject);
            _receiverObjects.Clear();

            RemoveBrowseEventListeners();
            _digitalZoomController.UseDigitalZoomChangedEvent -= DigitalZoomController_UseDigitalZoomChangedEvent;
            _digitalZoomController.DigitalZoomPtzEvent -= DigitalZoomController_DigitalZoomPtzEvent;

            if (_digitalZoomInfoUserControl != null)
            {
                _digitalZoomInfoUserControl.ZoomRectangleMovedByUserEvent -= _digitalZoomInfoUserControl_ZoomRectangleMovedByUserEvent;
                _digitalZoomInfoUserControl.MouseWheel -= _digitalZoomInfoUserControl_MouseWheel;
                _digitalZoomInfoUserControl.MouseDown -= _digitalZoomInfoUserControl_MouseDown;
            }
            if (_updateDigitalZoomInfoImageTimer != null)
            {
                _updateDigitalZoomInfoImageTimer.Tick -= _updateDigitalZoomInfoImageTimer_Tick;
                _updateDigitalZoomInfoImageTimer.Stop();
            }
            _reconnectTimer.Tick -= ReconnectTimer_Tick;
        }

        protected void RemoveBrowseEventListeners()
        {
            if (_playbackController != null)
            {
                _playbackController.PlaybackTimeChangedEvent -= PlaybackController_browseTimeChangedEvent;
                _playbackController.PlaybackSpeedChangedEvent -= PlaybackController_PlaybackSpeedChangedEvent;
                _playbackController.PlaybackModeChangedEvent -= PlaybackController_PlaybackModeChangedEvent;
                _playbackController.BrowseBeginEvent -= PlaybackController_BrowseBeginEvent;
                _playbackController.BrowseEndEvent -= PlaybackController_BrowseEndEvent;
                _playbackController.BrowseNextEvent -= PlaybackController_BrowseNextEvent;
                _playbackController.BrowsePreviousEvent -= PlaybackController_BrowsePreviousEvent;
                _playbackController.BrowseNextSequenceEvent -= PlaybackController_BrowseNextSequenceEvent;
                _playbackController.BrowsePreviousSequenceEvent -= PlaybackController_BrowsePreviousSequenceEvent;
            }
        }

        /// <summary>
        /// Sends the new acceleration only on change. The cached value is also used by
        /// BuildCompleteRenderingParameters for the next connect.
        /// </summary>
        private void SetHardwareAcceleration(int hardwareAcceleration)
        {
            if (_hardwareAcceleration != hardwareAcceleration)
            {
                _hardwareAcceleration = hardwareAcceleration;

                _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter>()
                {
                    new RenderingParameterHardwareAcceleration(_hardwareAcceleration)
                });
            }
        }

        /// <summary>
        /// Maps the SDK's FollowDigitalZoom flag to the player's placement (follow zoom or follow
        /// image) and copies the Z order.
        /// </summary>
        private static VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters ConvertRenderParameters(ShapesOverlayRenderParameters renderParameters) =>
            new VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters
            {
                Placement = renderParameters.FollowDigitalZoom ? OverlayPlacement.FollowDigitalZoom : OverlayPlacement.FollowImage,
                ZOrder = renderParameters.ZOrder,
            };

        private static FrameworkElementsOverlayRenderParameters ConvertRenderParameters(ActiveElementsOverlayRenderParameters renderParameters) =>
            new FrameworkElementsOverlayRenderParameters
            {
                Placement = ConvertPlacement(renderParameters.Placement),
                ZOrder = renderParameters.ZOrder,
                ShowAlways = renderParameters.ShowAlways,
            };
        
        /// <summary>
        /// Any value other than the two named mappings, including FollowWindow itself, becomes
        /// FollowWindow.
        /// </summary>
        private static OverlayPlacement ConvertPlacement(VideoOS.Platform.Client.OverlayPlacement placement)
        {
            switch (placement)
            {
                case VideoOS.Platform.Client.OverlayPlacement.FollowDigitalZoom:
                    return OverlayPlacement.FollowDigitalZoom;
                case VideoOS.Platform.Client.OverlayPlacement.FollowImageViewport:
                    return OverlayPlacement.FollowImage;
                case VideoOS.Platform.Client.OverlayPlacement.FollowWindow:
                default:
                    return OverlayPlacement.FollowWindow;
            }
        }

        /// <summary>
        /// Stores the frame rate index and motion flag in the view settings, then sends them at
        /// once through TellVideoAttributes.
        /// </summary>
        private void SetImageFPS(int frameRateEnum, bool updateOnMotionOnly)
        {
            _viewItem.FrameRate = frameRateEnum;
            _viewItem.UpdateOnMotionOnly = updateOnMotionOnly;

            TellVideoAttributes();
        }

        /// <summary>
        /// Moves the digital zoom to a point given in reference units. A negative zoom keeps the
        /// current rectangle size; otherwise the side is 1 - zoom/1000. Example: reference 1000,
        /// centre (900, 500), zoom 500 gives side 0.5, X from 0.65 to 1.15, shifted back to 0.5..1,
        /// and Y 0.25..0.75.
        /// </summary>
        private void PtzCenterInternal(short nRefWidth, short nRefHeight, short nCenterX, short nCenterY, short nZoom)
        {
            if (_digitalZoomEnabledStatus == false)
                return;

            // A zero or negative zoom with no rectangle set has nothing to move or resize, so the
            // view stays unzoomed.
            if ((nZoom <= 0) && (_smartClientVideoPlayer.DigitalZoomActualRectangle == Rect.Empty))
                return;

            double newZoomRectangleWidth = nZoom < 0 ? _smartClientVideoPlayer.DigitalZoomActualRectangle.Width : 1 - (nZoom / 1000.0);
            double newZoomRectangleHeight = nZoom < 0 ? _smartClientVideoPlayer.DigitalZoomActualRectangle.Height : 1 - (nZoom / 1000.0);

            // A side of 1 on both axes (zoom 0) means the whole image, so the rectangle is cleared
            // instead of being set to full size.
            if ((Math.Abs(newZoomRectangleWidth - 1) < 0.0000000001) && (Math.Abs(newZoomRectangleHeight - 1) < 0.0000000001))
            {
                _smartClientVideoPlayer.DigitalZoomRectangle = Rect.Empty;
                return;
            }

            // Multiplying by 1.0 forces floating division. Without it, 900 / 1000 would give 0 in
            // integer arithmetic.
            double newZoomPositionStartX = (nCenterX * 1.0 / nRefWidth) - (newZoomRectangleWidth / 2.0);
            double newZoomPositionStartY = (nCenterY * 1.0 / nRefHeight) - (newZoomRectangleHeight / 2.0);
            double newZoomPositionEndX = newZoomPositionStartX + newZoomRectangleWidth;
            double newZoomPositionEndY = newZoomPositionStartY + newZoomRectangleHeight;

            // A rectangle that overflows one edge is slid back inside the unit square while
            // keeping its size.
            if (newZoomPositionStartX < 0)
            {
                newZoomPositionEndX += -newZoomPositionStartX;
                newZoomPositionStartX = 0;
            }
            if (newZoomPositionStartY < 0)
            {
                newZoomPositionEndY += -newZoomPositionStartY;
                newZoomPositionStartY = 0;
            }
            if (newZoomPositionEndX > 1)
            {
                newZoomPositionStartX -= newZoomPositionEndX - 1;
                newZoomPositionEndX = 1;
            }
            if (newZoomPositionEndY > 1)
            {
                newZoomPositionStartY -= newZoomPositionEndY - 1;
                newZoomPositionEndY = 1;
            }

            // The final clamp keeps every bound in 0..1 even if a slide pushed the opposite side
            // past its edge.
            newZoomPositionStartX = Math.Max(0, newZoomPositionStartX);
            newZoomPositionStartY = Math.Max(0, newZoomPositionStartY);
            newZoomPositionEndX = Math.Min(1, newZoomPositionEndX);
            newZoomPositionEndY = Math.Min(1, newZoomPositionEndY);

            _smartClientVideoPlayer.DigitalZoomRectangle = new Rect(newZoomPositionStartX, newZoomPositionStartY, newZoomPositionEndX - newZoomPositionStartX, newZoomPositionEndY - newZoomPositionStartY);
        }

        /// <summary>
        /// Applies the same setting to every value of OverlayTextId in turn. Values with no mapping
        /// are ignored by EnableOverlayedText.
        /// </summary>
        private void EnableAllOverlayedTexts(bool bEnable, bool bBlank)
        {
            var values = Enum.GetValues(typeof(OverlayTextId));
            foreach (var val in values)
            {
                var textId = (OverlayTextId)val;
                EnableOverlayedText(textId, bEnable, bBlank);
            }
        }

        /// <summary>
        /// Translates the SDK text id into the player's state text id. NoVideoErrorMessage maps to
        /// DatabaseEmpty, and ids with no case leave textId null so nothing changes. Disabled texts
        /// are hidden, enabled blank texts show on blank, and other enabled texts show on a faded
        /// image.
        /// </summary>
        private void EnableOverlayedText(OverlayTextId sID, bool bEnable, bool bBlank)
        {
            StateTextId? textId = null;
            switch (sID)
            {
                case OverlayTextId.CameraName:
                    textId = StateTextId.CameraName; 
                    break;
                case OverlayTextId.Timestamp:
                    textId = StateTextId.Timestamp;
                    break;
                case OverlayTextId.LiveIndicator:
                    textId = StateTextId.LiveIndicator; 
                    break;
                case OverlayTextId.NoVideoErrorMessage:
                    textId = StateTextId.DatabaseEmpty;
                    break;
                case OverlayTextId.Motion:
                    textId = StateTextId.Motion;
                    break;
                case OverlayTextId.PlaybackIndicator:
                    textId = StateTextId.PlaybackIndicator;
                    break;
                case OverlayTextId.ConnectionState:
                    textId = StateTextId.ConnectionState;
                    break;
                case OverlayTextId.PerspectiveIndicator:
                    textId = StateTextId.PerspectiveIndicator;
                    break;
            
                case OverlayTextId.ExclusiveWarning:
                    textId = StateTextId.ExclusiveWarning;
                    break;
                case OverlayTextId.ExclusiveWarning1:
                    textId = StateTextId.ExclusiveWarning1;
                    break;
                case OverlayTextId.ExclusiveWarning2:
                    textId = StateTextId.ExclusiveWarning2;
                    break;
                case OverlayTextId.EditingNotAllowed:
                    textId = StateTextId.EditingNotAllowed;
                    break;
            }
            
            if (textId != null)
            {
                StateTextAppearance appearance = StateTextAppearance.Hidden;
                if (bEnable)
                {
                    if (bBlank)
                    {
                        appearance = StateTextAppearance.ShowOnBlank;
                    }
                    else
                    {
                        if(textId == StateTextId.Popup || textId == StateTextId.PopupTitle || textId == StateTextId.PlaybackIndicator)
                        {
                            appearance = StateTextAppearance.ShowOnFadedImage;
                        }
                        else
                        {
                            appearance = StateTextAppearance.ShowOnFadedImage;
                        }
                    }
                }
                _smartClientVideoPlayer.SetStateTextAppearance((StateTextId)textId, appearance);
            }

        }

        /// <summary>
        /// Pushes the whole view state to the player: selection colours, aspect ratio, header,
        /// mouse PTZ, digital zoom, quality, stream attributes, buffering and rendering options.
        /// Without a camera it does nothing. Each step sends only changed values, so calling it
        /// often is cheap.
        /// </summary>
        private void ImageViewerUpdateState()
        {
            if (_cameraDevice == null)
                return;

            SetSelectedStatus(_selected);

            SetMaintainImageAspectRatioStatus(_viewItem.MainTainImageAspectRatio);
            SetTitleBarSettings();

            // This block runs only for mouse PTZ without the embedded handler. With the handler
            // on, the allowed status set by Connect or Initialize is left as it is.
            if (EnableMouseControlledPtz && !EnableMousePtzEmbeddedHandler)
            {
                //the alwaysEnableMousePTZ and enableMousePTZ are for the mosaic to function when we do not have a hook enabled
                bool alwaysEnableMousePTZ = _selected &&
                    (_viewItem.UseDigitalZoom || _cameraDevice.PanoramicLens.PanoramicLensEnabled) &&
                    _playMode != Mode.ClientSetup;
                //let PTZ work in live mode without the need to select the camera/view
                bool enableMousePTZ = _cameraDevice.CameraAccess.PtzSecurity.ManualControl && _playMode == Mode.ClientLive;

                // Example: a selected view using digital zoom in playback gets true from the first
                // condition; an unselected fixed camera in playback with manual PTZ rights gets
                // false from both.
                if (alwaysEnableMousePTZ || enableMousePTZ)
                {
                    SetAllowMouseControlledPtzStatus(true);
                }
                else
                {
                    SetAllowMouseControlledPtzStatus(false);
                }
            }

            // Digital zoom is active when the view uses it, except in setup mode. Switching it off
            // clears the zoom rectangle.
            if (_viewItem.UseDigitalZoom && _playMode != Mode.ClientSetup)
            {
                SetDigitalZoomEnabledStatus(true);
            }
            else
            {
                SetDigitalZoomEnabledStatus(false);
            }

            SetImageQualityInternal((short)_viewItem.ImageQuality);

            TellVideoAttributes();

            // The buffering XML is rebuilt on every call, but SetBufferingParameters ignores a
            // string equal to the last one, so an unchanged priority sends nothing.
            if (VideoQualityManager.GetLiveVideoBufferingEnabled(_viewItem))
            {
                bool multicastPriority = true;
                int priority = VideoQualityManager.GetLiveVideoBufferingPriority(_viewItem);

                string bufferingParametersXml = VideoQualityManager.BuildCustomCameraBufferingParametersXml(priority, multicastPriority, false);
                SetBufferingParameters(bufferingParametersXml);
            }
            else
            {
                string bufferingParametersXml = VideoQualityManager.BuildDefaultCameraBufferingParametersXml(false);

                SetBufferingParameters(bufferingParametersXml);
            }

            SetRenderingOptionsInternal();
        }

        /// <summary>
        /// Picks the header colours from the selection state: selected uses the dark pair,
        /// unselected the grey pair.
        /// </summary>
        private void SetSelectedStatus(bool bEnable)
        {
            if (bEnable)
            {
                _smartClientVideoPlayer.HeaderBackgroundColor = _titlebarBackSelectedColor;
                _smartClientVideoPlayer.HeaderForegroundColor = _titlebarFontSelectedColor;
            }
            else
            {
                _smartClientVideoPlayer.HeaderBackgroundColor = _titlebarBackUnselectedColor;
                _smartClientVideoPlayer.HeaderForegroundColor = _titlebarFontUnselectedColor;
            }
        }

        /// <summary>
        /// Pushes the aspect ratio flag only when it differs from the cached status.
        /// </summary>
        private void SetMaintainImageAspectRatioStatus(bool bEnable)
        {
            if (_maintainImageAspectRatioStatus != bEnable)
            {
                _maintainImageAspectRatioStatus = bEnable;
                _smartClientVideoPlayer.VideoKeepAspectRatio = bEnable;
            }
        }

        /// <summary>
        /// Suppression is the inverse of ShowTitlebar, so hiding the titlebar hides the header even
        /// if a Start method later passes other show flags.
        /// </summary>
        private void SetTitleBarSettings()
        {
            SetSuppressTitlebar(!_viewItem.ShowTitlebar);
            SetShowImageHeaderStatus(_viewItem.ShowTitlebar,
                _viewItem.ShowCameraName,
                _viewItem.ShowVisibleTimeStamp,
                _viewItem.ShowLiveIndicator);
        }

        private void SetSuppressTitlebar(bool bSuppress)
        {
            _suppressImageHeaderStatus = bSuppress;
            UpdateHeaderIsVisible();
        }

        /// <summary>
        /// Stores all four flags first, then recomputes visibility and options, so the player sees
        /// one consistent set of header flags.
        /// </summary>
        private void SetShowImageHeaderStatus(bool bEnable, bool bDisplayCameraName, bool bDisplayImageTimestamp, bool bDisplayLiveIndicator)
        {
            _showImageHeaderStatus = bEnable;
            _showImageHeaderCameraNameStatus = bDisplayCameraName;
            _showImageHeaderFrameTimestampStatus = bDisplayImageTimestamp;
            _showLiveIndicatorStatus = bDisplayLiveIndicator;

            UpdateHeaderIsVisible();
            UpdateHeaderOptions();
        }

        /// <summary>
        /// Visible only when shown and not suppressed; for example, ShowTitlebar false sets
        /// suppression, so the header stays hidden.
        /// </summary>
        private void UpdateHeaderIsVisible()
        {
            _smartClientVideoPlayer.HeaderIsVisible = _showImageHeaderStatus && !_suppressImageHeaderStatus;
        }

        /// <summary>
        /// Starts from the player's current flags and sets or clears each bit from the cached
        /// statuses. The live event and motion signals are always switched on.
        /// </summary>
        private void UpdateHeaderOptions()
        {
            HeaderOptions options = _smartClientVideoPlayer.HeaderOptions;
            options = (_showImageHeaderCameraNameStatus) ? options | HeaderOptions.ShowCameraName : options & ~HeaderOptions.ShowCameraName;
            options = (_showImageHeaderFrameTimestampStatus) ? options | HeaderOptions.ShowVisibleTimeStamp : options & ~HeaderOptions.ShowVisibleTimeStamp;
            options = options | HeaderOptions.ShowLiveEventOccurredSignal;
            options = options | HeaderOptions.ShowLiveMotionOccurredSignal;
            options = (_showImageHeaderNewImageSignalStatus) ? options | HeaderOptions.ShowNewImageSignal : options & ~HeaderOptions.ShowNewImageSignal;
            options = (_showLiveIndicatorStatus) ? options | HeaderOptions.ShowLiveIndicator : options & ~HeaderOptions.ShowLiveIndicator;

            _smartClientVideoPlayer.HeaderOptions = options;
        }        

        private void SetShowNewImageSignalStatus(bool bEnable)
        {
            _showImageHeaderNewImageSignalStatus = bEnable;
            UpdateHeaderOptions();
        }

        /// <summary>
        /// Every change to the allowed status goes through here so UpdatePtzMode recomputes the
        /// player's mode at once.
        /// </summary>
        private void SetAllowMouseControlledPtzStatus(bool bEnable)
        {
            _allowMouseControlledPtzStatus = bEnable;
            UpdatePtzMode();
        }

        /// <summary>
        /// Precedence is digital zoom, then panoramic lens, then manual PTZ in live mode. Manual
        /// PTZ picks rectangle when the camera supports it and Shift is not held, else scale zoom,
        /// else centre. Anything else, including a disallowed status, leaves PtzMode Off.
        /// </summary>
        private void UpdatePtzMode()
        {
            PtzMode ptzMode = PtzMode.Off;

            if (_allowMouseControlledPtzStatus)
            {
                if (_digitalZoomEnabledStatus)
                {
                    if (_shiftPressed == false)
                        ptzMode = PtzMode.DigitalZoomRectangle;
                    else
                        ptzMode = PtzMode.DigitalZoomRectangle;
                }
                else if (_panoramicLens)
                {
                    if (_shiftPressed == false)
                        ptzMode = PtzMode.PanoramicCenter;
                    else
                        ptzMode = PtzMode.PanoramicRectangle;
                }
                else if (EnableMouseControlledPtz && _playMode == Mode.ClientLive)
                {
                    if (IsPtzRectangleSupported() && _shiftPressed == false)
                        ptzMode = PtzMode.ManualRectangle;
                    else if (IsPtzScaleZoomSupported())
                        ptzMode = PtzMode.ManualScaleZoom;
                    else if (IsPtzCenterSupported())
                        ptzMode = PtzMode.ManualCenter;
                }
            }

            _smartClientVideoPlayer.PtzMode = ptzMode;
        }

        /// <summary>
        /// True only when /camera/ptz/ptzcenter holds exactly "yes". With no parsed camera XML the
        /// answer is false. The two checks below read ptzscalezoom and ptzrectangle the same way.
        /// </summary>
        private bool IsPtzCenterSupported()
        {
            if (_cameraConfigurationXmlDocument != null)
            {
                XmlNode ptzCenterNode = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzcenter");
                if (ptzCenterNode != null)
                    if (ptzCenterNode.InnerText == "yes")
                        return true;
            }
            return false;
        }

        private bool IsPtzScaleZoomSupported()
        {
            if (_cameraConfigurationXmlDocument != null)
            {
                XmlNode ptzCenterNode = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzscalezoom");
                if (ptzCenterNode != null)
                    if (ptzCenterNode.InnerText == "yes")
                        return true;
            }
            return false;
        }

        private bool IsPtzRectangleSupported()
        {
            if (_cameraConfigurationXmlDocument != null)
            {
                XmlNode ptzCenterNode = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzrectangle");
                if (ptzCenterNode != null)
                    if (ptzCenterNode.InnerText == "yes")
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Panoramic lenses and digital zoom set the local rectangle. In live mode without digital
        /// zoom, the normalized rectangle is scaled to a 32767 reference and sent to the camera;
        /// for example a left edge of 0.25 becomes 8191 after truncation.
        /// </summary>
        private void _smartClientVideoPlayer_PtzRectangleOperationPerformed(object sender, PtzRectangleEventArgs e)
        {
            if (DoMouseControlledPTZ == false)
                return;

            if (_cameraDevice.PanoramicLens.PanoramicLensEnabled)
                PtzRectangle(e.Rectangle);
            else if (_viewItem.UseDigitalZoom == false)
            {
                if (_playMode == Mode.ClientLive)
                {
                    PTZRectangleCommandData ptzRectangleData = new PTZRectangleCommandData();
                    ptzRectangleData.RefWidth = ptzRectangleData.RefHeight = 32767;
                    ptzRectangleData.Left = (short)(32767.0 * e.Rectangle.Left);
                    ptzRectangleData.Top = (short)(32767.0 * e.Rectangle.Top);
                    ptzRectangleData.Right = (short)(32767.0 * e.Rectangle.Right);
                    ptzRectangleData.Bottom = (short)(32767.0 * e.Rectangle.Bottom);
                    EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.PTZRectangleCommand, ptzRectangleData), _fqid);
                }
            }
            else
                PtzRectangle(e.Rectangle);
        }

        /// <summary>
        /// Wheel PTZ uses the same DoMouseControlledPTZ gate. HandleMouseWheel then chooses digital
        /// zoom or a camera zoom command.
        /// </summary>
        private void _smartClientVideoPlayer_PtzScrollWheelPerformed(object sender, PtzScrollWheelEventArgs e)
        {
            if (DoMouseControlledPTZ == false)
                return;

            HandleMouseWheel(e.Delta);
        }

        /// <summary>
        /// The clicked point is scaled to the 32767 reference (0.5 becomes 16383). Zoom -1 keeps
        /// the current digital zoom size, or passes -1 unchanged in a camera message.
        /// </summary>
        private void _smartClientVideoPlayer_PtzCenterPerformed(object sender, PtzCenterEventArgs e)
        {
            if (DoMouseControlledPTZ == false)
                return;

            PtzCenter(32767,
                32767,
                (short)(32767 * e.Point.X),
                (short)(32767 * e.Point.Y),
                -1);
        }

        /// <summary>
        /// The scale is sent in thousandths, so 0.5 becomes 500. PtzCenter turns that back into 0.5
        /// for a camera message, and PtzCenterInternal makes the digital zoom side 1 - 0.5 = 0.5.
        /// </summary>
        private void _smartClientVideoPlayer_PtzScaleZoomPerformed(object sender, PtzScaleZoomEventArgs e)
        {
            if (DoMouseControlledPTZ == false)
                return;

            PtzCenter(32767,
                32767,
                (short)(32767 * e.Point.X),
                (short)(32767 * e.Point.Y),
                (short)(e.Zoom * 1000));
        }

        private void _smartClientVideoPlayer_PtzVirtualJoystickPerformed(object sender, PtzVirtualJoystickEventArgs e)
        {
        }

        private void _smartClientVideoPlayer_HeaderClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Raw live status data is forwarded only when the player supplied any.
        /// </summary>
        private void _smartClientVideoPlayer_VideoLiveStatusDataChanged(object sender, VideoLiveStatusDataEventArgs e)
        {
            if(e.LiveStatusData != null)
                LiveStreamInformationReceived(this, new LiveStreamInformationReceivedEventArgs(e.LiveStatusData.RawData));
        }

        /// <summary>
        /// Handles every image the player reports. Stale images are dropped, sizes are tracked, and
        /// in selected playback the controller follows the shown image time. Recorded images report
        /// their neighbours and raise RecordedImageReceived. ImageDisplayed is raised for real and
        /// empty images alike.
        /// </summary>
        private void _smartClientVideoPlayer_VideoImageChanged(object sender, VideoImageEventArgs e)
        {
            // Example: after ImageViewerLiveStop raises the tag to 1, frames still tagged 0 are
            // ignored until a new connection resets the tag.
            if (e.ImageInfo.ImageSynchronizationTag < _currentImageSynchronizationTag)
            {
                System.Diagnostics.Trace.WriteLine("Ignoring video image changed event from video player. ImageSynchronizationTag is lower than the expected value.");
                return;
            }

            bool changed = false;
            if (e.ImageInfo != ImageInfo.Empty &&
                e.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed && e.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData)
            {
                if ((_paintWidth != e.ImageInfo.ImageViewport.Width) ||
                    (_paintHeight != e.ImageInfo.ImageViewport.Height) ||
                    (_imageWidth != e.ImageInfo.OriginalImageSize.Width) ||
                    (_imageHeight != e.ImageInfo.OriginalImageSize.Height))
                {
                    _paintWidth = e.ImageInfo.ImageViewport.Width;
                    _paintHeight = e.ImageInfo.ImageViewport.Height;
                    _imageWidth = e.ImageInfo.OriginalImageSize.Width;
                    _imageHeight = e.ImageInfo.OriginalImageSize.Height;

                    changed = true;
                }
                
                // Only the selected view in playback records the time of its last image. A stopped
                // controller is moved to that image's time when they differ.
                if (_selected && _playMode == Mode.ClientPlayback)
                {
                    _onImageReceivedTime = e.ImageInfo.ImageTime;
                    _onImageReceivedActive = true;

                    if (e.ImageInfo.ImageTime != _playbackController.PlaybackTime && _playbackController.PlaybackMode == PlaybackController.PlaybackModeType.Stop)
                    {
                        _playbackController.SetBrowseTime(e.ImageInfo.ImageTime, false);
                    }
                }

                if (!e.ImageInfo.IsLive)
                {
                    // A recorded image with no camera returns here, skipping ImageDisplayed and
                    // any size-change event.
                    if (_cameraDevice == null)
                        return;

                    // Gives the controller the previous, current and next image times for this
                    // camera.
                    _playbackController.SetBrowseImageTime(_cameraDevice.Guid, e.ImageInfo.PreviousImageTime, e.ImageInfo.ImageTime, e.ImageInfo.NextImageTime);

                    if (_viewItem.UseDigitalZoom)
                    {
                        if (_digitalZoomInfoUserControl != null)
                        {
                            // When the zoom panel has no thumbnail yet, the first recorded image
                            // fills it at once instead of waiting for the next timer tick.
                            if (!_digitalZoomInfoUserControl.IsBackgroundImageSet)
                            {
                                UpdateDigitalZoomInfoImage();
                            }
                        }
                    }

                    RecordedImageReceived(this, new RecordedImageReceivedEventArgs()
                                    {
                                        DateTime = e.ImageInfo.ImageTime
                                    });
                }

                ImageDisplayed(this, ConvertEventArgs(e));
            }
            else
            {
                // A missing or undecodable image resets all four sizes to 0, and that counts as a
                // change only if any size was non-zero.
                if (_paintWidth != 0 ||
                    _paintHeight != 0 ||
                    _imageWidth != 0 ||
                    _imageHeight != 0)
                {
                    _paintWidth = 0;
                    _paintHeight = 0;
                    _imageWidth = 0;
                    _imageHeight = 0;

                    changed = true;
                }

                ImageDisplayed(this, ConvertEventArgs(new VideoImageEventArgs() { ImageInfo = ImageInfo.Empty }));
            }

            // Places the painted image in the control. Example: control 640x480 with a visible
            // header (height 480, so 23) and paint 640x360 fills the width, so yOffset = 23 + (480
            // - 360) / 2 = 83 and the location is (0, 83).
            if (changed)
            {
                base.ImageSize = new Size(_imageWidth, _imageHeight);
                base.PaintSize = new Size(_paintWidth, _paintHeight);

                double xOffset = 0, yOffset = 0;
                if (EnableVisibleHeader)
                    yOffset = CalcHeaderHeight();

                if (base.PaintSize.Width == base.Width)
                {
                    double newYOffset = (base.Height - base.PaintSize.Height) / 2;
                    if (newYOffset > 0)
                        yOffset += newYOffset;
                }
                else
                {
                    // When the width does not fill the control, a horizontal margin is added only
                    // if the painted height plus the header reaches the control height.
                    if (base.PaintSize.Height + yOffset >= base.Height)
                    {
                        double newXOffset = (base.Width - base.PaintSize.Width) / 2;
                        if (newXOffset > 0)
                            xOffset = newXOffset;
                    }
                }

                base.PaintLocation = new Point(xOffset, yOffset);

                ImageOrPaintInfoChanged(this, new ImageOrPaintInfoChangedEventArgs(base.ImageSize, base.PaintSize, base.PaintLocation));
            }
        }

        /// <summary>
        /// Header height in pixels from the control height: below 20 it is 0, below 350 it is 13,
        /// otherwise 23; for example a 300-high control gives 13.
        /// </summary>
        private int CalcHeaderHeight()
        {
            if (base.Height < 20)
                return 0; // to small
            else if (base.Height < 350)
                return 13;
            return 23; 
        }

        /// <summary>
        /// Copies image times, flips and sizes into the public event args. For the empty image path
        /// these are the values of ImageInfo.Empty.
        /// </summary>
        private static ImageDisplayedEventArgs ConvertEventArgs(VideoImageEventArgs e) =>
            new ImageDisplayedEventArgs()
            {
                ImageTime = e.ImageInfo.ImageTime,
                PreviousImageTime = e.ImageInfo.PreviousImageTime,
                NextImageTime = e.ImageInfo.NextImageTime,
                IsFlippedHorizontally = e.ImageInfo.IsFlippedHorizontally,
                IsFlippedVertically = e.ImageInfo.IsFlippedVertically,
                OriginalImageSize = e.ImageInfo.OriginalImageSize,
                WindowSize = e.ImageInfo.WindowSize,
            };

        /// <summary>
        /// Acts only on mode messages whose sender matches this control's playback controller.
        /// Leaving live stops the live stream (or multicast) first, then the new mode is handled.
        /// The receiver always returns null.
        /// </summary>
        private object ModeChangingEvent(Message message, FQID dest, FQID sender)
        {
            if (DestForMe(sender))
            {
                if (_playMode != (Mode)message.Data)
                {
                    _playMode = (Mode)message.Data;
                    if (_playMode != Mode.ClientLive)
                    {
                        ImageViewerLiveStop();
                    }
                    HandleApplicationMode(_playMode);
                }
            }
            return null;
        }

        /// <summary>
        /// A null sender matches only when this control has no controller or its controller has no
        /// FQID. Otherwise sender and controller must share an ObjectId.
        /// </summary>
        private bool DestForMe(FQID fqid)
        {
            if (fqid == null)
            {
                if (_playbackController == null || _playbackController.FQID == null)
                    return true;
            }

            if (fqid != null && _playbackController != null && _playbackController.FQID != null)
            {
                if (fqid.ObjectId == _playbackController.FQID.ObjectId)
                    return true; // second if is needed due to null already been tested for
            }

            return false;
        }

        /// <summary>
        /// Reacts when the changed recorder belongs to the same parent as this camera. The
        /// reconnect work runs on the UI thread through a synchronous Dispatcher.Invoke.
        /// </summary>
        private object ServerCommandController_FailoverEvent(Message message, FQID dest, FQID sender)
        {
            if (_cameraDevice != null)
            {
                if (message.RelatedFQID.ParentId == CameraFQID.ParentId)
                {
                    if (!CheckAccess())
                        Dispatcher.Invoke(ImageViewerFailoverAction);
                    else
                        ImageViewerFailoverAction();
                }
            }
            return null;
        }

        /// <summary>
        /// Disconnects and then arms the 2-second reconnect timer directly, without looking at
        /// _disconnectedFromOutside.
        /// </summary>
        private void ImageViewerFailoverAction()
        {
            DisconnectInternal();
            _reconnectTimer.Interval = TimeSpan.FromSeconds(2);
            _reconnectTimer.IsEnabled = true;
        }

        /// <summary>
        /// Looks for this camera, matched by device Guid and the same user context, in the changed
        /// FQID list. Data that is not a List&lt;FQID&gt; is ignored. A match triggers the same
        /// disconnect and reconnect as failover.
        /// </summary>
        private object ServerCommandController_SystemConfigChangeEvent(Message message, FQID dest, FQID sender)
        {
            if (_cameraDevice != null && _fqid != null)
            {

                List<FQID> fqids = message.Data as List<FQID>;
                if (fqids != null)
                {
                    bool found = false;
                    foreach (FQID fqid in fqids)
                    {
                        if (fqid.Kind == Kind.Camera)
                        {
                            if (fqid.ObjectId == _cameraDevice.Guid &&
                                fqid.ServerId.UserContext == _fqid.ServerId.UserContext)
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (found)
                    {
                        if (!CheckAccess())
                            Dispatcher.Invoke(ImageViewerFailoverAction);
                        else
                            ImageViewerFailoverAction();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Marshals itself to the UI thread first. A time different from the last shown image
        /// clears _onImageReceivedActive. In playback, a stopped controller makes the player seek
        /// to the time, while a playing one updates speed and position instead.
        /// </summary>
        private void PlaybackController_browseTimeChangedEvent(object sender, PlaybackController.TimeEventArgs e)
        {
            if (!CheckAccess())
            {
                Dispatcher.Invoke(() => PlaybackController_browseTimeChangedEvent(sender, e));
                return;
            }

            if (_onImageReceivedActive)
            {
                if (_onImageReceivedTime != e.Time)
                {
                    _onImageReceivedActive = false;
                }
            }
            if (_playMode == Mode.ClientPlayback)
            {
                if (_playbackController.PlaybackMode == PlaybackController.PlaybackModeType.Stop)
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
        /// The Begin, End, Next, Previous and sequence handlers act only for the selected view in
        /// playback mode, so unselected views ignore navigation.
        /// </summary>
        private void PlaybackController_BrowseBeginEvent(object sender, EventArgs e)
        {
            if (_selected && _playMode == Mode.ClientPlayback)
            {
                ImageViewerBegin();
            }
        }

        private void PlaybackController_BrowseEndEvent(object sender, EventArgs e)
        {
            if (_selected && _playMode == Mode.ClientPlayback)
            {
                ImageViewerEnd();
            }

        }

        private void PlaybackController_BrowseNextEvent(object sender, EventArgs e)
        {
            if (_selected && _playMode == Mode.ClientPlayback)
            {
                ImageViewerNext();
            }

        }

        private void PlaybackController_BrowsePreviousEvent(object sender, EventArgs e)
        {
            if (_selected && _playMode == Mode.ClientPlayback)
            {
                ImageViewerPrevious();
            }

        }

        private void PlaybackController_BrowseNextSequenceEvent(object sender, EventArgs e)
        {
            if (_selected && _playMode == Mode.ClientPlayback)
            {
                ImageViewerNextSequence();
            }
        }

        private void PlaybackController_BrowsePreviousSequenceEvent(object sender, EventArgs e)
        {
            if (_selected && _playMode == Mode.ClientPlayback)
            {
                ImageViewerPreviousSequence();
            }
        }

        /// <summary>
        /// Speed and mode changes both recompute the play values. UpdateImageViewerPlaybackValues
        /// ignores them outside playback mode.
        /// </summary>
        private void PlaybackController_PlaybackSpeedChangedEvent(object sender, PlaybackController.PlaybackSpeedEventArgs e)
        {
            UpdateImageViewerPlaybackValues();
        }

        private void PlaybackController_PlaybackModeChangedEvent(object sender, PlaybackController.PlaybackModeEventArgs e)
        {
            UpdateImageViewerPlaybackValues();
        }

        /// <summary>
        /// Only the Connected state counts as connected. Every other player state sets Connected to
        /// false and may arm the reconnect timer.
        /// </summary>
        private void _smartClientVideoPlayer_ConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            Connected = e.ConnectionState.State == VideoOS.UI.Common.WPF.VideoPlayer.ConnectionStateState.Connected;
        }

        private void OptionManager_OptionChanged(object sender, EventArgs e)
        {
            UpdateVideoDiagnosticInfoLevel();
        }

        /// <summary>
        /// New tokens are forwarded on the UI thread once a camera and login settings exist.
        /// SetUpdatedToken drops null or empty tokens.
        /// </summary>
        private void ls_TokenChangedEvent(object sender, EventArgs e)
        {
            if (_cameraDevice != null && _loginSettings != null)
            {
                if (!CheckAccess())
                {
                    Dispatcher.Invoke(() => SetUpdatedToken(_loginSettings.Token));
                }
                else
                    SetUpdatedToken(_loginSettings.Token);
            }
        }

        /// <summary>
        /// Passes the user context's current lifted state to the player on the UI thread.
        /// </summary>
        private void PrivacyMaskChangedHandler(object sender, EventArgs e)
        {
            if (_cameraDevice != null)
            {
                if (!CheckAccess())
                {
                    Dispatcher.Invoke(() => SetPrivacyMaskLifted(_fqid.ServerId.UserContext.PrivacyMaskLifted));
                }
                else
                    SetPrivacyMaskLifted(_fqid.ServerId.UserContext.PrivacyMaskLifted);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Events for other devices, or while multicast is disabled, are
        /// ignored. A non-empty address stores the new endpoint and connects. An empty address
        /// falls back to unicast by disconnecting, disabling multicast and running Connect again.
        /// </summary>
        private void ServerCommandController_MulticastConfigEvent(object sender, MulticastConfigEventArgs e)
        {
            if (!CheckAccess())
            {
                Dispatcher.Invoke(() => ServerCommandController_MulticastConfigEvent(sender, e));
                return;
            }

            if (_cameraDevice == null)
                return;

            if (e.DeviceId != _cameraDevice.Guid || _multicastMode == SDKImageViewerControl.MulticastMode.Disabled)
                return;

            if (e.IPAddress != string.Empty)
            {
                _multicastIPAddress = e.IPAddress;
                _multicastPort = e.Port;
                _multicastSSRC = e.SSRC;
                _multicastPrivacyMask = e.PrivacyMask;

                ConnectToServer();
            }
            else
            {
                DisconnectInternal();
                _multicastEnabled = false;
                _multicastMode = SDKImageViewerControl.MulticastMode.Disabled;
                Connect();
            }
        }

        /// <summary>
        /// After the first 2-second tick the timer fires every 10 seconds. Combined with
        /// ConnectToServer's 20-second throttle, attempts at 2 s and 22 s go through while the one
        /// at 12 s is skipped.
        /// </summary>
        private void ReconnectTimer_Tick(object obj, EventArgs e)
        {
            _reconnectTimer.Interval = TimeSpan.FromSeconds(10);
            ConnectToServer();
        }

        /// <summary>
        /// The token is sent through the connection configuration only when it is non-empty.
        /// </summary>
        private void SetUpdatedToken(string newToken)
        {
            if (!string.IsNullOrEmpty(newToken))
            {
                _smartClientVideoPlayer.UpdateConnectionConfiguration(new List<KeyValuePair<string, string>>()
                {
                        new KeyValuePair<string, string>(TOKEN_UPDATE_KEY, newToken),
                });
            }
        }

        private void SetPrivacyMaskLifted(bool lift)
        {
            _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter>()
                {
                    new RenderingParameterRemovableMasksLifted(lift)
                });
        }

        /// <summary>
        /// Recomputes the PTZ mode, since digital zoom has top precedence. Turning the status off
        /// also clears the rectangle so the full image is shown.
        /// </summary>
        private void SetDigitalZoomEnabledStatus(bool bEnable)
        {
            _digitalZoomEnabledStatus = bEnable;
            UpdatePtzMode();
            if (_digitalZoomEnabledStatus == false)
            {
                _smartClientVideoPlayer.DigitalZoomRectangle = Rect.Empty;
            }
        }

        /// <summary>
        /// Only a changed quality is sent, written with the invariant culture (for example "75") so
        /// the text does not depend on the local number format.
        /// </summary>
        private void SetImageQualityInternal(short nImageQuality)
        {
            if (_imageQuality != nImageQuality)
            {
                _imageQuality = nImageQuality;
                _smartClientVideoPlayer.UpdateConnectionConfiguration(new List<KeyValuePair<string, string>>()
                {
                        new KeyValuePair<string, string>(COMPRESSION_RATE_UPDATE_KEY, _imageQuality.ToString(CultureInfo.InvariantCulture)),
                });
            }
        }

        /// <summary>
        /// Builds a string such as framerate="medium" motiononly="no". FrameRate must be 0, 1 or 2,
        /// because any other index throws IndexOutOfRangeException on the array.
        /// </summary>
        private void TellVideoAttributes()
        {
            string strFrameRate = "";
            string strMotiononly = "";
            string[] rateAttributeArray = {"full",
                                  "medium",
                                  "low",};
            strFrameRate = rateAttributeArray[_viewItem.FrameRate];

            if (_suppressUpdateOnMotionOnly)
                strMotiononly = "no";
            else
                strMotiononly = _viewItem.UpdateOnMotionOnly == true ? "yes" : "no";

            string videoAttributesString = "framerate=\"" + strFrameRate + "\" " + "motiononly=\"" + strMotiononly + "\"";
            SetVideoStreamAttributes(videoAttributesString);
        }

        /// <summary>
        /// Parses the space-separated key="value" pairs. While disconnected the whole list is
        /// replaced for the next connect. While connected only keys already known whose value
        /// changed are sent, for example framerate changing from full to low. Values containing
        /// spaces or '=' would split wrongly.
        /// </summary>
        private void SetVideoStreamAttributes(string bstrAttributesString)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            string[] attributes = bstrAttributesString.Split(' ');
            foreach (string attribute in attributes)
            {
                string[] pair = attribute.Split('=');
                string key = pair[0].Replace("\"", "");
                string value = pair[1].Replace("\"", "");
                list.Add(new KeyValuePair<string, string>(key, value));
            }
            
            if (Connected == false)
            {
                _videoStreamAttributes = list;
            }
            else
            {
                // Update the connection, but only if value has changed

                List<KeyValuePair<string, string>> changedAttributes = new List<KeyValuePair<string, string>>();

                foreach (KeyValuePair<string, string> videoStreamAttribute in list)
                {
                    // A key not yet in the stored list is not added while connected, so new
                    // attribute names take effect only through a later reconnect.
                    if (_videoStreamAttributes.Any(x => x.Key == videoStreamAttribute.Key))
                    {
                        var oldAttribute = _videoStreamAttributes.Single(x => x.Key == videoStreamAttribute.Key);
                        if (oldAttribute.Value != videoStreamAttribute.Value)
                        {
                            _videoStreamAttributes.Remove(oldAttribute);
                            _videoStreamAttributes.Add(videoStreamAttribute);
                            changedAttributes.Add(new KeyValuePair<string, string>(BuildVideoStreamAttributeUpdateKey(videoStreamAttribute.Key), videoStreamAttribute.Value));
                        }
                    }
                }

                if (changedAttributes.Any())
                {
                    _smartClientVideoPlayer.UpdateConnectionConfiguration(changedAttributes);
                }
            }
        }

        /// <summary>
        /// Example: key framerate yields framerate_ followed by VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY.
        /// </summary>
        private static string BuildVideoStreamAttributeUpdateKey(string videoStreamAttributeKey)
        {
            return videoStreamAttributeKey + "_" + VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY;
        }

        /// <summary>
        /// A changed buffering XML is turned into a buffer time and a decoding thread count, and
        /// both are sent in one update.
        /// </summary>
        private void SetBufferingParameters(string bstrBufferingParameters)
        {
            if (_bstrBufferingParameters != bstrBufferingParameters)
            {
                _bstrBufferingParameters = bstrBufferingParameters;

                List<IRenderingParameter> parameters = new List<IRenderingParameter>();
                parameters.Add(new RenderingParameterBufferTime(ImageViewerDirectX.BufferingParametersToBufferTime(_bstrBufferingParameters)));
                parameters.Add(new RenderingParameterNumberOfDecodingThreads(ImageViewerDirectX.BufferingParametersToNumberOfDecodingThreads(_bstrBufferingParameters)));

                _smartClientVideoPlayer.UpdateRenderingParameters(parameters);
            }
        }

        /// <summary>
        /// Wraps the view's deinterlacing method in a small RenderingOptions XML.
        /// SetRenderingOptions sends it only when the text changed.
        /// </summary>
        private void SetRenderingOptionsInternal()
        {
            string method = "DEFAULT";
            method = _viewItem.Deinterlacing;
            StringBuilder renderingOptions = new StringBuilder();
            renderingOptions.Append("<RenderingOptions><Deinterlacing><Method>");
            renderingOptions.Append(method);
            renderingOptions.Append("</Method></Deinterlacing></RenderingOptions>");

            SetRenderingOptions(renderingOptions.ToString());
        }

        /// <summary>
        /// Levels 0 to 3 map to None through Level3. Any other value leaves the player's current
        /// level unchanged.
        /// </summary>
        private void UpdateVideoDiagnosticInfoLevel()
        {
            int playerDiagnosticLevel = MediaCommonUtility.GetPlayerDiagnosticLevel();
            switch (playerDiagnosticLevel)
            {
                case 0:
                    _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.None;
                    break;
                case 1:
                    _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.Level1;
                    break;
                case 2:
                    _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.Level2;
                    break;
                case 3:
                    _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.Level3;
                    break;
            }
        }

        /// <summary>
        /// Builds placement, scale and position for an image overlay, then adds, updates or removes
        /// the player overlay keyed by overlayId. With scaling on, the factor is capped at 1 and
        /// non-positive values mean 1, so 0.4 stays 0.4, 2 becomes 1 and -1 becomes 1.
        /// </summary>
        private void SetOverlay(Bitmap bitmap, short overlayId, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, double absolutePosX, double absolutePosY, bool disposeBitmap)
        {
            ImageOverlayRenderParameters parameters = new ImageOverlayRenderParameters();
            parameters.Placement = scaleWithDigitalZoom ? OverlayPlacement.FollowDigitalZoom : OverlayPlacement.FollowImage;
            if (scaleOverlay)
            {
                parameters.ScaleMode = keepAspectRatio ? ImageOverlayScaleMode.RenderedImageUniform : ImageOverlayScaleMode.RenderedImage;
                parameters.ScaleX = scaleFactor <= 0 ? 1 : Math.Min(scaleFactor, 1);
                parameters.ScaleY = parameters.ScaleX;
            }
            else
            {
                parameters.ScaleMode = scaleWithDigitalZoom ? ImageOverlayScaleMode.OverlayImage : ImageOverlayScaleMode.OverlayImage;
                parameters.ScaleX = 1;
                parameters.ScaleY = 1;
            }
            // Default position is the centre with a centred origin. Left/Right and Top/Bottom move
            // both the position and the origin to that edge.
            parameters.PositionRelative = new Point(0.5, 0.5);
            parameters.PositionOriginRelative = new Point(0.5, 0.5);
            bool alignedX = false;
            if (horizontalAlignment == HorizontalAlignment.Left)
            {
                parameters.PositionRelative = new Point(0, parameters.PositionRelative.Y);
                parameters.PositionOriginRelative = new Point(0, parameters.PositionOriginRelative.Y);
                alignedX = true;
            }

            else if (horizontalAlignment == HorizontalAlignment.Right)
            {
                parameters.PositionRelative = new Point(1, parameters.PositionRelative.Y);
                parameters.PositionOriginRelative = new Point(1, parameters.PositionOriginRelative.Y);
                alignedX = true;
            }

            bool alignedY = false;
            if (verticalAlignment == VerticalAlignment.Top)
            {
                parameters.PositionRelative = new Point(parameters.PositionRelative.X, 0);
                parameters.PositionOriginRelative = new Point(parameters.PositionOriginRelative.X, 0);
                alignedY = true;
            }

            else if (verticalAlignment == VerticalAlignment.Bottom)
            {
                parameters.PositionRelative = new Point(parameters.PositionRelative.X, 1);
                parameters.PositionOriginRelative = new Point(parameters.PositionOriginRelative.X, 1);
                alignedY = true;
            }


            // Axes with no edge alignment use the absolute coordinates when either is non-zero,
            // with the origin at that axis's start. Example: centred on both axes with (0.2, 0.3)
            // gives position (0.2, 0.3) and origin (0, 0).
            if (!alignedX)
            {
                if ((absolutePosX != 0) || (absolutePosY != 0))
                {
                    parameters.PositionRelative = new Point(absolutePosX, parameters.PositionRelative.Y);
                    parameters.PositionOriginRelative = new Point(0, parameters.PositionOriginRelative.Y);
                }
            }

            if (!alignedY)
            {
                if ((absolutePosX != 0) || (absolutePosY != 0))
                {
                    parameters.PositionRelative = new Point(parameters.PositionRelative.X, absolutePosY);
                    parameters.PositionOriginRelative = new Point(parameters.PositionOriginRelative.X, 0);
                }
            }


            // The overlay id doubles as Z order, so higher ids are drawn above lower ones.
            parameters.ZOrder = (int)overlayId;
            parameters.Opacity = 1.0;

            // When the caller keeps ownership, a copy is made so the player works on its own
            // bitmap. A null bitmap removes a known overlay and ignores an unknown id.
            if (bitmap != null)
            {
                if (!disposeBitmap)
                {
                    bitmap = new Bitmap(bitmap);
                }
                Guid id;
                if (_overlayIdsDictionary.TryGetValue(overlayId, out id))
                {
                    _smartClientVideoPlayer.ImageOverlayUpdate(id, bitmap, parameters);
                }
                else
                {
                    Guid newId = _smartClientVideoPlayer.ImageOverlayAdd(bitmap, parameters);
                    _overlayIdsDictionary.Add(overlayId, newId);
                }
            }
            else
            {
                Guid removeId;
                if (_overlayIdsDictionary.TryGetValue(overlayId, out removeId))
                {
                    _smartClientVideoPlayer.ImageOverlayRemove(removeId);
                    _overlayIdsDictionary.Remove(overlayId);
                }
            }
        }

        /// <summary>
        /// Without a camera the viewer is hidden. Live first stops any running multicast and picks
        /// unicast or multicast from _multicastEnabled. Playback and setup hide the viewer when
        /// their mode is disabled, connect when needed or start at once. Display actually starts
        /// from the Connected setter once the player connects.
        /// </summary>
        private void HandleApplicationMode(Mode applicationMode)
        {
            if (_cameraDevice == null)
            {
                ShowImageViewer = false;
                return;
            }

            switch (applicationMode)
            {
                case Mode.ClientLive:
                    MulticastStop();
                    if (_multicastEnabled)
                        _multicastMode = SDKImageViewerControl.MulticastMode.Stopped;
                    else
                        _multicastMode = SDKImageViewerControl.MulticastMode.Disabled;

                    if (_multicastMode == SDKImageViewerControl.MulticastMode.Disabled)
                    {
                        if (!Connected)
                            ConnectToServer();
                        else
                            StartLive();
                    }
                    else
                    {
                        // Multicast first drops any unicast connection, registers the device with
                        // the recorder's multicast manager and marks multicast started. It
                        // connects only when an address came back; otherwise it waits for
                        // MulticastConfigEvent.
                        DisconnectInternal();
                        MulticastManager mm = MulticastController.GetOrCreateMulticastManager(_cameraDevice.Recorder.ServerId);
                        // The handler is attached before RegisterDevice so no configuration event
                        // is missed. MulticastStop detaches it.
                        mm.MulticastConfigEvent += ServerCommandController_MulticastConfigEvent;

                        _maxMulticastFrameRateError = MulticastController.MaxMulticastErrorRate;

                        mm.RegisterDevice(_cameraDevice.Recorder, _cameraDevice.Guid, out _multicastIPAddress, out _multicastPort, out _multicastSSRC, out _multicastPrivacyMask, out _multicastPrivacyMaskVersion);
                        mm.ProcessNewMulticastDevices(_cameraDevice.Recorder);
                        _multicastMode = SDKImageViewerControl.MulticastMode.Started;

                        if (_multicastIPAddress != string.Empty)
                            ConnectToServer();
                    }
                    break;
                case Mode.ClientPlayback:
                    if (!EnableBrowseMode)
                        ShowImageViewer = false;
                    else if (!Connected)
                        ConnectToServer();
                    else
                        StartBrowse();
                    break;
                case Mode.ClientSetup:
                    if (!EnableSetupMode)
                        ShowImageViewer = false;
                    else if (!Connected)
                        ConnectToServer();
                    else
                        StartSetup();
                    break;
            }
            UpdateStates();
        }

        /// <summary>
        /// Acts only while multicast is started. It unregisters the device, clears address and
        /// port, disconnects the player, drops the parsed camera XML and marks the control
        /// disconnected, which may arm the reconnect timer.
        /// </summary>
        protected virtual void MulticastStop()
        {
            if (_multicastMode == SDKImageViewerControl.MulticastMode.Started)
            {
                MulticastManager mm = MulticastController.GetOrCreateMulticastManager(_cameraDevice.Recorder.ServerId);
                mm.UnregisterDevice(_cameraDevice.Recorder, _cameraDevice.Guid);
                mm.ProcessDeletedMulticastDevices(_cameraDevice.Recorder);
                _multicastMode = SDKImageViewerControl.MulticastMode.Stopped;

                _multicastIPAddress = string.Empty;
                _multicastPort = 0;

                _smartClientVideoPlayer.Disconnect();
                _cameraConfigurationXmlDocument = null;
                Connected = false;

                mm.MulticastConfigEvent -= ServerCommandController_MulticastConfigEvent;
            }
        }

        /// <summary>
        /// Detaches token and privacy-mask handlers, then disconnects through MulticastStop or
        /// directly. Both paths end with the camera XML cleared and Connected false.
        /// </summary>
        private void DisconnectInternal()
        {
            if (_loginSettings != null)
                _loginSettings.TokenChangedEvent -= ls_TokenChangedEvent;
            if (_fqid != null)
                _fqid.ServerId.UserContext.PrivacyMaskLiftChanged -= PrivacyMaskChangedHandler;
            if (_multicastMode == SDKImageViewerControl.MulticastMode.Started)
            {
                MulticastStop();
            }
            else
            {
                _smartClientVideoPlayer.Disconnect();
                _cameraConfigurationXmlDocument = null;
                Connected = false;
            }
        }

        /// <summary>
        /// Marshals itself to the UI thread, returns without a camera, and throttles attempts:
        /// after an attempt at t = 0 s, a call at 15 s returns and one at 22 s proceeds. Multicast
        /// is used only when started and no specific stream is selected.
        /// </summary>
        private void ConnectToServer()
        {
            if (!CheckAccess())
            {
                Dispatcher.Invoke(ConnectToServer);
                return;
            }

            if (_cameraDevice == null)
                return;

            //Try reconnecting every 20 seconds
            if ((_lastConnectTryDateTime + TimeSpan.FromSeconds(20)) > DateTime.UtcNow)
                return;

            SetAllowMouseControlledPtzStatus(EnableMousePtzEmbeddedHandler || EnableMouseControlledPtz);

            ShowImageViewer = true;
            CameraName = _cameraDevice.Name;
            CameraAddress = string.Empty;

            // The camera configuration is fetched anew for the selected stream on each attempt, so
            // configuration changes are picked up on reconnect.
            XmlDocument cameraConfigurationXmlDocument = _cameraDevice.ConfigurationXml(_streamId);
            if (_multicastMode == SDKImageViewerControl.MulticastMode.Started && _streamId == Guid.Empty)
            {
                ConnectMulticast(_multicastIPAddress,
                                  _multicastPort,
                                  _multicastSSRC,
                                  cameraConfigurationXmlDocument.OuterXml,
                                  _multicastPrivacyMask,
                                  _multicastPrivacyMaskVersion);
            }
            else
            {
                ConnectUsingCameraConfigurationXml(
                    "", "",
                    cameraConfigurationXmlDocument.OuterXml);
            }

            // The attempt time is recorded in UTC after the connect call and compared against
            // UtcNow by the throttle.
            _lastConnectTryDateTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Parses the camera configuration, which the PTZ support checks later read. Toolkit XML is
        /// built only when the configuration did not carry one, using the current stream
        /// attributes, quality and initial-image flag. The player then connects with the full
        /// rendering parameters.
        /// </summary>
        private void ConnectUsingCameraConfigurationXml(string bstrUsername, string bstrPassword, string bstrCameraConfigurationXml)
        {
            _cameraConfigurationXmlDocument = SafeXmlDocument.LoadXml(bstrCameraConfigurationXml);

            XmlDocument isToolkitSdkConfigurationXml;
            string mediaSourceName,
                   rtspUri, rtspProbe,
                   imagesource;
            XmlDocument panomorphConfigurationXml;

            ImageViewerDirectX.ExtractValuesFromCameraConfigurationXml(_cameraConfigurationXmlDocument,
                                                                       out isToolkitSdkConfigurationXml,
                                                                       out mediaSourceName,
                                                                       out rtspUri,
                                                                       out rtspProbe,
                                                                       out imagesource,
                                                                       out panomorphConfigurationXml);

            if (isToolkitSdkConfigurationXml == null)
            {
                isToolkitSdkConfigurationXml = ImageViewerDirectX.BuildIsToolkitConfigurationXml(mediaSourceName,
                                                                                                 false,
                                                                                                 -1,
                                                                                                 rtspUri,
                                                                                                 rtspProbe,
                                                                                                 _videoStreamAttributes,
                                                                                                 string.Empty,
                                                                                                 0,
                                                                                                 imagesource,
                                                                                                 _imageQuality,
                                                                                                 ShowInitialImage);
            }

            // Resetting the tag lets image events tagged 0 or higher through again after earlier
            // increments.
            _currentImageSynchronizationTag = 0;
            _smartClientVideoPlayer.Connect(isToolkitSdkConfigurationXml, panomorphConfigurationXml, BuildCompleteRenderingParameters(), CameraAddress, false);

            // A panomorph section in the configuration marks the camera as a panoramic lens for
            // the PTZ mode and move methods.
            _panoramicLens = panomorphConfigurationXml != null;
        }

        /// <summary>
        /// Always builds multicast toolkit XML from address and port joined by a colon, the SSRC
        /// and the privacy mask. A blank mask or "none" becomes an empty string. The same address
        /// string is also given to the player as the camera address.
        /// </summary>
        private void ConnectMulticast(string adr, int p, int ssrc, string cfg, string privacyMask, int privacyMaskVersion)
        {
            _cameraConfigurationXmlDocument = SafeXmlDocument.LoadXml(cfg);

            XmlDocument isToolkitSdkConfigurationXml;
            string mediaSourceName,
                   rtspUri, rtspProbe,
                   imagesource;
            XmlDocument panomorphConfigurationXml;

            ImageViewerDirectX.ExtractValuesFromCameraConfigurationXml(_cameraConfigurationXmlDocument,
                                                                       out isToolkitSdkConfigurationXml,
                                                                       out mediaSourceName,
                                                                       out rtspUri,
                                                                       out rtspProbe,
                                                                       out imagesource,
                                                                       out panomorphConfigurationXml);

            string ipAddress = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", adr, p);
            string multicastPrivacyMask = (string.IsNullOrWhiteSpace(privacyMask) || privacyMask == "none") ? string.Empty : privacyMask;


            isToolkitSdkConfigurationXml = ImageViewerDirectX.BuildIsToolkitConfigurationXml(ipAddress,
                                                     true,
                                                     ssrc,
                                                     rtspUri,
                                                     rtspProbe,
                                                     _videoStreamAttributes,
                                                     multicastPrivacyMask,
                                                     privacyMaskVersion,
                                                     imagesource,
                                                     _imageQuality,
                                                     ShowInitialImage);
            _currentImageSynchronizationTag = 0;
            _smartClientVideoPlayer.Connect(isToolkitSdkConfigurationXml, panomorphConfigurationXml, BuildCompleteRenderingParameters(), ipAddress, true);

            _panoramicLens = panomorphConfigurationXml != null;
        }

        /// <summary>
        /// Gathers every cached rendering setting so a new connection starts with the current
        /// acceleration, deinterlacing, buffering and adaptive streaming rather than player
        /// defaults.
        /// </summary>
        private List<IRenderingParameter> BuildCompleteRenderingParameters()
        {
            return new List<IRenderingParameter>()
            {
                new RenderingParameterHardwareAcceleration(_hardwareAcceleration),
                new RenderingParameterPreferredDeinterlaceMode(ImageViewerDirectX.RenderingOptionsToDeinterlaceMode(_bstrRenderingOptions)),
                new RenderingParameterBufferTime(ImageViewerDirectX.BufferingParametersToBufferTime(_bstrBufferingParameters)),
                new RenderingParameterNumberOfDecodingThreads(ImageViewerDirectX.BufferingParametersToNumberOfDecodingThreads(_bstrBufferingParameters)),
                new RenderingParameterAdaptiveStreaming(AdaptiveStreaming),
                new RenderingParameterAdaptivePlayback(AdaptiveStreaming)
                                };
        }

        private void LiveStart()
        {
            _smartClientVideoPlayer.LiveStart();
        }

        /// <summary>
        /// Multicast is stopped entirely. Otherwise live is stopped and the tag raised, so frames
        /// from the stopped stream that arrive later are dropped by VideoImageChanged.
        /// </summary>
        protected void ImageViewerLiveStop()
        {
            if (_multicastMode == SDKImageViewerControl.MulticastMode.Started)
                MulticastStop();
            else
            {
                _smartClientVideoPlayer.LiveStop();
                _currentImageSynchronizationTag++;
                _smartClientVideoPlayer.SetImageSynchronizationTag(_currentImageSynchronizationTag);
            }
        }

        private void ImageViewerGoto(DateTime gotoTime)
        {
            _smartClientVideoPlayer.PlaybackMoveTo(gotoTime);
        }

        /// <summary>
        /// Each navigation step marks a controller-driven image as expected before moving the
        /// player.
        /// </summary>
        private void ImageViewerBegin()
        {
            _onImageReceivedActive = true;
            _smartClientVideoPlayer.PlaybackMoveFirst();
        }

        private void ImageViewerEnd()
        {
            _onImageReceivedActive = true;
            _smartClientVideoPlayer.PlaybackMoveLast();
        }

        private void ImageViewerNext()
        {
            _onImageReceivedActive = true;
            _smartClientVideoPlayer.PlaybackMoveNext();
        }

        private void ImageViewerPrevious()
        {
            _onImageReceivedActive = true;
            _smartClientVideoPlayer.PlaybackMovePrevious();
        }

        private void ImageViewerNextSequence()
        {
            _onImageReceivedActive = true;
            _smartClientVideoPlayer.PlaybackMoveNextSequence();
        }

        private void ImageViewerPreviousSequence()
        {
            _onImageReceivedActive = true;
            _smartClientVideoPlayer.PlaybackMovePreviousSequence();
        }

        /// <summary>
        /// Turns controller mode and speed into a signed speed: forward stays positive, reverse
        /// becomes negative (speed 2 becomes -2) and stop is 0. The throttler decides whether to
        /// send it. A speed near zero also raises the image tag.
        /// </summary>
        private void UpdateImageViewerPlaybackValues()
        {
            if (_playbackController != null && _playMode == Mode.ClientPlayback)
            {
                double speed = 0.0;
                if (_playbackController.PlaybackMode == PlaybackController.PlaybackModeType.Forward)
                    speed = _playbackController.PlaybackSpeed;
                else if (_playbackController.PlaybackMode == PlaybackController.PlaybackModeType.Reverse)
                    speed = -_playbackController.PlaybackSpeed;

                if (_playbackThrottler.SetPlaybackValues(_playbackController.PlaybackTime, speed))
                {
                    _smartClientVideoPlayer.PlaybackPlay(_playbackThrottler.Time, _playbackThrottler.Speed);
                    if (Math.Abs(speed) < 0.0000000001) //Small enough to set Synchronization tag
                    {
                        _currentImageSynchronizationTag++;
                        _smartClientVideoPlayer.SetImageSynchronizationTag(_currentImageSynchronizationTag);
                    }
                }
            }
        }

        /// <summary>
        /// The panel is resized before it is shown so it appears at its current size.
        /// </summary>
        public bool ShowDigitalZoomInfo
        {
            get { return _digitalZoomPanel.Visibility == Visibility.Visible; }
            set 
            {
                if (value)
                {
                    UpdateDigitalZoomInfoImageControlPanelSizeAndPosition();
                }
                _digitalZoomPanel.Visibility = value ? Visibility.Visible : Visibility.Hidden; 
            }
        }

        /// <summary>
        /// The panel's rectangle has exclusive Right and Bottom, so 1 is subtracted before it
        /// becomes the zoom rectangle. The rectangle read back from the player is then stored for
        /// this view.
        /// </summary>
        private void _digitalZoomInfoUserControl_ZoomRectangleMovedByUserEvent(object sender, EventArgs e)
        {
            PtzRectangleAbsolute(_digitalZoomInfoUserControl.DigitalZoomRectangle.RefSize.Width,
                _digitalZoomInfoUserControl.DigitalZoomRectangle.RefSize.Height,
                _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Left,
                _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Top,
                _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Right - 1,
                _digitalZoomInfoUserControl.DigitalZoomRectangle.ZoomRectangle.Bottom - 1);

            _digitalZoomController.SetCurrentDigitalZoomRectangle(_viewItem, ImageViewerGetDigitalZoomRectangle());
        }

        private void _digitalZoomInfoUserControl_MouseWheel(object sender, WForms.MouseEventArgs e)
        {
            HandleMouseWheel(e.Delta);
        }

        /// <summary>
        /// A middle click resets the digital zoom or panoramic view through the Home move.
        /// </summary>
        private void _digitalZoomInfoUserControl_MouseDown(object sender, WForms.MouseEventArgs e)
        {
            if (e.Button == WForms.MouseButtons.Middle)
            {
                ImageViewerDigitalZoomPtz(@"Home");
            }
        }

        private void _updateDigitalZoomInfoImageTimer_Tick(object sender, EventArgs e)
        {
            UpdateDigitalZoomInfoImage();
        }

        /// <summary>
        /// Zoom buttons act only on the selected view and only for panoramic lenses or views using
        /// digital zoom.
        /// </summary>
        private void DigitalZoomController_DigitalZoomPtzEvent(object sender, SDKDigitalZoomController.DigitalZoomPtzEventArgs e)
        {
            if (_cameraDevice == null)
                return;

            if (_selected)
            {
                if (_cameraDevice.PanoramicLens.PanoramicLensEnabled || _viewItem.UseDigitalZoom)
                {
                    ImageViewerDigitalZoomPtz(e.PtzMoveRelativeType);
                }
            }
        }

        /// <summary>
        /// The view setting is updated before the camera check, so it is kept even while no camera
        /// is set.
        /// </summary>
        private void DigitalZoomController_UseDigitalZoomChangedEvent(object sender, EventArgs e)
        {
            _viewItem.UseDigitalZoom = _digitalZoomController.DigitalZoomEnabled;

            if (_cameraDevice == null)
                return;

            UpdateStates();
        }

        /// <summary>
        /// Refreshes the thumbnail only while the panel is visible. It takes the full image
        /// (digitalZoomOnly false), resizes the panel when the aspect ratio changes, and clears the
        /// thumbnail when no image is available.
        /// </summary>
        private void UpdateDigitalZoomInfoImage()
        {
            if (_cameraDevice == null)
                return;

            if (_digitalZoomInfoUserControl != null)
            {
                if (ShowDigitalZoomInfo)
                {
                    Bitmap image = GetCurrentDisplayedImageAsBitmap(false);

                    if (image != null)
                    {
                        double newDigitalZoomAspectRatio = (double)image.Width / (double)image.Height;
                        if (newDigitalZoomAspectRatio != _digitalZoomAspectRatio)
                        {
                            _digitalZoomAspectRatio = newDigitalZoomAspectRatio;
                            UpdateDigitalZoomInfoImageControlPanelSizeAndPosition();
                        }
                        _digitalZoomInfoUserControl.SetBackgroundImageBitmap(image);
                    }
                    else
                    {
                        _digitalZoomInfoUserControl.ClearBackgroundImageBitmap();
                    }
                }
            }
        }

        /// <summary>
        /// The panel is shown only with a camera and digital zoom in use. On each change the
        /// refresh timer starts or stops, and showing the panel also loads a thumbnail at once.
        /// </summary>
        private void UpdateDigitalZoomInfoVisibleState()
        {
            bool showDigitalZoomInfo = false;

            if (_cameraDevice != null && _viewItem.UseDigitalZoom)
                showDigitalZoomInfo = true;

            if (showDigitalZoomInfo != ShowDigitalZoomInfo)
            {
                if (showDigitalZoomInfo == true)
                {
                    ShowDigitalZoomInfo = true;
                    if (_updateDigitalZoomInfoImageTimer != null)
                    {
                        _updateDigitalZoomInfoImageTimer.Start();
                    }
                    UpdateDigitalZoomInfoImage();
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

        /// <summary>
        /// Sizes the panel to a third of the control, capped at 100x75, then fitted to about 4:3
        /// plus a 2-pixel border. Example: control 240x300 gives 80x100, capped to 80x75. The ratio
        /// 0.9375 exceeds 0.75, so the height becomes 60 and the panel 82x62.
        /// </summary>
        private void UpdateDigitalZoomInfoImageControlPanelSizeAndPosition()
        {
            double digitalZoomInfoUserControlWidth = Width / 3;
            double digitalZoomInfoUserControlHeight = Height / 3;

            if (digitalZoomInfoUserControlWidth > 100)
                digitalZoomInfoUserControlWidth = 100;
            if (digitalZoomInfoUserControlHeight > 75)
                digitalZoomInfoUserControlHeight = 75;

            if (_digitalZoomPanel.Width - 2 != digitalZoomInfoUserControlWidth || _digitalZoomPanel.Height - 2 != digitalZoomInfoUserControlHeight)
            {
                if (digitalZoomInfoUserControlHeight / digitalZoomInfoUserControlWidth > 0.75)
                    digitalZoomInfoUserControlHeight = (int)(digitalZoomInfoUserControlWidth * 0.75);
                else
                    digitalZoomInfoUserControlWidth = (int)(digitalZoomInfoUserControlHeight * 1.33);

                _digitalZoomPanel.Width = digitalZoomInfoUserControlWidth + 2;
                _digitalZoomPanel.Height = digitalZoomInfoUserControlHeight + 2;
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Works only for the selected view. Digital zoom or panoramic views zoom locally except in
        /// setup, where a negative delta zooms out and zero or positive zooms in. Fixed PTZ cameras
        /// need manual control rights, a relative zoom capability and live mode before a zoom
        /// command is sent.
        /// </summary>
        protected void HandleMouseWheel(int delta)
        {
            if (_cameraDevice == null)
                return;

            if (_selected == false)
                return;

            if (_viewItem.UseDigitalZoom || _cameraDevice.PanoramicLens.PanoramicLensEnabled)
            {
                if (_playMode == Mode.ClientSetup)
                    return;

                if (delta < 0)
                    ImageViewerDigitalZoomPtz(@"ZoomOut");
                else
                    ImageViewerDigitalZoomPtz(@"ZoomIn");
            }
            else
            {
                if (!_cameraDevice.CameraAccess.PtzSecurity.ManualControl)
                    return;

                Capability c = _cameraDevice.PtzSettings.GetCapability("zoom");
                if (c == null || !c.Relative)
                    return;

                if (_playMode != Mode.ClientLive)
                    return;

                string movement = null;
                if (delta < 0)
                    movement = @"ZoomOut";
                else
                    movement = @"ZoomIn";

                EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.PTZMoveCommand, movement), _fqid);
            }
        }

        #endregion

        #region Inlined video controller calls

        /// <summary>
        /// Runs the move named by the string. Unknown names are ignored, and the success result of
        /// each move is discarded.
        /// </summary>
        private void ImageViewerDigitalZoomPtz(string ptzMoveRelativeType)
        {
            //right now the type is simply the button name so parse that
            switch (ptzMoveRelativeType)
            {
                case @"Down":
                    PtzDown();
                    break;
                case @"DownLeft":
                    PtzDownLeft();
                    break;
                case @"DownRight":
                    PtzDownRight();
                    break;
                case @"Home":
                    PtzHome();
                    break;
                case @"Left":
                    PtzLeft();
                    break;
                case @"Right":
                    PtzRight();
                    break;
                case @"Up":
                    PtzUp();
                    break;
                case @"UpLeft":
                    PtzUpLeft();
                    break;
                case @"UpRight":
                    PtzUpRight();
                    break;
                case @"ZoomIn":
                    PtzZoomIn();
                    break;
                case @"ZoomOut":
                    PtzZoomOut();
                    break;
            }
        }

        /// <summary>
        /// Returns a default rectangle unless the view uses digital zoom or a panoramic lens.
        /// Otherwise it converts the player's rectangle to 32767-based absolute coordinates.
        /// </summary>
        private SDKDigitalZoomController.DigitalZoomRectangle ImageViewerGetDigitalZoomRectangle()
        {
            SDKDigitalZoomController.DigitalZoomRectangle digitalZoomRectangle = new SDKDigitalZoomController.DigitalZoomRectangle();

            if (_viewItem.UseDigitalZoom || _cameraDevice.PanoramicLens.PanoramicLensEnabled)
            {
                short nRefWidth = 0;
                short nRefHeight = 0;
                short nLeft = 0;
                short nTop = 0;
                short nRight = 0;
                short nBottom = 0;
                GetPtzRectangleAbsolute(ref nRefWidth, ref nRefHeight, ref nLeft, ref nTop, ref nRight, ref nBottom);

                digitalZoomRectangle = new SDKDigitalZoomController.DigitalZoomRectangle(
                                                new System.Drawing.Size(nRefWidth, nRefHeight),
                                                new System.Drawing.Rectangle(nLeft, nTop, nRight - nLeft, nBottom - nTop));
            }

            return digitalZoomRectangle;
        }

        /// <summary>
        /// With no zoom the full frame 0,0 to 32767,32767 is reported. Example: rectangle (0.5,
        /// 0.25, 0.5, 0.5) gives left 16383, top 8191, right 32767, bottom 24575 after truncation.
        /// </summary>
        private void GetPtzRectangleAbsolute(
                        ref short pnRefWidth,
                        ref short pnRefHeight,
                        ref short pnLeft,
                        ref short pnTop,
                        ref short pnRight,
                        ref short pnBottom)
        {
            pnRefWidth = 32767;
            pnRefHeight = 32767;
            Rect rect = _smartClientVideoPlayer.DigitalZoomRectangle;
            if (rect != Rect.Empty)
            {
                pnLeft = (short)(32767.0 * rect.Left);
                pnTop = (short)(32767.0 * rect.Top);
                pnRight = (short)(32767.0 * rect.Right);
                pnBottom = (short)(32767.0 * rect.Bottom);
            }
            else
            {
                pnLeft = 0;
                pnTop = 0;
                pnRight = pnRefWidth;
                pnBottom = pnRefHeight;
            }
        }
        /// <summary>
        /// Divides each coordinate by its reference size; for example ref 100x75 with 25, 0, 74, 37
        /// gives roughly 0.25, 0, 0.74, 0.49. It does nothing while digital zoom is inactive.
        /// </summary>
        private void PtzRectangleAbsolute(int nRefWidth, int nRefHeight, int nLeft, int nTop, int nRight, int nBottom)
        {
            if (_digitalZoomEnabledStatus == false)
                return;

            double left = Math.Max(((double)nLeft / nRefWidth), 0.0);
            double top = Math.Max(((double)nTop / nRefHeight), 0.0);
            double right = Math.Min(((double)nRight / nRefWidth), nRefWidth);
            double bottom = Math.Min(((double)nBottom / nRefHeight), nRefHeight);
            _smartClientVideoPlayer.DigitalZoomRectangle = new Rect(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Applies a rectangle that is already normalized, only while digital zoom is active.
        /// </summary>
        private void PtzRectangle(Rect rectangle)
        {
            if (_digitalZoomEnabledStatus == false)
                return;

            _smartClientVideoPlayer.DigitalZoomRectangle = rectangle;
        }

        /// <summary>
        /// Every directional move follows one pattern: a panoramic lens always moves and returns
        /// true. Otherwise digital zoom must be active and the current image must be neither
        /// undecodable nor missing, or false is returned.
        /// </summary>
        private bool PtzDown()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Down);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)
                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Down);

            return true;
        }

        private bool PtzDownLeft()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.DownLeft);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)
                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.DownLeft);

            return true;
        }

        private bool PtzDownRight()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.DownRight);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)
                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.DownRight);

            return true;
        }

        private bool PtzHome()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Home);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)

                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Home);

            return true;
        }

        private bool PtzLeft()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Left);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)
                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Left);

            return true;
        }

        private bool PtzRight()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Right);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)
                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Right);

            return true;
        }

        private bool PtzUp()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Up);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)
                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Up);

            return true;
        }

        private bool PtzUpLeft()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.UpLeft);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)
                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.UpLeft);

            return true;
        }

        private bool PtzUpRight()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.UpRight);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)
                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.UpRight);

            return true;
        }

        private bool PtzZoomIn()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.In);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)
                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.In);

            return true;
        }

        private bool PtzZoomOut()
        {
            if (_panoramicLens)
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Out);
            else if (_digitalZoomEnabledStatus == false
                || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.DecodingFailed || _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.NoData)
                return false;
            else
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Out);

            return true;
        }

        #endregion

        #region Disposable etc.

        /// <summary>
        /// Makes repeated Dispose calls do nothing.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// With disposing true, all listeners are removed and the zoom control and its host are
        /// detached and disposed before the base class cleans up. The base call runs on both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveApplicationEventListeners();
                    _digitalZoomPanel.Child = null;
                    if (_digitalZoomInfoUserControl != null)
                    {
                        _digitalZoomInfoUserControl.Dispose();
                        _digitalZoomInfoUserControl = null;
                    }
                    _digitalZoomHost.Dispose();
                }

                base.Dispose(disposing);
                _disposed = true;
            }
        }

        #endregion
    }
}
