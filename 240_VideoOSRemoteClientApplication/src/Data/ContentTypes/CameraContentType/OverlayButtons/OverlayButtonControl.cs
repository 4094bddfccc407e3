/*
 * Draws a custom button and lets the user edit its caption in place, drag it, and resize it inside
 * its parent, with optional snapping to alignment lines. Painting picks colours from the selected,
 * disabled, pressed and hovered flags, renders into an off-screen bitmap, and copies that bitmap
 * to the screen. Two sets of mouse handlers run on each event. The constructor's handlers track
 * hover and press for appearance. The designer-wired handlers record start positions on mouse
 * down, recompute bounds from screen cursor deltas on every move, and raise ChangedByUser on mouse
 * up only when the bounds changed. Keyboard nudging and committing an edit with Enter also raise
 * ChangedByUser.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons
{
    /// <summary>
    /// Instances share the static font, brushes and pens below. Per-instance state splits into
    /// appearance flags and the move/resize drag state, which lives from one mouse down to the next
    /// mouse up.
    /// </summary>
    public class OverlayButtonControl : UserControl
    {
        #region Public events for parent

        /// <summary>
        /// Raised after a user action changed the caption, position or size: Enter in the edit box,
        /// a keyboard nudge that moved the control, or a mouse up ending a drag or resize that left
        /// the bounds different. It is not raised for each mouse move during a drag, nor when
        /// properties are set from code.
        /// </summary>
        public event EventHandler ChangedByUser;

        /// <summary>
        /// Raises ChangedByUser with this control as sender and a new, empty EventArgs, and does
        /// nothing when there are no subscribers.
        /// </summary>
        private void FireChangedByUserEvent()
        {
            if (ChangedByUser != null)
                ChangedByUser(this, new EventArgs());
        }


        #endregion

        #region Private class variables

        /// <summary>
        /// Shared 15-point base font. CreateFont only measures text with it and builds a scaled
        /// copy for each paint, so the caption is never drawn with this font directly.
        /// </summary>
        private static Font _defaultFont;
        /// <summary>
        /// Centers the caption both horizontally and vertically inside the client rectangle. It is
        /// set up once in the static constructor.
        /// </summary>
        private static StringFormat _stringFormat;
        /// <summary>
        /// Side length in pixels of each square resize handle. It is also the hit area for starting
        /// a resize, because painting and hit testing use the same rectangle helpers.
        /// </summary>
        private static readonly int _resizeRectangleSize = 10;
        /// <summary>
        /// Smallest width or height, in pixels, that a mouse resize can produce. It is enforced by
        /// the adjustNew* clamps, not by keyboard moves or by code that sets Size directly.
        /// </summary>
        private static readonly int _buttonMinimumSize = 30;

        /// <summary>
        /// Fills the whole control behind the rounded button area. The selected brush therefore
        /// shows as a coloured frame in the 2-pixel margin when Selected is true.
        /// </summary>
        private static readonly SolidBrush _backgroundNormalBrush = new SolidBrush(Color.FromArgb(61,61,61));
        private static readonly SolidBrush _backgroundSelectedBrush = new SolidBrush(Color.FromArgb(34,109,149));

        private static readonly SolidBrush _resizeHandlesBrush = new SolidBrush(Color.LightGray);
        private static readonly Pen _resizeHandleBorderPen = new Pen(Color.FromArgb(61,61,61));

        //gradient colors for button area
        private static readonly Color _buttonAreaNormalColor1 = Color.FromArgb(242,242,242);
        private static readonly Color _buttonAreaNormalColor2 = Color.FromArgb(197,197,197);
        private static readonly Color _buttonAreaSelectedColor1 = Color.FromArgb(242,242,242);
        private static readonly Color _buttonAreaSelectedColor2 = Color.FromArgb(197,197,197);
        /// <summary>
        /// The hover and press gradients are used only when the button is neither selected nor
        /// disabled; see the precedence in the paint method.
        /// </summary>
        private static readonly Color _buttonAreaMouseOverColor1 = Color.FromArgb(234, 246, 253);
        private static readonly Color _buttonAreaMouseOverColor2 = Color.FromArgb(167, 217, 245);
        private static readonly Color _buttonAreaMouseDownColor1 = Color.FromArgb(229, 244, 245);
        private static readonly Color _buttonAreaMouseDownColor2 = Color.FromArgb(104, 179, 219);
        private static readonly Color _buttonAreaDisabledColor1 = Color.FromArgb(252,252,252);
        private static readonly Color _buttonAreaDisabledColor2 = Color.FromArgb(252,252,252);

        private static readonly SolidBrush _textNormalBrush = new SolidBrush(Color.Black);
        private static readonly SolidBrush _textDisabledBrush = new SolidBrush(Color.Gray);

        private static readonly Pen _outlineNormalPen = new Pen(Color.Gray);

        private bool _allowMove;
        private bool _allowResize;
        private bool _selected;
        private bool _disabled;
        /// <summary>
        /// When false, entering, leaving, pressing and releasing no longer change the hover and
        /// pressed look. Move and resize dragging do not depend on this flag.
        /// </summary>
        private bool _reactOnMouse;
        private Image _image;

        /// <summary>
        /// Appearance-only state kept by the constructor-wired handlers, independent of the move
        /// and resize drag state below.
        /// </summary>
        private bool _mouseOver;
        private bool _mouseDown;

        /// <summary>
        /// Which handle a resize drag started on; NONE means no resize is in progress. The compass
        /// letters name the edge or corner that follows the cursor while the opposite edge stays
        /// put.
        /// </summary>
        private enum ResizeMode { NONE, NW, NE, SW, SE, E, S, N, W };
        private ResizeMode _resizeMode;
        /// <summary>
        /// Screen cursor position and control bounds captured at mouse down. Each mouse move
        /// recomputes bounds from these start values plus the total cursor delta, so clamping in
        /// one move does not accumulate into the next.
        /// </summary>
        private Point _resizeStartMousePosition;
        private Rectangle _resizeStartBounds;
        private bool _moveMode;
        /// <summary>
        /// Same start-plus-delta scheme as the resize fields, used for moves: the cursor position
        /// and location captured when the drag began.
        /// </summary>
        private Point _moveStartMousePosition;
        private Point _moveStartLocation;

        /// <summary>
        /// Caption text. When non-empty it is drawn instead of the image.
        /// </summary>
        private string _text = "";
        /// <summary>
        /// Last screen cursor position handled by the move handler. Starting at -1 lets the first
        /// move through.
        /// </summary>
        private int _lastMoveX=-1;
        private int _lastMoveY=-1;
        /// <summary>
        /// Optional. When null, moves and resizes only clamp to the parent, and no snap lines are
        /// queried or shown.
        /// </summary>
        private ISnapLineController _snapLineController;
        #endregion

        #region Constructor
        public OverlayButtonControl()
        {
            // Runs before the subscriptions below. The designer-wired move and resize handlers are
            // therefore attached first and run before the appearance handlers on each mouse down
            // and up.
            InitializeComponent();

            Paint += new PaintEventHandler(OverlayButtonControl_Paint);

            MouseEnter += new EventHandler(OverlayButtonControl_MouseEnter);
            MouseLeave += new EventHandler(OverlayButtonControl_MouseLeave);
            MouseDown += new MouseEventHandler(OverlayButtonControl_MouseDown);
            MouseUp += new MouseEventHandler(OverlayButtonControl_MouseUp);

            // UserPaint with AllPaintingInWmPaint routes all drawing through the Paint handler.
            // ResizeRedraw repaints the whole control on every size change, which the centered
            // caption and the handle positions depend on.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.UserMouse
                    | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }
        #endregion

        #region Static constructor
        static OverlayButtonControl()
        {
            // Created once for all instances, and a scaled copy is made per paint, so changing it
            // affects every button's caption size.
            _defaultFont = new Font("Microsoft Sans Serif", 15, FontStyle.Regular);
            _stringFormat = new StringFormat();
            _stringFormat.Alignment = StringAlignment.Center;
            _stringFormat.LineAlignment = StringAlignment.Center;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// An instance of an object implementing ISnapLineController.  This object will use information 
        /// about the parent, its children and their relationships to parent so that the user of this 
		/// control can see when dragged or resized positions are in alignment with other items.
        /// </summary>
        public ISnapLineController SnapLineController
        {
            get { return _snapLineController; }
            set { _snapLineController = value; }
        }

        /// <summary>
        /// Backed by _text rather than the base Text. Setting a different value repaints, but
        /// unlike committing an edit it does not raise ChangedByUser.
        /// </summary>
        public override string Text
        {
            get { return _text; }
            set
            {
                if (value != _text)
                {
                    _text = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Set the selected flag on this button
        /// Selecting a button will turn the color toward the blue
        /// Used to indicate which button the user is currently paying attention to
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set 
            {
                // Any change of selection ends an in-place edit without keeping the typed text.
                // StopTextEdit also moves focus to this control.
                if (value != _selected)
                {
                    _selected = value;
                    StopTextEdit();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Set the ability of the user to move this control around within the parent
        /// </summary>
        public bool AllowMove
        {
            get { return _allowMove; }
            set
            {
                if (value != _allowMove)
                {
                    _allowMove = value;
                    // Clearing the flag mid-drag stops the drag immediately, so the following
                    // mouse up raises nothing for the move.
                    _moveMode = false;
                }
            }
        }

        /// <summary>
        /// Set the ability of the user to resize this control within the parent
        /// </summary>
        public bool AllowResize
        {
            get { return _allowResize; }
            set
            {
                if (value != _allowResize)
                {
                    _allowResize = value;
                    // Drops any resize in progress and repaints, because the handles are drawn
                    // only while resizing is allowed.
                    _resizeMode = ResizeMode.NONE;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Set the disabled flag on this button
        /// Disabled turns the button gray
        /// </summary>
        public bool Disabled
        {
            get { return _disabled; }
            set
            {
                if (value != _disabled)
                {
                    _disabled = value;
                    Invalidate();
                }
            }
        }

        public bool TextEditInProgress
        {
            // True while the overlay edit box is shown. Mouse down checks this, so clicking during
            // an edit neither resizes nor moves the control.
            get { return _editTextBox.Visible; }
        }

        public bool ReactOnMouse
        {
            get { return _reactOnMouse; }
            set
            {
                if (_reactOnMouse != value)
                {
                    _reactOnMouse = value;
                    // Turning reaction off clears hover and press so the button does not stay
                    // drawn highlighted. Turning it back on leaves both false until the next enter
                    // or press.
                    if (!_reactOnMouse)
                    {
                        _mouseOver = false;
                        _mouseDown = false;
                        Invalidate();
                    }
                }
            }
        }

        public Image Image
        {
            get { return _image; }

            set
            {
                // Repaints on every assignment, even of the same image. The image is drawn only
                // when the caption is empty.
                _image = value;
                Invalidate();
            }
        }

        #endregion

        #region Private mouse event handlers
        private void OverlayButtonControl_MouseEnter(object sender, EventArgs e)
        {
            // Hover is recorded only while ReactOnMouse is set. Entering with it off keeps the
            // normal look until the pointer enters again.
            if (_reactOnMouse)
            {
                _mouseOver = true;
                Invalidate();
            }
        }

        private void OverlayButtonControl_MouseLeave(object sender, EventArgs e)
        {
            if (_reactOnMouse)
            {
                _mouseOver = false;
                Invalidate();
            }
        }

        private void OverlayButtonControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button affects the pressed look. Other buttons are ignored here and in
            // the drag handlers.
            if (e.Button != MouseButtons.Left)
                return;

            if (_reactOnMouse)
            {
                _mouseDown = true;
                Invalidate();
            }
        }

        private void OverlayButtonControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (_reactOnMouse)
            {
                _mouseDown = false;
                Invalidate();
            }
        }
        #endregion

        #region Private paint method

        private void OverlayButtonControl_Paint(object sender, PaintEventArgs e)
        {
            // A Bitmap cannot be created with a zero width or height, so painting is skipped while
            // the control is collapsed.
            if (ClientSize.Width == 0 || ClientSize.Height == 0)
                return;

            //The Control's graphics object like e.Graphics provides direct access to the display
            //drawing here makes the display flicker.
            //Have to create a new bitmap that allows drawing all at once and then paint the whole bitmap in the
			//Paint method.  This is expensive, but otherwise we get flickering.
            Bitmap backBuffer = new Bitmap(ClientSize.Width, ClientSize.Height);
            Graphics g = Graphics.FromImage(backBuffer);

            Color gradientColor1;
            Color gradientColor2;
            SolidBrush textColorBrush;
            SolidBrush backgroundBrush;
            Pen outlinePen=null;

            // Colour choice follows a fixed precedence: Selected first, then Disabled, then
            // pressed, then hover, then normal. A selected button therefore never shows the hover
            // or pressed gradient.
            if (Selected)
            {
                // A selected but disabled button gets a flat fill, using the first disabled colour
                // for both gradient ends, plus gray text over the selected background.
                if (Disabled)
                {
                    gradientColor1 = _buttonAreaDisabledColor1;
                    gradientColor2 = _buttonAreaDisabledColor1;
                    textColorBrush = _textDisabledBrush;
                }
                else
                {
                    gradientColor1 = _buttonAreaSelectedColor1;
                    gradientColor2 = _buttonAreaSelectedColor2;
                    textColorBrush = _textNormalBrush;
                }
                backgroundBrush = _backgroundSelectedBrush;
                outlinePen = _outlineNormalPen;
            }
            else
            {
                if (Disabled)
                {
                    gradientColor1 = _buttonAreaDisabledColor1;
                    gradientColor2 = _buttonAreaDisabledColor1;
                    backgroundBrush = _backgroundNormalBrush;
                    textColorBrush = _textDisabledBrush;
                    outlinePen = _outlineNormalPen;
                }
                else if (_mouseDown)
                {
                    gradientColor1 = _buttonAreaMouseDownColor1;
                    gradientColor2 = _buttonAreaMouseDownColor2;
                    backgroundBrush = _backgroundNormalBrush;
                    textColorBrush = _textNormalBrush;
                    outlinePen = _outlineNormalPen;
                }
                else if (_mouseOver)
                {
                    gradientColor1 = _buttonAreaMouseOverColor1;
                    gradientColor2 = _buttonAreaMouseOverColor2;
                    backgroundBrush = _backgroundNormalBrush;
                    textColorBrush = _textNormalBrush;
                    outlinePen = _outlineNormalPen;
                }
                else
                {
                    gradientColor1 = _buttonAreaNormalColor1;
                    gradientColor2 = _buttonAreaNormalColor2;
                    backgroundBrush = _backgroundNormalBrush;
                    textColorBrush = _textNormalBrush;
                    outlinePen = _outlineNormalPen;
                }
            }

            // The background fills the full rectangle first. The rounded button area drawn next
            // covers everything except the 2-pixel margin and the rounded corners.
            g.FillRectangle(backgroundBrush, new Rectangle(0, 0, Width, Height));


            // Radius 5 and margin 2 give arcs of diameter 10 inset by 2 pixels. For the default
            // 155x149 size the right arcs start at x = 155 - 1 - 2 - 10 = 142.
            using (GraphicsPath gp = GetButtonAreaGraphicsPath(5, 2))
            {
                // The vertical gradient spans the full control height, from the first colour at
                // the top to the second at the bottom, and is clipped to the rounded path.
                using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, Width, Height), gradientColor1, gradientColor2, LinearGradientMode.Vertical))
                {
                    g.FillPath(brush, gp);
                }
                if (outlinePen != null)
                    g.DrawPath(outlinePen, gp);
            }

            // Caption and image are exclusive: a non-empty caption hides the image. The font is
            // scaled to fit a box 10 pixels smaller than the control in each direction, while the
            // text is centered in the full client rectangle.
            if (!string.IsNullOrEmpty(_text))
                using (Font font = CreateFont(g, new Size(Width-10, Height-10), _text))
                { 
                    g.DrawString(_text, font, textColorBrush, ClientRectangle, _stringFormat);
                }
            else if (_image != null)
            {
                // Centered without scaling. A 32x32 image on a 155x149 control lands at (61, 58)
                // after the casts truncate 61.5 and 58.5. An image larger than the control is
                // clipped.
                g.DrawImageUnscaled(_image, (int)(Width / 2.0 - _image.Width / 2.0),
                                            (int)(Height / 2.0 - _image.Height / 2.0));
            }

            

            // Handles are drawn last so they sit on top of the caption and image. Each handle is
            // filled, then outlined with a rectangle one pixel narrower and shorter, because an
            // outline covers one extra pixel right and below. Without the shrink, the E, S and
            // corner outlines would fall outside the control.
            if (_allowResize)
            {
                
                var resizeHandleRectangle = getResizeHandleRectangleN();
                g.FillRectangle(_resizeHandlesBrush, resizeHandleRectangle);
                resizeHandleRectangle.Width -= 1;
                resizeHandleRectangle.Height -= 1;
                g.DrawRectangle(_resizeHandleBorderPen, resizeHandleRectangle);

                resizeHandleRectangle = getResizeHandleRectangleS();
                g.FillRectangle(_resizeHandlesBrush, resizeHandleRectangle);
                resizeHandleRectangle.Width -= 1;
                resizeHandleRectangle.Height -= 1;
                g.DrawRectangle(_resizeHandleBorderPen, resizeHandleRectangle);

                resizeHandleRectangle = getResizeHandleRectangleW();
                g.FillRectangle(_resizeHandlesBrush, resizeHandleRectangle);
                resizeHandleRectangle.Width -= 1;
                resizeHandleRectangle.Height -= 1;
                g.DrawRectangle(_resizeHandleBorderPen, resizeHandleRectangle);

                resizeHandleRectangle = getResizeHandleRectangleE();
                g.FillRectangle(_resizeHandlesBrush, resizeHandleRectangle);
                resizeHandleRectangle.Width -= 1;
                resizeHandleRectangle.Height -= 1;
                g.DrawRectangle(_resizeHandleBorderPen, resizeHandleRectangle);

                resizeHandleRectangle = getResizeHandleRectangleNE();
                g.FillRectangle(_resizeHandlesBrush, resizeHandleRectangle);
                resizeHandleRectangle.Width -= 1;
                resizeHandleRectangle.Height -= 1;
                g.DrawRectangle(_resizeHandleBorderPen, resizeHandleRectangle);

                resizeHandleRectangle = getResizeHandleRectangleNW();
                g.FillRectangle(_resizeHandlesBrush, resizeHandleRectangle);
                resizeHandleRectangle.Width -= 1;
                resizeHandleRectangle.Height -= 1;
                g.DrawRectangle(_resizeHandleBorderPen, resizeHandleRectangle);

                resizeHandleRectangle = getResizeHandleRectangleSE();
                g.FillRectangle(_resizeHandlesBrush, resizeHandleRectangle);
                resizeHandleRectangle.Width -= 1;
                resizeHandleRectangle.Height -= 1;
                g.DrawRectangle(_resizeHandleBorderPen, resizeHandleRectangle);

                resizeHandleRectangle = getResizeHandleRectangleSW();
                g.FillRectangle(_resizeHandlesBrush, resizeHandleRectangle);
                resizeHandleRectangle.Width -= 1;
                resizeHandleRectangle.Height -= 1;
                g.DrawRectangle(_resizeHandleBorderPen, resizeHandleRectangle);
            }

            //Copy backbuffer to real buffer
            e.Graphics.DrawImageUnscaled(backBuffer, 0, 0);
            // Both objects are released only after the copy to the screen, since disposing them
            // earlier would leave nothing to copy.
            g.Dispose();
            backBuffer.Dispose();
        }

        /// <summary>
        /// Builds a rounded rectangle inset by margin on every side from four quarter arcs,
        /// clockwise from the top left. CloseFigure adds the last straight edge back to the first
        /// arc. The -1 keeps the right and bottom arcs inside the last pixel column and row.
        /// </summary>
        private GraphicsPath GetButtonAreaGraphicsPath(int cornerRadius, int margin)
        {
            var path = new GraphicsPath();
            path.AddArc(margin, margin, cornerRadius * 2, cornerRadius * 2, 180, 90);
            path.AddArc(Width - 1 - margin - cornerRadius * 2, margin, cornerRadius * 2, cornerRadius * 2, 270, 90);
            path.AddArc(Width - 1 - margin - cornerRadius * 2, Height - 1 - margin - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0, 90);
            path.AddArc(margin, Height - 1 - margin - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Scales the base font so the text fits the box: each ratio compares the box to the text
        /// measured at 15 points, and the smaller ratio wins. Example: text measuring 100x25 in a
        /// 145x139 box gives ratios 5.56 and 1.45, so the font is 15 x 1.45 = 21.75 points.
        /// Math.Max keeps a zero or negative box from giving a zero or negative size. The caller
        /// disposes the returned font.
        /// </summary>
        private static Font CreateFont(Graphics g, Size size, string text)
        {
            SizeF textSize = g.MeasureString(text, _defaultFont);

            var vRatio = Math.Max(size.Height, 1) / textSize.Height;
            var hRatio = Math.Max(size.Width, 1) / textSize.Width;
            var ratio = Math.Min(vRatio, hRatio);

            return new Font(_defaultFont.FontFamily.Name, _defaultFont.Size * ratio, _defaultFont.Style);
        }

        #endregion

        #region Methods for starting and stopping text editing
        /// <summary>
        /// Spans the hidden edit box across the full width, centered vertically, loads the current
        /// caption and selects it so typing replaces it. Focus is taken last, after the box has
        /// been made visible.
        /// </summary>
        public void StartTextEdit()
        {
            _editTextBox.Location = new Point(0, (Height - _editTextBox.Height) / 2);
            _editTextBox.Size = new Size(Width, _editTextBox.Height);
            _editTextBox.Text = _text;

            _editTextBox.Visible = true;
            _editTextBox.SelectAll();
            _editTextBox.Focus();
        }

        /// <summary>
        /// Hides the edit box without copying its text, so every path except Enter discards what
        /// was typed, and returns focus to the button. It is called on every selection change, even
        /// when no edit is in progress.
        /// </summary>
        public void StopTextEdit()
        {
            _editTextBox.Visible = false;
            Focus();
        }

        private void _editTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                //enter key - commit changes
                case Keys.Return:
                    // Commits by copying the box text straight into _text, bypassing the Text
                    // setter. The repaint below is therefore explicit, and ChangedByUser is raised
                    // even when the text did not change.
                    _text = _editTextBox.Text;
                    StopTextEdit();
                    FireChangedByUserEvent();
                    Invalidate();
                    // Marks the key as handled so Enter or Escape is not passed on to the box as
                    // input.
                    e.SuppressKeyPress = true;
                    break;
                //escape key - discard changes
                case Keys.Escape:
                    StopTextEdit();
                    e.SuppressKeyPress = true;
                    break;
            }
        }

        /// <summary>
        /// Losing focus ends the edit the same way as Escape, so the typed text is dropped.
        /// </summary>
        private void _editTextBox_Leave(object sender, EventArgs e)
        {
            StopTextEdit();
        }

        #endregion

        #region Public movement methods

        /// <summary>
        /// Keyboard nudges move one pixel and raise ChangedByUser only when a move happened.
        /// MoveLeft stops at x = 0.
        /// </summary>
        public void MoveLeft()
        {
            if (Location.X > 0)
            {
                Location = new Point(Location.X - 1, Location.Y);
                FireChangedByUserEvent();
            }
        }
        public void MoveRight()
        {
            // Stops once the right edge reaches Parent.Width - 1. With a 200-pixel parent and a
            // 50-pixel button, the last step goes from x = 148 to 149, leaving the right edge at
            // 199.
            if (Location.X + Width < Parent.Width - 1)
            {
                Location = new Point(Location.X + 1, Location.Y);
                FireChangedByUserEvent();
            }
        }
        public void MoveUp()
        {
            if (Location.Y > 0)
            {
                Location = new Point(Location.X, Location.Y - 1);
                FireChangedByUserEvent();
            }
        }
        public void MoveDown()
        {
            // Same limit vertically: the bottom edge stops at Parent.Height - 1.
            if (Location.Y + Height < Parent.Height - 1)
            {
                Location = new Point(Location.X, Location.Y + 1);
                FireChangedByUserEvent();
            }
        }

        #endregion

        #region Mouse event handlers for moving and resizing

        #region MouseDown
        /// <summary>
        /// Decides whether this press starts a resize or a move. Resize wins: a move starts only
        /// when no handle was hit, and neither starts while the caption is being edited.
        /// </summary>
        private void OverlayButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            if (_allowResize && !TextEditInProgress)
            {
                // Reset first so a press outside every handle leaves no mode from an earlier drag.
                _resizeMode = ResizeMode.NONE;

                Rectangle resizeHandle;

                // Corners are tested before edge midpoints, so where handles overlap on a small
                // control the corner handle wins. The test uses e.X and e.Y in control
                // coordinates, matching the rectangles the paint method draws.
                resizeHandle = getResizeHandleRectangleSE();
                if (resizeHandle.Contains(e.X, e.Y))
                {
                    _resizeMode = ResizeMode.SE;
                }
                else
                {
                    resizeHandle = getResizeHandleRectangleNE();
                    if (resizeHandle.Contains(e.X, e.Y))
                    {
                        _resizeMode = ResizeMode.NE;
                    }
                    else
                    {
                        resizeHandle = getResizeHandleRectangleSW();
                        if (resizeHandle.Contains(e.X, e.Y))
                        {
                            _resizeMode = ResizeMode.SW;
                        }
                        else
                        {
                            resizeHandle = getResizeHandleRectangleNW();
                            if (resizeHandle.Contains(e.X, e.Y))
                            {
                                _resizeMode = ResizeMode.NW;
                            }
                            else
                            {
                                resizeHandle = getResizeHandleRectangleE();
                                if (resizeHandle.Contains(e.X, e.Y))
                                {
                                    _resizeMode = ResizeMode.E;
                                }
                                else
                                {
                                    resizeHandle = getResizeHandleRectangleW();
                                    if (resizeHandle.Contains(e.X, e.Y))
                                    {
                                        _resizeMode = ResizeMode.W;
                                    }
                                    else
                                    {
                                        resizeHandle = getResizeHandleRectangleS();
                                        if (resizeHandle.Contains(e.X, e.Y))
                                        {
                                            _resizeMode = ResizeMode.S;
                                        }
                                        else
                                        {
                                            resizeHandle = getResizeHandleRectangleN();
                                            if (resizeHandle.Contains(e.X, e.Y))
                                            {
                                                _resizeMode = ResizeMode.N;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (_resizeMode != ResizeMode.NONE)
                {
                    // Start positions use Cursor.Position in screen coordinates rather than e.X
                    // and e.Y. The control itself moves during the drag, so control-relative
                    // coordinates would shift with it.
                    _resizeStartMousePosition = Cursor.Position;
                    _resizeStartBounds = new Rectangle(Location.X, Location.Y, Width, Height);
                }
            }

            // Relies on the handle test above having already run, because _resizeMode must still
            // be NONE for a move to begin.
            if (_allowMove && _resizeMode == ResizeMode.NONE && !TextEditInProgress)
            {
                _moveMode = true;
                _moveStartMousePosition = Cursor.Position;
                _moveStartLocation = Location;
            }
        }
        #endregion

        #region MouseUp
        /// <summary>
        /// Ends whichever drag is active. At most one can be, since a move only starts when no
        /// resize handle was hit.
        /// </summary>
        private void OverlayButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // Snap lines shown during the drag are removed on every left release, including plain
            // clicks.
            if (_snapLineController != null)
                _snapLineController.ClearSnapLines();

            if (_resizeMode != ResizeMode.NONE)
            {
                // Compares against the bounds captured at mouse down, so a drag that returns to
                // its start raises nothing.
                if (_resizeStartBounds != new Rectangle(Location.X, Location.Y, Width, Height))
                    FireChangedByUserEvent();
                _resizeMode = ResizeMode.NONE;
            }

            if (_moveMode)
            {
                if (_moveStartLocation != Location)
                    FireChangedByUserEvent();
                _moveMode = false;
            }
        }
        #endregion

        #region MouseMove handler
        /// <summary>
        /// Applies the active resize or move for the current cursor position. Each call clears the
        /// previous snap lines first, and the calculate helpers show at most one new line for each
        /// axis they handle.
        /// </summary>
        private void OverlayButton_MouseMove(object sender, MouseEventArgs e)
        {
            // All the clamps below read Parent sizes, so nothing is done while the control has no
            // parent.
            if (Parent == null)
                return;
            //{Get one report every time the mouse position changes, it is not clear why this needs to happen.}
            if (_lastMoveX == Cursor.Position.X)
                if (_lastMoveY == Cursor.Position.Y)
                    return;
            _lastMoveX = Cursor.Position.X;
            _lastMoveY = Cursor.Position.Y;

            if (_snapLineController != null)
                _snapLineController.ClearSnapLines();

            int newX;
            int newY;
            int newWidth;
            int newHeight;

            // Starts from the current bounds, so edges the handle does not control keep their
            // values.
            if (_resizeMode != ResizeMode.NONE)
            {
                newX = Location.X;
                newY = Location.Y;
                newWidth = Width;
                newHeight = Height;

                switch (_resizeMode)
                {
                    // Dragging a left or top edge moves the location and changes the size by the
                    // opposite amount, keeping the right or bottom edge fixed. Example: at x = 100
                    // with width 80, a new left of 90 gives width 80 - (90 - 100) = 90, and the
                    // right edge stays at 180.
                    case ResizeMode.NW:
                        newX = resizeCalculateNewLeft();
                        newWidth = Width - (newX - Location.X);
                        newY = resizeCalculateNewTop();
                        newHeight = Height - (newY - Location.Y);
                        break;

                    // The right and bottom helpers return a width or height directly, so the left
                    // and top edges stay where they are.
                    case ResizeMode.NE:
                        newY = resizeCalculateNewTop();
                        newHeight = Height - (newY - Location.Y);
                        newWidth = resizeCalculateNewRight();
                        break;

                    case ResizeMode.SW:
                        newX = resizeCalculateNewLeft();
                        newWidth = Width - (newX - Location.X);
                        newHeight = resizeCalculateNewBottom();
                        break;

                    case ResizeMode.SE:
                        newWidth = resizeCalculateNewRight();
                        newHeight = resizeCalculateNewBottom();
                        break;

                    case ResizeMode.E:
                        newWidth = resizeCalculateNewRight();
                        break;

                    case ResizeMode.W:
                        newX = resizeCalculateNewLeft();
                        newWidth = Width - (newX - Location.X);
                        break;

                    case ResizeMode.N:
                        newY = resizeCalculateNewTop();
                        newHeight = Height - (newY - Location.Y);
                        break;

                    case ResizeMode.S:
                        newHeight = resizeCalculateNewBottom();
                        break;
                }

                Location = new Point(newX, newY);
                Size = new Size(newWidth, newHeight);
            }

            // Move mode and resize mode are exclusive, and a move only ever changes the location,
            // never the size.
            if (_moveMode)
                Location = new Point(moveCalculateNewX(), moveCalculateNewY());
        }

        /// <summary>
        /// Computes the new left edge for a move: start left plus total cursor delta, then snapped
        /// or clamped. Snap lines are tried for both left and right edges. A candidate is dropped
        /// when placing the control there would push it outside the parent, which also drops any
        /// negative value. When both remain, the closer wins, ties going left. Without a snap the
        /// position is clamped to the parent.
        /// </summary>
        private int moveCalculateNewX()
        {
            var newX = _moveStartLocation.X + (Cursor.Position.X - _moveStartMousePosition.X);

            if (_snapLineController != null)
            {
                var leftSnap = _snapLineController.GetVerticalSnapLine(newX, this);
                // -1 marks the candidate as unusable for the checks below.
                if (adjustNewX(leftSnap) != leftSnap)
                    leftSnap = -1;

                // The right-edge candidate is turned into a left position by subtracting Width
                // before it is checked against the parent.
                var rightSnap = _snapLineController.GetVerticalSnapLine(newX + Width, this);
                if (adjustNewX(rightSnap - Width) != rightSnap - Width)
                    rightSnap = -1;

                if (leftSnap >= 0 && rightSnap >= 0)
                {
                    var leftDist = Math.Abs(leftSnap - newX);
                    var rightDist = Math.Abs(rightSnap - (newX + Width));

                    // Example: with the left edge at 97 and width 50, a left snap at 100 and a
                    // right snap at 150 give distances 3 and 3. The left snap is kept and the
                    // control lands at x = 100.
                    if (leftDist <= rightDist)
                        rightSnap = -1;
                    else
                        leftSnap = -1;
                }
                if (leftSnap >= 0)
                {
                    _snapLineController.ShowVerticalSnapLine(leftSnap);
                    return leftSnap;
                }
                if (rightSnap >= 0)
                {
                    _snapLineController.ShowVerticalSnapLine(rightSnap);
                    // Aligns the right edge to the line by placing the left edge Width pixels
                    // before it.
                    return rightSnap - Width;
                }
            }

            // Writes the unsnapped candidate and its clamped value to the trace listeners on every
            // move that does not snap.
            Trace.WriteLine("**********moveCalculateNewX " + newX + ", " + adjustNewX(newX));
            return adjustNewX(newX);
        }

        /// <summary>
        /// Vertical counterpart of moveCalculateNewX. The top and bottom edges are checked against
        /// horizontal snap lines, the closer one wins with ties going to the top, and otherwise the
        /// position is clamped to the parent.
        /// </summary>
        private int moveCalculateNewY()
        {
            var newY = _moveStartLocation.Y + (Cursor.Position.Y - _moveStartMousePosition.Y);

            if (_snapLineController != null)
            {
                var topSnap = _snapLineController.GetHorizontalSnapLine(newY, this);
                if (adjustNewY(topSnap) != topSnap)
                    topSnap = -1;

                var bottomSnap = _snapLineController.GetHorizontalSnapLine(newY + Height, this);
                adjustNewY(bottomSnap - Height);
                if (adjustNewY(bottomSnap - Height) != bottomSnap - Height)
                    bottomSnap = -1;

                if (topSnap >= 0 && bottomSnap >= 0)
                {
                    var topDist = Math.Abs(topSnap - newY);
                    var bottomDist = Math.Abs(bottomSnap - (newY + Height));

                    if (topDist <= bottomDist)
                        bottomSnap = -1;
                    else
                        topSnap = -1;
                }
                if (topSnap >= 0)
                {
                    _snapLineController.ShowHorizontalSnapLine(topSnap);
                    return topSnap;
                }
                if (bottomSnap >= 0)
                {
                    _snapLineController.ShowHorizontalSnapLine(bottomSnap);
                    return bottomSnap - Height;
                }
            }

            return adjustNewY(newY);
        }

        /// <summary>
        /// Computes the new top edge for a resize from the start top plus the vertical cursor
        /// delta. A snap line is accepted only if it already lies within the allowed range.
        /// Otherwise, for example when it would make the control shorter than the minimum or is
        /// negative, the plain clamped value is used.
        /// </summary>
        private int resizeCalculateNewTop()
        {
            var newTop = _resizeStartBounds.Y + (Cursor.Position.Y - _resizeStartMousePosition.Y);

            if (_snapLineController != null)
            {
                var topSnap = _snapLineController.GetHorizontalSnapLine(newTop, this);
                // Example: at y = 50 with height 60 the allowed range is 0 to 80, so a snap line
                // at 85 is ignored and a line at 70 is used.
                if (adjustNewTop(topSnap) == topSnap)
                {
                    _snapLineController.ShowHorizontalSnapLine(topSnap);
                    return topSnap;
                }
            }

            return adjustNewTop(newTop);
        }

        private int resizeCalculateNewLeft()
        {
            var newLeft = _resizeStartBounds.X + (Cursor.Position.X - _resizeStartMousePosition.X);

            if (_snapLineController != null)
            {
                var leftSnap = _snapLineController.GetVerticalSnapLine(newLeft, this);
                if (adjustNewLeft(leftSnap) == leftSnap)
                {
                    _snapLineController.ShowVerticalSnapLine(leftSnap);
                    return leftSnap;
                }
            }

            return adjustNewLeft(newLeft);
        }
        /// <summary>
        /// The value computed here is a width: start width plus the horizontal cursor delta. The
        /// snap line is looked up at the absolute right edge (width plus Location.X) and converted
        /// back to a width before the range check and the return.
        /// </summary>
        private int resizeCalculateNewRight()
        {
            var newRight = _resizeStartBounds.Width + (Cursor.Position.X - _resizeStartMousePosition.X);

            if (_snapLineController != null)
            {
                var rightSnap = _snapLineController.GetVerticalSnapLine(newRight + Location.X, this);
                if (adjustNewRight(rightSnap - Location.X) == rightSnap - Location.X)
                {
                    _snapLineController.ShowVerticalSnapLine(rightSnap);
                    return rightSnap - Location.X;
                }
            }

            return adjustNewRight(newRight);
        }
        /// <summary>
        /// Vertical counterpart of resizeCalculateNewRight, returning a height measured from the
        /// current top.
        /// </summary>
        private int resizeCalculateNewBottom()
        {
            var newBottom = _resizeStartBounds.Height + (Cursor.Position.Y - _resizeStartMousePosition.Y);

            if (_snapLineController != null)
            {
                var bottomSnap = _snapLineController.GetHorizontalSnapLine(newBottom + Location.Y, this);
                if (adjustNewBottom(bottomSnap - Location.Y) == bottomSnap - Location.Y)
                {
                    _snapLineController.ShowHorizontalSnapLine(bottomSnap);
                    return bottomSnap - Location.Y;
                }
            }

            return adjustNewBottom(newBottom);
        }

        /// <summary>
        /// Keeps a moved control inside the parent by clamping x to 0..Parent.Width - Width. If the
        /// control is wider than the parent, the upper bound wins and the result is negative.
        /// </summary>
        private int adjustNewX(int newX)
        {
            newX = Math.Max(newX, 0);
            newX = Math.Min(newX, Parent.Width - Width);
            return newX;
        }
        private int adjustNewY(int newY)
        {
            newY = Math.Max(newY, 0);
            newY = Math.Min(newY, Parent.Height - Height);
            return newY;
        }
        /// <summary>
        /// Limits a dragged top edge so the height stays at least the minimum. The largest allowed
        /// top is the current bottom minus 30.
        /// </summary>
        private int adjustNewTop(int newTop)
        {
            newTop = Math.Max(newTop, 0);
            newTop = Math.Min(newTop, Location.Y + Height - _buttonMinimumSize);
            return newTop;
        }
        /// <summary>
        /// Same rule for the left edge: it can be at most the current right edge minus 30.
        /// </summary>
        private int adjustNewLeft(int newLeft)
        {
            newLeft = Math.Max(newLeft, 0);
            newLeft = Math.Min(newLeft, Location.X + Width - _buttonMinimumSize);
            return newLeft;
        }
        /// <summary>
        /// Takes a width, not an edge position: at least 30 and at most what fits between
        /// Location.X and the parent's right side.
        /// </summary>
        private int adjustNewRight(int newWidth)
        {
            newWidth = Math.Max(newWidth, _buttonMinimumSize);
            newWidth = Math.Min(newWidth, Parent.Width - Location.X);
            return newWidth;
        }
        /// <summary>
        /// Takes a height: at least 30 and at most what fits between Location.Y and the parent's
        /// bottom.
        /// </summary>
        private int adjustNewBottom(int newHeight)
        {
            newHeight = Math.Max(newHeight, _buttonMinimumSize);
            newHeight = Math.Min(newHeight, Parent.Height - Location.Y);
            return newHeight;
        }

        /// <summary>
        /// Handle rectangles are in control coordinates and are recomputed from the current size on
        /// every call, so painting and hit testing agree. Edge handles are centered along their
        /// edge: for width 155 the N and S handles start at x = (155 - 10) / 2 = 72.
        /// </summary>
        private Rectangle getResizeHandleRectangleS()
        {
            return new Rectangle((Width - _resizeRectangleSize) / 2, Height - _resizeRectangleSize, _resizeRectangleSize, _resizeRectangleSize);
        }
        private Rectangle getResizeHandleRectangleN()
        {
            return new Rectangle((Width - _resizeRectangleSize) / 2, 0, _resizeRectangleSize, _resizeRectangleSize);
        }
        private Rectangle getResizeHandleRectangleE()
        {
            return new Rectangle(Width - _resizeRectangleSize, (Height - _resizeRectangleSize) / 2, _resizeRectangleSize, _resizeRectangleSize);
        }
        private Rectangle getResizeHandleRectangleW()
        {
            return new Rectangle(0, (Height - _resizeRectangleSize) / 2, _resizeRectangleSize, _resizeRectangleSize);
        }
        private Rectangle getResizeHandleRectangleNW()
        {
            return new Rectangle(0, 0, _resizeRectangleSize, _resizeRectangleSize);
        }
        private Rectangle getResizeHandleRectangleNE()
        {
            return new Rectangle(Width - _resizeRectangleSize, 0, _resizeRectangleSize, _resizeRectangleSize);
        }
        private Rectangle getResizeHandleRectangleSW()
        {
            return new Rectangle(0, Height - _resizeRectangleSize, _resizeRectangleSize, _resizeRectangleSize);
        }
        private Rectangle getResizeHandleRectangleSE()
        {
            return new Rectangle(Width - _resizeRectangleSize, Height - _resizeRectangleSize, _resizeRectangleSize, _resizeRectangleSize);
        }
        #endregion
        #endregion


        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here. The base call disposes child controls
            // such as the edit box.
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._editTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _editTextBox
            // 
            this._editTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._editTextBox.Location = new System.Drawing.Point(0, 64);
            this._editTextBox.Name = "_editTextBox";
            this._editTextBox.Size = new System.Drawing.Size(155, 20);
            this._editTextBox.TabIndex = 0;
            this._editTextBox.Visible = false;
            this._editTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this._editTextBox_KeyDown);
            this._editTextBox.Leave += new System.EventHandler(this._editTextBox_Leave);
            // 
            // OverlayButtonControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._editTextBox);
            this.DoubleBuffered = true;
            this.Name = "OverlayButtonControl";
            this.Size = new System.Drawing.Size(155, 149);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OverlayButton_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OverlayButton_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OverlayButton_MouseUp);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hidden overlay text box for in-place caption editing. Its Visible flag is the only
        /// record that an edit is in progress.
        /// </summary>
        private System.Windows.Forms.TextBox _editTextBox;
    }
}
