/*
 * Puts a video player control behind the short-returning IImageViewer interface and translates in
 * both directions. Connect calls read a camera configuration XML, either take its embedded toolkit
 * XML or build one, and pass it with a list of rendering parameters to the player. Live, playback,
 * PTZ, digital zoom, grid mask and overlay calls become player calls, and player events come back
 * as IImageViewer events, most of them raised only after a matching Set...EventStatus call turns
 * them on. The constructor creates a player or takes one from a static pool, and Close detaches it
 * and either returns it to the pool or closes it. Initialize must run after the control is in a
 * window, so that application, keyboard and window events are attached before Close detaches them.
 * A synchronization tag is raised on live stop and on zero-speed playback so that frames arriving
 * late are dropped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Xml;
using Autofac;
using VideoOS.Platform.UI.Extensions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.Header;
using VideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using ShapesOverlayRenderParameters = VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf
{
    /// <summary>
    /// Interaction logic for ImageViewerDirectX.xaml
    /// </summary>
    public partial class ImageViewerDirectX : UserControl, IImageViewer
    {
        /// <summary>
        /// Pool of players handed back by Close when reuse is configured. The constructor removes
        /// the first entry, so a pooled player belongs to at most one viewer at a time. Because the
        /// list is static it is shared by every viewer in the process; entries are added only in
        /// Close and removed only in the constructor.
        /// </summary>
        private static readonly List<SmartClientVideoPlayer> _smartClientVideoPlayerCache = new List<SmartClientVideoPlayer>();
        /// <summary>
        /// Read once per process from the client configuration. It decides both whether the
        /// constructor takes a player from the pool and whether Close puts the player back instead
        /// of closing it.
        /// </summary>
        private static readonly bool ReuseVideoPlayes = ClientApplicationConfiguration.VideoImage_ReuseVideoPlayes;

        /// <summary>
        /// Identifier when serverMasterClockTimestamp is not available.
        /// </summary>
        private static DateTime IMAGE_NOT_AVAILABLE_DATETIME = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Rendering settings stored by PreConnectSetRenderingParameters and by the individual
        /// setters. BuildCompleteRenderingParameters reads all of them on every connect, and each
        /// setter also pushes a changed value straight to the running player.
        /// </summary>
        private bool _hardwareAcceleration = true;
        private bool _adaptiveStreaming = true;
        private bool _adaptivePlayback = true;
        /// <summary>
        /// Raw XML strings, parsed only when needed by RenderingOptionsToDeinterlaceMode and the
        /// two buffering parsers. The setters compare them as plain strings to detect a change, so
        /// XML that differs only in whitespace still counts as changed.
        /// </summary>
        private string _bstrRenderingOptions = String.Empty;
        private string _bstrBufferingParameters = String.Empty;

        //IS toolkit modifications

        private static string TOKEN_UPDATE_KEY = "TOKEN_UPDATE_KEY";
        /// <summary>
        /// These keys are written as update_key attributes into a generated toolkit XML. Later
        /// UpdateConnectionConfiguration calls send the same key to replace that value on the live
        /// connection without reconnecting. For stream attributes the key is used as a suffix, so
        /// an attribute named width gets the key width_VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY.
        /// </summary>
        private static string VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY = "VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY";
        private static string COMPRESSION_RATE_UPDATE_KEY = "COMPRESSION_RATE_ATTTRIBUTE_UPDATE_KEY";


        /// <summary>
        /// Attributes parsed by SetVideoStreamAttributes. Before a connect they are written into
        /// the generated toolkit XML. After a connect they are the baseline that later calls
        /// compare against to find changed values.
        /// </summary>
        private List<KeyValuePair<string, string>> _videoStreamAttributes = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Written as the compression_rate element of every toolkit XML that this class builds.
        /// </summary>
        private const short IMAGEQUALITY = 100;

        /// <summary>
        /// Returns location of the display window.
        /// </summary>
        /// <value></value>
        public Point Location
        {
            get
            {
                // Converts the control's top-left corner from WPF units relative to the parent
                // window into screen pixels, then adds the non-client border so the point is
                // relative to the outer window rectangle. For example, a control at (100, 50), a
                // scale of 1.5, a border width of 4 and a computed border height of 30 give (154,
                // 105). If Initialize found no parent window, or Close has cleared it, the result
                // is the origin.
                if (_parentWindow != null)
                {
                    int borderWidth = 0;
                    int borderHeight;
                    double screenScaleX = _parentWindow.GetScreenScaleX();
                    double screenScaleY = _parentWindow.GetScreenScaleY();
                    NativeMethods.WINDOWINFO info = NativeMethods.GetWindowInfo(_parentWindow);
                    if (_parentWindow.WindowState == WindowState.Maximized)
                    {
                        // info.cyWindowBorders are invalid here, so we need to calculate borderHeight as window height - client height - borders top and bottom 
                        borderHeight = (int)(info.rcWindow.GetHeight() - info.rcClient.GetHeight() - 2 * info.cyWindowBorders);
                    }
                    else
                    {
                        // info.cyWindowBorders are valid as long as window is not maximized
                        borderWidth = (int)SystemParameters.BorderWidth;
                        // When the window is not maximized, the window height minus the client
                        // height minus one border height leaves the caption plus the top border.
                        // That value is the vertical offset from the outer window edge to the
                        // client area.
                        borderHeight = (int)(info.rcWindow.GetHeight() - info.rcClient.GetHeight() - info.cyWindowBorders);
                    }
                    // TranslatePoint returns device-independent units. Multiplying by the window's
                    // screen scale turns them into pixels before the border offsets are added.
                    var translatedPoint = TranslatePoint(new Point(0, 0), _parentWindow);
                    return new Point(translatedPoint.X * screenScaleX + borderWidth, translatedPoint.Y * screenScaleY + borderHeight);
                }
                return new Point(0, 0);
            }
        }

        public Size Size
        {
            get
            {
                // Uses the same screen scaling as Location. For example, 400x300 at a scale of
                // 1.25 gives 500x375. It reads _parentWindow, which Initialize sets and Close
                // clears, so it is meant to be used between those two calls.
                double screenScaleX = _parentWindow.GetScreenScaleX();
                double screenScaleY = _parentWindow.GetScreenScaleY();
                Size size = new Size(ActualWidth * screenScaleX, ActualHeight * screenScaleY);
                return size;
            }
        }

        /// <summary>
        /// Raised both when the parent window moves and when this control is resized. The original
        /// event args are passed through.
        /// </summary>
        public event EventHandler LocationOrSizeChanged;

        /// <summary>
        /// Called when the location or size is changed.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void FireLocationOrSizeChangedEvent(EventArgs e)
        {
            // This event has no empty default handler, unlike the interface events below, so the
            // null check is needed before raising it.
            if (LocationOrSizeChanged != null)
            {
                LocationOrSizeChanged(this, e);
            }
        }

        #region IImageViewer Members

        /// <summary>
        /// Event to be fired when the ImageViewer receives a response to a Connect()
        /// </summary>
        public event ImageViewerDelegates.OnConnectResponseReceivedEventHandler OnConnectResponseReceived = delegate { };

        /// <summary>
        /// Event to be fired when the size of the camera image or the size of image control is changed.
        /// </summary>
        public event ImageViewerDelegates.OnImageOrPaintSizeChangedEventHandler OnImageOrPaintSizeChanged = delegate { };

        /// <summary>
        /// Event to be fired when a new image is received from communication
        /// </summary>
        public event ImageViewerDelegates.OnImageReceivedEventHandler OnImageReceived = delegate { };

        /// <summary>
        /// Event to be fired when a state package is displayed in live mode.
        /// </summary>
        public event ImageViewerDelegates.OnLiveInformationStatePackageChangedEventHandler OnLiveInformationStatePackageChanged = delegate { };

        /// <summary>
        /// Event to be fired when a new recorded image is displayed
        /// </summary>
        public event ImageViewerDelegates.OnRecordedImageDisplayedDelegate OnRecordedImageDisplayed = delegate { };

        /// <summary>
        /// Every event from here on starts with an empty delegate so it can be raised without a
        /// null check. Most of them are raised only when the matching Set...EventStatus flag has
        /// been turned on.
        /// </summary>
        public event ImageViewerDelegates.MouseCenterDelegate OnMouseControlledPtzCenter = delegate { };
        public event ImageViewerDelegates.MouseRectangleDelegate OnMouseControlledPtzRectangle = delegate { };
        public event ImageViewerDelegates.OnVirtualJoystickMoveEventHandler OnVirtualJoystickMove = delegate { };

        /// <summary>
        /// These three are passed on unchanged from the player's PTZ move events, and only while
        /// mouse-controlled PTZ events are enabled.
        /// </summary>
        public event EventHandler<PtzMoveEventArgs> onMouseControlledPtzMoveStep = delegate { };
        public event EventHandler<PtzMoveEventArgs> onMouseControlledPtzMoveStart = delegate { };
        public event EventHandler<PtzMoveEventArgs> onMouseControlledPtzMoveStop = delegate { };

        public event EventHandler<DropEventArgs> ImageViewerDrop = delegate { };

        public event VideoImageEventHandler VideoImageDisplayed = delegate { };
        public event EventHandler onGridMaskChanged = delegate { };
        public event EventHandler onClick = delegate { };
        public event EventHandler onDoubleClick = delegate { };
        public event EventHandler onRightClick = delegate { };
        public event EventHandler onMouseMove = delegate { };
        public event EventHandler onMouseHover = delegate { };
        public event EventHandler onMouseLeave = delegate { };
        public event EventHandler onClickInHeader = delegate { };
        public event ImageViewerDelegates.OnScrollWheelEventHandler OnScrollWheel = delegate { };
        public event ImageViewerDelegates.OnMiddleButtonClickEventHandler OnMiddleButtonClick = delegate { };
        /// <summary>
        /// Raised before the player starts or stops live. A handler can set PassToActiveX to false,
        /// and then the player call is skipped.
        /// </summary>
        public event EventHandler<ImageViewerEventArgs> StartLiveEvent = delegate { };
        public event EventHandler<ImageViewerEventArgs> StopLiveEvent = delegate { };
        /// <summary>
        /// Raised at the start of both connect paths, before the new configuration replaces the old
        /// one.
        /// </summary>
        public event EventHandler PropertyChangedEvent = delegate { };
        public event EventHandler CloseEvent = delegate { };


        // The name of the camera displayed by the ImageViewer (for header)
        public string CameraName
        {
            // The name is stored on the player itself rather than in this class, and the player
            // shows it in its header.
            get { return _smartClientVideoPlayer.CameraName; }
            set { _smartClientVideoPlayer.CameraName = value; }
        }

        // The address of the camera displayed by the ImageViewer
        public string CameraAddress { get; set; }

        public Guid CameraId { get; set; } = Guid.Empty;

        // Defines the Connection status for the ImageViewer
        public bool Connected
        {
            get { return __connected; }
            private set
            {
                // Only a real change of state raises OnConnectResponseReceived, with 1 for
                // connected and 0 for disconnected. It is raised only after
                // SetOnConnectResponseReceivedEventStatus enabled it, so repeated player state
                // events with the same state are not passed on.
                if (__connected != value)
                {
                    __connected = value;
                    if (_onConnectResponseReceivedEventStatus)
                    {
                        OnConnectResponseReceived(this, new ConnectResponseReceivedEventArgs((short)(__connected ? 1 : 0)));
                    }
                }
            }
        }

        public ImageViewerType ImageViewerType
        {
            get { return _imageViewerType; }
        }

        /// <summary>
        /// Gets whether the title bar is shown for the image viewer.
        /// </summary>
        public bool IsTitlebarShown
        {
            // Reflects only the suppress flag. The header can still be hidden through
            // SetShowImageHeaderStatus, because UpdateHeaderHeaderIsVisible needs both flags to
            // show it.
            get { return !_suppressImageHeaderStatus; }
        }

        // The Workroom on which this ImageViewer is running
        [NotNull]
        public IWorkroom Workroom { get; }

        // The ControllerManager to handle the application
        [NotNull]
        public IControllerManager ControllerManager
        {
            // Read through the workroom's window manager on every access instead of being cached
            // in this class.
            get { return Workroom.WindowManager.ControllerManager; }
        }

        // The TimeZoneInfo instance to use for timestamps in the ImageViewer
        public void SetTimeZone(TimeZoneInfo timeZone)
        {
            _smartClientVideoPlayer.TimeZone = timeZone;
        }

        // Initializes the ImageViewer and hooks it up to the application
        public void Initialize()
        {
            // The _initialized guard attaches the handlers only once, however often Initialize is
            // called, and Close clears the flag so a later Initialize can attach them again. The
            // parent window is looked up here and not in the constructor, because Window.GetWindow
            // only finds a window once the control is in that window's tree. If no window is
            // found, no location tracking is attached and Location returns the origin.
            if (!_initialized)
            {
                // Reports this viewer to the factory before any application events are attached.
                ImageViewerFactory.ImageViewerInitialized(this);
                // Key down and key up share one handler, which tracks only the Shift state that
                // UpdatePtzMode uses.
                ControllerManager.ApplicationController.KeyboardEvents.KeyDownEvent += ApplicationController_KeyDownOrUpEvent;
                ControllerManager.ApplicationController.KeyboardEvents.KeyUpEvent += ApplicationController_KeyDownOrUpEvent;
                ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
                ControllerManager.ApplicationController.PrivacyMaskManager.RemovableMasksLiftedChanged += PrivacyMaskManager_RemovableMasksLiftedChanged;
                _parentWindow = Window.GetWindow(this);
                if (_parentWindow != null)
                {
                    _parentWindow.LocationChanged += Win_LocationChanged;
                }
            }
            _initialized = true;
        }
        #endregion

        /// <summary>
        /// Set once in the constructor and returned by the ImageViewerType property.
        /// </summary>
        protected readonly ImageViewerType _imageViewerType;

        public ImageViewerDirectX([NotNull] IWorkroom workroom, ImageViewerType imageViewerType)
        {
            workroom.NullCheck();

            InitializeComponent();

            Workroom = workroom;
            _imageViewerType = imageViewerType;
            // When reuse is on, a pooled player from a closed viewer is taken; Close already
            // removed its overlays, its effect and its render method before pooling it. Otherwise
            // a new player is created and given its automation id. Pooled players already have
            // that id from when they were first created.
            if (ReuseVideoPlayes && _smartClientVideoPlayerCache.Any())
            {
                _smartClientVideoPlayer = _smartClientVideoPlayerCache.First();
                _smartClientVideoPlayerCache.RemoveAt(0);
            }
            else
            {
                _smartClientVideoPlayer = new SmartClientVideoPlayer();
                _smartClientVideoPlayer.SetValue(AutomationProperties.AutomationIdProperty, "_smartClientVideoPlayer");
            }

            // Every subscription from here down is undone in Close. A handler added here needs a
            // matching removal there, or a pooled player would keep calling a viewer that has been
            // closed.
            SizeChanged += ImageViewerDirectX_SizeChanged;

            _smartClientVideoPlayer.PtzRectangleOperationPerformed += _smartClientVideoPlayer_PtzRectangleOperationPerformed;
            _smartClientVideoPlayer.PtzScrollWheelPerformed += _smartClientVideoPlayer_PtzScrollWheelPerformed;
            _smartClientVideoPlayer.PtzMoveStepPerformed += _smartClientVideoPlayer_PtzMoveStepPerformed;
            _smartClientVideoPlayer.PtzMoveStartPerformed += _smartClientVideoPlayer_PtzMoveStartPerformed;
            _smartClientVideoPlayer.PtzMoveStopPerformed += _smartClientVideoPlayer_PtzMoveStopPerformed;
            _smartClientVideoPlayer.PtzCenterPerformed += _smartClientVideoPlayer_PtzCenterPerformed;
            _smartClientVideoPlayer.PtzScaleZoomPerformed += _smartClientVideoPlayer_PtzScaleZoomPerformed;
            _smartClientVideoPlayer.PtzVirtualJoystickPerformed += _smartClientVideoPlayer_PtzVirtualJoystickPerformed;
            _smartClientVideoPlayer.PanoramicLensMovePerformed += _smartClientVideoPlayer_PanoramicLensMovePerformed;
            _smartClientVideoPlayer.MouseMove += _smartClientVideoPlayer_MouseMove;
            _smartClientVideoPlayer.MouseEnter += _smartClientVideoPlayer_MouseEnter;
            _smartClientVideoPlayer.MouseLeave += _smartClientVideoPlayer_MouseLeave;
            _smartClientVideoPlayer.MouseDown += _smartClientVideoPlayer_MouseDown;
            _smartClientVideoPlayer.HeaderClicked += _smartClientVideoPlayer_HeaderClicked;
            _smartClientVideoPlayer.VideoLiveStatusDataChanged += _smartClientVideoPlayer_VideoLiveStatusDataChanged;
            _smartClientVideoPlayer.VideoImageChanged += _smartClientVideoPlayer_VideoImageChanged;
            _smartClientVideoPlayer.MaskMaskChanged += _smartClientVideoPlayer_MaskMaskChanged;
            _smartClientVideoPlayer.ConnectionStateChanged += _smartClientVideoPlayer_ConnectionStateChanged;

            // Drops on the player are passed on as ImageViewerDrop with the dropped data and the
            // drop point.
            _smartClientVideoPlayer.AllowDrop = true;
            _smartClientVideoPlayer.Drop += _smartClientVideoPlayer_Drop;

            // The player becomes the only content of this control. Close sets Content back to null
            // so that a pooled player can be placed inside another viewer.
            Content = _smartClientVideoPlayer;

            // Applies the current diagnostic level and caches the camera-errors option before any
            // connect. The static BuildIsToolkitConfigurationXml reads that option to decide
            // sendinitialimage.
            UpdateVideoDiagnosticInfoLevel();
            ReadOptionSettings();

            // Sets the starting look of every state text the player knows. EnableOverlayedText2
            // can later hide a text or show it on a blank background.
            foreach (StateTextId textId in Enum.GetValues(typeof(StateTextId)))
            {
                if (textId == StateTextId.BeforeDatabaseStart || textId == StateTextId.AfterDatabaseEnd || textId == StateTextId.InGap || textId == StateTextId.ClientLiveFeedStopped)
                {
                    _smartClientVideoPlayer.SetStateTextAppearance(textId, StateTextAppearance.ShowOnFadedImage);
                }
                else
                {
                    _smartClientVideoPlayer.SetStateTextAppearance(textId, StateTextAppearance.ShowOnFadedImage);
                }
            }
        }

        // Enables or disables the ImageViewer firing the OnConnectResponseReceived event.
        public short SetOnConnectResponseReceivedEventStatus(short bEnable)
        {
            _onConnectResponseReceivedEventStatus = (bEnable != 0);
            // Like most short-returning methods of this interface, this returns a constant 1, not
            // a success code.
            return 1;
        }

        /// <summary>
        /// Set video-rendering parameters before connect is called.
        /// </summary>
        /// <param name="hardwareAcceleration">Hardware acceleration is True/False.</param>
        /// <param name="adaptiveStreaming">Adaptive streaming is True/False.</param>
        /// <param name="adaptivePlayback">Adaptive playback is True/False.</param>
        /// <param name="bstrRenderingOptions">Rendering options as an XML-document, consult product documentation.</param>
        /// <param name="bstrBufferingParameters">Buffering parameters as an XML-document, consult product documentation.</param>
        public void PreConnectSetRenderingParameters(bool hardwareAcceleration, bool adaptiveStreaming, bool adaptivePlayback, string bstrRenderingOptions, string bstrBufferingParameters)
        {
            // Only stores the values, which take effect at the next connect through
            // BuildCompleteRenderingParameters. Unlike the individual setters, it pushes nothing
            // to a player that is already connected.
            _adaptiveStreaming = adaptiveStreaming;
            _adaptivePlayback = adaptivePlayback;
            _hardwareAcceleration = hardwareAcceleration;
            _bstrRenderingOptions = bstrRenderingOptions;
            _bstrBufferingParameters = bstrBufferingParameters;
        }

        /// <summary>
        /// Connects to the camera configuration XML-document.
        /// </summary>
        /// <param name="bstrUsername">Unused parameter.</param>
        /// <param name="bstrPassword">Unused parameter.</param>
        /// <param name="cameraConfigurationXml">Camera configuration XML-document to use for connecting in live and playback.</param>
        /// <returns>Value of 1. Not used.</returns>
        public short ConnectUsingCameraConfigurationXml(string bstrUsername, string bstrPassword, XmlDocument cameraConfigurationXml)
        {
            // Raised before the configuration is read, so listeners are told about the change
            // before the new camera XML replaces the old one.
            PropertyChangedEvent(this, EventArgs.Empty);

            // Kept so that the Is...Supported checks in UpdatePtzMode can read the camera's PTZ
            // capabilities. Disconnect clears it again.
            _cameraConfigurationXmlDocument = cameraConfigurationXml;

            ExtractValuesFromCameraConfigurationXml(_cameraConfigurationXmlDocument,
                out XmlDocument toolkitConfigurationXml,
                out string serverUri,
                out string cameraId,
                out string token,
                out string streamId,
                out XmlDocument panoramicLensConfigurationXml);

            // A toolkit node embedded in the camera XML takes precedence. Without one, a unicast
            // toolkit XML is built from the server URI, camera guid, token and stream id. The ssrc
            // of -1 means no ssrc attribute is written, and the empty privacy mask means no
            // privacy_mask element is written.
            if (toolkitConfigurationXml == null)
            {
                toolkitConfigurationXml = BuildIsToolkitConfigurationXml(serverUri, false, -1, cameraId, token, _videoStreamAttributes, string.Empty, 0, streamId, IMAGEQUALITY);
            }
            // Reset so that frames of the new connection are compared in VideoImageChanged against
            // 0 and not against a tag left over from earlier LiveStop or pause calls.
            _currentImageSynchronizationTag = 0;
            // The unicast path passes CameraAddress and false as the last two arguments.
            // ConnectMulticast2 passes the built server URI and true instead.
            _smartClientVideoPlayer.Connect(toolkitConfigurationXml, panoramicLensConfigurationXml, BuildCompleteRenderingParameters(), CameraAddress, false);
            // Decides whether the Ptz direction calls move the panoramic view or the digital zoom,
            // and it feeds the panoramic branch of UpdatePtzMode.
            _panoramicLens = panoramicLensConfigurationXml != null;
            return 1;
        }

        /// <summary>
        /// Sets new camera configuration XML on the already connected image viewer.
        /// </summary>
        /// <param name="cameraConfigurationXml">The new camera configuration XML.</param>
        public short SetCameraConfigurationXml(XmlDocument cameraConfigurationXml)
        {
            // Performs a full reconnect through ConnectUsingCameraConfigurationXml, including the
            // PropertyChangedEvent and a reset of the synchronization tag, rather than an in-place
            // update.
            ConnectUsingCameraConfigurationXml(String.Empty, String.Empty, cameraConfigurationXml);
            return 1;
        }

        /// <summary>
        /// Updates the access token used by the image viewer.
        /// </summary>
        /// <param name="token">Token.</param>
        public void UpdateToken(string token)
        {
            // Sends the key that BuildIsToolkitConfigurationXml writes as the update_key attribute
            // of the token element, so the player can replace the token on the running connection.
            _smartClientVideoPlayer.UpdateConnectionConfiguration(new List<KeyValuePair<string, string>>() { new KeyValuePair<string, string>(TOKEN_UPDATE_KEY, token) });
        }

        // Connects the ImageViewer to the server and camera Uri specified in paramters
        // Used for connecting to multicast cameras.
        public short ConnectMulticast(string adr, ushort p, XmlDocument cfg)
        {
            // Passing an ssrc of -1 and an empty privacy mask means neither is written into the
            // toolkit XML.
            ConnectMulticast2(adr, p, -1, cfg, String.Empty, 0);
            return 1;
        }

        public short ConnectMulticast2(string adr, ushort p, int ssrc, XmlDocument cfg, string privacyMask, int privacyMaskVersion)
        {
            PropertyChangedEvent(this, EventArgs.Empty);

            _cameraConfigurationXmlDocument = cfg;

            ExtractValuesFromCameraConfigurationXml(_cameraConfigurationXmlDocument,
                out XmlDocument toolkitConfigurationXml,
                out string serverUri,
                out string cameraId,
                out string token,
                out string streamId,
                out XmlDocument panoramicLensConfigurationXml);

            // The multicast address and port replace the server URI from the camera XML. For
            // example, address A and port 5000 give "A:5000". The value is formatted with the
            // invariant culture.
            serverUri = String.Format(CultureInfo.InvariantCulture, "{0}:{1}", adr, p);
            // A blank mask and the literal "none" both mean that no privacy_mask element is
            // written.
            var privacyMaskToUse = string.IsNullOrWhiteSpace(privacyMask) || privacyMask == "none" ? string.Empty : privacyMask;
            // Unlike the unicast path, any toolkit node in the camera XML is ignored here. The XML
            // is always built, with the multicast attribute set and the ssrc attribute written
            // when ssrc is 0 or more.
            toolkitConfigurationXml = BuildIsToolkitConfigurationXml(serverUri, true, ssrc, cameraId, token, _videoStreamAttributes, privacyMaskToUse, privacyMaskVersion, streamId, IMAGEQUALITY);
            _currentImageSynchronizationTag = 0;
            _smartClientVideoPlayer.Connect(toolkitConfigurationXml, panoramicLensConfigurationXml, BuildCompleteRenderingParameters(), serverUri, true);
            _panoramicLens = panoramicLensConfigurationXml != null;
            return 1;
        }

        public short GetConnectionStatus()
        {
            return (short)(Connected ? 1 : 0);
        }

        // Disconnect from the camera
        public void Disconnect()
        {
            // The zoom rectangle is set to the full frame in normalized units, so a later connect
            // starts unzoomed. Clearing the configuration document makes every Is...Supported
            // check return false. Setting Connected to false raises the response event if the
            // viewer was connected and the event is enabled.
            _smartClientVideoPlayer.DigitalZoomRectangle = new Rect(0, 0, 1, 1);
            _smartClientVideoPlayer.Disconnect();
            _cameraConfigurationXmlDocument = null;
            Connected = false;
        }

        // Disconnect from the camera
        public void DisconnectMulticast()
        {
            Disconnect();
        }

        // closing down the video player
        public void Close()
        {
            // Does nothing unless Initialize has run. It then undoes the work of Initialize and
            // the constructor, and clears _initialized, so a second Close does nothing.
            if (_initialized)
            {
                if (_parentWindow != null)
                {
                    _parentWindow.LocationChanged -= Win_LocationChanged;
                    _parentWindow = null;
                }

                SizeChanged -= ImageViewerDirectX_SizeChanged;

                // Raised while the player is still attached and subscribed, before any handlers
                // are removed.
                CloseEvent(this, EventArgs.Empty);

                _initialized = false;

                _smartClientVideoPlayer.PtzRectangleOperationPerformed -= _smartClientVideoPlayer_PtzRectangleOperationPerformed;
                _smartClientVideoPlayer.PtzScrollWheelPerformed -= _smartClientVideoPlayer_PtzScrollWheelPerformed;
                _smartClientVideoPlayer.PtzMoveStepPerformed -= _smartClientVideoPlayer_PtzMoveStepPerformed;
                _smartClientVideoPlayer.PtzMoveStartPerformed -= _smartClientVideoPlayer_PtzMoveStartPerformed;
                _smartClientVideoPlayer.PtzMoveStopPerformed -= _smartClientVideoPlayer_PtzMoveStopPerformed;
                _smartClientVideoPlayer.PtzCenterPerformed -= _smartClientVideoPlayer_PtzCenterPerformed;
                _smartClientVideoPlayer.PtzScaleZoomPerformed -= _smartClientVideoPlayer_PtzScaleZoomPerformed;
                _smartClientVideoPlayer.PtzVirtualJoystickPerformed -= _smartClientVideoPlayer_PtzVirtualJoystickPerformed;
                _smartClientVideoPlayer.PanoramicLensMovePerformed -= _smartClientVideoPlayer_PanoramicLensMovePerformed;
                _smartClientVideoPlayer.MouseMove -= _smartClientVideoPlayer_MouseMove;
                _smartClientVideoPlayer.MouseEnter -= _smartClientVideoPlayer_MouseEnter;
                _smartClientVideoPlayer.MouseLeave -= _smartClientVideoPlayer_MouseLeave;
                _smartClientVideoPlayer.MouseDown -= _smartClientVideoPlayer_MouseDown;
                _smartClientVideoPlayer.HeaderClicked -= _smartClientVideoPlayer_HeaderClicked;
                _smartClientVideoPlayer.VideoLiveStatusDataChanged -= _smartClientVideoPlayer_VideoLiveStatusDataChanged;
                _smartClientVideoPlayer.VideoImageChanged -= _smartClientVideoPlayer_VideoImageChanged;
                _smartClientVideoPlayer.MaskMaskChanged -= _smartClientVideoPlayer_MaskMaskChanged;
                _smartClientVideoPlayer.ConnectionStateChanged -= _smartClientVideoPlayer_ConnectionStateChanged;
                _smartClientVideoPlayer.Drop -= _smartClientVideoPlayer_Drop;

                ControllerManager.ApplicationController.KeyboardEvents.KeyDownEvent -= ApplicationController_KeyDownOrUpEvent;
                ControllerManager.ApplicationController.KeyboardEvents.KeyUpEvent -= ApplicationController_KeyDownOrUpEvent;

                // The two managers are null-checked before their handlers are removed, so Close
                // finishes even when they are gone.
                if (ControllerManager.ApplicationController.OptionManager != null)
                {
                    ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
                }
                if (ControllerManager.ApplicationController.PrivacyMaskManager != null)
                    ControllerManager.ApplicationController.PrivacyMaskManager.RemovableMasksLiftedChanged -= PrivacyMaskManager_RemovableMasksLiftedChanged;

                // The player is detached from this control first. A WPF element can have only one
                // logical parent, so a pooled player could not go into another viewer while it is
                // still this control's content.
                Content = null;

                // A pooled player is returned to a neutral state: no image, shape or element
                // overlays, no effect, and software rendering. Its event handlers were already
                // removed above. Without reuse the player is closed instead.
                if (ReuseVideoPlayes)
                {
                    _smartClientVideoPlayer.ImageOverlayRemoveAll();
                    _smartClientVideoPlayer.ShapesOverlayRemoveAll();
                    _smartClientVideoPlayer.FrameworkElementsOverlayRemoveAll();
                    _smartClientVideoPlayer.VideoEffect = null;
                    _smartClientVideoPlayer.VideoRenderMethod = RenderingMethod.SoftwareRendering;
                    _smartClientVideoPlayerCache.Add(_smartClientVideoPlayer);
                }
                else
                {
                    _smartClientVideoPlayer.Close();
                }
            }
        }

        // Sets header background color from the selected color
        public short SetHeaderShadeColors
            (byte sRedSelected, byte sGreenSelected, byte sBlueSelected,
             byte sRedUnselected, byte sGreenUnselected, byte sBlueUnselected, short sFading)
        {
            // Sets the header background from the selected RGB triple.
            _smartClientVideoPlayer.HeaderBackgroundColor = Color.FromRgb(sRedSelected, sGreenSelected, sBlueSelected);
            return 1;
        }

        // Sets Headertext color
        public short SetHeaderFontColors
            (byte sRedSelected, byte sGreenSelected, byte sBlueSelected,
             byte sRedSelectedShadow, byte sGreenSelectedShadow, byte sBlueSelectedShadow, short bEnableSelectedShadow,
             byte sRedUnselected, byte sGreenUnselected, byte sBlueUnselected,
             byte sRedUnselectedShadow, byte sGreenUnselectedShadow, byte sBlueUnselectedShadow, short bEnableUnselectedShadow)
        {
            // Sets the header text color from the selected RGB triple.
            _smartClientVideoPlayer.HeaderForegroundColor = Color.FromRgb(sRedSelected, sGreenSelected, sBlueSelected);
            return 1;
        }

        public short EnableAllOverlayedTexts(short bEnable)
        {
            // Passes bBlank as 0, so enabled texts are shown over the faded image rather than on a
            // blank background.
            return EnableAllOverlayedTexts2(bEnable, 0);
        }

        public short EnableAllOverlayedTexts2(short bEnable, short bBlank)
        {
            // Calls EnableOverlayedText2 once for every enum value. Ids without a mapped state
            // text, such as NotInitialized, are skipped there.
            foreach (OverlayedTextIds id in Enum.GetValues(typeof(OverlayedTextIds)))
            {
                EnableOverlayedText2(id, bEnable, bBlank);
            }
            return 1;
        }

        public short EnableOverlayedText(OverlayedTextIds sID, short bEnable)
        {
            return EnableOverlayedText2(sID, bEnable, 0);
        }

        public short EnableOverlayedText2(OverlayedTextIds sID, short bEnable, short bBlank)
        {
            StateTextId? stateTextId = null;
            // Maps the interface's text ids onto the player's state text ids. Two ids can share
            // one target: ConnectionRefused and ConnectionFailed both map to
            // StateTextId.ConnectionFailed, so the later of two calls decides how that text looks.
            // NotInitialized, NotConnected and any unlisted id map to nothing, and the player is
            // not touched.
            switch (sID)
            {
                case OverlayedTextIds.ConnectionFailed:
                    stateTextId = StateTextId.ConnectionFailed;
                    break;
                case OverlayedTextIds.Connecting:
                    stateTextId = StateTextId.Connecting;
                    break;
                case OverlayedTextIds.Connected:
                    stateTextId = StateTextId.Connected;
                    break;
                case OverlayedTextIds.BeforeDatabaseStart:
                    stateTextId = StateTextId.BeforeDatabaseStart;
                    break;
                case OverlayedTextIds.AfterDatabaseEnd:
                    stateTextId = StateTextId.AfterDatabaseEnd;
                    break;
                case OverlayedTextIds.ConnectionRefused:
                    stateTextId = StateTextId.ConnectionFailed;
                    break;
                case OverlayedTextIds.ConnectionLost:
                    stateTextId = StateTextId.ConnectionLost;
                    break;
                case OverlayedTextIds.NoImagesInDatabase:
                    stateTextId = StateTextId.DatabaseEmpty;
                    break;
                case OverlayedTextIds.RunningOutOfDiskSpace:
                    stateTextId = StateTextId.ServerRunningOutOfDiskSpace;
                    break;
                case OverlayedTextIds.CameraConnectionLost:
                    stateTextId = StateTextId.CameraConnectionLost;
                    break;
                case OverlayedTextIds.DatabaseFailed:
                    stateTextId = StateTextId.CameraDatabaseFail;
                    break;
                case OverlayedTextIds.LiveFeedStoppedCausedByNoMotion:
                    stateTextId = StateTextId.ClientLiveFeedStopped;
                    break;
                case OverlayedTextIds.ImmerVisionEnabledButFailedToInitialize:
                    stateTextId = StateTextId.PanoramicDewarpFailed;
                    break;
                case OverlayedTextIds.InGap:
                    stateTextId = StateTextId.InGap;
                    break;
                case OverlayedTextIds.CameraFeedStopped:
                    stateTextId = StateTextId.CameraLiveFeedStopped;
                    break;
                case OverlayedTextIds.NotInitialized:
                    break;
                case OverlayedTextIds.NotConnected:
                    break;
            }
            // A bEnable of 0 hides the text whatever bBlank is. A nonzero bEnable together with a
            // nonzero bBlank shows the text on a blank background, and otherwise over the faded
            // image. For example, (InGap, 1, 0) gives ShowOnFadedImage and (InGap, 0, 1) gives
            // Hidden.
            if (stateTextId.HasValue)
            {
                var stateTextAppearance = StateTextAppearance.Hidden;
                if (bEnable != 0)
                {
                    if (bBlank != 0)
                        stateTextAppearance = StateTextAppearance.ShowOnBlank;
                    else if (stateTextId.Value == StateTextId.BeforeDatabaseStart || stateTextId.Value == StateTextId.AfterDatabaseEnd || stateTextId.Value == StateTextId.InGap || stateTextId.Value == StateTextId.ClientLiveFeedStopped)
                        stateTextAppearance = StateTextAppearance.ShowOnFadedImage;
                    else
                        stateTextAppearance = StateTextAppearance.ShowOnFadedImage;
                }
                _smartClientVideoPlayer.SetStateTextAppearance(stateTextId.Value, stateTextAppearance);
            }

            return 1;
        }

        // Shows or hides the Header of the image
        public short SetShowImageHeaderStatus(short bEnable, short bDisplayCameraName, short bDisplayImageTimestamp, short bDisplayLiveIndicator)
        {
            // All four flags are stored first, and then visibility and header options are
            // recomputed from every stored flag. Because of this, the order of the header setter
            // calls does not change the result.
            _showImageHeaderStatus = (bEnable != 0);
            _showImageHeaderCameraNameStatus = (bDisplayCameraName != 0);
            _showImageHeaderFrameTimestampStatus = (bDisplayImageTimestamp != 0);
            _showImageHeaderLiveIndicator = bDisplayLiveIndicator != 0;
            UpdateHeaderHeaderIsVisible();
            UpdateHeaderOptions();
            return 1;
        }

        public short SetShowNewImageSignalStatus(short bEnable)
        {
            // This flag has effect only while the live indicator flag is on, because
            // UpdateHeaderOptions clears the new-image signal whenever the live indicator is off.
            _showImageHeaderNewImageSignalStatus = (bEnable != 0);
            UpdateHeaderOptions();
            return 1;
        }

        // Shows or hides the Header of the image
        public short SetSuppressTitlebar(short bSuppress)
        {
            // Recomputes visibility only. The header options keep the values set by the
            // show-header calls.
            _suppressImageHeaderStatus = (bSuppress != 0);
            UpdateHeaderHeaderIsVisible();
            return 1;
        }

        // Sets whether this image viewer is the selected image viewer or not
        public bool IsSelected { get; private set; }

        public bool IsHidden
        {
            get
            {
                return _smartClientVideoPlayer.IsHidden;
            }
            set
            {
                _smartClientVideoPlayer.IsHidden = value;
            }
        }

        // Sets whether this image viewer is the selected image viewer or not
        public short SetSelectedStatus(short bEnable)
        {
            // Selection matters only for camera PTZ. UpdatePtzMode turns the Manual... modes off
            // for an unselected viewer, while the digital zoom and panoramic modes ignore
            // selection.
            IsSelected = bEnable != 0;
            UpdatePtzMode();
            return 1;
        }

        // Enables or disables the ImageViewer firing the OnImageOrPaintSizeChanged event.
        public short SetOnImageOrPaintSizeChangedEventStatus(short bEnable)
        {
            _onImageOrPaintSizeChangedEventStatus = (bEnable != 0);
            return 1;
        }

        public short SetMaintainImageAspectRatioStatus(short bEnable)
        {
            var maintainImageAspectRatio = (bEnable != 0);
            // The player property is written only when the value actually changes.
            if (_smartClientVideoPlayer.VideoKeepAspectRatio != maintainImageAspectRatio)
            {
                _smartClientVideoPlayer.VideoKeepAspectRatio = maintainImageAspectRatio;
            }
            return 1;
        }

        public void SetAdaptiveStreaming(bool adaptiveStreaming)
        {
            // Changes only: this pushes just this one parameter to the running player, and the
            // stored field is also what the next connect sends.
            if (_adaptiveStreaming != adaptiveStreaming)
            {
                _adaptiveStreaming = adaptiveStreaming;
                _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter>() { new RenderingParameterAdaptiveStreaming(_adaptiveStreaming) });
            }
        }

        public void SetAdaptivePlayback(bool adaptivePlayback)
        {
            if (_adaptivePlayback != adaptivePlayback)
            {
                _adaptivePlayback = adaptivePlayback;
                _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter>() { new RenderingParameterAdaptivePlayback(_adaptivePlayback) });
            }
        }

        /// <summary>
        /// Sets method for rendering video.
        /// </summary>
        /// <param name="renderMethod"></param>
        public void SetVideoRenderMethod(RenderingMethod renderMethod)
        {
            _smartClientVideoPlayer.VideoRenderMethod = renderMethod;
        }
        public void SetTopMostOverlay(FrameworkElement topMostOverlay)
        {
            _smartClientVideoPlayer.TopMostOverlay = topMostOverlay;
        }

        public void SetHardwareAcceleration(bool hardwareAcceleration)
        {
            if (_hardwareAcceleration != hardwareAcceleration)
            {
                _hardwareAcceleration = hardwareAcceleration;
                // Goes through SelectHardwareAccelleration, so the configured decoder priority
                // applies here exactly as it does on connect.
                _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter>() { SelectHardwareAccelleration(hardwareAcceleration) });
            }
        }

        public short SetRenderingOptions(string bstrRenderingOptions)
        {
            // A changed string is parsed at once. The field is updated before parsing, so a parse
            // exception leaves it holding the new string even though the player never received the
            // new value.
            if (_bstrRenderingOptions != bstrRenderingOptions)
            {
                _bstrRenderingOptions = bstrRenderingOptions;
                _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter>() { new RenderingParameterPreferredDeinterlaceMode(RenderingOptionsToDeinterlaceMode(bstrRenderingOptions)) });
            }
            return 1;
        }

        // Start live streaming from now, the method Connect need to be called first.
        public short LiveStartMulticast()
        {
            // The multicast live calls go through the same path as the unicast ones.
            return LiveStart();
        }

        // Start live streaming from now, the method Connect need to be called first.
        public short LiveStart()
        {
            // The mask overlay from SetImageOverlay is removed by the live calls, by
            // SetPlaybackValues and by the GoTo, Next, Previous, Begin and End family.
            // StartLiveEvent listeners receive PassToActiveX set to true and can clear it to
            // handle the start themselves, and then the player is not told to start.
            ClearImageOverlay();
            var eventArgs = new ImageViewerEventArgs() { PassToActiveX = true };
            StartLiveEvent(this, eventArgs);
            if (eventArgs.PassToActiveX)
            {
                _smartClientVideoPlayer.LiveStart();
            }
            return 1;
        }

        // Stop live streaming
        public short LiveStopMulticast()
        {
            return LiveStop();
        }

        // Stop live streaming
        public short LiveStop()
        {
            ClearImageOverlay();
            var eventArgs = new ImageViewerEventArgs() { PassToActiveX = true };
            StopLiveEvent(this, eventArgs);
            // The tag is raised only when the player was really told to stop. A listener that
            // takes over the stop therefore leaves the tag unchanged.
            if (eventArgs.PassToActiveX)
            {
                _smartClientVideoPlayer.LiveStop();
                // After the stop, the tag is raised and handed to the player, so frames still
                // arriving with the old, lower tag are dropped in VideoImageChanged. For example,
                // tag 3 becomes 4, and a late frame tagged 3 is ignored.
                _currentImageSynchronizationTag++;
                _smartClientVideoPlayer.SetImageSynchronizationTag(_currentImageSynchronizationTag);
            }
            return 1;
        }

        /// <summary>
        /// Enables or disables firing of the OnLiveInformationStatePackageChanged delegate
        /// </summary>
        /// <param name="bEnable">Whether the event should be enabled or not</param>
        /// <returns></returns>
        public short SetOnLiveInformationStatePackageChangedEventStatus(short bEnable)
        {
            _onLiveInformationStatePackageChangedEventStatus = (bEnable != 0);
            return 1;
        }

        /// <summary>
        /// Enables or disables firing of the OnImageReceived delegate
        /// </summary>
        /// <param name="bEnable">Whether the event should be enabled or not</param>
        /// <returns></returns>
        public short SetOnImageReceivedEventStatus(short bEnable)
        {
            _onImageReceivedEventStatus = (bEnable != 0);
            return 1;
        }

        public short SetVideoStreamAttributes(string bstrAttributesString)
        {
            var newVideoStreamAttributes = new List<KeyValuePair<string, string>>();

            // Parses space-separated key=value pairs and removes the quotes. For example,
            // width="640" height="480" gives (width, 640) and (height, 480). A token without '='
            // makes keyValue[1] throw IndexOutOfRangeException, and a quoted value that contains a
            // space is split into separate tokens.
            string[] arr = bstrAttributesString.Split(' ');
            foreach (var attribute in arr)
            {
                var keyValue = attribute.Split('=');
                string key = keyValue[0].Replace("\"", string.Empty);
                string value = keyValue[1].Replace("\"", string.Empty);
                newVideoStreamAttributes.Add(new KeyValuePair<string, string>(key, value));
            }

            // Before a connect, the whole parsed list replaces the stored attributes, including
            // keys that appear more than once.
            if (!Connected)
            {
                //SetVideoStreamAttributes is called before calling connect, so we save the attributes for inclusion in the completed IS Toolkit configuration XML.
                _videoStreamAttributes = newVideoStreamAttributes;
            }
            else
            {
                // Once connected, only keys that were already known at connect time are looked at.
                // A changed value replaces the stored pair and is sent under the key from
                // BuildVideoStreamAttributeUpdateKey, which matches the update_key in the toolkit
                // XML. New keys and unchanged values are ignored. For example, with width=640
                // stored, "width=800 depth=8" sends only width=800.
                var connectionConfiguration = new List<KeyValuePair<string, string>>();
                foreach (var newVideoStreamAttribute in newVideoStreamAttributes)
                {
                    if (_videoStreamAttributes.Count(x => x.Key == newVideoStreamAttribute.Key) > 0)
                    {
                        // Single throws InvalidOperationException if the stored list holds this
                        // key more than once.
                        var oldAttribute = _videoStreamAttributes.Single(x => x.Key == newVideoStreamAttribute.Key);
                        if (oldAttribute.Value != newVideoStreamAttribute.Value)
                        {
                            _videoStreamAttributes.Remove(oldAttribute);
                            _videoStreamAttributes.Add(newVideoStreamAttribute);
                            connectionConfiguration.Add(new KeyValuePair<string, string>(BuildVideoStreamAttributeUpdateKey(newVideoStreamAttribute.Key), newVideoStreamAttribute.Value));
                        }
                    }
                }
                if (connectionConfiguration.Any())
                {
                    _smartClientVideoPlayer.UpdateConnectionConfiguration(connectionConfiguration);
                }
            }
            return 1;
        }

        /// <summary>
        /// For example, the key width becomes "width_VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY", the same
        /// string written into the toolkit XML's update_key attribute.
        /// </summary>
        private static string BuildVideoStreamAttributeUpdateKey(string videoStreamAttributeKey)
        {
            return videoStreamAttributeKey + "_" + VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY;
        }

        public void SetPlaybackValues(DateTime time, double speed)
        {
            ClearImageOverlay();
            // The throttler decides whether this call reaches the player at all. When it does, the
            // throttler's Time and Speed are used, not the arguments.
            var doPlayback = _playbackThrottler.SetPlaybackValues(time, speed);
            if (doPlayback)
            {
                _smartClientVideoPlayer.PlaybackPlay(_playbackThrottler.Time, _playbackThrottler.Speed);
                // A speed argument within 1e-10 of zero raises the tag, so frames from the
                // playback that was running before are ignored from then on.
                if (Math.Abs(speed) < 1e-10)
                {
                    _currentImageSynchronizationTag++;
                    _smartClientVideoPlayer.SetImageSynchronizationTag(_currentImageSynchronizationTag);
                }
            }
        }

        /// <summary>
        /// Only removes the mask overlay. Moving to a time is done by GoTo.
        /// </summary>
        public short SetGotoTime(double dGotoTime)
        {
            ClearImageOverlay();
            return 1;
        }

        /// <summary>
        /// Returns current display image timestamp in Milliseconds.
        /// </summary>
        /// <returns>Current display image timestamp in Milliseconds.</returns>
        public double GetCurrentImageTimestamp()
        {
            // Returns 0 when there is no image info, when the image time is DateTime.MinValue, or
            // when it equals the not-available marker. Otherwise it returns the image time
            // converted to a double by TimeConverter, which GoTo converts back with
            // TimeConverter.FromDouble.
            if (_smartClientVideoPlayer.VideoImageInfo != ImageInfo.Empty)
            {
                if (_smartClientVideoPlayer.VideoImageInfo.ImageTime != DateTime.MinValue)
                {
                    if (_smartClientVideoPlayer.VideoImageInfo.ImageTime != IMAGE_NOT_AVAILABLE_DATETIME)
                    {
                        return VideoOS.RemoteClient.Application.Common.TimeConverter.ToDouble(_smartClientVideoPlayer.VideoImageInfo.ImageTime);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Gets image info about the current displayed image in the ImageViewer.
        /// </summary>
        /// <returns>Instance of ImageInfo describing the current displayed image.</returns>
        public ImageInfo GetCurrentImageInfo()
        {
            return (_smartClientVideoPlayer.VideoImageInfo);
        }

        /// <summary>
        /// Enables or disables firing of the OnRecordedImageDisplayed delegate
        /// </summary>
        /// <param name="bEnable">Whether the event should be enabled or not</param>
        /// <returns></returns>
        public short SetOnRecordedImageDisplayedEventStatus(short bEnable)
        {
            _onRecordedImageDisplayedEventStatus = (bEnable != 0);
            return 1;
        }

        // Stop browse modus
        public short StopBrowse()
        {
            // StopBrowse and StartBrowse only remove the mask overlay and send nothing to the
            // player.
            ClearImageOverlay();
            return 1;
        }

        // Start browse modus
        public short StartBrowse()
        {
            ClearImageOverlay();
            return 1;
        }

        /// <summary>
        /// Goto specific time
        /// </summary>
        /// <param name="nImageMilliseconds">Time in milliseconds</param>
        public short GoTo(double nImageMilliseconds)
        {
            ClearImageOverlay();
            // Converts the millisecond value back into a DateTime, the reverse of
            // GetCurrentImageTimestamp, before telling the player to move there.
            _smartClientVideoPlayer.PlaybackMoveTo(TimeConverter.FromDouble(nImageMilliseconds));
            return 1;
        }

        // Show the next image
        public short Next()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMoveNext();
            return 1;
        }

        public short Previous()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMovePrevious();
            return 1;
        }

        public short NextSequence()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMoveNextSequence();
            return 1;
        }

        public short PreviousSequence()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMovePreviousSequence();
            return 1;
        }

        // Show the first image
        public short Begin()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMoveFirst();
            return 1;
        }

        public short End()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMoveLast();
            return 1;
        }

        public void ResetBrowseCache(DateTime fromTime, DateTime toTime, DateTime currentTime)
        {
            // Asks the player to clear its cached playback data for the range from fromTime to
            // toTime.
            _smartClientVideoPlayer.PlaybackClearCache(fromTime, toTime);
        }

        public short SetBufferingParameters(string bstrBufferingParameters)
        {
            // Buffer time and decoding threads both come from the same XML, so both are worked out
            // again and pushed together when the string changes. A missing node gives zero buffer
            // time or -1 threads.
            if (_bstrBufferingParameters != bstrBufferingParameters)
            {
                _bstrBufferingParameters = bstrBufferingParameters;
                var renderingParameters = new List<IRenderingParameter>();
                renderingParameters.Add(new RenderingParameterBufferTime(BufferingParametersToBufferTime(_bstrBufferingParameters)));
                renderingParameters.Add(new RenderingParameterNumberOfDecodingThreads(BufferingParametersToNumberOfDecodingThreads(_bstrBufferingParameters)));
                _smartClientVideoPlayer.UpdateRenderingParameters(renderingParameters);
            }
            return 1;
        }

        public event EventHandler OnPanoramicLensMove;

        // Enables or disables the ImageViewer firing the OnImageMouseControlledPtzEvent event.
        public short SetOnMouseControlledPtzEventStatus(short bEnabled)
        {
            // One flag gates the center, scale-zoom, rectangle, move and virtual-joystick
            // forwarding. Scroll wheel forwarding has its own flag.
            _onMouseControlledPtzEventStatus = (bEnabled != 0);
            return 1;
        }

        public short PtzDown()
        {
            // Every Ptz direction method follows the same rule. On a panoramic lens connection it
            // moves the dewarped view. Otherwise, if digital zoom is enabled and an image is shown
            // (status neither Clear nor Freeze), it moves the digital zoom rectangle. In every
            // other case nothing moves and 0 is returned, so here the return value does report
            // whether the move was handled.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Down);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Down);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short PtzDownLeft()
        {
            // Same panoramic, then digital zoom, then 0 rule as PtzDown, with the DownLeft action.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.DownLeft);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.DownLeft);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short PtzDownRight()
        {
            // Same rule as PtzDown, with the DownRight action.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.DownRight);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.DownRight);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short PtzHome()
        {
            // Same rule as PtzDown, with the Home action sent to the panoramic view or to the
            // digital zoom.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Home);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Home);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short PtzLeft()
        {
            // Same rule as PtzDown, with the Left action.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Left);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Left);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short PtzRight()
        {
            // Same rule as PtzDown, with the Right action.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Right);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Right);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short PtzUp()
        {
            // Same rule as PtzDown, with the Up action.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Up);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Up);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short PtzUpLeft()
        {
            // Same rule as PtzDown, with the UpLeft action.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.UpLeft);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.UpLeft);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short PtzUpRight()
        {
            // Same rule as PtzDown, with the UpRight action.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.UpRight);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.UpRight);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short PtzZoomIn()
        {
            // Same rule as PtzDown, with the In action. Without a panoramic lens or an image shown
            // with digital zoom, 0 is returned.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.In);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.In);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short PtzZoomOut()
        {
            // Same rule as PtzDown, with the Out action.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Out);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Out);
            }
            else
            {
                return 0;
            }
            return 1;
        }

        public short GetPtzRectangleAbsolute(ref short pnRefWidth, ref short pnRefHeight, ref short pnLeft, ref short pnTop, ref short pnRight, ref short pnBottom)
        {
            // Reports the digital zoom rectangle in a 0..32767 reference space: each normalized
            // edge is multiplied by 32767 and truncated. For example, a rectangle from 0.25 to
            // 0.75 gives left 8191 and right 24575. An empty rectangle is reported as the full
            // frame, 0 to 32767.
            pnRefWidth = 32767;
            pnRefHeight = 32767;
            Rect zoomRectangle = _smartClientVideoPlayer.DigitalZoomRectangle;
            if (zoomRectangle != Rect.Empty)
            {
                pnLeft = (short)(32767.0 * zoomRectangle.Left);
                pnTop = (short)(32767.0 * zoomRectangle.Top);
                pnRight = (short)(32767.0 * zoomRectangle.Right);
                pnBottom = (short)(32767.0 * zoomRectangle.Bottom);
            }
            else
            {
                pnLeft = 0;
                pnTop = 0;
                pnRight = 32767;
                pnBottom = 32767;
            }
            return 1;
        }

        public short GetPtzActualRectangleAbsolute(ref short pnRefWidth, ref short pnRefHeight, ref short pnLeft, ref short pnTop, ref short pnRight, ref short pnBottom)
        {
            pnRefWidth = 32767;
            pnRefHeight = 32767;
            // Same conversion as GetPtzRectangleAbsolute, but it reads DigitalZoomActualRectangle
            // instead of DigitalZoomRectangle.
            Rect zoomRectangle = _smartClientVideoPlayer.DigitalZoomActualRectangle;
            if (zoomRectangle != Rect.Empty)
            {
                pnLeft = (short)(32767.0 * zoomRectangle.Left);
                pnTop = (short)(32767.0 * zoomRectangle.Top);
                pnRight = (short)(32767.0 * zoomRectangle.Right);
                pnBottom = (short)(32767.0 * zoomRectangle.Bottom);
            }
            else
            {
                pnLeft = 0;
                pnTop = 0;
                pnRight = 32767;
                pnBottom = 32767;
            }
            return 1;
        }

        public short PtzRectangleAbsolute(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom)
        {
            // Does nothing when digital zoom is disabled, and returns 1 either way. The
            // coordinates are divided by the reference size and each edge is clamped to 0..1. For
            // example, ref 1000x1000 with left 200, top -50, right 900 and bottom 600 gives the
            // rectangle (0.2, 0, 0.7, 0.6) as x, y, width, height.
            if (_digitalZoomEnabledStatus)
            {
                double left = (double)nLeft / nRefWidth;
                double top = (double)nTop / nRefHeight;
                double right = (double)nRight / nRefWidth;
                double bottom = (double)nBottom / nRefHeight;

                left = Math.Min(Math.Max(left, 0.0), 1.0);
                top = Math.Min(Math.Max(top, 0.0), 1.0);
                right = Math.Min(Math.Max(right, 0.0), 1.0);
                bottom = Math.Min(Math.Max(bottom, 0.0), 1.0);

                // Forces right >= left and bottom >= top, so a reversed rectangle collapses to
                // zero width or height instead of giving a negative size. For example, left 0.6
                // with right 0.4 becomes a width of 0.
                right = Math.Max(left, right);
                bottom = Math.Max(top, bottom);

                _smartClientVideoPlayer.DigitalZoomRectangle = new Rect(left, top, right - left, bottom - top);
            }
            return 1;
        }

        public short PtzRectangle(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom)
        {
            return PtzRectangleAbsolute(nRefWidth, nRefHeight, nLeft, nTop, nRight, nBottom);
        }

        public short PtzCenter(short nRefWidth, short nRefHeight, short nCenterX, short nCenterY, short nZoom)
        {
            if (_digitalZoomEnabledStatus)
            {
                // Centers a zoom rectangle on the given point. A positive nZoom sets both sides to
                // 1 - nZoom/1000 of the frame, so 500 gives half the width and half the height. A
                // negative nZoom keeps the current actual size and only moves the center. A zero
                // nZoom gives full-frame sides, and if no actual rectangle exists it does nothing
                // at all.
                if (nZoom > 0 || _smartClientVideoPlayer.DigitalZoomActualRectangle != Rect.Empty)
                {
                    //Calculate width and height
                    double width = nZoom < 0 ? _smartClientVideoPlayer.DigitalZoomActualRectangle.Width : 1.0 - (double)nZoom / 1000;
                    double height = nZoom < 0 ? _smartClientVideoPlayer.DigitalZoomActualRectangle.Height : 1.0 - (double)nZoom / 1000;

                    if (Math.Abs(width - 1.0) < 1e-10 && Math.Abs(height) < 1e-10)
                    {
                        _smartClientVideoPlayer.DigitalZoomRectangle = Rect.Empty;
                    }
                    else
                    {
                        //Calculate optimal starting offset
                        double offsetX = ((double)nCenterX / nRefWidth) - width / 2.0;
                        double offsetY = ((double)nCenterY / nRefHeight) - height / 2.0;

                        //Shift rectangle to a position of opitmal value 
                        double right = offsetX + width;
                        double bottom = offsetY + height;
                        // The shifts move the rectangle back inside the frame while keeping its
                        // size. The clamps that follow only trim it when it is larger than the
                        // frame.
                        if (offsetX < 0.0)
                        {
                            right += -offsetX;
                            offsetX = 0.0;
                        }
                        if (offsetY < 0.0)
                        {
                            bottom += -offsetY;
                            offsetY = 0.0;
                        }
                        if (right > 1.0)
                        {
                            offsetX -= right - 1.0;
                            right = 1.0;
                        }
                        if (bottom > 1.0)
                        {
                            offsetY -= bottom - 1.0;
                            bottom = 1.0;
                        }
                        //Adjust rectangle to be strictly within camera
                        offsetX = Math.Max(0.0, offsetX);
                        offsetY = Math.Max(0.0, offsetY);
                        right = Math.Min(1.0, right);
                        bottom = Math.Min(1.0, bottom);

                        // The result is stored as origin and size in normalized units, the same
                        // form that PtzRectangleAbsolute writes.
                        _smartClientVideoPlayer.DigitalZoomRectangle = new Rect(offsetX, offsetY, right - offsetX, bottom - offsetY);
                    }
                }
            }
            return 1;
        }

        public short SetAllowMouseControlledPtzStatus(short bEnable)
        {
            // Turning mouse PTZ off makes UpdatePtzMode return Off, whatever the other flags are.
            _allowMouseControlledPtzStatus = (bEnable != 0);
            UpdatePtzMode();
            return 1;
        }

        public short EnableVirtualJoystickPTZ(short bEnable)
        {
            // The joystick is preferred over rectangle modes in UpdatePtzMode only while Shift is
            // not held. For camera PTZ it also needs the camera XML to declare joystick support.
            _virtualJoystickEnabledStatus = bEnable != 0;
            UpdatePtzMode();
            return 1;
        }

        public short SetDigitalZoomEnabledStatus(short bEnable)
        {
            // Digital zoom takes precedence over panoramic and camera PTZ modes in UpdatePtzMode,
            // so the mode is recomputed on every change.
            _digitalZoomEnabledStatus = (bEnable != 0);
            UpdatePtzMode();
            if (!_digitalZoomEnabledStatus)
            {
                // Disabling digital zoom also removes any zoom, so the full image is shown again.
                _smartClientVideoPlayer.DigitalZoomRectangle = Rect.Empty;
            }
            return 1;
        }

        public short GetDigitalZoomEnabledStatus()
        {
            return _digitalZoomEnabledStatus ? (short)1 : (short)0;
        }

        public string PanoramicLensGetAbsolutePosition()
        {
            return _smartClientVideoPlayer.PanoramicLensGetAbsolutePosition();
        }

        public void PanoramicLensSetAbsolutePosition(string position)
        {
            _smartClientVideoPlayer.PanoramicLensSetAbsolutePosition(position);
        }

        public short ClearMotionOccurredSignal()
        {
            _smartClientVideoPlayer.SignalClearMotionOccurred();
            return 1;
        }

        public short ClearAllSignals()
        {
            _smartClientVideoPlayer.SignalClearAll();
            return 1;
        }

        public short SetMouseControlledGridMaskSelectionSelectStatus(short bSelect)
        {
            // The grid mask calls map onto the player's Mask properties. User edits come back
            // through MaskMaskChanged as onGridMaskChanged.
            _smartClientVideoPlayer.MaskIsMasking = bSelect != 0;
            return 1;
        }

        public short GetGridSizeWidth()
        {
            // The player's mask size is truncated to short, for both width and height.
            return (short)_smartClientVideoPlayer.MaskSize.Width;
        }

        public short GetGridSizeHeight()
        {
            return (short)_smartClientVideoPlayer.MaskSize.Height;
        }

        public short SetOnGridMaskChangedEventStatus(short bEnable)
        {
            _onGridMaskChangedEventStatus = (bEnable != 0);
            return 1;
        }

        public short SetAllowMouseControlledGridMaskSelectionStatus(short bEnable)
        {
            _smartClientVideoPlayer.MaskIsEnabled = bEnable != 0;
            return 1;
        }

        public short SetGridMaskClickOutsideAction(Action clickOutsideAction)
        {
            // The player calls this action when the user clicks outside the grid mask area.
            _smartClientVideoPlayer.MaskClickOutsideAction = clickOutsideAction;
            return 1;
        }

        public short SetGridSize(short nWidth, short nHeight)
        {
            // Width and height become a System.Drawing.Size for the player, whose mask cells are
            // counted in these units.
            _smartClientVideoPlayer.MaskSize = new System.Drawing.Size(nWidth, nHeight);
            return 1;
        }


        public short SetGridMask(string strMask)
        {
            _smartClientVideoPlayer.MaskMask = strMask;
            return 1;
        }

        public string GetGridMask()
        {
            return _smartClientVideoPlayer.MaskMask;
        }

        public short SetShowGridStatus(short bEnable)
        {
            _smartClientVideoPlayer.MaskIsVisible = bEnable != 0;
            return 1;
        }

        public short InvertGridMask()
        {
            _smartClientVideoPlayer.MaskInvert();
            return 1;
        }

        public short SetGridMaskHidden(short bHidden)
        {
            _smartClientVideoPlayer.MaskIsHidden = bHidden != 0;
            return 1;
        }

        public short SetImageOverlay(short nWidth, short nHeight, string strMask, short bAutoDisableOnNavigation)
        {
            ClearImageOverlay();
            // Draws the mask string as a bitmap. strMask holds nWidth*nHeight characters row by
            // row, and every character other than '0' becomes a colored pixel. Rows are read
            // bottom-up unless the image is flipped vertically, and columns right-to-left when it
            // is flipped horizontally, so the overlay lines up with the displayed image. For
            // example, a 2x2 mask "1000" without flips marks pixel (0, 1), the bottom-left one.
            var isFlippedHorizontally = _smartClientVideoPlayer.VideoImageInfo.IsFlippedHorizontally;
            var isFlippedVertically = _smartClientVideoPlayer.VideoImageInfo.IsFlippedVertically;
            // The new bitmap starts with every pixel set to zero, so cells whose character is '0'
            // stay transparent.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(nWidth, nHeight);
            for (var y = 0; y < nHeight; y++)
            {
                var executeY = isFlippedVertically ? y : (nHeight - 1 - y);
                for (var x = 0; x < nWidth; x++)
                {
                    var executeX = isFlippedHorizontally ? (nWidth - 1 - x) : x;

                    // A string shorter than nWidth*nHeight makes this index throw
                    // IndexOutOfRangeException.
                    char mask = strMask[executeY * nWidth + executeX];

                    if (mask != '0')
                    {
                        bitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(119, 255, 0));
                    }
                }
            }
            // The overlay follows digital zoom, is scaled to the rendered image and is drawn at
            // 0.6 opacity, so the mask stretches over the video and zooms with it.
            var renderParameters = new ImageOverlayRenderParameters()
            {
                Placement = VideoOS.UI.Common.WPF.VideoPlayer.OverlayPlacement.FollowDigitalZoom,
                Opacity = 0.6,
                PositionOffsetAbsolute = new Point(0, 0),
                PositionOriginRelative = new Point(0, 0),
                PositionRelative = new Point(0, 0),
                ScaleMode = ImageOverlayScaleMode.RenderedImage,
                ScaleX = 1,
                ScaleY = 1,
                ZOrder = 1
            };
            // The id is kept so that ClearImageOverlay, called first here and by the navigation
            // and live calls, can remove this overlay again.
            this._imageOverlayId = _smartClientVideoPlayer.ImageOverlayAdd(bitmap, renderParameters);
            return 1;
        }

        private void ClearImageOverlay()
        {
            // Guid.Empty marks that there is no overlay, so repeated calls do nothing.
            if (_imageOverlayId != Guid.Empty)
            {
                _smartClientVideoPlayer.ImageOverlayRemove(_imageOverlayId);
                _imageOverlayId = Guid.Empty;
            }
        }


        // Enables or disables the ImageViewer firing the OnMouseHover event.
        public short SetOnMouseHoverEventStatus(short bEnable)
        {
            _onMouseHoverEventStatus = (bEnable != 0);
            return 1;
        }

        // Enables or disables the ImageViewer firing the OnMouseLeave event.
        public short SetOnMouseLeaveEventStatus(short bEnable)
        {
            _onMouseLeaveEventStatus = (bEnable != 0);
            return 1;
        }

        // Enables or disables the ImageViewer firing the OnClick event.
        public short SetOnClickEventStatus(short bEnable)
        {
            _onClickEventStatus = (bEnable != 0);
            return 1;
        }

        // Enables or disables the ImageViewer firing the OnDoubleClick event.
        public short SetOnDoubleClickEventStatus(short bEnable)
        {
            _onDoubleClickEventStatus = (bEnable != 0);
            return 1;
        }

        // Enables or disables the ImageViewer firing the OnRightClick event.
        public short SetOnRightClickEventStatus(short bEnable)
        {
            _onRightClickEventStatus = (bEnable != 0);
            return 1;
        }

        // Enables or disables the ImageViewer firing the OnScrollWheel event.
        public short SetOnScrollWheelEventStatus(short bEnable)
        {
            _onScrollWheelEventStatus = (bEnable != 0);
            return 1;
        }

        // Enables or disables the ImageViewer firing the ImageMiddleButtonClickEvent event.
        public short SetOnMiddleButtonClickEventStatus(short bEnable)
        {
            _onMiddleButtonClickEventStatus = (bEnable != 0);
            return 1;
        }

        // Enables or disables the ImageViewer firing the OnClickInHeader event.
        public short SetOnClickInHeaderEventStatus(short bEnable)
        {
            _onClickInHeaderEventStatus = (bEnable != 0);
            return 1;
        }

        // Enables or disables the ImageViewer firing the OnMouseMove event.
        public short SetOnMouseMoveEventStatus(short bEnable)
        {
            _onMouseMoveEventStatus = (bEnable != 0);
            return 1;
        }

        #region Private data

        /// <summary>
        /// Event gates, all false at first. Each player event handler checks its flag before
        /// raising the public event, so nothing is raised until the matching Set...EventStatus
        /// call.
        /// </summary>
        private bool _onConnectResponseReceivedEventStatus;
        private bool _onImageOrPaintSizeChangedEventStatus;
        private bool _onLiveInformationStatePackageChangedEventStatus;
        private bool _onImageReceivedEventStatus;
        private bool _onRecordedImageDisplayedEventStatus;

        private bool _onMouseControlledPtzEventStatus;
        private bool _onGridMaskChangedEventStatus;

        /// <summary>
        /// Mouse gates. Double click is checked only inside the click gate in the MouseDown
        /// handler.
        /// </summary>
        private bool _onMouseHoverEventStatus;
        private bool _onMouseLeaveEventStatus;
        private bool _onClickEventStatus;
        private bool _onDoubleClickEventStatus;
        private bool _onRightClickEventStatus;
        private bool _onScrollWheelEventStatus;
        private bool _onMiddleButtonClickEventStatus;
        private bool _onClickInHeaderEventStatus;
        private bool _onMouseMoveEventStatus;

        /// <summary>
        /// Header state combined by UpdateHeaderHeaderIsVisible and UpdateHeaderOptions. The live
        /// indicator starts on and the other flags start off.
        /// </summary>
        private bool _showImageHeaderStatus;

        private bool _showImageHeaderCameraNameStatus;
        private bool _showImageHeaderFrameTimestampStatus;
        private bool _suppressImageHeaderStatus;
        private bool _showImageHeaderNewImageSignalStatus;

        /// <summary>
        /// Inputs to UpdatePtzMode, together with _panoramicLens, _shiftPressed and IsSelected.
        /// </summary>
        private bool _allowMouseControlledPtzStatus;
        private bool _digitalZoomEnabledStatus;
        private bool _virtualJoystickEnabledStatus;

        private bool _panoramicLens;

        /// <summary>
        /// The last viewport size and source image size seen. VideoImageChanged compares new values
        /// against these so that OnImageOrPaintSizeChanged is raised only on a change, and sets
        /// them to 0 when no image is shown.
        /// </summary>
        private int _paintWidth;
        private int _paintHeight;
        private int _imageWidth;
        private int _imageHeight;
        /// <summary>
        /// Static, and filled by ReadOptionSettings in every constructor. All viewers share it, and
        /// the static toolkit XML builder reads it.
        /// </summary>
        private static EnumOption _optionCameraFeedStoppedMessage;
        private bool _initialized;
        /// <summary>
        /// Updated only by the keyboard handler. While Shift is held, UpdatePtzMode switches to the
        /// alternative mode.
        /// </summary>
        private bool _shiftPressed;
        private Window _parentWindow;
        /// <summary>
        /// Raised on LiveStop and on zero-speed playback, and reset to 0 on every connect. Frames
        /// tagged lower than this are ignored.
        /// </summary>
        private int _currentImageSynchronizationTag;

        private SmartClientVideoPlayer _smartClientVideoPlayer;

        private XmlDocument _cameraConfigurationXmlDocument;

        /// <summary>
        /// Backing field for Connected. It should be written only through the property, so that the
        /// response event fires.
        /// </summary>
        private bool __connected;
        private bool _showImageHeaderLiveIndicator = true;

        private void _smartClientVideoPlayer_Drop(object sender, DragEventArgs e)
        {
            object dropData = null;

            if (e.Data.GetFormats().Length >= 0)
            {
                try
                {
                    // Takes only the first format on offer, with autoconversion. Any exception
                    // from GetData leaves dropData null, and the drop is then ignored.
                    dropData = e.Data.GetData(e.Data.GetFormats()[0], true);
                }
                catch (Exception)
                {
                    // Ignore errors
                }
            }

            if (dropData != null)
            {
                // The drop point is measured relative to the player, not to this control.
                Point dropPoint = e.GetPosition(_smartClientVideoPlayer);
                ImageViewerDrop(this, new DropEventArgs { DropData = dropData, DropPoint = dropPoint });
            }
        }

        private void Win_LocationChanged(object sender, EventArgs e)
        {
            // Both handlers forward to LocationOrSizeChanged. The window handler exists only when
            // Initialize found a parent window.
            FireLocationOrSizeChangedEvent(e);
        }

        private void ImageViewerDirectX_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            FireLocationOrSizeChangedEvent(e);
        }

        public FrameworkElement GetWpfControl()
        {
            // The viewer is itself the WPF element, so hosts place this control directly.
            return this;
        }

        public Thickness ControlsMargin
        {
            get
            {
                return _smartClientVideoPlayer.BehaviourControlsMargin;
            }
            set
            {
                _smartClientVideoPlayer.BehaviourControlsMargin = value;
            }
        }

        public Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            // The overlay calls pass straight through to the player. The ids they return belong to
            // the player, and Close removes all overlays before it pools a player.
            return _smartClientVideoPlayer.ShapesOverlayAdd(overlayShapes, renderParameters); 
        }

        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            return _smartClientVideoPlayer.ShapesOverlayUpdate(id, overlayShapes);
        }

        public bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            return _smartClientVideoPlayer.ShapesOverlayUpdate(id, renderParameters);
        }

        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return _smartClientVideoPlayer.ShapesOverlayUpdate(id, overlayShapes, renderParameters);
        }

        public void ShapesOverlayRemove(Guid id)
        {
            _smartClientVideoPlayer.ShapesOverlayRemove(id);
        }

        public Guid FrameworkElementsOverlayAdd(IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return _smartClientVideoPlayer.FrameworkElementsOverlayAdd(frameworkElements, renderParameters);
        }

        public bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return _smartClientVideoPlayer.FrameworkElementsOverlayUpdate(id, frameworkElements, renderParameters);
        }

        public bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements)
        {
            return _smartClientVideoPlayer.FrameworkElementsOverlayUpdate(id, frameworkElements);
        }

        public bool FrameworkElementsOverlayUpdate(Guid id, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return _smartClientVideoPlayer.FrameworkElementsOverlayUpdate(id, renderParameters);
        }

        public void FrameworkElementsOverlayRemove(Guid id)
        {
            _smartClientVideoPlayer.FrameworkElementsOverlayRemove(id);
        }

        public PtzButtonsMode PtzPanButtonsMode
        {
            get
            {
                return _smartClientVideoPlayer.PtzPanButtonsMode;
            }
            set
            {
                _smartClientVideoPlayer.PtzPanButtonsMode = value;
            }
        }

        public PtzButtonsMode PtzTiltButtonsMode
        {
            get
            {
                return _smartClientVideoPlayer.PtzTiltButtonsMode;
            }
            set
            {
                _smartClientVideoPlayer.PtzTiltButtonsMode = value;
            }
        }

        public PtzButtonsMode PtzZoomButtonsMode
        {
            get
            {
                return _smartClientVideoPlayer.PtzZoomButtonsMode;
            }
            set
            {
                _smartClientVideoPlayer.PtzZoomButtonsMode = value;
            }
        }

        public System.Windows.Media.Effects.Effect VideoEffect
        {
            get
            {
                return _smartClientVideoPlayer.VideoEffect;
            }
            set
            {
                _smartClientVideoPlayer.VideoEffect = value;
            }
        }

        public Rect VideoEffectArea
        {
            get
            {
                return _smartClientVideoPlayer.VideoImageInfo.VideoEffectArea;
            }
        }

        #endregion Private methods

        #region Event handlers

        private void _smartClientVideoPlayer_PtzVirtualJoystickPerformed(object sender, PtzVirtualJoystickEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                // Maps joystick X and Y from -1..1 to 0..1. For example, X -0.5 becomes 0.25 and a
                // centered stick gives 0.5.
                var horisontal = (e.X + 1) / 2;
                var vertical = (e.Y + 1) / 2;
                // ptzMove is 1 while either axis is more than 0.00001 away from center, and 0 once
                // the stick is centered.
                short ptzMove = Math.Abs(e.X) > 0.00001 || Math.Abs(e.Y) > 0.00001 ? (short)1 : (short)0;
                OnVirtualJoystickMove(this, new VirtualJoystickMoveEventArgs(horisontal, vertical, ptzMove));
            }
        }

        private void _smartClientVideoPlayer_PtzCenterPerformed(object sender, PtzCenterEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                // The point is reported in the 0..32767 reference space with zoom -1, the value
                // that PtzCenter treats as keeping the current size.
                OnMouseControlledPtzCenter(this, new MouseControlledPtzCenterEventArgs(32767, 32767, (short)(32767.0 * e.Point.X), (short)(32767.0 * e.Point.Y), -1));
            }
        }

        private void _smartClientVideoPlayer_PtzScaleZoomPerformed(object sender, PtzScaleZoomEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                // The zoom is multiplied by 1000 and truncated to short, so 0.25 gives 250. That
                // matches PtzCenter's nZoom/1000 scale.
                OnMouseControlledPtzCenter(this, new MouseControlledPtzCenterEventArgs(32767, 32767, (short)(32767.0 * e.Point.X), (short)(32767.0 * e.Point.Y), (short)(e.Zoom * 1000)));
            }
        }

        private void _smartClientVideoPlayer_PtzMoveStepPerformed(object sender, PtzMoveEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                onMouseControlledPtzMoveStep(this, e);
            }
        }

        private void _smartClientVideoPlayer_PtzMoveStartPerformed(object sender, PtzMoveEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                onMouseControlledPtzMoveStart(this, e);
            }
        }

        private void _smartClientVideoPlayer_PtzMoveStopPerformed(object sender, PtzMoveEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                onMouseControlledPtzMoveStop(this, e);
            }
        }

        private void _smartClientVideoPlayer_PtzScrollWheelPerformed(object sender, PtzScrollWheelEventArgs e)
        {
            if (_onScrollWheelEventStatus)
            {
                // Only the wheel delta is filled in, truncated to short; the other arguments are
                // 0.
                OnScrollWheel(this, new ScrollWheelEventArgs((short)e.Delta, 0, 0, 0, 0, 0, 0, 0));
            }
        }

        private void _smartClientVideoPlayer_PtzRectangleOperationPerformed(object sender, PtzRectangleEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                // Converts the normalized edges into the 0..32767 space that
                // GetPtzRectangleAbsolute and PtzRectangleAbsolute also use.
                OnMouseControlledPtzRectangle(this, new MouseControlledPtzRectangleEventArgs
                    (32767, 32767, (short)(32767.0 * e.Rectangle.Left), (short)(32767.0 * e.Rectangle.Top), (short)(32767.0 * e.Rectangle.Right), (short)(32767.0 * e.Rectangle.Bottom)));
            }
        }

        private void _smartClientVideoPlayer_PanoramicLensMovePerformed(object sender, EventArgs e)
        {
            // Raised without an enable flag, and only when the event has subscribers.
            OnPanoramicLensMove?.Invoke(this, e);
        }

        private void _smartClientVideoPlayer_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_onMouseMoveEventStatus)
            {
                onMouseMove(this, e);
            }
        }

        private void _smartClientVideoPlayer_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_onMouseLeaveEventStatus)
            {
                onMouseLeave(this, EventArgs.Empty);
            }
        }

        private void _smartClientVideoPlayer_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_onMouseHoverEventStatus)
            {
                onMouseHover(this, EventArgs.Empty);
            }
        }

        private void _smartClientVideoPlayer_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Left button: a ClickCount of 1 raises onClick, and a later count raises
            // onDoubleClick. Double click is raised only when both the click and double-click
            // flags are on, because its check sits inside the click flag. The middle and right
            // buttons each have their own flag.
            switch (e.ChangedButton)
            {
                case System.Windows.Input.MouseButton.Left:
                    if (_onClickEventStatus)
                    {
                        // For example, the second click of a double click arrives with ClickCount
                        // 2 and raises only onDoubleClick.
                        if (e.ClickCount == 1)
                        {
                            onClick(this, e);
                        }
                        else if (_onDoubleClickEventStatus)
                        {
                            onDoubleClick(this, e);
                        }
                    }
                    break;
                case System.Windows.Input.MouseButton.Middle:
                    if (_onMiddleButtonClickEventStatus)
                    {
                        OnMiddleButtonClick(this, new MiddleButtonClickEventArgs());
                    }
                    break;

                case System.Windows.Input.MouseButton.Right:
                    if (_onRightClickEventStatus)
                    {
                        onRightClick(this, e);
                    }
                    break;
            }
        }

        private void _smartClientVideoPlayer_HeaderClicked(object sender, EventArgs e)
        {
            if (_onClickInHeaderEventStatus)
            {
                onClickInHeader(this, EventArgs.Empty);
            }
        }

        private void _smartClientVideoPlayer_VideoLiveStatusDataChanged(object sender, VideoLiveStatusDataEventArgs e)
        {
            // Passes on the raw state package, and only when the player supplied live status data.
            if (_onLiveInformationStatePackageChangedEventStatus && e.LiveStatusData != null)
            {
                OnLiveInformationStatePackageChanged(this, new LiveInformationStatePackageChangedEventArgs(e.LiveStatusData.RawData));
            }
        }

        private void _smartClientVideoPlayer_VideoImageChanged(object sender, VideoImageEventArgs e)
        {

            // Frames made before the latest LiveStop or zero-speed playback carry a lower tag.
            // They are dropped before any sizes or events change.
            if (e.ImageInfo.ImageSynchronizationTag < _currentImageSynchronizationTag)
            {
                Trace.WriteLine("ImageViewerDirectX: Ignoring video image changed event from video player. ImageSynchronizationTag is lower than the expected value.");
                return;
            }

            var newImage = false;

            // A real image is one that is not empty and whose status is neither Clear nor Freeze.
            // Such an image updates the cached sizes, raises the image-received and recorded-image
            // events with their times as strings, and is passed on to VideoImageDisplayed.
            if (e.ImageInfo != ImageInfo.Empty && e.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Clear && e.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Freeze)
            {
                // Any difference in viewport width or height, or in source image width or height,
                // counts as a size change.
                if (_paintWidth != e.ImageInfo.ImageViewport.Width || _paintHeight != e.ImageInfo.ImageViewport.Height || _imageWidth != e.ImageInfo.OriginalImageSize.Width || _imageHeight != e.ImageInfo.OriginalImageSize.Height)
                {
                    _paintWidth = e.ImageInfo.ImageViewport.Width;
                    _paintHeight = e.ImageInfo.ImageViewport.Height;
                    _imageWidth = e.ImageInfo.OriginalImageSize.Width;
                    _imageHeight = e.ImageInfo.OriginalImageSize.Height;

                    newImage = true;
                }

                if (_onImageReceivedEventStatus)
                {
                    OnImageReceived(this, new ImageReceivedEventArgs(TimeConverter.ToString(e.ImageInfo.ImageTime)));
                }
                if (_onRecordedImageDisplayedEventStatus)
                {
                    // Recorded-image events are raised only for frames that are not live, with the
                    // previous, current and next times.
                    if (!e.ImageInfo.IsLive)
                    {
                        OnRecordedImageDisplayed(this, new RecordedImageDisplayedEventArgs(
                            TimeConverter.ToString(e.ImageInfo.PreviousImageTime),
                            TimeConverter.ToString(e.ImageInfo.ImageTime),
                            TimeConverter.ToString(e.ImageInfo.NextImageTime))
                            );
                    }
                }
                // Raised for every real image, without an enable flag.
                VideoImageDisplayed(this, e);
            }
            else
            {
                // With no image shown, the sizes drop to 0 once, and listeners receive
                // ImageInfo.Empty instead of the player's args.
                if (_paintWidth != 0 || _paintHeight != 0 || _imageWidth != 0 || _imageHeight != 0)
                {
                    _paintWidth = 0;
                    _paintHeight = 0;
                    _imageWidth = 0;
                    _imageHeight = 0;

                    newImage = true;
                }
                VideoImageDisplayed(this, new VideoImageEventArgs { ImageInfo = ImageInfo.Empty });
            }

            if (newImage)
            {
                // Raised once for each size change, including the switch to no image. It carries
                // the control's current screen scale.
                if (_onImageOrPaintSizeChangedEventStatus)
                {
                    OnImageOrPaintSizeChanged(this, new ImageOrPaintSizeChangedEventArgs(_paintWidth, _paintHeight, _imageWidth, _imageHeight, this.GetScreenScaleX(), this.GetScreenScaleY()));
                }
            }
        }

        private void _smartClientVideoPlayer_MaskMaskChanged(object sender, EventArgs e)
        {
            if (_onGridMaskChangedEventStatus)
            {
                onGridMaskChanged(this, EventArgs.Empty);
            }
        }

        private void _smartClientVideoPlayer_ConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            // Any state other than Connected counts as disconnected. The Connected setter ignores
            // repeated states.
            Connected = e.ConnectionState.State == ConnectionStateState.Connected;
        }

        private void ApplicationController_KeyDownOrUpEvent(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only a change of Shift recomputes the mode, so key repeats and other keys do
            // nothing.
            if (_shiftPressed != e.Shift)
            {
                _shiftPressed = e.Shift;
                UpdatePtzMode();
            }
        }

        private void OptionManager_OptionChanged(object sender, Data.Options.OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.VideoPlayerDiagnosticLevel))
            {
                UpdateVideoDiagnosticInfoLevel();
            }
        }

        private void PrivacyMaskManager_RemovableMasksLiftedChanged(object sender, EventArgs e)
        {
            // Reads the lifted state from the application's global controller manager and pushes
            // only that one parameter to the player.
            _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter>() { new RenderingParameterRemovableMasksLifted(Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted) });
        }

        private void UpdateVideoDiagnosticInfoLevel()
        {
            // Maps option values to player levels: Stream is Level1, Diagnostics is Level2, and
            // both together are Level3. If the option is missing or is not an EnumOption, the
            // level is left unchanged.
            var levelOption = Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.VideoPlayerDiagnosticLevel) as EnumOption;
            if (levelOption != null)
            {
                switch ((OptionVideoPlayerDiagnosticLevel)levelOption.Value)
                {
                    case OptionVideoPlayerDiagnosticLevel.DiagnosticsPlusStream:
                        _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.Level3;
                        break;
                    case OptionVideoPlayerDiagnosticLevel.Diagnostics:
                        _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.Level2;
                        break;
                    case OptionVideoPlayerDiagnosticLevel.Stream:
                        _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.Level1;
                        break;
                    case OptionVideoPlayerDiagnosticLevel.None:
                        _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.None;
                        break;
                }
            }
        }

        private void UpdatePtzMode()
        {
            // Modes are chosen in priority order. With mouse PTZ off the mode is Off. With digital
            // zoom enabled it is the zoom rectangle, or scale zoom while Shift is held. With a
            // panoramic lens it is the joystick, the rectangle, or center while Shift is held.
            // Otherwise camera PTZ takes the first supported of joystick, rectangle, scale zoom
            // and center, and only for the selected viewer.
            PtzMode ptzMode = PtzMode.Off;
            if (_allowMouseControlledPtzStatus)
            {
                if (_digitalZoomEnabledStatus)
                {
                    if (!_shiftPressed)
                    {
                        ptzMode = PtzMode.DigitalZoomRectangle;
                    }
                    else
                    {
                        ptzMode = PtzMode.ManualScaleZoom;
                    }
                }
                else if (_panoramicLens)
                {
                    if (_virtualJoystickEnabledStatus && !_shiftPressed)
                    {
                        ptzMode = PtzMode.PanoramicVirtualJoystick;
                    }
                    else if (!_shiftPressed)
                    {
                        ptzMode = PtzMode.PanoramicRectangle;
                    }
                    else
                    {
                        ptzMode = PtzMode.PanoramicCenter;
                    }
                }
                else
                {
                    // Shift skips the joystick and rectangle modes. For example, a selected camera
                    // supporting rectangle and center gives ManualCenter while Shift is held, and
                    // an unselected one gives Off.
                    if (_virtualJoystickEnabledStatus && IsPtzVirtualJoystickSupported() && !_shiftPressed)
                    {
                        ptzMode = IsSelected ? PtzMode.ManualVirtualJoystick : PtzMode.Off;
                    }
                    else if (IsPtzRectangleSupported() && !_shiftPressed)
                    {
                        ptzMode = IsSelected ? PtzMode.ManualRectangle : PtzMode.Off;
                    }
                    else if (IsPtzScaleZoomSupported())
                    {
                        ptzMode = IsSelected ? PtzMode.ManualScaleZoom : PtzMode.Off;
                    }
                    else if (IsPtzCenterSupported())
                    {
                        ptzMode = IsSelected ? PtzMode.ManualCenter : PtzMode.Off;
                    }
                }
            }
            _smartClientVideoPlayer.PtzMode = ptzMode;
        }

        private bool IsPtzCenterSupported()
        {
            // Capabilities come from /camera/ptz/ptzcenter in the camera XML. Only the exact text
            // "yes" counts, and with no document, before a connect or after Disconnect, the result
            // is false.
            if (_cameraConfigurationXmlDocument != null)
            {
                XmlNode ptzptzcenterNode = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzcenter");
                if (ptzptzcenterNode != null && ptzptzcenterNode.InnerText == "yes")
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsPtzScaleZoomSupported()
        {
            if (_cameraConfigurationXmlDocument != null)
            {
                // Same lookup as IsPtzCenterSupported, for the ptzscalezoom node.
                XmlNode ptzptzscalezoomNode = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzscalezoom");
                if (ptzptzscalezoomNode != null && ptzptzscalezoomNode.InnerText == "yes")
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsPtzRectangleSupported()
        {
            if (_cameraConfigurationXmlDocument != null)
            {
                // Same lookup as IsPtzCenterSupported, for the ptzrectangle node.
                XmlNode ptzptzrectangleNode = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzrectangle");
                if (ptzptzrectangleNode != null && ptzptzrectangleNode.InnerText == "yes")
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsPtzVirtualJoystickSupported()
        {
            if (_cameraConfigurationXmlDocument != null)
            {
                // Same lookup as IsPtzCenterSupported, for the ptzvirtualjoystick node.
                XmlNode ptzVirtualJoystickNode = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzvirtualjoystick");
                if (ptzVirtualJoystickNode != null && ptzVirtualJoystickNode.InnerText == "yes")
                {
                    return true;
                }
            }
            return false;
        }


        private void UpdateHeaderHeaderIsVisible()
        {
            // The header is shown only when the show flag is on and the suppress flag is off.
            _smartClientVideoPlayer.HeaderIsVisible = _showImageHeaderStatus && !_suppressImageHeaderStatus;
        }

        private void UpdateHeaderOptions()
        {
            // Starts from the player's current flags so that flags not managed here survive, then
            // sets or clears each managed flag in turn. The live motion signal is always added.
            var headerOptions = _smartClientVideoPlayer.HeaderOptions;
            headerOptions = _showImageHeaderCameraNameStatus ? headerOptions | HeaderOptions.ShowCameraName : headerOptions & ~HeaderOptions.ShowCameraName;
            headerOptions = _showImageHeaderFrameTimestampStatus ? headerOptions | HeaderOptions.ShowFrameTimestamp : headerOptions & ~HeaderOptions.ShowFrameTimestamp;
            headerOptions = headerOptions | HeaderOptions.ShowLiveMotionOccurredSignal;
            headerOptions = _showImageHeaderNewImageSignalStatus ? headerOptions | HeaderOptions.ShowNewImageSignal : headerOptions & ~HeaderOptions.ShowNewImageSignal;
            // With the live indicator off, both it and the new-image signal are cleared. This
            // overrides SetShowNewImageSignalStatus.
            headerOptions = _showImageHeaderLiveIndicator ? headerOptions | HeaderOptions.ShowLiveIndicator : headerOptions & ~(HeaderOptions.ShowLiveIndicator | HeaderOptions.ShowNewImageSignal);
            _smartClientVideoPlayer.HeaderOptions = headerOptions;
        }

        #endregion Event handlers

        #region Private methods

        private static void ReadOptionSettings()
        {
            // The null-conditional chain lets a viewer be built before the application's option
            // manager exists. In that case the previously read option, or null, is kept.
            if (Application.ControllerManager?.ApplicationController?.OptionManager != null)
            {
                _optionCameraFeedStoppedMessage = Application.ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.CameraErrorsMessage) as EnumOption;
            }
        }

        private static XmlDocument BuildIsToolkitConfigurationXml(string serverUri, bool multicast, int ssrc, string deviceId, string token, List<KeyValuePair<string, string>> videoStreamAttributes, string privacyMask, int privacyMaskVersion, string streamId, short compressionRate)
        {
            // Writes the toolkit XML into memory and loads it back as an XmlDocument. Under
            // toolkit type="source" it holds provider and a config element containing media_type,
            // sendinitialimage, server_uri, device_id, an optional privacy_mask, authorization
            // with the token, video_stream_attributes and compression_rate. The elements that can
            // be changed later carry update_key attributes.
            XmlDocument xmlDocument = new XmlDocument();

            using (MemoryStream xmlMemoryStream = new MemoryStream())
            {
                XmlTextWriter xmlWriter = new XmlTextWriter(xmlMemoryStream, Encoding.UTF8);
                xmlWriter.WriteStartDocument(true);
                xmlWriter.WriteStartElement("toolkit");
                xmlWriter.WriteAttributeString("type", "source");

                xmlWriter.WriteElementString("provider", "is");
                xmlWriter.WriteStartElement("config");

                xmlWriter.WriteElementString("media_type", "VIDEO");
                var sendInitialImage = "no";
                // sendinitialimage is "yes" only when the camera-errors option was read and is not
                // BlackImageWithOverlay. With no option read, it is "no".
                if (_optionCameraFeedStoppedMessage != null && (OptionCameraErrors)_optionCameraFeedStoppedMessage.Value != OptionCameraErrors.BlackImageWithOverlay)
                {
                    sendInitialImage = "yes";
                }
                xmlWriter.WriteElementString("sendinitialimage", sendInitialImage);

                xmlWriter.WriteStartElement("server_uri");
                if (multicast)
                {
                    xmlWriter.WriteAttributeString("multicast", "true");
                }
                // ssrc is written only for values of 0 or more, so the -1 passed by the unicast
                // and plain multicast paths leaves it out.
                if (ssrc >= 0)
                {
                    xmlWriter.WriteAttributeString("ssrc", ssrc.ToString(CultureInfo.InvariantCulture));
                }
                xmlWriter.WriteString(serverUri);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteStartElement("device_id");
                // stream_id is added only when connectparam contained a stream id.
                if (!string.IsNullOrWhiteSpace(streamId))
                {
                    xmlWriter.WriteAttributeString("stream_id", streamId);
                }
                xmlWriter.WriteString(deviceId);
                xmlWriter.WriteEndElement();

                // privacy_mask is written only for a non-empty mask, with its version as an
                // attribute.
                if (!String.IsNullOrEmpty(privacyMask))
                {
                    xmlWriter.WriteStartElement("privacy_mask");
                    xmlWriter.WriteAttributeString("version", privacyMaskVersion.ToString(CultureInfo.InvariantCulture));
                    xmlWriter.WriteString(privacyMask);
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteStartElement("authorization");
                xmlWriter.WriteAttributeString("method", "token");
                xmlWriter.WriteStartElement("token");
                xmlWriter.WriteAttributeString("update_key", TOKEN_UPDATE_KEY);
                // The token taken from connectparam is URL-escaped, so it is unescaped before
                // writing; %3D becomes =, for example.
                token = Uri.UnescapeDataString(token);
                xmlWriter.WriteString(token);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("video_stream_attributes"); // This must not be capitalized, some IS toolkit code is case sensitive
                foreach (var keyValue in videoStreamAttributes)
                {
                    // Each attribute key becomes an element name, and its update key lets
                    // SetVideoStreamAttributes change the value after connect.
                    xmlWriter.WriteStartElement(keyValue.Key);
                    xmlWriter.WriteAttributeString("update_key", BuildVideoStreamAttributeUpdateKey(keyValue.Key));
                    xmlWriter.WriteString(keyValue.Value);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();

                // The compression rate gets its own update key, and the value written is
                // IMAGEQUALITY from both connect paths.
                xmlWriter.WriteStartElement("compression_rate"); // This must not be capitalized, some IS toolkit code is case sensitive
                xmlWriter.WriteAttributeString("update_key", COMPRESSION_RATE_UPDATE_KEY);
                xmlWriter.WriteString(compressionRate.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                // The writer is flushed before the stream is rewound so that Load reads the
                // complete XML. The writer is closed only after loading, and the using block then
                // disposes the stream.
                xmlWriter.Flush();
                xmlMemoryStream.Position = 0;
                xmlDocument.Load(xmlMemoryStream);
                xmlWriter.Close();
            }
            return xmlDocument;
        }

        private List<IRenderingParameter> BuildCompleteRenderingParameters()
        {
            // The full list sent on every connect, built from the stored fields and the current
            // privacy-mask lift state. The setters later send subsets of these same parameter
            // types.
            List<IRenderingParameter> renderingParameters = new List<IRenderingParameter>();
            renderingParameters.Add(SelectHardwareAccelleration(_hardwareAcceleration));
            renderingParameters.Add(new RenderingParameterPreferredDeinterlaceMode(RenderingOptionsToDeinterlaceMode(_bstrRenderingOptions)));
            renderingParameters.Add(new RenderingParameterBufferTime(BufferingParametersToBufferTime(_bstrBufferingParameters)));
            renderingParameters.Add(new RenderingParameterNumberOfDecodingThreads(BufferingParametersToNumberOfDecodingThreads(_bstrBufferingParameters)));
            renderingParameters.Add(new RenderingParameterRemovableMasksLifted(Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted));
            renderingParameters.Add(new RenderingParameterAdaptiveStreaming(_adaptiveStreaming));
            renderingParameters.Add(new RenderingParameterAdaptivePlayback(_adaptivePlayback));
            return renderingParameters;
        }

        private IRenderingParameter SelectHardwareAccelleration(bool hardwareAcceleration)
        {
            // Turning acceleration off overrides the configured priority. Only Intel takes the Intel decoder; only Nvidia,
            // automatic (Nvidia first) and any unlisted priority take the Nvidia decoder.
            if (!hardwareAcceleration)
                return new RenderingParameterHardwareAcceleration((int)VideoOS.UI.Common.WPF.VideoPlayer.HardwareAcceleration.None);

            switch (ClientApplicationConfiguration.FallThroughPriority)
            {
                case ClientApplicationConfiguration.FallThroughPriorities.OnlyIntel:
                    return new RenderingParameterHardwareAcceleration((int)VideoOS.UI.Common.WPF.VideoPlayer.HardwareAcceleration.Intel);
                case ClientApplicationConfiguration.FallThroughPriorities.OnlyNvidia:
                    return new RenderingParameterHardwareAcceleration((int)VideoOS.UI.Common.WPF.VideoPlayer.HardwareAcceleration.NVIDIA);
                default:
                    return new RenderingParameterHardwareAcceleration((int)VideoOS.UI.Common.WPF.VideoPlayer.HardwareAcceleration.NVIDIA);
            }
        }

        /// <summary>
        /// Extracts values from the camera configuration XML-document that was provided to the server.
        /// </summary>
        /// <param name="cameraConfigurationXmlDocument">Camera configuration XML-document provided to the server.</param>
        /// <param name="toolkitConfigurationXml">Toolkit configuration XML extracted from the camera configuration XML-document.</param>
        /// <param name="serverUri">Server URI extracted from the camera configuration XML-document.</param>
        /// <param name="cameraId">Camera id extracted from the camera configuration XML-document.</param>
        /// <param name="token">Token extracted from the camera configuration XML-document.</param>
        /// <param name="streamId">Stream id extracted from the camera configuration XML-document.</param>
        /// <param name="panoramicLensConfigurationXml">Panoramic lens configuration XML extracted from the camera configuration XML-document.</param>
        private static void ExtractValuesFromCameraConfigurationXml(XmlDocument cameraConfigurationXmlDocument, out XmlDocument toolkitConfigurationXml, out string serverUri, out string cameraId, out string token, out string streamId, out XmlDocument panoramicLensConfigurationXml)
        {
            toolkitConfigurationXml = null;
            // An embedded toolkit node is copied into its own document, so the caller gets a
            // standalone XML with toolkit as its root.
            var toolkitConfigurationNode = cameraConfigurationXmlDocument.SelectSingleNode("/camera/toolkit");
            if (toolkitConfigurationNode != null)
            {
                toolkitConfigurationXml = new XmlDocument();
                toolkitConfigurationXml.LoadXml(toolkitConfigurationNode.OuterXml);
            }

            // serveruri, guid and connectparam are required. If one is missing, SelectSingleNode
            // returns null and reading InnerText throws NullReferenceException.
            serverUri = cameraConfigurationXmlDocument.SelectSingleNode("/camera/serveruri").InnerText;
            cameraId = cameraConfigurationXmlDocument.SelectSingleNode("/camera/guid").InnerText;
            string connectParam = cameraConfigurationXmlDocument.SelectSingleNode("/camera/connectparam").InnerText;
            // The token is everything after "connectiontoken=" up to the end of connectparam, so
            // it must be the last parameter. For example, "streamid=abc&connectiontoken=xyz" gives
            // the token "xyz".
            token = connectParam.Substring(connectParam.IndexOf("connectiontoken=") + "connectiontoken=".Length);

            streamId = string.Empty;
            // The stream id runs up to the next '&'; in the same example it is "abc". A stream id
            // with no '&' after it gives a negative length, and Substring throws
            // ArgumentOutOfRangeException.
            if (connectParam.Contains("streamid="))
            {
                var streamIdStart = connectParam.IndexOf("streamid=") + "streamid=".Length;
                var streamIdEnd = connectParam.IndexOf("&", streamIdStart);
                streamId = connectParam.Substring(streamIdStart, streamIdEnd - streamIdStart);
            }

            panoramicLensConfigurationXml = null;
            var panoramicLensNode = cameraConfigurationXmlDocument.SelectSingleNode("/camera/panoramiclens");
            // The lens XML is loaded only when the panoramiclens node has an enabled child with
            // the text "yes". A panoramiclens node without an enabled child makes InnerText throw.
            if (panoramicLensNode != null && panoramicLensNode.SelectSingleNode("enabled").InnerText == "yes")
            {
                panoramicLensConfigurationXml = new XmlDocument();
                panoramicLensConfigurationXml.LoadXml(panoramicLensNode.OuterXml);
            }
        }

        private static DeinterlaceMode RenderingOptionsToDeinterlaceMode(string bstrRenderingOptions)
        {
            DeinterlaceMode mode = DeinterlaceMode.Default;
            // Blank input returns Default without parsing. Non-blank input must be well-formed
            // XML, or LoadXml throws XmlException.
            if (!String.IsNullOrWhiteSpace(bstrRenderingOptions))
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(bstrRenderingOptions);
                // The Method node is required once the input is non-blank, or InnerText throws.
                // Values not listed below fall back to Default.
                var method = document.SelectSingleNode("/RenderingOptions/Deinterlacing/Method").InnerText;
                switch (method)
                {
                    case "DEFAULT":
                        mode = DeinterlaceMode.Default;
                        break;
                    case "BOB_TOP":
                        mode = DeinterlaceMode.BobTop;
                        break;
                    case "BOB_BOTTOM":
                        mode = DeinterlaceMode.BobBottom;
                        break;
                    case "CONTENT_ADAPTIVE_VERTICAL_TEMPORAL":
                        mode = DeinterlaceMode.ContentAdaptiveVerticalTemporal;
                        break;
                    default:
                        mode = DeinterlaceMode.Default;
                        break;
                }
            }
            return mode;
        }

        private static TimeSpan BufferingParametersToBufferTime(string bstrBufferingParameters)
        {
            // A missing node or text that is not an integer gives zero. The value is read as
            // milliseconds, so 500 becomes half a second.
            if (!String.IsNullOrWhiteSpace(bstrBufferingParameters))
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(bstrBufferingParameters);
                var bufferMilliseconds = document.SelectSingleNode("/Buffering/Toolkit/BufferMilliseconds");
                if (bufferMilliseconds != null && Int32.TryParse(bufferMilliseconds.InnerText, out var milliseconds))
                {
                    return TimeSpan.FromMilliseconds(milliseconds);
                }
            }
            return TimeSpan.Zero;
        }

        private static Int32 BufferingParametersToNumberOfDecodingThreads(string bstrBufferingParameters)
        {
            // Reads /Buffering/Threads/MaxDecodingThreads. A missing node or text that is not an
            // integer returns -1.
            if (!String.IsNullOrWhiteSpace(bstrBufferingParameters))
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(bstrBufferingParameters);
                var maxDecodingThreads = document.SelectSingleNode("/Buffering/Threads/MaxDecodingThreads");
                if (maxDecodingThreads != null && Int32.TryParse(maxDecodingThreads.InnerText, out var numberOfDecodingThreads))
                {
                    return numberOfDecodingThreads;
                }
            }
            return -1;
        }

        /// <summary>
        /// Each viewer has its own throttler, which filters SetPlaybackValues calls and supplies
        /// the time and speed actually sent.
        /// </summary>
        private PlaybackThrottler _playbackThrottler = new PlaybackThrottler();

        #endregion Private methods
        private Guid _imageOverlayId = Guid.Empty;
        /// <summary>
        /// Maps the caller's short overlay ids to the player's overlay Guids. SetOverlay adds,
        /// updates and removes entries here.
        /// </summary>
        private Dictionary<int, Guid> _overlayIdsDictionary = new Dictionary<int, Guid>();

        public void SetOverlay(System.Drawing.Bitmap bitmap, short overlayId, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, System.Windows.Forms.DockStyle verticalDock, System.Windows.Forms.DockStyle horizontalDock, double absolutePosX, double absolutePosY, bool disposeBitmap)
        {
            var renderParameters = new ImageOverlayRenderParameters();
            // Adds, replaces or removes one overlay keyed by overlayId: a bitmap adds or updates
            // it, and null removes it. FollowDigitalZoom makes the overlay zoom with the image,
            // and FollowImage keeps it fixed on the image area.
            renderParameters.Placement = scaleWithDigitalZoom ? VideoOS.UI.Common.WPF.VideoPlayer.OverlayPlacement.FollowDigitalZoom : VideoOS.UI.Common.WPF.VideoPlayer.OverlayPlacement.FollowImage;
            if (scaleOverlay)
            {
                // Avoid scaling using pixel transformation
                renderParameters.ScaleMode = keepAspectRatio ? ImageOverlayScaleMode.RenderedImageUniform : ImageOverlayScaleMode.RenderedImage;
                // scaleFactor is capped at 1, and zero or negative values mean 1. For example, 2.5
                // gives 1 and 0.4 stays 0.4. Both axes use the same factor.
                renderParameters.ScaleX = scaleFactor <= 0 ? 1 : Math.Min(scaleFactor, 1);
                renderParameters.ScaleY = renderParameters.ScaleX;
            }
            else
            {
                renderParameters.ScaleMode = scaleWithDigitalZoom ? ImageOverlayScaleMode.SourceImage : ImageOverlayScaleMode.OverlayImage;
                renderParameters.ScaleX = 1;
                renderParameters.ScaleY = 1;
            }

            // The default centers the overlay. Docking left or right, or top or bottom, pins that
            // axis to the matching edge by setting both position and origin to 0 or 1.
            renderParameters.PositionRelative = new Point(0.5, 0.5);
            renderParameters.PositionOriginRelative = new Point(0.5, 0.5);
            var horizontalDockHandled = false;
            if (horizontalDock == System.Windows.Forms.DockStyle.Left)
            {
                renderParameters.PositionRelative = new Point(0, renderParameters.PositionRelative.Y);
                renderParameters.PositionOriginRelative = new Point(0, renderParameters.PositionOriginRelative.Y);
                horizontalDockHandled = true;
            }
            else if (horizontalDock == System.Windows.Forms.DockStyle.Right)
            {
                renderParameters.PositionRelative = new Point(1, renderParameters.PositionRelative.Y);
                renderParameters.PositionOriginRelative = new Point(1, renderParameters.PositionOriginRelative.Y);
                horizontalDockHandled = true;
            }
            var verticalDockHandled = false;
            if (verticalDock == System.Windows.Forms.DockStyle.Top)
            {
                renderParameters.PositionRelative = new Point(renderParameters.PositionRelative.X, 0);
                renderParameters.PositionOriginRelative = new Point(renderParameters.PositionOriginRelative.X, 0);
                verticalDockHandled = true;
            }
            else if (verticalDock == System.Windows.Forms.DockStyle.Bottom)
            {
                renderParameters.PositionRelative = new Point(renderParameters.PositionRelative.X, 1);
                renderParameters.PositionOriginRelative = new Point(renderParameters.PositionOriginRelative.X, 1);
                verticalDockHandled = true;
            }
            // An axis without a dock uses the absolute value as a relative position with origin 0,
            // but only when either coordinate is nonzero; (0, 0) keeps the centered default. For
            // example, no docks and (0.1, 0.2) place the overlay's top-left at 10% and 20% of the
            // area.
            if (!horizontalDockHandled)
            {
                if (absolutePosX != 0 || absolutePosY != 0)
                {
                    renderParameters.PositionRelative = new Point(absolutePosX, renderParameters.PositionRelative.Y);
                    renderParameters.PositionOriginRelative = new Point(0, renderParameters.PositionOriginRelative.Y);
                }
            }
            if (!verticalDockHandled)
            {
                if (absolutePosX != 0 || absolutePosY != 0)
                {
                    renderParameters.PositionRelative = new Point(renderParameters.PositionRelative.X, absolutePosY);
                    renderParameters.PositionOriginRelative = new Point(renderParameters.PositionOriginRelative.X, 0);
                }
            }
            // overlayId also sets the z-order, so higher ids are drawn above lower ones.
            renderParameters.ZOrder = overlayId;
            renderParameters.Opacity = 1;

            if (bitmap != null)
            {
                // With disposeBitmap false, the player receives a copy rather than the caller's
                // bitmap.
                if (!disposeBitmap)
                {
                    bitmap = new System.Drawing.Bitmap(bitmap);
                }
                // A known id updates the existing player overlay in place. A new id adds one and
                // records its Guid.
                if (_overlayIdsDictionary.ContainsKey(overlayId))
                {
                    _smartClientVideoPlayer.ImageOverlayUpdate(_overlayIdsDictionary[overlayId], bitmap, renderParameters);
                }
                else
                {
                    var id = _smartClientVideoPlayer.ImageOverlayAdd(bitmap, renderParameters);
                    _overlayIdsDictionary.Add(overlayId, id);
                }
            }
            else
            {
                // A null bitmap removes the overlay for this id, and does nothing for an unknown
                // id.
                if (_overlayIdsDictionary.ContainsKey(overlayId))
                {
                    _smartClientVideoPlayer.ImageOverlayRemove(_overlayIdsDictionary[overlayId]);
                    _overlayIdsDictionary.Remove(overlayId);
                }
            }
        }

        public System.Drawing.Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomAreaOnly)
        {
            // Returns the frame on display, cropped to the digital zoom area when
            // digitalZoomAreaOnly is true.
            return _smartClientVideoPlayer.VideoGetCurrentImage(digitalZoomAreaOnly, true);
        }

        public object GenerateSetOverlayData(System.Drawing.Bitmap bitmap, out short width, out short height, out short rowWidth)
        {
            object pvarImageData;
            if (bitmap != null)
            {
                // Convert.ToInt16 throws OverflowException for a side above 32767. rowWidth is 4
                // bytes per pixel, so a 100x50 bitmap gives rowWidth 400 and 20000 bytes.
                width = Convert.ToInt16(bitmap.Width);
                height = Convert.ToInt16(bitmap.Height);
                rowWidth = (short)(width * 4);

                // The bits are locked as premultiplied 32-bit ARGB, so each row is exactly
                // rowWidth bytes. The bytes are copied into a managed array wrapped in a
                // VariantWrapper, and the bits are unlocked after the copy.
                BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                int length = rowWidth * height;
                var newColors = new byte[length];
                Marshal.Copy(data.Scan0, newColors, 0, length);
                pvarImageData = new VariantWrapper(newColors);
                bitmap.UnlockBits(data);
            }
            else
            {
                // A null bitmap gives zero size, a rowWidth of 1 and four zero bytes.
                width = 0;
                height = 0;
                rowWidth = 1;
                var newColors = new byte[4];
                pvarImageData = new VariantWrapper(newColors);
            }
            return pvarImageData;
        }
    }
}
