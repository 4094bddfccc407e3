using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Common.Util;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Utilities.Xml;

namespace VideoOS.Platform.SDK.UI.DirectX
{
    /// <summary>
    /// Implementation of the legacy OCX ActiveX component for the flex controller using a 100%
    /// managed code solution with DirectX rendering.
    /// </summary>
    internal class ImageViewerDirectX : System.Windows.Forms.UserControl, IImageViewer
    {
        #region Constants

        private const string TOKEN_UPDATE_KEY = "TOKEN_UPDATE_KEY";
        private const string VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY = "VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY";
        private const string COMPRESSION_RATE_UPDATE_KEY = "COMPRESSION_RATE_ATTTRIBUTE_UPDATE_KEY";
        private static readonly DateTime IMAGE_NOT_AVAILABLE_DATETIME = new DateTime(1601, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        #endregion
        #region Private fields

        // Event status fields
        private bool _onConnectResponseReceivedEventStatus;
        private bool _onImageOrPaintSizeChangedEventStatus;
        private bool _onLiveInformationStatePackageChangedEventStatus;
        private bool _onImageReceivedEventStatus;
        private bool _onRecordedImageDisplayedEventStatus;
        private bool _onMouseControlledPtzEventStatus;
        private bool _onMouseHoverEventStatus;
        private bool _onMouseLeaveEventStatus;
        private bool _onClickEventStatus;
        private bool _onDoubleClickEventStatus;
        private bool _onRightClickEventStatus;
        private bool _onScrollWheelEventStatus;
        private bool _onMiddleButtonClickEventStatus;
        private bool _onClickInHeaderEventStatus;
        private bool _onMouseMoveEventStatus;
        private bool _onKeyUpStatus;

        // Property status fields
        private bool _showImageHeaderStatus;
        private bool _showImageHeaderCameraNameStatus;
        private bool _showImageHeaderFrameTimestampStatus;
        private bool _showLiveIndicatorStatus;
        private bool _suppressImageHeaderStatus;
        private bool _showImageHeaderNewImageSignalStatus;
        private bool _allowMouseControlledPtzStatus;
        private bool _digitalZoomEnabledStatus;
        private bool _virtualJoystickEnabledStatus;
        private bool _maintainImageAspectRatioStatus = true;

        // Play back properties
        private PlaybackThrottler _playbackThrottler = new PlaybackThrottler();
        
        // Other fields
        private short _ipixSplitMode;
        private bool _panoramicLens;
        private bool _adaptiveStreaming;

        // Video image information
        private int _paintWidth;
        private int _paintHeight;
        private int _imageWidth;
        private int _imageHeight;

        private int _hardwareAcceleration = 3;
        private string _bstrRenderingOptions = string.Empty;
        private string _bstrBufferingParameters = string.Empty;

        private bool _initialized;
        private bool _shiftPressed;
        private int _currentImageSynchronizationTag;

        private List<KeyValuePair<string, string>> _videoStreamAttributes = new List<KeyValuePair<string, string>>();
        private short _imageQuality = 100;
        private bool _showInitialImage = true; 

        private SmartClientVideoPlayer _smartClientVideoPlayer;

        private XmlDocument _cameraConfigurationXmlDocument;

        private System.Windows.Forms.Integration.ElementHost _elementHost;

        // OCX colors
        private byte _selectBackRed;
        private byte _selectBackGreen;
        private byte _selectBackBlue;
        private byte _unSelectBackRed;
        private byte _unSelectBackGreen;
        private byte _unSelectBackBlue;
        private byte _selectFontRed;
        private byte _selectFontGreen;
        private byte _selectFontBlue;
        private byte _unSelectFontRed;
        private byte _unSelectFontGreen;
        private byte _unSelectFontBlue;

        // Private backing fields for readonly properties

        private bool __connected;
        private Guid _cameraId = Guid.Empty;

        // Mask overlay
        private Dictionary<int, Guid> _overlayIdsDictionary = new Dictionary<int, Guid>();
        private Guid _imageOverlayId = Guid.Empty;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Events

        /// <summary>
        /// Event that occurs when CTRL+N or CTRL+SHIFT+N is pressed
        /// </summary>
        public event EventHandler<KeyEventArgs> onKeyUpEvent = delegate { };

        /// <summary>
        /// Event that occurs when the result of the Connect can be reported
        /// </summary>
        public event EventHandler<OnConnectResponseReceivedEventArgs> onConnectResponseReceived = delegate { };

        /// <summary>
        /// Event that occurs when the image or actual paintning size is changed.
        /// </summary>
        public event EventHandler<OnImageOrPaintSizeChangedEventArgs> onImageOrPaintSizeChanged = delegate { };

        /// <summary>
        /// Event that occurs when an image is received from the image source.
        /// </summary>
        public event EventHandler<OnImageReceivedEventArgs> onImageReceived = delegate { };

        /// <summary>
        /// Event that occurs when new live status information arrives.
        /// </summary>
        public event EventHandler<OnLiveInformationStatePackageChangedEventArgs> onLiveInformationStatePackageChanged = delegate { };

        /// <summary>
        /// Event that occurs when playback images are changed in the player.
        /// </summary>
        public event EventHandler<OnRecordedImageDisplayedEventArgs> onRecordedImageDisplayed = delegate { };

        /// <summary>
        /// Event that occcurs when a ptz center command is initiated by a user.
        /// </summary>
        public event EventHandler<OnMouseControlledPtzCenterEventArgs> onMouseControlledPtzCenter = delegate { };

        /// <summary>
        /// Event that occcurs when a ptz rectangle command is initiated by a user.
        /// </summary>
        public event EventHandler<OnMouseControlledPtzRectangleEventArgs> onMouseControlledPtzRectangle = delegate { };

        /// <summary>
        /// Event that occcurs when a ptz virtual joystick command is initiated by a user.
        /// </summary>
        public event EventHandler<OnVirtualJoystickMoveEventArgs> onVirtualJoystickMove = delegate { };

        /// <summary>
        /// Event that occurs when the left mouse button is clicked.
        /// </summary>
        public event EventHandler onClick = delegate { };

        /// <summary>
        /// Event that occurs when the left mouse button is double-clicked.
        /// </summary>
        public event EventHandler onDoubleClick = delegate { };

        /// <summary>
        /// Event that occurs when the right mouse button is clicked.
        /// </summary>
        public event EventHandler onRightClick = delegate { };

        /// <summary>
        /// Event that occurs when the mouse moves inside the control.
        /// </summary>
        public event EventHandler onMouseMove = delegate { };

        /// <summary>
        /// Event that occurs when the the cursor hovers the preview control.
        /// </summary>
        public event EventHandler onMouseHover = delegate { };

        /// <summary>
        /// Event that occurs when the cursor leaves the preview control.
        /// </summary>
        public event EventHandler onMouseLeave = delegate { };

        /// <summary>
        /// Event that occurs when click event followed by hovering the cursor over the header.
        /// </summary>
        public event EventHandler onClickInHeader = delegate { };

        /// <summary>
        /// Event that occurs when the scroll wheel state is changed and the control receives the mouse scroll wheel input.
        /// </summary>
        public event EventHandler<PtzScrollWheelEventArgs> onScrollWheel = delegate { };

        /// <summary>
        /// Event that occurs when the middle button is clicked.
        /// </summary>
        public event EventHandler onMiddleButtonClick = delegate { };

        /// <summary>
        /// Event that occurs as a result of CTRL+P.
        /// </summary>
        public event EventHandler<ImageViewerEventArgs> StartLiveEvent = delegate { };

        /// <summary>
        /// Event that occurs as a result of CTRL+O and on programmatic stop.
        /// </summary>
        public event EventHandler<ImageViewerEventArgs> StopLiveEvent = delegate { };

        /// <summary>
        /// Event that occurs when a new connection is set up.
        /// </summary>
        public event EventHandler PropertyChangedEvent = delegate { };

        /// <summary>
        /// Event that occurs when Dispose is called, when playback is stopped and when playback is being closed.
        /// </summary>
        public event EventHandler CloseEvent = delegate { };
        
        /// <summary>
        /// Event that occurs when an image is first displayed and for all future image changes.
        /// For layouts in classic XP controller, flex controller and simple viewer when image changes, the player is completely removed and
        /// reconstructed. This event is neccessary to support UI elements which need to retain their positions relative to the video image.
        /// </summary>
        public event VideoImageEventHandler VideoImageDisplayed = delegate { };

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageViewerDirectX" /> class.
        /// </summary>
        public ImageViewerDirectX()
        {
            InitializeComponent();

            // Create and setup properties on WPF element host
            _smartClientVideoPlayer = new SmartClientVideoPlayer();

            _smartClientVideoPlayer.PtzRectangleOperationPerformed += new EventHandler<PtzRectangleEventArgs>(_smartClientVideoPlayer_PtzRectangleOperationPerformed);
            _smartClientVideoPlayer.PtzScrollWheelPerformed += new EventHandler<PtzScrollWheelEventArgs>(_smartClientVideoPlayer_PtzScrollWheelPerformed);
            _smartClientVideoPlayer.PtzCenterPerformed += new EventHandler<PtzCenterEventArgs>(_smartClientVideoPlayer_PtzCenterPerformed);
            _smartClientVideoPlayer.PtzScaleZoomPerformed += new EventHandler<PtzScaleZoomEventArgs>(_smartClientVideoPlayer_PtzScaleZoomPerformed);
            _smartClientVideoPlayer.PtzVirtualJoystickPerformed += new EventHandler<PtzVirtualJoystickEventArgs>(_smartClientVideoPlayer_PtzVirtualJoystickPerformed);

            _smartClientVideoPlayer.MouseMove += new MouseEventHandler(_smartClientVideoPlayer_MouseMove);
            _smartClientVideoPlayer.MouseDoubleClick += new MouseButtonEventHandler(_smartClientVideoPlayer_MouseDoubleClick);
            _smartClientVideoPlayer.MouseEnter += new MouseEventHandler(_smartClientVideoPlayer_MouseEnter);
            _smartClientVideoPlayer.MouseLeave += new MouseEventHandler(_smartClientVideoPlayer_MouseLeave);
            _smartClientVideoPlayer.MouseDown += new MouseButtonEventHandler(_smartClientVideoPlayer_MouseDown);
            _smartClientVideoPlayer.HeaderClicked += new EventHandler(_smartClientVideoPlayer_HeaderClicked);

            _smartClientVideoPlayer.VideoLiveStatusDataChanged += new EventHandler<VideoLiveStatusDataEventArgs>(_smartClientVideoPlayer_VideoLiveStatusDataChanged);
            _smartClientVideoPlayer.VideoImageChanged += new EventHandler<VideoImageEventArgs>(_smartClientVideoPlayer_VideoImageChanged);

            _smartClientVideoPlayer.ConnectionStateChanged += new EventHandler<ConnectionStateEventArgs>(_smartClientVideoPlayer_ConnectionStateChanged);

            _smartClientVideoPlayer.KeyUp += new KeyEventHandler(_smartClientVideoPlayer_KeyUp);
            _smartClientVideoPlayer.Drop += new DragEventHandler(_smartClientVideoPlayer_Drop);

            _elementHost = new System.Windows.Forms.Integration.ElementHost();
            _elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            _elementHost.Child = _smartClientVideoPlayer;
            _elementHost.AllowDrop = true;
            _elementHost.SizeChanged += new System.EventHandler(elementHost_SizeChanged);
            
            this.Controls.Add(_elementHost);

            UpdateVideoDiagnosticInfoLevel();
        }

        private void _smartClientVideoPlayer_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (_onKeyUpStatus)
            {
                onKeyUpEvent(this, e);
            }
        }

        private System.Windows.Forms.DragEventArgs ConvertDragEventArgs(System.Windows.DragEventArgs e)
        {
            System.Windows.Forms.DataObject dataObject = new System.Windows.Forms.DataObject();
            foreach (string format in e.Data.GetFormats())
            {
                object data = null;
                try
                {
                    data = e.Data.GetData(format);
                }
                catch (COMException)
                {
                    continue;
                }
                dataObject.SetData(format, data);
            }

            // The key-state bits follow the Windows Forms drag convention: 1 left button, 2 right,
            // 4 Shift, 8 Ctrl, 16 middle, 32 Alt.
            int keyState = 0;
            if ((e.KeyStates & DragDropKeyStates.AltKey) == DragDropKeyStates.AltKey)
            {
                keyState += 32;
            }
            if ((e.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey)
            {
                keyState += 8;
            }
            if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) == DragDropKeyStates.LeftMouseButton)
            {
                keyState += 1;
            }
            if ((e.KeyStates & DragDropKeyStates.MiddleMouseButton) == DragDropKeyStates.MiddleMouseButton)
            {
                keyState += 16;
            }
            if ((e.KeyStates & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton)
            {
                keyState += 2;
            }
            if ((e.KeyStates & DragDropKeyStates.ShiftKey) == DragDropKeyStates.ShiftKey)
            {
                keyState += 4;
            }

            System.Windows.Point point = e.GetPosition(_smartClientVideoPlayer);

            ConvertEffect(e.AllowedEffects);

            return new System.Windows.Forms.DragEventArgs(dataObject, keyState, (int)point.X, (int)point.Y, ConvertEffect(e.AllowedEffects), ConvertEffect(e.Effects));
        }

        private static System.Windows.Forms.DragDropEffects ConvertEffect(System.Windows.DragDropEffects effect)
        {
            System.Windows.Forms.DragDropEffects result = System.Windows.Forms.DragDropEffects.None;
            // All must be checked before the individual flags, because it is their combination.
            if ((effect & System.Windows.DragDropEffects.All) == System.Windows.DragDropEffects.All)
            {
                result = System.Windows.Forms.DragDropEffects.All;
            }
            else if (effect == System.Windows.DragDropEffects.None)
            {
                result = System.Windows.Forms.DragDropEffects.None;
            }
            else
            {
                if ((effect & System.Windows.DragDropEffects.Copy) == System.Windows.DragDropEffects.Copy)
                {
                    result = result | System.Windows.Forms.DragDropEffects.Copy;
                }
                if ((effect & System.Windows.DragDropEffects.Link) == System.Windows.DragDropEffects.Link)
                {
                    result = result | System.Windows.Forms.DragDropEffects.Link;
                }
                if ((effect & System.Windows.DragDropEffects.Move) == System.Windows.DragDropEffects.Move)
                {
                    result = result | System.Windows.Forms.DragDropEffects.Move;
                }
                if ((effect & System.Windows.DragDropEffects.None) > 0)
                {
                    result = result | System.Windows.Forms.DragDropEffects.None;
                }
            }
            return result;
        }

        private void _smartClientVideoPlayer_Drop(object sender, System.Windows.DragEventArgs e)
        {
            if (DoAllowDrop)
            {
                OnDragDrop(ConvertDragEventArgs(e));
            }
        }

        #endregion

        #region IImageViewer Members

        /// <summary>
        /// Sets the status of the onKeyUp event.
        /// If this event is enabled then the onKeyUp event occurs when the Ctrl+N or
        /// Ctrl+Shift+N on the keyboard is activated and this viewer has requested
        /// focus.
        /// </summary>
        public short SetOnKeyUpEvent(short bEnable)
        {
            _onKeyUpStatus = bEnable == 1;
            // This returns 1 only when the player exists, which the constructor always ensures.
            return _smartClientVideoPlayer == null ? (short)0 : (short)1;
        }

        private void elementHost_SizeChanged(object sender, System.EventArgs e) 
        {
            _smartClientVideoPlayer.ElementHostResizeStarted();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public short SetClientMode(short sClientMode)
        {
            return 1;
        }

        /// <summary>
        /// Sets the status of the onConnectResponseReceived event.
        /// If this event is enabled then the onConnectResponseReceived event occurs when
        /// the connection state of the control changes.
        /// </summary>
        public short SetOnConnectResponseReceivedEventStatus(short bEnable)
        {
            _onConnectResponseReceivedEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Sets rendering parameters to be used before connecting.
        /// </summary>
        public void PreConnectSetRenderingParameters(bool hardwareAcceleration, string bstrRenderingOptions, string bstrBufferingParameters)
        {
            int hardwareAccelerationValue = MediaCommonUtility.GetDecoderImplementationValue(hardwareAcceleration);
            _hardwareAcceleration = hardwareAccelerationValue;
            _bstrRenderingOptions = bstrRenderingOptions;
            _bstrBufferingParameters = bstrBufferingParameters;
        }

        /// <summary>
        /// To get an image from an image source it is neccessary to first connect to the image source.
        /// Enables different server configuration types (i. e. suporting different communicatin transports)
        /// </summary>
        public short ConnectUsingCameraConfigurationXml(string bstrUsername, string bstrPassword, string bstrCameraConfigurationXml)
        {
            PropertyChangedEvent(this, EventArgs.Empty);

            _cameraConfigurationXmlDocument = SafeXmlDocument.LoadXml(bstrCameraConfigurationXml);

            XmlDocument isToolkitConfigurationXml;
            string serverUri;
            string cameraId;
            string token;
            string streamId;
            XmlDocument panoramicLensConfigurationXml;
            ExtractValuesFromCameraConfigurationXml(
                _cameraConfigurationXmlDocument,
                out isToolkitConfigurationXml,
                out serverUri,
                out cameraId,
                out token,
                out streamId,
                out panoramicLensConfigurationXml);

            // A toolkit block embedded in the camera XML is used as is. Otherwise one is built
            // from the unicast server URI.
            if (isToolkitConfigurationXml == null)
            {
                isToolkitConfigurationXml = BuildIsToolkitConfigurationXml(
                    serverUri, false, -1, cameraId, token, _videoStreamAttributes, string.Empty, 0, streamId, _imageQuality, ShowInitialImage);
            }
            // Connecting resets the synchronization tag, so the first images of the new stream
            // (tag 0) are never filtered as stale.
            _currentImageSynchronizationTag = 0;
            _smartClientVideoPlayer.Connect(isToolkitConfigurationXml, panoramicLensConfigurationXml, BuildCompleteRenderingParameters(), CameraAddress, false);
            // The panoramic flag is set after Connect and steers PTZ routing and UpdatePtzMode.
            // UpdatePtzMode is not rerun here, so the PTZ mode changes only on the next setter
            // call.
            _panoramicLens = panoramicLensConfigurationXml != null;

            return 1;
        }

        /// <summary>
        /// To get an image from an image source it is neccessary to first connect to the image source.
        /// </summary>
        public short SetCameraConfigurationXml(string bstrCameraConfigurationXml)
        {
            this.ConnectUsingCameraConfigurationXml(string.Empty, string.Empty, bstrCameraConfigurationXml);
            return 1;
        }

        /// <summary>
        /// Sets a new token after connecting to allow reconnect on password expiring.
        /// </summary>
        public void SetUpdatedToken(string token)
        {
            if (!string.IsNullOrEmpty(token))
            {
                _smartClientVideoPlayer.UpdateConnectionConfiguration(new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(TOKEN_UPDATE_KEY, token) });
            }
        }

        /// <summary>
        /// Connects to server supporting multicast
        /// </summary>
        public short ConnectMulticast(string adr, int p, string cfg)
        {
            this.ConnectMulticast2(adr, p, -1, cfg, string.Empty, 0);
            return 1;
        }

        /// <summary>
        /// Connects to server supporting multicast
        /// </summary>
        public short ConnectMulticast2(string adr, int p, int ssrc, string cfg, string privacyMask, int privacyMaskVersion)
        {
            PropertyChangedEvent(this, EventArgs.Empty);

            _cameraConfigurationXmlDocument = SafeXmlDocument.LoadXml(cfg);

            XmlDocument isToolkitConfigurationXml;
            string serverUri;
            string cameraId;
            string token;
            string streamId;
            XmlDocument panoramicLensConfigurationXml;
            ExtractValuesFromCameraConfigurationXml(
                _cameraConfigurationXmlDocument,
                out isToolkitConfigurationXml,
                out serverUri,
                out cameraId,
                out token,
                out streamId,
                out panoramicLensConfigurationXml);

            // Multicast always builds its own toolkit XML from adr:p, ignoring any embedded
            // toolkit block and serveruri.
            serverUri = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", adr, p);
            // Both the text "none" and a blank mask mean no privacy_mask element.
            string privacyMaskForConfiguration = string.IsNullOrWhiteSpace(privacyMask) || privacyMask == "none" ? string.Empty : privacyMask;
            isToolkitConfigurationXml = BuildIsToolkitConfigurationXml(serverUri, true, ssrc, cameraId, token, _videoStreamAttributes, privacyMaskForConfiguration, privacyMaskVersion, streamId, _imageQuality, ShowInitialImage);
            _currentImageSynchronizationTag = 0;
            _smartClientVideoPlayer.Connect(isToolkitConfigurationXml, panoramicLensConfigurationXml, BuildCompleteRenderingParameters(), serverUri, true);
            _panoramicLens = panoramicLensConfigurationXml != null;

            return 1;
        }

        /// <summary>
        /// To get an image from an image source it is neccessary to first connect to the image source.
        /// This method returnes the actual connection status of the control.
        /// </summary>
        public short GetConnectionStatus()
        {
            return (short)(Connected ? 1 : 0);
        }

        /// <summary>
        /// Disconnects from the image source.
        /// </summary>
        public void Disconnect()
        {
            _smartClientVideoPlayer.Disconnect();
            _cameraConfigurationXmlDocument = null;
            Connected = false;
        }

        /// <summary>
        /// Disconnects a multicast connection from the image source.
        /// </summary>
        public void DisconnectMulticast()
        {
            Disconnect();
        }

        /// <summary>
        /// Close all connections.
        /// </summary>
        public void Close()
        {
            // The size handler is detached on every Close, even before Initialize has run.
            _elementHost.SizeChanged -= new System.EventHandler(elementHost_SizeChanged);

            if (_initialized)
            {
                CloseEvent(this, EventArgs.Empty);
                _initialized = false;
                _smartClientVideoPlayer.Close();
                VideoOS.Platform.EnvironmentManager.Instance.EnvironmentOptionsChangedEvent -= new EventHandler(OptionManager_OptionChanged);
            }
        }

        /// <summary>
        /// Dispose of all connections.
        /// </summary>
        public new void Dispose()
        {
            _smartClientVideoPlayer.PtzRectangleOperationPerformed -= new EventHandler<PtzRectangleEventArgs>(_smartClientVideoPlayer_PtzRectangleOperationPerformed);
            _smartClientVideoPlayer.PtzScrollWheelPerformed -= new EventHandler<PtzScrollWheelEventArgs>(_smartClientVideoPlayer_PtzScrollWheelPerformed);
            _smartClientVideoPlayer.PtzCenterPerformed -= new EventHandler<PtzCenterEventArgs>(_smartClientVideoPlayer_PtzCenterPerformed);
            _smartClientVideoPlayer.PtzScaleZoomPerformed -= new EventHandler<PtzScaleZoomEventArgs>(_smartClientVideoPlayer_PtzScaleZoomPerformed);
            _smartClientVideoPlayer.PtzVirtualJoystickPerformed -= new EventHandler<PtzVirtualJoystickEventArgs>(_smartClientVideoPlayer_PtzVirtualJoystickPerformed);

            _smartClientVideoPlayer.MouseMove -= new MouseEventHandler(_smartClientVideoPlayer_MouseMove);
            _smartClientVideoPlayer.MouseDoubleClick -= new MouseButtonEventHandler(_smartClientVideoPlayer_MouseDoubleClick);
            _smartClientVideoPlayer.MouseEnter -= new MouseEventHandler(_smartClientVideoPlayer_MouseEnter);
            _smartClientVideoPlayer.MouseLeave -= new MouseEventHandler(_smartClientVideoPlayer_MouseLeave);
            _smartClientVideoPlayer.MouseDown -= new MouseButtonEventHandler(_smartClientVideoPlayer_MouseDown);
            _smartClientVideoPlayer.HeaderClicked -= new EventHandler(_smartClientVideoPlayer_HeaderClicked);

            _smartClientVideoPlayer.VideoLiveStatusDataChanged -= new EventHandler<VideoLiveStatusDataEventArgs>(_smartClientVideoPlayer_VideoLiveStatusDataChanged);
            _smartClientVideoPlayer.VideoImageChanged -= new EventHandler<VideoImageEventArgs>(_smartClientVideoPlayer_VideoImageChanged);

            _smartClientVideoPlayer.ConnectionStateChanged -= new EventHandler<ConnectionStateEventArgs>(_smartClientVideoPlayer_ConnectionStateChanged);

            _smartClientVideoPlayer.KeyUp -= new KeyEventHandler(_smartClientVideoPlayer_KeyUp);
            _smartClientVideoPlayer.Drop -= new DragEventHandler(_smartClientVideoPlayer_Drop);

            base.Dispose();
        }

        /// <summary>
        /// Specifies the xml encoding for text strings. Currently only supports XML encoding.
        /// </summary>
        /// <param name="bstrXmlEncoding">A sting specifying encoding of all returned strings ("Unicode" default or "UTF-8")
        ///                         Returned values: 1=success, 0=error"</param>
        public short SetXmlEncoding(string bstrXmlEncoding)
        {
            return 1;
        }

        /// <summary>
        /// Replaces one of the static strings used by the image viewer.
        /// </summary>
        /// <param name="nTextId">The id of the text to be replaced.</param>
        /// <param name="bstrTextString">The new string to display.</param>
        public short ReplaceTextString(short nTextId, string bstrTextString)
        {
            return 1;
        }

        /// <summary>
        /// Sets the header background color.
        /// </summary>
        public short SetHeaderShadeColors(byte sRedSelected, byte sGreenSelected, byte sBlueSelected, byte sRedUnselected, byte sGreenUnselected, byte sBlueUnselected, short sFading)
        {
            _selectBackRed = sRedSelected;
            _selectBackGreen = sGreenSelected;
            _selectBackBlue = sBlueSelected;
            _unSelectBackRed = sRedUnselected;
            _unSelectBackGreen = sGreenUnselected;
            _unSelectBackBlue = sBlueUnselected;

            _smartClientVideoPlayer.HeaderBackgroundColor = System.Windows.Media.Color.FromRgb(sRedSelected, sGreenSelected, sBlueSelected);

            return 1;
        }

        /// <summary>
        /// Sets the color of text and shadows on image overlaid text fields.
        /// </summary>
        /// <param name="sRedSelected">Selected header font color red component.</param>
        /// <param name="sGreenSelected">Selected header font color green component.</param>
        /// <param name="sBlueSelected">Selected header font color blue component.</param>
        /// <param name="sRedSelectedShadow">Selected header font shadow color red component.</param>
        /// <param name="sGreenSelectedShadow">Selected header font shadow color green component.</param>
        /// <param name="sBlueSelectedShadow">Selected header font shadow color blue component.</param>
        /// <param name="bEnableSelectedShadow">True to enable the drawing of shadows for overlaid text fields.</param>
        /// <param name="sRedUnselected">Unselected header font color red component.</param>
        /// <param name="sGreenUnselected">Unselected header font color green component.</param>
        /// <param name="sBlueUnselected">Unselected header font color blue component.</param>
        /// <param name="sRedUnselectedShadow">Unselected header font shadow color red component.</param>
        /// <param name="sGreenUnselectedShadow">Unselected header font shadow color green component.</param>
        /// <param name="sBlueUnselectedShadow">Unselected header font shadow color blue component.</param>
        /// <param name="bEnableUnselectedShadow">True to enable the drawing of shadows for overlaid text fields.</param>
        public short SetHeaderFontColors(byte sRedSelected, byte sGreenSelected, byte sBlueSelected, byte sRedSelectedShadow, byte sGreenSelectedShadow, byte sBlueSelectedShadow, short bEnableSelectedShadow, byte sRedUnselected, byte sGreenUnselected, byte sBlueUnselected, byte sRedUnselectedShadow, byte sGreenUnselectedShadow, byte sBlueUnselectedShadow, short bEnableUnselectedShadow)
        {
            _selectFontRed = sRedSelected;
            _selectFontGreen = sGreenSelected;
            _selectFontBlue = sBlueSelected;
            _unSelectFontRed = sRedUnselected;
            _unSelectFontGreen = sGreenUnselected;
            _unSelectFontBlue = sBlueUnselected;

            _smartClientVideoPlayer.HeaderForegroundColor = System.Windows.Media.Color.FromRgb(sRedSelected, sGreenSelected, sBlueSelected);

            return 1;
        }

        /// <summary>
        ///	Defines the prefix label and the color of the prefix label text and exclamation point for the live event occurred indicator.
        ///	The suffix label is at the moment fixed to "!".
        /// </summary>
        /// <param name="bstrIndicatorPrefixLabel">The text of the label</param>
        /// <param name="sLabelColorRed">Red color component</param>
        /// <param name="sLabelColorGreen">Green color component</param>
        /// <param name="sLabelColorBlue">Blue color component</param>
        public short SetIndicatorPrefixLabel(string bstrIndicatorPrefixLabel, byte sLabelColorRed, byte sLabelColorGreen, byte sLabelColorBlue)
        {
            return 1;
        }

        /// <summary>
        /// Defines the presence of an over-laid 3D (raised) border. The border is black. Setting this
        /// property to true (default) is equivalent to having a Module element with LayoutType =
        /// Border (and other attributes at default), while false is equivalent to LayoutType =
        /// NoBorder.
        /// </summary>
        /// <param name="bEnable">1 to enable the display of a 3D border around the image viewer.</param>
        public short EnableOverlayedBorder(short bEnable)
        {
            return 1;
        }

        /// <summary>
        /// Offsets the text left and up by this number of pixels.
        /// To make this offset automatic this property can be set to -1, which means
        /// "automatic calculation of offset". At this moment the offset is calculated
        /// as (<titlebar height> - 17) / 2, but that may change in the future.
        /// </summary>
        /// <param name="sTextPixelOffset">Value to offset in pixels.</param>
        public short SetTitleBarTextOffset(short sTextPixelOffset)
        {
            return 1;
        }

        /// <summary>
        /// Enables or disables shadowing (drop-shadow) of the text displayed over the image.
        /// </summary>
        public short EnableShadowOnTitlebar(short bEnable)
        {
            return 1;
        }

        /// <summary>
        /// EnableAllOverlayedTexts
        /// </summary>
        /// <param name="bEnable"></param>
        public short EnableAllOverlayedTexts( short bEnable )
        {
            return EnableAllOverlayedTexts2( bEnable, 0 );
        }

        /// <summary>
        /// Enables all overlayed texts.
        /// </summary>
        public short EnableAllOverlayedTexts2(short bEnable, short bBlank)
        {
            foreach (var value in Enum.GetValues(typeof(OverlayTextId)))
            {
                EnableOverlayedText2((OverlayTextId)value, bEnable, bBlank);
            }
            return 1;
        }

        /// <summary>
        /// EnableOverlayedText
        /// </summary>
        /// <param name="sID"></param>
        /// <param name="bEnable"></param>
        public short EnableOverlayedText( OverlayTextId sID, short bEnable )
        {
            return EnableOverlayedText2( sID, bEnable, 0 );
        }

        /// <summary>
        /// Enables an overlayed tag which is defined by the ID parameter.
        /// </summary>
        public short EnableOverlayedText2(OverlayTextId sID, short bEnable, short bBlank)
        {
            StateTextId? stateTextId = null;
            switch (sID)
            {
                case OverlayTextId.CameraName:
                    stateTextId = StateTextId.CameraName;
                    break;
                case OverlayTextId.Frozen:
                    stateTextId = StateTextId.ClientLiveFeedStopped;
                    break;
                case OverlayTextId.Stopped:
                    stateTextId = StateTextId.ClientLiveFeedStopped;
                    break;
                case OverlayTextId.Connecting:
                    stateTextId = StateTextId.Connecting;
                    break;
                case OverlayTextId.ConnectionLost:
                    stateTextId = StateTextId.ConnectionLost;
                    break;
                case OverlayTextId.ImageInfo:
                    stateTextId = StateTextId.CameraName;
                    break;

                case OverlayTextId.NewImage:
                    stateTextId = StateTextId.NewImage;
                    break;
                case OverlayTextId.ImageMaster:
                    stateTextId = StateTextId.Synchronization;
                    break;
                case OverlayTextId.Timestamp:
                    stateTextId = StateTextId.Timestamp;
                    break;
                case OverlayTextId.TitleBar:
                    stateTextId = StateTextId.Header;
                    break;
                case OverlayTextId.Motion:
                    stateTextId = StateTextId.EventOccured;
                    break;
                case OverlayTextId.EventOccurred:
                    stateTextId = StateTextId.Motion;
                    break;
                case OverlayTextId.LiveIndicator:
                    stateTextId = StateTextId.LiveIndicator;
                    break;
            }

            if (stateTextId.HasValue)
            {
                StateTextAppearance stateTextAppearance = StateTextAppearance.Hidden;
                if (bEnable != 0)
                {
                    if (bBlank != 0)
                    {
                        stateTextAppearance = StateTextAppearance.ShowOnBlank;
                    }
                    else if (stateTextId == StateTextId.Connecting || stateTextId == StateTextId.ConnectionLost || stateTextId == StateTextId.Disconnected || stateTextId == StateTextId.Motion)
                    {
                        stateTextAppearance = StateTextAppearance.ShowOnFadedImage;
                    }
                    else
                    {
                        stateTextAppearance = StateTextAppearance.ShowOnFadedImage;
                    }
                }

                _smartClientVideoPlayer.SetStateTextAppearance(stateTextId.Value, stateTextAppearance);
            }

            return 1;
        }

        /// <summary>
        /// Enables the overlayed 3D border. Not currently supported.
        /// </summary>
        /// <param name="bEnable"></param>
        public short Enable3DBorder(short bEnable)
        {
            return 1;
        }

        /// <summary>
        /// Sets whether the header is initially visible.
        /// </summary>
        public short SetShowImageHeaderStatus(short bEnable, short bDisplayCameraName, short bDisplayImageTimestamp, short bDisplayLiveIndicator)
        {
            _showImageHeaderStatus = bEnable != 0;
            _showImageHeaderCameraNameStatus = bDisplayCameraName != 0;
            _showImageHeaderFrameTimestampStatus = bDisplayImageTimestamp != 0;
            _showLiveIndicatorStatus = bDisplayLiveIndicator != 0;
            UpdateHeaderHeaderIsVisible();
            UpdateHeaderOptions();
            return 1;
        }

        /// <summary>
        /// Sets whether the new image signal is shown.
        /// </summary>
        public short SetShowNewImageSignalStatus(short bEnable)
        {
            _showImageHeaderNewImageSignalStatus = bEnable != 0;
            UpdateHeaderOptions();
            return 1;
        }

        /// <summary>
        /// Sets whether titlebar suppression is enabled.
        /// </summary>
        /// <param name="bSuppress">1 to suppress the titlebar permanently.</param>
        public short SetSuppressTitlebar(short bSuppress)
        {
            _suppressImageHeaderStatus = bSuppress != 0;

            UpdateHeaderHeaderIsVisible();

            return 1;
        }

        /// <summary>
        /// Sets the selected status of the control.
        /// </summary>
        /// <param name="bEnable">1 to select the control.</param>
        public short SetSelectedStatus(short bEnable)
        {            
            if (bEnable == 1)
            {
                _smartClientVideoPlayer.HeaderBackgroundColor = System.Windows.Media.Color.FromRgb(_selectBackRed, _selectBackGreen, _selectBackBlue);
                _smartClientVideoPlayer.HeaderForegroundColor = System.Windows.Media.Color.FromRgb(_selectFontRed, _selectFontGreen, _selectFontBlue);
            }
            else
            {
                _smartClientVideoPlayer.HeaderBackgroundColor = System.Windows.Media.Color.FromRgb(_unSelectBackRed, _unSelectBackGreen, _unSelectBackBlue);
                _smartClientVideoPlayer.HeaderForegroundColor = System.Windows.Media.Color.FromRgb(_unSelectFontRed, _unSelectFontGreen, _unSelectFontBlue);
            }
            return 1;
        }

        /// <summary>
        /// Sets the status of the onImageOrPaintSizeChanged event.
        /// </summary>
        public short SetOnImageOrPaintSizeChangedEventStatus(short bEnable)
        {
            _onImageOrPaintSizeChangedEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Sets whether or not the image maintains its aspect ratio. If true, black space will
        /// occur around the image. If false the image will be streched to fit the size of
        /// the image viewer OCX.
        /// </summary>
        public short SetMaintainImageAspectRatioStatus(short bEnable)
        {
            var maintainImageAspectRatioStatus = bEnable != 0;

            if (_maintainImageAspectRatioStatus != maintainImageAspectRatioStatus)
            {
                _maintainImageAspectRatioStatus = maintainImageAspectRatioStatus;
                _smartClientVideoPlayer.VideoKeepAspectRatio = maintainImageAspectRatioStatus;
            }

            return 1;
        }

        /// <summary>
        /// This image smoothing capability is available
        /// in the ImageViewer for historical reasons, and is not recommended for use. Currently not supported.
        /// </summary>
        public short SetImageSmoothingStatus(short bEnable)
        {
            return 1;
        }

        /// <summary>
        /// Select a new image quality. Default is 100, which means no compression.
        /// </summary>
        public short SetImageQuality(short nImageQuality)
        {
            if(_imageQuality != nImageQuality)
            {
                _imageQuality = nImageQuality;
                _smartClientVideoPlayer.UpdateConnectionConfiguration(new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(COMPRESSION_RATE_UPDATE_KEY, _imageQuality.ToString(CultureInfo.InvariantCulture)) });
            }
            return 1;
        }

        /// <summary>
        /// Sets the hardware (GPU) acceleration to be used.
        /// </summary>
        public void SetHardwareAcceleration(int hardwareAcceleration)
        {
            if (_hardwareAcceleration != hardwareAcceleration)
            {
                _hardwareAcceleration = hardwareAcceleration;
                _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter> { new RenderingParameterHardwareAcceleration(_hardwareAcceleration) });
            }
        }

        /// <summary>
        /// SetRenderingOptions
        /// </summary>
        public short SetRenderingOptions( string bstrRenderingOptions )
        {
            if (_bstrRenderingOptions != bstrRenderingOptions)
            {
                _bstrRenderingOptions = bstrRenderingOptions;
                _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter> { new RenderingParameterPreferredDeinterlaceMode(RenderingOptionsToDeinterlaceMode(bstrRenderingOptions)) });
            }
            return 1;
        }

        /// <summary>
        /// Starts or resumes continuous live playback and call SetLive when playback has started.
        /// Flex controller may not call in some cases when the viewer is detected inactive.
        /// </summary>
        public short LiveStartMulticast()
        {
            return this.LiveStart();
        }

        /// <summary>
        /// Starts or resumes continuous live playback and call SetLive when playback has started.
        /// Flex controller may not call in some cases when the viewer is detected inactive.
        /// </summary>
        public short LiveStart()
        {
            ClearImageOverlay();

            ImageViewerEventArgs args = new ImageViewerEventArgs();
            args.StartVideo = true;
            // Handlers may clear StartVideo to veto the player call.
            this.StartLiveEvent(this, args);
            if (args.StartVideo)
            {
                _smartClientVideoPlayer.LiveStart();
            }
            return 1;
        }

        /// <summary>
        /// Stops or pauses live playback.
        /// </summary>
        public short LiveStopMulticast()
        {
            return this.LiveStop();
        }

        /// <summary>
        /// Stops or pauses live playback.
        /// </summary>
        public short LiveStop()
        {
            ClearImageOverlay();

            ImageViewerEventArgs args = new ImageViewerEventArgs();
            args.StartVideo = true;
            // StartVideo is reused here as the veto flag for stopping; a handler that clears it
            // stops LiveStop from reaching the player.
            this.StopLiveEvent(this, args);
            if (args.StartVideo)
            {
                _smartClientVideoPlayer.LiveStop();
            }
            return 1;
        }

        /// <summary>
        /// Sets the status of the onLiveInformationStatePackageChanged event.
        /// If this event is enabled then the onLiveInformationStatePackageChanged event occurs when
        /// when live indicator and signals setup changes in meta data.
        /// event.
        /// </summary>
        public short SetOnLiveInformationStatePackageChangedEventStatus(short bEnable)
        {
            _onLiveInformationStatePackageChangedEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Sets the status of the onImageReceived event.
        /// If this event is enabled then the onImageReceived event occurs when
        /// an image frame from the image source has been received.
        /// </summary>
        public short SetOnImageReceivedEventStatus(short bEnable)
        {
            _onImageReceivedEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// SetVideoStreamAttributes
        /// </summary>
        /// <param name="bstrAttributesString"></param>
        public short SetVideoStreamAttributes(string bstrAttributesString)
        {
            // The attribute format is space-separated key=value pairs with optional quotes. An
            // item without '=', including one produced by a double space, throws IndexOutOfRange.
            string[] splitArray = bstrAttributesString.Split(' ');
            List<KeyValuePair<string, string>> videoStreamAttributes = new List<KeyValuePair<string, string>>();
            foreach (string item in splitArray)
            {
                string[] splitItem = item.Split('=');
                string splitKey = splitItem[0].Replace("\"", string.Empty);
                string splitValue = splitItem[1].Replace("\"", string.Empty);
                videoStreamAttributes.Add(new KeyValuePair<string,string>(splitKey, splitValue));
            }

            // Before connecting, the whole list is replaced and is used when the configuration XML
            // is built at connect time.
            if(!Connected)
            {
                _videoStreamAttributes = videoStreamAttributes;
                return 1;
            }
            List<KeyValuePair<string, string>> videoStreamAttributsForUpdate = new List<KeyValuePair<string, string>>();
            foreach (var videoStreamAttribute in videoStreamAttributes)
            {
                // Once connected, only keys already present whose value changed are pushed to the
                // player. New keys are dropped, because the connection has no update key for them.
                if (_videoStreamAttributes.Any(x => x.Key == videoStreamAttribute.Key))
                {
                    var attribute = _videoStreamAttributes.Single(x => x.Key == videoStreamAttribute.Key);
                    if(attribute.Value != videoStreamAttribute.Value)
                    {
                        _videoStreamAttributes.Remove(attribute);
                        _videoStreamAttributes.Add(videoStreamAttribute);
                        videoStreamAttributsForUpdate.Add(new KeyValuePair<string,string>(BuildVideoStreamAttributeUpdateKey(videoStreamAttribute.Key), videoStreamAttribute.Value));
                    }
                }
            }
            if(videoStreamAttributsForUpdate.Any())
            {
                _smartClientVideoPlayer.UpdateConnectionConfiguration(videoStreamAttributsForUpdate);
            }
            return 1;
        }

        private static string BuildVideoStreamAttributeUpdateKey(string videoStreamAttributeKey)
        {
            // For example, key "fps" gives "fps_VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY". It must match
            // the key written into the toolkit XML.
            return string.Format("{0}_{1}", videoStreamAttributeKey, VIDEO_STREAM_ATTTRIBUTE_UPDATE_KEY);
        }

        /// <summary>
        /// Sets playback speed (Not supported).
        /// </summary>
        /// <param name="fSpeed"></param>
        public short SetSpeed( float fSpeed )
        {
            return 1;
        }

        /// <summary>
        /// Sets playback mode (Not supported).
        /// </summary>
        /// <param name="sPlaybackMode"></param>
        /// <param name="dPlayTime"></param>
        public short SetPlaybackMode( short sPlaybackMode, double dPlayTime )
        {
            return 1;
        }

        /// <summary>
        /// Not supported (will be removed at next iteration of IImageViewer).
        /// </summary>
        public short Playback(double nImageMilliseconds)
        {
            return 1;
        }

        /// <summary>
        /// This method will do nothing. This is a holdover from the Multicast SDK properties and is no longer supported.
        /// </summary>
        public void SetOnMulticastStatsEvent(short enable)
        {
        }

        /// <summary>
        /// Sets time and speed for playback.
        /// </summary>
        /// <param name="time">Plyback time to set</param>
        /// <param name="speed">Playback speed</param>
        public void SetPlaybackValues(DateTime time, double speed)
        {
            ClearImageOverlay();
            if (_playbackThrottler.SetPlaybackValues(time, speed))
            {
                _smartClientVideoPlayer.PlaybackPlay(_playbackThrottler.Time, _playbackThrottler.Speed);
                // A speed of zero, within floating tolerance, is a pause or seek. Bumping the tag
                // makes VideoImageChanged ignore frames still in flight from the previous request.
                if (Math.Abs(speed) < 10E-11)
                {
                    _currentImageSynchronizationTag++;
                    _smartClientVideoPlayer.SetImageSynchronizationTag(_currentImageSynchronizationTag);
                }
            }
        }

        /// <summary>
        /// Sets a playback time to time to go to
        /// </summary>
        public short SetGotoTime(double dGotoTime)
        {
            ClearImageOverlay();
            return 1;
        }

        /// <summary>
        /// Returns the image timestamp of the current image.
        /// </summary>
        /// <returns></returns>
        public double GetCurrentImageTimestamp()
        {
            // DateTime.MinValue and 1601-01-01 UTC both mean there is no image time; 0 is returned
            // for them.
            if (_smartClientVideoPlayer.VideoImageInfo != ImageInfo.Empty && _smartClientVideoPlayer.VideoImageInfo.ImageTime != DateTime.MinValue && _smartClientVideoPlayer.VideoImageInfo.ImageTime != IMAGE_NOT_AVAILABLE_DATETIME)
            {
                return TimeConverter.ToDouble(_smartClientVideoPlayer.VideoImageInfo.ImageTime);
            }

            return 0;
        }

        /// <summary>
        /// Sets the status of the onRecordedImageDisplayed event.
        /// If this event is enabled then the onRecordedImageDisplayed event occurs when displayed playback image is changed
        /// </summary>
        public short SetOnRecordedImageDisplayedEventStatus(short bEnable)
        {
            _onRecordedImageDisplayedEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Enabled indirectly by SetPlaybackMode
        /// </summary>
        public short StopBrowse()
        {
            ClearImageOverlay();
            return 1;
        }

        /// <summary>
        /// Disabled indirectly by SetPlaybackMode
        /// </summary>
        public short StartBrowse()
        {
            ClearImageOverlay();
            return 1;
        }

        /// <summary>
        /// Go to a timestamp
        /// </summary>
        public short GoTo( double nImageMilliseconds )
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMoveTo(TimeConverter.FromDouble(nImageMilliseconds));
            return 1;
        }

        /// <summary>
        /// Move playback to next image.
        /// </summary>
        public short Next()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMoveNext();
            return 1;
        }

        /// <summary>
        /// Move playback to previous image.
        /// </summary>
        public short Previous()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMovePrevious();
            return 1;
        }

        /// <summary>
        /// Move playback to next sequence.
        /// </summary>
        public short NextSequence()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMoveNextSequence();
            return 1;
        }

        /// <summary>
        /// Move playback to previous sequence.
        /// </summary>
        public short PreviousSequence()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMovePreviousSequence();
            return 1;
        }

        /// <summary>
        /// Move playback to first image.
        /// </summary>
        public short Begin()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMoveFirst();
            return 1;
        }

        /// <summary>
        /// Move playback to last image.
        /// </summary>
        public short End()
        {
            ClearImageOverlay();
            _smartClientVideoPlayer.PlaybackMoveLast();
            return 1;
        }

        /// <summary>
        /// Not currently supported.
        /// </summary>
        public short SetBrowseFadeImageTime( int timeBeforeFading )
        {
            return 1;
        }

        /// <summary>
        /// Sets the buffering parameters to be used when connecting to a stream.
        /// </summary>
        public short SetBufferingParameters(string bstrBufferingParameters)
        {
            if (_bstrBufferingParameters != bstrBufferingParameters)
            {
                _bstrBufferingParameters = bstrBufferingParameters;
                List<IRenderingParameter> renderingParameters = new List<IRenderingParameter>();
                renderingParameters.Add(new RenderingParameterBufferTime(BufferingParametersToBufferTime(_bstrBufferingParameters)));
                renderingParameters.Add(new RenderingParameterNumberOfDecodingThreads(BufferingParametersToNumberOfDecodingThreads(_bstrBufferingParameters)));
                _smartClientVideoPlayer.UpdateRenderingParameters(renderingParameters);
            }
            return 1;
        }

        /// <summary>
        /// MouseControlledPtzAutoUpdatesDigitalPtz is not used by any client.
        /// </summary>
        public short SetMouseControlledPtzAutoUpdatesDigitalPtzStatus(short bEnabled)
        {
            return 1;
        }

        /// <summary>
        /// Allows sending ptz commands directly to camera from user interface (MouseControlledPtz component).
        /// </summary>
        public short SetSendMouseControlledPtzCommandsToServerStatus(short bEnabled)
        {
            return 1;
        }

        /// <summary>
        /// Sets the status of the mouse controlled ptz events.
        /// </summary>
        public short SetOnMouseControlledPtzEventStatus(short bEnabled)
        {
            _onMouseControlledPtzEventStatus = bEnabled != 0;
            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZDown
        /// </summary>
        public short PtzDown()
        {
            // Panoramic lenses take priority. Digital zoom moves only while an image is decodable,
            // and otherwise the call reports 0.
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Down);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Down);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZDownLeft
        /// </summary>
        public short PtzDownLeft()
        {
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.DownLeft);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.DownLeft);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZDownRight
        /// </summary>
        public short PtzDownRight()
        {
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.DownRight);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.DownRight);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZHome
        /// </summary>
        public short PtzHome()
        {
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Home);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Home);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZLeft
        /// </summary>
        public short PtzLeft()
        {
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Left);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Left);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZRight
        /// </summary>
        public short PtzRight()
        {
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Right);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Right);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZUp
        /// </summary>
        public short PtzUp()
        {
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Up);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Up);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZUpLeft
        /// </summary>
        public short PtzUpLeft()
        {
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.UpLeft);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.UpLeft);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZUpRight
        /// </summary>
        public short PtzUpRight()
        {
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.UpRight);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.UpRight);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZZoomIn
        /// </summary>
        public short PtzZoomIn()
        {
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.In);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.In);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Executes Ptz command if MouseControlledPtzStatus is enabled. PTZZoomOut
        /// </summary>
        public short PtzZoomOut()
        {
            if (_panoramicLens)
            {
                _smartClientVideoPlayer.PanoramicLensMove(PtzMoveAction.Out);
            }
            else if (_digitalZoomEnabledStatus && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && _smartClientVideoPlayer.VideoImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                _smartClientVideoPlayer.DigitalZoomMove(PtzMoveAction.Out);
            }
            else
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Gets Ptz rectangle
        /// </summary>
        public short GetPtzRectangleAbsolute(ref short pnRefWidth, ref short pnRefHeight, ref short pnLeft, ref short pnTop, ref short pnRight, ref short pnBottom)
        {
            pnRefWidth = 32767;
            pnRefHeight = 32767;

            Rect rect = _smartClientVideoPlayer.DigitalZoomRectangle;
            if (rect != Rect.Empty)
            {
                // Normalized zoom edges are scaled to the 32767 reference grid. For example,
                // rect.Left 0.25 becomes 8191.
                pnLeft = (short)(pnRefWidth * rect.Left);
                pnTop = (short)(pnRefHeight * rect.Top);
                pnRight = (short)(pnRefWidth * rect.Right);
                pnBottom = (short)(pnRefHeight * rect.Bottom);
            }
            else
            {
                // With no digital zoom, the rectangle reported is the whole reference area.
                pnLeft = 0;
                pnTop = 0;
                pnRight = pnRefWidth;
                pnBottom = pnRefHeight;
            }

            return 1;
        }

        /// <summary>
        /// Sets a digital zoom rectangle.
        /// </summary>
        public short PtzRectangleAbsolute(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom)
        {
            if(_digitalZoomEnabledStatus)
            {
                // Edges are normalized by the reference size to 0..1. Left and top are clamped at
                // 0; right and bottom are capped by the reference size, not by 1.
                double left = Math.Max((double)(nLeft) / nRefWidth, 0.0);
                double top = Math.Max((double)(nTop) / nRefHeight, 0.0);
                double right = Math.Min((double)(nRight) / nRefWidth, nRefWidth);
                double bottom = Math.Min((double)(nBottom) / nRefHeight, nRefHeight);
                _smartClientVideoPlayer.DigitalZoomRectangle = new Rect(left, top, right - left, bottom - top);
            }

            return 1;
        }

        /// <summary>
        /// PtzRectangle
        /// </summary>
        public short PtzRectangle(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom)
        {
            if (_digitalZoomEnabledStatus)
            {
                double left = Math.Max((double)(nLeft) / nRefWidth, 0.0);
                double top = Math.Max((double)(nTop) / nRefHeight, 0.0);
                double right = Math.Min((double)(nRight) / nRefWidth, nRefWidth);
                double bottom = Math.Min((double)(nBottom) / nRefHeight, nRefHeight);
                _smartClientVideoPlayer.DigitalZoomRectangle = new Rect(left, top, right - left, bottom - top);
            }

            return 1;
        }

        /// <summary>
        /// PtzCenter
        /// </summary>
        public short PtzCenter(short nRefWidth, short nRefHeight, short nCenterX, short nCenterY, short nZoom)
        {
            if (_digitalZoomEnabledStatus)
            {
                // A positive nZoom sets a new zoom. A negative nZoom keeps the current zoom size
                // and only re-centers, which needs an active zoom rectangle. With nZoom = 0 and no
                // active zoom nothing happens.
                if (nZoom > 0 || _smartClientVideoPlayer.DigitalZoomActualRectangle != Rect.Empty)
                {
                    // nZoom is in thousandths. For example, nZoom 500 gives a rectangle half the
                    // image wide and high, and nZoom 0 gives the full image.
                    double zoomWidth = nZoom < 0 ? _smartClientVideoPlayer.DigitalZoomActualRectangle.Width : 1.0 - nZoom / 1000.0;
                    double zoomHeight = nZoom < 0 ? _smartClientVideoPlayer.DigitalZoomActualRectangle.Height : 1.0 - nZoom / 1000.0;
                    if (Math.Abs(zoomWidth - 1.0) < 10E-11 && Math.Abs(zoomHeight) < 10E-11)
                    {
                        _smartClientVideoPlayer.DigitalZoomRectangle = Rect.Empty;
                    }
                    else
                    {
                        // The rectangle is centered on the point in normalized 0..1 coordinates.
                        // For example, with center 0.9 and width 0.5, left is 0.65 and right is
                        // 1.15, which the shifts below move to 0.5..1.0.
                        double left = nCenterX / (double)(nRefWidth) - zoomWidth / 2;
                        double top = nCenterY / (double)(nRefHeight) - zoomHeight / 2;
                        double right = left + zoomWidth;
                        double bottom = top + zoomHeight;

                        // An edge that spills over is shifted back inside while the width is kept.
                        // The Max/Min clamps below catch a rectangle wider than 1 that spills on
                        // both sides.
                        if (left < 0)
                        {
                            right += -left;
                            left = 0;
                        }
                        if (top < 0)
                        {
                            bottom += -top;
                            top = 0;
                        }
                        if (right > 1)
                        {
                            left -= right - 1;
                            right = 1;
                        }
                        if (bottom > 1)
                        {
                            top -= bottom - 1;
                            bottom = 1;
                        }
                        left = Math.Max(0, left);
                        top = Math.Max(0, top);
                        right = Math.Min(1, right);
                        bottom = Math.Min(1, bottom);
                        _smartClientVideoPlayer.DigitalZoomRectangle = new Rect(left, top, right - left, bottom - top);
                    }
                }
            }

            return 1;
        }

        /// <summary>
        /// Used to set virtual software joystick control.
        /// </summary>
        public short SetAllowMouseControlledPtzStatus(short bEnable)
        {
            _allowMouseControlledPtzStatus = bEnable != 0;
            UpdatePtzMode();
            return 1;
        }

        /// <summary>
        /// Sets the virtual joystick enabled status.
        /// </summary>
        public short EnableVirtualJoystickPTZ(short bEnable)
        {
            _virtualJoystickEnabledStatus = bEnable != 0;
            UpdatePtzMode();
            return 1;
        }

        /// <summary>
        /// Sets the digital zoom enabled status.
        /// </summary>
        public short SetDigitalZoomEnabledStatus(short bEnable)
        {
            _digitalZoomEnabledStatus = bEnable != 0;
            UpdatePtzMode();
            if (!_digitalZoomEnabledStatus)
            {
                // Turning digital zoom off also drops any zoom rectangle already applied.
                _smartClientVideoPlayer.DigitalZoomRectangle = Rect.Empty;
            }
            return 1;
        }

        /// <summary>
        /// Gets panoramic lens absolute position.
        /// </summary>
        public string PanoramicLensGetAbsolutePosition()
        {
            return _smartClientVideoPlayer.PanoramicLensGetAbsolutePosition();
        }

        /// <summary>
        /// Sets panoramic lens absolute position.
        /// </summary>
        public void PanoramicLensSetAbsolutePosition(string position)
        {
            _smartClientVideoPlayer.PanoramicLensSetAbsolutePosition(position);
        }

        #endregion

        #region ICCCommand Members

        /// <summary>
        /// Clear OccurredSignal
        /// </summary>
        public short ClearMotionOccurredSignal()
        {
            _smartClientVideoPlayer.SignalClearMotionOccurred();
            return 1;
        }

        /// <summary>
        /// Clear ClearEventOccurredSignal
        /// </summary>
        public short ClearEventOccurredSignal()
        {
            _smartClientVideoPlayer.SignalClearEventOccurred();
            return 1;
        }

        /// <summary>
        /// Clears all signals.
        /// </summary>
        public short ClearAllSignals()
        {
            _smartClientVideoPlayer.SignalClearAll();
            return 1;
        }

        /// <summary>
        /// Sets a mask overlay on the image.
        /// </summary>
        public short SetImageOverlay(short nWidth, short nHeight, string strMask, short bAutoDisableOnNavigation)
        {
            // Only one mask overlay exists at a time, so any earlier one is removed before the new
            // id is stored.
            ClearImageOverlay();
            bool matchingInversion = _smartClientVideoPlayer.VideoImageInfo.IsFlippedHorizontally;
            bool matchingRotation180 = _smartClientVideoPlayer.VideoImageInfo.IsFlippedVertically;
            Bitmap overlayBitmap = new Bitmap(nWidth, nHeight);
            for (int row = 0; row < nHeight; row++)
            {
                // Without a vertical flip the mask rows are read bottom-up, so mask row 0 lands on
                // the bottom bitmap row. A vertically flipped image reads them top-down to match.
                int actualRow = matchingRotation180 ? row : nHeight - 1 - row;
                for (int col = 0; col < nWidth; col++)
                {
                    // A horizontally flipped image mirrors the columns. For a width of 4, bitmap
                    // column 0 reads mask column 3.
                    int actualCol = matchingInversion ? nWidth - 1 - col : col;
                    // The mask string is read row-major, one character per pixel; any character
                    // other than '0' marks a masked pixel. The string must hold at least nWidth *
                    // nHeight characters, or indexing throws.
                    if (strMask[actualRow * nWidth + actualCol] != '0')
                    {
                        // Masked pixels are opaque green-yellow; unmasked pixels stay transparent
                        // from the new Bitmap. The overlay Opacity of 0.6 further dims the whole
                        // layer.
                        overlayBitmap.SetPixel(col, row, System.Drawing.Color.FromArgb(0x77, 0xff, 0x00));
                    }
                }
            }
            ImageOverlayRenderParameters parameters = new ImageOverlayRenderParameters();
            parameters.Placement = VideoOS.UI.Common.WPF.VideoPlayer.OverlayPlacement.FollowDigitalZoom;
            parameters.Opacity = 0.6;
            parameters.PositionOffsetAbsolute = new System.Windows.Point(0, 0);
            parameters.PositionOriginRelative = new System.Windows.Point(0, 0);
            parameters.PositionRelative = new System.Windows.Point(0, 0);
            parameters.ScaleMode = ImageOverlayScaleMode.RenderedImage;
            parameters.ScaleX = 1;
            parameters.ScaleY = 1;
            parameters.ZOrder = 1;
            _imageOverlayId = _smartClientVideoPlayer.ImageOverlayAdd(overlayBitmap, parameters);
            return 1;
        }

        private void ClearImageOverlay()
        {
            if (_imageOverlayId != Guid.Empty)
            {
                _smartClientVideoPlayer.ImageOverlayRemove(_imageOverlayId);
                _imageOverlayId = Guid.Empty;
            }
        }
        #endregion

        #region IImageViewerIpix Members

        /// <summary>
        /// Not supported.
        /// </summary>
        public static short SetShowImageOverlayStatus(short bEnable)
        {
            return 1;
        }

        /// <summary>
        /// Get the current split mode.
        /// </summary>
        public short GetIpixSplitMode()
        {
            return _ipixSplitMode;
        }

        /// <summary>
        /// SetIpixViewpoint
        /// </summary>
        public short SetIpixViewpoint(short nSpiltModeViewIndex, float fPan, float fTilt, float fZoom)
        {
            return 1;
        }

        /// <summary>
        /// Set the split mode. First call PTZ to change to split mode and then call
        /// GetSplitModeStatus to verify that we are able to split based upon the 
        /// settings and available space for the OCX.
        /// </summary>
        public short SetIpixSplitMode(short nSplitMode)
        {
            _ipixSplitMode = nSplitMode;
            return 1;
        }

        /// <summary>
        /// GetIpixViewpointPan
        /// </summary>
        public float GetIpixViewpointPan(short nSplitViewIndex)
        {
            return 1;
        }

        /// <summary>
        /// GetIpixViewpointTilt
        /// </summary>
        public float GetIpixViewpointTilt(short nSpiltModeViewIndex)
        {
            return 1;
        }

        /// <summary>
        /// GetIpixViewpointZoom
        /// </summary>
        public float GetIpixViewpointZoom(short nSpiltModeViewIndex)
        {
            return 1;
        }

        #endregion

        #region IImageViewerOverlayable Members

        /// <summary>
        /// Set OnMouseHoverEvent status
        /// </summary>
        public short SetOnMouseHoverEventStatus(short bEnable)
        {
            this._onMouseHoverEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Set OnMouseLeaveEvent status
        /// </summary>
        public short SetOnMouseLeaveEventStatus(short bEnable)
        {
            this._onMouseLeaveEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Set OnClickEvent status
        /// </summary>
        public short SetOnClickEventStatus(short bEnable)
        {
            this._onClickEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Set OnDoubleClickEvent status
        /// </summary>
        public short SetOnDoubleClickEventStatus(short bEnable)
        {
            this._onDoubleClickEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Set OnRightClickEvent status
        /// </summary>
        public short SetOnRightClickEventStatus(short bEnable)
        {
            this._onRightClickEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Set OnScrollWheelEvent status
        /// </summary>
        public short SetOnScrollWheelEventStatus(short bEnable)
        {
            this._onScrollWheelEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Set OnMiddleButtonClickEvent status
        /// </summary>
        public short SetOnMiddleButtonClickEventStatus(short bEnable)
        {
            this._onMiddleButtonClickEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Set OnClickInHeaderEvent status
        /// </summary>
        public short SetOnClickInHeaderEventStatus(short bEnable)
        {
            this._onClickInHeaderEventStatus = bEnable != 0;
            return 1;
        }

        /// <summary>
        /// Set OnMouseMoveEvent status
        /// </summary>
        public short SetOnMouseMoveEventStatus(short bEnable)
        {
            this._onMouseMoveEventStatus = bEnable != 0;
            return 1;
        }

        #endregion

        #region IImageViewer

        /// <summary>
        /// CameraName is used in some user interface designs for VideoOS.Platform.Client.ImageViewerAdv.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CameraName
        {
            get
            {
                return _smartClientVideoPlayer.CameraName;
            }
            set
            {
                _smartClientVideoPlayer.CameraName = value;
            }
        }

        /// <summary>
        /// Returns the address that was set using the ConnectMulticast.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string CameraAddress { get; set; }

        /// <summary>
        /// Needed for transparent and universal video support implementation.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid CameraId
        {
            get { return _cameraId; }
            set { _cameraId = value; }
        }

        /// <summary>
        /// Returns true if control is connected to a camera and false if it is not connected.
        /// </summary>
        public bool Connected
        {
            get
            {
                return __connected;
            }
            private set
            {
                // The event fires only on a real change, so repeated connection state reports do
                // not repeat it.
                if (__connected != value)
                {
                    __connected = value;

                    if (_onConnectResponseReceivedEventStatus)
                    {
                        onConnectResponseReceived(this, new OnConnectResponseReceivedEventArgs { ConnectionGranted = __connected });
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if titlebar is not suppressed.
        /// </summary>
        public bool IsTitlebarShown
        {
            get
            {
                return !_suppressImageHeaderStatus;
            }
        }

        /// <summary>
        /// Display time based upon this TimeZone. (Required)
        /// </summary>
        public void SetTimeZone(TimeZoneInfo timeZone)
        {
            _smartClientVideoPlayer.TimeZone = timeZone;
        }

        /// <summary>
        /// Sets whether adaptive streaming and adaptive playback are used.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AdaptiveStreaming
        {
            get
            {
                return _adaptiveStreaming;
            }
            set
            {
                _adaptiveStreaming = value;
                _smartClientVideoPlayer?.UpdateRenderingParameters(new List<IRenderingParameter> { new RenderingParameterAdaptiveStreaming(AdaptiveStreaming), new RenderingParameterAdaptivePlayback(AdaptiveStreaming) });
            }
        }

        /// <summary>
        /// Sets whether to show an initial image before receiving an image from the server. Depends on server support.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowInitialImage
        {
            get 
            {
                return _showInitialImage;
            }
            set
            {
                _showInitialImage = value;
                if (_smartClientVideoPlayer != null)
                {
                    _smartClientVideoPlayer.ShowInitialImage = _showInitialImage;
                }
            }
        }

        /// <summary>
        /// Used by UserControlMultiCast and UserControlSingleCast to start the SmartClientVideoPlayer.
        /// </summary>
        public void Initialize()
        {
            // Initialize runs only once; it subscribes to option changes, which Close undoes.
            if (!_initialized)
            {
                _smartClientVideoPlayer.Initialize();
                _smartClientVideoPlayer.SetDefaultStateTextAppearances();
                VideoOS.Platform.EnvironmentManager.Instance.EnvironmentOptionsChangedEvent += new EventHandler(OptionManager_OptionChanged);
            }
            _initialized = true;
        }

        /// <summary>
        /// Updates or creates or removes a bitmap overlay.
        /// </summary>
        /// <param name="bitmap">The bitmap to be used in the overlay - only PNG32 format images are supported.</param>
        /// <param name="overlayId">Overlays older than the image viewers are only updated, new overlays are created and removed if bitmap == null</param>
        /// <param name="keepAspectRatio">Make sure width height relationship is the same as the original bitmap.</param>
        /// <param name="scaleWithDigitalZoom">Changes the scaling of the overlay according to the digital zoom factor</param>
        /// <param name="scaleOverlay">Explicitly scales the overlay to match the requested factor</param>
        /// <param name="scaleFactor">In the range 0-1, where 1 is as big as possible</param>
        /// <param name="verticalDock">Same enum as in forms, but only a subset is supported by sdk.</param>
        /// <param name="horizontalDock">Same enum as in forms, but only a subset is supported by sdk.</param>
        /// <param name="absolutePosX">Lateral position offset relative to docking</param>
        /// <param name="absolutePosY">Vertical position offset relative to docking</param>
        /// <param name="disposeBitmap">The image viewer may dispose of the bitmap when it is no longer needed.</param>
        public void SetOverlay(System.Drawing.Bitmap bitmap, short overlayId, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, System.Windows.Forms.DockStyle verticalDock, System.Windows.Forms.DockStyle horizontalDock, double absolutePosX, double absolutePosY, bool disposeBitmap)
        {
            ImageOverlayRenderParameters parameters = new ImageOverlayRenderParameters();
            parameters.Placement = scaleWithDigitalZoom ? VideoOS.UI.Common.WPF.VideoPlayer.OverlayPlacement.FollowDigitalZoom : VideoOS.UI.Common.WPF.VideoPlayer.OverlayPlacement.FollowImage;
            if (scaleOverlay)
            {
                parameters.ScaleMode = keepAspectRatio ? ImageOverlayScaleMode.RenderedImageUniform : ImageOverlayScaleMode.RenderedImage;
                // A non-positive factor means full size; larger factors are capped at 1.
                parameters.ScaleX = scaleFactor <= 0 ? 1 : Math.Min(scaleFactor, 1);
                parameters.ScaleY = parameters.ScaleX;
            }
            else
            {
                parameters.ScaleMode = scaleWithDigitalZoom ? ImageOverlayScaleMode.SourceImage : ImageOverlayScaleMode.OverlayImage;
                parameters.ScaleX = 1;
                parameters.ScaleY = 1;
            }
            parameters.PositionRelative = new System.Windows.Point(0.5, 0.5);
            parameters.PositionOriginRelative = new System.Windows.Point(0.5, 0.5);
            bool positionedX = false;
            if (horizontalDock == System.Windows.Forms.DockStyle.Left)
            {
                parameters.PositionRelative = new System.Windows.Point(0, parameters.PositionRelative.Y);
                parameters.PositionOriginRelative = new System.Windows.Point(0, parameters.PositionOriginRelative.Y);
                positionedX = true;
            }
            else if (horizontalDock == System.Windows.Forms.DockStyle.Right)
            {
                parameters.PositionRelative = new System.Windows.Point(1, parameters.PositionRelative.Y);
                parameters.PositionOriginRelative = new System.Windows.Point(1, parameters.PositionOriginRelative.Y);
                positionedX = true;
            }
            bool positionedY = false;
            if (verticalDock == System.Windows.Forms.DockStyle.Top)
            {
                parameters.PositionRelative = new System.Windows.Point(parameters.PositionRelative.X, 0);
                parameters.PositionOriginRelative = new System.Windows.Point(parameters.PositionOriginRelative.X, 0);
                positionedY = true;
            }
            else if (verticalDock == System.Windows.Forms.DockStyle.Bottom)
            {
                parameters.PositionRelative = new System.Windows.Point(parameters.PositionRelative.X, 1);
                parameters.PositionOriginRelative = new System.Windows.Point(parameters.PositionOriginRelative.X, 1);
                positionedY = true;
            }

            if (!positionedX)
            {
                // Explicit positions apply only on an axis without a dock, and only when at least
                // one coordinate is nonzero. The origin then moves to the overlay's top or left
                // edge.
                if (absolutePosX != 0 || absolutePosY != 0)
                {
                    parameters.PositionRelative = new System.Windows.Point(absolutePosX, parameters.PositionRelative.Y);
                    parameters.PositionOriginRelative = new System.Windows.Point(0, parameters.PositionOriginRelative.Y);
                }
            }
            if (!positionedY)
            {
                if (absolutePosX != 0 || absolutePosY != 0)
                {
                    parameters.PositionRelative = new System.Windows.Point(parameters.PositionRelative.X, absolutePosY);
                    parameters.PositionOriginRelative = new System.Windows.Point(parameters.PositionOriginRelative.X, 0);
                }
            }
            parameters.ZOrder = overlayId;
            parameters.Opacity = 1;
            
            if (bitmap != null)
            {
                // Without disposeBitmap the bitmap is copied, so a caller disposing its own bitmap
                // cannot break the overlay.
                if (!disposeBitmap)
                {
                    // make sure the plugins can not invalidate the content by disposing of the bitmap.
                    bitmap = new System.Drawing.Bitmap(bitmap);
                }
                Guid id;
                // overlayId maps to one player overlay. It is updated when present and added
                // otherwise; a null bitmap removes it.
                if (_overlayIdsDictionary.TryGetValue(overlayId, out id))
                {
                    _smartClientVideoPlayer.ImageOverlayUpdate(id, bitmap, parameters);
                }
                else
                {
                    id = _smartClientVideoPlayer.ImageOverlayAdd(bitmap, parameters);
                    _overlayIdsDictionary.Add(overlayId, id);
                }
            }
            else
            {
                Guid id;
                // This is to remove the given overlay id.
                if (_overlayIdsDictionary.TryGetValue(overlayId, out id))
                {
                    _smartClientVideoPlayer.ImageOverlayRemove(id);
                    _overlayIdsDictionary.Remove(overlayId);
                }
            }
        }

        /// <summary>
        /// Returns the image currently being displayed by the image viewer. Only complete images are returned.
        /// </summary>
        public Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomAreaOnly)
        {
            return _smartClientVideoPlayer.VideoGetCurrentImage(digitalZoomAreaOnly, true);
        }

        /// <summary>
        /// Package an image in a VideoOS.Platform.Client.IImageViewer.SetOverlay(Bitmap bitmap
        /// </summary>
        /// <param name="bitmap">The bitmap to be converted to an overlay</param>
        /// <param name="width">The width of the bitmap</param>
        /// <param name="height">The height of the bitmap</param>
        /// <param name="rowWidth">The number of bytes it takes to represent a single line; not the number of pixels it takes.</param>
        /// <returns>A flat 4 bytes per pixel collection of bytes to be used in SetImageOverlay.</returns>
        public static object GenerateSetOverlayData(Bitmap bitmap, out short width, out short height, out short rowWidth)
        {
            object bitMap;

            if (bitmap != null)
            {
                width = Convert.ToInt16(bitmap.Width);
                height = Convert.ToInt16(bitmap.Height);
                // The row width assumes 4 bytes per pixel with no stride padding, which holds for
                // 32bpp. Width times 4 must fit in a short.
                rowWidth = (short)(width * 4);
                BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

                var len = rowWidth * height;
                byte[] rgbValues = new byte[len];

                Marshal.Copy(bitmapData.Scan0, rgbValues, 0, len);

                bitMap = new VariantWrapper(rgbValues);

                bitmap.UnlockBits(bitmapData);
            }
            else
            {
                width = 0;
                height = 0;
                rowWidth = 1;
                // A null bitmap yields a 0x0 size with one 4-byte pixel, so callers still get a
                // non-null array.
                bitMap = new VariantWrapper(new byte[]{0,0,0,0});
            }

            return bitMap;
        }

        /// <summary>
        /// Returns the WindowsForms control for this ImageViewer. Clients may have special requirements for the underlying control.
        /// </summary>
        public System.Windows.Forms.Control GetWindowsFormsControl()
        {
            return this;
        }

        /// <summary>
        /// Required for drag and drop scenario
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DoAllowDrop
        {
            get => _smartClientVideoPlayer.AllowDrop;
            set => _smartClientVideoPlayer.AllowDrop = value;
        }

        /// <summary>
        /// Adds a new overlay. The same Shape object instance should not be used as an element in multiple shapes overlays.
        /// </summary>
        /// <param name="overlayShapes">A list of shapes that are rendered on top of each other in the order specified.</param>
        /// <param name="renderParameters">parameters</param>
        /// <returns></returns>
        public Guid ShapesOverlayAdd(System.Collections.Generic.List<Shape> overlayShapes, VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters renderParameters)
        {
            return _smartClientVideoPlayer.ShapesOverlayAdd(overlayShapes, renderParameters);
        }

        /// <summary>
        /// Updates the shapes of an overlay. After calling the shapes in the list will be rendered on top of each other in the order given.
        /// </summary>
        /// <param name="id">overlay identifier</param>
        /// <param name="overlayShapes">shapes</param>
        /// <returns></returns>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            return _smartClientVideoPlayer.ShapesOverlayUpdate(id, overlayShapes);
        }

        /// <summary>
        /// Updates the rendering parameters of an overlay.
        /// </summary>
        /// <param name="id">overlay identifier</param>
        /// <param name="renderParameters">parameters</param>
        /// <returns></returns>
        public bool ShapesOverlayUpdate(Guid id, VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters renderParameters)
        {
            return _smartClientVideoPlayer.ShapesOverlayUpdate(id, renderParameters);
        }

        /// <summary>
        /// Updates both the shapes and the rendering parameters of an overlay.
        /// </summary>
        /// <param name="id">overlay identifier</param>
        /// <param name="overlayShapes">shapes</param>
        /// <param name="renderParameters">parameters</param>
        /// <returns></returns>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters renderParameters)
        {
            return _smartClientVideoPlayer.ShapesOverlayUpdate(id, overlayShapes, renderParameters);
        }

        /// <summary>
        /// Removes (disposes) the overlay wit the specific id.
        /// </summary>
        /// <param name="id"></param>
        public void ShapesOverlayRemove(Guid id)
        {
            _smartClientVideoPlayer.ShapesOverlayRemove(id);
        }

        /// <summary>
        /// De-censors privacy mask areas which have been configured to be liftable
        /// </summary>
        public void SetPrivacyMaskLifted(bool lift)
        {
            _smartClientVideoPlayer.UpdateRenderingParameters(new List<IRenderingParameter> { new RenderingParameterRemovableMasksLifted(lift) });
        }

        #endregion

        #region SmartClientVideoPlayer Events

        private void _smartClientVideoPlayer_PtzVirtualJoystickPerformed(object sender, PtzVirtualJoystickEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                // Pan and tilt in -1..1 map to 0..1 coordinates, so -1 becomes 0, 0 becomes 0.5
                // and 1 becomes 1. The joystick counts as running while either axis is off zero.
                double xCoordinate = (e.X + 1.0) / 2.0;
                double yCoordinate = (e.Y + 1.0) / 2.0;
                bool running = (Math.Abs(e.X) > 0.00001) || (Math.Abs(e.Y) > 0.00001);
                onVirtualJoystickMove(this, new OnVirtualJoystickMoveEventArgs { XCoordinate = xCoordinate, YCoordinate = yCoordinate, Running = running });
            }
        }

        private void _smartClientVideoPlayer_PtzCenterPerformed(object sender, PtzCenterEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                // Points are reported on a short.MaxValue grid. Zoom -1 tells the receiver to keep
                // the current zoom, matching the rule in PtzCenter.
                onMouseControlledPtzCenter(this, new OnMouseControlledPtzCenterEventArgs { RefHeight = short.MaxValue, RefWidth = short.MaxValue, CenterX = (short)(short.MaxValue * e.Point.X), CenterY = (short)(short.MaxValue * e.Point.Y), Zoom = -1 });
            }
        }

        private void _smartClientVideoPlayer_PtzScaleZoomPerformed(object sender, PtzScaleZoomEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                // The scale factor goes to thousandths, the same unit PtzCenter reads. For
                // example, 0.5 becomes 500.
                onMouseControlledPtzCenter(this, new OnMouseControlledPtzCenterEventArgs { RefHeight = short.MaxValue, RefWidth = short.MaxValue, CenterX = (short)(short.MaxValue * e.Point.X), CenterY = (short)(short.MaxValue * e.Point.Y), Zoom = (short)(e.Zoom * 1000) });
            }
        }

        private void _smartClientVideoPlayer_PtzScrollWheelPerformed(object sender, PtzScrollWheelEventArgs e)
        {
            if (_onScrollWheelEventStatus)
            {
                onScrollWheel(this, e);
            }
        }

        private void _smartClientVideoPlayer_PtzRectangleOperationPerformed(object sender, PtzRectangleEventArgs e)
        {
            if (_onMouseControlledPtzEventStatus)
            {
                onMouseControlledPtzRectangle(this, new OnMouseControlledPtzRectangleEventArgs { RefWidth = short.MaxValue, RefHeight = short.MaxValue, Left = (short)(short.MaxValue * e.Rectangle.Left), Top = (short)(short.MaxValue * e.Rectangle.Top), Right = (short)(short.MaxValue * e.Rectangle.Right), Bottom = (short)(short.MaxValue * e.Rectangle.Bottom) });
            }
        }

        private void _smartClientVideoPlayer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_onMouseMoveEventStatus)
            {
                onMouseMove(this, EventArgs.Empty);
            }
        }

        private void _smartClientVideoPlayer_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_onMouseLeaveEventStatus)
            {
                onMouseLeave(this, EventArgs.Empty);
            }
        }

        private void _smartClientVideoPlayer_MouseEnter(object sender, MouseEventArgs e)
        {
            if (_onMouseHoverEventStatus)
            {
                onMouseHover(this, EventArgs.Empty);
            }
        }

        private void _smartClientVideoPlayer_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if (_onDoubleClickEventStatus)
                {
                    onDoubleClick(this, EventArgs.Empty);
                }
            }
        }

        private void _smartClientVideoPlayer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            switch (e.ChangedButton)
            {
                case MouseButton.Left:
                    if (_onClickEventStatus)
                    {
                        onClick(this, EventArgs.Empty);
                    }
                    break;
                case MouseButton.Right:
                    if (_onRightClickEventStatus)
                    {
                        onRightClick(this, EventArgs.Empty);
                    }
                    break;
                case MouseButton.Middle:
                    if (_onMiddleButtonClickEventStatus)
                    {
                        onMiddleButtonClick(this, EventArgs.Empty);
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
            if (_onLiveInformationStatePackageChangedEventStatus && e.LiveStatusData != null)
            {
                onLiveInformationStatePackageChanged(this, new OnLiveInformationStatePackageChangedEventArgs
                {
                    LiveInformationPackage = e.LiveStatusData.RawData
                });
            }
        }

        private void _smartClientVideoPlayer_VideoImageChanged(object sender, VideoImageEventArgs e)
        {
            // Images tagged before the latest still-frame playback request are stale. Dropping
            // them keeps a late frame from replacing the image the caller asked for.
            if (e.ImageInfo.ImageSynchronizationTag < _currentImageSynchronizationTag)
            {
                System.Diagnostics.Trace.WriteLine($"{nameof(ImageViewerDirectX)}: Ignoring video image changed event from video player. ImageSynchronizationTag is lower than the expected value.");
                return;
            }
            bool imageOrPaintSizeChanged = false;
            if (e.ImageInfo != ImageInfo.Empty && e.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && e.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.DecodingFailed)
            {
                // The size event fires only when the viewport or the original image size differs
                // from the last values reported, not on every frame.
                if (_paintWidth != e.ImageInfo.ImageViewport.Width || _paintHeight != e.ImageInfo.ImageViewport.Height || _imageWidth != e.ImageInfo.OriginalImageSize.Width || _imageHeight != e.ImageInfo.OriginalImageSize.Height)
                {
                    _paintWidth = e.ImageInfo.ImageViewport.Width;
                    _paintHeight = e.ImageInfo.ImageViewport.Height;
                    _imageWidth = e.ImageInfo.OriginalImageSize.Width;
                    _imageHeight = e.ImageInfo.OriginalImageSize.Height;
                    imageOrPaintSizeChanged = true;
                }

                if (_onImageReceivedEventStatus)
                {
                    onImageReceived(this, new OnImageReceivedEventArgs { ImageTime = e.ImageInfo.ImageTime });
                }

                if (_onRecordedImageDisplayedEventStatus)
                {
                    if (!e.ImageInfo.IsLive)
                    {
                        onRecordedImageDisplayed(this, new OnRecordedImageDisplayedEventArgs { PreviousImageTime = e.ImageInfo.PreviousImageTime, CurrentImageTime = e.ImageInfo.ImageTime, NextImageTime = e.ImageInfo.NextImageTime });
                    }
                }

                VideoImageDisplayed(this, e);
            }
            else
            {
                // Without a usable image the stored sizes collapse to zero. The size-changed event
                // fires once on that transition, not for every empty frame.
                if (_paintWidth != 0 || _paintHeight != 0 || _imageWidth != 0 || _imageHeight != 0)
                {
                    _paintWidth = 0;
                    _paintHeight = 0;
                    _imageWidth = 0;
                    _imageHeight = 0;
                    imageOrPaintSizeChanged = true;
                }
                VideoImageDisplayed(this, new VideoImageEventArgs { ImageInfo = ImageInfo.Empty });
            }
            if (imageOrPaintSizeChanged)
            {
                if (_onImageOrPaintSizeChangedEventStatus)
                {
                    onImageOrPaintSizeChanged(this, new OnImageOrPaintSizeChangedEventArgs { PaintWidth = _paintWidth, PaintHeight = _paintHeight, ImageWidth = _imageWidth, ImageHeight = _imageHeight });
                }
            }
        }

        private void _smartClientVideoPlayer_ConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            Connected = e.ConnectionState.State == ConnectionStateState.Connected;
        }

        private void ApplicationController_KeyDownOrUpEvent(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (_shiftPressed != e.Shift)
            {
                _shiftPressed = e.Shift;
                UpdatePtzMode();
            }
        }

        private void OptionManager_OptionChanged(object sender, System.EventArgs e)
        {
            UpdateVideoDiagnosticInfoLevel();
        }

        private void UpdateVideoDiagnosticInfoLevel()
        {
            var logLevel = (DiagnosticLevelOption)MediaCommonUtility.GetPlayerDiagnosticLevel();
            switch (logLevel)
            {
                case DiagnosticLevelOption.OverlayBasic:
                    _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.Level1;
                    break;
                case DiagnosticLevelOption.OverlayExpert:
                    _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.Level3;
                    break;
                case DiagnosticLevelOption.LogBasic:
                    _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.Level1;
                    break;
                case DiagnosticLevelOption.LogExpert:
                    _smartClientVideoPlayer.VideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.Level3;
                    break;
            }
        }

        private void UpdatePtzMode()
        {
            PtzMode ptzMode = PtzMode.Off;
            // Mode precedence: digital zoom first, then panoramic lens, then the camera's PTZ
            // capabilities. Shift switches to the zoom variant.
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
                        ptzMode = PtzMode.DigitalZoomRectangle;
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
                        ptzMode = PtzMode.PanoramicCenter;
                    }
                    else
                    {
                        ptzMode = PtzMode.PanoramicRectangle;
                    }
                }
                else if (_virtualJoystickEnabledStatus && IsPtzVirtualJoystickSupported() && !_shiftPressed)
                {
                    ptzMode = PtzMode.ManualVirtualJoystick;
                }
                else if (IsPtzRectangleSupported() && !_shiftPressed)
                {
                    ptzMode = PtzMode.ManualRectangle;
                }
                else if (IsPtzScaleZoomSupported())
                {
                    ptzMode = PtzMode.ManualScaleZoom;
                }
                else if (IsPtzCenterSupported())
                {
                    ptzMode = PtzMode.ManualCenter;
                }
            }
            _smartClientVideoPlayer.PtzMode = ptzMode;
        }

        private bool IsPtzCenterSupported()
        {
            if (_cameraConfigurationXmlDocument != null)
            {
                var ptzCenter = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzcenter");
                // A capability counts as present only when its node text is exactly "yes".
                if (ptzCenter != null && ptzCenter.InnerText == "yes")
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
                var ptzScaleZoom = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzscalezoom");
                if (ptzScaleZoom != null && ptzScaleZoom.InnerText == "yes")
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
                var ptzRectangle = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzrectangle");
                if (ptzRectangle != null && ptzRectangle.InnerText == "yes")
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
                var ptzVirtualJoystick = _cameraConfigurationXmlDocument.SelectSingleNode("/camera/ptz/ptzvirtualjoystick");
                if (ptzVirtualJoystick != null && ptzVirtualJoystick.InnerText == "yes")
                {
                    return true;
                }
            }
            return false;
        }

        private void UpdateHeaderHeaderIsVisible()
        {
            // The header shows only if it is enabled and not suppressed.
            _smartClientVideoPlayer.HeaderIsVisible = _showImageHeaderStatus && !_suppressImageHeaderStatus;
        }

        private void UpdateHeaderOptions()
        {
            HeaderOptions value = _smartClientVideoPlayer.HeaderOptions;
            value = _showImageHeaderCameraNameStatus ? value | HeaderOptions.ShowCameraName : value & ~HeaderOptions.ShowCameraName;
            value = _showImageHeaderFrameTimestampStatus ? value | HeaderOptions.ShowTime : value & ~HeaderOptions.ShowTime;
            // The live event and motion signals are always on, whatever the caller sets.
            value = value | HeaderOptions.ShowLiveEventOccurredSignal;
            value = value | HeaderOptions.ShowLiveMotionOccurredSignal;
            value = _showImageHeaderNewImageSignalStatus ? value | HeaderOptions.ShowNewImageSignal : value & ~HeaderOptions.ShowNewImageSignal;
            value = _showLiveIndicatorStatus ? value | HeaderOptions.ShowLiveIndicator : value & ~HeaderOptions.ShowLiveIndicator;
            _smartClientVideoPlayer.HeaderOptions = value;
        }

        #endregion

        #region Support methods

        internal static XmlDocument BuildIsToolkitConfigurationXml(
            string serverUri,
            bool multicast,
            int ssrc,
            string deviceId,
            string token,
            List<KeyValuePair<string, string>> videoStreamAttributes,
            string privacyMask,
            int privacyMaskVersion,
            string streamId,
            short compressionRate,
            bool sendInitialImage)
        {
            var isToolkitConfiguration = new XmlDocument();
            using (var memoryStream = new MemoryStream())
            {
                var xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.WriteStartDocument(true);
                // <toolkit>
                xmlTextWriter.WriteStartElement("toolkit");
                xmlTextWriter.WriteAttributeString("type", "source");
                xmlTextWriter.WriteElementString("provider", "is");
                // <config>
                xmlTextWriter.WriteStartElement("config");
                xmlTextWriter.WriteElementString("media_type", "VIDEO");
                xmlTextWriter.WriteElementString("sendinitialimage", sendInitialImage ? "yes" : "no");
                // <server_uri>
                xmlTextWriter.WriteStartElement("server_uri");
                if (multicast)
                {
                    xmlTextWriter.WriteAttributeString("multicast", "true");
                }
                if (ssrc >= 0)
                {
                    xmlTextWriter.WriteAttributeString("ssrc", ssrc.ToString(CultureInfo.InvariantCulture));
                }
                xmlTextWriter.WriteString(serverUri);
                xmlTextWriter.WriteEndElement();
                // </server_uri>
                // <device_id>
                xmlTextWriter.WriteStartElement("device_id");
                if (!string.IsNullOrWhiteSpace(streamId))
                {
                    xmlTextWriter.WriteAttributeString("stream_id", streamId);
                }
                xmlTextWriter.WriteString(deviceId);
                xmlTextWriter.WriteEndElement();
                // </device_id>
                // <privacy_mask>
                if (!string.IsNullOrEmpty(privacyMask))
                {
                    xmlTextWriter.WriteStartElement("privacy_mask");
                    xmlTextWriter.WriteAttributeString("version", privacyMaskVersion.ToString(CultureInfo.InvariantCulture));
                    xmlTextWriter.WriteString(privacyMask);
                    xmlTextWriter.WriteEndElement();
                }
                // </privacy_mask>
                // <authorization>
                xmlTextWriter.WriteStartElement("authorization");
                xmlTextWriter.WriteAttributeString("method", "token");
                xmlTextWriter.WriteStartElement("token");
                // The update_key attributes name the values that UpdateConnectionConfiguration can
                // change later: the token here, the stream attributes and the compression rate
                // below.
                xmlTextWriter.WriteAttributeString("update_key", TOKEN_UPDATE_KEY);
                // The token from connectparam is URL-escaped and is unescaped before it is written
                // into the XML.
                token = Uri.UnescapeDataString(token);
                xmlTextWriter.WriteString(token);
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndElement();
                // </authorization>
                xmlTextWriter.WriteStartElement("video_stream_attributes");
                foreach (var videoStreamAttribute in videoStreamAttributes)
                {
                    xmlTextWriter.WriteStartElement(videoStreamAttribute.Key);
                    // Each attribute's update key is derived from its element name.
                    // SetVideoStreamAttributes builds the same key, so the two must stay in step.
                    xmlTextWriter.WriteAttributeString("update_key", BuildVideoStreamAttributeUpdateKey(videoStreamAttribute.Key));
                    xmlTextWriter.WriteString(videoStreamAttribute.Value);
                    xmlTextWriter.WriteEndElement();
                }
                xmlTextWriter.WriteEndElement();
                // </video_stream_attributes>
                // <compression_rate>
                xmlTextWriter.WriteStartElement("compression_rate");
                xmlTextWriter.WriteAttributeString("update_key", COMPRESSION_RATE_UPDATE_KEY);
                xmlTextWriter.WriteString(compressionRate.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();
                // </compression_rate>
                xmlTextWriter.WriteEndElement();
                // </config>
                xmlTextWriter.WriteEndElement();
                // </toolkit>
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();
                // Load the XmlDocument with the XML.
                memoryStream.Position = 0;
                isToolkitConfiguration = SafeXmlDocument.LoadMemoryStream(memoryStream);
                xmlTextWriter.Close();
            }
            return isToolkitConfiguration;
        }

        private System.Collections.Generic.List<IRenderingParameter> BuildCompleteRenderingParameters()
        {
            return new List<IRenderingParameter>
            {
                new RenderingParameterHardwareAcceleration(_hardwareAcceleration),
                new RenderingParameterPreferredDeinterlaceMode(RenderingOptionsToDeinterlaceMode(_bstrRenderingOptions)),
                new RenderingParameterBufferTime(BufferingParametersToBufferTime(_bstrBufferingParameters)),
                new RenderingParameterNumberOfDecodingThreads(BufferingParametersToNumberOfDecodingThreads(_bstrBufferingParameters)),
                new RenderingParameterAdaptiveStreaming(AdaptiveStreaming),
                new RenderingParameterAdaptivePlayback(AdaptiveStreaming),
            };
        }

        internal static void ExtractValuesFromCameraConfigurationXml(
            XmlDocument cameraConfigurationXmlDocument,
            out XmlDocument toolkitConfigurationXml,
            out string serverUri,
            out string cameraId,
            out string token,
            out string streamId,
            out XmlDocument panoramicLensConfigurationXml)
        {
            toolkitConfigurationXml = null;
            XmlNode toolkitNode = cameraConfigurationXmlDocument.SelectSingleNode("/camera/toolkit");
            if (toolkitNode != null)
            {
                toolkitConfigurationXml = SafeXmlDocument.LoadXml(toolkitNode.OuterXml);
            }

            XmlNode serverUriNode = cameraConfigurationXmlDocument.SelectSingleNode("/camera/serveruri");
            serverUri = serverUriNode != null ? serverUriNode.InnerText : null;

            // The camera XML must contain /camera/guid and /camera/connectparam; a missing node
            // throws a NullReferenceException.
            cameraId = cameraConfigurationXmlDocument.SelectSingleNode("/camera/guid").InnerText;
            var connectParam = cameraConfigurationXmlDocument.SelectSingleNode("/camera/connectparam").InnerText;
            // The token is everything after "connectiontoken=", so it has to be the last parameter
            // in connectparam. If the key is missing, IndexOf returns -1 and the token becomes the
            // string from offset 15.
            token = connectParam.Substring(connectParam.IndexOf("connectiontoken=") + "connectiontoken=".Length);
            streamId = string.Empty;
            if (connectParam.Contains("streamid="))
            {
                var streamIndex = connectParam.IndexOf("streamid=") + "streamid=".Length;
                var streamIndexEnd = connectParam.IndexOf("&", streamIndex);
                // The stream id runs up to the next '&'. If no '&' follows it, IndexOf returns -1
                // and Substring throws.
                streamId = connectParam.Substring(streamIndex, streamIndexEnd - streamIndex);
            }

            panoramicLensConfigurationXml = null;
            var panoramicLensNode = cameraConfigurationXmlDocument.SelectSingleNode("/camera/panoramiclens");
            if (panoramicLensNode != null)
            {
                // A panoramiclens node must have an enabled child. Only the text "yes" enables the
                // lens configuration.
                if (panoramicLensNode.SelectSingleNode("enabled").InnerText == "yes")
                {
                    panoramicLensConfigurationXml = SafeXmlDocument.LoadXml(panoramicLensNode.OuterXml);
                }
            }
        }

        internal static DeinterlaceMode RenderingOptionsToDeinterlaceMode(string bstrRenderingOptions)
        {
            var preferredDeinterlaceMode = DeinterlaceMode.Default;
            if (!string.IsNullOrWhiteSpace(bstrRenderingOptions))
            {
                var xmlDocument = SafeXmlDocument.LoadXml(bstrRenderingOptions);
                // The rendering options XML must contain /RenderingOptions/Deinterlacing/Method,
                // or reading the node throws. Unknown method names fall back to Off.
                switch (xmlDocument.SelectSingleNode("/RenderingOptions/Deinterlacing/Method").InnerText)
                {
                    case "DEFAULT":
                    default:
                        preferredDeinterlaceMode = DeinterlaceMode.Default;
                        break;
                    case "BOB_TOP":
                        preferredDeinterlaceMode = DeinterlaceMode.BobTop;
                        break;
                    case "BOB_BOTTOM":
                        preferredDeinterlaceMode = DeinterlaceMode.BobBottom;
                        break;
                    case "CONTENT_ADAPTIVE_VERTICAL_TEMPORAL":
                        preferredDeinterlaceMode = DeinterlaceMode.ContentAdaptiveVerticalTemporal;
                        break;
                }
            }
            return preferredDeinterlaceMode;
        }

        internal static TimeSpan BufferingParametersToBufferTime(string bstrBufferingParameters)
        {
            if (!string.IsNullOrWhiteSpace(bstrBufferingParameters))
            {
                XmlDocument doc = SafeXmlDocument.LoadXml(bstrBufferingParameters);
                XmlNode bufferMillisecondsNode = doc.SelectSingleNode("/Buffering/Toolkit/BufferMilliseconds");
                int bufferMilliseconds;
                if (bufferMillisecondsNode != null && int.TryParse(bufferMillisecondsNode.InnerText, out bufferMilliseconds))
                {
                    return TimeSpan.FromMilliseconds(bufferMilliseconds);
                }
            }
            // Missing or unparsable buffer settings mean zero buffering.
            return TimeSpan.Zero;
        }

        internal static int BufferingParametersToNumberOfDecodingThreads(string bstrBufferingParameters)
        {
            if (!string.IsNullOrWhiteSpace(bstrBufferingParameters))
            {
                XmlDocument doc = SafeXmlDocument.LoadXml(bstrBufferingParameters);
                XmlNode numberOfDecodingThreadsNode = doc.SelectSingleNode("/Buffering/Threads/MaxDecodingThreads");
                int numberOfDecodingThreads;
                if (numberOfDecodingThreadsNode != null && int.TryParse(numberOfDecodingThreadsNode.InnerText, out numberOfDecodingThreads))
                {
                    return numberOfDecodingThreads;
                }
            }
            // -1 is passed on when MaxDecodingThreads is absent or not an integer.
            return -1;
        }

        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ImageViewerDirectX
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "ImageViewerDirectX";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
