/*
 * Wraps a viewer control obtained from the client's factory and exposes it as a WPF UserControl.
 * The constructor asks ClientControl.Instance for an ImageViewerWpfControlInternal, stretches it
 * to fill this control, makes it the Content and subscribes to its five events. Each handler
 * re-raises its event from this wrapper. Every public property and every public method except
 * Dispose forwards straight to that inner control, so behaviour and defaults come from whichever
 * implementation the factory returned. Dispose detaches the handlers, disposes the inner control
 * and drops the reference. The file also defines the FpsRate levels and the argument types for the
 * connect, live stream information and image or paint info events.
 */
#define CODE_ANALYSIS
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Drawing;
using VideoOS.Platform.Client;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Client
{
    public sealed partial class ImageViewerWpfControl : UserControl, IDisposable
    {
        /// <summary>
        /// The single inner viewer this wrapper delegates to. The constructor sets it once and
        /// Dispose clears it to null, so after disposal it no longer refers to the disposed
        /// control.
        /// </summary>
        private ImageViewerWpfControlInternal _internalControl;
        /// <summary>
        /// Guards Dispose so that a second call does nothing.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Each event starts with an empty handler, so the forwarding methods can raise it without
        /// a null check even when the host never subscribes.
        /// </summary>
        public event EventHandler<ImageOrPaintInfoChangedEventArgs> ImageOrPaintInfoChanged = delegate { };
        public event EventHandler<ConnectResponseEventArgs> ConnectResponseReceived = delegate { };
        public event EventHandler<ImageDisplayedEventArgs> ImageDisplayed = delegate { };
        public event EventHandler<RecordedImageReceivedEventArgs> RecordedImageReceived = delegate { };
        public event EventHandler<LiveStreamInformationReceivedEventArgs> LiveStreamInformationReceived = delegate { };

        /// <summary>
        /// Passes a null WindowInformation to the factory; how null is handled is up to the
        /// implementation the factory creates.
        /// </summary>
        public ImageViewerWpfControl() : this((WindowInformation)null)
        {
        }

        public ImageViewerWpfControl(WindowInformation windowInformation)
        {
            // When the factory returns null, the block below is skipped, Content stays unset and
            // no events are wired.
            _internalControl = ClientControl.Instance.CreateImageViewerWpfControlInternal(windowInformation);
            if (_internalControl != null)
            {
                // Stretching in both directions makes the inner viewer fill the wrapper's whole
                // area rather than sizing to its own desired size.
                _internalControl.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                _internalControl.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                // The inner control becomes the single child this UserControl shows.
                Content = _internalControl;
                // Dispose removes these five subscriptions using the same handler methods, so any
                // event wired here needs a matching removal there.
                _internalControl.ConnectResponseReceived += _internalControl_ConnectResponseReceived;
                _internalControl.ImageOrPaintInfoChanged += _internalControl_ImageOrPaintInfoChanged;
                _internalControl.ImageDisplayed += _internalControl_ImageDisplayed;
                _internalControl.RecordedImageReceived += _internalControl_RecordedImageReceived;
                _internalControl.LiveStreamInformationReceived += _internalControl_LiveStreamInformationReceived;
            }
        }

        /// <summary>
        /// Each handler below re-raises with this wrapper as the sender, so subscribers see the
        /// wrapper rather than the inner control; the event arguments pass through unchanged.
        /// </summary>
        private void _internalControl_LiveStreamInformationReceived(object sender, LiveStreamInformationReceivedEventArgs e)
        {
            LiveStreamInformationReceived(this, e);
        }

        private void _internalControl_RecordedImageReceived(object sender, RecordedImageReceivedEventArgs e)
        {
            RecordedImageReceived(this, e);
        }

        private void _internalControl_ImageDisplayed(object sender, ImageDisplayedEventArgs e)
        {
            ImageDisplayed(this, e);
        }

        private void _internalControl_ImageOrPaintInfoChanged(object sender, ImageOrPaintInfoChangedEventArgs e)
        {
            ImageOrPaintInfoChanged(this, e);
        }

        private void _internalControl_ConnectResponseReceived(object sender, ConnectResponseEventArgs e)
        {
            ConnectResponseReceived(this, e);
        }

        /// <summary>
        /// Settings from here down are not stored in the wrapper: each getter reads the inner
        /// control and each setter writes to it, so a value read back is whatever that
        /// implementation reports. With the base-class defaults, for example, setting
        /// EnableVisibleHeader to false and reading it again still gives true.
        /// </summary>
        public bool EnableBrowseMode
        {
            get { return _internalControl.EnableBrowseMode; }
            set { _internalControl.EnableBrowseMode = value; }
        }

        public bool EnableSetupMode
        {
            get { return _internalControl.EnableSetupMode; }
            set { _internalControl.EnableSetupMode = value; }
        }

        public bool AdaptiveStreaming
        {
            get { return _internalControl.AdaptiveStreaming; }
            set { _internalControl.AdaptiveStreaming = value; }
        }

        public bool EnableMouseControlledPtz
        {
            get { return _internalControl.EnableMouseControlledPtz; }
            set { _internalControl.EnableMouseControlledPtz = value; }
        }

        public bool EnableMousePtzEmbeddedHandler
        {
            get { return _internalControl.EnableMousePtzEmbeddedHandler; }
            set { _internalControl.EnableMousePtzEmbeddedHandler = value; }
        }

        public bool EnableDigitalZoom
        {
            get { return _internalControl.EnableDigitalZoom; }
            set { _internalControl.EnableDigitalZoom = value; }
        }

        public bool MaintainImageAspectRatio
        {
            get { return _internalControl.MaintainImageAspectRatio; }
            set { _internalControl.MaintainImageAspectRatio = value; }
        }

        /// <summary>
        /// ImageSize, PaintSize and PaintLocation are plain stored values on the inner base class;
        /// ImageOrPaintInfoChangedEventArgs carries the same three values.
        /// </summary>
        public System.Windows.Size ImageSize
        {
            get { return _internalControl.ImageSize; }
            set { _internalControl.ImageSize = value; }
        }

        public System.Windows.Size PaintSize
        {
            get { return _internalControl.PaintSize; }
            set { _internalControl.PaintSize = value; }
        }

        public System.Windows.Point PaintLocation
        {
            get { return _internalControl.PaintLocation; }
            set { _internalControl.PaintLocation = value; }
        }

        public bool EnableVisibleHeader
        {
            get { return _internalControl.EnableVisibleHeader; }
            set { _internalControl.EnableVisibleHeader = value; }
        }

        public bool EnableVisibleCameraName
        {
            get { return _internalControl.EnableVisibleCameraName; }
            set { _internalControl.EnableVisibleCameraName = value; }
        }

        public bool EnableVisibleLiveIndicator
        {
            get { return _internalControl.EnableVisibleLiveIndicator; }
            set { _internalControl.EnableVisibleLiveIndicator = value; }
        }

        public bool EnableVisibleTimestamp
        {
            get { return _internalControl.EnableVisibleTimestamp; }
            set { _internalControl.EnableVisibleTimestamp = value; }
        }

        public bool SuppressUpdateOnMotionOnly
        {
            get { return _internalControl.SuppressUpdateOnMotionOnly; }
            set { _internalControl.SuppressUpdateOnMotionOnly = value; }
        }

        /// <summary>
        /// Returns the inner control's result; the base implementation ignores the XML and returns
        /// false.
        /// </summary>
        public bool SetRenderingOptions(string xmlParameters)
        {
            return _internalControl.SetRenderingOptions(xmlParameters);
        }

        public bool Selected
        {
            get { return _internalControl.Selected; }
            set { _internalControl.Selected = value; }
        }

        public bool Hidden
        {
            get { return _internalControl.Hidden; }
            set { _internalControl.Hidden = value; }
        }

        public bool Maximized
        {
            get { return _internalControl.Maximized; }
            set { _internalControl.Maximized = value; }
        }

        public FQID CameraFQID
        {
            get { return _internalControl.CameraFQID; }
            set { _internalControl.CameraFQID = value; }
        }

        public Guid StreamId
        {
            get { return _internalControl.StreamId; }
            set { _internalControl.StreamId = value; }
        }

        public FQID PlaybackControllerFQID
        {
            get { return _internalControl.PlaybackControllerFQID; }
            set { _internalControl.PlaybackControllerFQID = value; }
        }

        public bool UsingMulticast
        {
            get { return _internalControl.UsingMulticast; }
            set { _internalControl.UsingMulticast = value; }
        }

        public bool ShowImageViewer
        {
            get { return _internalControl.ShowImageViewer; }
            set { _internalControl.ShowImageViewer = value; }
        }

        public string InfoText
        {
            get { return _internalControl.InfoText; }
            set { _internalControl.InfoText = value; }
        }

        public bool ShowInitialImage
        {
            get { return _internalControl.ShowInitialImage; }
            set { _internalControl.ShowInitialImage = value; }
        }

        /// <summary>
        /// All ten arguments are forwarded in order; the id passed here is the one ClearOverlay
        /// takes to remove this overlay.
        /// </summary>
        public void SetOverlay(Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, VerticalAlignment verticalAlignment, System.Windows.HorizontalAlignment horizontalAlignment, double absolutePositionX, double absolutePositionY)
        {
            _internalControl.SetOverlay(bitmap, id, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor, verticalAlignment, horizontalAlignment, absolutePositionX, absolutePositionY);
        }

        public void ClearOverlay(int id)
        {
            _internalControl.ClearOverlay(id);
        }

        /// <summary>
        /// The suppression only silences the spelling rule for the parameter name cpusToUtilize and
        /// has no effect at run time.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "cpus")]
        public void SetVideoQuality(int smoothBufferSize, int cpusToUtilize)
        {
            _internalControl.SetVideoQuality(smoothBufferSize, cpusToUtilize);
        }

        public void SetVideoResolutionAndFps(System.Windows.Size resolution, int fps)
        {
            _internalControl.SetVideoResolutionAndFps(resolution, fps);
        }

        /// <summary>
        /// This overload takes a named FpsRate level instead of a numeric frame rate.
        /// </summary>
        public void SetVideoResolutionAndFps(System.Windows.Size resolution, FpsRate fpsRate)
        {
            _internalControl.SetVideoResolutionAndFps(resolution, fpsRate);
        }

        public bool ConfigureOverlayTextAndImage(OverlayTextId textId, bool enable, bool blank)
        {
            return _internalControl.ConfigureOverlayTextAndImage(textId, enable, blank);
        }

        public bool ConfigureOverlayTextAndImage(bool enable, bool blank)
        {
            return _internalControl.ConfigureOverlayTextAndImage(enable, blank);
        }

        public bool ConfigureOverlayText(OverlayTextId textId, bool enable)
        {
            return _internalControl.ConfigureOverlayText(textId, enable);
        }

        public bool ConfigureOverlayText(bool enable)
        {
            return _internalControl.ConfigureOverlayText(enable);
        }

        public void SetImageQuality(int percent)
        {
            _internalControl.SetImageQuality(percent);
        }

        /// <summary>
        /// Initialize, Connect, Disconnect, Close and the Start methods each forward a single call;
        /// the wrapper enforces no order between them.
        /// </summary>
        public void Initialize()
        {
            _internalControl.Initialize();
        }

        public void Connect()
        {
            _internalControl.Connect();
        }

        public void Disconnect()
        {
            _internalControl.Disconnect();
        }

        public void Close()
        {
            _internalControl.Close();
        }

        public void StartLive()
        {
            _internalControl.StartLive();
        }

        public void StartBrowse()
        {
            _internalControl.StartBrowse();
        }

        public void StartSetup()
        {
            _internalControl.StartSetup();
        }

        public void UpdateStates()
        {
            _internalControl.UpdateStates();
        }

        /// <summary>
        /// Returns whatever the inner control returns; the base implementation gives null, so
        /// callers have to handle a null Bitmap.
        /// </summary>
        public Bitmap GetCurrentDisplayedImageAsBitmap()
        {
            return _internalControl.GetCurrentDisplayedImageAsBitmap();
        }

        public Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomOnly)
        {
            return _internalControl.GetCurrentDisplayedImageAsBitmap(digitalZoomOnly);
        }

        public void PtzCenter(int refWidth, int refHeight, int centerX, int centerY, int zoom)
        {
            _internalControl.PtzCenter(refWidth, refHeight, centerX, centerY, zoom);
        }

        /// <summary>
        /// Shape overlays are keyed by the Guid that ShapesOverlayAdd returns. The base
        /// implementation returns Guid.Empty and reports false from every update, so under it a
        /// false result means no overlay changed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public Guid ShapesOverlayAdd(List<System.Windows.Shapes.Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return _internalControl.ShapesOverlayAdd(overlayShapes, renderParameters);
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public bool ShapesOverlayUpdate(Guid id, List<System.Windows.Shapes.Shape> overlayShapes)
        {
            return _internalControl.ShapesOverlayUpdate(id, overlayShapes);
        }

        public bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters)
        {
            return _internalControl.ShapesOverlayUpdate(id, renderParameters);
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public bool ShapesOverlayUpdate(Guid id, List<System.Windows.Shapes.Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return _internalControl.ShapesOverlayUpdate(id, overlayShapes, renderParameters);
        }

        public void ShapesOverlayRemove(Guid id)
        {
            _internalControl.ShapesOverlayRemove(id);
        }

        /// <summary>
        /// Only the disposing path releases anything. Handlers are removed first, so no event
        /// raised while the inner control shuts down reaches this wrapper; then the inner control
        /// is disposed and the reference dropped. _disposed is set on the first call either way, so
        /// repeat calls are no-ops.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && _internalControl != null)
                {
                    _internalControl.ConnectResponseReceived -= _internalControl_ConnectResponseReceived;
                    _internalControl.ImageOrPaintInfoChanged -= _internalControl_ImageOrPaintInfoChanged;
                    _internalControl.ImageDisplayed -= _internalControl_ImageDisplayed;
                    _internalControl.RecordedImageReceived -= _internalControl_RecordedImageReceived;
                    _internalControl.LiveStreamInformationReceived -= _internalControl_LiveStreamInformationReceived;
                    _internalControl.Dispose();
                    _internalControl = null;
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// The public entry point always takes the disposing path.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The levels start at 1, so default(FpsRate), which is 0, matches no named level; the
        /// first suppression covers the missing zero member.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "The build server incorrectly gives an error")]
        public enum FpsRate
        {
            High = 1,
            Medium = 2,
            Low = 3,
        }
    }

    /// <summary>
    /// Carries the outcome of a connect attempt. ConnectionGranted has a public setter and all
    /// handlers share one args object, so a handler can change the value that later handlers see.
    /// </summary>
    public class ConnectResponseEventArgs : EventArgs
    {
        public bool ConnectionGranted { get; set; }

        public ConnectResponseEventArgs(bool connected)
        {
            ConnectionGranted = connected;
        }
    }

    /// <summary>
    /// Holds the live stream information text exactly as given; it is read-only after construction.
    /// </summary>
    public class LiveStreamInformationReceivedEventArgs : EventArgs
    {
        public string Information { get; private set; }

        public LiveStreamInformationReceivedEventArgs(string information)
        {
            Information = information;
        }
    }

    /// <summary>
    /// Groups the image size with the size and position at which the image is painted; all three
    /// are fixed at construction.
    /// </summary>
    public class ImageOrPaintInfoChangedEventArgs : EventArgs
    {
        public ImageOrPaintInfoChangedEventArgs(System.Windows.Size imageSize, System.Windows.Size paintSize, System.Windows.Point paintLocation)
        {
            ImageSize = imageSize;
            PaintSize = paintSize;
            PaintLocation = paintLocation;
        }

        public System.Windows.Size ImageSize { get; private set; }

        public System.Windows.Size PaintSize { get; private set; }

        public System.Windows.Point PaintLocation { get; private set; }
    }
}
