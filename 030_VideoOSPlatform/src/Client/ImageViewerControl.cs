#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Shapes;
using VideoOS.Platform.Messaging;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// The main user control in the Smart Client to view video from a single camera.
    /// </summary>
    public abstract class ImageViewerControl : UserControl
    {
        private IContainer components;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ImageViewerControl()
        {
            // Creates the components container that Dispose later releases.
            InitializeComponent();
        }

        #region State properties

        /// <summary>
        /// Enable browse mode
        /// </summary>
        public abstract bool EnableBrowseMode { set; }

        /// <summary>
        /// Enable setup mode
        /// </summary>
        public abstract bool EnableSetupMode { set; }

        /// <summary>
        /// Suppress updates when only motion has changed
        /// </summary>
        public abstract bool SuppressUpdateOnMotionOnly { set; }

        /// <summary>
        /// Enable the recorded image displayed event
        /// </summary>
        public abstract bool EnableRecordedImageDisplayedEvent { set; }

        /// <summary>
        /// Enable smart search
        /// </summary>
        public abstract bool EnableSmartSearch { set; }

        /// <summary>
        /// Enable of disable mouse controlled PTZ.
        /// </summary>
        public abstract bool EnableMouseControlledPtz { set; }

        /// <summary>
        /// Enable the mouse scroll wheel
        /// </summary>
        public abstract bool EnableScrollWheel { set; }

        /// <summary>
        /// Enable the middle mouse button click
        /// </summary>
        public abstract bool EnableMiddleButtonClick { set; }

        /// <summary>
        /// If the image viewer is selected
        /// </summary>
        public abstract bool Selected { get; set; }

        /// <summary>
        /// If the image viewer is hidden
        /// </summary>
        public abstract bool Hidden { get; set; }

        /// <summary>
        /// If the image viewer is maximized
        /// </summary>
        public abstract bool Maximized { get; set; }

        /// <summary>
        /// The camera shown in the image viewer
        /// </summary>
        public abstract FQID CameraFQID { get; set; }

        /// <summary>
        /// If the image viewer is shown
        /// </summary>
        public abstract bool ShowImageViewer { get; set; }

        /// <summary>
        /// Information text shown in the image viewer
        /// </summary>
        public abstract string InfoText { set; }

        #endregion

        #region Public methods that a HUB Module or a User control can use on external user controls

        /// <summary>
        /// Various input used to adapt to specific client side rendering requirements
        /// </summary>
        public virtual bool SetRenderingOptions(string xmlParameters)
        {
            // False tells the caller the rendering options were not applied by the base class.
            return false;
        }

        /// <summary>
        /// This method will either set the Camera or Playback FQID in the image viewer based on a XML string.
        /// The XML string comes from the ViewItem's property "ClientRepresentation" in the content of ConfigurationItemGetCurrent.
        /// </summary>
        /// <param name="xml">An XML document containing either "cameraId" for a single camera, or "linkedObjects" for multiple cameras. Plugins can also specify a custom "type" (preferably a GUID)</param>        
        /// <param name="userContext">The user context to resolve FQIDs with.</param>
        [Obsolete("This method is no longer supported")]
        public virtual void SetCameraXml(UserContext userContext, string xml)
        {
        }

        #region Set overlay in the image viewer
        /// <summary>
        /// Superimpose a picture and/or text onto the image in the ImageViewerControl.
        /// </summary>
        /// <param name="bitmap">The image itself</param>
        /// <param name="id">An id to know which image in case there is more than one overlay</param>
        /// <param name="keepAspectRatio">If true the size will not be changed, otherwise it will be shrinked to fit into the ImageViewerControl</param>
        /// <param name="scaleWithDigitalZoom">If true the size of the overlay will follow the digital zoom</param>
        /// <remarks>
        /// If the bitmap is null then the overlay with the same id will be removed/cleared
        /// </remarks>
        public abstract void SetOverlay(Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, System.Windows.Forms.DockStyle verticalDock, System.Windows.Forms.DockStyle horizontalDock, double absolutePosX, double absolutePosY);

        /// <summary>
        /// Clear or remove the picture info overlay
        /// </summary>
        /// <param name="id">The id is the same as the ID used when adding it</param>
        public abstract void ClearOverlay(int id);
        #endregion

        /// <summary>
        /// Is called by the container (ViewItem or graphical resource or other container) when it is time to start.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// This method is called when the image viewer is operational. The image viewer needs to be setup with all settings first, camera and image quality etc.
        /// </summary>
        public abstract void Connect();

        /// <summary>
        /// Called when shutting down the image viewer, but you can also call it to stop video.
        /// </summary>
        public abstract void Disconnect();

        /// <summary>
        /// Close down the image viewer and free resources.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Modus switch to live video
        /// </summary>
        public abstract void StartLive();

        /// <summary>
        /// Modus switch to playback video
        /// </summary>
        public abstract void StartBrowse();

        /// <summary>
        /// Modus switch to setup
        /// </summary>
        public abstract void StartSetup();
        #endregion        

        #region Updated state
        /// <summary>
        /// Update the display caption etc. with current state in the client.
        /// </summary>
        public abstract void UpdateStates();

        #endregion        

        #region Events

        /// <summary>
        /// The image viewer is clicked
        /// </summary>
        public abstract event EventHandler ClickEvent;

        /// <summary>
        /// The image viewer is double clicked
        /// </summary>
        public abstract event EventHandler DoubleClickEvent;

        /// <summary>
        /// The image viewer is right clicked
        /// </summary>
        public abstract event EventHandler RightClickEvent;

        /// <summary>
        /// Fired when a response to a connect has been received.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009")]
        public abstract event ConnectResponseEventHandler ConnectResponseEvent;

        /// <summary>
        /// Fired when an image has been received.
        /// </summary>
        public abstract event EventHandler ImageReceivedEvent;

        #endregion

        #region Image processing

        /// <summary>
        /// Used to enable the live stream information event
        /// </summary>
        public virtual bool EnableLiveStreamInformation { set { } }
        
        /// <summary>
        /// Used to recieve event when any image is drawn in the control, even if drawn from other sources than the server
        /// </summary>
        public virtual bool EnableNextImageReceivedEvent { set { } }

        /// <summary>
        /// Set this property to False if you do not want image zoom
        /// </summary>
        public virtual bool EnableDigitalZoom { get; set; }

        /// <summary>
        /// Size of image delivered by server
        /// </summary>
        public Size ImageSize { get; set; }

        /// <summary> 
        /// Size of paint area in ImageViewer
        /// </summary>
        public Size PaintSize { get; set; }

        /// <summary>
        /// Location of paint area in ImageViewer
        /// </summary>
        public Point PaintLocation { get; set; }

        /// <summary>
        /// If length/width ratio should be maintained during resizing
        /// </summary>
        public virtual bool MaintainImageAspectRatio { get; set; }

        /// <summary>
        /// Fired when image or paint information has changed
        /// </summary>
        public EventHandler ImageOrPaintInfoChanged;
        /// <summary>
        /// Call the event ImageOrPaintInfoChanged if not null
        /// </summary>
        public void FireImageOrMaintInfoChanged()
        {
            // Raised only when a handler is attached; the event is a public field, so any caller
            // can replace or clear its handlers.
            if (ImageOrPaintInfoChanged != null)
                ImageOrPaintInfoChanged(this, new EventArgs());
        }
        #endregion

        #region Show or enable functions in the image viewer
        /// <summary>
        /// If overlayControl header is visible
        /// </summary>
        public virtual bool EnableVisibleHeader { get { return true; } set { } }

        /// <summary>
        /// Make camera name visible.
        /// </summary>
        public virtual bool EnableVisibleCameraName { get { return true; } set { } }
        /// <summary>
        /// To make the live indicator icon visible.
        /// </summary>
        public virtual bool EnableVisibleLiveIndicator { get { return true; } set { } }
        /// <summary>
        /// To make the clock/time visible.
        /// </summary>
        public virtual bool EnableVisibleTimeStamp { get { return true; } set { } }
        #endregion

        #region Initial image
        /// <summary>
        /// Show an initial image before video is displayed.
        /// </summary>
        public virtual bool ShowInitialImage { get; set; } = true;

        #endregion

        #region Adaptive stream
        /// <summary>
        /// Adaptive stream use video stream with a resolution that suits the image viewer window size
        /// </summary>
        public virtual bool AdaptiveStreaming { get { return false; } set { } }
        #endregion

        #region Stream

        /// <summary>
        /// Id of the stream to use
        /// </summary>
        public virtual Guid StreamId { get; set; }

        /// <summary>
        /// The playback controller used by the image viewer
        /// </summary>
        public virtual FQID PlaybackControllerFQID { get { return null; } set { } }

        /// <summary>
        /// If multicast is used
        /// </summary>
        public virtual bool UsingMulticast { get { return false; } set { } }

        #endregion

        #region Image quality & smoothing

        /// <summary>
        /// Enable more smoothing at the cost of increased latency. Setting this to 0 will result in the lowest possible latency.
        /// </summary>
        /// <param name="msBeforeFading">Time in ms after which new images will be processed.</param>
        public virtual short SetPlaybackFadeImageTime(int msBeforeFading)
        {
            // Base class applies no fade time and returns 0.
            return 0;
        }

        /// <summary>
        /// Sets the image quality that the Smart Client receives. It can be changed afterwards.
        /// </summary>
        /// <param name="smoothBufferSize">The number of images/frames that we buffer before showing, providing smoother update</param>
        /// <param name="CPUsToUtilize">The number of CPU cores to use.</param>
        public virtual void SetVideoQuality(int smoothBufferSize, int CPUsToUtilize)
        {
        }

        /// <summary>
        /// Limit the resolution and frame rate of the video delivered to the image viewer to save bandwidth.
        /// </summary>
        /// <param name="resolution">Maximum size of image</param>
        /// <param name="FPS">Maximum fps</param>
        public virtual void SetVideoResolutionAndFPS(Size resolution, int FPS)
        {
        }

        /// <summary>
        /// Limit the resolution and frame rate of the video delivered to the image viewer to save bandwidth.
        /// </summary>
        /// <param name="resolution">Maximum size of image</param>
        /// <param name="fpsRate">See <see cref="FPSRate"/> for possible values.</param>
        public virtual void SetVideoResolutionAndFPS(Size resolution, FPSRate fpsRate)
        {
        }

        /// <summary>
        /// Enum describing maximum frames per second.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification =
            "The build server incorrectly gives an error")]
        public enum FPSRate
        {
            /// <summary>
            /// No maximum
            /// </summary>
            High = 1,

            /// <summary>
            /// Maximum 15-20 frames per seconds
            /// </summary>
            Medium = 2,

            /// <summary>
            /// Maximum 1-5 frames per seconds
            /// </summary>
            Low = 3
        };

        /// <summary>
        /// Configure the overlay picture and text
        /// </summary>
        /// <param name="textId">which text</param>
        /// <param name="enable">Only do no display</param>
        /// <param name="blank">Do not take from either of the overlay options. Replace with the default background color</param>
        public virtual bool ConfigureOverlayTextAndImage(OverlayTextId textId, bool enable, bool blank)
        {
            return false;
        }
        /// <summary>
        /// Configure the overlay picture and text
        /// </summary>
        /// <param name="enable">Only do no display</param>
        /// <param name="blank">Do not take from either of the overlay options. Replace with the default background color</param>
        public virtual bool ConfigureOverlayTextAndImage(bool enable, bool blank)
        {
            return false;
        }
        /// <summary>
        /// Configure only the overlay text
        /// </summary>
        public virtual bool ConfigureOverlayText(OverlayTextId textId, bool enable)
        {
            return false;
        }
        /// <summary>
        /// Configure only the overlay text
        /// </summary>
        public virtual bool ConfigureOverlayText(bool enable)
        {
            return false;
        }
        #endregion

        #region Deprecated functions
        /// <summary>
        /// Sets the image quality that the Smart Client receives. It can be changed afterwards.
        /// </summary>
        /// <param name="percent">1-100 (lowest is less useful)</param>
        public virtual void SetImageQuality(int percent)
        {
            // SetImageQuality and SetVideoQuality call each other; the InQualityMethod flag stops
            // that from recursing endlessly. With neither overridden, a call enters the other
            // method once, finds the flag set, and returns without doing anything.
            if (!InQualityMethod)
            {
                InQualityMethod = true;
                // A subclass that overrides SetVideoQuality(int) receives the value through this
                // call.
                SetVideoQuality(percent);
                // The flag must be cleared afterwards or every later call would be skipped. An
                // exception thrown inside the call leaves it set, because there is no finally
                // block.
                InQualityMethod = false;
            }
        }
        /// <summary>
        /// Shared reentrancy guard for the two deprecated quality methods; it is not thread-safe.
        /// </summary>
        private bool InQualityMethod;

        /// <summary> 
        /// Sets the image quality that the Smart Client receives. It can be changed afterwards.
        /// </summary>
        /// <param name="percent">1-100 (lowest is less useful)</param>
        public virtual void SetVideoQuality(int percent)
        {
            if (!InQualityMethod)
            {
                InQualityMethod = true;
                // A subclass that overrides SetImageQuality receives the value through this call;
                // the guard keeps the call from coming back here.
                SetImageQuality(percent);
                InQualityMethod = false;
            }
        }

        #endregion   
        
        #region Mouse and keyboard events which can be handled by plugins
        /// <summary>
        /// Middle mouse button is clicked
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event MouseEventHandler MiddleClickEvent;

        /// <summary>
        /// Key is released
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event KeyEventHandler KeyUpEvent;

        /// <summary>
        /// Mouse is leaving the user control area
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event EventHandler MouseLeaveEvent;
        /// <summary>
        /// Mouse is hovering the user control area
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event EventHandler MouseHoverEvent;

        /// <summary>
        /// On mouse move event in user control area
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event MouseEventHandler MouseMoveEvent;

        /// <summary>
        /// Mouse scroll wheel event in user control.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event MouseEventHandler MouseScrollWheelEvent;

        #endregion

        #region Protected stuff

        /// <summary>
        /// Fired when an image has been displayed in the user control.
        /// </summary>
        public event ImageDisplayedHandler ImageDisplayedEvent;

        /// <summary>
        /// Only for internal use in ImageViewerControl.
        /// </summary>
        public void FireImageDisplayed(ImageDisplayedEventArgs e)
        {
            // A null event means no subscribers, so it is not invoked.
            if (ImageDisplayedEvent != null)
            {
                ImageDisplayedEvent(this, e);
            }
        }

        #region Events for recorded image and live stream information
        /// <summary>
        /// Receive new live or recorded image.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event RecordedImageReceivedHandler RecordedImageReceivedEvent;

        /// <summary>
        /// Access to live stream information.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event LiveStreamInformationHandler LiveStreamInformationEvent;

        /// <summary>
        /// Public usable function to fire recorded image received.
        /// </summary>
        public void FireRecordedImageReceivedEvent(RecordedImageReceivedEventArgs e)
        {
            // Copies the delegate to a local so a handler unsubscribing on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            RecordedImageReceivedHandler recordedImageReceivedEvent = RecordedImageReceivedEvent;
            if (recordedImageReceivedEvent != null)
            {
                // Exceptions from subscriber code are routed to the environment's exception
                // handler so a faulty plug-in cannot break the image pipeline that fires this
                // event. Later handlers in the invocation list are skipped once one throws.
                try
                {
                    recordedImageReceivedEvent(this, e);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerControl::RecordedImageDisplayed", ex);
                }
            }
        }

        /// <summary>
        /// Public usable function to fire live stream information event.
        /// </summary>
        public void FireLiveStreamInformationEvent(LiveStreamInformationEventArgs e)
        {
            // Same local-copy pattern as for recorded images; the local variable name is reused,
            // but it holds the live stream information handler.
            LiveStreamInformationHandler recordedImageReceivedEvent = LiveStreamInformationEvent;
            if (recordedImageReceivedEvent != null)
            {
                try
                {
                    recordedImageReceivedEvent(this, e);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerControl::LiveStreamInformationEvent", ex);
                }
            }
        }
        #endregion Events for

        #region Fire events (Internal use).

        /// <summary>
        /// Fire KeyUpEvent
        /// </summary>
        protected virtual void OnKeyUpEvent(KeyEventArgs e)
        {
            // All the On...Event methods below follow the same pattern: copy the delegate to a
            // local, check it for null, and report handler exceptions instead of letting them
            // propagate.
            KeyEventHandler keyUpEvent = KeyUpEvent;
            if (keyUpEvent != null)
            {
                try
                {
                    keyUpEvent(this, e);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerControl::KeyUpEvent", ex);
                }
            }
        }

        /// <summary>
        /// Fire MiddleClickEvent
        /// </summary>
        protected virtual void OnMiddleClickEvent(MouseEventArgs e)
        {
            MouseEventHandler middleClickEvent = MiddleClickEvent;
            if (middleClickEvent != null)
            {
                try
                {
                    middleClickEvent(this, e);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerControl::MiddleClickEvent", ex);
                }
            }
        }

        /// <summary>
        /// Fire MouseMoveEvent
        /// </summary>
        protected virtual void OnMouseMoveEvent(MouseEventArgs e)
        {
            MouseEventHandler mouseMoveEvent = MouseMoveEvent;
            if (mouseMoveEvent != null)
            {
                try
                {
                    mouseMoveEvent(this, e);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerControl::MouseMoveEvent", ex);
                }
            }
        }

        /// <summary>
        /// Fire MouseHoverEvent
        /// </summary>
        protected virtual void OnMouseHoverEvent()
        {
            EventHandler mouseHoverEvent = MouseHoverEvent;
            if (mouseHoverEvent != null)
            {
                try
                {
                    mouseHoverEvent(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerControl::MouseHoverEvent", ex);
                }
            }
        }

        /// <summary>
        /// Fire mouse leave event
        /// </summary>
        protected virtual void OnMouseLeaveEvent()
        {
            EventHandler mouseLeaveEvent = MouseLeaveEvent;
            if (mouseLeaveEvent != null)
            {
                try
                {
                    mouseLeaveEvent(this, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerControl::MouseLeaveEvent", ex);
                }
            }
        }

        /// <summary>
        /// Fire MouseScrollWheelEvent
        /// </summary>
        protected virtual void OnMouseScrollWheel(MouseEventArgs e)
        {
            MouseEventHandler mouseScrollWheelEvent = MouseScrollWheelEvent;
            if (mouseScrollWheelEvent != null)
            {
                try
                {
                    mouseScrollWheelEvent(this, e);
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("ImageViewerControl::MouseScrollWheel", ex);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the image visible.
        /// </summary>
        /// <remarks>
		/// This method is slow. A better way would be to listen to the ImageDisplayed event as cache the image received.
        /// </remarks>
		public virtual Bitmap GetCurrentDisplayedImageAsBitmap()
        {
            // Null means no image is available from the base class.
            return null;
        }

        /// <summary>
        /// Returns the image visible.
        /// </summary>
		/// <param name="digitalZoomOnly">if true the image must respect Smart Client digital zoom settings</param>
		/// <returns>The image which is currently displayed (if exists). The image has the same size as the size of the camera image in the display.</returns>
		/// <remarks>
		/// This method is slow. A better way would be to listen to the ImageDisplayed event as read the image then.
        /// </remarks>
		public virtual Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomOnly)
        {
			return null;
        }

        /// <summary>
        /// For internal use in Smart Client. Function is set by Smart Client user control.
        /// </summary>
        public virtual bool EnableMousePtzEmbeddedHandler { get { return true; } set { } }

        /// <summary>
        /// Notifies the control about a new PtzCenter request from a user.
        /// </summary>
        public virtual void PtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
        }

        #endregion

        #region SmartMap

        /// <summary>
        /// Adds one or more WPF <see cref="Shape"/>s as an overlay of the image. The shapes will be aligned to the displayed image (maintain aspect ratio).
        /// </summary>
        /// <param name="overlayShapes">The shapes to add.</param>
        /// <param name="renderParameters">Parameters for the added shapes.</param>
        /// <returns>An unique identifier (GUID) for the added shapes. Save this if you want to update or remove the shapes later.</returns>
        public virtual Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Updates the <see cref="Shape"/>s of an existing overlay that was added using <see cref="ShapesOverlayAdd"/>.
        /// </summary>
        /// <param name="id">The unique identifier of the overlay, returned from a previous call to <see cref="ShapesOverlayAdd"/>.</param>
        /// <param name="overlayShapes">The shapes to update. All shapes must be specified. Shapes that are no longer included are removed.</param>
        /// <returns>False if <paramref name="id"/> was invalid/not found, otherwise true.</returns>
        public virtual bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            return false;
        }

        /// <summary>
        /// Updates the <see cref="ShapesOverlayRenderParameters"/> of an existing overlay that was added using <see cref="ShapesOverlayAdd"/>.
        /// </summary>
        /// <param name="id">The unique identifier of the overlay, returned from a previous call to <see cref="ShapesOverlayAdd"/>.</param>
        /// <param name="renderParameters">The new parameters to apply.</param>
        /// <returns>False if <paramref name="id"/> was invalid/not found, otherwise true.</returns>
        public virtual bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            return false;
        }


        /// <summary>
        /// Updates the <see cref="Shape"/>s and <see cref="ShapesOverlayRenderParameters"/> of an existing overlay that was added using <see cref="ShapesOverlayAdd"/>.
        /// </summary>
        /// <param name="id">The unique identifier of the overlay, returned from a previous call to <see cref="ShapesOverlayAdd"/>.</param>
        /// <param name="overlayShapes">The shapes to update. All shapes must be specified. Shapes that are no longer included are removed.</param>
        /// <param name="renderParameters">The new parameters to apply.</param>
        /// <returns>False if <paramref name="id"/> was invalid/not found, otherwise true.</returns>
        public virtual bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return false;
        }

        /// <summary>
        /// Removes an existing shapes overlay that was added using <see cref="ShapesOverlayAdd"/>.
        /// </summary>
        /// <param name="id">The unique identifier of the overlay, returned from a previous call to <see cref="ShapesOverlayAdd"/>.</param>
        public virtual void ShapesOverlayRemove(Guid id)
        {
        }

        #endregion

        #region Component designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only release managed components when called from Dispose(); on the finalizer path
            // other managed objects may already be collected.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Always call the base class so the underlying control handle is released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup: font-based auto scaling makes the control scale with the system
        /// font setting.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion
    }

    /// <summary>
    /// Parameters used for overlay. Used when calling <see cref="ImageViewerControl.ShapesOverlayUpdate(Guid,VideoOS.Platform.Client.ShapesOverlayRenderParameters)"/>.
    /// </summary>
    public sealed class ShapesOverlayRenderParameters
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ShapesOverlayRenderParameters()
        {
            // Shapes follow digital zoom by default; ZOrder 0 puts them at the same level as other
            // defaults.
            FollowDigitalZoom = true;
            ZOrder = 0;
        }

        /// <summary>
        /// Specify if the overlay should follow digital zoom.
        /// </summary>
        public bool FollowDigitalZoom { get; set; }

        /// <summary>
        /// Relative to other added shapes. For example, another overlay with lower ZOrder will place it underneath other overlays.
        /// </summary>
        public int ZOrder { get; set; }
    }


    /// <summary>
    /// Parameters used for overlay. Used when calling <see cref="ImageViewerAddOn.ActiveElementsOverlayUpdate(Guid,VideoOS.Platform.Client.ActiveElementsOverlayRenderParameters)"/>.
    /// </summary>
    public sealed class ActiveElementsOverlayRenderParameters
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ActiveElementsOverlayRenderParameters()
        {
            // The default placement follows digital zoom, so the obsolete FollowDigitalZoom
            // property reads true by default.
            Placement = OverlayPlacement.FollowDigitalZoom;
            ZOrder = 0;
            // Hidden by default; ShowAlways also controls whether the overlay takes part in mouse
            // interaction.
            ShowAlways = false;
        }

        /// <summary>
        /// If the overlay should follow digital zoom.
        /// </summary>
        [Obsolete("Please use Placement instead")]
        public bool FollowDigitalZoom
        {
            // Maps onto Placement, so only FollowDigitalZoom reads as true. Any other placement
            // reads as false, and setting false then forces FollowImageViewport (the non-zoom placement).
            get { return Placement == OverlayPlacement.FollowDigitalZoom; }
            set { Placement = value ? OverlayPlacement.FollowDigitalZoom : OverlayPlacement.FollowImageViewport; }
        }

        /// <summary>
        /// Relative to other added shapes. For example, another overlay with lower ZOrder will place it underneath other overlays.
        /// </summary>
        public int ZOrder { get; set; }

        /// <summary>
        /// Specify if the overlay should always be shown. Will also affect mouse interaction.
        /// </summary>
        public bool ShowAlways { get; set; }

        /// <summary>
        /// Specify the placement of the overlay
        /// </summary>
        public OverlayPlacement Placement { get; set; }
    }

    #region Event arguments

    /// <summary>
    /// Used for states when enabled with the EnableLiveStreamInformation property.
    /// </summary>
    public class LiveStreamInformationEventArgs
    {
        /// <summary>
        /// The live stream information
        /// </summary>
        public string Information { get; set; }
        /// <summary>
        /// Initialize a new instance with the given information
        /// </summary>
        public LiveStreamInformationEventArgs(string information)
        {
            // Information may be null; the constructor does not check it.
            Information = information;
        }
    }

    /// <summary>
    /// Event arguments for the connect response event.
    /// </summary>
    public class ConnectResponseEventEventArgs
    {
        /// <summary>
        /// The connect response
        /// </summary>
        public short ConnectionGranted { get; set; }
        /// <summary>
        /// Initialize a new instance with the given connect response
        /// </summary>
        public ConnectResponseEventEventArgs(short connected)
        {
            // The connect response is passed on as a raw short value without being interpreted
            // here.
            ConnectionGranted = connected;
        }
    }
    #endregion
}
