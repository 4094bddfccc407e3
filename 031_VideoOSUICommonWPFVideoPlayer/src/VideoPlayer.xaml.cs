using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using VideoOS.UI.Common.WPF.VideoPlayer.Control;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Toolkit;
using VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;
using Microsoft.Extensions.Logging;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using VideoOS.UI.Common.WPF.VideoPlayer.AutomationPeers;
using Point = System.Windows.Point;

namespace VideoOS.UI.Common.WPF.VideoPlayer
{
    public partial class VideoPlayer
    {
        #region Static members

        /// <summary>
        /// Static constructor, invokes Init on the DedicatedGraphicsProcessorHelper class
        /// </summary>
        static VideoPlayer()
        {
            // Init code to support video decoding on dedicated graphics processors
            DedicatedGraphicsProcessorHelper.Init();
        }


        /// <summary>
        /// Access an ILogger object to log video player information
        /// </summary>
        /// <remarks>The WPFVideoPlayer only fires log events if a listener is attached - the default behavior, to do nothing, will not result in any logging</remarks>
        public static ILogger Logger { get; set; }

        /// <summary>
        /// Determines whether or not the Video Player write performance counters during preformance critical operations
        /// </summary>
        public static bool EnablePerformanceCounters { get; set; } = false;
        /// <summary>
        /// The priority of the video rendering thread
        /// </summary>
        /// <remarks>Priority can be increased if video rendering is too slow.</remarks>
        public static VideoPlayerVideoRenderPriorities VideoRenderPriority { get; set; } = VideoPlayerVideoRenderPriorities.Normal;
        /// <summary>
        /// Setting to turn off hardware acceleration rendering which can improve performance in some cases. That is only for Graphics hardware and not for decoding video.
        /// </summary>
        public static VideoPlayerVideoRenderMode VideoRenderMode { get; set; } = VideoPlayerVideoRenderMode.Default;

        #endregion
        #region Misc public methods

        /// <summary>
        /// Validate that a dedicated thread can be created for the video renderer (executed on the current thread)
        /// </summary>
        public static VideoPlayerValidationResult ValidateVideoPlayer()
        {
            // The video image manager is taken for the current thread and always released in the
            // finally block, whichever result is returned, so validating leaves no per-thread
            // manager behind.
            try
            {
                // This call is the actual test: getting a manager needs a dedicated renderer
                // thread, and an unsupported setup shows up as the Toolkit NotSupportedException
                // caught below.
                var videoImageManager = VideoImageManager.GetVideoImageManagerForCurrentThread();
                if (videoImageManager != null)
                {
                    return new VideoPlayerValidationResult { Type = VideoPlayerValidationResult.ResultType.Success };
                }
            }
            catch (global::VideoOS.Toolkit.NotSupportedException ex)
            {
                // The Toolkit NotSupportedException is caught before the general handler so
                // callers can tell a setup that cannot render from an unexpected failure.
                return new VideoPlayerValidationResult { Type = VideoPlayerValidationResult.ResultType.NotSupportedError, Exception = ex };
            }
            catch (Exception ex)
            {
                return new VideoPlayerValidationResult { Type = VideoPlayerValidationResult.ResultType.UnknownError, Exception = ex };
            }
            finally
            {
                VideoImageManager.ReleaseVideoImageManagerForCurrentThread();
            }

            // Reached only when the call returned null without throwing; that case counts as an
            // unknown error with no exception attached.
            return new VideoPlayerValidationResult { Type = VideoPlayerValidationResult.ResultType.UnknownError };
        }

        /// <summary>
        /// Opens a diagnostics window for the surface used by the video renderer
        /// </summary>
        public static void ShowSurfaceDiagnosticsWindow()
        {
            // Get and release are paired per thread, as in ValidateVideoPlayer. The release here
            // runs only if ShowSurfaceDiagnostics returns normally.
            var videoImageManager = VideoImageManager.GetVideoImageManagerForCurrentThread();
            videoImageManager.ShowSurfaceDiagnostics();
            VideoImageManager.ReleaseVideoImageManagerForCurrentThread();
        }

        #endregion

        #region Public events

        /// <summary>
        /// Event about change of connection state.
        /// </summary>
        public event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged = delegate { };

        /// <summary>
        /// Event about change of mode.
        /// </summary>
        public event EventHandler<ModeEventArgs> ModeChanged = delegate { };

        /// <summary>
        /// Event about rectangle PTZ operation being performed.
        /// </summary>
        public event EventHandler<PtzRectangleEventArgs> PtzRectangleOperationPerformed = delegate { };

        /// <summary>
        /// Event about center PTZ operation being performed.
        /// </summary>
        public event EventHandler<PtzCenterEventArgs> PtzCenterPerformed = delegate { };

        /// <summary>
        /// Event about scale+zoom PTZ operation being performed.
        /// </summary>
        public event EventHandler<PtzScaleZoomEventArgs> PtzScaleZoomPerformed = delegate { };

        /// <summary>
        /// Event about scroll wheel PTZ operation being performed.
        /// </summary>
        public event EventHandler<PtzScrollWheelEventArgs> PtzScrollWheelPerformed = delegate { };

        /// <summary>
        /// Event about virtual joystick operation being performed.
        /// </summary>
        public event EventHandler<PtzVirtualJoystickEventArgs> PtzVirtualJoystickPerformed = delegate { };

        /// <summary>
        /// Event about move step PTZ operation being performed.
        /// </summary>
        public event EventHandler<PtzMoveEventArgs> PtzMoveStepPerformed = delegate { };

        /// <summary>
        /// Event about move start PTZ operation being performed.
        /// </summary>
        public event EventHandler<PtzMoveEventArgs> PtzMoveStartPerformed = delegate { };

        /// <summary>
        /// Event about move stop PTZ operation being performed.
        /// </summary>
        public event EventHandler<PtzMoveEventArgs> PtzMoveStopPerformed = delegate { };

        /// <summary>
        /// Event about a Panoramic Lens Move being performed.
        /// </summary>
        public event EventHandler PanoramicLensMovePerformed;

        /// <summary>
        /// Event about Digital Zoom Rectangle has changed.
        /// </summary>
        public event EventHandler DigitalZoomRectangleChanged = delegate { };

        /// <summary>
        /// Event about Digital Zoom Actual Rectangle has changed.
        /// </summary>
        public event EventHandler DigitalZoomActualRectangleChanged = delegate { };

        /// <summary>
        /// Event about the current image has changed.
        /// </summary>
        public event EventHandler<VideoImageEventArgs> VideoImageChanged = delegate { };

        /// <summary>
        /// Event about the connection statistics has changed.
        /// </summary>
        public event EventHandler<VideoLiveStatusDataEventArgs> VideoLiveStatusDataChanged = delegate { };

        #endregion
        #region Model reference

        /// <summary>
        /// The model is created with the player and is never handed out, so the handlers the
        /// constructor attaches to it live exactly as long as the player and are never detached.
        /// </summary>
        private readonly MainModel _model = new MainModel();
        private IVideoSource _videoSource;

        #endregion
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public VideoPlayer()
        {
            InitializeComponent();

            // The render mode can only be switched once the control sits in a window, because
            // PresentationSource is null before that. The Loaded handler is therefore where the
            // static VideoRenderMode setting takes effect.
            Loaded += (sender, args) =>
            {
                if (VideoRenderMode == VideoPlayerVideoRenderMode.SoftwareOnly)
                {
                    // The HwndTarget belongs to the hosting window, so SoftwareOnly applies to
                    // everything in that window, not only to this control.
                    var presentationSource = PresentationSource.FromVisual(this);
                    // ReSharper disable once PossibleNullReferenceException
                    var renderTarget = (System.Windows.Interop.HwndTarget)presentationSource?.CompositionTarget;
                    // ReSharper disable once PossibleNullReferenceException
                    if (renderTarget != null)
                    {
                        // This only turns off WPF hardware rendering. Video decoding is not
                        // affected, as the VideoRenderMode remarks say.
                        renderTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                    }
                }
            };

            // The video source is built on the shared model, so both the source and the bound
            // control see the same state.
            _videoSource = new ToolkitVideoSource(_model);

            // The control's XAML bindings resolve against the model, which makes this the
            // hand-over point between the public API and the visuals.
            _videoPlayerControl.DataContext = _model;

            // Each model event is forwarded by a handler below that re-raises it with this player
            // as sender, so subscribers never see the internal models.
            _model.PtzModel.RectangleOperationPerformed += PtzModel_RectangleOperationPerformed;
            _model.PtzModel.CenterOperationPerformed += PtzModel_CenterOperationPerformed;
            _model.PtzModel.ScaleZoomOperationPerformed += PtzModel_ScaleZoomOperationPerformed;
            _model.PtzModel.ScrollWheelOperationPerformed += PtzModel_ScrollWheelOperationPerformed;
            _model.PtzModel.MoveStepOperationPerformed += PtzModel_MoveStepOperationPerformed;
            _model.PtzModel.MoveStartOperationPerformed += PtzModel_MoveStartOperationPerformed;
            _model.PtzModel.MoveStopOperationPerformed += PtzModel_MoveStopOperationPerformed;
            _model.PtzModel.VirtualJoystickOperationPerformed += PtzModel_VirtualJoystickOperationPerformed;
            _model.DigitalZoomModel.ZoomRectangleChanged += DigitalZoomModel_ZoomRectangleChanged;
            _model.DigitalZoomModel.ActualZoomRectangleChanged += DigitalZoomModel_ActualZoomRectangleChanged;
            // All three panoramic-lens relative moves map to the single PanoramicLensMovePerformed
            // event, and their event args are not passed on.
            _model.PanoramicLensModel.MoveRelativeActionOperationPerformed += PanoramicLensModel_MoveRelativeActionOperationPerformed;
            _model.PanoramicLensModel.MoveRelativeRectangleOperationPerformed += PanoramicLensModel_MoveRelativeRectangleOperationPerformed;
            _model.PanoramicLensModel.MoveRelativePointOperationPerformed += PanoramicLensModel_MoveRelativePointOperationPerformed;
            _model.VideoFeedModel.ImageInfoChanged += VideoFeedModel_ImageInfoChanged;
            _model.VideoFeedModel.ConnectionStateChanged += VideoFeedModel_ConnectionStateChanged;
            _model.VideoFeedModel.ModeChanged += VideoFeedModel_ModeChanged;
            _model.VideoFeedModel.LiveStatusDataChanged += VideoFeedModel_LiveStatusDataChanged;
        }

        #endregion
        #region Connection methods

        /// <summary>
        /// Connect to the Video Player (required before live or playback)
        /// </summary>
        /// <param name="configurationXml">Configuration XML (typically compliant with the used ImageProvider)</param>
        /// <param name="digitalZoomConfigurationXml">Configuration XML for the Digital Zoom streams</param>
        /// <param name="renderingParameters">Additional information that identifies the video using a collection of Key-Value pairs</param>
        /// <param name="cameraName">An optional camera name which is logged and used in forensics - only for information</param>
        /// <param name="cameraAddress">An optional camera address which is logged and used in forensics - only for information</param>
        /// <param name="multicast">A boolean to indicate if multicast is to be used instead of unicast when applicable</param>
        public void Connect(XmlDocument configurationXml, XmlDocument digitalZoomConfigurationXml, List<IRenderingParameter> renderingParameters, string cameraName, string cameraAddress, bool multicast)
        {
            // The video source connects first; the camera name, address and multicast flag are
            // stored in the model afterwards. Anything raised while connecting still sees the
            // previous values.
            _videoSource.Connect(configurationXml, digitalZoomConfigurationXml, renderingParameters, multicast);

            // These values are informational only (logging and forensics); they do not affect the
            // connection itself.
            _model.VideoFeedModel.CameraName = cameraName;
            _model.VideoFeedModel.CameraAddress = cameraAddress;
            _model.VideoFeedModel.Multicast = multicast;
        }

        /// <summary>
        /// Disconnect from the current camera source (leaving the video player open)
        /// </summary>
        public void Disconnect()
        {
            // The control and model stay usable after this; Connect may be called again.
            _videoSource.Disconnect();
        }

        /// <summary>
        /// Close the Video Player
        /// </summary>
        public void Close()
        {
            // Teardown runs source, then control, then model, so the model is still alive while
            // the source and control shut down.
            _videoSource.Close();
            _videoPlayerControl.Close();
            _model.Close();
        }

        /// <summary>
        /// Returns the current connection state
        /// </summary>
        public ConnectionState ConnectionState => _model.VideoFeedModel.ConnectionState;

        private void VideoFeedModel_ConnectionStateChanged(object sender, EventArgs e)
        {
            // The state is read from the model when the event fires rather than taken from the
            // event args, so subscribers always get the model's current value.
            ConnectionStateChanged(this, new ConnectionStateEventArgs
            {
                ConnectionState = _model.VideoFeedModel.ConnectionState
            });
        }

        /// <summary>
        /// Returns the current mode
        /// </summary>
        public Mode Mode => _model.VideoFeedModel.Mode;

        private void VideoFeedModel_ModeChanged(object sender, EventArgs e)
        {
            // Same pattern as the connection state: the mode is read from the model when the event
            // is raised.
            ModeChanged(this, new ModeEventArgs
            {
                Mode = _model.VideoFeedModel.Mode
            });
        }

        /// <summary>
        /// Called to update the connection configuration with a new set of key/value pairs
        /// </summary>
        /// <param name="keyValuePairs">Key/value pairs to update (in addition to existing exchange)</param>
        public void UpdateConnectionConfiguration(List<KeyValuePair<string, string>> keyValuePairs)
        {
            // The pairs are merged into the existing configuration rather than replacing it, per
            // the parameter description.
            _videoSource.UpdateConnectionConfiguration(keyValuePairs);
        }

        /// <summary>
        /// Called to update the rendering parameters with a new set of key/value pairs
        /// </summary>
        /// <param name="renderingParameters">Parameters to update (in addition to existing)</param>
        /// <remarks>Currently does not support updating of parameters which control the aspect ratio end-to-end (in) and video decoder. That will be added in the future.</remarks>
        public void UpdateRenderingParameters(List<IRenderingParameter> renderingParameters)
        {
            // Parameters are added to the existing ones. Aspect-ratio and decoder parameters are
            // not changed by this call, per the remarks.
            _videoSource.UpdateRenderingParameters(renderingParameters);
        }

        /// <summary>
        /// Needs to be called before and after the video player is resized when hosted in an ElementHost
        /// (see http://msdn.microsoft.com/en-us/library/system.windows.forms.integration.elementhost.resizebegin.aspx)
        /// </summary>
        public void ElementHostResizeStarted()
        {
            // ElementHost hosting must call this both before and after a resize, per the summary.
            _videoSource.ElementHostResizeStarted();
        }

        #endregion

        #region State text methods

        /// <summary>
        /// Text state delay
        /// </summary>
        /// <remarks>Load default value from the video player resource file</remarks>
        public TimeSpan StateTextDelay
        {
            get => _model.StateTextModel.StateTextDelay;
            set => _model.StateTextModel.StateTextDelay = value;
        }

        /// <summary>
        /// A framework element that is rendered last, on top of the video and all overlays; null for none.
        /// </summary>
        public FrameworkElement TopMostOverlay
        {
            get => _videoPlayerControl.TopMostOverlay;
            set => _videoPlayerControl.TopMostOverlay = value;
        }

        /// <summary>
        /// True while the video should be just black (the player is out of view); the overlays still show.
        /// </summary>
        public bool IsHidden
        {
            get => _videoPlayerControl.IsVideoHidden;
            set => _videoPlayerControl.IsVideoHidden = value;
        }

        /// <summary>
        /// Change the state text appearance
        /// </summary>
        public void SetStateTextAppearance(StateTextId id, StateTextAppearance appearance)
        {
            _model.StateTextModel.SetStateTextAppearance(id, appearance);
        }

        #endregion

        #region Image synchronization under playback

        /// <summary>
        /// Set a new value on the image synchronization tag (lower values are displayed later than higher values under playback)
        /// </summary>
        public void SetImageSynchronizationTag(int imageSynchronizationTag)
        {
            // During playback, lower tag values are shown later than higher ones, which lets
            // several players be ordered against each other.
            _videoSource.SetImageSynchronizationTag(imageSynchronizationTag);
        }

        #endregion
        #region Behavior

        /// <summary>
        /// Controls the margin around the player controls when displayed modally over the image
        /// </summary>
        public Thickness BehaviourControlsMargin
        {
            get => _model.BehaviourModel.ControlsMargin;
            set => _model.BehaviourModel.ControlsMargin = value;
        }

        #endregion

        #region Connect/Live/Playback methods

        /// <summary>
        /// Start live video
        /// </summary>
        /// <param name="maxFrameRate">Maximum frame rate when shrinking live video due to several resolutions are available in layouts</param>
        public void LiveStart(int maxFrameRate)
        {
            // maxFrameRate applies only when live video is shrunk because several resolutions are
            // available in layouts.
            _videoSource.DoLive(maxFrameRate);
        }

        /// <summary>
        /// Start playback video
        /// </summary>
        /// <param name="timeStamp">Video time-stamp to start playback</param>
        /// <param name="speed">Playback speed (1 means realtime)</param>
        public void PlaybackPlay(DateTime timeStamp, double speed)
        {
            // A speed of 1 is realtime.
            _videoSource.DoPlayback(timeStamp, speed);
        }

        /// <summary>
        /// Move to the first available video frame in the current video source
        /// </summary>
        public void PlaybackMoveFirst()
        {
            _videoSource.MoveFirst();
        }

        /// <summary>
        /// Move to the last available video frame in the current video source
        /// </summary>
        public void PlaybackMoveLast()
        {
            _videoSource.MoveLast();
        }

        /// <summary>
        /// Move to the next available video frame in the current video source
        /// </summary>
        public void PlaybackMoveNext()
        {
            _videoSource.MoveNext();
        }

        /// <summary>
        /// Move to the next available video sequence in the current video source
        /// </summary>
        public void PlaybackMoveNextSequence()
        {
            _videoSource.MoveNextSequence();
        }

        /// <summary>
        /// Move to the previous available video frame in the current video source
        /// </summary>
        public void PlaybackMovePrevious()
        {
            _videoSource.MovePrevious();
        }

        /// <summary>
        /// Move to the previous available video sequence in the current video source
        /// </summary>
        public void PlaybackMovePreviousSequence()
        {
            _videoSource.MovePreviousSequence();
        }

        /// <summary>
        /// Move to a specified time stamp in the current video source
        /// </summary>
        /// <param name="timeStamp">The time stamp to move to</param>
        public void PlaybackMoveTo(DateTime timeStamp)
        {
            // The seek is skipped only when all of these hold: an image is shown, it is recorded
            // rather than live, its time equals timeStamp exactly, and it is available. Repeated
            // calls for the frame already on screen therefore cause no new request. Any other
            // case, including an empty ImageInfo, always seeks.
            if (_model.VideoFeedModel.ImageInfo == ImageInfo.Empty || _model.VideoFeedModel.ImageInfo.IsLive ||
                _model.VideoFeedModel.ImageInfo.ImageTime != timeStamp ||
                _model.VideoFeedModel.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.Available)
            {
                // Equality is an exact DateTime comparison; a time that differs by one tick still
                // seeks.
                _videoSource.MoveTo(timeStamp);
            }
        }

        /// <summary>
        /// Clear cache when playback in speed mode (experimental API)
        /// </summary>
        /// <param name="fromTime">From time</param>
        /// <param name="toTime">To time</param>
        public void PlaybackClearCache(DateTime fromTime, DateTime toTime)
        {
            // Marked experimental: it clears cached frames between the two times while playback is
            // in speed mode.
            _videoSource.ClearCache(fromTime, toTime);
        }

        #endregion

        #region PTZ methods

        /// <summary>
        /// Set/Get the current PTZ mode
        /// </summary>
        /// <remarks>Load default value from the video player resource file</remarks>
        public PtzMode PtzMode
        {
            get => _model.PtzModel.Mode;
            set => _model.PtzModel.Mode = value;
        }

        /// <summary>
        /// Set/Get the Pan button mode
        /// </summary>
        public PtzButtonsMode PtzPanButtonsMode
        {
            get => _model.PtzModel.PanButtonsMode;
            set => _model.PtzModel.PanButtonsMode = value;
        }

        /// <summary>
        /// Set/Get the Tilt button mode
        /// </summary>
        public PtzButtonsMode PtzTiltButtonsMode
        {
            get => _model.PtzModel.TiltButtonsMode;
            set => _model.PtzModel.TiltButtonsMode = value;
        }

        /// <summary>
        /// Set/Get the Zoom button mode
        /// </summary>
        public PtzButtonsMode PtzZoomButtonsMode
        {
            get => _model.PtzModel.ZoomButtonsMode;
            set => _model.PtzModel.ZoomButtonsMode = value;
        }

        private void PtzModel_RectangleOperationPerformed(object sender, PtzRectangleEventArgs e)
        {
            PtzRectangleOperationPerformed(this, e);
        }

        private void PtzModel_CenterOperationPerformed(object sender, PtzCenterEventArgs e)
        {
            PtzCenterPerformed(this, e);
        }

        private void PtzModel_ScaleZoomOperationPerformed(object sender, PtzScaleZoomEventArgs e)
        {
            PtzScaleZoomPerformed(this, e);
        }

        private void PtzModel_ScrollWheelOperationPerformed(object sender, PtzScrollWheelEventArgs e)
        {
            PtzScrollWheelPerformed(this, e);
        }

        private void PtzModel_MoveStepOperationPerformed(object sender, PtzMoveEventArgs e)
        {
            PtzMoveStepPerformed(this, e);
        }

        private void PtzModel_MoveStartOperationPerformed(object sender, PtzMoveEventArgs e)
        {
            PtzMoveStartPerformed(this, e);
        }

        private void PtzModel_MoveStopOperationPerformed(object sender, PtzMoveEventArgs e)
        {
            PtzMoveStopPerformed(this, e);
        }

        private void PtzModel_VirtualJoystickOperationPerformed(object sender, PtzVirtualJoystickEventArgs e)
        {
            PtzVirtualJoystickPerformed(this, e);
        }

        /// <summary>
        /// Invokes a PTZ move action with the current PTZ mode
        /// </summary>
        /// <param name="moveAction">PTZ move action</param>
        public void PanoramicLensMove(PtzMoveAction moveAction)
        {
            // Unlike PanoramicLensSetAbsolutePosition, this does not fire the event directly; it
            // goes through the model, and the event comes back through the MoveRelative* handlers.
            _model.PanoramicLensModel.Move(moveAction);
        }

        /// <summary>
        /// Set Absolute Position for the PanoramicLens. Will also invoke the PanoramicLensMovePerformed event for generic handlers
        /// </summary>
        /// <param name="position">The new absolute positions expressed as a string in format Pan;Tilt;Zoom</param>
        public void PanoramicLensSetAbsolutePosition(string position)
        {
            // The position string uses the Pan;Tilt;Zoom format. The event is raised right after
            // the call returns, whether or not the position actually changed.
            _videoSource.PanoramicLensSetAbsolutePosition(position);
            FirePanoramicLensMovePerformed();
        }

        /// <summary>
        /// Get the position of the PanoramicLens
        /// </summary>
        /// <returns>String with current position, formatted as defined by PanoramicLensSetAbsolutePosition</returns>
        public string PanoramicLensGetAbsolutePosition()
        {
            // The returned string has the same Pan;Tilt;Zoom format that
            // PanoramicLensSetAbsolutePosition accepts, so a value read here can be set back
            // later.
            return _videoSource.PanoramicLensGetAbsolutePosition();
        }

        private void PanoramicLensModel_MoveRelativePointOperationPerformed(object sender, PanoramicLensMoveRelativePointEventArgs e)
        {
            FirePanoramicLensMovePerformed();
        }

        private void PanoramicLensModel_MoveRelativeRectangleOperationPerformed(object sender, PanoramicLensMoveRelativeRectangleEventArgs e)
        {
            FirePanoramicLensMovePerformed();
        }

        private void PanoramicLensModel_MoveRelativeActionOperationPerformed(object sender, PanoramicLensMoveRelativeActionEventArgs e)
        {
            FirePanoramicLensMovePerformed();
        }

        /// <summary>
        /// This event has no empty default delegate, unlike the others, so it must be raised with a
        /// null check. The other events are raised directly because they always have at least the
        /// empty handler.
        /// </summary>
        private void FirePanoramicLensMovePerformed()
        {
            // Invoke generic event handling
            PanoramicLensMovePerformed?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Digital Zoom methods

        /// <summary>
        /// Set/Get the current zoom rectangle
        /// </summary>
        public Rect DigitalZoomRectangle
        {
            // The requested rectangle may differ from the one actually rendered;
            // DigitalZoomActualRectangle reports the latter.
            get => _model.DigitalZoomModel.ZoomRectangle;
            set => _model.DigitalZoomModel.ZoomRectangle = value;
        }

        /// <summary>
        /// The actual zoom rectangle used for rendering
        /// </summary>
        public Rect DigitalZoomActualRectangle => _model.DigitalZoomModel.ActualZoomRectangle.AdjustToBounds(new Rect(0, 0, 1, 1));

        /// <summary>
        /// Invokes a zoom move action with the current zoom mode
        /// </summary>
        /// <param name="moveAction">Zoom move action</param>
        public void DigitalZoomMove(PtzMoveAction moveAction)
        {
            // Zoom moves are ignored while there is no image data or while a blank filler for a
            // playback gap is shown, so the zoom state is not moved over an empty picture.
            if (_model.VideoFeedModel.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.NoData && // Disable when no data (empty playback)
                _model.VideoFeedModel.ImageInfo.ImageAvailabilityStatus != ImageAvailabilityStatus.BlankFiller)  // and blank filler (playback gap)
            {
                _model.DigitalZoomModel.DigitalZoomMove(moveAction);
            }
        }

        /// <summary>
        /// Forwarded with empty args; subscribers read the new value from DigitalZoomRectangle.
        /// </summary>
        private void DigitalZoomModel_ZoomRectangleChanged(object sender, EventArgs e)
        {
            // Invoke event
            DigitalZoomRectangleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Forwarded with empty args; subscribers read DigitalZoomActualRectangle, which is clamped
        /// on read.
        /// </summary>
        private void DigitalZoomModel_ActualZoomRectangleChanged(object sender, EventArgs e)
        {
            // Only trigger an event
            DigitalZoomActualRectangleChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Image overlay methods

        /// <summary>
        /// Add an image overlay to the image
        /// </summary>
        /// <param name="overlayImage">Overlay image</param>
        /// <param name="renderParameters">Overlay rendering parameters</param>
        /// <returns>The ID of the overlay image</returns>
        public Guid ImageOverlayAdd(System.Drawing.Bitmap overlayImage, ImageOverlayRenderParameters renderParameters)
        {
            // Both arguments are checked here, before reaching the model, so an add never takes a
            // half-filled overlay.
            if (overlayImage == null)
            {
                throw new ArgumentNullException(nameof(overlayImage));
            }
            if (renderParameters == null)
            {
                throw new ArgumentNullException(nameof(renderParameters));
            }
            return _model.ImageOverlayModel.AddImageOverlay(overlayImage, renderParameters);
        }

        /// <summary>
        /// Update an image overlay
        /// </summary>
        /// <param name="overlayImage">Overlay image</param>
        /// <param name="id">ID of overlay to update</param>
        /// <returns>True if update is accepted</returns>
        public bool ImageOverlayUpdate(Guid id, System.Drawing.Bitmap overlayImage)
        {
            if (overlayImage == null)
            {
                throw new ArgumentNullException(nameof(overlayImage));
            }
            // Passing null for the render parameters asks the model to update only the bitmap.
            // This is why the public overloads reject null themselves: inside, null means "leave
            // unchanged".
            return _model.ImageOverlayModel.UpdateImageOverlay(id, overlayImage, null);
        }

        /// <summary>
        /// Update an image overlay
        /// </summary>
        /// <param name="renderParameters">Overlay rendering parameters</param>
        /// <param name="id">ID of overlay to update</param>
        /// <returns>True if update is accepted</returns>
        public bool ImageOverlayUpdate(Guid id, ImageOverlayRenderParameters renderParameters)
        {
            if (renderParameters == null)
            {
                throw new ArgumentNullException(nameof(renderParameters));
            }
            // Null bitmap here means only the render parameters are updated.
            return _model.ImageOverlayModel.UpdateImageOverlay(id, null, renderParameters);
        }

        /// <summary>
        /// Update an image overlay
        /// </summary>
        /// <param name="overlayImage">Overlay image</param>
        /// <param name="renderParameters">Overlay rendering parameters</param>
        /// <param name="id">ID of overlay to update</param>
        /// <returns>True if update is accepted</returns>
        public bool ImageOverlayUpdate(Guid id, System.Drawing.Bitmap overlayImage, ImageOverlayRenderParameters renderParameters)
        {
            if (overlayImage == null)
            {
                throw new ArgumentNullException(nameof(overlayImage));
            }
            if (renderParameters == null)
            {
                throw new ArgumentNullException(nameof(renderParameters));
            }
            // Both parts are replaced. The result reports whether the model accepted the update,
            // for example for an unknown id.
            return _model.ImageOverlayModel.UpdateImageOverlay(id, overlayImage, renderParameters);
        }

        /// <summary>
        /// Remove an image overlay
        /// </summary>
        /// <param name="id">ID of overlay to remove</param>
        public void ImageOverlayRemove(Guid id)
        {
            _model.ImageOverlayModel.RemoveImageOverlay(id);
        }

        /// <summary>
        /// Remove all image overlays
        /// </summary>
        public void ImageOverlayRemoveAll()
        {
            _model.ImageOverlayModel.RemoveAllImageOverlays();
        }

        #endregion

        #region Shapes overlay methods

        /// <summary>
        /// Add a shapes overlay to the image
        /// </summary>
        /// <param name="overlayShapes">Overlay shapes</param>
        /// <param name="renderParameters">Overlay rendering parameters</param>
        /// <returns>The ID of overlay shapes</returns>
        public Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            // Shapes overlays follow the same rule as image overlays: null is rejected at the API,
            // and only the internal calls use null to mean "unchanged".
            if (overlayShapes == null)
            {
                throw new ArgumentNullException(nameof(overlayShapes));
            }

            if (renderParameters == null)
            {
                throw new ArgumentNullException(nameof(renderParameters));
            }

            return _model.ShapesOverlayModel.AddShapesOverlay(overlayShapes, renderParameters);
        }

        /// <summary>
        /// Update a shapes overlay
        /// </summary>
        /// <param name="overlayShapes">Overlay shapes</param>
        /// <param name="id">ID of overlay shapes to update</param>
        /// <returns>True if update is accepted</returns>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            if (overlayShapes == null)
            {
                throw new ArgumentNullException(nameof(overlayShapes));
            }
            // Null render parameters means keep the existing ones.
            return _model.ShapesOverlayModel.UpdateShapesOverlay(id, overlayShapes, null);
        }

        /// <summary>
        /// Update a shapes overlay
        /// </summary>
        /// <param name="renderParameters">Overlay rendering parameters</param>
        /// <param name="id">ID of overlay shapes to update</param>
        /// <returns>True if update is accepted</returns>
        public bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            if (renderParameters == null)
            {
                throw new ArgumentNullException(nameof(renderParameters));
            }
            // Null shapes means keep the existing shapes.
            return _model.ShapesOverlayModel.UpdateShapesOverlay(id, null, renderParameters);
        }

        /// <summary>
        /// Update a shapes overlay
        /// </summary>
        /// <param name="overlayShapes">Overlay shapes</param>
        /// <param name="renderParameters">Overlay rendering parameters</param>
        /// <param name="id">ID of overlayshapes to update</param>
        /// <returns>True if update is accepted</returns>
        public bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            if (overlayShapes == null)
            {
                throw new ArgumentNullException(nameof(overlayShapes));
            }

            if (renderParameters == null)
            {
                throw new ArgumentNullException(nameof(renderParameters));
            }

            return _model.ShapesOverlayModel.UpdateShapesOverlay(id, overlayShapes, renderParameters);
        }

        /// <summary>
        /// Remove a shapes overlay
        /// </summary>
        /// <param name="id">ID of overlay shapes to remove</param>
        public void ShapesOverlayRemove(Guid id)
        {
            _model.ShapesOverlayModel.RemoveShapesOverlay(id);
        }

        /// <summary>
        /// Remove all shapes overlays
        /// </summary>
        public void ShapesOverlayRemoveAll()
        {
            _model.ShapesOverlayModel.RemoveAllShapesOverlays();
        }

        #endregion

        #region Framework element overlay methods

        /// <summary>
        /// Add a framework elements overlay to the image
        /// </summary>
        /// <param name="frameworkElements">Overlay framework elements</param>
        /// <param name="renderParameters">Overlay rendering parameters</param>
        /// <returns>The ID of the overlay framework elements</returns>
        public Guid FrameworkElementsOverlayAdd(IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            // Framework element overlays follow the same null convention as the image and shapes
            // overlays.
            if (frameworkElements == null)
            {
                throw new ArgumentNullException(nameof(frameworkElements));
            }

            if (renderParameters == null)
            {
                throw new ArgumentNullException(nameof(renderParameters));
            }

            return _model.FrameworkElementsOverlayModel.AddFrameworkElementsOverlay(frameworkElements, renderParameters);
        }

        /// <summary>
        /// Update a framework element overlay
        /// </summary>
        /// <param name="frameworkElements">Overlay framework elements</param>
        /// <param name="renderParameters">Overlay rendering parameters</param>
        /// <param name="id">ID of overlay framework elements to update</param>
        /// <returns>True if update is accepted</returns>
        public bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            if (frameworkElements == null)
            {
                throw new ArgumentNullException(nameof(frameworkElements));
            }

            if (renderParameters == null)
            {
                throw new ArgumentNullException(nameof(renderParameters));
            }

            return _model.FrameworkElementsOverlayModel.UpdateFrameworkElementsOverlay(id, frameworkElements, renderParameters);
        }

        /// <summary>
        /// Update a framework elements overlay
        /// </summary>
        /// <param name="frameworkElements">Overlay framework elements</param>
        /// <param name="id">ID of overlay framewok elements to update</param>
        /// <returns>True if update is accepted</returns>
        public bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements)
        {
            if (frameworkElements == null)
            {
                throw new ArgumentNullException(nameof(frameworkElements));
            }
            // Null render parameters means keep the existing ones.
            return _model.FrameworkElementsOverlayModel.UpdateFrameworkElementsOverlay(id, frameworkElements, null);
        }

        /// <summary>
        /// Update a framework elements overlay
        /// </summary>
        /// <param name="renderParameters">Overlay rendering parameters</param>
        /// <param name="id">ID of overlay framework elements to update</param>
        /// <returns>True if update is accepted</returns>
        public bool FrameworkElementsOverlayUpdate(Guid id, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            if (renderParameters == null)
            {
                throw new ArgumentNullException(nameof(renderParameters));
            }
            // Null elements means keep the existing elements.
            return _model.FrameworkElementsOverlayModel.UpdateFrameworkElementsOverlay(id, null, renderParameters);
        }

        /// <summary>
        /// Remove a framework elements overlay
        /// </summary>
        /// <param name="id">ID of overlay framework elements to remove</param>
        public void FrameworkElementsOverlayRemove(Guid id)
        {
            _model.FrameworkElementsOverlayModel.RemoveFrameworkElementsOverlay(id);
        }

        /// <summary>
        /// Remove all framework elements overlays
        /// </summary>
        public void FrameworkElementsOverlayRemoveAll()
        {
            _model.FrameworkElementsOverlayModel.RemoveAllFrameworkElementsOverlays();
        }

        #endregion

        #region Information methods

        /// <summary>
        /// Returns the current image information
        /// </summary>
        public ImageInfo VideoImageInfo => _model.VideoFeedModel.ImageInfo;

        /// <summary>
        /// Returns the current live status data
        /// </summary>
        /// <remarks>When live provider is not registered it returns null.</remarks>
        public LiveStatusData VideoLiveStatusData => _model.VideoFeedModel.LiveStatusData;

        /// <summary>
        /// Converts an absolute point (relative to control pixels, in case of getting coordinates relative to the mouse cursor position)
        /// to a relative point (relative to the digital zoom area and/or current image size)
        /// </summary>
        /// <param name="absolutePoint">The point to convert, relative to the control</param>
        public Point VideoGetRelativePoint(Point absolutePoint)
        {
            // With no digital zoom (an empty rectangle), the point is normalized against the image
            // viewport, so letterbox or pillarbox bars fall outside the image range. With zoom
            // active, the point is normalized against the whole window and then mapped into the
            // zoom rectangle, so the result is relative to the full image, not the zoomed view.
            return _model.DigitalZoomModel.ActualZoomRectangle == Rect.Empty ?
                absolutePoint.NormalizeValue(_model.VideoFeedModel.ImageInfo.ImageViewport.ToRect()) :
                absolutePoint.NormalizeValue(new Rect(0, 0, _model.VideoFeedModel.ImageInfo.WindowSize.Width, _model.VideoFeedModel.ImageInfo.WindowSize.Height), _model.DigitalZoomModel.ActualZoomRectangle);
        }

        #endregion

        #region Video methods

        /// <summary>
        /// Enable showing of video diagnostics (statistics) information.
        /// </summary>
        public VideoDiagnosticInfoLevel VideoDiagnosticInfoLevel
        {
            get => _model.VideoFeedModel.VideoDiagnosticInfoLevel;
            set => _model.VideoFeedModel.VideoDiagnosticInfoLevel = value;
        }

        /// <summary>
        /// Controls if the video player should letter or pillar box to keep aspect ratio (default true)
        /// </summary>
        public bool VideoKeepAspectRatio
        {
            get => _model.VideoFeedModel.VideoKeepAspectRatio;
            set => _model.VideoFeedModel.VideoKeepAspectRatio = value;
        }

        /// <summary>
        /// The rendering method the client asks for; the player chooses its renderer through the toolkit's rendering parameters.
        /// </summary>
        public RenderingMethod VideoRenderMethod { get; set; }

        /// <summary>
        /// Adds an effect to the live and recorded video (not to the overlays). The effect is only rendered when video is visibile.
        /// </summary>
        /// <remarks>See example in https://docs.microsoft.com/en-us/dotnet/api/system.windows.media.effects.effect?view=net-5.0 </remarks>
        public Effect VideoEffect
        {
            get => _model.VideoFeedModel.VideoEffect;
            set => _model.VideoFeedModel.VideoEffect = value;
        }

        /// <summary>
        /// Extract the current image using image provider
        /// </summary>
        /// <param name="digitalZoomAreaOnly">True if only the digital zoom area should be extracted, false to include non-zoomed video</param>
        /// <param name="includeImageOverlays">True if image overlays (not for framework elements / shapes overlays) should be included or not</param>
        /// <returns>Bitmap image or null if no image available</returns>
        public System.Drawing.Bitmap VideoGetCurrentImage(bool digitalZoomAreaOnly, bool includeImageOverlays)
        {
            // The result stays null when there is no video element or the source has no image,
            // matching the documented null return.
            System.Drawing.Bitmap image = null;
            if (_model.VideoFeedModel.VideoElement != null)
            {
                image = _videoSource.GetCurrentImage();
                if (image != null)
                {
                    // Overlays that follow digital zoom are drawn on the full-size image before
                    // cropping, so they are cut together with the video. Fixed overlays are drawn
                    // after cropping, so they keep their place on the output.
                    if (includeImageOverlays)
                    {
                        // Add overlays that follow digital zoom (draw on non-zoomed image)
                        image.AddOverlayImages(_model.ImageOverlayModel.ImageOverlaysFollowDigitalZoom);
                    }
                    // Cropping happens only when requested and when a zoom is active; otherwise
                    // the full image is returned.
                    if (digitalZoomAreaOnly && _model.DigitalZoomModel.ActualZoomRectangle != Rect.Empty)
                    {
                        // Crop out the digital zoom area
                        var viewportArea = _model.DigitalZoomModel.ActualZoomRectangle.AdjustToBounds(new Rect(0, 0, 1, 1));
                        // The rectangle is clamped to the unit square first, so the crop never
                        // leaves the bitmap. Example: a zoom of (0.25, 0.25, 0.5, 0.5) on a
                        // 1920x1080 image gives pixels (480, 270, 960, 540).
                        Rect cropArea = viewportArea.DeNormalizeValue(new Rect(0, 0, image.Width, image.Height));
                        // The int casts truncate, so fractional pixel edges round toward zero.
                        System.Drawing.Rectangle cropRectangle = new System.Drawing.Rectangle((int)cropArea.X, (int)cropArea.Y, (int)cropArea.Width, (int)cropArea.Height);
                        var newImage = image.CropImage(cropRectangle);
                        // The uncropped bitmap is disposed once the crop exists. The caller owns
                        // and must dispose the bitmap that is returned.
                        image.Dispose();
                        image = newImage;
                    }
                    if (includeImageOverlays)
                    {
                        // Add overlays that does not follow digital zoom
                        image.AddOverlayImages(_model.ImageOverlayModel.ImageOverlaysFixed);
                    }
                }
            }
            return image;
        }

        /// <summary>
        /// Create a secondary Video Player View
        /// </summary>
        /// <remarks>The Secondary Video Player is used for example for additional thumbnail video under playback or live for multiple video renderers. Play/Stop/Pause etc is controlled through the main Video Player.</remarks>
        public SecondaryVideoPlayerView CreateSecondaryVideoPlayerView()
        {
            // Returns null when no video element exists yet, for example before a connection.
            return _model.VideoFeedModel.VideoElement?.CreateSecondaryVideoPlayerView();
        }

        private void VideoFeedModel_ImageInfoChanged(object sender, EventArgs e)
        {
            // Image info is read from the model when the event fires, as for the connection and
            // mode events.
            VideoImageChanged(this, new VideoImageEventArgs { ImageInfo = _model.VideoFeedModel.ImageInfo });
        }

        private void VideoFeedModel_LiveStatusDataChanged(object sender, EventArgs e)
        {
            // LiveStatusData may be null when no live provider is registered, per the
            // VideoLiveStatusData remarks.
            VideoLiveStatusDataChanged(this, new VideoLiveStatusDataEventArgs { LiveStatusData = _model.VideoFeedModel.LiveStatusData });
        }
        #endregion

        #region Accessibility

        /// <summary>
        /// Called to create an automation peer
        /// </summary>
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
        {
            // Gives UI automation a player-specific peer instead of the default UserControl peer.
            return new VideoPlayerAutomationPeer(this);
        }

        #endregion
    }
}
