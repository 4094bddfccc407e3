using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Plugin.Transact.Cache;
using VideoOS.RemoteClient.Plugin.Transact;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using System;
using System.Drawing;
using System.Windows.Forms;


namespace ReceiptTest
{
    /// <summary>
    /// The paper strip used in age verification and in product viewer 
    /// </summary>
    public class Reciept : ScrollableControl
    {
        #region Member variables

        /// <summary>
        /// Brush color for background
        /// </summary>
        private static readonly Brush _backgroundBrush = new SolidBrush(Color.FromArgb(140, 140, 140));

        /// <summary>
        /// Brush color for receipt text
        /// </summary>
        private static readonly Brush _textBrush = new SolidBrush(Color.Black);

        /// <summary>
        /// Brush color for receipt background
        /// </summary>
        private static readonly Brush _paperBrush = new SolidBrush(Color.White);

        /// <summary>
        /// Brush color for receipt border
        /// </summary>
        private static readonly Brush _blackBrush = new SolidBrush(Color.Black);

        /// <summary>
        /// Brush color for message text
        /// </summary>
        private static readonly Brush _messageBrush = new SolidBrush(Color.White);

        /// <summary>
        /// Image of topright receipt border
        /// </summary>
        private static readonly Image _topRightImage;

        /// <summary>
        /// Image of topleft receipt border
        /// </summary>
        private static readonly Image _topLeftImage;

        /// <summary>
        /// Image of top receipt border
        /// </summary>
        private static readonly Image _topImage;

        /// <summary>
        /// Image of right receipt border
        /// </summary>
        private static readonly Image _rightImage;

        /// <summary>
        /// Image of bottomright receipt border
        /// </summary>
        private static readonly Image _bottomRightImage;

        /// <summary>
        /// Image of bottom receipt border
        /// </summary>
        private static readonly Image _bottomImage;

        /// <summary>
        /// Image of bottomleft receipt border
        /// </summary>
        private static readonly Image _bottomLeftImage;

        /// <summary>
        /// Image of left receipt border 
        /// </summary>
        private static readonly Image _leftImage;

        /// <summary>
        /// Height of top border
        /// </summary>
        private static readonly int _topHeight;

        /// <summary>
        /// Height of bottom border
        /// </summary>
        private static readonly int _bottomHeight;

        /// <summary>
        /// Title font
        /// </summary>
        private static readonly Font _titleFont = new Font("Arial", 12);

        /// <summary>
        /// Error message font
        /// </summary>
        private static readonly Font _errorFont = new Font("Arial", 10);

        /// <summary>
        /// Current plugin state (ie. connected, disconnected, etc)
        /// </summary>
        private PluginState _state = PluginState.NotConnected;

        /// <summary>
        /// Unselected title and state color
        /// </summary>
        public Brush UnselectedTitleSourceBrush = new SolidBrush(Color.FromArgb(240, 240, 240));
        /// <summary>
        /// Selected title and state color
        /// </summary>
        public Brush SelectedTitleSourceBrush = new SolidBrush(Color.FromArgb(240, 240, 240));

        /// <summary>
        /// Unselected title background color
        /// </summary>
        public Brush UnselectedTitleBackgroundBrush = new SolidBrush(Color.FromArgb(240, 240, 240));
        /// <summary>
        /// Selected title background color
        /// </summary>
        public Brush SelectedTitleBackgroundBrush = new SolidBrush(Color.FromArgb(240, 240, 240));

        /// <summary>
        /// Define EventHandler delegate for event parsing a new position
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">New position</param>
        public delegate void GotoLineRelativeHandler(object sender, GotoLineRelativeEventArgs e);

        /// <summary>
        /// EventHandler defined by delegate GotoLineRelativeHandler
        /// </summary>
        public event GotoLineRelativeHandler GotoLineRelativeEvent;

        /// <summary>
        /// Cahce Controller object
        /// </summary>
        private CacheControlBase _cacheController;

        /// <summary>
        /// Mouse position from earlier event
        /// </summary>
        private int _mouseDiffY;

        /// <summary>
        /// Flag telling if the user is pressing the mouse button
        /// </summary>
        private bool _mouseDown;

        /// <summary>
        /// Instance of the object representing the video or transaction content holder 
        /// which is used to check if we are playback mode or live mode.
        /// </summary>
        internal TransactContentHolder ContentHolder { get; set; }

        /// <summary>
        /// Parse a new position
        /// </summary>
        /// <param name="pos">New position</param>
        public void OnGotoLineRelativeEvent(int pos)
        {
            // Copying the event to a local would avoid a handler being removed between the null
            // check and the call; as written, both reads see the field.
            if (GotoLineRelativeEvent != null)
            {
                GotoLineRelativeEvent(this, new GotoLineRelativeEventArgs(pos));
            }
        }

        #endregion

        /// <summary>
        /// Class constructor
        /// </summary>
        static Reciept()
        {
            // Resource names are built from the executing assembly's name, so renaming the
            // assembly or moving the bitmaps out of a "resources" folder makes
            // GetManifestResourceStream return null and the type initializer fail.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = assembly.GetName().Name;
            _topLeftImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".resources.TopLeft.bmp"));
            _topImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".resources.Top.bmp"));
            _topRightImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".resources.TopRight.bmp"));
            _rightImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".resources.Right.bmp"));
            _bottomRightImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".resources.BottomRight.bmp"));
            _bottomImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".resources.Bottom.bmp"));
            _bottomLeftImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".resources.BottomLeft.bmp"));
            _leftImage = Image.FromStream(assembly.GetManifestResourceStream(assemblyName + ".resources.Left.bmp"));

            // Border heights are cached once; every receipt layout below steps by these values, so
            // replacement bitmaps must keep the top and bottom images the height the frame spacing
            // expects.
            _topHeight = _topImage.Height;
            _bottomHeight = _bottomImage.Height;
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        public Reciept()
        {
            InitializeComponent();

            // DoubleBuffer together with AllPaintingInWmPaint stops the strip from flickering
            // while dragging; UserMouse lets the control handle its own mouse input.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Dispose the control and clean up
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Unhooking the cache controller events keeps the controller from holding this
            // disposed control alive and from calling Invalidate on it.
            if (disposing && _cacheController != null)
            {
                _cacheController.StateChangedEvent -= HandleStateChanged;
                _cacheController.CacheUpdatedEvent -= HandleCacheUpdated;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Set cache controller object
        /// </summary>
        internal CacheControlBase CacheController
        {

            set
            {
                // Detaching from the previous controller first prevents duplicate handlers when
                // the property is set more than once.
                if (_cacheController != null)
                {
                    _cacheController.StateChangedEvent -= HandleStateChanged;
                    _cacheController.CacheUpdatedEvent -= HandleCacheUpdated;
                }
                _cacheController = value;
                // A null value throws here, after the old controller has already been detached.
                _cacheController.StateChangedEvent += HandleStateChanged;
                _cacheController.CacheUpdatedEvent += HandleCacheUpdated;
            }

        }

        /// <summary>
        /// Event listener for mouse down events starting a drag of the content
        /// </summary>
        /// <param name="e">Mouse event parameters</param>
        private void Reciept_MouseDown(object sender, MouseEventArgs e)
        {
            // We should not scroll the content in live mode since the content is 
            // being updated as new lines are being recevied
            if (ContentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
            {
                // The drag start is recorded only in playback, so in live mode MouseMove never
                // sees _mouseDown set.
                _mouseDown = true;
                _mouseDiffY = e.Y;
            }
        }
        /// <summary>
        /// Event listener for mouse up events ending a drag of the content
        /// </summary>
        /// <param name="e">Mouse event parameters</param>
        private void Reciept_MouseUp(object sender, MouseEventArgs e)
        {
            // We should not scroll the content in live mode since the content is 
            // being updated as new lines are being recevied
            if (ContentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
            {
                _mouseDown = false;
            }
        }
        /// <summary>
        /// Event listener for mouse move events generating new position calls while dragging
        /// </summary>
        /// <param name="e">Mouse event parameters</param>
        private void Reciept_MouseMove(object sender, MouseEventArgs e)
        {
            // We should not scroll the content in live mode since the content is 
            // being updated as new lines are being recevied
            if (ContentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode && _mouseDown)
            {
                // The pixel distance is turned into whole lines of the control font; with an
                // 11-pixel line, a 25-pixel upward drag gives 2 lines and a 5-pixel drag gives 0.
                int newPos = (int)((_mouseDiffY - e.Y) / Font.GetHeight());
                if (newPos != 0)
                {
                    // The anchor moves only when at least one line was emitted, so small movements
                    // add up until they reach a full line instead of being lost.
                    _mouseDiffY = e.Y;
                    OnGotoLineRelativeEvent(newPos);
                }
            }
        }

        /// <summary>
        /// Event listener for mouse wheel events generating new position calls
        /// </summary>
        /// <param name="e">Mouse event parameters</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // We should not scroll the content in live mode since the content is 
            // being updated as new lines are being recevied
            if (ContentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
            {
                // One wheel notch is 120 units; scrolling the wheel away from the user (+120)
                // moves the receipt one line back (-1), and deltas under 120 truncate to 0.
                this.OnGotoLineRelativeEvent(-e.Delta / 120);
            }
        }

        /// <summary>
        /// Event handler for state change events from the CacheController object
        /// </summary>
        /// <param name="e">State change event parameters</param>
        public void HandleStateChanged(StateChangedEventArgs e)
        {
            // Repainting only on a real state change avoids redundant repaints when the controller
            // repeats the same state.
            if (_state != e.State)
            {
                _state = e.State;
                Invalidate();
            }
        }

        /// <summary>
        /// Event handler for cache updated events from the CacheController object
        /// </summary>
        /// <param name="e">Cache updated event parameters</param>
        public void HandleCacheUpdated(EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// Designer-generated initialization of the component
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(500, 0);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(140)))), ((int)(((byte)(140)))), ((int)(((byte)(140)))));
            this.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "Reciept";
            this.Size = new System.Drawing.Size(150, 14);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Reciept_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Reciept_MouseMove);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Reciept_Paint);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Reciept_MouseUp);
            this.ResumeLayout(false);

        }

        #region DRAWING functions


        /// <summary>
        /// Event handler for paint requests
        /// </summary>
        /// <param name="e">Draw event parameters</param>
        private void Reciept_Paint(object sender, PaintEventArgs e)
        {
            // Very small client areas are skipped so the bitmap and border drawing never work with
            // zero or negative sizes.
            if (ClientSize.Width < 3 || ClientSize.Height < 3)
                return;

            Bitmap outputBitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
            Graphics graphics = Graphics.FromImage(outputBitmap);

            // FIll the entire view with grey background color
            graphics.FillRectangle(_backgroundBrush, 0, 0, Width, Height);

            // Translate the view to current scrollbar position
            graphics.TranslateTransform(AutoScrollPosition.X, 0);

            // In the designer there is no cache controller, so painting stops after the
            // background; the bitmap is never copied to the screen in that case.
            if (this.DesignMode)
            {
                graphics.Dispose();
                outputBitmap.Dispose();
                return;
            }

            DataCache drawCache = _cacheController.DrawCache;

            // Calculate current line height based on font
            int lineHeight = (int)(drawCache.ReceiptFont.GetHeight(graphics) + 2.0f);

            // The scroll width follows the longest line the cache has measured; with no lines, a
            // minimum of 0 removes the horizontal scrollbar.
            if (drawCache.DataLines.Count > 0)
            {
                // Set the control to have a width needed to draw the longest line
                AutoScrollMinSize = new Size(drawCache.LineWidth, 0);
            }
            else
            {
                // Since we don't have any data to draw we need to get rid of the scrollbar
                // We do this by setting the minmum width to 0 which translate to our current width
                AutoScrollMinSize = new Size(0, 0);
            }

            // Receipt lines are drawn only in the Connected and Offline states; every other
            // state shows only the title bar and any message.
            if (_state == PluginState.Connected || _state == PluginState.Offline)
            {
                if (drawCache.SourceState != VideoOS.Transact.Webservice.WSTransactSourceState.Undefined &&
                    drawCache.CurrentTransactionLine != null)
                {
                    int startLinePos;

                    // Position the transaction line so that it is in the middle of the client (if playback)
                    if (ContentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                    {
                        // In live mode the current line is placed three lines above the bottom so
                        // new lines appear at the bottom; in playback it sits at mid-height so the
                        // highlight is centred.
                        startLinePos = Height - (3 * lineHeight);
                    }
                    else
                    {
                        startLinePos = Height / 2;
                    }

                    // Find the left position of the transaction in the middle of the client area
                    // Draw from that position
                    int innerWidth = AutoScrollMinSize.Width - _topLeftImage.Width - _topRightImage.Width - 10;
                    // A receipt wider than the view starts 5 pixels from the left edge; otherwise
                    // it is centred, e.g. a 400-wide receipt in a 600-wide view starts at 100.
                    int leftPos = (AutoScrollMinSize.Width > Width) ? 5 : (Width - AutoScrollMinSize.Width) / 2;

                    TransactionLine line = drawCache.CurrentTransactionLine;

                    // Draw all lines above the startline postion; the current line itself is drawn below
                    for (int yStart = startLinePos - lineHeight; yStart >= 0 && line != null; line = line.Previous)
                    {
                        // A line's text is split on '\n' and drawn bottom-up, so the last sub-line
                        // ends up just above the previous start position.
                        string[] lines = line == drawCache.CurrentTransactionLine ? new string[0] : line.Text.Split(new char[] { '\n' });

                        // Text message can contain newline characters 
                        // Make each line (separated by a newline) a line in the transaction line
                        for (int i = lines.Length - 1; i >= 0; i--)
                        {
                            DrawTransactionLineBackground(graphics, leftPos, yStart, innerWidth, lineHeight);
                            DrawText(graphics, lines[i], leftPos, yStart, drawCache);
                            DrawSearchMarker(graphics, line, leftPos, yStart, lineHeight, drawCache);
                            yStart -= lineHeight;
                        }

                        // We draw transaction lines between two begin marker received lines
                        if (line.LineNumber == 1)
                        {
                            // Increment line under frame start
                            yStart += lineHeight / 2;
                            // A line with LineNumber 1 opens a transaction: half a line of paper,
                            // then the top frame, and when an earlier transaction exists, a
                            // 5-pixel gap and that transaction's bottom frame.
                            DrawTransactionLineBackground(graphics, leftPos, yStart, innerWidth, lineHeight / 2);
                            yStart -= _topHeight;

                            // Draw the frame back marker
                            DrawTransactionStart(graphics, leftPos, yStart, innerWidth);

                            if (line.Previous != null)
                            {
                                yStart -= (_bottomHeight + 5);

                                // Draw the frame termination marker since there was a line in between begin markers
                                DrawTransactionEnd(graphics, leftPos, yStart, innerWidth);
                                yStart -= (lineHeight / 2);
                                DrawTransactionLineBackground(graphics, leftPos, yStart, innerWidth, lineHeight / 2);
                                yStart -= lineHeight;
                            }
                        }
                    }
                    // Draw all lines below the startline postition
                    line = drawCache.CurrentTransactionLine;
                    // The 18-pixel stop matches the title bar height, so drawing ends before the
                    // bottom strip; the title bar itself is drawn last over the top.
                    for (int yStart = startLinePos; yStart <= (Height - 18) && line != null; line = line.Next)
                    {
                        string[] lines = line.Text.Split(new char[] { '\n' });
                        // Text message can contain newline characters 
                        // Make each line (separated by a newline) a line in the transaction line
                        for (int i = 0; i < lines.Length; i++)
                        {
                            DrawTransactionLineBackground(graphics, leftPos, yStart, innerWidth, lineHeight);
                            DrawText(graphics, lines[i], leftPos, yStart, drawCache);
                            DrawSearchMarker(graphics, line, leftPos, yStart, lineHeight, drawCache);
                            yStart += lineHeight;
                        }
                        // We draw transaction lines between two begin marker received lines
                        // In this case we draw the termination marker of the transaction
                        if (line.Next == null || line.Next.LineNumber == 1)
                        {
                            // A transaction is closed after its last line, either at the end of
                            // the list or just before the next line numbered 1; only in the second
                            // case is the next frame opened.
                            DrawTransactionLineBackground(graphics, leftPos, yStart, innerWidth, lineHeight / 2);
                            yStart += (lineHeight / 2);
                            DrawTransactionEnd(graphics, leftPos, yStart, innerWidth);
                            if (line.Next != null)
                            {
                                yStart += (_bottomHeight + 5);
                                DrawTransactionStart(graphics, leftPos, yStart, innerWidth);
                                yStart += _topHeight;
                                DrawTransactionLineBackground(graphics, leftPos, yStart, innerWidth, lineHeight / 2);
                                yStart += lineHeight / 2;
                            }
                        }
                    }


                    // The highlight is orange only when the current line's timestamp equals the
                    // browse time converted to UTC, so the line timestamps must be in UTC.
                    bool lineTimeMatchBrowseTime = drawCache.CurrentTransactionLine.TimeStamp.Equals(
                        VideoOS.RemoteClient.Application.Application.ControllerManager.BrowseController.BrowseTime.ToUniversalTime());

                    // Draw the highlight based on the center line pos
                    DrawHighlight(graphics, startLinePos, lineHeight, lineTimeMatchBrowseTime);
                }
            }

            DrawTitleBarAndErrorMessage(graphics, drawCache);

            // The 3D border is drawn on the screen graphics before the bitmap is copied over it,
            // so the full-size bitmap covers most of it.
            ControlPaint.DrawBorder3D(e.Graphics, 0, 0, Width, Height, Border3DStyle.SunkenInner, Border3DSide.All);

            e.Graphics.DrawImageUnscaled(outputBitmap, 0, 0);

            graphics.Dispose();
            outputBitmap.Dispose();
        }

        private void DrawTitleBarAndErrorMessage(Graphics graphics, DataCache drawCache)
        {
            string connError = "";
            Brush connBrush = new SolidBrush(Color.Gray);

            switch (_state)
            {
                case PluginState.NotConnected:
                case PluginState.OfflineError:
                    connError = Strings.ResourceManager.GetString("NotConnected", LanguageControl.SelectedLanguage);
                    connBrush = new SolidBrush(Color.Gray);
                    break;
                case PluginState.InvalidToken:
                    connError = Strings.ResourceManager.GetString("NotConnected", LanguageControl.SelectedLanguage);
                    connBrush = new SolidBrush(Color.Gray);
                    string msg = Strings.ResourceManager.GetString("InvalidToken", LanguageControl.SelectedLanguage);
                    // An invalid token blacks out the whole view and centres the message; the
                    // title bar is drawn over it afterwards.
                    graphics.FillRectangle(_blackBrush, 0, 0, Width, Height);

                    int msgWidth = (int)graphics.MeasureString(msg, _errorFont).Width;
                    // Subtracting AutoScrollPosition.X undoes the scroll translation, so the
                    // message stays centred on the visible area.
                    graphics.DrawString(msg, _errorFont, _messageBrush, -AutoScrollPosition.X + Width / 2 - msgWidth / 2, Height / 2 - 9);

                    break;
                default:
                    switch (drawCache.SourceState)
                    {
                        case VideoOS.Transact.Webservice.WSTransactSourceState.Disabled:
                            connError = Strings.ResourceManager.GetString("Disabled", LanguageControl.SelectedLanguage);
                            connBrush = new SolidBrush(Color.LawnGreen);
                            break;
                        case VideoOS.Transact.Webservice.WSTransactSourceState.Running:
                            // A running source with no lines reports "no data" in yellow instead
                            // of "running".
                            if (drawCache.DataLines.Count == 0)
                            {
                                connError = Strings.ResourceManager.GetString("NoDataInSource", LanguageControl.SelectedLanguage);
                                connBrush = new SolidBrush(Color.Yellow);
                                break;
                            }
                            connError = Strings.ResourceManager.GetString("Running", LanguageControl.SelectedLanguage);
                            connBrush = new SolidBrush(Color.LawnGreen);
                            break;
                        case VideoOS.Transact.Webservice.WSTransactSourceState.Suspended:
                            connError = Strings.ResourceManager.GetString("Suspended", LanguageControl.SelectedLanguage);
                            connBrush = new SolidBrush(Color.LawnGreen);
                            break;
                        case VideoOS.Transact.Webservice.WSTransactSourceState.Undefined:
                            connError = Strings.ResourceManager.GetString("NotConnected", LanguageControl.SelectedLanguage);
                            connBrush = new SolidBrush(Color.Gray);
                            string error = Strings.ResourceManager.GetString("UndefinedSource", LanguageControl.SelectedLanguage);
                            graphics.FillRectangle(_blackBrush, 0, 0, Width, Height);

                            int errorWidth = (int)graphics.MeasureString(error, _errorFont).Width;
                            graphics.DrawString(error, _errorFont, _messageBrush, -AutoScrollPosition.X + Width / 2 - errorWidth / 2, Height / 2 - 9);
                            break;
                    }
                    break;
            }

            // The title bar fills the full scroll width, so it still covers the top after the view
            // is scrolled horizontally.
            int fullWidth = Math.Max(Width, AutoScrollMinSize.Width);

            Brush textBackground;
            Brush textColor;

            if (!ContentHolder.Selected)
            {
                textBackground = UnselectedTitleBackgroundBrush;
                textColor = UnselectedTitleSourceBrush;
            }
            else
            {
                textBackground = SelectedTitleBackgroundBrush;
                textColor = SelectedTitleSourceBrush;
            }
            // Draw the title bar 
            graphics.FillRectangle(textBackground, 0, 0, fullWidth, 18);

            // Draw the title with source name
            graphics.DrawString(drawCache.SourceName, _titleFont, textColor, -AutoScrollPosition.X, 1);

            // Draw the connection state string right aligned in the title bar
            int rightPos = (int)(graphics.MeasureString(connError, _titleFont).Width);
            // The state text is right-aligned to the visible width, 5 pixels from the edge,
            // whatever the scroll offset.
            graphics.DrawString(connError, _titleFont, connBrush, -AutoScrollPosition.X + Width - rightPos - 5, 1);
        }


        /// <summary>
        /// Draw marker for lines that fulfill search criteria
        /// </summary>
        /// <param name="graphics">Device object to draw on</param>
        /// <param name="line">Line element to calculate match on</param>
        /// <param name="x">X position of top left judgement state marker</param>
        /// <param name="ypos">Y position of top judgement state marker</param>
        /// <param name="lineHeight">Line height</param>
        /// <param name="drawCache">Draw cache (settings and calculations for current view)</param>
        private void DrawSearchMarker(Graphics graphics, TransactionLine line, int x, int ypos, int lineHeight, DataCache drawCache)
        {
            // This is not a wanted feature in the live view
            if (ContentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
            {
                foreach (SearchPattern pattern in drawCache.SearchPatterns)
                {
                    if (pattern.Match(line))
                    {
                        // The marker is a square half a line high, lowered a quarter line so it is
                        // vertically centred; a 1-pixel offset light-gray copy underneath acts as
                        // a shadow.
                        int markerWidth = (int)(lineHeight / 2.0);
                        int markerYPos = (int)(lineHeight / 4.0);

                        graphics.FillRectangle(Brushes.LightGray, x + _topLeftImage.Width - markerWidth, ypos + markerYPos + 1, markerWidth, markerWidth);

                        Brush fillBrush = Brushes.SteelBlue;
                        switch ((SearchPattern.PatternType)pattern.Type)
                        {
                            case SearchPattern.PatternType.User:
                                fillBrush = Brushes.SteelBlue;
                                break;
                            case SearchPattern.PatternType.Error:
                                fillBrush = Brushes.Red;
                                break;
                            case SearchPattern.PatternType.Review:
                                fillBrush = Brushes.Yellow;
                                break;
                            case SearchPattern.PatternType.OK:
                                fillBrush = Brushes.Green;
                                break;
                        }

                        graphics.FillRectangle(fillBrush, x + _topLeftImage.Width - markerWidth - 1, ypos + markerYPos, markerWidth, markerWidth);
                        // Only the first matching pattern gives the marker its colour.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Draw transaction line text
        /// </summary>
        /// <param name="graphics">Device object to draw on</param>
        /// <param name="text">Line text</param>
        /// <param name="x">X position of text</param>
        /// <param name="ypos">Y position of text</param>
        /// <param name="drawCache">Draw cache (settings and calculations for current view)</param>
        private static void DrawText(Graphics graphics, string text, int x, int ypos, DataCache drawCache)
        {
            // Resize text to fit the width of the client area
            SizeF size = graphics.MeasureString(text, drawCache.ReceiptFont);
            // The width includes both frame images and 10 pixels of padding, so it is checked
            // against the full receipt width and not only the text width.
            int width = (int)(size.Width + _topLeftImage.Width + _topRightImage.Width + 10.0f);
            while (width > drawCache.LineWidth && text.Length > 1)
            {
                // Each pass drops two characters and adds one ellipsis, so the text shrinks by one
                // net character at a time; text of length 1 is never cut.
                text = text.Substring(0, text.Length - 2);
                text += "…";
                width = (int)(graphics.MeasureString(text, drawCache.ReceiptFont).Width +
                            _topLeftImage.Width + _topRightImage.Width + 10.0f);
            }

            // Draw the text at the suggested postion
            graphics.DrawString(text, drawCache.ReceiptFont, _textBrush, x + _topLeftImage.Width, ypos);
        }

        /// <summary>
        /// Draw the highlight of the current line when in playback mode.
        /// The highlight is orange when the time of the line matches the browse time
        /// and light gray otherwise.
        /// </summary>
        /// <param name="graphics">Device object to draw on</param>
        /// <param name="centerLinePos">Y position of center line</param>
        /// <param name="lineHeight">Height of line</param>
        /// <param name="lineTimeMatchBrowseTime">True if the time of the current line matches the browse time</param>
        private void DrawHighlight(Graphics graphics, int centerLinePos, int lineHeight, bool lineTimeMatchBrowseTime)
        {
            // This is not a wanted feature in the live view
            if (ContentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
            {
                // Make sure the highlight really covers the entire width
                int fullWidth = Math.Max(Width, AutoScrollMinSize.Width);

                Brush borderBrush;

                if (lineTimeMatchBrowseTime)
                {
                    // The highlight colour is 75-alpha orange for an exact time match and light
                    // gray otherwise.
                    borderBrush = new SolidBrush(
                        Color.FromArgb(75,
                            (int)Color.Orange.R,
                            (int)Color.Orange.G,
                            (int)Color.Orange.B));
                }
                else
                {
                    borderBrush = new SolidBrush(
                        Color.FromArgb(75,
                            (int)Color.LightGray.R,
                            (int)Color.LightGray.G,
                            (int)Color.LightGray.B));
                }



                // Slightly translucent highlight
                Brush overlayBrush = new SolidBrush(Color.FromArgb(85, 255, 224, 32));
                // Orange's red and green values minus 20 stay within the 0–255 range, so FromArgb
                // does not throw.
                Brush overlayDarkBrush = new SolidBrush(Color.FromArgb(85, Color.Orange.R - 20, Color.Orange.G - 20, (int)Color.Orange.B));

                // Draw the background of the line with light or orange color and fade
                graphics.FillRectangle(borderBrush, 0, centerLinePos - 1, fullWidth, lineHeight + 3);
                // The highlight stack, top to bottom, is: a 1-pixel border row, a 2-pixel yellow
                // row, the line-high band, then a 2-pixel darker orange row.
                graphics.FillRectangle(overlayBrush, 0, centerLinePos - 2, fullWidth, 2);
                graphics.FillRectangle(borderBrush, 0, centerLinePos - 3, fullWidth, 1);
                graphics.FillRectangle(overlayDarkBrush, 0, centerLinePos + lineHeight + 2, fullWidth, 2);
            }
        }

        /// <summary>
        /// Draw transaction left, middle(+include text) and right background
        /// </summary>
        /// <param name="graphics">Device object to draw on</param>
        /// <param name="x">Left Xpos</param>
        /// <param name="y">Top Ypos</param>
        /// <param name="innerWidth">Middle width</param>
        /// <param name="lineHeight">height</param>
        private static void DrawTransactionLineBackground(Graphics graphics, int x, int y, int innerWidth, int lineHeight)
        {
            // The side images are drawn once per pixel row, so they are treated as 1-pixel-high
            // strips tiled down the line.
            for (int i = 0; i < lineHeight; i++)
            {
                graphics.DrawImage(_leftImage, x, y + i);
                graphics.DrawImage(_rightImage, x + innerWidth + _topLeftImage.Width, y + i);
            }
            // The paper is one pixel taller than the line so that adjacent lines leave no gaps
            // between them.
            graphics.FillRectangle(_paperBrush, x + _topLeftImage.Width, y, innerWidth, lineHeight + 1);
        }

        /// <summary>
        /// Draw frame end marker for a transaction
        /// </summary>
        /// <param name="graphics">Device object to draw on</param>
        /// <param name="x">Left position</param>
        /// <param name="y">Top position</param>
        /// <param name="innerWidth">Inner width</param>
        /// <returns>Total height of marker</returns>
        private static int DrawTransactionEnd(Graphics graphics, int x, int y, int innerWidth)
        {

            graphics.DrawImage(_bottomLeftImage, x, y);
            // The bottom image is repeated once per pixel of inner width, so it is treated as a
            // 1-pixel-wide tile.
            for (int i = 0; i < innerWidth; i++)
                graphics.DrawImage(_bottomImage, x + i + _topLeftImage.Width, y);
            graphics.DrawImage(_bottomRightImage, x + _topLeftImage.Width + innerWidth, y);
            return _bottomHeight;
        }

        /// <summary>
        /// Draw frame start marker for a transaction
        /// </summary>
        /// <param name="graphics">Device object to draw on</param>
        /// <param name="x">Left position</param>
        /// <param name="y">Top position</param>
        /// <param name="innerWidth">Inner width</param>
        /// <returns>Total height of marker</returns>
        private static int DrawTransactionStart(Graphics graphics, int x, int y, int innerWidth)
        {
            graphics.DrawImage(_topLeftImage, x, y);
            // The top image is repeated one pixel at a time across the inner width, just as the
            // bottom edge is.
            for (int i = 0; i < innerWidth; i++)
                graphics.DrawImage(_topImage, x + i + _topLeftImage.Width, y);
            graphics.DrawImage(_topRightImage, x + innerWidth + _topLeftImage.Width, y);
            return _topHeight;
        }

        /// <summary>
        /// Get a bitmap from the current and recent transaction lines
        /// used for printing the receipt
        /// </summary>
        /// <param name="desiredWidth">width of the desired bitmap</param>
        /// <param name="desiredHeight">hieght of the desired bitmap</param>
        /// <returns>The bitmap with all the lines</returns>
        public Bitmap GetPrintBitmap(int desiredWidth, int desiredHeight)
        {
            try
            {
                DataCache drawCache = _cacheController.DrawCache;

                // With no current line, a 10×10 blank bitmap is returned instead of null, so
                // callers still get an image.
                if (drawCache.CurrentTransactionLine == null)
                    return new Bitmap(10, 10);

                // Determine the total width of the picture
                Bitmap bitmap = new Bitmap(1, 1);
                Graphics graphics = Graphics.FromImage(bitmap);
                int textWidth = 1;
                int lineCount = 0;
                // Text widths here are measured with the control font, but DrawText draws in the
                // cache's receipt font, so the two fonts must match in size or the text may be cut
                // or leave space.
                foreach (var line in drawCache.CurrentTransactionLine.Parent.Lines)
                {
                    lineCount += line.Text.Split(new char[] { '\n' }).Length;
                    int width = (int)graphics.MeasureString(line.Text, this.Font).Width;
                    if (width > textWidth)
                        textWidth = width;
                }

                // Calculate current line height based on font
                int lineHeight = (int)(base.Font.GetHeight(graphics) + 2.0f);

                // Determine the total width of the picture
                int width2 = 5 + _topLeftImage.Width + textWidth + _topRightImage.Width + 5;

                // Determine the total height of the picture
                int height = 5 + _topHeight + lineCount * lineHeight + _bottomHeight + 5;

                // Create the output bitmap
                bitmap = new Bitmap(width2, height);
                graphics = Graphics.FromImage(bitmap);

                // Clear it with gray background color
                graphics.FillRectangle(_backgroundBrush, 0, 0, width2, height);

                // Draw the begin transaction marker
                DrawTransactionStart(graphics, 5, 5, textWidth);

                // Draw all the transaction lines
                int yStart = 5 + _topLeftImage.Height;
                foreach (var line in drawCache.CurrentTransactionLine.Parent.Lines)
                {
                    foreach (string text in line.Text.Split(new char[] { '\n' }))
                    {
                        DrawTransactionLineBackground(graphics, 5, yStart, textWidth, lineHeight);
                        DrawText(graphics, text, 5, yStart, drawCache);
                        yStart += lineHeight;
                    }
                }

                // Draw the end transaction marker
                DrawTransactionEnd(graphics, 5, yStart, textWidth);

                // resize the image to fit the whole screen again then return it
                return ReSizeImage(bitmap, desiredWidth, desiredHeight);
            }
            catch
            {
                // Any failure while drawing the print bitmap returns null, so callers must check
                // for null.
                return null;
            }
        }

        /// <summary>
        /// Handles resizing of image, keeps original ratio and resize in largest possible way 
        /// </summary>
        /// <param name="image">the image to resize</param>
        /// <param name="desiredWidth">the desired width</param>
        /// <param name="desiredHeight">the desired height</param>
        /// <returns>the modified image</returns>
        private static Bitmap ReSizeImage(Bitmap image, int desiredWidth, int desiredHeight)
        {
            // if picture is acceptable size, use it without modifications
            if (image.Height < desiredHeight && image.Width < desiredWidth)
            {
                // A bitmap smaller than the target in both dimensions is centred unscaled on a
                // gray canvas and is never enlarged.
                Bitmap bitmap = new Bitmap(desiredWidth, desiredHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                using (Graphics gfx = Graphics.FromImage(bitmap))
                {
                    // Clear it with gray background color
                    gfx.Clear(Color.FromArgb(140, 140, 140));
                    gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    // draw the source image in it
                    gfx.DrawImage(image, ((desiredWidth - image.Width) / 2), ((desiredHeight - image.Height) / 2));
                }

                return bitmap;
            }
            else
            {
                // otherwise resize it to keep original ratio

                int width = image.Width;
                int height = image.Height;
                int x = 0;
                int y = 0;
                int finalX = 0;
                int finalY = 0;
                float widthScale = 0;
                float heightScale = 0;
                float minScale = 0;

                widthScale = (float)desiredWidth / (float)width;
                heightScale = (float)desiredHeight / (float)height;

                // The smaller scale keeps the whole image visible, and the leftover space on the
                // other axis is split into equal margins. For example, a 200×400 image in 300×300
                // gets scale 0.75, size 150×300 and an x offset of 75.
                if (heightScale < widthScale)
                {
                    minScale = heightScale;
                    // Convert.ToInt16 rounds to the nearest value and throws if the offset is
                    // beyond the short range, which the catch in GetPrintBitmap turns into a null
                    // result.
                    finalX = Convert.ToInt16(((desiredWidth) - (width * minScale)) / 2);
                }
                else
                {
                    minScale = widthScale;
                    finalY = Convert.ToInt16(((desiredHeight) - (height * minScale)) / 2);
                }

                // new image width and height
                int imageWidth = (int)(width * minScale);
                int imageHeight = (int)(height * minScale);

                // resize it
                Bitmap bitmap = new Bitmap(desiredWidth, desiredHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                using (Graphics gfx = Graphics.FromImage(bitmap))
                {
                    // Clear it with gray background color
                    gfx.Clear(Color.FromArgb(140, 140, 140));
                    gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    // draw the source image in it
                    gfx.DrawImage(image, new System.Drawing.Rectangle(finalX, finalY, imageWidth, imageHeight),
                        new System.Drawing.Rectangle(x, y, width, height), GraphicsUnit.Pixel);
                }

                return bitmap;
            }
        }

        #endregion
    }
}
