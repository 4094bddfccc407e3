/*
 * Draws a small picture of the full image with an outline around the digitally zoomed area, and
 * lets the user drag that outline with the left mouse button. Mouse positions are scaled from
 * control pixels into the rectangle's reference coordinates, the outline is centred on the pointer
 * and kept inside the reference bounds, and ZoomRectangleMovedByUserEvent fires after each move.
 * The control owns its background bitmap and disposes it whenever it is replaced, cleared or the
 * control is disposed. Each paint is first drawn into an off-screen bitmap and then copied to the
 * screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Platform.SDK
{
    internal class SDKDigitalZoomInfoUserControl : UserControl
    {
        /// <summary>
        /// Designer container; it is disposed only through Dispose(bool).
        /// </summary>
        private IContainer components;

        #region Fields
        private Bitmap _backgroundImageBitmap;
        /// <summary>
        /// The default is a 1000×1000 reference fully covered by the zoom rectangle, so
        /// ZoomedAllOut is true and no outline is drawn until another rectangle is assigned.
        /// </summary>
        private SDKDigitalZoomController.DigitalZoomRectangle _digitalZoomRectangle = new SDKDigitalZoomController.DigitalZoomRectangle();
        private bool _isDisposed;

        /// <summary>
        /// Set by a left-button press and cleared on any button release; MouseMove moves the
        /// outline only while it is set.
        /// </summary>
        private bool _mouseZoomRectangleDragInProgress;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SDKDigitalZoomInfoUserControl"/> class.
        /// </summary>
        public SDKDigitalZoomInfoUserControl()
        {
            InitializeComponent();
            // User painting, redraw on resize and double buffering are all enabled, so the whole
            // control is repainted by the Paint handler.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                // Releases the background bitmap before the base disposal.
                BackgroundImageFree();
            }
            base.Dispose();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~SDKDigitalZoomInfoUserControl()
        {
            if (!_isDisposed)
            {
                Dispose();
            }
        }

        #region Events
        /// <summary>
        /// Occurs when the ZoomRectangle moved by user.
        /// </summary>
        public event EventHandler ZoomRectangleMovedByUserEvent;
        /// <summary>
        /// Fires the ZoomRectangle moved by user event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void FireZoomRectangleMovedByUserEvent(EventArgs e)
        {
            // Checked for null so that firing with no subscribers does nothing.
            if (ZoomRectangleMovedByUserEvent != null)
            {
                ZoomRectangleMovedByUserEvent(this, e);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the background image bitmap.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        public void SetBackgroundImageBitmap(Bitmap bitmap)
        {
            // The previous bitmap is disposed and the control takes ownership of the new one, so
            // the caller must not dispose a bitmap after passing it in.
            BackgroundImageFree();
            _backgroundImageBitmap = bitmap;
            Invalidate();
        }

        /// <summary>
        /// Sets the background image bitmap from the viewer's 24bpp RGB image data (imageHeight rows of imageStride bytes).
        /// The pixels are copied, so the caller keeps its buffer.
        /// </summary>
        public void SetBackgroundImageBitmap(byte[] imageData, int imageWidth, int imageHeight, int imageStride)
        {
            // A copy is made, so the caller may reuse or change imageData after this returns.
            SetBackgroundImageBitmap(BitmapFromImageData(imageData, imageWidth, imageHeight, imageStride));
        }

        /// <summary>
        /// A bitmap holding a copy of the viewer's 24bpp RGB image data (imageHeight rows of imageStride bytes).
        /// </summary>
        internal static Bitmap BitmapFromImageData(byte[] imageData, int imageWidth, int imageHeight, int imageStride)
        {
            // Pinning stops the garbage collector from moving the array while the temporary Bitmap
            // points into it.
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(imageData, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                // This Bitmap only wraps the pinned memory and does not copy it; each row is
                // imageStride bytes long, for example at least 300 bytes for a width of 100 at 3
                // bytes per pixel.
                using (Bitmap view = new Bitmap(imageWidth, imageHeight, imageStride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, handle.AddrOfPinnedObject()))
                {
                    // Copies the pixels into a separate bitmap that stays valid after the wrapper
                    // is disposed and the handle is freed.
                    return new Bitmap(view);
                }
            }
            finally
            {
                // Runs even when the Bitmap constructor throws, so the array never stays pinned.
                handle.Free();
            }
        }

        /// <summary>
        /// Clears the background image bitmap.
        /// </summary>
        public void ClearBackgroundImageBitmap()
        {
            // After this the paint handler fills the control with black.
            BackgroundImageFree();
            Invalidate();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the digital zoom rectangle.
        /// </summary>
        /// <value>The digital zoom rectangle.</value>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public SDKDigitalZoomController.DigitalZoomRectangle DigitalZoomRectangle
        {
            get
            {
                return _digitalZoomRectangle;
            }
            set
            {
                // The object is stored by reference, so later mouse drags change the ZoomRectangle
                // of the caller's own instance.
                _digitalZoomRectangle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets a value indicating whether background image is set.
        /// </summary>
        /// <value><c>true</c> if background image is set; otherwise, <c>false</c>.</value>
        public bool IsBackgroundImageSet
        {
            get
            {
                return (_backgroundImageBitmap != null);
            }
        }
        #endregion

        private void DigitalZoomInfoUserControl_Paint(object sender, PaintEventArgs e)
        {
            if (Visible)
            {
                // The memory bitmap is sized to the client area and then copied unscaled, so what
                // is drawn matches the control's size.
                Bitmap memoryBitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
                Graphics memoryGraphics = Graphics.FromImage(memoryBitmap);

                if (_backgroundImageBitmap != null)
                {
                    // The image is stretched to the whole client area, whatever its aspect ratio.
                    memoryGraphics.DrawImage(_backgroundImageBitmap, 0, 0, memoryBitmap.Width, memoryBitmap.Height);
                }
                else
                {
                    memoryGraphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, Size.Width - 1, Size.Height - 1));
                }
                memoryGraphics.DrawRectangle(Pens.WhiteSmoke, new Rectangle(0, 0, Size.Width - 1, Size.Height - 1));

                // When zoomed all the way out the outline would match the border, so it is drawn
                // only when zoomed in.
                if (!_digitalZoomRectangle.ZoomedAllOut)
                {
                    // Variable names are used as they stand: x1 holds the top, y2 the bottom, x2
                    // the left and y1 the right, each scaled from reference units to control
                    // pixels. For a 1000×1000 reference, zoom (250,250,500,500) and a 200×100
                    // control, this gives x1=25, y2=75, x2=50 and y1=150, so the outline is drawn
                    // at (50,25) with size 100×50.
                    int x1 = (int)(_digitalZoomRectangle.ZoomRectangle.Top * (Size.Height / (double)_digitalZoomRectangle.RefSize.Height));
                    int y2 = (int)(_digitalZoomRectangle.ZoomRectangle.Bottom * (Size.Height / (double)_digitalZoomRectangle.RefSize.Height));
                    int x2 = (int)(_digitalZoomRectangle.ZoomRectangle.Left * (Size.Width / (double)_digitalZoomRectangle.RefSize.Width));
                    int y1 = (int)(_digitalZoomRectangle.ZoomRectangle.Right * (Size.Width / (double)_digitalZoomRectangle.RefSize.Width));
                    memoryGraphics.DrawRectangle(Pens.WhiteSmoke, new Rectangle(x2, x1, y1 - x2, y2 - x1));
                }
                e.Graphics.DrawImageUnscaled(memoryBitmap, 0, 0);
                // The off-screen graphics and bitmap are created again for every paint and
                // released here.
                memoryGraphics.Dispose();
                memoryBitmap.Dispose();
            }
        }

        private void DigitalZoomInfoUserControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Starting a drag also moves the outline to the click at once, so a single click
                // recentres the zoom.
                _mouseZoomRectangleDragInProgress = true;
                MoveZoomRectangleToPoint(e.Location);
                FireZoomRectangleMovedByUserEvent(new EventArgs());
            };
        }

        private void DigitalZoomInfoUserControl_MouseMove(object sender, MouseEventArgs e)
        {
            // The left button must still be held and the drag must have started with a press on
            // this control.
            if (e.Button == MouseButtons.Left && _mouseZoomRectangleDragInProgress)
            {
                MoveZoomRectangleToPoint(e.Location);
                FireZoomRectangleMovedByUserEvent(new EventArgs());
            }
        }

        private void DigitalZoomInfoUserControl_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseZoomRectangleDragInProgress = false;
        }

        private void DigitalZoomInfoUserControl_SizeChanged(object sender, EventArgs e)
        {
            // Repaints so the scaled outline matches the new size.
            Invalidate();
        }

        /// <summary>
        /// Scales the point into reference units and centres the zoom rectangle on it, then clamps
        /// it first against 0 and then against the right and bottom edges. For a 200×100 control, a
        /// 1000×1000 reference and a 500×500 zoom, a click at (190,10) maps to (950,100) and gives
        /// (700,-150), which is clamped to (500,0). If the zoom is larger than the reference, the
        /// second clamp runs last and leaves the coordinate negative.
        /// </summary>
        private void MoveZoomRectangleToPoint(Point point)
        {
            point.X = (int)(point.X * (_digitalZoomRectangle.RefSize.Width / (double)Size.Width));
            point.Y = (int)(point.Y * (_digitalZoomRectangle.RefSize.Height / (double)Size.Height));

            Point newZoomRectangleLocation = new Point(point.X - (_digitalZoomRectangle.ZoomRectangle.Width / 2), point.Y - (_digitalZoomRectangle.ZoomRectangle.Height / 2));
            if (newZoomRectangleLocation.X < 0)
            {
                newZoomRectangleLocation.X = 0;
            }
            if (newZoomRectangleLocation.Y < 0)
            {
                newZoomRectangleLocation.Y = 0;
            }

            if (newZoomRectangleLocation.X + _digitalZoomRectangle.ZoomRectangle.Width > _digitalZoomRectangle.RefSize.Width)
            {
                newZoomRectangleLocation.X = _digitalZoomRectangle.RefSize.Width - _digitalZoomRectangle.ZoomRectangle.Width;
            }
            if (newZoomRectangleLocation.Y + _digitalZoomRectangle.ZoomRectangle.Height > _digitalZoomRectangle.RefSize.Height)
            {
                newZoomRectangleLocation.Y = _digitalZoomRectangle.RefSize.Height - _digitalZoomRectangle.ZoomRectangle.Height;
            }

            // Only the location changes; the zoom size stays the same. The change is made on the
            // shared DigitalZoomRectangle object.
            _digitalZoomRectangle.ZoomRectangle = new Rectangle(newZoomRectangleLocation, _digitalZoomRectangle.ZoomRectangle.Size);
            Invalidate();
        }

        private void BackgroundImageFree()
        {
            if (_backgroundImageBitmap != null)
            {
                _backgroundImageBitmap.Dispose();
                // Setting the field to null makes IsBackgroundImageSet false and stops a second
                // dispose of the same bitmap.
                _backgroundImageBitmap = null;
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DigitalZoomInfoUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DigitalZoomInfoUserControl";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DigitalZoomInfoUserControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DigitalZoomInfoUserControl_MouseMove);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DigitalZoomInfoUserControl_Paint);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DigitalZoomInfoUserControl_MouseUp);
            this.SizeChanged += new System.EventHandler(this.DigitalZoomInfoUserControl_SizeChanged);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
