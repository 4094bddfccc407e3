/*
 * Drives continuous pan and tilt from the mouse. While the left button is held, the pointer's
 * offset from the center of the window becomes a joystick vector from -1 to 1 on each axis, sent
 * to the PTZ model on the press and on every move. Releasing the button or losing capture ends the
 * drag and sends (0, 0). The cursor is one of 32 arrows pointing from the control's center toward
 * the pointer, taken from the active set during a drag and from the inactive set otherwise, as
 * chosen by GetCursor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PTZOverlay.Handlers
{
    /// <summary>Interaction logic for VirtualJoystickPtzModeHandler.xaml</summary>
    public partial class VirtualJoystickPtzModeHandler : Grid
    {
        private bool _mouseHasBeenUpAfterInitialization = false;
        private bool _virtualJoystickOperationInProgress = false;
        private static List<Cursor> _cursorsInactive = new();
        private static List<Cursor> _cursorsActive = new();
        private Cursor _currentCursor;

        private MainModel Model => DataContext as MainModel;

        /// <summary>
        /// Both lists hold 32 cursors loaded once for all instances; GetCursor counts indices
        /// clockwise from straight up, so the numbered files have to follow that order.
        /// </summary>
        static VirtualJoystickPtzModeHandler()
        {
            // Add all the cursors, starting with the one pointing directly up
            _cursorsInactive = Enumerable.Range(0, 32).Select(x => new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/VideoOS.UI.Common.WPF.VideoPlayer;component/Resources/PTZ/VirtualJoystickCursors/VJ_black_" + x.ToString("00", CultureInfo.InvariantCulture) + ".cur")).Stream)).ToList();
            _cursorsActive = Enumerable.Range(0, 32).Select(x => new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/VideoOS.UI.Common.WPF.VideoPlayer;component/Resources/PTZ/VirtualJoystickCursors/VJ_blue_" + x.ToString("00", CultureInfo.InvariantCulture) + ".cur")).Stream)).ToList();
        }

        public VirtualJoystickPtzModeHandler()
        {
            InitializeComponent();
        }

        private void VirtualJoystickPtzModeHandler_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Model == null)
                return;
            Point mousePoint = e.GetPosition(this);
            _virtualJoystickOperationInProgress = true;
            CaptureMouse();
            UpdateCursor(mousePoint);
            PerformVirtualJoystickOperation(mousePoint);
        }

        private void VirtualJoystickPtzModeHandler_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (Model == null)
                return;

            Point mousePoint = e.GetPosition(this);
            UpdateCursor(mousePoint);
            if (_virtualJoystickOperationInProgress)
                PerformVirtualJoystickOperation(mousePoint);
        }

        private void VirtualJoystickPtzModeHandler_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            EndVirtualJoystickOperation(e.GetPosition(this));
        }

        private void VirtualJoystickPtzModeHandler_OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            EndVirtualJoystickOperation(e.GetPosition(this));
        }

        private void EndVirtualJoystickOperation(Point mousePosition)
        {
            if (Model == null)
                return;

            // The flag is cleared before PerformVirtualJoystickOperation so that it takes the stop
            // branch and sends (0, 0); a LostMouseCapture raised by ReleaseMouseCapture then finds
            // no drag and only updates the cursor.
            if (_virtualJoystickOperationInProgress)
            {
                _virtualJoystickOperationInProgress = false;
                PerformVirtualJoystickOperation(mousePosition);
                ReleaseMouseCapture();
            }
            UpdateCursor(mousePosition);
        }

        private void UpdateCursor(Point mousePosition)
        {
            if (!_mouseHasBeenUpAfterInitialization) // Ignore UpdateCursor, while the left mouse button is pressed down when program is initializing
            {
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                    return;

                _mouseHasBeenUpAfterInitialization = true;
            }

            Cursor newCursor = GetCursor(mousePosition, _virtualJoystickOperationInProgress ? _cursorsActive : _cursorsInactive);

            if (_currentCursor != newCursor)
            {
                _currentCursor = newCursor;
                Cursor = _currentCursor;
            }
        }

        private void PerformVirtualJoystickOperation(Point mousePosition)
        {
            if (_virtualJoystickOperationInProgress)
            {
                // With no viewport yet, nothing is sent, even during a drag.
                if (Model.VideoFeedModel.ImageInfo.ImageViewport != Int32Rect.Empty)
                {
                    double adjustedMousePositionX = (mousePosition.X - Model.VideoFeedModel.ImageInfo.WindowSize.Width / 2);
                    double adjustedMousePositionY = (mousePosition.Y - Model.VideoFeedModel.ImageInfo.WindowSize.Height / 2);
                    // Offsets are scaled against half of the viewport's smaller side, so that
                    // distance from the window center is full deflection; e.g. an 800x600 viewport
                    // gives a range of 300 pixels.
                    double rangeAdjustment = Math.Min(Model.VideoFeedModel.ImageInfo.ImageViewport.Width / 2.0, Model.VideoFeedModel.ImageInfo.ImageViewport.Height / 2.0);
                    double normalizedMousePositionX = Normalization.NormalizeValue(adjustedMousePositionX, -rangeAdjustment, rangeAdjustment, -1, 1);
                    double normalizedMousePositionY = Normalization.NormalizeValue(adjustedMousePositionY, -rangeAdjustment, rangeAdjustment, -1, 1);

                    // Points beyond the range, such as those near the corners, are clamped to full
                    // deflection of -1 or 1.
                    normalizedMousePositionX = Math.Min(1, Math.Max(-1, normalizedMousePositionX));
                    normalizedMousePositionY = Math.Min(1, Math.Max(-1, normalizedMousePositionY));

                    Model.PtzModel.HandleVirtualJoystickOperation(normalizedMousePositionX, normalizedMousePositionY);
                }
            }
            else
            {
                // Outside a drag, the only command sent is a stop.
                Model.PtzModel.HandleVirtualJoystickOperation(0, 0);
            }
        }

        private Cursor GetCursor(Point point, List<Cursor> cursors)
        {
            var height = ActualHeight / 2;
            var width = ActualWidth / 2;
            double angle;
            // Angle of the pointer around the control's center, turned so that 0 degrees points up
            // and values grow clockwise on screen; e.g. straight above gives 0, straight right
            // gives 90, and the exact center gives -90.
            angle = Math.Atan2(height - point.Y, width - point.X) * (180 / Math.PI) - 90;

            // Maps the range into 0..360; e.g. -90 becomes 270.
            if (angle < 0) angle += 360;
            // We need to add half of the size of image to have the cursor direction like screen coordinates
            angle = angle + (360.0 / cursors.Count / 2);
            // Wraps angles of 360 and past back to index 0, so the index stays inside the list.
            if (angle >= 360) angle -= 360;
            // Each cursor covers 360 / 32 = 11.25 degrees centered on its direction; e.g. pointing
            // right, 90 + 5.625 = 95.625 gives index 8, and 357 wraps to 2.625 and index 0.
            var index = (int) (angle / (360.0 / cursors.Count));
            return cursors[index];
        }
    }
}
