/*
 * Hosts a video player control beneath a camera header, creating the player lazily: Initialize
 * builds it, subscribes to its events and adds it to the main grid, and Close undoes those steps
 * and releases it. Between those calls most public members forward to the player; before
 * Initialize or after Close they do nothing or return a neutral value such as Guid.Empty, false,
 * null or Rect.Empty. Player events are re-raised with this control as sender, and mode, image and
 * live status events first update the HeaderModel. The HeaderModel also receives camera name, time
 * zone, colours and clear-signal requests for the header.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.SDK.UI.DirectX.Header;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Common.Telemetry;
using Telemetry = VideoOS.Common.Telemetry.Telemetry;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;

namespace VideoOS.Platform.SDK.UI.DirectX
{
    /// <summary>
    /// Interaction logic for SmartClientVideoPlayer.xaml
    /// </summary>
    internal partial class SmartClientVideoPlayer
    {
        /// <summary>
        /// Runs once, before the type is first used, and sets the logger on the VideoPlayer type
        /// itself rather than on one instance, taking it from the telemetry logger factory under
        /// the "Client" category.
        /// </summary>
        static SmartClientVideoPlayer()
        {
            VideoPlayer.Logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        }


        /// <summary>
        /// _headerModel lives as long as the control and is created in the constructor;
        /// _videoPlayer is null until Initialize and again after Close, which is why nearly every
        /// member checks it.
        /// </summary>
        private HeaderModel _headerModel;
        private VideoPlayer _videoPlayer;

        /// <summary>
        /// Read only by SetDefaultStateTextAppearances, where it decides whether the DatabaseEmpty
        /// text is hidden or shown on a blank view.
        /// </summary>
        public bool ShowInitialImage { get; set; } = true;

        /// <summary>
        /// Every event starts with an empty delegate, so raising it needs no null check even when
        /// nobody has subscribed.
        /// </summary>
        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged = delegate { };
        public event EventHandler<ModeEventArgs> ModeChanged = delegate {};
        public event EventHandler HeaderClicked = delegate {};
        public event EventHandler<VideoLiveStatusDataEventArgs> VideoLiveStatusDataChanged = delegate { };
        public event EventHandler<VideoImageEventArgs> VideoImageChanged = delegate { };
        public event EventHandler<PtzRectangleEventArgs> PtzRectangleOperationPerformed = delegate { };
        public event EventHandler<PtzCenterEventArgs> PtzCenterPerformed = delegate { };
        public event EventHandler<PtzScaleZoomEventArgs> PtzScaleZoomPerformed = delegate { };
        public event EventHandler<PtzScrollWheelEventArgs> PtzScrollWheelPerformed = delegate { };
        public event EventHandler<PtzVirtualJoystickEventArgs> PtzVirtualJoystickPerformed = delegate { };

        public SmartClientVideoPlayer()
        {
            InitializeComponent();
            _headerModel = new HeaderModel();
            // Header clicks come back through the model and are re-raised as HeaderClicked; the
            // header control itself only exists while HeaderIsVisible is true.
            _headerModel.HeaderClicked += _cameraHeaderControlModel_HeaderClicked;
        }

        private string __cameraName = String.Empty;
        public String CameraName
        {
            get { return __cameraName; }
            set
            {
                // The header model is updated only on a real change. Connect passes the current
                // CameraName to the player, so the name must be set before Connect to reach the
                // connection.
                if(__cameraName != value)
                {
                    __cameraName = value;
                    _headerModel.CameraName = __cameraName;
                }
            }
        }

        public void Connect(XmlDocument configurationXml, XmlDocument digitalZoomConfigurationXml, List<IRenderingParameter> renderingParameters, string cameraAddress, bool multicast)
        {
            // Before Initialize the connection request is dropped without error.
            _videoPlayer?.Connect(configurationXml, digitalZoomConfigurationXml, renderingParameters, CameraName, cameraAddress, multicast);
        }

        public void Disconnect()
        {
            _videoPlayer?.Disconnect();
        }

        private void _videoPlayer_OnConnectionStateChanged(object sender, ConnectionStateEventArgs e)
        {
            ConnectionStateChanged(this, e);
        }

        private void _videoPlayer_OnModeChanged(object sender, ModeEventArgs e)
        {
            // The header model takes the new mode before ModeChanged subscribers are notified.
            _headerModel.VideoPlayerMode = e.Mode;
            ModeChanged(this, e);
        }

        public void UpdateConnectionConfiguration(List<KeyValuePair<string, string>> keyValuePairs)
        {
            // Forwarded only when a player exists, like the rendering parameter update below.
            _videoPlayer?.UpdateConnectionConfiguration(keyValuePairs);
        }

        public void UpdateRenderingParameters(List<IRenderingParameter> renderingParameters)
        {
            _videoPlayer?.UpdateRenderingParameters(renderingParameters);
        }

        public void Initialize()
        {
            // Repeated calls are ignored while a player exists, so event handlers are never
            // subscribed twice.
            if (_videoPlayer != null)
                return;

            _videoPlayer = new VideoPlayer();
            // Placed in row 1 of the main grid.
            _videoPlayer.SetValue(Grid.RowProperty, 1);
            // Forced left-to-right so a right-to-left host layout does not mirror the video.
            _videoPlayer.FlowDirection = FlowDirection.LeftToRight;
            _videoPlayer.PtzRectangleOperationPerformed += _videoPlayer_OnPtzRectangleOperationPerformed;
            _videoPlayer.PtzCenterPerformed += _videoPlayer_OnPtzCenterPerformed;
            _videoPlayer.PtzScaleZoomPerformed += _videoPlayer_OnPtzScaleZoomPerformed;
            _videoPlayer.PtzScrollWheelPerformed += _videoPlayer_OnPtzScrollWheelPerformed;
            _videoPlayer.PtzVirtualJoystickPerformed += _videoPlayer_OnPtzVirtualJoystickPerformed;
            _videoPlayer.VideoImageChanged += _videoPlayer_OnVideoImageChanged;
            _videoPlayer.VideoLiveStatusDataChanged += _videoPlayer_OnVideoLiveStatusDataChanged;
            _videoPlayer.ConnectionStateChanged += _videoPlayer_OnConnectionStateChanged;
            _videoPlayer.ModeChanged += _videoPlayer_OnModeChanged;
            _mainGrid.Children.Add(_videoPlayer);
            // Paired with _headerModel.Close at the end of Close.
            _headerModel.Initialize();
        }


        public void Close()
        {
            // Handlers are detached before the player is closed and dropped, so later events from
            // it no longer reach this control.
            if (_videoPlayer != null)
            {
                _videoPlayer.PtzRectangleOperationPerformed -= _videoPlayer_OnPtzRectangleOperationPerformed;
                _videoPlayer.PtzCenterPerformed -= _videoPlayer_OnPtzCenterPerformed;
                _videoPlayer.PtzScaleZoomPerformed -= _videoPlayer_OnPtzScaleZoomPerformed;
                _videoPlayer.PtzScrollWheelPerformed -= _videoPlayer_OnPtzScrollWheelPerformed;
                _videoPlayer.PtzVirtualJoystickPerformed -= _videoPlayer_OnPtzVirtualJoystickPerformed;
                _videoPlayer.VideoImageChanged -= _videoPlayer_OnVideoImageChanged;
                _videoPlayer.VideoLiveStatusDataChanged -= _videoPlayer_OnVideoLiveStatusDataChanged;
                _videoPlayer.ConnectionStateChanged -= _videoPlayer_OnConnectionStateChanged;
                _videoPlayer.ModeChanged -= _videoPlayer_OnModeChanged;
                _videoPlayer.Close();
                _mainGrid.Children.Remove(_videoPlayer);
                _videoPlayer = null;
            }
            // The header model is closed even when no player was ever created.
            _headerModel.Close();
        }

        public void ElementHostResizeStarted()
        {
            _videoPlayer?.ElementHostResizeStarted();
        }

        /// <summary>
        /// Write-only; the time zone only affects the header.
        /// </summary>
        public TimeZoneInfo TimeZone
        {
            set { _headerModel.TimeZone = value; }
        }

        public void SetStateTextAppearance(StateTextId id, StateTextAppearance appearance)
        {
            _videoPlayer?.SetStateTextAppearance(id, appearance);
        }

        public void SetDefaultStateTextAppearances()
        {
            // Walks every StateTextId value. SetStateTextAppearance does nothing without a player,
            // so this only has an effect after Initialize.
            foreach(StateTextId id in Enum.GetValues(typeof(StateTextId)))
            {
                switch(id)
                {
                    case StateTextId.EventNotReceived:
                    case StateTextId.FetchingVideo:
                    case StateTextId.VideoTemporarilyUnavailable:
                        SetStateTextAppearance(id, StateTextAppearance.Hidden);
                        break;
                    case StateTextId.DatabaseEmpty:
                        // Example: with ShowInitialImage true the DatabaseEmpty text is hidden;
                        // with false it appears on a blank view.
                        StateTextAppearance appearance = ShowInitialImage ? StateTextAppearance.Hidden : StateTextAppearance.ShowOnBlank;
                        SetStateTextAppearance(id, appearance);
                        break;
                    default:
                        SetStateTextAppearance(id, StateTextAppearance.ShowOnFadedImage);
                        break;
                }
            }
        }

        internal void SetImageSynchronizationTag(int imageSynchronizationTag)
        {
            _videoPlayer?.SetImageSynchronizationTag(imageSynchronizationTag);
        }

        /// <summary>
        /// Returns Guid.Empty when no player exists, so the caller can tell that no overlay was
        /// added.
        /// </summary>
        public Guid ImageOverlayAdd(Bitmap overlayImage, ImageOverlayRenderParameters renderParameters)
        {
            if (_videoPlayer != null)
                return _videoPlayer.ImageOverlayAdd(overlayImage, renderParameters);
            return Guid.Empty;
        }

        /// <summary>
        /// False when no player exists; otherwise the player's own result is returned.
        /// </summary>
        public bool ImageOverlayUpdate(Guid id, Bitmap overlayImage, ImageOverlayRenderParameters renderParameters)
        {
            if (_videoPlayer != null)
                return _videoPlayer.ImageOverlayUpdate(id, overlayImage, renderParameters);
            return false;
        }

        public void ImageOverlayRemove(Guid id)
        {
            _videoPlayer?.ImageOverlayRemove(id);
        }

        public Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            if (_videoPlayer != null)
                return _videoPlayer.ShapesOverlayAdd(overlayShapes, renderParameters);
            return Guid.Empty;
        }

        /// <summary>
        /// These overloads replace the shapes, the render parameters or both on the overlay with
        /// the given id.
        /// </summary>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            if (_videoPlayer != null)
                return _videoPlayer.ShapesOverlayUpdate(id, overlayShapes);
            return false;
        }

        public bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            if (_videoPlayer != null)
                return _videoPlayer.ShapesOverlayUpdate(id, renderParameters);
            return false;
        }

        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            if (_videoPlayer != null)
                return _videoPlayer.ShapesOverlayUpdate(id, overlayShapes, renderParameters);
            return false;
        }

        public void ShapesOverlayRemove(Guid id)
        {
            _videoPlayer?.ShapesOverlayRemove(id);
        }

        /// <summary>
        /// Framework element overlays follow the same add, update and remove pattern as image and
        /// shape overlays.
        /// </summary>
        public Guid FrameworkElementsOverlayAdd(IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            if (_videoPlayer != null)
                return _videoPlayer.FrameworkElementsOverlayAdd(frameworkElements, renderParameters);
            return Guid.Empty;
        }

        public bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            if (_videoPlayer != null)
                return _videoPlayer.FrameworkElementsOverlayUpdate(id, frameworkElements, renderParameters);
            return false;
        }

        public bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements)
        {
            if (_videoPlayer != null)
                return _videoPlayer.FrameworkElementsOverlayUpdate(id, frameworkElements);
            return false;
        }

        public bool FrameworkElementsOverlayUpdate(Guid id, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            if (_videoPlayer != null)
                return _videoPlayer.FrameworkElementsOverlayUpdate(id, renderParameters);
            return false;
        }

        public void FrameworkElementsOverlayRemove(Guid id)
        {
            _videoPlayer?.FrameworkElementsOverlayRemove(id);
        }

        public void LiveStart()
        {
            // Live start passes -1 to the player.
            _videoPlayer?.LiveStart(-1);
        }

        public void LiveStop()
        {
            // Stopping live uses the same LiveStart call with 0 instead of -1.
            _videoPlayer?.LiveStart(0);
        }

        /// <summary>
        /// All playback navigation calls are forwarded unchanged and ignored while no player
        /// exists.
        /// </summary>
        public void PlaybackPlay(DateTime timeStamp, double speed)
        {
            _videoPlayer?.PlaybackPlay(timeStamp, speed);
        }

        public void PlaybackMoveTo(DateTime timeStamp)
        {
            _videoPlayer?.PlaybackMoveTo(timeStamp);
        }

        public void PlaybackMoveNext()
        {
            _videoPlayer?.PlaybackMoveNext();
        }

        public void PlaybackMovePrevious()
        {
            _videoPlayer?.PlaybackMovePrevious();
        }

        public void PlaybackMoveNextSequence()
        {
            _videoPlayer?.PlaybackMoveNextSequence();
        }

        public void PlaybackMovePreviousSequence()
        {
            _videoPlayer?.PlaybackMovePreviousSequence();
        }

        public void PlaybackMoveFirst()
        {
            _videoPlayer?.PlaybackMoveFirst();
        }

        public void PlaybackMoveLast()
        {
            _videoPlayer?.PlaybackMoveLast();
        }


        public void SignalClearAll()
        {
            // Clears both header signals in one call.
            SignalClearEventOccurred();
            SignalClearMotionOccurred();
        }

        public void SignalClearEventOccurred()
        {
            _headerModel.EventOccurredSignal = false;
        }

        public void SignalClearMotionOccurred()
        {
            _headerModel.MotionOccurredSignal = false;
        }

        private void SmartClientVideoPlayer_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click anywhere on the control clears both header signals and takes keyboard focus.
            SignalClearAll();
            Focus();
        }

        private void SmartClientVideoPlayer_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Every resize re-evaluates the header height from the new control height.
            UpdateHeaderSize(e.NewSize.Height);
        }


        private void _cameraHeaderControlModel_HeaderClicked(object sender, EventArgs e)
        {
            HeaderClicked(this, EventArgs.Empty);
        }

        public bool HeaderIsVisible
        {
            // Visibility is tracked by whether the header grid has a child. Hiding discards the
            // control and showing creates a new one bound to the same _headerModel, so header
            // state survives a hide and show.
            get { return _cameraHeaderGrid.Children.Count != 0; }
            set
            {
                if (value && _cameraHeaderGrid.Children.Count == 0)
                {
                    var _cameraHeader = new HeaderControl();
                    _cameraHeader.DataContext = _headerModel;
                    _cameraHeaderGrid.Children.Add(_cameraHeader);
                }
                else if (!value && _cameraHeaderGrid.Children.Count != 0)
                {
                    _cameraHeaderGrid.Children.Clear();
                }
            }
        }

        /// <summary>
        /// Colours and options live in the header model, so they apply whether or not the header is
        /// currently shown.
        /// </summary>
        public System.Windows.Media.Color HeaderBackgroundColor
        {
            get { return _headerModel.BackgroundColor; }
            set { _headerModel.BackgroundColor = value; }
        }

        public System.Windows.Media.Color HeaderForegroundColor
        {
            get { return _headerModel.ForegroundColor; }
            set { _headerModel.ForegroundColor = value; }
        }

        public HeaderOptions HeaderOptions
        {
            get { return _headerModel.HeaderOptions; }
            set { _headerModel.HeaderOptions = value; }
        }

        private void UpdateHeaderSize(double controlHeight)
        {
            // Example: at a height of 300 the header uses its slim form; at 350 or more it uses
            // the normal form.
            _headerModel.HeaderHeightSlim = controlHeight < 350;
        }

        public VideoDiagnosticInfoLevel VideoDiagnosticInfoLevel
        {
            get
            {
                if (_videoPlayer != null)
                    return _videoPlayer.VideoDiagnosticInfoLevel;
                // Without a player, None is reported and a setter value is discarded.
                return VideoDiagnosticInfoLevel.None;
            }
            set
            {
                if (_videoPlayer != null)
                    _videoPlayer.VideoDiagnosticInfoLevel = value;
            }
        }

        public bool VideoKeepAspectRatio
        {
            get
            {
                if (_videoPlayer != null)
                    return _videoPlayer.VideoKeepAspectRatio;
                return false;
            }
            set
            {
                if (_videoPlayer != null)
                    _videoPlayer.VideoKeepAspectRatio = value;
            }
        }


        /// <summary>
        /// ImageInfo.Empty stands for no player; the same value is skipped in the image-changed
        /// handler.
        /// </summary>
        public ImageInfo VideoImageInfo
        {
            get
            {
                if (_videoPlayer != null)
                    return _videoPlayer.VideoImageInfo;
                return ImageInfo.Empty;
            }
        }

        /// <summary>
        /// Null when no player exists, so callers must check before using the bitmap.
        /// </summary>
        public Bitmap VideoGetCurrentImage(bool digitalZoomAreaOnly, bool includeImageOverlays)
        {
            if (_videoPlayer != null)
                return _videoPlayer.VideoGetCurrentImage(digitalZoomAreaOnly, includeImageOverlays);
            return null;
        }

        private void _videoPlayer_OnVideoImageChanged(object sender, VideoImageEventArgs e)
        {
            // The header's image time only advances for real images. An empty ImageInfo or a
            // status of NoData or DecodingFailed is skipped, yet VideoImageChanged is still raised
            // for every image.
            if(e.ImageInfo != ImageInfo.Empty)
            {
                switch(e.ImageInfo.ImageAvailabilityStatus)
                {
                    case ImageAvailabilityStatus.NoData:
                    case ImageAvailabilityStatus.DecodingFailed:
                        break;
                    default:
                        _headerModel.ImageUpdated(e.ImageInfo.ImageTime);
                        break;
                }
            }

            VideoImageChanged(this, e);
        }

        private void _videoPlayer_OnVideoLiveStatusDataChanged(object sender, VideoLiveStatusDataEventArgs e)
        {
            // Live status reaches the header before it is re-raised.
            _headerModel.SetLiveStatusData(e.LiveStatusData);
            VideoLiveStatusDataChanged(this, e);
        }

        public PtzMode PtzMode
        {
            get
            {
                if (_videoPlayer != null)
                    return _videoPlayer.PtzMode;
                // ManualCenter is reported when no player exists, and a value set then is lost.
                return PtzMode.ManualCenter;
            }
            set
            {
                if (_videoPlayer != null)
                    _videoPlayer.PtzMode = value;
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

        private void _videoPlayer_OnPtzScrollWheelPerformed(object sender, PtzScrollWheelEventArgs e)
        {
            PtzScrollWheelPerformed(this, e);
        }

        private void _videoPlayer_OnPtzVirtualJoystickPerformed(object sender, PtzVirtualJoystickEventArgs e)
        {
            PtzVirtualJoystickPerformed(this, e);
        }

        public void PanoramicLensMove(PtzMoveAction moveAction)
        {
            _videoPlayer?.PanoramicLensMove(moveAction);
        }

        internal string PanoramicLensGetAbsolutePosition()
        {
            if (_videoPlayer != null)
                return _videoPlayer.PanoramicLensGetAbsolutePosition();
            // String.Empty when no player exists.
            return String.Empty;
        }

        internal void PanoramicLensSetAbsolutePosition(string position)
        {
            _videoPlayer?.PanoramicLensSetAbsolutePosition(position);
        }

        public Rect DigitalZoomRectangle
        {
            get
            {
                if (_videoPlayer != null)
                    return _videoPlayer.DigitalZoomRectangle;
                return Rect.Empty;
            }
            set
            {
                if (_videoPlayer != null)
                    _videoPlayer.DigitalZoomRectangle = value;
            }
        }

        /// <summary>
        /// Read-only, unlike DigitalZoomRectangle, and Rect.Empty without a player.
        /// </summary>
        public Rect DigitalZoomActualRectangle
        {
            get
            {
                if (_videoPlayer != null)
                    return _videoPlayer.DigitalZoomActualRectangle;
                return Rect.Empty;
            }
        }

        public void DigitalZoomMove(PtzMoveAction moveAction)
        {
            _videoPlayer?.DigitalZoomMove(moveAction);
        }
    }
}
