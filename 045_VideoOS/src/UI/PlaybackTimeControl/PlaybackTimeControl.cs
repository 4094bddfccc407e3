/*
 * Shows a video time position as a date, a time with milliseconds and a speed, and lets the user
 * step through images, play forward or backward, or drag three knobs. Dragging the fine or coarse
 * knob puts the control into CustomPlay. While that knob is off centre, a 40 ms update timer moves
 * Time faster the farther it is dragged, and on release a 20 ms spring timer eases it back to
 * centre. The third knob sets Speed, which the same update timer applies to real elapsed time
 * while playing. Every time change goes through InternalUpdateTime, which raises ChangeTime and
 * repaints, and all layout is kept in a 285 by 227 base space that is scaled on resize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
using System.Reflection;

namespace VideoOS.UI.PlaybackTimeControl
{
    /// <summary>
    /// Child controls keep their unscaled base rectangles in Tag; positions and drag maths work in
    /// base units and are multiplied by _scalex or _scaley only when applied to real pixels.
    /// </summary>
    public class PlaybackTimeControl : UserControl
    {

        #region Private Members

        /// <summary>
        /// Base design size; the painted background, the hard-coded positions and the label
        /// coordinates all assume these units.
        /// </summary>
        private const double _baseWidth = 285;
        private const double _baseHeight = 227;
        /// <summary>
        /// The drag track starts at base x 35 and is 217 wide, so _dragCenter is 35 + 108.5 =
        /// 143.5.
        /// </summary>
        private const double _dragLeft = 35;
        private const double _dragRight = 33;
        private const double _dragWidth = 217;
        private const double _dragCenter = _dragLeft + _dragWidth / 2;
        /// <summary>
        /// Knob offset from centre, in base units, at which the exponential speed curves are
        /// calibrated.
        /// </summary>
        private const double _maxSpeedAtRadius = 58;
        /// <summary>
        /// Fine speed uses the same exponential form as coarse speed, starting from _minFineSpeedV.
        /// </summary>
        private static readonly double _fineSpeedSlope = (float)Math.Log(49.999999254941955) / _maxSpeedAtRadius;
        /// <summary>
        /// Coarse speed is 20 * exp(slope * |dx|). With this slope, |dx| of 58 gives 20 * 100 =
        /// 2000, matching _maxCoarseSpeedV at the track end, and |dx| of 29 gives 20 * 10 = 200.
        /// </summary>
        private static readonly double _coarseSpeedSlope = (float)Math.Log(100.0) / _maxSpeedAtRadius;
        /// <summary>
        /// Dead zone: knob offsets of 2 base units or less produce no time change.
        /// </summary>
        private const double _slaggRadius = 2;
        private const double _minFineSpeedV = 0.400000005960464500;
        private const double _maxFineSpeedV = 20;
        private const double _minCoarseSpeedV = 20;
        private const double _maxCoarseSpeedV = 2000;

		private Panel _backgroundPanel;
        private PictureBox _backgroundPictureBox;
        private StatePictureBox _dragButtonFinePictureBox;
        private StatePictureBox _dragButtonCoarsePictureBox;
        private StatePictureBox _dragButtonPlaybackPictureBox;
        /// <summary>
        /// The knob last pressed. The drag and update timers read it, and it stays set after
        /// release.
        /// </summary>
        private StatePictureBox _currentDragPictureBox;
        private Timer _dragTimer;
        private Timer _updateTimer;
        /// <summary>
        /// Velocity of the spring-back animation in base units per drag tick; it is damped on every
        /// tick.
        /// </summary>
        private double _fineVx = 0;
        /// <summary>
        /// Signed offset of the dragged knob's centre from _dragCenter in base units; a positive
        /// value moves time forward.
        /// </summary>
        private double _dx;
        /// <summary>
        /// Pixel-to-base ratios, recomputed in the constructor and on every resize.
        /// </summary>
        private double _scalex;
        private double _scaley;
        private StatePictureBox _previousPictureBox;
        private StatePictureBox _nextPictureBox;
        private StatePictureBox _previousSequencePictureBox;
        private StatePictureBox _nextSequencePictureBox;
        private StatePictureBox _firstImagePictureBox;
        private StatePictureBox _lastImagePictureBox;
        private StatePictureBox _stopPictureBox;
        private StatePictureBox _playForwardPictureBox;
        private StatePictureBox _playReversePictureBox;
        private System.ComponentModel.IContainer components;

        #endregion

        /// <summary>
        /// Handler for ChangeTime, which carries the new time after each update.
        /// </summary>
        public delegate void ChangeTimeEventHandler(object sender, ChangeTimeEventArgs e);

        public PlaybackTimeControl()
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            string dateSep = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.TimeSeparator;
            string fullTimePattern = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern;

            string key = null;
            // Find the seconds field in the long time pattern and insert milliseconds after it.
            // For "HH:mm:ss" with ":" the match is at 5, i starts at 7, skips the s there and
            // yields "HH:mm:ss.fff"; for "h:mm:ss tt" the suffix is kept, giving "h:mm:ss.fff tt".
            int iesm = fullTimePattern.IndexOf(dateSep + "s");
            if (iesm >= 0)
            {
                int i = iesm + dateSep.Length + 1;
                while (i < fullTimePattern.Length && fullTimePattern[i] == ('s'))
                    i++;
                key = fullTimePattern.Substring(0, i) + ".fff" + fullTimePattern.Substring(i);
            }
            
            // A pattern without a separator followed by s just gets .fff appended at the end.
            if (key != null)
                _timePattern = key;
            else
                _timePattern = fullTimePattern + ".fff";

            _backgroundPictureBox.Size = new Size((int)_baseWidth, (int)_baseHeight);

            // Knobs are placed on the track at fixed base rows; these are base coordinates because
            // no scale has been applied yet.
            _dragButtonFinePictureBox.Location = new Point((int)(_dragCenter - _dragButtonFinePictureBox.Width / 2), 120); //120
            _dragButtonCoarsePictureBox.Location = new Point((int)(_dragCenter - _dragButtonCoarsePictureBox.Width / 2), 145); //145
            _dragButtonPlaybackPictureBox.Location = new Point((int)(_dragCenter - _dragButtonPlaybackPictureBox.Width / 2), 174); //174

            _previousPictureBox.Location = new Point(104, 72);
            _nextPictureBox.Location = new Point(150, 72);
            _previousSequencePictureBox.Location = new Point(58, 72);
            _nextSequencePictureBox.Location = new Point(196, 72);
            _firstImagePictureBox.Location = new Point(12, 72);
            _lastImagePictureBox.Location = new Point(242, 72);

            _stopPictureBox.Location = new Point(128, 193);
            _playForwardPictureBox.Location = new Point(174, 193);
            _playReversePictureBox.Location = new Point(82, 193);

            // Capture each child's base rectangle in Tag before any scaling. The resize handler
            // and the drag code cast Tag back to Rectangle, so every child of the panel must pass
            // through here.
            foreach (Control c in _backgroundPanel.Controls)
            {
                Rectangle r = c.ClientRectangle;
                r.Offset(c.Location);
                c.Tag = r;
            }

            _dragButtonFinePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _dragButtonCoarsePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _dragButtonPlaybackPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _previousPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _nextPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _previousSequencePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _nextSequencePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _lastImagePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _firstImagePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _playForwardPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _playReversePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            _stopPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;

			// Localised strings come from the executing assembly's Strings resource and feed both
			// the tooltips and the labels drawn in the paint handler.
			_resources = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".Strings", Assembly.GetExecutingAssembly());
			_toolTip = new ToolTip(this.components);

			_toolTip.SetToolTip(_dragButtonFinePictureBox, _resources.GetString("ToolTipFineTimeAdjust"));
			_toolTip.SetToolTip(_dragButtonCoarsePictureBox, _resources.GetString("ToolTipCoarseTimeAdjust"));
			_toolTip.SetToolTip(_dragButtonPlaybackPictureBox, _resources.GetString("ToolTipPlaybackSpeed"));
			_toolTip.SetToolTip(_previousPictureBox, _resources.GetString("ToolTipNavigatePrevious"));
			_toolTip.SetToolTip(_nextPictureBox, _resources.GetString("ToolTipNavigateNext"));
			_toolTip.SetToolTip(_previousSequencePictureBox, _resources.GetString("ToolTipNavigatePreviousSequence"));
			_toolTip.SetToolTip(_nextSequencePictureBox, _resources.GetString("ToolTipNavigateNextSequence"));
			_toolTip.SetToolTip(_lastImagePictureBox, _resources.GetString("ToolTipNavigateLast"));
			_toolTip.SetToolTip(_firstImagePictureBox, _resources.GetString("ToolTipNavigateFirst"));
			_toolTip.SetToolTip(_playForwardPictureBox, _resources.GetString("ToolTipPlayForward"));
			_toolTip.SetToolTip(_playReversePictureBox, _resources.GetString("ToolTipPlayReverse"));
			_toolTip.SetToolTip(_stopPictureBox, _resources.GetString("ToolTipPlayStop"));

			// Compute the scale from the current size and recentre the knobs so the first layout
			// matches it.
			_scalex = InternalWidth / _baseWidth;
			_scaley = InternalHeight / _baseHeight;

            CenterButton(_dragButtonCoarsePictureBox);
            CenterButton(_dragButtonFinePictureBox);
            CenterButton(_dragButtonPlaybackPictureBox);

        }

        /// <summary>
        /// When true, an external change of Time during playback shows a flashing skip label for
        /// two seconds.
        /// </summary>
        public bool EnablePlaybackSkipIndicator
        {
            set 
            {
                _enablePlaybackSkipIndicator = value;
            }
            get
            {
                return _enablePlaybackSkipIndicator;
            }
        }

        private bool _enablePlaybackSkipIndicator = false;

        private Panel _dragButtonPlaybackPictureBoxPanel;

        private bool _playbackSkipIndicatorFlashState = false;

        /// <summary>
        /// Set while the playback knob is dragged so that the Speed setter does not move the knob
        /// under the mouse.
        /// </summary>
        private bool _playbackSpeedUpdateDisabled = false;

        private string _timePattern;

        /// <summary>
        /// Setting this raises CustomIgnoreSkipChanged every time, even when the value is
        /// unchanged. When true, external Time changes in CustomPlay do not start the skip
        /// indicator.
        /// </summary>
        public bool CustomIgnoreSkip
        {
            set
            {
                _CustomIgnoreSkip = value;
                OnCustomIgnoreSkipChanged(this, new EventArgs());
            }
            get
            {
                return _CustomIgnoreSkip;
            }
        }
        private bool _CustomIgnoreSkip = false;

        /// <summary>
        /// Scale usercontrol dynamically. Default scale value is 1.
        /// Value <1 will cause the control to shrink.
        /// Value >1 will cause the control to expand.
        /// NOTE: Setting the scale property will influence Width and Height
        /// </summary>
        ///
        [DefaultValue(1.0)]
        public double Scale
        {
            // The scale is derived from the width alone, so a non-proportional size reports the
            // horizontal factor.
            get { return (this.InternalWidth / _baseWidth); }
            set
            {
                // Rounds to the nearest pixel and adds dock padding. A value of 2 gives a content
                // area of 570 by 454 plus padding, and the resulting Resize rescales all children.
                Height = ((int)((_baseHeight * value) + 0.5) + DockPadding.Top + DockPadding.Bottom);
                Width = ((int)((_baseWidth * value) + 0.5) + DockPadding.Left + DockPadding.Right);
            }
        }
        /// <summary>
        /// Only the six navigation buttons follow this flag; play, reverse, stop and the knobs stay
        /// enabled.
        /// </summary>
        public bool EnableNavigationControls
        {
            set 
            {
                _enableNavigationControls = value;

                _firstImagePictureBox.Enabled = _enableNavigationControls;
                _lastImagePictureBox.Enabled = _enableNavigationControls;
                _nextPictureBox.Enabled = _enableNavigationControls;
                _previousPictureBox.Enabled = _enableNavigationControls;
                _nextSequencePictureBox.Enabled = _enableNavigationControls;
                _previousSequencePictureBox.Enabled = _enableNavigationControls;
            }
            get
            {
                return _enableNavigationControls;
            }
        }

        private bool _enableNavigationControls = true;


        private PlayState _play = PlayState.Stop;
        [Browsable(false)]
        public PlayState Play
        {
            set
            {
                // Setting the current state again does nothing and raises no event.
                if (value != _play)
                {
                    // Stop and CustomPlay clear _lastUpdate. Forward and Reverse stamp the current
                    // time so the next playback tick measures real elapsed time from here.
                    if (value == PlayState.Stop || value == PlayState.CustomPlay)
                    {
                        _lastUpdate = DateTime.MinValue;

                        //the skip indicator disappears if play is stoped.
                        if (_playbackSkipIndicatorStartTime != DateTime.MinValue)
                        {
                            _playbackSkipIndicatorStartTime = DateTime.MinValue;
                            _backgroundPictureBox.Invalidate();
                        }
                    }
                    else
                    {
                        _lastUpdate = DateTime.Now;
                    }

                    _play = value;
                    this.UpdateButtons();

                    // The update timer runs in every state except Stop, including CustomPlay,
                    // where the knob offset drives time.
                    _updateTimer.Enabled = (Play != PlayState.Stop);

                    OnPlayStateChanged(this, new EventArgs());
                }
            }
            get { return _play; }
        }

        private double _speed = 1.0;
        [Browsable(false)]
        public double Speed
        {
            set
            {
                double speed = value;
                // Values outside 0 to 20 are silently ignored. Above 1 the speed is truncated to a
                // whole number, so 3.7 becomes 3.
                if (!(speed <= 20 && speed >= 0))
                    return;
                if (speed > 1)
                    speed = (int)speed;

                if (_speed != speed)
                {
                    _speed = speed;

                    if (!_playbackSpeedUpdateDisabled)
                    {
                        _backgroundPictureBox.Invalidate();

                        _dragButtonPlaybackPictureBox.SuspendLayout();
                        // Knob slot: below 1 it runs from 0 to 19, so 0.5 gives 19 - 9 = 10; above
                        // 1 it is 19 plus the speed, so 5 gives 24.
                        int leftspace = 0;
                        if (_speed <= 0)
                            leftspace = 0;
                        else if (_speed < 1)
                            leftspace = 19 - (int)((1 - _speed) * 19);
                        else if (_speed >= 1)
                            leftspace = 19 + (int)_speed;

                        if (_speed < 1)
                        {
                            // Slow speeds place the knob left of the track start in proportion to
                            // the slot, over 20 steps of the half free track.
                            _dragButtonPlaybackPictureBox.Left = (int)(_dragLeft + (leftspace * (_dragWidth - _dragButtonPlaybackPictureBox.Width) / 2 / 20 * _scalex));
                        }
                        else if (_speed == 1)
                        {
                            CenterButton(_dragButtonPlaybackPictureBox);
                        }
                        else
                        {
                            _dragButtonPlaybackPictureBox.Left = (int)(_dragLeft + (leftspace * (_dragWidth - _dragButtonPlaybackPictureBox.Width) / 2 / 19 * _scalex));
                        }
                        _dragButtonPlaybackPictureBox.ResumeLayout();
                        // Enables the update timer even when stopped; in that state its ticks
                        // change nothing.
                        _updateTimer.Enabled = true;
                    }

                    // PlaySpeedChanged is raised even while the playback knob is being dragged.
                    OnPlaySpeedChanged(this, new EventArgs());
                }                   
            }
            get
            {
                return _speed;
            }
        }

        /// <summary>
        /// Starts at the moment the control is constructed.
        /// </summary>
        private DateTime _time = DateTime.Now;
        public DateTime Time
        {
            get { return _time; }
            set { 
                // Only real changes count. Only this setter can start the skip indicator; the
                // timers call InternalUpdateTime directly, so their own steps never flash it.
                if(_time != value)
                {
                    if(IsPlying && EnablePlaybackSkipIndicator)
                    {
                        // In CustomPlay the indicator is suppressed only when CustomIgnoreSkip is
                        // true.
                        if(this.Play != PlayState.CustomPlay || this.CustomIgnoreSkip == false)
                            _playbackSkipIndicatorStartTime = DateTime.Now;
                    }
                    this.InternalUpdateTime(value); 
                } 
            }
        }

        private DateTime _lastUpdate = DateTime.MinValue;

        /// <summary>
        /// MinValue means no skip indicator is showing.
        /// </summary>
        private DateTime _playbackSkipIndicatorStartTime = DateTime.MinValue;
		/// <summary>
		/// True in Forward, Reverse and CustomPlay.
		/// </summary>
		public bool IsPlying
		{
			get { return Play != PlayState.Stop; }
		}

		/// <summary>
		/// Explicitly stop the playback
		/// </summary>
		public void StopPlayback()
		{
			// Disabling the timer first also stops it when Play is already Stop, a case where the
			// Play setter returns without touching the timer.
			_updateTimer.Enabled = false;
			Play = PlayState.Stop;
		}

        protected void InternalUpdateTime(DateTime time)
        {
            // Calls from other threads are queued onto the UI thread with BeginInvoke, so the
            // caller returns before _time changes.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate()
                {
                    InternalUpdateTime(time);
                }));
            }
            else
            {
                _time = time;
                // ChangeTime is raised before the repaint. Update forces the repaint to happen now
                // instead of waiting for the message queue.
                OnChangeTime(this, new ChangeTimeEventArgs(_time));

                _backgroundPictureBox.Invalidate();
                _backgroundPictureBox.Update();
            }
        }

        public event ChangeTimeEventHandler ChangeTime;
        /// <summary>
        /// These raisers pass this as the sender rather than the argument. The navigation picture
        /// boxes' Click events are wired straight to them, so subscribers see the control and not
        /// the picture box.
        /// </summary>
        protected virtual void OnChangeTime(object sender, ChangeTimeEventArgs e)
        {
            if (ChangeTime != null)
                ChangeTime(this, e);
        }

        public event EventHandler CustomIgnoreSkipChanged;
        protected virtual void OnCustomIgnoreSkipChanged(object sender, EventArgs e)
        {
            if (CustomIgnoreSkipChanged != null)
                CustomIgnoreSkipChanged(this, e);
        }
        /// <summary>
        /// True between a knob's MouseDown and its MouseUp; MouseMove ignores input at all other
        /// times.
        /// </summary>
        private bool _dragMouseMoveEnabled;

		public event EventHandler PlayStateChanged;
        protected virtual void OnPlayStateChanged(object sender, EventArgs e)
        {
            if (PlayStateChanged != null)
                PlayStateChanged(this, e);
        }

		public event EventHandler PlaySpeedChanged;
        protected virtual void OnPlaySpeedChanged(object sender, EventArgs e)
        {
            if (PlaySpeedChanged != null)
                PlaySpeedChanged(this, e);
        }

		public event EventHandler FirstImage;
        protected virtual void OnFirstImage(object sender, EventArgs e)
        {
            if (FirstImage != null)
                FirstImage(this, e);
        }

		public event EventHandler PreviousSequence;
        protected virtual void OnPreviousSequence(object sender, EventArgs e)
        {
            if (PreviousSequence != null)
                PreviousSequence(this, e);
        }

		public event EventHandler PreviousImage;
        protected virtual void OnPreviousImage(object sender, EventArgs e)
        {
            if (PreviousImage != null)
                PreviousImage(this, e);
        }

		public event EventHandler NextImage;
        protected virtual void OnNextImage(object sender, EventArgs e)
        {
            if (NextImage != null)
                NextImage(this, e);
        }

		public event EventHandler NextSequence;
        protected virtual void OnNextSequence(object sender, EventArgs e)
        {
            if (NextSequence != null)
                NextSequence(this, e);
        }

		public event EventHandler LatestImage;
        protected virtual void OnLatestImage(object sender, EventArgs e)
        {
            if (LatestImage != null)
                LatestImage(this, e);
        }

        #region Private Methods

        /// <summary>
        /// Designer-style construction. Images and layout come from the control's resources, the
        /// picture boxes' Click events feed the navigation raisers, and the drag and update timers
        /// get 20 ms and 40 ms intervals.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybackTimeControl));
            this._backgroundPanel = new System.Windows.Forms.Panel();
            this._previousPictureBox = new StatePictureBox();
            this._nextPictureBox = new StatePictureBox();
            this._previousSequencePictureBox = new StatePictureBox();
            this._nextSequencePictureBox = new StatePictureBox();
            this._firstImagePictureBox = new StatePictureBox();
            this._lastImagePictureBox = new StatePictureBox();
            this._stopPictureBox = new StatePictureBox();
            this._playForwardPictureBox = new StatePictureBox();
            this._playReversePictureBox = new StatePictureBox();
            this._dragButtonFinePictureBox = new StatePictureBox();
            this._dragButtonCoarsePictureBox = new StatePictureBox();
            this._dragButtonPlaybackPictureBox = new StatePictureBox();
            this._backgroundPictureBox = new System.Windows.Forms.PictureBox();
            this._dragButtonPlaybackPictureBoxPanel = new System.Windows.Forms.Panel();
            this._dragTimer = new System.Windows.Forms.Timer(this.components);
            this._updateTimer = new System.Windows.Forms.Timer(this.components);
            this._backgroundPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._previousPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nextPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._previousSequencePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nextSequencePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._firstImagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._lastImagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._stopPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._playForwardPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._playReversePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dragButtonFinePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dragButtonCoarsePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dragButtonPlaybackPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._backgroundPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _backgroundPanel
            // 
            this._backgroundPanel.Controls.Add(this._previousPictureBox);
            this._backgroundPanel.Controls.Add(this._nextPictureBox);
            this._backgroundPanel.Controls.Add(this._previousSequencePictureBox);
            this._backgroundPanel.Controls.Add(this._nextSequencePictureBox);
            this._backgroundPanel.Controls.Add(this._firstImagePictureBox);
            this._backgroundPanel.Controls.Add(this._lastImagePictureBox);
            this._backgroundPanel.Controls.Add(this._stopPictureBox);
            this._backgroundPanel.Controls.Add(this._playForwardPictureBox);
            this._backgroundPanel.Controls.Add(this._playReversePictureBox);
            this._backgroundPanel.Controls.Add(this._dragButtonFinePictureBox);
            this._backgroundPanel.Controls.Add(this._dragButtonCoarsePictureBox);
            this._backgroundPanel.Controls.Add(this._dragButtonPlaybackPictureBox);
            this._backgroundPanel.Controls.Add(this._backgroundPictureBox);
            this._backgroundPanel.Controls.Add(this._dragButtonPlaybackPictureBoxPanel);
            resources.ApplyResources(this._backgroundPanel, "_backgroundPanel");
            this._backgroundPanel.Name = "_backgroundPanel";
            this._backgroundPanel.Paint += new System.Windows.Forms.PaintEventHandler(this._backgroundPanel_Paint);
            // 
            // _previousPictureBox
            // 
            this._previousPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_previousPictureBox.ActiveImage")));
            this._previousPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._previousPictureBox, "_previousPictureBox");
            this._previousPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_previousPictureBox.MouseOverImage")));
            this._previousPictureBox.Name = "_previousPictureBox";
            this._previousPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_previousPictureBox.PlaneImage")));
            this._previousPictureBox.TabStop = false;
            this._previousPictureBox.Click += new System.EventHandler(this.OnPreviousImage);
            // 
            // _nextPictureBox
            // 
            this._nextPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_nextPictureBox.ActiveImage")));
            this._nextPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._nextPictureBox, "_nextPictureBox");
            this._nextPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_nextPictureBox.MouseOverImage")));
            this._nextPictureBox.Name = "_nextPictureBox";
            this._nextPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_nextPictureBox.PlaneImage")));
            this._nextPictureBox.TabStop = false;
            this._nextPictureBox.Click += new System.EventHandler(this.OnNextImage);
            // 
            // _previousSequencePictureBox
            // 
            this._previousSequencePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_previousSequencePictureBox.ActiveImage")));
            this._previousSequencePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._previousSequencePictureBox, "_previousSequencePictureBox");
            this._previousSequencePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_previousSequencePictureBox.MouseOverImage")));
            this._previousSequencePictureBox.Name = "_previousSequencePictureBox";
            this._previousSequencePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_previousSequencePictureBox.PlaneImage")));
            this._previousSequencePictureBox.TabStop = false;
            this._previousSequencePictureBox.Click += new System.EventHandler(this.OnPreviousSequence);
            // 
            // _nextSequencePictureBox
            // 
            this._nextSequencePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_nextSequencePictureBox.ActiveImage")));
            this._nextSequencePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._nextSequencePictureBox, "_nextSequencePictureBox");
            this._nextSequencePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_nextSequencePictureBox.MouseOverImage")));
            this._nextSequencePictureBox.Name = "_nextSequencePictureBox";
            this._nextSequencePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_nextSequencePictureBox.PlaneImage")));
            this._nextSequencePictureBox.TabStop = false;
            this._nextSequencePictureBox.Click += new System.EventHandler(this.OnNextSequence);
            // 
            // _firstImagePictureBox
            // 
            this._firstImagePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_firstImagePictureBox.ActiveImage")));
            this._firstImagePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._firstImagePictureBox, "_firstImagePictureBox");
            this._firstImagePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_firstImagePictureBox.MouseOverImage")));
            this._firstImagePictureBox.Name = "_firstImagePictureBox";
            this._firstImagePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_firstImagePictureBox.PlaneImage")));
            this._firstImagePictureBox.TabStop = false;
            this._firstImagePictureBox.Click += new System.EventHandler(this.OnFirstImage);
            // 
            // _lastImagePictureBox
            // 
            this._lastImagePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_lastImagePictureBox.ActiveImage")));
            this._lastImagePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._lastImagePictureBox, "_lastImagePictureBox");
            this._lastImagePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_lastImagePictureBox.MouseOverImage")));
            this._lastImagePictureBox.Name = "_lastImagePictureBox";
            this._lastImagePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_lastImagePictureBox.PlaneImage")));
            this._lastImagePictureBox.TabStop = false;
            this._lastImagePictureBox.Click += new System.EventHandler(this.OnLatestImage);
            // 
            // _stopPictureBox
            // 
            this._stopPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_stopPictureBox.ActiveImage")));
            this._stopPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._stopPictureBox, "_stopPictureBox");
            this._stopPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_stopPictureBox.MouseOverImage")));
            this._stopPictureBox.Name = "_stopPictureBox";
            this._stopPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_stopPictureBox.PlaneImage")));
            this._stopPictureBox.TabStop = false;
            this._stopPictureBox.Click += new System.EventHandler(this._stopPictureBox_Click);
            // 
            // _playForwardPictureBox
            // 
            this._playForwardPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_playForwardPictureBox.ActiveImage")));
            this._playForwardPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._playForwardPictureBox, "_playForwardPictureBox");
            this._playForwardPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_playForwardPictureBox.MouseOverImage")));
            this._playForwardPictureBox.Name = "_playForwardPictureBox";
            this._playForwardPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_playForwardPictureBox.PlaneImage")));
            this._playForwardPictureBox.TabStop = false;
            this._playForwardPictureBox.MouseLeave += new System.EventHandler(this._playForwardPictureBox_MouseLeave);
            this._playForwardPictureBox.Click += new System.EventHandler(this._playForwardPictureBox_Click);
            this._playForwardPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._playForwardPictureBox_MouseUp);
            // 
            // _playReversePictureBox
            // 
            this._playReversePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_playReversePictureBox.ActiveImage")));
            this._playReversePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._playReversePictureBox, "_playReversePictureBox");
            this._playReversePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_playReversePictureBox.MouseOverImage")));
            this._playReversePictureBox.Name = "_playReversePictureBox";
            this._playReversePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_playReversePictureBox.PlaneImage")));
            this._playReversePictureBox.TabStop = false;
            this._playReversePictureBox.MouseLeave += new System.EventHandler(this._playReversePictureBox_MouseLeave);
            this._playReversePictureBox.Click += new System.EventHandler(this._playReversePictureBox_Click);
            this._playReversePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._playReversePictureBox_MouseUp);
            // 
            // _dragButtonFinePictureBox
            // 
            this._dragButtonFinePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonFinePictureBox.ActiveImage")));
            this._dragButtonFinePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dragButtonFinePictureBox, "_dragButtonFinePictureBox");
            this._dragButtonFinePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonFinePictureBox.MouseOverImage")));
            this._dragButtonFinePictureBox.Name = "_dragButtonFinePictureBox";
            this._dragButtonFinePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonFinePictureBox.PlaneImage")));
            this._dragButtonFinePictureBox.TabStop = false;
            this._dragButtonFinePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseDown);
            this._dragButtonFinePictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseMove);
            this._dragButtonFinePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseUp);
            // 
            // _dragButtonCoarsePictureBox
            // 
            this._dragButtonCoarsePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonCoarsePictureBox.ActiveImage")));
            this._dragButtonCoarsePictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dragButtonCoarsePictureBox, "_dragButtonCoarsePictureBox");
            this._dragButtonCoarsePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonCoarsePictureBox.MouseOverImage")));
            this._dragButtonCoarsePictureBox.Name = "_dragButtonCoarsePictureBox";
            this._dragButtonCoarsePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonCoarsePictureBox.PlaneImage")));
            this._dragButtonCoarsePictureBox.TabStop = false;
            this._dragButtonCoarsePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseDown);
            this._dragButtonCoarsePictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseMove);
            this._dragButtonCoarsePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseUp);
            // 
            // _dragButtonPlaybackPictureBox
            // 
            this._dragButtonPlaybackPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.ActiveImage")));
            this._dragButtonPlaybackPictureBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._dragButtonPlaybackPictureBox, "_dragButtonPlaybackPictureBox");
            this._dragButtonPlaybackPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.MouseOverImage")));
            this._dragButtonPlaybackPictureBox.Name = "_dragButtonPlaybackPictureBox";
            this._dragButtonPlaybackPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.PlaneImage")));
            this._dragButtonPlaybackPictureBox.TabStop = false;
            this._dragButtonPlaybackPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseDown);
            this._dragButtonPlaybackPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseMove);
            this._dragButtonPlaybackPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseUp);
            // 
            // _backgroundPictureBox
            // 
            resources.ApplyResources(this._backgroundPictureBox, "_backgroundPictureBox");
            this._backgroundPictureBox.Name = "_backgroundPictureBox";
            this._backgroundPictureBox.TabStop = false;
            this._backgroundPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this._backgroundPictureBox_Paint);
            // 
            // _dragButtonPlaybackPictureBoxPanel
            // 
            resources.ApplyResources(this._dragButtonPlaybackPictureBoxPanel, "_dragButtonPlaybackPictureBoxPanel");
            this._dragButtonPlaybackPictureBoxPanel.Name = "_dragButtonPlaybackPictureBoxPanel";
            // 
            // _dragTimer
            // 
            this._dragTimer.Interval = 20;
            this._dragTimer.Tick += new System.EventHandler(this._dragTimer_Tick);
            // 
            // _updateTimer
            // 
            this._updateTimer.Interval = 40;
            this._updateTimer.Tick += new System.EventHandler(this._updateTimer_Tick);
            // 
            // PlaybackTimeControl
            // 
            this.Controls.Add(this._backgroundPanel);
            this.Name = "PlaybackTimeControl";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.PlaybackTimeControl_Resize);
            this._backgroundPanel.ResumeLayout(false);
            this._backgroundPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._previousPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nextPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._previousSequencePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nextSequencePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._firstImagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._lastImagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._stopPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._playForwardPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._playReversePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dragButtonFinePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dragButtonCoarsePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dragButtonPlaybackPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._backgroundPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
		    // components owns the timers and the tooltip, so disposing it releases them together.
		    if( disposing && components != null )
		    {
		        components.Dispose();
		    }
		    base.Dispose( disposing );
		}


        /// <summary>
        /// Reapply every child's base rectangle from Tag at the new scale, then recentre all three
        /// knobs, which returns them to centre on any resize.
        /// </summary>
        private void PlaybackTimeControl_Resize(object sender, EventArgs e)
        {
			_scalex = InternalWidth / _baseWidth;
			_scaley = InternalHeight / _baseHeight;

            _backgroundPanel.Invalidate();

            foreach (Control c in _backgroundPanel.Controls)
            {
                Rectangle r = (Rectangle)c.Tag;
				c.Location = new Point((int)(r.Left * _scalex), (int)(r.Top * _scaley));
				c.Size = new Size((int)(r.Width * _scalex), (int)(r.Height * _scaley));
            }

            CenterButton(_dragButtonCoarsePictureBox);
            CenterButton(_dragButtonFinePictureBox);
            CenterButton(_dragButtonPlaybackPictureBox);
            
        }

        private void _backgroundPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Draw in base units; the transform stretches the background image to the current
            // size.
            g.ScaleTransform((float)_scalex,(float) _scaley);
            g.DrawImage(_backgroundPictureBox.Image, 0, 0);
        }

        private void _dragButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Recentre the fine and coarse knobs first so a knob that is still springing back
            // starts the new drag from centre.
            CenterButton(_dragButtonFinePictureBox);
            CenterButton(_dragButtonCoarsePictureBox);

            StatePictureBox sp = sender as StatePictureBox;
            if (sp != null)
            {
                switch (sp.Name)
                {
                    case "_dragButtonFinePictureBox":
                    case "_dragButtonCoarsePictureBox":
                        {
                            // Grabbing a time knob switches to CustomPlay and clears
                            // CustomIgnoreSkip, which raises its changed event.
                            Play = PlayState.CustomPlay;
                            CustomIgnoreSkip = false;
                        }
                        break;
                }
            }

            // Stop any spring-back in progress; the timers now read the newly pressed knob.
            _dragTimer.Enabled = false;
            _currentDragPictureBox = sp;

            _dragMouseMoveEnabled = true;
        }

        private void CenterButton(PictureBox button)
        {
            // The centre is scaled but the knob width is already in pixels, so only the first term
            // uses _scalex.
            button.Left = (int)(_dragCenter * _scalex - button.Width / 2.0);
        }

        private void _dragButton_MouseUp(object sender, MouseEventArgs e)
        {
            StatePictureBox sp = sender as StatePictureBox;

            // No knob has been grabbed yet, so just recentre the sender.
            if (_currentDragPictureBox == null)
            {
                CenterButton(sp);
                return;
            }

            if (sp != null)
                switch (sp.Name)
                {
                    case "_dragButtonFinePictureBox":
                    case "_dragButtonCoarsePictureBox":
                        {
                            // Releasing a time knob stops time changes, starts the spring-back
                            // animation and returns to Stop.
                            _updateTimer.Enabled = false;
                            _dragTimer.Enabled = true;
                            Play = PlayState.Stop;
                        }
                        break;

                    case "_dragButtonPlaybackPictureBox":
                        {
                            // The playback knob stays where it was released unless the speed is
                            // exactly 1, in which case it snaps back to centre.
                            if (_dx != 0 && Speed == 1)
                            {
                                _dx = 0;
                                CenterButton(_dragButtonPlaybackPictureBox);
                            }
                        }
                        break;
                }

            _dragMouseMoveEnabled = false;
        }

        private void _dragButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_dragMouseMoveEnabled)
                return;

            PictureBox pb = sender as PictureBox;
            if (pb != null && e.Button == MouseButtons.Left)
            {
                // Centre the knob under the cursor, then clamp it between the track ends in pixels
                // so it never leaves the track.
                int left = pb.Left + e.X - pb.Width / 2;
                left = Math.Max((int)(_dragLeft * _scalex), left);
                left = Math.Min((int)((_dragLeft+_dragWidth) * _scalex) - pb.Width, left);
                pb.Left = left;

                // Keep the Tag's base rectangle in step with the drag so later rescales use the
                // new position.
                Rectangle r = (Rectangle)pb.Tag;
                r.Location = new Point((int)(left / _scalex), r.Top);
                pb.Tag = r;

                // 108.5 is half of _dragWidth, so this is the knob centre minus _dragCenter in
                // base units; the pb.Width / 2 term is integer division done before scaling.
                _dx = pb.Left / _scalex - 108.5 - _dragLeft + pb.Width / 2 / _scalex;
                _updateTimer.Enabled = true;

                if (pb.Name == "_dragButtonPlaybackPictureBox")
                {
                    double posx = (_dragButtonPlaybackPictureBox.Left + _dragButtonPlaybackPictureBox.Width / 2.0) / _scalex;
                    double speed;
                    double distFromCenter;
                    distFromCenter = (posx - _dragCenter);
                    // Right of centre, speed rises from 1 by 20 per half free track. A quarter of
                    // that width right of centre gives (int)(1 + 5) = 6.
                    speed = (int)( 1 + (20 * distFromCenter / ((_dragWidth - (_dragButtonPlaybackPictureBox.Width / _scalex)) / 2)));
                    // Left of centre, the negative value is mapped into 0 to 1. Half the free
                    // width to the left gives (int)(1 - 10) = -9, and (19 - 9) / 19 is about 0.53.
                    double normalizedSpeed = ((19 + speed) / 19);
                    
                    // Keep the Speed setter from repositioning the knob while the user holds it.
                    _playbackSpeedUpdateDisabled = true;
                    if (_dx > 0)
                        Speed = speed;
                    else
                        Speed = normalizedSpeed;
                    _playbackSpeedUpdateDisabled = false;
                }
            }
        }

        /// <summary>
        /// Spring-back for a released time knob. Each 20 ms tick adds 0.2 of the negated offset to
        /// the velocity, damps it by 0.8 and moves the knob.
        /// </summary>
        private void _dragTimer_Tick(object sender, EventArgs e) {
			double distFromCenter = _currentDragPictureBox.Left / _scalex;
			_dx = distFromCenter - _dragCenter + _currentDragPictureBox.Width / 2 / _scalex;  // difference from center, slagg center

			// Once the knob is within 5 base units and the truncated velocity is zero, it snaps to
			// centre, the timer stops, and _dx is cleared so the update timer stops moving time.
			if (Math.Abs(_dx) >= 5 || (int)_fineVx != 0) {
				_fineVx += -_dx * 0.2f;
				_fineVx *= 0.80f;
				_currentDragPictureBox.Left = (int)((distFromCenter + _fineVx) * _scalex);
			} else {
				CenterButton(_currentDragPictureBox);
				_dragTimer.Enabled = false;
				_dx = 0;
        }
            // Store the new base position in Tag so a resize during the animation keeps it.
            Rectangle r = (Rectangle)_currentDragPictureBox.Tag;
            r.Location = new Point((int)(_currentDragPictureBox.Left / _scalex), r.Top);
            _currentDragPictureBox.Tag = r;
        }

        private void _updateTimer_Tick(object sender, EventArgs e)
        {

            // CustomPlay: time moves at a rate set by the knob's distance from centre.
            if (Play == PlayState.CustomPlay)
            {
				if (_dx != 0 && _currentDragPictureBox != null)  //Different from zero => slagg position != center
				{
                    double speedVPerSec = 0;
					// Inside the dead zone, and for any knob other than fine or coarse, the rate
					// stays 0. InternalUpdateTime still runs and raises ChangeTime with an
					// unchanged time.
					if (Math.Abs(_dx) > _slaggRadius)
					{
						switch (_currentDragPictureBox.Name)
						{
							case "_dragButtonFinePictureBox":
								speedVPerSec = _minFineSpeedV * Math.Exp(_fineSpeedSlope * Math.Abs(_dx));
								break;
							case "_dragButtonCoarsePictureBox":
								speedVPerSec = _minCoarseSpeedV * Math.Exp(_coarseSpeedSlope * Math.Abs(_dx));
								break;
						}
					}
                
                    // The value is in TimeSpan ticks: 40 ms times 10000 ticks per ms is 400000
                    // ticks per update, scaled by the rate. A coarse rate of 200 therefore moves 8
                    // s per tick.
                    double ms = speedVPerSec * (_updateTimer.Interval * 10000);

                    if (_dx > 0)
                        this.InternalUpdateTime(Time + new TimeSpan((long)ms));
                    else
                        this.InternalUpdateTime(Time - new TimeSpan((long)ms));
                }
            }
            else if (IsPlying)
            {
                DateTime now = DateTime.Now;
            
                double ms = 0;
                // An unset _lastUpdate falls back to the nominal 40 ms; otherwise the real time
                // since the previous tick is used, so timer jitter does not change the rate. Speed
                // 2 with 45 ms elapsed advances 90 ms.
                if (_lastUpdate == DateTime.MinValue)
                    ms = Speed * _updateTimer.Interval * 10000;
                else
                    ms = Speed * (now-_lastUpdate).TotalMilliseconds * 10000;
            
                if (Play == PlayState.Forward)
                    this.InternalUpdateTime(Time + new TimeSpan((long)ms));
                else
                    this.InternalUpdateTime(Time - new TimeSpan((long)ms));

                _lastUpdate = now;
            }           
        }

        private void _backgroundPictureBox_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

			// Everything below is laid out in base units.
			g.ScaleTransform((float)_scalex, (float)_scaley);

            Font _fontx000 = new Font("Tahoma", 9, GraphicsUnit.Pixel);
            Font _fontx100 = new Font("Tahoma", 12, GraphicsUnit.Pixel);
            Font _fontx250 = new Font("Tahoma", 25, GraphicsUnit.Pixel);
            Font _fontx180BoldSkipLabel = new Font(	"Tahoma", 18, FontStyle.Bold, GraphicsUnit.Pixel);

            string speedString = "1x";

            if (Speed == 0)
            {
                speedString = (string)_resources.GetObject("Pause");
            }
            else
            {
                // The speed text is the integer part plus two truncated decimals: 2 gives 2.00x,
                // 0.5 gives 0.50x and 0.25 gives 0.25x.
                speedString = ((int)(Speed)).ToString();
                int i1 = ((int)(Speed * 10)) % 10;
                int i2 = ((int)(Speed * 100)) % 10;
                
                if (i1 == 0 && i2 == 0)
                {
                    speedString += ".00x";
                }
                else if (i1 != 0 && i2 == 0)
                {
                    speedString += "." + i1 + "0x";
                }
                else
                {
                    speedString += "." + i1 + i2 + "x";
                }
            }

            Rectangle rSpeed = new Rectangle(10, 10, 267, 100);
            StringFormat centerFormat = new StringFormat();

            // Display current date in top left corner
            g.DrawString(this.Time.ToLongDateString(), _fontx100, Brushes.Black, rSpeed, centerFormat);
            centerFormat.Alignment = StringAlignment.Far;

            // Display playback speed in top right corner
            g.DrawString(speedString, _fontx100, Brushes.Black, rSpeed, centerFormat);
            rSpeed.Offset(0, 20);
            centerFormat.Alignment = StringAlignment.Center;

            // Display current time 
            g.DrawString(this.Time.ToString(_timePattern), _fontx250, Brushes.Black, rSpeed, centerFormat);

            //Display skip labels
            if (_playbackSkipIndicatorStartTime != DateTime.MinValue)
            {
                // The label shows for two seconds (20,000,000 ticks) after the last skip and
                // toggles on each repaint, so it flashes at the repaint rate, which during
                // playback is every update tick.
                if (DateTime.Now.Ticks - _playbackSkipIndicatorStartTime.Ticks < 20000000)
                {
                    _playbackSkipIndicatorFlashState = (!_playbackSkipIndicatorFlashState);
                    if (_playbackSkipIndicatorFlashState)
                    {
                        StringFormat rightSideFormat = new StringFormat();
                        rightSideFormat.Alignment = StringAlignment.Far;
                        rSpeed.Offset(0, 5);
                        g.DrawString(
                            (string)_resources.GetObject("Skip"),
                            _fontx180BoldSkipLabel,
                            Brushes.Red,
                            rSpeed,
                            rightSideFormat);
                    }
                }
                else
                {
                    // After two seconds the indicator resets and stays hidden until the next skip.
                    _playbackSkipIndicatorStartTime = DateTime.MinValue;
                    _playbackSkipIndicatorFlashState = false;
                }
            }
            
            // Captions for the knob rows at fixed base positions.
            g.DrawString((string)_resources.GetObject("Time"), _fontx000, Brushes.Black, (float)(_baseWidth / 2.0), (float)127 + 5, centerFormat);
            g.DrawString((string)_resources.GetObject("Playback"), _fontx000, Brushes.Black, (float)(_baseWidth / 2.0+2), (float)155 + 5, centerFormat);

            //Display left labels
            centerFormat.Alignment = StringAlignment.Near;

            g.DrawString((string)_resources.GetObject("Back"), _fontx000, Brushes.Black, 11, (float)127 + 5, centerFormat);
            g.DrawString((string)_resources.GetObject("Slow"), _fontx000, Brushes.Black, 11, (float)182 + 5, centerFormat);

            //Display right labels
            centerFormat.Alignment = StringAlignment.Far;

            g.DrawString((string)_resources.GetObject("Forth"), _fontx000, Brushes.Black, (float)(_baseWidth - 11), (float)127 + 5, centerFormat);
            g.DrawString((string)_resources.GetObject("Fast"), _fontx000, Brushes.Black, (float)(_baseWidth - 11), (float)182 + 5, centerFormat);
            
        }

        private void _stopPictureBox_Click(object sender, EventArgs e)
        {
            StopPlayback();
        }

        /// <summary>
        /// Forward and Reverse each light only their own button's ActiveImage; Stop and CustomPlay
        /// show all three buttons plain.
        /// </summary>
        private void UpdateButtons()
        {
            if (Play == PlayState.Stop)
            {
                _playForwardPictureBox.Image = _playForwardPictureBox.PlaneImage;
                _playReversePictureBox.Image = _playReversePictureBox.PlaneImage;
                _stopPictureBox.Image = _stopPictureBox.PlaneImage;
            }
            if (Play == PlayState.Forward)
            {
                _playForwardPictureBox.Image = _playForwardPictureBox.ActiveImage;
                _playReversePictureBox.Image = _playReversePictureBox.PlaneImage;
                _stopPictureBox.Image = _stopPictureBox.PlaneImage;
            }
            if (Play == PlayState.Reverse)
            {
                _playForwardPictureBox.Image = _playForwardPictureBox.PlaneImage;
                _playReversePictureBox.Image = _playReversePictureBox.ActiveImage;
                _stopPictureBox.Image = _stopPictureBox.PlaneImage;
            }
            if (Play == PlayState.CustomPlay)
            {
                _playForwardPictureBox.Image = _playForwardPictureBox.PlaneImage;
                _playReversePictureBox.Image = _playReversePictureBox.PlaneImage;
                _stopPictureBox.Image = _stopPictureBox.PlaneImage;
            }
        }

        private void _playForwardPictureBox_Click(object sender, EventArgs e)
        {
            Play = PlayState.Forward;
            // Enabled here as well as by the Play setter, which acts only when the state changes.
            _updateTimer.Enabled = true;
        }

        private void _playReversePictureBox_Click(object sender, EventArgs e)
        {
            Play = PlayState.Reverse;
            _updateTimer.Enabled = true;
        }

        private void _playForwardPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Reapply the state images after mouse events on the button so its look again matches
            // Play.
            UpdateButtons();
        }

        private void _playForwardPictureBox_MouseLeave(object sender, EventArgs e)
        {
            if(Play == PlayState.Forward)
            {
                UpdateButtons();
            }
        }

        private void _playReversePictureBox_MouseLeave(object sender, EventArgs e)
        {
            if (Play == PlayState.Reverse)
            {
                UpdateButtons();
            }
        }

        private void _playReversePictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            UpdateButtons();
        }

		/// <summary>
		/// Drawing area excluding dock padding; the scale factors and the Scale getter derive from
		/// this.
		/// </summary>
		public double InternalWidth
		{
			get { return Width - DockPadding.Left - DockPadding.Right; }
		}

		public double InternalHeight
		{
			get { return Height - DockPadding.Top - DockPadding.Bottom; }
		}

		private ResourceManager _resources;
		private ToolTip _toolTip;
        #endregion

    }
}
