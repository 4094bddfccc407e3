/*
 * Provides a compact playback bar: a timeline with play, step, sequence and database-end buttons,
 * plus speed and time-span track bars. User actions become PlaybackCommand messages posted to one
 * playback controller. That controller's PlaybackCurrentTimeIndication and PlaybackIndication
 * messages move the timeline and set the play icons and speed display. Init must run before use
 * because it stores the controller FQID and registers the two receivers, and Close undoes both. In
 * compact mode the control is 50 px high and shows small copies of the step and play buttons over
 * the timeline; tall mode is 100 px and shows the full button panel underneath.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Resources;
using VideoOS.Platform.WPF.Controls.TimeLine;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.Platform.Client
{
    public class PlaybackUserControlMini : PlaybackUserControl
    {
        /// <summary>
        /// Address for every posted command and the filter used by IsForMe; stays null until Init,
        /// and while null every incoming indication is accepted.
        /// </summary>
        private FQID _playbackControllerFQID;
        private new IContainer components;
        private Button buttonPrevSeq;
        private Button buttonPlayBackward;
        private Button buttonPlayForward;
        private Button buttonNextSeq;
        private Button buttonDbStart;
        private Button buttonDbEnd;
        private PictureBox pictureBoxCenter;
        private Panel panelCenter;
        private Button buttonFrameNext;
        private Button buttonFramePrev;
        private TimeLineUserControl timeLineUserControl1;
        /// <summary>
        /// Formats the week, day, hour and minute counts in the time-span label with the current UI
        /// culture.
        /// </summary>
        private IFormatProvider format = CultureInfo.CurrentCulture;
        private PlaybackController _playbackController;
        /// <summary>
        /// Handle returned by RegisterReceiver for the current-time indication; Close passes it
        /// back to UnRegisterReceiver.
        /// </summary>
        private object _msg1;
        /// <summary>
        /// Handle for the playback-mode receiver, released in Close like _msg1.
        /// </summary>
        private object _msg2;
        /// <summary>
        /// Last list given to SetCameras; SetEnabled(true) reads it again to restore the timeline
        /// item.
        /// </summary>
        private List<FQID> _sources;
        private bool _showTallUserControl = false;
        private Button buttonFrameNext2;
        private Button buttonFramePrev2;
        private Button buttonPlayBackward2;
        private Button buttonPlayForward2;
        /// <summary>
        /// The layout constants below are used by OnResize to place the compact buttons and the two
        /// labels relative to the horizontal centre.
        /// </summary>
        private const int DefaultDistanceBetweenButton = 3;
        private const int DefaultButtonWidth = 26;
        private const int DefaultSpaceOfTimeLabelFromCenter = 105;
        private const int DefaultButtonTop = 17;
        private const int DefaultLabelTop = 34;
        private const int DefaultSpeedLabelOffset = 66;
        private const int DefaultTimeSpaneLableOffset = 37;
        /// <summary>
        /// Last play state reported by the controller, not the last one clicked; the play button
        /// handlers use it to choose between starting and stopping.
        /// </summary>
        private string _playmode = "PlayStop";
        /// <summary>
        /// Track bar position at the last speed scroll; trackBarSpeed_Scroll compares against it so
        /// that only a real position change sends a command.
        /// </summary>
        private int _speedLastPosition = 3;
        /// <summary>
        /// Speed sent with PlayForward, PlayReverse and Speed commands; only the speed track bar
        /// changes it.
        /// </summary>
        private double _speed = 1;
        private Label labelSpeed;
        private Label labelTimeSpan;
        private bool _showSpeedControl;
        private bool _showTimeSpanControl;
        private TrackBar trackBarSpeed;
        private TrackBar trackBarTimeSpan;
        /// <summary>
        /// Last command this control sent, including Goto; a speed change resends it if it was a
        /// play command.
        /// </summary>
        private string _currentCommand;

        /// <summary>
        /// Maps speed track bar positions 0 to 8 (the bar's Maximum) to invariant-culture speed
        /// strings; for example position 5 gives "4", which is parsed to 4.0 and shown as "4x".
        /// </summary>
        private static Dictionary<int, string> PositionToSpeed = new Dictionary<int, string>()
        {
            {0,"0.1"},
            {1,"0.25"},
            {2,"0.5"},
            {3,"1"},
            {4,"2"},
            {5,"4"},
            {6,"8"},
            {7,"16"},
            {8,"32"},
        };
        /// <summary>
        /// Reverse of PositionToSpeed, used to move the track bar to a speed reported by the
        /// controller; lookups need an exact double match, so a speed such as 3 has no position.
        /// </summary>
        private static Dictionary<double, int> SpeedToPosition = new Dictionary<double, int>()
        {
            {0.10,0},
            {0.25,1},
            {0.5,2},
            {1,3},
            {2,4},
            {4,5},
            {8,6},
            {16,7},
            {32,8},
        };

        /// <summary>
        /// English labels keyed by total minutes; the time-span scroll handler writes these over
        /// the label after setting TimeSpan.
        /// </summary>
        private static Dictionary<int, string> TimeSpanTotalMinutesToText = new Dictionary<int, string>()
        {
            { 1,"1 minute"},
            { 2,"2 minutes"},
            { 5, "5 minutes"},
            {10, "10 minutes"},
            {20, "20 minutes"},
            {60,"1 hour"},
            {120,"2 hours"},
            {240,"4 hours"},
            {480,"8 hours"},
            {720,"12 hours"},
            {960,"16 hours"},
            {1200,"20 hours"},
            {1440,"1 day"},
            {2880,"2 days"},
            {5760,"4 days"},
            {10080,"1 week"},
            {20160,"2 weeks"},
            {40320,"4 weeks"},
        };

        /// <summary>
        /// Index is the time-span track bar position 0 to 17, matching its Maximum of 17; for
        /// example position 8 gives 480 minutes, which is 8 hours.
        /// </summary>
        internal static int[] PositionToTimeSpanTotalMinutes = new[]
        {
            1,
            2,
            5,
            10,
            20,
            60,
            120,
            240,
            480,
            720,
            960,
            1200,
            1440,
            2880,
            5760,
            10080,
            20160,
            40320                                                    
        };

        /// <summary>
        /// Reverse of PositionToTimeSpanTotalMinutes, mapping each supported minute count back to
        /// its track bar position.
        /// </summary>
        internal static Dictionary<int, int> TimeSpanTotalMinutesToPosition = new Dictionary<int, int>()
        {
            { 1,0},
            { 2,1},
            { 5,2},
            {10,3},
            {20,4},
            {60,5},
            {120,6},
            {240,7},
            {480,8},
            {720,9},
            {960,10},
            {1200,11},
            {1440,12},
            {2880,13},
            {5760,14},
            {10080,15},
            {20160,16},
            {40320,17},
        };

        public PlaybackUserControlMini()
        {
            InitializeComponent();
            // The constant used here is 3, the same as the speed bar's initial Value set in
            // InitializeComponent, so the first scroll away from 1x counts as a change.
            this._speedLastPosition = PlaybackUserControlMini.DefaultDistanceBetweenButton;
            // Keeps the 2 px centre marker above the timeline and the panel.
            pictureBoxCenter.BringToFront();
            // Starts in compact mode because _showTallUserControl is false, which hides the panel
            // and sets the height to 50.
            MakeLowerUserControlVisiable(_showTallUserControl);
            // Replaces the fixed selection values assigned in InitializeComponent with an open
            // range covering all time.
            SelectionFromTime = DateTime.MinValue;
            SelectionToTime = DateTime.MaxValue;
        }

        public override void Init(FQID playbackControllerFQID)
        {
            // The FQID is stored before the receivers are registered so that IsForMe can filter
            // messages from the first one on.
            _playbackControllerFQID = playbackControllerFQID;
            _playbackController = ClientControl.Instance.GetPlaybackController(_playbackControllerFQID);
            timeLineUserControl1.Init();
            timeLineUserControl1.MouseSetTimeEvent += timeLineUserControl1_MouseSetTimeEvent;
            timeLineUserControl1.TimeSpanInMinutesChanged += TimeLineUserControl1_TimeSpanInMinutesChanged;
            // Shows the current time until the controller sends its first time indication.
            UpdateTime(DateTime.UtcNow);
            // Each registration returns a handle kept in _msg1 and _msg2; losing one would leave a
            // receiver that Close cannot remove.
            _msg1 = EnvironmentManager.Instance.RegisterReceiver(TimeChangedHandler,
                new MessageIdFilter(MessageId.SmartClient.PlaybackCurrentTimeIndication));
            _msg2 = EnvironmentManager.Instance.RegisterReceiver(PlaybackModeHandler,
                new MessageIdFilter(MessageId.SmartClient.PlaybackIndication));
        }

        public override void Close()
        {
            // Close releases what Init acquired: both message receivers, both timeline event
            // handlers, then the timeline itself.
            EnvironmentManager.Instance.UnRegisterReceiver(_msg1);
            EnvironmentManager.Instance.UnRegisterReceiver(_msg2);
            timeLineUserControl1.MouseSetTimeEvent -= timeLineUserControl1_MouseSetTimeEvent;
            timeLineUserControl1.TimeSpanInMinutesChanged -= TimeLineUserControl1_TimeSpanInMinutesChanged;
            timeLineUserControl1.Close();
        }

        public override bool ShowTallUserControl
        {
            get { return _showTallUserControl; }
            set
            {
                // The field is set first because both Update methods read ShowTallUserControl
                // through the getter.
                this._showTallUserControl = value;
                UpdateShowSpeedControl();
                UpdateTimeSpanControl();
                MakeLowerUserControlVisiable(value);
            }
        }

        /// <summary>
        /// Switches between the two layouts: tall shows panelCenter with the full buttons, compact
        /// hides the panel and shows the four overlay buttons instead.
        /// </summary>
        private void MakeLowerUserControlVisiable(bool value)
        {
            buttonFrameNext2.Visible = !value;
            buttonFramePrev2.Visible = !value;
            buttonPlayBackward2.Visible = !value;
            buttonPlayForward2.Visible = !value;
            panelCenter.Visible = value;

            // The overlay buttons share space with the timeline, so they are moved to the top of
            // the z-order to stay clickable.
            buttonFrameNext2.BringToFront();
            buttonFramePrev2.BringToFront();
            buttonPlayBackward2.BringToFront();
            buttonPlayForward2.BringToFront();
            // 100 px leaves room for the panel, which starts at y = 50 under the 50 px timeline;
            // 50 px shows only the timeline.
            Height = value ? 100 : 50;
        }

        public override bool ShowSpeedControl
        {
            get { return _showSpeedControl; }
            set
            {
                this._showSpeedControl = value;
                UpdateShowSpeedControl();
            }
        }

        private void UpdateShowSpeedControl()
        {
            // The speed bar appears only when both this flag and tall mode are set, because it
            // lives inside panelCenter.
            trackBarSpeed.Visible = labelSpeed.Visible = ShowSpeedControl && ShowTallUserControl;
        }

        public override bool ShowTimeSpanControl
        {
            get { return _showTimeSpanControl; }
            set
            {
                this._showTimeSpanControl = value;
                UpdateTimeSpanControl();
            }
        }

        private void UpdateTimeSpanControl()
        {
            // Same rule as the speed control: needs both its own flag and tall mode.
            trackBarTimeSpan.Visible = labelTimeSpan.Visible = ShowTimeSpanControl && ShowTallUserControl;
        }

        public override DateTime SelectionFromTime { get; set; }

        public override DateTime SelectionToTime { get; set; }

        public override void SetSequence(DateTime startTime, DateTime endTime)
        {
            // Does nothing before Init has found a controller.
            if (_playbackController != null)
                _playbackController.SetSequence(startTime, endTime);
        }

        public override TimeSpan TimeSpan
        {
            get { return timeLineUserControl1.TimeSpan; }
            set
            { 
                // Setting the timeline first and then the track bar keeps both showing the same
                // span; UpdateTrackBarTimeSpan rounds the value to the nearest step.
                timeLineUserControl1.TimeSpan = value;
                UpdateTrackBarTimeSpan(value);
            }
        }

        public override void SetCameras(List<FQID> sources)
        {
            _sources = sources;
            // Only the first source feeds the timeline; an empty or null list clears it.
            if (sources != null && sources.Count > 0)
            {
                var fqid = sources[0];
                // Looks the item up in the configuration of the source's own user context when
                // there is one, otherwise in the global configuration.
                if (fqid.ServerId.UserContext != null)
                {
                    timeLineUserControl1.Item = fqid.ServerId.UserContext.Configuration.GetItem(fqid);
                }
                else
                {
                    timeLineUserControl1.Item = Configuration.Instance.GetItem(fqid);
                }
            }
            else
            {
                timeLineUserControl1.Item = null;
            }
        }

        /// <summary>
        /// Enabling restores the timeline item from the sources kept by SetCameras; disabling
        /// clears it, so the timeline redraws empty before the control is disabled.
        /// </summary>
        public override void SetEnabled(bool enable)
        {
            if (enable)
            {
                if (_sources != null && _sources.Count > 0)
                {
                    var fqid = _sources[0];
                    if (fqid.ServerId.UserContext != null)
                    {
                        timeLineUserControl1.Item = fqid.ServerId.UserContext.Configuration.GetItem(fqid);
                    }
                    else
                    {
                        timeLineUserControl1.Item = Configuration.Instance.GetItem(fqid);
                    }
                }
                timeLineUserControl1.RefreshAll();
                Enabled = true;
            }
            else
            {
                timeLineUserControl1.Item = null;
                timeLineUserControl1.RefreshAll();
                Enabled = false;
            }
        }

        public void RefreshAll()
        {
            timeLineUserControl1.RefreshAll();
        }

        private void timeLineUserControl1_MouseSetTimeEvent(object sender, TimeEventArgs e)
        {
            // A click on the timeline becomes a Goto command for the clicked time.
            OnGoToCommand(e.Time);
        }

        private void TimeLineUserControl1_TimeSpanInMinutesChanged(object sender, EventArgs e)
        {
            // Keeps the track bar and label in step when the timeline's span is changed from the
            // timeline itself.
            UpdateTrackBarTimeSpan(TimeSpan);
        }

        /// <summary>
        /// Handles PlaybackCurrentTimeIndication; the message data is read as a DateTime, and a
        /// value of DateTime.MaxValue is logged and ignored.
        /// </summary>
        private object TimeChangedHandler(Message message, FQID dest, FQID sender)
        {
            DateTime time = (DateTime)message.Data;
            if (IsForMe(sender))
            {
                if (time == DateTime.MaxValue)
                {
                    EnvironmentManager.Instance.Log(true, "PlaybackUserControlMini.TimeChangedHandler",
                        "The datetime is set as max value");
                    return null;
                }
                // Receivers may be called off the UI thread, so the timeline update is posted to
                // this control's thread.
                if (InvokeRequired)
                {
                    BeginInvoke((MethodInvoker)(() => { UpdateTime(time); }));
                }
                else
                    UpdateTime(time);
            }

            return null;
        }

        /// <summary>
        /// Handles PlaybackIndication; messages without PlaybackCommandData or from another
        /// controller are ignored.
        /// </summary>
        private object PlaybackModeHandler(Message message, FQID dest, FQID sender)
        {
            PlaybackCommandData command = message.Data as PlaybackCommandData;
            if (IsForMe(sender) && command != null)
            {
                if (InvokeRequired)
                {
                    BeginInvoke((MethodInvoker)(() => { UpdatePlayUI(command.Command, command.Speed); }));
                }
                else
                    UpdatePlayUI(command.Command, command.Speed);
            }

            return null;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "speed")]
        private void UpdatePlayUI(string playback, double speed)
        {
            // Only the three play states change _playmode and the icons; the button showing the
            // current direction gets the pause icon, the other gets its play icon.
            if (playback == "PlayForward" || playback == "PlayReverse" || playback == "PlayStop")
            {
                _playmode = playback;
                buttonPlayForward.Image = playback == "PlayForward"
                    ? Properties.Resources.icn16x16_light_pause_default
                    : Properties.Resources.icn16x16_light_play_default;
                buttonPlayBackward.Image = playback == "PlayReverse"
                    ? Properties.Resources.icn16x16_light_pause_default
                    : Properties.Resources.icn16x16_light_playpausebackward_default;
                // The compact copies take the same images so both layouts show the same state.
                buttonPlayBackward2.Image = buttonPlayBackward.Image;
                buttonPlayForward2.Image = buttonPlayForward.Image;
            }

            if (playback == "PlayForward" || playback == "PlayReverse")
            {
                string text = null;
                // A speed of 0 returns before the speed label and track bar are touched.
                if (speed == 0)
                {
                    return;
                }
                // Quarter and half speed get fraction labels; other speeds use the invariant
                // number, so 0.1 becomes "0.1x" and 8 becomes "8x".
                if (speed == 0.25)
                    text = "1/4x";
                else if (speed == 0.5)
                    text = "1/2x";
                else
                    text = speed.ToString(CultureInfo.InvariantCulture) + "x";

                labelSpeed.Text = text;
                // The label is already set even when the speed has no track bar position, so an
                // unsupported speed is shown but only logged. _speed is not changed here.
                if (SpeedToPosition.ContainsKey(speed))
                {
                    trackBarSpeed.Value = SpeedToPosition[speed];
                }
                else
                {
                    EnvironmentManager.Instance.Log(true, "PlaybackUserControlMini.UpdatePlayUI",
                        "The speed: " + speed.ToString(CultureInfo.InvariantCulture) + " is not supported");
                }
            }
        }

        private void UpdateTime(DateTime dateTime)
        {
#pragma warning disable 612
            timeLineUserControl1.SetShowTime(dateTime.ToLocalTime());
#pragma warning restore 612
        }

        /// <summary>
        /// A message counts as this control's when there is no sender, no controller has been set
        /// yet, or the sender's GUIDs match the controller FQID.
        /// </summary>
        private bool IsForMe(FQID sender)
        {
            if (sender == null)
                return true;

            if (_playbackControllerFQID == null)
                return true;

            return _playbackControllerFQID.EqualGuids(sender);
        }

        private void OnResize(object sender, EventArgs e)
        {
            if (Width > 0)
            {
                // Subtracting 1 centres the 2 px wide marker on the middle of the control.
                pictureBoxCenter.Location = new Point(Width / 2 - 1, 1);
                int center = Width / 2;
                // Positions are relative to the centre; with Width 460 the centre is 230, so
                // labelSpeed goes to x = 230 - 15 - 104 - 66 = 45 and labelTimeSpan to x = 230 +
                // 15 + 104 + 37 = 386.
                labelSpeed.Location = new Point(center - 15 - 104 - DefaultSpeedLabelOffset, DefaultLabelTop);
                labelTimeSpan.Location = new Point(center + 15 + 104 + DefaultTimeSpaneLableOffset, DefaultLabelTop);

                // With centre 230 the compact buttons land at x = 96 (reverse), 338 (forward), 67
                // (previous frame) and 367 (next frame), leaving a 105 px gap on each side of the
                // centre.
                buttonPlayBackward2.Location = new Point(center - DefaultSpaceOfTimeLabelFromCenter - DefaultDistanceBetweenButton - DefaultButtonWidth, DefaultButtonTop);
                buttonPlayForward2.Location = new Point(center + DefaultSpaceOfTimeLabelFromCenter + DefaultDistanceBetweenButton, DefaultButtonTop);
                buttonFramePrev2.Location = new Point(center - DefaultSpaceOfTimeLabelFromCenter - DefaultDistanceBetweenButton * 2 - DefaultButtonWidth * 2, DefaultButtonTop);
                buttonFrameNext2.Location = new Point(center + DefaultSpaceOfTimeLabelFromCenter + DefaultDistanceBetweenButton * 2 + DefaultButtonWidth, DefaultButtonTop);
            }
        }

        #region EventHandling
        private void OnStartDbClick(object sender, EventArgs e)
        {
            SendPlayCommand("Begin");
        }

        private void OnEndDbClick(object sender, EventArgs e)
        {
            SendPlayCommand("End");
        }

        private void OnPrevSeqClick(object sender, EventArgs e)
        {
            SendPlayCommand("PreviousSequence");
        }

        private void OnNextSeqClick(object sender, EventArgs e)
        {
            SendPlayCommand("NextSequence");
        }

        private void OnPlayBackwardClick(object sender, EventArgs e)
        {
            // If the controller reports reverse play, this button stops playback; otherwise it
            // starts reverse play. _playmode only changes when the controller reports back.
            if (_playmode != "PlayReverse")
                SendPlayCommand("PlayReverse");
            else
                SendPlayCommand("PlayStop");
        }

        private void OnPlayForwardClick(object sender, EventArgs e)
        {
            // Same toggle as the backward button, for forward play.
            if (_playmode != "PlayForward")
                SendPlayCommand("PlayForward");
            else
                SendPlayCommand("PlayStop");
        }

        private void OnPrevFrameClick(object sender, EventArgs e)
        {
            SendPlayCommand("Previous");
        }

        private void OnNextFrameClick(object sender, EventArgs e)
        {
            SendPlayCommand("Next");
        }

        private void OnGoToCommand(DateTime dateTime)
        {
            // Recording Goto as the current command means a later speed change sends a plain Speed
            // command rather than restarting play.
            _currentCommand = "Goto";
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.SmartClient.PlaybackCommand,
                new PlaybackCommandData() { Command = _currentCommand, DateTime = dateTime }),
                _playbackControllerFQID);
        }

        /// <summary>
        /// Converts the bar position to a speed, updates the label, and sends a command only if the
        /// position moved; for example going from 3 to 2 sets _speed to 0.5, shows "1/2x", and
        /// resends PlayReverse if that was the last command.
        /// </summary>
        private void trackBarSpeed_Scroll(object sender, EventArgs e)
        {
            bool speedChanged = false;
            int barSpeedPosition = trackBarSpeed.Value;
            if (_speedLastPosition != barSpeedPosition)
            {
                speedChanged = true;
                _speedLastPosition = barSpeedPosition;
            }
            // Parsed with the invariant culture because the table strings use a dot as the decimal
            // separator.
            _speed = double.Parse(PositionToSpeed[barSpeedPosition], CultureInfo.InvariantCulture);

            if (_speed == 0.25)
                labelSpeed.Text = "1/4x";
            else if (_speed == 0.5)
                labelSpeed.Text = "1/2x";
            else
                labelSpeed.Text = PositionToSpeed[barSpeedPosition] + "x";

            if (speedChanged)
            {
                // While playing, the play command is resent so the new speed goes with it;
                // otherwise a Speed command carries it.
                if (_currentCommand == "PlayForward" || _currentCommand == "PlayReverse")
                {
                    SendPlayCommand(_currentCommand);
                    return;
                }
                SendPlayCommand("Speed");
            }
        }

        /// <summary>
        /// Rounds a span to the nearest track bar step and sets the bar and a localized label; for
        /// example 10 hours gives position 9 and 12 hours, and 5 days gives position 14 and 4 days.
        /// A zero or negative span matches no branch and leaves both unchanged.
        /// </summary>
        private void UpdateTrackBarTimeSpan(TimeSpan timeSpan)
        {
            if (timeSpan.TotalDays >= 7)
            {
                // Weeks of 3 or more round to 4, from 1.5 to 2, otherwise to 1; for example 10
                // days is about 1.43 weeks, which gives position 15 and the single-week text.
                double weeks = timeSpan.TotalDays / 7;
                if (weeks >= 3)
                {
                    trackBarTimeSpan.Value = 17;
                    weeks = 4;
                }
                else if (weeks >= 1.5)
                {
                    trackBarTimeSpan.Value = 16;
                    weeks = 2;
                }
                else
                {
                    trackBarTimeSpan.Value = 15;
                    weeks = 1;
                }

                if (((int)weeks) == 1)
                    labelTimeSpan.Text = Strings.PlaybackUserControlMini_SingleWeek;
                else
                    labelTimeSpan.Text = string.Format(format, Strings.PlaybackUserControlMini_MultiWeeks, weeks);
            }
            else if (timeSpan.TotalDays >= 1)
            {
                double days = timeSpan.TotalDays;
                // Reached for 1 to under 7 days; the thresholds halve the distance between the 1,
                // 2 and 4 day steps.
                if (days >= 3.5)
                {
                    trackBarTimeSpan.Value = 14;
                    days = 4;
                }
                else if (days >= 1.5)
                {
                    trackBarTimeSpan.Value = 13;
                    days = 2;
                }
                else
                {
                    trackBarTimeSpan.Value = 12;
                    days = 1;
                }

                if (((int)days) == 1)
                    labelTimeSpan.Text = Strings.PlaybackUserControlMini_SingleDay;
                else
                    labelTimeSpan.Text = string.Format(format, Strings.PlaybackUserControlMini_MultiDays, days);
            }
            else if (timeSpan.TotalHours >= 1)
            {
                double hours = timeSpan.TotalHours;
                // Reached for 1 to under 24 hours, rounding to the 1, 2, 4, 8, 12, 16 or 20 hour
                // steps at positions 5 to 11.
                if (hours >= 18)
                {
                    trackBarTimeSpan.Value = 11;
                    hours = 20;
                }
                else if (hours >= 14)
                {
                    trackBarTimeSpan.Value = 10;
                    hours = 16;
                }
                else if (hours >= 10)
                {
                    trackBarTimeSpan.Value = 9;
                    hours = 12;
                }
                else if (hours >= 6)
                {
                    trackBarTimeSpan.Value = 8;
                    hours = 8;
                }
                else if (hours >= 3)
                {
                    trackBarTimeSpan.Value = 7;
                    hours = 4;
                }
                else if (hours >= 1.5)
                {
                    trackBarTimeSpan.Value = 6;
                    hours = 2;
                }
                else
                {
                    trackBarTimeSpan.Value = 5;
                    hours = 1;
                }

                if (((int)hours) == 1)
                    labelTimeSpan.Text = Strings.PlaybackUserControlMini_SingleHour;
                else
                    labelTimeSpan.Text = string.Format(format, Strings.PlaybackUserControlMini_MultiHours, hours);
            }
            else if (timeSpan.TotalMinutes > 0)
            {
                double minutes = timeSpan.TotalMinutes;
                // Reached for spans under one hour, rounding to 1, 2, 5, 10 or 20 minutes at
                // positions 0 to 4.
                if (minutes >= 15)
                {
                    trackBarTimeSpan.Value = 4;
                    minutes = 20;
                }
                else if (minutes >= 7.5)
                {
                    trackBarTimeSpan.Value = 3;
                    minutes = 10;
                }
                else if (minutes >= 2.5)
                {
                    trackBarTimeSpan.Value = 2;
                    minutes = 5;
                }
                else if (minutes >= 1.5)
                {
                    trackBarTimeSpan.Value = 1;
                    minutes = 2;
                }
                else
                {
                    trackBarTimeSpan.Value = 0;
                    minutes = 1;
                }

                if (((int)minutes) == 1)
                    labelTimeSpan.Text = Strings.PlaybackUserControlMini_SingleMinute;
                else
                    labelTimeSpan.Text = string.Format(format, Strings.PlaybackUserControlMini_MultiMinutes, minutes);
            }
        }

        /// <summary>
        /// Setting TimeSpan runs UpdateTrackBarTimeSpan, which sets a localized label, and the next
        /// line then replaces it with the English table text; for example position 5 gives 60
        /// minutes and "1 hour".
        /// </summary>
        private void trackBarTimeSpan_Scroll(object sender, EventArgs e)
        {
            int trackBarTimespanPosition = trackBarTimeSpan.Value;
            if (trackBarTimespanPosition < PositionToTimeSpanTotalMinutes.Length)
            {
                var timeSpanMinutes = PositionToTimeSpanTotalMinutes[trackBarTimespanPosition];
                TimeSpan = new TimeSpan(0, timeSpanMinutes, 0);
                labelTimeSpan.Text = TimeSpanTotalMinutesToText[timeSpanMinutes];
            }
            else
            {
                EnvironmentManager.Instance.Log(true, "PlaybackUserControlMini.trackBarTimeSpan_Scroll",
                    "The trackbar value: " + trackBarTimespanPosition.ToString(CultureInfo.InvariantCulture) +
                    " is not supported");
            }
            // The timeline is only refreshed once it has a current time.
            if (timeLineUserControl1.CurrentTime != DateTime.MinValue)
            {
                RefreshAll();
            }
        }

        /// <summary>
        /// Records the command for the speed handler and attaches _speed only to commands that
        /// start play or change speed.
        /// </summary>
        private void SendPlayCommand(string command)
        {
            _currentCommand = command;
            PlaybackCommandData playbackCommandData = null;
            if (command == "PlayForward" || command == "PlayReverse" || command == "Speed")
            {
                playbackCommandData = new PlaybackCommandData() { Command = command, Speed = _speed };
            }
            else
            {
                playbackCommandData = new PlaybackCommandData() {Command = command};
            }

            // Posted to the stored controller FQID, the same ID that IsForMe uses to filter
            // replies.
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.SmartClient.PlaybackCommand,
                playbackCommandData), _playbackControllerFQID);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes the components container when it exists, then lets the base class dispose
            // the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a 460 x 50 timeline at the top, panelCenter below it at y = 50
        /// holding the full buttons and both track bars, and four hidden compact buttons that share
        /// click handlers with their full-size twins. Resize is wired to OnResize.
        /// </summary>
        private void InitializeComponent()
        {
            pictureBoxCenter = new System.Windows.Forms.PictureBox();
            buttonDbEnd = new System.Windows.Forms.Button();
            buttonDbStart = new System.Windows.Forms.Button();
            buttonNextSeq = new System.Windows.Forms.Button();
            buttonPlayForward = new System.Windows.Forms.Button();
            buttonPlayBackward = new System.Windows.Forms.Button();
            buttonPrevSeq = new System.Windows.Forms.Button();
            panelCenter = new System.Windows.Forms.Panel();
            trackBarTimeSpan = new TrackBar();
            trackBarSpeed = new TrackBar();
            labelTimeSpan = new Label();
            labelSpeed = new Label();
            buttonFrameNext = new System.Windows.Forms.Button();
            buttonFramePrev = new System.Windows.Forms.Button();
            timeLineUserControl1 = new TimeLineUserControl();
            buttonFrameNext2 = new System.Windows.Forms.Button();
            buttonFramePrev2 = new System.Windows.Forms.Button();
            buttonPlayBackward2 = new System.Windows.Forms.Button();
            buttonPlayForward2 = new System.Windows.Forms.Button();
            ((ISupportInitialize)(pictureBoxCenter)).BeginInit();
            panelCenter.SuspendLayout();
            ((ISupportInitialize) (trackBarTimeSpan)).BeginInit();
            ((ISupportInitialize) (trackBarSpeed)).BeginInit();
            SuspendLayout();
            // 
            // pictureBoxCenter
            // 
            pictureBoxCenter.BackColor = System.Drawing.Color.Gray;
            pictureBoxCenter.Location = new System.Drawing.Point(229, 1);
            pictureBoxCenter.Name = "pictureBoxCenter";
            pictureBoxCenter.Size = new System.Drawing.Size(2, 102);
            pictureBoxCenter.TabIndex = 7;
            pictureBoxCenter.TabStop = false;
            // 
            // buttonDbEnd
            // 
            buttonDbEnd.Anchor = ((System.Windows.Forms.AnchorStyles.None));
            buttonDbEnd.Image = Properties.Resources.icn16x16_light_lastsequence_default;
            buttonDbEnd.Location = new System.Drawing.Point(320, 14);
            buttonDbEnd.Margin = new System.Windows.Forms.Padding(0);
            buttonDbEnd.Name = "buttonDbEnd";
            buttonDbEnd.Size = new System.Drawing.Size(26, 23);
            buttonDbEnd.TabIndex = 6;
            buttonDbEnd.UseVisualStyleBackColor = true;
            buttonDbEnd.Click += new EventHandler(OnEndDbClick);
            // 
            // buttonDbStart
            // 
            buttonDbStart.Anchor = ((System.Windows.Forms.AnchorStyles.None));
            buttonDbStart.Image = Properties.Resources.icn16x16_light_firstsequence_default;
            buttonDbStart.Location = new System.Drawing.Point(114, 14);
            buttonDbStart.Margin = new System.Windows.Forms.Padding(0);
            buttonDbStart.Name = "buttonDbStart";
            buttonDbStart.Size = new System.Drawing.Size(26, 23);
            buttonDbStart.TabIndex = 5;
            buttonDbStart.TabStop = false;
            buttonDbStart.UseVisualStyleBackColor = true;
            buttonDbStart.Click += new EventHandler(OnStartDbClick);
            // 
            // buttonNextSeq
            // 
            buttonNextSeq.Anchor = ((System.Windows.Forms.AnchorStyles.None));
            buttonNextSeq.Image = Properties.Resources.icn16x16_light_nextsequence_default;
            buttonNextSeq.Location = new System.Drawing.Point(291, 14);
            buttonNextSeq.Margin = new System.Windows.Forms.Padding(0);
            buttonNextSeq.Name = "buttonNextSeq";
            buttonNextSeq.Size = new System.Drawing.Size(26, 23);
            buttonNextSeq.TabIndex = 4;
            buttonNextSeq.UseVisualStyleBackColor = true;
            buttonNextSeq.Click += new EventHandler(OnNextSeqClick);
            // 
            // buttonPlayForward
            // 
            buttonPlayForward.Anchor = ((System.Windows.Forms.AnchorStyles.None));
            buttonPlayForward.Image = Properties.Resources.icn16x16_light_play_default;
            buttonPlayForward.Location = new System.Drawing.Point(262, 14);
            buttonPlayForward.Margin = new System.Windows.Forms.Padding(0);
            buttonPlayForward.Name = "buttonPlayForward";
            buttonPlayForward.Size = new System.Drawing.Size(26, 23);
            buttonPlayForward.TabIndex = 3;
            buttonPlayForward.UseVisualStyleBackColor = true;
            buttonPlayForward.Click += new EventHandler(OnPlayForwardClick);
            // 
            // buttonPlayBackward
            // 
            buttonPlayBackward.Anchor = ((System.Windows.Forms.AnchorStyles.None));
            buttonPlayBackward.Image = Properties.Resources.icn16x16_light_playpausebackward_default;
            buttonPlayBackward.Location = new System.Drawing.Point(172, 14);
            buttonPlayBackward.Margin = new System.Windows.Forms.Padding(0);
            buttonPlayBackward.Name = "buttonPlayBackward";
            buttonPlayBackward.Size = new System.Drawing.Size(26, 23);
            buttonPlayBackward.TabIndex = 1;
            buttonPlayBackward.UseVisualStyleBackColor = true;
            buttonPlayBackward.Click += new EventHandler(OnPlayBackwardClick);
            // 
            // buttonPrevSeq
            // 
            buttonPrevSeq.Anchor = ((System.Windows.Forms.AnchorStyles.None));
            buttonPrevSeq.Image = Properties.Resources.icn16x16_light_previoussequence_default;
            buttonPrevSeq.Location = new System.Drawing.Point(143, 14);
            buttonPrevSeq.Margin = new System.Windows.Forms.Padding(0);
            buttonPrevSeq.Name = "buttonPrevSeq";
            buttonPrevSeq.Size = new System.Drawing.Size(26, 23);
            buttonPrevSeq.TabIndex = 0;
            buttonPrevSeq.UseVisualStyleBackColor = true;
            buttonPrevSeq.Click += new EventHandler(OnPrevSeqClick);
            // 
            // panelCenter
            // 
            panelCenter.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            panelCenter.Controls.Add(trackBarTimeSpan);
            panelCenter.Controls.Add(trackBarSpeed);
            panelCenter.Controls.Add(labelTimeSpan);
            panelCenter.Controls.Add(labelSpeed);
            panelCenter.Controls.Add(buttonFrameNext);
            panelCenter.Controls.Add(buttonFramePrev);
            panelCenter.Controls.Add(buttonPrevSeq);
            panelCenter.Controls.Add(buttonPlayBackward);
            panelCenter.Controls.Add(buttonPlayForward);
            panelCenter.Controls.Add(buttonDbEnd);
            panelCenter.Controls.Add(buttonNextSeq);
            panelCenter.Controls.Add(buttonDbStart);
            panelCenter.Location = new System.Drawing.Point(0, 50);
            panelCenter.Name = "panelCenter";
            panelCenter.Size = new System.Drawing.Size(460, 50);
            panelCenter.TabIndex = 10;
            panelCenter.Visible = false;
            // 
            // trackBarTimeSpan
            // 
            trackBarTimeSpan.Anchor = ((System.Windows.Forms.AnchorStyles.None));
            trackBarTimeSpan.AutoSize = false;
            trackBarTimeSpan.LargeChange = 1;
            trackBarTimeSpan.Location = new Point(349, 14);
            trackBarTimeSpan.Maximum = 17;
            trackBarTimeSpan.Name = "trackBarTimeSpan";
            trackBarTimeSpan.Size = new Size(108, 20);
            trackBarTimeSpan.TabIndex = 19;
            trackBarTimeSpan.Value = 5;
            trackBarTimeSpan.Scroll += new System.EventHandler(this.trackBarTimeSpan_Scroll);
            // 
            // trackBarSpeed
            // 
            trackBarSpeed.Anchor = ((System.Windows.Forms.AnchorStyles.None));
            trackBarSpeed.AutoSize = false;
            trackBarSpeed.LargeChange = 1;
            trackBarSpeed.Location = new Point(3, 14);
            trackBarSpeed.Maximum = 8;
            trackBarSpeed.Name = "trackBarSpeed";
            trackBarSpeed.Size = new Size(108, 20);
            trackBarSpeed.TabIndex = 18;
            trackBarSpeed.Value = 3;
            trackBarSpeed.Scroll += new System.EventHandler(this.trackBarSpeed_Scroll);
            // 
            // labelTimeSpan
            // 
            labelTimeSpan.AutoSize = true;
            labelTimeSpan.Location = new System.Drawing.Point(386, DefaultLabelTop);
            labelTimeSpan.Name = "labelTimeSpan";
            labelTimeSpan.Size = new Size(37, 13);
            labelTimeSpan.TabIndex = 15;
            labelTimeSpan.Text = "1 hour";
            // 
            // labelSpeed
            // 
            labelSpeed.Location = new System.Drawing.Point(37, DefaultLabelTop);
            labelSpeed.Name = "labelSpeed";
            labelSpeed.Size = new Size(37, 13);
            labelSpeed.TabIndex = 13;
            labelSpeed.Text = "1x";
            // 
            // buttonFrameNext
            // 
            buttonFrameNext.Anchor = ((System.Windows.Forms.AnchorStyles.None));
            buttonFrameNext.Image = Properties.Resources.icn16x16_light_stepforward_default;
            buttonFrameNext.Location = new System.Drawing.Point(233, 14);
            buttonFrameNext.Margin = new System.Windows.Forms.Padding(0);
            buttonFrameNext.Name = "buttonFrameNext";
            buttonFrameNext.Size = new System.Drawing.Size(26, 23);
            buttonFrameNext.TabIndex = 11;
            buttonFrameNext.UseVisualStyleBackColor = true;
            buttonFrameNext.Click += new EventHandler(OnNextFrameClick);
            // 
            // buttonFramePrev
            // 
            buttonFramePrev.Anchor = ((System.Windows.Forms.AnchorStyles.None));
            buttonFramePrev.Image = Properties.Resources.icn16x16_light_stepbackward_default;
            buttonFramePrev.Location = new System.Drawing.Point(201, 14);
            buttonFramePrev.Margin = new System.Windows.Forms.Padding(0);
            buttonFramePrev.Name = "buttonFramePrev";
            buttonFramePrev.Size = new System.Drawing.Size(26, 23);
            buttonFramePrev.TabIndex = 10;
            buttonFramePrev.UseVisualStyleBackColor = true;
            buttonFramePrev.Click += new System.EventHandler(this.OnPrevFrameClick);
            // 
            // timeLineUserControl1
            // 
            timeLineUserControl1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            timeLineUserControl1.Item = null;
            timeLineUserControl1.Location = new System.Drawing.Point(0, 0);
            timeLineUserControl1.Margin = new System.Windows.Forms.Padding(0);
            timeLineUserControl1.Name = "timeLineUserControl1";
            timeLineUserControl1.Size = new System.Drawing.Size(460, 50);
            timeLineUserControl1.TabIndex = 11;
            timeLineUserControl1.TimeSpan = System.TimeSpan.Parse("01:00:00");
            // 
            // buttonFrameNext2
            // 
            buttonFrameNext2.Image = Properties.Resources.icn16x16_light_stepforward_default;
            buttonFrameNext2.Location = new System.Drawing.Point(366, DefaultButtonTop);
            buttonFrameNext2.Name = "buttonFrameNext2";
            buttonFrameNext2.Size = new System.Drawing.Size(26, 23);
            buttonFrameNext2.TabIndex = 22;
            buttonFrameNext2.UseVisualStyleBackColor = true;
            buttonFrameNext2.Visible = false;
            buttonFrameNext2.Click += new EventHandler(OnNextFrameClick);
            // 
            // buttonFramePrev2
            // 
            buttonFramePrev2.Image = Properties.Resources.icn16x16_light_stepbackward_default;
            buttonFramePrev2.Location = new System.Drawing.Point(94, DefaultButtonTop);
            buttonFramePrev2.Name = "buttonFramePrev2";
            buttonFramePrev2.Size = new System.Drawing.Size(26, 23);
            buttonFramePrev2.TabIndex = 21;
            buttonFramePrev2.UseVisualStyleBackColor = true;
            buttonFramePrev2.Visible = false;
            buttonFramePrev2.Click += new System.EventHandler(this.OnPrevFrameClick);
            // 
            // buttonPlayBackward2
            // 
            buttonPlayBackward2.Image = Properties.Resources.icn16x16_light_playpausebackward_default;
            buttonPlayBackward2.Location = new System.Drawing.Point(123, DefaultButtonTop);
            buttonPlayBackward2.Name = "buttonPlayBackward2";
            buttonPlayBackward2.Size = new System.Drawing.Size(26, 23);
            buttonPlayBackward2.TabIndex = 19;
            buttonPlayBackward2.UseVisualStyleBackColor = true;
            buttonPlayBackward2.Visible = false;
            buttonPlayBackward2.Click += new EventHandler(OnPlayBackwardClick);
            // 
            // buttonPlayForward2
            // 
            buttonPlayForward2.Image = Properties.Resources.icn16x16_light_play_default;
            buttonPlayForward2.Location = new System.Drawing.Point(337, DefaultButtonTop);
            buttonPlayForward2.Name = "buttonPlayForward2";
            buttonPlayForward2.Size = new System.Drawing.Size(26, 23);
            buttonPlayForward2.TabIndex = 20;
            buttonPlayForward2.UseVisualStyleBackColor = true;
            buttonPlayForward2.Visible = false;
            buttonPlayForward2.Click += new EventHandler(OnPlayForwardClick);
            // 
            // PlaybackUserControlMini
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(timeLineUserControl1);
            Controls.Add(buttonFrameNext2);
            Controls.Add(buttonFramePrev2);
            Controls.Add(buttonPlayBackward2);
            Controls.Add(buttonPlayForward2);
            Controls.Add(panelCenter);
            Controls.Add(pictureBoxCenter);
            DoubleBuffered = true;
            Name = "PlaybackUserControlMini";
            SelectionFromTime = new System.DateTime(2017, 4, 12, 9, 11, 0, 517);
            SelectionToTime = new System.DateTime(2017, 4, 12, 9, 11, 0, 517);
            Size = new System.Drawing.Size(460, 100);
            Resize += new EventHandler(OnResize);
            ((ISupportInitialize)(pictureBoxCenter)).EndInit();
            panelCenter.ResumeLayout(false);
            panelCenter.PerformLayout();
            ((ISupportInitialize)(trackBarTimeSpan)).EndInit();
            ((ISupportInitialize)(trackBarSpeed)).EndInit();
            ResumeLayout(false);
        }
    }
}
