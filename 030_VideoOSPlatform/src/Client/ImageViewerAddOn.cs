#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using VideoOS.Platform.Messaging;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Control that plugs into the ViewItem/ImageViewer and allows picture overlay.
    /// </summary>
    /// <seealso cref="ImageViewerControl.SetOverlay" />
    public abstract class ImageViewerAddOn
    {
        #region Public methods

        /// <summary> This is a way for an ImageViewerAddOn to write something in a view.
        /// Write an overlay over the ImageViewer.
        /// </summary>
        /// <param name="bitmap">The actual image.</param>
        /// <param name="id">A unique id for different elements written overlay.</param>
        /// <param name="keepAspectRatio">If true the size of the overlay image will not be changed. Otherwise it will fit to the ImageViewer size (default true)</param>
        /// <param name="scaleWithDigitalZoom">If true the size of the overlay image will follow the digital zoom. If false it will ignore the digital zoom (default true)</param>
        /// <remarks>
        /// If the bitmap is null then the overlay with the same id will be removed/cleared
        /// </remarks>        
        public abstract void SetOverlay(Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, System.Windows.Forms.DockStyle verticalDock, System.Windows.Forms.DockStyle horizontalDock,  double absolutePosX, double absolutePosY);

        /// <summary>
        /// Remove an overlay
        /// </summary>
        /// <param name="id">the id of the overlay to remove</param>
        public virtual void ClearOverlay(int id)
        {
            // A null bitmap is what makes SetOverlay remove the overlay; the remaining arguments
            // are placeholders with no effect on removal.
            SetOverlay(null, id, true, true, true, 0, System.Windows.Forms.DockStyle.None, System.Windows.Forms.DockStyle.None, 0, 0);
        }
        #endregion

        #region Information about the ImageViewerAddOn

        /// <summary>
        /// The Camera connected to the ImageViewerAddOn.
        /// </summary>
        public abstract FQID CameraFQID { get; set; }

        /// <summary>
        /// Location of the ImageViewerAddOn in its parent user control in Client.
        /// </summary>
        public abstract Point Location { get; }

        /// <summary>
        /// Size of the ImageViewerAddOn in its parent user control in Client.
        /// </summary>
        public abstract Size Size { get; }

        /// <summary>
        /// Location of the ImageViewerAddOn in its parent user control in Client, in WPF units.
        /// </summary>
        public virtual System.Windows.Point LocationWpf => new System.Windows.Point(Location.X, Location.Y);

        /// <summary>
        /// Size of the ImageViewerAddOn in its parent user control in Client, in WPF units.
        /// </summary>
        public virtual System.Windows.Size SizeWpf => new System.Windows.Size(Size.Width, Size.Height);

        /// <summary>
        /// The stream of the camera that the ImageViewerAddOn shows (Guid.Empty for the camera's default stream).
        /// </summary>
        public abstract Guid StreamId { get; set; }

        /// <summary>
        /// An event that gets fired when the size or location of the overlayControl has been changed.
        /// </summary>
        public abstract event EventHandler UserControlSizeOrLocationChangedEvent;

        /// <summary>
        /// Name of camera (possibly changed name in Client configuration)
        /// </summary>
        public abstract string CameraName { get; }

        /// <summary>
        /// Query if in live mode.
        /// </summary>
        public abstract bool InLiveMode { get; }

        /// <summary>
        /// Get date of image that is currently displayed in the playback mode.
        /// </summary>
        public abstract DateTime PlaybackImageDateTime { get; }

        /// <summary>
        /// Gets information about the image viewer type.
        /// </summary>
        public abstract ImageViewerType ImageViewerType { get; }

        /// <summary>
        /// Gets or sets whether this image viewer is selected.
        /// </summary>
        public virtual bool IsSelected { get; set; }

        /// <summary>
        /// Gets whether this image viewer is globally selected.
        /// </summary>
        public virtual bool IsGlobalSelected { get; }

        /// <summary>
        /// Gets or sets whether the metadata overlay is shown.
        /// </summary>
        public virtual bool ShowMetadataOverlay
        {
            // Base implementation reports the metadata overlay as always shown and ignores
            // assignments; subclasses that support toggling must override both accessors.
            get
            {
                return true;
            }
            // Intentionally empty so setting the property on the base class has no effect.
            set
            {
            }
        }

        /// <summary>
        /// Index of the view item holding this image viewer, or -1 if unknown.
        /// </summary>
        public virtual int ViewItemIndex
        {
            // -1 is the value meaning the index is unknown; callers must check for it before using
            // the result as an index.
            get
            {
                return -1;
            }
        }

        #endregion

        #region Information about the client window

        /// <summary>
        /// Get information about the dedicated Smart Client window containing this image viewer.
        /// </summary>
        public virtual WindowInformation WindowInformation { get; set; }

        #endregion

        #region SmartMap

        /// <summary>
        /// Adds one or more WPF <see cref="Shape"/>s as an overlay of the image. The shapes will be aligned to the displayed image (maintain aspect ratio).
        /// </summary>
        /// <param name="overlayShapes">The shapes to add.</param>
        /// <param name="renderParameters">Parameters for the added shapes. Optional.</param>
        /// <returns>An unique identifier (GUID) for the added shapes. Save this if you want to update or remove the shapes later.</returns>
        public virtual Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            // Guid.Empty signals that no overlay was added; passing it to the update methods
            // returns false and to the remove method does nothing in the base class.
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
            // Base class keeps no overlays, so every id counts as not found.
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

        /// <summary>
        /// Adds one or more WPF <see cref="FrameworkElement"/>s as an overlay of the image. The elements will be aligned to the displayed image (maintain aspect ratio).
        /// </summary>
        /// <param name="activeElements">The framework elements to add.</param>
        /// <param name="renderParameters">Parameters for the added shapes. Optional.</param>
        /// <returns>An unique identifier (GUID) for the added shapes. Save this if you want to update or remove the shapes later.</returns>
        public virtual Guid ActiveElementsOverlayAdd(IEnumerable<FrameworkElement> activeElements, ActiveElementsOverlayRenderParameters renderParameters)
        {
            // Guid.Empty means no overlay was created; callers should not store it as a valid
            // handle.
            return Guid.Empty;
        }

        /// <summary>
        /// Updates the <see cref="FrameworkElement"/>s of an existing overlay that was added using <see cref="ActiveElementsOverlayAdd"/>.
        /// </summary>
        /// <param name="id">The unique identifier of the overlay, returned from a previous call to <see cref="ActiveElementsOverlayAdd"/>.</param>
        /// <param name="activeElements">The framework elements to update. All active elements must be specified. Elements that are no longer included are removed.</param>
        /// <param name="renderParameters">The new parameters to apply.</param>
        /// <returns>False if <paramref name="id"/> was invalid/not found, otherwise true.</returns>
        public virtual bool ActiveElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> activeElements, ActiveElementsOverlayRenderParameters renderParameters)
        {
            // No overlays exist in the base class, so updates always report the id as not found.
            return false;
        }


        /// <summary>
        /// Updates the <see cref="FrameworkElement"/>s of an existing overlay that was added using <see cref="ActiveElementsOverlayAdd"/>.
        /// </summary>
        /// <param name="id">The unique identifier of the overlay, returned from a previous call to <see cref="ActiveElementsOverlayAdd"/>.</param>
        /// <param name="activeElements">The framework elements to update. All active elements must be specified. Elements that are no longer included are removed.</param>
        /// <returns>False if <paramref name="id"/> was invalid/not found, otherwise true.</returns>
        public virtual bool ActiveElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> activeElements)
        {
            return false;
        }

        /// <summary>
        /// Updates the <see cref="ActiveElementsOverlayRenderParameters"/> of an existing overlay that was added using <see cref="ActiveElementsOverlayAdd"/>.
        /// </summary>
        /// <param name="id">The unique identifier of the overlay, returned from a previous call to <see cref="ActiveElementsOverlayAdd"/>.</param>
        /// <param name="renderParameters">The new parameters to apply.</param>
        /// <returns>False if <paramref name="id"/> was invalid/not found, otherwise true.</returns>
        public virtual bool ActiveElementsOverlayUpdate(Guid id, ActiveElementsOverlayRenderParameters renderParameters)
        {
            return false;
        }

        /// <summary>
        /// Removes an existing shapes overlay that was added using <see cref="ActiveElementsOverlayAdd"/>.
        /// </summary>
        /// <param name="id">The unique identifier of the overlay, returned from a previous call to <see cref="ActiveElementsOverlayAdd"/>.</param>
        public virtual void ActiveElementsOverlayRemove(Guid id)
        {
        }

        #endregion

        #region Image provider
        /// <summary>
        /// Returns the image which is currently displayed (if exists)
        /// </summary>
        /// <remarks>
        /// This method is slow. It reads the image from the display. A better way would be to listen to the ImageDisplayed event and then cache the image received there.
        /// </remarks>
        /// <returns>The image which is currently displayed (if exists)</returns>
        public abstract Bitmap GetCurrentDisplayedImageAsBitmap();

        /// <summary>
        /// Returns the image which is currently displayed (if exists)
        /// </summary>
        /// <param name="digitalZoomOnly">if true the image must respect Client smart digital zoom settings</param>
        /// <returns>The image which is currently displayed (if exists). The image has the same size as the size of the camera image in the display.</returns>
        public virtual Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomOnly)
        {
            // Base class returns null, so callers must handle a missing image even when video is
            // playing.
            return null;
        }

        /// <summary>
        /// Returns the image which is currently displayed (if exists) as a WPF image.
        /// </summary>
        public abstract System.Windows.Media.Imaging.BitmapSource GetCurrentDisplayedImageAsImageSource();

        /// <summary>
        /// Returns the image which is currently displayed (if exists) as a WPF image.
        /// </summary>
        /// <param name="digitalZoomOnly">if true the image must respect Client smart digital zoom settings</param>
        public virtual System.Windows.Media.Imaging.BitmapSource GetCurrentDisplayedImageAsImageSource(bool digitalZoomOnly)
        {
            return null;
        }
        #endregion

        #region Add, block or close users
        ///<summary>
        /// The "pass request" event fired when live mode is started.
        ///</summary>
        public abstract event PassRequestEventHandler StartLiveEvent;

        /// <summary>
        /// The "pass request" event fired when live mode is stopped.
        /// </summary>
        public abstract event PassRequestEventHandler StopLiveEvent;

        /// <summary>
        /// Event fired when a property of the image viewer has changed.
        /// </summary>
        public abstract event EventHandler PropertyChangedEvent;

        /// <summary>
        /// Event fired when the image viewer is closed.
        /// </summary>
        public abstract event EventHandler CloseEvent;


        /// <summary>
        /// Is received on recorded and live updates.
        /// </summary>
        public abstract event RecordedImageReceivedHandler RecordedImageReceivedEvent;

        /// <summary>
        /// Access to live stream information.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009")]
        public abstract event LiveStreamInformationHandler LiveStreamInformationEvent;
        #endregion // Add, block or close users

        #region Independent playback

        /// <summary>
        /// Notify users of this ImageViewerAddOn instance when the Smart Client user has changed the independent playback mode of this ImageViewerAddOn
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event EventHandler<IndependentPlaybackModeEventArgs> IndependentPlaybackModeChangedEvent;

        /// <summary>
        /// Invokes <see cref="IndependentPlaybackModeChangedEvent"/>.
        /// </summary>
        /// <param name="independentPlaybackEnabled">True if this <see cref="ImageViewerAddOn"/> is opened with independent playback of the image</param>
        protected void OnIndependentPlaybackModeChangedEvent(bool independentPlaybackEnabled)
        {
            // Check for subscribers first, because raising an event with no handlers would throw a
            // NullReferenceException.
            if (IndependentPlaybackModeChangedEvent != null)
            {
                IndependentPlaybackModeChangedEvent(this, new IndependentPlaybackModeEventArgs(independentPlaybackEnabled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if independent playback mode is currenty enabled.
        /// Setting this value will enable/disable independent playback mode and disconnect/reconnect the image viewer.
        /// </summary>
        public virtual bool IndependentPlaybackEnabled { get; set; }

        /// <summary>
        /// Gets the playback controller for the ImageViewerAddOn when in independent playback mode.
        /// </summary>
        public virtual PlaybackController IndependentPlaybackController
        {
            get
            {
                // Null means no independent playback controller is available; callers must check
                // before use.
                return null;
            }
        }

        #endregion Independent playback

        #region Mouse events which can be used by plugins

        /// <summary>
        /// Fired when content of image is changed.
        /// </summary>
        public event ImageDisplayedHandler ImageDisplayedEvent;

        /// <summary>
        /// Method to publish (fire) the ImageDisplayedEvent.
        /// </summary>
        public void FireImageDisplayed(ImageDisplayedEventArgs e)
        {
            // Without subscribers the event field is null, so it is tested before raising.
            if (ImageDisplayedEvent != null)
            {
                ImageDisplayedEvent(this, e);
            }
        }

        /// <summary>
        /// Left mouse button is clicked
        /// </summary>
		public event System.Windows.Forms.MouseEventHandler MouseClickEvent;

        /// <summary>
        /// Left mouse button is double clicked
        /// </summary>
		public event System.Windows.Forms.MouseEventHandler MouseDoubleClickEvent;

        /// <summary>
        /// Right mouse button is clicked
        /// </summary>
		public event System.Windows.Forms.MouseEventHandler MouseRightClickEvent;

        /// <summary>
        /// Mouse is moved
        /// </summary>
		public event System.Windows.Forms.MouseEventHandler MouseMoveEvent;

        /// <summary>
        /// Occurs when the mouse enters the ImageViewer
        /// </summary>
		public event System.EventHandler MouseEnterEvent;

        /// <summary>
        /// Occurs when the mouse leaves the ImageViewer
        /// </summary>
		public event System.EventHandler MouseLeaveEvent;

        #endregion

        #region Protected stuff/Image processing

        /// <summary>
        /// Image size in the ImageViewer
        /// </summary>
        public Size ImageSize { get; set; }

        /// <summary>
        /// Size of the ImageViewerAddOn
        /// </summary>
        public Size PaintSize { get; set; }

        /// <summary>
        /// Location of the ImageViewerAddOn
        /// </summary>
        public Point PaintLocation { get; set; }

        /// <summary>
        /// Image size in the ImageViewer, in WPF units
        /// </summary>
        public System.Windows.Size ImageSizeWpf { get; set; }

        /// <summary>
        /// Size of the ImageViewerAddOn, in WPF units
        /// </summary>
        public System.Windows.Size PaintSizeWpf { get; set; }

        /// <summary>
        /// Location of the ImageViewerAddOn, in WPF units
        /// </summary>
        public System.Windows.Point PaintLocationWpf { get; set; }

        /// <summary>
        /// Converts from a 2D point in the user control to a 2D point relative to the paint location of the image.
        /// </summary>
        /// <param name="position">The 2D point in the user control</param>
        /// <returns>The 2D point on the image</returns>
        public Point ConvertUserControlToImagePoint(Point position)
        {
            // Subtracting the paint origin gives coordinates relative to the image's top-left
            // corner; points left of or above the image come out negative. Example: control point
            // (150, 80) with PaintLocation (50, 30) gives (100, 50).
            int x = position.X - PaintLocation.X;
            int y = position.Y - PaintLocation.Y;

            return new Point(x, y);
        }

        /// <summary>
        /// Converts a 2D position in the user control into a relative position (0 to 1) in the image
        /// </summary>
        public Tuple<double, double> ConvertUserControlToRelativeImagePosition(Point position)
        {
            int x = position.X - PaintLocation.X;
            int y = position.Y - PaintLocation.Y;

            // Dividing by the painted size rather than ImageSize makes the result independent of
            // display scaling. Example: x 100 over PaintSize.Width 400 gives 0.25. Values fall
            // outside 0..1 for points off the image, and a zero width yields infinity or NaN
            // rather than an exception, since the division is in double.
            double relativeX = Convert.ToDouble(x) / PaintSize.Width;
            double relativeY = Convert.ToDouble(y) / PaintSize.Height;

            return new Tuple<double, double>(relativeX, relativeY);
        }

        /// <summary>
        /// Register the time line for sequence management for an item.
        /// If multiple timelines are registered, only the first registration will be used
        /// </summary>
        public virtual void RegisterTimelineSequenceSource(TimelineSequenceSource timelineSequenceSource)
        {
        }

        /// <summary>
        /// Unregister time line source
        /// </summary>
        public virtual void UnregisterTimelineSequenceSource(TimelineSequenceSource timelineSequenceSource)
        {
        }

        /// <summary>
        /// Fire a "mouse click event" in ImageViewer
        /// </summary>
        protected virtual void FireClickEvent(System.Windows.Forms.MouseEventArgs e)
        {
            // Each Fire method tests for null because an event with no handlers is null and
            // invoking it would throw.
            if (MouseClickEvent != null)
            {
                MouseClickEvent(this, e);
            }
        }

        /// <summary>
        /// Fire a "mouse double click event" in ImageViewer
        /// </summary>
        protected virtual void FireDoubleClickEvent(System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseDoubleClickEvent != null)
            {
                MouseDoubleClickEvent(this, e);
            }
        }

        /// <summary>
        /// Fire a "mouse right button click event" in ImageViewer
        /// </summary>
        protected virtual void FireRightClickEvent(System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseRightClickEvent != null)
            {
                MouseRightClickEvent(this, e);
            }
        }

        /// <summary>
        /// Fire a "mouse move event" in ImageViewer
        /// </summary>
        protected virtual void FireMouseMoveEvent(System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseMoveEvent != null)
            {
                MouseMoveEvent(this, e);
            }
        }

        /// <summary>
        /// Fire a "mouse enter event" in ImageViewer
        /// </summary>
        protected virtual void FireMouseEnterEvent(System.EventArgs e)
        {
            MouseEnterEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Fire a "mouse leave event" in ImageViewer
        /// </summary>
        protected virtual void FireMouseLeaveEvent(System.EventArgs e)
        {
            MouseLeaveEvent?.Invoke(this, e);
        }

        #endregion

        #region Image processing reverse properties        

        /// <summary>
        /// Access the setting "Digital Zoom Region" in Smart Client.
        /// </summary>
        public virtual PTZRectangleCommandData DigitalZoomRectangle { get; set; }

        /// <summary>
        /// Set this property to False if you do not want image zoom
        /// </summary>
        public virtual bool DigitalZoomEnabled { get; set; }

        /// <summary>
        /// Moves the digital zoom one step ("Up", "Down", "Left", "Right", ...); returns the viewer's result code.
        /// </summary>
        public abstract short DigitalZoomMove(string command);

        #endregion

        #region Video effect
        /// <summary>
        /// Effect applied to the displayed video.
        /// </summary>
        public virtual Effect VideoEffect { get; set; }

        /// <summary>
        /// The area of the display that shows video, which <see cref="VideoEffect"/> applies to.
        /// </summary>
        public abstract Rect VideoEffectArea { get; }

        #endregion
    }

    #region Arguments

    /// <summary>
    /// Used for the event "pass request".
    /// </summary>
    public class PassRequestEventArgs : System.EventArgs
    {
        /// <summary>
        /// If the PassToNewImageViewer property is set to true then the video picture will be passed to the new ImageViewer window.
        /// </summary>
        public bool PassToNewImageViewer { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public PassRequestEventArgs()
        {
        }
    }

    /// <summary>
    /// Event arguments that specify a time for the received image.
    /// </summary>
    public class RecordedImageReceivedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Time of the received image.
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public RecordedImageReceivedEventArgs()
        {
        }
    }

    /// <summary>
    /// Used to notify users of ImageViewerAddOn instances when independent playback has been enabled or disabled.
    /// </summary>
    public class IndependentPlaybackModeEventArgs : System.EventArgs
    {
        /// <summary>
        /// True if independent playback is enabled, false otherwise
        /// </summary>
        public bool IndependentPlaybackEnabled { get; set; }

        /// <summary>
        /// Initialize a new instance of <see cref="IndependentPlaybackModeEventArgs"/>
        /// </summary>
        /// <param name="enabled">True if independent playback is enabled, false otherwise</param>
        public IndependentPlaybackModeEventArgs(bool enabled)
        {
            // Stores the new state handed to IndependentPlaybackModeChangedEvent subscribers.
            IndependentPlaybackEnabled = enabled;
        }
    }

    /// <summary>
    /// Used for ImageDiplayed event.
    /// </summary>
    public class ImageDisplayedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Timestamp of image which has been displayed
        /// </summary>
        public DateTime ImageTime { get; set; }

        /// <summary>
        /// Timestamp of previous image
        /// </summary>
        public DateTime PreviousImageTime { get; set; }

        /// <summary>
        /// Timestamp of next image
        /// </summary>
        public DateTime NextImageTime { get; set; }

        /// <summary>
        /// Was the image flipped horizontally?
        /// </summary>
        public bool IsFlippedHorizontally { get; set; }

        /// <summary>
		/// Was the image flipped vertically?
		/// </summary>
        public bool IsFlippedVertically { get; set; }

        /// <summary>
        /// Size of original image.
        /// </summary>
        public Size OriginalImageSize { get; set; }

        /// <summary>
        /// Size of window.
        /// </summary>
        public Size WindowSize { get; set; }

        /// <summary>
        /// The area of the window that the video's effects (dewarping, digital zoom) fill, in window coordinates.
        /// </summary>
        public System.Windows.Rect VideoEffectArea { get; set; }
    }
    #endregion
}
