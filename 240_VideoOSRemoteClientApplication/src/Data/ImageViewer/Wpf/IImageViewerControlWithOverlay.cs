/*
 * Extends IImageViewerControl with the wider surface its callers use. It adds state switching
 * between setup, live, synchronized playback and async playback, an async browse controller and
 * time, and bounding box filters. It also adds overlayed controls, bitmap and shape overlays, PTZ,
 * digital zoom, 360 lens viewpoints, and events for clicks, drops, scrolling, mouse, dragging,
 * video images, joystick and lens movement. CameraDevice, ViewItem, CurrentImageTime and
 * EnableOverlayedText repeat base members with the same types, so calls through a variable of this
 * type bind to these declarations. ImageViewer gives the IImageViewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Shared.ServerAPI;
using Color = System.Windows.Media.Color;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf
{
    /// <summary>
    /// Implemented by <see cref="ImageViewerControlWithOverlay"/>.
    /// </summary>
    public interface IImageViewerControlWithOverlay : IImageViewerControl
    {
        /// <summary>
        /// Read as the IBrowseControllerForAsyncPlayback interface, while
        /// SetSynchronizedBrowseControllerDrarivelOnly takes the concrete
        /// BrowseControllerForAsyncPlayback.
        /// </summary>
        IBrowseControllerForAsyncPlayback AsyncBrowseController { get; }

        IList<VideoOS.Platform.Search.SearchResultDataMetadataObjects> BoundingBoxFilters { get; set; }

        VideoOS.Shared.ServerAPI.Camera CameraDevice { get; set; }

        VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem ViewItem { get; set; }

        /// <summary>
        /// Read-only here. Callers ask for a state through the SetImageViewerState methods, and
        /// only the async playback one takes a browse time.
        /// </summary>
        ImageViewerEnums.ImageViewerState ImageViewerState { get; }

        void SetImageViewerStateAsyncPlayback(DateTime browseTime);

        void EnableOverlayedText(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds textIds, bool enable, bool blank);

        /// <summary>
        /// IsConnected is read-only, and HiddenNoDisconnect sits beside the base Hidden flag.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Hides the viewer while it stays connected (the carousel plug-in preloads its next camera in a hidden viewer).
        /// </summary>
        bool HiddenNoDisconnect { get; set; }

        bool Focused { get; }

        event EventHandler ImageViewerPanoramicLensMoveEvent;

        void EnableAllOverlayedTexts(bool enabled);

        DateTime CurrentImageTime { get; }

        event ImageViewerDelegates.OnRecordedImageDisplayedDelegate ImageViewerRecordedImageDisplayedEvent;

        event ImageViewerDelegates.OnLiveInformationStatePackageChangedEventHandler LiveInformationStatePackageChangedEvent;

        void UpdateStates();

        void SetSynchronizedBrowseControllerDrarivelOnly(BrowseControllerForAsyncPlayback browseControllerForAsyncPlayback);

        bool Maximized { get; set; }

        string InfoText { get; set; }

        event ImageViewerDelegates.OnConnectResponseReceivedEventHandler ImageViewerConnectResponseReceivedEvent;

        event EventHandler ClickEvent;

        event EventHandler DoubleClickEvent;

        event EventHandler RightClickEvent;

        void SetImageViewerStateSetup();

        void SetImageViewerStateLive();

        void SetImageViewerStateSyncPlayback();

        bool ShowAsyncShadingInHeader { get; set; }

        bool EnableOverlayPtzControl { get; set; }

        void UpdateMouseOverState(bool isMouseOverAllowed);

        /// <summary>
        /// Takes the async browse time alone. AsyncBrowseTimeChangedEvent is a plain EventHandler,
        /// so its handlers get no time in their arguments.
        /// </summary>
        void SetAsyncBrowseTime(DateTime dateTime);

        void UpdateContext();

        bool CurrentUpdateOnMotionValue { get; }

        void ImageViewerClearAllSignals();

        void ImageViewerClearMotionOccurredSignal();

        void Focus();

        void ReconnectApplicationEventListeners();

        event EventHandler AsyncBrowseTimeChangedEvent;

        event ImageViewerDelegates.OnVirtualJoystickMoveEventHandler ImageViewerVirtualJoystickMoveEvent;

        bool Selectable { get; }

        void Save360LensViewpoint();

        void Load360LensViewpoint();

        /// <summary>
        /// Both overlayed-control methods take a whole collection of IOverlayedControl, and removal
        /// also takes an isClose flag, as Disconnect does.
        /// </summary>
        void RemoveOverlayedControls(ICollection<IOverlayedControl> controls, bool isClose);

        void SetOverlayedControls(ICollection<IOverlayedControl> controls);

        ImageViewerEnums.ForceDigitalZoomType ForceDigitalZoom { get; set; }

        /// <summary>
        /// Same arguments as IImageViewer.SetOverlay, but without disposeBitmap.
        /// </summary>
        void SetOverlay(System.Drawing.Bitmap bitmap, short overlayId, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, System.Windows.Forms.DockStyle verticalDock, System.Windows.Forms.DockStyle horizontalDock, double absolutePosX, double absolutePosY);

        /// <summary>
        /// PaintSize is a System.Drawing.Size in whole numbers, while CurrentWidth and
        /// CurrentHeight are doubles.
        /// </summary>
        System.Drawing.Size PaintSize { get; }

        double CurrentWidth { get; }

        double CurrentHeight { get; }

        /// <summary>
        /// A plain EventHandler, distinct from IImageViewer's OnImageOrPaintSizeChanged, which uses
        /// an ImageViewerDelegates handler type.
        /// </summary>
        event EventHandler OnImageOrPaintSizeChanged;

        event ImageViewerDelegates.MouseRectangleDelegate MouseRectangleEvent;

        event ImageViewerDelegates.MouseCenterDelegate MouseCenterEvent;

        event EventHandler<DropEventArgs> ImageViewerDropEvent;

        /// <summary>
        /// Uses the Windows Forms MouseEventHandler, not a WPF handler.
        /// </summary>
        event System.Windows.Forms.MouseEventHandler ScrollWheelEvent;

        event EventHandler MouseOverChangedEvent;

        event EventHandler DragStartedEvent;

        /// <summary>
        /// Declared as EventHandler&lt;VideoImageEventArgs&gt;, whereas IImageViewer declares
        /// VideoImageDisplayed with the VideoImageEventHandler delegate.
        /// </summary>
        event EventHandler<VideoImageEventArgs> VideoImageEvent;

        event EventHandler MouseHoverEvent;

        void CameraConfigurationChanged();

        bool EnableMousePtzEmbeddedHandler { get; set; }

        bool EnableImageHeaderLiveIndicator { get; set; }

        /// <summary>
        /// Returns the Guid that the base ShapesOverlayUpdate overloads and ShapesOverlayRemove
        /// take.
        /// </summary>
        Guid ShapesOverlayAdd(List<System.Windows.Shapes.Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters);

        void ShapesOverlayRemove(Guid id);

        void StartSetup();

        void StartLive();

        void StartBrowse();

        /// <summary>
        /// Takes int coordinates, while IImageViewer.PtzRectangleAbsolute takes short ones, whose
        /// range is -32768 to 32767.
        /// </summary>
        void ImageViewerPtzRectangleAbsolute(int refWidth, int refHeight, int left, int top, int right, int bottom);

        DigitalZoomRectangle ImageViewerGetDigitalZoomRectangle();

        void EnableOverlayedTextOnly(VideoOS.RemoteViewer.ImageViewerActiveXDotNet.OverlayedTextIds textIds, bool enable);

        bool MouseOver { get; }

        IImageViewer ImageViewer { get; }

        string ImageViewerGetPanoramicLensPosition();
    }
}
