/*
 * Shows camera video by hosting a CameraUserControl that is built when this control loads and
 * closed when it unloads. The CameraIds, LiveMode and PlaybackDateTime dependency properties share
 * one change callback, which pushes all three values into the inner control together. The inner
 * control's camera selection flows back out through SelectedCamera. MeasureOverride can force the
 * height to follow the width through ImageSizeRatio.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.RemoteClient.AccessControl.ViewModel;

namespace VideoOS.RemoteClient.AccessControl.UI
{
    /// <summary>
    /// Client.VideControl is really slow to build and to destroy so we do the rendering to a user control and keep that one instead
    /// </summary>
    public class CameraControl : ContentControl
    {
        /// <summary>
        /// Changing this, LiveMode or PlaybackDateTime re-sends all three values to the inner
        /// control, not only the one that changed.
        /// </summary>
        public static readonly DependencyProperty CameraIdsProperty =
            DependencyProperty.Register("CameraIds", typeof(List<FQID>), typeof(CameraControl), new PropertyMetadata(null, PropertyChanged));

        public static readonly DependencyProperty LiveModeProperty =
            DependencyProperty.Register("LiveMode", typeof(bool), typeof(CameraControl), new FrameworkPropertyMetadata(true, PropertyChanged));

        /// <summary>
        /// The default is evaluated once, when the static field is initialised, so it is that
        /// moment's time rather than the time each control is created.
        /// </summary>
        public static readonly DependencyProperty PlaybackDateTimeProperty =
            DependencyProperty.Register("PlaybackDateTime", typeof(DateTime), typeof(CameraControl), new FrameworkPropertyMetadata(DateTime.Now, PropertyChanged));

        /// <summary>
        /// Has no change callback; it is written from the inner control's selection event and only
        /// read by bindings.
        /// </summary>
        public static readonly DependencyProperty SelectedCameraProperty =
            DependencyProperty.Register("SelectedCamera", typeof(FQID), typeof(CameraControl), new PropertyMetadata(null));

        private CameraUserControl _cameraUserControl;

        public CameraControl()
        {
            // Keeps keyboard tab navigation from stopping on this wrapper itself.
            KeyboardNavigation.SetIsTabStop(this, false);
            Loaded += CameraControl_Loaded;
            Unloaded += CameraControl_Unloaded;
        }

        public List<FQID> CameraIds
        {
            get => (List<FQID>)GetValue(CameraIdsProperty);
            set => SetValue(CameraIdsProperty, value);
        }

        public FQID SelectedCamera
        {
            get => (FQID)GetValue(SelectedCameraProperty);
            set => SetValue(SelectedCameraProperty, value);
        }

        public DateTime PlaybackDateTime
        {
            get => (DateTime)GetValue(PlaybackDateTimeProperty);
            set => SetValue(PlaybackDateTimeProperty, value);
        }

        public bool LiveMode
        {
            get => (bool)GetValue(LiveModeProperty);
            set => SetValue(LiveModeProperty, value);
        }

        /// <summary>
        /// A plain CLR property, so setting it does not trigger a new measure pass on its own.
        /// </summary>
        public double ImageSizeRatio { get; set; }

        protected override Size MeasureOverride(Size availableSize)
        {
            // With a positive ratio the height is derived from the width, e.g. width 400 and ratio
            // 0.75 give height 300; zero or negative keeps the offered height.
            availableSize = new Size(availableSize.Width, ImageSizeRatio > 0 ? availableSize.Width * ImageSizeRatio : availableSize.Height);

            var ret = base.MeasureOverride(availableSize);
            // When both dimensions are finite the control claims the whole adjusted size;
            // otherwise it falls back to the child's desired size, since an infinite size cannot
            // be returned.
            if (!double.IsInfinity(availableSize.Width) && !double.IsInfinity(availableSize.Height))
                return availableSize;

            return ret;
        }

        private void CameraControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A fresh inner control is built on every load, so each unload/load cycle creates a
            // new video control.
            _cameraUserControl = new CameraUserControl();
            _cameraUserControl.SelectedCameraChanged += _cameraUserControl_SelectedCameraChanged;
            Content = _cameraUserControl;
            // Pushes the current property values, because changes made before loading were dropped
            // while the inner control was null.
            UpdateCameraControl();
        }

        private void CameraControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _cameraUserControl.SelectedCameraChanged -= _cameraUserControl_SelectedCameraChanged;
            // Closing releases the inner video control before the reference is dropped and the
            // content cleared.
            _cameraUserControl.Close();
            _cameraUserControl = null;
            Content = null;
        }

        private void _cameraUserControl_SelectedCameraChanged(object sender, EventArgs e)
        {
            SelectedCamera = _cameraUserControl.SelectedCamera;
        }

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CameraControl)d).UpdateCameraControl();
        }

        private void UpdateCameraControl()
        {
            // The null-conditional skips the update when no inner control exists, i.e. before
            // Loaded or after Unloaded.
            _cameraUserControl?.UpdateUI(LiveMode, PlaybackDateTime, CameraIds);
        }
    }
}
