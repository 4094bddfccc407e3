using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;


namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
  /// <summary>
  /// This <see cref="UserControl"/> is used to display information about the zoom state of a digital zoom
  /// and also to change the zoom by moving the sub-rectangle of the user control with the left mouse button
  /// down.
  /// </summary>
    public class DigitalZoomInfoUserControl : UserControl
    {
        private Bitmap _backgroundImageBitmap;
        /// <summary>
        /// The Bitmap built from scan0 reads pixels directly from the image array and does not copy
        /// them. The handle pins that array so it stays in place for as long as the bitmap exists.
        /// </summary>
        private GCHandle _backgroundImageDataHandle;
        private bool _isDisposed = false;
        private DigitalZoomRectangle _digitalZoomRectangle = new DigitalZoomRectangle();
        private bool _mouseZoomRectangleDragInProgress = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalZoomInfoUserControl"/> class.
        /// </summary>
        public DigitalZoomInfoUserControl()
        {
            InitializeComponent();

            // Ensure a smooth repainting of the user control:
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.UserMouse | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public new void Dispose()
        {
            if (!_isDisposed)
            {
                BackgroundImageFree();
            }
            base.Dispose();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DigitalZoomInfoUserControl"/> class.
        /// </summary>
        ~DigitalZoomInfoUserControl()
        {
            if (!_isDisposed && this._backgroundImageDataHandle.IsAllocated)
            {
                this._backgroundImageDataHandle.Free();
            }
        }

        /// <summary>
        /// Event fired when the user moves the zoom rectangle.
        /// </summary>
        public event EventHandler ZoomRectangleMovedByUserEvent;

        /// <summary>
        /// Fires the <see cref="ZoomRectangleMovedByUserEvent"/>.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> to pass along for the event.</param>
        protected virtual void FireZoomRectangleMovedByUserEvent(EventArgs e)
        {
            if (ZoomRectangleMovedByUserEvent != null)
            {
                ZoomRectangleMovedByUserEvent(this, e);
            }
        }

        /// <summary>
        /// Sets a new background image bitmap on this user control. This can be used to visualize the
        /// current state of the images displayed in the digital zoom.
        /// </summary>
        /// <param name="imageData">The image data.</param>
        /// <param name="imageWidth">Width of the image.</param>
        /// <param name="imageHeight">Height of the image.</param>
        /// <param name="imageStride">The image stride.</param>
        public void SetBackgroundImageBitmap(byte[] imageData, int imageWidth, int imageHeight, int imageStride)
        {
            // The old image is freed before the new one is created. Doing it in the other order
            // would overwrite the fields and free the new handle instead.
            this.BackgroundImageFree();
            // imageData must hold imageHeight rows of imageStride bytes in 24bpp RGB. GDI+ expects
            // the stride to be a multiple of four: width 101 needs 303 bytes per row, padded to
            // 304.
            BackgroundImageCreate(imageData, imageWidth, imageHeight, imageStride);
            this.Invalidate();
        }

        /// <summary>
        /// Clears the background image bitmap (if any).
        /// </summary>
        public void ClearBackgroundImageBitmap()
        {
            BackgroundImageFree();
            this.Invalidate();
        }

        /// <summary>
        /// Gets or sets the digital zoom rectangle.
        /// </summary>
        /// <value>
        /// The digital zoom rectangle.
        /// </value>
        public DigitalZoomRectangle DigitalZoomRectangle
        {
            get { return this._digitalZoomRectangle; }
            // The overview redraws with the new rectangle.
            set { this._digitalZoomRectangle = value; this.Invalidate(); }
        }

        /// <summary>
        /// Gets a value indicting whether or a background image has been set.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this background image is set; otherwise, <c>false</c>.
        /// </value>
        public bool IsBackgroundImageSet
        {
            get
            {
                if (_backgroundImageBitmap != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private void DigitalZoomInfoUserControl_Paint(object sender, PaintEventArgs e)
        {
            // A hidden control skips drawing.
            if(this.Visible)
            {
                int x1, y1, x2, y2;
                // The frame is composed off-screen and copied to the screen in one step.
                Bitmap bmp = new Bitmap(ClientSize.Width, ClientSize.Height);
                Graphics g = Graphics.FromImage(bmp);
   
                // Create image:
                if (_backgroundImageBitmap != null)
                {
                    g.DrawImage(_backgroundImageBitmap, 0, 0, bmp.Width, bmp.Height);
                }
                else
                {
                    g.FillRectangle(Brushes.Black, new Rectangle(0, 0, this.Size.Width - 1, this.Size.Height - 1));
                }

                g.DrawRectangle(Pens.WhiteSmoke, new Rectangle(0, 0, this.Size.Width - 1, this.Size.Height - 1));

                // No rectangle is drawn while ZoomedAllOut is set. Edges are scaled from RefSize
                // to control pixels: with RefSize 1920x1080 in a 192x108 control, (960, 540, 480,
                // 270) draws at (96, 54, 48, 27).
                if (!_digitalZoomRectangle.ZoomedAllOut)
                {
                    // Draw zoom rectangle:
                    y1 = (int)(_digitalZoomRectangle.ZoomRectangle.Top * ((double)this.Size.Height / (double)_digitalZoomRectangle.RefSize.Height));
                    y2 = (int)(_digitalZoomRectangle.ZoomRectangle.Bottom * ((double)this.Size.Height / (double)_digitalZoomRectangle.RefSize.Height));
                    x1 = (int)(_digitalZoomRectangle.ZoomRectangle.Left * ((double)this.Size.Width / (double)_digitalZoomRectangle.RefSize.Width));
                    x2 = (int)(_digitalZoomRectangle.ZoomRectangle.Right * ((double)this.Size.Width / (double)_digitalZoomRectangle.RefSize.Width));
                    g.DrawRectangle(Pens.WhiteSmoke, new Rectangle(x1, y1, x2 - x1, y2 - y1));
                }
                e.Graphics.DrawImageUnscaled(bmp, 0, 0);
                g.Dispose();
                bmp.Dispose();
            }
        }

        private void DigitalZoomInfoUserControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The rectangle jumps to the press point at once, not only on the first move.
                _mouseZoomRectangleDragInProgress = true;
                MoveZoomRectangleToPoint(e.Location);
                FireZoomRectangleMovedByUserEvent(new EventArgs());
            }
        }

        private void DigitalZoomInfoUserControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Both the held left button and a drag started in this control are required, so a
            // press that began elsewhere does not move the rectangle.
            if (e.Button == MouseButtons.Left && _mouseZoomRectangleDragInProgress)
            {
                MoveZoomRectangleToPoint(e.Location);
                FireZoomRectangleMovedByUserEvent(new EventArgs());
            }
        }

        private void DigitalZoomInfoUserControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing any button ends the drag.
            _mouseZoomRectangleDragInProgress = false;
        }

        private void DigitalZoomInfoUserControl_SizeChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// This centers the zoom rectangle on a control point mapped into RefSize coordinates,
        /// keeps its size, and clamps it inside RefSize. With a 192x108 control, RefSize 1920x1080
        /// and a 480x270 rectangle, a click at (10, 10) maps to (100, 100), giving corner (-140,
        /// -35), which is clamped to (0, 0).
        /// </summary>
        private void MoveZoomRectangleToPoint(Point point)
        {
            // Caluculate the corresponding point in reference coordinates:
            point.X = (int)(point.X * ((double)_digitalZoomRectangle.RefSize.Width / (double)this.Size.Width));
            point.Y = (int)(point.Y * ((double)_digitalZoomRectangle.RefSize.Height / (double)this.Size.Height));

            // Compute a new zoom rectangle:
            Point zoomCenterPoint = new Point(point.X - _digitalZoomRectangle.ZoomRectangle.Width / 2, point.Y - _digitalZoomRectangle.ZoomRectangle.Height / 2);

            // Ensure that we only zoom within the total rectangle:
            if (zoomCenterPoint.X < 0) zoomCenterPoint.X = 0;
            if (zoomCenterPoint.Y < 0) zoomCenterPoint.Y = 0;
            if (zoomCenterPoint.X + _digitalZoomRectangle.ZoomRectangle.Width > _digitalZoomRectangle.RefSize.Width) zoomCenterPoint.X = _digitalZoomRectangle.RefSize.Width - _digitalZoomRectangle.ZoomRectangle.Width;
            if (zoomCenterPoint.Y + _digitalZoomRectangle.ZoomRectangle.Height > _digitalZoomRectangle.RefSize.Height) zoomCenterPoint.Y = _digitalZoomRectangle.RefSize.Height - _digitalZoomRectangle.ZoomRectangle.Height;

            // Save the resulting zoom rectangle:
            _digitalZoomRectangle = new DigitalZoomRectangle(_digitalZoomRectangle.RefSize, new Rectangle(zoomCenterPoint, _digitalZoomRectangle.ZoomRectangle.Size));

            // Repaint:
            this.Invalidate();
        }

        private void BackgroundImageCreate(byte[] imageData, int imageWidth, int imageHeight, int imageStride)
        {
            // The pointer is only valid while the array is pinned, so it is pinned before its
            // address is taken.
            this._backgroundImageDataHandle = GCHandle.Alloc(imageData, GCHandleType.Pinned);
            IntPtr scan0 = this._backgroundImageDataHandle.AddrOfPinnedObject();
            // Catch potential errors with loading the image data:
            try
            {
                // If this fails, the bitmap stays null, IsBackgroundImageSet reports false, and
                // the handle stays allocated until the next free.
                this._backgroundImageBitmap = new Bitmap(imageWidth, imageHeight, imageStride, PixelFormat.Format24bppRgb, scan0);
            }
            catch (Exception)
            {
            }
        }

        private void BackgroundImageFree()
        {
            // The bitmap is disposed before the buffer is unpinned, because the bitmap reads from
            // that memory.
            if (this._backgroundImageBitmap != null)
            {
                this._backgroundImageBitmap.Dispose();
                this._backgroundImageBitmap = null;
            }
            // A default GCHandle is not allocated, so a repeated free, or a free with no image
            // set, does nothing here.
            if (this._backgroundImageDataHandle.IsAllocated)
            {
                this._backgroundImageDataHandle.Free();
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                BackgroundImageFree();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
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
