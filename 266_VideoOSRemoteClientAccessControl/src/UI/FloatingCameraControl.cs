/*
 * Shows a camera view in a separate borderless, topmost, transparent window placed over the screen
 * area this element occupies, instead of inside its own visual tree. The window and its
 * CameraUserControl are created on Loaded and closed on Unloaded. UpdateUI moves, sizes, shows or
 * hides the window and is rerun from measuring, visibility changes, loading and Cameras changes.
 * The window is shown only when there are cameras, the element is visible and its measured size is
 * nonzero; otherwise the inner control gets an empty camera list and the window is hidden. A
 * camera picked in the inner control is mapped back to its CameraViewModel and written to
 * SelectedCamera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using VideoOS.Platform;
using VideoOS.RemoteClient.AccessControl.ViewModel;

namespace VideoOS.RemoteClient.AccessControl.UI
{
    public class FloatingCameraControl : FrameworkElement
    {
        /// <summary>
        /// Floating window holding the camera control; null before Loaded and after Unloaded, which
        /// makes UpdateUI do nothing.
        /// </summary>
        private Window _host;
        private CameraUserControl _cameraUserControl;

        #region Dependency properties

        public static readonly DependencyProperty CamerasProperty =
            DependencyProperty.Register("Cameras", typeof(List<CameraViewModel>), typeof(FloatingCameraControl),
                new PropertyMetadata(new List<CameraViewModel>(), PropertyChanged));

        /// <summary>
        /// No change callback, so selection flows only from the inner control to this property and
        /// not the other way.
        /// </summary>
        public static readonly DependencyProperty SelectedCameraProperty =
            DependencyProperty.Register("SelectedCamera", typeof(CameraViewModel), typeof(FloatingCameraControl), new PropertyMetadata(null));

        public static readonly DependencyProperty BackgroundColorProperty =
            DependencyProperty.Register("BackgroundColor", typeof(Color), typeof(FloatingCameraControl), new PropertyMetadata(Colors.White, BackgroundColorPropertyChanged));

        public CameraViewModel SelectedCamera
        {
            get { return (CameraViewModel)GetValue(SelectedCameraProperty); }
            set { SetValue(SelectedCameraProperty, value); }
        }

        public List<CameraViewModel> Cameras
        {
            get { return (List<CameraViewModel>)GetValue(CamerasProperty); }
            set { SetValue(CamerasProperty, value); }
        }

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }
        #endregion

        public FloatingCameraControl()
        {
            IsVisibleChanged += FloatingCameraControl_IsVisibleChanged;
            Loaded += FloatingCameraControl_Loaded;
            Unloaded += FloatingCameraControl_Unloaded;
        }

        /// <summary>
        /// Takes all available space but maps an infinite dimension to 0, so an unconstrained
        /// element measures as zero and UpdateUI hides the window; available 400 x Infinity gives
        /// 400 x 0.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            base.MeasureOverride(availableSize);
            var size = new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
            UpdateUI(size);
            return size;
        }
        private void FloatingCameraControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateUI(DesiredSize);
        }

        /// <summary>
        /// Each load builds a fresh window and control because Unloaded closes and discards both.
        /// </summary>
        private void FloatingCameraControl_Loaded(object sender, RoutedEventArgs e)
        {
            _host = new Window();
            _host.WindowStyle = WindowStyle.None;
            _host.ShowInTaskbar = false;
            _host.Topmost = true;
            _host.WindowStartupLocation = WindowStartupLocation.Manual;
            // WPF allows transparency only with WindowStyle.None, set above, and only before the
            // window is first shown.
            _host.AllowsTransparency = true;
            _host.Background = new SolidColorBrush(BackgroundColor);
            _host.FlowDirection = FlowDirection;
            _cameraUserControl = new CameraUserControl();
            // The inner control leaves the selection empty until the user picks a camera.
            _cameraUserControl.AutoSelectFirstCamera = false;
            _cameraUserControl.SelectedCameraChanged += _cameraUserControl_SelectedCameraChanged;
            _cameraUserControl.FlowDirection = FlowDirection;
            UpdateUI(DesiredSize);
        }

        private void _cameraUserControl_SelectedCameraChanged(object sender, EventArgs e)
        {
            // Matched by ObjectId; if no CameraViewModel in Cameras has that id, SelectedCamera
            // becomes null.
            if (_cameraUserControl.SelectedCamera == null)
                SelectedCamera = null;
            else
                SelectedCamera = Cameras.FirstOrDefault(c => c.Id.ObjectId == _cameraUserControl.SelectedCamera.ObjectId);
        }

        private void FloatingCameraControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_cameraUserControl != null)
            {
                _cameraUserControl.SelectedCameraChanged -= _cameraUserControl_SelectedCameraChanged;
                _cameraUserControl.Close();
                _cameraUserControl = null;
            }

            if (_host != null)
            {
                _host.Close();
                _host = null;
            }
        }

        private void UpdateUI(Size desiredSize)
        {
            // The containing window is made the owner when the floating window is shown, so it
            // stays in front of that window and is minimized and closed with it.
            Window owner = Window.GetWindow(this);
            if (_host != null && _cameraUserControl != null)
            {
                if (Cameras != null && Cameras.Any() && IsVisible && desiredSize.Width != 0 && desiredSize.Height != 0)
                {
                    // The window is moved or resized only when its position, size or visibility
                    // differ from the element's current screen rectangle.
                    var origin = PointToScreen(new Point(0, 0));
                    if (_host.Left != origin.X ||
                        _host.Top != origin.Y ||
                        _host.Width != ActualWidth ||
                        _host.Height != ActualHeight ||
                        !_host.IsVisible)
                    {
                        // In right-to-left layout the element's local origin maps to its right
                        // edge on screen, so the width is subtracted; an origin X of 900 and a
                        // width of 300 put Left at 600.
                        _host.Left = (FlowDirection == FlowDirection.RightToLeft) ? origin.X - desiredSize.Width : origin.X;
                        _host.Top = origin.Y;
                        _host.Width = desiredSize.Width;
                        _host.Height = desiredSize.Height;
                        // Content is attached and the camera list pushed only on the transition
                        // from hidden to shown.
                        if (!_host.IsVisible && _host.Width > 0 && _host.Height > 0)
                        {
                            _host.Content = _cameraUserControl;
                            _cameraUserControl.UpdateUI(enableFrames: true, time: DateTime.Now, incomingSelectedCameras: Cameras.Select(c => c.Id).ToList());
                            _host.Owner = owner;
                            _host.Show();
                        }
                    }
                    // While the window stays shown, the camera list is pushed again through a task
                    // on the UI thread's scheduler rather than inline in the layout pass.
                    TaskScheduler.FromCurrentSynchronizationContext().ExecuteOnceDeferred(UpdateCameraControl);
                }
                else
                {
                    // Hidden path: the inner control gets an empty camera list both before its
                    // content is removed and again after the window is hidden.
                    _cameraUserControl.UpdateUI(enableFrames: true, time: DateTime.Now, incomingSelectedCameras: new List<FQID>());
                    _host.Content = null;
                    _host.Hide();
                    _cameraUserControl.UpdateUI(enableFrames: true, time: DateTime.Now, incomingSelectedCameras: new List<FQID>());
                }
            }
        }

        private void UpdateBackgroundColor()
        {
            if (_host != null)
                _host.Background = new SolidColorBrush(BackgroundColor);
        }

        private void UpdateCameraControl()
        {
            if (_cameraUserControl != null)
                _cameraUserControl.UpdateUI(enableFrames: true, time: DateTime.Now, incomingSelectedCameras: Cameras.Select(c => c.Id).ToList());
        }

        /// <summary>
        /// Replacing the Cameras list reruns UpdateUI with the last measured size; adding to or
        /// removing from the same list instance does not raise this callback.
        /// </summary>
        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as FloatingCameraControl).UpdateUI((d as FloatingCameraControl).DesiredSize);
        }

        private static void BackgroundColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as FloatingCameraControl).UpdateBackgroundColor();
        }
    }
}
