/*
 * Turns left-button gestures over the video into PTZ commands. A click on the image area asks the
 * PTZ model to center on that point, while a drag of more than 5 pixels shows _scaleZoomControl
 * and sets a zoom value from the vertical distance moved. Mouse down captures the mouse and stores
 * the press point and the control size. Mouse move starts and updates the drag, and mouse up
 * decides which command, if any, is sent. The cursor switches between the center cursor over the
 * image, no cursor during a drag and the default elsewhere.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PtzOverlay;
using VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PTZOverlay.Handlers;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PTZOverlay.Handlers
{
    /// <summary>Interaction logic for ScaleZoomPtzModeHandler.xaml</summary>
    public partial class ScaleZoomPtzModeHandler : Canvas
    {
        private bool _mouseHasBeenUpAfterInitialization = false;
        private bool _mouseDown = false;
        private bool _scaleZoomOperationInProgress = false;
        private Point _mouseDownPoint;
        private Size _mouseDownControlSize = Size.Empty;
        private Point _scaleZoomOperationStartPoint = new Point();
        private Cursor _currentCursor;
        /// <summary>
        /// Loaded once from the assembly's resources and shared by all instances.
        /// </summary>
        private static Cursor _centerCursor = new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/VideoOS.UI.Common.WPF.VideoPlayer;component/Resources/PTZ/Center.cur")).Stream);

        private MainModel Model => DataContext as MainModel;

        public ScaleZoomPtzModeHandler()
        {
            InitializeComponent();
        }

        private void RectangleHandler_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Model == null)
                return;
            if (_mouseDown) // Ignore if already down (should hopefully not happen)
                return;

            _mouseDownPoint = e.GetPosition(this);
            // Compared on release; a size change between press and release cancels the gesture
            // without a command.
            _mouseDownControlSize = new Size(ActualWidth, ActualHeight);
            // Presses outside the image area are ignored, so no capture and no command follow from
            // them.
            if (PtzOverlayControl.IsPointOverImageArea(Model, _mouseDownPoint))
            {
                CaptureMouse();
                _mouseDown = true;
                _scaleZoomOperationInProgress = false;
            }
        }

        private void RectangleHandler_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Model == null)
                return;

            var currentMousePoint = e.GetPosition(this);

            if (!_mouseDown)
            {
                UpdateCursor(currentMousePoint);
                return;
            }

            if (!_scaleZoomOperationInProgress)
            {
                // Movement of more than 5 pixels on either axis turns the press into a scale-zoom
                // drag; smaller jitter still counts as a click.
                if (Math.Abs(currentMousePoint.X - _mouseDownPoint.X) > 5 || Math.Abs(currentMousePoint.Y - _mouseDownPoint.Y) > 5)
                {
                    _scaleZoomOperationInProgress = true;
                    _scaleZoomOperationStartPoint = currentMousePoint;
                    _scaleZoomControl.Visibility = Visibility.Visible;
                    // The dial starts at the zoom the model reports now.
                    _scaleZoomControl.Value = GetCurrentZoomValue();

                    // Move the ScaleZoomControl to the position of the mouse
                    var offset = _scaleZoomControl.GetNeedleCenterOffset();
                    double moveX = currentMousePoint.X - offset.X;
                    double moveY = currentMousePoint.Y - offset.Y;
                    // The bounds passed keep the whole control inside the window, so a press near
                    // an edge doesn't push it off screen.
                    moveX = moveX.AdjustToBounds(0, Model.VideoFeedModel.ImageInfo.WindowSize.Width - _scaleZoomControl.ActualWidth);
                    moveY = moveY.AdjustToBounds(0, Model.VideoFeedModel.ImageInfo.WindowSize.Height - _scaleZoomControl.ActualHeight);
                    Canvas.SetLeft(_scaleZoomControl, moveX);
                    Canvas.SetTop(_scaleZoomControl, moveY);
                }
            }

            if (_scaleZoomOperationInProgress)
            {
                var currentZoomValue = GetCurrentZoomValue(); // 0 <= zoomValue <= 1
                // Calculate the value of the scale zoom
                var pixelDistanceFromScaleZoomStart = _scaleZoomOperationStartPoint.Y - currentMousePoint.Y; // -y is up on the screen
                // The upward drag is added to the model's current zoom as a fraction of
                // ScaleHeight; e.g. zoom 0.2, ScaleHeight 200 and 50 px upward give 0.2 + 0.25 =
                // 0.45, and a downward drag lowers the value.
                var newDistanceMade = currentZoomValue + pixelDistanceFromScaleZoomStart / _scaleZoomControl.ScaleHeight;
                _scaleZoomControl.Value = newDistanceMade;
            }

            UpdateCursor(currentMousePoint);
        }

        private double GetCurrentZoomValue()
        {
            double zoomValue = 0;
            // With no zoom rectangle the value is 0; otherwise the smaller side counts, e.g. a
            // rectangle of 0.5 by 0.4 gives 1 - 0.4 = 0.6.
            if (Model.DigitalZoomModel.ActualZoomRectangle != Rect.Empty)
            {
                zoomValue = 1 - Math.Min(Model.DigitalZoomModel.ActualZoomRectangle.Width, Model.DigitalZoomModel.ActualZoomRectangle.Height); // The value is in the range from 0..1 where 0 is 1x zoom and 1 is maximum optical zoom
            }
            return zoomValue;
        }

        private void RectangleHandler_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (Model == null)
                return;

            if (!_mouseDown)
            {
                UpdateCursor(e.GetPosition(this));
                return;
            }
            _mouseDown = false;

            _scaleZoomControl.Visibility = Visibility.Hidden;
            if (_mouseDownControlSize != new Size(ActualWidth, ActualHeight)) // If the size has changed, a new image have likely been rendered without proper callback, so start over
            {
                _scaleZoomOperationInProgress = false;
            }
            else if (_scaleZoomOperationInProgress)
            {
                _scaleZoomOperationInProgress = false;
                var mouseDownRelative = PtzOverlayControl.PointToRelative(Model, _mouseDownPoint);
                // The zoom is sent together with the press point, the place where the gesture
                // began, not the release point.
                Model.PtzModel.HandleScaleZoomOperation(mouseDownRelative, _scaleZoomControl.Value);
            }
            else
            {
                // A release without a drag is a click and centers the camera on the release point.
                var mousePointRelative = PtzOverlayControl.PointToRelative(Model, e.GetPosition(this));
                Model.PtzModel.HandleCenterOperation(mousePointRelative);
            }

            // Runs after the flags are cleared, so the cursor returns from hidden to the center or
            // default cursor before capture is released.
            UpdateCursor(e.GetPosition(this));
            ReleaseMouseCapture();
        }

        private void UpdateCursor(Point mousePosition)
        {
            if (!_mouseHasBeenUpAfterInitialization) // Ignore UpdateCursor, while the left mouse button is pressed down when program is initializing
            {
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                    return;

                _mouseHasBeenUpAfterInitialization = true;
            }

            Cursor newCursor = null;

            // None hides the pointer while the dial is shown; a null cursor leaves the control
            // with its default cursor.
            if (_scaleZoomOperationInProgress)
                newCursor = Cursors.None;

            if (PtzOverlayControl.IsPointOverImageArea(Model, mousePosition) && !_scaleZoomOperationInProgress)
                newCursor = _centerCursor;

            // Assigns only on a change, so the same cursor isn't set again on every mouse move.
            if (_currentCursor != newCursor)
            {
                _currentCursor = newCursor;
                Cursor = _currentCursor;
            }
        }
    }
}
