/*
 * Adapts one internal image viewer to the platform's image-viewer add-on API, so plug-ins can read
 * its camera, stream, geometry, mode and selection, grab the shown frame, place overlays, drive
 * digital zoom and switch independent playback. The constructor finds the camera content holder
 * that owns this viewer and subscribes to the viewer's events. Those handlers update cached state
 * (live mode, playback time, last mouse position, image and paint geometry) and re-raise platform
 * events with the add-on as sender. Many members prefer the content holder and fall back to the
 * viewer when no holder was found. The viewer's close event detaches every handler, drops the
 * viewer from the timeline manager and closes any independent playback controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using VideoOS.Platform.UI.Extensions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Utils.WindowExtensions;
using FrameworkElementsOverlayRenderParameters = VideoOS.UI.Common.WPF.VideoPlayer.FrameworkElementsOverlayRenderParameters;
using OverlayPlacement = VideoOS.UI.Common.WPF.VideoPlayer.OverlayPlacement;
using ShapesOverlayRenderParameters = VideoOS.UI.Common.WPF.VideoPlayer.ShapesOverlayRenderParameters;
using Size = System.Windows.Size;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{

    /// <summary>
    /// add on to the platform ImageViewer
    /// </summary>
    public class PlatformImageViewerAddOn : VideoOS.Platform.Client.ImageViewerAddOn
    {
        /// <summary>
        /// The wrapped viewer every member delegates to; it is set once in the constructor and is
        /// never cleared, so the null checks on it elsewhere only matter if it was never assigned.
        /// </summary>
        private IImageViewer _imageViewer;

        /// <summary>
        /// Guards the size, paint size and paint location updates made by the size-changed and
        /// location-changed handlers, so one handler does not read paint values while the other is
        /// writing them.
        /// </summary>
        private readonly object _paintSizeLockObject = new object();

        /// <summary>
        /// Last pointer position in pixels, relative to the viewer control; it is written only by
        /// the mouse-move handler and reused by the click handlers, whose events carry no position
        /// of their own.
        /// </summary>
        private System.Drawing.Point _currentMousePos = new System.Drawing.Point(0, 0);

        /// <summary>
        /// Set true by the viewer's start-live event and false by its stop-live event; it stays
        /// false until the first start arrives.
        /// </summary>
        private bool _inLiveMode;

        /// <summary>
        /// Time of the most recently displayed recorded frame; it keeps DateTime's default value
        /// until the first recorded image is shown.
        /// </summary>
        private System.DateTime _playbackImageDateTime;

        private VideoOS.Platform.Client.ImageViewerType _imageViewerType;
        /// <summary>
        /// Receives timeline sequence sources per viewer, and is told to forget this viewer when it
        /// closes.
        /// </summary>
        private RegisteredTimelineSequenceSourcesManager _registeredTimelineSequenceSourceManager;
        /// <summary>
        /// Resolved once in the constructor and never refreshed, so a null here means the viewer
        /// was not found in the selected view at construction time.
        /// </summary>
        private CameraContentHolder _cameraContentHolder;
        /// <summary>
        /// Created lazily by GetPlaybackController and closed and cleared in the close handler.
        /// </summary>
        private SCPlaybackController _independentPlaybackController;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="imageViewer"></param>
        /// <param name="imageViewerType"></param>
        /// <param name="registeredTimelineSequenceSourceManager"></param>
        public PlatformImageViewerAddOn([NotNull] IImageViewer imageViewer, VideoOS.Platform.Client.ImageViewerType imageViewerType, [NotNull] RegisteredTimelineSequenceSourcesManager registeredTimelineSequenceSourceManager)
        {
            // Both arguments are dereferenced immediately or in later members, so they are
            // rejected up front rather than failing later.
            imageViewer.NullCheck();
            registeredTimelineSequenceSourceManager.NullCheck();

            _imageViewer = imageViewer;
            _registeredTimelineSequenceSourceManager = registeredTimelineSequenceSourceManager;

            // The holder must be resolved before RegisterEventHandlers, which subscribes to the
            // holder's browse-mode event only when a holder exists.
            _cameraContentHolder = GetCameraContentHolder();
            RegisterEventHandlers();
            _inLiveMode = false;
            _imageViewerType = imageViewerType;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override VideoOS.Platform.FQID CameraFQID
        {
            // Returns null when the viewer has no camera (empty Guid) or when configuration has no
            // camera item with that id; the lookup passes null as the server FQID.
            get
            {
                if (_imageViewer.CameraId != System.Guid.Empty)
                {
                    VideoOS.Platform.Item item = VideoOS.Platform.Configuration.Instance.GetItem(null, _imageViewer.CameraId, VideoOS.Platform.Kind.Camera);
                    if (item != null)
                    {
                        return item.FQID;
                    }
                }
                return null;
            }
            set
            {
                // Only the object id of the given FQID is kept, so the value must not be null;
                // server and parent information are dropped.
                _imageViewer.CameraId = value.ObjectId;
            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override System.Guid StreamId
        {
            get
            {
                // The stream id lives on the holder's view item, so without a holder, or without a
                // camera, the getter reports Guid.Empty and the setter does nothing.
                if (_cameraContentHolder != null && _imageViewer.CameraId != System.Guid.Empty)
                {
                    return _cameraContentHolder.ViewItem.LiveStreamId;
                }
                return System.Guid.Empty;
            }
            set
            {
                if (_cameraContentHolder != null && _imageViewer.CameraId != System.Guid.Empty)
                {
                    _cameraContentHolder.ViewItem.LiveStreamId = value;
                }
            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override System.Drawing.Point Location
        {
            get
            {
                return _imageViewer.Location.ToWinFormsPoint();
            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override System.Drawing.Size Size
        {
            get
            {
                // Device-independent width and height are truncated toward zero, e.g. 640.8 x
                // 480.6 becomes 640 x 480.
                return new System.Drawing.Size((int)(_imageViewer.Size.Width), (int)(_imageViewer.Size.Height));
            }
        }

        /// <summary>
        /// Implementation of inherited property
        /// </summary>
        public override System.Windows.Point LocationWpf
        {
            get { return _imageViewer.Location; }
        }

        /// <summary>
        /// Implementation of inherited property
        /// </summary>
        public override System.Windows.Size SizeWpf
        {
            get { return _imageViewer.Size; }
        }

        /// <summary>
        /// Implementation of abstract event defined in ImageViewerAddOn
        /// </summary>
        public override event EventHandler UserControlSizeOrLocationChangedEvent;

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override string CameraName
        {
            get { return _imageViewer.CameraName; }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override bool InLiveMode
        {
            get { return _inLiveMode; }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override System.DateTime PlaybackImageDateTime
        {
            get { return _playbackImageDateTime; }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override VideoOS.Platform.Client.ImageViewerType ImageViewerType
        {
            get
            {
                return _imageViewerType;
            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override VideoOS.Platform.Client.WindowInformation WindowInformation
        {
            get
            {
                if (_imageViewer != null)
                {
                    // A new window-information wrapper is built around the viewer's workroom on
                    // every read.
                    return new PlatformWindowInformation(_imageViewer.Workroom);
                }
                return null;
            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override bool ShowMetadataOverlay
        {
            get
            {
                if (_cameraContentHolder != null)
                {
                    // The holder stores the inverse flag, so showing metadata means the
                    // bounding-box layers are not disabled; with no holder the overlay is reported
                    // as shown.
                    return !_cameraContentHolder.ImageViewerWithOverlay.DisableBoundingBoxLayersFromDRARIVEL;
                }
                return true;
            }
            set
            {
                if (_cameraContentHolder != null)
                {
                    _cameraContentHolder.ImageViewerWithOverlay.DisableBoundingBoxLayersFromDRARIVEL = !value;
                }
            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override bool IndependentPlaybackEnabled
        {
            get
            {
                // Independent playback exists only for playback viewers that have a holder, and is
                // on when the holder is in async browse mode.
                return IsImageViewerTypeSupported() && _cameraContentHolder != null && _cameraContentHolder.AsyncBrowseMode;
            }
            set
            {
                // Live viewers or viewers without a holder cannot switch mode, and the setter
                // throws instead of ignoring the request; telemetry below is sent only after a
                // successful switch, because the throw leaves the setter first.
                if (IsImageViewerTypeSupported() && _cameraContentHolder != null)
                {
                    _cameraContentHolder.SetAsyncBrowseMode(value, null);
                }
                else
                {
                    throw new VideoOS.Platform.NotSupportedDRARIVELException("ImageViewer does not support independent playback");
                }

                VideoOS.Platform.Telemetry.TrackPageViewData pageViewData =
                    new VideoOS.Platform.Telemetry.TrackPageViewData(typeof(PlatformImageViewerAddOn), false, "IndependentPlaybackEnabled");
                ((VideoOS.Platform.Telemetry.TrackData)(pageViewData)).Send(false);

            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override int ViewItemIndex
        {
            get
            {
                if (_cameraContentHolder != null)
                {
                    // -1 means the viewer is not part of the selected view.
                    return _cameraContentHolder.ViewItemIndex;
                }
                return -1;
            }
        }

        /// <summary>
        /// Only playback viewers qualify; live viewers and any other viewer type return false.
        /// </summary>
        protected bool IsImageViewerTypeSupported()
        {
            if (ImageViewerType == VideoOS.Platform.Client.ImageViewerType.Playback)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override VideoOS.Platform.Client.PlaybackController IndependentPlaybackController
        {
            get
            {
                // Null is returned for unsupported viewer types or when no holder was found;
                // otherwise the cached or newly built controller is returned.
                return IsImageViewerTypeSupported() && _cameraContentHolder != null ?
                    GetPlaybackController() : null;
            }
        }

        /// <summary>
        /// Provide a SCPlaybackController for manipulating and getting info from media player and controller
        /// </summary>
        /// <returns></returns>
        internal SCPlaybackController GetPlaybackController()
        {
            // The controller is built once and cached; if the holder or its overlay viewer is
            // missing, nothing is cached, null is returned and the next call tries again.
            if (_independentPlaybackController == null)
            {
                // The server id and the FQID get a fresh Guid on each creation, so every
                // controller has its own identity; the FQID carries Kind.PlaybackController and no
                // parent id.
                var serverId = new VideoOS.Platform.ServerId("BR", "localhost", 0, System.Guid.NewGuid());

                VideoOS.Platform.FQID fqid = new VideoOS.Platform.FQID(serverId, System.Guid.Empty, System.Guid.NewGuid(),
                    VideoOS.Platform.FolderType.No, VideoOS.Platform.Kind.PlaybackController);

                if (_cameraContentHolder != null)
                {
                    var imageViewerWithOverlay = _cameraContentHolder.ImageViewerWithOverlay;
                    if (imageViewerWithOverlay != null)
                    {
                        // The controller drives the overlay viewer's async browse controller, and
                        // Init must run before the controller is handed out.
                        _independentPlaybackController =
                            new SCPlaybackController(_imageViewer.Workroom, fqid, imageViewerWithOverlay.AsyncBrowseController, true);
                        _independentPlaybackController.Init();
                    }
                }
            }
            return _independentPlaybackController;
        }

        /// <summary>
        /// Locate and return the camera content holder received by this AddOn from the imageViewer
        /// </summary>
        private CameraContentHolder GetCameraContentHolder()
        {
            // Walks the selected view's items and returns the first camera content holder whose
            // viewer is this very viewer instance; it returns null when no view is selected or no
            // item matches.
            var viewSelector = _imageViewer.Workroom.ViewSelector;
            if (viewSelector.SelectedView != null)
            {
                foreach (var x in viewSelector.SelectedView.ViewItems)
                {
                    // Every view item is cast to ViewItemBase, so an item of another type raises
                    // an invalid cast here.
                    var viewItem = (VideoOS.RemoteClient.Application.Data.Configuration.ViewItemBase)x;

                    if (viewItem.GetContentHolder(_imageViewer.Workroom) is CameraContentHolder cameraContentHolder && cameraContentHolder.ImageViewer == _imageViewer)
                    {
                        return cameraContentHolder;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override bool IsGlobalSelected
        {
            get
            {
                // Selection counts globally only inside the workroom that the application
                // controller currently has selected; any other workroom yields false.
                var viewSelector = _imageViewer.Workroom.WindowManager.ControllerManager.ApplicationController.GlobalViewSelection.SelectedWorkroom;
                if (_imageViewer.Workroom == viewSelector)
                {
                    if (_cameraContentHolder != null)
                    {
                        // The holder's selection state takes precedence; the viewer's own flag is
                        // used only when no holder exists.
                        return _cameraContentHolder.Selected;
                    }

                    return _imageViewer.IsSelected;
                }
                return false;
            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                if (_cameraContentHolder != null)
                {
                    return _cameraContentHolder.Selected;
                }
                return _imageViewer.IsSelected;
            }
            set { }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <returns></returns>
        public override Bitmap GetCurrentDisplayedImageAsBitmap()
        {
            // The parameterless overload always asks for the digital-zoom-only image.
            return GetCurrentDisplayedImageAsBitmap(true);
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="digitalZoomOnly"></param>
        /// <returns></returns>
        public override Bitmap GetCurrentDisplayedImageAsBitmap(bool digitalZoomOnly)
        {
            Bitmap image = null;
            if (_imageViewer != null)
            {
                try
                {
                    // Any failure while grabbing is reported to the environment's exception
                    // handler and results in a null bitmap instead of an exception reaching the
                    // caller.
                    image = _imageViewer.GetCurrentDisplayedImageAsBitmap(digitalZoomOnly);
                }
                catch (System.Exception ex)
                {
                    VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("ImageViewerAddOn:GetCurrentDisplayedImageAsBitmap", ex);
                }
            }
            // Telemetry is sent whether or not the grab succeeded.
            VideoOS.Platform.Telemetry.TrackPageViewData pageViewData =
                new VideoOS.Platform.Telemetry.TrackPageViewData(typeof(PlatformImageViewerAddOn), false, "GetCurrentDisplayedImageAsBitmap");
            ((VideoOS.Platform.Telemetry.TrackData)(pageViewData)).Send(false);

            return image;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <returns></returns>
        public override System.Windows.Media.Imaging.BitmapSource GetCurrentDisplayedImageAsImageSource()
        {
            return GetCurrentDisplayedImageAsImageSource(true);
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="digitalZoomOnly"></param>
        /// <returns></returns>
        public override System.Windows.Media.Imaging.BitmapSource GetCurrentDisplayedImageAsImageSource(bool digitalZoomOnly)
        {
            // The bitmap is only an intermediate: it is converted to a WPF BitmapSource and then
            // disposed, so the returned source must not depend on it.
            var bitmap = GetCurrentDisplayedImageAsBitmap(digitalZoomOnly);
            var bitmapSource = VideoOS.UI.Common.WPF.Utils.Converters.BitmapConverter.ConvertImageToBitmapSource(bitmap);
            bitmap.Dispose();

            return bitmapSource;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="bitmap"></param>
        /// <param name="id"></param>
        /// <param name="keepAspectRatio"></param>
        /// <param name="scaleWithDigitalZoom"></param>
        /// <param name="scaleOverlay"></param>
        /// <param name="scaleFactor"></param>
        /// <param name="verticalDock"></param>
        /// <param name="horizontalDock"></param>
        /// <param name="absolutePosX"></param>
        /// <param name="absolutePosY"></param>
        public override void SetOverlay(Bitmap bitmap, int id, bool keepAspectRatio, bool scaleWithDigitalZoom, bool scaleOverlay, double scaleFactor, DockStyle verticalDock, DockStyle horizontalDock, double absolutePosX, double absolutePosY)
        {
            // The integer id is narrowed to short; in an unchecked context an id outside the short
            // range wraps, e.g. 70000 becomes 4464. The trailing false is always passed for the
            // viewer's last option.
            _imageViewer.SetOverlay(bitmap, (short)id, keepAspectRatio, scaleWithDigitalZoom, scaleOverlay, scaleFactor, verticalDock, horizontalDock, absolutePosX, absolutePosY, false);

            VideoOS.Platform.Telemetry.TrackPageViewData pageViewData =
                new VideoOS.Platform.Telemetry.TrackPageViewData(typeof(PlatformImageViewerAddOn), false, "SetOverlay");
            ((VideoOS.Platform.Telemetry.TrackData)(pageViewData)).Send(false);
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="overlayShapes"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public override System.Guid ShapesOverlayAdd(List<System.Windows.Shapes.Shape> overlayShapes, VideoOS.Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            // Telemetry is sent before the null check, so it counts calls even when no viewer is
            // present.
            VideoOS.Platform.Telemetry.TrackPageViewData pageViewData =
                new VideoOS.Platform.Telemetry.TrackPageViewData(typeof(PlatformImageViewerAddOn), false, "ShapesOverlayAdd");
            ((VideoOS.Platform.Telemetry.TrackData)(pageViewData)).Send(false);
            if (_imageViewer != null)
            {
                // The returned Guid is the handle that the update and remove overloads expect;
                // Guid.Empty means nothing was added.
                return _imageViewer.ShapesOverlayAdd(overlayShapes, ConvertRenderParameters(renderParameters));
            }
            return System.Guid.Empty;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="id"></param>
        /// <param name="overlayShapes"></param>
        /// <returns></returns>
        public override bool ShapesOverlayUpdate(System.Guid id, List<System.Windows.Shapes.Shape> overlayShapes)
        {
            // Replaces only the shapes of the overlay with the given id, keeping its render
            // parameters; false when no viewer exists.
            if (_imageViewer != null)
            {
                return _imageViewer.ShapesOverlayUpdate(id, overlayShapes);
            }
            return false;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="id"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public override bool ShapesOverlayUpdate(System.Guid id, VideoOS.Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            if (_imageViewer != null)
            {
                // Changes only the render parameters of an existing shapes overlay.
                return _imageViewer.ShapesOverlayUpdate(id, ConvertRenderParameters(renderParameters));
            }
            return false;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="id"></param>
        /// <param name="overlayShapes"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public override bool ShapesOverlayUpdate(System.Guid id, List<System.Windows.Shapes.Shape> overlayShapes, VideoOS.Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            if (_imageViewer != null)
            {
                // Replaces shapes and render parameters together in a single call.
                return _imageViewer.ShapesOverlayUpdate(id, overlayShapes, ConvertRenderParameters(renderParameters));
            }
            return false;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="id"></param>
        public override void ShapesOverlayRemove(System.Guid id)
        {
            if (_imageViewer != null)
            {
                // With no viewer the removal is silently skipped.
                _imageViewer.ShapesOverlayRemove(id);
            }

        }
        /// <summary>
        /// Copies only FollowDigitalZoom and ZOrder into the viewer's own parameter type; no other
        /// settings are carried across.
        /// </summary>
        private ShapesOverlayRenderParameters ConvertRenderParameters(VideoOS.Platform.Client.ShapesOverlayRenderParameters renderParameters)
        {
            return new ShapesOverlayRenderParameters()
            {
                FollowDigitalZoom = renderParameters.FollowDigitalZoom,
                ZOrder = renderParameters.ZOrder
            };
        }


        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="activeElements"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public override System.Guid ActiveElementsOverlayAdd(System.Collections.Generic.IEnumerable<System.Windows.FrameworkElement> activeElements, VideoOS.Platform.Client.ActiveElementsOverlayRenderParameters renderParameters)
        {
            VideoOS.Platform.Telemetry.TrackPageViewData pageViewData =
                new VideoOS.Platform.Telemetry.TrackPageViewData(typeof(PlatformImageViewerAddOn), false, "ActiveElementsOverlayAdd");
            ((VideoOS.Platform.Telemetry.TrackData)(pageViewData)).Send(false);

            if (_imageViewer != null)
            {
                // Platform active elements map onto the viewer's framework-element overlays; the
                // returned Guid identifies the overlay for the update and remove calls.
                return _imageViewer.FrameworkElementsOverlayAdd(activeElements, ConvertRenderParameters(renderParameters));
            }

            return System.Guid.Empty;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="id"></param>
        /// <param name="activeElements"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public override bool ActiveElementsOverlayUpdate(System.Guid id, System.Collections.Generic.IEnumerable<System.Windows.FrameworkElement> activeElements, VideoOS.Platform.Client.ActiveElementsOverlayRenderParameters renderParameters)
        {
            if (_imageViewer != null)
            {
                // Updates both the elements and their render parameters of the overlay with this
                // id.
                return _imageViewer.FrameworkElementsOverlayUpdate(id, activeElements, ConvertRenderParameters(renderParameters));
            }

            return false;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="id"></param>
        /// <param name="activeElements"></param>
        /// <returns></returns>
        public override bool ActiveElementsOverlayUpdate(System.Guid id, System.Collections.Generic.IEnumerable<System.Windows.FrameworkElement> activeElements)
        {
            if (_imageViewer != null)
            {
                // Swaps the elements while the overlay's existing render parameters stay in place.
                return _imageViewer.FrameworkElementsOverlayUpdate(id, activeElements);
            }

            return false;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="id"></param>
        /// <param name="renderParameters"></param>
        /// <returns></returns>
        public override bool ActiveElementsOverlayUpdate(System.Guid id, VideoOS.Platform.Client.ActiveElementsOverlayRenderParameters renderParameters)
        {
            if (_imageViewer != null)
            {
                // Changes only placement, z-order and visibility of an existing element overlay.
                return _imageViewer.FrameworkElementsOverlayUpdate(id, ConvertRenderParameters(renderParameters));
            }
            return false;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="id"></param>
        public override void ActiveElementsOverlayRemove(System.Guid id)
        {
            if (_imageViewer != null)
            {
                // Removing with no viewer is a silent no-op.
                _imageViewer.FrameworkElementsOverlayRemove(id);
            }

        }

        private FrameworkElementsOverlayRenderParameters ConvertRenderParameters(VideoOS.Platform.Client.ActiveElementsOverlayRenderParameters renderParameters)
        {
            OverlayPlacement overlayPlacement;

            // Any placement other than the image viewport or the digital zoom follows the window.
            switch (renderParameters.Placement)
            {
                case VideoOS.Platform.Client.OverlayPlacement.FollowImageViewport:
                    overlayPlacement = OverlayPlacement.FollowImage;
                    break;
                case VideoOS.Platform.Client.OverlayPlacement.FollowDigitalZoom:
                    overlayPlacement = OverlayPlacement.FollowDigitalZoom;
                    break;
                default:
                    overlayPlacement = OverlayPlacement.FollowWindow;
                    break;
            }

            // Besides the mapped placement, only ZOrder and ShowAlways are copied.
            return new FrameworkElementsOverlayRenderParameters()
            {
                Placement = overlayPlacement,
                ZOrder = renderParameters.ZOrder,
                ShowAlways = renderParameters.ShowAlways
            };
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override VideoOS.Platform.Messaging.PTZRectangleCommandData DigitalZoomRectangle
        {
            get
            {
                short refWidth = 0;
                short refHeight = 0;
                short anchorX1 = 0; // top
                short anchorY1 = 0; // left
                short anchorX2 = 0; // bottom
                short anchorY2 = 0; // right

                // The viewer fills six shorts by reference in the order width, height, anchorY1,
                // anchorX1, anchorY2, anchorX2; they are then placed into the command data as Top
                // from anchorX1, Left from anchorY1, Bottom from anchorX2 and Right from anchorY2.
                _imageViewer.GetPtzActualRectangleAbsolute(ref refWidth, ref refHeight, ref anchorY1, ref anchorX1, ref anchorY2, ref anchorX2);
                VideoOS.Platform.Messaging.PTZRectangleCommandData zoomRectangle = new VideoOS.Platform.Messaging.PTZRectangleCommandData();
                zoomRectangle.RefHeight = refHeight;
                zoomRectangle.RefWidth = refWidth;
                zoomRectangle.Top = anchorX1;
                zoomRectangle.Right = anchorY2;
                zoomRectangle.Bottom = anchorX2;
                zoomRectangle.Left = anchorY1;

                return zoomRectangle;
            }
            set
            {
                // Each double is clamped to the short range before use, then passed as width,
                // height, Left, Top, Right, Bottom in that order.
                short refWidth = ConvertDoubleToShort(value.RefWidth);
                short refHeight = ConvertDoubleToShort(value.RefHeight);
                short ANCHORX1 = ConvertDoubleToShort(value.Top);
                short ANCHORY1 = ConvertDoubleToShort(value.Left);
                short ANCHORX2 = ConvertDoubleToShort(value.Right);
                short ANCHORY2 = ConvertDoubleToShort(value.Bottom);

                _imageViewer.PtzRectangleAbsolute(refWidth, refHeight, ANCHORY1, ANCHORX1, ANCHORX2, ANCHORY2);
            }
        }

        /// <summary>
        /// Clamps rather than wraps, then truncates toward zero: 40000.7 gives 32767, -50000 gives
        /// -32768, 123.9 gives 123 and -3.7 gives -3.
        /// </summary>
        private short ConvertDoubleToShort(double pixels)
        {
            if (pixels > 32767)
            {
                return 32767;
            }
            if (pixels < -32768)
            {
                return -32768;
            }
            return (short)pixels;
        }

        /// <summary>
        ///  Optional property get/set following default state unless CameraContentHolder is registered
        /// </summary>
        public override bool DigitalZoomEnabled
        {
            get
            {
                // The viewer reports its status as a number, and only the value 1 counts as
                // enabled.
                return _imageViewer.GetDigitalZoomEnabledStatus() == 1;
            }
            set
            {
                if (_cameraContentHolder != null)
                {
                    // With a holder, the workroom's digital zoom controller applies the change, so
                    // the state is kept for the holder's view item.
                    _imageViewer.Workroom.DigitalZoomController.SetDigitalZoomEnabled(_cameraContentHolder, value);
                }
                else
                {
                    _imageViewer.SetDigitalZoomEnabledStatus(1);
                }

                // Telemetry is sent after either branch.
                VideoOS.Platform.Telemetry.TrackPageViewData pageViewData =
                    new VideoOS.Platform.Telemetry.TrackPageViewData(typeof(PlatformImageViewerAddOn), false, "DigitalZoomEnabled");
                ((VideoOS.Platform.Telemetry.TrackData)(pageViewData)).Send(false);

            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public override System.Int16 DigitalZoomMove(string command)
        {
            short retVal = 0;
            // Commands are matched exactly and case-sensitively; an unknown string calls nothing
            // and leaves the result at 0.
            switch (command)
            {
                case "Up":
                    {
                        retVal = _imageViewer.PtzUp();
                    }
                    break;
                case "Down":
                    {
                        retVal = _imageViewer.PtzDown();
                    }
                    break;
                case "Left":
                    {
                        retVal = _imageViewer.PtzLeft();
                    }
                    break;
                case "Right":
                    {
                        retVal = _imageViewer.PtzRight();
                    }
                    break;
                case "UpLeft":
                    {
                        retVal = _imageViewer.PtzUpLeft();
                    }
                    break;
                case "UpRight":
                    {
                        retVal = _imageViewer.PtzUpRight();
                    }
                    break;
                case "DownLeft":
                    {
                        retVal = _imageViewer.PtzDownLeft();
                    }
                    break;
                case "DownRight":
                    {
                        retVal = _imageViewer.PtzDownRight();
                    }
                    break;
                case "Home":
                    {
                        retVal = _imageViewer.PtzHome();
                    }
                    break;
                case "ZoomIn":
                    {
                        retVal = _imageViewer.PtzZoomIn();
                    }
                    break;
                case "ZoomOut":
                    {
                        retVal = _imageViewer.PtzZoomOut();
                    }
                    break;
            }
            // Set the DigitalZoomRectangle in the ImageViewer for later usage
            if (retVal != 0 && _cameraContentHolder != null)
            {
                // The rectangle is recorded per view item in the workroom's controller, but only
                // when the move reported a non-zero result and a holder exists.
                _imageViewer.Workroom.DigitalZoomController.SetCurrentDigitalZoomRectangle(_cameraContentHolder.ViewItem,
                    GetPtzActualRectangle());
            }

            return retVal;
        }

        /// <summary>
        /// Return the digitalzoom rectangle
        /// </summary>
        /// <returns></returns>
        Controllers.DigitalZoomController.DigitalZoomRectangle GetPtzActualRectangle()
        {
            // Starts from the default rectangle, which is returned unchanged when there is no
            // viewer or holder, when digital zoom is off, or when the viewer's query returns 0.
            Controllers.DigitalZoomController.DigitalZoomRectangle zoomRectangle = new RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle();
            if (_imageViewer != null && _cameraContentHolder != null && DigitalZoomEnabled == true)
            {
                short refWidth = 0;
                short refHeight = 0;
                short anchorx1 = 0;
                short anchorx2 = 0;
                short anchory1 = 0;
                short anchory2 = 0;

                if (_imageViewer.GetPtzRectangleAbsolute(ref refWidth, ref refHeight, ref anchory1, ref anchorx1, ref anchory2, ref anchorx2) != 0)
                {
                    // Anchors become a rectangle at (anchory1, anchorx1) with the differences as
                    // its size; e.g. anchors y1=100, x1=50, y2=400, x2=250 give a rectangle at
                    // (100, 50) sized 300 x 200, within a reference size of refWidth x refHeight.
                    zoomRectangle = new RemoteClient.Application.Controllers.DigitalZoomController.DigitalZoomRectangle(new System.Drawing.Size(refWidth, refHeight),
                            new System.Drawing.Rectangle(anchory1, anchorx1, anchory2 - anchory1, anchorx2 - anchorx1));
                }
            }

            return zoomRectangle;
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override System.Windows.Media.Effects.Effect VideoEffect
        {
            get
            {
                if (_imageViewer != null)
                {
                    // The effect is passed straight through to the viewer; null is returned when
                    // no viewer exists.
                    return _imageViewer.VideoEffect;
                }

                return null;
            }

            set
            {
                if (_imageViewer != null)
                {
                    _imageViewer.VideoEffect = value;
                }
            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override System.Windows.Rect VideoEffectArea
        {
            get
            {
                if (_imageViewer != null)
                {
                    // Rect.Empty signals that there is no viewer to report an area for.
                    return _imageViewer.VideoEffectArea;
                }

                return Rect.Empty;
            }
        }

        /// <summary>
        /// Only playback viewers accept sequence sources; for any other viewer type the call is
        /// silently ignored.
        /// </summary>
        public override void RegisterTimelineSequenceSource(VideoOS.Platform.Client.TimelineSequenceSource timelineSequenceSource)
        {
            if (_imageViewerType == VideoOS.Platform.Client.ImageViewerType.Playback)
            {
                _registeredTimelineSequenceSourceManager.RegisterTimelineSequenceSource(_imageViewer, timelineSequenceSource);
            }
        }

        /// <summary>
        /// Mirrors registration: unregistering is ignored for any viewer type other than playback.
        /// </summary>
        public override void UnregisterTimelineSequenceSource(VideoOS.Platform.Client.TimelineSequenceSource timelineSequenceSource)
        {
            if (_imageViewerType == VideoOS.Platform.Client.ImageViewerType.Playback)
            {
                _registeredTimelineSequenceSourceManager.UnregisterTimelineSequenceSource(_imageViewer, timelineSequenceSource);
            }
        }

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override event VideoOS.Platform.Client.LiveStreamInformationHandler LiveStreamInformationEvent
        {
            // Each add stores the subscriber in the backing delegate and also attaches this
            // add-on's handler to the viewer's live information event, so packages flow from the
            // viewer to the subscriber.
            add
            {
                _liveStreamInformationEvent += value;
                _imageViewer.OnLiveInformationStatePackageChanged += ImageViewer_onLiveInformationStatePackageChanged;
            }
            remove
            {
                // Removal detaches the subscriber and this add-on's handler from the viewer
                // together.
                _liveStreamInformationEvent -= value;
                _imageViewer.OnLiveInformationStatePackageChanged -= ImageViewer_onLiveInformationStatePackageChanged;
            }
        }

        /// <summary>
        /// Backing delegate for the explicit event accessors; it is read by the live-information
        /// handler.
        /// </summary>
        private VideoOS.Platform.Client.LiveStreamInformationHandler _liveStreamInformationEvent;

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override event System.EventHandler PropertyChangedEvent;

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override event System.EventHandler CloseEvent;

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override event VideoOS.Platform.Client.PassRequestEventHandler StartLiveEvent;

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override event VideoOS.Platform.Client.PassRequestEventHandler StopLiveEvent;

        /// <summary>
        /// Implementation of the abstract class
        /// </summary>
        public override event VideoOS.Platform.Client.RecordedImageReceivedHandler RecordedImageReceivedEvent;

        private void ImageViewer_onRecordedImageDisplayed(object sender, RecordedImageDisplayedEventArgs e)
        {
            // The viewer reports the frame time as a string of milliseconds, which is converted
            // once and used both for the cached playback time and for the event.
            var dt = TimeConverter.FromString(e.CurrentImageMilliseconds);
            // The cached time is updated before subscribers run, so PlaybackImageDateTime already
            // matches the event's value while it is being handled.
            _playbackImageDateTime = dt;
            if (RecordedImageReceivedEvent != null)
            {
                // Subscriber exceptions are logged through the environment's exception handler so
                // they do not propagate back into the viewer's display path.
                try
                {
                    RecordedImageReceivedEvent(this,
                        new VideoOS.Platform.Client.RecordedImageReceivedEventArgs { DateTime = dt });
                }
                catch (System.Exception ex)
                {
                    VideoOS.Platform.EnvironmentManager.Instance.ExceptionHandler("ImageViewerAddOn::RecordedImageDisplayed", ex);
                }
            }
        }

        /// <summary>
        /// The live-information event is not subscribed here; it is attached through the
        /// LiveStreamInformationEvent accessor, while UnregisterEventHandlers still detaches it.
        /// </summary>
        private void RegisterEventHandlers()
        {
            _imageViewer.CloseEvent += ImageViewer_CloseEvent;
            _imageViewer.PropertyChangedEvent += ImageViewer_PropertyChangedEvent;
            _imageViewer.StartLiveEvent += ImageViewer_StartLiveEvent;
            _imageViewer.StopLiveEvent += ImageViewer_StopLiveEvent;
            _imageViewer.OnRecordedImageDisplayed += ImageViewer_onRecordedImageDisplayed;
            _imageViewer.VideoImageDisplayed += _imageViewer_VideoImageDisplayed;

            _imageViewer.LocationOrSizeChanged += ImageViewer_LocationOrSizeChanged;
            _imageViewer.onClick += ImageViewer_onClick;
            _imageViewer.onDoubleClick += ImageViewer_onDoubleClick;
            _imageViewer.onRightClick += ImageViewer_onRightClick;
            _imageViewer.onMouseMove += _imageViewer_onMouseMove;
            _imageViewer.onMouseHover += _imageViewer_onMouseHover;
            _imageViewer.onMouseLeave += _imageViewer_onMouseLeave;
            _imageViewer.OnImageOrPaintSizeChanged += ImageViewer_onImageOrPaintSizeChanged;
            if (_cameraContentHolder != null)
            {
                // The holder's browse-mode event is subscribed only when a holder was found,
                // matching the guarded removal in UnregisterEventHandlers.
                _cameraContentHolder.AsyncBrowseModeChangedEvent += CameraContentHolder_AsyncBrowseModeChangedEvent;
            }
        }

        private void CameraContentHolder_AsyncBrowseModeChangedEvent(object sender, System.EventArgs e)
        {
            // Forwards the holder's current async browse mode, read at the time of the event, as
            // the independent playback state.
            OnIndependentPlaybackModeChangedEvent(_cameraContentHolder.AsyncBrowseMode);
        }

        /// <summary>
        /// Mirrors RegisterEventHandlers plus the live-information handler, so after the close
        /// event this add-on gets no more viewer or holder callbacks.
        /// </summary>
        private void UnregisterEventHandlers()
        {
            _imageViewer.CloseEvent -= ImageViewer_CloseEvent;
            _imageViewer.PropertyChangedEvent -= ImageViewer_PropertyChangedEvent;
            _imageViewer.StartLiveEvent -= ImageViewer_StartLiveEvent;
            _imageViewer.StopLiveEvent -= ImageViewer_StopLiveEvent;
            _imageViewer.OnRecordedImageDisplayed -= ImageViewer_onRecordedImageDisplayed;
            _imageViewer.VideoImageDisplayed -= _imageViewer_VideoImageDisplayed;
            _imageViewer.OnLiveInformationStatePackageChanged -= ImageViewer_onLiveInformationStatePackageChanged;

            _imageViewer.LocationOrSizeChanged -= ImageViewer_LocationOrSizeChanged;
            _imageViewer.onClick -= ImageViewer_onClick;
            _imageViewer.onDoubleClick -= ImageViewer_onDoubleClick;
            _imageViewer.onRightClick -= ImageViewer_onRightClick;
            _imageViewer.onMouseMove -= _imageViewer_onMouseMove;
            _imageViewer.onMouseHover -= _imageViewer_onMouseHover;
            _imageViewer.onMouseLeave -= _imageViewer_onMouseLeave;
            _imageViewer.OnImageOrPaintSizeChanged -= ImageViewer_onImageOrPaintSizeChanged;
            if (_cameraContentHolder != null)
            {
                _cameraContentHolder.AsyncBrowseModeChangedEvent -= CameraContentHolder_AsyncBrowseModeChangedEvent;
            }
        }
        private void _imageViewer_VideoImageDisplayed(object sender, VideoOS.UI.Common.WPF.VideoPlayer.VideoImageEventArgs e)
        {
            // Copies the viewer's frame information field by field into the platform's event
            // arguments before firing the add-on's image-displayed event.
            FireImageDisplayed(new VideoOS.Platform.Client.ImageDisplayedEventArgs
            {
                ImageTime = e.ImageInfo.ImageTime,
                PreviousImageTime = e.ImageInfo.PreviousImageTime,
                NextImageTime = e.ImageInfo.NextImageTime,
                IsFlippedHorizontally = e.ImageInfo.IsFlippedHorizontally,
                IsFlippedVertically = e.ImageInfo.IsFlippedVertically,
                OriginalImageSize = e.ImageInfo.OriginalImageSize,
                WindowSize = e.ImageInfo.WindowSize,
                VideoEffectArea = e.ImageInfo.VideoEffectArea
            });
        }

        private void ImageViewer_onLiveInformationStatePackageChanged(object sender, LiveInformationStatePackageChangedEventArgs e)
        {
            // The null-conditional invoke covers the case where every subscriber has already been
            // removed.
            _liveStreamInformationEvent?.Invoke(this,
                new VideoOS.Platform.Client.LiveStreamInformationEventArgs(e.LiveInformationPackage));
        }

        private void ImageViewer_StopLiveEvent(object sender, ImageViewerEventArgs e)
        {
            // The mode flag is cleared before subscribers run, so InLiveMode already reads false
            // inside their handlers.
            _inLiveMode = false;
            if (StopLiveEvent != null)
            {
                // Passing defaults to true; a subscriber may set it false, and that answer is
                // copied back into the viewer's arguments. With no subscribers the viewer's
                // arguments are left untouched.
                VideoOS.Platform.Client.PassRequestEventArgs passRequest = new VideoOS.Platform.Client.PassRequestEventArgs { PassToNewImageViewer = true };
                StopLiveEvent(this, passRequest);
                e.PassToActiveX = passRequest.PassToNewImageViewer;
            }
        }

        private void ImageViewer_StartLiveEvent(object sender, ImageViewerEventArgs e)
        {
            // Set before subscribers are called, so InLiveMode reads true inside their handlers.
            _inLiveMode = true;
            if (StartLiveEvent != null)
            {
                // Same pass-request round trip as for stop: the default is true and the
                // subscriber's answer is written back to the viewer.
                VideoOS.Platform.Client.PassRequestEventArgs passRequest = new VideoOS.Platform.Client.PassRequestEventArgs { PassToNewImageViewer = true };
                StartLiveEvent(this, passRequest);
                e.PassToActiveX = passRequest.PassToNewImageViewer;
            }
        }

        private void ImageViewer_onImageOrPaintSizeChanged(object sender, ImageOrPaintSizeChangedEventArgs e)
        {
            lock (_paintSizeLockObject)
            {
                // Pixel sizes are truncated from the WPF sizes, and paint size is scaled to screen
                // pixels; e.g. a paint area of 400 x 300 with scaling 1.25 in both directions
                // becomes 500 x 375.
                ImageSizeWpf = new Size(e.ImageWidth, e.ImageHeight);
                ImageSize = new System.Drawing.Size((int)ImageSizeWpf.Width, (int)ImageSizeWpf.Height);
                PaintSizeWpf = new Size(e.PaintWidth * e.ScalingX, e.PaintHeight * e.ScalingY);
                PaintSize = new System.Drawing.Size((int)PaintSizeWpf.Width, (int)PaintSizeWpf.Height);
                // Paint location depends on the paint size just computed, so it has to be
                // recalculated inside the same lock after that size is set.
                CalculatePaintLocation(e.ScalingY);
            }

            // Raised outside the lock so subscribers can read the new geometry without holding the
            // lock.
            if (UserControlSizeOrLocationChangedEvent != null)
            {
                UserControlSizeOrLocationChangedEvent(this, new System.EventArgs());
            }
        }
        /// <summary>
        /// Centers the painted image horizontally inside the viewer and below the title bar
        /// vertically. Example: viewer 800 x 300, paint 600 x 240, title bar shown with scaling 1.5
        /// gives header 19.5, truncated to 19; x = (800 - 600) / 2 = 100 and y = 19 + (300 - 240 -
        /// 19) / 2 = 39.5.
        /// </summary>
        private void CalculatePaintLocation(double scalingY)
        {
            double x = (SizeWpf.Width - PaintSizeWpf.Width) / 2;
            double y = 0;
            if (_imageViewer.IsTitlebarShown)
            {
                y = (int)CalcHeaderHeight(scalingY);
            }
            double y2 = (SizeWpf.Height - PaintSizeWpf.Height - y) / 2;
            // When the paint area fills or overflows the space below the header, no centering
            // offset is added and the image starts directly under the header.
            if (y2 > 0)
                y += y2;
            PaintLocationWpf = new System.Windows.Point(x, y);


            PaintLocation = PaintLocationWpf.ToWinFormsPoint();
        }

        /// <summary>
        /// Header height is chosen by the viewer height in scaled units: below 20 units there is no
        /// header, below 350 it is 13 units, otherwise 23. E.g. with scaling 1.5 and height 300,
        /// 300 is not below 30 but is below 525, so the result is 19.5.
        /// </summary>
        private double CalcHeaderHeight(double scalingY)
        {
            if (SizeWpf.Height < 20 * scalingY)
                return 0;
            if (SizeWpf.Height < 350 * scalingY)
                return 13 * scalingY;
            return 23 * scalingY;
        }
        private void ImageViewer_LocationOrSizeChanged(object sender, System.EventArgs e)
        {
            lock (_paintSizeLockObject)
            {
                // The sender is treated as a WPF visual to read its vertical screen scale; only
                // the paint location is recomputed here, since the paint size has not changed.
                System.Windows.Media.Visual imageViewer = sender as System.Windows.Media.Visual;
                CalculatePaintLocation(imageViewer.GetScreenScaleY());
            }

            if (UserControlSizeOrLocationChangedEvent != null)
            {
                UserControlSizeOrLocationChangedEvent(this, e);
            }
        }

        private void ImageViewer_PropertyChangedEvent(object sender, System.EventArgs e)
        {
            if (PropertyChangedEvent != null)
            {
                // Re-raised with the add-on as sender, keeping the original arguments.
                PropertyChangedEvent(this, e);
            }
        }

        private void ImageViewer_onClick(object sender, System.EventArgs e)
        {
            // Click events carry no position, so the last position recorded by the mouse-move
            // handler is used, with the left button and one click.
            FireClickEvent(new MouseEventArgs(MouseButtons.Left, 1, _currentMousePos.X, _currentMousePos.Y, 0));
        }
        private void _imageViewer_onMouseMove(object sender, System.EventArgs e)
        {
            // The cursor is read in screen pixels; a WinForms sender converts it to client
            // coordinates directly.
            System.Drawing.Point mousePoint = System.Windows.Forms.Cursor.Position;

            if (sender is System.Windows.Forms.UserControl userControl)
            {
                _currentMousePos = userControl.PointToClient(mousePoint);
            }
            else if (sender is System.Windows.Controls.UserControl && e is System.Windows.Input.MouseEventArgs)
            {
                // A WPF sender yields a device-independent position that is scaled to pixels, e.g.
                // (100, 50) at scale 1.5 becomes (150, 75). For any other sender the previous
                // position is kept.
                var wpfPoint = ((System.Windows.Input.MouseEventArgs)e).GetPosition((System.Windows.IInputElement)sender);
                _currentMousePos = new System.Drawing.Point((int)(wpfPoint.X * ((System.Windows.Media.Visual)sender).GetScreenScaleX()),
                                                            (int)(wpfPoint.Y * ((System.Windows.Media.Visual)sender).GetScreenScaleY()));
            }

            FireMouseMoveEvent(new MouseEventArgs(MouseButtons.None, 0, _currentMousePos.X, _currentMousePos.Y, 0));
        }
        private void ImageViewer_onDoubleClick(object sender, System.EventArgs e)
        {
            // Reported as a left button with a click count of 2, at the last recorded mouse
            // position.
            FireDoubleClickEvent(new MouseEventArgs(MouseButtons.Left, 2, _currentMousePos.X, _currentMousePos.Y, 0));
        }

        private void ImageViewer_onRightClick(object sender, System.EventArgs e)
        {
            // Reported as a right button with a single click, at the last recorded mouse position.
            FireRightClickEvent(new MouseEventArgs(MouseButtons.Right, 1, _currentMousePos.X, _currentMousePos.Y, 0));
        }
        private void _imageViewer_onMouseLeave(object sender, System.EventArgs e)
        {
            FireMouseLeaveEvent(System.EventArgs.Empty);
        }
        private void _imageViewer_onMouseHover(object sender, System.EventArgs e)
        {
            // The viewer's hover notification is surfaced as the add-on's mouse-enter event.
            FireMouseEnterEvent(System.EventArgs.Empty);
        }

        private void ImageViewer_CloseEvent(object sender, System.EventArgs e)
        {
            // Clients are told about the close first, while the add-on is still fully wired, and
            // only then is it torn down.
            if (CloseEvent != null)
            {
                CloseEvent(this, e); // send close event to client external objects
            }
            UnregisterEventHandlers();
            // After handlers are detached, the viewer is dropped from the timeline manager, and
            // any independent playback controller is closed and cleared.
            _registeredTimelineSequenceSourceManager.UnregisterImageViewer(_imageViewer);
            if (_independentPlaybackController != null)
            {
                _independentPlaybackController.Close();
                _independentPlaybackController = null;
            }
        }
    }
}
