/*
 * Plays a looping recording preview of one camera in a popup, between a minimum and a maximum
 * time. Show stores the camera, the time range converted to UTC and an optional details control,
 * then opens the popup. When the popup loads, CompleteInitialization is queued on the dispatcher.
 * It switches the first workroom of the workspace view into playback mode, builds an image viewer
 * on it and starts a 20 ms timer. Each tick advances the playback time by the wall-clock time
 * elapsed, wraps it back to the minimum once it passes the maximum, sends it to the viewer's
 * browse controller and scales the progress bar. Close stops the timer, tears down the viewer and
 * sets _closed, so an initialization still queued does nothing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;


using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Common.RecordingPreview
{
    /// <summary>
    /// Interaction logic for RecordingPreviewWindow.xaml
    /// </summary>
    public partial class RecordingPreviewWindow : Popup, IMarkerPreviewWindow
    {
        #region Private Fields

        private IImageViewerControlWithOverlay _imageViewerControl;
        private DispatcherTimer _playbackTimer;
        /// <summary>
        /// MinValue marks that no tick has run yet, so the first tick measures zero elapsed time.
        /// </summary>
        protected DateTime _lastPlaybackTime = DateTime.MinValue;
        /// <summary>
        /// Position in the recording currently requested from the viewer, in UTC.
        /// </summary>
        protected DateTime _playbackImageTime = DateTime.MinValue;
        /// <summary>
        /// Set by Close and checked by CompleteInitialization, which can run after Close because it
        /// is queued on the dispatcher.
        /// </summary>
        private bool _closed;
        private Camera _camera;
        private DateTime _minTime;
        private DateTime _initialTime;
        private DateTime _maxTime;
        private bool _maintainAspectRatio;
        private bool _updateOnMotionOnly;

        #endregion

        #region Constructors

        public RecordingPreviewWindow([NotNull] IEmbeddedWindowManager embeddedWindowManager)
        {
            InitializeComponent();
            embeddedWindowManager.NullCheck();
            EmbeddedWindowManager = embeddedWindowManager;

            _playbackTimer = new DispatcherTimer();
            // Playback speed does not depend on this interval, because each tick advances by the
            // measured elapsed time.
            _playbackTimer.Interval = new TimeSpan(0, 0, 0, 0, 20);
            _playbackTimer.Tick += _playbackTimer_Tick;

        }

        #endregion
        #region IMarkerPreviewWindow Members

        /// <summary>
        /// Keeps the image aspect ratio and does not restrict updates to motion.
        /// </summary>
        public void Show(Point centerLocation, Camera camera, DateTime minTime, DateTime initialTime, DateTime maxTime, UserControl detailsUserControl)
        {
            Show(centerLocation, camera, minTime, initialTime, maxTime, detailsUserControl, true, false);
        }

        public void Show(Point centerLocation, Camera camera, DateTime minTime, DateTime initialTime, DateTime maxTime, UserControl detailsUserControl, bool maintainAspectRatio, bool updateOnMotionOnly)
        {
            _camera = camera;
            // Converted to UTC because the timer advances and compares the playback time against
            // DateTime.UtcNow ticks.
            _minTime = minTime.ToUniversalTime();
            _initialTime = initialTime.ToUniversalTime();
            _maxTime = maxTime.ToUniversalTime();
            _cameraNameTextBlock.Text = camera.Name;
            _maintainAspectRatio = maintainAspectRatio;
            _updateOnMotionOnly = updateOnMotionOnly;
            // A null details control collapses the grid, so it takes no space.
            if (detailsUserControl != null)
            {
                _detailsUserControlGrid.Children.Add(detailsUserControl);
                _detailsUserControlGrid.Visibility = Visibility.Visible;
            }
            else
            {
                _detailsUserControlGrid.Visibility = Visibility.Collapsed;
            }
            Placement = PlacementMode.Center;
            PlacementRectangle = new Rect(centerLocation.X, centerLocation.Y, 0, 0);
            EmbeddedWindowManager.ControllerManager.ThemeController.AddWpfControl(this, true);
            IsOpen = true;
        }

        public void Close()
        {
            // The handler is detached and the timer stopped first, so no tick reaches the viewer
            // after it has been disposed and set to null.
            _playbackTimer.Tick -= _playbackTimer_Tick;
            _playbackTimer.Stop();

            if (_imageViewerControl != null)
            {
                _imageViewerControl.MouseOverChangedEvent -= _imageViewerControl_MouseOverChangedEvent;
                // Disconnect, Close and Dispose run in this order, then the reference is cleared
                // so a second Close skips this block.
                _imageViewerControl.Disconnect(true);
                _imageViewerControl.Close();
                _imageViewerControl.Dispose();
                _imageViewerControl = null;
            }

            IsOpen = false;
            _closed = true;
        }

        #endregion


        [NotNull]
        public IEmbeddedWindowManager EmbeddedWindowManager { get; }

        #region Event Handlers

        private void Popup_Loaded(object sender, RoutedEventArgs e)
        {
            // Initialization is queued at Loaded priority rather than run here, so it runs after
            // the current loading work has been processed.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(CompleteInitialization));
        }

        #endregion
        #region Private Methods

        private void CompleteInitialization()
        {
            if (!_closed)
            {
                _playbackImageTime = _initialTime;
                // Uses the first workroom returned for the workspace view; First throws if none is
                // returned.
                var t = EmbeddedWindowManager.WorkroomController.GetWorkrooms(Controllers.WorkSpace.WorkSpaceController.WsViewId).First();
                var workroom = EmbeddedWindowManager.WorkroomController.SwitchWorkroom(t);

                // The workroom is put into playback mode before the viewer is created on it.
                workroom.WorkSpaceItem.SwitchMode(Controllers.WorkSpace.WorkSpaceMode.Playback, true);

                InitializeImageViewer(workroom);

                // The timer starts only after the viewer exists, because each tick calls into it.
                _playbackTimer.Start();
            }
        }

        private void _closeRectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void _playbackTimer_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.UtcNow;
            if (_lastPlaybackTime == DateTime.MinValue)
            {
                _lastPlaybackTime = now;
            }
            // Adds the wall-clock ticks since the previous tick to the playback time, so the
            // preview plays at normal speed: if 20 ms passed, the playback time moves 20 ms
            // forward.
            _playbackImageTime = new DateTime(_playbackImageTime.Ticks + (now.Ticks - _lastPlaybackTime.Ticks), DateTimeKind.Utc);
            _lastPlaybackTime = now;

            if (_playbackImageTime.Ticks > _maxTime.Ticks)
            {
                // Past the end of the range, playback restarts at the minimum time rather than at
                // the initial time, so the preview loops.
                _playbackImageTime = _minTime;
                _lastPlaybackTime = now;
            }
            _imageViewerControl.AsyncBrowseController.SetBrowseTime(_playbackImageTime, true, true);

            // For a range of 10:00:00 to 10:00:10, a playback time of 10:00:05 and a 200 pixel
            // background, the completed bar is 100 pixels. A zero or negative range fills the bar
            // instead, which avoids dividing by zero. Math.Max keeps the width non-negative when
            // the playback time lies before the minimum, as it does when the initial time precedes
            // it.
            if (_maxTime.Ticks - _minTime.Ticks > 0)
            {
                long timeInMinToMax = _playbackImageTime.Ticks - _minTime.Ticks;
                long totalTimeInMinToMax = _maxTime.Ticks - _minTime.Ticks;

                double width = (double)timeInMinToMax / (double)totalTimeInMinToMax;
                width *= _progressBackgroundRectangle.ActualWidth;
                _progressCompletedRectangle.Width = Math.Max((int)width, 0);
            }
            else
            {
                _progressCompletedRectangle.Width = _progressBackgroundRectangle.ActualWidth;
            }
        }

        private void InitializeImageViewer(Controllers.Workroom.IWorkroom workroom)
        {
            _imageViewerControl = new ImageViewerControlWithOverlay(workroom, false, false);
            // Browse mode is enabled and mouse, scroll wheel, PTZ, setup and smart search
            // interactions are disabled.
            _imageViewerControl.EnableBrowseMode = true;
            _imageViewerControl.EnableSetupMode = false;
            _imageViewerControl.EnableSmartSearch = false;
            _imageViewerControl.EnableMouseControlledPtz = false;
            _imageViewerControl.EnableScrollWheel = false;
            _imageViewerControl.EnableMiddleButtonClick = false;
            _imageViewerControl.EnableRecordedImageDisplayedEvent = true;
            _imageViewerControl.ReceiveLiveInformationStatePackages = false;
            _imageViewerControl.SuppressUpdateOnMotionOnly = false;
            _imageViewerControl.Selected = false;
            _imageViewerControl.Hidden = false;
            _imageViewerControl.MouseOverChangedEvent += _imageViewerControl_MouseOverChangedEvent;

            _imageViewerPresenter.Content = _imageViewerControl.WpfPanel;
            _imageViewerControl.ShowImageViewer = true;

            // The view item carries the camera id and the display options passed to Show, with
            // default display settings and the title bar turned off.
            CameraViewItem viewItem = new CameraViewItem();
            viewItem.DefaultCameraId = _camera.DeviceId;
            viewItem.CameraId = _camera.DeviceId;
            viewItem.UseDefaultDisplaySettings = false;
            viewItem.ShowTitlebar = false;
            viewItem.MainTainImageAspectRatio = _maintainAspectRatio;
            viewItem.UpdateOnMotionOnly = _updateOnMotionOnly;

            _imageViewerControl.CameraDevice = _camera;
            _imageViewerControl.ViewItem = viewItem;
            // The viewer starts at the initial playback time; Create, Initialize and Connect then
            // run in that sequence.
            _imageViewerControl.SetImageViewerStateAsyncPlayback(_playbackImageTime);
            _imageViewerControl.Create(ImageViewerType.RecordingPreview);
            _imageViewerControl.Initialize();
            _imageViewerControl.Connect();
        }

        /// <summary>
        /// Only shows the close image; moving the pointer off the viewer does not hide it here.
        /// </summary>
        private void _imageViewerControl_MouseOverChangedEvent(object sender, EventArgs e)
        {
            if (_imageViewerControl.MouseOver)
            {
                _closeImage.Visibility = Visibility.Visible;
            }
        }

        private void Popup_MouseEnter(object sender, MouseEventArgs e)
        {
            _closeImage.Visibility = Visibility.Visible;
        }

        #endregion
    }
}
