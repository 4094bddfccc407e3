/*
 * Code-behind for a pan-tilt-zoom button overlay. It turns button presses into camera commands on
 * the PtzModel of the MainModel found in DataContext. Each direction and zoom button starts a move
 * when pressed and stops the same move when released, with the mouse captured in between. Home
 * sends one step command on press. UpdateButtons shows, hides or blocks clicks on the buttons from
 * the pan, tilt and zoom modes and runs whenever DataContext changes. SetScale resizes the whole
 * overlay around its bottom-left corner.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.Utils.Automation;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.PtzOverlay
{
    public partial class PtzButtonsControl
    {
        /// <summary>
        /// Starts at 1, which matches having no transform, so a first SetScale(1) leaves
        /// RenderTransform untouched.
        /// </summary>
        private double _currentScale = 1;

        public PtzButtonsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when DataContext is not a MainModel, so every handler checks it before sending a
        /// command and does nothing while no model is set.
        /// </summary>
        private MainModel Model => DataContext as MainModel;

        private void PtzButtonsControl_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the second and later presses of a multi-click as handled stops them from
            // bubbling to ancestor elements. Single presses still pass through to the button
            // handlers.
            if (e.ClickCount > 1)
                e.Handled = true;
        }

        private void PtzButtonsControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The new model's modes are applied at once. In this class this is the only call to
            // UpdateButtons, so later mode changes show only when some caller runs the public
            // UpdateButtons again.
            UpdateButtons();
        }

        private void UpLeft_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each direction passes the same PtzMoveAction to its down and up handlers, so the
            // stop command always names the move that was started.
            HandleMouseDown(sender as IInputElement, e, PtzMoveAction.UpLeft);
        }

        private void UpLeft_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseUp(sender as IInputElement, e, PtzMoveAction.UpLeft);
        }

        private void Up_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMouseDown(sender as IInputElement, e, PtzMoveAction.Up);
        }

        private void Up_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseUp(sender as IInputElement, e, PtzMoveAction.Up);
        }

        private void UpRight_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMouseDown(sender as IInputElement, e, PtzMoveAction.UpRight);
        }

        private void UpRight_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseUp(sender as IInputElement, e, PtzMoveAction.UpRight);
        }

        private void Left_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMouseDown(sender as IInputElement, e, PtzMoveAction.Left);
        }

        private void Left_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseUp(sender as IInputElement, e, PtzMoveAction.Left);
        }

        private void Right_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMouseDown(sender as IInputElement, e, PtzMoveAction.Right);
        }

        private void Right_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseUp(sender as IInputElement, e, PtzMoveAction.Right);
        }

        private void DownLeft_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMouseDown(sender as IInputElement, e, PtzMoveAction.DownLeft);
        }

        private void DownLeft_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseUp(sender as IInputElement, e, PtzMoveAction.DownLeft);
        }

        private void Down_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMouseDown(sender as IInputElement, e, PtzMoveAction.Down);
        }

        private void Down_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseUp(sender as IInputElement, e, PtzMoveAction.Down);
        }

        private void DownRight_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMouseDown(sender as IInputElement, e, PtzMoveAction.DownRight);
        }

        private void DownRight_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseUp(sender as IInputElement, e, PtzMoveAction.DownRight);
        }

        private void ZoomIn_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMouseDown(sender as IInputElement, e, PtzMoveAction.In);
        }

        private void ZoomIn_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseUp(sender as IInputElement, e, PtzMoveAction.In);
        }

        private void ZoomOut_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleMouseDown(sender as IInputElement, e, PtzMoveAction.Out);
        }

        private void ZoomOut_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HandleMouseUp(sender as IInputElement, e, PtzMoveAction.Out);
        }

        private void Home_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Home is a one-shot step. It has no release handler and no mouse capture, unlike the
            // continuous moves.
            if (Model != null)
                Model.PtzModel.HandleMoveStepOperation(PtzMoveAction.Home);
        }

        private void HandleMouseDown(IInputElement sender, MouseButtonEventArgs mouseButtonEventArgs,
             PtzMoveAction moveAction)
        {
            // Capture is taken before the move starts so that the matching MouseLeftButtonUp
            // reaches this same element even if the pointer has left the button. Without it,
            // releasing elsewhere would never send the stop command and the camera would keep
            // moving. Capture is taken even when Model is null, and HandleMouseUp releases it in
            // that case as well.
            sender.CaptureMouse();
            if (Model != null)
                Model.PtzModel.HandleMoveStartOperation(moveAction);
        }

        private void HandleMouseUp(IInputElement sender, MouseButtonEventArgs mouseButtonEventArgs,
            PtzMoveAction moveAction)
        {
            // The stop command goes out first, and capture is released afterwards, whether or not
            // a model is present.
            if (Model != null)
                Model.PtzModel.HandleMoveStopOperation(moveAction);
            sender.ReleaseMouseCapture();
        }

        public void SetScale(double scale)
        {
            // The 1e-10 tolerance treats nearly equal doubles as unchanged. This avoids building a
            // new transform when the scale has not really changed, for example 1.0 against
            // 1.0000000000001.
            if (Math.Abs(scale - _currentScale) > 0.0000000001)
            {
                _currentScale = scale;
                // A render transform changes only drawing, not layout, so the space the parent
                // gives the control stays the same at any scale.
                RenderTransform = new ScaleTransform(scale, scale);
                // (0, 1) is the bottom-left corner in relative coordinates, so that corner stays
                // fixed. At scale 2, a 100×100 overlay grows up and to the right.
                RenderTransformOrigin = new Point(0, 1);
            }
        }

        public void UpdateButtons()
        {
            if (Model == null)
                return;

            // Only when both pan and tilt are Disabled is the whole pan/tilt group hidden, Home
            // included.
            if (Model.PtzModel.PanButtonsMode == PtzButtonsMode.Disabled && Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Disabled)
            {
                // Hidden keeps the group's layout space, unlike Collapsed, so the zoom buttons do
                // not shift.
                _panTiltHomeButtons.Visibility = Visibility.Hidden;
            }
            else
            {
                _panTiltHomeButtons.Visibility = Visibility.Visible;

                // Visibility for left disk
                _leftButton.Visibility = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Disabled
                    ? Visibility.Hidden
                    : Visibility.Visible;
                // Any pan mode other than Disabled shows the button, but only Enabled makes it
                // clickable. Any other mode leaves it visible but inert.
                _leftButton.IsHitTestVisible = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Enabled;

                // Visibility for up left disk
                _upLeftButton.Visibility =
                    Model.PtzModel.PanButtonsMode == PtzButtonsMode.Disabled ||
                    Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Disabled ? Visibility.Hidden : Visibility.Visible;
                // Diagonals need both axes. With pan Enabled and tilt Disabled the button is
                // hidden. With pan Enabled and tilt in any mode other than Disabled or Enabled it
                // is shown but not clickable.
                _upLeftButton.IsHitTestVisible = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Enabled
                                                 && Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Enabled;

                // Visibility for up disk
                _upButton.Visibility = Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Disabled
                    ? Visibility.Hidden
                    : Visibility.Visible;
                _upButton.IsHitTestVisible = Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Enabled;

                // Visibility for up right disk
                _upRightButton.Visibility = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Disabled ||
                                            Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Disabled
                    ? Visibility.Hidden
                    : Visibility.Visible;
                _upRightButton.IsHitTestVisible = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Enabled
                                                  && Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Enabled;

                // Visibility for right disk
                _rightButton.Visibility = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Disabled
                    ? Visibility.Hidden
                    : Visibility.Visible;
                _rightButton.IsHitTestVisible = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Enabled;

                // Visibility for down right disk
                _downRightButton.Visibility = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Disabled ||
                                              Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Disabled
                    ? Visibility.Hidden
                    : Visibility.Visible;
                _downRightButton.IsHitTestVisible = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Enabled &&
                                                    Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Enabled;

                // Visibility for down disk
                _downButton.Visibility = Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Disabled
                    ? Visibility.Hidden
                    : Visibility.Visible;
                _downButton.IsHitTestVisible = Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Enabled;

                // Visibility for down left disk
                _downLeftButton.Visibility = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Disabled ||
                                             Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Disabled
                    ? Visibility.Hidden
                    : Visibility.Visible;
                _downLeftButton.IsHitTestVisible = Model.PtzModel.PanButtonsMode == PtzButtonsMode.Enabled &&
                                                   Model.PtzModel.TiltButtonsMode == PtzButtonsMode.Enabled;

                // Visibility for home button
                _homeButton.Visibility = Visibility.Visible;
                // Home is shown and clickable whenever at least one of pan or tilt is not
                // Disabled, whatever the modes of the other buttons.
                _homeButton.IsHitTestVisible = true;
            }

            // Visibility for Zoom buttons
            if (Model.PtzModel.ZoomButtonsMode == PtzButtonsMode.Disabled)
            {
                // Zoom is handled apart from pan and tilt, so the zoom group can be hidden while
                // the direction buttons stay, and the other way round.
                _zoomButtons.Visibility = Visibility.Hidden;
            }
            else
            {
                // The zoom buttons' own Visibility is not set here. Only the group's visibility
                // and each button's hit-testing follow the zoom mode.
                _zoomButtons.Visibility = Visibility.Visible;

                // Hit testing for Zoom out button
                _zoomOutButton.IsHitTestVisible = Model.PtzModel.ZoomButtonsMode == PtzButtonsMode.Enabled;

                // Hit testing for Zoom in button
                _zoomInButton.IsHitTestVisible = Model.PtzModel.ZoomButtonsMode == PtzButtonsMode.Enabled;
            }
        }
    }
}
