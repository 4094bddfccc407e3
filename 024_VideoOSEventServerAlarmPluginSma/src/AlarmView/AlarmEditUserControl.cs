/*
 * Shows one alarm's camera in an image viewer bound to its own playback controller. Without
 * playback mode the viewer fills the control with no playback bar. In playback mode it sits above
 * a playback bar that drives the same controller. UpdateUI points the viewer at a camera by
 * disconnecting the old one and reconnecting with the analytics overlay once the viewer has a
 * window handle. Goto, play and stop commands are messages addressed to that controller. Close
 * tears down the viewer, bar and controller, and after it UpdateUI no longer touches the viewer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView.Common;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <inheritdoc />
    public class AlarmEditUserControl : UserControl
    {
        /// <summary>
        /// Set only by Close; once true, UpdateUI skips every step that touches the disposed
        /// viewer.
        /// </summary>
        private bool _isImageViewerClosed;
        private readonly ImageViewerControl _imageViewerControl;
        private PlaybackUserControl _playbackUserControl;
        /// <summary>
        /// Draws the alarm's objects and rules over the viewer; it is detached before each camera
        /// switch and attached again only when the viewer reconnects.
        /// </summary>
        private readonly AnalyticsOverlay _analyticsOverlay = new AnalyticsOverlay(TimeSpan.FromSeconds(2));

        /// <inheritdoc />
        public EventHandler<EventArgs> ClickEvent;

        /// <inheritdoc />
        public EventHandler<EventArgs> DoubleClickEvent;

        /// <inheritdoc />
        public EventHandler<RecordedImageReceivedEventArgs> RecordedImageReceivedEvent;

        private bool _isPlayBackMode;

        private FQID _playbackFQID;

        /// <summary>
        /// Initialize runs only on the first successful connect, and later camera changes only call
        /// Connect.
        /// </summary>
        private bool _imageViewerControlInitialized;

        private IContainer components;
        private Panel panelPlaybackControl;
        private Panel panelVideo;

        /// <inheritdoc />
        public AlarmEditUserControl(bool isPlaybackMode)
        {
            InitializeComponent();
            _isPlayBackMode = isPlaybackMode;
            // Both designer panels are hidden here and the viewer is added straight to this
            // control, so it is not docked until UpdateUI sets Dock to Fill.
            if (!_isPlayBackMode)
            {
                panelPlaybackControl.Visible = false;
                panelVideo.Visible = false;

                _imageViewerControl = ClientControl.Instance.GenerateImageViewerControl();

                _imageViewerControl.EnableMouseControlledPtz = true;

                _playbackFQID = ClientControl.Instance.GeneratePlaybackController();
                _imageViewerControl.PlaybackControllerFQID = _playbackFQID;
                // No playback bar is attached in this mode, so the controller is put into client
                // playback mode by sending it a message directly.
                EnvironmentManager.Instance.SendMessage(
                    new Message(MessageId.System.ModeChangeCommand, Mode.ClientPlayback),
                    _playbackFQID);

                Controls.Add(_imageViewerControl);
            }
            else
            {
                _playbackUserControl = ClientControl.Instance.GeneratePlaybackUserControl();
                _playbackUserControl.Dock = DockStyle.Fill;
                panelPlaybackControl.Controls.Add(_playbackUserControl);

                _imageViewerControl = ClientControl.Instance.GenerateImageViewerControl();
                _imageViewerControl.Dock = DockStyle.Fill;
                _imageViewerControl.Selected = true;
                panelVideo.Controls.Add(_imageViewerControl);

                _playbackFQID = ClientControl.Instance.GeneratePlaybackController();
                // The bar and the viewer share one controller FQID, so moving the bar's time moves
                // the viewer's video.
                _playbackUserControl.Init(_playbackFQID);
                _imageViewerControl.PlaybackControllerFQID = _playbackFQID;
            }

            _isImageViewerClosed = false;
        }

        /// <inheritdoc />
        public AlarmEditUserControl()
        {
            // Leaves the viewer and playback controller unset, so UpdateUI only changes the
            // overlay.
            InitializeComponent();
        }

        public void UpdateUI(FQID fquid, Alarm alarm, bool showOverlay)
        {
            // The overlay is set only when it is asked for and the alarm has an event header; for
            // example, showOverlay true with a null EventHeader clears it.
            if (showOverlay && alarm != null && alarm.EventHeader != null)
            {
                _analyticsOverlay.SetOverlay(alarm.EventHeader.Timestamp, alarm.ObjectList, alarm.RuleList);
            }
            else
            {
                _analyticsOverlay.ClearOverlay();
            }

            // Disconnecting and unsubscribing first keeps repeated calls from stacking duplicate
            // click handlers or leaving the overlay on the old camera.
            if (!_isImageViewerClosed && _imageViewerControl != null)
            {
                _imageViewerControl.Disconnect();
                _imageViewerControl.ClickEvent -= ImageViewerControl_ClickEvent;
                _imageViewerControl.DoubleClickEvent -= ImageViewerControl_DoubleClickEvent;
                _analyticsOverlay.Detach();
            }

            if (!_isImageViewerClosed && _imageViewerControl != null)
            {
                _imageViewerControl.CameraFQID = fquid;
                _imageViewerControl.Dock = DockStyle.Fill;
                // With a null camera or no window handle yet, the viewer is hidden and left
                // disconnected, and the overlay stays detached.
                if (_imageViewerControl.CameraFQID != null && _imageViewerControl.IsHandleCreated)
                {
                    _imageViewerControl.ShowImageViewer = true;
                    _analyticsOverlay.Attach(_imageViewerControl);

                    if (!_imageViewerControlInitialized)
                    {
                        _imageViewerControl.Initialize();
                        _imageViewerControlInitialized = true;
                    }

                    _imageViewerControl.Connect();
                    _imageViewerControl.ClickEvent += ImageViewerControl_ClickEvent;
                    _imageViewerControl.DoubleClickEvent += ImageViewerControl_DoubleClickEvent;
                }
                else
                {
                    _imageViewerControl.ShowImageViewer = false;
                }
            }

            if (_isPlayBackMode)
            {
                _playbackUserControl.SetCameras(new List<FQID>() { fquid });
                // A size-change pass is raised after the camera list changes so the layout is
                // worked out again.
                OnSizeChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Relays viewer clicks to ClickEvent subscribers, passing the viewer as sender; nothing
        /// happens when no one has subscribed.
        /// </summary>
        private void ImageViewerControl_ClickEvent(object sender, EventArgs e)
        {
            if (ClickEvent != null)
            {
                ClickEvent(sender, e);
            }
        }
        private void ImageViewerControl_DoubleClickEvent(object sender, EventArgs e)
        {
            if (DoubleClickEvent != null)
            {
                DoubleClickEvent(sender, e);
            }
        }

        /// <summary>
        /// The message is addressed to _playbackFQID, so only the viewer and bar bound to this
        /// control's controller jump to the alarm time.
        /// </summary>
        internal void SendGoToMessage(DateTime alarmTime)
        {
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand")
            {
                Data = new PlaybackCommandData
                {
                    Command = "Goto",
                    DateTime = alarmTime
                }
            }, _playbackFQID);
        }

        /// <summary>
        /// Starts forward playback on this control's controller from its current time.
        /// </summary>
        internal void SendPlayMessage()
        {
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand")
            {
                Data = new PlaybackCommandData
                {
                    Command = "PlayForward"
                }
            }, _playbackFQID);
        }

        /// <summary>
        /// Halts playback on this control's controller.
        /// </summary>
        internal void SendStopMessage()
        {
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand")
            {
                Data = new PlaybackCommandData
                {
                    Command = "PlayStop"
                }
            }, _playbackFQID);
        }

        /// <summary>
        /// Handlers and the overlay are removed before the viewer is disposed, and the flag is then
        /// set so later UpdateUI calls leave the viewer alone.
        /// </summary>
        internal void Close()
        {
            _imageViewerControl.Disconnect();
            _imageViewerControl.ClickEvent -= ImageViewerControl_ClickEvent;
            _imageViewerControl.DoubleClickEvent -= ImageViewerControl_DoubleClickEvent;
            _analyticsOverlay.Detach();
            _imageViewerControl.Close();
            _imageViewerControl.Dispose();
            _isImageViewerClosed = true;

            // The playback bar exists only in playback mode, hence the null-conditional call; the
            // controller is released after both users of it are closed.
            _playbackUserControl?.Close();
            ClientControl.Instance.ReleasePlaybackController(_playbackFQID);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            panelPlaybackControl = new Panel();
            panelVideo = new Panel();
            SuspendLayout();
            // 
            // panelPlaybackControl
            // 
            panelPlaybackControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelPlaybackControl.Location = new Point(0, 438);
            panelPlaybackControl.Name = "panelPlaybackControl";
            panelPlaybackControl.Size = new Size(659, 44);
            panelPlaybackControl.TabIndex = 1;
            // 
            // panelVideo
            // 
            panelVideo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelVideo.Location = new Point(0, 0);
            panelVideo.Name = "panelVideo";
            panelVideo.Size = new Size(659, 436);
            panelVideo.TabIndex = 0;
            // 
            // AlarmEditUserControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(panelPlaybackControl);
            Controls.Add(panelVideo);
            Name = "AlarmEditUserControl";
            Size = new Size(659, 482);
            ResumeLayout(false);
        }

        #endregion
    }
}
