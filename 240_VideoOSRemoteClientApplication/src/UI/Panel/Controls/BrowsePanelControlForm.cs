/*
 * Wraps a playback time control and a goto-time editor (date picker, time picker, button) plus a
 * skip-gaps checkbox into one panel, and turns their user actions into the panel's own public
 * events. The constructor first runs the designer layout, then builds the playback control in
 * code, places it inside the inner browse panel and wires its events to private handlers. Step and
 * jump handlers set playback to Stop before raising their browse event, while time, state, speed
 * and skip-setting changes pass straight through. Callers steer the panel through methods and
 * properties that read or write the playback control directly.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

using VideoOS.Common;
using VideoOS.UI.PlaybackTimeControl;
using VideoOS.Shared.ClientConfig;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    internal class BrowsePanelControlForm : PanelControlFormBase
    {
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, so it exists only once
        /// the constructor has finished; every playback-related property and method of this class
        /// reads or writes it.
        /// </summary>
        private PlaybackTimeControl _playbackTimeControl;
        private System.Windows.Forms.Button _gotoTimebutton;
        private DateTimePicker _dateTimePickerDate;
        private DateTimePicker _dateTimePickerTime;
        private System.Windows.Forms.CheckBox _skipBrowseGapsCheckBox;
        private System.Windows.Forms.Panel _flashPanel;
        private System.Windows.Forms.Panel _browseControlPanel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The string resource base name starts with the executing assembly's name, so the lookup
		/// follows whatever name that assembly is built with; the resource manager is handed to the
		/// base class.
		/// </summary>
		public BrowsePanelControlForm(): base(new System.Resources.ResourceManager(
                Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.BrowsePanelControl.resources.Strings", Assembly.GetExecutingAssembly()))
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Set after InitializeComponent so the caption is not overwritten by the resource
            // values the designer code applies.
            Caption = BrowsePanelControlResources.ControlCaptionText;

            // Must run after InitializeComponent, because _browseControlPanel is only created
            // there; adding the control earlier would throw a NullReferenceException.
            _playbackTimeControl = new PlaybackTimeControl();
            // Fixed 290 by 225 size at the top-left corner of the browse panel; the designer
            // resources do not lay out this control.
            _playbackTimeControl.Size = new Size(290, 225);
            _playbackTimeControl.Location = new Point(0, 0);
            _playbackTimeControl.EnablePlaybackSkipIndicator = true;
            _browseControlPanel.Controls.Add(_playbackTimeControl);
            // Each subscription sends a playback-control event to a private handler below, which
            // re-raises it as one of this panel's public events.
            _playbackTimeControl.NextImage += new System.EventHandler(_playbackTimeControl_NextImage);
            _playbackTimeControl.PreviousImage += new System.EventHandler(_playbackTimeControl_PreviousImage);
            _playbackTimeControl.NextSequence += new System.EventHandler(_playbackTimeControl_NextSequence);
            _playbackTimeControl.PreviousSequence += new System.EventHandler(_playbackTimeControl_PreviousSequence);
            _playbackTimeControl.FirstImage += new System.EventHandler(_playbackTimeControl_FirstImage);
            _playbackTimeControl.LatestImage += new System.EventHandler(_playbackTimeControl_LatestImage);
            _playbackTimeControl.ChangeTime +=  new VideoOS.UI.PlaybackTimeControl.PlaybackTimeControl.ChangeTimeEventHandler(_playbackTimeControl_ChangeTime);
            _playbackTimeControl.PlayStateChanged += new System.EventHandler(_playbackTimeControl_PlayStateChanged);
            _playbackTimeControl.PlaySpeedChanged += new System.EventHandler(_playbackTimeControl_PlaySpeedChanged);
            _playbackTimeControl.CustomIgnoreSkipChanged += new System.EventHandler(_CustomIgnoreSkip_ValueChanged);
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose; on the finalizer path
			// disposing is false and only the base cleanup runs.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowsePanelControlForm));
            this._dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
            this._dateTimePickerTime = new System.Windows.Forms.DateTimePicker();
            this._gotoTimebutton = new System.Windows.Forms.Button();
            this._skipBrowseGapsCheckBox = new System.Windows.Forms.CheckBox();
            this._flashPanel = new System.Windows.Forms.Panel();
            this._browseControlPanel = new System.Windows.Forms.Panel();
            this._contentsPanel.SuspendLayout();
            this._flashPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            this._contentsPanel.Controls.Add(this._skipBrowseGapsCheckBox);
            this._contentsPanel.Controls.Add(this._gotoTimebutton);
            this._contentsPanel.Controls.Add(this._dateTimePickerTime);
            this._contentsPanel.Controls.Add(this._dateTimePickerDate);
            this._contentsPanel.Controls.Add(this._flashPanel);
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // _dateTimePickerDate
            // 
            resources.ApplyResources(this._dateTimePickerDate, "_dateTimePickerDate");
            this._dateTimePickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this._dateTimePickerDate.Name = "_dateTimePickerDate";
            this._dateTimePickerDate.CalendarFont = DefaultFont;
            // 
            // _dateTimePickerTime
            // 
            resources.ApplyResources(this._dateTimePickerTime, "_dateTimePickerTime");
            this._dateTimePickerTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this._dateTimePickerTime.Name = "_dateTimePickerTime";
            this._dateTimePickerTime.ShowUpDown = true;
            this._dateTimePickerTime.CalendarFont = DefaultFont;
            // 
            // _gotoTimebutton
            // 
            this._gotoTimebutton.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this._gotoTimebutton, "_gotoTimebutton");
            this._gotoTimebutton.Name = "_gotoTimebutton";
            this._gotoTimebutton.UseVisualStyleBackColor = false;
            this._gotoTimebutton.Click += new System.EventHandler(this._gotoTimebutton_Click);
            this._gotoTimebutton.Font = DefaultFont;
            // 
            // _skipBrowseGapsCheckBox
            // 
            resources.ApplyResources(this._skipBrowseGapsCheckBox, "_skipBrowseGapsCheckBox");
            this._skipBrowseGapsCheckBox.Name = "_skipBrowseGapsCheckBox";
            this._skipBrowseGapsCheckBox.CheckedChanged += new System.EventHandler(this._skipBrowseGapsCheckBox_CheckedChanged);
            // 
            // _flashPanel
            // 
            this._flashPanel.BackColor = System.Drawing.Color.Transparent;
            this._flashPanel.Controls.Add(this._browseControlPanel);
            resources.ApplyResources(this._flashPanel, "_flashPanel");
            this._flashPanel.Name = "_flashPanel";
            // 
            // _browseControlPanel
            // 
            resources.ApplyResources(this._browseControlPanel, "_browseControlPanel");
            this._browseControlPanel.Name = "_browseControlPanel";
            // 
            // BrowsePanelControlForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "BrowsePanelControlForm";
            this._contentsPanel.ResumeLayout(false);
            this._flashPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        protected int _flashState;

       
        #region Public events

        public event System.EventHandler CustomIgnoreSkipValueChangedEvent;
        /// <summary>
        /// Raises the event only when at least one handler is attached; with none, the call does
        /// nothing. The other Fire methods below follow the same null-check pattern.
        /// </summary>
        protected virtual void FireCustomIgnoreSkipValueChangedEvent()
        {
            if (CustomIgnoreSkipValueChangedEvent != null)
            {
                CustomIgnoreSkipValueChangedEvent(this, new EventArgs());
            }
        }

        public event System.EventHandler PlaybackStateChangedEvent;
        protected virtual void FirePlaybackStateChangedEvent()
        {
            if (PlaybackStateChangedEvent != null)
            {
                PlaybackStateChangedEvent(this, new EventArgs());
            }
        }

        public event System.EventHandler PlaybackSpeedChangedEvent;
        protected virtual void FirePlaybackSpeedChangedEvent()
        {
            if (PlaybackSpeedChangedEvent != null)
            {
                PlaybackSpeedChangedEvent(this, new EventArgs());
            }
        }

        public event System.EventHandler BrowseNextEvent;

        protected virtual void FireBrowseNextEvent()
        {
            if (BrowseNextEvent != null)
                BrowseNextEvent(this, new EventArgs());
        }

        public event System.EventHandler BrowsePreviousEvent;

        protected virtual void FireBrowsePreviousEvent()
        {
            if (BrowsePreviousEvent != null)
                BrowsePreviousEvent(this, new EventArgs());
        }

        public event System.EventHandler BrowseNextSequenceEvent;

        protected virtual void FireBrowseNextSequenceEvent()
        {
            if (BrowseNextSequenceEvent != null)
                BrowseNextSequenceEvent(this, new EventArgs());
        }

        public event System.EventHandler BrowsePreviousSequenceEvent;

        protected virtual void FireBrowsePreviousSequenceEvent()
        {
            if (BrowsePreviousSequenceEvent != null)
                BrowsePreviousSequenceEvent(this, new EventArgs());
        }

        public event System.EventHandler BrowseBeginEvent;

        protected virtual void FireBrowseBeginEvent()
        {
            if (BrowseBeginEvent != null)
                BrowseBeginEvent(this, new EventArgs());
        }

        public event System.EventHandler BrowseEndEvent;

        protected virtual void FireBrowseEndEvent()
        {
            if (BrowseEndEvent != null)
                BrowseEndEvent(this, new EventArgs());
        }

        /// <summary>
        /// Goto and time-changed events use their own delegates so that handlers receive the target
        /// time in TimeEventArgs instead of an empty EventArgs.
        /// </summary>
        public delegate void BrowseGotoEventHandler(object sender, TimeEventArgs e);

        public event BrowseGotoEventHandler BrowseGotoEvent;

        /// <summary>
        /// Each call wraps gotoTime in a new TimeEventArgs, so every raise gives its handlers a
        /// fresh argument object.
        /// </summary>
        protected virtual void FireBrowseGotoEvent(DateTime gotoTime)
        {
            if (BrowseGotoEvent != null)
            {
                BrowseGotoEvent(this, new TimeEventArgs(gotoTime));
            }
        }

        public delegate void BrowseTimeChangedEventHandler(object sender, TimeEventArgs e);

        public event BrowseTimeChangedEventHandler BrowseTimeChangedEvent;

        protected virtual void FireBrowseTimeChangedEvent(DateTime gotoTime)
        {
            if (BrowseTimeChangedEvent != null)
            {
                BrowseTimeChangedEvent(this, new TimeEventArgs(gotoTime));
            }
        }

        /// <summary>
        /// Time arguments for use in events
        /// </summary>
        public class TimeEventArgs : System.EventArgs
        {
            /// <summary>
            /// Time has a public setter, so a handler can change the value that later handlers of
            /// the same raise will read.
            /// </summary>
            protected DateTime _time;
            
            public TimeEventArgs(DateTime time)
            {
                _time = time;
            }

            /// <summary>
            /// Time value 
            /// </summary>
            public virtual DateTime Time
            {
                get { return _time; }
                set { _time = value; }
            }

        }

        public event System.EventHandler SkipGapsChangedEvent;

        protected virtual void FireSkipGapsChangedEvent()
        {
            if (SkipGapsChangedEvent != null)
                SkipGapsChangedEvent(this, new EventArgs());
        }
        #endregion


        #region Public properties and methods

        /// <summary>
        /// Pass-through to the playback control; a change made there comes back through
        /// CustomIgnoreSkipChanged and is re-raised as CustomIgnoreSkipValueChangedEvent.
        /// </summary>
        public bool CustomIgnoreSkip
        {
            get { return _playbackTimeControl.CustomIgnoreSkip; }
            set { _playbackTimeControl.CustomIgnoreSkip = value; }
        }

        public bool EnableNavigationControls
        {
            get { return _playbackTimeControl.EnableNavigationControls; }
            set { _playbackTimeControl.EnableNavigationControls = value; }
        }

        /// <summary>
        /// Setting this from code changes the checkbox, and a WinForms CheckBox raises
        /// CheckedChanged whenever the value actually changes, so SkipGapsChangedEvent also fires
        /// for programmatic changes.
        /// </summary>
        public bool SkipGapsCheckedState
        {
            get { return _skipBrowseGapsCheckBox.Checked; }
            set { _skipBrowseGapsCheckBox.Checked = value; }
        }

        #endregion

        private void _skipBrowseGapsCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            FireSkipGapsChangedEvent();
        }

        private void _CustomIgnoreSkip_ValueChanged(object sender, System.EventArgs e)
        {
            FireCustomIgnoreSkipValueChangedEvent();
        }

        private void _playbackTimeControl_PlayStateChanged(object sender, System.EventArgs e)
        {
            FirePlaybackStateChangedEvent();
        }

        private void _playbackTimeControl_PlaySpeedChanged(object sender, System.EventArgs e)
        {
            FirePlaybackSpeedChangedEvent();
        }

        /// <summary>
        /// Playback is set to Stop before the browse event is raised, so listeners handle the
        /// single-image step with the control already stopped; the other navigation handlers follow
        /// the same order.
        /// </summary>
        private void _playbackTimeControl_NextImage(object sender, System.EventArgs e)
        {
            _playbackTimeControl.Play = PlayState.Stop;
            FireBrowseNextEvent();
        }

        private void _playbackTimeControl_PreviousImage(object sender, System.EventArgs e)
        {
            _playbackTimeControl.Play = PlayState.Stop;
            FireBrowsePreviousEvent();
        }

        private void _playbackTimeControl_NextSequence(object sender, System.EventArgs e)
        {
            _playbackTimeControl.Play = PlayState.Stop;
            FireBrowseNextSequenceEvent();
        }

        private void _playbackTimeControl_PreviousSequence(object sender, System.EventArgs e)
        {
            _playbackTimeControl.Play = PlayState.Stop;
            FireBrowsePreviousSequenceEvent();
        }

        /// <summary>
        /// Jumping to the first image stops playback, then raises BrowseBeginEvent.
        /// </summary>
        private void _playbackTimeControl_FirstImage(object sender, System.EventArgs e)
        {
            _playbackTimeControl.Play = PlayState.Stop;
            FireBrowseBeginEvent();
        }

        /// <summary>
        /// Jumping to the latest image stops playback, then raises BrowseEndEvent.
        /// </summary>
        private void _playbackTimeControl_LatestImage(object sender, System.EventArgs e)
        {
            _playbackTimeControl.Play = PlayState.Stop;
            FireBrowseEndEvent();
        }

        private void _gotoTimebutton_Click(object sender, System.EventArgs e)
        {
            _playbackTimeControl.Play = PlayState.Stop;
            // Year, month and day come from the date picker, and hour, minute and second from the
            // time picker; milliseconds are zero and the kind is Local. For example, a date picker
            // on day D at 08:00 and a time picker showing 14:30:45 give D 14:30:45.000 local,
            // ignoring the other part of each picker.
            DateTime gotoTime = new DateTime(_dateTimePickerDate.Value.Year, _dateTimePickerDate.Value.Month, _dateTimePickerDate.Value.Day, _dateTimePickerTime.Value.Hour, _dateTimePickerTime.Value.Minute, _dateTimePickerTime.Value.Second, 0, DateTimeKind.Local);
            FireBrowseGotoEvent(gotoTime);
        }

        /// <summary>
        /// Unlike the navigation handlers, this does not stop playback; it only forwards the
        /// control's new time.
        /// </summary>
        private void _playbackTimeControl_ChangeTime(object sender, ChangeTimeEventArgs e)
        {
            FireBrowseTimeChangedEvent(e.Time);
        }

        /// <summary>
        /// Writes the playback control's current time; this is separate from the goto pickers,
        /// which SetGotoTime fills.
        /// </summary>
        public void SetBrowseTime(DateTime browseTime)
        {
            _playbackTimeControl.Time = browseTime;
        }

        public DateTime GetBrowseTime()
        {
            return _playbackTimeControl.Time;
        }

        /// <summary>
        /// Both pickers get the same value, and each shows only its own part according to its
        /// Format. A DateTimePicker throws ArgumentOutOfRangeException for a value outside its
        /// MinDate to MaxDate range.
        /// </summary>
        public void SetGotoTime(DateTime gotoTime)
        {
            _dateTimePickerDate.Value = gotoTime;
            _dateTimePickerTime.Value = gotoTime;
        }

        /// <summary>
        /// Play-state setters write straight to the playback control; any PlayStateChanged it
        /// raises reaches listeners as PlaybackStateChangedEvent.
        /// </summary>
        public void PlaybackForward()
        {
            _playbackTimeControl.Play = PlayState.Forward;
        }

        public void PlaybackStop()
        {
            _playbackTimeControl.Play = PlayState.Stop;
        }

        public void PlaybackReverse()
        {
            _playbackTimeControl.Play = PlayState.Reverse;
        }

        /// <summary>
        /// Custom is the fourth play state next to Forward, Stop and Reverse.
        /// </summary>
        public void PlaybackCustom()
        {
            _playbackTimeControl.Play = PlayState.Custom;
        }

        /// <summary>
        /// The speed goes to the control with no range check here; any PlaySpeedChanged it raises
        /// is re-raised as PlaybackSpeedChangedEvent.
        /// </summary>
        public void SetPlaybackSpeed(double speed)
        {
            _playbackTimeControl.Speed = speed;
        }

        public double GetPlaybackSpeed()
        {
            return _playbackTimeControl.Speed;
        }

        /// <summary>
        /// Returns the control's current state, which the navigation and goto handlers reset to
        /// Stop.
        /// </summary>
        public PlayState GetPlayState()
        {
            return _playbackTimeControl.Play;
        }
     }
}
