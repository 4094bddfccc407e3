/*
 * Extends the playback time control with controls that work on whole sequences: an auto-play
 * checkbox, a loop checkbox, a button that raises a sync-browse event, and an auto-continue button
 * whose selected state is held in its background image. The constructor first runs
 * InitializeComponent. It then moves the inherited controls into a 350 by 217 design space, adds
 * the new controls and stores each child's design rectangle in its Tag. Painting scales that
 * design space to the current size and draws the time, date, speed and labels; InvalidateSpeedArea
 * repaints only the speed text. The loop checkbox drives the shared _loopSequence flag, which the
 * visibility and enabled setters can force off.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace VideoOS.UI.PlaybackTimeControl
{
    /// <summary>
    /// Ovveride fined for more video sequences
    /// </summary>
    public class PlaybackTimeControlSequence : PlaybackTimeControl
    {
        /// <summary>
        /// Raised when the shortcut button is clicked, with plain EventArgs.
        /// </summary>
        public event EventHandler OnSyncBrowseClicked;
        /// <summary>
        /// Raised by the loop checkbox handler only when the check state changes while the checkbox
        /// is enabled, carrying the new loop value.
        /// </summary>
        public event EventHandler<LoopSequenceEventArgs> OnLoopSequenceChanged;
        /// <summary>
        /// Raised only by the AutoContinueToNextSequenceSelected setter, and only when the
        /// assignment actually changes the selected state.
        /// </summary>
        public event EventHandler OnAutoContinueToNextSequenceChanged;
        /// <summary>
        /// Raised on a click of the auto-continue button while it is enabled; the click does not
        /// change the selected state, so subscribers must set AutoContinueToNextSequenceSelected to
        /// toggle it.
        /// </summary>
        public event EventHandler OnAutoContinueToNextSequenceButtonClicked;

        /// <summary>
        /// Both images are loaded from embedded resources in the constructor; the selected state is
        /// read by comparing the button's BackgroundImage reference with the selected image, so
        /// these exact instances must stay the ones assigned.
        /// </summary>
        Image _autoContinueToNextSequenceButtonNormalImage;
        Image _autoContinueToNextSequenceButtonSelectedImage;

        CheckBox _autoPlayCheckbox;
        CheckBox _loopCheckbox;

        Button _shortcutToBrowse;
        Button _autoContinueToNextSequenceButton;

        #region Properties

        public bool AutoContinueToNextSequenceSelected
        {
            get
            {
                // This is a reference comparison, not a pixel comparison: any other Image instance
                // on the button, even one with the same pixels, reads as not selected.
                if (_autoContinueToNextSequenceButton.BackgroundImage == _autoContinueToNextSequenceButtonSelectedImage)
                    return true;
                else
                    return false;
            }
            set
            {
                // The state is captured before the image swap so the change event fires only on a
                // real transition; for example, setting true twice raises the event once.
                bool oldState = AutoContinueToNextSequenceSelected;
                if (value == true)
                    _autoContinueToNextSequenceButton.BackgroundImage = _autoContinueToNextSequenceButtonSelectedImage;
                else
                    _autoContinueToNextSequenceButton.BackgroundImage = _autoContinueToNextSequenceButtonNormalImage;

                if (AutoContinueToNextSequenceSelected != oldState && OnAutoContinueToNextSequenceChanged != null)
                {
                    OnAutoContinueToNextSequenceChanged(this, new EventArgs());
                }
            }
        }

        public bool AutoContinueToNextSequenceEnabled
        {
            get
            {
                return _autoContinueToNextSequenceButton.Enabled;
            }
            set
            {
                _autoContinueToNextSequenceButton.Enabled = value;
            }
        }

        public bool AutoPlay
        {
            get
            {
                return _autoPlayCheckbox.Checked;
            }
            set
            {
                _autoPlayCheckbox.Checked = value;
            }
        }

        /// <summary>
        /// Write-only. Hiding the loop checkbox forces the effective loop flag off without
        /// unchecking the box or raising OnLoopSequenceChanged, and showing it again does not
        /// restore the flag.
        /// </summary>
        public bool LoopSequenceVisible
        {
            set
            {
                _loopCheckbox.Visible = value;
                if (value == false)
                    _loopSequence = false;
            }
        }

        /// <summary>
        /// Write-only. Enabling restores the flag from the current check state and disabling forces
        /// it off; neither raises OnLoopSequenceChanged or touches the navigation buttons.
        /// </summary>
        public bool LoopSequenceEnabled
        {
            set
            {
                _loopCheckbox.Enabled = value;
                if (_loopCheckbox.Enabled)
                    _loopSequence = _loopCheckbox.Checked;
                else
                    _loopSequence = false;
            }
        }

        /// <summary>
        /// Setting Checked to a different value fires CheckedChanged, so the handler below updates
        /// the flag, the navigation buttons and the event, but only while the checkbox is enabled.
        /// </summary>
        public bool LoopSequenceChecked
        {
            get
            {
                return _loopCheckbox.Checked;
            }
            set
            {
                _loopCheckbox.Checked = value;
            }
        }

        /// <summary>
        /// Effective loop state: it follows the checkbox while the checkbox is enabled and is
        /// forced false by hiding or disabling it, so it can be false while LoopSequenceChecked is
        /// true.
        /// </summary>
        public bool LoopSequence
        {
            get { return _loopSequence; }
        }
        #endregion

        #region Constructors

        public PlaybackTimeControlSequence()
        {
            // Runs first so the designer layout exists; the statements below then overwrite those
            // positions with the design coordinates used at paint time.
            InitializeComponent();

            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = assembly.GetName();

            _autoContinueToNextSequenceButtonNormalImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName.Name + ".resources.img.AutoContinueToNextSequenceNormal.png"));
            _autoContinueToNextSequenceButtonSelectedImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName.Name + ".resources.img.AutoContinueToNextSequenceSelected.png"));

            _baseWidth = 350;
            _baseHeight = 217;

            _dragLeft = 66;
            _dragRight = 65;
            // With a base width of 350 and margins of 66 and 65, the drag width is 219 and the
            // center is 219 / 2 + 66 = 175.5.
            _dragWidth = _baseWidth - _dragLeft - _dragRight;
            _dragCenter = (double)_dragWidth / 2 + _dragLeft;

            // These are the ratios of the current internal size to the 350 by 217 design size;
            // painting and InvalidateSpeedArea multiply design coordinates by them.
            _scalex = InternalWidth / _baseWidth;
            _scaley = InternalHeight / _baseHeight;

            // Places the inherited controls in design coordinates, replacing the positions
            // InitializeComponent gave them.
            _dragButtonFinePictureBox.Location = new Point(161, 89);
            _dragButtonFinePictureBox.Size = new Size(29, 10);
            _dragButtonCoarsePictureBox.Location = new Point(161, 115);
            _dragButtonCoarsePictureBox.Size = new Size(29, 10);
            _dragButtonPlaybackPictureBox.Location = new Point(161, 143);
            _dragButtonPlaybackPictureBox.Size = new Size(29, 10);
            _previousPictureBox.Location = new Point(135, 46);
            _previousPictureBox.Size = new Size(34, 34);
            _nextPictureBox.Location = new Point(182, 46);
            _nextPictureBox.Size = new Size(34, 34);
            _previousSequencePictureBox.Location = new Point(89, 46);
            _previousSequencePictureBox.Size = new Size(34, 34);
            _nextSequencePictureBox.Location = new Point(228, 46);
            _nextSequencePictureBox.Size = new Size(34, 34);
            _firstImagePictureBox.Location = new Point(42, 46);
            _firstImagePictureBox.Size = new Size(34, 34);
            _lastImagePictureBox.Location = new Point(275, 46);
            _lastImagePictureBox.Size = new Size(34, 34);
            _playForwardPictureBox.Location = new Point(182, 155);
            _playForwardPictureBox.Size = new Size(34, 34);
            _playReversePictureBox.Location = new Point(135, 155);
            _playReversePictureBox.Size = new Size(34, 34);
            _dragButtonPlaybackPictureBoxPanel.Location = new Point(56, 179);
            _dragButtonPlaybackPictureBoxPanel.Size = new Size(324, 17);
                        
            _autoPlayCheckbox = new CheckBox();
            _autoPlayCheckbox.AutoSize = true;
            _autoPlayCheckbox.BackColor = Color.Transparent;
            _autoPlayCheckbox.Location = new Point(10, 189);
            _autoPlayCheckbox.Name = "checkBox1";
            _autoPlayCheckbox.Size = new Size(67, 17);
            _autoPlayCheckbox.TabIndex = 4;
            _autoPlayCheckbox.Text = Strings.AutoPlay;
            _autoPlayCheckbox.UseVisualStyleBackColor = false;
            _backgroundPanel.Controls.Add(_autoPlayCheckbox);
            _autoPlayCheckbox.BringToFront();

            // The loop checkbox sits just above auto-play, at design y 172 against 189.
            _loopCheckbox = new CheckBox();
            _loopCheckbox.AutoSize = true;
            _loopCheckbox.BackColor = Color.Transparent;
            _loopCheckbox.Location = new Point(10, 172);
            _loopCheckbox.Name = "_loopCheckbox";
            _loopCheckbox.Size = new Size(67, 17);
            _loopCheckbox.TabIndex = 4;
            _loopCheckbox.Text = Strings.Loop;
            _loopCheckbox.UseVisualStyleBackColor = false;
            // Hidden until a caller sets LoopSequenceVisible to true.
            _loopCheckbox.Visible = false;
            _backgroundPanel.Controls.Add(_loopCheckbox);
            _loopCheckbox.BringToFront();

            // The handler keeps _loopSequence and the four navigation buttons in step with the
            // check state.
            _loopCheckbox.CheckedChanged += new EventHandler(_loopCheckbox_CheckedChanged);

            _shortcutToBrowse = new Button();
            _shortcutToBrowse.BackgroundImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName.Name + ".resources.img.ShortcutToPlayback.png"));
            _shortcutToBrowse.BackColor = Color.Transparent;
            _shortcutToBrowse.Name = "_shortcutToBrowse";
            _shortcutToBrowse.TabStop = false;
            _shortcutToBrowse.Location = new Point(294, 177);
            _shortcutToBrowse.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _shortcutToBrowse.Size = new Size(46, 29);
            _shortcutToBrowse.Click += new EventHandler(_shortcutToBrowse_Click);
            _backgroundPanel.Controls.Add(_shortcutToBrowse);
            // Child index 0 puts the button at the front of the panel's z-order, so the background
            // controls cannot cover it.
            _backgroundPanel.Controls.SetChildIndex(_shortcutToBrowse, 0);

            _autoContinueToNextSequenceButton = new Button();
            // Starts with the shortcut image, which is neither the normal nor the selected
            // instance, so AutoContinueToNextSequenceSelected reads false until it is set.
            _autoContinueToNextSequenceButton.BackgroundImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName.Name + ".resources.img.ShortcutToPlayback.png"));
            _autoContinueToNextSequenceButton.BackColor = Color.Transparent;
            _autoContinueToNextSequenceButton.Name = "_autoContinueToNextSequenceButton";
            _autoContinueToNextSequenceButton.TabStop = false;
            _autoContinueToNextSequenceButton.Location = new Point(243, 177);
            _autoContinueToNextSequenceButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _autoContinueToNextSequenceButton.Size = new Size(46, 29);
            _autoContinueToNextSequenceButton.Click += new EventHandler(_autoContinueToNextSequenceButton_Click);
            _backgroundPanel.Controls.Add(_autoContinueToNextSequenceButton);
            _backgroundPanel.Controls.SetChildIndex(_autoContinueToNextSequenceButton, 0);
            // Starts hidden, and it is also disabled at the end of the constructor.
            _autoContinueToNextSequenceButton.Visible = false;
          
            // Adjust tooltip
            _toolTip.SetToolTip(_shortcutToBrowse, Strings.ToolTipGoSyncBrowse);           
                        

            // Initialize tags for controls
            foreach (Control c in _backgroundPanel.Controls)
            {
                // Stores each child's bounds in design coordinates as a Rectangle in Tag; the loop
                // runs after every control is added and positioned, so the new checkboxes and
                // buttons get a tag too.
                Rectangle r = c.ClientRectangle;
                r.Offset(c.Location);
                c.Tag = r;
            }

            // The click handler checks this flag before raising its event, so the button stays
            // inert until a caller enables it.
            AutoContinueToNextSequenceEnabled = false;
        }
        #endregion

        /// <summary>
        /// Restarts forward playback when auto-play is checked and stops it otherwise; passing
        /// through Stop first means Forward is always assigned from a stopped state, even when
        /// playback was already running forward.
        /// </summary>
        public void StartAutoPlay()
        {
            if (_autoPlayCheckbox.Checked)
            {
                Play = PlayState.Stop;
                Play = PlayState.Forward;
            }
            else
                Play = PlayState.Stop;
        }

        #region Event metods

        private void _shortcutToBrowse_Click(object sender, EventArgs e)
        {
            if (OnSyncBrowseClicked != null)
                OnSyncBrowseClicked(this, new EventArgs());
        }

        private void _autoContinueToNextSequenceButton_Click(object sender, EventArgs e)
        {
            if (AutoContinueToNextSequenceEnabled && OnAutoContinueToNextSequenceButtonClicked != null)
                OnAutoContinueToNextSequenceButtonClicked(this, new EventArgs());
        }

        protected void _loopCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Changes made while the checkbox is disabled are ignored entirely: the flag, the
            // buttons and the event stay as they were, and LoopSequenceEnabled resyncs the flag
            // later.
            if (_loopCheckbox.Enabled)
            {
                _loopSequence = _loopCheckbox.Checked;
                // While looping, the first-image, last-image and previous and next sequence
                // controls are disabled; unchecking re-enables all four.
                _firstImagePictureBox.Enabled = !_loopCheckbox.Checked;
                _previousSequencePictureBox.Enabled = !_loopCheckbox.Checked;
                _lastImagePictureBox.Enabled = !_loopCheckbox.Checked;
                _nextSequencePictureBox.Enabled = !_loopCheckbox.Checked;
                if (OnLoopSequenceChanged != null)
                    OnLoopSequenceChanged(this, new LoopSequenceEventArgs(_loopSequence));
            }
        }
        #endregion

        /// <summary>
        /// Invalidates the speed text rectangle (250,5)-(340,35) in design coordinates. Flooring
        /// left and top and taking the ceiling of right and bottom makes the scaled area cover the
        /// text fully; at a scale of 1.2, for example, it becomes (300,6)-(408,42).
        /// </summary>
        protected override void InvalidateSpeedArea()
        {
            int left = (int)Math.Floor(((int)_baseWidth - 100) * _scalex);
            int top = (int)Math.Floor(5 * _scaley);
            int right = (int)Math.Ceiling(((int)_baseWidth - 10) * _scalex);
            int bottom = (int)Math.Ceiling(35 * _scaley);
            _backgroundPictureBox.Invalidate(Rectangle.FromLTRB(left, top, right, bottom));
        }

        #region Paint metods

        protected override void _backgroundPictureBox_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Everything below is drawn in 350 by 217 design coordinates, and this transform maps
            // it to the current size.
            g.ScaleTransform((float)_scalex, (float)_scaley);

            string text = "1x";
            // Speed 0 shows the localized pause text. Any other speed shows the integer part plus
            // two truncated decimals: 0.5 gives fraction1 5 and fraction2 0, so "0.50x"; 0.25
            // gives "0.25x"; and 2 gives "2.00x".
            if (Speed == 0)
                text = (string)_resources.GetObject("Pause");
            else
            {
                text = ((int)Speed).ToString();
                int fraction1 = ((int)(Speed * 10)) % 10;
                int fraction2 = ((int)(Speed * 100)) % 10;
                if (fraction1 == 0 && fraction2 == 0)
                    text = text + ".00x";
                else if (fraction1 != 0 && fraction2 == 0)
                    text = text + "." + fraction1 + "0x";
                else
                    text = text + "." + fraction1 + fraction2 + "x";
            }

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;

            // The time uses the inherited _timePattern and the date uses the long date format,
            // each centered in its fixed design rectangle.
            g.DrawString(Time.ToString(_timePattern), _largeFont, Brushes.Black, _timeArea, sf);
            g.DrawString(Time.ToLongDateString(), _mediumFont, Brushes.Black, _dateArea, sf);

            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Far;

            // This is the same rectangle InvalidateSpeedArea uses before scaling; the two must
            // stay in step, or a speed change will repaint the wrong region.
            Rectangle speedArea = new Rectangle((int)_baseWidth - 100, 5, 90, 30);
            g.DrawString(text, _mediumFont, Brushes.Black, speedArea, sf);


            // Controls the skip playback indicator
            if (_playbackSkipIndicatorStartTime != DateTime.MinValue)
            {
                // 200 * 100000 ticks is 20,000,000 ticks of 100 ns, that is two seconds. Within
                // that window each paint toggles the flash state, so the indicator blinks at the
                // repaint rate; after it, both fields are reset and the indicator stops.
                if (DateTime.Now.Ticks - _playbackSkipIndicatorStartTime.Ticks < 200 * 100000)
                {
                    _playbackSkipIndicatorFlashState = !_playbackSkipIndicatorFlashState;
                    if (_playbackSkipIndicatorFlashState)
                        g.DrawImageUnscaled(_skippingGapsImage, _skippingGapsArea);
                }
                else
                {
                    _playbackSkipIndicatorStartTime = DateTime.MinValue;
                    _playbackSkipIndicatorFlashState = false;
                }
            }

            sf.LineAlignment = StringAlignment.Near;
            sf.Alignment = StringAlignment.Center;

            // Labels sit at fixed design positions: Time and Playback centered on the 175 midline
            // (Playback 2 px to the right), Back and Slow left-aligned at x 41, Forth and Fast
            // right-aligned at 350 - 41 = 309.
            g.DrawString((string)_resources.GetObject("Time"), _smallFont, Brushes.Black, (float)(_baseWidth / 2), 102f, sf);
            g.DrawString((string)_resources.GetObject("Playback"), _smallFont, Brushes.Black, (float)(_baseWidth / 2 + 2), 129f, sf);
            
            sf.Alignment = StringAlignment.Near;

            g.DrawString((string)_resources.GetObject("Back"), _smallFont, Brushes.Black, 41f, 102f, sf);
            g.DrawString((string)_resources.GetObject("Slow"), _smallFont, Brushes.Black, 41f, 156f, sf);

            sf.Alignment = StringAlignment.Far;
            g.DrawString((string)_resources.GetObject("Forth"), _smallFont, Brushes.Black, (float)_baseWidth - 41, 102f, sf);
            g.DrawString((string)_resources.GetObject("Fast"), _smallFont, Brushes.Black, (float)_baseWidth - 41, 156f, sf);
        }
        #endregion

        #region Main form metods and variables

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Fonts are sized in pixels, so they grow only through the paint scale transform; the
        /// small and medium fonts are identical.
        /// </summary>
        private readonly Font _smallFont = new Font("Tahoma", 9, GraphicsUnit.Pixel);
        private readonly Font _mediumFont = new Font("Tahoma", 9, GraphicsUnit.Pixel);
        private readonly Font _largeFont = new Font("Tahoma", 15, FontStyle.Bold, GraphicsUnit.Pixel);

        /// <summary>
        /// Fixed design-space areas for the centered time and date text and for the skip indicator
        /// image.
        /// </summary>
        private readonly Rectangle _timeArea = new Rectangle(100, 5, 150, 30);
        private readonly Rectangle _dateArea = new Rectangle(100, 22, 150, 30);

        private readonly Rectangle _skippingGapsArea = new Rectangle(15, 10, 43, 18);

        /// <summary>
        /// Disposes the component container when one exists, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Startup related for new controlls in Control panel
        /// </summary>
        private void InitializeComponent()
        {
            this._backgroundPanel.SuspendLayout();
            ((ISupportInitialize)(this._backgroundPictureBox)).BeginInit();
            ((ISupportInitialize)(this._dragButtonFinePictureBox)).BeginInit();
            ((ISupportInitialize)(this._dragButtonCoarsePictureBox)).BeginInit();
            ((ISupportInitialize)(this._dragButtonPlaybackPictureBox)).BeginInit();
            ((ISupportInitialize)(this._previousPictureBox)).BeginInit();
            ((ISupportInitialize)(this._nextPictureBox)).BeginInit();
            ((ISupportInitialize)(this._previousSequencePictureBox)).BeginInit();
            ((ISupportInitialize)(this._nextSequencePictureBox)).BeginInit();
            ((ISupportInitialize)(this._firstImagePictureBox)).BeginInit();
            ((ISupportInitialize)(this._lastImagePictureBox)).BeginInit();
            ((ISupportInitialize)(this._playForwardPictureBox)).BeginInit();
            ((ISupportInitialize)(this._playReversePictureBox)).BeginInit();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PlaybackTimeControlSequence));
            this.SuspendLayout();
            // 
            // _backgroundPanel
            // 
            this._backgroundPanel.Size = new Size(350, 217);
            // 
            // _backgroundPictureBox
            // 
            this._backgroundPictureBox.Image = ((Image)(resources.GetObject("_backgroundPictureBox.Image")));
            this._backgroundPictureBox.Size = new Size(350, 217);
            // 
            // _dragButtonFinePictureBox
            //
            this._dragButtonFinePictureBox.Location = new Point(159, 116);
            this._dragButtonFinePictureBox.Size = new Size(29, 10);
            // 
            // _dragButtonCoarsePictureBox
            //
            this._dragButtonCoarsePictureBox.Location = new Point(159, 141);
            this._dragButtonCoarsePictureBox.Size = new Size(29, 10);
            // 
            // _dragButtonPlaybackPictureBox
            //
            this._dragButtonPlaybackPictureBox.Location = new Point(159, 169);
            this._dragButtonPlaybackPictureBox.Size = new Size(29, 10);
            // 
            // _previousPictureBox 
            //
            this._previousPictureBox.Location = new Point(127, 71);
            this._previousPictureBox.Size = new Size(41, 32);
            // 
           // _nextPictureBox
            //
            this._nextPictureBox.Location = new Point(184, 71);
            this._nextPictureBox.Size = new Size(41, 32);
            // 
            // _previousSequencePictureBox
            //
            this._previousSequencePictureBox.Location = new Point(71, 71);
            this._previousSequencePictureBox.Size = new Size(41, 32);
            // 
            // _nextSequencePictureBox
            //
            this._nextSequencePictureBox.Location = new Point(240, 71);
            this._nextSequencePictureBox.Size = new Size(41, 32);
            // 
            // _firstImagePictureBox
            //
            this._firstImagePictureBox.Location = new Point(14, 71);
            this._firstImagePictureBox.Size = new Size(41, 32);
            // 
            // _lastImagePictureBox
            //
            this._lastImagePictureBox.Location = new Point(297, 71);
            this._lastImagePictureBox.Size = new Size(41, 32);
            // 
            // _playForwardPictureBox
            //
            this._playForwardPictureBox.Location = new Point(184, 182);
            this._playForwardPictureBox.Size = new Size(41, 32);
            // 
            // _playReversePictureBox
            //
            this._playReversePictureBox.Location = new Point(127, 182);
            this._playReversePictureBox.Size = new Size(41, 32);
            // 
            // _dragButtonPlaybackPictureBoxPanel
            //
            this._dragButtonPlaybackPictureBoxPanel.Location = new Point(56, 227);
            this._dragButtonPlaybackPictureBoxPanel.Size = new Size(342, 17);
            // 
            // PlaybackTimeControlSequence
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "PlaybackTimeControlSequence";
            this.Scale = 1.2280701754385965;
            this.Size = new Size(350, 217);
            this._backgroundPanel.ResumeLayout(false);
            ((ISupportInitialize)(this._backgroundPictureBox)).EndInit();
            ((ISupportInitialize)(this._dragButtonFinePictureBox)).EndInit();
            ((ISupportInitialize)(this._dragButtonCoarsePictureBox)).EndInit();
            ((ISupportInitialize)(this._dragButtonPlaybackPictureBox)).EndInit();
            ((ISupportInitialize)(this._previousPictureBox)).EndInit();
            ((ISupportInitialize)(this._nextPictureBox)).EndInit();
            ((ISupportInitialize)(this._previousSequencePictureBox)).EndInit();
            ((ISupportInitialize)(this._nextSequencePictureBox)).EndInit();
            ((ISupportInitialize)(this._firstImagePictureBox)).EndInit();
            ((ISupportInitialize)(this._lastImagePictureBox)).EndInit();
            ((ISupportInitialize)(this._playForwardPictureBox)).EndInit();
            ((ISupportInitialize)(this._playReversePictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
