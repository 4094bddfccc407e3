/*
 * Renders a scrolling retail receipt from a shared transaction cache into a Windows Forms control.
 * The cache's current line is kept at a fixed row, and neighbouring lines are drawn above and
 * below it inside paper-like frames built from edge images. Server events from the cache
 * controller and property changes from the content holder only record state and invalidate, so
 * every visible change happens in the paint handler. In live mode, mouse drags and wheel turns are
 * not scrolled locally; they become line offsets raised through GotoLineRelativeEvent. The same
 * drawing helpers also build a bitmap of the whole transaction around the current line, scaled for
 * printing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using VideoOS.Transact.Webservice;
using System.Windows.Forms;
using System.Resources;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Allow user to scroll through a retail receipt
    /// </summary>
    public class TransactReciept : System.Windows.Forms.ScrollableControl
    {
        #region protected fields

        /// <summary>
        /// Same gray as the BackColor set in InitializeComponent and the canvas colour in
        /// ReSizeImage, so padding around the receipt and around resized print images matches.
        /// </summary>
        protected System.Drawing.Brush _backgroundBrush = new SolidBrush(Color.FromArgb(140, 140, 140));
        protected System.Drawing.Brush _textBrush = new SolidBrush(Color.Black);
        protected Brush _paperBrush = new SolidBrush(Color.White);
        protected Brush _titleSourceBrush = new SolidBrush(Color.FromArgb(240, 240, 240));
        protected Brush _blackBrush = new SolidBrush(Color.Black);
        protected Brush _messageBrush = new SolidBrush(Color.White);

        /// <summary>
        /// Title bar text, the invalid-token message (shrunk to fit by ResizeFont), and the
        /// undefined-source message.
        /// </summary>
        protected System.Drawing.Font _titleFont = new Font("Arial", 12);
        protected System.Drawing.Font _messageFont = new Font("Arial", 16);
        protected System.Drawing.Font _errorFont = new Font("Arial", 10);

        /// <summary>
        /// Replaced in ChangedSelectedViewItem depending on whether this control's view item is
        /// selected; this initial value is the same gradient as the selected variant.
        /// </summary>
        protected LinearGradientBrush _titleBackgroundBrush = new LinearGradientBrush(new Point(10, 0), new Point(10, 18), Color.FromArgb(86, 138, 193), Color.FromArgb(134, 186, 241));

        /// <summary>
        /// Created in the constructor from the executing assembly's simple name plus
        /// ".resources.Strings". It supplies every status and error text drawn by the paint
        /// methods.
        /// </summary>
        protected ResourceManager _stringResourceManager;

        /// <summary>
        /// The frame is assembled from these images. The top and bottom images are stamped once per
        /// pixel column, and the left and right images once per pixel row. _topLeftImage.Width is
        /// used as the left frame width for every row, including bottom edges and text placement.
        /// </summary>
        protected Image _topRightImage;
        protected Image _topLeftImage;
        protected Image _topImage;
        protected Image _rightImage;
        protected Image _bottomRightImage;
        protected Image _bottomImage;
        protected Image _bottomLeftImage;
        protected Image _leftImage;
        /// <summary>
        /// Cached in the constructor from the top and bottom images; used to step ypos past start
        /// and end edges.
        /// </summary>
        protected int _topHeight;
        protected int _bottomHeight;

        /// <summary>
        /// Pixel height of one text row, recomputed from the font in the Font setter. _lineWidth is
        /// the full receipt width including frame images and margins.
        /// </summary>
        protected int _lineHeight = 10;
        protected int _lineWidth = 30;

        /// <summary>
        /// Supplies the view item (receipt font, line width, Id) and the application controller
        /// whose mode and selection drive drawing and input.
        /// </summary>
        protected TransactContentHolder _contentHolder;

        protected CacheControl _cacheController;
        /// <summary>
        /// Set by the server events and read only by the paint handler to choose between status
        /// screens and the receipt itself.
        /// </summary>
        protected bool _connected;

        /// <summary>
        /// Y coordinate of the last drag anchor, moved each time a whole-line offset is raised,
        /// while _mouseDown tracks whether a live-mode drag is in progress.
        /// </summary>
        protected int _mouseDiffY;
        protected bool _mouseDown = false;

        #endregion

        #region properties

        /// <summary>
        /// Local accessor for CacheController.
        /// The property makes sure the event handlers are moved to the new controller
        /// </summary>
        public CacheControl CacheController
        {
            get { return _cacheController; }
            // Detaches both handlers from the previous controller before attaching to the new one,
            // so a replaced controller can no longer trigger repaints here. The new value is
            // dereferenced immediately and so must be non-null.
            set
            {
                if (_cacheController != null)
                {
                    _cacheController.ServerEvent -= HandleServerEvent;
                    _cacheController.NoServerEvent -= HandleNoServerEvent;
                }
                _cacheController = value;
                _cacheController.ServerEvent += HandleServerEvent;
                _cacheController.NoServerEvent += HandleNoServerEvent;
            }
        }

        /// <summary>
        /// Gets or sets the content holder.
        /// </summary>
        /// <value>The content holder.</value>
        internal TransactContentHolder ContentHolder
        {
            // Moves the property-changed and selection-changed subscriptions to the new holder,
            // which must be non-null with a ViewItem and an application controller.
            set
            {
                if (_contentHolder != null)
                {
                    _contentHolder.ViewItem.PropertyChangedEvent -= ViewItem_PropertyChangedEvent;
                    _contentHolder.ControllerManager.ApplicationController.SelectedViewItemChangedEvent -= ChangedSelectedViewItem;
                }
                _contentHolder = value;
                _contentHolder.ViewItem.PropertyChangedEvent += ViewItem_PropertyChangedEvent;
                _contentHolder.ControllerManager.ApplicationController.SelectedViewItemChangedEvent += ChangedSelectedViewItem;
            }
            get { return _contentHolder; }
        }


        /// <summary>
        /// Local accessor for Font. The property updates the line height and the scroll size
        /// </summary>
        public new Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                // Row height is the font height plus 2 pixels, truncated; a font height of 13.6
                // gives 15.
                _lineHeight = (int)(Font.GetHeight() + 2);
                // The zero minimum height means the control never scrolls vertically; vertical
                // movement goes through GotoLineRelativeEvent instead.
                AutoScrollMinSize = new Size(LineWidth, 0);
            }
        }

        /// <summary>
        /// Local accessor for LineWidth. The property updates the scroll size
        /// </summary>
        public int LineWidth
        {
            get { return _lineWidth; }
            set
            {
                _lineWidth = value;
                // Keeps the horizontal scroll range equal to the receipt width, so a receipt wider
                // than the control can be scrolled sideways.
                AutoScrollMinSize = new Size(LineWidth, 0);
            }
        }
        #endregion

        #region ctor()

        /// <summary>
        /// Constructor 
        /// </summary>
        public TransactReciept()
        {
            // Runs first, and its Font assignment goes through this class's Font property, so
            // _lineHeight is set before anything paints.
            InitializeComponent();
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The assembly's simple name serves as the namespace prefix for the string resource
            // base name.
            string icon_name = assembly.GetName().Name;
            // A load failure is reported in a message box and construction continues, leaving the
            // remaining resource fields unset.
            try
            {
                _stringResourceManager = new ResourceManager(icon_name + ".resources.Strings", assembly);
                _topImage = global::VideoOS.RemoteClient.Plugin.Transact.Base.Properties.Resources.Top;
                _topRightImage = global::VideoOS.RemoteClient.Plugin.Transact.Base.Properties.Resources.TopRight;
                _rightImage = global::VideoOS.RemoteClient.Plugin.Transact.Base.Properties.Resources.Right;
                _bottomRightImage = global::VideoOS.RemoteClient.Plugin.Transact.Base.Properties.Resources.BottomRight;
                _bottomImage = global::VideoOS.RemoteClient.Plugin.Transact.Base.Properties.Resources.Bottom;
                _bottomLeftImage = global::VideoOS.RemoteClient.Plugin.Transact.Base.Properties.Resources.BottomLeft;
                _leftImage = global::VideoOS.RemoteClient.Plugin.Transact.Base.Properties.Resources.Left;
                _topLeftImage = global::VideoOS.RemoteClient.Plugin.Transact.Base.Properties.Resources.TopLeft;
                _topHeight = _topImage.Height;
                _bottomHeight = _bottomImage.Height;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }

            // Painting is done entirely in Reciept_Paint; ResizeRedraw is needed because the row
            // layout depends on the control height.
            SetStyle(ControlStyles.UserPaint |
                   ControlStyles.ResizeRedraw |
                   ControlStyles.UserMouse |
                   ControlStyles.AllPaintingInWmPaint |
                   ControlStyles.DoubleBuffer, true);

        }

        #endregion

        #region protected methods - overrides

        /// <summary>
        /// The dispose method releases all used resources:
        ///		Removes event handlers.
        /// </summary>
        /// <param name="disposing">true if Dispose was called by the user code; 
        /// false if it was called by the framework.</param>
        protected override void Dispose(bool disposing)
        {
            // Removes all four subscriptions so the cache controller and application controller
            // stop calling into this control, and their event lists no longer reference it.
            if (disposing)
            {
                _cacheController.ServerEvent -= HandleServerEvent;
                _cacheController.NoServerEvent -= HandleNoServerEvent;
                _contentHolder.ViewItem.PropertyChangedEvent -= ViewItem_PropertyChangedEvent;
                _contentHolder.ControllerManager.ApplicationController.SelectedViewItemChangedEvent -= ChangedSelectedViewItem;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region public events

        /// <summary>
        /// Update position in transaction
        /// </summary>
        public event GotoLineRelativeHandler GotoLineRelativeEvent;

        #endregion

        #region public event invocations

        /// <summary>
        /// Raises the event only when there are subscribers. The sign of pos comes from the
        /// callers: an upward drag and a backward wheel turn give positive values, while a downward
        /// drag and a forward wheel turn give negative ones.
        /// </summary>
        public void OnGotoLineRelativeEvent(int pos)
        {
            if (GotoLineRelativeEvent != null)
            {
                GotoLineRelativeEventArgs args = new GotoLineRelativeEventArgs(pos);
                GotoLineRelativeEvent(this, args);
            }
        }

        #endregion

        /// <summary>
        /// Marks the server as reachable and schedules a repaint, which then shows lines or a state
        /// instead of the not-connected bar.
        /// </summary>
        private void HandleServerEvent(object sender, System.EventArgs e)
        {
            _connected = true;
            Invalidate();
        }

        private void HandleNoServerEvent(object sender, System.EventArgs e)
        {
            _connected = false;
            Invalidate();
        }

        private void HandleNewDataEvent(object sender, System.EventArgs e)
        {
            _connected = true;
            Invalidate();
        }

        /// <summary>
        /// Event handler to the base class control (ViewItem).
        /// Updates the receipt font and line width
        /// </summary>
        private void ViewItem_PropertyChangedEvent(object sender, System.EventArgs e)
        {
            // Assigns through the Font and LineWidth properties rather than the fields, so the row
            // height and scroll width follow the view item's settings.
            Font = ((TransactViewItem)_contentHolder.ViewItem).RecieptFont;
            LineWidth = ((TransactViewItem)_contentHolder.ViewItem).LineWidth;
        }

        /// <summary>
        /// ChangedSelectedViewItem this method is called whenever the user changes the selected view item.
        /// </summary>
        public void ChangedSelectedViewItem(object from, VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.SelectedViewItemChangedEventArgs args)
        {
            // Picks the title gradient by comparing view item Ids: this control's item being
            // selected gives the lighter gradient, and any other or no selection gives the darker
            // one. Invalidate redraws the title with it.
            if (args.ViewItem != null && args.ViewItem.Id == _contentHolder.ViewItem.Id)
            {
                _titleBackgroundBrush = new LinearGradientBrush(new Point(10, 0), new Point(10, 18), Color.FromArgb(86, 138, 193), Color.FromArgb(134, 186, 241));
            }
            else
            {
                _titleBackgroundBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, 18), Color.FromArgb(8, 52, 100), Color.FromArgb(62, 110, 168));
            }
            Invalidate();
        }

        private void Receipt_Scroll(object sender, ScrollEventArgs e)
        {
            // Only horizontal scrolling is possible, and the paint handler translates by
            // AutoScrollPosition.X, so a full repaint is needed after each scroll.
            Invalidate();
        }

        private void Reciept_MouseDown(object sender, MouseEventArgs e)
        {
            // Dragging is only allowed in live mode; the press position becomes the first anchor
            // for Reciept_MouseMove.
            if (_contentHolder.ControllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
            {
                this._mouseDown = true;
                this._mouseDiffY = e.Y;
            }
        }

        private void Reciept_MouseUp(object sender, MouseEventArgs e)
        {
            if (_contentHolder.ControllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
            {
                this._mouseDown = false;
            }
        }

        protected void Reciept_MouseMove(object sender, MouseEventArgs e)
        {
            // Converts drag distance into whole lines. For example, with a font height of 12,
            // moving from y=100 to y=70 gives 30/12 = 2.5, truncated to 2; the anchor then jumps
            // to 70, so the 6-pixel remainder is dropped. Moves smaller than one line raise
            // nothing and leave the anchor in place.
            if (_contentHolder.ControllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode
                && this._mouseDown)
            {
                int diff = (int)((_mouseDiffY - e.Y) / Font.GetHeight());
                if (diff != 0)
                {
                    _mouseDiffY = e.Y;
                    OnGotoLineRelativeEvent(diff);
                }
            }
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (_contentHolder.ControllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
            {
                // One wheel notch reports a Delta of 120, so one notch forward raises -1 and two
                // notches back (Delta -240) raise 2; integer division drops partial notches.
                OnGotoLineRelativeEvent(-e.Delta / 120);
            }
        }

        /// <summary>
        /// Designer-style setup. Because the Font assignment runs the Font property, the 500-pixel
        /// minimum width set first is replaced by LineWidth.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TransactReciept
            // 
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(500, 0);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
            this.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TransactReciept";
            this.Size = new System.Drawing.Size(150, 14);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Reciept_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Reciept_MouseMove);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.Receipt_Scroll);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Reciept_Paint);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Reciept_MouseUp);
            this.ResumeLayout(false);
        }

        #region paint methods

        /// <summary>
        /// Draw the receipt in an off-screen bitmap.
        /// If the control is too small nothing is drawn.
        /// This final bitmap is drawed directly on the graphics context of the panel.
        /// </summary>
        protected virtual void Reciept_Paint(object sender, PaintEventArgs e)
        {
            // The off-screen bitmap is 2 pixels smaller in each direction than the client area,
            // leaving room for the 3D border; below 3 pixels there is nothing to draw.
            if (this.ClientSize.Width < 3 || this.ClientSize.Height < 3) return;

            Bitmap doubleBufferBitmap = new Bitmap(this.ClientSize.Width - 2, this.ClientSize.Height - 2);
            Graphics graphics = Graphics.FromImage(doubleBufferBitmap);
            // Fills using the control size; anything beyond the smaller bitmap is clipped.
            graphics.FillRectangle(_backgroundBrush, 0, 0, this.Width, this.Height);
            // AutoScrollPosition.X is zero or negative, so receipt content shifts left as the user
            // scrolls. Title bar and messages add -AutoScrollPosition.X back so they stay fixed.
            graphics.TranslateTransform(this.AutoScrollPosition.X, 0);

            // Undefined Source
            if (_cacheController.Cache != null && _cacheController.Cache.SourceState == WSTransactSourceState.Undefined)
            {
                // An undefined source replaces the whole view with a gray panel and black message.
                DrawErrorMsg(graphics, _stringResourceManager.GetString("UndefinedSource"), _backgroundBrush, _blackBrush, _errorFont);
            }
            else
            {
                // An invalid token is only reported while connected; the message font is shrunk
                // until the text fits the control width.
                if (_connected && _cacheController.Cache.SourceStateInvalidToken)
                {
                    string msg = _stringResourceManager.GetString("InvalidToken");
                    DrawErrorMsg(graphics, msg, _blackBrush, _messageBrush, ResizeFont(graphics, _messageFont, this.Width, msg));
                }
                else
                {
                    // not connected
                    if (!_connected)
                    {
                        // While disconnected only the title bar is drawn, with the source name if
                        // a cache exists.
                        string source = "";
                        if (_cacheController.Cache != null)
                            source = _cacheController.Cache.SourceName;
                        DrawTitleBar(graphics, source, _stringResourceManager.GetString("NotConnected"), new SolidBrush(Color.Black));
                    }
                    else
                    {
                        // Locks the cache object so DataLines and CurrentLine stay consistent, as
                        // seen by any other code locking the same object, for the whole layout
                        // walk.
                        lock (_cacheController.Cache)
                        {
                            // no data
                            if (_cacheController.Cache.DataLines.Count == 0)
                            {
                                // An empty cache shows a yellow no-data status for a running
                                // source, otherwise the source state in green.
                                if (_cacheController.Cache.SourceState == WSTransactSourceState.Running)
                                {
                                    DrawTitleBar(graphics, _cacheController.Cache.SourceName, _stringResourceManager.GetString("NoDataInSource"), new SolidBrush(Color.Yellow));
                                }
                                else
                                {
                                    DrawTitleBar(graphics, _cacheController.Cache.SourceName, GetSourceStateString(), new SolidBrush(Color.LawnGreen));
                                }
                            }
                            else
                            {
                                int centerLinePos;
                                // In setup mode the current line sits three rows above the bottom
                                // edge; otherwise it sits at the vertical middle.
                                if (this._contentHolder.ControllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.SetupMode)
                                {
                                    centerLinePos = this.Height - 3 * _lineHeight;
                                }
                                else
                                {
                                    centerLinePos = this.Height / 2;
                                }

                                // Paper width between the corner images, less 10 pixels. For
                                // example, a minimum width of 300 with 8-pixel corners gives 300 -
                                // 8 - 8 - 10 = 274.
                                int innerWidth = this.AutoScrollMinSize.Width - _topLeftImage.Width - _topRightImage.Width - 10;

                                // A receipt wider than the control starts 5 pixels from the left
                                // and relies on horizontal scrolling; otherwise it is centred. For
                                // example, a control 400 wide with a 300-wide receipt gives x =
                                // 50.
                                int x = (AutoScrollMinSize.Width > this.Width ? 5 : (this.Width - AutoScrollMinSize.Width) / 2);
                                int ypos = centerLinePos - _lineHeight;
                                // pos is an offset from CurrentLine: zero or negative in the first
                                // pass, zero or positive in the second.
                                int pos = 0;
                                // The first pass walks upward from just above the current line,
                                // drawing the lines before it; the current entry itself is drawn
                                // only by the second pass, which walks downward from it.
                                while (ypos >= 0)
                                {
                                    // Stops at index 0 even if space remains above.
                                    if (_cacheController.Cache.CurrentLine + pos < 0) break; // don't draw above transaction start

                                    VideoOS.Transact.Webservice.WSTransactLine line = _cacheController.Cache.DataLines[_cacheController.Cache.CurrentLine + pos];
                                    // Sublines are drawn last to first, because ypos moves upward,
                                    // so they still read top to bottom on screen.
                                    string[] texts = pos == 0 ? new string[0] : line.Text.Split('\n');
                                    for (int i = texts.Length - 1; i >= 0; i--)
                                    {
                                        DrawTransactionLineBackground(graphics, x, ypos, innerWidth, _lineHeight);
                                        DrawText(graphics, texts[i], x, ypos);
                                        DrawSearchMarker(graphics, line, x, ypos);
                                        ypos = ypos - _lineHeight;
                                    }
                                    // draw start read transaction
                                    if (line.LineNumber == 1)
                                    {
                                        // LineNumber 1 marks the first line of a transaction.
                                        // Above it go half a row of paper and the top edge. If an
                                        // earlier entry exists, the previous transaction's bottom
                                        // edge follows 5 pixels higher, then half a row of its
                                        // paper and one row's step. This mirrors the spacing the
                                        // downward pass uses between transactions.
                                        ypos = ypos + _lineHeight / 2;
                                        DrawTransactionLineBackground(graphics, x, ypos, innerWidth, _lineHeight / 2);
                                        ypos = ypos - _topHeight;
                                        DrawTransactionStart(graphics, x, ypos, innerWidth);

                                        if (_cacheController.Cache.CurrentLine + pos > 0)
                                        {
                                            ypos = ypos - (_bottomHeight + 5);
                                            DrawTransactionEnd(graphics, x, ypos, innerWidth);
                                            ypos = ypos - _lineHeight / 2;
                                            DrawTransactionLineBackground(graphics, x, ypos, innerWidth, _lineHeight / 2);
                                            ypos = ypos - _lineHeight;
                                        }
                                    }

                                    // Moves to the previous cache entry; the loop ends when ypos
                                    // passes the top or index 0 is reached.
                                    pos--;
                                }
                                // The second pass starts exactly at the highlighted row with the
                                // current entry, then walks downward.
                                ypos = centerLinePos;
                                pos = 0;

                                while (ypos <= this.Height)
                                {
                                    // Stops after the last cached entry even if space remains
                                    // below.
                                    if (_cacheController.Cache.CurrentLine + pos >= _cacheController.Cache.DataLines.Count) break; // don't draw over last data

                                    VideoOS.Transact.Webservice.WSTransactLine line = _cacheController.Cache.DataLines[_cacheController.Cache.CurrentLine + pos];
                                    string[] texts = line.Text.Split('\n');
                                    for (int i = 0; i < texts.Length; i++)
                                    {
                                        DrawTransactionLineBackground(graphics, x, ypos, innerWidth, _lineHeight);
                                        DrawText(graphics, texts[i], x, ypos);
                                        DrawSearchMarker(graphics, line, x, ypos);
                                        ypos = ypos + _lineHeight;
                                    }
                                    // draw end transaction
                                    if (_cacheController.Cache.CurrentLine + pos + 1 >= _cacheController.Cache.DataLines.Count || _cacheController.Cache.DataLines[_cacheController.Cache.CurrentLine + pos + 1].LineNumber == 1)
                                    {
                                        // A transaction ends when this is the last cached entry or
                                        // when the next entry has LineNumber 1. Half a row of
                                        // paper and the bottom edge close it.
                                        DrawTransactionLineBackground(graphics, x, ypos, innerWidth, _lineHeight / 2);
                                        ypos = ypos + _lineHeight / 2;
                                        DrawTransactionEnd(graphics, x, ypos, innerWidth);

                                        // more transactions available, draw beginning of transaction
                                        if (_cacheController.Cache.CurrentLine + pos + 1 < _cacheController.Cache.DataLines.Count)
                                        {
                                            // When another entry follows, a 5-pixel gap, its top
                                            // edge and half a row of paper are drawn before its
                                            // first line.
                                            ypos = ypos + _bottomHeight + 5;
                                            DrawTransactionStart(graphics, x, ypos, innerWidth);
                                            ypos = ypos + _topHeight;
                                            DrawTransactionLineBackground(graphics, x, ypos, innerWidth, _lineHeight / 2);
                                            ypos = ypos + _lineHeight / 2;
                                        }
                                    }

                                    pos++;
                                }

                                // Drawn after the lines so the translucent band lies over the text
                                // of the current row.
                                DrawHighlight(graphics, centerLinePos);

                                // Drawn last so lines that reach the top are covered by the
                                // 18-pixel title bar.
                                DrawTitleBar(graphics, _cacheController.Cache.SourceName, GetSourceStateString(), new SolidBrush(Color.LawnGreen));
                            }
                        }
                    }
                }
            }
            // final draw to base graphics
            ControlPaint.DrawBorder3D(e.Graphics, 0, 0, this.Width, this.Height, Border3DStyle.SunkenInner, Border3DSide.All);
            // Placed 1 pixel in from the corner, inside the sunken border; the bitmap and its
            // Graphics are released after each paint.
            e.Graphics.DrawImageUnscaled(doubleBufferBitmap, 1, 1);
            graphics.Dispose();
            doubleBufferBitmap.Dispose();
        }

        /// <summary>
        /// Draw the titlebar in the off-screen bitmap.
        /// </summary>
        /// <param name="graphics">Graphics content</param>
        /// <param name="source">The source name</param>
        /// <param name="state">Current state</param>
        /// <param name="stateBrush">Color of status text.</param>
        protected void DrawTitleBar(Graphics graphics, string source, string state, Brush stateBrush)
        {
            // Because the graphics may be translated by the scroll offset, the fill covers the
            // larger of control width and scroll width so the bar spans the visible area at any
            // scroll position.
            int width = Math.Max(Width, AutoScrollMinSize.Width);
            graphics.FillRectangle(_titleBackgroundBrush, 0, 0, width, 18);

            // Adding -AutoScrollPosition.X cancels the scroll translation, keeping the source name
            // at the left edge.
            graphics.DrawString(source, _titleFont, _titleSourceBrush, -AutoScrollPosition.X, 1);

            int textlength = (int)graphics.MeasureString(state, _titleFont).Width;
            // Right-aligns the state 5 pixels from the visible right edge. For example, Width 400
            // with text 60 wide gives x = 335 before scroll compensation.
            graphics.DrawString(state, _titleFont, stateBrush, -AutoScrollPosition.X + Width - textlength - 5, 1);
        }

        /// <summary>
        /// Draw error message in the off-screen bitmap.
        /// </summary>
        /// <param name="graphics">Graphics content</param>
        /// <param name="msg">Message text</param>
        /// <param name="backgroundBrush">Color of window</param>
        /// <param name="msgBrush">Color of message</param>
        /// <param name="msgFont">Font of message </param>
        protected void DrawErrorMsg(Graphics graphics, string msg, Brush backgroundBrush, Brush msgBrush, Font msgFont)
        {
            // Covers the whole control with the given colour; the message is centred horizontally
            // and placed 9 pixels above the vertical middle.
            graphics.FillRectangle(backgroundBrush, 0, 0, Width, Height);

            int textlength = (int)graphics.MeasureString(msg, msgFont).Width;
            graphics.DrawString(msg, msgFont, msgBrush, -AutoScrollPosition.X + Width / 2 - (textlength / 2), Height / 2 - 9);

            string source = "";
            if (_cacheController.Cache != null)
                source = _cacheController.Cache.SourceName;
            // Every error screen also shows the not-connected title bar, including the
            // invalid-token screen.
            DrawTitleBar(graphics, source, _stringResourceManager.GetString("NotConnected"), new SolidBrush(Color.Black));
        }

        /// <summary>
        /// Used by search transaction to set marker(s) to show which line(s) have matched the search pattern.
        /// </summary>
        /// <param name="graphics">Graphics context.</param>
        /// <param name="line">Transaction data line object.</param>
        /// <param name="x">Left border of background.</param>
        /// <param name="ypos">Vertical position of text on transaction data line.</param>
        protected void DrawSearchMarker(Graphics graphics, WSTransactLine line, int x, int ypos)
        {
            // Markers appear only in live mode. Only the first pattern that matches the line draws
            // a marker, because of the break below.
            if (_contentHolder.ControllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
            {
                foreach (SearchPattern pattern in _cacheController.Cache.SearchPatterns)
                {
                    if (pattern.Match(line))
                    {
                        // The marker square is half a row high, offset a quarter row down. For
                        // example, a row height of 15 gives a size of 7 and an offset of 3.
                        int fontMarkerSize = (int)(_lineHeight / 2.0);
                        int fontMarkerOffset = (int)(_lineHeight / 4.0);
                        // The light gray square sits 1 pixel right of and below the coloured one,
                        // which is drawn over it, so it shows as a shadow just left of the text.
                        graphics.FillRectangle(Brushes.LightGray, x + _topLeftImage.Width - fontMarkerSize, ypos + fontMarkerOffset + 1, fontMarkerSize, fontMarkerSize);
                        // Pattern types not listed in the switch keep this default colour.
                        Brush markerBrush = Brushes.SteelBlue;
                        switch ((SearchPattern.PatternType)pattern.Type)
                        {
                            case SearchPattern.PatternType.Normal:
                                markerBrush = Brushes.SteelBlue;
                                break;

                            case SearchPattern.PatternType.Important:
                                markerBrush = Brushes.Red;
                                break;

                            case SearchPattern.PatternType.Warning:
                                markerBrush = Brushes.Yellow;
                                break;
                            case SearchPattern.PatternType.OK:
                                markerBrush = Brushes.Green;
                                break;
                        }
                        graphics.FillRectangle(markerBrush, x + _topLeftImage.Width - fontMarkerSize - 1, ypos + fontMarkerOffset, fontMarkerSize, fontMarkerSize);
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Help method to draw a text respecting the LineWidth setting.
        /// If the text to draw is longer than LineWidth the text is shortened and drawed with a char at the end.
        /// </summary>
        /// <param name="graphics">Graphics content</param>
        /// <param name="text">Text to draw</param>
        /// <param name="x">X position to begin</param>
        /// <param name="ypos">Y position to begin</param>
        protected void DrawText(Graphics graphics, string text, int x, int ypos)
        {
            int maxWidth;

            // The text width plus both corner widths plus 10 is the same total that innerWidth
            // subtracts in the paint handler. Comparing it with LineWidth therefore checks whether
            // the text fits on the paper.
            SizeF size = graphics.MeasureString(text, Font);
            maxWidth = (int)(size.Width + _topLeftImage.Width + _topRightImage.Width + 10);
            // Each pass removes two characters and appends one ellipsis, so the text shrinks by
            // one character per pass. For example, "ABCDEF" becomes "ABCD…" and then "ABC…". The
            // loop stops at a single character even if that still does not fit.
            while (maxWidth > LineWidth && text.Length > 1)
            {
                text = text.Substring(0, text.Length - 2);
                text += "…";
                maxWidth = (int)(graphics.MeasureString(text, Font).Width + _topLeftImage.Width + _topRightImage.Width + 10);
            }

            // Text starts just right of the left frame image.
            graphics.DrawString(text, Font, _textBrush, x + _topLeftImage.Width, ypos);
        }

        /// <summary>
        /// Method to highlight a selected transaction line.
        /// </summary>
        /// <param name="graphics">Graphics context.</param>
        /// <param name="centerLinePos">Vertical center.</param>
        protected void DrawHighlight(Graphics graphics, int centerLinePos)
        {
            // The highlight is shown only in live mode.
            if (this._contentHolder.ControllerManager.ApplicationController.ApplicationMode == VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
            {
                // The low alpha values keep the highlighted text readable through the bands.
                Color _lightSelectionColors = Color.FromArgb(75, Color.Orange.R, Color.Orange.G, Color.Orange.B);
                Color _openingSelectionColors = Color.FromArgb(85, 255, 224, 32);
                Color _closingSelectionColors = Color.FromArgb(85, Color.Orange.R - 20, Color.Orange.G - 20, Color.Orange.B);

                int width = Math.Max(Width, AutoScrollMinSize.Width);
                Brush lightSelection = new SolidBrush(_lightSelectionColors);
                Brush openingSelection = new SolidBrush(_openingSelectionColors);
                Brush closingSelection = new SolidBrush(_closingSelectionColors);

                // The main band runs from one pixel above the row to two pixels below its height.
                // It is bracketed by a 2-pixel opening line and a 1-pixel faint line above, and by
                // a 2-pixel closing line below.
                graphics.FillRectangle(lightSelection, 0, centerLinePos - 1, width, _lineHeight + 3);
                graphics.FillRectangle(openingSelection, 0, centerLinePos - 2, width, 2);
                graphics.FillRectangle(lightSelection, 0, centerLinePos - 3, width, 1);

                graphics.FillRectangle(closingSelection, 0, centerLinePos + _lineHeight + 2, width, 2);
            }
        }

        protected void DrawTransactionLineBackground(Graphics graphics, int x, int y, int innerWidth, int lineHeight)
        {
            // The side images are stamped once per pixel row, so they act as 1-pixel-high tiles
            // along the row height. The paper is filled one pixel taller than the row so it
            // touches the next row.
            for (int i = 0; i < lineHeight; i++)
            {
                graphics.DrawImage(_leftImage, x, y + i);
                graphics.DrawImage(_rightImage, x + innerWidth + _topLeftImage.Width, y + i);
            }
            graphics.FillRectangle(_paperBrush, x + _topLeftImage.Width, y, innerWidth, lineHeight + 1);
        }

        /// <summary>
        /// Draws a transaction end symbol.
        /// Assumes that there is space for it.
        /// </summary>
        /// <param name="graphics"> Graphics used</param>
        /// <param name="x">Left side of image</param>
        /// <param name="y">Top of image</param>
        /// <returns>Height of transaction end image</returns>
        protected int DrawTransactionEnd(Graphics graphics, int x, int y, int innerWidth)
        {
            graphics.DrawImage(_bottomLeftImage, x, y);
            // Stamps the bottom image once per pixel column across the paper width. Paint callers
            // ignore the returned height and step by _bottomHeight themselves.
            for (int i = 0; i < innerWidth; i++)
            {
                graphics.DrawImage(_bottomImage, x + i + _topLeftImage.Width, y);
            }
            graphics.DrawImage(_bottomRightImage, x + _topLeftImage.Width + innerWidth, y);
            return _bottomHeight;
        }

        /// <summary>
        /// Draws a transaction start symbol.
        /// Assumes that there is space for it.
        /// </summary>
        /// <param name="graphics"> Graphics used</param>
        /// <param name="x">Left side of image</param>
        /// <param name="y">Top of image</param>
        /// <returns>Height of transaction start image</returns>
        protected int DrawTransactionStart(Graphics graphics, int x, int y, int innerWidth)
        {
            graphics.DrawImage(_topLeftImage, x, y);
            // Same tiling as DrawTransactionEnd, using the top images; callers step by _topHeight.
            for (int i = 0; i < innerWidth; i++)
            {
                graphics.DrawImage(_topImage, x + i + _topLeftImage.Width, y);
            }
            graphics.DrawImage(_topRightImage, x + innerWidth + _topLeftImage.Width, y);
            return _topHeight;
        }


        /// <summary>
        /// Method to get the whole transaction containg the current line
        /// </summary>
        public Bitmap GetPrintBitmap(int desiredWidth, int desiredHeight)
        {
            // Any exception during collection, drawing or resizing results in null.
            try
            {
                // getting text to draw
                List<VideoOS.Transact.Webservice.WSTransactLine> lines = new List<VideoOS.Transact.Webservice.WSTransactLine>();

                lock (_cacheController.Cache)
                {
                    // A CurrentLine of -1 means there is no current line; a blank 10x10 bitmap is
                    // returned without resizing.
                    if (_cacheController.Cache.CurrentLine == -1) return new Bitmap(10, 10);
                    // searching firstline
                    int firstline = _cacheController.Cache.CurrentLine;
                    // Walks back to the nearest entry whose LineNumber is 1 or less, which is the
                    // transaction start.
                    while (firstline >= 0 && _cacheController.Cache.DataLines[firstline].LineNumber > 1)
                    {
                        firstline--;
                    }
                    // If no start was found, collection begins at index 0 with nothing added yet.
                    // Otherwise the start entry is added and collection continues after it.
                    if (firstline < 0)
                    {
                        firstline = 0;
                    }
                    else
                    {
                        lines.Add(_cacheController.Cache.DataLines[firstline]);
                        firstline++;
                    }
                    // Adds following entries until the next transaction start or the end of the
                    // cache. For example, with line numbers 1,2,3,1,2 and current index 2, entries
                    // 0 to 2 are collected.
                    while (firstline < _cacheController.Cache.DataLines.Count && _cacheController.Cache.DataLines[firstline].LineNumber > 1)
                    {
                        lines.Add(_cacheController.Cache.DataLines[firstline]);
                        firstline++;
                    }
                }

                // get max size of string

                Bitmap measureBitmap = new Bitmap(1, 1);
                Graphics graphics = Graphics.FromImage(measureBitmap);

                int width = 1;
                int sublineCount = 0;

                foreach (VideoOS.Transact.Webservice.WSTransactLine line in lines)
                {
                    // Each entry may contain several rows separated by newlines; every row costs
                    // one _lineHeight. The width measured is that of the widest row.
                    sublineCount += line.Text.Split('\n').Length;
                    int nwidth = (int)graphics.MeasureString(line.Text, Font).Width;
                    if (nwidth > width) width = nwidth;
                }

                // calculate size
                int imagewidth = 5 + _topLeftImage.Width + width + _topRightImage.Width + 5;
                // 5 pixel margins around top edge, one line height per subline and the bottom edge.
                // For example 10 lines at 14 pixels with 8 pixel edges gives 5+8+140+8+5 = 166.
                int imageheight = 5 + _topHeight + sublineCount * _lineHeight + _bottomHeight + 5;


                // draw into image
                measureBitmap = new Bitmap(imagewidth, imageheight);
                // Replaces the measuring bitmap with a canvas of the computed size.
                graphics = Graphics.FromImage(measureBitmap);

                // start background
                graphics.FillRectangle(_backgroundBrush, 0, 0, imagewidth, imageheight);

                // transaction start
                DrawTransactionStart(graphics, 5, 5, width);

                // first line background
                int ypos = 5 + _topLeftImage.Height;

                foreach (VideoOS.Transact.Webservice.WSTransactLine line in lines)
                {
                    foreach (string text in line.Text.Split('\n'))
                    {
                        // DrawText still truncates against LineWidth, so rows longer than the
                        // on-screen receipt end in an ellipsis here too.
                        DrawTransactionLineBackground(graphics, 5, ypos, width, _lineHeight);
                        DrawText(graphics, text, 5, ypos);
                        ypos += _lineHeight;
                    }
                }
                // transaction end
                DrawTransactionEnd(graphics, 5, ypos, width);

                // The drawn transaction is fitted into the requested size.
                return ReSizeImage(measureBitmap, desiredWidth, desiredHeight);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Method to resize the image.
        /// Keeps the aspect ratio of the original image.
        /// If the image is smaller than the resized image
        /// then no resize is made.
        /// </summary>
        protected Bitmap ReSizeImage(Bitmap image, int desiredWidth, int desiredHeight)
        {

            // When the image is smaller in both directions it is centred unscaled on a gray
            // canvas. For example, 200x100 inside 400x300 lands at offset (100, 100).
            if ((image.Height < desiredHeight) && (image.Width < desiredWidth))
            {
                Bitmap btmBackground = new Bitmap(desiredWidth, desiredHeight, PixelFormat.Format24bppRgb);
                btmBackground.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                Graphics graphics = Graphics.FromImage(btmBackground);
                graphics.Clear(System.Drawing.Color.FromArgb(140, 140, 140));
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, (desiredWidth - image.Width) / 2, (desiredHeight - image.Height) / 2);
                graphics.Dispose();
                return btmBackground;
            }

            int sourceWidth = image.Width;
            int sourceHeight = image.Height;
            int sourceX = 0;
            int sourceY = 0;
            int destX = 0;
            int destY = 0;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            // The smaller of the two scale factors is used so the whole image fits, and the spare
            // space on the other axis is split evenly. For example, 800x400 into 400x400 gives
            // factors 0.5 and 1.0, scales by 0.5 to 800x... no, to 400x200, and centres it with
            // destY = 100. Because the unscaled branch takes every case where both sides are
            // smaller, the factor here never exceeds 1.
            nPercentW = ((float)desiredWidth / (float)sourceWidth);
            nPercentH = ((float)desiredHeight / (float)sourceHeight);
            if (nPercentH < nPercentW)
            {
                nPercent = nPercentH;
                destX = System.Convert.ToInt16((desiredWidth - (sourceWidth * nPercent)) / 2);
            }
            else
            {
                nPercent = nPercentW;
                destY = System.Convert.ToInt16((desiredHeight - (sourceHeight * nPercent)) / 2);
            }

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            // An opaque 24-bit canvas of exactly the requested size, with the source resolution
            // copied so the scaled content keeps its physical size.
            Bitmap bmPhoto = new Bitmap(desiredWidth, desiredHeight, PixelFormat.Format24bppRgb);
            bmPhoto.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            Graphics ngraphics = Graphics.FromImage(bmPhoto);
            ngraphics.Clear(System.Drawing.Color.FromArgb(140, 140, 140));
            ngraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            ngraphics.DrawImage(image, new Rectangle(destX, destY, destWidth, destHeight), new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight), GraphicsUnit.Pixel);
            ngraphics.Dispose();

            return bmPhoto;
        }

        protected string GetSourceStateString()
        {
            // Maps the cache's source state to a localized label; any state not listed here also
            // shows as not connected.
            switch (_cacheController.Cache.SourceState)
            {
                case WSTransactSourceState.Disabled:
                    return _stringResourceManager.GetString("Disabled");
                case WSTransactSourceState.Running:
                    return _stringResourceManager.GetString("Running");
                case WSTransactSourceState.Suspended:
                    return _stringResourceManager.GetString("Suspended");
                case WSTransactSourceState.Undefined: return _stringResourceManager.GetString("NotConnected");
            }

            return _stringResourceManager.GetString("NotConnected");
        }

        /// <summary>
        /// Used in the invalid token window to resize the font so that it fits the width of the window
        /// </summary>
        protected Font ResizeFont(Graphics graphics, Font font, int maxwidth, string msg)
        {

            // Drops one point at a time until the message fits maxwidth, creating a new Font for
            // each step. For example, a 16-point font becomes 15, then 14, and so on.
            while ((int)graphics.MeasureString(msg, font).Width > maxwidth)
            {
                font = new Font(font.Name, font.Size - 1, font.Style);
            }
            return font;
        }
        #endregion
    }

    #region EventArgs

    /// <summary>
    /// Carries the relative line offset raised by OnGotoLineRelativeEvent. Both the field and the
    /// constructor are internal, so only this assembly can create or read it.
    /// </summary>
    public class GotoLineRelativeEventArgs : System.EventArgs
    {
        internal int _pos;

        internal GotoLineRelativeEventArgs(int pos)
        {
            _pos = pos;
        }
    }

    #endregion
}
