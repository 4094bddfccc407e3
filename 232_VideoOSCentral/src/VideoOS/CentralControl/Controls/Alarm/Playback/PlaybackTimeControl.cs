/*
 * A Windows Forms control for stepping through and playing back a time window, showing the current
 * date and time, the clip length and a draggable knob along a track. Play forward or reverse
 * starts a 40 ms timer that moves Time by the playback speed times the elapsed wall-clock time.
 * Dragging the knob instead maps its position on the track to a time between StartTime and
 * VideoClipEnd. Every change to Time goes through the Time setter, which raises ChangeTime,
 * repaints, and may stop at the clip end. Each child's layout is kept in its Tag in design pixels
 * (379×106) and rescaled on every resize.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.CentralControl.Controls.Alarm.Playback
{
	/// <summary>
	/// The control lays out its buttons and knob from design coordinates, and reports navigation
	/// and time changes to its host through events.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	internal class PlaybackTimeControl : UserControl
	{
		///////////////////////////////////////////////////// constants

		/// <summary>
		/// The design width in pixels
		/// </summary>
		const double _baseWidth = 379;

		const double _buttonWidth = 24;

		/// <summary>
		/// The design height in pixels
		/// </summary>
		const double _baseHeight = 106;

		/// <summary>
		/// Natural log of the fine rate range divided by the full-speed radius: ln(20 / 0.4) = ln
		/// 50 ≈ 3.91, over 58 px ≈ 0.0675 per pixel.
		/// </summary>
		static readonly double _fineSpeedSlope = (float)Math.Log(_maxFineSpeedV / _minFineSpeedV) / _maxSpeedAtRadius;

		/// <summary>
		/// The same for the coarse range: ln(2000 / 20) = ln 100 ≈ 4.61, over 58 px ≈ 0.079 per
		/// pixel.
		/// </summary>
		static readonly double _coarseSpeedSlope = (float)Math.Log(_maxCoarseSpeedV / _minCoarseSpeedV) / _maxSpeedAtRadius;

		//----------design-dependent constants start

		/// <summary>
		/// The x-coordinate of the left end of the drag, according to design
		/// </summary>
		const double _dragLeft = 38;

		const double _dragRight = 41;

		/// <summary>
		/// The track spans design x from 38 to 38 + 276 = 314; the knob's offset from 38, divided
		/// by this width, gives the fraction of the clip.
		/// </summary>
		const double _dragWidth = 276;

		/// <summary>
		/// The midpoint of the track: 38 + 276 / 2.
		/// </summary>
		const double _dragCenter = 176;

		/// <summary>
		/// The radius that corresponds to the maximum rate of scrolling, in pixels 
		/// </summary>
		const double _maxSpeedAtRadius = 58;

		/// <summary>
		/// The radius of the insensitive zone around the point where scrolling starts, in pixels
		/// </summary>
		const double _slaggRadius = 2;

		/// <summary>
		/// The scrolling rate at the minimum of fine drag radius
		/// </summary>
		const double _minFineSpeedV = 0.4f;

		/// <summary>
		/// The scrolling rate at the maximum of fine drag radius
		/// </summary>
		const double _maxFineSpeedV = 20;

		/// <summary>
		/// The scrolling rate at the minimum of coarse drag radius
		/// </summary>
		const double _minCoarseSpeedV = 20;

		/// <summary>
		/// The scrolling rate at the maximum of coarse drag radius
		/// </summary>
		const double _maxCoarseSpeedV = 2000;

		//----------design-dependent constants end

		//----------controls start

		private System.Windows.Forms.Panel _backgroundPanel;

		private System.Windows.Forms.PictureBox _backgroundPictureBox;

		StatePictureBox _dragButtonPlaybackPictureBox;

		/// <summary>
		/// The knob last pressed; set on mouse down and never cleared here.
		/// </summary>
		StatePictureBox _currentDragPictureBox;

		private System.Windows.Forms.Timer _updateTimer;

		//-----------controls end

		DateTime _time = DateTime.Now;
		DateTime _startTime = DateTime.Now;

		double _dx = 0;

		double _scalex;
		double _scaley;
		PlayState _play = PlayState.Stop;
		StatePictureBox _previousPictureBox;
		StatePictureBox _nextPictureBox;
		StatePictureBox _firstImagePictureBox;
		StatePictureBox _lastImagePictureBox;
		StatePictureBox _stopPictureBox;
		StatePictureBox _playForwardPictureBox;
		StatePictureBox _playReversePictureBox;

		/// <summary>
		/// Playback rate as a multiple of real time; 1 plays at wall-clock speed.
		/// </summary>
		double _speed = 1f;

		System.Resources.ResourceManager _resources;

		/// <summary>
		/// Wall-clock ticks at the last Time assignment; the timer measures elapsed playback from
		/// this.
		/// </summary>
		long _lastTimeSet = 0;
		/// <summary>
		/// Clip end in DateTime ticks; 0 means no end, which turns off the end checks, the length
		/// text and knob positioning.
		/// </summary>
		long _videoClipEnd = 0;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Armed by Play only when the current time is at or before the clip end, so playback
		/// started beyond the end is not stopped at once.
		/// </summary>
		bool _stopAtClipEnd = true;

		/// <summary>
		/// Graphics over a private bitmap copy of the background resource, which DrawTime writes
		/// into.
		/// </summary>
		System.Drawing.Graphics g_background;
		Font smallFont = new Font("Tahoma", 12, GraphicsUnit.Pixel);

		/// <summary>
		/// The class constructor
		/// </summary>
		public PlaybackTimeControl()
		{
			InitializeComponent();

			// Fixing the background at design size first means the rectangles captured next are
			// design-pixel rectangles.
			_backgroundPictureBox.Size = new Size((int)(_baseWidth),(int)(_baseHeight));

			// control array 
			//   must be enumerated in the order used when they are added to Controls

			Rectangle r;
			// Each child's Tag keeps its design rectangle, its client area moved to its location.
			// The resize handler and knob code depend on Tag holding a Rectangle in design units.
			foreach (Control c in _backgroundPanel.Controls)
			{
				r = c.ClientRectangle;
				r.Offset(c.Location);
				c.Tag = r;
			}

			_dragButtonPlaybackPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			_previousPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			_nextPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			_lastImagePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			_firstImagePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			_playForwardPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			_playReversePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
			_stopPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;

			_resources = new System.Resources.ResourceManager("VideoOS.Central.ClientControl.Controls.Playback.Strings", 
			System.Reflection.Assembly.GetExecutingAssembly());

			// The scale factors map design pixels to the current inner size, excluding dock
			// padding.
			_scalex = InternalWidth / _baseWidth;
			_scaley = InternalHeight / _baseHeight;

			// The bitmap is copied so drawing on it leaves the resource image unchanged.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (PlaybackTimeControl));
			{
				Bitmap tempImage = new Bitmap((Image)resources.GetObject("_backgroundPictureBox.Image"));
				g_background = Graphics.FromImage(tempImage);
			}
		}

		/// <summary>
		/// Reads as the horizontal scale only. Writing resizes the control, and the Resize handler
		/// then recomputes both factors. For example, 2 gives a 758×212 inner area plus padding,
		/// with +0.5 rounding to nearest.
		/// </summary>
		[ DefaultValue( 1d )]
		public double Scale
		{
			get { return (InternalWidth) / _baseWidth; }
			set
			{
				Height = (int)(_baseHeight * value + 0.5f) + DockPadding.Top + DockPadding.Bottom;
				Width = (int)(_baseWidth * value + 0.5f) + DockPadding.Left + DockPadding.Right;
			}
		}

		[ Browsable( false )]
		public PlayState Play
		{
			get { return _play; }
			set
			{
				// The button images and timer follow the new state at once; the timer runs only
				// while playing.
				_play = value;
				UpdateButtons();
				_updateTimer.Enabled = (Play != PlayState.Stop);
				if (_videoClipEnd > 0)
				{
					_stopAtClipEnd = _time.Ticks <= _videoClipEnd;
				}
			}
		}

		public DateTime Time
		{
			get { return _time; }
			// Subscribers see the new value before the repaint and before the end check, so a
			// handler can set Time again.
			set
			{
				_time = value;
				OnChangeTime(this, new ChangeTimeEventArgs(_time));
				// Resetting the stamp here makes each timer tick measure from the previous tick's
				// update.
				_lastTimeSet = System.DateTime.Now.Ticks;
				_backgroundPictureBox.Invalidate();
				// Past the end only stops playback when stop-at-end was armed when Play was last
				// set.
				if (_videoClipEnd != 0 && _time.Ticks  > _videoClipEnd && _stopAtClipEnd)
				{
					StopPlayback();
				}
			}
		}

		public DateTime StartTime
		{
			get { return _startTime; }
			// Setting the start also sets the end to two minutes later, replacing any earlier
			// VideoClipEnd; a different end must be set after StartTime.
			set 
			{
				_startTime = value;
				_videoClipEnd = value.AddMinutes(2).Ticks;
			}									
		}

		public bool IsPlying {get {return Play == PlayState.Forward || Play == PlayState.Reverse;}}

		public long VideoClipEnd
		{
			get { return _videoClipEnd; }
			set 
			{
				_videoClipEnd = value;
			}
		}

		/// <summary>
		/// Setting Play to Stop also disables the timer and restores the plain button images.
		/// </summary>
		public void StopPlayback()
		{
			_updateTimer.Enabled = false;
			Play = PlayState.Stop;
		}

		internal delegate void ChangeTimeEventHandler(object sender, ChangeTimeEventArgs e);

		internal ChangeTimeEventHandler _onChangeTime;
		/// <summary>
		/// The ChangeTime event, which is fired when Time is changed. e.Time is the new value.  It is fired before the new value is
		/// displayed -- you can set a different time with zero-latency.
		/// </summary>
		public event ChangeTimeEventHandler ChangeTime
		{
			add { _onChangeTime += value; }
			remove { _onChangeTime -= value; }
		}

		/// <summary>
		/// Fires the ChangeTime event
		/// </summary>
		/// <param name="sender">The object that fires the event</param>
		/// <param name="e">The event arguments</param>
		protected virtual void OnChangeTime(object sender, ChangeTimeEventArgs e)
		{
			// The control itself is passed as sender, whatever sender the caller gave.
			if (_onChangeTime != null)
			{
				_onChangeTime(this, e);
			}
		}

		EventHandler _onFirstImage;
		/// <summary>
		/// The FirstImage event, which is fired when the first image is requested
		/// </summary>
		public event EventHandler FirstImage
		{
			add { _onFirstImage += value; }
			remove { _onFirstImage -= value; 	}
		}

		/// <summary>
		/// Fires the FirstImage event
		/// </summary>
		/// <param name="sender">The object that fires the event</param>
		/// <param name="e">The event arguments</param>
		protected virtual void OnFirstImage(object sender, EventArgs e)
		{
			// Every navigation request stops playback before its event is raised, so handlers see
			// a stopped control; the next three handlers do the same.
			Play = PlayState.Stop;
			if (_onFirstImage != null)
			{
				_onFirstImage(this, e);
			}
		}

		EventHandler _onPreviousImage;
		/// <summary>
		/// The PreviousImage event, which is fired when the previous image is requested
		/// </summary>
		public event EventHandler PreviousImage
		{
			add { _onPreviousImage += value; }
			remove { _onPreviousImage -= value; }
		}

		/// <summary>
		/// Fires the PreviousImage event
		/// </summary>
		/// <param name="sender">The object that fires the event</param>
		/// <param name="e">The event arguments</param>
		protected virtual void OnPreviousImage(object sender, EventArgs e)
		{
			Play = PlayState.Stop;
			if (_onPreviousImage != null)
			{
				_onPreviousImage(this, e);
			}
		}

		EventHandler _onNextImage;
		/// <summary>
		/// The NextImage event, which is fired when the next image is requested
		/// </summary>
		public event EventHandler NextImage
		{
			add { _onNextImage += value; }
			remove { _onNextImage -= value; 	}
		}
		/// <summary>
		/// Fires the NextImage event
		/// </summary>
		/// <param name="sender">The object that fires the event</param>
		/// <param name="e">The event arguments</param>
		protected virtual void OnNextImage(object sender, EventArgs e)
		{
			Play = PlayState.Stop;
			if (_onNextImage != null)
			{
				_onNextImage(this, e);
			}
		}

		EventHandler _onLatestImage;
		/// <summary>
		/// The LatestImage event, which is fired when the latest image is requested
		/// </summary>
		public event EventHandler LatestImage
		{
			add { _onLatestImage += value; }
			remove { _onLatestImage -= value; 	}
		}
		/// <summary>
		/// Fires the LatestImage event
		/// </summary>
		/// <param name="sender">The object that fires the event</param>
		/// <param name="e">The event arguments</param>
		protected virtual void OnLatestImage(object sender, EventArgs e)
		{
			Play = PlayState.Stop;
			if (_onLatestImage != null)
			{
				_onLatestImage(this, e);
			}
		}

		/// <summary>
		/// Fires the AllAtEnd event
		/// </summary>
		/// <param name="sender">The object that fires the event</param>
		/// <param name="e">The event arguments</param>
		protected virtual void OnAllAtEnd(object sender, EventArgs e)
		{
			// This only stops playback; it raises no event.
			Play = PlayState.Stop;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybackTimeControl));
			this._backgroundPanel = new System.Windows.Forms.Panel();
			this._previousPictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
			this._nextPictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
			this._firstImagePictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
			this._lastImagePictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
			this._stopPictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
			this._playForwardPictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
			this._playReversePictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
			this._dragButtonPlaybackPictureBox = new VideoOS.CentralControl.Controls.Alarm.Playback.StatePictureBox();
			this._backgroundPictureBox = new System.Windows.Forms.PictureBox();
			this._updateTimer = new System.Windows.Forms.Timer(this.components);
			this._backgroundPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._previousPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._nextPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._firstImagePictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._lastImagePictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._stopPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._playForwardPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._playReversePictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dragButtonPlaybackPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._backgroundPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// _backgroundPanel
			// 
			this._backgroundPanel.Controls.Add(this._previousPictureBox);
			this._backgroundPanel.Controls.Add(this._nextPictureBox);
			this._backgroundPanel.Controls.Add(this._firstImagePictureBox);
			this._backgroundPanel.Controls.Add(this._lastImagePictureBox);
			this._backgroundPanel.Controls.Add(this._stopPictureBox);
			this._backgroundPanel.Controls.Add(this._playForwardPictureBox);
			this._backgroundPanel.Controls.Add(this._playReversePictureBox);
			this._backgroundPanel.Controls.Add(this._dragButtonPlaybackPictureBox);
			this._backgroundPanel.Controls.Add(this._backgroundPictureBox);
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
			resources.ApplyResources(this._nextPictureBox, "_nextPictureBox");
			this._nextPictureBox.BackColor = System.Drawing.Color.Transparent;
			this._nextPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_nextPictureBox.MouseOverImage")));
			this._nextPictureBox.Name = "_nextPictureBox";
			this._nextPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_nextPictureBox.PlaneImage")));
			this._nextPictureBox.TabStop = false;
			this._nextPictureBox.Click += new System.EventHandler(this.OnNextImage);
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
			resources.ApplyResources(this._lastImagePictureBox, "_lastImagePictureBox");
			this._lastImagePictureBox.BackColor = System.Drawing.Color.Transparent;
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
			// _dragButtonPlaybackPictureBox
			// 
			this._dragButtonPlaybackPictureBox.ActiveImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.ActiveImage")));
			this._dragButtonPlaybackPictureBox.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this._dragButtonPlaybackPictureBox, "_dragButtonPlaybackPictureBox");
			this._dragButtonPlaybackPictureBox.MouseOverImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.MouseOverImage")));
			this._dragButtonPlaybackPictureBox.Name = "_dragButtonPlaybackPictureBox";
			this._dragButtonPlaybackPictureBox.PlaneImage = ((System.Drawing.Image)(resources.GetObject("_dragButtonPlaybackPictureBox.PlaneImage")));
			this._dragButtonPlaybackPictureBox.TabStop = false;
			this._dragButtonPlaybackPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseMove);
			this._dragButtonPlaybackPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseDown);
			this._dragButtonPlaybackPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this._dragButton_MouseUp);
			// 
			// _backgroundPictureBox
			// 
			resources.ApplyResources(this._backgroundPictureBox, "_backgroundPictureBox");
			this._backgroundPictureBox.Name = "_backgroundPictureBox";
			this._backgroundPictureBox.TabStop = false;
			this._backgroundPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this._backgroundPictureBox_Paint);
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
			((System.ComponentModel.ISupportInitialize)(this._firstImagePictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._lastImagePictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._stopPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._playForwardPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._playReversePictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dragButtonPlaybackPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._backgroundPictureBox)).EndInit();
			this.ResumeLayout(false);

		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Methods

		#region Sizes

		/// <summary>
		/// Recomputes scale from the inner size, then places each child at its design rectangle
		/// times the new factors. For example, at scale 2 a child stored at (38, 50, 24, 24) is
		/// placed at (76, 100) with size 48×48.
		/// </summary>
		private void PlaybackTimeControl_Resize(object sender, EventArgs e)
		{

			_scalex = InternalWidth / _baseWidth;
			_scaley = InternalHeight / _baseHeight;

			_backgroundPanel.Invalidate();
			// control array 
			//   must be enumerated in the order used when they are added to Controls
			Rectangle r;
			// Reads each Tag as a Rectangle, so every child must have been tagged in the
			// constructor.
			foreach (Control c in _backgroundPanel.Controls)
			{
				r = (Rectangle) c.Tag;
				c.Location = new Point((int)(r.Left*_scalex),(int) (r.Top*_scaley));
				c.Size = new Size((int) (r.Width*_scalex), (int) (r.Height*_scaley));
			}
		}
		#endregion

		#region Drawing

		/// <summary>
		/// Draws the background image in design units; the scale transform stretches it to the
		/// panel.
		/// </summary>
		private void _backgroundPanel_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			g.ScaleTransform((float)_scalex,(float) _scaley);
			g.DrawImage(_backgroundPictureBox.Image, 0, 0);
		}
		#endregion

		#endregion

		#region Drag
		/// <summary>
		/// Grabbing the knob stops playback so the timer no longer moves Time while the user drags.
		/// </summary>
		private void _dragButton_MouseDown(object sender, MouseEventArgs e)
		{
			
			StatePictureBox dragButton = sender as StatePictureBox;
			Play = PlayState.Stop;
			_currentDragPictureBox = dragButton;
		}

		private void _dragButton_MouseUp(object sender, MouseEventArgs e)
		{
			StatePictureBox dragButton = sender as StatePictureBox;
		}

		/// <summary>
		/// While the left button is held, keeps the knob centred under the pointer within the
		/// track, then sets Time from its position.
		/// </summary>
		private void _dragButton_MouseMove(object sender, MouseEventArgs e)
		{
			PictureBox dragButton = sender as PictureBox;
			if(dragButton != null && e.Button == MouseButtons.Left)
			{
				// e.X is relative to the knob, so this puts the knob's centre at the pointer.
				int newLeft = dragButton.Left + e.X - dragButton.Width / 2;
				newLeft = Math.Max((int)(_dragLeft * _scalex), newLeft);
				// The right limit is design x 338 scaled, less the knob's width, so the knob's
				// right edge stops there.
				newLeft = Math.Min((int)(338 * _scalex) - dragButton.Width, newLeft);
				dragButton.Left = newLeft;
				// Only the X of the design rectangle changes, so a later resize keeps the dragged
				// position.
				Rectangle rect = (Rectangle) dragButton.Tag;
				rect.Location = new Point((int)(dragButton.Left /  _scalex), rect.Top); 
				dragButton.Tag = rect;

				// The offset along the track in design pixels. For example, with scale 1, knob
				// left 176 gives 138, half of 276, so a two-minute clip maps to StartTime plus one
				// minute.
				double dx_1 = dragButton.Left / _scalex - _dragLeft;
				long duration_ticks = _videoClipEnd - _startTime.Ticks;
                long dr =  Convert.ToInt64(dx_1 * duration_ticks / _dragWidth);
				Time = new DateTime(StartTime.Ticks + dr);
			}
		}

		/// <summary>
		/// Runs every 40 ms while the timer is on, moving Time while playing.
		/// </summary>
		private void _updateTimer_Tick(object sender, EventArgs e)
		{
			// fine adjustment of time
			if (!IsPlying && _dx != 0 && _currentDragPictureBox != null)
			{
				double val;
				val = 0;
				val *= _updateTimer.Interval * 10000;
				if (_dx > 0)
					Time += new TimeSpan((long)val); 
				else
                Time -= new TimeSpan((long)val);
                DrawTime();
				return;
			}

		// timeline is being playing
			if (IsPlying)
			{
				// 40 ms is 400,000 ticks, the minimum step.
				long timeIntervalCoef = _updateTimer.Interval * 10000;
				long now = DateTime.Now.Ticks;
				long curTimeInterval = now - _lastTimeSet;
				// A late tick uses the real gap instead. For example, 100 ms since the last set
				// gives 1,000,000 ticks, so playback keeps to wall-clock time.
				if (curTimeInterval > timeIntervalCoef)
				{
					timeIntervalCoef =  curTimeInterval;
				}
				// At speed 1 the step equals the elapsed time; reverse subtracts it.
				double delta = _speed * timeIntervalCoef;
				if (Play == PlayState.Forward)
					Time += new TimeSpan((long) delta);
				else
                    Time -= new TimeSpan((long)delta);
                DrawTime();
			}
		}

		/// <summary>
		/// Draw time on the background
		/// </summary>
        private void DrawTime()
        {
            Rectangle imgPaintBounds = new Rectangle(10, 10, 350, 100);
            StringFormat format = new StringFormat();

            // Draws the long date at the left, the time with milliseconds in the centre, and the
            // clip length at the right, all in one 350×100 box at (10, 10).
            g_background.DrawString(Time.ToLongDateString(), smallFont, Brushes.Black, imgPaintBounds, format);

            format.Alignment = StringAlignment.Center;

            g_background.DrawString(Time.ToString("HH:mm:ss.fff"), smallFont, Brushes.Black, imgPaintBounds, format);

            if (_videoClipEnd != 0)
            {
                format.Alignment = StringAlignment.Far;
                // Splits the clip length into whole minutes (the local named hours), seconds and
                // milliseconds. A two-minute clip, 1,200,000,000 ticks, gives 2, 0 and 0, shown as
                // "+2:00.000".
                long timeValue = _videoClipEnd - _startTime.Ticks;
                long hours = timeValue / (60 * 10000000L);
                double subSecondMinutes = (timeValue % (60 * 10000000L)) / 10000000L;
                double subSecondSeconds = (timeValue % 10000000) / 10000;
                string strTime = string.Format("+{0}:{1:0#}.{2:00#}", hours, subSecondMinutes, subSecondSeconds);

                g_background.DrawString(strTime, smallFont, Brushes.Black, imgPaintBounds, format);
                _dragButton_Draw();
            }
        }

        /// <summary>
        /// Paint callback function
        /// </summary>
		private void _backgroundPictureBox_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			
            g.ScaleTransform((float)_scalex, (float)_scaley);

            Rectangle imgPaintBounds = new Rectangle(10, 10, 350, 100);
            StringFormat format = new StringFormat();

            g.DrawString(Time.ToLongDateString(), smallFont, Brushes.Black, imgPaintBounds, format);

            format.Alignment = StringAlignment.Center;

            g.DrawString(Time.ToString("HH:mm:ss.fff"), smallFont, Brushes.Black, imgPaintBounds, format);

            if (_videoClipEnd != 0)
            {
                format.Alignment = StringAlignment.Far;
                long timeValue = _videoClipEnd - _startTime.Ticks;
                long hours = timeValue / (60 * 10000000L);
                double subSecondMinutes = (timeValue % (60 * 10000000L)) / 10000000L;
                double subSecondSeconds = (timeValue % 10000000) / 10000;
                string strTime = string.Format("+{0}:{1:0#}.{2:00#}", hours, subSecondMinutes, subSecondSeconds);

                g.DrawString(strTime, smallFont, Brushes.Black, imgPaintBounds, format);
                _dragButton_Draw();
            }
		}

		/// <summary>
		/// Places the knob from Time rather than the pointer: elapsed / duration × 276, capped at
		/// the track end. For example, 30 s into a two-minute clip gives 69, left 107.
		/// </summary>
		private void _dragButton_Draw()
		{
			PictureBox dragButton = _dragButtonPlaybackPictureBox;
			long duration_ticks = _videoClipEnd - _startTime.Ticks;
			// The division is done in double because _dragWidth is a double.
			double drag = ((Time.Ticks - StartTime.Ticks) *  _dragWidth) / duration_ticks;
			if(drag > _dragWidth)
				drag = _dragWidth;
			double newLeft = _dragLeft + drag;
			Rectangle rect = (Rectangle) dragButton.Tag;
			rect.Location = new Point((int)newLeft, rect.Top); 
			dragButton.Tag = rect;
			// The Tag gets the unscaled design X, and the on-screen location gets the scaled one.
			dragButton.Location = new Point((int)(newLeft * _scalex), (int)(rect.Top*_scaley)); 
			// When the knob reaches the end of the track, playback stops if stop-at-end was armed
			// in Play.
			if(drag >= _dragWidth && _stopAtClipEnd)
			{
				StopPlayback();
			}
		}
		#endregion

		private void _stopPictureBox_Click(object sender, EventArgs e)
		{
			StopPlayback();
		}

		
		#region Button Events and UI

		/// <summary>
		/// The drawable size excludes dock padding; it is the basis of both scale factors and of
		/// Scale.
		/// </summary>
		public double InternalWidth { get { return Width-DockPadding.Left-DockPadding.Right; } }

		public double InternalHeight { get { return Height-DockPadding.Top-DockPadding.Bottom; } }

		/// <summary>
		/// Shows the active image only on the button matching the state; stop always shows its
		/// plain image.
		/// </summary>
		private void UpdateButtons()
		{
			if (Play == PlayState.Stop)
			{
				// display play images
				_playForwardPictureBox.Image = _playForwardPictureBox.PlaneImage;
				_playReversePictureBox.Image = _playReversePictureBox.PlaneImage;
				_stopPictureBox.Image = _stopPictureBox.PlaneImage;
			}
			if (Play == PlayState.Forward)
			{
				// display forward image
				_playForwardPictureBox.Image = _playForwardPictureBox.ActiveImage;
				_playReversePictureBox.Image = _playReversePictureBox.PlaneImage;
				_stopPictureBox.Image = _stopPictureBox.PlaneImage;
			}
			if (Play == PlayState.Reverse)
			{
				// display reverse image
				_playForwardPictureBox.Image = _playForwardPictureBox.PlaneImage;
				_playReversePictureBox.Image = _playReversePictureBox.ActiveImage;
				_stopPictureBox.Image = _stopPictureBox.PlaneImage;
			}
		}

		/// <summary>
		/// Resetting the stamp keeps the first tick from counting time since Time was last set by
		/// other means as playback.
		/// </summary>
		private void _playForwardPictureBox_Click(object sender, EventArgs e)
		{
			Play = PlayState.Forward;
			_lastTimeSet = System.DateTime.Now.Ticks;
			_updateTimer.Enabled = true;
		}

		private void _playReversePictureBox_Click(object sender, EventArgs e)
		{
			Play = PlayState.Reverse;
			_lastTimeSet = System.DateTime.Now.Ticks;
			_updateTimer.Enabled = true;
		}

		/// <summary>
		/// Mouse up and mouse leave on a play button apply the images for the current state again.
		/// </summary>
		private void _playForwardPictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			UpdateButtons();			
		}
		private void _playForwardPictureBox_MouseLeave(object sender, EventArgs e)
		{
			if (Play == PlayState.Forward)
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

		#endregion
	}

	#region event args

	/// <summary>
	/// Event argument for the ChangeTime event
	/// </summary>
	internal class ChangeTimeEventArgs:EventArgs
	{
		/// <summary>
		/// Carries the new time from the Time setter to ChangeTime handlers; it is read-only after
		/// construction.
		/// </summary>
		DateTime _time;

		internal ChangeTimeEventArgs(DateTime time){_time = time;}

		public DateTime Time {get {return _time;}}
	}

	#endregion
}
