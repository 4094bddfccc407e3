/*
 * The image viewer a camera view item shows, as seen by its callers. It offers events for sizes,
 * live state packages, recorded and displayed images, mouse input, live start and stop, property
 * changes, close and movement, plus camera identity, display state, overlays, digital zoom and
 * PTZ. Overlays come in three kinds: a bitmap placed by SetOverlay under a short id, and shape and
 * framework element overlays whose Add returns a Guid that Update and Remove then take.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.VideoPlayer;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    /// <summary>
    /// The image viewer that a camera view item shows (<see cref="Wpf.ImageViewerDirectX"/>); the members are those
    /// its callers use.
    /// </summary>
    public interface IImageViewer
    {
        event ImageViewerDelegates.OnImageOrPaintSizeChangedEventHandler OnImageOrPaintSizeChanged;

        event ImageViewerDelegates.OnLiveInformationStatePackageChangedEventHandler OnLiveInformationStatePackageChanged;

        event ImageViewerDelegates.OnRecordedImageDisplayedDelegate OnRecordedImageDisplayed;

        event VideoImageEventHandler VideoImageDisplayed;

        event EventHandler onClick;

        event EventHandler onDoubleClick;

        event EventHandler onRightClick;

        event EventHandler onMouseMove;

        event EventHandler onMouseHover;

        event EventHandler onMouseLeave;

        event EventHandler<ImageViewerEventArgs> StartLiveEvent;

        event EventHandler<ImageViewerEventArgs> StopLiveEvent;

        event EventHandler PropertyChangedEvent;

        event EventHandler CloseEvent;

        event EventHandler LocationOrSizeChanged;

        string CameraName { get; set; }

        Guid CameraId { get; set; }

        ImageViewerType ImageViewerType { get; }

        bool IsTitlebarShown { get; }

        IWorkroom Workroom { get; }

        bool IsSelected { get; }

        /// <summary>
        /// Location and Size are WPF (System.Windows) types, while images and bitmap overlays use
        /// System.Drawing.Bitmap.
        /// </summary>
        Point Location { get; }

        Size Size { get; }

        System.Windows.Media.Effects.Effect VideoEffect { get; set; }

        /// <summary>
        /// Only the effect is settable; its area is read-only.
        /// </summary>
        Rect VideoEffectArea { get; }

        PtzButtonsMode PtzPanButtonsMode { get; set; }

        PtzButtonsMode PtzTiltButtonsMode { get; set; }

        PtzButtonsMode PtzZoomButtonsMode { get; set; }

        System.Drawing.Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomAreaOnly);

        void SetOverlay(System.Drawing.Bitmap bitmap, short overlayId, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, System.Windows.Forms.DockStyle verticalDock, System.Windows.Forms.DockStyle horizontalDock, double absolutePosX, double absolutePosY, bool disposeBitmap);

        Guid ShapesOverlayAdd(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters);

        /// <summary>
        /// The three Update overloads change the shapes, the render parameters or both for one
        /// Guid, and each returns bool.
        /// </summary>
        bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes);

        bool ShapesOverlayUpdate(Guid id, ShapesOverlayRenderParameters renderParameters);

        bool ShapesOverlayUpdate(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters);

        void ShapesOverlayRemove(Guid id);

        Guid FrameworkElementsOverlayAdd(IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters);

        /// <summary>
        /// As with shapes, these overloads change the elements, the parameters or both; element
        /// lists are taken as IEnumerable rather than List.
        /// </summary>
        bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters);

        bool FrameworkElementsOverlayUpdate(Guid id, IEnumerable<FrameworkElement> frameworkElements);

        bool FrameworkElementsOverlayUpdate(Guid id, FrameworkElementsOverlayRenderParameters renderParameters);

        void FrameworkElementsOverlayRemove(Guid id);

        /// <summary>
        /// Digital zoom status and every PTZ call return short, and SetDigitalZoomEnabledStatus
        /// also takes its flag as short.
        /// </summary>
        short GetDigitalZoomEnabledStatus();

        short SetDigitalZoomEnabledStatus(short bEnable);

        /// <summary>
        /// All six arguments are ref, so the rectangle and its reference size come back in the
        /// caller's variables, separately from the short result.
        /// </summary>
        short GetPtzRectangleAbsolute(ref short pnRefWidth, ref short pnRefHeight, ref short pnLeft, ref short pnTop, ref short pnRight, ref short pnBottom);

        short GetPtzActualRectangleAbsolute(ref short pnRefWidth, ref short pnRefHeight, ref short pnLeft, ref short pnTop, ref short pnRight, ref short pnBottom);

        /// <summary>
        /// Takes the same six values, but by value.
        /// </summary>
        short PtzRectangleAbsolute(short nRefWidth, short nRefHeight, short nLeft, short nTop, short nRight, short nBottom);

        short PtzHome();

        short PtzUp();

        short PtzDown();

        short PtzLeft();

        short PtzRight();

        short PtzUpLeft();

        short PtzUpRight();

        short PtzDownLeft();

        short PtzDownRight();

        short PtzZoomIn();

        short PtzZoomOut();
    }

    /// <summary>
    /// Handler type of VideoImageDisplayed.
    /// </summary>
    public delegate void VideoImageEventHandler(object sender, VideoImageEventArgs e);
}
