/*
 * A Windows Forms playback controller that keeps a current time and a speed, changes them through
 * buttons, three horizontal drag sliders and two timers, and draws the date, time and speed over a
 * background image. All layout is written in a fixed 285x227 base coordinate space. Each child's
 * base rectangle is kept in its Tag and rescaled on resize, and the paint handlers apply the same
 * scale. Dragging the fine or coarse slider moves Time at an exponential rate while _updateTimer
 * ticks, then _dragTimer springs the slider back to centre. The playback slider instead sets the
 * speed used while Play is Forward or Reverse, and every Time change raises ChangeTime and may
 * stop playback at the clip end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using VideoOS.CentralControl.Controls.Alarm.Playback;

namespace VideoOS.Central.Client.Windows.VideoView
{
	[System.Runtime.InteropServices.ComVisible(false)]
	internal class PlaybackTimeControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Slope k such that _minFineSpeedV*exp(k*58) equals _maxFineSpeedV: ln(20/0.4)/58 =
		/// ln(50)/58, about 0.0674, so the fine speed runs from 0.4 at the slack edge to 20 at 58
		/// base units.
		/// </summary>
		static readonly double	_fineSpeedSlope		= (float)Math.Log(_maxFineSpeedV/_minFineSpeedV)/_maxSpeedAtRadius;
		/// <summary>
		/// Same construction for the coarse slider: ln(2000/20)/58, about 0.0794, spanning speeds
		/// 20 to 2000.
		/// </summary>
		static readonly double	_coarseSpeedSlope	= (float)Math.Log(_maxCoarseSpeedV/_minCoarseSpeedV)/_maxSpeedAtRadius;
		/// <summary>
		/// Design size in base units; every hard-coded position in this class is in this space and
		/// is multiplied by _scalex/_scaley at run time.
		/// </summary>
		const double	_baseWidth			= 285d;
		const double	_baseHeight			= 227d;
		/// <summary>
		/// The drag track spans base x 35 to 35+217 = 252; MouseMove clamps each slider inside it.
		/// </summary>
		const double	_dragLeft			= 35d;
		const double	_dragRight			= 33d;
		const double	_dragWidth			= 217d;
		/// <summary>
		/// Track centre, 35 + 217/2; a slider whose centre sits here has _dx of zero.
		/// </summary>
		const double	_dragCenter			= 143.5d;
		/// <summary>
		/// Offset from centre, in base units, at which the exponential shuttle speed reaches its
		/// maximum.
		/// </summary>
		const double	_maxSpeedAtRadius	= 58d;
		/// <summary>
		/// Dead zone: while |_dx| is at most 2, the shuttle speed stays 0.
		/// </summary>
		const double	_slaggRadius		= 2d;
		/// <summary>
		/// Shuttle speeds are multiples of real time: after the 40 ms tick scaling, a speed of 0.4
		/// advances Time 16 ms per tick.
		/// </summary>
		const double	_minFineSpeedV		= 0.40f;
		const double	_maxFineSpeedV		= 20d;
		const double	_minCoarseSpeedV	= 20d;
		const double	_maxCoarseSpeedV	= 2000d;

		private System.Windows.Forms.Panel _backgroundPanel;
		private System.Windows.Forms.PictureBox _backgroundPictureBox;
		private StatePictureBox _dragButtonFinePictureBox;
		private StatePictureBox _dragButtonCoarsePictureBox;
		private StatePictureBox _dragButtonPlaybackPictureBox;
		/// <summary>
		/// Slider last pressed; _dragTimer and the shuttle branch of _updateTimer_Tick act on it.
		/// </summary>
		private StatePictureBox _currentDragPictureBox;
		private System.Windows.Forms.Timer _dragTimer;
		private System.Windows.Forms.Timer _updateTimer;
		/// <summary>
		/// Velocity of the spring-back animation, in base units per _dragTimer tick.
		/// </summary>
		private double _fineVx;
		/// <summary>
		/// Offset of the active slider's centre from _dragCenter in base units; its sign picks the
		/// direction of time change.
		/// </summary>
		private double _dx;
		/// <summary>
		/// Current width and height scale from base units to pixels, refreshed on resize.
		/// </summary>
		private double _scalex;
		private double _scaley;
		private PlayState _play = PlayState.Stop;
		private StatePictureBox _previousPictureBox;
		private StatePictureBox _nextPictureBox;
		private StatePictureBox _previousSequencePictureBox;
		private StatePictureBox _nextSequencePictureBox;
		private StatePictureBox _firstImagePictureBox;
		private StatePictureBox _lastImagePictureBox;
		private StatePictureBox _stopPictureBox;
		private StatePictureBox _playForwardPictureBox;
		private StatePictureBox _playReversePictureBox;
		/// <summary>
		/// Current playback position; set it through Time so that events, repaint and clip-end
		/// checks run.
		/// </summary>
		private DateTime _time = DateTime.Now;
		/// <summary>
		/// Playback speed multiplier used while playing; 0 shows "pause" and freezes time.
		/// </summary>
		private double	_speed = 1;
        /// <summary>
        /// Cleared when playback starts after the clip end, so that case plays on instead of
        /// stopping at once.
        /// </summary>
        private bool _stopAtClipEnd = true;
		private System.ComponentModel.IContainer components;
		private System.Resources.ResourceManager _resources = null;
		private Font smallFont = new Font("Tahoma", 9, GraphicsUnit.Pixel);
		private Font mediumFont = new Font("Tahoma", 12, GraphicsUnit.Pixel);
		private Font largeFont = new Font("Tahoma", 25, GraphicsUnit.Pixel);
		/// <summary>
		/// Wall-clock ticks at the last Time assignment; playback uses it to measure real elapsed
		/// time.
		/// </summary>
		private long _lastTimeSet = 0;
		/// <summary>
		/// Clip end in DateTime ticks; 0 means no clip end.
		/// </summary>
		private long _videoClipEnd = 0;

		/// <summary>
		/// Draws onto a private copy of the background bitmap, not onto the control surface;
		/// DrawTime is its only user.
		/// </summary>
		private Graphics g_background;

		public PlaybackTimeControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			
			// The background box keeps the base size so its rectangle in Tag is in base units.
			_backgroundPictureBox.Size = new Size((int)_baseWidth, (int)_baseHeight);

			// Each slider is centred horizontally on _dragCenter, at a fixed base y per row.
			_dragButtonFinePictureBox.Location = new Point((int)(_dragCenter - _dragButtonFinePictureBox.Width/2), 120);
			_dragButtonCoarsePictureBox.Location = new Point((int)(_dragCenter - _dragButtonCoarsePictureBox.Width/2), 145);
			_dragButtonPlaybackPictureBox.Location = new Point((int)(_dragCenter - _dragButtonPlaybackPictureBox.Width/2), 174);

			// absolute location within backgroundPictureBox
			_previousPictureBox.Location = new Point(104, 72);

			_nextPictureBox.Location = new Point(150, 72);

			_previousSequencePictureBox.Location = new Point(64, 77);

			_nextSequencePictureBox.Location = new Point(202, 77);

			_firstImagePictureBox.Location = new Point(24, 72);

			_lastImagePictureBox.Location = new Point(242, 72);

			_stopPictureBox.Location = new Point(133, 200);

			_playForwardPictureBox.Location = new Point(183, 195);

			_playReversePictureBox.Location = new Point(83, 195);

			// Store initial controls positions and sizes in their Tag properties.
			// store only location and size, even if that's all places in a rectangle...
			foreach(Control c in _backgroundPanel.Controls)
			{
				// ClientRectangle starts at 0,0, so offsetting by Location gives the control's
				// rectangle in the parent in base units.
				Rectangle r = c.ClientRectangle;
				// location was added by pasting picture in designer
				r.Offset(c.Location);
				// Resize rebuilds location and size from this Tag, so it must be stored before any
				// scaling happens.
				c.Tag = r;
			}

			// resizing location and size not to draw borders around images
			_dragButtonFinePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			// Stretching lets each image fill its box after resize scales the box.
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

			// Holds the label strings ("Back", "Time" and so on) drawn in
			// _backgroundPictureBox_Paint.
			_resources = new System.Resources.ResourceManager(
				Assembly.GetExecutingAssembly().GetName().Name + ".Windows.VideoView.Strings", Assembly.GetExecutingAssembly());
			// The control may already differ from the base size when the constructor runs, so the
			// scale is computed here as well as on resize.
			_scalex = InternalWidth / _baseWidth;
			_scaley = InternalHeight / _baseHeight;

			{
				// Bitmap copy of the background image that g_background draws into.
				ResourceManager resources = new ResourceManager(typeof(PlaybackTimeControl));
				Bitmap bmp = new Bitmap((System.Drawing.Image)(resources.GetObject("_backgroundPictureBox.Image")));
				g_background = Graphics.FromImage(bmp);
			}
		}


		/// <summary>
		/// Scale 1 means the 285x227 base size; the getter derives it from the current width only.
		/// </summary>
		[DefaultValue(1d)]
		public double Scale
		{
			get { return InternalWidth/_baseWidth; }
			set
			{
				// Rounded to the nearest pixel, with dock padding added; e.g. Scale = 2 gives
				// Width 570 plus the left and right padding, and setting the size then fires
				// Resize.
				this.Height = (int)(_baseHeight*value+0.5) + this.DockPadding.Top + this.DockPadding.Bottom;
				this.Width = (int)(_baseWidth*value+0.5) + this.DockPadding.Left + this.DockPadding.Right;
			}
		}

		[Browsable(false)]
		public PlayState Play
		{
			get { return _play; }
			set
			{
				_play = value;
				UpdateButtons();
				// The playback tick only runs while Forward or Reverse.
				_updateTimer.Enabled = Play != PlayState.Stop;
				if (this._videoClipEnd > 0)
				{
					// When a clip end is set, auto-stop is armed only if the start is at or before
					// the end; starting beyond it plays on.
					this._stopAtClipEnd = this._time.Ticks <= this._videoClipEnd;
				}
				OnPlayStateChange(_play);
			}
		}

		public DateTime Time
		{
			get { return _time; }
			set
			{
				_time = value;
				// Raised before _lastTimeSet is updated, so handlers see the old value.
				OnChangeTime(this, new ChangeTimeEventArgs(_time));
				this._lastTimeSet = DateTime.Now.Ticks;
				_backgroundPictureBox.Invalidate();
				if (this._videoClipEnd != 0)
				{
					// Stops once time passes the clip end, unless auto-stop was disarmed when play
					// started.
					if(this._time.Ticks > this._videoClipEnd && this._stopAtClipEnd)
					{
						this.StopPlayback();
					}
				}
			}
		}

		public bool IsPlying
		{
			get { return Play == PlayState.Forward || Play == PlayState.Reverse; }
		}

		public long VideoClipEnd
		{
			set
			{
				this._videoClipEnd = value;
			}
		}

		public double Speed
		{
			get { return _speed; }
		}
		#region Public methods

		public void StopPlayback()
		{
			// Play's setter disables the timer too; the order does not change the result.
			_updateTimer.Enabled = false;
			Play = PlayState.Stop;
		}


		#endregion

		#region Events

		internal delegate void ChangeTimeEventHandler(object sender, ChangeTimeEventArgs e);
		internal ChangeTimeEventHandler _onChangeTime;

		#endregion Events

		#region Event raising events

		internal delegate void PlayStateChangeEventHandler(PlayState playState);
		internal PlaybackTimeControl.PlayStateChangeEventHandler _onPlayStateChange;

		public event PlaybackTimeControl.PlayStateChangeEventHandler PlayStateChange
		{
			add { _onPlayStateChange += value; }
			remove { _onPlayStateChange -= value; }
		}

		/// <summary>
		/// Raised after the buttons and timer have been updated for the new state.
		/// </summary>
		protected virtual void OnPlayStateChange(PlayState playState)
		{
			if (_onPlayStateChange != null)
				_onPlayStateChange(playState);
		}

		public event ChangeTimeEventHandler ChangeTime
		{
			add { _onChangeTime += value; }
			remove { _onChangeTime -= value; }
		}

		protected virtual void OnChangeTime(object sender, ChangeTimeEventArgs e)
		{
			if (_onChangeTime != null)
				_onChangeTime(this, e);
		}

		private System.EventHandler _onFirstImage;

		public event System.EventHandler FirstImage
		{
			add { _onFirstImage += value; }
			remove { _onFirstImage -= value; }
		}

		/// <summary>
		/// Each navigation handler is wired to a button Click in InitializeComponent and stops
		/// playback before raising its event.
		/// </summary>
		protected virtual void OnFirstImage(object sender, System.EventArgs e)
		{
			this.Play = PlayState.Stop;
			if (_onFirstImage != null)
				_onFirstImage(this, e);
		}

		private System.EventHandler _onPreviousSequence;

		public event System.EventHandler PreviousSequence
		{
			add { _onPreviousSequence += value; }
			remove { _onPreviousSequence -= value; }
		}

		protected virtual void OnPreviousSequence(object sender, System.EventArgs e)
		{
			this.Play = PlayState.Stop;
			if (_onPreviousSequence != null)
				_onPreviousSequence(this, e);
		}

		private System.EventHandler _onPreviousImage;

		public event System.EventHandler PreviousImage
		{
			add { _onPreviousImage += value; }
			remove { _onPreviousImage -= value; }
		}

		protected virtual void OnPreviousImage(object sender, System.EventArgs e)
		{
			this.Play = PlayState.Stop;
			if (_onPreviousImage != null)
				_onPreviousImage(this, e);
		}

		private System.EventHandler _onNextImage;

		public event System.EventHandler NextImage
		{
			add { _onNextImage += value; }
			remove { _onNextImage -= value; }
		}

		protected virtual void OnNextImage(object sender, System.EventArgs e)
		{
			this.Play = PlayState.Stop;
			if (_onNextImage != null)
				_onNextImage(this, e);
		}

		private System.EventHandler _onNextSequence;

		public event System.EventHandler NextSequence
		{
			add { _onNextSequence += value; }
			remove { _onNextSequence -= value; }
		}

		protected virtual void OnNextSequence(object sender, System.EventArgs e)
		{
			this.Play = PlayState.Stop;
			if (_onNextSequence != null)
				_onNextSequence(this, e);
		}

		private System.EventHandler _onLatestImage;

		public event System.EventHandler LatestImage
		{
			add { _onLatestImage += value; }
			remove { _onLatestImage -= value; }
		}

		protected virtual void OnLatestImage(object sender, System.EventArgs e)
		{
			this.Play = PlayState.Stop;
			if (_onLatestImage != null)
				_onLatestImage(this, e);
		}

		protected virtual void OnAllAtEnd(object sender, System.EventArgs e)
		{
			this.Play = PlayState.Stop;
		}

		#endregion Event raising events

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PlaybackTimeControl));
            this._backgroundPanel = new System.Windows.Forms.Panel();
            this._previousPictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._nextPictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._previousSequencePictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._nextSequencePictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._firstImagePictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._lastImagePictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._stopPictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._playForwardPictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._playReversePictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._dragButtonFinePictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._dragButtonCoarsePictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._dragButtonPlaybackPictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
            this._backgroundPictureBox = new System.Windows.Forms.PictureBox();
            this._dragTimer = new System.Windows.Forms.Timer(this.components);
            this._updateTimer = new System.Windows.Forms.Timer(this.components);
            this._backgroundPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _backgroundPanel
            // 
            this._backgroundPanel.AccessibleDescription = resources.GetString("_backgroundPanel.AccessibleDescription");
            this._backgroundPanel.AccessibleName = resources.GetString("_backgroundPanel.AccessibleName");
            this._backgroundPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_backgroundPanel.Anchor")));
            this._backgroundPanel.AutoScroll = ((bool)(resources.GetObject("_backgroundPanel.AutoScroll")));
            this._backgroundPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("_backgroundPanel.AutoScrollMargin")));
            this._backgroundPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("_backgroundPanel.AutoScrollMinSize")));
            this._backgroundPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_backgroundPanel.BackgroundImage")));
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
            this._backgroundPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_backgroundPanel.Dock")));
            this._backgroundPanel.Enabled = ((bool)(resources.GetObject("_backgroundPanel.Enabled")));
            this._backgroundPanel.Font = ((System.Drawing.Font)(resources.GetObject("_backgroundPanel.Font")));
            this._backgroundPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_backgroundPanel.ImeMode")));
            this._backgroundPanel.Location = ((System.Drawing.Point)(resources.GetObject("_backgroundPanel.Location")));
            this._backgroundPanel.Name = "_backgroundPanel";
            this._backgroundPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_backgroundPanel.RightToLeft")));
            this._backgroundPanel.Size = ((System.Drawing.Size)(resources.GetObject("_backgroundPanel.Size")));
            this._backgroundPanel.TabIndex = ((int)(resources.GetObject("_backgroundPanel.TabIndex")));
            this._backgroundPanel.Text = resources.GetString("_backgroundPanel.Text");
            this._backgroundPanel.Visible = ((bool)(resources.GetObject("_backgroundPanel.Visible")));
            this._backgroundPanel.Paint += new System.Windows.Forms.PaintEventHandler(this._backgroundPanel_Paint);
            // 
            // _previousPictureBox
            // 
            this._previousPictureBox.AccessibleDescription = resources.GetString("_previousPictureBox.AccessibleDescription");
            this._previousPictureBox.AccessibleName = resources.GetString("_previousPictureBox.AccessibleName");
            this._previousPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_previousPictureBox.ActiveImage")));
            this._previousPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_previousPictureBox.Anchor")));
            this._previousPictureBox.BackColor = System.Drawing.Color.Transparent;
            this._previousPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_previousPictureBox.BackgroundImage")));
            this._previousPictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_previousPictureBox.Dock")));
            this._previousPictureBox.Enabled = ((bool)(resources.GetObject("_previousPictureBox.Enabled")));
            this._previousPictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_previousPictureBox.Font")));
            this._previousPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_previousPictureBox.Image")));
            this._previousPictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_previousPictureBox.ImeMode")));
            this._previousPictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_previousPictureBox.Location")));
            this._previousPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_previousPictureBox.MouseOverImage")));
            this._previousPictureBox.Name = "_previousPictureBox";
            this._previousPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_previousPictureBox.PlaneImage")));
            this._previousPictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_previousPictureBox.RightToLeft")));
            this._previousPictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_previousPictureBox.Size")));
            this._previousPictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_previousPictureBox.SizeMode")));
            this._previousPictureBox.TabIndex = ((int)(resources.GetObject("_previousPictureBox.TabIndex")));
            this._previousPictureBox.TabStop = false;
            this._previousPictureBox.Text = resources.GetString("_previousPictureBox.Text");
            this._previousPictureBox.Visible = ((bool)(resources.GetObject("_previousPictureBox.Visible")));
            this._previousPictureBox.Click += new System.EventHandler(this.OnPreviousImage);
            // 
            // _nextPictureBox
            // 
            this._nextPictureBox.AccessibleDescription = resources.GetString("_nextPictureBox.AccessibleDescription");
            this._nextPictureBox.AccessibleName = resources.GetString("_nextPictureBox.AccessibleName");
            this._nextPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_nextPictureBox.ActiveImage")));
            this._nextPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_nextPictureBox.Anchor")));
            this._nextPictureBox.BackColor = System.Drawing.Color.Transparent;
            this._nextPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_nextPictureBox.BackgroundImage")));
            this._nextPictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_nextPictureBox.Dock")));
            this._nextPictureBox.Enabled = ((bool)(resources.GetObject("_nextPictureBox.Enabled")));
            this._nextPictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_nextPictureBox.Font")));
            this._nextPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_nextPictureBox.Image")));
            this._nextPictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_nextPictureBox.ImeMode")));
            this._nextPictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_nextPictureBox.Location")));
            this._nextPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_nextPictureBox.MouseOverImage")));
            this._nextPictureBox.Name = "_nextPictureBox";
            this._nextPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_nextPictureBox.PlaneImage")));
            this._nextPictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_nextPictureBox.RightToLeft")));
            this._nextPictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_nextPictureBox.Size")));
            this._nextPictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_nextPictureBox.SizeMode")));
            this._nextPictureBox.TabIndex = ((int)(resources.GetObject("_nextPictureBox.TabIndex")));
            this._nextPictureBox.TabStop = false;
            this._nextPictureBox.Text = resources.GetString("_nextPictureBox.Text");
            this._nextPictureBox.Visible = ((bool)(resources.GetObject("_nextPictureBox.Visible")));
            this._nextPictureBox.Click += new System.EventHandler(this.OnNextImage);
            // 
            // _previousSequencePictureBox
            // 
            this._previousSequencePictureBox.AccessibleDescription = resources.GetString("_previousSequencePictureBox.AccessibleDescription");
            this._previousSequencePictureBox.AccessibleName = resources.GetString("_previousSequencePictureBox.AccessibleName");
            this._previousSequencePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_previousSequencePictureBox.ActiveImage")));
            this._previousSequencePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_previousSequencePictureBox.Anchor")));
            this._previousSequencePictureBox.BackColor = System.Drawing.Color.Transparent;
            this._previousSequencePictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_previousSequencePictureBox.BackgroundImage")));
            this._previousSequencePictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_previousSequencePictureBox.Dock")));
            this._previousSequencePictureBox.Enabled = ((bool)(resources.GetObject("_previousSequencePictureBox.Enabled")));
            this._previousSequencePictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_previousSequencePictureBox.Font")));
            this._previousSequencePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_previousSequencePictureBox.Image")));
            this._previousSequencePictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_previousSequencePictureBox.ImeMode")));
            this._previousSequencePictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_previousSequencePictureBox.Location")));
            this._previousSequencePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_previousSequencePictureBox.MouseOverImage")));
            this._previousSequencePictureBox.Name = "_previousSequencePictureBox";
            this._previousSequencePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_previousSequencePictureBox.PlaneImage")));
            this._previousSequencePictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_previousSequencePictureBox.RightToLeft")));
            this._previousSequencePictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_previousSequencePictureBox.Size")));
            this._previousSequencePictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_previousSequencePictureBox.SizeMode")));
            this._previousSequencePictureBox.TabIndex = ((int)(resources.GetObject("_previousSequencePictureBox.TabIndex")));
            this._previousSequencePictureBox.TabStop = false;
            this._previousSequencePictureBox.Text = resources.GetString("_previousSequencePictureBox.Text");
            this._previousSequencePictureBox.Visible = ((bool)(resources.GetObject("_previousSequencePictureBox.Visible")));
            this._previousSequencePictureBox.Click += new System.EventHandler(this.OnPreviousSequence);
            // 
            // _nextSequencePictureBox
            // 
            this._nextSequencePictureBox.AccessibleDescription = resources.GetString("_nextSequencePictureBox.AccessibleDescription");
            this._nextSequencePictureBox.AccessibleName = resources.GetString("_nextSequencePictureBox.AccessibleName");
            this._nextSequencePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_nextSequencePictureBox.ActiveImage")));
            this._nextSequencePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_nextSequencePictureBox.Anchor")));
            this._nextSequencePictureBox.BackColor = System.Drawing.Color.Transparent;
            this._nextSequencePictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_nextSequencePictureBox.BackgroundImage")));
            this._nextSequencePictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_nextSequencePictureBox.Dock")));
            this._nextSequencePictureBox.Enabled = ((bool)(resources.GetObject("_nextSequencePictureBox.Enabled")));
            this._nextSequencePictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_nextSequencePictureBox.Font")));
            this._nextSequencePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_nextSequencePictureBox.Image")));
            this._nextSequencePictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_nextSequencePictureBox.ImeMode")));
            this._nextSequencePictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_nextSequencePictureBox.Location")));
            this._nextSequencePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_nextSequencePictureBox.MouseOverImage")));
            this._nextSequencePictureBox.Name = "_nextSequencePictureBox";
            this._nextSequencePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_nextSequencePictureBox.PlaneImage")));
            this._nextSequencePictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_nextSequencePictureBox.RightToLeft")));
            this._nextSequencePictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_nextSequencePictureBox.Size")));
            this._nextSequencePictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_nextSequencePictureBox.SizeMode")));
            this._nextSequencePictureBox.TabIndex = ((int)(resources.GetObject("_nextSequencePictureBox.TabIndex")));
            this._nextSequencePictureBox.TabStop = false;
            this._nextSequencePictureBox.Text = resources.GetString("_nextSequencePictureBox.Text");
            this._nextSequencePictureBox.Visible = ((bool)(resources.GetObject("_nextSequencePictureBox.Visible")));
            this._nextSequencePictureBox.Click += new System.EventHandler(this.OnNextSequence);
            // 
            // _firstImagePictureBox
            // 
            this._firstImagePictureBox.AccessibleDescription = resources.GetString("_firstImagePictureBox.AccessibleDescription");
            this._firstImagePictureBox.AccessibleName = resources.GetString("_firstImagePictureBox.AccessibleName");
            this._firstImagePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_firstImagePictureBox.ActiveImage")));
            this._firstImagePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_firstImagePictureBox.Anchor")));
            this._firstImagePictureBox.BackColor = System.Drawing.Color.Transparent;
            this._firstImagePictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_firstImagePictureBox.BackgroundImage")));
            this._firstImagePictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_firstImagePictureBox.Dock")));
            this._firstImagePictureBox.Enabled = ((bool)(resources.GetObject("_firstImagePictureBox.Enabled")));
            this._firstImagePictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_firstImagePictureBox.Font")));
            this._firstImagePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_firstImagePictureBox.Image")));
            this._firstImagePictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_firstImagePictureBox.ImeMode")));
            this._firstImagePictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_firstImagePictureBox.Location")));
            this._firstImagePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_firstImagePictureBox.MouseOverImage")));
            this._firstImagePictureBox.Name = "_firstImagePictureBox";
            this._firstImagePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_firstImagePictureBox.PlaneImage")));
            this._firstImagePictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_firstImagePictureBox.RightToLeft")));
            this._firstImagePictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_firstImagePictureBox.Size")));
            this._firstImagePictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_firstImagePictureBox.SizeMode")));
            this._firstImagePictureBox.TabIndex = ((int)(resources.GetObject("_firstImagePictureBox.TabIndex")));
            this._firstImagePictureBox.TabStop = false;
            this._firstImagePictureBox.Text = resources.GetString("_firstImagePictureBox.Text");
            this._firstImagePictureBox.Visible = ((bool)(resources.GetObject("_firstImagePictureBox.Visible")));
            this._firstImagePictureBox.Click += new System.EventHandler(this.OnFirstImage);
            // 
            // _lastImagePictureBox
            // 
            this._lastImagePictureBox.AccessibleDescription = resources.GetString("_lastImagePictureBox.AccessibleDescription");
            this._lastImagePictureBox.AccessibleName = resources.GetString("_lastImagePictureBox.AccessibleName");
            this._lastImagePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_lastImagePictureBox.ActiveImage")));
            this._lastImagePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_lastImagePictureBox.Anchor")));
            this._lastImagePictureBox.BackColor = System.Drawing.Color.Transparent;
            this._lastImagePictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_lastImagePictureBox.BackgroundImage")));
            this._lastImagePictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_lastImagePictureBox.Dock")));
            this._lastImagePictureBox.Enabled = ((bool)(resources.GetObject("_lastImagePictureBox.Enabled")));
            this._lastImagePictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_lastImagePictureBox.Font")));
            this._lastImagePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_lastImagePictureBox.Image")));
            this._lastImagePictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_lastImagePictureBox.ImeMode")));
            this._lastImagePictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_lastImagePictureBox.Location")));
            this._lastImagePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_lastImagePictureBox.MouseOverImage")));
            this._lastImagePictureBox.Name = "_lastImagePictureBox";
            this._lastImagePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_lastImagePictureBox.PlaneImage")));
            this._lastImagePictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_lastImagePictureBox.RightToLeft")));
            this._lastImagePictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_lastImagePictureBox.Size")));
            this._lastImagePictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_lastImagePictureBox.SizeMode")));
            this._lastImagePictureBox.TabIndex = ((int)(resources.GetObject("_lastImagePictureBox.TabIndex")));
            this._lastImagePictureBox.TabStop = false;
            this._lastImagePictureBox.Text = resources.GetString("_lastImagePictureBox.Text");
            this._lastImagePictureBox.Visible = ((bool)(resources.GetObject("_lastImagePictureBox.Visible")));
            this._lastImagePictureBox.Click += new System.EventHandler(this.OnLatestImage);
            // 
            // _stopPictureBox
            // 
            this._stopPictureBox.AccessibleDescription = resources.GetString("_stopPictureBox.AccessibleDescription");
            this._stopPictureBox.AccessibleName = resources.GetString("_stopPictureBox.AccessibleName");
            this._stopPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_stopPictureBox.ActiveImage")));
            this._stopPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_stopPictureBox.Anchor")));
            this._stopPictureBox.BackColor = System.Drawing.Color.Transparent;
            this._stopPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_stopPictureBox.BackgroundImage")));
            this._stopPictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_stopPictureBox.Dock")));
            this._stopPictureBox.Enabled = ((bool)(resources.GetObject("_stopPictureBox.Enabled")));
            this._stopPictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_stopPictureBox.Font")));
            this._stopPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_stopPictureBox.Image")));
            this._stopPictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_stopPictureBox.ImeMode")));
            this._stopPictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_stopPictureBox.Location")));
            this._stopPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_stopPictureBox.MouseOverImage")));
            this._stopPictureBox.Name = "_stopPictureBox";
            this._stopPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_stopPictureBox.PlaneImage")));
            this._stopPictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_stopPictureBox.RightToLeft")));
            this._stopPictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_stopPictureBox.Size")));
            this._stopPictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_stopPictureBox.SizeMode")));
            this._stopPictureBox.TabIndex = ((int)(resources.GetObject("_stopPictureBox.TabIndex")));
            this._stopPictureBox.TabStop = false;
            this._stopPictureBox.Text = resources.GetString("_stopPictureBox.Text");
            this._stopPictureBox.Visible = ((bool)(resources.GetObject("_stopPictureBox.Visible")));
            this._stopPictureBox.Click += new System.EventHandler(this._stopPictureBox_Click);
            // 
            // _playForwardPictureBox
            // 
            this._playForwardPictureBox.AccessibleDescription = resources.GetString("_playForwardPictureBox.AccessibleDescription");
            this._playForwardPictureBox.AccessibleName = resources.GetString("_playForwardPictureBox.AccessibleName");
            this._playForwardPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_playForwardPictureBox.ActiveImage")));
            this._playForwardPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_playForwardPictureBox.Anchor")));
            this._playForwardPictureBox.BackColor = System.Drawing.Color.Transparent;
            this._playForwardPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_playForwardPictureBox.BackgroundImage")));
            this._playForwardPictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_playForwardPictureBox.Dock")));
            this._playForwardPictureBox.Enabled = ((bool)(resources.GetObject("_playForwardPictureBox.Enabled")));
            this._playForwardPictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_playForwardPictureBox.Font")));
            this._playForwardPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_playForwardPictureBox.Image")));
            this._playForwardPictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_playForwardPictureBox.ImeMode")));
            this._playForwardPictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_playForwardPictureBox.Location")));
            this._playForwardPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_playForwardPictureBox.MouseOverImage")));
            this._playForwardPictureBox.Name = "_playForwardPictureBox";
            this._playForwardPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_playForwardPictureBox.PlaneImage")));
            this._playForwardPictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_playForwardPictureBox.RightToLeft")));
            this._playForwardPictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_playForwardPictureBox.Size")));
            this._playForwardPictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_playForwardPictureBox.SizeMode")));
            this._playForwardPictureBox.TabIndex = ((int)(resources.GetObject("_playForwardPictureBox.TabIndex")));
            this._playForwardPictureBox.TabStop = false;
            this._playForwardPictureBox.Text = resources.GetString("_playForwardPictureBox.Text");
            this._playForwardPictureBox.Visible = ((bool)(resources.GetObject("_playForwardPictureBox.Visible")));
            this._playForwardPictureBox.Click += new System.EventHandler(this._playForwardPictureBox_Click);
            this._playForwardPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._playForwardPictureBox_MouseUp);
            this._playForwardPictureBox.MouseLeave += new System.EventHandler(this._playForwardPictureBox_MouseLeave);
            // 
            // _playReversePictureBox
            // 
            this._playReversePictureBox.AccessibleDescription = resources.GetString("_playReversePictureBox.AccessibleDescription");
            this._playReversePictureBox.AccessibleName = resources.GetString("_playReversePictureBox.AccessibleName");
            this._playReversePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_playReversePictureBox.ActiveImage")));
            this._playReversePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_playReversePictureBox.Anchor")));
            this._playReversePictureBox.BackColor = System.Drawing.Color.Transparent;
            this._playReversePictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_playReversePictureBox.BackgroundImage")));
            this._playReversePictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_playReversePictureBox.Dock")));
            this._playReversePictureBox.Enabled = ((bool)(resources.GetObject("_playReversePictureBox.Enabled")));
            this._playReversePictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_playReversePictureBox.Font")));
            this._playReversePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_playReversePictureBox.Image")));
            this._playReversePictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_playReversePictureBox.ImeMode")));
            this._playReversePictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_playReversePictureBox.Location")));
            this._playReversePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_playReversePictureBox.MouseOverImage")));
            this._playReversePictureBox.Name = "_playReversePictureBox";
            this._playReversePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_playReversePictureBox.PlaneImage")));
            this._playReversePictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_playReversePictureBox.RightToLeft")));
            this._playReversePictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_playReversePictureBox.Size")));
            this._playReversePictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_playReversePictureBox.SizeMode")));
            this._playReversePictureBox.TabIndex = ((int)(resources.GetObject("_playReversePictureBox.TabIndex")));
            this._playReversePictureBox.TabStop = false;
            this._playReversePictureBox.Text = resources.GetString("_playReversePictureBox.Text");
            this._playReversePictureBox.Visible = ((bool)(resources.GetObject("_playReversePictureBox.Visible")));
            this._playReversePictureBox.Click += new System.EventHandler(this._playReversePictureBox_Click);
            this._playReversePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._playReversePictureBox_MouseUp);
            this._playReversePictureBox.MouseLeave += new System.EventHandler(this._playReversePictureBox_MouseLeave);
            // 
            // _dragButtonFinePictureBox
            // 
            this._dragButtonFinePictureBox.AccessibleDescription = resources.GetString("_dragButtonFinePictureBox.AccessibleDescription");
            this._dragButtonFinePictureBox.AccessibleName = resources.GetString("_dragButtonFinePictureBox.AccessibleName");
            this._dragButtonFinePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonFinePictureBox.ActiveImage")));
            this._dragButtonFinePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_dragButtonFinePictureBox.Anchor")));
            this._dragButtonFinePictureBox.BackColor = System.Drawing.Color.Transparent;
            this._dragButtonFinePictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonFinePictureBox.BackgroundImage")));
            this._dragButtonFinePictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_dragButtonFinePictureBox.Dock")));
            this._dragButtonFinePictureBox.Enabled = ((bool)(resources.GetObject("_dragButtonFinePictureBox.Enabled")));
            this._dragButtonFinePictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_dragButtonFinePictureBox.Font")));
            this._dragButtonFinePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_dragButtonFinePictureBox.Image")));
            this._dragButtonFinePictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_dragButtonFinePictureBox.ImeMode")));
            this._dragButtonFinePictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_dragButtonFinePictureBox.Location")));
            this._dragButtonFinePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonFinePictureBox.MouseOverImage")));
            this._dragButtonFinePictureBox.Name = "_dragButtonFinePictureBox";
            this._dragButtonFinePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonFinePictureBox.PlaneImage")));
            this._dragButtonFinePictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_dragButtonFinePictureBox.RightToLeft")));
            this._dragButtonFinePictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_dragButtonFinePictureBox.Size")));
            this._dragButtonFinePictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_dragButtonFinePictureBox.SizeMode")));
            this._dragButtonFinePictureBox.TabIndex = ((int)(resources.GetObject("_dragButtonFinePictureBox.TabIndex")));
            this._dragButtonFinePictureBox.TabStop = false;
            this._dragButtonFinePictureBox.Text = resources.GetString("_dragButtonFinePictureBox.Text");
            this._dragButtonFinePictureBox.Visible = ((bool)(resources.GetObject("_dragButtonFinePictureBox.Visible")));
            this._dragButtonFinePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseUp);
            this._dragButtonFinePictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseMove);
            this._dragButtonFinePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseDown);
            // 
            // _dragButtonCoarsePictureBox
            // 
            this._dragButtonCoarsePictureBox.AccessibleDescription = resources.GetString("_dragButtonCoarsePictureBox.AccessibleDescription");
            this._dragButtonCoarsePictureBox.AccessibleName = resources.GetString("_dragButtonCoarsePictureBox.AccessibleName");
            this._dragButtonCoarsePictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonCoarsePictureBox.ActiveImage")));
            this._dragButtonCoarsePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_dragButtonCoarsePictureBox.Anchor")));
            this._dragButtonCoarsePictureBox.BackColor = System.Drawing.Color.Transparent;
            this._dragButtonCoarsePictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonCoarsePictureBox.BackgroundImage")));
            this._dragButtonCoarsePictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_dragButtonCoarsePictureBox.Dock")));
            this._dragButtonCoarsePictureBox.Enabled = ((bool)(resources.GetObject("_dragButtonCoarsePictureBox.Enabled")));
            this._dragButtonCoarsePictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_dragButtonCoarsePictureBox.Font")));
            this._dragButtonCoarsePictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_dragButtonCoarsePictureBox.Image")));
            this._dragButtonCoarsePictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_dragButtonCoarsePictureBox.ImeMode")));
            this._dragButtonCoarsePictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_dragButtonCoarsePictureBox.Location")));
            this._dragButtonCoarsePictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonCoarsePictureBox.MouseOverImage")));
            this._dragButtonCoarsePictureBox.Name = "_dragButtonCoarsePictureBox";
            this._dragButtonCoarsePictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonCoarsePictureBox.PlaneImage")));
            this._dragButtonCoarsePictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_dragButtonCoarsePictureBox.RightToLeft")));
            this._dragButtonCoarsePictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_dragButtonCoarsePictureBox.Size")));
            this._dragButtonCoarsePictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_dragButtonCoarsePictureBox.SizeMode")));
            this._dragButtonCoarsePictureBox.TabIndex = ((int)(resources.GetObject("_dragButtonCoarsePictureBox.TabIndex")));
            this._dragButtonCoarsePictureBox.TabStop = false;
            this._dragButtonCoarsePictureBox.Text = resources.GetString("_dragButtonCoarsePictureBox.Text");
            this._dragButtonCoarsePictureBox.Visible = ((bool)(resources.GetObject("_dragButtonCoarsePictureBox.Visible")));
            this._dragButtonCoarsePictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseUp);
            this._dragButtonCoarsePictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseMove);
            this._dragButtonCoarsePictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseDown);
            // 
            // _dragButtonPlaybackPictureBox
            // 
            this._dragButtonPlaybackPictureBox.AccessibleDescription = resources.GetString("_dragButtonPlaybackPictureBox.AccessibleDescription");
            this._dragButtonPlaybackPictureBox.AccessibleName = resources.GetString("_dragButtonPlaybackPictureBox.AccessibleName");
            this._dragButtonPlaybackPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.ActiveImage")));
            this._dragButtonPlaybackPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_dragButtonPlaybackPictureBox.Anchor")));
            this._dragButtonPlaybackPictureBox.BackColor = System.Drawing.Color.Transparent;
            this._dragButtonPlaybackPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.BackgroundImage")));
            this._dragButtonPlaybackPictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_dragButtonPlaybackPictureBox.Dock")));
            this._dragButtonPlaybackPictureBox.Enabled = ((bool)(resources.GetObject("_dragButtonPlaybackPictureBox.Enabled")));
            this._dragButtonPlaybackPictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_dragButtonPlaybackPictureBox.Font")));
            this._dragButtonPlaybackPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.Image")));
            this._dragButtonPlaybackPictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_dragButtonPlaybackPictureBox.ImeMode")));
            this._dragButtonPlaybackPictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_dragButtonPlaybackPictureBox.Location")));
            this._dragButtonPlaybackPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.MouseOverImage")));
            this._dragButtonPlaybackPictureBox.Name = "_dragButtonPlaybackPictureBox";
            this._dragButtonPlaybackPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.PlaneImage")));
            this._dragButtonPlaybackPictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_dragButtonPlaybackPictureBox.RightToLeft")));
            this._dragButtonPlaybackPictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_dragButtonPlaybackPictureBox.Size")));
            this._dragButtonPlaybackPictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_dragButtonPlaybackPictureBox.SizeMode")));
            this._dragButtonPlaybackPictureBox.TabIndex = ((int)(resources.GetObject("_dragButtonPlaybackPictureBox.TabIndex")));
            this._dragButtonPlaybackPictureBox.TabStop = false;
            this._dragButtonPlaybackPictureBox.Text = resources.GetString("_dragButtonPlaybackPictureBox.Text");
            this._dragButtonPlaybackPictureBox.Visible = ((bool)(resources.GetObject("_dragButtonPlaybackPictureBox.Visible")));
            this._dragButtonPlaybackPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseUp);
            this._dragButtonPlaybackPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseMove);
            this._dragButtonPlaybackPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseDown);
            // 
            // _backgroundPictureBox
            // 
            this._backgroundPictureBox.AccessibleDescription = resources.GetString("_backgroundPictureBox.AccessibleDescription");
            this._backgroundPictureBox.AccessibleName = resources.GetString("_backgroundPictureBox.AccessibleName");
            this._backgroundPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("_backgroundPictureBox.Anchor")));
            this._backgroundPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_backgroundPictureBox.BackgroundImage")));
            this._backgroundPictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("_backgroundPictureBox.Dock")));
            this._backgroundPictureBox.Enabled = ((bool)(resources.GetObject("_backgroundPictureBox.Enabled")));
            this._backgroundPictureBox.Font = ((System.Drawing.Font)(resources.GetObject("_backgroundPictureBox.Font")));
            this._backgroundPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("_backgroundPictureBox.Image")));
            this._backgroundPictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("_backgroundPictureBox.ImeMode")));
            this._backgroundPictureBox.Location = ((System.Drawing.Point)(resources.GetObject("_backgroundPictureBox.Location")));
            this._backgroundPictureBox.Name = "_backgroundPictureBox";
            this._backgroundPictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("_backgroundPictureBox.RightToLeft")));
            this._backgroundPictureBox.Size = ((System.Drawing.Size)(resources.GetObject("_backgroundPictureBox.Size")));
            this._backgroundPictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("_backgroundPictureBox.SizeMode")));
            this._backgroundPictureBox.TabIndex = ((int)(resources.GetObject("_backgroundPictureBox.TabIndex")));
            this._backgroundPictureBox.TabStop = false;
            this._backgroundPictureBox.Text = resources.GetString("_backgroundPictureBox.Text");
            this._backgroundPictureBox.Visible = ((bool)(resources.GetObject("_backgroundPictureBox.Visible")));
            this._backgroundPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this._backgroundPictureBox_Paint);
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
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this._backgroundPanel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "PlaybackTimeControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Resize += new System.EventHandler(this.PlaybackTimeControl_Resize);
            this._backgroundPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Size inside the dock padding; the scale factors divide this by the base size.
		/// </summary>
		public double InternalWidth
		{
			get { return Width - DockPadding.Left - DockPadding.Right; }
		}

		public double InternalHeight
		{
			get { return Height - DockPadding.Top - DockPadding.Bottom; }
		}

		private void PlaybackTimeControl_Resize(object sender, System.EventArgs e)
		{
			_scalex = InternalWidth / _baseWidth;
			_scaley = InternalHeight / _baseHeight;
			_backgroundPanel.Invalidate();

			// Scale controls
			foreach(Control c in _backgroundPanel.Controls)
			{
				// Positions come from the base rectangle in Tag, not the current pixels, so
				// repeated resizes do not collect rounding drift; e.g. at scale 2 a box at base
				// (104,72) moves to (208,144).
				Rectangle r = (Rectangle)c.Tag;
				c.Location = new Point((int)(r.Left*_scalex), (int)(r.Top*_scaley));
				c.Size = new Size((int)(r.Width*_scalex), (int)(r.Height*_scaley));
			}
		}

		private void _backgroundPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// The background image is drawn in base units and stretched by the transform.
			g.ScaleTransform((float)_scalex, (float)_scaley);

			g.DrawImage(_backgroundPictureBox.Image, 0, 0);
		}

		private void _dragButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Something pressed us.
			StatePictureBox myPB = sender as StatePictureBox;
			if(myPB != null)
			{
				switch (myPB.Name)
				{
					// Pressing the fine or coarse shuttle stops normal playback; pressing the
					// playback slider keeps it running.
					case "_dragButtonFinePictureBox":
					case "_dragButtonCoarsePictureBox":
						this.Play = PlayState.Stop; // Stop playback.
						break;
				};
			}
			// Stops any spring-back still running so it does not fight the new drag.
			_dragTimer.Enabled = false;
			_currentDragPictureBox = myPB;
		}

		private void _dragButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			StatePictureBox myPB = sender as StatePictureBox;
			if(myPB != null)
			{
				switch (myPB.Name)
				{
					case "_dragButtonFinePictureBox":
					case "_dragButtonCoarsePictureBox":
						// Releasing a shuttle slider ends shuttling and starts the spring back to
						// centre.
						_updateTimer.Enabled = false; // disable high payload timer
						_dragTimer.Enabled = true;
						break;
					case "_dragButtonPlaybackPictureBox":
						// A playback slider released within 3 base units of centre snaps back and
						// resets speed to 1x.
						if(Math.Abs(_dx) < 3)
						{	// Player anchored to zero when we are close to the hold position.
							_dx = 0;
							// Set speed to 1 when anchored.
							_speed = 1;
							_dragButtonPlaybackPictureBox.Left = (int)(_dragCenter*_scalex-_dragButtonPlaybackPictureBox.Width/2d);
						}
						break;
				}
			}
		}

		private void _dragButton_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PictureBox myPB = sender as PictureBox;
			if(myPB != null)
			{
				if(e.Button == MouseButtons.Left)
				{
					// Centres the slider on the cursor, then clamps it to the track: base x 35 to
					// 252 minus the slider width.
					int newLeft = myPB.Left + e.X - myPB.Width/2;
					newLeft = Math.Max((int)(_dragLeft*_scalex), newLeft);
					newLeft = Math.Min((int)((_dragLeft+_dragWidth)*_scalex) - myPB.Width, newLeft);
					myPB.Left = (int)newLeft;

					// Keep clean copy in Tag so _backgroundPanel doesn't drift.
					Rectangle r = (Rectangle)myPB.Tag;
					// The base-unit left is stored back into Tag so a later resize keeps the
					// dragged position.
					r.Location = new Point((int)(newLeft / _scalex), r.Top);
					myPB.Tag = r;

					// Since _dragWidth/2 + _dragLeft equals _dragCenter, this is the slider
					// centre's offset from the track centre in base units.
					_dx = (myPB.Left/(_scalex))-_dragWidth/2-_dragLeft+(myPB.Width/2/_scalex);
					// Enable fine/coarse playback
					_updateTimer.Enabled = true;


					if(myPB.Name == "_dragButtonPlaybackPictureBox")
					{
						// Center coordinate of the playback button.
						double x = (double)_dragButtonPlaybackPictureBox.Left + _dragButtonPlaybackPictureBox.Width/2d;
						x /= _scalex;
						x -= _dragCenter;

						// The denominator is the largest reachable centre offset, so the right end
						// gives (int)(1+29) = 30 and the left end gives 1-29 = -28. Truncation
						// toward zero makes the values whole numbers.
						double speed = (int)(1 + 29d*x/(_dragWidth/2-_dragButtonPlaybackPictureBox.Width/_scalex/2));
						double kerror = (28 + speed)/((double)28);

						if(_dx > 0)
						{
							_speed = speed;
						}
						else
						{
							// Left of centre the negative value maps to (28+speed)/28: -28 gives 0
							// (pause) and -13 gives about 0.54. Exactly at centre, speed 1 gives
							// 29/28.
							_speed = kerror;
						}
					}
				}
			}
		}

		private void _dragTimer_Tick(object sender, System.EventArgs e)
		{
			double left = _currentDragPictureBox.Left/_scalex;
			// Recomputes the offset from the actual position, since the user may have dragged
			// since the last tick.
			_dx = left - _dragCenter + _currentDragPictureBox.Width/2/_scalex;

			// Check if we are anchored.
			if(Math.Abs(_dx) >= 5 || (int)_fineVx != 0)
			{
				// Damped spring: pull toward centre at 0.2 of the offset, then keep 0.8 of the
				// velocity. From _dx = 50 at rest, the first tick gives velocity -8, so the slider
				// moves 8 base units left.
				_fineVx += -_dx * 0.2f;
				_fineVx *= 0.8f;

				_currentDragPictureBox.Left = (int)((left+_fineVx)*_scalex);
			}
			else {
				// Anchor and turn of the anchoring timer.
				_currentDragPictureBox.Left = (int)(_dragCenter*_scalex)-_currentDragPictureBox.Width/2;
				// Close enough and nearly at rest: snap to centre and stop animating.
				_dragTimer.Enabled = false;
			}

			// Keep clean copy in Tag so _backgroundPanel doesn't drift.
			Rectangle r = (Rectangle)_currentDragPictureBox.Tag;
			// Keeps Tag in step with the animated position so a resize does not jump the slider.
			r.Location = new Point((int)(_currentDragPictureBox.Left/(_scalex)), r.Top);
			_currentDragPictureBox.Tag = r;
		}


		private void _updateTimer_Tick(object sender, System.EventArgs e)
		{
			// Shuttle branch: used only when not playing and a slider is off centre.
			if(!IsPlying && _dx != 0 && _currentDragPictureBox != null)
			{
				double speed = 0;
				if(Math.Abs(_dx) > _slaggRadius)
				{
					switch (_currentDragPictureBox.Name)
					{
						case "_dragButtonFinePictureBox":
							// Exponential in distance: |_dx| = 58 gives 0.4*50 = 20, and |_dx| =
							// 29 gives about 0.4*7.07, or 2.8.
							speed = _minFineSpeedV*Math.Exp(_fineSpeedSlope*Math.Abs(_dx));
							break;
						case "_dragButtonCoarsePictureBox":
							speed = _minCoarseSpeedV*Math.Exp(_coarseSpeedSlope*Math.Abs(_dx));
							break;
					};
				}
				// Converts a multiple of real time to ticks per 40 ms tick (1 ms = 10,000 ticks);
				// e.g. speed 20 advances 8,000,000 ticks, or 0.8 s per tick. The playback slider
				// matches no case, so it stays 0.
				speed *= _updateTimer.Interval * 10000;
			
				// Update Time
				if(_dx > 0)
					this.Time += new TimeSpan((long)speed);
				else
					this.Time -= new TimeSpan((long)speed);
				DrawTime();
			}
			else if(IsPlying)
			{
				// Uses the larger of the nominal interval and the real time since Time was last
				// set, so late ticks do not slow playback. E.g. at speed 2 with 50 ms real
				// elapsed, time moves 100 ms.
				long elapsed = _updateTimer.Interval*10000;
				long realElapsed = DateTime.Now.Ticks - _lastTimeSet;
				if (realElapsed > elapsed) elapsed = realElapsed;
				double timeChange = _speed * elapsed;
				if (Play == PlayState.Forward)
				{
					this.Time += new TimeSpan((long)timeChange);
				}
				else
				{
					this.Time -= new TimeSpan((long)timeChange);
				}
				DrawTime();
			}
		}

		void DrawTime()
		{
			// Speed text is the integer part plus two truncated decimals: 1.5 gives "1.50x", 29/28
			// gives "1.03x", 30 gives "30.00x".
			string speedString = "1x";
			if (_speed == 0)
			{
				speedString = "pause";
			}
			else
			{
				speedString = ((int)_speed).ToString();
				int val1 = ((int)(_speed * 10)) % 10;
				int val2 = ((int)(_speed * 100)) % 10;
				if (val1 == 0 && val2 == 0)
				{
					speedString += ".00x";
				}
				else if (val1 != 0 && val2 == 0)
				{
					speedString += "."+val1+"0x";
				}
				else
				{
					speedString += "."+val1+val2+"x";
				}
			}
			// Base-unit box: date at top left, speed at top right, and the time centred 20 units
			// lower.
			Rectangle rectangle = new Rectangle(10, 10, 267, 100);
			StringFormat sf = new StringFormat();
			g_background.DrawString(Time.ToLongDateString(), mediumFont, Brushes.Black, rectangle, sf);
			sf.Alignment = StringAlignment.Far;
			g_background.DrawString(speedString, mediumFont, Brushes.Black, rectangle, sf);
			rectangle.Offset(0,20);
			sf.Alignment = StringAlignment.Center;
			g_background.DrawString(Time.ToString("HH:mm:ss.fff"), largeFont, Brushes.Black, rectangle, sf);
		}

		private void _backgroundPictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// Drawn in base units so text scales with the control.
			g.ScaleTransform((float)_scalex, (float)_scaley);

			// Fill in labels, speed, time
			string speedString = "1x";
			if (_speed == 0)
			{
				speedString = "pause";
			}
			else
			{
				speedString = ((int)_speed).ToString();
				int val1 = ((int)(_speed * 10)) % 10;
				int val2 = ((int)(_speed * 100)) % 10;
				if (val1 == 0 && val2 == 0)
				{
					speedString += ".00x";
				}
				else if (val1 != 0 && val2 == 0)
				{
					speedString += "."+val1+"0x";
				}
				else
				{
					speedString += "."+val1+val2+"x";
				}
			}
			Rectangle rectangle = new Rectangle(10, 10, 267, 100);
			StringFormat sf = new StringFormat();
			g.DrawString(Time.ToLongDateString(), mediumFont, Brushes.Black, rectangle, sf);
			sf.Alignment = StringAlignment.Far;
			g.DrawString(speedString, mediumFont, Brushes.Black, rectangle, sf);
			rectangle.Offset(0,20);
			sf.Alignment = StringAlignment.Center;
			g.DrawString(Time.ToString("HH:mm:ss.fff"), largeFont, Brushes.Black, rectangle, sf);

			// The StringFormat is still centred, so each label is centred on its x; 142.5 is about
			// the track centre.
			g.DrawString((string)_resources.GetObject("Back"), smallFont, Brushes.Black, 17, 132, sf);
			g.DrawString((string)_resources.GetObject("Time"), smallFont, Brushes.Black, 142.5F, 132, sf);
			g.DrawString((string)_resources.GetObject("Forth"), smallFont, Brushes.Black, 269, 132, sf);
			g.DrawString((string)_resources.GetObject("Slow"), smallFont, Brushes.Black, 17, 174, sf);
			g.DrawString((string)_resources.GetObject("Fast"), smallFont, Brushes.Black, 269, 174, sf);
			g.DrawString((string)_resources.GetObject("Playback"), smallFont, Brushes.Black, 142.5F, 187, sf);
		}

		private void _stopPictureBox_Click(object sender, System.EventArgs e)
		{
			StopPlayback();
		}

		/// <summary>
		/// Shows the active image on the button for the current direction and the plain image on
		/// the others.
		/// </summary>
		void UpdateButtons()
		{
			// Back to "nothing pushed" state...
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
		}

		private void _playForwardPictureBox_Click(object sender, System.EventArgs e)
		{
			Play = PlayState.Forward;
			// Resets the wall-clock reference so the first tick does not count the time since the
			// last Time change.
			this._lastTimeSet = DateTime.Now.Ticks;
			_updateTimer.Enabled = true;
		}

		private void _playReversePictureBox_Click(object sender, System.EventArgs e)
		{
			Play = PlayState.Reverse;
			this._lastTimeSet = DateTime.Now.Ticks;
			_updateTimer.Enabled = true;
		}

		private void _playForwardPictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Reapplies the image for the current Play state after the mouse is released.
			UpdateButtons();
		}

		private void _playForwardPictureBox_MouseLeave(object sender, System.EventArgs e)
		{
			if (Play == PlayState.Forward) UpdateButtons();
		}

		private void _playReversePictureBox_MouseLeave(object sender, System.EventArgs e)
		{
			if (Play == PlayState.Reverse) UpdateButtons();
		}

		private void _playReversePictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			UpdateButtons();
		}
	}
}
