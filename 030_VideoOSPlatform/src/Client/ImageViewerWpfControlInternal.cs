/*
 * Defines the contract the wrapper viewer forwards to, and a base for implementations of it.
 * Abstract members are what every implementation must supply: the core toggles, camera identity,
 * the overlay bitmap calls, the lifecycle calls and the five events. Virtual members provide
 * fallbacks, so an implementation overrides only what it supports. These fallbacks are toggles
 * with fixed getters and empty setters, stored auto-properties, and methods that do nothing or
 * return false, null or Guid.Empty. Disposal follows the usual pattern of a virtual Dispose(bool)
 * behind a public Dispose.
 */
#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Shapes;
using VideoOS.Platform.Client;

namespace VideoOS.Platform.Client
{    
    public abstract class ImageViewerWpfControlInternal : UserControl, IDisposable
    {
        /// <summary>
        /// Set by the first Dispose(bool) call; nothing else in this class reads it.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// The base stores nothing from windowInformation, which is why the unused-parameter rule
        /// is suppressed.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "windowInformation", Justification = "Derived classes will use the parameter")]
        protected ImageViewerWpfControlInternal(WindowInformation windowInformation)
        {
        }

        public abstract bool EnableBrowseMode { get; set; }

        public abstract bool EnableSetupMode { get; set; }

        public abstract bool EnableMouseControlledPtz { get; set; }

        public abstract bool Selected { get; set; }

        public abstract bool Hidden { get; set; }

        public abstract bool Maximized { get; set; }

        public abstract FQID CameraFQID { get; set; }

        public abstract bool ShowImageViewer { get; set; }

        public abstract string InfoText { get; set; }

        public abstract void SetOverlay(Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, VerticalAlignment verticalAlignment, System.Windows.HorizontalAlignment horizontalAlignment, double absolutePositionX, double absolutePositionY);

        public abstract void ClearOverlay(int id);

        public abstract void Initialize();

        public abstract void Connect();

        public abstract void Disconnect();

        public abstract void Close();

        public abstract void StartLive();

        public abstract void StartBrowse();

        public abstract void StartSetup();

        public abstract void UpdateStates();

        /// <summary>
        /// Declared abstract so each implementation owns the backing delegates; the wrapper
        /// subscribes to all five right after creating the control.
        /// </summary>
        public abstract event EventHandler<ImageOrPaintInfoChangedEventArgs> ImageOrPaintInfoChanged;

        public abstract event EventHandler<ConnectResponseEventArgs> ConnectResponseReceived;

        public abstract event EventHandler<ImageDisplayedEventArgs> ImageDisplayed;

        public abstract event EventHandler<RecordedImageReceivedEventArgs> RecordedImageReceived;

        public abstract event EventHandler<LiveStreamInformationReceivedEventArgs> LiveStreamInformationReceived;

        /// <summary>
        /// Defaults to true, unlike the other bool auto-properties here, which start false.
        /// </summary>
        public virtual bool ShowInitialImage { get; set; } = true;

        /// <summary>
        /// Toggles written as a constant getter with an empty setter discard every assignment: the
        /// value read back stays the constant unless an implementation overrides both accessors.
        /// </summary>
        public virtual bool EnableMousePtzEmbeddedHandler
        {
            get { return true; }
            set { }
        }

        public virtual bool EnableDigitalZoom { get; set; }

        public virtual bool MaintainImageAspectRatio { get; set; }

        /// <summary>
        /// Not virtual, so an implementation cannot override these three; writes made through the
        /// wrapper are stored here unchanged.
        /// </summary>
        public System.Windows.Size ImageSize { get; set; }

        public System.Windows.Size PaintSize { get; set; }

        public System.Windows.Point PaintLocation { get; set; }

        public virtual bool EnableVisibleHeader
        {
            get { return true; }
            set { }
        }

        public virtual bool EnableVisibleCameraName
        {
            get { return true; }
            set { }
        }

        public virtual bool EnableVisibleLiveIndicator
        {
            get { return true; }
            set { }
        }

        public virtual bool EnableVisibleTimestamp
        {
            get { return true; }
            set { }
        }

        public virtual bool SuppressUpdateOnMotionOnly
        {
            get { return true; }
            set { }
        }

        public virtual bool AdaptiveStreaming
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Returns false without reading the XML.
        /// </summary>
        public virtual bool SetRenderingOptions(string xmlParameters)
        {
            return false;
        }

        /// <summary>
        /// Stored value that reads as Guid.Empty until it is set.
        /// </summary>
        public virtual Guid StreamId { get; set; }

        /// <summary>
        /// Always reads as null here, and assignments are dropped.
        /// </summary>
        public virtual FQID PlaybackControllerFQID
        {
            get { return null; }
            set { }
        }

        public virtual bool UsingMulticast
        {
            get { return false; }
            set { }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "cpus")]
        public virtual void SetVideoQuality(int smoothBufferSize, int cpusToUtilize)
        {
        }

        public virtual void SetVideoResolutionAndFps(System.Windows.Size resolution, int fps)
        {
        }

        /// <summary>
        /// Uses the FpsRate levels nested in the wrapper class, so the two types refer to each
        /// other.
        /// </summary>
        public virtual void SetVideoResolutionAndFps(System.Windows.Size resolution, ImageViewerWpfControl.FpsRate fpsRate)
        {
        }

        public virtual bool ConfigureOverlayTextAndImage(OverlayTextId textId, bool enable, bool blank)
        {
            return false;
        }

        /// <summary>
        /// Overlays of WPF elements on the video, as the image viewer add-on offers them; a viewer
        /// that draws none adds no overlay (Guid.Empty) and finds no id to update.
        /// </summary>
        public virtual Guid ActiveElementsOverlayAdd(IEnumerable<FrameworkElement> activeElements, ActiveElementsOverlayRenderParameters renderParameters)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// All three update overloads return false, so a caller of the base can tell that no
        /// overlay was changed.
        /// </summary>
        public virtual bool ActiveElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> activeElements, ActiveElementsOverlayRenderParameters renderParameters)
        {
            return false;
        }

        public virtual bool ActiveElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> activeElements)
        {
            return false;
        }

        public virtual bool ActiveElementsOverlayUpdate(Guid id, ActiveElementsOverlayRenderParameters renderParameters)
        {
            return false;
        }

        public virtual void ActiveElementsOverlayRemove(Guid id)
        {
        }

        public virtual bool ConfigureOverlayTextAndImage(bool enable, bool blank)
        {
            return false;
        }

        public virtual bool ConfigureOverlayText(OverlayTextId textId, bool enable)
        {
            return false;
        }

        public virtual bool ConfigureOverlayText(bool enable)
        {
            return false;
        }

        public virtual void SetImageQuality(int percent)
        {
        }

        /// <summary>
        /// Both image overloads return null unless an implementation overrides them.
        /// </summary>
        public virtual Bitmap GetCurrentDisplayedImageAsBitmap()
        {
            return null;
        }

        public virtual Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomOnly)
        {
            return null;
        }

        public virtual void PtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
        }

        /// <summary>
        /// Shape overlays mirror the active element ones: add yields Guid.Empty, updates report
        /// false and remove does nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public virtual Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return Guid.Empty;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public virtual bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes)
        {
            return false;
        }

        public virtual bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public virtual bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return false;
        }

        public virtual void ShapesOverlayRemove(Guid id)
        {
        }

        /// <summary>
        /// Only records that disposal happened. The disposing flag is not inspected, so both paths
        /// behave the same here; an override that releases resources can call this to set the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// GC.SuppressFinalize follows Dispose(true), so a finalizer added by a derived type does
        /// not run again after explicit disposal.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
