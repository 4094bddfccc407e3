/*
 * Shows recorded video for a selected LPR event and briefly draws an analytics overlay on it.
 * UpdateUI points the video control at the event's camera and timestamp, drops the old overlay
 * bitmap, and starts a background task that fetches the event from the site's alarm server and
 * builds a bitmap sized to the player grid. UpdateOverlayVisibility runs on the dispatcher after
 * every playback-time change and after the task ends, and it sets or clears the overlay depending
 * on how close playback is to the event time. Overlay state is shared under _overlayLock, and
 * after Close nulls the control, visibility updates do nothing.
 */
namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.LPREventDetailsControl
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using Platform;
    using Platform.Client;
    using Platform.Data;
    using Platform.Proxy.AlarmClient;
    using Platform.Util;
    using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
    /// <summary>
    /// Interaction logic for CameraUserControlNew.xaml
    /// </summary>
    public partial class CameraUserControlNew : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// A fixed id, so that SetOverlay and ClearOverlay act on the same overlay.
        /// </summary>
        private const int OverLayId = 117;
        /// <summary>
        /// This is the window on either side of the event timestamp: playback 1.5 s past the event
        /// shows the overlay, and 2.5 s past clears it.
        /// </summary>
        private TimeSpan ShowOverlayTime = TimeSpan.FromSeconds(2);
        private VideoControl _videoControl;
        private object _overlayLock = new object(); 
        private LPREventLineViewModel _lprEventLineViewModel;
        private Bitmap _overlayBitmap;
        /// <summary>
        /// This flag records whether the overlay is set on the control, so each show or hide
        /// transition calls SetOverlay or ClearOverlay only once.
        /// </summary>
        private bool _overlayApplied;
        public CameraUserControlNew()
        {
            InitializeComponent();
            _videoControl = ClientControl.Instance.GenerateVideoControl();
            _videoControl.PlaybackTimeChanged += _videoControl_PlaybackTimeChanged;
            _videoControl.AutoSelectFirstCamera = false;
            _videoControl.Live = false; // Initially set to playback
            _videoPlayerGrid.Children.Add(_videoControl);
        }

        internal void UpdateUI(LPREventLineViewModel lprEventLineViewModel)
        {
            // Save reference to currently displayed event-
            _lprEventLineViewModel = lprEventLineViewModel;

            // Nulling the bitmap before a new one is built makes the visibility check clear any
            // overlay left from the previous event.
            lock (_overlayLock)
            {
                _overlayBitmap = null;
                UpdateOverlayVisibility();
            }

            var fqids = new List<FQID>();
            if (_lprEventLineViewModel != null)
            {
                // Find the cameras to show in Image
                var camera = Configuration.Instance.GetItem(_lprEventLineViewModel.CameraId, Kind.Camera);
                if (camera != null) fqids.Add(camera.FQID);

                // Move playback to the event time
                _videoControl.PlaybackTime = _lprEventLineViewModel.Timestamp;
            }

            // Set video player Cameras and visibility
            _videoControl.Cameras = fqids;
            // The player is hidden when there is no event or its camera id does not resolve to a
            // configured camera.
            _videoPlayerGrid.Visibility = fqids.Any() ? Visibility.Visible : Visibility.Collapsed;
            
            // Create overlay
            System.Threading.Tasks.Task.Factory.StartNew(() => GenerateOverlay(lprEventLineViewModel));
        }

        internal void Close()
        {
            if (_videoControl != null)
            {
                // The handler is detached before closing so playback-time events no longer reach
                // this control; the null control then makes UpdateOverlayVisibility return early.
                _videoControl.PlaybackTimeChanged -= _videoControl_PlaybackTimeChanged;
                _videoPlayerGrid.Children.Clear();

                _videoControl.Close();
                _videoControl = null;
            }
        }

        private void _videoControl_PlaybackTimeChanged(object sender, EventArgs e)
        {
            UpdateOverlayVisibility();
        }

        private void GenerateOverlay(LPREventLineViewModel lprEventLineViewModel)
        {
            var siteItem = lprEventLineViewModel != null ? EnvironmentManager.Instance.GetSiteItem(lprEventLineViewModel.SiteId) : null;
            if (siteItem!=null)
            {
                var alarmClientManager = new VideoOS.EventServer.Communication.AlarmClient.AlarmCommandClientManager();
                var alarmClient = alarmClientManager.GetAlarmCommandClient(siteItem.FQID.ServerId);
                var eventData = alarmClient.GetEvent(lprEventLineViewModel.Id) as AnalyticsEvent;

                if (eventData != null)
                {
                    int width = 0, height = 0;
                    // Grid size must be read on the dispatcher thread because this runs on a
                    // background task; the overlay bitmap is built at that size.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        width = (int)_videoPlayerGrid.ActualWidth;
                        height = (int)_videoPlayerGrid.ActualHeight;
                    }));
                    lock (_overlayLock)
                    {
                        _overlayBitmap = AnalyticsOverlayBuilder.BuildOverlay(width,
                            height, eventData);
                    }
                }
            }
            // This runs even when no bitmap was built, so the overlay state is re-evaluated once
            // the task ends.
            UpdateOverlayVisibility();
        }

        private void UpdateOverlayVisibility()
        {
            // Calls from other threads queue themselves on the control's dispatcher and return, so
            // the video control is only touched on the UI thread.
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != this.Dispatcher)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(UpdateOverlayVisibility));
                return;
            }
            //Toggle overlay online/offline
            lock (_overlayLock)
            {
                if (_videoControl == null) return;
                // With no event, the difference is TimeSpan.MaxValue, so the overlay never shows.
                var diff = _lprEventLineViewModel != null ? _videoControl.PlaybackTime - _lprEventLineViewModel.Timestamp : TimeSpan.MaxValue;
                if (_overlayApplied)
                {
                    // Duration makes the window symmetric: playback 1 s before or after the event
                    // gives 1 s, which is inside the 2 s limit.
                    if (_overlayBitmap == null || diff.Duration() > ShowOverlayTime)
                    {
                        _videoControl.ClearOverlay(0, OverLayId);
                        _overlayApplied = false;
                    }
                }
                else
                {
                    if (!_overlayApplied && _overlayBitmap != null && diff.Duration() <= ShowOverlayTime)
                    {
                        _videoControl.SetOverlay(0, _overlayBitmap, OverLayId, false, true, true, 1.0, DockStyle.None, DockStyle.None, 0, 0);
                        _overlayApplied = true;
                    }
                }
            }
        }
    }
}
