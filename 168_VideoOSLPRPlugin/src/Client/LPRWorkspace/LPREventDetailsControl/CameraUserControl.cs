/*
 * Shows recorded video from one camera at the time of a plate event, with a playback bar below it,
 * and lays an analytics overlay on the video only while the displayed image is close in time to
 * the event. The constructor creates the image viewer and the playback bar and links both to one
 * playback controller. UpdateUI switches camera if needed, stops playback and jumps to the event
 * time, then, once the window handle exists, fetches the event and builds the overlay bitmap
 * before rechecking visibility on the UI thread. The overlay bitmap, the current image time and
 * the applied flag are shared between recorded-image callbacks and task continuations under
 * _overlayLock. Close unhooks the events, releases the viewer and gives back the playback
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Proxy.AlarmClient;
using VideoOS.Platform.Util;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.LPREventDetailsControl
{
    public partial class CameraUserControl : UserControl
    {
        /// <summary>
        /// Passed to both SetOverlay and ClearOverlay so the same overlay that was set can later be
        /// removed.
        /// </summary>
        private const int OverLayId = 117;
        /// <summary>
        /// Seconds on either side of the event time during which the overlay is shown; for an event
        /// at 12:00:00, images from 11:59:58 through 12:00:02 get it.
        /// </summary>
        private const int ShowOverlayTime = 2;
        /// <summary>
        /// Guards the overlay fields below, which are written both from recorded-image events and
        /// from the continuations started in UpdateUI.
        /// </summary>
        private readonly object _overlayLock = new object();

        private ImageViewerControl _imageViewerControl;
        private PlaybackUserControl _playbackUserControl;
        private FQID _playbackFQID;

        private LPREventLineViewModel _lprEventLineViewModel;
        private Bitmap _overlayBitmap;
        /// <summary>
        /// MinValue until an image arrives for the current camera, so the time difference is far
        /// outside the window and the overlay stays hidden.
        /// </summary>
        private DateTime _overlayCurrentImageTime = DateTime.MinValue;
        private bool _overlayApplied;

        /// <summary>
        /// Completes once the window handle exists; it is replaced when the handle is destroyed, so
        /// later UpdateUI calls wait for the next handle.
        /// </summary>
        private TaskCompletionSource<bool> handledCreatedCompletion = new TaskCompletionSource<bool>();

        public CameraUserControl()
        {
            InitializeComponent();

            _playbackUserControl = ClientControl.Instance.GeneratePlaybackUserControl();
            _playbackUserControl.Dock = DockStyle.Fill;
            panelPlaybackControl.Controls.Add(_playbackUserControl);

            _imageViewerControl = ClientControl.Instance.GenerateImageViewerControl();
            _imageViewerControl.Dock = DockStyle.Fill;
            _imageViewerControl.Selected = true;
            _imageViewerControl.RecordedImageReceivedEvent += _imageViewerControl_RecordedImageReceivedEvent;
            _panelVideo.Controls.Add(_imageViewerControl);

            // The same controller id goes to the playback bar and the viewer so the timeline
            // drives the video shown.
            _playbackFQID = ClientControl.Instance.GeneratePlaybackController();
            _playbackUserControl.Init(_playbackFQID);
            _playbackUserControl.TimeSpan = TimeSpan.FromMinutes(1);
            _imageViewerControl.PlaybackControllerFQID = _playbackFQID;

            HandleCreated += CameraUserControl_HandleCreated;
            HandleDestroyed += CameraUserControl_HandleDestroyed;
        }

        public void Close()
        {
            _imageViewerControl.RecordedImageReceivedEvent -= _imageViewerControl_RecordedImageReceivedEvent;
            HandleCreated -= CameraUserControl_HandleCreated;
            HandleDestroyed -= CameraUserControl_HandleDestroyed;
            _imageViewerControl.Disconnect();
            _imageViewerControl.Close();
            _imageViewerControl.Dispose();

            _playbackUserControl?.Close();
            ClientControl.Instance.ReleasePlaybackController(_playbackFQID);
        }

        public void UpdateUI(FQID fqid, LPREventLineViewModel lprEventLineViewModel)
        {
            // Set before UpdateOverlayVisibility runs, because that method subtracts this event's
            // Timestamp.
            _lprEventLineViewModel = lprEventLineViewModel;
            lock (_overlayLock)
            {
                // Clearing the bitmap makes the next visibility check remove any overlay left from
                // the previous event.
                _overlayBitmap = null;
                UpdateOverlayVisibility();
            }

            // Reconnecting is skipped when the camera is unchanged, compared by GUIDs.
            if (_imageViewerControl.CameraFQID == null || !_imageViewerControl.CameraFQID.EqualGuids(fqid))
            {
                lock (_overlayLock)
                    _overlayCurrentImageTime = DateTime.MinValue;

                if (_imageViewerControl.CameraFQID != null)
                    _imageViewerControl.Disconnect();

                _imageViewerControl.CameraFQID = fqid;
                _imageViewerControl.EnableRecordedImageDisplayedEvent = true;
                _imageViewerControl.Initialize();
                _imageViewerControl.Connect();

                _playbackUserControl.SetCameras(new List<FQID>() { fqid });
            }

            // Playback is stopped first so the Goto leaves the video paused on the event
            // timestamp.
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand")
            { Data = new PlaybackCommandData { Command = "PlayStop" } }, _playbackFQID);
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand")
            { Data = new PlaybackCommandData { Command = "Goto", DateTime = lprEventLineViewModel.Timestamp } },
                _playbackFQID);


            // Wait until the control has been created - as we're going to use BeginInvoke in GenerateOverlay.
            handledCreatedCompletion.Task
            .ContinueWith(t => { GenerateOverlay(lprEventLineViewModel); },
                TaskContinuationOptions.ExecuteSynchronously)
            .ContinueWith(t =>
            {
                // If GenerateOverlay threw, Handle returning true marks every inner exception as
                // observed; otherwise the visibility check is marshalled to the UI thread with
                // BeginInvoke, which needs the handle awaited above.
                if (!t.IsFaulted)
                {
                    this.BeginInvoke((Action)(() =>
                    {
                        UpdateOverlayVisibility();
                    }));
                }
                else
                {
                    t.Exception.Handle(x => true);
                }
            }, TaskContinuationOptions.ExecuteSynchronously);

        }

        /// <summary>
        /// Each recorded frame updates the image time, then rechecks whether the overlay should be
        /// shown.
        /// </summary>
        private void _imageViewerControl_RecordedImageReceivedEvent(object sender, RecordedImageReceivedEventArgs e)
        {
            lock (_overlayLock)
            {
                _overlayCurrentImageTime = e.DateTime;
            }
            UpdateOverlayVisibility();
        }

        private void UpdateOverlayVisibility()
        {
            lock (_overlayLock)
            {
                // The image time is converted to UTC before the event timestamp is subtracted;
                // Duration below makes the sign irrelevant, so 3 seconds before or after both
                // exceed the 2-second window.
                var diff = _overlayCurrentImageTime.ToUniversalTime() - _lprEventLineViewModel.Timestamp;

                // First an applied overlay is removed if its bitmap is gone or the image left the
                // window, then a missing overlay is applied if a bitmap exists and the image is
                // inside it; the flag prevents calling SetOverlay again for every frame.
                if (_overlayApplied)
                {
                    if (_overlayBitmap == null || diff.Duration().TotalSeconds > ShowOverlayTime)
                    {
                        _imageViewerControl.ClearOverlay(OverLayId);
                        _overlayApplied = false;
                    }
                }
                if (!_overlayApplied)
                {
                    if (_overlayBitmap != null)
                    {
                        if (diff.Duration().TotalSeconds <= ShowOverlayTime)
                        {
                            _imageViewerControl.SetOverlay(_overlayBitmap, OverLayId, false, true, true, 1,
                                DockStyle.None, DockStyle.None, 0.0, 0.0);
                            _overlayApplied = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns with the bitmap unchanged when the site is unknown or the event is not an
        /// AnalyticsEvent; otherwise it fetches the event from that site's event server through a
        /// new alarm client and builds a bitmap sized to the video panel at that moment.
        /// </summary>
        public void GenerateOverlay(LPREventLineViewModel lprEventLineViewModel)
        {
            Item siteItem = EnvironmentManager.Instance.GetSiteItem(lprEventLineViewModel.SiteId);
            if (siteItem == null)
                return;

            var alarmClientManager = new VideoOS.EventServer.Communication.AlarmClient.AlarmCommandClientManager();
            var alarmClient = alarmClientManager.GetAlarmCommandClient(siteItem.FQID.ServerId);
            var @event = alarmClient.GetEvent(lprEventLineViewModel.Id);
            if (!(@event is AnalyticsEvent analyticsEvent))
                return;

            lock (_overlayLock)
            {
                _overlayBitmap = AnalyticsOverlayBuilder.BuildOverlay(_panelVideo.Width, _panelVideo.Height, analyticsEvent);
            }
        }

        /// <summary>
        /// TrySetResult tolerates the handle being created again after the source already
        /// completed.
        /// </summary>
        private void CameraUserControl_HandleCreated(object sender, EventArgs e)
        {
            handledCreatedCompletion.TrySetResult(true);
        }

        /// <summary>
        /// A fresh source makes later UpdateUI calls wait until a new handle exists.
        /// </summary>
        private void CameraUserControl_HandleDestroyed(object sender, EventArgs e)
        {
            // Need to reset.
            handledCreatedCompletion = new TaskCompletionSource<bool>();
        }
    }
}
