/*
 * A PTZ overlay handler that lets the user either drag a rectangle or click a point on the video
 * image. Pressing the left button inside the image captures the mouse and records the start point
 * and control size. Moving more than 5 pixels on both axes turns the gesture into a drag that
 * draws a clamped rectangle. Releasing sends that rectangle, in relative coordinates, to the PTZ
 * model's rectangle operation, or a centre operation if no drag started. The whole gesture is
 * discarded if the control was resized in between. The cursor switches between a rectangle cursor
 * over the image and an in-progress cursor while dragging.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PtzOverlay;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PTZOverlay.Handlers
{
    /// <summary>
    /// Interaction logic for RectanglePtzModeHandler.xaml
    /// </summary>
    public partial class RectanglePtzModeHandler
    {
        #region Members

        private static readonly Cursor _rectangleCursor;
        private static readonly Cursor _rectangleInProgressCursor;
        /// <summary>
        /// Blocks cursor updates until the left button has been observed up, so a press carried
        /// over from before this handler existed does not change the cursor.
        /// </summary>
        private bool _mouseHasBeenUpAfterInitialization;
        private bool _mouseDown;
        /// <summary>
        /// Holds the ClickCount of the latest left press, set by the preview handler before the
        /// bubbling mouse-down runs. Any value above 1, such as a double-click, freezes move
        /// handling until the next single press.
        /// </summary>
        private int _mousePressedCount;
        private bool _rectangleOperationInProgress;
        private Point _mouseDownPoint;
        private Cursor _currentCursor;
        /// <summary>
        /// Control size at press time, compared on release to discard a gesture whose coordinates
        /// no longer match the layout.
        /// </summary>
        private Size _mouseDownControlSize = Size.Empty;

        #endregion

        #region Static Constructors

        /// <summary>
        /// Static constructor.
        /// </summary>
        static RectanglePtzModeHandler()
        {
            _rectangleCursor = new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/VideoOS.UI.Common.WPF.VideoPlayer;component/Resources/PTZ/Rectangle.cur")).Stream);
            _rectangleInProgressCursor = new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/VideoOS.UI.Common.WPF.VideoPlayer;component/Resources/PTZ/RectangleInProgress.cur")).Stream);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The MainModel data context.
        /// </summary>
        private MainModel Model => DataContext as MainModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public RectanglePtzModeHandler()
        {
            InitializeComponent();
        }

        #endregion

        #region Mouse events

        private void RectangleHandler_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Model == null)
                return;

            // This check means only one gesture runs at a time. It is cleared only in the mouse-up
            // handler.
            if (_mouseDown) // ignore second mouse button hit if first is still going
                return;

            _mouseDownPoint = e.GetPosition(this);
            // The point and size are stored before the image-area test, but a press outside the
            // image returns without setting _mouseDown. The matching release is then treated as a
            // leftover.
            _mouseDownControlSize = new Size(ActualWidth, ActualHeight);
            if (!PtzOverlayControl.IsPointOverImageArea(Model, _mouseDownPoint))
                return;

            // Capturing the mouse makes the release and moves reach this handler even when the
            // pointer leaves the control. ReleaseMouseCapture in the mouse-up handler ends the
            // capture.
            CaptureMouse();
            _mouseDown = true;
            _rectangleOperationInProgress = false;
        }

        private void RectangleHandler_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Model == null || _mousePressedCount > 1)
                return;

            Point mousePos = e.GetPosition(this);

            if (!_mouseDown)
            {
                UpdateCursor(mousePos);
                return;
            }

            // Both axes must move more than 5 pixels. For example, a move of 10 right and 3 down
            // from the press does not start a drag, while 6 and 6 does. Once started, the drag
            // stays on until release.
            if (!_rectangleOperationInProgress && Math.Abs(mousePos.X - _mouseDownPoint.X) > 5 && Math.Abs(mousePos.Y - _mouseDownPoint.Y) > 5)
            {
                // begin "drag"
                _rectangleOperationInProgress = true;
            }

            if (_rectangleOperationInProgress)
            {
                _rectangle.Visibility = Visibility.Visible;

                Point p2;
                // Without digital zoom, the current point is clamped into the image viewport
                // rectangle. With zoom, it is clamped to the window, normalized against the zoom
                // rectangle, limited to 0..1 and mapped back. This keeps the drawn corner on
                // visible image content.
                if (Model.DigitalZoomModel.ActualZoomRectangle == Rect.Empty)
                {
                    p2 = new Point
                    {
                        X = Math.Min(Model.VideoFeedModel.ImageInfo.ImageViewport.ToRect().Right, Math.Max(Model.VideoFeedModel.ImageInfo.ImageViewport.ToRect().Left, mousePos.X)),
                        Y = Math.Min(Model.VideoFeedModel.ImageInfo.ImageViewport.ToRect().Bottom, Math.Max(Model.VideoFeedModel.ImageInfo.ImageViewport.ToRect().Top, mousePos.Y))
                    };
                }
                else
                {
                    p2 = new Point
                    {
                        X = Math.Min(Model.VideoFeedModel.ImageInfo.WindowSize.Width, Math.Max(0, mousePos.X)),
                        Y = Math.Min(Model.VideoFeedModel.ImageInfo.WindowSize.Height, Math.Max(0, mousePos.Y))
                    };
                    var relPoint = Normalization.NormalizeValue(p2, new Rect(0, 0, Model.VideoFeedModel.ImageInfo.WindowSize.Width, Model.VideoFeedModel.ImageInfo.WindowSize.Height), Model.DigitalZoomModel.ActualZoomRectangle);
                    relPoint = new Point
                    {
                        X = Math.Min(1, Math.Max(0, relPoint.X)),
                        Y = Math.Min(1, Math.Max(0, relPoint.Y))
                    };
                    p2 = Normalization.DeNormalizeValue(relPoint, new Rect(0, 0, Model.VideoFeedModel.ImageInfo.WindowSize.Width, Model.VideoFeedModel.ImageInfo.WindowSize.Height), Model.DigitalZoomModel.ActualZoomRectangle);
                }

                // The rectangle is built from the press point and the clamped point in either
                // order. For example, a press at (100,80) and a point at (40,120) give left 40,
                // top 80, width 60, height 40.
                var minX = Math.Min(_mouseDownPoint.X, p2.X);
                var minY = Math.Min(_mouseDownPoint.Y, p2.Y);
                var width = Math.Max(_mouseDownPoint.X, p2.X) - minX;
                var height = Math.Max(_mouseDownPoint.Y, p2.Y) - minY;

                Canvas.SetLeft(_rectangle, minX);
                Canvas.SetTop(_rectangle, minY);
                _rectangle.Width = width;
                _rectangle.Height = height;
            }

            UpdateCursor(mousePos);
        }

        private void RectangleHandler_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Model == null)
                return;

            // A release without a matching in-image press, such as one after a press outside the
            // image, only refreshes the cursor.
            if (!_mouseDown) // ignore left over mouse up from last time
            {
                UpdateCursor(e.GetPosition(this));
                return;
            }

            _mouseDown = false;
            _rectangle.Visibility = Visibility.Hidden;

            // Size is compared with the control's current ActualWidth and ActualHeight. Any
            // difference drops both the rectangle and the click fallback.
            if (_mouseDownControlSize != new Size(ActualWidth, ActualHeight))
            {
                // Ignore - control has been resized after mouse down, making the current rectangle useless
                _rectangleOperationInProgress = false;
            }
            else if (_rectangleOperationInProgress)
            {
                _rectangleOperationInProgress = false;
                // The rectangle is read back from the canvas position and size last set during the
                // drag. It is then normalized against the image viewport before being handed to
                // the PTZ model.
                var rect = new Rect
                {
                    X = Canvas.GetLeft(_rectangle),
                    Y = Canvas.GetTop(_rectangle),
                    Width = _rectangle.Width,
                    Height = _rectangle.Height
                };

                // convert to relative
                var relativeRectangle = Normalization.NormalizeValue(rect, Model.VideoFeedModel.ImageInfo.ImageViewport.ToRect());

                Model.PtzModel.HandleRectagleOperation(relativeRectangle);
            }
            else
            {
                // If the press was released without passing the drag threshold, it is handled as a
                // centre click at the release position.
                var mousePos = e.GetPosition(this);
                var relativePoint = PtzOverlayControl.PointToRelative(Model, mousePos);

                Model.PtzModel.HandleCenterOperation(relativePoint);
            }

            // The in-progress flag has already been cleared on every branch, so this update
            // reverts from the in-progress cursor.
            UpdateCursor(e.GetPosition(this));

            ReleaseMouseCapture();
        }

        /// <summary>
        /// Preview events run before the bubbling MouseLeftButtonDown, so the click count is
        /// current when the other handlers run.
        /// </summary>
        private void RectangleHandler_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                _mousePressedCount = e.ClickCount;
        }

        #endregion

        #region Private methods

        private void UpdateCursor(Point mousePosition)
        {
            if (!_mouseHasBeenUpAfterInitialization)
            {
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                    return;
                _mouseHasBeenUpAfterInitialization = true;
            }

            Cursor newCursor = null;
            // While a drag is running, the in-progress cursor is shown wherever the pointer is,
            // even outside the image.
            if (_rectangleOperationInProgress)
                newCursor = _rectangleInProgressCursor;
            else if (PtzOverlayControl.IsPointOverImageArea(Model, mousePosition))
                newCursor = _rectangleCursor;

            if (_currentCursor != newCursor)
            {
                _currentCursor = newCursor;
                Cursor = _currentCursor;
            }
        }

        #endregion
    }
}
